/*
 * A WPF user control gathers a date range, an account-number range and output options, checks
 * them, and asks the data provider to build a list, which prgvar.ListaView then shows. When the
 * control loads, the date pickers take the current period's bounds. Each change of the start date
 * looks up its period and, when that period differs from the cached one, reloads the account table
 * for both account pickers. The period kept in the idoszak field is shared state: the validation
 * and Controlbol both read it, so the start-date handler must run before the list button is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    public partial class keszpenzlista : UserControl
    {
        private List<szamlatukor> tukor;
        private kontirdataprovider dbclient;
        /// <summary>
        /// Set to 118 by the constructor; btnlista_Click calls keszpenzlista for 118 and
        /// keszpenz15lista for 119, and for any other value neither runs, so the error message is
        /// shown.
        /// </summary>
        public short listakod;
        /// <summary>
        /// Identifier of the period whose account table is loaded; 0 means none, so the first
        /// nonzero period always loads.
        /// </summary>
        short iid;
        idoszakwidthparams idoszak;
        public keszpenzlista()
        {
            dbclient = new kontirdataprovider();
            listakod = 118;
            iid = 0;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(vskeszpenzlista_Loaded);
        }

        void vskeszpenzlista_Loaded(object sender, RoutedEventArgs e)
        {
            this.datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            this.datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            // The handler is attached after the initial dates are set and then called directly, so
            // the period and account table load without waiting for a user change.
            this.datumtol.datum.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(datumtol_SelectedDateChanged); 
            datumtol_SelectedDateChanged(null, null);
        }

        void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no start date selected, the period is looked up for today.
            this.idoszak = dbclient.GetIdoszak(this.datumtol.SelectedDate ?? DateTime.Today);
            TukorTolt(this.idoszak.idoszak_azonosito);
        }

        private void TukorTolt(short _iid)
        {
            // Skipped for identifier 0 or the same period, so moving the start date inside one
            // period keeps any edited account text, while moving to another period resets it from
            // that period's hpparam, or to empty.
            if (_iid != 0 && this.iid != _iid) {
                this.tukor = dbclient.GetAllSzamlatukor(_iid, true);
                this.iid = _iid;

                this.fokszamtol.tukor = this.tukor;
                this.fokszamig.tukor = this.tukor;
                this.fokszamtol.Text = strproc.FindStringParam(this.idoszak.hpparam, "fokszamtol", "");
                this.fokszamig.Text = strproc.FindStringParam(this.idoszak.hpparam, "fokszamig", "");
            }

        }

        /// <summary>
        /// Copies the control state into par; missing dates fall back to today, and the period
        /// identifier comes from idoszak, not from the pickers.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = this.listakod;
            par.output = (short)this.cbListatip.SelectedIndex;
            par.pdfoldaltip = this.cbOldaltip.SelectedIndex;
            par.pdffont = this.betutipcombo.SelectedIndex;

            par.datumtol = this.datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = this.datumig.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = this.idoszak.idoszak_azonosito;
            par.fokonyviszamtol = this.fokszamtol.Text;
            par.fokonyviszamig = this.fokszamig.Text;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            Listaparams par = new Listaparams();
            Controlbol(ref par);

            DateTime dt1, dt2;
            bool dt1_ok;
            // An unselected date becomes MinValue here and is rejected.
            dt1_ok = (this.datumtol.SelectedDate ?? DateTime.MinValue) != DateTime.MinValue;
            if (!dt1_ok)
            {
                MessageBox.Show("Hibás kezdődátum!");
                return;
            }
            dt1 = this.datumtol.SelectedDate ?? DateTime.MinValue;
            // A period without an end date accepts any start date up to one year after today.
            if (!(idoszak.idoszak_kezdete <= dt1 && dt1 <= (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1))))
            {
                MessageBox.Show("A kezdődátum nem a pénztári időszakba esik!");
                return;
            }

            bool dt2_ok;
            dt2_ok = (this.datumig.SelectedDate ?? DateTime.MinValue) != DateTime.MinValue;
            if (!dt2_ok)
            {
                MessageBox.Show("Hibás végdátum!");
                return;
            }
            dt2 = this.datumig.SelectedDate ?? DateTime.MinValue;
            if (!(idoszak.idoszak_kezdete <= dt2 && dt2 <= (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1))))
            {
                MessageBox.Show("A végdátum nem a pénztári időszakba esik!");
                return;
            }
            // The texts are joined, so only both bounds empty is rejected; one bound is enough.
            if (string.IsNullOrEmpty(this.fokszamtol.Text + this.fokszamig.Text))
            {
                MessageBox.Show("Nincs megadva számlaszám 'tól - ig'!");
                return;
            }

            bool okEntitas = false;
            // The wait cursor covers the provider call and is restored when the using block ends,
            // even if the call throws.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                if (this.listakod == 118) okEntitas = dbclient.keszpenzlista(ref par);
                if (this.listakod == 119) okEntitas = dbclient.keszpenz15lista(ref par);
            }
            if (okEntitas)
            {
                // par goes by ref to the provider, and pdffilename is read from it after the call.
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("Hibás állapot vagy nem érték el adattáblát, vagy szóközök vannak benne!");
            }
        }

        private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal dialog owned by the main window with the same listakod; its result is
            // not read here.
            partnerkijelol d = new partnerkijelol();
            d.Owner = Application.Current.MainWindow;
            d.txtTitle.Text = "Partnerek kijelölése";
            d.listakod = this.listakod;
            d.ShowDialog();
        }

    }
}
