/*
 * Builds one exchange-gain/loss report: the user picks dates, options and two general ledger
 * account numbers, and a data provider computes the list. On load the start date comes from the
 * saved parameter string for list code 112. If that string has no start date, the first booking
 * date is used instead. The end date is the active period's end, and the account chart is loaded
 * for the active period. The button validates both dates and fills a Listaparams from the
 * controls. It then rejects one detailed-option case and saves the start date back under code 112.
 * It asks for confirmation when already computed account data exists, runs the computation behind
 * a wait cursor, and opens the produced file or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
namespace kontirdotnet.listak
{
    public partial class arfolyamnyeresegveszteseglista : UserControl
    {
        kontirdataprovider dbclient;
        List<szamlatukor> tukor;
        /// <summary>
        /// Period id whose account chart is loaded; starting at 0 means the first call with a
        /// non-zero id loads it, while an id of 0 never triggers a load.
        /// </summary>
        private short iid;
        /// <summary>
        /// Saved parameter string for list code 112: read on load, and only the DATUMTOL entry is
        /// rewritten before each run.
        /// </summary>
        private string lparam;
        public arfolyamnyeresegveszteseglista()
        {
            InitializeComponent();
            dbclient = new kontirdataprovider();
            iid = 0;
            lparam = string.Empty;
            this.Loaded += new RoutedEventHandler(arfolyamnyeresegveszteseglista_Loaded);
        }
        void arfolyamnyeresegveszteseglista_Loaded(object sender, RoutedEventArgs e)
        {
            lparam = dbclient.GetListaParam(112);
            var dtm = strproc.FindDateParam(lparam, "DATUMTOL", DateTime.MinValue);
            // DateTime.MinValue doubles as the "not found" default, so a missing or unparsable
            // saved date falls back to the first booking date.
            if (dtm == DateTime.MinValue) dtm = dbclient.ElsoKonyvelesidatum(0);
            datumtol.SelectedDate = dtm;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            datum.SelectedDate = DateTime.Today;
            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);
        }

        private void TukorTolt(short _iid)
        {
            // Reloads only when the period id changes, so repeated calls for the same period keep
            // the chart and any account numbers the user has typed.
            if (iid != _iid)
            {
                tukor = dbclient.GetAllSzamlatukor(_iid, true);
                iid = _iid;
                // Both account pickers share one chart list, and their default texts come from the
                // active period's hpparam settings, or empty when those are absent.
                fokszamnyereseg.tukor = tukor;
                fokszamveszteseg.tukor = tukor;
                fokszamnyereseg.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_arf_nyer_fksz", "");
                fokszamveszteseg.Text = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_arf_vesz_fksz", "");
            }
        }

        /// <summary>
        /// Copies the control state into par; unset dates fall back to today, and cbfiok's index is
        /// shifted by one (index 0 gives 1).
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 112;
            par.output = (short)cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito;
            // Only the first cbvevok entry selects the customer account groups; any other index
            // selects the supplier groups below.
            par.vevok = cbvevok.SelectedIndex == 0;
            par.csakazok = cbfolyamatos.IsChecked ?? true;
            par.rendezetlen = cbmindenfokonyviszam.IsChecked ?? false;
            par.reszletes = cbkonyvel.IsChecked ?? false;
            par.fkszny = fokszamnyereseg.Text;
            par.fkszv = fokszamveszteseg.Text;
            par.datumviszony = datum.SelectedDate ?? DateTime.Today;
            par.fiok = (short)(cbfiok.SelectedIndex + 1);
            par.felbontaskell = cbfelbontas.IsChecked ?? false;
            // The three account lists are joined with prgvar.szakadat even when one is empty, so
            // missing settings leave empty segments between separators.
            if (par.vevok)
                par.fokonyviszamtol = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + prgvar.szakadat + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + prgvar.szakadat + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
            else
                par.fokonyviszamtol = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + prgvar.szakadat + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + prgvar.szakadat + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");
            par.felbontasnetto = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "kt_alapra", 0) == 0;
            // When kt_dev_kerekit is set, 0 decimals are used; otherwise 2.
            par.devkerekit = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_dev_kerekit", false) ? (ushort)0 : (ushort)2;
            par.bankid = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "kt_fifo_bank", 0);
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            var datumtoldtm = datumtol.SelectedDate ?? DateTime.MinValue;
            var idoszak = dbclient.GetIdoszak(datumtoldtm);
            bool vanInt;
            if (datumtoldtm == DateTime.MinValue)
            {
                MessageBox.Show(mm.msgKellkezdetdatum);
                return;
            }
            var datumigDtm = datumig.SelectedDate ?? DateTime.MinValue;
            if (datumigDtm == DateTime.MinValue)
            {
                MessageBox.Show(mm.msgKellvegedatum);
                return;
            }
            Listaparams par = new Listaparams();
            Controlbol(ref par);

            // With the detailed option on, a true result from this check shows the explanation and
            // stops before anything is saved or computed.
            if (par.reszletes && dbclient.GetExistsKontirsavr502())
            {
                string s = "Ezen listához kontírozási séma (502) összekapcsolás szükséges!" + Environment.NewLine
                     + "Amennyiben közvetlenül a főkönyvi tételhez köti össze a számlázás, vagy a k.e. rögzítés folyamatát; akkor a lista aktuális paraméterei (különösen a kedvezményes timestamp) változhatnak!" + Environment.NewLine
                     + "Ajánlott: a megfelelő lista legyártása számlázás, k.e előtt legyártani! (mentéssel lista_parameter-ben!)";
                MessageBox.Show(s);
                return;
            }
            // The start date is saved after validation but before the confirmation and
            // computation, so it persists even if the user cancels or the computation fails.
            strproc.SetDatumParam(ref lparam, "DATUMTOL", par.datumtol);
            dbclient.SetListaParam(112, lparam);

            vanInt = false;
            // The wait cursor object is disposed when the block ends, even if the call throws.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                vanInt = dbclient.FolyoszamlalistaVaneNincsSzamolt(par);
            }
            if (vanInt)
            {
                // Any answer other than OK abandons the run.
                if (MessageBox.Show("\"Folyószámlás listák\" vannak kiszámolva (számlára és befizetésre külön-külön már számolt adatok)\n"
                    + "A devizás bank/pénztár nem változatlan 2017.08-án!\nBizonyos listák valutanemei változhatnak!\n", "Árfolyamnyereség/veszteség", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            var ok = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // par goes by reference because the provider fills in fields such as pdffilename
                // that the next line uses.
                ok = dbclient.arfolyamnyeresegveszteseglista(ref par);
            }
            if (ok) prgvar.ListaView(par.pdffilename, par.output);
            else MessageBox.Show(mm.msgNemszamoltlista);
        }
    }
}
