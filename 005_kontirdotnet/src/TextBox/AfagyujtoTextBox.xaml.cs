/*
 * Provides a code-picker control: a text box paired with a popup DataGrid that lists apeh_agy rows
 * (tukor), with a second text f02 that shows the name of the matched row. Mask chooses the allowed
 * characters: "N" selects prgvar.szamok, and any other value selects prgvar.betuszamok. Typing
 * moves the grid selection to the first row whose code starts with the typed text, and arrow and
 * page keys also move the selection. Enter, double click or the OK button copy the selected row
 * into aktadat and its code into the text box. On losing focus, aktadat is written back through
 * Text and its code is kept in elozodat, so F2 can restore it later.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace TextBox
{
    public partial class AfagyujtoTextBox : UserControl
    {
        /// <summary>
        /// Only works when ItemsSource is a List&lt;apeh_agy&gt;; anything else reads as null, and
        /// most handlers then skip every grid lookup.
        /// </summary>
        public List<apeh_agy> tukor
        {
            get { return cdatagrid.ItemsSource as List<apeh_agy>; }
            set { cdatagrid.ItemsSource = value; }
        }
        /// <summary>
        /// Holds the row picked last, as a copy of its fields rather than a reference to the grid
        /// row, so it survives changes to the list.
        /// </summary>
        public apeh_agy aktadat;

        /// <summary>
        /// Remembers the code that was committed at the last focus loss, so F2 can put it back.
        /// </summary>
        public apeh_agy elozodat;

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            // XAML and bindings set MaskProperty directly without calling this setter, so the
            // handlers below re-derive _ertekkeszlet from Mask each time and stay correct either
            // way.
            set
            {
                SetValue(MaskProperty, value);

                if (value == "N")
                    _ertekkeszlet = prgvar.szamok;
                else _ertekkeszlet = prgvar.betuszamok;
            }
        }

        private string _ertekkeszlet;

        private static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var text = (string)e.NewValue;
        }

        string aih;

        /// <summary>
        /// The code segment used for exact lookups: the part after the last comma of the typed
        /// text, as produced by LastGyujtoKodSet.
        /// </summary>
        public string LastGyujtoKod
        {
            get => aih;
            set => aih = value;
        }

        public string Text
        {
            // Returns what the inner box shows, which can differ from the raw value stored in
            // TextProperty.
            get
            {
                return _textbox.Text;
            }
            set
            {
                SetValue(TextProperty, value);
                // Mask "N" hides the name field and lets the box span both grid columns.
                if (Mask == "N")
                {
                    _ertekkeszlet = prgvar.szamok;
                    f02.Visibility = Visibility.Collapsed;
                    Grid.SetColumnSpan(_textbox, 2);
                }
                else
                {
                    _ertekkeszlet = prgvar.betuszamok;
                    f02.Visibility = Visibility.Visible;
                    Grid.SetColumnSpan(_textbox, 1);
                }
                if (value != null)
                {
                    f02.Text = string.Empty;
                    string ssz = value;
                    string szabad = _ertekkeszlet;
                    string ki = string.Empty;
                    // Drops every character outside the allowed set; for example, if 'x' is not in
                    // the set, "1x2" becomes "12".
                    foreach (char cs in ssz)
                    {
                        if (szabad.IndexOf(cs) != -1)
                            ki += cs;
                    }
                    _textbox.Text = ki;
                    LastGyujtoKodSet(ki);
                    if (Mask != "N")
                    {
                        // kiválasztja az adatsorat és beírja a megnevezéseht
                        if (tukor != null && !string.IsNullOrEmpty(value))
                        {
                            // Looks up the row by the value as given, not by the filtered text,
                            // and only fills f02 when a row matches exactly.
                            var result = (cdatagrid.ItemsSource as List<apeh_agy>).Find(aik => aik.gyujto_kod == value);
                            if (result != null)
                            {
                                f02.Text = result.megnevezes;
                            }
                        }
                    }
                }
            }
        }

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

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string),
            typeof(AfagyujtoTextBox), new PropertyMetadata("", MaskChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
            typeof(AfagyujtoTextBox), new PropertyMetadata(""));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool),
            typeof(AfagyujtoTextBox), new PropertyMetadata(false));

        public AfagyujtoTextBox()
        {
            aktadat = new apeh_agy();
            elozodat = new apeh_agy();
            _ertekkeszlet = prgvar.szamok;
            InitializeComponent();
            _textbox.TextChanged += _textbox_TextChanged;
            _textbox.PreviewKeyDown += _textbox_KeyDown;
            _textbox.GotFocus += _textbox_GotFocus;
            LostFocus += _textbox_LostFocus;
            GotFocus += AfagyujtoTextBox_GotFocus;
        }

        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cdatagrid_MouseDoubleClick(sender, null);
        }

        private void AfagyujtoTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Opens the list and selects all text, so the first keystroke replaces the current
            // code; in non-"N" mode an empty box starts at "01".
            if (!_textbox.IsReadOnly)
            {
                popup1.IsOpen = true;

                if (Mask != "N" && String.IsNullOrEmpty(_textbox.Text))
                {
                    _textbox.Text = "01";
                }

                _textbox.SelectAll();
            }
        }

        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // In non-"N" mode, a non-empty box is replaced by the code of aktadat, and the Text
            // setter re-filters it and refreshes f02.
            if (Mask != "N")
            {
                if (!string.IsNullOrEmpty(_textbox.Text))
                {
                    Text = aktadat.gyujto_kod;
                    f02.Text = aktadat.megnevezes;
                }
            }
            // Stored even in "N" mode, so F2 always offers the last committed code.
            elozodat.gyujto_kod = aktadat.gyujto_kod ?? string.Empty;
            popup1.IsOpen = false;
        }

        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Mask == "N")
                _ertekkeszlet = prgvar.szamok;
            else _ertekkeszlet = prgvar.betuszamok;
            // The OK button is only shown when the letter-and-digit set is active, because only
            // that mode commits a row from the list.
            btnPopupK.Visibility = prgvar.BooleanToVisibility(_ertekkeszlet == prgvar.betuszamok);
            // Reselects the row matching LastGyujtoKod and scrolls to it, so reopening the list
            // shows the current code.
            var result = (cdatagrid.ItemsSource as List<apeh_agy>)?.Find(dsp => dsp.gyujto_kod == LastGyujtoKod);
            if (result != null)
            {
                cdatagrid.SelectedItem = result;
                cdatagrid.UpdateLayout();
                cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                Aktadatnakertekad();
            }
        }

        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            // Starts at -1 and becomes the current SelectedIndex when the list has rows; with
            // nothing selected this is still -1, so Down moves to row 0.
            var maxItemsIndex = -1;
            var ItemCountPerPage = 5;//lapozásnál oldalankénti sorok száma 
            var ItemsCount = 0;
            bool valtozott = false;
            if (tukor != null)
            {
                ItemsCount = tukor.Count;
                if (ItemsCount > 0)
                    maxItemsIndex = cdatagrid.SelectedIndex;
            }

            // The first navigation key only opens the popup; later presses move the selection.
            switch (e.Key)
            {
                case Key.F2:
                    if (!string.IsNullOrEmpty(elozodat.gyujto_kod))
                    {
                        _textbox.Text = elozodat.gyujto_kod;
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
                case Key.PageUp:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        // For example, selection 3 and PageUp give -2, which is clamped to 0.
                        maxItemsIndex -= ItemCountPerPage;
                        if (maxItemsIndex < 0) maxItemsIndex = 0;
                        valtozott = true;
                        e.Handled = false;
                    }
                    break;
                case Key.PageDown:
                    if (!popup1.IsOpen)
                    {
                        popup1.IsOpen = true;
                    }
                    else
                    {
                        // For example, selection 7 in a 10-row list gives 12, which is clamped to
                        // 9.
                        maxItemsIndex += ItemCountPerPage;

                        if (maxItemsIndex >= ItemsCount)
                            maxItemsIndex = ItemsCount - 1;

                        valtozott = true;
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
                        if (maxItemsIndex < ItemsCount - 1)
                            maxItemsIndex++;

                        valtozott = true;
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
                        if (maxItemsIndex > 0)
                            maxItemsIndex--;

                        valtozott = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Return:
                    // Enter commits the selected row's code into the box; an empty box clears
                    // aktadat instead.
                    if (Mask != "N")
                    {
                        if (!string.IsNullOrEmpty(_textbox.Text))
                        {
                            Aktadatnakertekad();
                            if (tukor != null)
                            {
                                if (aktadat != null)
                                {
                                    _textbox.Text = aktadat.gyujto_kod;
                                }
                            }
                        }
                        else
                        {
                            aktadat.gyujto_kod = string.Empty;
                            aktadat.megnevezes = string.Empty;
                        }
                    }
                    break;
                default:
                    // a billentyű karaktere (D1, NumPad1: "1", OemComma: ","), nem a neve: a megengedett karakterek közt azt keresi
                    e.Handled = !(_ertekkeszlet.Contains(e.Key >= Key.D0 && e.Key <= Key.D9 ? (e.Key - Key.D0).ToString() : e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 ? (e.Key - Key.NumPad0).ToString() : e.Key == Key.OemComma ? "," : e.Key == Key.OemPeriod || e.Key == Key.Decimal ? "." : e.Key.ToString()));
                    break;
            }

            // PreviewKeyDown runs before the paste, so this re-filters the current text; the
            // pasted content itself is checked in _textbox_Pasting.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                Text = _textbox.Text;
                e.Handled = false;
            }

            // Ctrl+C and Ctrl+X are re-allowed after the default branch may have blocked C or X.
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }

            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }

            // Applies the new index only after a navigation key moved it and the list is open, and
            // writes the row's code and name back in non-"N" mode.
            if (valtozott && maxItemsIndex != -1)
            {
                if (tukor != null)
                {
                    if (popup1.IsOpen)
                    {
                        cdatagrid.SelectedIndex = maxItemsIndex;
                        cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<apeh_agy>)[maxItemsIndex];
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                        if (Mask != "N")
                        {
                            _textbox.Text = aktadat.gyujto_kod;
                            f02.Text = aktadat.megnevezes;
                        }
                    }
                }
            }
        }

        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Mask == "N")
                _ertekkeszlet = prgvar.szamok;
            else _ertekkeszlet = prgvar.betuszamok;

            // Keeps LastGyujtoKod current, because "N" mode and the focus handler look rows up by
            // it.
            LastGyujtoKodSet((sender as System.Windows.Controls.TextBox).Text);
            apeh_agy result = null;

            if (tukor != null)
            {
                if (popup1.IsOpen)
                {
                    if (Mask == "N")
                    {
                        // "N" mode needs an exact match on the last comma segment.
                        result = (cdatagrid.ItemsSource as List<apeh_agy>).Find(dsp => dsp.gyujto_kod == LastGyujtoKod);
                    }
                    else
                    {
                        var keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                        // Otherwise it matches case-insensitively on the whole text as a prefix;
                        // typing "0" selects the first row whose code starts with "0".
                        result = (cdatagrid.ItemsSource as List<apeh_agy>).Find(dsp => String.Compare(dsp.gyujto_kod.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                    }

                    // Requiring focus stops programmatic Text changes from moving the selection.
                    if (result != null && _textbox.IsFocused)
                    {
                        cdatagrid.SelectedItem = result;
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                    }
                }
            }
        }

        private void LastGyujtoKodSet(string str)
        {
            // Reduces the text to its last comma-separated part: "01,02," becomes "01,02" and then
            // "02", and "," becomes "".
            if (string.IsNullOrEmpty(str))
            {
                LastGyujtoKod = string.Empty;
            }
            else
            {
                if (str[str.Length - 1] == ',')
                    str = str.Substring(0, str.Length - 1);

                var s = str.Split(',');
                LastGyujtoKod = s.Last();
            }
        }

        /// <summary>
        /// Copies the selected row's fields into aktadat; does nothing when no row is selected.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (tukor != null)
            {
                var aktelem = cdatagrid.SelectedItem as apeh_agy;
                if (aktelem != null)
                {
                    aktadat.gyujto_kod = aktelem.gyujto_kod;
                    aktadat.megnevezes = aktelem.megnevezes;
                }
            }
        }

        /// <summary>
        /// In non-"N" mode, commits the selected row into the box and closes the list.
        /// </summary>
        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Mask != "N")
            {
                Aktadatnakertekad();
                if (tukor != null)
                {
                    if (aktadat != null)
                    {
                        // Unhooks TextChanged and GotFocus while writing and focusing, so the
                        // prefix search and the LastGyujtoKod lookup don't pick a different row
                        // with the same prefix.
                        _textbox.TextChanged -= _textbox_TextChanged;
                        _textbox.GotFocus -= _textbox_GotFocus;
                        _textbox.Text = aktadat.gyujto_kod;
                        _textbox.Focus();
                        _textbox.TextChanged += _textbox_TextChanged;
                        _textbox.GotFocus += _textbox_GotFocus;
                        popup1.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both popup buttons share this handler: btnPopupC closes the list, and btnPopupK commits
        /// the selected row.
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
        /// Returns true only if every character is in the allowed set; an empty string passes.
        /// </summary>
        private bool IsTextAllowed(string _text)
        {
            bool _return = true;
            if (Mask == "N")
                _ertekkeszlet = prgvar.szamok;
            else _ertekkeszlet = prgvar.betuszamok;
            string szabad = _ertekkeszlet;
            string ssz = _text;
            foreach (char cs in ssz)
            {
                if (szabad.IndexOf(cs) == -1)
                    _return = false;
            }
            return _return;
        }

        /// <summary>
        /// Cancels non-text pastes, as well as text that contains any character outside the allowed
        /// set.
        /// </summary>
        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!IsTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

    }
}
