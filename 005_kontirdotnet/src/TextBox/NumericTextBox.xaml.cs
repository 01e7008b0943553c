/*
 * A WPF user control wraps an inner text box (_textbox) so it can edit a double held in the Value
 * dependency property. Keystrokes are filtered before they reach the box. When focus leaves, the
 * text is parsed, clamped to MinValue..MaxValue, reformatted through the "{0:Mask}" composite
 * format and written back to Value. A bubbling routed event is raised only when that committed
 * number differs from the previous Value. The last committed number is kept in elozoadat, and F2
 * restores it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TextBox
{
    public enum NumericType { Double, Int }

    /// <summary>
    /// Interaction logic for NumericTextBox.xaml
    /// </summary>
    public partial class NumericTextBox : UserControl
    {
        /// <summary>
        /// The change callback runs only when the stored double actually changes, so assigning the
        /// current value again leaves the text untouched.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(NumericTextBox)
        , new PropertyMetadata(Convert.ToDouble(0), new PropertyChangedCallback(ValueChanged)));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(NumericTextBox)
            , new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(NumericTextBox)
            , new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(NumericTextBox)
            , new PropertyMetadata("", new PropertyChangedCallback(MaskChanged)));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanging", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericTextBox));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("ReadOnly", typeof(bool), typeof(NumericTextBox)
            , new PropertyMetadata(false));

        public NumericType TheNumericType { get; set; }

        /// <summary>
        /// The getter reads the inner box, while the setter also mirrors the flag into
        /// ReadOnlyProperty.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _textbox.IsReadOnly; }
            set
            {
                _textbox.IsReadOnly = value;
                this.SetValue(NumericTextBox.ReadOnlyProperty, value);
            }
        }

        public event RoutedEventHandler ValueChanging
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private void _textbox_ValueChanging()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ValueChangedEvent);
            RaiseEvent(newEventArgs); 
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void ValueChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            double val = (double)e.NewValue;
            NumericTextBox ntb = sender as NumericTextBox;

            // The text is rebuilt from Mask, so with Mask "F1" and value 2 the composite "{0:F1}"
            // gives "2.0" under a culture that uses a dot.
            ntb._textbox.Text = string.Format("{0:" + ntb.Mask + "}", val);
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        private static void MaskChanged(DependencyObject sender,
          DependencyPropertyChangedEventArgs e)
        {
            string val = (string)e.NewValue;
            NumericTextBox ntb = sender as NumericTextBox;

            // The new mask is applied to the current Value immediately, so the display follows a
            // mask change even when Value itself stays the same.
            ntb._textbox.Text = string.Format("{0:" + val + "}", ntb.Value);
        }

        public NumericTextBox()
        {
            InitializeComponent();
            _textbox.PreviewTextInput +=
                new TextCompositionEventHandler(_textbox_PreviewTextInput);
            _textbox.PreviewKeyDown += new KeyEventHandler(_textbox_PreviewKeyDown);
            _textbox.GotFocus += new RoutedEventHandler(_textbox_GotFocus);
            _textbox.LostFocus += new RoutedEventHandler(_textbox_LostFocus);
            // This runs the commit logic once with null arguments to normalise whatever text the
            // markup supplied. Empty or unparsable text becomes 0, matching the default Value, so
            // no event fires. TextChanged is attached only afterwards.
            _textbox_LostFocus(_textbox, null);
            _textbox.TextChanged += new TextChangedEventHandler(_textbox_TextChanged);
        }

        void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            _textbox.Select(0, _textbox.Text.Length); // ez marad is
            _textbox.SelectAll(); // majd ez is hogy biztos legyen
            _textbox.Focus();
        }

        private double elozoadat = 0;

        void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = 0;
            // TryParse uses the current culture. For example, with MaxValue 100, the text "250"
            // parses and is clamped to 100. Unparsable text falls back to 0 without clamping.
            if (double.TryParse(_textbox.Text, out val))
            {
                if (val > MaxValue)
                {
                    val = MaxValue;
                }
                else if (val < MinValue)
                {
                    val = MinValue;
                }
            }
            else
            {
                val = 0;
            }

            _textbox.Text = string.Format("{0:" + Mask + "}", val);
            // The comparison must happen before the assignment, because afterwards Value already
            // equals val and a change could not be detected.
            bool changed = Value != val;
            Value = val;
            elozoadat = val;
            if (changed) _textbox_ValueChanging();
        }

        private void _textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the input handled drops the typed characters before the text box inserts
            // them.
            if (!IsNumericInput(e.Text))
            { e.Handled = true; }
        }

        private bool IsNumericInput(string text)
        {
            bool isOK = true;

            CultureInfo ci = new CultureInfo("hu-HU");
            string kozto = ci.NumberFormat.CurrencyDecimalSeparator;
            // The separator is taken from the hu-HU culture's currency format, with a comma as the
            // fallback if that culture reports none.
            if (kozto == string.Empty) kozto = ",";

            foreach (char c in text)
            {
                // Every character must be a digit, the separator, or a sign. A pasted or composed
                // string fails if any single character fails.
                isOK &= char.IsDigit(c) || c == kozto[0] || c == '-' || c == '+';
            }

            // negatív szám valahol
            if (text == "-")
            {
                // A minus is refused when a plus is present. In a non-empty box it is also allowed
                // only when the whole text is selected, so typing it replaces everything.
                isOK &= _textbox.Text.IndexOf('+') == -1;
                // - van amikor - mehet pl 0 után
                if (_textbox.Text != string.Empty && (_textbox.Text.IndexOf('+') == -1))
                    isOK &= _textbox.SelectedText == _textbox.Text;
            }
            // pozitív szám valahol
            if (text == "+")
            {
                // A plus is refused when the text already holds a minus, and the check below also
                // refuses a second plus.
                isOK &= _textbox.Text.IndexOf('-') == -1;
            }

            // + nem mehet ha már +
            if (text == "+") isOK &= _textbox.Text.IndexOf('+') == -1;
            // - nem mehet ha már -
            if (text == "-") isOK &= _textbox.Text.IndexOf('-') == -1;
            // tizedesvessző nem mehet ha már van
            if (text == kozto) isOK &= _textbox.Text.IndexOf(',') == -1;
            // egész számnál nincs tizedesvessző
            if (TheNumericType == NumericType.Int) isOK &= text.IndexOf(kozto[0]) == -1;


            return isOK;
        }

        private void _textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2:

                    // Value only changes on focus loss, so while typing it usually still equals
                    // elozoadat. SetValue would then fire no callback, which is why the text is
                    // restored directly here.
                    _textbox.Text = string.Format("{0:" + Mask + "}",
                        elozoadat);
                    Value = elozoadat;


                    break;
                default:
                    break;
            }
        }
    }
}
