/*
 * Lets the user pick a partner by typing into a text box backed by a popup grid over the partner
 * list held in tukor. Typing with the popup open filters tukor into a new list for the grid and
 * auto-selects a row. Arrow and page keys move that selection, and Enter, a double-click, the
 * popup's accept button or leaving the control commit it. The chosen row is mirrored in aktadat
 * and its id in _lastpartner, while elozodat keeps a name for recall with F2. Code that writes a
 * name into the box detaches TextChanged (and sometimes GotFocus) first so the write neither
 * refilters nor reselects.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using kontirdotnet;

namespace TextBox
{
    public partial class PartnerTextBox : UserControl
    {
        /// <summary>
        /// Used only after the add and edit dialogs close, to reload the list and, on edit, to read
        /// the saved partner record; it has to be assigned before those dialogs can complete.
        /// </summary>
        public kontirdataprovider dbclient;
        /// <summary>
        /// Copy of the chosen row: its nev and partnerid are overwritten from the grid selection,
        /// and this class never replaces the object itself.
        /// </summary>
        public PartnerDisplay aktadat;
        /// <summary>
        /// Only its nev is used: it holds the name saved when focus last left the control, which F2
        /// writes back into the text box.
        /// </summary>
        public PartnerDisplay elozodat;
        /// <summary>
        /// Backing field of tukor, the full list; the grid's ItemsSource may instead hold a
        /// filtered copy produced while typing.
        /// </summary>
        private List<PartnerDisplay> _tukor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ajo;

        /// <summary>
        /// The two display objects are created before InitializeComponent, and handlers are
        /// attached after it because _textbox and the other named parts exist only once the markup
        /// is loaded. Enter and focus loss commit by default, and both dialog buttons start
        /// disabled, so F3 and F4 do nothing until NewPartnerEnable is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PartnerTextBox()
        {
            this.aktadat = new PartnerDisplay();
            this.elozodat = new PartnerDisplay();
            this._lastpartner = 0;
            this.InitializeComponent();
            this._textbox.TextChanged += new TextChangedEventHandler(this._textbox_TextChanged);
            this._textbox.PreviewKeyDown += new KeyEventHandler(this._textbox_KeyDown);
            this._textbox.GotFocus += new RoutedEventHandler(this._textbox_GotFocus);
            this.LostFocus += new RoutedEventHandler(this._textbox_LostFocus);
            // GotFocus is a bubbling routed event, so focus landing on the inner text box also
            // reaches this handler.
            this.GotFocus += new RoutedEventHandler(this.PartnerTextBox_GotFocus);
            this.enterrekivalaszt = true;
            this.NewPartnerEnable = false;
        }

        /// <summary>
        /// Treats a selection change like a double-click: the selected row goes to aktadat and
        /// LastPartner, the box shows its name and the popup closes. The null mouse args are never
        /// read by the target.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.cdatagrid_MouseDoubleClick(sender, null);
        }

        /// <summary>
        /// Opens the list popup when focus enters the control, unless the text box is read-only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PartnerTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!this._textbox.IsReadOnly)
                popup1.IsOpen = true;
        }

         /// <summary>
         /// With enterrekivalaszt on, free text is not kept: a non-empty box is reset to the name
         /// in aktadat, which typing with the popup open has already updated to the auto-selected
         /// row, and an empty box clears the remembered id. The resulting name goes to elozodat for
         /// F2. With it off, the typed text is saved as is.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void _textbox_LostFocus(object sender, RoutedEventArgs e)
         {
             if (this.enterrekivalaszt)
             {
                 if (!String.IsNullOrEmpty(_textbox.Text))
                     this.Text = this.aktadat.nev;
                 else
                     this._lastpartner = 0;
 
                 this.elozodat.nev = this.aktadat.nev ?? String.Empty;
             }
             else
             {
                 this.elozodat.nev = this._textbox.Text;
             }
             popup1.IsOpen = false;
        }

         /// <summary>
         /// Rebinding to tukor drops any filter left from earlier typing. Clearing ItemsSource
         /// first matters because a List raises no change notifications, so assigning the same
         /// reference again would not regenerate rows. The row matching LastPartner is then
         /// selected, scrolled to and copied into aktadat; if none matches, the remembered id is
         /// reset to 0.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void _textbox_GotFocus(object sender, RoutedEventArgs e)
         {
             this.cdatagrid.ItemsSource = null;
             this.cdatagrid.ItemsSource = this.tukor;
             PartnerDisplay dsp = this.tukor != null
                 ? (this.cdatagrid.ItemsSource as List<PartnerDisplay>).Find(dsp2 => dsp2.partnerid == this.LastPartner)
                 : null;
             if (dsp != null)
             {
                 this.cdatagrid.SelectedItem = dsp;
                 // Forces a layout pass so the rows for the new source exist before scrolling to
                 // the selection.
                 this.cdatagrid.UpdateLayout();
                 this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                 this.Aktadatnakertekad();
             }
             else
             {
                 this._lastpartner = 0;
             }
         }

         
 
       /// <summary>
       /// No branch sets e.Handled to true, so every key, Enter and arrows included, still reaches
       /// the text box. aktivlista starts at the selected index in the list currently shown, which
       /// may be filtered, or -1 when there is no list or it is empty. Navigation keys only compute
       /// a new index, applied at the end.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            int aktivlista = -1; int step = 5, itemscount =0; bool valasztott=false;
            if (this.tukor != null)
            {
                itemscount = (this.cdatagrid.ItemsSource as List<PartnerDisplay>).Count;
                if (itemscount> 0)
                {
                     aktivlista = this.cdatagrid.SelectedIndex;
                }
            }
            switch (e.Key)
            {
                // With the popup open, writing the recalled name re-runs filtering through
                // TextChanged.
                case Key.F2:
                    if (!String.IsNullOrEmpty(elozodat.nev))
                    {
                        _textbox.Text = this.elozodat.nev;
                    }
                    e.Handled = false;
                    break;
                // F3 and F4 act only when their button is visible and enabled and the control is
                // not read-only.
                case Key.F3:
                    if (this.btNew.Visibility == Visibility.Visible && this.btNew.IsEnabled && !(this.IsReadOnly))
                    {
                        this.btNew_Click(this.btNew, null);
                    }
                    e.Handled = false;
                    break;
                case Key.F4:
                    if (this.btModi.Visibility == Visibility.Visible && this.btModi.IsEnabled && !(this.IsReadOnly))
                    {
                        this.btModi_Click(this.btNew, null);
                    }
                    e.Handled = false;
                    break;
                // Up, Down, PageUp and PageDown first open a closed popup (unless read-only)
                // without moving; only with the popup already open do they move the selection.
                case Key.Up:
                    if (!this.popup1.IsOpen)
                    {
                        if (!this._textbox.IsReadOnly)
                            this.popup1.IsOpen = true;
                    }
                    else
                    {
                        // Up stops at the first row; with no selection the index stays -1 and
                        // nothing is applied.
                        if (aktivlista > 0) aktivlista--;
                        valasztott = true; e.Handled = false;
                    }
                    break;
                case Key.Down:
                    if (!this.popup1.IsOpen)
                    {
                        if (!this._textbox.IsReadOnly)
                            this.popup1.IsOpen = true;
                    }
                    else
                    {
                        // Down from no selection (-1) goes to row 0 and stops at the last row.
                        if (aktivlista < itemscount-1) aktivlista++;
                        valasztott = true; e.Handled = false;
                    }
                    break;
                case Key.Left:
                    
                    e.Handled = false;
                    break;
                case Key.Right:
                   
                    e.Handled = false;
                    break;
                case Key.Back:
                    e.Handled = false;
                    break;
                case Key.Delete:
                    e.Handled = false;
                    break;
                // Commits only when enterrekivalaszt is on. Non-empty text copies the selected row
                // into aktadat and sets LastPartner, whose setter rewrites the box with that row's
                // name; empty text clears aktadat and the remembered id. When off, Enter changes
                // nothing.
                case Key.Return:
                    if (this.enterrekivalaszt)
                    {
                        if (!String.IsNullOrEmpty(this._textbox.Text))
                        {
                            this.Aktadatnakertekad();
                            if (this.tukor != null && this.aktadat != null)
                            {
                                this.LastPartner = this.aktadat.partnerid;
                            }
                        }
                        else
                        {
                            this.aktadat.nev = String.Empty; this.aktadat.partnerid = 0; this._lastpartner = 0;
                        }
                    }
                    break;
                      case Key.Prior:
                    if (!this.popup1.IsOpen) {
                            if (!this._textbox.IsReadOnly)
                                this.popup1.IsOpen = true;
                        }
                        else
                        {
                        // Page keys jump five rows and clamp at the ends. With 10 rows, from index
                        // 2 PageUp gives -3, clamped to 0; from -1 it also gives 0.
                        aktivlista = aktivlista - step; if (aktivlista < 0) aktivlista = 0;
                        valasztott = true;
                        e.Handled = false;
                        }
                        break;
                      case Key.Next:
                        if (!this.popup1.IsOpen)
                        {
                        if (!this._textbox.IsReadOnly)
                            this.popup1.IsOpen = true;
                    }
                        else
                        {
                        // With 10 rows, from index 8 PageDown gives 13, clamped to 9.
                        aktivlista = aktivlista + step; if (aktivlista >= itemscount) aktivlista = itemscount - 1;
                        valasztott = true ;
                        e.Handled = false;
                        }
                        break;
                      default:
                         e.Handled = false;
                         break;
            }
            // Runs in PreviewKeyDown, before the paste reaches the box, so Text and TextProperty
            // receive the content as it stands just before pasting.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                                {
                                    Text = _textbox.Text;
                                    e.Handled = false;
                                }
                            else
                            {
                                if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                                {
                                    e.Handled = false;
                                }
                                else
                                {
                                    if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                                    {
                                        e.Handled = false;
                                    }
                                }
                            }
                            // A move is applied only if the popup is open and the shown list is
                            // non-empty. The row is selected, scrolled to and copied to aktadat.
                            // Its name is written with TextChanged detached so the list is not
                            // refiltered down to that name, and _lastpartner is set through the
                            // field to skip the LastPartner setter's lookup.
                            if (valasztott && aktivlista !=-1 && this.tukor!=null && this.popup1.IsOpen && itemscount > 0)
                                {
                                    this.cdatagrid.SelectedIndex = aktivlista;
                                    this.cdatagrid.SelectedItem =( this.cdatagrid.ItemsSource as List<PartnerDisplay>)[aktivlista];
                                    this.cdatagrid.UpdateLayout();
                        this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                        this.Aktadatnakertekad();
                        this._textbox.TextChanged -= _textbox_TextChanged;
                        this._textbox.Text = this.aktadat.nev;
                        this._lastpartner = this.aktadat.partnerid;
                        this._textbox.TextChanged += _textbox_TextChanged;
                                }
        }

         /// <summary>
         /// btnPopupK is shown on every edit, but filtering happens only with a list and an open
         /// popup. The result is a new list, so tukor itself stays complete.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
         {
             {
                 this.btnPopupK.Visibility = prgvar.BooleanToVisibility(true);

                 if (this.tukor != null && this.popup1.IsOpen)
                 {
                     // The upper-cased text is split on spaces: "ab c" gives the words "AB" and
                     // "C". Only nev is upper-cased before the ContainsAnyAnd test; egyeb is
                     // passed as stored.
                     String[] find = (sender as System.Windows.Controls.TextBox).Text.ToUpper().Split(' ');
                     PartnerDisplay dsp = this.cdatagrid.SelectedItem as PartnerDisplay;
                     this.cdatagrid.ItemsSource = null;
                     this.cdatagrid.ItemsSource =
                         this.tukor.Where(x =>(x.nev ?? "").ToUpper().ContainsAnyAnd(find) ||
                             (x.egyeb ?? "").ContainsAnyAnd(find)).ToList();

                     string firstw = (sender as System.Windows.Controls.TextBox).Text.ToUpper();

                     // The preferred row is the first whose nev starts with the whole upper-cased
                     // text ("AB C" for the example above), else the first row shown. It becomes
                     // the selection, aktadat and _lastpartner, so typing alone changes the chosen
                     // partner.
                     dsp = (this.cdatagrid.ItemsSource as List<PartnerDisplay>).Where
                                 ( x => x.nev.SafeSubstring(0, firstw.Length).ToUpper() == firstw).
                                    FirstOrDefault();

                     if (dsp == null)
                     {
                         if ((this.cdatagrid.ItemsSource as List<PartnerDisplay>).Count > 0)
                             dsp = (this.cdatagrid.ItemsSource as List<PartnerDisplay>).First();
                     }

                     this.cdatagrid.SelectedItem = dsp;

                     if (this.cdatagrid.SelectedItem == null)
                     {
                         if ((this.cdatagrid.ItemsSource as List<PartnerDisplay>).Count > 0)
                             dsp = (this.cdatagrid.ItemsSource as List<PartnerDisplay>).First();
                     }


                     if (dsp != null)
                     {
                         this.cdatagrid.SelectedItem = dsp;
                         this.cdatagrid.UpdateLayout();
                         this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);
                         this.Aktadatnakertekad();
                         this._lastpartner = dsp.partnerid;

                     }
                 }
             }
         }



         /// <summary>
         /// Setting the list also binds the grid to it. Code elsewhere casts ItemsSource to
         /// List&lt;PartnerDisplay&gt;, so the grid's source must always be such a list; this
         /// setter, the rebinds and the ToList in filtering keep that true.
         /// </summary>
         public List<PartnerDisplay> tukor
         {
             get { return _tukor; }
             set
             {
                 this.cdatagrid.ItemsSource = value;
                 _tukor = value;
             }

         }
 
         /// <summary>
         /// The getter reads the inner box, not TextProperty; the setter writes both. TextProperty
         /// has no change callback, so a value set on it by a binding or SetValue does not reach
         /// the box, and typing does not update it.
         /// </summary>
         public string Text
         {
             get
             {
                     return this._textbox.Text;
             }
             set
             {
                 this._textbox.Text = value;
                 this.SetValue(TextProperty, value);
             }
         }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(PartnerTextBox), new PropertyMetadata(""));


        /// <summary>
        /// When true, Enter and focus loss replace typed text with the selected partner's name;
        /// when false, focus loss keeps the typed text and Enter does nothing.
        /// </summary>
        public bool enterrekivalaszt
        {
            get { return ajo; }
            set { ajo = value; }
        }

        /// <summary>
        /// Id of the chosen partner; code that must avoid the LastPartner setter's side effects
        /// writes this field directly.
        /// </summary>
        private int _lastpartner;
        /// <summary>
        /// Detaches TextChanged and GotFocus so showing the name neither refilters nor reselects.
        /// The id is looked up in the grid's current source, which may be filtered. A hit fills the
        /// box and aktadat, a miss empties the box and leaves aktadat unchanged, and a null source
        /// leaves the box untouched. Both handlers are re-attached at the end, and the id is stored
        /// even when not found.
        /// </summary>
        public int LastPartner
        {
            get { return _lastpartner; }
            set
            {
                this._textbox.TextChanged -= this._textbox_TextChanged;
                this._textbox.GotFocus -= _textbox_GotFocus;
                if (this.cdatagrid.ItemsSource != null)
                {
                    PartnerDisplay dsp = (this.cdatagrid.ItemsSource as List<PartnerDisplay>).Find(x => x.partnerid == value);
                    if (dsp != null)
                    {
                        this._textbox.Text = dsp.nev; this.aktadat.nev = dsp.nev; this.aktadat.partnerid = dsp.partnerid;
                    }
                    else { this._textbox.Text = string.Empty; }
                }
                this._textbox.TextChanged += new TextChangedEventHandler(this._textbox_TextChanged);
                this._textbox.GotFocus += this._textbox_GotFocus;

                this._lastpartner = value;
            }
        }
 
         /// <summary>
         /// Empty or null text gives 0; otherwise the grid's selected row id, or 0 without a
         /// selection.
         /// </summary>
         private void LastPartnerSet(string str)
         {
             if (String.IsNullOrEmpty(str))
                 this.LastPartner = 0;
             else
             {
                PartnerDisplay dsp = this.cdatagrid.SelectedItem as PartnerDisplay;

                if (dsp != null) this.LastPartner = dsp.partnerid; else this.LastPartner = 0;
             }
         }

        /// <summary>
        /// Copies the grid's selected row into aktadat; with no list or no selection aktadat keeps
        /// its previous values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Aktadatnakertekad()
        {
            if (this.tukor != null)
            {
                PartnerDisplay dsp = this.cdatagrid.SelectedItem as PartnerDisplay;
                if (dsp != null)
                {
                    this.aktadat.nev = dsp.nev;
                    this.aktadat.partnerid = dsp.partnerid;
                }
            }
        }

         /// <summary>
         /// Same pattern as Text. A read-only control opens no popup on focus or navigation keys
         /// and ignores F3 and F4.
         /// </summary>
         public bool IsReadOnly
         {
             get
             {
                 return this._textbox.IsReadOnly;
             }
             set
             {
                 this._textbox.IsReadOnly = value;
                 this.SetValue(ReadOnlyProperty, value);
             }
         }

         public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(PartnerTextBox), new PropertyMetadata(false));

         /// <summary>
         /// Reports only btNew's state but sets both the add and the edit button.
         /// </summary>
         public bool NewPartnerEnable
         {
             get
             {
                 return this.btNew.IsEnabled;
             }
             set
             {
                this.btNew.IsEnabled = value;
                this.btModi.IsEnabled = value;
             }
         }



         /// <summary>
         /// Copies the selected row to aktadat, shows its name and sets LastPartner, with
         /// TextChanged and GotFocus detached so neither filtering nor the focus-time reselection
         /// runs while text and focus change; the popup then closes.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
         {
             this.Aktadatnakertekad();
             {
                 if (this.tukor != null && this.aktadat != null)
                 {
                     this._textbox.TextChanged -= this._textbox_TextChanged;
                     this._textbox.GotFocus -= _textbox_GotFocus;
                     this._textbox.Text = this.aktadat.nev;
                     this.LastPartner = this.aktadat.partnerid;
                     _textbox.Focus();
                     this._textbox.TextChanged += this._textbox_TextChanged;
                     this._textbox.GotFocus += this._textbox_GotFocus;
                     this.popup1.IsOpen = false;
                 }
                 }
        }


 
         /// <summary>
         /// Shared by two popup buttons, told apart by sender: btnPopupC only closes the popup,
         /// btnPopupK commits the selected row as a double-click does.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void btnPopupK_Click(object sender, RoutedEventArgs e)
         {
             {
                 if (sender == this.btnPopupC)
                 {
                     this.popup1.IsOpen = false;
                 }
                 if (sender == this.btnPopupK)
                 {
                     this.cdatagrid_MouseDoubleClick(sender, null);

                 }
             }
         }

         /// <summary>
         /// Lets a paste through only when the data offers a string format; any other data cancels
         /// it.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
         {
             if (e.DataObject.GetDataPresent(typeof(String)))
             {
                 String text = (String)e.DataObject.GetData(typeof(String));
             }
             else
                 e.CancelCommand();
         }

         /// <summary>
         /// Closes the popup, then opens the partner dialog modally in add mode with id 0, owned by
         /// the main window.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void btNew_Click(object sender, RoutedEventArgs e)
         {
             this.popup1.IsOpen = false;
             partnerPopup dlg = new partnerPopup();
             dlg.txtTitle.Text = "Új partner felvitele:";
             dlg.partnerid = 0;
             dlg.Owner = Application.Current.MainWindow;
             dlg.ShowDialog();

             if (dlg.DialogResult.HasValue && dlg.DialogResult.Value == true)
             {
                 // LastPartner is set before the dbclient call, so if the new id is not yet in the
                 // grid's source the setter empties the box. The lookup after the rebind then
                 // fills the box and aktadat. The popup is closed, so writing the text does not
                 // refilter.
                 this.LastPartner = dlg.partnerid;
                 this.dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, this.tukor);
                this.cdatagrid.ItemsSource = null;
                this.cdatagrid.ItemsSource = this.tukor;
                PartnerDisplay dsp = this.tukor != null
                    ? (this.cdatagrid.ItemsSource as List<PartnerDisplay>).Find(dsp2 => dsp2.partnerid == this.LastPartner)
                    : null;
                if (dsp != null)
                {
                    this.cdatagrid.SelectedItem = dsp;
                    this.cdatagrid.UpdateLayout();
                    this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);

                    this._textbox.Text = dsp.nev;
                    aktadat.nev = dsp.nev;
                    aktadat.partnerid = dsp.partnerid;
                }
                else
                {
                    this._lastpartner = 0;
                }
            }
            // Runs whether or not the dialog was confirmed; the box's GotFocus handler then
            // rebinds the grid and reselects LastPartner.
            this._textbox.Focus();
         }

         /// <summary>
         /// Edits the row selected in the grid; with no list or no selection nothing happens and
         /// focus does not move.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
         private void btModi_Click(object sender, RoutedEventArgs e)
         {
             if (tukor != null)
             {
                 PartnerDisplay dsp = this.cdatagrid.SelectedItem as PartnerDisplay;
                 if (dsp != null)
                 {
                     this.popup1.IsOpen = false;
                     partnerPopup dlg = new partnerPopup();
                     dlg.txtTitle.Text = "Létező partner módosítása: ";
                     dlg.partnerid = dsp.partnerid;
                     dlg.Owner = Application.Current.MainWindow;

                     dlg.ShowDialog();
                     if (dlg.DialogResult.HasValue && dlg.DialogResult.Value == true)
                     {
                         this.LastPartner = dlg.partnerid;
                         this.dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, this.tukor);
                         this.cdatagrid.ItemsSource = null;
                         this.cdatagrid.ItemsSource = this.tukor;
                         // The row object captured before the dialog is reselected, while the
                         // displayed name is rebuilt from the partner record read by id, not from
                         // the grid row.
                         this.cdatagrid.SelectedItem = dsp;
                         this.cdatagrid.UpdateLayout();
                         this.cdatagrid.ScrollIntoView(this.cdatagrid.SelectedItem, this.cdatagrid.Columns[0]);

                         partner par = new partner(); this.dbclient.Egypartnerkiolvas(null, dsp.partnerid, ref par);
                         // nev2 is appended only when it has non-blank content, and Trim drops the
                         // space otherwise: nev1 "X" with nev2 "Y" gives "X Y", and with a blank
                         // nev2 gives "X".
                         this._textbox.Text = (par.nev1 + " " + (!String.IsNullOrWhiteSpace(par.nev2) ? par.nev2 : "")).Trim();
                         aktadat.nev = this._textbox.Text;
                         aktadat.partnerid = dsp.partnerid;

                     }

                     this._textbox.Focus();
                 }
             }
         }

    }
}
