/*
 * Holds the program's process-wide state as static members of a partial class: format strings, a
 * rights table, the signed-in user, the opened company, registration data and workstation
 * directories. Programvaltozokalapraallit returns the session fields to their demo defaults.
 * ParamsRead fills colours and directory paths from the workstation parameter store and creates
 * folders as needed; its company-specific folders depend on Cegnyitasbolcegadat being set before
 * it runs. The viewer helpers open CSV, PDF and image files either in an external program or in
 * modal windows owned by the main window, and on failure show a message box and return false.
 * JogaVan checks rights for the loaded user, while GetNetworkTime, GetCrc32 and the path helpers
 * are standalone utilities.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using cbar;
using kontirdotnet.tools;
using kontirdotnet;
using System.Configuration;
using Crc32 = Force.Crc32.Crc32Algorithm;
namespace kontirdotnet
{
    public partial class prgvar
    {
        /// <summary>
        /// Stays 0 until some caller assigns it; nothing in this class reads or resets it.
        /// </summary>
        public static int SqlServerVersion = 0;
        public static string[] REGKOD = new string[] { "REGKOD_PLACEHOLDER_1", "REGKOD_PLACEHOLDER_2" };
        public static int[] REGPRGKOD = new int[] { 68, 69 };
        public static string naplocegekxmlfile = "prgsetup.xml";
        private static prgvar instance;
        public static string programnev = "DotNet Kontir 1.0";
        public static DateTime verdate = Convert.ToDateTime(Properties.Resources.version + Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(2));
        public static string prgver = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static string demonev = "DEMO";
        public static string NavsoftwareId = "SOFTWARE_ID_PLACEHOLDER";
        public static string NavsoftwareName="KONTIR nodotnetGUI";
        public static string NavsoftwareDevContact= "https://szoftverhaz.example";
        public static string NavsoftwareDevName ="Minta Fejlesztő";
        public static string NavsoftwareOperation ="LOCAL_SOFTWARE";
        public static string dbformat = "yyyy.MM.dd";
        public static string stringdbformat = "yyyy.MM.dd";
        public static string stringdbformat2t = "yy.MM.dd";
        /// <summary>
        /// A composite format for string.Format with two fixed decimals, so 3.14159 becomes "3.14"
        /// and 2 becomes "2.00"; numformat4 likewise gives four decimals with group separators.
        /// </summary>
        public static string numformat = "{0:0.00}";
        public static string numformat4 = "{0:N4}";
        /// <summary>
        /// Unlike the two above, this is a bare specifier for ToString("n0"), not a composite
        /// format, so it must not be passed to string.Format; 1234.6 formats as 1,235 under a
        /// culture that uses commas as group separators.
        /// </summary>
        public static string numformategesz = "n0";
        public static string dateformat = "yyyy.MM.dd";
        public static string datumformat = "yyyy.MM.dd";
        public static string Osdevizanem = "HUF";
        public static string szakadat = ",";
        /// <summary>
        /// Cleared by Programvaltozokalapraallit; it is filled from outside this class.
        /// </summary>
        public static List<idoszakwidthparams> idoszakok = new List<idoszakwidthparams>();

        /// <summary>
        /// Programvaltozokalapraallit clears this object's fields in place rather than replacing
        /// it, so any reference taken earlier through Aktuseradat sees the cleared values.
        /// </summary>
        private static kruser aktuseradat = new kruser();
        static bool isOpenCeg = false;
        /// <summary>
        /// Starts true, and Getceginfo refuses to run while it is set; the reset method puts it
        /// back to true.
        /// </summary>
        static bool isDemo = true;
        static bool regisztralt = false;
        private static short aktidoszak_id = 0;
        public static idoszakwidthparams Aktidoszak = new idoszakwidthparams();
        static string cegnev = "DEMO";
        static string listarakerulocegnev = string.Empty;
        static bool kellsave = false;
        /// <summary>
        /// Null means no company has been opened. ParamsRead and TemplatePathCeg then skip the
        /// per-company folders, and Getceginfo dereferences it without a check, so it must be set
        /// before that call.
        /// </summary>
        static cegadat cegnyitasbolcegadat = null;
        static string connectionString = string.Empty;
        static string efconnectionString = string.Empty;
        private static string termekazonosito = string.Empty;
        static DateTime updatedate = DateTime.MinValue;
        static DateTime supportdate = DateTime.MinValue;
        static DateTime lejaratdate = DateTime.MinValue;
        static UInt16 regkod=0;
        static string guidk = string.Empty;
        private static string cc = "CC" ;
        private static string fcc = "FCC";
        static string pdfDir = string.Empty;
        private static string pdfListDir = string.Empty;
        static string excelDir = string.Empty;      
        public static string DokDir=string.Empty;
        public static string DokDirCeg = string.Empty;
        public static string DokDirCegegyedi = string.Empty;
        /// <summary>
        /// The one workstation parameter store that ParamsRead uses for every read and for the
        /// write of DOKDIR.
        /// </summary>
        static tools.xml_parameterek munk_par =new kontirdotnet.tools.xml_parameterek();
        /// <summary>
        /// Set by ParamsRead from the "kulsopdfwiev" workstation parameter; PdfView uses it to
        /// choose between an external program and the built-in viewer window.
        /// </summary>
        public static bool kulsopdfwiev=false;
        static regread regisztracio = new regread();
        static List<UserJog> userjogok = new List<UserJog>();

        /// <summary>
        /// Each row has four columns, and in every row the first two hold the same text; the fourth
        /// is either "MasterForm" or "MuveletekForm". One row has empty first columns, and
        /// "CEGESEMENY_MUVELETEK" appears twice with different fourth columns, so code that
        /// searches by the first column gets whichever row it reaches first. Rows are addressed as
        /// Jogok[row, column], and Jogok.GetLength(0) gives the row count.
        /// </summary>
        public static  string[,] Jogok = new string[,] { 
        {"ALAPJOGOK_MasterForm", "ALAPJOGOK_MasterForm","game1","MasterForm"}
        ,{"ALAPJOGOK_MuveletekForm", "ALAPJOGOK_MuveletekForm","game2","MasterForm"}
        ,{"PARTNER_MUVELETEK","PARTNER_MUVELETEK","Görög_talány","MuveletekForm"}
        ,{"RENDSZER_MUVELETEK.System", "RENDSZER_MUVELETEK.System","Hardver","MuveletekForm"}
        ,{"RENDSZER_MUVELETEK.Service", "RENDSZER_MUVELETEK.Service","Hardver","MuveletekForm"}
        ,{"RENDSZER_MUVELETEK.CegEv", "RENDSZER_MUVELETEK.CegEv","CegEv","MuveletekForm"}
        ,{"RENDSZER_MUVELETEK.Konyvel_Link", "RENDSZER_MUVELETEK.Konyvel_Link","Konyvel_Link","MuveletekForm"}
        ,{"", "","pdf_view","MuveletekForm"}
        ,{"TARSADALOMBIZT_MASTER", "TARSADALOMBIZT_MASTER","taj","MuveletekForm"}
        ,{"KOLTSEGVETES_MASTER", "KOLTSEGVETES_MASTER","calculator","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.MASTER", "ALAPDB_MUVELETEK.MASTER","file_edit","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.CEGADATOK", "ALAPDB_MUVELETEK.CEGADATOK","1f4c8","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.CSOPORT_SZERVEZET", "ALAPDB_MUVELETEK.CSOPORT_SZERVEZET","csoport","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.SPIDER_MODOSITAS", "ALAPDB_MUVELETEK.SPIDER_MODOSITAS","Papírrepülő","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.BALANCE_MODOSITAS", "ALAPDB_MUVELETEK.BALANCE_MODOSITAS","scale_edit","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.BALANCE_LERAKAS", "ALAPDB_MUVELETEK.BALANCE_LERAKAS","scale_go","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.BALANCE_BALKONTLER", "ALAPDB_MUVELETEK.BALANCE_BALKONTLER","scales_delete","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.FAJ_SZERVEZET", "ALAPDB_MUVELETEK.FAJ_SZERVEZET","fajsz","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.PLAN_MODOSITAS", "ALAPDB_MUVELETEK.PLAN_MODOSITAS","tab_go","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.RACSOK", "ALAPDB_MUVELETEK.RACSOK","amex","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.PBANK", "ALAPDB_MUVELETEK.PBANK","pbank","MuveletekForm"}
        ,{"ALAPDB_MUVELETEK.PENZTAR", "ALAPDB_MUVELETEK.PENZTAR","penztar_edit","MuveletekForm"}
        ,{"SZLA_MASTER", "SZLA_MASTER","szla_edit","MuveletekForm"}
        ,{"KONYVELES_MASTER", "KONYVELES_MASTER","tab_go","MuveletekForm"}
        ,{"KONYVELES_MASTER.STORNO", "KONYVELES_MASTER.STORNO","tab_be","MuveletekForm"}
        ,{"ESZKOZOK_MASTER", "ESZKOZOK_MASTER","tab_pencil","MuveletekForm"}
        ,{"PMSEGED", "PMSEGED","to_table","MuveletekForm"}
        ,{"BIZONYLATTIPUS", "BIZONYLATTIPUS","file_paper","MuveletekForm"}
        ,{"LISTAK", "LISTAK","paper","MuveletekForm"}
        ,{"LISTAK_APP", "LISTAK_APP","paper","MuveletekForm"}
        ,{"LISTAK_APP_MOBIL", "LISTAK_APP_MOBIL","applists","MuveletekForm"}
        ,{"LISTAK.EGYEDI", "LISTAK.EGYEDI","paper","MuveletekForm"}
        ,{"LISTAK.CEG", "LISTAK.CEG","paper","MuveletekForm"}
        ,{"SEGED_MODOSITAS", "SEGED_MODOSITAS","vizitkartya_add","MuveletekForm"}
        ,{"NAPLO", "NAPLO","csipesz","MuveletekForm"}
        ,{"NAPLO_BEK", "NAPLO_BEK","csipesz","MuveletekForm"}
        ,{"NAPLO_KIK", "NAPLO_KIK","csipesz","MuveletekForm"}
        ,{"NAPLO_KIK_TULNYIT", "NAPLO_KIK_TULNYIT","csipesz","MuveletekForm"}
        ,{"NAPLO_CSOPORT_CONTROLL", "NAPLO_CSOPORT_CONTROLL","csipesz","MuveletekForm"}
        ,{"NAPLO_CSOPERLIST", "NAPLO_CSOPERLIST","csipesz","MuveletekForm"}
        ,{"NAPLO_KULCS", "NAPLO_KULCS","csipesz","MuveletekForm"}
        ,{"PM", "PM","1f4cb","MuveletekForm"}
        ,{"PMNAPLO", "PMNAPLO","1f4b3","MuveletekForm"}
        ,{"PMPENZTAR", "PMPENZTAR","penztar","MuveletekForm"}
        ,{"PMBANK", "PMBANK","bankszamla","MuveletekForm"}
        ,{"PMKDIJ", "PMKDIJ","pmkolts_comp","MuveletekForm"}
        ,{"PMVISZONT", "PMVISZONT","pmkolts_comp","MuveletekForm"}
        ,{"PMUTIKOLTSEG", "PMUTIKOLTSEG","utikoltseg1","MuveletekForm"}
        ,{"PMUTIKOLTSEG_ADMIN", "PMUTIKOLTSEG_ADMIN","1f44d-","MuveletekForm"}
        ,{"KNYVELES", "KNYVELES","book_alapad","MuveletekForm"}
        ,{"KONYVELES_MASTER_EGYEDI", "KONYVELES_MASTER_EGYEDI","csipesz","MuveletekForm"}
        ,{"SEGED", "SEGED","user_add","MuveletekForm"}
        ,{"BIZPARANCS", "BIZPARANCS","bizp3","MuveletekForm"}
        ,{"IGAZOLAS", "IGAZOLAS","xedoc","MuveletekForm"}
        ,{"IGAZOL_KIADAS", "IGAZOL_KIADAS","XiteFile","MuveletekForm"}
        ,{"IGAZOL_FELHASZNALAS.ARFOLYAM_MOD", "IGAZOL_FELHASZNALAS.ARFOLYAM_MOD","coins_edit","MuveletekForm"}
        ,
        {"KONYVTAR_MASTER", "KONYVTAR_MASTER","xedoc2","MasterForm"}
        ,{"KOZ_RENDSZER", "KOZ_RENDSZER","Hardver","MasterForm"}
        ,{"TARSAS_MUVELETEK", "TARSAS_MUVELETEK","user_family","MasterForm"}
        ,{"ASZF_MUVELETEK", "ASZF_MUVELETEK","file_paper","MasterForm"}
        ,{"SO_MUVELETEK", "SO_MUVELETEK","house_perfect1","MasterForm"}
        ,{"JOGOSULTSAGOK", "JOGOSULTSAGOK","init","MuveletekForm"}
        ,{"EMAIL_MUVELETEK", "EMAIL_MUVELETEK","arob","MuveletekForm"}
        ,{"KONYVTAR_MUVELETEK", "KONYVTAR_MUVELETEK","xedoc2","MuveletekForm"}
        ,{"NAVKAPCS_OKM_MUVELETEK", "NAVKAPCS_OKM_MUVELETEK","elnyomott_jelentes","MuveletekForm"}
        ,{"ELSZAMOLAS_PM", "ELSZAMOLAS_PM","money","MuveletekForm"}
        ,{"DOKTAR_ACSOPORT", "DOKTAR_ACSOPORT","folderopen1","MuveletekForm"}
        ,{"PMNAPLO_BEO", "PMNAPLO_BEO","calculator","MuveletekForm"}
        ,
        {"SZERZODES_MUVELETEK", "SZERZODES_MUVELETEK","file_edit","MasterForm"}
        ,{"CEGESEMENY_MUVELETEK", "CEGESEMENY_MUVELETEK","xp","MasterForm"}
        ,{"HIRDETES_MUVELETEK", "HIRDETES_MUVELETEK","xedoc","MasterForm"}
        ,{"DOKTAR_EDIT", "DOKTAR_EDIT","xedoc","MuveletekForm"}
        ,{"DOKTAR_EDIT_DELETE", "DOKTAR_EDIT_DELETE","csipesz","MuveletekForm"}
        ,{"DOKTAR_EDIT_BEJELOLES", "DOKTAR_EDIT_BEJELOLES","csipesz","MuveletekForm"}
        ,{"CEGLEVEL_MUVELETEK", "CEGLEVEL_MUVELETEK","xedoc","MuveletekForm"}
        ,{"CEGESEMENY_MUVELETEK", "CEGESEMENY_MUVELETEK","1f4cf","MuveletekForm"}
        ,{"EVESBESZAMOLO", "EVESBESZAMOLO","eves_beszamolo","MuveletekForm"}
        ,
        {"FORMKITOLTO", "FORMKITOLTO","xedoc","MasterForm"}
        ,{"ADOBEV_MUVELETEK", "ADOBEV_MUVELETEK","xedoc","MasterForm"}
        ,{"FORMKITOLTO_KOLTSEGVETES", "FORMKITOLTO_KOLTSEGVETES","file_edit","MuveletekForm"}
        ,{"FORMKITOLTO_TARSADALOMBIZT", "FORMKITOLTO_TARSADALOMBIZT","taj2","MuveletekForm"}
        ,{"FORMKITOLTO_NAVKAPCS", "FORMKITOLTO_NAVKAPCS","file_edit","MuveletekForm"}

        };

        public prgvar()
        {
        }

        /// <summary>
        /// Creates the shared instance on the first read and returns that same object afterwards;
        /// the constructor stays public, so other instances can still be made with new.
        /// </summary>
        public static prgvar Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new prgvar();
                }
                return instance;
            }
        }
        /// <summary>
        /// Collapsed removes the element from layout entirely, unlike Hidden, which keeps its
        /// space.
        /// </summary>
        public static Visibility BooleanToVisibility(bool value)
        {
            return value ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Returns the session to the demo state that the field initializers set up. It leaves
        /// guidk, Cc, Fcc, the directory paths, Aktidoszak, SqlServerVersion and OrigPdfDir
        /// untouched, so anything derived from a previously opened company remains until ParamsRead
        /// runs again.
        /// </summary>
        public static void Programvaltozokalapraallit()
        {

            isOpenCeg = false;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "DEMO";
            listarakerulocegnev = string.Empty;
            kellsave = false;
            cegnyitasbolcegadat = null;
            connectionString = string.Empty;
            efconnectionString = string.Empty;
            termekazonosito = "";
            updatedate = DateTime.MinValue;
            supportdate = DateTime.MinValue;
            lejaratdate = DateTime.MinValue;
            regkod = 0;

            aktuseradat.krusernev = string.Empty;
            aktuseradat.kruserid = 0;
            aktuseradat.krusergroupid = 0;

            // Clears whichever list Userjogok currently holds, so a list assigned through the
            // setter is emptied too, and JogaVan then grants nothing to users outside group 1.
            Userjogok.Clear();

            regisztracio.Reg_ceg = string.Empty;

            idoszakok.Clear();

        }
        public static kruser Aktuseradat
        {
            get
            {
                return aktuseradat;
            }
            set
            {
                aktuseradat = value;
            }
        }
        public static bool IsOpenCeg
        {
            get
            {
                return isOpenCeg;
            }
            set
            {
                isOpenCeg = value;
            }
        }
        public static bool IsDemo
        {
            get
            {
                return isDemo;
            }
            set
            {
                isDemo = value;
            }
        }
        public static bool Regisztralt
        {
            get
            {
                return regisztralt;
            }
            set
            {
                regisztralt = value;
            }
        }
        public static short Aktidoszak_id
        {
            get
            {
                return aktidoszak_id;
            }
            set
            {
                aktidoszak_id = value;
            }
        }
        public static string Cegnev
        {
            get
            {
                return cegnev;
            }
            set
            {
                cegnev = value;
            }
        }
        public static string Listarakerulocegnev
        {
            get
            {
                return listarakerulocegnev;
            }
            set
            {
                listarakerulocegnev = value;
            }
        }
        public static bool Kellsave
        {
            get
            {
                return kellsave;
            }
            set
            {
                kellsave = value;
            }
        }
        public static cegadat Cegnyitasbolcegadat
        {
            get
            {
                return cegnyitasbolcegadat;
            }
            set
            {
                cegnyitasbolcegadat = value;
            }
        }
        public static string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }
        public static string EFConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }
        public static string Termekazonosito
        {
            get
            {
                return termekazonosito;
            }
            set
            {
                termekazonosito = value;
            }
        }
        public static DateTime Updatedate
        {
            get
            {
                return updatedate;
            }
            set
            {
                updatedate = value;
            }
        }
        public static DateTime Supportdate
        {
            get
            {
                return supportdate;
            }
            set
            {
                supportdate = value;
            }
        }
        public static DateTime Lejaratdate
        {
            get
            {
                return lejaratdate;
            }
            set
            {
                lejaratdate = value;
            }
        }
        public static ushort Regkod
        {
            get
            {
                return regkod;
            }
            set
            {
                regkod = value;
            }
        }
        public static string Guidk
        {
            get
            {
                return guidk;
            }
            set
            {
                guidk = value;
            }
        }
        public static string Cc
        {
            get
            {
                return cc;
            }
            set
            {
                cc = value;
            }
        }
        public static string Fcc
        {
            get
            {
                return fcc;
            }
            set
            {
                fcc = value;
            }
        }
        //Eredeti PDF könyvtár
        public static string OrigPdfDir { get; set; }
        public static string PdfDir
        {
            get
            {
                return pdfDir;
            }
            set
            {
                pdfDir = value;
            }
        }
        public static string PdfListDir
        {
            get
            {
                return pdfListDir;
            }
            set
            {
                pdfListDir = value;
            }
        }
        public static string ExcelDir
        {
            get
            {
                return excelDir;
            }
            set
            {
                excelDir = value;
            }
        }

        /// <summary>
        /// ParamsRead has an order dependency: OrigPdfDir is built before PdfDir, and DokDir before
        /// DokDirCeg. For example, with OrigPdfDir "C:\pdf\" and company Id 7, PdfDir becomes
        /// "C:\pdf\7/". Windows accepts both the backslash and slash separators that these paths
        /// mix. When no company is open, PdfDir keeps its earlier value, which may be empty; the
        /// empty check then skips the folder creation.
        /// </summary>
        public static void ParamsRead()
        {

            Cc = munk_par.Munkaallomas_Paramread("CC", "White");
            Fcc = munk_par.Munkaallomas_Paramread("FCC", "Black");

            // a munkaállomás-fájl a PDF és Excel mappát PDFMAPPA / EXCELMENTESEDIG néven hozza létre: azok az alapértékek
            OrigPdfDir = munk_par.Munkaallomas_Paramread("DEFPDFDIR", munk_par.Munkaallomas_Paramread("PDFMAPPA") + @"\");

            // Convert.ToBoolean accepts only "true" or "false" in any letter case; any other
            // stored text throws a FormatException out of ParamsRead.
            kulsopdfwiev= Convert.ToBoolean(munk_par.Munkaallomas_Paramread("kulsopdfwiev","false"));

            if(cegnyitasbolcegadat != null) PdfDir = OrigPdfDir+ Cegnyitasbolcegadat.Id.ToString() + @"/";
            if (!string.IsNullOrEmpty(PdfDir) && !Directory.Exists(PdfDir)) Directory.CreateDirectory(PdfDir);

            // PdfListDir and ExcelDir are not company-specific; no folder is created for
            // PdfListDir here, while ExcelDir is created when it is missing.
            PdfListDir = munk_par.Munkaallomas_Paramread("DEFPDFLISTDIR", munk_par.Munkaallomas_Paramread("PDFMAPPA") + @"\");

            ExcelDir = munk_par.Munkaallomas_Paramread("DEFEXLDIR", munk_par.Munkaallomas_Paramread("EXCELMENTESEDIG") + @"\");
            if (!string.IsNullOrEmpty(ExcelDir) && !Directory.Exists(ExcelDir)) Directory.CreateDirectory(ExcelDir);

            DokDir = munk_par.Munkaallomas_Paramread("DOKDIR", string.Empty);
            // When no DOKDIR is stored, the folder defaults to a DOK subfolder next to the
            // executable and is written back to the store, so on later runs the saved path is read
            // instead of being rebuilt.
            if (string.IsNullOrEmpty(DokDir))
            {
                DokDir = AbsPath()+@"DOK/";
                DokDir = strproc.Teljesutvonal(DokDir);
                if (!Directory.Exists(DokDir)) Directory.CreateDirectory(DokDir);
                munk_par.Munkaallomas_ParamModi("DOKDIR", DokDir);
            }

            // The per-company folder under DokDir is always created. A non-blank DOKTAR_DIR_<Id>
            // setting, for example DOKTAR_DIR_7, then replaces DokDirCeg with that path, and no
            // folder is created for the replacement.
            if (cegnyitasbolcegadat != null)
            {
                DokDirCeg = DokDir + cegnyitasbolcegadat.Id.ToString() + @"/";
                if (!Directory.Exists(DokDirCeg)) Directory.CreateDirectory(DokDirCeg);
                DokDirCegegyedi = munk_par.Munkaallomas_Paramread("DOKTAR_DIR_" + Cegnyitasbolcegadat.Id.ToString(), string.Empty);
                if (!string.IsNullOrWhiteSpace(DokDirCegegyedi))
                {
                    DokDirCeg = DokDirCegegyedi;
                }
            }

        }

        /// <summary>
        /// Only builds the path next to the executable; it does not check that the file exists.
        /// </summary>
        public static string RegDllPath()
        {
            return AbsPath() + "regmod.dll";
        }
        /// <summary>
        /// Creates the template folder beside the executable on first use, so callers always get an
        /// existing directory.
        /// </summary>
        public static string TemplatePath()
        {
            string ret = AbsPath() + @"template\";
            if (!Directory.Exists(ret)) Directory.CreateDirectory(ret);
            return ret;
        }
        /// <summary>
        /// With company Id 7 the result is AbsPath() + "template\7/", and both levels are created
        /// if missing. With no open company it returns the shared template folder.
        /// </summary>
        public static string TemplatePathCeg()
        {
            string ret = AbsPath() + @"template\";
            if (!Directory.Exists(ret)) Directory.CreateDirectory(ret);
            if (cegnyitasbolcegadat != null)
            {
                ret = ret + cegnyitasbolcegadat.Id.ToString() + @"/";
                if (!Directory.Exists(ret)) Directory.CreateDirectory(ret);
            }
            return ret;
        }
        public static regread Regisztracio
        {
            get
            {
                return regisztracio;
            }
            set
            {
                regisztracio = value;
            }
        }
        /// <summary>
        /// Takes the directory of the first module of the executing assembly, which is the folder
        /// holding this program's file, and always appends a trailing "/" so callers can
        /// concatenate file names directly.
        /// </summary>
        public static string AbsPath()
        {
            string absolutePath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            return Path.GetDirectoryName(absolutePath) + @"/";
        }

        //Csv outputmegnyitása.
        public static bool CsvView(string Fname)
        {
            // Passing the file path as FileName makes Start open it with the program that the
            // system associates with that file type. Any exception from Start is caught, shown and
            // turned into false.
            try
            {
                if (File.Exists(Fname))
                {
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo.FileName = Fname;
                    p.Start();
                    return true;
                }
                else
                {
                    MessageBox.Show("A fájl nem létzik!" + Environment.NewLine + Fname);
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("CSV megnyitása nem sikerült!" + Environment.NewLine + exc.Message);
                return false;
            }
        }

        //PDF outputmegnyitása.
        public static bool PdfView(string Fname,bool print=false)
        {
            try
            {
                // The existence check comes first, so a missing file produces the "not exists"
                // message rather than an exception from the viewer.
                if (File.Exists(Fname))
                {
                    // The print flag reaches only the built-in viewer; when an external program is
                    // configured, the flag is not used.
                    if (kulsopdfwiev)
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = Fname;
                        p.Start();
                        return true;
                    }
                    else
                    {
                        tools.pdfview pv = new tools.pdfview(Fname,print);
                        // Owning the dialog by the main window keeps it in front of that window,
                        // and ShowDialog blocks until the viewer is closed, so the method returns
                        // true only after the user has finished.
                        pv.Owner = System.Windows.Application.Current.MainWindow;
                        pv.ShowDialog();
                        return true;
                    }
                }
                else
                {
                    MessageBox.Show("A fájl nem létzik!" + Environment.NewLine + Fname);
                    
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("pPDF megnyitása nem sikerült!" + Environment.NewLine + exc.Message);
                return false;
            }
        }




        public static bool ImageView(string Fname)
        {
            try
            {
                if (File.Exists(Fname))
                {
                    // Same pattern as the built-in PDF path: a modal window owned by the main
                    // window, and true once it closes.
                    tools.imageview iv = new tools.imageview(Fname);
                    iv.Owner = System.Windows.Application.Current.MainWindow;
                    iv.ShowDialog();
                    return true;
                }
                else
                {
                    MessageBox.Show("A fájl nem létzik!" + Environment.NewLine + Fname);
                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("pPDF megnyitása nem sikerült!" + Environment.NewLine + exc.Message);
                return false;
            }
        }


        public static bool PdfView(Uri url)
        {
            try
            {
                // GetTempFileName creates an empty ".tmp" file; the code appends ".pdf" to that
                // name and deletes the appended path (File.Delete does nothing if it is absent) so
                // that DownloadFile writes to a name ending in .pdf, which external viewers
                // recognise by extension.
                string tempFile = System.IO.Path.GetTempFileName()+ ".pdf";
                System.IO.File.Delete(tempFile);

                // Download the PDF file to a temporary location
                WebClient webClient = new WebClient();
                webClient.DownloadFile(url, tempFile);

                // Calls the file overload with print false, so the kulsopdfwiev choice applies to
                // downloaded files as well.
                bool r=PdfView(tempFile,false);

                return r;
            }
            catch (Exception exc)
            {
                MessageBox.Show("pPDF megnyitása nem sikerült!" + Environment.NewLine + exc.Message);
                return false;
            }
        }


        /// <summary>
        /// listtip 0 opens a PDF and 1 opens a CSV; any other value does nothing. The bool results
        /// of both viewers are discarded, so failures reach the user only through their message
        /// boxes.
        /// </summary>
        public static void ListaView(string Fname, short listtip)
        {
            if (listtip == 0) { // PDF
                PdfView(Fname);
            }
            if (listtip == 1)
            { // CSV
                CsvView(Fname);
            }
        }

        public static List<UserJog> Userjogok
        {
            get
            {
                return userjogok;
            }
            set
            {
                userjogok = value;
            }
        }
        /// <summary>
        /// Users whose group id is 1 get every right without the list being consulted. Everyone
        /// else needs at least one entry with a matching jogkod and van set: with entries (5,
        /// false) and (5, true), JogaVan(5) is true because the loop never clears r. An empty list
        /// or no match gives false.
        /// </summary>
        public static bool JogaVan(int jkod)
        {
            bool r = false;
            if (prgvar.Aktuseradat.krusergroupid == 1)
            {
                r = true;
            }
            else
            {
                foreach (UserJog u in prgvar.Userjogok)
                {
                    if (u.jogkod == jkod) if (u.van) r = true;
                }
            }
            return r;

        }

        /// <summary>
        /// Set from outside; IdoszakTolt does nothing while it is null.
        /// </summary>
        public static ComboBox idoszakcombo;

        public static void IdoszakTolt()
        {
            kontirdataprovider bl = new kontirdataprovider();
            // Passed by ref, so the data provider may replace the combo reference stored in the
            // static field, not only its contents.
            if (idoszakcombo != null) bl.IdoszakToDrpdown(ref idoszakcombo);
        }


        /// <summary>
        /// The lookup needs an open company, because its registration and licence codes are sent
        /// along; a null Cegnyitasbolcegadat throws here. A blank tax number is replaced by a fixed
        /// value before the request.
        /// </summary>
        public static void Getceginfo(string adoszam,bool atadkell=false, partnerPopup wind = null)
        {
            if (isDemo)
            {
                MessageBox.Show("Demo mód!");
                return;
            }
            if (string.IsNullOrWhiteSpace(adoszam)) adoszam = "11111111-1-11"; ;

            CompanyInformationservices.Ceginfo c = new CompanyInformationservices.Ceginfo();
            c.Adoszam = adoszam;
            c.Atadkell =atadkell;
            c.Regkod = Cegnyitasbolcegadat.Reg;
            c.Licenszkod = Cegnyitasbolcegadat.Licenszkod;
            c.Prgkod = (int)Regkod;
            CompanyInformationservices.CompanyServiceController.GetCeginfoWind(c);

            // The window is filled only when the lookup sets Atad and a window was passed. The
            // name is split into two 40-character fields. The street text is cut at fixed offsets
            // 0–30, 30–40, 40–45, 45–50, 50–55, 55–60 and 60–65, and these slices serve as
            // fallbacks when a dedicated address part is empty.
            if (c.Atad && wind != null)
            {
                wind.tb_nev.Text = (StringExtensions.SafeSubstring(c.Rnev, 0, 40) ?? string.Empty).Trim();
                wind.tb_nev2.Text = (StringExtensions.SafeSubstring(c.Rnev, 40, 40) ?? string.Empty).Trim();
                wind.tb_irsz.Text = c.Irsz;
                wind.tb_telepules.Text = c.Telepules;
                wind.tb_utca.Text = StringExtensions.SafeSubstring(c.Utca, 0, 30);
                wind.tb_kozterjell.Text = !string.IsNullOrEmpty(c.Kozterjell) ? c.Kozterjell : StringExtensions.SafeSubstring(c.Utca, 30, 10);
                wind.tb_hazszam.Text = !string.IsNullOrEmpty(c.Hazszam) ? StringExtensions.SafeSubstring(c.Hazszam, 0, 5) : StringExtensions.SafeSubstring(c.Utca, 40, 5);
                wind.tb_epulet.Text = !string.IsNullOrEmpty(c.Epulet) ? StringExtensions.SafeSubstring(c.Epulet, 0, 5) : StringExtensions.SafeSubstring(c.Utca, 45, 5);
                wind.tb_lepcsohaz.Text = !string.IsNullOrEmpty(c.Lepcsohaz) ? StringExtensions.SafeSubstring(c.Lepcsohaz, 0, 5) : StringExtensions.SafeSubstring(c.Utca, 50, 5);
                wind.tb_emelet.Text = !string.IsNullOrEmpty(c.Emelet) ? StringExtensions.SafeSubstring(c.Emelet, 0, 5) : StringExtensions.SafeSubstring(c.Utca, 55, 5);
                wind.tb_ajto.Text = !string.IsNullOrEmpty(c.Ajto) ? StringExtensions.SafeSubstring(c.Ajto, 0, 5) : StringExtensions.SafeSubstring(c.Utca, 60, 5);
                wind.tb_email.Text = c.Email;
                // For example, a 35-character street puts its first 30 characters in tb_utca and
                // characters 30–34 in the public-space-type field when Kozterjell is empty.
                // Because the text is longer than 30 characters, the full street is also appended
                // to the remark, on a new line if the remark already holds text.
                if (c.Utca.Length > 30)
                {
                    wind.tb_megjegyzes.Text += (!string.IsNullOrEmpty(wind.tb_megjegyzes.Text) ? Environment.NewLine : string.Empty) + c.Utca;
                }
            }

            // Any failure while downloading or showing the payment-request PDF is ignored, so the
            // lookup result already written to the window stays in place.
            try
            {
                if (c.Dijbekerokell) {
                    kontirdataprovider k = new kontirdataprovider();
                    string filename = "";
                    int r = k.FileDownLoadService(101, 1, ref filename);
                    PdfView(filename);
                } 
            } catch (Exception)
            {

            }

        }


        /// <summary>
        /// Sends one 48-byte request to the first address that DNS returns for the pool host on UDP
        /// port 123, and waits at most 3000 ms for the reply. A timeout, a DNS failure or any other
        /// exception returns DateTime.MinValue, which callers must treat as "time unknown".
        /// </summary>
        public static DateTime GetNetworkTime()
        {
            try
            {
                // Az NTP szerver elérhetőségére csatlakozunk
                byte[] ntpData = new byte[48];
                ntpData[0] = 0x1B; // LI, Version, Mode

                IPAddress[] addresses = Dns.GetHostEntry("0.pool.ntp.org").AddressList;
                IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);

                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.Connect(ipEndPoint);
                    // The timeout must be set before Receive; without it, a lost reply would block
                    // the calling thread indefinitely.
                    socket.ReceiveTimeout = 3000;
                    socket.Send(ntpData);
                    socket.Receive(ntpData);
                    socket.Close();
                }

                // Az időinformációk kinyerése a szerverből (Transmit Timestamp)
                ulong intPart = BitConverter.ToUInt32(ntpData, 40);
                ulong fractPart = BitConverter.ToUInt32(ntpData, 44);

                // Endianness konvertálás a helyes időmutatáshoz
                intPart = SwapEndianness(intPart);
                fractPart = SwapEndianness(fractPart);

                // Időérték kiszámítása (idő alapja: 1900. január 1.)
                ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
                DateTime networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

                // The NTP epoch is UTC, so the result is converted to the machine's local time
                // before it is returned.
                return networkDateTime.ToLocalTime();
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Reverses the four low bytes, so 0x11223344 becomes 0x44332211. BitConverter reads in the
        /// machine's byte order, while NTP fields are big-endian, so on a little-endian host this
        /// yields the field's real value.
        /// </summary>
        static uint SwapEndianness(ulong x)
        {
            return (uint)(((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }
        /// <summary>
        /// Renders the four checksum bytes as hex in the order that ComputeHash returns them, then
        /// parses them as a 32-bit int. With HexNumber, int.Parse reads eight hex digits as a
        /// two's-complement value, so a leading digit of 8 or above gives a negative result
        /// ("ffffffff" becomes -1). The input is encoded as ASCII, so non-ASCII characters are
        /// hashed as '?'.
        /// </summary>
        public static int GetCrc32(string s)
        {
            Crc32 crc32 = new Crc32();
            string hash = string.Empty;
            foreach (byte b in crc32.ComputeHash(System.Text.Encoding.ASCII.GetBytes(s)))
                hash += b.ToString("x2").ToLower();
            int r = int.Parse(hash, System.Globalization.NumberStyles.HexNumber); ;
            return r;
        }
        /// <summary>
        /// Returns the "NavirányLocalTest" app setting whatever eles is; if that key is missing,
        /// the indexer yields null and ToString throws a NullReferenceException.
        /// </summary>
        public static string GetNavonlineurl(bool eles=false)
        {
            return ConfigurationManager.AppSettings["NavirányLocalTest"].ToString();
        }

    }


}
