/*
 * A text box for a numeric value is paired with a popup grid of afatip rows, and the typed value,
 * the grid selection and the f02 caption are kept in step. Typing a number selects the first row
 * whose afa equals it. Picking a row by mouse, keys or button runs Aktadatnakertekad, which copies
 * the row into aktadat and rewrites the text box, f02, lastafatipid and LastAfa. On focus loss
 * aktadat is copied into elozodat, which F2 later restores. tukor is the grid's ItemsSource, so
 * the lookups work only once a List<afatip> is assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;
using kontirdotnet;

namespace TextBox
{
    public partial class AfaTextBox : UserControl
    {
        /// <summary>
        /// Row currently committed; only Aktadatnakertekad fills it, and the LastAfatipid setter
        /// resets its id to 0 when no row matches.
        /// </summary>
        public afatip aktadat = new afatip();
        /// <summary>
        /// Field-by-field snapshot of aktadat taken on focus loss; F2 restores from it only when
        /// its id is non-zero.
        /// </summary>
        public afatip elozodat = new afatip();

        /// <summary>
        /// The getter yields null when ItemsSource is unset or not a List&lt;afatip&gt;, which is
        /// why callers test tukor for null.
        /// </summary>
        public List<afatip> tukor
        {
            get
            {
                return cdatagrid.ItemsSource as List<afatip>;
            }
            set
            {
                cdatagrid.ItemsSource = value;
            }

        }
        /// <summary>
        /// Aktadatnakertekad, Return and LostFocus write this field directly, bypassing the
        /// setter's grid search.
        /// </summary>
        int lastafatipid=0;
        /// <summary>
        /// The setter stores the id and searches the list. A match selects and scrolls to the row,
        /// then commits it. No match, or an empty list, leaves aktadat at id 0, the text at "0" and
        /// f02 empty. Either way all text is selected so the next keystroke replaces it.
        /// </summary>
        public int LastAfatipid
        {
            get
            {
                return this.lastafatipid;
            }
            set
            {
                this.lastafatipid = value;
                if ((cdatagrid.ItemsSource as List<afatip>).Count > 0)
                {                    
                    afatip nr = (cdatagrid.ItemsSource as List<afatip>).Find(dsp => dsp.afatipid == this.lastafatipid);
                    if (nr != null)
                    {
                        cdatagrid.SelectedItem = nr;
                        // Forces a layout pass so the newly selected row is measured before
                        // ScrollIntoView runs.
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);

                        Aktadatnakertekad();
                    }
                    else
                    {
                        aktadat.afatipid = 0;
                        _textbox.Text = "0";
                        f02.Text = String.Empty;
                    }


                }
                else
                {
                    aktadat.afatipid = 0;
                    _textbox.Text = "0";
                    f02.Text = String.Empty;
                }

                _textbox.SelectAll();

            }
        }

        /// <summary>
        /// Backing value for LastAfa: the committed row's afa as a double, or 0 when the text box
        /// was left empty.
        /// </summary>
        double aim;

        public double LastAfa
        {
            get=>aim;
            set=>aim= value;
        }

        /// <summary>
        /// Registered as "ReadOnly" and mirrored by IsReadOnly, whose getter reads the inner text
        /// box rather than this property.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(AfaTextBox), new PropertyMetadata(false));
        public bool IsReadOnly
        {
            get => this._textbox.IsReadOnly;
            set
            {
                this._textbox.IsReadOnly = value;
                this.SetValue(AfaTextBox.ReadOnlyProperty, value);
            }
        }


        /// <summary>
        /// Preview events are used for keys and text input so they run before the text box changes
        /// its text.
        /// </summary>
        public AfaTextBox()
        {
            InitializeComponent();
            _textbox.PreviewKeyDown += _textbox_KeyDown;
            _textbox.GotFocus += _textbox_GotFocus;
            this.LostFocus += _textbox_LostFocus;
            this.GotFocus += AfaTextBox_GotFocus;
            _textbox.PreviewTextInput += _textbox_PreviewTextInput;
            _textbox.TextChanged += _textbox_TextChanged;
        }

        /// <summary>
        /// Convert.ToDecimal uses the current culture. On failure adat stays 0, so unparsable text
        /// looks for a row with afa 0. A match selects the row and sets f02, but aktadat is not
        /// changed here.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            decimal adat = 0;
            try
            {
                adat = Convert.ToDecimal(this._textbox.Text);
            }
            catch
            {

            }

            if (this.tukor != null &&
                this.tukor.Count > 0)
            {
                afatip nr = (cdatagrid.ItemsSource as List<afatip>).Find(dsp => dsp.afa == adat);
                if (nr != null)
                {
                    cdatagrid.SelectedItem = nr;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    f02.Text = nr.afabiznev;
                }
            }
        }

        /// <summary>
        /// Marking the event handled stops the rejected characters from reaching the text box.
        /// </summary>
        private void _textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsNumericInput(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every character must be a digit, the first character of the hu-hu currency decimal
        /// separator, '+' or '-'. Single-character inputs then get extra checks. For example,
        /// typing "-" into "+5" fails the '+' test, and typing "-" into "12-" fails the duplicate
        /// test.
        /// </summary>
        private bool IsNumericInput(string text)
        {
            bool ret = true;

            CultureInfo cu = new CultureInfo("hu-hu");
            string dch = cu.NumberFormat.CurrencyDecimalSeparator;
            // Falls back to "." so that dch[0] cannot index an empty string.
            if (dch == string.Empty) dch = ".";

            foreach (char ch in text)
            {
                ret &= char.IsDigit(ch) || ch == dch[0] || ch == '+' || ch == '-';
            }

            // "." is refused when the text has a '+'. When the text is non-empty and has no '+',
            // "." is accepted only if the whole text is selected. For example, "7" fully selected
            // accepts ".", while "7" with just a caret refuses it.
            if (text == ".")
            {
                ret &= this._textbox.Text.IndexOf('+') == -1;
                if (this._textbox.Text != string.Empty && this._textbox.Text.IndexOf('+') == -1)
                    ret &= this._textbox.SelectedText == this._textbox.Text;
            }

            if (text == "-")
            {
                ret &= this._textbox.Text.IndexOf('-') == -1;
            }

            if (text == "-")
                ret &= this._textbox.Text.IndexOf('+') == -1;
            if (text == ".")
                ret &= this._textbox.Text.IndexOf('-') == -1;
            // When the separator is typed, it is refused if the text already contains a comma.
            if (text == dch)
                ret &= this._textbox.Text.IndexOf(',') == -1;

            return ret;

        }

        /// <summary>
        /// Any selection change commits the row exactly as a double click does.
        /// </summary>
        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cdatagrid_MouseDoubleClick(sender, null);
        }

        private void AfaTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!this._textbox.IsReadOnly)
                popup1.IsOpen = true;
        }

        /// <summary>
        /// Non-empty text commits the selected row and copies it into elozodat. Empty text clears
        /// lastafatipid and LastAfa but leaves aktadat as it was. The popup closes in both cases.
        /// </summary>
        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
              if (!string.IsNullOrEmpty(_textbox.Text))
            {
                Aktadatnakertekad();
                this.elozodat.afatipid = this.aktadat.afatipid;
                this.elozodat.afa = this.aktadat.afa;
                this.elozodat.afabiznev = this.aktadat.afabiznev;
            }
            else
            {
                this.lastafatipid = 0;
                this.LastAfa = 0;
            }
            popup1.IsOpen = false;
        }

        /// <summary>
        /// Reselects the row whose id is LastAfatipid. With no match, the first row is selected but
        /// not committed.
        /// </summary>
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.tukor != null &&
                this.tukor.Count > 0)
            {

                afatip nr = (cdatagrid.ItemsSource as List<afatip>).Find(dsp => dsp.afatipid == this.LastAfatipid);
                if (nr != null)
                {
                    cdatagrid.SelectedItem = nr;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                }
                else
                {
                    cdatagrid.SelectedIndex = 0;
                }
            }

            if (!this._textbox.IsReadOnly)
                popup1.IsOpen = true;
        }


        /// <summary>
        /// iindex stays -1 unless the list has rows, cc is the row count, and iNext is the page
        /// step.
        /// </summary>
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            int iindex = -1, iNext = 5, cc = 0;
            bool setselcell = false;

            if (this.tukor != null)
            {
                cc = this.tukor.Count;
                if (cc > 0)
                {
                    iindex = cdatagrid.SelectedIndex;
                }
            }

            switch (e.Key)
            {
                case Key.F2:
                    {
                        if (this.elozodat.afatipid != 0)
                        {
                            this._textbox.Text = $"{this.elozodat.afa}";
                            this.f02.Text = this.elozodat.afabiznev;
                            // Assigning through the property runs the setter, which reselects the
                            // restored row and commits it.
                            this.LastAfatipid = this.elozodat.afatipid;
                            this.LastAfa = Convert.ToDouble(this.elozodat.afa);
                        }
                        e.Handled =false;
                    }
                    break;
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                    
                    e.Handled = false;
                    break;
                // The first press only opens the popup; later presses move 5 rows up, clamped at
                // 0. For example, iindex 3 becomes -2 and then 0.
                case Key.Prior:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        iindex -= iNext;
                        if (iindex < 0)
                            iindex = 0;
                        setselcell = true;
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
                        // Clamped to the last row; for example, with cc 8, iindex 6 becomes 11 and
                        // then 7.
                        iindex += iNext;
                        if (iindex >= cc)
                            iindex = cc - 1;
                        setselcell = true;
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
                        // One row down, staying put on the last row.
                        if (iindex < cc - 1) ++iindex;
                        setselcell = true;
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
                        if (iindex > 0) --iindex;
                        setselcell = true;
                        e.Handled = false;
                    }
                    break;
                // Commits like LostFocus, but without taking the elozodat snapshot.
                case Key.Return:
                    if (!string.IsNullOrEmpty(_textbox.Text))
                    {
                        Aktadatnakertekad();
                    }
                    else
                    {
                        this.lastafatipid = 0;
                        this.LastAfa = 0;
                    }
                    break;
                default:
                    e.Handled = false;
                    break;

            }

            if (e.Key == Key.V && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                e.Handled = false;
            }

            if (e.Key == Key.C && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                e.Handled = false;
            }

            if (e.Key == Key.X && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                e.Handled = false;
            }


            // Moves the grid only when a navigation key changed iindex, the index is valid and the
            // popup is still open. The row is then committed at once.
            if (setselcell && iindex != -1 && iindex < cc)
            {
                if (tukor != null)
                {
                    if (this.popup1.IsOpen)
                    {

                        cdatagrid.SelectedIndex = iindex;
                        cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<afatip>)[iindex];
                        cdatagrid.UpdateLayout();

                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                    }
                }
            }
        }

        private void LastAfatipidSet(string str)
        {
            


        }

        /// <summary>
        /// Does nothing when no row is selected. It writes the lastafatipid field rather than the
        /// property, so the setter's search does not run again.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (this.tukor != null)
            {
                afatip nr = cdatagrid.SelectedItem as afatip;
                if (nr != null)
                {
                    aktadat.afa = nr.afa;
                    aktadat.afatipid = nr.afatipid;
                    aktadat.afabiznev = nr.afabiznev;
                    this._textbox.Text = $"{aktadat.afa}";
                    this.f02.Text = aktadat.afabiznev;
                    lastafatipid = aktadat.afatipid;
                    this.LastAfa = Convert.ToDouble(aktadat.afa);
                }
            }
        }

        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.tukor != null && this.aktadat != null)
            {
                Aktadatnakertekad();
                // GotFocus is detached while refocusing, so _textbox_GotFocus does not reselect by
                // LastAfatipid and reopen the popup. It is reattached afterwards.
                this._textbox.GotFocus -= _textbox_GotFocus;
                f02.Text = aktadat.afabiznev;
                this._textbox.Focus();
                this._textbox.GotFocus += _textbox_GotFocus;
                popup1.IsOpen = false;
            }
        }

        /// <summary>
        /// One handler serves two buttons: btnPopupC only closes the popup, and btnPopupK commits
        /// the row as a double click does.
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

        private bool IsTextAllowed(string _text)
        {
            bool ret = true;
           

            return ret;
        }
        /// <summary>
        /// Pastes whose data is not a string are cancelled; string pastes are passed to
        /// IsTextAllowed.
        /// </summary>
        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                string text = (string)e.DataObject.GetData(typeof(System.String));
                if (!IsTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

    }
}
