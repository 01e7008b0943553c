/*
 * WPF page that imports statement files, shows them as a tree of statements, headers and items,
 * and lets the user assign each item to accounts before posting the statement. An import converts
 * the file into the camt form held by the shared banklibcommon instance c, and cam2kivonat and
 * cam2todb then move it into the database. Selection cascades down the SelectionChanged handlers,
 * and the remembered ids choose which row to reselect after each reload. tcvisible shows one tab
 * of tc at a time, and the *visszapagae and kontmodivissza fields name the tab to return to.
 * SetConnectionString must run before Loaded, which copies the string into c.
 */
using kontirdotnet;
using kontirdotnet.pluginwinds;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;
using System.Linq;
using banklib;
using TextBox;
using Ionic.Zip;

namespace kontirdotnetplugin
{
    public partial class kontirdotnetplugin : UserControl, PluginInterface
    {
        /// <summary>
        /// Identity strings handed to the host through GetGUID, GetTitleText, GetDescription and
        /// GetMenuName; they stay empty unless assigned from outside.
        /// </summary>
        public string GUID = "";
        public string TitleText = "";
        public string Description = "";
        public string MenuName = "";

        private int userid = 0;
        private bool isDemo = true;
        private bool regisztralt = false;
        private int aktidoszak_id = 0;
        private string cegnev = "";
        private string listarakerulocegnev = string.Empty;
        /// <summary>
        /// Copied into c.ConnString in Loaded, and used directly for every context this page opens
        /// itself.
        /// </summary>
        private string connectionString = string.Empty;

        private cegadat cegadatok = new cegadat();
        private kontirdataprovider dbclient = new kontirdataprovider();
        /// <summary>
        /// Ids of the rows selected at each level (statement, header, item, kontír row). 0 means
        /// select the first row after the next reload; any other value means reselect that row if
        /// it is still listed.
        /// </summary>
        private int kivonatid = 0;
        private int kivonatfejid = 0;
        private int kivonattetelid = 0;
        private int kivonattetelkontirozid = 0;
        /// <summary>
        /// Id of the fixbankszamla row to reselect in its list; 0 also marks the editor as holding
        /// a new row.
        /// </summary>
        private int bankallandoid = 0;
        /// <summary>
        /// Tab that Back and Save of the fixbankszamla editor return to: 1 for its list, 0 when the
        /// editor was opened from an item's menu.
        /// </summary>
        private int bankvisszapagae = 1;
        /// <summary>
        /// The same for the note editor: 3 for the note list, 0 when opened from an item's menu.
        /// </summary>
        private int notevisszapagae = 1;
        private int bankmegjid = 0;
        private int bankpartnerid = 0;
        /// <summary>
        /// true makes the next save insert a record; false makes it modify the one whose id is
        /// held.
        /// </summary>
        private bool fixbankuj = true;
        private bool notebankuj = true;

        /// <summary>
        /// Account and partner lists loaded in Loaded and handed to the picker controls;
        /// GetAllSzamlaszamTukor reloads tukor.
        /// </summary>
        private List<szamlatukor> tukor = null;
        private List<szamlatukor> bankok = null;
        private List<PartnerDisplay> partnerek = null;
        private List<devizatip> devizak = null;
        /// <summary>
        /// Filled by PBEgyenlegszamol when the balance of a header's bank ledger account is shown.
        /// </summary>
        private PBEgyenleg egyb = new PBEgyenleg();
        private PBEgyenleg rogzitettegyenleg = new PBEgyenleg();

        /// <summary>
        /// Holds import state between calls (the parsed statement in kivonat, the converted file in
        /// ujfilenev, the connection string), so one instance serves the page for its lifetime.
        /// </summary>
        private banklibcommon c = new banklibcommon();


        /// <summary>
        /// Tab the kontír editor returns to, 0 or 8. buttonkonttarol_Click also uses it to tell
        /// which of the two kontír grids the edited row came from.
        /// </summary>
        private int kontmodivissza = 0;
        /// <summary>
        /// True while a Ctrl key is held; it is tracked across the key events so that Ctrl+F can be
        /// recognised.
        /// </summary>
        private bool ctrl = false;

        /// <summary>
        /// Last breakdown entries reported by the felbontas window through
        /// KonyvelFelbontasElozoadatsave, passed back into the next window.
        /// </summary>
        private string _m = string.Empty;
        private string _kh = string.Empty;
        private string _kv = string.Empty;

        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);


        public int Userid
        {
            get { return userid; }
            set { userid = value; }
        }
        public bool IsDemo
        {
            get { return isDemo; }
            set { isDemo = value; }
        }

        public bool Regisztralt
        {
            get { return regisztralt; }
            set { regisztralt = value; }
        }
        public int Aktidoszak_id
        {
            get { return aktidoszak_id; }
            set { aktidoszak_id = value; }
        }

        public string Cegnev
        {
            get { return cegnev; }
            set { cegnev = value; }
        }

        public string Listarakerulocegnev
        {
            get { return listarakerulocegnev; }
            set { listarakerulocegnev = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public cegadat Cegadatok
        {
            get { return cegadatok; }
            set { cegadatok = value; }
        }

        public string GetDescription()
        {
            return Description;
        }


        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public double GetWidth()
        {
            return this.Width;
        }

        public double GetHeight()
        {
            return this.Height;
        }

        public string GetMenuName()
        {
            return MenuName;
        }

        public string GetTitleText()
        {
            return TitleText;
        }

        public string GetGUID()
        {
            return GUID;
        }

        public void SetUserid(int Userid)
        {
            userid = Userid;
        }

        /// <summary>
        /// The id passes through a short, so it must lie within -32768..32767; 40000, for example,
        /// arrives as -25536.
        /// </summary>
        public void SetAktidoszakid(int Iid)
        {
            Aktidoszak_id = (short)Iid;
        }

        public void SetIsDemo(bool IsDemo)
        {
            this.IsDemo = IsDemo;
        }

        public void SetCegnev(string Cegnev)
        {
            this.Cegnev = Cegnev;
        }

        public void SetListarakerulocegnev(string Listarakerulocegnev)
        {
            this.Listarakerulocegnev = Listarakerulocegnev;
        }

        public void SetCegadat(cegadat cg)
        {
            cegadatok = cg;
        }

        /// <summary>
        /// Called by the host after a kontír save; there is nothing to do here, so it always
        /// reports success.
        /// </summary>
        public bool KontirsaveTarolasUtanFuttatottProc(kontirsav kadat)
        {
            return true;
        }

        /// <summary>
        /// Ctrl is tracked in both KeyDown and PreviewKeyDown, because PreviewKeyDown also sees
        /// keys that child controls handle.
        /// </summary>
        public kontirdotnetplugin()
        {
            this.InitializeComponent();

            this.Loaded += new RoutedEventHandler(Kontirdotnetplugin_Loaded);
            this.PreviewKeyDown += new KeyEventHandler(Kontirdotnetplugin_PreviewKeyDown);
            this.KeyUp += new KeyEventHandler(Kontirdotnetplugin_KeyUp);
            this.KeyDown += new KeyEventHandler(Kontirdotnetplugin_KeyDown);
        }

        /// <summary>
        /// Checks the module's renewal date and offers a fee request when the date is near or past.
        /// It then loads the account, partner and currency lists into the pickers and fills the
        /// statement grid.
        /// </summary>
        private void Kontirdotnetplugin_Loaded(object sender, RoutedEventArgs e)
        {
            DateTime lastdate = new DateTime(2021, 04, 30);
            cis lib = new cis();
            string info = string.Empty;
            bool keres = false;
            taltalioreg reg = new taltalioreg(prgvar.Cegnyitasbolcegadat.Licenszkod, prgvar.Cegnyitasbolcegadat.Reg);
            DateTime kuldate = DateTime.Today;
            // Once today is past the built-in date, only the date from the service counts.
            if (DateTime.Today > lastdate)
            {
                // Returns a date, or DateTime.MinValue when none is available.
                DateTime datum = lib.FrissitInfoService(dbclient, 101, 2, ref info, 0);
                if (datum != DateTime.MinValue)
                {
                    // Prompts from 15 days before the date onward. A date 10 days ahead gives a
                    // point 5 days in the past, so keres is set; a date 20 days ahead does not
                    // prompt.
                    if (datum.AddDays(-15) <= DateTime.Today)
                        keres = true;
                }
                else
                {
                    // Past the built-in date, a missing service date counts as expired and
                    // prompts.
                    keres = true;
                }
                kuldate = datum;
            }
            else
            {
                DateTime datum = lib.FrissitInfoService(dbclient, 101, 2, ref info, 0);
                if (datum > DateTime.MinValue)
                {
                    kuldate = datum;
                    if (datum.AddDays(-15) <= DateTime.Today)
                        keres = true;
                }
                else
                {
                    // Before the built-in date, a missing service date falls back to it.
                    kuldate = lastdate;
                    if (kuldate.AddDays(-15) <= DateTime.Today)
                        keres = true;
                }
            }

            if (keres)
            {
                string felir = Environment.NewLine + "Frissités lejárt. Frissítés kérése?";
                if (MessageBox.Show(felir, "Lejárat", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    // On success the PDF named by reg.PdfFileName is opened; otherwise an error is
                    // shown.
                    if (reg.Dijbekero_lekerese_Service(101, (short)2))
                    {
                        prgvar.PdfView(reg.PdfFileName, false);
                    }
                    else
                    {
                        MessageBox.Show("Hiba folyamat közben", "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            // Once the date has passed, dpbopen, which buttondir_Click closes before its file
            // dialog, is hidden.
            if (kuldate < DateTime.Today)
            {
                dpbopen.Visibility = Visibility.Collapsed;
            }


            // Days left is kuldate minus today: 12 for a date 12 days ahead, and negative once the
            // date has passed.
            jogervenyes.Text = "Modul érvényes: " + kuldate.ToString(@"yyyy. MM. dd.") + ". " + (kuldate - DateTime.Today.Date).Days.ToString() + " napig.";

            // Must come before dgitemsepit and the Getallfolyotetel calls below, which all go
            // through c.
            c.ConnString = connectionString;
            // Uses the program-wide prgvar.Aktidoszak_id, not the value set through
            // SetAktidoszakid.
            tukor = dbclient.GetAllSzamlatukor((int)prgvar.Aktidoszak_id, false);
            bankok = dbclient.PenztarBankszamlaszamok((int)prgvar.Aktidoszak_id, false);
            fixbankellenszamla.tukor = tukor;
            noteellenszamla.tukor = tukor;

            // banks25 may create new accounts when right 20 is granted, and through Getalltukor it
            // can ask this page to reload every account picker.
            banks25.tukor = tukor;
            banks25.NewFokszamEnable = ujogok.JogaVan(20);
            banks25.Getalltukor = GetAllSzamlaszamTukor;
            banks30.tukor = tukor;
            bankfsz.tukor = bankok;

            // a kontírsor jellege: jóváírás (f_szamla_kr) vagy terhelés (s_szamla_ar) oldala, ahogy az Egysorkontiroz és a Folyokoniroz írja
            banks20.Devizakbetolt(new List<devizatip> { new devizatip { devrovnev = prgvar.f_szamla_kr }, new devizatip { devrovnev = prgvar.s_szamla_ar } });
            banks40.dbclient = dbclient;

            bankpartneridt.dbclient = dbclient;
            // Both the account field and the partner picker push their values into banks40 when
            // they lose focus.
            banks25.LostFocus += Bankpartneridt_LostFocus;
            bankpartneridt.LostFocus += Bankpartneridt_LostFocus;
            partnerek = dbclient.GetAllPartnerDisplayKontirozashoz(1, 0, 0, null);
            bankpartneridt.tukor = partnerek;
            bankpartneridt.NewPartnerEnable = ujogok.JogaVan(20);

            devizak = dbclient.GetAllDevizatip();
            // The home currency is put in front of the currency list as its first entry.
            devizatip dd = new devizatip();
            dd.devrovnev = prgvar.Penznemhaza;
            devizak.Insert(0, dd);
            bankdevrovnev.Devizakbetolt(devizak);
            bankarfolyam.dbclient = dbclient;
            // Rate source comes from the period parameter ARFORRAS (1 when absent); rates are of
            // type KÖZ.
            int hp = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "ARFORRAS", 1);
            bankarfolyam.Bank = hp;
            bankarfolyam.ArfolyamTipus = "KÖZ";

            dgitemsepit();
            // Open customer items (true) and supplier items (false), used by the matching tab.
            c.vevofolyo = c.Getallfolyotetel(true, dbclient);
            c.szallitofolyo = c.Getallfolyotetel(false, dbclient);
        }

        /// <summary>
        /// Maps the clicked import button to a format code and sets up the file dialog for it. It
        /// converts the chosen file to camt and shows a summary. If the user confirms, it stores
        /// the file as a new statement unless the message id already exists.
        /// </summary>
        private void buttondir_Click(object sender, RoutedEventArgs e)
        {
            // 0 is the default for any other sender, a camt .va1 file. The codes only act as keys
            // shared by the two if chains below, in the ranges 1–20, 100–108 and 200–201.
            int tipus = 0;
            if (sender == buttondirbb) tipus = 1;
            if (sender == buttondirkandh) tipus = 2;
            if (sender == buttondirbb2) tipus = 3;
            if (sender == buttondirmagnet) tipus = 4;
            if (sender == buttondirduna) tipus = 5;
            if (sender == buttondircib) tipus = 6;
            if (sender == buttondirmkbnetbankar) tipus = 7;
            if (sender == buttondirsber) tipus = 8;
            if (sender == buttondircibmt) tipus = 9;
            if (sender == buttondirraifeisen) tipus = 10;
            if (sender == buttondirmkbpcbankar) tipus = 11;
            if (sender == buttondirober) tipus = 12;
            if (sender == buttondirvubbanka) tipus = 13;
            if (sender == buttondircibkiv) tipus = 14;
            if (sender == buttondirofsz) tipus = 15;
            if (sender == buttondirwise) tipus = 16;
            if (sender == buttondirmkbpcbankar2) tipus = 17;
            if (sender == buttondircibonline) tipus = 18;
            if (sender == buttondirciti) tipus = 19;
            if (sender == buttondirotpron) tipus = 20;
            if (sender == buttondirgls) tipus = 100;
            if (sender == buttondirmpl) tipus = 101;
            if (sender == buttondirdpd) tipus = 102;
            if (sender == buttondirexp1) tipus = 103;
            if (sender == buttondirkova) tipus = 104;
            if (sender == buttondirfox) tipus = 105;
            if (sender == buttondirsprinter) tipus = 106;
            if (sender == buttondiremagv) tipus = 107;
            if (sender == buttondiremagp) tipus = 108;
            if (sender == buttondirWordline) tipus = 200;
            if (sender == buttondirpaypal) tipus = 201;

            // DefaultExt applies only when the user types a name without an extension; Filter
            // decides which files are listed.
            OpenFileDialog dialog = new OpenFileDialog();

            if (tipus == 0)
            {
                dialog.DefaultExt = ".va1";
                dialog.Filter = "Va1 files (*.va1)|*.va1|All files (*.*)|*.*";
            }
            if (tipus == 1)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "Csv files (*.txt)|*.txt|All files (*.*)|*.*";
            }

            if (tipus == 2)
            {
                dialog.DefaultExt = ".kes";
                dialog.Filter = "kes files (*.kes)|*.kes|All files (*.*)|*.*";
            }

            if (tipus == 3)
            {
                dialog.DefaultExt = ".csv";
                dialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            }

            if (tipus == 4)
            {
                dialog.DefaultExt = ".va1";
                dialog.Filter = "Va1 files (*.va1)|*.va1|All files (*.*)|*.*";
            }
            if (tipus == 5)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "eki files (*.eki)|*.eki|All files (*.*)|*.*";
            }
            if (tipus == 6)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "*.eki + *.ekv files (*.eki)|*eki*|All files (*.*)|*.*";
            }
            if (tipus == 7)
            {
                dialog.DefaultExt = ".csv";
                dialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            }
            if (tipus == 8)
            {
                dialog.DefaultExt = ".stat";
                dialog.Filter = "stat files (*.stat)|*.stat|All files (*.*)|*.*";
            }
            if (tipus == 9)
            {
                dialog.DefaultExt = ".b43";
                dialog.Filter = "b43 files (*.b43)|*.b43|All files (*.*)|*.*";
            }
            if (tipus == 10)
            {
                dialog.DefaultExt = ".kes";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }

            if (tipus == 11)
            {
                dialog.DefaultExt = ".sta";
                dialog.Filter = "sta files (*.sta)|*.sta|All files (*.*)|*.*";
            }
            if (tipus == 12)
            {
                dialog.DefaultExt = ".stat";
                dialog.Filter = "stat files (*.stat)|*.stat|All files (*.*)|*.*";
            }
            if (tipus == 13)
            {
                dialog.DefaultExt = ".csv";
                dialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            }
            if (tipus == 14)
            {
                dialog.DefaultExt = ".xml";
                dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            }
            if (tipus == 15)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*";
            }
            if (tipus == 16)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*";
            }
            if (tipus == 17)
            {
                dialog.DefaultExt = ".sta";
                dialog.Filter = "sta files (*.sta)|*.sta|All files (*.*)|*.*";
            }
            if (tipus == 18)
            {
                dialog.DefaultExt = ".xlsx";
                dialog.Filter = "xlsx files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            if (tipus == 19)
            {
                dialog.DefaultExt = ".zip";
                dialog.Filter = "zip files (*.zip)|*.zip|All files (*.*)|*.*";
            }
            if (tipus == 20)
            {
                dialog.DefaultExt = ".csv";
                dialog.Filter = "xls files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            if (tipus == 100)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "csv files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 101)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*";
            }
            if (tipus == 102)
            {
                dialog.DefaultExt = ".kes";
                dialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            }
            if (tipus == 103)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*";
            }
            if (tipus == 104)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 105)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 106)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 107)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 108)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }
            if (tipus == 200)
            {
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*";
            }
            if (tipus == 201)
            {
                dialog.DefaultExt = ".txt";
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            }

            // Closes dpbopen before the modal dialog appears.
            dpbopen.IsOpen = false;
            bool? ok = dialog.ShowDialog();
            if (ok == true)
            {
                // ok starts with the dialog's true, and each branch overwrites it with its
                // converter's result.
                if (tipus == 0)
                {
                    string fs = System.IO.File.ReadAllText(dialog.FileName);
                    // A file containing <ejsrvformfile is not camt yet. It is transformed with
                    // nav.xslt into c.ujfilenev, that text goes through otpstrs.Csere and is
                    // parsed from the string, and OtpDeviza then runs on the parsed data.
                    if (fs.Contains("<ejsrvformfile"))
                    {
                        c.xsltocamfile(dialog.FileName, "nav.xslt", false);
                        fs = System.IO.File.ReadAllText(c.ujfilenev);
                        fs = otpstrs.Csere(fs);
                        ok = c.DeSerialiseString(fs);
                        if (ok == true) c.OtpDeviza();
                    }
                    else
                    {
                        // Any other .va1 content is parsed directly as a camt document.
                        ok = c.DeSerialise(dialog.FileName);
                    }
                }
                if (tipus == 1)
                {
                    ok = c.bbtocam(dialog.FileName);
                }
                if (tipus == 2)
                {
                    ok = c.kandhtocam(dialog.FileName);
                }
                if (tipus == 3)
                {
                    // XSLT formats write their camt result to c.ujfilenev, which DeSerialise then
                    // reads; a failure in either step leaves ok false.
                    ok = c.xsltocamfile(dialog.FileName, "otpcsv_ut2kam.xslt", false);
                    if (!c.DeSerialise(c.ujfilenev)) ok = false;
                }
                if (tipus == 4)
                {
                    ok = c.xsltocamfile(dialog.FileName, "kh_ut2kam.xslt", false);
                    if (!c.DeSerialise(c.ujfilenev)) ok = false;
                }
                if (tipus == 5)
                {
                    ok = c.dunatocam(dialog.FileName);
                }

                if (tipus == 6)
                {
                    ok = c.cibtocam(dialog.FileName);
                }

                if (tipus == 7)
                {
                    ok = c.xsltocamfile(dialog.FileName, "mkbnb.xslt", false);
                    if (!c.DeSerialise(c.ujfilenev)) ok = false;
                }
                if (tipus == 8)
                {
                    ok = c.statocamsber(dialog.FileName);
                }
                if (tipus == 9)
                {
                    ok = c.statocamcib(dialog.FileName);
                }
                if (tipus == 10)
                {
                    ok = c.raiffeisentocam(dialog.FileName);
                }
                if (tipus == 11)
                {
                    // Codes 11 and 17 share statocammkb, which receives the code so it can tell
                    // them apart.
                    ok = c.statocammkb(dialog.FileName, 11);
                }
                if (tipus == 12)
                {
                    ok = c.statocamober(dialog.FileName);
                }
                if (tipus == 13)
                {
                    ok = c.xsltocamfile(dialog.FileName, "vubg.xslt", false);
                    if (!c.DeSerialise(c.ujfilenev)) ok = false;
                }
                if (tipus == 14)
                {
                    ok = c.statocamcibkiv(dialog.FileName);
                }
                if (tipus == 15)
                {
                    ok = c.ofsztocam(dialog.FileName);
                }
                if (tipus == 16)
                {
                    ok = c.wisetocam(dialog.FileName);
                }
                if (tipus == 17)
                {
                    ok = c.statocammkb(dialog.FileName, 17);
                }
                if (tipus == 18)
                {
                    ok = c.cibxlstocam(dialog.FileName);
                }
                if (tipus == 19)
                {
                    // A zip is unpacked beside itself, and its first entry is taken as the
                    // statement file.
                    string xlsfilename = string.Empty;
                    string xlsfilepath = System.IO.Path.GetDirectoryName(dialog.FileName);
                    using (ZipFile zip = ZipFile.Read(dialog.FileName))
                    {
                        ICollection<string> fs = zip.EntryFileNames;
                        xlsfilename = fs.First<string>();
                        // If that entry would land outside the folder, its name is cleared and the
                        // import ends with ok false.
                        if (!ZipEntryInFolder(xlsfilepath, xlsfilename)) xlsfilename = string.Empty;

                        // Every entry that stays inside the folder is extracted, overwriting files
                        // of the same name; the others are skipped.
                        foreach (ZipEntry entry in zip)
                        {
                            if (ZipEntryInFolder(xlsfilepath, entry.FileName))
                                entry.Extract(xlsfilepath, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }

                    ok = false;
                    if (!string.IsNullOrWhiteSpace(xlsfilename))
                        ok = c.citistatocam(xlsfilepath + @"\" + xlsfilename);
                }
                if (tipus == 20)
                {
                    ok = c.xsltocamfile(dialog.FileName, "erste_haz_pdf.xslt", false);
                    if (!c.DeSerialise(c.ujfilenev)) ok = false;
                }
                if (tipus == 100)
                {
                    ok = c.gls1tocam(dialog.FileName);
                }
                if (tipus == 101)
                {
                    ok = c.mpl1tocam(dialog.FileName);
                }
                if (tipus == 102)
                {
                    ok = c.dpd1tocam(dialog.FileName);
                }
                if (tipus == 103)
                {
                    ok = c.e1tocam(dialog.FileName);
                }
                if (tipus == 104)
                {
                    ok = c.kova1tocam(dialog.FileName);
                }
                if (tipus == 105)
                {
                    ok = c.fox1tocam(dialog.FileName);
                }
                if (tipus == 106)
                {
                    ok = c.sprint1tocam(dialog.FileName);
                }
                if (tipus == 107)
                {
                    ok = c.emagv1tocam(dialog.FileName);
                }
                if (tipus == 108)
                {
                    ok = c.emagp1tocam(dialog.FileName);
                }
                if (tipus == 200)
                {
                    ok = c.wordline1tocam(dialog.FileName);
                }
                if (tipus == 201)
                {
                    ok = c.paypal1tocam(dialog.FileName);
                }

                // cam2kivonat turns the parsed camt data into c.kivonat for the current user id; a
                // failure skips the summary.
                if (ok == true)
                {
                    if (!c.cam2kivonat(Userid)) ok = false;
                }

                if (ok == true)
                {
                    // The summary lists the message id, company, creation date and each header's
                    // account number.
                    string felir = "Kivonatazonosító: " + c.kivonat.msgid + Environment.NewLine;
                    felir += "Cégnév: " + c.kivonat.cegnev + Environment.NewLine;
                    felir += "Készült: " + Convert.ToDateTime(c.kivonat.generdat).ToString(@"yyyy.MM.dd.") + Environment.NewLine;
                    felir += "Bankszámlaszám(ok):" + Environment.NewLine;
                    foreach (kivonatfejdisplay fej in c.kivonat.kivonatfej)
                    {
                        felir += fej.bankszam + Environment.NewLine;
                    }

                    pluginmessage pluginablak = new pluginmessage(felir, "Folytatja?");
                    pluginablak.ShowDialog();
                    // Only an explicit Igen continues; Nem or closing the dialog leaves ok true
                    // and does nothing.
                    if (pluginablak.DialogResult.HasValue && pluginablak.DialogResult.Value == true)
                    {
                        // Set again right before the database work that uses it.
                        c.ConnString = ConnectionString;
                        // A message id already in the database stops the import with only this
                        // notice; ok stays true, so no error message follows.
                        if (c.kivonatkeres(c.kivonat.msgid))
                        {
                            MessageBox.Show("Kivonat azonosító már létezik a rendszerben");
                        }
                        else
                        {
                            // The fifo checkbox reaches cam2todb through c.
                            c.fifo = fifo.IsChecked == true;
                            Mouse.OverrideCursor = Cursors.Wait;
                            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                            sw.Start();
                            // The result of cam2todb decides whether the import error shows below,
                            // but the grids are rebuilt either way.
                            ok = c.cam2todb(dbclient);
                            sw.Stop();
                            TimeSpan ts = sw.Elapsed;
                            string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);

                            Mouse.OverrideCursor = null;
                            // Remembering the new statement's id makes dgitemsepit select it.
                            kivonatid = c.kivonat.kivonatid;
                            dgitemsepit();
                        }
                    }
                }
                // Reached for a failure in conversion, in cam2kivonat or in cam2todb.
                if (ok == false)
                {
                    MessageBox.Show("Cam file import hiba");
                }

            }
        }

        /// <summary>
        /// Tells whether entryName, resolved against folder, stays inside it. The base gets exactly
        /// one trailing separator, so C:\in does not also match C:\in2\x. For example, entry
        /// ..\x.xls from C:\in resolves to C:\x.xls and is refused. Paths that GetFullPath rejects
        /// give false, and case is ignored as in Windows paths.
        /// </summary>
        private static bool ZipEntryInFolder(string folder, string entryName)
        {
            try
            {
                string basepath = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(basepath, entryName));
                return target.StartsWith(basepath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reloads the statement list and reselects kivonatid if it is still there, or the first
        /// row when it is 0. The lower ids are cleared so that the cascade picks first rows.
        /// </summary>
        private void dgitemsepit()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            dgItemskivonat.ItemsSource = c.Getkivonats();
            // An empty list selects nothing, and the cascade below then clears the header grid.
            if ((dgItemskivonat.ItemsSource as List<kivonat>).Count > 0)
            {
                // A non-zero id that is no longer listed leaves no row selected.
                if (kivonatid != 0)
                {
                    kivonat el = ((dgItemskivonat.ItemsSource as List<kivonat>).FirstOrDefault(x => x.kivonatid == kivonatid));
                    if (el != null)
                    {
                        dgItemskivonat.SelectedItem = el;
                        dgItemskivonat.UpdateLayout();
                        dgItemskivonat.ScrollIntoView(dgItemskivonat.SelectedItem, dgItemskivonat.Columns[0]);
                    }
                }
                else
                {
                    dgItemskivonat.SelectedIndex = (0);
                    dgItemskivonat.UpdateLayout();
                    dgItemskivonat.ScrollIntoView(dgItemskivonat.SelectedItem, dgItemskivonat.Columns[0]);

                    kivonat el = ((dgItemskivonat.ItemsSource as List<kivonat>).First<kivonat>());
                    // Stores the first row's id so that later reloads keep the same statement.
                    kivonatid = el.kivonatid;
                }
            }

            kivonatfejid = 0;
            kivonattetelid = 0;
            // A null sender marks the call as programmatic, so the handler keeps kivonatfejid
            // instead of resetting it. Here that id was just set to 0, so the first header is
            // chosen.
            dgItemskivonat_SelectionChanged(null, null);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Loads the headers of the selected statement, selects one, and hands on to the header
        /// handler. A user click (non-null sender) resets kivonatfejid so the first header is
        /// chosen. A call with null keeps it, which is how buttonfsztarol_Click returns to the same
        /// header.
        /// </summary>
        private void dgItemskivonat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            kivonat aktk = dgItemskivonat.SelectedItem as kivonat;
            if (aktk != null)
            {
                kivonatid = aktk.kivonatid;
                if (sender != null) kivonatfejid = 0;
                dgItemskivonatfej.ItemsSource = c.Getkivonatfejs(kivonatid);
                // With no headers nothing is selected, and the header handler then clears the item
                // grid.
                if ((dgItemskivonatfej.ItemsSource as List<kivonatfej>).Count > 0)
                {
                    if (kivonatfejid != 0)
                    {
                        kivonatfej el = ((dgItemskivonatfej.ItemsSource as List<kivonatfej>).FirstOrDefault(x => x.kivonatfejid == kivonatfejid));
                        if (el != null)
                        {
                            dgItemskivonatfej.SelectedItem = el;
                            dgItemskivonatfej.UpdateLayout();
                            dgItemskivonatfej.ScrollIntoView(dgItemskivonatfej.SelectedItem, dgItemskivonatfej.Columns[0]);
                        }
                    }
                    else
                    {
                        dgItemskivonatfej.SelectedIndex = (0);
                        dgItemskivonatfej.UpdateLayout();
                        dgItemskivonatfej.ScrollIntoView(dgItemskivonatfej.SelectedItem, dgItemskivonatfej.Columns[0]);

                        kivonatfej el = ((dgItemskivonatfej.ItemsSource as List<kivonatfej>).First<kivonatfej>());
                        kivonatfejid = el.kivonatfejid;
                    }
                }
            }
            else
            {
                dgItemskivonatfej.ItemsSource = null;
            }
            // The item id is cleared so that the first item of the new header is selected.
            kivonattetelid = 0;
            dgItemskivonatfej_SelectionChanged(null, null);
        }

        /// <summary>
        /// Follows the same pattern one level down: loads the selected header's items and selects
        /// the remembered item (null sender) or the first. kontdel_Click relies on the null-sender
        /// form to keep its item. Setting SelectedItem here raises dgItems_SelectionChanged, which
        /// fills the kontír grids.
        /// </summary>
        private void dgItemskivonatfej_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktkf != null)
            {
                kivonatfejid = aktkf.kivonatfejid;
                if (sender != null) kivonattetelid = 0;
                dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                if ((dgItems.ItemsSource as List<kivonatteteldisplay>).Count > 0)
                {
                    if (kivonattetelid != 0)
                    {
                        kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == kivonattetelid));
                        if (el != null)
                        {
                            dgItems.SelectedItem = el;
                            dgItems.UpdateLayout();
                            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                        }
                    }
                    else
                    {
                        dgItems.SelectedIndex = (0);
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);

                        kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).First<kivonatteteldisplay>());
                        kivonattetelid = el.kivonattetelid;
                    }
                }
            }
            else
            {
                dgItems.ItemsSource = null;
            }
        }

        /// <summary>
        /// Fills both kontír grids for the selected item, each with its own list, and shows how
        /// much of the item's value is already assigned.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dgItems.UpdateLayout();
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktk != null)
            {
                kivonattetelid = aktk.kivonattetelid;
                // A user click resets the kontír row id; programmatic calls keep it, so a row that
                // was just saved is reselected.
                if (sender != null) kivonattetelkontirozid = 0;

                dgItemskont.ItemsSource = c.Getkivonattetelkontiroz(kivonattetelid);
                dgItemskont2.ItemsSource = c.Getkivonattetelkontiroz(kivonattetelid);


                // A row counts plus when its side matches the item's direction (credit with KÖZ,
                // debit with SZÁMLA) and minus otherwise. It uses s60 for home-currency headers
                // and devertek for foreign ones. For example, a credit item of 1000 with KÖZ 600
                // and SZÁMLA 100 gives 500 assigned and 500 left.
                decimal osszeg = 0;
                foreach (kivonattetelkontirozdisplay akt in dgItemskont.ItemsSource as List<kivonattetelkontirozdisplay>)
                {
                    // A header must be selected whenever the item has kontír rows, since its
                    // currency chooses the amount field.
                    if (akkf.dnem == prgvar.Penznemhaza)
                    {

                        if ((aktk.creditdebit == 1 && akt.s20 == "KÖZ") ||
                            (aktk.creditdebit == 0 && akt.s20 == "SZÁMLA"))
                            osszeg += akt.s60.GetValueOrDefault();
                        else
                            osszeg -= akt.s60.GetValueOrDefault();
                    }
                    else
                    {
                        if ((aktk.creditdebit == 1 && akt.s20 == "KÖZ") ||
                        (aktk.creditdebit == 0 && akt.s20 == "SZÁMLA"))
                            osszeg += akt.devertek.GetValueOrDefault();
                        else
                            osszeg -= akt.devertek.GetValueOrDefault();
                    }
                }
                eddig.Text = string.Format("{0:n2}", osszeg) + " / felosztandó: " + string.Format("{0:n2}", aktk.ertek - osszeg) + "  ";
                eddig2.Text = string.Format("{0:n2}", osszeg) + " / felosztandó: " + string.Format("{0:n2}", aktk.ertek - osszeg) + "  ";

                if ((dgItemskont.ItemsSource as List<kivonattetelkontirozdisplay>).Count > 0)
                {
                    if (kivonattetelkontirozid != 0)
                    {
                        kivonattetelkontirozdisplay el = ((dgItemskont.ItemsSource as List<kivonattetelkontirozdisplay>).FirstOrDefault(x => x.kivonattetelkontirozid == kivonattetelkontirozid));
                        kivonattetelkontirozdisplay el2 = ((dgItemskont2.ItemsSource as List<kivonattetelkontirozdisplay>).FirstOrDefault(x => x.kivonattetelkontirozid == kivonattetelkontirozid));
                        if (el != null && el2 != null)
                        {
                            // The row is selected in the grid of the visible tab: dgItemskont on
                            // tab 0, dgItemskont2 otherwise.
                            if (tc.SelectedIndex == 0)
                            {
                                dgItemskont.SelectedItem = el;
                                dgItemskont.UpdateLayout();
                                dgItemskont.ScrollIntoView(dgItemskont.SelectedItem, dgItemskont.Columns[0]);
                            }
                            else
                            {
                                dgItemskont2.SelectedItem = el2;
                                dgItemskont2.UpdateLayout();
                                dgItemskont2.ScrollIntoView(dgItemskont2.SelectedItem, dgItemskont2.Columns[0]);

                            }

                        }
                    }
                    else
                    {
                        if (tc.SelectedIndex == 0)
                        {
                            dgItemskont.SelectedIndex = (0);
                            dgItemskont.UpdateLayout();
                            dgItemskont.ScrollIntoView(dgItemskont.SelectedItem, dgItemskont.Columns[0]);
                        }
                        else
                        {
                            dgItemskont2.SelectedIndex = (0);
                            dgItemskont2.UpdateLayout();
                            dgItemskont2.ScrollIntoView(dgItemskont2.SelectedItem, dgItemskont2.Columns[0]);
                        }
                    }

                }
            }
            else
            {
                dgItemskont.ItemsSource = null;
                dgItemskont2.ItemsSource = null;
            }
        }

        /// <summary>
        /// After deletion kivonatid is 0, so the first remaining statement is selected.
        /// </summary>
        private void buttondelkivonat_Click(object sender, RoutedEventArgs e)
        {
            kivonat kiv = dgItemskivonat.SelectedItem as kivonat;
            if (kiv != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    if (c.Kivonattorol(kiv.kivonatid))
                    {
                        kivonatid = 0;
                        dgitemsepit();
                    }
                }
            }
        }

        /// <summary>
        /// Opens tab 6 to set the bank ledger account of the selected header, showing its account
        /// number and currency.
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktkf != null)
            {
                bsztext.Text = aktkf.bankszam;
                devizatext.Text = aktkf.dnem;
                bankfsz.Text = aktkf.bankfokszam ?? string.Empty;
                tcvisible(6);
            }
        }

        /// <summary>
        /// Shows debit, credit and balance of the header's bank ledger account, in the currency set
        /// by the period parameter dev_raszam_&lt;account&gt; (the home currency when unset). Does
        /// nothing when the header has no ledger account.
        /// </summary>
        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktkf != null && !string.IsNullOrWhiteSpace(aktkf.bankfokszam))
            {
                egyb.Dev = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "dev_raszam_" + aktkf.bankfokszam, prgvar.Penznemhaza);
                dbclient.PBEgyenlegszamol(egyb, (int)prgvar.Aktidoszak_id, aktkf.bankfokszam);
                string s = string.Empty;
                s += "Tartozik: " + string.Format("{0:n2}", egyb.T) + Environment.NewLine;
                s += "Követel: " + string.Format("{0:n2}", egyb.K) + Environment.NewLine;
                s += "Egyenleg: " + string.Format("{0:n2}", egyb.E);
                MessageBox.Show(s, aktkf.bankfokszam + " számla egyenleg");
            }
        }

        /// <summary>
        /// Saves the ledger account only if its configured currency equals the header's; an account
        /// set to EUR on a HUF header is refused.
        /// </summary>
        private void buttonfsztarol_Click(object sender, RoutedEventArgs e)
        {
            string currency = strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "dev_raszam_" + bankfsz.Text, prgvar.Penznemhaza);
            if (currency != devizatext.Text)
            {
                MessageBox.Show("Hibás devizanem!");
                return;
            }
            else
            {
                kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
                if (aktkf != null)
                {
                    c.Setkivonatfokonyviszam(aktkf.bankszam, bankfsz.Text, aktkf.kivonatfejid);
                    // The ids are set before the null-sender refresh, so the same statement and
                    // header stay selected.
                    kivonatid = aktkf.kivonatid;
                    tcvisible(0);
                    kivonatfejid = aktkf.kivonatfejid;
                    dgItemskivonat_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Shows only tab srsz and collapses the rest, then focuses the first field of tabs that
        /// have one. The tcN element focused belongs to tab N-1, and it is focused and laid out
        /// before its field.
        /// </summary>
        private void tcvisible(int srsz)
        {
            for (int i = 0; i < tc.Items.Count; i++)
            {
                TabItem tci = (TabItem)tc.Items[i];
                if (i == srsz)
                {
                    tci.Visibility = Visibility.Visible;
                }
                else
                {
                    tci.Visibility = Visibility.Collapsed;
                }
            }
            tc.SelectedIndex = srsz;
            if (srsz == 2)
            {
                tc3.Focus();
                tc3.UpdateLayout();
                displaymegnevezes.Focus();
            }
            if (srsz == 4)
            {
                tc5.Focus();
                tc5.UpdateLayout();
                displaymegnevezesnote.Focus();
            }
            if (srsz == 5)
            {
                tc6.Focus();
                tc6.UpdateLayout();
                bankfsz.focus();
            }
            if (srsz == 7)
            {
                tc8.Focus();
                tc8.UpdateLayout();
                banks25.focus();
            }
            if (srsz == 8)
            {
                tc9.Focus();
                tc9.UpdateLayout();
                src.Focus();
                src.SelectAll();
            }
            if (srsz == 9)
            {
                tc10.Focus();
                tc10.UpdateLayout();
                kivonatszam.Focus();
                kivonatszam.SelectAll();
            }
            if (srsz == 10)
            {
                tc11.Focus();
                tc11.UpdateLayout();
            }
        }

        /// <summary>
        /// The fixbankszamla list is loaded only when first opened; later saves and deletions
        /// reload it themselves.
        /// </summary>
        private void buttondir0_Click(object sender, RoutedEventArgs e)
        {
            if (dgItemsfixbank.ItemsSource == null) dgItemsfixbankItemsSource();
            bankvisszapagae = 1;
            kontmodivissza = 0;
            tcvisible(1);
        }

        /// <summary>
        /// Reselects bankallandoid, or the first row when it is 0.
        /// </summary>
        private void dgItemsfixbankItemsSource()
        {
            dgItemsfixbank.ItemsSource = c.Getfixszamlaszamok();
            if ((dgItemsfixbank.ItemsSource as List<fixbankszamla>).Count > 0)
            {
                if (bankallandoid != 0)
                {
                    fixbankszamla el = ((dgItemsfixbank.ItemsSource as List<fixbankszamla>).FirstOrDefault(x => x.bankallandoid == bankallandoid));
                    if (el != null)
                    {
                        dgItemsfixbank.SelectedItem = el;
                        dgItemsfixbank.UpdateLayout();
                        dgItemsfixbank.ScrollIntoView(dgItemsfixbank.SelectedItem, dgItemsfixbank.Columns[0]);
                    }
                }
                else
                {
                    dgItemsfixbank.SelectedIndex = (0);
                    dgItemsfixbank.UpdateLayout();
                    dgItemsfixbank.ScrollIntoView(dgItemsfixbank.SelectedItem, dgItemsfixbank.Columns[0]);
                }
            }
        }

        /// <summary>
        /// Back from the kontír editor or the matching tab goes to kontmodivissza.
        /// </summary>
        private void buttonret_Click(object sender, RoutedEventArgs e)
        {
            tcvisible(kontmodivissza);
        }

        private void buttonretb_Click(object sender, RoutedEventArgs e)
        {
            tcvisible(bankvisszapagae);
        }

        /// <summary>
        /// Clears the editor for a new fixbankszamla row. With a null sender (the item's context
        /// menu) the account number comes from the selected item's counter-account and Back returns
        /// to tab 0; from the list it returns to tab 1.
        /// </summary>
        private void buttonbankuj_Click(object sender, RoutedEventArgs e)
        {
            displaymegnevezes.Text = string.Empty;
            bankszam.Text = string.Empty;
            fixbankellenszamla.Text = string.Empty;
            megnevezes.Text = string.Empty;
            megjegyzes.Text = string.Empty;
            fixbankuj = true;
            bankallandoid = 0;
            if (sender == null)
            {
                kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
                if (aktk != null)
                {
                    bankszam.Text = aktk.ellenszamla;
                }
            }


            displaymegnevezes.Focus();
            tcvisible(2);
            bankvisszapagae = sender == null ? 0 : 1;
        }

        /// <summary>
        /// Inserts or modifies according to fixbankuj, then reads back fx.bankallandoid so that the
        /// reloaded list selects the saved row.
        /// </summary>
        private void buttonbanktarol_Click(object sender, RoutedEventArgs e)
        {
            fixbankszamla fx = new fixbankszamla();
            fx.bankszam = bankszam.Text;
            fx.displaynev = displaymegnevezes.Text;
            fx.ellenszamla = fixbankellenszamla.Text;
            fx.megjegyzes = megjegyzes.Text;
            fx.megnevezes = megnevezes.Text;
            fx.bankallandoid = bankallandoid;
            c.fixbankujmodi(fx, fixbankuj);
            bankallandoid = fx.bankallandoid;
            tcvisible(bankvisszapagae);
            dgItemsfixbankItemsSource();
        }

        /// <summary>
        /// Loads the selected row into the editor in modify mode; the return tab stays whatever
        /// bankvisszapagae last held.
        /// </summary>
        private void buttonbankmodi_Click(object sender, RoutedEventArgs e)
        {
            fixbankszamla fx = dgItemsfixbank.SelectedItem as fixbankszamla;
            if (fx != null)
            {
                displaymegnevezes.Text = fx.displaynev;
                bankszam.Text = fx.bankszam;
                fixbankellenszamla.Text = fx.ellenszamla;
                megnevezes.Text = fx.megnevezes;
                megjegyzes.Text = fx.megjegyzes;
                fixbankuj = false;
                bankallandoid = fx.bankallandoid;
                displaymegnevezes.Focus();
                tcvisible(2);
            }
        }

        /// <summary>
        /// After deletion the id is 0, so the first remaining row is selected.
        /// </summary>
        private void buttonbankdel_Click(object sender, RoutedEventArgs e)
        {
            fixbankszamla fx = dgItemsfixbank.SelectedItem as fixbankszamla;
            if (fx != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    if (c.fixbanktorol(fx.bankallandoid))
                    {
                        bankallandoid = 0;
                        dgItemsfixbankItemsSource();
                    }
                }
            }
        }

        /// <summary>
        /// Context-menu entry: a new fixbankszamla row prefilled from the selected item.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            buttonbankuj_Click(null, null);
        }

        /// <summary>
        /// The note list is loaded only when first opened.
        /// </summary>
        private void buttonnote_Click(object sender, RoutedEventArgs e)
        {
            if (dgItemsbanknote.ItemsSource == null) dgItemsbanknoteItemsSource();
            notevisszapagae = 1;
            kontmodivissza = 0;
            tcvisible(3);
        }

        private void dgItemsbanknoteItemsSource()
        {
            dgItemsbanknote.ItemsSource = c.Getbanknoteszamlaszamok();
            if ((dgItemsbanknote.ItemsSource as List<banktranmegj>).Count > 0)
            {
                if (bankmegjid != 0)
                {
                    banktranmegj el = ((dgItemsbanknote.ItemsSource as List<banktranmegj>).FirstOrDefault(x => x.bankmegjid == bankmegjid));
                    if (el != null)
                    {
                        dgItemsbanknote.SelectedItem = el;
                        dgItemsbanknote.UpdateLayout();
                        dgItemsbanknote.ScrollIntoView(dgItemsbanknote.SelectedItem, dgItemsbanknote.Columns[0]);
                    }
                }
                else
                {
                    dgItemsbanknote.SelectedIndex = (0);
                    dgItemsbanknote.UpdateLayout();
                    dgItemsbanknote.ScrollIntoView(dgItemsbanknote.SelectedItem, dgItemsbanknote.Columns[0]);
                }
            }
        }

        /// <summary>
        /// Clears the note editor. From the item menu (null sender) it copies the item's
        /// transaction code, bank note and message, and returns to tab 0; otherwise it returns to
        /// the note list, tab 3.
        /// </summary>
        private void buttonnoteuj_Click(object sender, RoutedEventArgs e)
        {
            displaymegnevezesnote.Text = string.Empty;
            banktrankod.Text = string.Empty;
            noteellenszamla.Text = string.Empty;
            notemegnevezes.Text = string.Empty;
            notemegjegyzes.Text = string.Empty;
            bankmegj.Text = string.Empty;
            bankkozlemeny.Text = string.Empty;
            notebankuj = true;
            bankmegjid = 0;
            if (sender == null)
            {
                kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
                if (aktk != null)
                {
                    banktrankod.Text = aktk.banktrankod;
                    bankmegj.Text = aktk.bankmegj;
                    bankkozlemeny.Text = aktk.kozlemeny;

                }
            }


            displaymegnevezesnote.Focus();
            tcvisible(4);
            notevisszapagae = sender == null ? 0 : 3;
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            buttonnoteuj_Click(null, null);
        }

        private void buttonretnoteuj_Click(object sender, RoutedEventArgs e)
        {
            tcvisible(notevisszapagae);
        }

        /// <summary>
        /// Inserts or modifies according to notebankuj; the id read back keeps the saved note
        /// selected.
        /// </summary>
        private void buttonnotetarol_Click(object sender, RoutedEventArgs e)
        {
            banktranmegj fx = new banktranmegj();
            fx.bankkozlemeny = bankkozlemeny.Text;
            fx.bankmegj = bankmegj.Text;
            fx.displaynev = displaymegnevezesnote.Text;
            fx.banktrankod = banktrankod.Text;
            fx.ellenszamla = noteellenszamla.Text;
            fx.megjegyzes = notemegjegyzes.Text;
            fx.megnevezes = notemegnevezes.Text;

            fx.bankmegjid = bankmegjid;
            c.banknoteujmodi(fx, notebankuj);
            bankmegjid = fx.bankmegjid;
            tcvisible(notevisszapagae);
            dgItemsbanknoteItemsSource();
        }

        /// <summary>
        /// Modify mode always returns to the note list.
        /// </summary>
        private void buttonnotemodi_Click(object sender, RoutedEventArgs e)
        {
            banktranmegj fx = dgItemsbanknote.SelectedItem as banktranmegj;
            if (fx != null)
            {
                displaymegnevezesnote.Text = fx.displaynev;
                banktrankod.Text = fx.banktrankod;
                noteellenszamla.Text = fx.ellenszamla;
                notemegnevezes.Text = fx.megnevezes;
                notemegjegyzes.Text = fx.megjegyzes;
                bankmegj.Text = fx.bankmegj;
                bankkozlemeny.Text = fx.bankkozlemeny;
                notebankuj = false;
                bankmegjid = fx.bankmegjid;
                displaymegnevezesnote.Focus();
                tcvisible(4);
                notevisszapagae = 3;
            }
        }

        /// <summary>
        /// After deletion the id is 0, so the first remaining note is selected.
        /// </summary>
        private void buttonnotedel_Click(object sender, RoutedEventArgs e)
        {
            banktranmegj fx = dgItemsbanknote.SelectedItem as banktranmegj;
            if (fx != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    if (c.banknotetorol(fx.bankmegjid))
                    {
                        bankmegjid = 0;
                        dgItemsbanknoteItemsSource();
                    }
                }
            }
        }

        /// <summary>
        /// The partner list is reloaded every time it is opened.
        /// </summary>
        private void buttonpartnerek_Click(object sender, RoutedEventArgs e)
        {
            dgItemsbankpartnerItemsSource();
            kontmodivissza = 0;
            tcvisible(5);
        }

        private void dgItemsbankpartnerItemsSource()
        {
            dgItemsbankpartner.ItemsSource = c.Getbankpartners();
            if ((dgItemsbankpartner.ItemsSource as List<bankpartnerdisplay>).Count > 0)
            {
                if (bankpartnerid != 0)
                {
                    bankpartnerdisplay el = ((dgItemsbankpartner.ItemsSource as List<bankpartnerdisplay>).FirstOrDefault(x => x.bankpartnerid == bankpartnerid));
                    if (el != null)
                    {
                        dgItemsbankpartner.SelectedItem = el;
                        dgItemsbankpartner.UpdateLayout();
                        dgItemsbankpartner.ScrollIntoView(dgItemsbankpartner.SelectedItem, dgItemsbankpartner.Columns[0]);
                    }
                }
                else
                {
                    dgItemsbankpartner.SelectedIndex = (0);
                    dgItemsbankpartner.UpdateLayout();
                    dgItemsbankpartner.ScrollIntoView(dgItemsbankpartner.SelectedItem, dgItemsbankpartner.Columns[0]);
                }
            }
        }

        private void buttonbankpartnerdel_Click(object sender, RoutedEventArgs e)
        {
            bankpartnerdisplay fx = dgItemsbankpartner.SelectedItem as bankpartnerdisplay;
            if (fx != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    if (c.bankpartnertorol(fx.bankpartnerid))
                    {
                        bankpartnerid = 0;
                        dgItemsbankpartnerItemsSource();
                    }
                }
            }
        }

        /// <summary>
        /// Runs Egysorhozkeres for the selected item, reloads the items, reselects the same one and
        /// refreshes its kontír rows.
        /// </summary>
        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            if (aktk != null)
            {
                c.Egysorhozkeres(aktk.kivonattetelid, dbclient);
                dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                dgItems.UpdateLayout();
                kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == aktk.kivonattetelid));
                if (el != null)
                {
                    dgItems.SelectedItem = el;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                dgItems_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Builds the open-item list for matching. A credit item gets the customer items plus
        /// supplier items with a negative amount; a debit item gets the supplier items plus
        /// negative customer items. The result is sorted by name.
        /// </summary>
        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            dgItemsvevoszall.ItemsSource = null;
            kivonattetel akt = dgItems.SelectedItem as kivonattetel;
            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (akt != null && akkf != null)
            {
                aktsor.Text = "Tétel: " + Convert.ToDateTime(akt.erteknap).ToString(@"yyyy.MM.dd.") + "  " + akt.pnev + "  " + string.Format("{0:n2}", akt.ertek) + "  " + akkf.dnem;
                aktsor2.Text = "Közlemény: " + akt.kozlemeny;
                // Both lists are reloaded first because the selected one is appended to in place
                // below.
                c.vevofolyo = c.Getallfolyotetel(true, dbclient);
                c.szallitofolyo = c.Getallfolyotetel(false, dbclient);
                List<FolyoTetelSeged> tsz;
                tsz = akt.creditdebit == 1 ? c.vevofolyo : c.szallitofolyo;
                if (akt.creditdebit == 1)
                {

                    foreach (FolyoTetelSeged tser in c.szallitofolyo)
                    {
                        if (tser.osszeg < (decimal)0) tsz.Add(tser);
                    }
                }
                else
                {

                    foreach (FolyoTetelSeged tser in c.vevofolyo)
                    {
                        if (tser.osszeg < (decimal)0) tsz.Add(tser);
                    }
                }
                tsz = tsz.OrderBy(x => x.nev).ToList();
                dgItemsvevoszall.ItemsSource = tsz;
                tcvisible(8);
            }

        }

        /// <summary>
        /// Back from matching reloads the items, since Folyokoniroz may have changed them, and
        /// keeps the same item selected.
        /// </summary>
        private void buttonretvevoszall_Click(object sender, RoutedEventArgs e)
        {
            tcvisible(0);
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            if (aktk != null)
            {
                dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                dgItems.UpdateLayout();
                kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == aktk.kivonattetelid));
                if (el != null)
                {
                    dgItems.SelectedItem = el;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                dgItems_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Loads a kontír row into the editor (tab 7) and enables fields by the item's tipus and by
        /// the currencies of the header and the row.
        /// </summary>
        private void kontmodi_Click(object sender, RoutedEventArgs e)
        {
            // 0 when started from dgItemskont and 8 otherwise; buttonkonttarol_Click reads it to
            // pick the same grid.
            kontmodivissza = sender == kontmodi ? 0 : 8;
            kivonattetelkontirozdisplay aktk = dgItemskont.SelectedItem as kivonattetelkontirozdisplay;
            if (sender == kontmodi2) aktk = dgItemskont2.SelectedItem as kivonattetelkontirozdisplay;

            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            kivonatteteldisplay akktt = dgItems.SelectedItem as kivonatteteldisplay;
            // The selected item akktt must also be set; its date, partner, amount and message head
            // the editor.
            if (aktk != null && akkf != null)
            {
                aktsork.Text = "Tétel: " + Convert.ToDateTime(akktt.erteknap).ToString(@"yyyy.MM.dd.") + "  " + akktt.pnev + "  " + string.Format("{0:n2}", akktt.ertek) + "  " + akkf.dnem;
                aktsork2.Text = "Közlemény: " + akktt.kozlemeny;
                banks20.S20toCombo(aktk.s20);
                banks25.Text = aktk.s25;
                banks30.Text = aktk.s30;
                // banks40 receives the partner, account, the Penztarvagybank_e result and the
                // period before its text is set.
                banks40.partnerid = aktk.partnerid ?? 0;
                banks40.fsz = aktk.s25;
                banks40.devizabiz = strproc.Penztarvagybank_e(akkf.bankfokszam, "", (int)prgvar.Aktidoszak_id, "");
                banks40.iid = prgvar.Aktidoszak_id;
                banks40.Text = aktk.s40;
                bankpartneridt.LastPartner = aktk.partnerid ?? 0;
                banks45.Text = aktk.s45;
                banks50.Text = aktk.s50;
                banks60.Value = (double)aktk.s60;
                bankdevertek.Value = (double)aktk.devertek;
                devizatip dd = new devizatip();
                dd.devrovnev = prgvar.Penznemhaza;
                devizak.Insert(0, dd);
                bankdevrovnev.devselect(aktk.devizanem);
                bankarfolyam.Devrovnev = aktk.devizanem;
                bankarfolyam.Devdat = akkf.kivdatum ?? DateTime.Today;
                bankarfolyam.LastArfolyam = (double)aktk.arfolyam;
                // The cross amount is shown as devertek × kereszt, e.g. 100 × 1.1 = 110.
                bankkiegy.Value = (double)(aktk.devertek * aktk.kereszt);
                // tipus 1 and 2: no partner or analytic field, and s50 is editable. A
                // home-currency header allows editing s60; a foreign one allows editing devertek.
                if (akktt.tipus == 1)
                {
                    bankpartneridt.IsEnabled = false;
                    banks40.IsEnabled = false;
                    banks50.IsEnabled = true;
                    bankdevertek.IsEnabled = akkf.dnem == prgvar.Penznemhaza ? false : true;
                    bankarfolyam.IsEnabled = false;
                    banks60.IsEnabled = akkf.dnem == prgvar.Penznemhaza ? true : false;
                    bankkiegytext.Visibility = Visibility.Collapsed;
                    bankkiegy.Visibility = Visibility.Collapsed;
                }
                if (akktt.tipus == 2)
                {
                    bankpartneridt.IsEnabled = false;
                    banks40.IsEnabled = false;
                    banks50.IsEnabled = true;
                    bankdevertek.IsEnabled = akkf.dnem == prgvar.Penznemhaza ? false : true;
                    bankarfolyam.IsEnabled = false;
                    banks60.IsEnabled = akkf.dnem == prgvar.Penznemhaza ? true : false;
                    bankkiegy.IsEnabled = false;
                    bankkiegytext.Visibility = Visibility.Collapsed;
                    bankkiegy.Visibility = Visibility.Collapsed;
                }
                dt.Text = "csere";
                // tipus 3: partner and banks40 are editable, s50 is not. The rate is editable only
                // for a home-currency header with a foreign row, and the cross amount appears only
                // when a foreign header's row is in another currency.
                if (akktt.tipus == 3)
                {
                    bankpartneridt.IsEnabled = true;
                    banks40.IsEnabled = true;
                    banks50.IsEnabled = false;
                    bankdevertek.IsEnabled = aktk.devizanem == prgvar.Penznemhaza ? false : true;
                    bankarfolyam.IsEnabled = akkf.dnem == prgvar.Penznemhaza && aktk.devizanem != prgvar.Penznemhaza ? true : false;
                    banks60.IsEnabled = akkf.dnem == prgvar.Penznemhaza ? true : false;
                    bankkiegytext.Visibility = Visibility.Collapsed;
                    bankkiegytext.Visibility = akkf.dnem != prgvar.Penznemhaza && aktk.devizanem != akkf.dnem ? Visibility.Visible : Visibility.Collapsed;
                    if (bankkiegy.Visibility == Visibility.Visible)
                    {
                        dt.Text = "kereszt";
                    }
                    bankkiegy.Visibility = bankkiegytext.Visibility;
                }
                tcvisible(7);
            }
        }

        /// <summary>
        /// After deletion the item id is set and the header handler is called with a null sender,
        /// so the same item is reselected.
        /// </summary>
        private void kontdel_Click(object sender, RoutedEventArgs e)
        {
            kivonattetelkontirozdisplay aktk = dgItemskont.SelectedItem as kivonattetelkontirozdisplay;
            if (sender == kontdel2) aktk = dgItemskont2.SelectedItem as kivonattetelkontirozdisplay;
            if (aktk != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    if (c.Kontirtorol(aktk.kivonattetelkontirozid))
                    {
                        kivonattetelid = aktk.kivonattetelid;
                        dgItemskivonatfej_SelectionChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// KontCheckegysor returns false only when the check itself failed; true with text means
        /// the row has errors.
        /// </summary>
        private void kontch_Click(object sender, RoutedEventArgs e)
        {
            kivonattetelkontirozdisplay aktk = dgItemskont.SelectedItem as kivonattetelkontirozdisplay;
            if (sender == kontch2) aktk = dgItemskont2.SelectedItem as kivonattetelkontirozdisplay;
            if (aktk != null)
            {
                string ship = string.Empty;
                if (c.KontCheckegysor(aktk.kivonattetelkontirozid, ref ship))
                {
                    if (!string.IsNullOrWhiteSpace(ship))
                    {
                        errorPopup errorablak = new errorPopup(ship, "Hiba");
                        errorablak.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Nincs hiba");
                    }
                }
                else
                {
                    MessageBox.Show("Hiba folyamat közben");
                }
            }
        }

        /// <summary>
        /// Keeps the partner and account of banks40 aligned with the partner picker and banks25.
        /// </summary>
        private void Bankpartneridt_LostFocus(object sender, RoutedEventArgs e)
        {
            banks40.partnerid = bankpartneridt.LastPartner;
            banks40.fsz = banks25.Text;
        }

        /// <summary>
        /// Builds a new kontír row from the editor and derives amounts and rates by tipus and
        /// currencies. It then checks the row and saves it over the edited one.
        /// </summary>
        private void buttonkonttarol_Click(object sender, RoutedEventArgs e)
        {
            int ons = 1;
            // Decimal places for home-currency amounts: 0 when ARNAGY is set, otherwise 2.
            ushort pontossag = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "ARNAGY", false) ? (ushort)0 : (ushort)2;
            kivonattetelkontirozdisplay aktk_d = dgItemskont.SelectedItem as kivonattetelkontirozdisplay;
            // kontmodivissza 8 means the row came from dgItemskont2.
            if (kontmodivissza == 8) aktk_d = dgItemskont2.SelectedItem as kivonattetelkontirozdisplay;
            kivonatfej akt_kfej = dgItemskivonatfej.SelectedItem as kivonatfej;
            kivonatteteldisplay akt_tdisp = dgItems.SelectedItem as kivonatteteldisplay;

            string ship = string.Empty;
            kivonattetelkontirozdisplay s = new kivonattetelkontirozdisplay();
            s.arfolyam = 0;
            s.s60 = (decimal)banks60.Value;
            s.devertek = (decimal)bankdevertek.Value;
            s.kereszt = (decimal)ons;
            s.devizanem = bankdevrovnev.selectedstring();
            s.s20 = banks20.selectedstring();

            // tipus 3 rows derive s60 or the rate from the foreign amount; other tipus values take
            // them from the fields.
            if (akt_tdisp.tipus == 3)
            {
                // Home header with a foreign row: the rate is s60 / devertek to 4 places, e.g.
                // 39000 / 100 = 390.0000. With devertek 0 the rate stays 0.
                if (akt_kfej.dnem == prgvar.Penznemhaza && aktk_d.devizanem != prgvar.Penznemhaza)
                {
                    if (s.devertek != 0)
                    {
                        s.arfolyam = strproc.mker(s.s60 / s.devertek, 4);
                    }
                    s.devizanem = bankdevrovnev.selectedstring();
                }
                // Foreign header with a row in the same currency: the header currency's rate for
                // the item's value date (today when missing) gives s60 = devertek × rate at
                // pontossag places, e.g. 100 × 390.5 = 39050.00. A SZÁMLA row gets s60 and rate 0.
                if (akt_kfej.dnem != prgvar.Penznemhaza && aktk_d.devizanem == akt_kfej.dnem)
                {
                    int hp = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "ARFORRAS", 1);
                    arfolyam devarf = new arfolyam();
                    dbclient.GetAktualisArfolyam(new kontirdataEntities(ConnectionString), hp, akt_kfej.dnem, akt_tdisp.erteknap ?? DateTime.Today, ref devarf);
                    if (s.s20 == "SZÁMLA")
                    {
                        s.s60 = 0;
                        s.arfolyam = 0;
                    }
                    else
                    {
                        s.s60 = strproc.mker(((decimal)s.devertek * devarf.devertk), pontossag);
                        s.arfolyam = devarf.devertk;
                    }
                    if (s.s20 == "SZÁMLA")
                    {
                        s.s60 = 0;
                        s.arfolyam = 0;
                    }
                }
                // Foreign header with a row in another currency: s60 is computed as above, plus
                // kereszt = cross amount / devertek to 8 places, e.g. 110 / 100 = 1.10000000.
                if (akt_kfej.dnem != prgvar.Penznemhaza && aktk_d.devizanem != akt_kfej.dnem)
                {
                    int hp = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "ARFORRAS", 1);
                    arfolyam devarf = new arfolyam();
                    dbclient.GetAktualisArfolyam(new kontirdataEntities(ConnectionString), hp, akt_kfej.dnem, akt_tdisp.erteknap ?? DateTime.Today, ref devarf);
                    if (s.s20 == "SZÁMLA")
                    {
                        s.s60 = 0;
                        s.arfolyam = 0;
                    }
                    else
                    {
                        s.s60 = strproc.mker(((decimal)s.devertek * devarf.devertk), pontossag);
                        s.arfolyam = devarf.devertk;
                    }
                    if (s.devertek != 0)
                    {
                        s.kereszt = strproc.mker(((decimal)bankkiegy.Value / (decimal)s.devertek), 8);
                    }
                    if (s.s20 == "SZÁMLA")
                    {
                        s.s60 = 0;
                        s.arfolyam = 0;
                    }
                }
            }
            else
            {
                // Home-currency rows carry no rate or foreign amount. Foreign ones take the rate
                // field's last value, and on the SZÁMLA side that rate and s60 are zeroed; kereszt
                // is always 1 here.
                s.devizanem = bankdevrovnev.selectedstring();
                if (s.devizanem == prgvar.Penznemhaza)
                {
                    s.arfolyam = 0;
                    s.devertek = 0;
                }
                else
                {
                    s.arfolyam = (decimal)bankarfolyam.LastArfolyam;
                    s.devertek = (decimal)bankdevertek.Value;
                    if (s.s20 == "SZÁMLA")
                    {
                        s.s60 = 0;
                        s.arfolyam = 0;
                    }
                }
                s.kereszt = (decimal)ons;
            }
            s.partnerid = bankpartneridt.LastPartner;
            s.s20 = banks20.selectedstring();
            s.s25 = banks25.Text;
            // A blank s30 is stored as null.
            s.s30 = string.IsNullOrWhiteSpace(banks30.Text) ? null : banks30.Text;
            s.s40 = banks40.Text;
            s.s45 = banks45.Text;
            s.s50 = banks50.Text;
            // Non-empty error text is shown and blocks the save.
            if (c.kivonattetelkontirozCheck(s, akt_kfej, new kontirdataEntities(ConnectionString), ref ship))
            {
                if (!string.IsNullOrWhiteSpace(ship))
                {
                    errorPopup errorablak = new errorPopup(ship, "Hiba");
                    errorablak.ShowDialog();
                }
                else
                {
                    // The ids of the edited row make kivonattetelkontirozmodi overwrite that row.
                    s.kivonattetelkontirozid = aktk_d.kivonattetelkontirozid;
                    s.kivonattetelid = aktk_d.kivonattetelid;
                    // On a foreign header a SZÁMLA row is stored without a rate.
                    if (akt_kfej.dnem != prgvar.Penznemhaza && s.s20 == "SZÁMLA")
                    {
                        s.arfolyam = 0;
                    }
                    if (c.kivonattetelkontirozmodi(s))
                    {
                        // Keeping the id reselects the saved row after the refresh.
                        kivonattetelkontirozid = s.kivonattetelkontirozid;
                        dgItems_SelectionChanged(null, null);
                        tcvisible(kontmodivissza);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Hiba mentés közben");
                    }
                }
            }
        }

        /// <summary>
        /// Links the chosen open item to the selected statement item through Folyokoniroz and, on
        /// success, refreshes the kontír rows.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FolyoTetelSeged fts = dgItemsvevoszall.SelectedItem as FolyoTetelSeged;
            kivonattetel akt = dgItems.SelectedItem as kivonattetel;
            if (fts != null && akt != null)
            {
                if (!c.Folyokoniroz(fts, akt.kivonattetelid, dbclient))
                {
                    System.Windows.Forms.MessageBox.Show("Hiba mentés közben");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Mentve");
                    dgItems_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Checks every row of the selected statement. On false it shows the errors gathered before
        /// the failing step if there are any, or else a general failure.
        /// </summary>
        private void buttoncheck_Click(object sender, RoutedEventArgs e)
        {
            kivonat kiv = dgItemskivonat.SelectedItem as kivonat;
            if (kiv != null)
            {
                string ship = string.Empty;
                if (c.KontCheckmind(kiv.kivonatid, ref ship))
                {


                    if (!string.IsNullOrWhiteSpace(ship))
                    {
                        errorPopup errorablak = new errorPopup(ship, "Hiba");
                        errorablak.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Nincs hiba");
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(ship))
                    {
                        errorPopup errorablak = new errorPopup(ship, "Hiba");
                        errorablak.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Hiba folyamat közben");
                    }
                }
            }
        }

        /// <summary>
        /// Posts the whole statement in four steps, each run only when the one before produced no
        /// error text: KontCheckmind over all rows, kivonat2kontirsavseged, KontirCheck, then
        /// KontirTarol. After a save the grids are rebuilt, and when listakell is checked a ledger
        /// list for c.listarafokszamok is opened as a PDF.
        /// </summary>
        private void buttontarol_Click(object sender, RoutedEventArgs e)
        {
            kivonat kiv = dgItemskivonat.SelectedItem as kivonat;
            if (kiv != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    string ship = string.Empty;
                    if (c.KontCheckmind(kiv.kivonatid, ref ship))
                    {
                        if (!string.IsNullOrWhiteSpace(ship))
                        {
                            errorPopup errorablak = new errorPopup(ship, "Hiba");
                            errorablak.ShowDialog();

                        }
                        else
                        {
                            c.kivonat2kontirsavseged(kiv.kivonatid, dbclient);
                            c.KontirCheck(dbclient, ref ship);
                            if (!string.IsNullOrWhiteSpace(ship))
                            {
                                errorPopup errorablak = new errorPopup(ship, "Hiba");
                                errorablak.ShowDialog();
                            }
                            else
                            {
                                if (c.KontirTarol(dbclient, ref ship, kiv.kivonatid))
                                {
                                    dgitemsepit();
                                    MessageBox.Show("Mentve");
                                    if (listakell.IsChecked == true)
                                    {
                                        Listaparams lp = new Listaparams();
                                        lp.fokonyviszamtol = c.listarafokszamok;
                                        if (c.Fioklista(2, 1, 1, ref lp, c.kseged))
                                        {
                                            prgvar.PdfView(lp.pdffilename, false);
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Hiba mentés közben");
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Hiba folyamat közben");
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least two characters. Selects the first row whose account number or name
        /// contains the text, ignoring case; e.g. "ab" finds "Kabát".
        /// </summary>
        private void src_TextChanged(object sender, TextChangedEventArgs e)
        {
            string srch = src.Text;
            if (!string.IsNullOrWhiteSpace(srch) && srch.Length > 1)
            {
                srch = srch.ToUpper();
                foreach (FolyoTetelSeged tse in (dgItemsvevoszall.ItemsSource as List<FolyoTetelSeged>))
                {
                    if (tse.bszamstr.ToUpper().Contains(srch) || tse.nev.ToUpper().Contains(srch))
                    {
                        dgItemsvevoszall.SelectedItem = tse;
                        dgItemsvevoszall.UpdateLayout();
                        dgItemsvevoszall.ScrollIntoView(dgItemsvevoszall.SelectedItem, dgItemsvevoszall.Columns[0]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the Ctrl flag when either Ctrl key is released.
        /// </summary>
        private void Kontirdotnetplugin_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = false;
            }

        }

        private void Kontirdotnetplugin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = true;
            }
        }

        /// <summary>
        /// Ctrl+F on the matching tab (8) focuses the search box. F5 and F6 on tab 0 run the
        /// value-date change with enapno or enapcs as sender, which MenuItem_Click_8 compares to
        /// choose the mode.
        /// </summary>
        private void Kontirdotnetplugin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightCtrl || e.Key == Key.LeftCtrl)
            {
                ctrl = true;
            }

            if (ctrl)
            {
                if (e.Key == Key.F)
                {
                    if (tc.SelectedIndex == 8)
                    {
                        src.Focus();
                        src.SelectAll();
                    }
                }
            }

            if (e.Key == Key.F5)
            {
                if (tc.SelectedIndex == 0)
                {
                    MenuItem_Click_8(enapno, new RoutedEventArgs());
                }
            }
            if (e.Key == Key.F6)
            {
                if (tc.SelectedIndex == 0)
                {
                    MenuItem_Click_8(enapcs, new RoutedEventArgs());
                }
            }

        }

        /// <summary>
        /// Calls kivonattetelkontirozuressor with 3, then reloads and reselects the item on
        /// success; MenuItem_Click_7 does the same with 2.
        /// </summary>
        private void MenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktk != null && akkf != null)
            {

                if (c.kivonattetelkontirozuressor(akkf, aktk, 3, dbclient))
                {
                    dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                    dgItems.UpdateLayout();
                    kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == aktk.kivonattetelid));
                    if (el != null)
                    {
                        dgItems.SelectedItem = el;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                    dgItems_SelectionChanged(null, null);
                }
            }
        }

        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktk != null && akkf != null)
            {

                if (c.kivonattetelkontirozuressor(akkf, aktk, 2, dbclient))
                {
                    dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                    dgItems.UpdateLayout();
                    kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == aktk.kivonattetelid));
                    if (el != null)
                    {
                        dgItems.SelectedItem = el;
                        dgItems.UpdateLayout();
                        dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                    }
                    dgItems_SelectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// erteknapmodi gets true only when the sender is enapno; any other sender, enapcs
        /// included, passes false. Afterwards the item is reselected and focus returns to the item
        /// grid.
        /// </summary>
        private void MenuItem_Click_8(object sender, RoutedEventArgs e)
        {
            kivonattetel aktk = dgItems.SelectedItem as kivonattetel;
            kivonatfej akkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktk != null && akkf != null)
            {
                c.erteknapmodi(aktk.kivonattetelid, sender == enapno);
                dgItems.ItemsSource = c.Getkivonattetels(kivonatfejid);
                dgItems.UpdateLayout();
                kivonatteteldisplay el = ((dgItems.ItemsSource as List<kivonatteteldisplay>).FirstOrDefault(x => x.kivonattetelid == aktk.kivonattetelid));
                if (el != null)
                {
                    dgItems.SelectedItem = el;
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
                dgItems_SelectionChanged(null, null);
                dgItems.Focus();
            }
        }

        /// <summary>
        /// Opens tab 9 to edit the statement number of the selected header.
        /// </summary>
        private void MenuItem_Click_9(object sender, RoutedEventArgs e)
        {
            kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktkf != null)
            {
                bsztextx.Text = aktkf.bankszam;
                devizatextx.Text = aktkf.dnem;
                kivonatszam.Text = aktkf.kivbizszam ?? string.Empty;
                tcvisible(9);
            }
        }

        /// <summary>
        /// Saves the number and returns to the same header, in the same way as
        /// buttonfsztarol_Click.
        /// </summary>
        private void buttonfsztarol_Click_1(object sender, RoutedEventArgs e)
        {

            kivonatfej aktkf = dgItemskivonatfej.SelectedItem as kivonatfej;
            if (aktkf != null)
            {
                c.Setkivonatsorszam(kivonatszam.Text, aktkf.kivonatfejid);
                kivonatid = aktkf.kivonatid;
                tcvisible(0);
                kivonatfejid = aktkf.kivonatfejid;
                dgItemskivonat_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Reloads the account plan into every picker except bankfsz, which uses the bank account
        /// list; banks25 calls it through Getalltukor.
        /// </summary>
        public void GetAllSzamlaszamTukor()
        {
            tukor = dbclient.GetAllSzamlatukor((int)prgvar.Aktidoszak_id, false);
            fixbankellenszamla.tukor = tukor;
            noteellenszamla.tukor = tukor;

            banks25.tukor = tukor;

            banks30.tukor = tukor;
        }

        /// <summary>
        /// Callback given to the felbontas window, so that its last entries are kept for the next
        /// opening.
        /// </summary>
        public void KonyvelFelbontasElozoadatsave(string m, string kh, string kv)
        {
            _m = m;
            _kh = kh;
            _kv = kv;
        }

        /// <summary>
        /// Opens the breakdown window for the selected kontír row when at least one of kt_kvkell,
        /// kt_khkell or kt_mkell is set. It uses kulcstype 1 with the row id as key, the same pair
        /// that kivonattetelkontirozCheck reads breakdowns by. The limit is devertek for a foreign
        /// header (with the row's rate and recalculation for a KÖZ row) and s60 otherwise.
        /// </summary>
        private void kontfelb_Click(object sender, RoutedEventArgs e)
        {
            kivonatfej akt_kfej = dgItemskivonatfej.SelectedItem as kivonatfej;
            kivonattetelkontirozdisplay aktk_d = dgItemskont.SelectedItem as kivonattetelkontirozdisplay;
            if (sender == kontfelb2) aktk_d = dgItemskont2.SelectedItem as kivonattetelkontirozdisplay;

            bool felb = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_kvkell", false)
                || strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_khkell", false)
                || strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_mkell", false);
            if (aktk_d == null || !felb) return;
            bool kszamolni = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "VALTER", 0) == 0;
            kontirdotnet.konyveles.felbontas fb = new kontirdotnet.konyveles.felbontas();
            // Owned by the main window, so it stays above it.
            fb.Owner = System.Windows.Application.Current.MainWindow;
            fb.tools = false;
            fb.kulcstype = 1;
            fb.kvkell = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_kvkell", false);
            fb.khkell = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_khkell", false);
            fb.mkell = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "kt_mkell", false);
            fb.kulcs = aktk_d.kivonattetelkontirozid;
            fb.rogzit = true;
            if (akt_kfej.dnem != prgvar.Penznemhaza)
            {
                fb.maxertek = Convert.ToDouble(aktk_d.devertek);
                if (aktk_d.s20 == "KÖZ")
                {
                    fb.arfolyam = Convert.ToDouble(aktk_d.arfolyam);
                    fb.kellszamolni = true;
                }
                fb.devrovnev = akt_kfej.dnem;
            }
            else
            {
                fb.maxertek = Convert.ToDouble(aktk_d.s60);
            }
            fb.FelbontasElozoadatsave = KonyvelFelbontasElozoadatsave;
            fb._m = _m;
            fb._kh = _kh;
            fb._kv = _kv;


            fb.ShowDialog();
        }

        /// <summary>
        /// Loads the web reference import settings from the company parameter line: the first row,
        /// and the column letters for account, two references and amount.
        /// </summary>
        private void buttonkapcsol_Click(object sender, RoutedEventArgs e)
        {
            kontirdataprovider kt = new kontirdataprovider();
            using (kontirdataEntities ent = new kontirdataEntities(ConnectionString))
            {
                string line = kt.GetCegadatok(ent);
                sorweb.Value = strproc.FindIntegerParam(line, "webedsor", 0);
                bszamweb.Text = strproc.FindStringParam(line, "webedbszam", "");
                hiv1web.Text = strproc.FindStringParam(line, "webedhiv1", "");
                hiv2web.Text = strproc.FindStringParam(line, "webedhiv2", "");
                ertekweb.Text = strproc.FindStringParam(line, "webedhivert", "");
                dgitemsepitwebhivatkozas(ent);
            }
            kontmodivissza = 0;
            tcvisible(10);
        }

        /// <summary>
        /// Writes the settings back into the same parameter line and saves it.
        /// </summary>
        private void buttonwebtarol_Click(object sender, RoutedEventArgs e)
        {
            kontirdataprovider kt = new kontirdataprovider();
            using (kontirdataEntities ent = new kontirdataEntities(ConnectionString))
            {
                string line = kt.GetCegadatok(ent);
                strproc.SetIntegerParam(ref line, "webedsor", Convert.ToInt32(sorweb.Value));
                strproc.SetStringParam(ref line, "webedbszam", bszamweb.Text);
                strproc.SetStringParam(ref line, "webedhiv1", hiv1web.Text);
                strproc.SetStringParam(ref line, "webedhiv2", hiv2web.Text);
                strproc.SetStringParam(ref line, "webedhivert", ertekweb.Text);
                kt.SaveCegParam(ent, line);
                ent.SaveChanges();
            }
        }

        /// <summary>
        /// Lists the stored references ordered by hivid and selects the first.
        /// </summary>
        private void dgitemsepitwebhivatkozas(kontirdataEntities ent)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            dgItemswebexcel.ItemsSource = ent.webhivatkozas.OrderBy(x => x.hivid).ToList();
            if ((dgItemswebexcel.ItemsSource as List<webhivatkozas>).Count > 0)
            {
                dgItemswebexcel.SelectedIndex = (0);
                dgItemswebexcel.UpdateLayout();
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Imports references from a sheet, reading each row from the configured first row to the
        /// last.
        /// </summary>
        private void buttonwebimport_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = ".kes";
            dialog.Filter = "Xlsx files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

            // The start row and the account, first reference and amount columns are required; the
            // second reference is optional.
            if (sorweb.Value <= 0 || string.IsNullOrWhiteSpace(bszamweb.Text) || string.IsNullOrWhiteSpace(hiv1web.Text) || string.IsNullOrWhiteSpace(ertekweb.Text))
            {
                MessageBox.Show("Valamelyik adat nincs kitöltve");
                return;
            }

            if (dialog.ShowDialog() == true)
            {

                using (kontirdataEntities ent = new kontirdataEntities(ConnectionString))
                {
                    // References read more than 90 days ago are deleted and saved before reading,
                    // so they are removed even if the import fails.
                    DateTime d = DateTime.Today.AddDays(-90);
                    ent.webhivatkozas.RemoveRange(ent.webhivatkozas.Where(x => x.beolvasva < d));
                    ent.SaveChanges();
                    int i = 0;
                    try
                    {
                        csvcreate csv = new csvcreate(dialog.FileName);
                        if (csv.maxsor == 0)
                        {
                            throw new ArgumentException("Üres file");
                        }
                        for (int sor = Convert.ToInt32(sorweb.Value); sor <= csv.maxsor; sor++)
                        {
                            i = sor;
                            string bszam = string.Empty;
                            string hiv1 = string.Empty;
                            string hiv2 = string.Empty;
                            decimal ertek = 0;
                            try
                            {
                                // Cells are addressed as column letter plus row number, e.g.
                                // column C and row 5 give C5.
                                string ertekstr = csv.ReadCell(ertekweb.Text + sor.ToString());
                                bszam = csv.ReadCell(bszamweb.Text + sor.ToString());
                                hiv1 = csv.ReadCell(hiv1web.Text + sor.ToString());
                                hiv2 = string.IsNullOrWhiteSpace(hiv2web.Text) ? "" : csv.ReadCell(hiv2web.Text + sor.ToString());
                                // Invariant culture, so a dot is the decimal mark: 1234.50 reads
                                // as 1234.50.
                                ertek = !string.IsNullOrWhiteSpace(ertekstr) ? Convert.ToDecimal(ertekstr.AllTrim(), System.Globalization.CultureInfo.InvariantCulture) : 0;
                            }
                            catch { }

                            // A row whose cells fail to read keeps its defaults and is skipped. A
                            // row is kept only with an account, some reference and a non-zero
                            // amount.
                            if (!string.IsNullOrWhiteSpace(bszam) && !string.IsNullOrWhiteSpace(hiv1 + hiv2) && ertek != 0)
                            {
                                webhivatkozas uj = new webhivatkozas();
                                uj.beolvasva = DateTime.Today;
                                // Texts are cut to 30 characters.
                                uj.bszam = (bszam ?? "").SafeSubstring(0, 30);
                                uj.ertek = ertek;
                                uj.hiv1 = (hiv1 ?? "").SafeSubstring(0, 30);
                                uj.hiv2 = (hiv2 ?? "").SafeSubstring(0, 30);
                                ent.webhivatkozas.Add(uj);
                            }
                        }
                        // Saved once after the loop, so an exception midway stores none of the new
                        // rows.
                        ent.SaveChanges();
                        dgitemsepitwebhivatkozas(ent);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Hibás file vagy formátum");
                    }
                }
            }

        }

        private void buttonwebtorol_Click(object sender, RoutedEventArgs e)
        {
            webhivatkozas wh = dgItemswebexcel.SelectedItem as webhivatkozas;
            if (wh != null)
            {
                if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
                {
                    using (kontirdataEntities ent = new kontirdataEntities(ConnectionString))
                    {
                        ent.webhivatkozas.RemoveRange(ent.webhivatkozas.Where(x => x.hivid == wh.hivid));
                        ent.SaveChanges();
                        dgitemsepitwebhivatkozas(ent);
                    }
                }

            }
        }
        private void buttonwebtorolint_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Biztos?", "Törlés", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                using (kontirdataEntities ent = new kontirdataEntities(ConnectionString))
                {

                    // Deletes the hivid values in the inclusive range s1..s2; when s1 is greater
                    // than s2 nothing matches.
                    int s1 = Convert.ToInt32(sorszam1.Value), s2 = Convert.ToInt32(sorszam2.Value);
                    ent.webhivatkozas.RemoveRange(ent.webhivatkozas.Where(x => x.hivid >= s1 && x.hivid <= s2));
                    ent.SaveChanges();
                    dgitemsepitwebhivatkozas(ent);
                }
            }
        }
    }
}
