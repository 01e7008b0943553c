/*
 * Lets the user produce Excel-based lists from stored list processes (kexfej rows), filtered by a
 * date range and three analytic dimensions, and maintain those processes. On load the control
 * hands its single kontirdataprovider to the six range pickers and fills them from
 * GetAllFelbonttip, using the first and last names as defaults. It then fills the process combo
 * and runs an update check. The three dimension combos share one handler that shows the range
 * pickers and the active-only boxes, and Controlbol gathers all control state into a Listaparams
 * for btnlista_Click. After an add, edit, delete, copy or import succeeds, DropdownTolt reloads
 * the process list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using kontirdotnet.usercontrols;

using Microsoft.Win32;

using TextBox;

using Cursors = System.Windows.Input.Cursors;
using MessageBox = System.Windows.MessageBox;

namespace kontirdotnet.listak
{
    /// <summary>
    ///     Interaction logic for excellista.xaml
    /// </summary>
    public partial class excellista : UserControl
    {
        /// <summary>
        /// Used by every handler and passed to the six range controls on load, so all queries go
        /// through this one provider instance.
        /// </summary>
        private readonly kontirdataprovider dbclient;
        /// <summary>
        /// Work numbers (type 0), loaded once in Loaded and used as the lookup list of both
        /// munkaszam range controls.
        /// </summary>
        private List<felbonttipkhp> munkaszamok;

        /// <summary>
        /// Types 1 and 2 of GetAllFelbonttip, each shared by its from and to range controls.
        /// </summary>
        private List<felbonttipkhp> koltseghelyek;
        private List<felbonttipkhp> koltsegviselok;

        public excellista()
        {
            dbclient = new kontirdataprovider();

            InitializeComponent();

            // Loading is deferred to Loaded, so the database queries and the update check run when
            // the control is shown rather than when it is constructed.
            Loaded += excellista_Loaded;
        }


        private void excellista_Loaded(object sender, RoutedEventArgs e)
        {
            munkaszamtol.dbclient = dbclient;
            munkaszamig.dbclient = dbclient;

            koltseghelytol.dbclient = dbclient;
            koltseghelyig.dbclient = dbclient;

            koltsegviselotol.dbclient = dbclient;
            koltsegviseloig.dbclient = dbclient;

            datumtol.SelectedDate = prgvar.Aktidoszak.idoszak_kezdete;
            datumig.SelectedDate = prgvar.Aktidoszak.idoszak_vege;

            // Attached to the inner picker of datumtol, so only start date changes re-run the
            // visibility refresh; end date changes trigger nothing.
            datumtol.datum.SelectedDateChanged += datumtol_SelectedDateChanged;

            // All three dimension combos share one handler, which branches on the sender.
            cbmunkaszamok.SelectionChanged += cbmunkaszamok_SelectionChanged;
            cbkoltseghelyek.SelectionChanged += cbmunkaszamok_SelectionChanged;
            cbkoltsegviselok.SelectionChanged += cbmunkaszamok_SelectionChanged;

            cbtipus.SelectionChanged += cbtipus_SelectionChanged;


            munkaszamok = dbclient.GetAllFelbonttip(0); // összes munkaszám lekérése
            munkaszamtol.tukor = munkaszamok;
            munkaszamig.tukor = munkaszamok;
            // An empty list leaves the range texts unchanged; otherwise the default range spans
            // the whole list, e.g. names A, B, C give from A to C.
            if (munkaszamok.Count() != 0)
            {
                munkaszamtol.Text = munkaszamok.First().fbontnev;
                munkaszamig.Text = munkaszamok.Last().fbontnev;
            }

            koltseghelyek = dbclient.GetAllFelbonttip(1); // összes kszföbölt lekérése
            koltseghelytol.tukor = koltseghelyek;
            koltseghelyig.tukor = koltseghelyek;
            if (koltseghelyek.Count() != 0)
            {
                koltseghelytol.Text = koltseghelyek.First().fbontnev;
                koltseghelyig.Text = koltseghelyek.Last().fbontnev;
            }

            koltsegviselok = dbclient.GetAllFelbonttip(2); // összes költségviselő lekérése
            koltsegviselotol.tukor = koltsegviselok;
            koltsegviseloig.tukor = koltsegviselok;
            if (koltsegviselok.Count() != 0)
            {
                koltsegviselotol.Text = koltsegviselok.First().fbontnev;
                koltsegviseloig.Text = koltsegviselok.Last().fbontnev;
            }

            // Called with null arguments to set the initial visibility of the range and checkbox
            // controls before any user selection.
            datumtol_SelectedDateChanged(null, null);
            DropdownTolt();

            // A null sender marks this as the automatic check, so the update popup appears only
            // when the server reports something newer than the local version.
            btndownload_Click(null, null);
        }


        private void cbtipus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var exc = cbtipus.SelectedItem as kexfej;
            if (exc == null) return;
            // Only processes whose code is exc followed by their own id, e.g. id 12 with code
            // exc12, show the new, edit, delete and parameter buttons; any other entry hides all
            // four, including the new button.
            var rw = exc.kexfejkod == "exc"+exc.kexfejid.ToString();
            btnnwe.Visibility = prgvar.BooleanToVisibility(rw);
            btnmodi.Visibility = prgvar.BooleanToVisibility(rw);
            btntor.Visibility = prgvar.BooleanToVisibility(rw);
            btnpar.Visibility = prgvar.BooleanToVisibility(rw);
           
        }

        private void DropdownTolt()
        {
            cbtipus.ItemsSource = dbclient.GetAllKexfej();
            cbtipus.DisplayMemberPath = "megnevezes";
            // If ItemsSource is empty or not a List<kexfej>, nothing is selected; otherwise
            // selecting index 0 runs cbtipus_SelectionChanged and updates the buttons.
            if (((cbtipus.ItemsSource as List<kexfej>)??new List<kexfej>()).Count() >0) cbtipus.SelectedIndex = 0;
        }

        private void datumtol_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A missing start date falls back to today for the period lookup.
            var idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            var ktgv = strproc.FindBooleanParam(idoszak.hpparam, prgvar.paramnevek[80], false);
            var kthely = strproc.FindBooleanParam(idoszak.hpparam, prgvar.paramnevek[81], false);
            var mszam = strproc.FindBooleanParam(idoszak.hpparam, prgvar.paramnevek[82], false);

           

            // Each combo is passed as the sender in turn, so the shared handler refreshes all
            // three groups.
            cbmunkaszamok_SelectionChanged(cbmunkaszamok, null);
            cbmunkaszamok_SelectionChanged(cbkoltseghelyek, null);
            cbmunkaszamok_SelectionChanged(cbkoltsegviselok, null);
        }

        private void cbmunkaszamok_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
                // munkaszám
                if (sender == cbmunkaszamok)
                {
                    // Index 1 is the only choice that shows the from/to range; index 0 or -1 hides
                    // both the range and the active-only checkbox, and any index above 1 shows
                    // just the checkbox, e.g. index 2.
                    munkaszamtol.Visibility = prgvar.BooleanToVisibility(cbmunkaszamok.SelectedIndex == 1);
                    munkaszamig.Visibility = prgvar.BooleanToVisibility(cbmunkaszamok.SelectedIndex == 1);

                cbCsakazaktivmunkaszam.Visibility = prgvar.BooleanToVisibility(cbmunkaszamok.SelectedIndex > 0);

            }

                // kszföbölt
                if (sender == cbkoltseghelyek)
                {
                    koltseghelytol.Visibility = prgvar.BooleanToVisibility(cbkoltseghelyek.SelectedIndex == 1);
                    koltseghelyig.Visibility = prgvar.BooleanToVisibility(cbkoltseghelyek.SelectedIndex == 1);
                cbCsakazaktivkoltseghely.Visibility = prgvar.BooleanToVisibility(cbkoltseghelyek.SelectedIndex > 0);
            }

                // költségviselő
                if (sender == cbkoltsegviselok)
                {
                    koltsegviselotol.Visibility = prgvar.BooleanToVisibility(cbkoltsegviselok.SelectedIndex == 1);
                    koltsegviseloig.Visibility = prgvar.BooleanToVisibility(cbkoltsegviselok.SelectedIndex == 1);
                cbCsakazaktivkoltsegvisel.Visibility = prgvar.BooleanToVisibility(cbkoltsegviselok.SelectedIndex > 0);
            }

                Csoportositasdropdowntolt();

            
        }

        private void Csoportositasdropdowntolt()
        {
        }

        private void Controlbol(ref Listaparams par)
        {
            // 122 is the same list code the selection dialog receives in btnexcelkijelol_Click.
            par.listakod = 122;
            // Missing dates become today here, though btnlista_Click rejects them before calling.
            par.datumtol = datumtol.SelectedDate ?? DateTime.Today;
            par.datumig = datumig.SelectedDate ?? DateTime.Today;

            var idoszak = dbclient.GetIdoszak(datumtol.SelectedDate ?? DateTime.Today);
            par.idoszak_azonosito = idoszak.idoszak_azonosito;

            // The raw combo index is stored as the type, so the order returned by GetAllKexfej
            // matters; with no selection it is -1.
            par.tipus = (short) cbtipus.SelectedIndex;
            // With no selection a new kexfej is passed; btnlista_Click rejects a kexfejid of 0.
            par.kfej = (cbtipus.SelectedItem as kexfej) ?? new kexfej();

            // Index 0 of each dimension combo means the dimension is not requested; the index
            // itself is also passed as the type below.
            par.kvkell = cbkoltsegviselok.SelectedIndex != 0;
            par.khkell = cbkoltseghelyek.SelectedIndex != 0;
            par.mkell = cbmunkaszamok.SelectedIndex != 0;

            par.kvtipus = (short) cbkoltsegviselok.SelectedIndex;
            par.khtipus = (short) cbkoltseghelyek.SelectedIndex;
            par.mtipus = (short) cbmunkaszamok.SelectedIndex;

            // Range texts are copied even when their pickers are hidden, so they carry the
            // load-time defaults or the last typed values.
            par.munkszamtol = munkaszamtol.Text;
            par.munkszamig = munkaszamig.Text;
            par.koltseghelytol = koltseghelytol.Text;
            par.koltseghelyig = koltseghelyig.Text;
            par.koltsegviselotol = koltsegviselotol.Text;
            par.koltsegviseloig = koltsegviseloig.Text;


            // Net mode is on when the period's integer parameter is 0, or is missing, since 0 is
            // the fallback.
            par.netto = strproc.FindIntegerParam(idoszak.hpparam, prgvar.paramnevek[99], 0) == 0;

            // An unchecked or indeterminate box gives false.
            par.nemaktivmkell = cbCsakazaktivmunkaszam.IsChecked == true;
            par.nemaktivkhkell = cbCsakazaktivkoltseghely.IsChecked == true;
            par.nemaktivkvkell = cbCsakazaktivkoltsegvisel.IsChecked == true;
        }

        private void btnlista_Click(object sender, RoutedEventArgs e)
        {
            var d1 = datumtol.SelectedDate ?? DateTime.MinValue;
            var idoszak = dbclient.GetIdoszak(d1);
            // An empty picker is detected through the DateTime.MinValue fallback.
            if (d1 == DateTime.MinValue)
            {
                MessageBox.Show("Adjon meg kezdő dátumot!");
                return;
            }

            var d2 = datumig.SelectedDate ?? DateTime.MinValue;
            if (d2 == DateTime.MinValue)
            {
                MessageBox.Show("Adjon meg záró dátumot!");
                return;
            }

            var par = new Listaparams();
            Controlbol(ref par);
            if (par.kfej.kexfejid == 0)
            {
                MessageBox.Show("Válasszon listafolyamatot!");
                return;
            }

            // The template path is the company template folder and the process template name
            // joined by plain string concatenation.
            if (!File.Exists(prgvar.TemplatePathCeg() + par.kfej.exc_sablonnev))
            {
                MessageBox.Show("A folyamathoz sablonfájl szükséges!");
                return;
            }

            var eredm = false;
            // The wait cursor is restored when the using block ends, even if the export throws.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                eredm = dbclient.excellistakieretekel(ref par);
            }

            // On success the file named in pdffilename is opened; on failure the provider's
            // message in par.err is shown.
            if (eredm)
            {
              
                prgvar.CsvView(par.pdffilename);
            }
            else
            {
                MessageBox.Show("Változat mentési hiba!" + Environment.NewLine + par.err);
            }

        }

        private void btnexcelkijelol_Click(object sender, RoutedEventArgs e)
        {
            var frm = new munkaszamkijelol();
            frm.Owner = Application.Current.MainWindow;
            // One handler serves three buttons: the sender picks the title and the type, and any
            // sender other than the work-number or cost-centre button is treated as type 2,
            // matching the GetAllFelbonttip codes used on load.
            frm.txtTitle.Text = $"Válasszon {(sender==btnmunkaszamkijelol?"munkaszámok":(sender==btnkoltseghelykijelol?"költséghelyek":"költségviselők")) } között!";
            frm.listakod = 122; // A kódtábla kódja
            frm.Tipus = (short)(sender == btnmunkaszamkijelol ? 0 : (sender == btnkoltseghelykijelol ? 1 : 2)); //  0-mszám, 1-költséghely, 2-költségviselő
            frm.ShowDialog();
        }

      

        private void btnimp_Click(object sender, RoutedEventArgs e)
        {
            FileDialog fd = new OpenFileDialog();
            fd.Filter = "Excel dokumentumok (.xlsx)|*.xlsx";
            
            if (fd.ShowDialog() == true)
            {
                // Only a successful import reloads the process combo.
                if (!dbclient.Excelparamimport(fd.FileName))
                {
                    MessageBox.Show("Adatbázis frissítési hiba!");
                    return;
                }
                else
                {
                    MessageBox.Show("Paraméterek frissítve!");
                    DropdownTolt();
                }
            }
        }

        private void btndownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var resultstr = string.Empty;
                var ezt = DateTime.MinValue;
                using (new StackedCursorOverride(Cursors.Wait))
                {
                    // Type 3 and the current period's year select what is checked; resultstr
                    // receives the text shown in the popup, and the returned time is compared with
                    // the local version.
                    ezt = dbclient.FrissitInfoService(3, prgvar.Aktidoszak.idoszak_kezdete.Year, ref resultstr);
                }

                // A click always shows the popup; the automatic call from Loaded shows it only for
                // a newer server version.
                if (sender != null || ezt > dbclient.GetMaxVersion())
                {
                    var kplg = new rtfPopup(resultstr, $"Excel folyamatok frissítése ({prgvar.Aktidoszak.idoszak_kezdete.Year})");
                    if (kplg.ShowDialog() == true)
                    {
                        var errstr = string.Empty;
                        // A result of 0 means success, and errstr then holds the downloaded file's
                        // path, which is imported and afterwards deleted.
                        var downast = dbclient.FileDownLoadService(3, prgvar.Aktidoszak.idoszak_kezdete.Year, ref errstr);
                        if (downast == 0)
                        {
                            // The cursor is set and reset by hand here and cleared before each
                            // message box, so no box is shown with a wait cursor.
                            Mouse.OverrideCursor = Cursors.Wait;
                            if (!dbclient.Excelparamimport(errstr))
                            {
                                Mouse.OverrideCursor = null;
                                MessageBox.Show("Adatbázis frissítési hiba!");
                            }
                            else
                            {
                                Mouse.OverrideCursor = null;
                                MessageBox.Show("Paraméterek frissítve!");
                                DropdownTolt();
                            }
                            if (File.Exists(errstr)) File.Delete(errstr);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // Exceptions from either service call end here and show their message.
                MessageBox.Show("Adatbázis frissítési hiba!" + Environment.NewLine + er.Message);
            }
            finally
            {
               
            }

        }



        private void btnnwe_Click(object sender, RoutedEventArgs e)
        {
            var frm = new kexfejPopup();
            frm.Owner = Application.Current.MainWindow;
            frm.txtTitle.Text = "Új folyamat létrehozása";
            frm.ShowDialog();

            if (frm.DialogResult == true)
            {
                var adat = new kexfej();
                // New processes get year 0 and the bare code exc; the rule in
                // cbtipus_SelectionChanged compares the code with exc plus the id.
                adat.exc_ev = 0;
                adat.exc_sablonnev = frm.cbfiles.SelectedItem as string;
                adat.kexfejkod = "exc";
                adat.megnevezes = frm.textBoxnev.Text;


                if (dbclient.excellistaadd(adat))
                {
                    DropdownTolt();
                    // After the reload the entry is found by kexfejid; if none matches,
                    // FirstOrDefault returns null and the selection is cleared.
                    cbtipus.SelectedItem =
                        ((cbtipus.ItemsSource as List<kexfej>) ?? new List<kexfej>()).FirstOrDefault(x =>
                            x.kexfejid == adat.kexfejid);
                }
                else
                {
                    MessageBox.Show("Folyamatrögzítési hiba!");
                }
            }
        }

        private void btnmodi_Click(object sender, RoutedEventArgs e)
        {
            var e1 = cbtipus.SelectedItem as kexfej;
            
            if (e1 == null) return;

            var frm = new kexfejPopup();
            frm.Owner = Application.Current.MainWindow;
            frm.txtTitle.Text = "Folyamat módosítása";
            frm.textBoxnev.Text = e1.megnevezes;
            frm.exc_template_file = e1.exc_sablonnev;
            frm.ShowDialog();

            
            if (frm.DialogResult == true)
            {
                // Only template name, display name and id are set; other fields of the new object
                // keep their defaults.
                var adat = new kexfej();
                adat.exc_sablonnev = frm.cbfiles.SelectedItem as string;
                adat.megnevezes = frm.textBoxnev.Text;
                adat.kexfejid = e1.kexfejid;

                if (dbclient.excellistamodi(adat))
                {
                    DropdownTolt();
                    cbtipus.SelectedItem =  ((cbtipus.ItemsSource as List<kexfej>) ?? new List<kexfej>()).FirstOrDefault(x =>
                        x.kexfejid == adat.kexfejid);
                }
                else
                {
                    MessageBox.Show("Folyamatrögzítési hiba!");
                }
            }
        }

        private void btntor_Click(object sender, RoutedEventArgs e)
        {
            var e1 = cbtipus.SelectedItem as kexfej;
            if (e1 == null) return;

            // Deletion follows the same code rule as the button visibility, so other processes are
            // skipped without a message.
            if(e1.kexfejkod == "exc" + e1.kexfejid.ToString())
            {
                if (MessageBox.Show("Biztosan törli a folyamatot?", "Figyelem!", MessageBoxButton.OKCancel) ==
                    MessageBoxResult.OK)
                {
                    if (dbclient.excellistadel(e1.kexfejid))
                    {
                        DropdownTolt();
                    }
                    else
                    {
                        MessageBox.Show("Folyamattörlési hiba!");
                    }
                }
            }
        }

        private void btnduplikal_Click(object sender, RoutedEventArgs e)
        {
            var n = 0;
            var e3 = cbtipus.SelectedItem as kexfej;
            if (e3 == null) return;

            // The copy's id comes back as the result, with 0 meaning failure; the copy is then
            // selected by that id.
            if ((n = dbclient.excellistaduplical(e3)) != 0)
            {
                DropdownTolt();
                cbtipus.SelectedItem =
                    ((cbtipus.ItemsSource as List<kexfej>) ?? new List<kexfej>()).FirstOrDefault(x =>
                        x.kexfejid == n);
            }
            else
            {
                MessageBox.Show("Duplikálási hiba!");
            }
        }

        private void btnpar_Click(object sender, RoutedEventArgs e)
        {
            var e2 = cbtipus.SelectedItem as kexfej;
            if (e2 == null) return;

            var frm = new kextetelekgrid();
            // The grid dialog receives only the selected process id.
            frm.kexfejid = e2.kexfejid;
            frm.Owner = Application.Current.MainWindow;
          
            frm.ShowDialog();
        }
    }
}
