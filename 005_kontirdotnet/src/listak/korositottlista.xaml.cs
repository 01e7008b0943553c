/*
 * Collects the settings for list 110 and asks the data provider to produce it. On load it fills
 * the partner group combo and the date pickers. Each change of the start date resolves its period,
 * reloads the chart of accounts when the active period id differs, and refills the ledger account
 * field for the selected customer/supplier choice. The list button checks the dates and copies the
 * controls into a Listaparams via Controlbol. It then runs a preliminary check that may need user
 * confirmation, generates the list, and opens the resulting file.
 */
using kontirdotnet.usercontrols;
using Microsoft.Win32;

using navonline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Int = System.Int32;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for korositottlista.xaml
    /// </summary>
    public partial class korositottlista : UserControl
    {
        /// <summary>
        /// Single data provider instance used for every lookup and list request in this control.
        /// </summary>
        private kontirdataprovider dbclient;
        private List<szamlatukor> tukor;
        /// <summary>
        /// Period id whose chart of accounts is currently held in tukor; starting at 0 makes the
        /// first TukorTolt call with a nonzero id load it.
        /// </summary>
        private short iid;
        /// <summary>
        /// Period found for the start date; until it is set, Cbvevok_SelectionChanged leaves the
        /// account field empty.
        /// </summary>
        private idoszakwidthparams idoszak;

        public korositottlista()
        {
            dbclient = new kontirdataprovider();
            iid = 0;
            InitializeComponent();
            Loaded += Korositottlista_Loaded;
            cbvevok.SelectionChanged += Cbvevok_SelectionChanged;
        }

        private void Korositottlista_Loaded(object sender, RoutedEventArgs e)
        {
            cb_csop.ItemsSource = dbclient.GetAllPartnercsoport();
            cb_csop.IsEnabled = true;
            cb_csop.DisplayMemberPath = "pcsnev";
            // Selects the first group when the list is non-empty; with -1 nothing is selected and
            // Controlbol sends pcsopid 0.
            cb_csop.SelectedIndex = (cb_csop.ItemsSource as List<pcsoptip>).Count() > 0 ? 0 : -1;

            var adate = dbclient.ElsoKonyvelesidatum(0);
            datumtol.SelectedDate = adate;
            // Picks the earlier of today and the active period's end, treating a missing end as
            // today.
            adate = System.DateTime.Today < (prgvar.Aktidoszak.idoszak_vege ?? System.DateTime.Today) ? System.DateTime.Today : (prgvar.Aktidoszak.idoszak_vege ?? System.DateTime.Today);
            datumig.SelectedDate = adate;
            datumviszony.SelectedDate = adate;

            // The handler is attached only after the initial dates are set, then called once
            // directly so the period, chart of accounts and account field start out consistent.
            datumtol.datum.SelectedDateChanged += Datumtol_SelectedDateChanged;
            Datumtol_SelectedDateChanged(null, null);
        }

        private void Cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var fok1 = String.Empty;
            if (this.idoszak != null)
            {
                // Index 0 joins the three customer account-number parameters with commas; a
                // missing parameter contributes an empty segment, giving for example "311,,315".
                if (cbvevok.SelectedIndex == 0)
                    fok1 = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + ',' + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + ',' + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
                // Index 1 does the same with the supplier parameters; any other index leaves the
                // field empty.
                if (cbvevok.SelectedIndex == 1)
                    fok1 = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + ',' + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + ',' + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");
            }
            fokszamtol.Text = fok1;

        }

        private void Datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            idoszak = dbclient.GetIdoszak((DateTime)(datumtol.SelectedDate != null ? datumtol.SelectedDate : System.DateTime.Today));
            // The chart of accounts follows the active period id, not the period just resolved
            // from the start date.
            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);
            Cbvevok_SelectionChanged(null, null);
        }

        private void TukorTolt(short _iid)
        {
            // Reloads only when the period id changes and passes the new list to the account field
            // as well.
            if (iid != _iid)
            {
                tukor = dbclient.GetAllSzamlatukor(_iid, true);
                iid = _iid;
                fokszamtol.tukor = tukor;
            }
        }

        private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
        {
            var partnerkijelol = new partnerkijelol();
            partnerkijelol.Owner = Application.Current.MainWindow;
            partnerkijelol.txtTitle.Text = "Partnerek képernyős listájának paraméterei";
            partnerkijelol.listakod = 110;
            partnerkijelol.ShowDialog();
        }

        /// <summary>
        /// Copies every control value into par; an empty date falls back to today, an indeterminate
        /// folyamatos box counts as checked and the other two boxes as unchecked.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 110;
            par.output = (short)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = (DateTime)(datumtol.SelectedDate != null ? datumtol.SelectedDate : System.DateTime.Today);
            par.datumig = (DateTime)(datumig.SelectedDate != null ? datumig.SelectedDate : System.DateTime.Today);
            par.datumviszony = (DateTime)(datumviszony.SelectedDate != null ? datumviszony.SelectedDate : System.DateTime.Today);
            // The period id comes from the start date, not from the active period.
            par.idoszak_azonosito = dbclient.GetIdoszak(par.datumtol).idoszak_azonosito;
            // True only for the first entry; any other selection is sent as false.
            par.vevok = cbvevok.SelectedIndex == 0;
            par.fokonyviszamtol = fokszamtol.Text;
            par.partnerek = (short)cbpartnerek.SelectedIndex;
            par.pcsopid = cb_csop.SelectedItem != null ? Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid) : 0;
            par.folyamatos = cbfolyamatos.IsChecked != null ? (bool)cbfolyamatos.IsChecked : true;
            par.mindenfokonyviszam = cbmindenfokonyviszam.IsChecked != null ? (bool)cbmindenfokonyviszam.IsChecked : false;
            par.reszletes = cbreszletes.IsChecked != null ? (bool)cbreszletes.IsChecked : false;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            // DateTime.MinValue marks a missing date so it can be rejected below.
            DateTime _tol = (DateTime)(datumtol.SelectedDate != null ? datumtol.SelectedDate : DateTime.MinValue);
            idoszakwidthparams ido;
            ido = dbclient.GetIdoszak(_tol);

            if (_tol == DateTime.MinValue)
            {
                MessageBox.Show("Nem adta meg a kezdő dátumot!");
                return;
            }

            DateTime _ig = (DateTime)(datumig.SelectedDate != null ? datumig.SelectedDate : DateTime.MinValue);

            if (_ig == DateTime.MinValue)
            {
                MessageBox.Show("Nem adta meg a záró dátumot!");
                return;
            }

            Listaparams par = new Listaparams();
            Controlbol(ref par);

            bool result=false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // True means the warning below must be confirmed before the list is generated.
                result=dbclient.FolyoszamlalistaVaneNincsSzamolt(par);
            }

            if (result == true)
            {
                if (MessageBox.Show("Folyószámlás partnerek vannak, akiknek a számlái nem lettek rendszeresítve.\n" +
                    "Ezeket a számlákat nem veszi figyelembe irreális lehet a lista amit kapni fog.\nMindenképpen lekérjem?",
                    "Partnerek képernyős listájának paraméterei", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return;
            }
            bool result1 = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Passed by ref, so the call can fill in fields such as pdffilename, which is used
                // next.
                result1 = dbclient.Korositottlista(ref par);
            }
            if (result1 == true)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                // A false result only shows a generic error that points the user to the log file.
                MessageBox.Show("Hiba a lista lekérésekor!\nNézze át a naplófájlt!");
            }
        }
    }
}
