/*
 * Sets up, or reverts, the forint value calculation for selected foreign-currency bank and cash
 * accounts up to a chosen date. On load it fills in the date, two account numbers from the period
 * parameters and the account list. The grid is bound to that same list, luj, so check box and
 * bulk-select changes edit the objects later handed to Forintertek or ForintertekVisszavon. Both
 * actions check the date against the current period, ask for confirmation and report the
 * provider's result the same way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.muveletek
{
    public partial class fifoszamol : UserControl
    {
        kontirdataprovider dbclient;
        List<SzamlasszamKijelol> luj;
        public fifoszamol()
        {
            dbclient = new kontirdataprovider();            
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Subtracting today's day number gives the last day of the previous month: on 15
            // March, AddDays(-15) yields the last day of February.
            DateTo.datum.SelectedDate = DateTime.Today.AddDays(-1 * DateTime.Today.Day);
            // Both account numbers default to an empty string when the parameter is missing.
            anyfsz.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_arf_nyer_fksz", "");
            avfsz.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_arf_vesz_fksz", "");
            luj = dbclient.GetDevizaBankPenztarSzamlaszamok(prgvar.Aktidoszak_id);
            dgItems.ItemsSource = luj;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds the account number compared with f01, and every row with a matching
            // f01 is updated; an indeterminate (null) IsChecked converts to false.
            string szsz = (sender as CheckBox).Tag.ToString();

            foreach (var item in luj)
            {
                if( item.f01 == szsz )
                    item.van = Convert.ToBoolean((sender as CheckBox).IsChecked);
            }
        }
        
        private void btnzar_Click(object sender, RoutedEventArgs e)
        {
            // A missing date becomes DateTime.MinValue, which fails the range check below unless
            // the period starts at that value.
            DateTime datum = DateTo.datum.SelectedDate ?? DateTime.MinValue;
            // Both period bounds are inclusive.
            if (!(prgvar.Aktidoszak.idoszak_kezdete <= datum && datum <= prgvar.Aktidoszak.idoszak_vege))
            {
                MessageBox.Show("A kiválasztott dátum nincs a nyilvántartási időszakban!");
                return;
            }

            MessageBoxResult eredm = MessageBox.Show("Valóban végre szeretné hajtani a Forintérték számításhoz szükséges beállításokat a megadott dátumig a kijelölt pénztárakkal, bankszámlákkal, devizákkal ?" + Environment.NewLine + 
                "Ügyeljen rá, hogy azok az eszközök, melyek felhasználásaként ténylegesen kiadás is történt, azok mindenképpen legyenek kijelölve!" + Environment.NewLine + "Lezárás csak akkor hajtható végre, ha nincsenek Forintértékesítési beállítások az időszakban azokkal a forrásokkal, melyek kiadása megtörtént.", "Megerősítés", MessageBoxButton.OKCancel);
            if (eredm != MessageBoxResult.OK)
            {
                return;
            }

            bool volthiba = false;
            string hibaSzoveg = string.Empty;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // A true result is treated as success. The account choice is passed as
                // SelectedIndex + 1, so the first item gives 1 and no selection gives 0.
                volthiba = dbclient.Forintertek(luj, prgvar.Aktidoszak_id, DateTo.datum.SelectedDate ?? DateTime.MinValue, ref hibaSzoveg, anyfsz.Text, avfsz.Text, (short)(cbfiok.SelectedIndex + 1));
            }
            if (!volthiba)
            {
                // An empty error text means the provider gave no details, so only a generic
                // database error is shown; otherwise the text is listed in errorPopup.
                if (string.IsNullOrEmpty(hibaSzoveg))
                {
                    MessageBox.Show("adatbázis hiba!");
                }
                else
                {
                    errorPopup eppop = new errorPopup(hibaSzoveg, "Forintértékesítési beállítások");
                    eppop.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show($"Sikeres lezárás!");
            }
        }

        private void btnzarvisszavon_Click(object sender, RoutedEventArgs e)
        {
            DateTime datum = DateTo.datum.SelectedDate ?? DateTime.MinValue;
            if (!(prgvar.Aktidoszak.idoszak_kezdete <= datum && datum <= prgvar.Aktidoszak.idoszak_vege))
            {
                MessageBox.Show("A kiválasztott dátum nincs a nyilvántartási időszakban!");
                return;
            }

            MessageBoxResult eredm = MessageBox.Show("Valóban törölni szeretné a Forintérték számításhoz szükséb beállításokat a megadott dátumig a kijelölt pénztárakkal, bankszámlákkal, devizákkal ?" + Environment.NewLine +
                "Ügyeljen rá, hogy azok az eszközök, melyek felhasználásaként ténylegesen kiadás is történt, azok mindenképpen legyenek kijelölve!", "Megerősítés", MessageBoxButton.OKCancel);
            if (eredm != MessageBoxResult.OK)
            {
                return;
            }

            bool volthiba = false;
            string hibaSzoveg = string.Empty;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Same result handling as btnzar_Click, but this call takes no account numbers and
                // no account selection.
                volthiba = dbclient.ForintertekVisszavon(luj, prgvar.Aktidoszak_id, DateTo.datum.SelectedDate ?? DateTime.MinValue, ref hibaSzoveg);
            }
            if (!volthiba)
            {
                if (string.IsNullOrEmpty(hibaSzoveg))
                {
                    MessageBox.Show("adatbázis hiba!");
                }
                else
                {
                    errorPopup eppop = new errorPopup(hibaSzoveg, "Forintértékesítési beállítások");
                    eppop.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show($"Sikeres lezárás!");
            }
        }

        /// <summary>
        /// Shared by the btp, btm and btcs buttons: the sender decides whether to select all rows,
        /// clear all rows or invert each row.
        /// </summary>
        private void btp_Click(object sender, RoutedEventArgs e)
        {
            SzamlasszamKijelol savszsz = dgItems.SelectedItem as SzamlasszamKijelol;

            var list = dgItems.ItemsSource as List<SzamlasszamKijelol>;
            // Detaching and reattaching the source makes the grid re-read the changed van values;
            // because this drops the selection, the previously selected row is restored
            // afterwards.
            dgItems.ItemsSource = null;
            foreach (var item in list)
            {
                if (sender == btp) item.van = true;
                if (sender == btm) item.van = false;
                if (sender == btcs) item.van = (!item.van);
            }
            dgItems.ItemsSource = list;

            if (savszsz != null)
            {
                dgItems.SelectedItem = savszsz;
            }
        }
    }
}
