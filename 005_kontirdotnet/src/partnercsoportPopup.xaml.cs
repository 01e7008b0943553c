/*
 * Maintains the partner group types in a dialog. The grid lists every pcsoptip returned by the
 * data provider, and the selected row fills the name box. A single click handler serves the new,
 * modify and delete buttons through PartnerCsoportMuv with mode 0, 1 or 2. After a successful
 * operation the result is stored in pcstipid, and Betolt reloads the list and reselects that row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace kontirdotnet
{
    // partnercsoport típusok (pcsoptip) karbantartása a partnerek ablakból
    public partial class partnercsoportPopup : Window
    {
        private kontirdataprovider dbclient;
        /// <summary>
        /// Id of the row that Betolt tries to reselect. It starts at 0 and is set back to 0 after a
        /// delete; when no row has this id, the first row is selected instead.
        /// </summary>
        private int pcstipid;
        public partnercsoportPopup()
        {
            dbclient = new kontirdataprovider();
            pcstipid = 0;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Betolt();
            tb_nev.Focus();
        }

        private void Betolt()
        {
            List<pcsoptip> lista = dbclient.GetAllPartnercsoport();
            dgItems.ItemsSource = lista;
            // Find returns null when no row carries pcstipid, which triggers the first-row
            // fallback below. That fallback does nothing for an empty list.
            dgItems.SelectedItem = lista.Find(cs => cs.pcstipid == pcstipid);
            if (dgItems.SelectedItem == null && lista.Count > 0)
                dgItems.SelectedIndex = 0;
            if (dgItems.SelectedItem != null)
                dgItems.ScrollIntoView(dgItems.SelectedItem);
            // Called directly so the buttons and the name box follow the reloaded selection even
            // if no SelectionChanged event fires. The handler ignores its sender and e.
            dgItems_SelectionChanged(null, null);
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            pcsoptip cs = dgItems.SelectedItem as pcsoptip;
            // With nothing selected, modify and delete are disabled and the name box is emptied,
            // leaving only the new button useful.
            btn_modi.IsEnabled = cs != null;
            btn_del.IsEnabled = cs != null;
            tb_nev.Text = cs == null ? String.Empty : cs.pcsnev;
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            pcsoptip cs = dgItems.SelectedItem as pcsoptip;
            // Delete needs no name, so the empty or whitespace-only name check applies only to new
            // and modify.
            if (sender != btn_del && tb_nev.Text.Trim() == String.Empty)
            {
                MessageBox.Show(this, "Nem adtál meg megnevezést!", "Probléma", MessageBoxButton.OK, MessageBoxImage.Error);
                tb_nev.Focus();
                return;
            }
            int eredmeny;
            if (sender == btn_uj)
            {
                pcsoptip uj = new pcsoptip();
                uj.pcsnev = tb_nev.Text.Trim();
                // Mode 0 inserts a fresh object. A non-negative result becomes pcstipid, so the
                // new row is selected after the reload.
                eredmeny = dbclient.PartnerCsoportMuv(uj, 0);
            }
            else
            {
                // Modify and delete act on the selected row; with none selected, the click does
                // nothing.
                if (cs == null) return;
                if (sender == btn_modi)
                {
                    // The selected object itself gets the trimmed name and is passed with mode 1.
                    cs.pcsnev = tb_nev.Text.Trim();
                    eredmeny = dbclient.PartnerCsoportMuv(cs, 1);
                }
                else
                {
                    if (MessageBox.Show(this, "Valóban törölni akarja ezt a partnercsoportot?", "Törlés funkció", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        return;
                    eredmeny = dbclient.PartnerCsoportMuv(cs, 2);
                    // A result of 0 from mode 2 means the group is in use. It gets its own message
                    // and the list is left unreloaded.
                    if (eredmeny == 0)
                    {
                        MessageBox.Show(this, "Felhasznált partnercsoport, nem törölhető.");
                        return;
                    }
                    // After a delete there is no row to reselect, so 0 is passed on and Betolt
                    // falls back to the first row.
                    eredmeny = 0;
                }
            }
            // A negative result from any mode is reported as failure, and neither pcstipid nor the
            // list changes.
            if (eredmeny < 0)
            {
                MessageBox.Show(this, "Sikertelen müvelet");
                return;
            }
            pcstipid = eredmeny;
            Betolt();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
