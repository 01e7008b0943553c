/*
 * Lets the user pick a date range, an account range and output options, then either build a report
 * file, fill the grid dgItems with rows, or build a second report for the selected grid row. On
 * load, the date pickers take the bounds of prgvar.Aktidoszak, and the account-range boxes get the
 * first and last f01 of the list fetched for that period. Changing the start date reloads that
 * list only when the start date falls in a different period. The shared field par is filled by
 * ellenorzes and then read by the list and query buttons, so ellenorzes must run before either
 * uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for reszletesfokonyvikivonat.xaml
    /// </summary>
    public partial class reszletesfokonyvikivonat : UserControl
    {
        private kontirdataprovider dbclient;
        private List<szamlatukor> tukor;
        /// <summary>
        /// Id of the period whose list is loaded into tukor; 0 means nothing is loaded yet, and
        /// TukorTolt skips loading whenever the requested id equals this value.
        /// </summary>
        private short iid;
        private List<fokonyvitorzsertek> fkt;
        /// <summary>
        /// fksz of the row selected before the last query, kept so the selection can be restored
        /// after the grid is reloaded.
        /// </summary>
        private string f01;
        private Int32 listakod;
        private Listaparams par;

        public reszletesfokonyvikivonat()
        {
            dbclient = new kontirdataprovider();
            iid = 0;
            f01 = string.Empty;
            // Code sent in par.listakod for the main report; btnkarton_Click sends 107 instead.
            listakod = 111;
            par = new Listaparams();
            InitializeComponent();

            this.Loaded += reszletesfokonyvikivonat_Loaded;
        }

        private void reszletesfokonyvikivonat_Loaded(object sender, RoutedEventArgs e)
        {
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;
            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);
            // Attached only after the initial dates and list are set, so only later start-date
            // changes reach the handler.
            datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;
        }

        private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared start date falls back to the period containing today.
            var idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            TukorTolt(idoszak.idoszak_azonosito);
        }
        private void TukorTolt(short _iid)
        {
            // Reloads only on a period change, so moving the start date within the same period
            // keeps the account range the user typed.
            if (!iid.Equals(_iid))
            {
                tukor = dbclient.GetAllSzamlatukor(_iid, true);
                iid = _iid;
                fokszamtol.tukor = tukor;
                fokszamig.tukor = tukor;
                // First() and Last() throw if the period's list is empty.
                fokszamtol.Text = tukor.First().f01;
                fokszamig.Text = tukor.Last().f01;
            }
        }
        /// <summary>
        /// Copies control state into par; combo SelectedIndex values are passed as codes, an
        /// undetermined checkbox counts as checked, and the period id comes from the start date
        /// rather than from prgvar.
        /// </summary>
        private void Controlbol(ref Listaparams par)
        {
            par.listakod = listakod;
            par.output = Convert.ToInt16(cbListatip.SelectedIndex);
            par.pdfoldaltip = cbOldaltip.SelectedIndex;
            par.pdffont = betutipcombo.SelectedIndex;
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;
            par.idoszak_azonosito = dbclient.GetIdoszak(par.datumtol).idoszak_azonosito;
            par.fokonyviszamtol = fokszamtol.Text;
            par.fokonyviszamig = fokszamig.Text;
            par.teteltipus = Convert.ToInt16(cbtetelek.SelectedIndex);
            par.folyamatos = cbfolyamatos.IsChecked ?? true;
            par.reszletes = cbreszletes.IsChecked ?? true;
            par.nemnulla = cbnemnulla.IsChecked ?? true;
            par.idegen = cbidegen.IsChecked ?? true;
            par.osszevonas = cbosszesitois.IsChecked ?? true;
        }
        /// <summary>
        /// Fills par before checking, even when a check then fails, and requires both dates to lie
        /// within the period of the start date; a period with no end uses today plus one year as
        /// its bound. Example: period 2023-01-01..2023-12-31, start 2023-03-01, end 2024-01-15, so
        /// the end-date check fails.
        /// </summary>
        private bool ellenorzes()
        {
            Controlbol(ref par);
            DateTime mikortol = datumtol.SelectedDate ?? DateTime.MinValue;
            // Queried before the empty-date check, so an empty picker queries the period for
            // DateTime.MinValue.
            idoszakwidthparams idoszak = dbclient.GetIdoszak(mikortol);
            if (mikortol == DateTime.MinValue)
            {
                MessageBox.Show("Dátum nem megfelelő!");
                return false;
            }
            if (idoszak.idoszak_kezdete > mikortol || mikortol > (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show("A kezdődátum, nem lehet más időszak előtt vagy után!");
                return false;
            }
            DateTime mikorig = datumig.SelectedDate ?? DateTime.MinValue;
            if (mikorig == DateTime.MinValue)
            {
                MessageBox.Show("Dátum nem megfelelő!");
                return false;
            }
            if (idoszak.idoszak_kezdete > mikorig || mikorig > (idoszak.idoszak_vege ?? DateTime.Today.AddYears(1)))
            {
                MessageBox.Show("A vég dátum, nem lehet más időszak előtt vagy után!");
                return false;
            }
            return true;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            if (!ellenorzes()) return;
            bool mentee = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // par goes by ref and par.pdffilename is read after the call to open the result.
                mentee = dbclient.reszletesfokonyvikivonatlista(ref par);
            }
            if (mentee)
            {
                prgvar.ListaView(par.pdffilename, par.output);
            }
            else
            {
                MessageBox.Show("A listaadatok generálása nem volt sikeres!");
            }
        }

        private void btnlekerdez_Click(object sender, RoutedEventArgs e)
        {
            if (!ellenorzes()) return;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                // Read before ItemsSource is replaced, since the new list drops the old selection.
                var valasz = dgItems.SelectedItem as fokonyvitorzsertek;
                f01 = valasz == null ? string.Empty : valasz.fksz;

                fkt = dbclient.Reszletesfokonyvikivonathozlista(par);
                dgItems.ItemsSource = fkt;
                if ((dgItems.ItemsSource as List<fokonyvitorzsertek>).Count > 0)
                {
                    if (!string.IsNullOrEmpty(f01))
                    {
                        // Case-insensitive prefix match over f01's length: a saved "311" selects
                        // the first row whose fksz starts with "311", such as "3111".
                        var node = (dgItems.ItemsSource as List<fokonyvitorzsertek>).Find(dsp => string.Compare(dsp.fksz, 0, f01, 0, f01.Length, true).Equals(0));
                        if (node != null)
                        {
                            dgItems.SelectedItem = node;
                            // Lays out the newly bound rows before scrolling so ScrollIntoView can
                            // find the selected row.
                            dgItems.UpdateLayout();
                            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                        }
                    }
                    else
                    {
                        // With no earlier selection, the first row is selected.
                        dgItems.SelectedIndex = 0;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                }
            }
        }

        private void btnkarton_Click(object sender, RoutedEventArgs e)
        {
            var valasz = dgItems.SelectedItem as fokonyvitorzsertek;
            if (valasz == null) return;
            // Rows whose f00 is "STAT" have no report of their own and are ignored.
            if (valasz.f00 == "STAT") return;
            if (!ellenorzes()) return;
            // A separate Listaparams leaves the shared par unchanged; the range is narrowed to the
            // selected account, and the extra flags are switched on for this report only.
            Listaparams kparams = new Listaparams();
            Controlbol(ref kparams);
            kparams.fokonyviszamtol = valasz.fksz;
            kparams.fokonyviszamig = valasz.fksz;
            kparams.tipus = 0;

            kparams.listakod = 107;
            kparams.megjegyzesis = true;
            kparams.sorszamis = true;
            kparams.bizkodis = true;
            bool mentee = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                mentee = dbclient.Kartonlista(ref kparams);
            }
            if (mentee)
            {
                prgvar.ListaView(kparams.pdffilename, kparams.output);
            }
            else
            {
                MessageBox.Show("A listaadatok generálása nem volt sikeres!");
            }
        }
    }
}
