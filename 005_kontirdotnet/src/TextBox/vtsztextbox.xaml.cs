/*
 * A WPF user control that pairs a text box with a popup grid of fafavamtarifa rows (tukor) and
 * keeps the typed text, the selected grid row and a label (f02) in step. As text is typed,
 * TextChanged finds a matching row and selects it. In "NUM" mode the match must equal the last
 * comma-separated value; otherwise it is a case-insensitive prefix match. Arrow and page keys move
 * the selection, and Enter, a double click or the K button copy the chosen row into aktadat and
 * the text box. Keystrokes and pastes are limited to a character set picked from Mask. Gaining
 * focus opens the popup, and losing focus writes aktadat back and saves it in elozodat for F2
 * recall.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
//XAML-s************
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using kontirdotnet;
using System.Linq;
namespace TextBox
{
    /// <summary>
    /// Interaction logic for vtsztextbox.xaml
    /// </summary>
    public partial class vtsztextbox : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the vtsz and cikklabel of the last chosen grid row; its fields are overwritten in
        /// place by Aktadatnakertekad or cleared by Enter on empty text, and the object itself is
        /// not replaced.
        /// </summary>
        public fafavamtarifa aktadat = new fafavamtarifa();
        /// <summary>
        /// Only its vtsz is used: it is set on each loss of focus and typed back by F2.
        /// </summary>
        public fafavamtarifa elozodat = new fafavamtarifa();
        /// <summary>
        /// Characters allowed for key filtering and paste checks; the handlers reassign it from
        /// Mask, giving the longer set for "NUM" and digits, minus and comma otherwise.
        /// </summary>
        private string _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
        //***************GET SET******************
        public List<fafavamtarifa> tukor
        {
            // The list is read back by casting ItemsSource, so any source that is not a
            // List<fafavamtarifa> reads as null and turns the lookups off.
            get { return this.cdatagrid.ItemsSource as List<fafavamtarifa>; }
            set { this.cdatagrid.ItemsSource = value; }
        }
        //***************GET SET******************
        public string Mask
        {
            get
            {
                return (string)GetValue(MaskProperty);
            }
            set
            {
                SetValue(MaskProperty, value);
                // This CLR setter runs only for assignments in code; XAML and bindings write the
                // dependency property directly, which is why the event handlers derive
                // _ertekkeszlet from Mask again themselves.
                if (value == "NUM")
                    _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
                else
                    _ertekkeszlet = "0123456789-,";
            }
        }
        /// <summary>
        /// The default is the empty string, which counts as non-NUM, so the narrow character set
        /// and the visible label column apply.
        /// </summary>
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(vtsztextbox),
            new PropertyMetadata(
                "", new PropertyChangedCallback(MaskChanged)));

        private static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string NewRate = ((string)e.NewValue);
        }
        public string Text
        {
            get
            {
                return _textbox.Text;
            }
            set
            {
                var val = value;
                // When the value changes, TextPropertyChanged sees the inner text box still
                // differs and re-enters this setter once. The inner call finds the property
                // already equal to val, so it does not recurse further, and the outer call then
                // repeats the same steps.
                SetCurrentValue(TextProperty, val);
                // In NUM mode the label is hidden and the text box spans both grid columns;
                // otherwise the label takes the second column.
                if (Mask == "NUM")
                {
                    _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
                    f02.Visibility = Visibility.Collapsed;
                    Grid.SetColumnSpan(_textbox, 2);
                }
                else
                {
                    _ertekkeszlet = "0123456789-,";
                    f02.Visibility = Visibility.Visible;
                    Grid.SetColumnSpan(_textbox, 1);
                }

                if (val != null)
                {
                    // The label is cleared first, so it stays empty when no row matches.
                    f02.Text = string.Empty;
                    string mit3 = val;
                    string mit2 = _ertekkeszlet;
                    string mit1 = val;
                    _textbox.Text = val;
                    LastVTSZSet(val);
                    if (Mask != "NUM")
                        if (tukor != null)
                        {
                            if (!string.IsNullOrEmpty(val))
                            {
                                List<fafavamtarifa> fdfa = this.cdatagrid.ItemsSource as List<fafavamtarifa>;
                                // Needs an exact match of the whole text, unlike the prefix search
                                // in _textbox_TextChanged; "8471" finds a row only if its vtsz is
                                // exactly "8471".
                                fafavamtarifa fdgf = fdfa.Find(x => x.vtsz == val);
                                if (fdgf != null)
                                {
                                    f02.Text = fdgf.cikklabel;
                                }
                             }
                        }
                }
            }
        }

        /// <summary>
        /// Holds the part after the last comma (see LastVTSZSet); used for the NUM-mode lookup and
        /// to reselect the row on focus.
        /// </summary>
        public string LastVTSZ { get; set; }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(vtsztextbox),
            new PropertyMetadata("", new PropertyChangedCallback(TextPropertyChanged)));

        /// <summary>
        /// Runs for every change of TextProperty, bindings included, and forwards to the CLR setter
        /// only when the inner text box differs, which keeps the two from calling each other
        /// endlessly.
        /// </summary>
        private static void TextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            vtsztextbox box = (vtsztextbox)sender;
            string uj = (string)e.NewValue;
            if (box._textbox.Text != uj) box.Text = uj;
        }

        /// <summary>
        /// The setter writes the text box before the dependency property; setting ReadOnlyProperty
        /// directly does not reach the text box, since it has no change callback.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _textbox.IsReadOnly;
            }
            set
            {
                _textbox.IsReadOnly = value;
                SetValue(ReadOnlyProperty, value);
            }
        }

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(vtsztextbox),
            new PropertyMetadata(false));
        //***************GET SET******************
        public vtsztextbox()
        {
            // The handlers are attached after InitializeComponent because the named parts exist
            // only from then on. PreviewKeyDown lets the filter see a key before the text box
            // inserts it.
            InitializeComponent();
            _textbox.TextChanged += _textbox_TextChanged;
            _textbox.PreviewKeyDown += _textbox_KeyDown;
            _textbox.GotFocus += _textbox_GotFocus;
            // LostFocus and GotFocus are hooked on the control itself; as routed events they also
            // arrive from focus changes of its inner elements.
            this.LostFocus += _textbox_LostFocus;
            this.GotFocus += AfagyujtoTextBox_GotFocus;
        }

        //vagy egyszer vagy kétszer jön létre a hívás mozgatásra
        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Treats a selection change like a double click, so in non-NUM mode a new selection is
            // committed to the text and the popup closes.
            cdatagrid_MouseDoubleClick(sender, null);
        }

        //megnyílik a Popup rész
        private void AfagyujtoTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Read-only boxes never open the popup. SelectAll lets the next keystroke replace the
            // whole text.
            if (!_textbox.IsReadOnly)
            {
                popup1.IsOpen = true;
                this._textbox.SelectAll();
            }
        }

        //elveszti a focus-t a mezo
        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // In non-NUM mode, non-empty text is replaced by the last committed row, so typed text
            // that matched nothing falls back to aktadat.vtsz.
            if (Mask != "NUM")
            {
                if (!string.IsNullOrEmpty(_textbox.Text))
                {
                    this.Text = aktadat.vtsz;
                    this._textbox.Text = aktadat.vtsz;
                    this.f02.Text = aktadat.cikklabel;
                }
            }
            // Stored in both modes; null becomes empty, so F2 then does nothing.
            elozodat.vtsz = aktadat.vtsz == null ? string.Empty : aktadat.vtsz;
            popup1.IsOpen = false;
        }

        //megkapta a fókuszt a szöveg mezõ
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Mask == "NUM")
                _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
            else
                _ertekkeszlet = "0123456789-,";
            // The K button is shown only in non-NUM mode, the only mode in which
            // cdatagrid_MouseDoubleClick commits anything.
            btnPopupK.Visibility = prgvar.BooleanToVisibility(_ertekkeszlet == "0123456789-,");
            // Reselects the row for LastVTSZ so that on focus the grid scrolls to the current
            // value and aktadat is loaded from it.
            fafavamtarifa dsp = tukor == null ? null : tukor.Find(x => x.vtsz == LastVTSZ);
            if (dsp != null)
            {
                this.cdatagrid.SelectedItem = dsp;
                // Lays out the new selection before scrolling to it in the first column.
                this.cdatagrid.UpdateLayout();
                this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                Aktadatnakertekad();
            }

        }
        //billentyûkkel való mozgás
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            // jgy stays -1 when there is no list or it is empty, which makes navigation do
            // nothing; ugr is the page step of five rows.
            int jgy = -1;
            int ugr = 5;
            int Count = 0;
            bool IsFotleir = false;
            if (tukor != null)
            {
                Count = tukor.Count;
                if (Count > 0)
                {
                    jgy = this.cdatagrid.SelectedIndex;
                }

            }
            switch (e.Key)
            {
                // Setting Handled to true stops the key from reaching the text box; the cases
                // below leave editing and navigation keys through.
                case Key.F2:
                    if (!string.IsNullOrEmpty(elozodat.vtsz))
                    {
                        _textbox.Text = elozodat.vtsz;
                    }
                    e.Handled = false;
                    break;
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                    e.Handled = false;
                    break;
                // The first page or arrow press only opens the popup; later presses move the index
                // with clamping. From index 3, Prior gives -2, clamped to 0; with 10 rows at index
                // 8, Next gives 13, clamped to 9.
                case Key.Prior:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        jgy -= ugr;
                        if (jgy < 0) jgy = 0;
                        IsFotleir = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Next:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        jgy += ugr;
                        if (jgy >= Count) jgy = Count - 1;
                        IsFotleir = true;
                        e.Handled = false;
                    }
                    break;

                case Key.Down:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        if (jgy < Count - 1) jgy += 1;
                        IsFotleir = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Up:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        if (jgy > 0) jgy -= 1;
                        IsFotleir = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Return:
                    // In non-NUM mode Enter commits the selected row to aktadat and the text. On
                    // empty text it clears aktadat, so a later loss of focus leaves the field
                    // empty.
                    if (Mask != "NUM")

                        if (!string.IsNullOrEmpty(_textbox.Text))
                        {
                            Aktadatnakertekad();
                            if (tukor != null)
                                if (aktadat != null)
                                {
                                    _textbox.Text = aktadat.vtsz;
                                }
                        }
                        else
                        {
                            aktadat.vtsz = string.Empty;
                            aktadat.cikklabel = string.Empty;
                        }
                    break;
                case Key.Escape:
                    e.Handled = false;
                    break;

                default:
                    // The key is turned into text and blocked if that text is not in the set. D7
                    // gives "7", which is allowed. Key.A gives "A", which the narrow set blocks.
                    // Names such as Space are not found and are blocked.
                    e.Handled = !_ertekkeszlet.Contains(KeyToText(e.Key));
                    break;
            }
            // Ctrl+V, Ctrl+C and Ctrl+X are let through after the switch, since the narrow set
            // would block their letters. This runs in PreviewKeyDown, before the paste happens;
            // the pasted text itself is checked in _textbox_Pasting.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                this.Text = _textbox.Text;
                e.Handled = false;
            }
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }
            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }

            // A move applies only with a valid index, a list and an open popup. The row is copied
            // into aktadat and, in non-NUM mode, into the text and label.
            if (IsFotleir)
            {
                if (jgy != -1)
                    if (tukor != null)
                        if (popup1.IsOpen)
                        {
                            this.cdatagrid.SelectedIndex = jgy;
                            this.cdatagrid.SelectedItem = (this.cdatagrid.ItemsSource as List<fafavamtarifa>)[jgy];
                            this.cdatagrid.UpdateLayout();
                            this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                            Aktadatnakertekad();
                            if (Mask != "NUM")
                            {
                                _textbox.Text = aktadat.vtsz;
                                f02.Text = aktadat.cikklabel;
                            }
                        }
            }
        }
        /// <summary>
        /// Top-row and numpad digits map by offset; NumPad4 gives '0' + 4, which is "4". Both minus
        /// keys give "-" and OemComma gives ",". Other keys give their enum name.
        /// </summary>
        private static string KeyToText(Key key)
        {
            if (key >= Key.D0 && key <= Key.D9) return ((char)('0' + (key - Key.D0))).ToString();
            if (key >= Key.NumPad0 && key <= Key.NumPad9) return ((char)('0' + (key - Key.NumPad0))).ToString();
            if (key == Key.OemMinus || key == Key.Subtract) return "-";
            if (key == Key.OemComma) return ",";
            return key.ToString();
        }
        //a beírt szöveg alapján kiválasztja a listában a megfelelő sort
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pushes the typed text into TextProperty so bindings see it; TextPropertyChanged then
            // finds the text box equal and does nothing.
            SetCurrentValue(TextProperty, _textbox.Text);
            if (Mask == "NUM")
                _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
            else
                _ertekkeszlet = "0123456789-,";
            LastVTSZSet((sender as System.Windows.Controls.TextBox).Text);
            fafavamtarifa dsp = null;
            if (tukor != null)
                if (popup1.IsOpen)
                {
                    // NUM mode matches the last comma-separated part exactly, so "12,345" looks
                    // for vtsz "345". Otherwise the first keres.Length characters are compared
                    // ignoring case, so "84" finds the first vtsz starting with "84" in list
                    // order.
                    if (Mask == "NUM")
                    {
                        dsp = (this.cdatagrid.ItemsSource as List<fafavamtarifa>).Find(delegate(fafavamtarifa x)
                        {
                            return x.vtsz == LastVTSZ;

                        });
                    }
                    else
                    {
                        string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                        dsp = (this.cdatagrid.ItemsSource as List<fafavamtarifa>).Find(delegate(fafavamtarifa x)
                        {
                            return (string.Compare(x.vtsz.ToUpper(), 0,
                                keres, 0, keres.Length, true) == 0);

                        });
                    }
                    // The selection follows the text only while the text box has focus, so text
                    // set from other paths does not move the grid.
                    if (dsp != null)
                        if (_textbox.IsFocused)
                        {
                            this.cdatagrid.SelectedItem = dsp;
                            this.cdatagrid.UpdateLayout();
                            this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                            Aktadatnakertekad();
                        }
                }
        }

        //beállítja az utolsó vesszővel elválasztott értéket
        private void LastVTSZSet(string str)
        {
            // A single trailing comma is dropped first, so "12,345," gives "345" rather than an
            // empty part, and "123" gives "123".
            if (string.IsNullOrEmpty(str))
            {
                LastVTSZ = string.Empty;
            }
            else
            {
                if (str[str.Length - 1] == ',') str = str.Substring(0, str.Length - 1);
                string[] sor = str.Split(',');
                LastVTSZ = sor.Last<string>();
            }
        }
        //amikor a gridből kiválasztunk valamit, átkerül a tartalma a jelenlegi aktadat -oba
        private void Aktadatnakertekad()
        {
            // Copies the fields into the existing aktadat object instead of replacing it; when no
            // row is selected, aktadat keeps its old values.
            if (tukor != null)
            {
                var dsp = this.cdatagrid.SelectedItem as fafavamtarifa;
                if (dsp != null)
                {
                    aktadat.vtsz = dsp.vtsz;
                    aktadat.cikklabel = dsp.cikklabel;
                }
            }
        }

        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Mask != "NUM")
            {
                Aktadatnakertekad();
                if (tukor != null)
                    if (aktadat != null)
                    {
                        // TextChanged and GotFocus are detached while the text is written and
                        // focus is restored, so the search and the focus reselection do not run
                        // again. They are reattached before the popup closes.
                        _textbox.TextChanged -= _textbox_TextChanged;
                        _textbox.GotFocus -= _textbox_GotFocus;
                        _textbox.Text = aktadat.vtsz;
                        _textbox.Focus();
                        _textbox.TextChanged += _textbox_TextChanged;
                        _textbox.GotFocus += _textbox_GotFocus;
                        popup1.IsOpen = false;
                    }
            }
        }

        /// <summary>
        /// A shared click handler: the C button closes the popup and the K button commits the
        /// selected row.
        /// </summary>
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnPopupC)
            {
                popup1.IsOpen = false;
            }
            if (sender == btnPopupK)
            {
                cdatagrid_MouseDoubleClick(sender, null);
            }

        }

        /// <summary>
        /// Returns true only if every character is in the current set, so empty text is accepted.
        /// It first derives the set from Mask.
        /// </summary>
        bool IsTextAllowed(string _text)
        {
            bool ret = true;
            if (Mask == "NUM")
                _ertekkeszlet = "0123456789abcdefghijklmnopqrstuvwxyxABCDEFGHIJKLMNOPQRSTUVWXYZ-,()/";
            else
                _ertekkeszlet = "0123456789-,";
            foreach (char item in _text)
            {
                if (_ertekkeszlet.IndexOf(item) == -1) ret = false;

            }
            return ret;
        }
        //ezzel szűröm a bemásolt szöveget
        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pastes without string data are cancelled. A string paste is refused as a whole if
            // any character is outside the set; in non-NUM mode, "12a" is refused.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!IsTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }
    }

}
