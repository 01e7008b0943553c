/*
 * Shows per-partner totals of the rows returned by Getallegyenlegkozlo for a chosen date, and
 * renders PDFs from a chosen template for one partner or for all listed partners. On load the
 * control fills the template list and sets the date. It then runs the date handler once, which
 * loads the period and builds the account-number string that every later query passes on. The list
 * button fetches rows and groups them per partner into the grid. The two generation buttons fetch
 * the rows again, fill the shared tpar object per partner and call TemplateFeldolgoz; the
 * all-partners path merges the results into one PDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace kontirdotnet.listak
{
    /// <summary>
    /// Interaction logic for egyenlegkozlo.xaml
    /// </summary>
    public partial class egyenlegkozlo : UserControl
    {
        private kontirdataprovider dbclient;

        /// <summary>
        /// Holds the rows of the latest fetch; Button_Click filters it for the popup, and both
        /// generation buttons replace it with a new fetch.
        /// </summary>
        private List<FelszolitoTetelSeged> sorok;

        /// <summary>
        /// Stays null until the date handler first runs; while it is null the cbvevok handler
        /// leaves fszamok unchanged.
        /// </summary>
        private idoszakwidthparams idoszak;

        /// <summary>
        /// Comma-joined account parameters passed to every Getallegyenlegkozlo call; it stays empty
        /// if cbvevok has an index other than 0 or 1.
        /// </summary>
        private string fszamok;
        /// <summary>
        /// One instance reused for every PDF; each run overwrites the fields it needs before
        /// calling TemplateFeldolgoz.
        /// </summary>
        private TemplateParam tpar;

        public egyenlegkozlo()
        {
            dbclient = new kontirdataprovider();
            sorok = new List<FelszolitoTetelSeged>();

            fszamok = string.Empty;
            tpar = new TemplateParam();
            InitializeComponent();
            this.Loaded += egyenlegkozlo_Loaded;


        }

        private void egyenlegkozlo_Loaded(object sender, RoutedEventArgs e)
        {
            sablonnev.ItemsSource = dbclient.GetAllSablon("320798");
            sablonnev.DisplayMemberPath = "displnev";
            // Selects the first template only when the list is non-empty; the cast assumes
            // GetAllSablon returns a List<sablon>.
            if ((sablonnev.ItemsSource as List<sablon>).Count() > 0) sablonnev.SelectedIndex = 0;

            // The date is set before the handlers are attached, so this assignment does not
            // trigger the date handler.
            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_vege;

            cbvevok.SelectionChanged += cbvevok_SelectionChanged;
            datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;

            // An explicit call is needed because no event fired for the initial date, and without
            // it idoszak and fszamok would stay unset.
            datumtol_SelectedDateChanged(null, null);
        }

        private void cbvevok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (idoszak != null)
            {
                fszamok = string.Empty;
                // The three values are joined even when some are empty; for example "311", "" and
                // "315" give "311,,315".
                if (cbvevok.SelectedIndex == 0) fszamok = fszamok + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
                if (cbvevok.SelectedIndex == 1) fszamok = fszamok + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");
            }
        }
        private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Falls back to today when no date is selected.
            idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            // Rebuilds fszamok now that idoszak may no longer be null.
            cbvevok_SelectionChanged(null, null);
        }

        private void btnLista_Click(object sender, RoutedEventArgs e)
        {
            using (new StackedCursorOverride(Cursors.Wait))
            {
                sorok = dbclient.Getallegyenlegkozlo(fszamok, cbvevok.SelectedIndex == 0 ? true : false, datumtol.SelectedDate ?? DateTime.Today);
                // Collapses rows to one entry per partnerid, nev and devrovnev with osszeg summed;
                // for example, rows of 100 and -30 for one partner become a single line of 70.
                List<kinekkelfelszolito> nevek = sorok.GroupBy(c => new { c.partnerid, c.nev, c.devrovnev }).Select(g => new kinekkelfelszolito { partnerid = g.Key.partnerid, nev = g.Key.nev, devrovnev = g.Key.devrovnev, osszeg = g.Sum(x => x.osszeg) }).ToList();

                dgItemsb.ItemsSource = nevek;

                if ((dgItemsb.ItemsSource as List<kinekkelfelszolito>).Count() > 0)
                {
                    dgItemsb.SelectedIndex = 0;
                }
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            kinekkelfelszolito akt = dgItemsb.SelectedItem as kinekkelfelszolito;
            if (akt != null)
            {
                labelpnev.Text = akt.nev;
                // Shows only the selected partner's rows from the latest fetch in sorok.
                dataGridPpopup.ItemsSource = sorok.Where(x => x.partnerid == akt.partnerid);
                popup1.IsOpen = true;
            }

        }

        private void btnPopupK_Click(object sender, RoutedEventArgs e)
        {
            popup1.IsOpen = false;

        }



        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            kinekkelfelszolito akt = dgItemsb.SelectedItem as kinekkelfelszolito;
            sablon sablon = sablonnev.SelectedItem as sablon;
            if (akt != null && sablon != null)
            {

                // Cancelling returns before tpar or sorok is touched.
                if (MessageBox.Show("Biztos létrehozod a kiválaszott ügyfeleknek a felszólítást ?", "Üzenet", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;


                tpar.listakod = 121;
                tpar.output = (short)cbListatip.SelectedIndex;
                tpar.pdfoldaltip = cbOldaltip.SelectedIndex;
                tpar.pdffont = betutipcombo.SelectedIndex;
                tpar.templatefilename = sablon.filenev;
                // Loads the partner's data into tpar.ados through the ref parameter.
                dbclient.Egypartnerkiolvas(dbclient.wkdc, akt.partnerid, ref tpar.ados);
                tpar.gid = Guid.NewGuid();
                // A fresh GUID per run gives each PDF a distinct name in DokDirCeg.
                tpar.pdffilename = prgvar.DokDirCeg + tpar.gid.ToString() + ".pdf";
                tpar.viszonydat = datumtol.SelectedDate ?? DateTime.Today;

                // Fetches the rows again so the PDF uses current data rather than the grid's
                // earlier fetch.
                sorok = dbclient.Getallegyenlegkozlo(fszamok, cbvevok.SelectedIndex == 0 ? true : false, datumtol.SelectedDate ?? DateTime.Today);
                tpar.adatok = sorok.Where(x => x.partnerid == akt.partnerid).ToList();
                tpar.tip = 1;

                if (tpar.adatok.Count() > 0)
                {
                    // The wait cursor set here is cleared in dbclient_listaCompleted, which
                    // receives TemplateFeldolgoz's result synchronously.
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    dbclient_listaCompleted(dbclient.TemplateFeldolgoz(ref tpar));
                }
                else
                {
                    System.Windows.MessageBox.Show("Nem lehetett listát készíteni!\r\nNincs kiválasztva ügyfelek vagy nincs listázásra érdemes tétel!");
                }



            }

        }

        private void dbclient_listaCompleted(bool Result)
        {
            // The cursor is reset on both success and failure.
            System.Windows.Input.Mouse.OverrideCursor = null;
            if (Result)
            {
                prgvar.PdfView(tpar.pdffilename, false);
            }
            else
            {
                MessageBox.Show("Nem lehetett listát készíteni!");
            }
        }

        private void btnall_Click(object sender, RoutedEventArgs e)
        {

            List<kinekkelfelszolito> partnerek = dgItemsb.ItemsSource as List<kinekkelfelszolito>;
            if (partnerek == null) return;
            sablon sablon = sablonnev.SelectedItem as sablon;
            List<string> pdfsorok = new List<string>();


            // Without partners or a template the loop is skipped, pdfsorok stays empty and no
            // merge happens.
            if (partnerek.Count() > 0 && sablon != null)
            {
                if (MessageBox.Show("Biztos létrehozod a kiválaszott ügyfeleknek a felszólítást ?", "Üzenet", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;


                tpar.listakod = 121;
                tpar.output = (short)cbListatip.SelectedIndex;
                tpar.pdfoldaltip = cbOldaltip.SelectedIndex;
                tpar.pdffont = betutipcombo.SelectedIndex;
                tpar.templatefilename = sablon.filenev;
                // One fetch serves all partners; the loop filters it per partnerid.
                sorok = dbclient.Getallegyenlegkozlo(fszamok, cbvevok.SelectedIndex == 0 ? true : false, datumtol.SelectedDate ?? DateTime.Today);
                foreach (kinekkelfelszolito item in partnerek)
                {


                    dbclient.Egypartnerkiolvas(dbclient.wkdc, item.partnerid, ref tpar.ados);
                    tpar.gid = Guid.NewGuid();
                    tpar.pdffilename = prgvar.DokDirCeg + tpar.gid.ToString() + ".pdf";
                    tpar.viszonydat = datumtol.SelectedDate ?? DateTime.Today;
                    tpar.adatok = sorok.Where(x => x.partnerid == item.partnerid).ToList();
                    tpar.tip = 1;

                    // Partners with no rows are skipped silently and get no file.
                    if (tpar.adatok.Count() > 0)
                    {
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                        // A failed partner shows a message with its name, and the loop continues
                        // with the next one.
                        if (dbclient.TemplateFeldolgoz(ref tpar)) pdfsorok.Add(tpar.pdffilename);
                        else MessageBox.Show("Nem lehetett listát készíteni!\r\n" + item.nev);
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }

                }
            }

            if (pdfsorok.Count() > 0)
            {
                TPDFReport comben = new TPDFReport(strproc.PdfDllPath(), false);
                // The merged name depends only on list code 121 and the user id, for example
                // "t121u7.pdf", so a later run by the same user writes to the same path.
                comben.fname = prgvar.PdfListDir + "t" + ((short)121) + "u" + prgvar.Aktuseradat.kruserid + ".pdf";
                foreach (string s in pdfsorok)
                {
                    comben.PDF.AddToFileList("", s);
                }
                comben.PDF.MergeFileListFast("", comben.fname);
                // Clears the PDF object's file list after the merge.
                comben.PDF.ClearFileList("");

                prgvar.PdfView(comben.fname, false);
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            kinekkelfelszolito kinek = dgItemsb.SelectedItem as kinekkelfelszolito;
            if (kinek != null)
            {
                // Passes the value returned by GetAdoszam for the selected partner to
                // prgvar.Getceginfo.
                string adoszam = dbclient.GetAdoszam(kinek.partnerid);
                prgvar.Getceginfo(adoszam);
            }
        }
    }
}
