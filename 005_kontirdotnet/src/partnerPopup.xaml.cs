/*
 * Shows a dialog for creating or editing one partner record. The caller sets partnerid (0 for a
 * new partner, otherwise the id to edit) before the window loads. On load, the partner data and
 * the list of partner groups are fetched and copied into the controls, and the second grid stays
 * hidden until that is done. On OK, the name is checked and, for a new partner, a matching tax
 * number asks the user to confirm. The controls are then copied back into the same loaded object
 * and saved as an insert or an update. A positive save result closes the dialog with true and
 * leaves the returned id in partnerid, while Cancel closes it with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet
{
    /// <summary>
    /// Interaction logic for partnerPopup.xaml
    /// </summary>
    public partial class partnerPopup : Window
    {
        /// <summary>
        /// Holds the button that raised the last btOk_Click call, so the same handler can tell OK
        /// from Cancel.
        /// </summary>
        private Button btButton;

        /// <summary>
        /// Collects validation messages, one per line, and is cleared at the start of each click.
        /// </summary>
        private string error;
        public int partnerid; // letarolja a módosítandó partnerid-t 

        /// <summary>
        /// The loaded partner data. Controlbol writes the edited values back into this same object
        /// before it is sent to PartnerMuv, so it must be loaded first.
        /// </summary>
        private PartnerModiAdat padat;

        // olyan dbclient ami csak betöltésnél használatos, és csak a betöltést csinálja,minden másnál saját dbclient-et használ
        private kontirdataprovider dbclient;

        public partnerPopup()
        {
            prsource.surl.Don(this);

            error = string.Empty;
            partnerid=0;
            dbclient = new kontirdataprovider();
            InitializeComponent();
            
            MasodikGrid.Visibility = Visibility.Collapsed;
            this.Loaded += new RoutedEventHandler(OnLoaded);


        }

        /// <summary>
        /// The load runs synchronously on the UI thread, so the wait cursor stays until the
        /// completed handler resets it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            tb_nev.Focus();
            dbclient_GetPartnerModiAdatCompleted(dbclient.GetPartnerModiAdat(partnerid));

            // The postal code handler is attached only after the fields are filled, and it runs on
            // every focus loss, even when the code is unchanged.
            tb_irsz.LostFocus += new RoutedEventHandler(tb_irsz_LostFocus);
        }

        private void tb_irsz_LostFocus(object sender, RoutedEventArgs e)
        {
            dbclient.Irszamexit(tb_telepules, tb_irsz.Text);
        }

        // partner adatok betöltése a control-okba
        private void dbclient_GetPartnerModiAdatCompleted(PartnerModiAdat Result)
        {
            // The result is kept so that the save step edits the same object, keeping fields that
            // the form does not show.
            padat = Result;

            // új rögzítésnél a külföldi országok miatt kell
            if (partnerid == 0)
            {
                tb_orszag.Text = (padat.p.orszag == null) ? "" : padat.p.orszag;
            }

            // itt lehet átírni a partnercsoport szöveget Vendég <> Szállító hogy zavartalanul tovább kelljen használni a partner csoport tábláját
            cb_csop.ItemsSource = ((IEnumerable<pcsoptip>)(padat.cs));
            cb_csop.DisplayMemberPath = "pcsnev";
            // Index 0 is the fallback when the loop below finds no matching group.
            cb_csop.SelectedIndex = 0;

            if (partnerid == 0)
            {
                // i is never changed, so the loop selects the group whose pcstipid is 0. If
                // several match, the last one wins.
                int i = 0;
                foreach (pcsoptip cs in padat.cs)
                {
                    if (i == cs.pcstipid)
                        cb_csop.SelectedItem = cs;
                }
            }

            // a partner csoport csak új rögzítésnél választható
            cb_csop.IsEnabled = partnerid == 0;

            List<string> errlistmit = new List<string>();

            errlistmit.Add("Az eltérő szállítási cím megadása kötelező!");
            errlistmit.Add("A szállítási rekordok nem módosíthatók!");
            errlistmit.Add("A szállítási csoport nem módosítható!");

            if (partnerid != 0)
            {
                tb_adoszam.Text = (padat.p.adoszam == null) ? "" : padat.p.adoszam;
                tb_ajto.Text = (padat.p.ajto == null) ? "" : padat.p.ajto;
                tb_bankszam.Text = (padat.p.bankszam == null) ? "" : padat.p.bankszam;
                tb_email.Text = (padat.p.email == null) ? "" : padat.p.email;
                tb_emelet.Text = (padat.p.emelet == null) ? "" : padat.p.emelet;
                tb_epulet.Text = (padat.p.epulet == null) ? "" : padat.p.epulet;
                tb_euadoszam.Text = (padat.p.euadoszam == null) ? "" : padat.p.euadoszam;
                tb_fax.Text = (padat.p.fax == null) ? "" : padat.p.fax;
                tb_hazszam.Text = (padat.p.hazszam == null) ? "" : padat.p.hazszam;
                tb_irsz.Text = (padat.p.irsz == null) ? "" : padat.p.irsz;
                tb_kozterjell.Text = (padat.p.kozterjell == null) ? "" : padat.p.kozterjell;
                tb_kulsoid.Text = (padat.p.kulsoid == null) ? "" : padat.p.kulsoid;
                tb_lepcsohaz.Text = (padat.p.lepcsohaz == null) ? "" : padat.p.lepcsohaz;
                tb_megjegyzes.Text = (padat.p.megjegyzes == null) ? "" : padat.p.megjegyzes;
                tb_nev.Text = (padat.p.nev1 == null) ? "" : padat.p.nev1;
                tb_nev2.Text = (padat.p.nev2 == null) ? "" : padat.p.nev2;
                tb_orszag.Text = (padat.p.orszag == null) ? "" : padat.p.orszag;
                tb_telefon.Text = (padat.p.telefon == null) ? "" : padat.p.telefon;
                tb_telepules.Text = (padat.p.telepules == null) ? "" : padat.p.telepules;
                tb_ugyintezo.Text = (padat.p.ugyintezo == null) ? "" : padat.p.ugyintezo;
                tb_utca.Text = (padat.p.utca == null) ? "" : padat.p.utca;
                // The checkbox is the inverse of megjelenik. For example, megjelenik 1 gives an
                // unchecked box, and Controlbol saves an unchecked box back as 1.
                cb_megjelenik.IsChecked = (!Convert.ToBoolean(padat.p.megjelenik));
                tb_csopadoszam.Text = (padat.p.csopadoszam == null) ? "" : padat.p.csopadoszam;
            }
            // Reveals the filled form only once the data has been copied in.
            MasodikGrid.Visibility = Visibility.Visible;
            Mouse.OverrideCursor = null;

            tb_nev.Focus();
        }

        private void Controlbol()
        {
            padat.p.adoszam = tb_adoszam.Text;
            padat.p.ajto = tb_ajto.Text;
            padat.p.bankszam = tb_bankszam.Text;
            padat.p.email = tb_email.Text;
            padat.p.emelet = tb_emelet.Text;
            padat.p.epulet = tb_epulet.Text;
            padat.p.euadoszam = tb_euadoszam.Text;
            padat.p.fax = tb_fax.Text;
            padat.p.hazszam = tb_hazszam.Text;
            padat.p.irsz = tb_irsz.Text;
            padat.p.kozterjell = tb_kozterjell.Text;
            padat.p.kulsoid = tb_kulsoid.Text;
            padat.p.lepcsohaz = tb_lepcsohaz.Text;
            padat.p.megjegyzes = tb_megjegyzes.Text;
            padat.p.nev1 = tb_nev.Text;
            padat.p.nev2 = tb_nev2.Text;
            padat.p.orszag = tb_orszag.Text;
            padat.p.telefon = tb_telefon.Text;
            padat.p.telepules = tb_telepules.Text;
            padat.p.ugyintezo = tb_ugyintezo.Text;
            padat.p.utca = tb_utca.Text;
            // Inverse mapping: checked is stored as 0 and unchecked as 1, matching the load step.
            padat.p.megjelenik = cb_megjelenik.IsChecked.Value ? Convert.ToInt16(0) : Convert.ToInt16(1);
            // The price type and the payment type are reset to 0 on every save, whatever was
            // loaded.
            padat.p.artipid = Convert.ToInt16(0);
            padat.p.fizmodtip = Convert.ToInt16(0);
            padat.p.csopadoszam = tb_csopadoszam.Text;

            if (partnerid == 0)
            {
                padat.p.hasznalt = 0;
                padat.p.kruserid = prgvar.Aktuseradat.kruserid;
                padat.p.modidate = DateTime.Now;
                // This needs a selected group. With an empty group list, SelectedItem is null and
                // the cast result throws on access.
                padat.pcstipid = (cb_csop.SelectedItem as pcsoptip).pcstipid;
            }

        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            btButton = (Button)sender;

            // Only the first failing control receives focus. The ok flag guards the assignment so
            // that later checks don't replace it.
            UIElement _focusItem=null;
            bool ok = true;

            // ellenőrzés
            error = string.Empty;

            // Validation runs only for OK, so Cancel never shows an error.
            if (btButton == btOk)
            {
                if (tb_nev.Text.Trim() == string.Empty)
                {
                    error = error + msgres.mncég + Environment.NewLine;
                    if (ok)
                    {
                        _focusItem = tb_nev;
                    }
                    ok = false;
                }


            }



            if (!ok)
            {
                MessageBox.Show(this, error, msgres.mnhiba, MessageBoxButton.OK, MessageBoxImage.Error);
                _focusItem.Focus();
            }

            // The duplicate tax number check is made only for new partners that passed validation.
            // Cancel is the default answer, and choosing it leaves ok false so that nothing is
            // saved.
            if (partnerid == 0 && btButton == btOk && ok && !string.IsNullOrWhiteSpace(tb_adoszam.Text))
            {
                if (dbclient.Partnerexistadoszamalapjan(tb_adoszam.Text))
                { 
                    ok = MessageBox.Show(msgres.mnoruvan, msgres.mncaptknow, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel)==MessageBoxResult.OK;
                } 
            }


            if (ok && btButton == btOk)
            {
                this.Controlbol();
                short vanuptd = 0;
                // Flag for PartnerMuv: 1 updates the existing partner and 0 inserts a new one.
                if (partnerid != 0) vanuptd = 1;

                Mouse.OverrideCursor = Cursors.Wait;
                // OK is disabled while saving so that a second click can't send the record twice.
                // The completed handler enables it again on failure.
                btOk.IsEnabled = false;

                dbclient_PartnerMuvCompleted(dbclient.PartnerMuv(dbclient.wkdc, padat, vanuptd));
            }

            if (btButton == btCancel) { DialogResult = false; }


        }

        
        /// <summary>
        /// A result above 0 counts as success and is taken as the partner id. A result of 0 or
        /// below keeps the dialog open so the user can retry.
        /// </summary>
        private void dbclient_PartnerMuvCompleted(int Result)
        {
            Mouse.OverrideCursor = null;

            if (Result > 0)
            {
                // Stores the saved id, so after closing, the caller can read the id of a newly
                // inserted partner.
                partnerid = Result;
                DialogResult = true;
            }
            else
            {
                btOk.IsEnabled = true;
                MessageBox.Show(msgres.mnnemmodosithato);
            }
        }

        private void tb_vevofszam_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string value = e.Text;

            // The whole input is rejected if any of its characters is not a digit. For example,
            // "12a" is dropped entirely, not filtered down to "12".
            for (int tIndex = 0; tIndex < value.Length; tIndex++)
            {
                Char controlvalue = value[tIndex];

                if (!Char.IsDigit(controlvalue))
                {
                    e.Handled = true;// when non digit inserted
                }
            }

        }

        private void btGetCeginfo_Click(object sender, RoutedEventArgs e)
        {
            // Passes the tax number exactly as typed, with no check on whether it is empty.
            prgvar.Getceginfo(tb_adoszam.Text,true, this);
        }
    }
}
