/*
 * Builds list code 117 for one foreign-currency cash desk or bank account. The start date picks
 * the accounting period: each start-date change looks up its period and, when the period id
 * changes, reloads the account combo. The combo lists cash desks first, then bank accounts. The
 * button requires both dates to fall inside that period and an account to be chosen. It checks for
 * already computed account data using only dates and account, asks for confirmation if some
 * exists, then runs the list and opens its output. A separate button opens a partner selection
 * dialog for the same list code.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace kontirdotnet.listak
{
    public partial class devpbanallista : UserControl
    {
        List<szamlatukor> penztarak;
        List<szamlatukor> bankok;
        kontirdataprovider dbclient;
        private short iid;
        /// <summary>
        /// Period containing the start date. It is set on load and on every start-date change, and
        /// both Controlbol and the date validation read it, so the list button relies on Loaded
        /// having run.
        /// </summary>
        idoszakwidthparams idoszak;
        public devpbanallista()
        {
            InitializeComponent();
            dbclient = new kontirdataprovider();
            iid = 0;
            this.Loaded += new RoutedEventHandler(vsdevpbanallista_Loaded);
        }
        void vsdevpbanallista_Loaded(object sender, RoutedEventArgs e)
        {
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            // Subscribes to the inner date picker and then calls the handler directly, so the
            // first period and account list load without a user change.
            datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
            datumtol_SelectedDateChanged(null, null);
        }
        void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no start date, the period containing today is used.
            this.idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            TukorTolt(this.idoszak.idoszak_azonosito);
        }
        private void TukorTolt(short _iid)
        {
            // A period id of 0 is ignored, and an unchanged id keeps the current list and
            // selection.
            if (_iid != 0 && iid != _iid)
            {
                iid = _iid;
                penztarak = dbclient.DevizaPenztarBankszamlaszamok(iid, true);
                bankok = dbclient.DevizaPenztarBankszamlaszamok(iid, false);
                // Bank accounts are appended to the cash desk list, so cash desks come first in
                // the combo.
                penztarak.AddRange(bankok);
                cbbankok.ItemsSource = penztarak;
                // Selects the first account when there is one; an empty list leaves nothing
                // selected, which the list button later rejects.
                if (penztarak.Count > 0)
                    cbbankok.SelectedIndex = 0;
            }
        }

        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 117;
            par.output = (short)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = this.idoszak.idoszak_azonosito;
            // The account number is the selected item's f01, or empty when nothing is selected.
            par.fokonyviszamtol = cbbankok.SelectedItem == null ? string.Empty : (cbbankok.SelectedItem as szamlatukor).f01;
            // The setting key is built from the account number, e.g. f01 "X" looks up
            // "dev_raszam_X" in the period's hpparam.
            par.devrovnev = strproc.FindStringParam(this.idoszak.hpparam, "dev_raszam_" + par.fokonyviszamtol, "");
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            Listaparams par = new Listaparams();
            Controlbol(ref par);
            var datumtoldtm = datumtol.SelectedDate ?? DateTime.MinValue;
            if (datumtoldtm == DateTime.MinValue)
            {
                MessageBox.Show(mm.msgKellkezdetdatum);
                return;
            }
            // A period with no end date is treated as ending one year from today for this range
            // check.
            if (this.idoszak.idoszak_kezdete > datumtoldtm || datumtoldtm > (this.idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show(mm.msgNemltezoidoszak);
                return;
            }
            var datumigdtm = datumig.SelectedDate ?? DateTime.MinValue;
            if (datumigdtm == DateTime.MinValue)
            {
                MessageBox.Show(mm.msgKellvegedatum);
                return;
            }
            if (this.idoszak.idoszak_kezdete > datumigdtm || datumigdtm > (this.idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show(mm.msgNemltezoidoszak);
                return;
            }
            if (string.IsNullOrEmpty(par.fokonyviszamtol))
            {
                MessageBox.Show(mm.msgKellbankszamla);
                return;
            }
            bool vanInt = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Only the dates and account are copied into par1, so the check ignores the output
                // and font options.
                Listaparams par1 = new Listaparams();
                par1.datumtol = par.datumtol;
                par1.datumig = par.datumig;
                par1.fokonyviszamtol = par.fokonyviszamtol;
                vanInt = dbclient.FolyoszamlalistaVaneNincsSzamolt(par1);
            }
            if (vanInt)
            {
                if (MessageBox.Show("\"Folyószámlás listák\" vannak kiszámolva (számlára és befizetésre külön-külön már számolt adatok)\n"
                    + "A devizás bank/pénztár nem változatlan 2017.08-án!\nBizonyos listák valutanemei változhatnak!\n", "Devizás pénztár/bankszámla lista", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            var ok = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // par goes by reference so the provider can set pdffilename for the viewer call
                // below.
                ok = dbclient.devpbanallista(ref par);
            }
            if (ok) prgvar.ListaView(par.pdffilename, par.output);
            else MessageBox.Show(mm.msgNemszamoltlista);
        }

        private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
        {
            partnerkijelol ventry = new partnerkijelol();
            ventry.Owner = Application.Current.MainWindow;
            ventry.txtTitle.Text = "Folyószámlás partnerek kijelölése";
            ventry.listakod = 117;
            // The modal dialog blocks until closed, and its result is not read here.
            ventry.ShowDialog();
        }
    }
}
