/*
 * Maintains currency types, bank types and the exchange rates stored for each currency and bank
 * pair, all through one kontirdataprovider instance. Two combo boxes pick the currency and the
 * bank, and one SelectionChanged handler serves both. Whenever both combos hold a selection, the
 * rate grid is reloaded for that pair. Each add, modify or delete dialog writes through the
 * provider and then reloads its own list. The two ...SelectItem fields hold the key of the entry
 * to reselect after a reload, so they must be set before the matching GetAll... call. When the
 * bank with id 1 is selected, a date-range panel feeds MnbSoap and MnbExcelimport.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace kontirdotnet
{
    public partial class arfolyamok : UserControl
    {
        /// <summary>
        /// Single provider used for every read and write on this control; created once in the
        /// constructor and never replaced.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// Currency code (devrovnev) to reselect when GetAllDevizatip rebuilds the combo; an empty
        /// or whitespace value means select the first item instead.
        /// </summary>
        private string DevizatipSelectItem;
        /// <summary>
        /// Bank id to reselect when GetAllBanktip rebuilds the combo; 0 means select the first item
        /// instead.
        /// </summary>
        private int BanktipSelectItem;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public arfolyamok()
        {
            {
                // The fields are set before InitializeComponent, so any handler raised while the
                // XAML loads already finds the provider and the empty reselect keys.
                this.dbclient = new kontirdataprovider();
                DevizatipSelectItem = string.Empty;
                BanktipSelectItem = 0;
                InitializeComponent();
            }
        }
        
        //UI Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            {
                // Banks are loaded before currencies, so the grid can load only once the currency
                // combo also has a selection and the handler's both-selected check passes.
                GetAllBanktip();
                GetAllDevizatip();
            }
        }

        //kezdő value-t ad a devizatip kombonak
        private void GetAllDevizatip()
        {
            // Replacing ItemsSource discards the old items, so the selection is restored below
            // from DevizatipSelectItem rather than from the previous SelectedItem.
            this.devizatipcombo.ItemsSource = this.dbclient.GetAllDevizatipII();
            this.devizatipcombo.DisplayMemberPath = "displ";
            this.devizatipcombo.UpdateLayout();

            // An empty list leaves the combo without a selection, and the rate grid is then not
            // loaded.
            if (this.devizatipcombo.Items.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(DevizatipSelectItem))
                {
                    // The loop has no break, so if several items share the code, the last one
                    // wins; if none matches, this loop selects nothing.
                    foreach (devizatipdispl d in this.devizatipcombo.Items)
                    {
                        if (d.dt.devrovnev == DevizatipSelectItem)
                            this.devizatipcombo.SelectedItem = d;
                    }
                }
                else
                    this.devizatipcombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The sender checks let one handler serve both combos: each branch updates only its own
        /// delete button, and the bank branch also toggles the date-range panel.
        /// </summary>
        private void devizatip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == this.devizatipcombo)
            {
                if ((sender as ComboBox).ItemsSource != null && (sender as ComboBox).SelectedItem != null)
                {
                    devizatipdispl d = (sender as ComboBox).SelectedItem as devizatipdispl;
                    // Delete is enabled only when hasznalt equals 0; a null hasznalt compares as
                    // not equal, so the button is disabled for it.
                    this.btn_devizatipdel.IsEnabled = ((d.dt.hasznalt ?? null) == 0);
                }
            }
            if (sender == this.banktipcombo)
            {
                if ((sender as ComboBox).ItemsSource != null && (sender as ComboBox).SelectedItem != null)
                {
                    banktipdispl b = (sender as ComboBox).SelectedItem as banktipdispl;
                    // Same rule as for currencies: only a bank whose hasznalt is exactly 0 can be
                    // deleted.
                    this.btn_banktipdel.IsEnabled = ((b.dt.hasznalt ?? null) == 0);
                    
                    // MNB
                    if (b.dt.bankid == 1)
                        this.stackPanelMNB.Visibility = Visibility.Visible;
                    else
                        this.stackPanelMNB.Visibility = Visibility.Hidden;
                }
            }
            
            // Either combo changing reloads the grid, but only once both have a selection; passing
            // null makes ArfolyamTolt select the first row.
            if (this.devizatipcombo.SelectedItem != null && this.banktipcombo.SelectedItem != null)
            {
                this.ArfolyamTolt(null);
            }
        }

        #region devizatip

        /// <summary>
        /// Creates a currency type; operation code 0 is the one this code passes to DevizatipMuv
        /// for a new entry.
        /// </summary>
        private void btn_devizatipuj_Click(object sender, RoutedEventArgs e)
        {
            {
                DevtipPopup dlg = new DevtipPopup();
                dlg.Owner = Application.Current.MainWindow;
                dlg.txtTitle.Text = "Felvitel";
                dlg.ShowDialog();

                if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                {
                    devizatip d = new devizatip();
                    // The code is upper-cased before saving, so a typed value such as "eur" is
                    // stored and later reselected as "EUR".
                    d.devrovnev = dlg.tb_devrovnev.Text.ToUpper();
                    d.devnev = dlg.tb_devnev.Text;
                    // A new currency starts with hasznalt 0, which keeps its delete button
                    // enabled.
                    d.hasznalt = 0;

                    if (this.dbclient.DevizatipMuv(d, 0))
                    {
                        // The saved code is set as the reselect key before the reload, so the
                        // combo lands on the new entry.
                        DevizatipSelectItem = d.devrovnev;
                        GetAllDevizatip();
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Edits the selected currency with operation code 1; the code field is read-only in the
        /// dialog, so only the name can change.
        /// </summary>
        private void btn_devizatipmodi_Click(object sender, RoutedEventArgs e)
        {
            if (this.devizatipcombo.SelectedItem == null)
                return;

            {
                DevtipPopup dlg = new DevtipPopup();
                dlg.Owner = Application.Current.MainWindow;
                dlg.txtTitle.Text = "Módosítás";
                dlg.tb_devrovnev.Text = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev;
                dlg.tb_devrovnev.IsEnabled = false;
                dlg.tb_devnev.Text = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devnev;
                dlg.ShowDialog();

                if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                {
                    devizatip d = new devizatip();
                    d.devrovnev = dlg.tb_devrovnev.Text.ToUpper();
                    d.devnev = dlg.tb_devnev.Text;
                    // hasznalt is copied from the selected item so the update does not reset it.
                    d.hasznalt = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.hasznalt;

                    if (this.dbclient.DevizatipMuv(d, 1))
                    {
                        DevizatipSelectItem = d.devrovnev;
                        GetAllDevizatip();
                    }
                    else
                    { MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error); }
                }
            }
        }

        /// <summary>
        /// Deletes the selected currency with operation code 2, sending only its code as the key.
        /// </summary>
        private void btn_devizatipdel_Click(object sender, RoutedEventArgs e)
        {
            {
                if (MessageBox.Show(Application.Current.MainWindow, "Biztosan TÖRLI ?", "Figyelem!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    if (this.devizatipcombo.SelectedItem != null)
                    {
                        devizatip d = new devizatip();
                        d.devrovnev = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev;
                        if (!this.dbclient.DevizatipMuv(d, 2)) //nem sikerült a törlés
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Törlés sikertelen.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // The reselect key is cleared because the deleted code no longer
                            // exists, so the reload falls back to the first item.
                            DevizatipSelectItem = string.Empty;
                            GetAllDevizatip();
                        }
                    }
                }
            }
        }

        #endregion

        #region banktip

        //kezdő value-t ad a banktip kombonak
        private void GetAllBanktip()
        {
            // Same reload and reselect pattern as GetAllDevizatip, keyed by the numeric bankid
            // instead of the currency code.
            this.banktipcombo.ItemsSource = this.dbclient.GetAllBanktip();
            this.banktipcombo.DisplayMemberPath = "displ";
            this.banktipcombo.UpdateLayout();

            if (this.banktipcombo.Items.Count > 0)
            {
                if (BanktipSelectItem != 0)
                {
                    foreach (banktipdispl b in this.banktipcombo.Items)
                    {
                        // No break here either; with unique bank ids at most one item matches, and
                        // with no match nothing is selected.
                        if (b.dt.bankid == BanktipSelectItem)
                            this.banktipcombo.SelectedItem = b;
                    }
                }
                else
                    this.banktipcombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates a bank. Unlike DevizatipMuv, BanktipMuv returns an int: for this call a positive
        /// value is taken as success and used as the new bank's id.
        /// </summary>
        private void btn_banktipuj_Click(object sender, RoutedEventArgs e)
        {
            {
                BanktipPopup dlg = new BanktipPopup();
                dlg.Owner = Application.Current.MainWindow;
                dlg.txtTitle.Text = "Felvitel";
                dlg.ShowDialog();

                if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                {
                    bank b = new bank();
                    // The short-name text is saved as typed, without the upper-casing the currency
                    // code gets.
                    b.rnev = dlg.tb_devrovnev.Text;
                    b.banknev = dlg.tb_devnev.Text;
                    b.hasznalt = 0;

                    int newBankId = 0;
                    // The assignment inside the condition keeps the returned id; for example, a
                    // return of 5 selects bank 5 after the reload, while 0 or less shows the save
                    // error.
                    if ( (newBankId = this.dbclient.BanktipMuv(b, 0)) > 0)
                    {
                        BanktipSelectItem = newBankId;
                        GetAllBanktip();
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Edits the selected bank with operation code 1, keeping its bankid and its read-only
        /// short name.
        /// </summary>
        private void btn_banktipmodi_Click(object sender, RoutedEventArgs e)
        {
            if (this.banktipcombo.SelectedItem == null)
                return;

            {
                BanktipPopup dlg = new BanktipPopup();
                dlg.Owner = Application.Current.MainWindow;
                dlg.txtTitle.Text = "Módosítás";
                dlg.tb_devrovnev.Text = (this.banktipcombo.SelectedItem as banktipdispl).dt.rnev;
                dlg.tb_devnev.Text = (this.banktipcombo.SelectedItem as banktipdispl).dt.banknev;
                dlg.tb_devrovnev.IsEnabled = false;
                dlg.ShowDialog();

                if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                {
                    bank b = new bank();
                    b.rnev = dlg.tb_devrovnev.Text;
                    b.banknev = dlg.tb_devnev.Text;
                    b.bankid = (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid;
                    // Convert.ToInt16 turns a null hasznalt into 0, so a bank with no hasznalt
                    // value is saved as 0.
                    b.hasznalt = Convert.ToInt16((this.banktipcombo.SelectedItem as banktipdispl).dt.hasznalt);

                    int newBankId = 0;
                    if ((newBankId = this.dbclient.BanktipMuv(b, 1)) > 0)
                    {
                        // The returned value is again used as the reselect key, so a successful
                        // update is expected to return the bank's id.
                        BanktipSelectItem = newBankId;
                        GetAllBanktip();
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected bank with operation code 2, sending only bankid as the key.
        /// </summary>
        private void btn_banktipdel_Click(object sender, RoutedEventArgs e)
        {
            {
                if (MessageBox.Show(Application.Current.MainWindow, "Biztosan TÖRLI ?", "Figyelem!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    if (this.banktipcombo.SelectedItem != null)
                    {
                        bank b = new bank();
                        b.bankid = (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid;

                        // For deletion the return convention is reversed: 0 means success and any
                        // other value is a failure.
                        if (this.dbclient.BanktipMuv(b, 2) != 0)
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Törlés sikertelen.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // Resetting the key to 0 makes the reload select the first bank.
                            BanktipSelectItem = 0;
                            GetAllBanktip();
                        }
                    }
                }
            }
        }

        #endregion

        #region arfolyam

        /// <summary>
        /// Loads the rates for the currently selected currency and bank pair. Both combos must have
        /// a selection, since both are dereferenced without a check. d0 names the date of the row
        /// to select; null selects the first row.
        /// </summary>
        private void ArfolyamTolt(DateTime? d0)
        {
            {
                // The lines below cast ItemsSource to List<arfolyam>, so they depend on
                // GetAllArfolyam returning that type.
                this.dgItems.ItemsSource = this.dbclient.GetAllArfolyam((this.devizatipcombo.SelectedItem as devizatipdispl).dt, (this.banktipcombo.SelectedItem as banktipdispl).dt);

                // Modify and delete are enabled only when the pair has at least one rate.
                this.btn_arftipmodi.IsEnabled = (this.dgItems.ItemsSource as List<arfolyam>).Count > 0;
                this.btn_arftipdel.IsEnabled = (this.dgItems.ItemsSource as List<arfolyam>).Count > 0;
                if ((this.dgItems.ItemsSource as List<arfolyam>).Count > 0)
                {
                    if (d0 == null)
                    {
                        this.dgItems.SelectedIndex = 0;
                    }
                    else
                    {
                        // A row matches on bank, currency and date together, which are the same
                        // three values the delete handler sends as the key.
                        foreach (arfolyam r in this.dgItems.ItemsSource as List<arfolyam>)
                        {
                            if (r.bankid == (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid &&
                                    r.devrovnev == (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev &&
                                    r.devdat == Convert.ToDateTime(d0))
                            {
                                this.dgItems.SelectedItem = r;
                                // UpdateLayout runs before ScrollIntoView so the grid has realized
                                // its rows when scrolling to the selected one.
                                this.dgItems.UpdateLayout();
                                this.dgItems.ScrollIntoView(this.dgItems.SelectedItem, this.dgItems.Columns[0]);
                            }
                        }
                    }
                }

                // MNB
                if ((this.banktipcombo.SelectedItem as banktipdispl).dt.bankid == 1)
                {
                    // For this bank the fetch range ends today and starts the day after the date
                    // of the grid's first row. For example, if that row is dated day N, the start
                    // is N+1. An empty grid starts at the first day of the current month.
                    this.dp_d1.SelectedDate = DateTime.Today;
                    if ((this.dgItems.ItemsSource as List<arfolyam>).Count > 0)
                    {
                        //az utolsó adatsor dátuma
                        this.dp_d0.SelectedDate = (this.dgItems.Items[0] as arfolyam).devdat.AddDays(1);
                    }
                    else
                    {
                        this.dp_d0.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    }


                    // If the first row is already dated today, N+1 lies after the end date, so the
                    // start is clamped to today.
                    if (this.dp_d0.SelectedDate > this.dp_d1.SelectedDate)
                        this.dp_d0.SelectedDate = this.dp_d1.SelectedDate;
                }
            }
        }

        /// <summary>
        /// Adds a rate for the selected pair; the dialog shows the pair's display names and starts
        /// on today's date.
        /// </summary>
        private void btn_arftipuj_Click(object sender, RoutedEventArgs e)
        {
            if (this.devizatipcombo.SelectedItem != null && this.banktipcombo.SelectedItem != null)
            {
                {
                    ArftipPopup dlg = new ArftipPopup();
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.txtTitle.Text = "Felvitel";
                    dlg.Devnev = (this.devizatipcombo.SelectedItem as devizatipdispl).displ;
                    dlg.Banknev = (this.banktipcombo.SelectedItem as banktipdispl).displ;
                    dlg.dp_devdat.SelectedDate = DateTime.Today;
                    dlg.ShowDialog();

                    if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                    {
                        arfolyam d = new arfolyam();
                        d.bankid = (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid;
                        d.devrovnev = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev;

                        if (!string.IsNullOrWhiteSpace(dlg.dp_devdat.datum.Text))
                        {
                            // The picker text is parsed with the current culture, then
                            // round-tripped through StringResources.DateFormat, so the stored date
                            // keeps only what that format carries.
                            DateTime dt = Convert.ToDateTime(dlg.dp_devdat.datum.Text);
                            d.devdat = Convert.ToDateTime(dt.ToString(StringResources.DateFormat()));
                        }
                        else
                        {
                            // A blank date field falls back to today.
                            d.devdat = DateTime.Today;
                        }

                        // The dialog's numeric boxes give double values, which are converted to
                        // decimal for storage.
                        d.devertv = Convert.ToDecimal(dlg.ntb_devertv.Value);
                        d.deverte = Convert.ToDecimal(dlg.ntb_deverte.Value);
                        d.devertk = Convert.ToDecimal(dlg.ntb_devertk.Value);

                        if (this.dbclient.ArftipMuv(d, 0))
                        {
                            // The saved date is passed on so the reload selects and scrolls to the
                            // new row.
                            this.ArfolyamTolt(d.devdat);
                        }
                        else
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edits the selected rate; the date picker is disabled because the date is part of the
        /// row's key together with bank and currency.
        /// </summary>
        private void btn_arftipmodi_Click(object sender, RoutedEventArgs e)
        {
            if (this.devizatipcombo.SelectedItem != null && this.banktipcombo.SelectedItem != null && this.dgItems.SelectedItem != null)
            {
                {
                    ArftipPopup dlg = new ArftipPopup();
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.txtTitle.Text = "Módosítás";
                    dlg.dp_devdat.SelectedDate = (this.dgItems.SelectedItem as arfolyam).devdat;
                    dlg.dp_devdat.IsEnabled = false;
                    // The stored decimals are converted to double for the dialog's numeric boxes
                    // and back to decimal on save.
                    dlg.ntb_devertv.Value = Convert.ToDouble((this.dgItems.SelectedItem as arfolyam).devertv);
                    dlg.ntb_devertk.Value = Convert.ToDouble((this.dgItems.SelectedItem as arfolyam).devertk);
                    dlg.ntb_deverte.Value = Convert.ToDouble((this.dgItems.SelectedItem as arfolyam).deverte);
                    dlg.Devnev = (this.devizatipcombo.SelectedItem as devizatipdispl).displ;
                    dlg.Banknev = (this.banktipcombo.SelectedItem as banktipdispl).displ;
                    dlg.ShowDialog();

                    if (dlg.DialogResult.HasValue && dlg.DialogResult.Value)
                    {
                        arfolyam d = new arfolyam();
                        d.bankid = (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid;
                        d.devrovnev = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev;

                        if (!string.IsNullOrWhiteSpace(dlg.dp_devdat.datum.Text))
                        {
                            DateTime dt = Convert.ToDateTime(dlg.dp_devdat.datum.Text);
                            d.devdat = Convert.ToDateTime(dt.ToString(StringResources.DateFormat()));
                        }
                        else
                        {
                            d.devdat = DateTime.Today;
                        }

                        d.devertv = Convert.ToDecimal(dlg.ntb_devertv.Value);
                        d.deverte = Convert.ToDecimal(dlg.ntb_deverte.Value);
                        d.devertk = Convert.ToDecimal(dlg.ntb_devertk.Value);

                        // Operation code 1 updates the row found by bank, currency and date; on
                        // success the grid reloads and reselects that date.
                        if (this.dbclient.ArftipMuv(d, 1))
                        {
                            this.ArfolyamTolt(d.devdat);
                        }
                        else
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Mentési hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected rate with operation code 2, keyed by the selected bank, the
        /// selected currency and the row's date.
        /// </summary>
        private void btn_arftipdel_Click(object sender, RoutedEventArgs e)
        {
            {
                if (MessageBox.Show(Application.Current.MainWindow, "Biztosan TÖRLI ?", "Figyelem!", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    if (this.dgItems.SelectedItem != null)
                    {
                        arfolyam d = new arfolyam();
                        d.bankid = (this.banktipcombo.SelectedItem as banktipdispl).dt.bankid;
                        d.devrovnev = (this.devizatipcombo.SelectedItem as devizatipdispl).dt.devrovnev;
                        d.devdat = (this.dgItems.SelectedItem as arfolyam).devdat;

                        if (!this.dbclient.ArftipMuv(d, 2))
                        {
                            MessageBox.Show(Application.Current.MainWindow, "Törlés sikertelen.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // Reloading with null selects the first remaining row.
                            this.ArfolyamTolt(null);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Loads rates through MnbSoap for the range in the two date pickers, under a wait cursor
        /// that is cleared after the call.
        /// </summary>
        private void btn_mnb_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The start is clamped to the end before the blank checks; for example, a start three
            // days after the end becomes equal to the end.
            if (this.dp_d0.SelectedDate > this.dp_d1.SelectedDate)
                this.dp_d0.SelectedDate = this.dp_d1.SelectedDate;

            // A blank start or end picker is replaced by today, so MnbSoap never gets a null date
            // from them.
            if (string.IsNullOrWhiteSpace(this.dp_d0.datum.Text))
                dp_d0.SelectedDate = DateTime.Today;

            if (string.IsNullOrWhiteSpace(this.dp_d1.datum.Text))
                dp_d1.SelectedDate = DateTime.Today;

            // On success the grid reloads with the first row selected, and ArfolyamTolt also
            // resets both pickers for the next fetch.
            if (this.dbclient.MnbSoap(Convert.ToDateTime(this.dp_d0.SelectedDate), Convert.ToDateTime(this.dp_d1.SelectedDate)))
            {
                this.ArfolyamTolt(null);
            }
            else
            {
                MessageBox.Show(Application.Current.MainWindow, "Web hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Imports rates from a chosen Excel file; the file dialog offers only .xls files whose
        /// names match MNB_eur_*.
        /// </summary>
        private void btn_mnbimport_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".xls";
            dlg.Filter = "Excel (*.xls)|MNB_eur_*.xls";

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The pickers are passed as they are, without the clamping or blank defaults used
                // by btn_mnb_Click; Convert.ToDateTime turns a null SelectedDate into
                // DateTime.MinValue.
                if (this.dbclient.MnbExcelimport(Convert.ToDateTime(this.dp_d0.SelectedDate), Convert.ToDateTime(this.dp_d1.SelectedDate), dlg.FileName))
                {
                    this.ArfolyamTolt(null);
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, "Excel import hiba.", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // The wait cursor is set only after a file is chosen, so cancelling the dialog
                // never changes it.
                Mouse.OverrideCursor = null;
            }
        }

        #endregion
    }
}
