/*
 * Wraps a text box and a popup data grid of HivDisplay rows into a picker that fills a shared
 * HivDisplay with the chosen row. When the control gets focus, the rows are reloaded from dbclient
 * and the row matching lastbsz is reselected. Typing selects the first row whose bsz starts with
 * the typed text, and arrow or page keys move the selection. Return, a double-click, a grid
 * selection change or the btnPopupK button commits the selected row. Each selection is copied into
 * aktadat by Aktadatnakertekad, and Return also pushes the row's amount into brutto and its
 * currency into devcontrol. Handlers are detached while the text is set from code, so the set text
 * does not trigger another search.
 */
using kontirdotnet;
using kontirdotnet.usercontrols;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace TextBox
{
    /// <summary>
    /// Interaction logic for HivTextBox.xaml
    /// </summary>
    public partial class HivTextBox : UserControl
    {
    

        /// <summary>
        /// Holds a copy of the selected row, taken by Aktadatnakertekad: bsz trimmed and
        /// uppercased, plus br, dbr and devrovnev. Its bsz becomes null when the grid has no
        /// selected row.
        /// </summary>
        public HivDisplay aktadat;
        /// <summary>
        /// Read only by the F2 key, which copies its bsz into the text box when that bsz is
        /// non-empty; this class never writes it.
        /// </summary>
        public HivDisplay elozodat;
        /// <summary>
        /// Must be set before the control gets focus with a nonzero partnerid and a non-empty fsz,
        /// because HivTextBox_GotFocus then calls it without a null check.
        /// </summary>
        public kontirdataprovider dbclient;
        public int partnerid { get; set; }//partner id a bcolhoz
        public string fsz { get; set; }
        public Int16 Tipus;//0 - Befogadó - sima  1 - Befogadó - S-s fevitel
        public int iid;

        /// <summary>
        /// Optional. When it is set, Return writes dbr to it if devizabiz is true, and br
        /// otherwise.
        /// </summary>
        public NumericTextBox brutto;
        /// <summary>
        /// Optional. Its combo's ItemsSource is cast to List&lt;devizatip&gt;, which Return walks
        /// to match the row's devrovnev.
        /// </summary>
        public kontirdotnet.usercontrols.MComboBox devcontrol;
        
        public bool devizabiz;
        private string _lastbsz;

        /// <summary>
        /// Null whenever the grid's ItemsSource is not a List&lt;HivDisplay&gt;, so the members
        /// below check it before they cast ItemsSource again.
        /// </summary>
        public List<HivDisplay> tukor
        {
            get { return this.cdatagrid.ItemsSource as List<HivDisplay>; }
            set { this.cdatagrid.ItemsSource = value; }
        }

        /// <summary>
        /// The getter reads the inner text box, not TextProperty. The setter writes the value to
        /// both.
        /// </summary>
        public string Text
        {
            get
            {
                return _textbox.Text;
            }

            set
            {
                SetValue(TextProperty, value);
                if (this.tukor != null && !String.IsNullOrEmpty(value))
                {
                    var v = (this.cdatagrid.ItemsSource as List<HivDisplay>).Find(dsp => dsp.bsz.Trim() == value.Trim());
                    if (v != null) { }
                }
                this._textbox.Text = value;
            }
        }

        /// <summary>
        /// Detaches TextChanged and GotFocus so that writing the text starts no prefix search or
        /// reselection. The text changes only when a row's bsz equals the value exactly, with no
        /// trimming, but the value is stored in every case.
        /// </summary>
        public string lastbsz
        {
            get { return _lastbsz; }
            set
            {
                this._textbox.TextChanged -= _textbox_TextChanged;
                this._textbox.GotFocus -= _textbox_GotFocus;
                if (this.cdatagrid.ItemsSource != null)
                {
                    var v = (this.cdatagrid.ItemsSource as List<HivDisplay>).Find(delegate (HivDisplay dsp) { return dsp.bsz == value; });
                    if (v != null) { this._textbox.Text = v.bsz; }
                }
                this._textbox.TextChanged += _textbox_TextChanged;
                this._textbox.GotFocus += _textbox_GotFocus;
                this._lastbsz = value; 
            }
        }


        /// <summary>
        /// A read-only text box also stops the focus and key handlers from opening the popup.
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



        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(HivTextBox), new PropertyMetadata(""));
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(HivTextBox), new PropertyMetadata(default(bool)));

        /// <summary>
        /// The handlers are attached after InitializeComponent because _textbox is created there.
        /// The control's own GotFocus and LostFocus also receive the routed focus events that
        /// bubble up from the inner text box.
        /// </summary>
        public HivTextBox()
        {
            aktadat = new HivDisplay();
            elozodat = new HivDisplay();
            Tipus = 0; iid = 0;
            brutto = null;
            devcontrol = null;
            devizabiz = false;
            _lastbsz = string.Empty;
            InitializeComponent();
            _textbox.TextChanged += _textbox_TextChanged;
            _textbox.PreviewKeyDown += _textbox_KeyDown;
            _textbox.GotFocus += _textbox_GotFocus;
            this.LostFocus += _textbox_LostFocus;
            this.GotFocus += HivTextBox_GotFocus;
        }


        /// <summary>
        /// Treats any selection change as a commit: the selected row's bsz goes into the text box
        /// and the popup closes.
        /// </summary>
        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cdatagrid_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Opens the popup and reloads tukor on every focus. The vagy flag from strproc selects the
        /// query variant. A Tipus other than 0 or 1 keeps the rows loaded before. Rows are loaded
        /// only for a nonzero partnerid and a non-empty fsz.
        /// </summary>
        private void HivTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!this._textbox.IsReadOnly)
            {
                this.popup1.IsOpen = true;
                if (this.partnerid != 0 && !String.IsNullOrEmpty(fsz))
                {
                    Boolean vagy = strproc.Vevovagyszallito_e(fsz, kontirdotnet.SzamlaKonyv.befogado, iid, "");
                    if (Tipus == 0) tukor = this.dbclient.GetAllHivbizonylat(this.partnerid, this.fsz, vagy, true);
                    if (Tipus == 1) tukor = this.dbclient.GetAllHivbizonylatS40hez(this.partnerid, this.fsz, vagy, true);

                    this.Lastbszreugrik();
                }
            }
        }

        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.popup1.IsOpen = false;
        }
        /// <summary>
        /// Selects the row whose trimmed bsz equals the trimmed lastbsz, comparing
        /// case-sensitively. UpdateLayout runs before ScrollIntoView so the grid is laid out before
        /// it scrolls, and Columns[0] needs the grid to have at least one column.
        /// </summary>
        private void Lastbszreugrik()
        {
            if (this.tukor != null)
            {
                var v = (this.cdatagrid.ItemsSource as List<HivDisplay>).Find(dsp => dsp.bsz.Trim() == lastbsz.Trim());
                if (v != null)
                {
                    this.cdatagrid.SelectedItem = v;
                    this.cdatagrid.UpdateLayout();
                    this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                }
            }
        }
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            Lastbszreugrik();
        }        

        /// <summary>
        /// Wired to PreviewKeyDown, so it runs before the text box handles the key. No branch sets
        /// Handled to true, so every key still reaches the text box. currSelected is -1 when no
        /// rows are loaded.
        /// </summary>
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            int currSelected = -1, step = 5, sz = 0;
            bool selchengded = false;

            if (this.tukor != null)
            {
                sz = this.tukor.Count;
                if (sz > 0)
                {
                    currSelected = this.cdatagrid.SelectedIndex;
                }
            }

            switch (e.Key)
            {
                case Key.F2: {
                        if (!string.IsNullOrEmpty(elozodat.bsz))
                            this._textbox.Text = elozodat.bsz;

                        e.Handled = false;
                        break;
                        }
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete: { e.Handled = false; break; }
                // Prior is PageUp. The first press only opens the popup. Later presses move up 5
                // rows, clamped at 0: with row 3 selected, 3-5=-2 gives 0.
                case Key.Prior:
                    {
                        if (!this.popup1.IsOpen)
                        {
                            if (!this._textbox.IsReadOnly) popup1.IsOpen = true;
                        }
                        else
                        {
                            currSelected -= step;
                            if (currSelected < 0) currSelected = 0;

                            selchengded = true;

                            e.Handled = false;
                        }
                        break;
                    }
                // Next is PageDown. It moves 5 rows, clamped to the last row: with 12 rows and row
                // 9 selected, 14 gives 11.
                case Key.Next:
                    {
                        if (!this.popup1.IsOpen)
                        {
                            if (!_textbox.IsReadOnly) popup1.IsOpen = true;
                        }
                        else
                        {
                            currSelected += step;
                            if (currSelected >= sz) currSelected = sz - 1;

                            selchengded = true;

                            e.Handled = false;
                        }
                        break;
                    }
                // With no row selected, currSelected is -1, so Down moves to row 0. Up leaves it
                // at -1, and the final check then skips the update.
                case Key.Down:
                    {
                        if (!this.popup1.IsOpen)
                        {
                            if (!this._textbox.IsReadOnly) popup1.IsOpen = true;
                        }
                        else
                        {
                            if (currSelected < (sz - 1)) currSelected++;

                            selchengded = true;
                            e.Handled = false;
                        }
                        break;
                    }
                case Key.Up:
                    {
                        if (!this.popup1.IsOpen)
                        {
                            if (!this._textbox.IsReadOnly) popup1.IsOpen = true;
                        }
                        else
                        {
                            if (currSelected > 0) currSelected--;

                            selchengded = true;
                            e.Handled = false;
                        }
                        break;
                    }
                // Commits the selected row. _lastbsz is written directly so the text box handlers
                // stay attached. Empty text instead clears the remembered bsz.
                case Key.Return:
                    {
                        if (!string.IsNullOrEmpty(this._textbox.Text))
                        {
                            Aktadatnakertekad();
                            if (this.tukor != null && aktadat.bsz != null)
                            {
                                _lastbsz = aktadat.bsz;
                                this._textbox.Text = aktadat.bsz;
                                if (this.brutto != null)
                                {
                                    if (devizabiz)
                                        this.brutto.Value = Convert.ToDouble(aktadat.dbr);
                                    else
                                        this.brutto.Value = Convert.ToDouble(aktadat.br);
                                }

                                if (devcontrol != null)
                                {
                                    // Selects the combo item whose devrovnev equals the row's. If
                                    // several match, the last one wins; with no match, the
                                    // selection is kept.
                                    foreach(var item in devcontrol.combo.ItemsSource as List<devizatip>)
                                    {
                                        if (item.devrovnev == aktadat.devrovnev)
                                            devcontrol.combo.SelectedItem = item;
                                    }
                                }
                            }
                                                                              
                        }
                        else
                        {
                            aktadat.bsz = string.Empty;
                            _lastbsz = string.Empty;
                        }

                        break;
                    }

                default: { e.Handled = false; break; }
            }
            // During the preview the paste has not yet been applied, so Text receives the text box
            // content from before the paste.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                this.Text = this._textbox.Text;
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
            // Applies a moved selection only while the popup is open and the index is valid.
            // Writing bsz to the text box fires TextChanged, so the selection ends on the first
            // row whose bsz starts with that text.
            if (selchengded && currSelected != -1 && currSelected < sz && this.tukor != null && this.popup1.IsOpen)
            {
                
                this.cdatagrid.SelectedIndex = currSelected;
                this.cdatagrid.SelectedItem = (this.cdatagrid.ItemsSource as List<HivDisplay>)[currSelected];
                this.cdatagrid.UpdateLayout();
                this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                Aktadatnakertekad();

                _textbox.Text = aktadat.bsz;
            }
        }
             
        /// <summary>
        /// Compares the first keres.Length characters without regard to case, treating a null bsz
        /// as empty. Typing "sz1" selects the first row starting with "SZ1", and empty text matches
        /// the first row. When nothing matches, the selection stays as it was.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.tukor != null && popup1.IsOpen)
            {
                var keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                var v = (this.cdatagrid.ItemsSource as List<HivDisplay>).Find(delegate (HivDisplay dsp) { return String.Compare( (dsp.bsz??string.Empty).ToUpper(), 
                    0, keres, 0, keres.Length, true) == 0; });
                if (v != null)
                {
                    this.cdatagrid.SelectedItem = v;
                    this.cdatagrid.UpdateLayout();
                    this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                }
            }
        }

        /// <summary>
        /// For a non-empty str, it stores the selected row's trimmed, uppercased bsz rather than
        /// str itself. It goes through the lastbsz setter, so the text box handlers are detached
        /// meanwhile.
        /// </summary>
        private void lastbszSet(String str)
        {
            if (String.IsNullOrEmpty(str))
            {
                lastbsz = string.Empty;
            }
            else
            {
                HivDisplay middle = this.cdatagrid.SelectedItem as HivDisplay;
                if (middle != null)
                    lastbsz = middle.bsz.Trim().ToUpper();
                else lastbsz = string.Empty;
            }
        }

        /// <summary>
        /// When no row is selected, only bsz is cleared, so br, dbr and devrovnev keep their
        /// earlier values. When tukor is null, aktadat is left untouched.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (this.tukor != null)
            {
                HivDisplay middle = this.cdatagrid.SelectedItem as HivDisplay;
                if (middle != null)
                {
                    aktadat.bsz = middle.bsz.Trim().ToUpper();
                    aktadat.br = middle.br;
                    aktadat.dbr = middle.dbr;
                    aktadat.devrovnev = middle.devrovnev;
                }
                else
                {
                    aktadat.bsz = null;
                }
            }
        }

        /// <summary>
        /// Detaches the handlers so that setting the text and moving focus do not run the prefix
        /// search or Lastbszreugrik again. Unlike Return, it leaves _lastbsz unchanged.
        /// </summary>
        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Aktadatnakertekad();
            if (this.tukor != null && aktadat != null)
            {
                this._textbox.TextChanged -= _textbox_TextChanged;
                this._textbox.GotFocus -= _textbox_GotFocus;
                this._textbox.Text = aktadat.bsz;
                this._textbox.Focus();
                this._textbox.TextChanged += _textbox_TextChanged;
                this._textbox.GotFocus += _textbox_GotFocus;
                popup1.IsOpen = false;
            }
        }

        /// <summary>
        /// Shared by both popup buttons: btnPopupC closes the popup, and btnPopupK commits the
        /// selected row.
        /// </summary>
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnPopupC)
            {
                this.popup1.IsOpen = false;
            }
            if (sender == btnPopupK)
            {
                cdatagrid_MouseDoubleClick(sender, null);
            }
        }

        /// <summary>
        /// Returns true for any text, so a paste is cancelled only when the clipboard holds no
        /// string.
        /// </summary>
        private bool IsTextAllowed(string _text)
        {
            bool isValid = true;
            return isValid;
        }

        private void _textbox_Pasting(Object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!this.IsTextAllowed(text))
                    e.CancelCommand();
            }
            else
                e.CancelCommand();
        }
    }
}
