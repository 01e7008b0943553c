/*
 * A WPF lookup box for choosing a device record (eszkozmin) by its code, made of a text box, a
 * popup grid listing the records in tukor, and a name label f02. While the popup is open, typing
 * searches the grid by case-insensitive prefix, and arrow and page keys move the grid selection.
 * Enter, a grid selection change or double-click, and the OK button take the selected row's code
 * and name; losing focus also snaps non-empty text to that code and name. aktadat holds the code
 * and name of the row last taken over, elozodat keeps the code saved at the last focus loss for F2
 * recall, and LastMunkaszam tracks the last comma-separated segment of the text. Setting Mask to
 * "NEM" turns off taking over a row, and F3 or the new button opens a dialog that adds a record,
 * then selects it after calling the caller-supplied Getalltukor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using kontirdotnet;
using kontirdotnet.torzsek;
using System.Collections.Generic;

namespace TextBox
{
    /// <summary>
    /// A Custom UserControl.
    /// </summary>
    public partial class EszkozTextBox : UserControl
    {
        /// <summary>
        /// Copy of the code and name of the grid row last taken over by Aktadatnakertekad; Enter,
        /// focus loss and the new-record flow read their result from here.
        /// </summary>
        public eszkozmin aktadat;
        /// <summary>
        /// Only its code is used: focus loss stores the current code here so that F2 can put it
        /// back into the text box.
        /// </summary>
        public eszkozmin elozodat;
        public delegate void GetAlltukor();
        /// <summary>
        /// Called after a new record is saved; it must be assigned before btNew_Click runs, since
        /// it is invoked without a null check.
        /// </summary>
        public GetAlltukor Getalltukor;
        public EszkozTextBox()
        {
            // Both holders are created before InitializeComponent, and handlers are wired after it
            // because _textbox and btNew only exist once the markup is loaded.
            aktadat = new eszkozmin();
            elozodat = new eszkozmin();
            InitializeComponent();
            this._textbox.TextChanged += new TextChangedEventHandler(_textbox_TextChanged);
            // PreviewKeyDown lets the control see navigation keys before the inner text box
            // handles them.
            this._textbox.PreviewKeyDown += new KeyEventHandler(_textbox_KeyDown);
            this._textbox.GotFocus += new RoutedEventHandler(_textbox_GotFocus);
            // LostFocus and GotFocus are routed events, so these handlers on the whole control
            // also run when the inner text box loses or gains focus.
            this.LostFocus += new RoutedEventHandler(_textbox_LostFocus);
            this.GotFocus += new RoutedEventHandler(EszkozTextBox_GotFocus);
            // The new-record button starts disabled; callers turn it on through NewEszkozEnable.
            NewEszkozEnable = false;
        }
        public bool NewEszkozEnable { get { return btNew.IsEnabled; } set { btNew.IsEnabled = value; } }

        /// <summary>
        /// Returns null when ItemsSource is unset or is not a List&lt;eszkozmin&gt;, which is why
        /// the lookups below check tukor != null first.
        /// </summary>
        public List<eszkozmin> tukor { get { return cdatagrid.ItemsSource as List<eszkozmin>; } set { cdatagrid.ItemsSource = value; } }

        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of grid selection is taken over exactly as if the row had been
            // double-clicked.
            cdatagrid_MouseDoubleClick(sender, null);
        }

        void EszkozTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Opens the candidate list whenever focus enters the control, unless the box is
            // read-only.
            if (!this._textbox.IsReadOnly) popup1.IsOpen = true;
        }

        void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // With Mask "NEM" the typed text is left as it is; otherwise non-empty text snaps to
            // the taken-over record, so partial input such as "ab" becomes the full code of the
            // matched row.
            if (Mask != "NEM")
            {
                if (!string.IsNullOrEmpty(this._textbox.Text))
                {
                    this.Text = aktadat.eszkkod;
                    this.f02.Text = aktadat.eszknev;
                }
            }
            // Saved even when Mask is "NEM"; a null code is stored as empty, so F2 then does
            // nothing.
            elozodat.eszkkod = aktadat.eszkkod ?? string.Empty;
            popup1.IsOpen = false;
        }

        void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Reselects and scrolls to the row whose code exactly equals LastMunkaszam, so the
            // grid shows the last entered item when the box is entered again.
            if (tukor != null)
            {
                eszkozmin ai = (cdatagrid.ItemsSource as List<eszkozmin>).Find(x => x.eszkkod == LastMunkaszam);
                if (ai != null)
                {
                    cdatagrid.SelectedItem = ai;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                }
            }

        }
        void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            // index stays -1 when the list is absent or empty, which later blocks the selection
            // update; ok marks that a navigation key chose a new index.
            var index = -1;
            const int pageSize = 5;
            var itemCount = 0;
            var ok = false;
            if (tukor != null)
            {
                itemCount = tukor.Count;
                if (itemCount > 0)
                {
                    index = this.cdatagrid.SelectedIndex;
                }
            }

            switch (e.Key)
            {
                case Key.F2:
                    // F2 recalls the code saved at the last focus loss.
                    if (!string.IsNullOrEmpty(elozodat.eszkkod))
                    {
                        this._textbox.Text = elozodat.eszkkod;
                    }
                    e.Handled = false;
                    break;
                case Key.F3:
                    // F3 runs the new-record flow only under the same conditions in which the
                    // button itself could be clicked.
                    if (this.btNew.Visibility == Visibility.Visible && btNew.IsEnabled && !IsReadOnly)
                    {
                        btNew_Click(this.btNew, null);
                    }
                    e.Handled = false;
                    break;
                case Key.Back:
                    e.Handled = false;
                    break;
                case Key.Tab:
                    e.Handled = false;
                    break;
                case Key.Left:
                    e.Handled = false;
                    break;
                case Key.Right:
                    e.Handled = false;
                    break;
                case Key.Delete:
                    e.Handled = false;
                    break;
                // Navigation keys first open a closed popup without moving; only with the popup
                // open do they move. PageUp steps back five rows and clamps at 0: index 2 gives
                // -3, then 0, and no selection (-1) also lands on 0.
                case Key.Prior:
                    if (!this.popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) this.popup1.IsOpen = true;
                    }
                    else
                    {
                        index -= pageSize;
                        if (index < 0)
                            index = 0;
                        ok = true;
                        e.Handled = false;
                    }

                    break;
                case Key.Next:
                    if (!this.popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) this.popup1.IsOpen = true;
                    }
                    else
                    {
                        // PageDown clamps at the last row: with 7 rows, index 4 plus 5 is 9, which
                        // becomes 6.
                        index += pageSize;
                        if (index >= (itemCount))
                            index = itemCount - 1;
                        ok = true;
                        e.Handled = false;
                    }


                    break;
                case Key.Down:
                    if (!this.popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) this.popup1.IsOpen = true;
                    }
                    else
                    {
                        // Down from no selection (-1) goes to row 0 and stops at the last row.
                        if (index < (itemCount - 1))
                            index++;
                        ok = true;
                        e.Handled = false;
                    }


                    break;
                case Key.Up:
                    if (!this.popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) this.popup1.IsOpen = true;
                    }
                    else
                    {
                        // Up stops at row 0; from no selection index stays -1, so the update below
                        // is skipped.
                        if (index > 0)
                            index--;
                        ok = true;
                        e.Handled = false;
                    }


                    break;
                case Key.Return:
                    // Enter takes over the selected row: non-empty text is replaced by its code,
                    // while empty text clears aktadat so the next focus loss stores an empty code
                    // for F2.
                    if (Mask != "NEM")
                    {
                        if (!string.IsNullOrEmpty(this._textbox.Text))
                        {
                            Aktadatnakertekad();
                            if (tukor != null && aktadat != null)
                            {
                                this._textbox.Text = aktadat.eszkkod;
                            }
                        }
                        else
                        {
                            aktadat.eszkkod = string.Empty;
                            aktadat.eszknev = string.Empty;

                        }
                    }
                    break;
                default:
                    e.Handled = false;
                    break;
            }

            // PreviewKeyDown runs before the paste is applied, so this pushes the text as it stood
            // before Ctrl+V through the Text setter, refreshing TextProperty, LastMunkaszam and
            // the name label.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                Text = _textbox.Text;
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
            // Applied only for a navigation key with a valid index, a list and an open popup; it
            // writes the row's code and name into box and label, and writing the text fires
            // TextChanged, which searches again by prefix.
            if (ok)
                if (index != -1)
                    if (tukor != null)

                        if (popup1.IsOpen)
                        {
                            cdatagrid.SelectedIndex = index;
                            cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<eszkozmin>)[index];
                            cdatagrid.UpdateLayout();
                            cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                            Aktadatnakertekad();
                            this._textbox.Text = aktadat.eszkkod;
                            this.f02.Text = aktadat.eszknev;
                        }
        }

        void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every edit updates LastMunkaszam, even while the popup is closed.
            LastMunkaszamSet(((System.Windows.Controls.TextBox)sender).Text);
            if (tukor != null)
            {
                if (popup1.IsOpen)
                {
                    string keres = ((System.Windows.Controls.TextBox)sender).Text.ToUpper();
                    // Finds the first row whose code starts with the whole typed text, ignoring
                    // case: "ab" matches "AB12", but a code shorter than the input, such as "A",
                    // does not. The full text is searched, not only its last comma-separated
                    // segment.
                    eszkozmin ai = (cdatagrid.ItemsSource as List<eszkozmin>).Find(x => string.Compare(x.eszkkod.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                    if (ai != null)
                    {
                        cdatagrid.SelectedItem = ai;
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the last comma-separated entry, ignoring one trailing comma: "A1,B2," gives "B2",
        /// "A1" gives "A1", and "," or empty text gives an empty string.
        /// </summary>
        private void LastMunkaszamSet(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                LastMunkaszam = string.Empty;
                return;
            }
            if (str[str.Length - 1] == ',')
                str = str.Substring(0, str.Length - 1);
            string[] mszlista = str.Split(',');
            LastMunkaszam = mszlista.Last();
        }
        /// <summary>
        /// With no list or no selected row, aktadat keeps its previous code and name.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (tukor != null)
            {
                eszkozmin ai = cdatagrid.SelectedItem as eszkozmin;
                if (ai != null)
                {
                    aktadat.eszkkod = ai.eszkkod;
                    aktadat.eszknev = ai.eszknev;
                }
            }
        }

        private void cdatagrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With Mask "NEM", double-click, selection changes and the OK button take over
            // nothing.
            if (Mask != "NEM")
            {
                Aktadatnakertekad();
                if (tukor != null && aktadat != null)
                {
                    // Handlers are detached while writing and focusing, so the write does not
                    // rerun the prefix search and the focus does not reselect by LastMunkaszam;
                    // LastMunkaszam is therefore not updated by this write.
                    this._textbox.TextChanged -= new TextChangedEventHandler(_textbox_TextChanged);
                    this._textbox.GotFocus -= new RoutedEventHandler(_textbox_GotFocus);
                    this._textbox.Text = aktadat.eszkkod;
                    this._textbox.Focus();
                    this._textbox.TextChanged += new TextChangedEventHandler(_textbox_TextChanged);
                    this._textbox.GotFocus += new RoutedEventHandler(_textbox_GotFocus);
                    popup1.IsOpen = false;
                }
            }
        }

        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both popup buttons: cancel only closes the popup, OK takes over
            // the row like a double-click.
            if (sender == this.btnPopupC)
            {
                popup1.IsOpen = false;
            }
            if (sender == this.btnPopupK)
            {
                this.cdatagrid_MouseDoubleClick(sender, null);
            }
        }

        /// <summary>
        /// Returns true for any string, so a paste is refused only when the clipboard holds no
        /// string data.
        /// </summary>
        private bool IsTextAllowed(String _text)
        {
            bool val = true;
            return val;
        }
        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {

            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String pastedtext = (String)e.DataObject.GetData(typeof(String));
                if (!IsTextAllowed(pastedtext))
                    e.CancelCommand();
            }
            else
                e.CancelCommand();
        }

        /// <summary>
        /// Compared only against "NEM"; any other value, including the default empty string, allows
        /// taking over a selection.
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(EszkozTextBox),
            new PropertyMetadata("", MaskChanged));

        static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public string Text
        {
            // Reads the inner text box, not TextProperty, so the two can differ after the user
            // types.
            get { return this._textbox.Text; }
            set
            {
                var value1 = value;
                SetValue(TextProperty, value1);
                // A non-empty value is also matched exactly against the row codes to show that
                // row's name; without a match the label keeps its old text. Null or empty clears
                // box, LastMunkaszam and label.
                if (!string.IsNullOrEmpty(value1))
                {
                    this._textbox.Text = value1;
                    LastMunkaszamSet(value1);                    
                    if (tukor != null && !string.IsNullOrEmpty(value1))
                    {
                        eszkozmin ai = (cdatagrid.ItemsSource as List<eszkozmin>).Find(dsp => (dsp.eszkkod ?? string.Empty) == value1);
                        if (ai != null)
                        {                            
                            this.f02.Text = ai.eszknev;
                        }
                    }                    
                }
                else
                {
                    this._textbox.Text = string.Empty;
                    LastMunkaszamSet(value1);
                    this.f02.Text = string.Empty;
                }
            }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EszkozTextBox),
            new PropertyMetadata(""));

        /// <summary>
        /// Last comma-separated segment of the text, or the code of a newly added record; focus
        /// entering the inner box reselects the row with this code.
        /// </summary>
        public string LastMunkaszam { get; set; }

        public bool IsReadOnly
        {
            // Reads the inner box, and the setter keeps ReadOnlyProperty in step; read-only blocks
            // opening the popup and F3.
            get { return this._textbox.IsReadOnly; }
            set
            {
                this._textbox.IsReadOnly = value;
                SetValue(ReadOnlyProperty, value);
            }
        }

        // Using a DependencyProperty as the backing store for
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(EszkozTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Shows a modal dialog in new mode (newormodi 0) owned by the main window. On OK it calls
        /// Getalltukor and looks up the dialog's new code in the grid, so a list must be present
        /// then, as it is used unchecked. A found row is selected and written into box and label;
        /// otherwise LastMunkaszam is cleared. Focus returns to the box either way.
        /// </summary>
        private void btNew_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;
            kontirdotnet.torzsek.eszkozpopup oWizard = new kontirdotnet.torzsek.eszkozpopup();
            oWizard.txtTitle.Text = "Új eszköz beszúrása";
            oWizard.newormodi = 0;
            oWizard.Owner = System.Windows.Application.Current.MainWindow;
            oWizard.ShowDialog();
            if (oWizard.DialogResult.HasValue && oWizard.DialogResult.Value)
            {
                Getalltukor();
                LastMunkaszam = oWizard.adat.eszkkod;
                eszkozmin ai = (cdatagrid.ItemsSource as List<eszkozmin>).Find(x => x.eszkkod == oWizard.adat.eszkkod);
                if (ai != null)
                {
                    cdatagrid.SelectedItem = ai;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(ai, cdatagrid.Columns[0]);
                    _textbox.Text = ai.eszkkod;
                    Aktadatnakertekad();
                    this.f02.Text = aktadat.eszknev;
                }
                else
                {

                    LastMunkaszam = string.Empty;
                }
            }
            this._textbox.Focus();


        }
    }
}
