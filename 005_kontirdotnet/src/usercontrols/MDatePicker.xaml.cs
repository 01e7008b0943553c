/*
 * Wraps the XAML date picker `datum` and exposes its SelectedDate and a read-only switch.
 * IsReadOnly is a dependency property registered as "IsReadOnly". Whether it is set in code, by a
 * binding or by a style, OnReadOnlyChanged turns hit testing and focus on `datum` off or back on.
 * The date stays visible but cannot be changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.usercontrols
{
    /// <summary>
    /// Interaction logic for MDatePicker.xaml
    /// </summary>
    public partial class MDatePicker : UserControl
    {
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MDatePicker), new PropertyMetadata(false, OnReadOnlyChanged));

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (MDatePicker)d;
            bool value = (bool)e.NewValue;
            picker.datum.IsHitTestVisible = !value;
            picker.datum.Focusable = !value;
        }

        public MDatePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SelectedDate is a plain CLR property that reads and writes `datum` directly, so it
        /// cannot be the target of a binding.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return datum.SelectedDate; }
            set { datum.SelectedDate = value; }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set
            {
                // SetValue already runs OnReadOnlyChanged when the value changes; the next two
                // lines also cover a value that is set again without changing.
                SetValue(ReadOnlyProperty, value);
                datum.IsHitTestVisible = !value;
                datum.Focusable = !value;
            }
        }
    }
}
