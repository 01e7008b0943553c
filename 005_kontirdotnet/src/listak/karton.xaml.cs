/*
 * Builds the parameter set for list code 107 from the controls, has the data provider produce it,
 * and opens the result. On load, the dates are set to the active period and the szamlatukor
 * entries are loaded. The date and type handlers are attached only after these initial values are
 * set. cbtipus switches between an account-number range (index 0), with defaults taken from the
 * first and last entries, and a single masked account number. A start-date change reloads the
 * entries for the period containing that date. Before generation, both dates must fall inside that
 * same period.
 */
using kontirdotnet.usercontrols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SzamlaSzamMask = TextBox.SzamlaszamTextBox;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for karton.xaml
    /// </summary>
    public partial class karton : UserControl
    {
        private kontirdataprovider dbclient;
        private List<szamlatukor> tukor;
        /// <summary>
        /// The period id of the currently loaded entries, starting at 0; TukorTolt uses it to skip
        /// reloading the same period.
        /// </summary>
        private short iid;

        public karton()
        {
            dbclient = new kontirdataprovider();
            iid = 0;
            InitializeComponent();
            Loaded += karton_Loaded;
            
        }

        void karton_Loaded(object sender, RoutedEventArgs e)
        {
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);

            // Subscribed after the initial SelectedDate is set, so the initial values do not
            // trigger an extra reload.
            datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
            cbtipus.SelectionChanged += cbtipus_SelectionChanged;
            
        }

        /// <summary>
        /// Index 0 shows the second number box and label and restores the range start. Other
        /// indexes hide them and switch fokszamtol to a masked single number with empty text.
        /// </summary>
        private void cbtipus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            k2.Visibility = prgvar.BooleanToVisibility(cbtipus.SelectedIndex == 0);
            fokszamig.Visibility = prgvar.BooleanToVisibility(cbtipus.SelectedIndex == 0);
            if (cbtipus.SelectedIndex == 0)
            {
                k1.Text = "Főkönyvi szám:";
                fokszamtol.Mask = "";
                fokszamtol.Text = tukor.First().f01;
            }
            else
            {
                k1.Text = "Számla szám:";
                fokszamtol.Mask = ">5disznokorom4822";
                fokszamtol.Text = string.Empty;
            }
        }

        /// <summary>
        /// An unset date falls back to today when finding the period; TukorTolt reloads only if
        /// that period differs from the loaded one.
        /// </summary>
        void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            idoszakwidthparams dtm = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            TukorTolt(dtm.idoszak_azonosito);
        }

        void TukorTolt(Int16 _iid)
        {
            if (iid != _iid)
            {
                tukor = dbclient.GetAllSzamlatukor(_iid, true);
                iid = _iid;

                fokszamtol.tukor = tukor;
                fokszamig.tukor = tukor;

                // The defaults are applied only in range mode. For example, after reloading with
                // entries whose f01 values run from the lowest to the highest, the range covers
                // them all.
                if (cbtipus.SelectedIndex == 0)
                {
                    fokszamtol.Text = tukor.First().f01;
                    fokszamig.Text = tukor.Last().f01;
                }
            }
        }

        /// <summary>
        /// Fills par from the controls. The unset-date fallbacks to today apply only when this is
        /// called without the checks in btnlista_Click.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = 107;
            par.output = Convert.ToInt16(cbListatip.SelectedIndex);
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;

            // The period id comes from the period containing the start date, not from the active
            // period.
            par.idoszak_azonosito = dbclient.GetIdoszak(par.datumtol).idoszak_azonosito;
            par.tipus = Convert.ToInt16(cbtipus.SelectedIndex);
            par.fokonyviszamtol = fokszamtol.Text;
            par.fokonyviszamig = fokszamig.Text;
            par.teteltipus = Convert.ToInt16(cbtetelek.SelectedIndex);
            par.sorrend = Convert.ToInt16(cbsorrend.SelectedIndex);
            par.folyamatos = cbfolyamatos.IsChecked ?? true;
            par.mindenfokonyviszam = cbmindenfokonyviszam.IsChecked ?? true;
            par.megjegyzesis = cbpenztaris.IsChecked ?? true;
            par.sorszamis = cbsorszamis.IsChecked ?? true;
            par.bizkodis = cbegyediazonositois.IsChecked ?? true;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            DateTime kezdet = datumtol.SelectedDate ?? DateTime.MinValue;
            var idszk = dbclient.GetIdoszak(kezdet);

            if (kezdet == DateTime.MinValue)
            {
                MessageBox.Show(String.Format(Tranzakciok.formLang.GetString("msg4"), Tranzakciok.formLang.GetString("msg3")));
                return;
            }

            // A period with no end date is treated as ending one year from today. The end date is
            // checked against the start date's period, so a range crossing a period boundary is
            // rejected with msg10.
            if (idszk.idoszak_kezdete > kezdet || kezdet > (idszk.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show(Tranzakciok.formLang.GetString("msg6"));
                return;
            }

            DateTime vege = datumig.SelectedDate ?? DateTime.MinValue;
            if (vege == DateTime.MinValue)
            {
                MessageBox.Show(String.Format(Tranzakciok.formLang.GetString("msg4"), Tranzakciok.formLang.GetString("msg11")));
                return;
            }
            if (idszk.idoszak_kezdete > vege || vege > (idszk.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show(Tranzakciok.formLang.GetString("msg10"));
                return;
            }

            Listaparams pars = new Listaparams();
            Controlbol(ref pars);

            bool bres = false;
            using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                // The provider fills pdffilename in pars, which ListaView opens using pars.output.
                bres = dbclient.Kartonlista(ref pars);
            }
            if (bres)
            {
                prgvar.ListaView(pars.pdffilename, pars.output);
            }
            else
            {
                MessageBox.Show("Hiba a lista előállítása során!");
            }
        }
    }
}
