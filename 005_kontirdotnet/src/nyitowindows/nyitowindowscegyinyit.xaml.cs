/*
 * Lets the user choose, add, edit, hide and register company entries. The entries live in an XML
 * file under the program path, alongside one shared "regs" block. The file is read into a list
 * sorted by name and shown in the grid. Every change is written back to the file and followed by a
 * full reload and a new selection. Opening an entry builds the SQL Server connection string in
 * prgvar and tests it. It then works out registration, signature and rental status to choose
 * between full and demo mode, offers a version update, and closes the dialog with a true result.
 * Adding or modifying an entry can also create the database or run a script against it through
 * SMO.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Controls;


namespace kontirdotnet.nyitowindows
{
    /// <summary>
    /// Interaction logic for wind_cegynyit.xaml
    /// </summary>
    public partial class wind_cegynyit : Window
    {
        /// <summary>
        /// Entries shown in dataGrid1. LoadXmlToList rebuilds this list and then replaces it with a
        /// new sorted list, so the grid's ItemsSource must be reassigned after every load or it
        /// keeps showing the old list.
        /// </summary>
        private List<cegadat> _cegadat = new List<cegadat>();
        /// <summary>
        /// Highest id read from the file, hidden entries included. It is never reset between loads,
        /// so it only grows. A new entry gets maxcegid + 1: with ids 1, 2 and 5 in the file, the
        /// next entry gets 6.
        /// </summary>
        private int maxcegid = 0;
        /// <summary>
        /// Registration string and license code from the shared "regs" block. button1_Click copies
        /// them into the opened entry when that entry has no reg of its own, and buttonreg_Click
        /// refreshes them when the shared block is rewritten.
        /// </summary>
        private string allreg = String.Empty;
        private int allic = 0;

        public wind_cegynyit()
        {
            InitializeComponent();
            dataGrid1.Focus();
        }

        /// <summary>
        /// Rebuilds _cegadat from the XML file. Entries whose del is not 0 are included only when
        /// mind is true. Any exception aborts the load with a message box. In that case the list
        /// can be left partly filled and controlsenabled is not called.
        /// </summary>
        void LoadXmlToList(bool mind)
        {
            try
            {
                _cegadat.Clear();
                // The file is read afresh on every call, so the list always reflects what the
                // handlers below have just saved.
                XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                var list = from cs in root.Elements("ceg") select cs;
                foreach (var c in list)
                {
                    cegadat cg = new cegadat();
                    // The nev, id, reg, del, catalog, sqlserver, userid, integratedSecurity,
                    // licenszkod and save elements must all exist. If any is missing, the null
                    // Element result throws and the whole load stops in the outer catch.
                    cg.Nev = c.Element("nev").Value;
                    cg.Id = Convert.ToInt32(c.Attribute("id").Value);
                    cg.Reg = c.Element("reg").Value;
                    cg.Del = Convert.ToInt32(c.Element("del").Value);
                    cg.Catalog = c.Element("catalog").Value;
                    cg.Sqlserver = c.Element("sqlserver").Value;
                    cg.Userid = c.Element("userid").Value;
                    // A password that fails to decode is ignored and Paswword is left as it is, so
                    // one bad value does not stop the rest of the list from loading.
                    try
                    {
                        cg.Paswword = strproc.Base64Decode( c.Element("password").Value);
                    }
                    catch
                    {
                    }
                    // A stored "0" means integrated security and any other number means a SQL
                    // login. This matches the writers below: the new-entry handler stores "1" with
                    // a user id and password, and the modify handler stores "0" when radioButton1
                    // is checked.
                    cg.IntegratedSecurity = Convert.ToInt32(c.Element("integratedSecurity").Value) == 0 ? true : false;
                    cg.Licenszkod = Convert.ToInt32(c.Element("licenszkod").Value);
                    // An empty save element leaves Save untouched. button1_Click treats
                    // DateTime.MinValue as having no save date.
                    if (!string.IsNullOrEmpty(c.Element("save").Value)) cg.Save = Convert.ToDateTime(c.Element("save").Value);
                    // Filtering happens here, but maxcegid on the next line is updated for every
                    // entry, so hidden ids are never handed out again.
                    if (mind || cg.Del == 0) _cegadat.Add(cg);
                    if( cg.Id > maxcegid) maxcegid = cg.Id;

                }

                // Only one "regs" element is expected. If there are several, the values from the
                // last one remain.
                var list1 = from cs in root.Elements("regs") select cs;
                foreach (var c in list1)
                {
                    // A save value of "0" sets Kellsave to true, and the checkbox shows the
                    // opposite. checkBoxNemfigy_Click writes the checkbox back in the same
                    // encoding.
                    prgvar.Kellsave = c.Element("save").Value == "0";
                    checkBoxNemfigy.IsChecked = !prgvar.Kellsave;
                    allreg = c.Element("reg").Value;
                    allic = Convert.ToInt32(c.Element("licenszkod").Value);
                }

                // OrderBy returns a new list, which is why callers detach and reattach the grid
                // around each load.
                _cegadat = _cegadat.OrderBy(x => x.Nev).ToList();

                controlsenabled();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hiba cégek kiolvasásakor" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Buttons that act on an existing entry are enabled only while the list has at least one
        /// entry. The new-company button is not touched and stays usable on an empty list.
        /// </summary>
        void controlsenabled()
        {
            button1.IsEnabled = _cegadat.Count > 0;
            buttonreg.IsEnabled = _cegadat.Count > 0;
            buttonmodi.IsEnabled = _cegadat.Count > 0;
            buttonnemhasznal.IsEnabled = _cegadat.Count > 0;
        }


        /// <summary>
        /// On first run, a skeleton file with an empty "regs" block is created. This ensures later
        /// loads and the registration and checkbox handlers find the reg, licenszkod and save
        /// elements they read and write.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!System.IO.File.Exists(prgvar.AbsPath() + prgvar.naplocegekxmlfile))
            {
                // The skeleton holds no "ceg" entries, so the first load yields an empty list and
                // the new-company dialog opens straight away.
                XDocument scu = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XElement("kontir", new XElement("regs", new XElement("reg"), new XElement("licenszkod","0"), new XElement("save","0"))));
                scu.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
            }

            // The state of the hidden-entries checkbox from the XAML decides whether hidden
            // entries are listed on start.
            LoadXmlToList(checkBoxNemhasznal.IsChecked == true);

            dataGrid1.ItemsSource = _cegadat;
            if (_cegadat.Count > 0)
            {
                dataGrid1.SelectedIndex = 0;
                dataGrid1.Focus();
            }
            else
            {
                // The handler does not use its event arguments, so passing null is enough to open
                // the new-company dialog when no entries exist yet.
                buttonujceg_Click(buttonujceg, null);

            }
       }

        /// <summary>
        /// Opens the selected company. The steps run in order: build the connection string, test
        /// the server, check the save age, decode the registration, verify the signature and
        /// rental, choose the list name, check for a newer version, then read parameters and close.
        /// Only a failed connection test or a failed signature test on a non-rental registration
        /// stops before the end, and both leave the window open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Both flags are cleared first so an earlier attempt in the same session cannot carry
            // over into this one.
            prgvar.IsOpenCeg = false;
            prgvar.Regisztralt = false;
            int iret = 0;

            if (dataGrid1.SelectedItem != null)
            {
                prgvar.Cegnyitasbolcegadat = (cegadat)dataGrid1.SelectedItem;

                // Integrated security uses SSPI. Otherwise the stored user id and password go into
                // the string. In both forms the catalog name is wrapped in single quotes and MARS
                // is switched on.
                if (prgvar.Cegnyitasbolcegadat.IntegratedSecurity)
                {
                    prgvar.ConnectionString = string.Format("{0}",
                        "Data Source=" + prgvar.Cegnyitasbolcegadat.Sqlserver + ";Initial Catalog='" + prgvar.Cegnyitasbolcegadat.Catalog + "';integrated security = SSPI;MultipleActiveResultSets=True");
                }
                else
                {
                    prgvar.ConnectionString = string.Format("{0}",
                        "Data Source=" + prgvar.Cegnyitasbolcegadat.Sqlserver + ";Initial Catalog='" + prgvar.Cegnyitasbolcegadat.Catalog + "';User ID=" + prgvar.Cegnyitasbolcegadat.Userid + ";Password=" + prgvar.Cegnyitasbolcegadat.Paswword + ";Asynchronous Processing=True;MultipleActiveResultSets=True");
                }

                // An entry without its own registration takes the shared one. This changes only
                // the in-memory object, not the XML file.
                if (String.IsNullOrEmpty(prgvar.Cegnyitasbolcegadat.Reg))
                {
                    prgvar.Cegnyitasbolcegadat.Reg = allreg;
                    prgvar.Cegnyitasbolcegadat.Licenszkod = allic;
                }
            }

            // The connection is opened only to test it and read the server version. The finally
            // block closes it and clears the wait cursor on every path.
            SqlConnection sql_cref = new SqlConnection(prgvar.ConnectionString);
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                sql_cref.Open();
                // The major version is taken from the first two characters of ServerVersion with
                // any dot removed. For example, "15.00.2000" gives 15, and "9.00.1399" gives "9."
                // and so 9.
                prgvar.SqlServerVersion = Convert.ToInt32(sql_cref.ServerVersion.SafeSubstring(0, 2).Replace(".", string.Empty));
            }
            catch (SqlException ex)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show(this, "Nem lehet kapcsolódni az adatbázishoz!" + Environment.NewLine + ex.Message, "KONTIR", MessageBoxButton.OK, MessageBoxImage.Hand);
                // Returning here leaves DialogResult unset, so the window stays open for another
                // choice. The finally block still runs first.
                return;
            }
            finally
            {
                sql_cref.Close();
                Mouse.OverrideCursor = null;
            }

            // The save-age check only warns and never blocks opening. It applies only when
            // Kellsave is true, that is, when the shared save flag is "0".
            if (prgvar.Kellsave)
            {
                if (prgvar.Cegnyitasbolcegadat.Save == DateTime.MinValue)
                {
                    MessageBox.Show(this, "Nem megfelelő Egyszerű ART cégdatbázis!" + Environment.NewLine + "Nem lesz lehetőség mentésre!", "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    TimeSpan dif = DateTime.Now.Subtract(prgvar.Cegnyitasbolcegadat.Save);
                    // Days counts whole days only. A save 3 days and 23 hours old gives 3 and no
                    // warning, while 4 days gives 4 and a warning.
                    if (dif.Days > 3)
                    {
                        MessageBox.Show(this, "Figyelem! Az utolsó mentés " + dif.Days.ToString() + Environment.NewLine + "Nem lesz lehetőség mentésre!", "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }

            // Each key in REGKOD is tried in order, and i indexes the matching program code in
            // REGPRGKOD. A match needs both a successful decode and an equal program code, and the
            // first match wins. Reg_ceg is cleared before each try so a failed attempt leaves no
            // company name behind.
            if (!String.IsNullOrEmpty(prgvar.Cegnyitasbolcegadat.Reg))
            {
                int i = 0;
                foreach (string r in prgvar.REGKOD)
                {
                    prgvar.Regisztracio.Reg_ceg = string.Empty;
                    if (prgvar.Regisztracio.regread_string(prgvar.Cegnyitasbolcegadat.Reg, r) && prgvar.Regisztracio.Reg_pkod == prgvar.REGPRGKOD[i])
                    {
                        prgvar.Regisztralt = true;
                        prgvar.Regkod = prgvar.Regisztracio.Reg_pkod;
                        prgvar.Regisztracio.Egyceges = prgvar.Regkod == 69;
                        break;
                    }
                    i++;
                }
            }

            // Only registered entries go through the signature check. An unregistered entry opens
            // in demo mode through the else branch below.
            if (prgvar.Regisztralt)
            {
                kontirdotnet.tools.signxmlverify xmlverif = new kontirdotnet.tools.signxmlverify();
                xmlverif.xmlletoltes();
                string errmess = String.Empty;
                int leej = 0;
                // veltest selects the path. 0 opens the company, running the rental check when the
                // registration is rented. 1 shows the message and then either runs the rental
                // check or returns. 2 marks the session as demo. Any other non-zero value only
                // shows the message.
                short veltest = xmlverif.teszt(ref errmess, ref leej);

                if (veltest != 0)
                {
                    MessageBox.Show(this, errmess, "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // For a registration that is not rented, a result of 1 ends the handler with
                    // the window still open.
                    if (veltest == 1)
                    {
                        if (prgvar.Regisztracio.Berelt)
                        {
                            iret = Berlesvizsgalat();
                        }
                        else
                        {
                            return;
                        }
                    }
                    if (veltest == 2)
                    {
                        prgvar.IsDemo = true;
                        prgvar.IsOpenCeg = true;
                    }
                }
                else
                {
                    prgvar.IsOpenCeg = true;
                    if (prgvar.Regisztracio.Berelt)
                    {
                        iret = Berlesvizsgalat();
                    }
                }
                // Regisztralt is still true at this point, so this block settles the final
                // IsOpenCeg and IsDemo for every registered path that reaches it, including the
                // values set above. A rented registration is demo whenever Berlesvizsgalat
                // returned non-zero, -1 included.
                if (prgvar.Regisztralt )
                {
                    if (prgvar.Regisztracio.Berelt)
                    {
                        if (iret != 0)
                        {
                            prgvar.IsOpenCeg = true;
                            prgvar.IsDemo = true;
                        }
                        else
                        {
                            prgvar.IsOpenCeg = true;
                            prgvar.IsDemo = false;
                        }
                    }
                    else
                    {
                        prgvar.IsOpenCeg = true;
                        prgvar.IsDemo = false;
                    }
                }

            }
            else
            {
                // Without a matching registration the company still opens, but in demo mode.
                prgvar.IsDemo = true;
                prgvar.IsOpenCeg = true;
            }
            // kp serves both the company-data lookup for multi-company registrations and the
            // version and download services below.
            kontirdataprovider kp = new kontirdataprovider();

            // The name used on lists comes from the registration when Egyceges is set. Otherwise
            // it is the "cegnev" parameter of the ";"-separated string from GetCegadatok.
            // Unregistered sessions use demonev.
            if (prgvar.Regisztralt)
            {
                if (prgvar.Regisztracio.Egyceges)
                {
                    prgvar.Listarakerulocegnev = prgvar.Regisztracio.Reg_ceg;
                }
                else
                {
                    string retval = kp.GetCegadatok();
                    prgvar.Listarakerulocegnev = strproc.FindStringParam(retval, "cegnev", ";");
                }
            }
            else
            {
                prgvar.Listarakerulocegnev = prgvar.demonev;
            }

            bool upok = false;
      
            string infnews = string.Empty;
            DateTime verdate = DateTime.MinValue;
            // The wait cursor is kept only while the info service is called, and the using block
            // restores it afterwards.
            using (new StackedCursorOverride(Cursors.Wait))
            {
                verdate = kp.FrissitInfoService(1, 0, ref infnews, 0);
            }
            // An update is offered only when the service reports a date later than prgvar.verdate.
            // If the popup is declined, the company opens as usual.
            if (verdate > prgvar.verdate)
            {
                if ((bool) new rtfPopup(infnews, "Verzió változás! Bezárja a programot a frissítés?").ShowDialog())
                {
                    string downfile = string.Empty;
                    // A return value of 0 means the download succeeded, and downfile then holds
                    // its location.
                    int ret = kp.FileDownLoadService(1, 0, ref downfile, null);
                    if (ret == 0)
                    {
                        string pth = prgvar.AbsPath();
                        upok = true;
                        MessageBox.Show("A program bezár. Indítsd újra!");
                        Application.Current.Shutdown();
                        // verzioupdate.exe gets one argument: the download location and this
                        // assembly's file path, with backslashes doubled in both and joined by a
                        // single backslash.
                        System.Diagnostics.Process.Start(pth + "verzioupdate.exe", downfile.Replace("\\", "\\\\") + "\\" + System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName.Replace("\\", "\\\\"));
                    }
                    else
                    {
                        MessageBox.Show("Hiba frissítés közben!");
                    }

                }
            }
            // The info news is skipped when an update was started, because the program is shutting
            // down.
            if (!upok)
            {
                dotnetcommon.infonews.ShowInfonews(prgvar.Cegnyitasbolcegadat.Reg, prgvar.Regkod);
             }

            prgvar.ParamsRead();
            // Setting DialogResult closes this dialog with true, which is the caller's signal that
            // prgvar now describes an opened company.
            this.DialogResult = true;
        }


        /// <summary>
        /// Checks the rental term. It returns -1 when no expiry date is known, 1 when the check
        /// failed or the term has ended, and 0 otherwise. Near expiry it may still return 0 after
        /// showing a warning. The service is contacted only within 15 days before Lejaratdate. With
        /// 20 days left nothing is checked and 0 is returned; with 10 days left the service is
        /// queried.
        /// </summary>
        private int Berlesvizsgalat()
        {
            int iret = 0;

            // button1_Click treats this -1 like any other non-zero result, so the company opens in
            // demo mode.
            if (prgvar.Lejaratdate == DateTime.MinValue) return -1;

            if (DateTime.Today > prgvar.Lejaratdate.AddDays(-15))
            {
                bool er = false;
                string errstr = string.Empty;
                bool ruj = false;

                //License ellenörzése
                taltalioreg ellerny = new taltalioreg(prgvar.Cegnyitasbolcegadat.Licenszkod, prgvar.Cegnyitasbolcegadat.Reg);

                // A false result means the service could not be reached. The code then returns 1
                // and shows a plain message, because ruj stays false.
                if (ellerny.Legutolso_felhasznalasi_datum_Service())
                {
                    // An error code of 2 is the only service error after which ordering a rental
                    // is offered.
                    if (ellerny.FErrorCode != 0)
                    {
                        errstr = "Bérlési hiba!" + Environment.NewLine + ellerny.FErrorMessage;
                        ruj = ellerny.FErrorCode == 2;
                        er = true;
                        iret = 1;
                    }
                    else
                    {
                        // The date from the service replaces Lejaratdate, so the next 15-day
                        // window is measured from the renewed date.
                        prgvar.Lejaratdate = ellerny.FLicenszDate;
                        if (ellerny.FLicenszDate != DateTime.MinValue)
                        {
                            // An expired term returns 1, so the session becomes demo. A term
                            // ending within 15 days only warns and offers an order, returning 0,
                            // so full mode remains.
                            if (ellerny.FLicenszDate < DateTime.Now)
                            {
                                iret = 1;
                                errstr = "A bérleti idő lejárt!";
                                er = true;
                            }
                            else
                            {
                                if (ellerny.FLicenszDate.AddDays(-15) <= DateTime.Now)
                                {
                                    errstr = "Bérlési hiba!" + Environment.NewLine + ellerny.XMLErrorMessages[2] + " : " + ellerny.FLicenszDate.ToShortDateString();
                                    ruj = true;
                                    er = true;
                                }
                                else
                                {
                                    er = false;
                                }
                            }
                        }
                        else
                        {
                            // A successful call that returns no date counts as a failure.
                            iret = 1;
                            errstr = "Bérlési hiba!" + Environment.NewLine + ellerny.XMLErrorMessages[2] + " : " + ellerny.FLicenszDate.ToShortDateString(); ;
                            er = true;
                            ruj = ellerny.FErrorCode == 2;
                        }
                    }
                }
                else
                {
                    // er stays false here, but iret = 1 is enough to show the message below.
                    iret = 1;
                    errstr = "Bérlési hiba! Nem lehet ellenőrizni!";
                }
                // When ruj is set, the user is asked whether to order. On Yes a payment request is
                // fetched and its PDF is shown. Either answer leaves iret unchanged.
                if (((iret != 0)) || (er))
                {
                    if (ruj)
                    {
                        errstr = errstr + Environment.NewLine + "Rendel bérlést?";
                        if (MessageBox.Show(this, errstr, "Figyelem!", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                        {
                            if (ellerny.Dijbekero_lekerese_Service(100, 0))
                            {
                                prgvar.PdfView(ellerny.PdfFileName, false);
                            }
                            else
                            {
                                MessageBox.Show(this, "Nem sikerült kiolvasni!", "Sajnos", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, errstr, "Figyelem!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

            }
            return iret;
        }


        /// <summary>
        /// Incremental search. The first entry, in name order, whose Nev starts with the typed
        /// text, ignoring case, is selected and scrolled into view. An empty box compares zero
        /// characters, so it matches the first entry. Text with no match leaves the selection as it
        /// was.
        /// </summary>
        private void textBoxkeres_TextChanged(object sender, TextChangedEventArgs e)
        {
            string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
            // The lookup runs on the grid's current source, which is the list from the most recent
            // load.
            cegadat x = (dataGrid1.ItemsSource as List<cegadat>).Find(delegate (cegadat dsp) { return String.Compare(dsp.Nev.ToUpper(), 0, keres, 0, keres.Length, true) == 0; });

            if(x != null)
            {
                dataGrid1.SelectedItem = x;
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem, dataGrid1.Columns[0]);
            }
        }

        /// <summary>
        /// Selects an entry by Id. Every load builds new objects, so after a reload an entry can
        /// only be found again by Id, not by the old reference.
        /// </summary>
        private void Cegkeresid(int id)
        {
            cegadat x = (dataGrid1.ItemsSource as List<cegadat>).Find(delegate (cegadat dsp) { return dsp.Id == id; });

            if (x != null)
            {
                dataGrid1.SelectedItem = x;
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem, dataGrid1.Columns[0]);
            }
        }

        /// <summary>
        /// Lets the search box move the grid selection: PageUp and PageDown move five rows and Up
        /// and Down move one, always kept inside the list. For example, with 12 rows at index 9,
        /// PageDown gives 14, which is clamped to 11. Any other key simply reselects the current
        /// row.
        /// </summary>
        private void textBoxkeres_KeyDown(object sender, KeyEventArgs e)
        {
            int fGoToRowStep = 5;
            int cnt = (dataGrid1.ItemsSource as List<cegadat>).Count;
            if (cnt > 0)
            {
                int ind = dataGrid1.SelectedIndex;

                switch (e.Key)
                {
                    // Key.Prior and Key.Next are the PageUp and PageDown keys.
                    case Key.Prior:
                        {
                            ind = ind - fGoToRowStep;
                            if (ind < 0) ind = 0;
                            break;
                        }
                    case Key.Next:
                        {
                            ind = ind + fGoToRowStep;
                            if (ind >= cnt) ind = cnt - 1;
                            break;
                        }
                    case Key.Down:
                        {
                            if (ind < cnt - 1) ind++;
                            break;
                        }
                    case Key.Up:
                        {
                            if (ind > 0)ind--;
                            break;
                        }

                }

                // With no selection, SelectedIndex is -1. Up and PageUp then end at 0 here, Down
                // gives 0, and PageDown gives 4.
                if (ind < 0) ind = 0;
                dataGrid1.SelectedIndex = ind;
                // The item is also set directly from the list so that SelectedItem and the scroll
                // target agree with the index.
                dataGrid1.SelectedItem = (dataGrid1.ItemsSource as List<cegadat>)[ind];
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem, dataGrid1.Columns[0]);
            }
        }

        /// <summary>
        /// Reloads with or without hidden entries, according to the checkbox, and tries to keep the
        /// previous selection.
        /// </summary>
        private void checkBoxNemhasznal_Click(object sender, RoutedEventArgs e)
        {
            cegadat akt = dataGrid1.SelectedItem as cegadat;

            dataGrid1.ItemsSource = null;
            LoadXmlToList(checkBoxNemhasznal.IsChecked == true);
            dataGrid1.ItemsSource = _cegadat;
            // If the previous object is not found in the new list, the selection stays null and
            // the first entry is selected instead. On an empty list nothing is selected.
            dataGrid1.SelectedItem = akt;
            if (dataGrid1.SelectedItem == null)
            {
                if ((dataGrid1.ItemsSource as List<cegadat>).Count > 0) akt = (dataGrid1.ItemsSource as List<cegadat>).First();
            }

            dataGrid1.SelectedItem = akt;
            dataGrid1.UpdateLayout();
            dataGrid1.ScrollIntoView(dataGrid1.SelectedItem, dataGrid1.Columns[0]);
        }

        /// <summary>
        /// Keeps the hide button in step with the selected entry. Its Tag holds the del value the
        /// button will write: "0" to show a hidden entry again, "1" to hide it. Any del other than
        /// 1 counts as shown.
        /// </summary>
        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var akt = dataGrid1.SelectedItem as cegadat;
            if (akt != null)
            {
                // Only del = 1 is treated as hidden here, while the loader hides every entry whose
                // del is not 0.
                if (akt.Del == 1)
                {
                    buttonnemhasznal.Content = "Használja";
                    buttonnemhasznal.Tag = "0";
                }
                else
                {
                    buttonnemhasznal.Content = "Elrejti";
                    buttonnemhasznal.Tag = "1";
                }
            }
        }

        /// <summary>
        /// Writes the button's Tag into the del element of the entry with the selected Id, saves
        /// the file and reloads. If hidden entries are not being listed, a newly hidden entry drops
        /// out and the first entry is selected.
        /// </summary>
        private void buttonnemhasznal_Click(object sender, RoutedEventArgs e)
        {
            var akt = dataGrid1.SelectedItem as cegadat;
            if (akt != null)
            {
                XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                // Entries are matched on the text of the id attribute, so every entry with that id
                // is changed.
                var list = from cs in root.Elements("ceg") where cs.Attribute("id").Value == akt.Id.ToString() select cs;
                foreach (var c in list)
                {
                    c.Element("del").Value = (sender as Button).Tag.ToString();
                }

                root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                dataGrid1.ItemsSource = null;
                LoadXmlToList(checkBoxNemhasznal.IsChecked == true);
                dataGrid1.ItemsSource = _cegadat;
                dataGrid1.SelectedItem = akt;
                if (dataGrid1.SelectedItem == null)
                {
                    if ((dataGrid1.ItemsSource as List<cegadat>).Count > 0) akt = (dataGrid1.ItemsSource as List<cegadat>).First();
                }

                dataGrid1.SelectedItem = akt;
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.SelectedItem, dataGrid1.Columns[0]);
            }

        }

        /// <summary>
        /// Adds a new entry through ujcegormodi, opened in new mode with database creation
        /// pre-checked. On OK a "ceg" element with id maxcegid + 1, empty reg and licenszkod 0 is
        /// appended, so the shared registration applies when it is opened. The database is then
        /// created or updated, and the grid reloads and selects the new entry.
        /// </summary>
        private void buttonujceg_Click(object sender, RoutedEventArgs e)
        {
            Window wind = new ujcegormodi()
            {
                Owner = this,
                Name = "ujceg",
                Title = "Új cég"
            };
            Mouse.OverrideCursor = Cursors.Wait;
            ((ujcegormodi)wind).checkBoxCreate.IsChecked = true;
            ((ujcegormodi)wind).ujceg = true;
            wind.ShowDialog();
            Mouse.OverrideCursor = null;

            // A cancelled dialog leaves the file and the list unchanged.
            if ((bool)wind.DialogResult)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                // radioButton2 stores a SQL login: integratedSecurity "1", the user id and the
                // encoded password. The other branch stores integratedSecurity "0" with an empty
                // user id and password. The save date is written as yyyy-MM-dd, which the loader
                // reads back with Convert.ToDateTime.
                if ((bool)((ujcegormodi)wind).radioButton2.IsChecked)
                {
                    XElement cegm = new XElement("ceg", new XAttribute("id", maxcegid + 1), new XElement("nev", ((ujcegormodi)wind).textBoxcnev.Text), new XElement("reg", ""), new XElement("licenszkod", "0"), new XElement("catalog", ((ujcegormodi)wind).CmbServerDatabases.Text), new XElement("sqlserver", ((ujcegormodi)wind).CmbServerName.Text), new XElement("userid", ((ujcegormodi)wind).textBoxnev.Text), new XElement("password", strproc.Base64Encode(((ujcegormodi)wind).textBoxpass.Password)), new XElement("integratedSecurity", "1"), new XElement("del", "0"), new XElement("save", DateTime.Now.ToString("yyyy-MM-dd")));
                    root.Add(cegm);
                }
                else
                {
                    XElement ceg = new XElement("ceg", new XAttribute("id", maxcegid + 1), new XElement("nev", ((ujcegormodi)wind).textBoxcnev.Text), new XElement("reg", ""), new XElement("licenszkod", "0"), new XElement("catalog", ((ujcegormodi)wind).CmbServerDatabases.Text), new XElement("sqlserver", ((ujcegormodi)wind).CmbServerName.Text), new XElement("userid", ""), new XElement("password", ""), new XElement("integratedSecurity", "0"), new XElement("del", "0"), new XElement("save", DateTime.Now.ToString("yyyy-MM-dd")));
                    root.Add(ceg);
                }
                // The entry is saved before the database step, so it stays in the file even if
                // creating or updating the database fails.
                root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                // Checked means create the database and run the script. Unchecked means only run
                // the script against the existing catalog.
                if ((bool)((ujcegormodi)wind).checkBoxCreate.IsChecked)
                {
                    // Only the connection fields are filled from the dialog, which is all
                    // Cegdatabasenew and Cegdatabaseupdate read. radioButton1 means integrated
                    // security.
                    if (((ujcegormodi)wind).aktnegadat == null) ((ujcegormodi)wind).aktnegadat = new cegadat();
                    ((ujcegormodi)wind).aktnegadat.Catalog = ((ujcegormodi)wind).CmbServerDatabases.Text;
                    ((ujcegormodi)wind).aktnegadat.Sqlserver = ((ujcegormodi)wind).CmbServerName.Text;
                    ((ujcegormodi)wind).aktnegadat.Userid = ((ujcegormodi)wind).textBoxnev.Text;
                    ((ujcegormodi)wind).aktnegadat.Paswword = ((ujcegormodi)wind).textBoxpass.Password;
                    if ((bool)((ujcegormodi)wind).radioButton1.IsChecked) ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = true; else ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = false;
                    string errs = string.Empty;
                    if (!Cegdatabasenew(ref errs, ((ujcegormodi)wind).aktnegadat))
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(this, "Nem létrehozható adatbázis" + Environment.NewLine + errs, "Sajnos", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    if (((ujcegormodi)wind).aktnegadat == null) ((ujcegormodi)wind).aktnegadat = new cegadat();
                    ((ujcegormodi)wind).aktnegadat.Catalog = ((ujcegormodi)wind).CmbServerDatabases.Text;
                    ((ujcegormodi)wind).aktnegadat.Sqlserver = ((ujcegormodi)wind).CmbServerName.Text;
                    ((ujcegormodi)wind).aktnegadat.Userid = ((ujcegormodi)wind).textBoxnev.Text;
                    ((ujcegormodi)wind).aktnegadat.Paswword = ((ujcegormodi)wind).textBoxpass.Password;
                    if ((bool)((ujcegormodi)wind).radioButton1.IsChecked) ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = true; else ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = false;
                    string errs = string.Empty;
                    if (!Cegdatabaseupdate(ref errs, ((ujcegormodi)wind).aktnegadat))
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(this, "Nem létrehozható adatbázis" + Environment.NewLine + errs, "Sajnos", MessageBoxButton.OK, MessageBoxImage.Hand);
                 }
                }
                // The reload raises maxcegid to the new entry's id, which is why
                // Cegkeresid(maxcegid) finds it.
                dataGrid1.ItemsSource = null;
                LoadXmlToList(checkBoxNemhasznal.IsChecked == true);
                dataGrid1.ItemsSource = _cegadat;
                Cegkeresid(maxcegid);
            }
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Stores a registration from windregisztral. The individual option writes reg and
        /// licenszkod into the selected entry only, and does nothing when no entry is selected. The
        /// other option rewrites the shared "regs" block and allreg and allic, so entries without
        /// their own registration use it from the next opening without a reload.
        /// </summary>
        private void buttonreg_Click(object sender, RoutedEventArgs e)
        {
            cegadat aktnegadat = null;
            if (dataGrid1.SelectedItem != null)
            {
                aktnegadat = (cegadat)dataGrid1.SelectedItem;
            }

            windregisztral wind = new windregisztral()
            {
                Owner = this,
                Name = "cegreg"
            };
            wind.ShowDialog();
            Mouse.OverrideCursor = null;
            if ((bool)wind.DialogResult)
            {
                XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
                // The individual option reloads and reselects by Id so the grid shows the new
                // values. The shared option does not reload, because no listed entry changes.
                if ((bool)wind.radioButtonEgyedi.IsChecked)
                {
                    if (aktnegadat != null)
                    {
                        var list = from cs in root.Elements("ceg") where cs.Attribute("id").Value == aktnegadat.Id.ToString() select cs;
                        foreach (var c in list)
                        {
                            c.Element("reg").Value = wind.textBoxreg.Text;
                            c.Element("licenszkod").Value = wind.ntlic.Value.ToString();
                        }

                        root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
                        dataGrid1.ItemsSource = null;
                        LoadXmlToList(checkBoxNemhasznal.IsChecked == true);
                        dataGrid1.ItemsSource = _cegadat;
                        Cegkeresid(aktnegadat.Id);
                    }
                }
                else
                {
                    var list = from cs in root.Elements("regs") select cs;
                    foreach (var c in list)
                    {
                        c.Element("reg").Value = wind.textBoxreg.Text;
                        c.Element("licenszkod").Value = wind.ntlic.Value.ToString();
                        // The in-memory copies are updated together with the file, because
                        // LoadXmlToList is not called on this path.
                        allreg = wind.textBoxreg.Text;
                        allic = Convert.ToInt32(wind.ntlic.Value.ToString());
                    }

                    root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                }
            }
        }

        /// <summary>
        /// Edits the selected entry through ujcegormodi. The edited fields are written back to the
        /// entry with the same Id, then the database is created or updated as chosen, and the grid
        /// reloads and reselects the entry.
        /// </summary>
        private void buttonmodi_Click(object sender, RoutedEventArgs e)
        {
            Window wind = new ujcegormodi()
            {
                Owner = this,
                Name = "ujceg"
            };

            // With no selection, aktnegadat is left to the dialog, and nothing is saved unless it
            // is set when the dialog closes.
            if (dataGrid1.SelectedItem != null)
            {
                ((ujcegormodi)wind).aktnegadat = (cegadat)dataGrid1.SelectedItem;
            }


            wind.ShowDialog();
            if ((bool)wind.DialogResult && ((ujcegormodi)wind).aktnegadat != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                var list = from cs in root.Elements("ceg") where cs.Attribute("id").Value == ((ujcegormodi)wind).aktnegadat.Id.ToString() select cs;
                foreach (var c in list)
                {
                    c.Element("nev").Value = ((ujcegormodi)wind).textBoxcnev.Text;
                    c.Element("catalog").Value = ((ujcegormodi)wind).CmbServerDatabases.Text;
                    c.Element("sqlserver").Value = ((ujcegormodi)wind).CmbServerName.Text;
                    c.Element("userid").Value = ((ujcegormodi)wind).textBoxnev.Text;
                    c.Element("password").Value = strproc.Base64Encode(((ujcegormodi)wind).textBoxpass.Password);
                    // radioButton1 is stored as "0", which the loader reads as integrated
                    // security.
                    if ((bool)((ujcegormodi)wind).radioButton1.IsChecked) c.Element("integratedSecurity").Value = "0"; else c.Element("integratedSecurity").Value = "1";
                }

                root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
                // As in the new-entry handler, the file is saved before the database step, so a
                // failing database step does not undo the edit.
                if ((bool)((ujcegormodi)wind).checkBoxCreate.IsChecked)
                {
                    ((ujcegormodi)wind).aktnegadat.Catalog = ((ujcegormodi)wind).CmbServerDatabases.Text;
                    ((ujcegormodi)wind).aktnegadat.Sqlserver = ((ujcegormodi)wind).CmbServerName.Text;
                    ((ujcegormodi)wind).aktnegadat.Userid = ((ujcegormodi)wind).textBoxnev.Text;
                    ((ujcegormodi)wind).aktnegadat.Paswword = ((ujcegormodi)wind).textBoxpass.Password;
                    if ((bool)((ujcegormodi)wind).radioButton1.IsChecked) ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = true; else ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = false;
                    string errs = string.Empty;
                    if (!Cegdatabasenew(ref errs, ((ujcegormodi)wind).aktnegadat))
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(this, "Nem létrehozható adatbázis" + Environment.NewLine + errs, "Sajnos", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    if (((ujcegormodi)wind).aktnegadat == null) ((ujcegormodi)wind).aktnegadat = new cegadat();
                    ((ujcegormodi)wind).aktnegadat.Catalog = ((ujcegormodi)wind).CmbServerDatabases.Text;
                    ((ujcegormodi)wind).aktnegadat.Sqlserver = ((ujcegormodi)wind).CmbServerName.Text;
                    ((ujcegormodi)wind).aktnegadat.Userid = ((ujcegormodi)wind).textBoxnev.Text;
                    ((ujcegormodi)wind).aktnegadat.Paswword = ((ujcegormodi)wind).textBoxpass.Password;
                    if ((bool)((ujcegormodi)wind).radioButton1.IsChecked) ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = true; else ((ujcegormodi)wind).aktnegadat.IntegratedSecurity = false;
                    string errs = string.Empty;
                    if (!Cegdatabaseupdate(ref errs, ((ujcegormodi)wind).aktnegadat))
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(this, "Nem létrehozható adatbázis" + Environment.NewLine + errs, "Sajnos", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                Mouse.OverrideCursor = null;
                dataGrid1.ItemsSource = null;
                LoadXmlToList(checkBoxNemhasznal.IsChecked == true);
                dataGrid1.ItemsSource = _cegadat;
                Cegkeresid(((ujcegormodi)wind).aktnegadat.Id);
            }
        }
      

        /// <summary>
        /// Writes the checkbox into the shared save flag and updates Kellsave. Checked stores "1",
        /// so Kellsave becomes false and button1_Click skips the save-age warning. Unchecked stores
        /// "0", so Kellsave becomes true.
        /// </summary>
        private void checkBoxNemfigy_Click(object sender, RoutedEventArgs e)
        {
            XElement root = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

            var list = from cs in root.Elements("regs") select cs; 
            foreach (var c in list)
            {
                // Convert.ToInt16 of a bool gives 1 or 0, so the stored text is "1" or "0".
                c.Element("save").Value = Convert.ToInt16((bool)checkBoxNemfigy.IsChecked).ToString();
                prgvar.Kellsave = c.Element("save").Value == "0";
            }

            root.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
        }

        /// <summary>
        /// Creates the catalog if it is missing, then runs the script from the program folder
        /// against it. It returns true on success. On any exception it returns false and puts the
        /// message, followed by the inner exception if there is one, into err.
        /// </summary>
        public bool Cegdatabasenew(ref string err, cegadat cg)
        {
            try
            {
                string ConnectionString = String.Empty;

                if (cg.IntegratedSecurity)
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";integrated security = SSPI";
                else
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";User ID=" + cg.Userid + ";Password=" + cg.Paswword + ";Asynchronous Processing=True";

        
                string sqlParancs = String.Empty;

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    // The existence test passes the name as a parameter. CREATE DATABASE cannot
                    // take one, so there the name is bracket-quoted instead.
                    sqlParancs = "if not exists(SELECT * FROM master.dbo.sysdatabases WHERE name = @catalog) ";
                    // Closing brackets are doubled inside the brackets, so a name such as a]b
                    // becomes [a]]b].
                    sqlParancs += "create database [" + (cg.Catalog ?? string.Empty).Replace("]", "]]") + "];";
                    SqlCommand command = new SqlCommand(sqlParancs, conn);
                    command.Parameters.AddWithValue("@catalog", cg.Catalog ?? string.Empty);
                    int i = command.ExecuteNonQuery();
                    conn.Close();
                }

                // When this file exists, the text returned for it by strproc.File2Base64String
                // becomes the command that runs against the catalog.
                var dirc = prgvar.AbsPath() + @"Accessdbs\kontir.xls";
                if (System.IO.File.Exists(dirc))
                {
                    sqlParancs = strproc.File2Base64String(dirc, true);
                }

                if (cg.IntegratedSecurity)
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";Initial Catalog='" + cg.Catalog + "';integrated security = SSPI";
                else
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";Initial Catalog='" + cg.Catalog + "';User ID=" + cg.Userid + ";Password=" + cg.Paswword + ";Asynchronous Processing=True";


                // The script runs through SMO on a ServerConnection that wraps a plain
                // SqlConnection, now pointing at the catalog itself.
                SqlConnection modelConn = new SqlConnection(ConnectionString);
                Microsoft.SqlServer.Management.Smo.Server srvr = new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(modelConn));
                srvr.ConnectionContext.ExecuteNonQuery(sqlParancs);
                srvr.ConnectionContext.Disconnect();
                return true;
            }
            catch (Exception ex)
            {
                // Single quotes are replaced by spaces, so the text can be shown in the message
                // box that the callers display.
                err = ex.Message;
                if (ex.InnerException != null) err = err + System.Environment.NewLine + ex.InnerException?.ToString();
                err = err.Replace('\'', ' ');
                return false;
            }
        }

        /// <summary>
        /// Runs the same script as Cegdatabasenew against an existing catalog, without creating it
        /// first. It returns true on success. On failure it returns false with the error text in
        /// err, formatted the same way.
        /// </summary>
        public bool Cegdatabaseupdate(ref string err, cegadat cg)
        {
            try
            {
                string ConnectionString = String.Empty;

                if (cg.IntegratedSecurity)
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";integrated security = SSPI";
                else
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";User ID=" + cg.Userid + ";Password=" + cg.Paswword + ";Asynchronous Processing=True";


                string sqlParancs = String.Empty;

                // The command text comes only from this file. If the file does not exist, the
                // empty initial value is what gets executed.
                var dirc = prgvar.AbsPath() + @"Accessdbs\kontir.xls";
                if (System.IO.File.Exists(dirc))
                {
                    sqlParancs = strproc.File2Base64String(dirc, true);
                }

                // The script needs the catalog in the connection string, because the statements
                // run in that database.
                if (cg.IntegratedSecurity)
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";Initial Catalog='" + cg.Catalog + "';integrated security = SSPI";
                else
                    ConnectionString = "Data Source=" + cg.Sqlserver + ";Initial Catalog='" + cg.Catalog + "';User ID=" + cg.Userid + ";Password=" + cg.Paswword + ";Asynchronous Processing=True";


                SqlConnection modelConn = new SqlConnection(ConnectionString);
                Microsoft.SqlServer.Management.Smo.Server srvr = new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(modelConn));
                srvr.ConnectionContext.ExecuteNonQuery(sqlParancs);
                srvr.ConnectionContext.Disconnect();
                return true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                if (ex.InnerException != null) err = err + System.Environment.NewLine + ex.InnerException?.ToString();
                err = err.Replace('\'', ' ');
                return false;
            }
        }


        /// <summary>
        /// On every activation this window records its name in the application properties, so other
        /// code can tell which window is current.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Application.Current.Properties["wname"] = "wind_cegynyit";       // akt. ablak
        }
    }

}
