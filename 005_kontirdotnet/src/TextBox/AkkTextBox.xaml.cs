/*
 * A code picker control: a text box paired with a popup grid that lists akkpb records from the
 * tukor list. Typing selects the first row whose akkpbid starts with the typed text. Arrow and
 * page keys move the grid selection while the popup is open. Enter copies the selected row into
 * aktadat, fills whichever linked controls the host assigned, and moves focus onward. aktadat
 * holds the current record, elozodat holds the previous id, and _lastAkk holds the last committed
 * id; all three are shared by the handlers. The TextChanged and GotFocus handlers are detached
 * around programmatic text writes, so those writes do not start a new search or reselect a row.
 * The New button opens a dialog chosen by Tipus, then reloads the list through Getalltukor and
 * selects the new id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using kontirdotnet;
using kontirdotnet.torzsek;
using kontirdotnet.usercontrols;
using fSxStKlmqHyEdGRUYu;

namespace TextBox
{
    /// <summary>
    /// Interaction logic for AkkTextBox.xaml
    /// </summary>
    public partial class AkkTextBox : UserControl
    {
        /// <summary>
        /// Working record. Aktadatnakertekad overwrites its fields one by one and never replaces
        /// the object, so a host holding this reference sees each new selection.
        /// </summary>
        public akkpb aktadat;
        /// <summary>
        /// Only akkpbid is used. It is saved on LostFocus, restored by F2, and used as the fallback
        /// row when GotFocus finds no LastAkk match.
        /// </summary>
        public akkpb elozodat;

        /// <summary>
        /// Optional focus targets that the host sets. Focusol calls Focus on each non-null one in
        /// turn, so the last non-null target in its order ends up focused.
        /// </summary>
        public MyTextBox focuscontrol;
        public PartnerTextBox focuscontrolbank;
        public MComboBox focuscontrolvegyes;
        public EszkozTextBox focuscontroleszk;

        /// <summary>
        /// Optional linked controls that the Enter handler fills from aktadat; any left null is
        /// skipped.
        /// </summary>
        public MComboBox s20;
        public SzamlaszamTextBox s25;
        public SzamlaszamTextBox s27;
        public SzamlaszamTextBox s30;
        public AfagyujtoTextBox gyujtokod;

        public System.Windows.Controls.TextBox megjegyzes;
        public System.Windows.Controls.TextBox megnevezes;
        public delegate void GetAlltukor();

        /// <summary>
        /// Callback that reloads tukor. OnDialogClosed invokes it with no null check, so it must be
        /// assigned before the New flow is used.
        /// </summary>
        public GetAlltukor Getalltukor;

        /// <summary>
        /// Handed to the new-record dialogs for Tipus 0 to 3 only.
        /// </summary>
        public List<apeh_agy> afagyujtok;

        #region Displayproperty

              /// <summary>Gets or sets a value indicating whether this instance is enabled new akk.</summary>
             /// <value>
             ///   <c>true</c> if this instance is enabled new akk; otherwise, <c>false</c>.
             /// </value>
        public bool NewAkkEnable
        {
            get
            {
                // Also checked by the F3 shortcut, so disabling it blocks both the button and the
                // key.
                return btNew.IsEnabled;
            }
            set
            {
                btNew.IsEnabled = value;
            }

        }

        /// <summary>Gets or sets the tukor.</summary>
        /// <value>The tukor.</value>
        public List<akkpb> tukor
        {
            get
            {
                // The as-cast yields null when ItemsSource is not a List<akkpb>. Every method
                // treats a null result as having no list and does nothing with the grid.
                return this.cdatagrid.ItemsSource as List<akkpb>;
            }
            set
            {
                // Clearing ItemsSource first makes the grid rebind even when the same list
                // instance is assigned again after being changed in place.
                this.cdatagrid.ItemsSource = null;
                this.cdatagrid.ItemsSource = value;
            }
        }

        /// <summary>Gets or sets the text.</summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                // The getter and setter use different stores: reading returns the inner text box's
                // content, while writing only sets TextProperty.
                return _textbox.Text;
            }
            set
            {
                var vl = value;
                SetValue(TextProperty, vl);
            }
        }

        public int Tipus
        {
            get
            {
                return tipus;
            }
            set
            {
                tipus = value;
                // Values 0/1, 2/3 and 4/5 each select a column layout; any other value is stored
                // but changes no visibility. For example, Tipus = 2 swaps dbgjelleg and
                // dbgakkpbell for their "2" variants, shows dbgakkfksz and hides
                // dbgakkpbmegnevezes.
                switch (tipus)
                {
                    case 0:
                    case 1:
                        dbgjelleg.Visibility = Visibility.Visible;
                        dbgjelleg2.Visibility = Visibility.Hidden;
                        dbgakkpbell.Visibility = Visibility.Visible;
                        dbgakkpbell2.Visibility = Visibility.Hidden;
                        dbgakkpbafa.Visibility = Visibility.Visible;
                        dbgakkfksz.Visibility = Visibility.Hidden;
                        dbgakkpbmegj.Visibility = Visibility.Visible;
                        dbgakkpbmegnevezes.Visibility = Visibility.Visible;
                        dbgafagyujt.Visibility = Visibility.Visible;
                    

                        break;
                     case 2:
                    case 3:
                        dbgjelleg.Visibility = Visibility.Hidden;
                        dbgjelleg2.Visibility = Visibility.Visible;
                        dbgakkpbell.Visibility = Visibility.Hidden;
                        dbgakkpbell2.Visibility = Visibility.Visible;
                           dbgakkpbafa.Visibility = Visibility.Visible;
                        dbgakkfksz.Visibility = Visibility.Visible;
                        dbgakkpbmegj.Visibility = Visibility.Visible;
                        dbgakkpbmegnevezes.Visibility = Visibility.Hidden;
                        dbgafagyujt.Visibility = Visibility.Visible;
                        break;
                    case 4:
                    case 5:
                        dbgjelleg.Visibility = Visibility.Hidden;
                        dbgjelleg2.Visibility = Visibility.Hidden;
                        dbgakkpbell.Visibility = Visibility.Hidden;
                        dbgakkpbell2.Visibility = Visibility.Visible;
                        dbgakkpbafa.Visibility = Visibility.Hidden;
                        dbgakkfksz.Visibility = Visibility.Visible;
                        dbgakkpbmegj.Visibility = Visibility.Visible;
                        dbgakkpbmegnevezes.Visibility = Visibility.Visible;
                        dbgafagyujt.Visibility = Visibility.Hidden;
                        
                        break;
                }   
            }
        }

        /// <summary>Gets or sets the last akk.</summary>
        /// <value>The last akk.</value>
        public string LastAkk
        {
            get
            {
                return _lastAkk;

            }
            set
            {
                // The handlers are detached so that writing the text neither runs the prefix
                // search nor reselects on focus. The text changes only if the id exists in the
                // list, but _lastAkk is stored regardless: setting "999" when it is not listed
                // leaves the text alone and LastAkk returns "999".
                _textbox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
                _textbox.GotFocus -= new System.Windows.RoutedEventHandler(_textbox_GotFocus);
                if (this.cdatagrid.ItemsSource != null)
                {
                    akkpb ak = (this.cdatagrid.ItemsSource as List<akkpb>).FirstOrDefault(x => x.akkpbid == value);
                    if (ak != null)
                    {
                        _textbox.Text = ak.akkpbid;
                    }
                }
                _textbox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
                _textbox.GotFocus += new System.Windows.RoutedEventHandler(_textbox_GotFocus);

                _lastAkk = value;  
            }
        }

        /// <summary>Gets or sets a value indicating whether this instance is read only.</summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return _textbox.IsReadOnly;
            }
            set
            {
                // Keeps the inner box and the dependency property in step. Read-only also stops
                // the popup from opening on focus and on navigation keys, and blocks F3.
                _textbox.IsReadOnly = value;
                SetValue(ReadOnlyProperty, value);
            }
        }


        /// <summary>
        /// Default value is an empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(m4bpguG5abU260W8Ln.iAGT7PZUW(6950), typeof(string), typeof(AkkTextBox), new PropertyMetadata(""));

        /// <summary>
        /// Default value is false.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(m4bpguG5abU260W8Ln.iAGT7PZUW(6962), typeof(bool), typeof(AkkTextBox), new PropertyMetadata(false));

        string _lastAkk;
        int tipus;
        #endregion

        /// <summary>Initializes a new instance of the <see cref="AkkTextBox"/> class.</summary>
        public AkkTextBox()
        {
            // Both records are created before InitializeComponent, so handlers fired during
            // loading already find non-null objects.
            aktadat = new akkpb();
            elozodat = new akkpb();
            InitializeComponent();


            focuscontrol = null;
            focuscontrolbank = null;
            focuscontrolvegyes = null;
            focuscontroleszk= null;
            s20= null;
            s25= null;
            s27= null;
            s30= null;
            gyujtokod= null;
            megjegyzes = null;
            megnevezes= null;
            afagyujtok = null;

            tipus = 0;

            _lastAkk = string.Empty;

            _textbox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
            // Attached to the tunnelling PreviewKeyDown so that arrow, page and Enter keys reach
            // this logic before the inner TextBox handles them.
            _textbox.PreviewKeyDown += new KeyEventHandler(_textbox_KeyDown);
            _textbox.GotFocus+=new RoutedEventHandler(_textbox_GotFocus);
            // Attached to the whole control, so it fires when focus leaves the control, not just
            // the text box.
            this.LostFocus+=new RoutedEventHandler(_textbox_LostFocus);
            this.GotFocus+=new RoutedEventHandler(AkkTextBox_GotFocus);

            NewAkkEnable = false;

            
        }//end constructor


        /// <summary>Handles the SelectionChanged event of the cdatagrid control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cdatagrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Any selection change is committed as if the row were double-clicked: the record is
            // copied, the text written and the popup closed.
            cdatagrid_MouseDoubleClick(sender, null);
        }

        private void AkkTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Opens the list whenever anything inside the control gains focus, unless the box is
            // read-only.
            if (!_textbox.IsReadOnly)
                this.popup1.IsOpen = true;

        }

        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {

            // Non-empty text is turned back into the id of the last copied record, which drops any
            // partial typing. Empty text clears _lastAkk instead. Either way, elozodat then
            // remembers aktadat's id for F2.
            if (!string.IsNullOrEmpty(_textbox.Text))
            {
                Text = aktadat.akkpbid;
            }
            else { _lastAkk = string.Empty; }
            
            elozodat.akkpbid = aktadat.akkpbid ?? string.Empty;

            popup1.IsOpen = false;

        }

        /// <summary>Handles the <see cref="E:GotFocus" /> event.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Picks the row matching LastAkk, or the one matching elozodat if there is none. It
            // selects and scrolls to that row, copies it, then writes and selects the id with
            // TextChanged detached, so typing replaces the whole id without starting a search
            // midway.
            if (tukor != null)
            {
                akkpb akt = this.tukor.FirstOrDefault(x => x.akkpbid == LastAkk);
                if (akt == null)
                {
                    akt = this.tukor.FirstOrDefault(x => x.akkpbid == elozodat.akkpbid);
                }
                if (akt != null)
                {
                    cdatagrid.SelectedItem = akt;
                    cdatagrid.UpdateLayout();
                    // ScrollIntoView uses Columns[0], which assumes the grid has at least one
                    // column.
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                    _textbox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
                    _textbox.Text = akt.akkpbid;
                    _textbox.SelectAll();
                    _textbox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);

                }
            }
        }

        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {

            
            // sorszam stays -1 when there is no list or it is empty, which blocks the move at the
            // end; kezd is the page step of 5 rows.
            int sorszam = -1;
            int kezd = 5;
            int lista = 0;
            bool mozgott = false;

            if( tukor!=null)
            { 
                lista =  tukor.Count;
                if (lista>0)
                {
                    sorszam = cdatagrid.SelectedIndex;
                }

            }
            switch (e.Key)
            {
                // Writing the previous id raises TextChanged, which selects the matching row if
                // the popup is open.
                case Key.F2:
                    if (!string.IsNullOrEmpty(elozodat.akkpbid))
                    {
                        _textbox.Text = elozodat.akkpbid;
                    }
                    e.Handled = false;
                    break;
                case Key.F3:
                    if (btNew.Visibility==Visibility.Visible && btNew.IsEnabled && !IsReadOnly)
                    {
                        btNew_Click(btNew, null);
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
                // The first PageUp only opens the popup; later presses move up 5 rows, clamped at
                // 0. For example, from index 7 it goes to 2, and from index 3 it stops at 0.
                case Key.Prior:
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly)
                            popup1.IsOpen = true;
                    }
                    else
                    {
                        sorszam = sorszam - kezd;
                        if (sorszam < 0)
                            sorszam = 0;
                        mozgott = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Next:
                    if (!popup1.IsOpen)
                    {
                        if(!_textbox.IsReadOnly)
                            popup1.IsOpen = true;
                    }
                    else
                    {
                        // For example, with 12 rows and index 9, PageDown gives 14, which is
                        // clamped to 11.
                        sorszam = sorszam + kezd;
                        if (sorszam >= lista)
                            sorszam = lista - 1;
                        mozgott = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Down:
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly)
                            popup1.IsOpen = true;
                    }
                    else
                    {
                        // Down stops at the last row and Up stops at row 0, but mozgott is still
                        // set, so the current row is reapplied.
                        if (sorszam < lista - 1)
                            sorszam++;
                        mozgott = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Up:
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly)
                            popup1.IsOpen = true;
                    }
                    else
                    {
                        if (sorszam > 0)
                            sorszam--;
                        mozgott = true;
                        e.Handled = false;
                    }
                    break;
                // Enter with text copies the selected row and records it as LastAkk. It then
                // spreads the fields into the linked controls and moves focus away.
                case Key.Return:
                    if (!string.IsNullOrEmpty(_textbox.Text))
                    {
                        Aktadatnakertekad();
                        if(tukor!=null)
                        {
                            if (aktadat != null)
                            {
                                LastAkk = aktadat.akkpbid; 
                                if (s20!=null)
                                {
                                    // Only the values "KT" and "TÁ" change the combo, to index 0
                                    // and 1; any other value leaves the combo's selection as it
                                    // was.
                                    if (aktadat.akkpbkjell == "KT")
                                        s20.combo.SelectedIndex = 0;
                                    if (aktadat.akkpbkjell == "TÁ")
                                        s20.combo.SelectedIndex = 1;
                                }

                                // The record's own tipus decides, not the control's Tipus. For
                                // 0/1, s25 receives akkpbell. Otherwise s25 receives akkfksz and
                                // s27 receives akkpbell.
                                if (strproc.Eleme_e(aktadat.tipus, new int[] { 0, 1 }))
                                {
                                    if (s25!=null)
                                        s25.Text = aktadat.akkpbell ?? "";
                                }
                                else
                                {
                                    if (s25 != null)
                                        s25.Text = aktadat.akkfksz ?? "";
                                    if (s27 != null)
                                        s27.Text = aktadat.akkpbell ?? "";
                                }
                                if (s30 != null) s30.Text = aktadat.akkpbafa ?? "";
                                if (megnevezes != null) megnevezes.Text = aktadat.akkpbmegnevezes ?? "";
                                if (megjegyzes != null) megjegyzes.Text = aktadat.akkpbmegj ?? "";
                                if (gyujtokod != null)
                                {
                                    // Written only when the control is enabled; a null code is
                                    // replaced by six zeros.
                                    if(gyujtokod.IsEnabled)
                                        gyujtokod.Text = aktadat.gyujto_kod ?? "000000";
                                }
                                Focusol();
                            }
                        }
                    }
                    else
                    {
                        // Enter on empty text clears the working record and both memories, so F2
                        // and GotFocus have nothing to restore.
                        aktadat.akkpbid = string.Empty;
                        aktadat.akkfksz = string.Empty;
                        aktadat.akkpbafa = string.Empty;
                        aktadat.akkpbell = string.Empty;
                        aktadat.akkpbkjell = string.Empty;
                        aktadat.akkpbmegj = string.Empty;
                        aktadat.akkpbmegnevezes = string.Empty;
                        aktadat.idoszak_azonosito = 0;
                        aktadat.tipus = 0;
                        _lastAkk = string.Empty;
                        elozodat.akkpbid = string.Empty;
                    }
                    break;
                default:
                    e.Handled = false;
                    break;
            }

            // Ctrl+V, Ctrl+C and Ctrl+X are left unhandled so that clipboard commands still reach
            // the text box. Ctrl+V also copies the box's text at that moment into TextProperty.
            if (e.Key == Key.V && ((Keyboard.Modifiers & ModifierKeys.Control) == (ModifierKeys.Control)))
            {
                Text = _textbox.Text;
                e.Handled = false;
            }
            if (e.Key == Key.C && ((Keyboard.Modifiers & ModifierKeys.Control) == (ModifierKeys.Control)))
            {
                e.Handled = false;
            }
            if (e.Key == Key.X && ((Keyboard.Modifiers & ModifierKeys.Control) == (ModifierKeys.Control)))
            {
                e.Handled = false;
            }


            // A move is applied only while the popup is open and the index lies inside the list.
            // Writing the id afterwards raises TextChanged, which runs the prefix search on that
            // id.
            if (mozgott && sorszam!=-1 && sorszam < lista)
            {
                if (tukor != null)
                {
                    if (popup1.IsOpen)
                    {
                        cdatagrid.SelectedIndex = sorszam;
                        cdatagrid.SelectedItem = ((this.cdatagrid.ItemsSource as List<akkpb>)[sorszam]);
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                        _textbox.Text = aktadat.akkpbid;
                    }
                    
                }

            }
            
        }//end  _textbox_KeyDown

        /// <summary>
        /// Only a focuscontrol whose runtime type is exactly MyTextBox is focused; a subclass
        /// instance is skipped.
        /// </summary>
        private void Focusol()
        {
            if (focuscontrol != null)
            {
                if (focuscontrol.GetType() == typeof(MyTextBox))
                    focuscontrol.Focus();
            }

            if (focuscontrolbank != null)
            {
                focuscontrolbank._textbox.Focus();

            }

            if (focuscontrolvegyes != null)
            {
                focuscontrolvegyes.combo.Focus();
            }
            if (focuscontroleszk != null)
            {
                focuscontroleszk._textbox.Focus();

            }
        }

        /// <summary>
        /// Searches only while the popup is open. The match is a case-insensitive prefix
        /// comparison, and the first match in list order wins: typing "38" selects the first id
        /// starting with "38". Empty text has length 0, so the comparison matches the first row.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tukor != null)
            {
                if (popup1.IsOpen)
                {
                    System.Windows.Controls.TextBox tx = sender as System.Windows.Controls.TextBox;
                    string keres = tx.Text.ToUpper();
                    akkpb akk = (this.cdatagrid.ItemsSource as List<akkpb>).Find(dsp => string.Compare(dsp.akkpbid.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                    if (akk != null)
                    {
                        cdatagrid.SelectedItem = akk;
                        cdatagrid.UpdateLayout();
                        cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        Aktadatnakertekad();
                    }

                }
            }
        }

        /// <summary>LastAkks the set.</summary>
        /// <param name="str">The string.</param>
        private void LastAkkSet(string str)
        {
            // Empty input clears LastAkk. Otherwise the grid's selected row is used, not the
            // string itself.
            if (string.IsNullOrEmpty(str))
            {
                LastAkk = string.Empty;
            }
            else
            {
                akkpb dtg = cdatagrid.SelectedItem as akkpb;
                if (dtg != null)
                    LastAkk = dtg.akkpbid;
                else
                    LastAkk = string.Empty;
            }
        }

        /// <summary>Aktadatnakertekads this instance.</summary>
        private void Aktadatnakertekad()
        {

            // Copies field by field from the selected row. With no list or no selection nothing is
            // copied, and aktadat keeps its previous values.
            if (tukor!=null)
            {
                akkpb akt = cdatagrid.SelectedItem as akkpb;
                if(akt!=null)
                {
                    aktadat.akkpbid        =  akt.akkpbid;
                    aktadat.akkfksz        =  akt.akkfksz;
                    aktadat.akkpbafa       =  akt.akkpbafa;
                    aktadat.akkpbell       =  akt.akkpbell;
                    aktadat.akkpbkjell     =  akt.akkpbkjell;
                    aktadat.akkpbmegj      =  akt.akkpbmegj;
                    aktadat.akkpbmegnevezes= akt.akkpbmegnevezes;
                    aktadat.idoszak_azonosito =akt.idoszak_azonosito;
                    aktadat.tipus           = akt.tipus;
                    aktadat.gyujto_kod      = akt.gyujto_kod;

                }
            }
        }


        /// <summary>Handles the MouseDoubleClick event of the cdatagrid control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void cdatagrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Commits the selected row: the id is written with both handlers detached, so focusing
            // the box does not reselect from LastAkk. LastAkk is not updated here.
            Aktadatnakertekad();
            if (tukor!=null)
            {
                if (aktadat != null)
                {
                    _textbox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
                    _textbox.GotFocus -= new System.Windows.RoutedEventHandler(_textbox_GotFocus);
                    _textbox.Text = aktadat.akkpbid;
                    _textbox.Focus();
                    _textbox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(_textbox_TextChanged);
                    _textbox.GotFocus += new System.Windows.RoutedEventHandler(_textbox_GotFocus);

                    popup1.IsOpen = false;
                }
            }

        }


        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both popup buttons: the cancel button closes the list, and the
            // other commits the row like a double click.
            if (sender == btnPopupC)
            {
                popup1.IsOpen = false;
            }
            if (sender == btnPopupK)
            {
                cdatagrid_MouseDoubleClick(sender, null);
            }
        }

        /// <summary>Determines whether [is text allowed] [the specified _text].</summary>
        /// <param name="_text">The _text.</param>
        /// <returns>
        ///   <c>true</c> if [is text allowed] [the specified _text]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsTextAllowed(string _text)
        {
            bool ok = true;
            return ok;
        }

        /// <summary>Handles the Pasting event of the _textbox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataObjectPastingEventArgs"/> instance containing the event data.</param>
        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Only string data may be pasted; any other clipboard format is cancelled.
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                String text = (String)e.DataObject.GetData(typeof(System.String));
                if (!IsTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

        /// <summary>Handles the <see cref="E:Click" /> event.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btNew_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed first. The dialog type follows the Tipus pair, and each dialog
            // opens in new mode with an empty id, the current period and the main window as owner.
            // A Tipus outside 0–5 opens nothing, and the 4/5 dialog receives no afagyujtok list.
            popup1.IsOpen = false;
            if (strproc.Eleme_e(Tipus, new int[] { 0, 1 }))
            {
                akkpbpopup aw = new akkpbpopup()
                {
                    txtTitle = { Text =m4bpguG5abU260W8Ln.iAGT7PZUW(7166)},
                    idoszak_id = prgvar.Aktidoszak_id,
                    akkpbid = string.Empty,
                    tipus = (short)Tipus,
                    newormodi = 0,
                    Owner = Application.Current.MainWindow
                };

                aw.gyujto_kod.tukor = afagyujtok;
                aw.ShowDialog();
                if (aw.DialogResult.HasValue && aw.DialogResult.Value)
                    OnDialogClosed(aw.akkpbid);
            }

            
            if (strproc.Eleme_e(Tipus, new int[] { 2, 3 }))
            {
                akkvszpopup aw = new akkvszpopup()
                {
                    txtTitle = { Text =m4bpguG5abU260W8Ln.iAGT7PZUW(7166)},
                    idoszak_id = prgvar.Aktidoszak_id,
                    akkpbid = string.Empty,
                    tipus = (short)Tipus,
                    newormodi = 0,
                    Owner = Application.Current.MainWindow
                };

                aw.gyujto_kod.tukor = afagyujtok;
                aw.ShowDialog();

                if (aw.DialogResult.HasValue && aw.DialogResult.Value)
                    OnDialogClosed(aw.akkpbid);
                
            }

            if (strproc.Eleme_e(Tipus, new int[] { 4, 5 }))
            {
                akkvegypopup aw = new akkvegypopup()
                {
                    txtTitle = { Text = m4bpguG5abU260W8Ln.iAGT7PZUW(7166) },
                    idoszak_id = prgvar.Aktidoszak_id,
                    akkpbid = string.Empty,
                    tipus = (short)Tipus,
                    newormodi = 0,
                    Owner = Application.Current.MainWindow
                };
                aw.ShowDialog();
                if (aw.DialogResult.HasValue && aw.DialogResult.Value)
                    OnDialogClosed(aw.akkpbid);
            }
        }//end btNew_Click

        /// <summary>Ondialogs the closed.</summary>
        /// <param name="_akkpbid">The _akkpbid.</param>
        private void OnDialogClosed(string _akkpbid)
        {
            // The reload must come first so that the new id can be found. If it is not found,
            // aktadat keeps its old values, so the previous id is written back into the box.
            Getalltukor.Invoke();
            
            this.LastAkk = _akkpbid;

            akkpb akk = (this.cdatagrid.ItemsSource as List<akkpb>).Find(x => x.akkpbid == _akkpbid);
            if (akk != null)
            {
                cdatagrid.SelectedItem = akk;

                cdatagrid.UpdateLayout();

                cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                Aktadatnakertekad();
            }
            // The popup was closed by btNew_Click, so this write does not start a prefix search.
            _textbox.Text = aktadat.akkpbid;
            _textbox.Focus();

        }

        /// <summary>Focuses this instance.</summary>
        public void focus()
        {
            // Unlike the GotFocus handler, this opens the popup even when the box is read-only.
            if (_textbox!=null)
            {
                _textbox.Focus();
                popup1.IsOpen = true;
            }
        }
    }
}
