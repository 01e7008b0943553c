/*
 * A WPF user control that pairs a text box with a popup grid listing felbonttipkhp records (tukor)
 * and keeps one chosen record in aktadat. Typing while the popup is open selects the first record
 * whose fbontnev starts with the typed text. Arrow and page keys move the grid selection, and
 * Return, a double-click or the btnPopupK button commit that selection into aktadat. The
 * LastMunkaszam setter maps a record id back to its name, its description in f02, and aktadat.
 * tukor must be set before any lookup works, and dbclient must be set before a new record is
 * created through btNew or F3.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using kontirdotnet;

namespace TextBox
{
    public partial class MunkaszamTextBox : UserControl
    {

        /// <summary>
        /// Working copy of the chosen record. Its fields are overwritten in place rather than the
        /// object being replaced, so any outside holder of this reference sees each change.
        /// </summary>
        public kontirdotnet.felbonttipkhp aktadat = new kontirdotnet.felbonttipkhp();
        /// <summary>
        /// Only fbontnev is used: _textbox_LostFocus stores the last committed name here, and F2
        /// writes it back into the text box.
        /// </summary>
        public kontirdotnet.felbonttipkhp elozodat = new kontirdotnet.felbonttipkhp();
        private List<kontirdotnet.felbonttipkhp> _tukor = null;
        /// <summary>
        /// Used without a null check when the new-record dialog is accepted.
        /// </summary>
        public kontirdotnet.kontirdataprovider dbclient;
        public short tipus = 0; // 0 =  munkaszám, 1 = főszám
        /// <summary>
        /// The setter binds the list to cdatagrid before storing it, so both refer to the same
        /// list; lookups cast ItemsSource back to List&lt;felbonttipkhp&gt; and need that type.
        /// </summary>
        public List<kontirdotnet.felbonttipkhp> tukor
        {
            get { return _tukor; }
            set { cdatagrid.ItemsSource = value; _tukor = value; }
        }

        /// <summary>
        /// MaskChanged reads the new value and does nothing with it. The character set is switched
        /// in the CLR setter below, and each handler recomputes it from Mask, because setting the
        /// dependency property directly or through a binding bypasses that setter.
        /// </summary>
        public static readonly DependencyProperty MaskProperty
            = DependencyProperty.Register("Mask", typeof(string),
                typeof(MunkaszamTextBox), new PropertyMetadata("", new PropertyChangedCallback(MaskChanged)));

        /// <summary>
        /// Allowed characters: Mask "0" selects a digit set, and any other Mask selects a
        /// lowercase-letter-and-digit set. _textbox_TextChanged compares it with the letter set to
        /// decide whether btnPopupK is shown.
        /// </summary>
        private string _ertekkeszlet = "012346789";

        private static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var message = (string)e.NewValue;
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set
            {
                SetValue(MaskProperty, value);
                if (value=="0") _ertekkeszlet = "012346789"; else  _ertekkeszlet = "qwertyuioplkjhgfdsazxcvbnm01234";

            }
        }

        /// <summary>
        /// The Text setter writes this value, but the getter reads _textbox.Text, so the two can
        /// differ after the user types.
        /// </summary>
        public static readonly DependencyProperty TextProperty
            = DependencyProperty.Register("Text", typeof(string),
                typeof(MunkaszamTextBox), new PropertyMetadata(""));

        public string Text
        {
            get
            {
               
                return _textbox.Text;
            }
            // Writing _textbox.Text fires the TextChanged search. With a loaded list and a
            // non-empty value, an exact, case-sensitive fbontnev match shows its description and
            // sets LastMunkaszam, which fills aktadat; with no match, LastMunkaszam and aktadat
            // keep their old values.
            set
            {
                var value1 = value;
                SetValue(TextProperty, value1);
                _textbox.Text = value1;
                if (tukor!=null && !string.IsNullOrEmpty(value1))
                {
                    
                    
                    kontirdotnet.felbonttipkhp actfelbonttipkhp = (cdatagrid.ItemsSource as List<felbonttipkhp>).Find(dsp => dsp.fbontnev == value1);
                    if (actfelbonttipkhp != null)
                    {
                      
                            f02.Text = actfelbonttipkhp.fbontleiras;
                            LastMunkaszam = actfelbonttipkhp.felbonttipid;
                    };
                };
            }
        }


        private int _lastMunkaszam = 0;
        /// <summary>
        /// Id of the chosen record. The setter detaches TextChanged and GotFocus while it rewrites
        /// the text box, so its own write does not start the prefix search, then reattaches them.
        /// </summary>
        public int LastMunkaszam
        {
            get { return _lastMunkaszam; }
            set

            {
                var value1 = value;
                _textbox.TextChanged -= _textbox_TextChanged;
                _textbox.GotFocus -= _textbox_GotFocus;
                if (cdatagrid.ItemsSource != null)
                {
                    kontirdotnet.felbonttipkhp actfelbonttipkhp = (cdatagrid.ItemsSource as List<felbonttipkhp>).Find(dsp => dsp.felbonttipid == value1);
                    // A found id copies all five fields into aktadat. An unknown id such as 0
                    // clears both boxes but leaves aktadat untouched.
                    if (actfelbonttipkhp != null)
                    {
                            _textbox.Text = actfelbonttipkhp.fbontnev;
                            aktadat.felbonttipid = actfelbonttipkhp.felbonttipid;
                            aktadat.fbonttip = actfelbonttipkhp.fbonttip;
                            aktadat.fbontnev = actfelbonttipkhp.fbontnev;
                            aktadat.fbontleiras = actfelbonttipkhp.fbontleiras;
                            aktadat.felbaktiv = actfelbonttipkhp.felbaktiv;
                          f02.Text = actfelbonttipkhp.fbontleiras;
                    }
                     else
                     {
                            _textbox.Text = string.Empty;
                            f02.Text = string.Empty;
                     };

                }

                _textbox.TextChanged += _textbox_TextChanged;
                _textbox.GotFocus += _textbox_GotFocus;

                // The id is stored even when no record matches it or no list is bound.
                _lastMunkaszam = value1;
            }
        }


        public static readonly DependencyProperty ReadOnlyProperty
          = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MunkaszamTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Read-only mode stops the popup from opening on focus or on navigation keys, and disables
        /// F3.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _textbox.IsReadOnly; }
            set
            {
                _textbox.IsReadOnly = value;
                SetValue(ReadOnlyProperty, value);
            }
        }



        /// <summary>
        /// F3 also checks btNew.IsEnabled, so turning this off blocks both the button and the key.
        /// </summary>
        public bool NewMunkaszamEnable
        {
            get { return btNew.IsEnabled; }
            set
            {
                btNew.IsEnabled = value;
            }
        }


        /// <summary>
        /// PreviewKeyDown lets the control see navigation keys before the inner text box handles
        /// them. LostFocus is attached to the whole control, not the inner box.
        /// </summary>
        public MunkaszamTextBox()
        {
            InitializeComponent();
            this._textbox.TextChanged += _textbox_TextChanged;
            this._textbox.PreviewKeyDown += _textbox_KeyDown;
            this._textbox.GotFocus += _textbox_GotFocus;
            this.LostFocus += _textbox_LostFocus;
            GotFocus += MunkaszamTextBox_GotFocus;

        }


        /// <summary>
        /// Treats a grid selection change like a double-click; the null event argument is never
        /// read there.
        /// </summary>
        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cdatagrid_MouseDoubleClick(sender, null);
        }

        private void MunkaszamTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!_textbox.IsReadOnly) popup1.IsOpen = true;

        }



        /// <summary>
        /// With a non-"0" Mask, non-empty text is reset through the Text setter to the last
        /// committed name, so typed text that was never committed is discarded. Empty text clears
        /// the id field directly, skipping the LastMunkaszam grid lookup, and clears the name. The
        /// resulting name, or an empty string for null, is kept for F2.
        /// </summary>
        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Mask != "0")
            {

                if (!string.IsNullOrEmpty(_textbox.Text))
                {
                    Text = aktadat.fbontnev;
                    f02.Text = aktadat.fbontleiras;
                }
                else
                {
                    _lastMunkaszam = 0;
                    aktadat.fbontnev = string.Empty;
                };
            };
            elozodat.fbontnev = aktadat.fbontnev ?? string.Empty;
            popup1.IsOpen = false;
        }

        /// <summary>
        /// Reselects and scrolls to the row for LastMunkaszam and copies it into aktadat.
        /// UpdateLayout runs before ScrollIntoView, and Columns[0] needs the grid to have at least
        /// one column.
        /// </summary>
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Mask == "0")
                _ertekkeszlet = "012346789";
            else  _ertekkeszlet = "qwertyuioplkjhgfdsazxcvbnm01234";
            kontirdotnet.felbonttipkhp actfelbonttipkhp = (tukor != null) ? (cdatagrid.ItemsSource as List<felbonttipkhp>).Find(dsp => dsp.felbonttipid == LastMunkaszam) : null;
            if (actfelbonttipkhp != null)
            {
                cdatagrid.SelectedItem = actfelbonttipkhp;
                cdatagrid.UpdateLayout();
                      cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                
                Aktadatnakertekad();
              

            }
        }

        /// <summary>
        /// The first navigation key only opens the popup. Once it is open, Up/Down move by one and
        /// PageUp/PageDown by offset, clamped to 0..count-1. Example: 12 rows at index 9, PageDown
        /// gives 14, which is clamped to 11. With no row selected the index is -1: Down moves to 0,
        /// Up stays at -1 and changes nothing.
        /// </summary>
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {

            int selectedIndex=-1;
            int offset = 5;
            int listcount = 0;
            bool state = false;
            if (tukor != null)
            {
                listcount = tukor.Count;
                if (listcount > 0)
                {
                    selectedIndex = cdatagrid.SelectedIndex;
                }
            }

            switch (e.Key)

            {

                // Restoring the previous name also runs the TextChanged prefix search.
                case Key.F2:
                    if (!string.IsNullOrEmpty(elozodat.fbontnev))
                    {
                        _textbox.Text = elozodat.fbontnev;
                    }

                    e.Handled = false;
                    break;
                // F3 does the same as clicking btNew, but only while the button is visible,
                // enabled and the control is editable.
                case Key.F3:
                    if (btNew.Visibility == Visibility.Visible && btNew.IsEnabled && !IsReadOnly)
                    {
                        btNew_Click(btNew, null);

                    };
                    e.Handled = false;
                    break;
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                    e.Handled = false;
                    break;
                // With an empty list, PageDown gives -1+5=4, which is clamped to -1, so the final
                // block skips it.
                case Key.PageUp:
                    if (!popup1.IsOpen)
                    { if (!_textbox.IsReadOnly)  popup1.IsOpen = true; }
                    else
                    {
                        selectedIndex = selectedIndex - offset;
                        if (selectedIndex< 0)
                            selectedIndex = 0;
                        state = true;
                        e.Handled = false;
                    }

                    break;
                case Key.PageDown:
                    if (!popup1.IsOpen)
                    { if (!_textbox.IsReadOnly) popup1.IsOpen = true; }
                    else
                    {
                        selectedIndex = selectedIndex + offset;
                        if (selectedIndex >= listcount)
                            selectedIndex = listcount - 1;
                        state = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Down:
                    if (!popup1.IsOpen)
                    { if (!_textbox.IsReadOnly) popup1.IsOpen = true; }
                    else
                    {
                        if (selectedIndex < listcount - 1)
                            selectedIndex ++;
                        state = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Up:
                    if (!popup1.IsOpen)
                    { if (!_textbox.IsReadOnly) popup1.IsOpen = true; }
                    else
                    {
                        if (selectedIndex >0 )
                            selectedIndex--;
                        state = true;
                        e.Handled = false;
                    }

                    break;
                // Only acts for a non-"0" Mask. Non-empty text commits the grid selection into
                // aktadat, then LastMunkaszam resyncs the text box and f02 with it. Empty text
                // zeroes every field of aktadat.
                case Key.Return:
                    if (Mask != "0")
                    {
                        if (!string.IsNullOrEmpty(_textbox.Text))
                        {
                            Aktadatnakertekad();

                            if (tukor != null && aktadat != null)
                            {
                                LastMunkaszam = aktadat.felbonttipid;
                            };

                        }
                        else
                        {
                            aktadat.fbontnev = string.Empty;
                            aktadat.fbonttip = 0;
                            aktadat.fbontleiras = string.Empty;
                            aktadat.felbonttipid = 0;
                            aktadat.felbaktiv = 0;
                        }
                    };
                    break;

                default:

                    e.Handled = false;
                    break;
            }

            // Because this runs in PreviewKeyDown, the text box still holds the text from before
            // the paste, and that text is what the exact-name lookup in Text uses.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                Text = _textbox.Text;
                e.Handled = false;
            };

            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            };

            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            };

            // Applies the computed index only after a navigation key with the popup open. It sets
            // both SelectedIndex and SelectedItem from the same list position, then copies that
            // row to aktadat, the text box and f02.
            if (state && selectedIndex != -1 && tukor != null && popup1.IsOpen)
            {

                cdatagrid.SelectedIndex = selectedIndex;
                cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<felbonttipkhp>)[selectedIndex];
                cdatagrid.UpdateLayout();
                cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                Aktadatnakertekad();
                _textbox.Text = aktadat.fbontnev;
                f02.Text = aktadat.fbontleiras;

            };


        }

        /// <summary>
        /// While the popup is open, finds the first record whose name starts with the typed text,
        /// ignoring case: "ab" matches "ABC1", and "ABC" does not match "AB". Empty text has length
        /// 0, so the first record matches. It sets the id field directly, not the property, so the
        /// text being typed is not overwritten; with no match, the previous selection stays.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (Mask == "0")
                _ertekkeszlet = "012346789";
            else _ertekkeszlet = "qwertyuioplkjhgfdsazxcvbnm01234";


            // The popup button is visible only for the letter-and-digit set, which is any Mask
            // other than "0".
            btnPopupK.Visibility = kontirdotnet.prgvar.BooleanToVisibility(_ertekkeszlet == "qwertyuioplkjhgfdsazxcvbnm01234");

            if (tukor != null && popup1.IsOpen)
            {
                string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
                kontirdotnet.felbonttipkhp actfelbonttipkhp = (cdatagrid.ItemsSource as List<felbonttipkhp>).Find(dsp => string.Compare(dsp.fbontnev.ToUpper(), 0, keres, 0, keres.Length, true) == 0);
                if (actfelbonttipkhp != null)
                {
                    cdatagrid.SelectedItem = actfelbonttipkhp;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    Aktadatnakertekad();
                    _lastMunkaszam = actfelbonttipkhp.felbonttipid;


                }
            }


        }

        /// <summary>
        /// Maps empty text to id 0; otherwise takes the selected grid row's id, or 0 if no row is
        /// selected.
        /// </summary>
        private void LastMunkaszamSet(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                LastMunkaszam = 0;
            }
            else
            {
                felbonttipkhp dsp = cdatagrid.SelectedItem as felbonttipkhp;
                if (dsp != null) LastMunkaszam = dsp.felbonttipid; else LastMunkaszam = 0;
            }
        }


        /// <summary>
        /// Copies the selected grid row into aktadat. With no list or no selected row it does
        /// nothing, so aktadat keeps its previous values.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (tukor != null)
            {
                felbonttipkhp dsp = cdatagrid.SelectedItem as felbonttipkhp;
                if (dsp != null)
                {
                    aktadat.fbontnev = dsp.fbontnev;
                    aktadat.fbontleiras = dsp.fbontleiras;
                    aktadat.fbonttip = dsp.fbonttip;
                    aktadat.felbaktiv = dsp.felbaktiv;
                    aktadat.felbonttipid = dsp.felbonttipid;
                };
            };
        }

        /// <summary>
        /// Commits the selection for a non-"0" Mask. The name is written with both text-box
        /// handlers detached, so neither the search nor the focus reselection runs; then the box
        /// takes focus and the popup closes.
        /// </summary>
        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Mask != "0")
            {
                Aktadatnakertekad();

                if (tukor != null && aktadat != null)
                {
                    _textbox.TextChanged -= _textbox_TextChanged;
                    _textbox.GotFocus -= _textbox_GotFocus;
                    _textbox.Text = aktadat.fbontnev;
                    _textbox.Focus();
                    _textbox.TextChanged += _textbox_TextChanged;
                    _textbox.GotFocus += _textbox_GotFocus;
                    popup1.IsOpen = false;
                };
            };
        }

        /// <summary>
        /// Shared click handler: btnPopupC only closes the popup, and btnPopupK commits like a
        /// double-click.
        /// </summary>
        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnPopupC)
            {
                popup1.IsOpen = false;
            };

            if (sender == btnPopupK)
            {
                cdatagrid_MouseDoubleClick(sender, null);
            }
        }


      
        /// <summary>
        /// Returns true only if every character is in the set; empty text returns true. The check
        /// is case-sensitive, so with a non-"0" Mask "ab1" passes and "Ab" fails. A "0" Mask checks
        /// against the full ten digits.
        /// </summary>
        private bool IsTextAllowed(string _text)
        {
            Boolean retval = true;
            if (Mask == "0")
                _ertekkeszlet = "0123456789";
            else _ertekkeszlet = "qwertyuioplkjhgfdsazxcvbnm01234";

            string Keszlet = _ertekkeszlet;

            foreach (Char c in _text)
            {
                if (Keszlet.IndexOf(c) == -1)
                    retval = false;
            }




            return retval;
        }





        /// <summary>
        /// Cancels the paste when the data is not a string or contains a character outside the
        /// allowed set.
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

        /// <summary>
        /// Closes the popup and opens a modal ProjektPopup owned by the main window, preset to id 0
        /// and active. The title word depends on tipus (0, 1, or any other value). Only a true
        /// DialogResult goes on to save.
        /// </summary>
        private void btNew_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;

            kontirdotnet.ProjektPopup fizmodDialog = new kontirdotnet.ProjektPopup();
            fizmodDialog.txtTitle.Text = "Új " +  (tipus==0 ? "munkaszám" : (tipus==1 ? "főszám" : "projektkod") ) + " felvétele";
            fizmodDialog.felbonttipid = 0;
            fizmodDialog.cbaktip.IsChecked = true;
            

            fizmodDialog.Owner = Application.Current.MainWindow;
            fizmodDialog.ShowDialog();

            // Process data entered by user if dialog box is accepted
            if (fizmodDialog.DialogResult.HasValue && fizmodDialog.DialogResult.Value)
            {
                OnFizmodDialogClosed(fizmodDialog);
            }

        }



        /// <summary>
        /// Builds the record from the dialog: trimmed name and description, 1 if the checkbox is
        /// checked and 0 otherwise, and tipus as its type. It saves the record with operation 0,
        /// and a positive return value is used as the new id.
        /// </summary>
        private void OnFizmodDialogClosed(object sender)
        {

            ProjektPopup fizmodDialog = sender as ProjektPopup;
            kontirdotnet.felbonttipkhp data1 = new kontirdotnet.felbonttipkhp();

            data1.felbonttipid = fizmodDialog.felbonttipid;
            data1.fbontnev = fizmodDialog.tb_nev.Text.Trim();
            data1.fbontleiras = fizmodDialog.tb_megj.Text.Trim();
            data1.felbaktiv = Convert.ToInt16(fizmodDialog.cbaktip.IsChecked);
            data1.fbonttip = tipus;

            int visszateres = dbclient.FelbontastipkMuv(data1, 0); //Új rögzítés

            if (visszateres > 0)
            {

                // Reloading goes through the tukor setter, so the grid is rebound before the new
                // id is looked up in it.
                tukor = dbclient.GetAllFelbonttip(tipus, _tukor);
                LastMunkaszam = visszateres;
                kontirdotnet.felbonttipkhp actfelbonttipkhp = (cdatagrid.ItemsSource as List<felbonttipkhp>).Find(dsp => dsp.felbonttipid == LastMunkaszam);
                if (actfelbonttipkhp != null)
                {
                    cdatagrid.SelectedItem = actfelbonttipkhp;
                    cdatagrid.UpdateLayout();
                    cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                    _textbox.Text = actfelbonttipkhp.fbontnev;
                    aktadat.felbonttipid = actfelbonttipkhp.felbonttipid;
                    aktadat.fbonttip = actfelbonttipkhp.fbonttip;
                    aktadat.fbontnev = actfelbonttipkhp.fbontnev;
                    aktadat.fbontleiras = actfelbonttipkhp.fbontleiras;
                    aktadat.felbaktiv = actfelbonttipkhp.felbaktiv;
                    f02.Text = actfelbonttipkhp.fbontleiras;

                }
            }

            // Focus returns to the text box whether or not the save succeeded.
            _textbox.Focus();
        }
    }

}
