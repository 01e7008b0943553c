// Stand-in for Xceed.Wpf.Toolkit.IntegerUpDown (not served), built on WPF's TextBox:
// the text holds a whole number (Value), the Up/Down keys and the mouse wheel step it by one, never below Minimum.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Steps by a fixed 1 and limits only at Minimum, while the Xceed control steps by its
    /// Increment property (default 1) and also has a Maximum; this stub has neither property.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((IntegerUpDown)d).SzovegBeallit(), (d, v) => ((IntegerUpDown)d).Korlatoz((int?)v)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue, (d, e) => d.CoerceValue(ValueProperty)));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private int? Korlatoz(int? v) => v.HasValue && v.Value < Minimum ? Minimum : v;

        private void SzovegBeallit()
        {
            string s = Value?.ToString() ?? string.Empty;
            if (Text != s) Text = s;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int n;
            if (string.IsNullOrWhiteSpace(Text)) Value = null;
            else if (int.TryParse(Text, out n)) Value = n;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            SzovegBeallit();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up) { Leptet(1); e.Handled = true; }
            else if (e.Key == Key.Down) { Leptet(-1); e.Handled = true; }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (IsKeyboardFocusWithin) { Leptet(e.Delta > 0 ? 1 : -1); e.Handled = true; }
        }

        private void Leptet(int lepes)
        {
            Value = (Value ?? (Minimum > 0 ? Minimum : 0)) + lepes;
            SzovegBeallit();
            CaretIndex = Text.Length;
        }
    }
}
