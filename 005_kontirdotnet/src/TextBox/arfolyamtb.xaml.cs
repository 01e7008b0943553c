/*
 * Provides a numeric entry control whose value can be typed or picked from a popup grid of
 * arfolyam rows, loaded from dbclient for the Devrovnev key and the Bank id. Setting Devrovnev,
 * Bank or Devdat reloads the grid through DevrovnevChanged, and Devdat picks the row whose rate
 * counts as the reference. The devtipcombo selection sets _arftip, which picks the deverte,
 * devertv or devertk column. Arrow and page keys, a double click or the popup's K button copy the
 * selected row's value into the box through Aktadatnakertekad. Each value change compares the box
 * against the reference row, showing f02 when they differ, while f02x names the bank and _arftip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;

using kontirdotnet;

using System.Collections.Generic;
using System.Linq;

namespace TextBox
{
    /// <summary>
    /// Interaction logic for arfolyamtb.xaml
    /// </summary>
    public partial class ArfolyamTextBox : UserControl
    {
        /// <summary>
        /// Registered under the name IsReadOnly with default false. It has no change callback, so
        /// only the IsReadOnly property below, which writes both _textbox and this value, makes the
        /// inner box read-only.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(Boolean),
                typeof(ArfolyamTextBox),
                new PropertyMetadata(false));

        public kontirdataprovider dbclient;
        public arfolyam aktadat;
        public arfolyam elozodat;

        /// <summary>
        /// Backing list for devtipcombo, filled once in the constructor; the ArfolyamTipus setter
        /// searches it through the combo's ItemsSource.
        /// </summary>
        private List<DevtipDisplay> cbsrc = new List<DevtipDisplay>();
        private string _devrovnev = string.Empty;
        private int _bank = 0;
        /// <summary>
        /// DateTime.MinValue means no date is set, and DevrovnevChanged then selects the first row
        /// instead of a dated one.
        /// </summary>
        private DateTime _devdat = DateTime.MinValue;
        /// <summary>
        /// Overwritten during construction: selecting the third devtipcombo entry raises
        /// devtipcombo_SelectionChanged, which stores that entry's ertek here.
        /// </summary>
        private string _arftip = "Eladási";

        /// <summary>
        /// Yields null while the grid's source is not a List&lt;arfolyam&gt;, for example before
        /// the first load; assigning replaces the grid rows.
        /// </summary>
        public List<arfolyam> tukor
        {
            get { return cdatagrid.ItemsSource as List<arfolyam>; }
            set { cdatagrid.ItemsSource = value; }
        }

        /// <summary>
        /// Each assignment refetches the rows, even when the value is unchanged, provided a nonzero
        /// bank is set.
        /// </summary>
        public string Devrovnev
        {
            get { return _devrovnev; }
            set
            {
                _devrovnev = value;
                DevrovnevChanged(true);
            }
        }

        public int Bank
        {
            get { return _bank; }
            set
            {
                _bank = value;
                // The bank list is fetched only while the combo is still empty, so later
                // assignments reuse it. The reload and the label follow the combo sync, because
                // f02xText reads the combo's selected bank.
                if (banktipcombo.Items.Count == 0) GetAllBanktip();
                BankKeres();
                DevrovnevChanged(true);
                f02xText();
            }
        }

        private void GetAllBanktip()
        {
            // Clearing ItemsSource first makes the combo rebuild its items even if the same list
            // object is returned.
            banktipcombo.ItemsSource = null;
            banktipcombo.ItemsSource = dbclient.GetAllBanktip();
            banktipcombo.DisplayMemberPath = "displ";
            banktipcombo.UpdateLayout();
            BankKeres();
        }

        /// <summary>
        /// Syncs the combo to _bank without running banktipcombo_SelectionChanged. The handler is
        /// removed first and added back at the end, so this selection neither overwrites _bank nor
        /// reloads the grid again.
        /// </summary>
        private void BankKeres()
        {
            banktipcombo.SelectionChanged -= banktipcombo_SelectionChanged;
            if (banktipcombo.Items.Count > 0)
            {
                // With a nonzero _bank every item is checked and the last one with that bankid
                // wins; if none matches, the previous selection stays. With _bank 0 the first bank
                // is only shown, _bank stays 0 and DevrovnevChanged loads nothing.
                if (_bank != 0)
                {
                    foreach (banktipdispl d in banktipcombo.Items)
                    {
                        if (d.dt.bankid == _bank) banktipcombo.SelectedItem = d;
                    }
                }
                else banktipcombo.SelectedIndex = 0;
            }
            banktipcombo.SelectionChanged += banktipcombo_SelectionChanged;
        }

        public DateTime Devdat
        {
            get { return _devdat; }
            set
            {
                _devdat = value;
                DevrovnevChanged(true);
            }
        }

        private void DevrovnevChanged(bool kell = false)
        {
            // Nothing happens unless both the bank and the key are set, so otherwise the previous
            // rows stay in the grid.
            if (_bank != 0 && !string.IsNullOrEmpty(_devrovnev))
            {
                // Every caller in this control passes true, so the rows are always refetched.
                if (kell) tukor = dbclient.GetAllArfolyam(_devrovnev, _bank);
                if (tukor != null && tukor.Count > 0)
                {
                    if (_devdat != DateTime.MinValue)
                    {
                        // Rows are matched by exact DateTime equality, time part included; with no
                        // matching row the grid selection is left as it was.
                        var celsor = (cdatagrid.ItemsSource as List<arfolyam>).Find(dsp => dsp.devdat == _devdat);
                        if (celsor != null)
                        {
                            cdatagrid.SelectedItem = celsor;
                            cdatagrid.UpdateLayout();
                            cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                        }
                    }
                    else
                    {
                        // With no date set the first row becomes the selection, which
                        // Aktadatnakertekad reads on Return or the K button.
                        cdatagrid.SelectedIndex = 0;
                    }
                }
            }
        }

        //Oda-vissza le: Betesszük a lastarfolyam=0 mindent lenullázunk eltűnik a talált árfolyam is és a rovid szoveg is, és visszadobja alap szintre
        public double LastArfolyam
        {
            get { return _textbox.Value; }
            set
            {
                _textbox.Value = value;
                // The zero check must come after this call, because the comparison may show f02
                // and rewrite f02x, which the zero case overrides.
                _textbox_ValueChanging(null, null);
                if (value == 0)
                {
                    f02x.Text = "";
                    f02.Visibility = Visibility.Hidden;
                }
            }
        }

        public string ArfolyamTipus
        {
            get
            {
                // The combo's selection takes precedence; _arftip is only the fallback when
                // nothing is selected.
                DevtipDisplay cbs = devtipcombo.SelectedItem as DevtipDisplay;
                return cbs == null ? _arftip : cbs.ertek;
            }
            set
            {
                _arftip = value;
                // Selecting the matching entry raises devtipcombo_SelectionChanged, which writes
                // the same ertek back into _arftip. A value that matches no entry leaves the combo
                // selection unchanged.
                foreach (DevtipDisplay d in devtipcombo.ItemsSource as List<DevtipDisplay>)
                {
                    if (d.ertek == _arftip) devtipcombo.SelectedItem = d;
                }
                f02xText();
            }
        }
        
        public bool IsReadOnly
        {
            get { return _textbox.IsReadOnly; }
            set
            {
                _textbox.IsReadOnly = value;
                this.SetValue(ReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Handlers are wired before the combo list is filled, so the initial devtipcombo selection
        /// already runs devtipcombo_SelectionChanged. The bank handler is attached last.
        /// </summary>
        public ArfolyamTextBox()
        {
            aktadat = new arfolyam();
            elozodat = new arfolyam();
            InitializeComponent();
            // PreviewKeyDown tunnels, so this control sees navigation keys before the inner
            // numeric box's own KeyDown handling.
            _textbox.PreviewKeyDown += _textbox_KeyDown;
            _textbox._textbox.TextChanged += _textbox_TextChanged;
            devtipcombo.SelectionChanged += devtipcombo_SelectionChanged;
            // GotFocus and LostFocus are routed, so a focus change in any child opens or closes
            // the popup.
            this.LostFocus += _textbox_LostFocus;
            this.GotFocus += ArfolyamTextBox_GotFocus;
            
            // Each entry pairs the text the combo shows (displ) with the ertek key that the switch
            // statements and the f02x label use.
            DevtipDisplay al = new DevtipDisplay() { displ = "Árfolyam", ertek = "Vétel" };
            cbsrc.Add(al);
            DevtipDisplay k = new DevtipDisplay() { displ = "Közép", ertek = "Eladási" };
            cbsrc.Add(k);
            DevtipDisplay e = new DevtipDisplay() { displ = "Elszámolási", ertek = "Közép" };
            cbsrc.Add(e);

            devtipcombo.ItemsSource = cbsrc;
            devtipcombo.DisplayMemberPath = "displ";
            devtipcombo.SelectedItem = e;

            banktipcombo.SelectionChanged += banktipcombo_SelectionChanged;
        }

        private void devtipcombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the chosen key and refreshes the label; the f02 comparison is not rerun until
            // the value changes.
            _arftip = (devtipcombo.SelectedItem as DevtipDisplay).ertek;
            f02xText();
        }

        /// <summary>
        /// Every text edit reruns the comparison, so f02 follows typing.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _textbox_ValueChanging(null, null);
        }

        /// <summary>
        /// Compares the box's value with the rate of the row dated _devdat, not the selected grid
        /// row; neither argument is read, so callers pass null. tart stays 0 when no row has that
        /// date, so an empty box then hides f02. Example: with _arftip Vétel and that row's devertv
        /// 385.2, a value of 385.2 hides f02 and 386 shows it. With no rows nothing changes, f02x
        /// included.
        /// </summary>
        private void _textbox_ValueChanging(object sender, RoutedEventArgs e)
        {
            var tukr = tukor;
            if (tukr != null)
            {
                arfolyam sor = tukr.FirstOrDefault(x => x.devdat == _devdat);
                decimal tart = 0;
                if (sor != null)
                {
                    switch (_arftip)
                    {
                        case "Eladási":
                            tart = sor.deverte;
                            break;
                        case "Vétel":
                            tart = sor.devertv;
                            break;
                        case "Közép":
                            tart = sor.devertk;
                            break;
                    }
                }
                //Sima vonal akkor ha a _arftip a táblázatból kikeresett árfolyAM VALAMELYIK érteke megegyezik a textbox ValueValával.
                if (tart == Convert.ToDecimal(_textbox.Value)) f02.Visibility = Visibility.Hidden;
                else f02.Visibility = Visibility.Visible;
                f02xText();
            }
        }

        private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ArfolyamTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The IsOpen check avoids reopening when focus moves between children.
            if(!_textbox.IsReadOnly && !popup1.IsOpen) popup1.IsOpen = true;
        }

        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;
        }

        /// <summary>
        /// While the popup is closed, Prior, Next, Up and Down only open it (when editable). Once
        /// it is open they move the grid selection, and the block at the end copies that row's rate
        /// into the box.
        /// </summary>
        private void _textbox_KeyDown(object sender, KeyEventArgs e)
        {
            // Starts as the grid's SelectedIndex, -1 when nothing is selected, and stays -1 when
            // no rows are loaded.
            int kov = -1;
            int szamlalo = 5;
            int num = 0;
            bool men_talal = false;

            if (tukor != null)
            {
                num = tukor.Count;
                if (num > 0)
                {
                    kov = cdatagrid.SelectedIndex;
                }
            }

            switch (e.Key)
            {
                case Key.F2:
                    e.Handled = false;
                    break;
                //a lenti opciók ne textboxra vonatkozzanak (numerikus textbox)
                case Key.Back:
                case Key.Tab:
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                    e.Handled = false;
                    break;
                case Key.Prior: //PGUP
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) popup1.IsOpen = true;
                    }
                    else
                    {
                        // Clamped at the first row: from index 3, 3 - 5 = -2 becomes 0.
                        kov -= szamlalo;
                        if (kov < 0) kov = 0;
                        men_talal = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Next: //PGDN
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) popup1.IsOpen = true;
                    }
                    else
                    {
                        // Clamped at the last row: with 6 rows and index 3, 3 + 5 = 8 becomes 5.
                        // With no rows the result is -1, which the final check rejects.
                        kov += szamlalo;
                        if (kov >= num) kov = num - 1;
                        men_talal = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Down: //SEARCH DOWN
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) popup1.IsOpen = true;
                    }
                    else
                    {
                        // Stops at the last row; with no selection, Down moves from -1 to 0.
                        if (kov < num - 1) kov++;
                        men_talal = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Up: //SEARCH UP
                    if (!popup1.IsOpen)
                    {
                        if (!_textbox.IsReadOnly) popup1.IsOpen = true;
                    }
                    else
                    {
                        // Stops at the first row; with no selection kov stays -1 and nothing is
                        // selected below.
                        if (kov > 0) kov--;
                        men_talal = true;
                        e.Handled = false;
                    }
                    break;
                case Key.Return:
                    // Fills the box from the selected row only when it is zero or empty, so a
                    // typed value is never replaced.
                    if (_textbox.Value == 0 || string.IsNullOrEmpty(_textbox._textbox.Text))
                    {
                        Aktadatnakertekad();
                    }
                    break;
                default:
                    e.Handled = false;
                    break;
            }
            //Textbox CopyPage
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }
            //Textbox CopyPage
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }
            //Textbox CopyPage
            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                e.Handled = false;
            }

            // Requires a navigation move, a valid index and an open popup. Aktadatnakertekad then
            // writes the newly selected row's rate, so the box follows the selection as it moves.
            if (men_talal && kov != -1 && kov < num && tukor != null && popup1.IsOpen)
            {
                cdatagrid.SelectedIndex = kov;
                cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<arfolyam>)[kov];
                cdatagrid.UpdateLayout();
                cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
                Aktadatnakertekad();
            }
        }

        private void f02xText()
        {
            // Uses the selected bank's rnev and the _arftip key; with no bank selected the old
            // text remains.
            if(banktipcombo.SelectedItem != null) f02x.Text = (banktipcombo.SelectedItem as banktipdispl).dt.rnev + " " + _arftip + " árfolyam";
        }

        /// <summary>
        /// Copies the column picked by _arftip from the grid's selected row into LastArfolyam,
        /// whose setter compares it with the _devdat row. Picking a row of another date with a
        /// different rate therefore shows f02. With no selection the box is left unchanged.
        /// </summary>
        private void Aktadatnakertekad()
        {
            if (tukor != null)
            {
                arfolyam a = cdatagrid.SelectedItem as arfolyam;
                if (a != null)
                {
                    switch (_arftip)
                    {
                        case "Eladási":
                            LastArfolyam = Convert.ToDouble(a.deverte);
                            break;
                        case "Vétel":
                            LastArfolyam = Convert.ToDouble(a.devertv);
                            break;
                        case "Közép":
                            LastArfolyam = Convert.ToDouble(a.devertk);
                            break;
                    }
                }
            }
        }

        private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Aktadatnakertekad();
            // Focus returns to the inner text box so typing can continue.
            _textbox._textbox.Focus();
        }

        /// <summary>
        /// Shared by both popup buttons and told apart by sender; btnPopupK reuses the double-click
        /// handler, which ignores its event arguments, so null is passed.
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
            // Accepts any text, so _textbox_Pasting cancels only pastes that carry no string data.
            bool retval = true;
            return retval;
        }

        private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string text = (string)e.DataObject.GetData(typeof(string));
                if (!IsTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

        private void banktipcombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(banktipcombo.SelectedItem != null) 
            {
                // Reached for selections made outside BankKeres, such as the user's choice: it
                // adopts that bank's bankid, reloads the grid and relabels f02x.
                _bank = (banktipcombo.SelectedItem as banktipdispl).dt.bankid;
                DevrovnevChanged(true);
                f02xText();
            }
        }
    }
}
