/*
 * A WPF user control that gathers report options, validates them and has the data provider build a
 * report file, which it then opens. On load the date pickers are seeded from the current period
 * and the from-date handler runs once: it fetches the period for that date, caches that period's
 * account chart in the account field, and fills the account field from period parameters according
 * to the customer or supplier choice. The list button runs a confirmation dialog, copies the
 * controls into a Listaparams, validates it, warns about items that were not posted, then builds
 * and shows the report. The check button does the same copy and validation and shows a summary
 * window instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;


namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for afaanallista.xaml
    /// </summary>
    public partial class afaanallista : System.Windows.Controls.UserControl
    {
        kontirdataprovider dbclient;
        List<szamlatukor> tukor;
        /// <summary>
        /// Id of the period whose chart is cached in tukor; 0 means nothing has been loaded yet.
        /// </summary>
        Int16 iid;
        /// <summary>
        /// Set by the from-date handler; Controlbol and Check dereference it, so they depend on
        /// Loaded having run first.
        /// </summary>
        kontirdotnet.idoszakwidthparams idoszak;

        public afaanallista()
        {
            InitializeComponent();
            this.dbclient = new kontirdataprovider();
            this.iid = 0;
            this.Loaded += afaanallista_Loaded;
            this.cbvevok.SelectionChanged += cbvevok_SelectionChanged;
        }

        void afaanallista_Loaded(object sender, RoutedEventArgs e)
        {
            this.datumtol.SelectedDate = kontirdotnet.prgvar.Aktidoszak.idoszak_kezdete;
            this.datumig.SelectedDate = kontirdotnet.prgvar.Aktidoszak.idoszak_vege;
            this.datumszanalkezd.SelectedDate = kontirdotnet.prgvar.Aktidoszak.idoszak_kezdete;
            this.datumszanalzar.SelectedDate = kontirdotnet.prgvar.Aktidoszak.idoszak_vege;
            this.datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
            // Called directly once, because the dates above were assigned before the handler was
            // attached, so idoszak and the account field would otherwise stay empty.
            datumtol_SelectedDateChanged(null, null);
        }

        void cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string fokszamtol = String.Empty;
            if (this.idoszak != null)
            {
                // Index 0 joins three parameter lists with commas; a missing parameter leaves an
                // empty slot, so with all three missing the text is ",,".
                if (cbvevok.SelectedIndex == 0)
                    fokszamtol += strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
                if (cbvevok.SelectedIndex == 1)
                    fokszamtol += strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");

            }
            // Any other index, or no period yet, clears the field.
            this.fokszamtol.Text = fokszamtol;
        }

        void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no from-date selected, today's date picks the period.
            this.idoszak = this.dbclient.GetIdoszak(this.datumtol.SelectedDate ?? DateTime.Today);
            Int16 _idoszakazonosito = kontirdotnet.prgvar.Aktidoszak.idoszak_azonosito;
            TukorTolt(_idoszakazonosito);
            this.cbvevok_SelectionChanged(null, null);
        }

        void TukorTolt(Int16 _iid)
        {
            // The chart is reloaded only when the period id changes, so repeated date changes
            // within one period reuse the cached list.
            if (this.iid != _iid)
            {
                this.tukor = this.dbclient.GetAllSzamlatukor(_iid,true);
                this.iid = _iid;
                this.fokszamtol.tukor = this.tukor;
            }

        }

        /// <summary>
        /// Copies every option control into par; combo indexes pass through as short codes.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 115;
            par.output = (short)this.cbListatip.SelectedIndex;
            par.pdfoldaltip = (short)this.cbOldaltip.SelectedIndex;
            par.pdffont = (short)this.betutipcombo.SelectedIndex;
            par.datumtol = this.datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = this.datumig.SelectedDate ?? DateTime.Today;
            par.datumszallitoanaltol = this.datumszanalkezd.SelectedDate ?? DateTime.Today;
            par.datumszallitoanalig = this.datumszanalzar.SelectedDate ?? DateTime.Today;
            // Requires idoszak to be set.
            par.idoszak_azonosito = this.idoszak.idoszak_azonosito;
            // Index 0 means customers; any other index means suppliers.
            par.vevok = this.cbvevok.SelectedIndex == 0;
            par.fokonyviszamtol = this.fokszamtol.Text;
            par.teteltipus = (short)this.cbtetelek.SelectedIndex;
            par.sorrend = (short)this.cbsorrend.SelectedIndex;
            par.szallanal = this.cbszallanal.IsChecked ?? false;
            par.reszletes = this.cbreszletes.IsChecked ?? false;
            // An indeterminate checkbox counts as true for these three options and as false for
            // the others.
            par.megjegyzesis = this.cbpenztaris.IsChecked ?? true;
            par.sorszamis = this.cbsorszamis.IsChecked ?? true;
            par.bizkodis = this.cbegyediazonositois.IsChecked ?? true;
            par.teljes = this.cbreszletkell.IsChecked ?? false;
            par.beszerzes = this.cbreszletkell2.IsChecked ?? false;
        }

        /// <summary>
        /// Shows the dialog only when the provider returns entries for the current period; with
        /// none it returns true without showing it, and a dialog closed without a result counts as
        /// false.
        /// </summary>
        private bool Kellafafigyu()
        {
            muveletek.afafigyu af = new muveletek.afafigyu();
            af.Owner = System.Windows.Application.Current.MainWindow;
            af.afafigyudisplay = this.dbclient.afafigyuhoz(kontirdotnet.prgvar.Aktidoszak.idoszak_azonosito);
            if (af.afafigyudisplay.Count() == 0)
            {
                af.Close();
                return true;
            }
            else
            {
                af.ShowDialog();
                return af.DialogResult ?? false;
            }
        }

        /// <summary>
        /// Both dates must be present and inside the period; a period with no end date is treated
        /// as ending one year from today.
        /// </summary>
        private bool Check(Listaparams par)
        {
            DateTime u = this.datumtol.SelectedDate ?? DateTime.MinValue;
            if (u == DateTime.MinValue)
            {
                System.Windows.MessageBox.Show("A listázáshoz dátum tól mezőt meg kell adni!");
                return false;
            }
            if (this.idoszak.idoszak_kezdete > u || (this.idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)) < u) 
            {
                System.Windows.MessageBox.Show("A listázáshoz dátum tól mező dátum értéknek meg kell felelnie az aktuális üzleti évnek!");
                return false;
            }
            DateTime i = this.datumig.SelectedDate ?? DateTime.MinValue;
            if (i == DateTime.MinValue)
            {
                System.Windows.MessageBox.Show("A listázáshoz dátum ig mezőt meg kell adni!");
                return false;
            }
            if (this.idoszak.idoszak_kezdete > i || (this.idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)) < i)
            {
                System.Windows.MessageBox.Show("A listázáshoz dátum ig mező dátum értéknek meg kell felelnie az aktuális üzleti évnek!");
                return false;
            }
            // Only in supplier mode with supplier analysis checked, the analysis range must
            // enclose the list range: its start not after the from-date and its end not before the
            // to-date.
            if (!par.vevok && par.szallanal)
            {
                if (par.datumszallitoanaltol > par.datumtol)
                {
                    System.Windows.MessageBox.Show("A szállításban összesítés legfelső dátumánál nem lehet későbbi a Dátum tól legfelső értéke.");
                    return false;
                }
                if (par.datumszallitoanalig < par.datumig)
                {
                    System.Windows.MessageBox.Show("A szállításban összesítés alsó dátumánál nem lehet korábbi a Dátum ig alsó értéke.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Order matters: the confirmation dialog, then collection, validation, the unposted-items
        /// warning, the build, and the viewer.
        /// </summary>
        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            if (!Kellafafigyu()) return;
            Listaparams par = new Listaparams();
            Controlbol(ref par);
            if (!Check(par)) return;
            bool figyelmeztetes = false;
            using (StackedCursorOverride cursoroverride = new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                // A separate parameter object carries only the dates and accounts into the warning
                // query.
                Listaparams figyu = new Listaparams();
                figyu.datumtol = par.datumtol;
                figyu.datumig = par.datumig;
                figyu.fokonyviszamtol = par.fokonyviszamtol;
                figyu.figyelmeztetess25 = false;
                figyelmeztetes = dbclient.FolyoszamlalistaVaneNincsSzamolt(figyu);
                // In supplier analysis mode the supplier accounts are checked as well, with
                // figyelmeztetess25 set, and any warning from either query is kept through the OR.
                if (!par.vevok && par.szallanal)
                {
                    figyu.fokonyviszamtol = strproc.FindStringParam(this.idoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + strproc.FindStringParam(this.idoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + strproc.FindStringParam(this.idoszak.hpparam, "kt_kulf_szall_fkszamok", "");
                      figyu.figyelmeztetess25 = true;
                    figyelmeztetes |= dbclient.FolyoszamlalistaVaneNincsSzamolt(figyu);
                    // The supplier account list is passed on to the report in fokonyviszamig.
                    par.fokonyviszamig = figyu.fokonyviszamtol;
                }
            }
            if (figyelmeztetes)
            {
                // Any answer but OK stops without building the report.
                if (System.Windows.MessageBox.Show("A listázott tételek között van olyan tétel, amelyet nem számoltak folyószámlásra! Folytatja a listázást?", "Kérdés", System.Windows.MessageBoxButton.OKCancel) != System.Windows.MessageBoxResult.OK)
                {
                    return;
                }
            }

            Boolean ok = false;
            using (StackedCursorOverride cursoroverride = new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                // par is passed by ref so the provider can fill in values such as pdffilename,
                // which the viewer uses.
                ok = dbclient.afaanallista(ref par);
            }

            if (ok)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                System.Windows.MessageBox.Show("Probléma a lista elkészítése közben!");
            }


        }

        /// <summary>
        /// Uses the same collection and validation as the list button but skips the confirmation
        /// dialog and the warning step.
        /// </summary>
        private void btncheck_Click(object sender, RoutedEventArgs e)
        {
            Listaparams par = new Listaparams();
            Controlbol(ref par);
            if (!Check(par)) return;
            ceginfowind osszesitowind = new ceginfowind();
            osszesitowind.Owner = System.Windows.Application.Current.MainWindow;
            osszesitowind.dbsource = dbclient.GetCeginfoAfaaanalsorok(par);
            osszesitowind.ShowDialog();
        }
    }
}
