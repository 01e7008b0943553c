/*
 * Makes a full SQL Server backup of the opened company database into a .bak file, checks a .bak
 * file and restores it over that same database, and shows a table of Hungarian labels for backup
 * header fields. Window_Loaded fills in the default backup path. It enables both action buttons
 * only when the server name starts with one of the names from dotnetcommon.AvSQLServers. Restoring
 * needs a fixed order: buttondirr_Click first verifies the chosen file and reads its header into
 * two fields, and buttonRestore_Click then checks those fields before touching the database. Each
 * action opens its own SMO connection from prgvar.Cegnyitasbolcegadat, using Windows login unless
 * IntegratedSecurity is false, and shows the wait cursor only while it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace kontirdotnet.nyitowindows
{
    /// <summary>
    /// Interaction logic for wind_backup.xaml
    /// </summary>
    public partial class wind_backup : Window
    {
        /// <summary>
        /// Default backup file name without extension: the catalog name, an underscore and the
        /// current day as year, month and day digits. It is fixed in the constructor, so it keeps
        /// that day for as long as the window stays open.
        /// </summary>
        string deffile;
        /// <summary>
        /// Database name from the header of the last backup file that passed the check in
        /// buttondirr_Click. buttonRestore_Click refuses to restore unless it equals the opened
        /// catalog, so the check step has to run first.
        /// </summary>
        string RDatabaseName;
        /// <summary>
        /// Workstation parameter store that Window_Loaded reads the saved backup folder from.
        /// </summary>
        tools.xml_parameterek mp;
        /// <summary>
        /// Major SQL Server version that wrote the chosen backup, taken from the
        /// SoftwareVersionMajor header column. It stays 0 until a header has been read, and
        /// buttonRestore_Click compares it with the server's version.
        /// </summary>
        int BackupSoftwareVersionMajor;

        /// <summary>
        /// Sets every field before InitializeComponent, so the default name and the parameter store
        /// are ready when Window_Loaded runs.
        /// </summary>
        public wind_backup()
        {
            deffile = prgvar.Cegnyitasbolcegadat.Catalog + @"_" + DateTime.Now.ToString(@"yyyMMdd");
            RDatabaseName = string.Empty;
            mp = new tools.xml_parameterek();
            BackupSoftwareVersionMajor = 0;

            InitializeComponent();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads kontir_backup_path, handing it the SAVEMAPPA folder plus a backslash as second
            // argument. The result is joined directly with the default name and .bak, so a stored
            // folder has to end with a separator for the file to land inside it.
            textBoxdir.Text = mp.Munkaallomas_Paramread("kontir_backup_path", mp.Munkaallomas_Paramread("SAVEMAPPA") + @"\") + deffile + ".bak";
            ServerConnection sc = new ServerConnection(prgvar.Cegnyitasbolcegadat.Sqlserver);
            // Windows authentication is the default; the block below switches to a SQL Server
            // login when the company is not set to integrated security.
            sc.LoginSecure = true;
            if (prgvar.Cegnyitasbolcegadat.IntegratedSecurity == false)
            {
                sc.LoginSecure = false;
                sc.Login = prgvar.Cegnyitasbolcegadat.Userid;
                // Any exception while setting the password is swallowed, so the connection goes on
                // without it and a login problem only shows once the server is used.
                try { sc.Password = prgvar.Cegnyitasbolcegadat.Paswword; } catch { }
            }

            // Wait cursor while the server object is built and its name is compared below; it is
            // reset at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;

            // setup the server instance based on the name we have above
            Server srv = new Server(sc);

            // Becomes true when the server name begins with any entry of the list. A list with no
            // entries leaves both action buttons disabled.
            bool server_engedely = false;

            foreach (string s in dotnetcommon.AvSQLServers.GetAvSQLServers(true))
            {
                // IndexOf(s) == 0 is a prefix test and never a full-name comparison. For example,
                // an entry SRV1 also matches a server named SRV1\INST, and it would match SRV10
                // too.
                server_engedely |= srv.Name.IndexOf(s) == 0;
            }

            // Backup and restore share this one server check. The restore button is switched again
            // later by the file check in buttondirr_Click.
            buttonBak.IsEnabled = server_engedely;
            buttonRestore.IsEnabled = server_engedely;

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Lets the user pick the target .bak path. The dialog starts in the folder of the current
        /// path when that folder exists, and the text box changes only when the dialog is
        /// confirmed.
        /// </summary>
        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = deffile;
            dlg.DefaultExt = ".bak";
            dlg.Filter = "Adatbackup (.bak)|*.bak";
            if (Directory.Exists(Path.GetDirectoryName(textBoxdir.Text))) dlg.InitialDirectory = Path.GetDirectoryName(textBoxdir.Text);

            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                textBoxdir.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Backs up the whole opened catalog to the path in textBoxdir after refusing an existing
        /// file and asking for confirmation. It then records the day in the company list XML and
        /// saves the folder for the next time the window opens.
        /// </summary>
        private void buttonBak_Click(object sender, RoutedEventArgs e)
        {
            // An existing file is never written to here; the user has to choose a new name.
            if(File.Exists(textBoxdir.Text))
            {
                MessageBox.Show(this, "A megadott file már létezik!", @"Hiba", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                if (MessageBox.Show(this, "Biztos, hogy le akarja készíteni a kiválasztott névvel és elérhetőséggélezt az adatbázis mentést?", "Megerősiés", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    try
                    {
                        ServerConnection sc = new ServerConnection(prgvar.Cegnyitasbolcegadat.Sqlserver);
                        sc.LoginSecure = true;
                        if (prgvar.Cegnyitasbolcegadat.IntegratedSecurity == false)
                        {
                            sc.LoginSecure = false;
                            sc.Login = prgvar.Cegnyitasbolcegadat.Userid;
                            try { sc.Password = prgvar.Cegnyitasbolcegadat.Paswword; } catch { }
                        }

                        // setup the server instance based on the name we have above
                        Server srv = new Server(sc);

                        Backup bkp = new Backup();
                        string fulldirname = @"\\" + Environment.MachineName + textBoxdir.Text.Replace(@"\\" + Environment.MachineName, @"");

                        fulldirname = textBoxdir.Text;

                        // The path from the text box goes to the server as it stands, and the SQL
                        // Server service resolves it. A local path therefore names a folder on the
                        // server machine, not on this workstation.
                        bkp.Devices.AddDevice(fulldirname, DeviceType.File);
                        bkp.Database = prgvar.Cegnyitasbolcegadat.Catalog;
                        bkp.Action = BackupActionType.Database;
                        // Initialize = true overwrites any backup sets already in the file instead
                        // of appending. Together with the existence check above, each file made
                        // here holds exactly one backup set.
                        bkp.Initialize = true;
                        bkp.Incremental = false;
                        // The backup set expires twenty years after the day of the backup.
                        bkp.ExpirationDate = DateTime.Today.AddYears(20);
                        bkp.BackupSetDescription = textBoxdescription.Text;
                        bkp.BackupSetName = prgvar.Cegnyitasbolcegadat.Nev;
                        // The server reports progress every 10 percent, and those events go to
                        // bkp_PercentComplete.
                        bkp.PercentCompleteNotification = 10;

                        bkp.LogTruncation = BackupTruncateLogType.Truncate;

                        bkp.PercentComplete += bkp_PercentComplete;
                        // SqlBackup runs synchronously on the UI thread, so the window does not
                        // respond until the server finishes; the wait cursor is the only feedback.
                        bkp.SqlBackup(srv);

                        string filemasolatscript = bkp.Script(srv);

                        // Runs only after a successful backup. Every ceg element whose id
                        // attribute matches the company id gets its save child set to today as
                        // yyyy-MM-dd, and no match changes nothing. If a ceg element lacks an id
                        // attribute or a matching one lacks a save child, the exception reaches
                        // the general handler after the backup file has already been written.
                        XElement xXml = XElement.Load(prgvar.AbsPath() + prgvar.naplocegekxmlfile);
                        IEnumerable<XElement> filter = from el in xXml.Elements("ceg")
                                                       where el.Attribute("id").Value == prgvar.Cegnyitasbolcegadat.Id.ToString()
                                                       select el;
                        foreach (XElement el in filter)
                        {
                            el.Element("save").Value = DateTime.Today.ToString(@"yyyy-MM-dd");
                        }
                        xXml.Save(prgvar.AbsPath() + prgvar.naplocegekxmlfile);

                        MessageBox.Show(@"Sikeres adat biztonsági mentés!");

                        tools.xml_parameterek mp = new tools.xml_parameterek();
                        // Stores the backup file's parent folder, passed through
                        // strproc.Teljesutvonal, as kontir_backup_path so Window_Loaded offers it
                        // next time. A new parameter object is used here, not the field.
                        mp.Munkaallomas_ParamModi("kontir_backup_path", strproc.Teljesutvonal(Directory.GetParent(textBoxdir.Text).FullName));
                    }

                    catch (SmoException ex)
                    {
                        Mouse.OverrideCursor = null;
                        string exmessage = string.Empty;
                        exmessage += ex.Message + Environment.NewLine;
                        Exception exer = ex.InnerException;
                        if (exer != null) exmessage += exer.Message + Environment.NewLine;
                        // After the first inner message, each deeper exception's message is
                        // appended until one has no inner exception.
                        while (exer != null && exer.InnerException != null)
                        {
                            exmessage += exer.InnerException.Message + Environment.NewLine;
                            exer = exer.InnerException;
                        }
                        MessageBox.Show(@"SQL Server hiba: " + Environment.NewLine + exmessage);
                    }
                    catch (Exception ex)
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(@"Hiba: " + Environment.NewLine + ex.Message);
                    }

                    // The cursor is reset on every path, including after a handled exception.
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Receives the 10 percent progress events subscribed in buttonBak_Click. Its body takes no
        /// action, so the wait cursor is the only sign of progress.
        /// </summary>
        void bkp_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
        }

        /// <summary>
        /// Picks a .bak file to restore and checks it on the server before anything else. On
        /// success the header is listed in leiras, and the database name and SQL major version are
        /// kept for buttonRestore_Click.
        /// </summary>
        private void buttondirr_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".bak";
            dlg.Filter = "Adatbackup (.bak)|*.bak";
            // The dialog starts in the folder of the backup path in textBoxdir, not the folder of
            // the restore path.
            dlg.InitialDirectory = Path.GetDirectoryName(textBoxdir.Text);

            Nullable<bool> result = dlg.ShowDialog();

            if (result == true)
            {
                textBoxdirr.Text = dlg.FileName;
                Mouse.OverrideCursor = Cursors.Wait;

                try
                {
                    ServerConnection sc = new ServerConnection(prgvar.Cegnyitasbolcegadat.Sqlserver);
                    sc.LoginSecure = true;
                    if (prgvar.Cegnyitasbolcegadat.IntegratedSecurity == false)
                    {
                        sc.LoginSecure = false;
                        sc.Login = prgvar.Cegnyitasbolcegadat.Userid;
                        try { sc.Password = prgvar.Cegnyitasbolcegadat.Paswword; } catch { }
                    }

                    // setup the server instance based on the name we have above
                    Server srv = new Server(sc);
                    Restore res = new Restore();
                    // As with backup, the SQL Server service reads this path, so the file has to
                    // be reachable from the server machine.
                    res.Devices.AddDevice(textBoxdirr.Text, DeviceType.File);

                    bool ossz = false;
                    string hiba = string.Empty;
                    // SqlVerify checks that the file is a readable backup, in the way of RESTORE
                    // VERIFYONLY. It returns false with the server's reason in hiba.
                    ossz = res.SqlVerify(srv, out hiba);

                    // leiras is cleared only after verification returns. If verification throws,
                    // the previous file's text stays visible.
                    leiras.Text = string.Empty;

                    if (ossz == false)
                    {
                        leiras.Text += hiba + System.Environment.NewLine;
                        string szoveg = "Ez nem SQL backup vagy nem található SQL szerver vagy annak elérése nem engedélyezett!" + System.Environment.NewLine;
                        szoveg += "SQL szerver leírás:" + System.Environment.NewLine;
                        szoveg += "Szerver név: " + prgvar.Cegnyitasbolcegadat.Sqlserver + System.Environment.NewLine;
                        szoveg += "Adatbázis név: " + prgvar.Cegnyitasbolcegadat.Catalog + System.Environment.NewLine + System.Environment.NewLine;
                        szoveg += @"A műveletet nem lehet elvégezni!";

                        MessageBox.Show(this, szoveg, "Hiba", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                        // A failed check turns restore off. RDatabaseName and
                        // BackupSoftwareVersionMajor keep any values from an earlier good file,
                        // but the disabled button keeps them from being used.
                        buttonRestore.IsEnabled = false;
                    }
                    else
                    {
                        buttonRestore.IsEnabled = true;

                        // ReadBackupHeader returns one row per backup set in the file, as RESTORE
                        // HEADERONLY does.
                        DataTable backupFileHeader = res.ReadBackupHeader(srv);

                        DataRow[] rows = backupFileHeader.Select();

                        // Every column of every row is written as "name: value". When a file holds
                        // several sets, the last row's DatabaseName and SoftwareVersionMajor are
                        // the ones kept. A file made by buttonBak_Click holds a single set.
                        foreach (DataRow row in rows)
                        {
                            foreach (DataColumn col in backupFileHeader.Columns)
                            {
                                leiras.Text += col.ToString() + @": " + row[col].ToString() + System.Environment.NewLine;
                                if (col.ToString() == @"DatabaseName") RDatabaseName = row[col].ToString();
                                if (col.ToString() == @"SoftwareVersionMajor")
                                {
                                    // An empty or non-numeric value makes Convert.ToInt32 throw,
                                    // and the general handler below reports it.
                                    BackupSoftwareVersionMajor = Convert.ToInt32(row[col].ToString());
                                }
                            }
                        }
                    }
                }

                catch (SmoException ex)
                {
                    Mouse.OverrideCursor = null;
                    string exmessage = string.Empty;
                    exmessage += ex.Message + Environment.NewLine;
                    Exception exer = ex.InnerException;
                    while (exer != null && exer.InnerException != null)
                    {
                        exmessage += exer.InnerException.Message + Environment.NewLine;
                        exer = exer.InnerException;
                    }
                    MessageBox.Show(@"SQL Server hiba: " + Environment.NewLine + exmessage);
                }
                catch (Exception ex)
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(@"Hiba: " + Environment.NewLine + ex.Message);
                }

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Restores the checked backup over the opened catalog, replacing it. Three gates come
        /// first: the file must exist, its header database name must equal the catalog, and the
        /// user must confirm. A version check follows once the server is connected.
        /// </summary>
        private void buttonRestore_Click(object sender, RoutedEventArgs e)
        {
            if (!File.Exists(textBoxdirr.Text))
            {
                MessageBox.Show(this, "A megadott file nem létezik!", @"Hiba", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // Exact, case-sensitive comparison. For example, a header name KONTIR with an
                // opened catalog kontir is refused. RDatabaseName only comes from a header read in
                // buttondirr_Click.
                if (RDatabaseName != prgvar.Cegnyitasbolcegadat.Catalog)
                {
                    MessageBox.Show(@"A visszatöltésre megadott file adatbázisneve: " + RDatabaseName + Environment.NewLine + @"nem egyezik meg a környezetben kiválasztott adatbázis névvel: " + prgvar.Cegnyitasbolcegadat.Catalog + Environment.NewLine + @"A művelet nem hajtható végre!");
                }
                else
                {
                    if (MessageBox.Show(this, "Biztos, hogy visszatölti a kiválasztott file-t \n az adatbázisba, mindent törölve!", "Megerősiés", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        try
                        {
                            ServerConnection sc = new ServerConnection(prgvar.Cegnyitasbolcegadat.Sqlserver);
                            sc.LoginSecure = true;
                            if (prgvar.Cegnyitasbolcegadat.IntegratedSecurity == false)
                            {
                                sc.LoginSecure = false;
                                sc.Login = prgvar.Cegnyitasbolcegadat.Userid;
                                try { sc.Password = prgvar.Cegnyitasbolcegadat.Paswword; } catch { }
                            }

                            Server srv = new Server(sc);
                            // Ends every session connected to the catalog so the restore can get
                            // exclusive use of it. This happens before the version question, so
                            // sessions are ended even when the user then declines.
                            srv.KillAllProcesses(prgvar.Cegnyitasbolcegadat.Catalog);

                            Restore res = new Restore();
                            res.Database = prgvar.Cegnyitasbolcegadat.Catalog;

                            bool ok = true;
                            // Server newer than the backup asks for a second confirmation, and
                            // server older than the backup refuses, since a backup from a newer
                            // version cannot be restored on an older one. Equal versions go ahead
                            // without a question. For example, server 15 with backup 13 asks, and
                            // server 13 with backup 15 refuses.
                            if (srv.VersionMajor > BackupSoftwareVersionMajor)
                            {
                                ok = MessageBox.Show(this, "A backup SQL verziója régebbi, mint a szerver." + System.Environment.NewLine + "Biztos, hogy visszatölti a kiválasztott file-t \n az adatbázisba, mindent törölve!", "Megerősiés", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                            }
                            else if (srv.VersionMajor < BackupSoftwareVersionMajor)
                            {
                                MessageBox.Show(this, "A backup SQL verziója régebbi, mint a szerver." + System.Environment.NewLine + @"RESTORE nem lehetséges!", "Hiba", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                ok = false;
                            }

                            if (ok)
                            {
                                res.Action = RestoreActionType.Database;
                                res.Devices.AddDevice(textBoxdirr.Text, DeviceType.File);
                                res.PercentCompleteNotification = 10;
                                // ReplaceDatabase lets the restore overwrite the existing database
                                // of this name. NoRecovery = false brings the database back online
                                // when the restore ends.
                                res.ReplaceDatabase = true;
                                res.PercentComplete += res_PercentComplete;
                                res.NoRecovery = false;

                                // The file list comes from RESTORE FILELISTONLY, and column 0 is
                                // each logical file name. Row 0 is taken as the data file and row
                                // 1 as the log file. A backup with fewer than two files throws
                                // here, and any further file is restored without relocation.
                                DataTable dtFileList = res.ReadFileList(srv);

                                RelocateFile relocFile1 = new RelocateFile();
                                relocFile1.LogicalFileName = dtFileList.Rows[0][0].ToString();
                                // Each logical file is pointed at the physical file the existing
                                // database already uses: the first file of its first filegroup and
                                // its first log file. The restore therefore overwrites the current
                                // files even when the backup came from a server with other paths.
                                // The catalog must already exist on this server, or this lookup
                                // throws.
                                relocFile1.PhysicalFileName =
                                srv.Databases[res.Database].FileGroups[0].Files[0].FileName;

                                RelocateFile relocFile2 = new RelocateFile();
                                relocFile2.LogicalFileName = dtFileList.Rows[1][0].ToString();
                                relocFile2.PhysicalFileName =
                                srv.Databases[res.Database].LogFiles[0].FileName;

                                res.RelocateFiles.Add(relocFile1);
                                res.RelocateFiles.Add(relocFile2);
                                // Synchronous like the backup: the window waits until the restore
                                // ends, and progress events go to res_PercentComplete.
                                res.SqlRestore(srv);

                                MessageBox.Show(@"Sikeres backup visszatöltés!");
                            }
                        }
                        catch (SmoException ex)
                        {
                            Mouse.OverrideCursor = null;
                            string exmessage = string.Empty;
                            exmessage += ex.Message + Environment.NewLine;
                            Exception exer = ex.InnerException;
                            if (exer != null) exmessage += exer.Message + Environment.NewLine;
                            while (exer != null && exer.InnerException != null)
                            {
                                exmessage += exer.InnerException.Message + Environment.NewLine;
                                exer = exer.InnerException;
                            }
                            MessageBox.Show(@"SQL Server hiba: " + Environment.NewLine + exmessage);
                        }
                        catch (Microsoft.SqlServer.Management.Common.SqlServerManagementException ex)
                        {
                            MessageBox.Show(@"SQL Server hiba: " + Environment.NewLine + ex.Message);
                        }
                        catch (Exception ex)
                        {
                            Mouse.OverrideCursor = null;
                            MessageBox.Show(@"Hiba: " + Environment.NewLine + ex.Message);
                        }

                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Receives the 10 percent restore progress events subscribed in buttonRestore_Click; like
        /// the backup handler, it takes no action.
        /// </summary>
        void res_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
        }

        /// <summary>
        /// When tabItem3 is selected, builds and runs a T-SQL batch that turns a dictionary string
        /// of backup header field names and Hungarian labels into rows and shows them in dgItems.
        /// The query runs again on every selection change that reaches this handler while that tab
        /// is selected.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabItem3.IsSelected)
            {
                string stsql = string.Empty;
                // @MagyarSzotar is one string of "Code,Label;" entries. The split below cuts it at
                // each semicolon and then at the first comma, so "DatabaseName,Adatbázis név;"
                // gives code DatabaseName and label Adatbázis név. An entry with no comma is
                // dropped, and so is the empty piece after the final semicolon. If the whole
                // string were empty, the IIF turns it into a single piece with no comma, which
                // yields no rows.
                stsql += @" declare @MagyarSzotar as Varchar(max);" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = '';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'AccessMethod,' + 'Hozzáférési módszer' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'AffectedClients,' + 'Érintett ügyfelek' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'AliasName,' + 'Másodlagos név' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupFinishDate,' + 'Mentés befejezésének dátuma' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupSetDescription,' + 'Leírás beállítása' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupSetGUID,' + 'GUID beállítása' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupSetID,' + 'Mentésbeállítás' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupSetName,' + 'Mentés beállított neve' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupSize,' + 'Biztonsági méret' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupStartDate,' + 'Indítási dátum mentése' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BackupType,' + 'Backup típus' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'BindingID,' + 'BindingID özö' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Collation,' + 'Helyesírási elrendezés' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'CompatibilityLevel,' + 'Kompatibilitási Szint' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Compressed,' + 'Tömörített' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'CompressedBackupSize,' + 'Tömörített biztonsági méret' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'CompressionDetail,' + 'Tömörítés részletei' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'CompressionInfo,' + 'Tömörítés Info' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Containment,' + 'Tartalmazás' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DatabaseCreationDate,' + 'Adatbázis létrehozásának dátuma' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DatabaseName,' + 'Adatbázis név' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DatabaseVersion,' + 'Adatbázis verzió' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DeviceType,' + 'Eszköztípus' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DifferentialBaseGUID,' + 'Differenciális alap GUID' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DifferentialBaseLSN,' + 'Differenciális LSN alap' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'DifferentialStatus,' + 'Differenciális Státusz' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'EncryptionAlgorithm,' + 'Titkosítás Algoritmus' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'EncryptionPublicKeyThumbprint,' + 'Titkosítás nyilvános kulcs nyomata' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Filegroups,' + 'Fájlcsoportok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'FirstLSN,' + 'Első LSN' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ForkGUID,' + 'Fork GUID' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'FullTextCatalogs,' + 'teljes szöveges katalógusok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasBackupChecksums,' + 'Backup ellenőrző' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasBulkLoggedData,' + 'Tári naplózott adatok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasCheckedDatabases,' + 'Ellenőrzött adatbázisok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasDatabaseFiles,' + 'Adatbázisfájlok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasIncompleteMetaData,' + 'Nem teljes metaadat' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasMemoryOptimizedData,' + 'Memória - optimalizált adatok' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'HasPartialRestorePrerequisites,' + 'Részleges visszaállítási előfeltételek' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ID,' + 'ID' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsCompressed,' + 'Tömörített' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsCopyOnly,' + 'Csak másolat' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsDamaged,' + 'Megsérült' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsDescendantOf,' + 'Leszármazottja' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsForceOffline' + 'Offline helyezés' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsForceOffline,' + 'Offline helyezés' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsForce,' + 'Erőltetni' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsForceOffline,' + 'Offline helyezés' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsPassword,' + 'Jelszó Védett' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsPasswordProtected,' + 'Jelszó Védett' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsReadOnly,' + 'Csak olvasható' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsSnapshot,' + 'Pillanatkép' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsSingleUser,' + 'Egyfelhasználós mód' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'IsSuspectFlagged,' + 'Kifogásolt jelzett' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'LastLSN,' + 'Utolsó LSN' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'LogicalDeviceName,' + 'Logikai Eszköz neve' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'MachineName,' + 'Számítógép neve' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ManipulationDate,' + 'Manipuláció dátuma' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ManipulationType,' + 'Manipuláció típus' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ModificationLevel,' + 'Módosítás szintje' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'MTFMinorVersion,' + 'MTF Kisebb verzió' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'OperatingSystemVersionMajor,' + 'Operációs rendszer főverziója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'OperatingSystemVersionMinor,' + 'Operációs rendszer alverziója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'OriginalLoginName,' + 'Eredeti bejelentkezési név' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'OwnerName,' + 'Tulajdonos neve' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Parent,' + 'Szülő' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'PhysicalDeviceName,' + 'Fizikai Eszköz név' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'PhysicalDevices,' + 'Fizikai eszközök' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Position,' + 'Helyzet' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ProductVersion,' + 'Termék verzió' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'RecoveryForkID,' + 'Visszaállás Fork ID' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'RedoStartLSN,' + 'Redo kezdés LSN' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SchemaVersionMajor,' + 'Sémaverzió fő verzió' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SchemaVersionMinor,' + 'Sémaverzió alverziója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'ServerName,' + 'Kiszolgálói név' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SnapshotUrl,' + 'Snapshot URL' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SoftwareVendorId,' + 'Szoftver beszállítója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SoftwareVersionMajor,' + 'Szoftvererzió főverziója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SoftwareVersionMinor,' + 'Szoftver verzió alverziója' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SoftwareVersionPatch' + 'Szoftververzió javítása' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'SoftwareVersionPatch,' + 'Szoftververzió javítása' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'State,' + 'Társadalmi' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'TimeZone,' + 'Időzóna' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'Type,' + 'Típus' + ';';" + System.Environment.NewLine;
                stsql += @" set @MagyarSzotar = @MagyarSzotar + 'UserName,' + 'Felhasználónév' + ';';" + System.Environment.NewLine;
                // the fields of a backup header (the columns of RESTORE HEADERONLY that buttondirr_Click shows) as @MagyarSzotar names them (Kod,Atnevezes;...), each once in the dictionary's order
                stsql += @" with Honnan(Pozicio, Kod, Atnevezes) as (select row_number() over (order by (select null)), left(t.v, charindex(',', t.v) - 1), substring(t.v, charindex(',', t.v) + 1, 200) FROM (select cast('<M>' + replace(IIF(@MagyarSzotar = '', '!', @MagyarSzotar), ';', '</M><M>') + '</M>' as xml) as SV) as x CROSS APPLY x.SV.nodes('/M') AS split(a) CROSS APPLY (select split.a.value('.', 'NVARCHAR(200)') as v) as t WHERE charindex(',', t.v) > 0)";
                // Grouping by Kod merges repeated codes. A merged row keeps the earliest position
                // and, among differing labels, the alphabetically smallest one. Pozíció is
                // renumbered from 1 with no gaps, and Ker wraps the code in semicolons, e.g.
                // ";DatabaseName;".
                stsql += @" Select row_number() over (order by min(Pozicio)) as 'Pozíció', min(Atnevezes) as 'Adatmező', ';' + Kod + ';' as Ker from Honnan group by Kod ORDER BY 1" + System.Environment.NewLine;
                DataTable dt = new DataTable();
                // The query uses a SqlClient connection built from prgvar.ConnectionString,
                // separate from the SMO connections above. The adapter opens and closes it during
                // Fill.
                using (System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(stsql, prgvar.ConnectionString))
                    da.Fill(dt);
                // The grid shows the rows of the freshly filled table, replacing whatever an
                // earlier selection loaded.
                dgItems.ItemsSource = dt.DefaultView;
            }
        }
    }
}
