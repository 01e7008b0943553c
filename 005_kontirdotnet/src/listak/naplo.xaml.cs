/*
 * Builds the parameters for a journal listing from the control's inputs and asks the data provider
 * to produce it. On load, the control fills its dates from the active period and loads that
 * period's account chart into the two account range boxes. It reloads the chart whenever the start
 * date moves into another period. The list button checks that both dates are set and fall inside
 * the period holding the start date. It then copies every input into the shared Listaparams object
 * and, if the provider reports success, opens the produced file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Documents;
using System.Data.SqlClient;

namespace kontirdotnet.listak
{
    /// <summary> 
    /// Interaction logic for Naplo.xaml 
    /// </summary> 
    public partial class naplo : UserControl
    {
        kontirdataprovider dbclient;
        List<szamlatukor> tukor;
        /// <summary>
        /// Id of the period whose chart is held in tukor; it starts at 0, so the first TukorTolt
        /// call with a nonzero id fetches.
        /// </summary>
        Int16 iid;
        /// <summary>
        /// One parameter object is reused for every listing; its konyvelesinaplochecks list is also
        /// the source of cbtipus, and Controlbol reads items 7 and 8 of it.
        /// </summary>
        private Listaparams par;

        public naplo()
        {
            dbclient = new kontirdataprovider();
            iid = 0;
            par = new Listaparams();
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(naplo_Loaded);
        }

        private void naplo_Loaded(object sender, RoutedEventArgs e)
        {
            datumrogz.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
           
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            // The chart is loaded before the date handler is attached, so setting the dates above
            // starts no extra load.
            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);
           
            datumtol.datum.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(datumtol_SelectedDateChanged);
            cbtipus.ItemsSource = par.konyvelesinaplochecks;
            // Called once by hand so the chart matches the start date; TukorTolt skips the fetch
            // when that date falls in the already loaded period.
            datumtol_SelectedDateChanged(null, null);
        }

        private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // An unset start date counts as today.
            idoszakwidthparams p = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            TukorTolt(p.idoszak_azonosito);
        }

        private void TukorTolt(Int16 _iid)
        {
            // Refetches only when the period changes, so a typed account range is kept while the
            // date moves within the same period.
            if (iid != _iid)
            {
                tukor = dbclient.GetAllSzamlatukor(_iid, true);
                iid = _iid;
                fokszamtol.tukor = tukor;
                fokszamig.tukor = tukor;
                // Defaults the range to the first and last account in the order the provider
                // returned them.
                fokszamtol.Text = tukor.First().f01;
                fokszamig.Text = tukor.Last().f01;
            }
        }

        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 114;
            par.output = (Int16) cbListatip.SelectedIndex;
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;
            par.datumviszony = datumrogz.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = dbclient.GetIdoszak(par.datumtol).idoszak_azonosito;
            par.tipus = (Int16) cbtipus.SelectedIndex;
            par.fokonyviszamtol = fokszamtol.Text;
            par.fokonyviszamig = fokszamig.Text;
            par.teteltipus = (Int16) cbtetelek.SelectedIndex;
            // An undetermined checkbox state counts as checked, here and in the lines below.
            par.osszevonas = cbosszevon.IsChecked ?? true;
            par.fiokszur = cbfiokszur.IsChecked ?? true;
            // Index 0 of cbfiok gives fiok 1.
            par.fiok = (Int16) (cbfiok.SelectedIndex+1);
            par.mkell = cbmunkaszam.IsChecked ?? true;
            par.khkell = cbkoltseghely.IsChecked ?? true;
            par.kvkell = cbkoltsegviselo.IsChecked ?? true;
            par.sorszamis = cbsorszamis.IsChecked ?? true;
            par.bizkodis = cbegyediazonositois.IsChecked ?? true;
            // Items 7 and 8 of the check list set the opening and closing flags.
            par.nyitois = par.konyvelesinaplochecks[7].ischeck;
            par.zarois = par.konyvelesinaplochecks[8].ischeck;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            DateTime datumtol = this.datumtol.SelectedDate ?? DateTime.MinValue;
            idoszakwidthparams p = dbclient.GetIdoszak(datumtol);
            if (datumtol == DateTime.MinValue)
            {
                MessageBox.Show("Nincs megadva dátum!");
                return;
            }
            else if (!(p.idoszak_kezdete <= datumtol && datumtol <= (p.idoszak_vege ?? DateTime.Today.AddYears(1))))
            {
                // A period with no end date is treated as open until one year from today.
                MessageBox.Show("ZÁROLT IDŐSZAK!"); return;
            }

            // The end date is checked against the start date's period, so a range reaching into
            // another period is refused.
            DateTime datumig = this.datumig.SelectedDate ?? DateTime.MinValue;
            if (datumig == DateTime.MinValue)
            {
                MessageBox.Show("Nincs megadva dátum!"); return;
            }
            else if (!(p.idoszak_kezdete <= datumig && datumig <= (p.idoszak_vege ?? DateTime.Today.AddYears(1))))
            {
                MessageBox.Show("BÁRMELYIK DÁTUM ZÁROLT IDŐSZAKBA ESIK!"); return;
            }
            // par is filled only after validation, so a refused click leaves the previous
            // parameters as they were.
            Controlbol(ref par);
            bool resulta = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                resulta = dbclient.naplolista(ref par);
            }
            if(resulta)
            {
                // Controlbol does not set pdffilename; it is read after naplolista, which receives
                // par by reference.
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("Hiba történt");
            }
        }

    }
}
