/*
 * A WPF user control that lists the active period's declaration forms and offers to download and
 * import newer form packages from a remote service for each year the period spans. It also imports
 * local .aix, .xps or .nav files and exports declaration data, and it can edit parameters, edit
 * rows or delete a form's recorded data. Every handler shares the one kontirdataprovider in
 * dbclient and reads the period from prgvar.Aktidoszak. On Loaded the grid is filled first, then
 * the update check runs, and every successful import or delete refills the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ionic.Zip;

namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for navnak.xaml
    /// </summary>
    public partial class navnak : UserControl
    {
        /// <summary>
        /// The single data access object that every handler below uses.
        /// </summary>
        kontirdataprovider dbclient;

        public navnak()
        {
            this.dbclient = new kontirdataprovider();
            
            this.InitializeComponent();

            // The grid fill and the update check run on Loaded rather than in the constructor. WPF
            // can raise Loaded again if the control is reloaded, so the check may repeat.
            this.Loaded +=new System.Windows.RoutedEventHandler(navnak_Loaded);
        }

        private void navnak_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid is filled before the update check, so the list is already visible while the
            // check's dialogs are shown.
            dgitemsfrissit();
            letoltfrissites();
        }

        private void dgitemsfrissit()
        {
            this.dgItems.ItemsSource = dbclient.GetAktBevallasok(prgvar.Aktidoszak.idoszak_azonosito);
            // Handlers that act on a row read SelectedItem and return when it is null.
            this.dgItems.SelectedIndex = 0;
        }

        private void letoltfrissites()
        {
            // The try wraps the whole year loop, so an exception in any year ends the check for
            // all remaining years.
            try
            {
                int yearfrom = prgvar.Aktidoszak.idoszak_kezdete.Year;
                // An open-ended period runs up to the current year. For example, a period that
                // starts in year Y and ends in Y+2 gives three passes of the loop.
                int yearto = (prgvar.Aktidoszak.idoszak_vege.HasValue) ? prgvar.Aktidoszak.idoszak_vege.GetValueOrDefault().Year : DateTime.Today.Year;

                for (int i = yearfrom; i <= yearto; i++)
                {
                    string errmess = string.Empty;

                    DateTime tavdate = DateTime.MinValue;
                    // The wait cursor is restored when the using block disposes the override, even
                    // if the service call throws.
                    using (StackedCursorOverride tmp = new StackedCursorOverride(Cursors.Wait))
                    {
                        // The returned remote timestamp is compared with the local one below. Text
                        // placed in errmess is shown in the offer popup.
                        tavdate = dbclient.FrissitInfoService(2, i, ref errmess, 0);
                    }

                    // Max over nullable dates yields null when no local form rows have hasznalt
                    // equal to this year. In that case MinValue is substituted, so any later
                    // remote timestamp triggers the offer.
                    DateTime? localdate = dbclient.wkdc.apeh_nyt.Where(x => x.hasznalt == i).Max(x => x.nyomtip_friss);
                    if (!localdate.HasValue)
                        localdate = DateTime.MinValue;

                    if (tavdate > localdate)
                    {
                        rtfPopup popup = new rtfPopup(errmess, string.Format("{0} évben új nyomtatványok jelentek meg, szeretné letölteni?",i));
                        if (popup.ShowDialog() == true)
                        {
                            string filename = string.Empty;
                            // Only a zero return counts as a successful download, and filename
                            // receives the archive's path by ref.
                            if (dbclient.FileDownLoadService(2, i, ref filename) == 0)
                            {
                                bool result = true;
                                string errmess2 = string.Empty;

                                // The archive is unpacked into a fixed "uzip" folder under the TMP
                                // environment folder.
                                string tmpfoldername = strproc.Teljesutvonal(Environment.GetEnvironmentVariable("TMP")) + "uzip";

                                using (ZipFile zipfile = ZipFile.Read(filename))
                                {
                                    if (!System.IO.Directory.Exists(tmpfoldername))
                                        System.IO.Directory.CreateDirectory(tmpfoldername);
                                    // OverwriteSilently replaces any same-named files already in
                                    // the folder instead of failing on them.
                                    zipfile.ExtractAll(tmpfoldername, ExtractExistingFileAction.OverwriteSilently);
                                }

                                // GetFiles is not recursive, so only top-level files are
                                // processed. Files that are neither .aix nor .xps are ignored.
                                foreach (string f in System.IO.Directory.GetFiles(tmpfoldername))
                                {
                                    string ext = System.IO.Path.GetExtension(f).ToLower();
                                    if (ext == ".aix")
                                    {
                                        using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                                        {
                                            // The result is combined with &=, so one failed file
                                            // makes the whole import fail while the remaining
                                            // files are still loaded. errmess2 is shared by all
                                            // calls.
                                            result &= dbclient.AnynetBetolt(f, ref errmess2);
                                        }
                                    }
                                    if (ext == ".xps")
                                    {
                                        using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                                        {
                                            result &= dbclient.AixConvertAndImport(f, ref errmess2);
                                        }
                                    }
                                }

                                // Directory.Delete without recursion needs an empty folder, so the
                                // folder is cleared first. This cleanup is skipped if anything
                                // above throws.
                                strproc.ClearFolder(tmpfoldername);
                                if (System.IO.Directory.Exists(tmpfoldername))
                                    System.IO.Directory.Delete(tmpfoldername);
                                if (System.IO.File.Exists(filename))
                                    System.IO.File.Delete(filename);

                                if (result)
                                {
                                    MessageBox.Show("Sikeres importálás!");
                                    // The grid is refilled so that newly imported forms appear.
                                    dgitemsfrissit();
                                }
                                else
                                {
                                    MessageBox.Show("Hiba történt az importálás alatt: " + errmess2);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hiba történt a frissítés ellenőrzésekor!" + Environment.NewLine + ex.Message);
            }
        }

        private void btnimport_Click(object sender, RoutedEventArgs e)
        {
            bool result = true;
            string errmess1 = string.Empty;
            Microsoft.Win32.FileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = "NAV nyomtatvány (*.aix)|*.aix|NAV nyomtatvány (*.xps)|*.xps|NAV gyűjtőfájl (*.nav)|*.nav";
            if (dlg.ShowDialog() == true)
            {
                string exten = System.IO.Path.GetExtension(dlg.FileName).ToLower();
                string processfilename = dlg.FileName;

                // A converted .xps continues as .aix, using the converter's output path (the input
                // name plus ".xml"). If conversion fails, exten stays ".xps", so neither load
                // branch runs and the error is shown.
                if (exten == ".xps")
                {
                    if (dbclient.AnyFileConvert(dlg.FileName))
                    {
                        exten = ".aix";
                        processfilename = dlg.FileName + ".xml";
                    }
                    else
                    {
                        errmess1 = "Hiba XPS aix convertálásakor";
                        result = false;
                    }
                }

                if (exten == ".aix")
                {
                    using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                    {
                        // The result is assigned rather than combined, so it reflects only this
                        // load.
                        result = this.dbclient.AnynetBetolt(processfilename, ref errmess1);
                    }
                }

                if (exten == ".nav")
                {
                    using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                    {
                        result = this.dbclient.NavcsvBetolt(processfilename, ref errmess1);
                    }
                }

                if (result)
                {
                    MessageBox.Show("Sikeres importálás!");
                    dgitemsfrissit();
                }
                else
                {
                    MessageBox.Show("Hiba történt az importálás alatt: " + errmess1);
                }
            }
        }

        /// <summary>
        /// Acts as a gate for sending and editing. It returns true at once when there is nothing to
        /// review, closing the dialog that was never shown. Otherwise it returns the dialog's
        /// result, with null treated as false.
        /// </summary>
        private bool Kellafafigyu()
        {
            afafigyu dlg = new afafigyu();
            dlg.Owner = Application.Current.MainWindow;

            dlg.afafigyudisplay = dbclient.afafigyuhoz(prgvar.Aktidoszak.idoszak_azonosito);

            if (dlg.afafigyudisplay.Count() == 0)
            {
                dlg.Close();
                return true;
            }

            dlg.ShowDialog();
            // A dialog closed without setting DialogResult counts as a refusal.
            return dlg.DialogResult.GetValueOrDefault();
        }

        private void btnfelad_Click(object sender, RoutedEventArgs e)
        {
            // The review gate runs before the selection check, so it can appear even when no row
            // is selected.
            if (!Kellafafigyu())
                return;

            apeh_nyt akt = this.dgItems.SelectedItem as apeh_nyt;
            if (akt == null)
                return;

            // The part after the first four characters decides the branch. For example, "12ABÁNYK"
            // gives "ÁNYK", so a message naming "12AB" is shown and nothing is sent. An identifier
            // shorter than four characters makes Substring throw.
            if (akt.nyomtip_azon.Substring(4).ToUpper() == "ÁNYK")
                MessageBox.Show("NAV nyomtatvány(" + akt.nyomtip_azon +
                    ") feladására nem alkalmas, mivel nem előzetesen kitöltött nyomtatvány, a " + akt.nyomtip_azon.Substring(0, 4) +
                        " nyomtatvány előzetesen kitöltött változatának (pl.:XA...) felhasználásával lehet XML-KÖNYVELÉS feladást végezni!");

            else
            {

                bevallashozdatumbeker dlg = new bevallashozdatumbeker();
                dlg.Owner = Application.Current.MainWindow;
                dlg.nynev = akt.nyomtip_azon;
                dlg.iid = prgvar.Aktidoszak.idoszak_azonosito;

                dlg.ShowDialog();
                if (dlg.DialogResult.GetValueOrDefault())
                {
                    bool result = true;
                    string hibaszoveg = string.Empty;

                    // If a date picker is left empty, GetValueOrDefault gives DateTime.MinValue.
                    DateTime datumtol = dlg.datumtol.SelectedDate.GetValueOrDefault();
                    DateTime datumig = dlg.datumig.SelectedDate.GetValueOrDefault();
                    string fnev = dlg.fnev.Text;

                    using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                    {
                        // The whole active period object is passed along with the chosen range and
                        // name. hibaszoveg collects the error text for the popup.
                        result = this.dbclient.Navabevjavaxmlfelad(akt.nyomtip_azon, datumtol, datumig, fnev, prgvar.Aktidoszak, ref hibaszoveg);
                    }
                    
                    if (result)
                    {
                        MessageBox.Show("NAV bevallás fájlok exportálása megtörtént! (Send adminisztratív alkalmazásban elérhető!)");
                    }
                    else
                    {
                        errorPopup ep = new errorPopup(hibaszoveg, "Hiba XML export közben!");
                        ep.ShowDialog();
                    }
                }
            }
        }

        private void btnparam_Click(object sender, RoutedEventArgs e)
        {
            apeh_nyt akt = this.dgItems.SelectedItem as apeh_nyt;
            if (akt == null)
                return;

            // Unlike sending and editing, the parameter dialog opens without the review gate.
            navparameterek dlg = new navparameterek();
            dlg.Owner = Application.Current.MainWindow;
            dlg.nynev = akt.nyomtip_azon;
            dlg.ShowDialog();
        }

        private void btnexport_Click(object sender, RoutedEventArgs e)
        {
            apeh_nyt akt = this.dgItems.SelectedItem as apeh_nyt;
            if (akt == null)
                return;

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = ".csv fájlok|*.csv";
            if (dlg.ShowDialog() == true)
            {
                bool result = true;
                // The first two characters of the form identifier are parsed as the year value.
                // For example, "21ABC" gives 21. Non-numeric characters make Convert throw, and
                // this handler does not catch it.
                short evf = Convert.ToInt16(akt.nyomtip_azon.Substring(0, 2));
                string erm = String.Empty;

                string[] tablalista = new string[5] {
                     "apeh_export","apeh_ael","apeh_blok","apeh_nyt","apeh_param"
                };

                using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                {
                    // The listed tables, the "ÁM" argument and the year value are passed with the
                    // chosen file path. erm receives the error text for the popup.
                    result = this.dbclient.NAVParam2Xml(tablalista, dlg.FileName, "ÁM", evf, ref erm);
                }

                if (result)
                {
                    MessageBox.Show("Exportálás sikeresen befejeződött!");
                }
                else
                {
                    errorPopup popup = new errorPopup(erm, "Hiba exportálás közben!");
                    popup.ShowDialog();
                }
            }
        }

        private void btnmodi_Click(object sender, RoutedEventArgs e)
        {
            if (!Kellafafigyu())
                return;

            apeh_nyt akt = this.dgItems.SelectedItem as apeh_nyt;
            if (akt == null)
                return;

            // The editing dialog only needs the form identifier of the selected row.
            navelllista dlg = new navelllista();
            dlg.Owner = Application.Current.MainWindow;
            dlg.nynev = akt.nyomtip_azon;
            dlg.ShowDialog();
        }

        private void btndel_Click(object sender, RoutedEventArgs e)
        {
            apeh_nyt akt = this.dgItems.SelectedItem as apeh_nyt;
            if (akt == null)
                return;

            // Deletion proceeds only when the user answers OK.
            if (MessageBox.Show("Biztosan törli a bevallás összes rögzített adatát?", "Törlés", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                bool result = false;
                using (StackedCursorOverride tmpcover = new StackedCursorOverride(Cursors.Wait))
                {
                    // All recorded data is deleted by form identifier. The grid is refilled only
                    // when the call reports success.
                    result = dbclient.BevallasTorol(akt.nyomtip_azon);
                }

                if (!result)
                {
                    MessageBox.Show("A művelet sikertelen!");
                }
                else
                {
                    MessageBox.Show("A művelet befejeződött!");
                    dgitemsfrissit();
                }
            }
        }
    }
}
