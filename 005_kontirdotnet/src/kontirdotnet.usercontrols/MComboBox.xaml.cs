using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.usercontrols
{
    /// <summary>
    /// Interaction logic for MComboBox.xaml
    /// </summary>
    public partial class MComboBox : UserControl
    {
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MComboBox), new PropertyMetadata(false));

        public MComboBox()
        {
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set
            {
                SetValue(ReadOnlyProperty, value);
                combo.IsReadOnly = value;
                combo.IsHitTestVisible = !value;
            }
        }
    }
}
