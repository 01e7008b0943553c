/*
 * A user control for OBR declarations. It lists the imkombinacio rows, offers newer OBR
 * descriptions from a service when the stored stamp is older, and imports OBR XML files. It also
 * exports a declaration for a chosen combination and date range, writes parameter tables to XML
 * and opens the parameter editor. On load it fills the grid first and only then runs the download
 * check, so existing rows show even if the download is refused or fails. Both import paths call
 * dgitemsfrissit after success so that the grid reflects the new data. All database work goes
 * through the one kontirdataprovider created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Ionic.Zip;
using kontirdotnet.tools;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for obrbevallasaok.xaml
    /// </summary>
    public partial class obrbevallasaok : UserControl
    {
        /// <summary>
        /// Shared by every handler below.
        /// </summary>
        private kontirdataprovider dbclient = null;

        public obrbevallasaok()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();

            // Data loading waits for Loaded, so the download question appears only once the
            // control is shown.
            this.Loaded += new RoutedEventHandler(obrbevallasaok_Loaded);
        }

        void obrbevallasaok_Loaded(object sender, RoutedEventArgs e)
        {
            dgitemsfrissit();
            letoltfrissites();
        }

        /// <summary>
        /// Reloads all combinations ordered by imvalltip in a short-lived context. ToList
        /// materialises them before the context is disposed, because the grid enumerates its source
        /// later.
        /// </summary>
        private void dgitemsfrissit()
        {
            using (kontirdataEntities jet = new kontirdataEntities(prgvar.EFConnectionString))
            {
                dgItems.ItemsSource = jet.imkombinacio.OrderBy(x => x.imvalltip).ToList();
            }
            // Preselects the first row so that btnfelad and btnparamm have a combination without a
            // click. They still return early when nothing is selected.
            dgItems.SelectedIndex = 0;
        }

        /// <summary>
        /// Asks the info service (with 4 and the active period's year) for the newest publication
        /// time and a description text. It compares that time with the obrfrissules date kept in
        /// the company parameter string. Only when the service time is newer and the user agrees
        /// does it download the zip, extract it to a temp folder and import each .xml file. It then
        /// cleans up and, if every import succeeded, stores the new time. Any exception ends the
        /// whole run with one message box.
        /// </summary>
        private void letoltfrissites()
        {
            try
            {
                string jsonresultkod = string.Empty;
                DateTime chtimenewest = DateTime.MinValue;
                //azt kell csinálni, hogy elkérjük a letöltési linket. Ha marad a régi, akkor nem kell semmit sem csinálni.
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    // jsonresultkod is filled by reference and later becomes the text of the
                    // confirmation popup.
                    chtimenewest = dbclient.FrissitInfoService(4, prgvar.Aktidoszak.idoszak_kezdete.Year, ref jsonresultkod, 0);
                }
                string berlet_azon = dbclient.GetCegadatok();
                // A missing obrfrissules entry defaults to DateTime.MinValue, so on the first run
                // any later service time is offered. If the service also returns MinValue, nothing
                // is offered.
                if (chtimenewest > strproc.FindDateParam(berlet_azon, "obrfrissules", DateTime.MinValue))
                {
                    if (new rtfPopup(jsonresultkod, String.Format("A(z) {0} évhez új OBR leírások érhetők el! Töltsem le?", prgvar.Aktidoszak.idoszak_kezdete.Year)).ShowDialog() == true)
                    {
                        string filename = string.Empty;
                        int resultkod1 = dbclient.FileDownLoadService(4, prgvar.Aktidoszak.idoszak_kezdete.Year, ref filename, null);
                        // A non-zero result code skips the import without a message and leaves the
                        // stored date unchanged, so the offer comes back on the next load.
                        if (resultkod1 == 0)
                        {
                            // importstat starts true and is combined with each file's result, so
                            // one failed file marks the whole update as failed. soha is passed by
                            // reference to each load and is shown on failure.
                            bool importstat = true;
                            string soha = string.Empty;

                            //kicsomagolom egy erre létrehozott folderbe és importálom
                            string tempfoldvilag = strproc.Teljesutvonal(System.Environment.GetEnvironmentVariable("TEMP")) + @"tmpobrfrissites\";
                            using (ZipFile zip = ZipFile.Read(filename))
                            {
                                if (!Directory.Exists(tempfoldvilag)) { Directory.CreateDirectory(tempfoldvilag); }
                                // OverwriteSilently replaces files of the same name already
                                // sitting in the temp folder instead of throwing.
                                zip.ExtractAll(tempfoldvilag, ExtractExistingFileAction.OverwriteSilently);
                            }
                            foreach (string file in Directory.GetFiles(tempfoldvilag))
                            {
                                // The extension is lowered before comparing, so .XML loads as
                                // well.
                                string fileextlower = System.IO.Path.GetExtension(file).ToLower();
                                if (fileextlower == ".xml")
                                {
                                    using (new StackedCursorOverride(Cursors.Wait))
                                    {
                                        // The non-short-circuit & still runs ObrnetBetolt for
                                        // every later file after one has failed. With && the
                                        // remaining files would be skipped.
                                        importstat = importstat & dbclient.ObrnetBetolt(file, ref soha);
                                    }
                                }
                            }
                            //folder ürítés!
                            strproc.ClearFolder(tempfoldvilag);
                            // Directory.Delete without the recursive flag throws if anything is
                            // left in the folder, and that exception lands in the catch below.
                            if (Directory.Exists(tempfoldvilag)) { Directory.Delete(tempfoldvilag); }
                            if (File.Exists(filename)) { File.Delete(filename); }

                            if (importstat)
                            {
                                // The service time is written into berlet_azon by reference and
                                // saved only after a fully successful import. A failed import is
                                // therefore offered again next time.
                                strproc.SetDatumParam(ref berlet_azon, "obrfrissules", chtimenewest);
                                dbclient.SaveCegParam(berlet_azon);
                                MessageBox.Show("Sikeres OBR frissítés!");
                                dgitemsfrissit();
                            }
                            else
                            {
                                MessageBox.Show("Sikertelen OBR frissítés!" + soha);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hiba futási időben!" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Loads one user-picked XML file through the same ObrnetBetolt used by the download path,
        /// then refreshes the grid on success.
        /// </summary>
        private void btnimport_Click(object sender, RoutedEventArgs e)
        {
            bool result = true;
            string sz = string.Empty;
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "OBR leírás (XML)|*.xml";
            if (dlg.ShowDialog() == true)
            {
                string fileextlower = System.IO.Path.GetExtension(dlg.FileName).ToLower();
                string filename = dlg.FileName;
                if (fileextlower == ".xml")
                {
                    using (new StackedCursorOverride(Cursors.Wait))
                    {
                        result = dbclient.ObrnetBetolt(filename, ref sz);
                    }

                }
                if (result)
                {
                    MessageBox.Show("Sikeres OBR import!");
                    dgitemsfrissit();
                }
                else
                {
                    MessageBox.Show("Sikertelen OBR import!" + sz);
                }
            }
        }

        private bool Kellafafigyu()
        {
            afafigyu af = new afafigyu();
            af.Owner = Application.Current.MainWindow;
            af.afafigyudisplay = dbclient.afafigyuhoz(prgvar.Aktidoszak.idoszak_azonosito);
            if (af.afafigyudisplay.Count() == 0)
            {
                af.Close();
                return true;
            }
            else
            {
                af.ShowDialog();
                return af.DialogResult.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Opens the date dialog for the selected combination, passing kombinaciokod as the
        /// file-name base, imvalltip as the display name and the active period id. Only an OK
        /// result starts the export.
        /// </summary>
        private void btnfelad_Click(object sender, RoutedEventArgs e)
        {
            imkombinacio cmbcomb = dgItems.SelectedItem as imkombinacio;
            if (cmbcomb == null) return;
            obrbevallashozdatumbeker adatbeker = new obrbevallashozdatumbeker();
            adatbeker.Owner = Application.Current.MainWindow;
            adatbeker.nynev = cmbcomb.kombinaciokod;
            adatbeker.nydisplaynev = cmbcomb.imvalltip;
            adatbeker.iid = prgvar.Aktidoszak.idoszak_azonosito;
            adatbeker.ShowDialog();
            if (adatbeker.DialogResult.GetValueOrDefault())
            {
                bool retstat = true;
                string tst = string.Empty;
                // An unset date becomes DateTime.MinValue. The dialog's OK path already refuses
                // empty dates, so this is only a fallback.
                DateTime datumtol = (adatbeker.datumtol.SelectedDate != null) ? adatbeker.datumtol.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
                DateTime datumig = (adatbeker.datumig.SelectedDate != null) ? adatbeker.datumig.SelectedDate.GetValueOrDefault() : DateTime.MinValue;
                string filnev = adatbeker.fnev.Text;

                using (new StackedCursorOverride(Cursors.Wait))
                {
                    // The target path is the dialog's fnev text, which the dialog either built or
                    // got from the user's save dialog.
                    retstat = dbclient.Obrxmlfelad(cmbcomb.kombinaciokod, datumtol, datumig, filnev, prgvar.Aktidoszak, ref tst);
                }
                if (retstat)
                {
                    MessageBox.Show("Sikeres OBR export!");
                }
                else
                {
                    // Failure details collected in tst are shown in errorPopup rather than in a
                    // plain message box.
                    errorPopup ep = new errorPopup(tst, "Hiba az obr exportálása közben!");
                    ep.ShowDialog();
                }
            }
        }

        private void btnparam_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnexport_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "Xml fájl|*.Xml";
            if (dlg.ShowDialog() == true)
            {
                bool retstat = true;
                string sz = string.Empty;
                // These four table names, together with the name obrnet_param, are what
                // OBRParam2Xml writes to the chosen file.
                string[] colnames = new string[] { "imkombinacio", "imbevallas", "imkepletek", "imelemek" };
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    retstat = dbclient.OBRParam2Xml(colnames, dlg.FileName, "obrnet_param", ref sz);
                }
                if (retstat)
                {
                    MessageBox.Show("Sikeres OBR paraméterek export!");
                }
                else
                {
                    errorPopup ep = new errorPopup(sz, "Hiba az obr paraméterek exportálása közben!");
                    ep.ShowDialog();
                }
            }
        }

        private void btnparamm_Click(object sender, RoutedEventArgs e)
        {
            imkombinacio cmbcomb = dgItems.SelectedItem as imkombinacio;
            if (cmbcomb == null) return;
            obrparams adatbeker = new obrparams();
            adatbeker.Owner = Application.Current.MainWindow;
            adatbeker.kombinacio = cmbcomb;
            // merleg is true only when btnparamm raised the click. Any other button wired to this
            // handler opens the same obrparams window with false.
            adatbeker.merleg = (sender == btnparamm);
            adatbeker.ShowDialog();
        }
    }
}
