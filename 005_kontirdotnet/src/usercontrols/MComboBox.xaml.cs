/*
 * A UserControl wrapping the inner ComboBox combo with an IsReadOnly dependency property. Making
 * it read-only also turns off IsHitTestVisible, so the combo ignores the mouse. The change
 * callback repeats this, so a value set through binding or a style has the same effect.
 */
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.usercontrols
{
    /// <summary>
    /// Interaction logic for MComboBox.xaml
    /// </summary>
    public partial class MComboBox : UserControl
    {
        /// <summary>
        /// Registered under the name "IsReadOnly" with a default of false, so a new control starts
        /// editable.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MComboBox), new PropertyMetadata(false, OnReadOnlyChanged));

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (MComboBox)d;
            bool value = (bool)e.NewValue;
            self.combo.IsReadOnly = value;
            self.combo.IsHitTestVisible = !value;
        }

        public MComboBox()
        {
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set
            {
                // SetValue raises OnReadOnlyChanged only when the value actually changes; the two
                // lines after it apply the state in every case.
                SetValue(ReadOnlyProperty, value);
                combo.IsReadOnly = value;
                combo.IsHitTestVisible = !value;
            }
        }
    }
}
