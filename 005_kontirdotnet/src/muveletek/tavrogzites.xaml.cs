/*
 * Handles the Távrögzítés registration of the current company and its data exchange through
 * TavrogzitesWebServiceSoapClient. Window_Loaded reads the stored registration into radat and
 * fills the user name, password, cegnev and adoszam fields. btnreg_Click validates the form,
 * registers through NCR, saves the credentials with SetTavrogzitesregadatok and opens a report.
 * The upload, download and unregister handlers first reload radat from the provider and return
 * silently when adoszam, email or passw is blank. Each web service call is sent together with ki,
 * built by strproc.Md5AddSecret from the same arguments followed by dbclient.z.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using kontirdotnet.TavrogzitServiceReference;


namespace kontirdotnet.muveletek
{
    /// <summary>
    /// Interaction logic for tavrogzites.xaml
    /// </summary>
    public partial class tavrogzites : UserControl
    {
        kontirdataprovider dbclient;
        /// <summary>
        /// radat is replaced by a fresh read in Window_Loaded and in the upload, download and
        /// unregister handlers, so btnreg_Click works on whichever copy was read last.
        /// </summary>
        TavrogzitesRegadatok radat;
        public tavrogzites()
        {
            dbclient = new kontirdataprovider();
            this.InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            radat = dbclient.GetTavrogzitesregadatok();

            tb_usernev.Text = radat.email;
            tb_pass.Password = radat.passw;

            #region "Cégnev és adószám lekérdezése"
            string strcegadatok = dbclient.GetCegadatok();
            cegnev.Text = strproc.FindStringParam(strcegadatok, "cegnev", string.Empty);
            // A stored adoszam wins. Only when it is null or empty is it taken from the company
            // data and cut to its first 8 characters, so for example 12345678-1-23 becomes
            // 12345678, while a shorter value is kept whole.
            if (string.IsNullOrEmpty(radat.adoszam))
            {
                radat.adoszam = strproc.FindStringParam(strcegadatok, "adoszam", string.Empty);
                if (radat.adoszam.Length >= 8) radat.adoszam = radat.adoszam.Substring(0, 8);
            }
            adoszam.Text = radat.adoszam;
            #endregion
            #region "Demo verziónál letiltja a regisztráció gombot"
            btnreg.Visibility = prgvar.BooleanToVisibility(!prgvar.IsDemo);
            #endregion
        }

        /// <summary>
        /// Accepts a password of 6 to 10 characters with at least one upper-case letter, one
        /// lower-case letter and one digit; other characters are allowed but count toward nothing.
        /// For example Abc123 passes, abc123 fails for lack of an upper-case letter, and
        /// Abcdefgh123 fails at 11 characters before any character is scanned. A null password
        /// throws ArgumentNullException.
        /// </summary>
        private static bool ValidatePassword(string password)
        {
            if (password == null) throw new ArgumentNullException();

            const int MIN_LENGTH = 6;
            const int MAX_LENGTH = 10;

            bool meetsLengthRequirements = password.Length >= MIN_LENGTH && password.Length <= MAX_LENGTH;
            bool hasUpperCaseLetter = false;
            bool hasLowerCaseLetter = false;
            bool hasDecimalDigit = false;

            if (meetsLengthRequirements)
            {
                foreach (char c in password)
                {
                    if (char.IsUpper(c)) hasUpperCaseLetter = true;
                    else if (char.IsLower(c)) hasLowerCaseLetter = true;
                    else if (char.IsDigit(c)) hasDecimalDigit = true;
                }
            }

            bool isValid = meetsLengthRequirements
                        && hasUpperCaseLetter
                        && hasLowerCaseLetter
                        && hasDecimalDigit
                        ;
            return isValid;
        }

        /// <summary>
        /// Any text that System.Net.Mail.MailAddress can parse counts as valid, including forms
        /// with a display name. Only FormatException becomes false; btnreg_Click rejects empty text
        /// before calling this, so only non-empty input reaches the parser.
        /// </summary>
        public bool IsValidEmail(string emailaddress)
        {
            try
            {
                System.Net.Mail.MailAddress m = new System.Net.Mail.MailAddress(emailaddress);

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private void btnreg_Click(object sender, RoutedEventArgs e)
        {
            #region "Ellenörzés"
            // Every failed check adds one line to this text, and all of them are shown together in
            // an errorPopup. Nothing is sent while any check fails.
            string errors = string.Empty;

            // A prgvar.Updatedate earlier than today blocks registration. The same date, formatted
            // as yyyy-MM-dd, later goes into both ki and the service call.
            if (prgvar.Updatedate < DateTime.Today) errors += "A program dátuma korábbi dátumú! Előbb frissítse a Kontirdot programot!" + Environment.NewLine;
            if (!prgvar.Regisztralt) errors += "A program nem regisztrált! Csak regisztrált programhoz működik a Távrögzítés szolgáltatás!" + Environment.NewLine;
            if (string.IsNullOrEmpty(radat.adoszam)) errors += "Nem megfelelő adószám!" + Environment.NewLine;
            if (radat.adoszam.Length < 8) errors += "Nem megfelelő adószám!" + Environment.NewLine;

            if (string.IsNullOrEmpty(cegnev.Text)) errors += "Nem megfelelő adószám!" + Environment.NewLine;

            if (string.IsNullOrEmpty(tb_usernev.Text)) errors += "Add meg a felhasználó nevet!" + Environment.NewLine;
            else if (!IsValidEmail(tb_usernev.Text)) errors += "Nem megfelelő felhasználó név (email-cím formájú)!" + Environment.NewLine;

            if (string.IsNullOrEmpty(tb_pass.Password)) errors += "Add meg a jelszót!" + Environment.NewLine;

            if (!string.IsNullOrEmpty(errors))
            {
                errorPopup dialog = new errorPopup(errors, "Hiba!");
                dialog.ShowDialog();
                return;
            }
            #endregion


            // The service receives only the first 8 characters of adoszam. ki is built from
            // exactly the adoszam, user name, password and date string passed to NCR, in that
            // order, followed by dbclient.z.
            string adoszam = radat.adoszam.Substring(0, 8);
            string ki = strproc.Md5AddSecret(adoszam + tb_usernev.Text + tb_pass.Password + prgvar.Updatedate.ToString("yyyy-MM-dd") + dbclient.z);
            TavrogzitesWebServiceSoapClient tws = new TavrogzitesWebServiceSoapClient();
            int termekazonosito = 0;
            // If Termekazonosito is not a valid integer, TryParse leaves termekazonosito at 0 and
            // that 0 is sent.
            int.TryParse(prgvar.Termekazonosito, out termekazonosito);
            bool ret = tws.NCR(adoszam, tb_usernev.Text, tb_pass.Password, prgvar.Updatedate.ToString("yyyy-MM-dd"), ki, cegnev.Text
                , prgvar.Cegnyitasbolcegadat.Reg, termekazonosito, prgvar.Cegnyitasbolcegadat.Licenszkod);
            // The credentials are written to radat and stored only after NCR succeeds, and the
            // report is opened only when storing also succeeds.
            if (ret)
            {
                radat.adoszam = adoszam;
                radat.email = tb_usernev.Text;
                radat.passw = tb_pass.Password;
                if (dbclient.SetTavrogzitesregadatok(radat))
                {
                    MessageBox.Show("A regisztráció megtörtént! A regisztrációs címre elküldtük email-ben az aktivációs parancsot. A regisztrációs feltételek érvényesítéséig nincs hozzáférése Távrögzítési szolgáltatásainkhoz!");
                    //Távrögzítési adatok képernyő áttöltése:
                    this.btnzardel_Click(null, null);
                }
            }
            else
            {
                MessageBox.Show("A regisztációs folyamat nem sikerült. Próbálja meg újra!");
            }
        }

        private void btnzardel_Click(object sender, RoutedEventArgs e)
        {
            // lpar carries report code 127 and the company name into
            // Tavrogzitesregisztracioreport, and PdfView then opens whatever pdffilename lpar
            // holds after that call.
            Listaparams lpar = new Listaparams();
            lpar.listakod = 127;
            lpar.cegnev = cegnev.Text;
            dbclient.Tavrogzitesregisztracioreport(lpar);
            prgvar.PdfView(lpar.pdffilename, false);
        }

        private void btnupload_Click(object sender, RoutedEventArgs e)
        {
            radat = dbclient.GetTavrogzitesregadatok();
            // Like the download and unregister handlers, this reads the stored registration rather
            // than the text boxes. It returns without any message when adoszam, email or passw is
            // blank.
            if (string.IsNullOrWhiteSpace(radat.adoszam) || string.IsNullOrWhiteSpace(radat.email) || string.IsNullOrWhiteSpace(radat.passw)) return;

            MessageBoxResult messageBoxResult = MessageBox.Show("Feladja az adatokat?", "Űrlap", MessageBoxButton.OKCancel);
            if (messageBoxResult != MessageBoxResult.OK) return;

            bool ret = false;
            using (new StackedCursorOverride(Cursors.Wait))
            {
                ret = dbclient.Tavrogzitesadatokupload(radat);
            }
            if (ret)
            {
                MessageBox.Show("A feladot sikeresen befejeződött!");
                return;
            }
            MessageBox.Show("A feladás nem hajtható végre!");
        }

        private void btdownload_Click(object sender, RoutedEventArgs e)
        {
            radat = dbclient.GetTavrogzitesregadatok();
            if (string.IsNullOrWhiteSpace(radat.adoszam) || string.IsNullOrWhiteSpace(radat.email) || string.IsNullOrWhiteSpace(radat.passw)) return;

            MessageBoxResult messageBoxResult = MessageBox.Show("Letölti az adatokat?", "Csatlakoztatás", MessageBoxButton.OKCancel);
            if (messageBoxResult != MessageBoxResult.OK) return;

            // ki is built from the stored radat values, not the text boxes, in the same layout as
            // in btnreg_Click.
            string ki = strproc.Md5AddSecret(radat.adoszam + radat.email + radat.passw + prgvar.Updatedate.ToString("yyyy-MM-dd") + dbclient.z);
            string outfile = string.Empty;
            TavrogzitesWebServiceSoapClient tws = new TavrogzitesWebServiceSoapClient();
            bool ddc = false;
            // Any exception from DDC is swallowed and leaves ddc false. A service failure, a false
            // result or an empty outfile therefore all end in the generic message at the bottom.
            try { ddc = tws.DDC(radat.adoszam, radat.email, radat.passw, prgvar.Updatedate.ToString("yyyy-MM-dd"), ki, out outfile); }
            catch (Exception) { }
            if (ddc)
            {
                if (!string.IsNullOrWhiteSpace(outfile))
                {
                    // The file goes under Files\<company Id>\ below prgvar.AbsPath() and is named
                    // %csatlakoztat% plus today's date as yyyyMMdd and .xml. The folder is created
                    // when it is missing.
                    string kimdir = prgvar.AbsPath() + @"Files\" + prgvar.Cegnyitasbolcegadat.Id.ToString() + @"\";
                    if (!Directory.Exists(kimdir)) Directory.CreateDirectory(kimdir);
                    string fnev = kimdir + @"%csatlakoztat%" + DateTime.Today.ToString("yyyyMMdd") + ".xml";
                    bool ret2 = false;
                    // The steps are chained: IDD runs only after the content was written to fnev,
                    // and SetTavrogzitesFileadat only after IDD returns true. A failure at any
                    // step shows the NOT message, and the method returns here either way.
                    if (strproc.String2File(fnev, outfile))
                        ret2 = tws.IDD(radat.adoszam, radat.email, radat.passw, prgvar.Updatedate.ToString("yyyy-MM-dd"), ki);
                    if(ret2)
                    {
                        ret2 = dbclient.SetTavrogzitesFileadat(fnev);
                    }
                    if (ret2)
                    {
                        MessageBox.Show("A csatlakoztatási adatok letöltése megtörtént!");
                    }
                    else
                    {
                        MessageBox.Show("A csatlakoztatási adatok letöltése NEM sikerült!");
                    }
                    return;
                }
            }
            MessageBox.Show("A távrögzítési szolgáltatás futtatása hrátrányosan végződött!");
        }



        private void btnregdel_Click(object sender, RoutedEventArgs e)
        {
            radat = dbclient.GetTavrogzitesregadatok();
            if (string.IsNullOrWhiteSpace(radat.adoszam) || string.IsNullOrWhiteSpace(radat.email) || string.IsNullOrWhiteSpace(radat.passw)) return;

            MessageBoxResult messageBoxResult = MessageBox.Show("Törli a regisztációt?", "Csatlakoztatás", MessageBoxButton.OKCancel);
            if (messageBoxResult != MessageBoxResult.OK) return;

            string ki = strproc.Md5AddSecret(radat.adoszam + radat.email + radat.passw + prgvar.Updatedate.ToString("yyyy-MM-dd") + dbclient.z);
            TavrogzitesWebServiceSoapClient tws = new TavrogzitesWebServiceSoapClient();
            bool ret = false;
            try { ret = tws.DUP(radat.adoszam, radat.email, radat.passw, prgvar.Updatedate.ToString("yyyy-MM-dd"), ki, string.Empty); }
            catch (Exception) { }
            if (ret)
            {
                // Only email and passw are cleared while adoszam stays stored, and the text boxes
                // are emptied only when the save succeeds.
                radat.email = string.Empty;
                radat.passw = string.Empty;
                if (dbclient.SetTavrogzitesregadatok(radat))
                {
                    MessageBox.Show("A regisztráció törlése megtörtént!");

                    tb_usernev.Text = string.Empty;
                    tb_pass.Password = string.Empty;
                }
            }
            else
            {
                MessageBox.Show("A regisztráció törlése NEM sikerült!");
            }
        }
    }
}
