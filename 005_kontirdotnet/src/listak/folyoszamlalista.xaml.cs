/*
 * Builds the parameter set for list code 108 from the screen's controls, asks the data provider to
 * produce the list, and opens the resulting file with the chosen output type. On load, the partner
 * group combo is filled and the first group is selected. The date range runs from the first
 * posting date to the active period's end. The szamlatukor entries for the active period are
 * loaded, and a starting account number is looked up from the two combo selections. When cbhuf is
 * at index 0 (devvevoszallitoe 1), the provider is first asked whether unsettled invoices fall in
 * the list, and the user may cancel before generation.
 */
using kontirdotnet.usercontrols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using SzamlaSzamMask = TextBox.SzamlaszamTextBox;
using System.Windows;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for folyoszamlalista.xaml
    /// </summary>
    public partial class folyoszamlalista : UserControl
    {
        /// <summary>
        /// Created in the constructor before InitializeComponent and used for every database call
        /// on this screen.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// Filled by TukorTolt and shared with fokszamtol.
        /// </summary>
        private List<szamlatukor> tukor;

        public folyoszamlalista()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();
            Loaded += folyoszamlalista_Loaded;

            // Both combos share one handler because the starting account number depends on the
            // pair of selections together.
            cbvevok.SelectionChanged += cbvevok_SelectionChanged;
            cbbelfoldi.SelectionChanged += cbvevok_SelectionChanged;
        }

        /// <summary>
        /// Reloads the entries on every call, with no check for an unchanged period id.
        /// </summary>
        void TukorTolt(Int16 _iid)
        {
            tukor = dbclient.GetAllSzamlatukor(_iid, true);
            fokszamtol.tukor = tukor;
        }

        /// <summary>
        /// The cbvevok index (0 or 1) and the cbbelfoldi index (0 to 2) pick one of six parameter
        /// keys. For example, cbvevok 1 with cbbelfoldi 2 uses the last key. Any other index, such
        /// as -1 when nothing is selected, leaves azon empty, so fokszamtol is cleared.
        /// </summary>
        private void cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string azon = string.Empty;
            switch (cbvevok.SelectedIndex)             
            {
                case 0:
                    switch (cbbelfoldi.SelectedIndex)
                    {
                        case 0:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("0212070a-43b8-4f05-a065-0fc9b70b286c");
                            break;
                        case 1:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("a211f476-0f08-46c7-b7cb-7e198ecfb7dd");
                            break;
                        case 2:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("52159bb5-6fcc-418c-8201-f7e961accd1b"); 
                            break;
                    }                    
                    break;
                case 1:
                    switch (cbbelfoldi.SelectedIndex)
                    {
                        case 0:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("846aeef7-208e-43fa-a313-595d4cb468c8");
                            break;
                        case 1:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("5f90f550-1a94-463f-bd8f-908e2f0da320");
                            break;
                        case 2:
                            azon = prgvar.Aktidoszak.hpparam.FindStringParam("60a44196-6bad-439d-b227-5c47ac8ec90c");
                            break;
                    }
                    break;
            }
            fokszamtol.Text = azon;
        }

        void folyoszamlalista_Loaded(object sender, RoutedEventArgs e)
        {

            cb_csop.ItemsSource = dbclient.GetAllPartnercsoport();
            cb_csop.IsEnabled = true;
            cb_csop.DisplayMemberPath = "pcsnev";
            // The cast relies on the provider returning a List<pcsoptip>. An empty list leaves the
            // index at -1, so pcsopid falls back to 0 when the list is built.
            cb_csop.SelectedIndex = ((cb_csop.ItemsSource as List<pcsoptip>).Count() > 0) ? 0 : -1;

            // The start date defaults to the first posting date the provider returns for argument
            // 0, not the active period's start.
            DateTime datumelsoteteles = dbclient.ElsoKonyvelesidatum(0);
            datumtol.SelectedDate = datumelsoteteles;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;

            TukorTolt(prgvar.Aktidoszak.idoszak_azonosito);
            // Called directly so the initial combo selections fill fokszamtol once; the handler
            // ignores its sender and event arguments.
            cbvevok_SelectionChanged(null, null);
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            // An unset date becomes DateTime.MinValue, which the check below treats as "not
            // chosen" and reports with a localized message.
            DateTime kezdet = datumtol.SelectedDate ?? DateTime.MinValue;
            var idszk = dbclient.GetIdoszak(kezdet);

            if (kezdet == DateTime.MinValue)
            {
                MessageBox.Show(String.Format(Tranzakciok.formLang.GetString("msg4"), Tranzakciok.formLang.GetString("msg3")));
                return;
            }
            DateTime vege = datumig.SelectedDate ?? DateTime.MinValue;
            if (vege == DateTime.MinValue)
            {
                MessageBox.Show(String.Format(Tranzakciok.formLang.GetString("msg4"), Tranzakciok.formLang.GetString("msg11")));
                return;
            }

            // vevok is true only for cbvevok index 0. devvevoszallitoe is the cbhuf index plus
            // one, so index 0 gives 1 and triggers the unsettled-invoice check. devizamegjelenjen
            // is forced true when cbhuf is at index 1. folyamatos is the inverse of the checkbox,
            // and an unset checkbox yields false.
            Listaparams pars = new Listaparams
            {
                listakod = 108,
                output = Convert.ToInt16(cbListatip.SelectedIndex),
                pdfoldaltip = cbOldaltip.SelectedIndex,
                pdffont = betutipcombo.SelectedIndex,
                datumtol = kezdet,
                datumig = vege,
                idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito,
                vevok = cbvevok.SelectedIndex==0,
                belfoldi = Convert.ToInt16(cbbelfoldi.SelectedIndex),
                devvevoszallitoe = Convert.ToInt16(cbhuf.SelectedIndex + 1),
                fokonyviszamtol = fokszamtol.Text,
                partnerek = Convert.ToInt16(cbpartnerek.SelectedIndex),
                pcsopid = cb_csop.SelectedItem != null ? Convert.ToInt32((cb_csop.SelectedItem as pcsoptip).pcstipid):0,
                teteltipus = Convert.ToInt16(cbtetelek.SelectedIndex),
                sorrend = Convert.ToInt16(cbsorrend.SelectedIndex),
                folyamatos = !(cbfolyamatos.IsChecked ?? true),
                devizamegjelenjen = cbhuf.SelectedIndex != 1 ? ((cbdevizais.IsChecked ?? false) == true) : true,
                sorszamis = cbsorszamis.IsChecked ?? true,
                bizkodis = cbegyediazonositois.IsChecked ?? true,
                osszevonas = ((cbosszevon.IsChecked ?? false) == true)
            };

            //Ha forinttal dolgozunk, kell, hogy legyen minden szám elszámolva, amit megjelenítünk
            if (pars.devvevoszallitoe == 1)
            {
                // The wait cursor stays only for the query. Any answer other than OK in the
                // warning dialog stops before the list is generated.
                bool talalt = false;
                using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
                {
                    talalt = dbclient.FolyoszamlalistaVaneNincsSzamolt(pars);
                }
                if (talalt)
                    if (MessageBox.Show("Minta Béla: A listában szerepelnek nem elszámolt számlák!" + System.Environment.NewLine + "Ezért egyenlegek és az időközi forgalmak nem jeleñek meg a listán." + System.Environment.NewLine + "Folytatod Béla?", "Figyelmeztetés", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            }

            bool bres = false;
            using (new StackedCursorOverride(System.Windows.Input.Cursors.Wait))
            {
                // pars is passed by ref because the provider writes pdffilename into it, which
                // ListaView then opens according to pars.output.
                bres = dbclient.Folyoszamlalista(ref pars);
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

        /// <summary>
        /// Opens the partner selection dialog modally over the main window, tagged with list code
        /// 108, the same code btnlista_Click sends.
        /// </summary>
        private void btnpartkijelol_Click(object sender, RoutedEventArgs e)
        {
            partnerkijelol pwind = new partnerkijelol();
            pwind.Owner = System.Windows.Application.Current.MainWindow;
            pwind.txtTitle.Text = "Partnerek Kijelölése";
            pwind.listakod = 108;
            pwind.ShowDialog();
        }
    }
}
