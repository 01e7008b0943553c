/*
 * Imports the first worksheet of an xlsx bank file into the accounting database as one document,
 * dated from the text of cell A6. Each data row's bank account (column 3) and amount (column 5) is
 * matched against kontirsav rows of the same day that are posted to customer ledger accounts of
 * the partner owning that account. Accepted rows become kontirsavr lines in Sorok and are saved in
 * one transaction. Every row gets a status in Hibak, which HibaLista prints to PDF. The host's
 * setters should run before the control loads, because Loaded fills the bank combo. A non-empty A2
 * blocks the import; a successful import writes A2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using Spire.Xls;
using Microsoft.Win32;
using System.Data.Entity;
using System.IO;
using kontirdotnet;
using System.Data.SqlClient;
using System.Globalization;

namespace kontirdotnetplugin
{
    class Hibalistaelem
    {
    }

    public partial class kontirdotnetplugin : UserControl,PluginInterface
    {
        /// <summary>
        /// Identity and menu texts returned to the host by GetGUID, GetTitleText, GetDescription
        /// and GetMenuName; the constructor fills them.
        /// </summary>
        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;
        private int userid;
        private bool isDemo;
        private bool regisztralt;
        /// <summary>
        /// Period used for the bank list query on Loaded and written, cast to short, into
        /// idoszak_azonosito of every saved line.
        /// </summary>
        private int aktidoszak_id;
        private string cegnev;
        /// <summary>
        /// Printed as the report's regfelh; the company name on the report itself comes from prgvar
        /// instead.
        /// </summary>
        private string listarakerulocegnev;
        /// <summary>
        /// Only the import's own kontirdataEntities context is opened with this; the bank list on
        /// Loaded goes through dbclient.
        /// </summary>
        private string connectionString;

        private cegadat cegadatok;
        /// <summary>
        /// Supplies the bank account list, the LIKE clauses for ledger accounts, the exchange rate
        /// and the document check used during import.
        /// </summary>
        private kontirdataprovider dbclient;
        /// <summary>
        /// Items of cbbankok; the selected item's f01 becomes the counter account s27 and the
        /// prefix of the document number.
        /// </summary>
        List<szamlatukor> bankok;
        /// <summary>
        /// One entry per sheet row read, matched or not, with its status in s45; this is the row
        /// source of the PDF report.
        /// </summary>
        List<kontirsavr> Hibak;
        /// <summary>
        /// Only the accepted rows; these are the lines written to kontirsavr under the new
        /// document.
        /// </summary>
        List<kontirsavr> Sorok;

        public int Userid
        {
            get
            {
                return userid;
            }
            set
            {
                userid = value;
            }
        
        }

        public bool IsDemo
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

        public bool Regisztralt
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

        public int Aktidoszak_id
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

        public string Cegnev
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

        public string Listarakerulocegnev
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

        public string ConnectionString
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

        public cegadat Cegadatok
        {
            get
            {
                return cegadatok;
            }
            set
            {
                cegadatok = value;
            }
        
        }

        /// <summary>
        /// A plugin leírásának megadásával visszatérő metódus
        /// </summary>
        /// <returns>A plugin leírásával visszatérő metódus</returns>
        public string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// The import builds its database context from this value, so it has to be set before the
        /// import button is used.
        /// </summary>
        public void SetConnectionString(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Width and Height return the control's own values, which stay NaN in WPF unless set in
        /// XAML or code.
        /// </summary>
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
            this.userid = Userid;
        }

        /// <summary>
        /// The value is narrowed to short on the way in, matching the short cast applied later when
        /// it is written into idoszak_azonosito.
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
            this.cegadatok = cg;
        }

        /// <summary>
        /// Does not look at kadat and answers true in every case.
        /// </summary>
        public bool KontirsaveTarolasUtanFuttatottProc(kontirsav kadat)
        {
            return true;
        }

        /// <summary>
        /// Konstruktorban beallítjuk az alapértelmezett értékeket
        /// </summary>
        public kontirdotnetplugin()
        {
            // Defaults until the host calls the setters: demo mode on, not registered, period 0
            // and an empty connection string.
            GUID = "4ad738ed-409d-44f7-8e60-5e18930d97e9";
            TitleText = "Swift Kimenő Koniri";
            Description = "Swift Kimenő fájl beemelése";
            MenuName = "Swift Kimenő Koniri";
            userid = 0;
            isDemo = true;
            regisztralt = false;
            aktidoszak_id = 0;
            cegnev = "Minta Ceg s.r.o.";
            listarakerulocegnev = "";
            connectionString = "";
            cegadatok = new cegadat ();
            dbclient = new kontirdataprovider ();
            Hibak = new List<kontirsavr>();
            Sorok = new List<kontirsavr>();
            InitializeComponent();
            // Running the bank query on Loaded rather than here means it sees the Aktidoszak_id
            // the host sets after construction, not the 0 set above.
            Loaded += kontirdotnetplugin_Loaded;
        }

        private void kontirdotnetplugin_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the period's HUF bank accounts are offered; with an empty list nothing is
            // preselected.
            bankok = dbclient.DevizaBankszamlaszamok (Aktidoszak_id, "HUF");
            cbbankok.ItemsSource = bankok;
            if (bankok.Count > 0)
                cbbankok.SelectedIndex = 0;
        }


        private void btn_imp_Click(object sender, RoutedEventArgs e)
        {
            // Both lists are cleared first, so the report covers only the file picked now.
            Hibak.Clear();
            Sorok.Clear();
            OpenFileDialog ofd = new OpenFileDialog ();
            ofd.DefaultExt = ".xlsx";
            ofd.Filter = "Excel xlsx fájlok (.xlsx)|*.xlsx";
            bool? result = ofd.ShowDialog();
            if (result == true)
            {
                // The wait cursor and the disabled control stay in place until the end of the
                // method, where both are restored on every path that passes the file dialog.
                Mouse.OverrideCursor = Cursors.Wait;
                this.IsEnabled=false;
                bool sikeres = true;
                //EXCEL megnyitása
                Spire.Xls.Workbook excelApp = new Spire.Xls.Workbook();
                try
                {
                    // A file that cannot be loaded ends the handler here, before any database
                    // work, after releasing the workbook and restoring the UI.
                    excelApp.LoadFromFile(ofd.FileName);
                }
                catch (Exception ex)
                {
                    excelApp.Dispose();
                    Mouse.OverrideCursor = null;
                    this.IsEnabled=true;
                    MessageBox.Show("Hiba a fájl megnyitása közben: " + Environment.NewLine + ex.Message);
                    return;
                }
                Spire.Xls.Worksheet workSheet = excelApp.Worksheets[0];
                Spire.Xls.CellRange oRng;
                // Cell A2 is the import marker: it is read here and rewritten after a successful
                // commit.
                oRng = workSheet.Range[2,1];
                string feldat = oRng.Value;
                // d0 keeps today's date only until A6 is parsed; the rounding total kerek starts
                // at 0 and grows with each accepted row.
                DateTime d0 = DateTime.Today;
                decimal kerek = 0;
                if (string.IsNullOrWhiteSpace(feldat))
                {
                    kontirdataEntities contextfolyo = new kontirdataEntities(ConnectionString);
                    // The transaction stays null until it has begun, so the catch below rolls back
                    // only a transaction that was actually started.
                    System.Data.Entity.DbContextTransaction transaction = null;
                    string bhp = prgvar.Aktidoszak.hpparam;
                    // The bank id comes from the DEVIZABANK entry of the period parameters, with 1
                    // as the default. Math.Max lifts 0 or a negative value to 1. It is used for
                    // the exchange-rate lookup and as bankid on every line.
                    int bel_bankid = strproc.FindIntegerParam(bhp, "DEVIZABANK", 1);
                    bel_bankid = Math.Max(bel_bankid, 1);
                    // a vevők főkönyvi számai, ahogy a paraméterlap (altparfokonyviszamok) írja
                    string vevoszamlak = strproc.FindStringParam(bhp, "kt_belf_vevo_fkszamok", "") + "," + strproc.FindStringParam(bhp, "kt_eu_vevo_fkszamok", "") + "," + strproc.FindStringParam(bhp, "kt_kulf_vevo_fkszamok", "");
                    try
                    {
                        // The connection is opened explicitly, so the transaction, every SqlQuery
                        // and SaveChanges use the same connection; the finally block closes it.
                        contextfolyo.Database.Connection.Open();
                        transaction = contextfolyo.Database.BeginTransaction();
                        // Rows 9 to LastRow-1 are read. With LastRow = 20 that is rows 9 to 19,
                        // and with LastRow 9 or less the loop does not run.
                        int n = workSheet.LastRow - 1;
                        int n1 = 9;
                        Spire.Xls.CellRange datumRng = workSheet.Range[6, 1];
                        CultureInfo ci = new CultureInfo("hu-hu");
                        // The date is the A6 text after its first 26 characters, parsed with hu-HU
                        // rules. Shorter text or an unparsable date throws and ends in the catch
                        // below.
                        d0 = Convert.ToDateTime(datumRng.Text.Substring(26), ci);

                        bizonylat b0 = new bizonylat();
                        // The number is the bank account's f01, a slash and d0 as yyyyMMdd, giving
                        // one number per bank account and day.
                        b0.bizonylat_szama = (cbbankok.SelectedItem as szamlatukor).f01 + "/" + d0.ToString("yyyyMMdd");

                        // The header carries no amounts and no partner; the amounts live only on
                        // the lines.
                        b0.bizonylat_brutto = 0;
                        b0.bizonylat_datuma = d0;
                        b0.bizonylat_netto = 0;
                        b0.deviza_brutto = 0;
                        b0.deviza_netto = 0;
                        b0.devrovnev = "HUF";
                        b0.kruserid = userid;
                        b0.partnerid = 0;
                        b0.rogzdat = DateTime.Now;
                        for (int sor = n1; sor <= n; sor++)
                        {
                            Spire.Xls.CellRange dt = workSheet.Range[sor, 3];
                            Spire.Xls.CellRange et = workSheet.Range[sor, 5];
                            // sav is the line to be saved; sav0 is the report entry that keeps the
                            // sheet values.
                            kontirsavr sav = new kontirsavr();
                            kontirsavr sav0 = new kontirsavr();
                            sav.s60 = Convert.ToDecimal(et.Value2);
                            // Despite its name, this local holds the upper-cased bank account text
                            // from column 3 and is passed as @bank.
                            string s60 = dt.Text.ToUpper();
                            sav0.s60 = Convert.ToDecimal(et.Value2);
                            // The sheet row number goes into the report's first column.
                            sav0.s35 = sor.ToString();
                            Spire.Xls.CellRange at3 = workSheet.Range[sor, 1];
                            sav0.s50 = Convert.ToString(at3.Value2);
                            string selstr = string.Empty;
                            // Finds kontirsav rows whose partner has this bank account, whose
                            // devertek equals the sheet amount and whose s05 falls on d0's
                            // calendar day, with the time of day ignored. The row must also be
                            // posted to a customer account in s25 or s27. Only the values are
                            // parameters; the LIKE clauses are built into the text.
                            selstr += "select	k.* from partner p, bankpartner bk, kontirsav k" + System.Environment.NewLine;
                            selstr += "where	k.partnerid=bk.partnerid and k.devertek=@ertek and bk.bankszam=@bank" + System.Environment.NewLine;
                            selstr += "and		p.partnerid=k.partnerid and	year(k.s05)=year(@date) and month(k.s05)=month(@date) and day(k.s05)=day(@date)" + System.Environment.NewLine;
                            selstr += "and		(" + dbclient.Fokonyviszamok2like(vevoszamlak, "k.s25") + " or " + dbclient.Fokonyviszamok2like(vevoszamlak, "k.s27") + ")" + System.Environment.NewLine;
                            List<kontirsav> pl = contextfolyo.Database.SqlQuery<kontirsav>(selstr,
                                            new SqlParameter("@ertek", sav.s60),
                                            new SqlParameter("@date", d0),
                                            new SqlParameter("@bank", s60)).ToList<kontirsav>();
                            if (pl.Count > 0)
                            {
                                // ertek adds devertek where s25 is a customer account and
                                // subtracts it where s27 is. Because every hit has devertek equal
                                // to the sheet amount A, one s25 hit gives ertek = A and is
                                // accepted. Two s25 hits give 2A and, unless A is about zero, fail
                                // the check.
                                decimal ertek = 0;
                                foreach (kontirsav k in pl)
                                {
                                    if (strproc.Vevovagyszallito_e(k.s25, "vevo"))
                                    {
                                        sav.s25 = k.s25;
                                        ertek += k.devertek ?? 0;
                                    }
                                    if (strproc.Vevovagyszallito_e(k.s27, "vevo"))
                                    {
                                        sav.s25 = k.s27;
                                        ertek -= k.devertek ?? 0;

                                    }
                                    // partnerid, s40 and the account in s25 end up taken from the
                                    // last row in pl.
                                    sav.partnerid = k.partnerid;
                                    sav0.s40 = k.s35;
                                    sav.s40 = k.s35;                                                                      
                                }
                                // The difference between the sheet amount and ertek must be at
                                // most 0.005 in either direction; the accepted difference is added
                                // to kerek.
                                if (Math.Abs(ertek - sav.s60??0) <= (decimal )0.005)
                                {
                                    kerek += (sav.s60??0)-ertek;
                                    sav.idoszak_azonosito = (short)Aktidoszak_id;
                                    sav.konyvtip = 2;
                                    sav.kruserid = prgvar.Aktuseradat.kruserid;
                                    // fiokkod is the 1-based position in cbfiok, so the first
                                    // entry gives 1 and no selection gives 0.
                                    sav.fiokkod = (short)(cbfiok.SelectedIndex+1);
                                    sav.valos = 1;
                                    // Null programkod and sorazonosito become 0; values already
                                    // set are kept.
                                    sav.programkod = sav.programkod ?? 0;
                                    sav.sorazonosito = sav.sorazonosito??0;
                                    sav.rogzdat = DateTime.Now;
                                    sav.s05 = d0;
                                    sav.s20 = "SWF";
                                    sav.s27 = (cbbankok.SelectedItem as szamlatukor).f01;
                                    sav.s35 = b0.bizonylat_szama;
                                    arfolyam arfakt = new arfolyam();
                                    // The HUF rate for bel_bankid on d0 is written into arfakt
                                    // through the ref parameter.
                                    dbclient.GetAktualisArfolyam(contextfolyo, bel_bankid, "HUF", d0, ref arfakt);
                                    sav.arfolyam = arfakt.devertk;
                                    sav.bankid = bel_bankid;
                                    sav.devrovnev = "HUF";
                                    // s60 is replaced by ertek times the rate, passed through
                                    // strproc.mker with 0, and s65 copies it. devertek keeps the
                                    // unconverted ertek. The report shows sav0.s60, which is still
                                    // the sheet amount.
                                    sav.s60 = strproc.mker(ertek * arfakt.devertk,0);
                                    sav.s65 = sav.s60;
                                    sav.devertek = Convert.ToDecimal (ertek);
                                    sav.s55 = Convert.ToDecimal (0);
                                    sav.afatipid = 0;
                                    sav.devnetto = Convert.ToDecimal (0);
                                    sav.devafa = Convert.ToDecimal (0);
                                    sav.s55 = Convert.ToDecimal (0);
                                    sav.afatipid = 0;
                                    sav.s70 = Convert.ToDecimal (0);
                                    Sorok.Add(sav);
                                    sav0.s45 = "OK";
                                }
                                else
                                {
                                    sav0.s45 = "DVÖSSZEG HIBA";
                                }
                            }
                            else
                            {
                                sav0.s45 = "Nem található a partner vagy a kimossa által megadott időszakban nincs már bevételezve!";
                            }
                            // Every row read reaches Hibak, whatever its status.
                            Hibak.Add(sav0);
                            
                        }
                        if (Sorok.Count > 0)
                        {
                            // The lines get b0.bizonylatid and join the context only when
                            // Vanilyenbizonylat answers true. A false answer clears sikeres, so
                            // nothing is saved or committed.
                            if (dbclient.Vanilyenbizonylat(contextfolyo, 0, b0.bizonylat_szama, b0))
                            {
                                foreach (kontirsavr k in Sorok)
                                {
                                    k.bizonylatid = b0.bizonylatid;
                                    contextfolyo.kontirsavr.Add(k);
                                }
                            }
                            else
                            {
                                sikeres = false;
                            }
                        }
                        if (sikeres)
                        {
                            // SaveChanges and Commit also run when no row matched; in that case
                            // nothing is added.
                            contextfolyo.SaveChanges();
                            transaction.Commit();
                            // Nulling the transaction after the commit keeps the catch from
                            // rolling back work that is already committed.
                            transaction = null;
                            if (Sorok.Count > 0)
                            {
                                // The marker and the workbook are saved back to the same file only
                                // when lines were stored, so a file with no accepted row can be
                                // imported again.
                                oRng.Text = "Kiemelve:"+DateTime.Today.ToString("yyyyMMdd");
                                excelApp.SaveToFile (ofd.FileName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rows already checked before the failure stay in Hibak, so HibaLista
                        // below still prints them after the rollback.
                        if (transaction != null) transaction.Rollback();
                        Mouse.OverrideCursor = null;
                        MessageBox.Show("Hiba adat mentése közben: " + Environment.NewLine + ex.Message);
                    }
                    finally
                    {
                        if (contextfolyo.Database.Connection.State == System.Data.ConnectionState.Open)
                            contextfolyo.Database.Connection.Close();
                    }


                    Mouse.OverrideCursor = null;
                    // HibaLista's answer is not used here.
                    if (Hibak.Count > 0)
                        HibaLista(System.IO.Path.GetFileName(ofd.FileName), d0, kerek);
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    // Shown when A2 already holds text; no database work is done.
                    MessageBox.Show("A beolvasott fájlon már szerepel be volt emelve korábban!");
                }
                excelApp.Dispose();
                Mouse.OverrideCursor = null;
                this.IsEnabled=true;
            }
        }

        /// <summary>
        /// Writes Hibak as a five-column PDF table, followed by a rule and a row with the rounding
        /// total, saves the file and opens it with prgvar.PdfView. Any exception makes it answer
        /// false; otherwise it answers true.
        /// </summary>
        bool HibaLista(string xlsfname,DateTime d0,decimal kerek)
        {
            try
            {
                int us = Convert.ToInt32(Userid);
                bool sikerult = true;
                TPDFReport Report = new TPDFReport(strproc.PdfDllPath(), 
                    false);
                // The file name depends only on the user id, so each run for the same user targets
                // the same file.
                Report.fname = prgvar.PdfListDir + "\\faj_kontir" + userid.ToString() + ".pdf";

                Report.cegnev = prgvar.Listarakerulocegnev;
                Report.regfelh = Listarakerulocegnev;
                Report.PRGNEV = prgvar.programnev;
                Report.PRGVER = prgvar.prgver;
                // The header shows the name of the imported Excel file.
                Report.FoFejlec.tablak = xlsfname;
                Report.Oldaltipus = 0;
                Report.Fonttipus = 0;
                Report.FoFejlec.listanev = "Befizetés naplózás a(z) " + d0.ToShortDateString() + " dátumra";
                Report.FoFejlecPrint();
               
                Report.r[1].fontsize = 8;
                Report.r[1].fontstyle = 0;
                Report.r[1].balmargo = 0;
                Report.r[1].oszlopokszama = 5;
                // The widths add up to the table width of 100: 15 + 12.5 + 12.5 + 20 + 40.
                Report.r[1].szelesseg[0] = 15;
                Report.r[1].szelesseg[1] = 12.5;
                Report.r[1].szelesseg[2] = 12.5;
                Report.r[1].szelesseg[3] = 20;
                Report.r[1].szelesseg[4] = 40;

                Report.r[1].igazitas[3] = 2;
                Report.r[1].tablaszelesseg = 100;
                Report.r[1].fejlecadat[0] = "Bizonylatszám";
                Report.r[1].fejlecadat[1] = "Szállító/Vevő";
                Report.r[1].fejlecadat[2] = "Megjegyzés";
                Report.r[1].fejlecadat[3] = "Befizetés ÖSSZEG";
                Report.r[1].fejlecadat[4] = "Megjegyzés"; 
                // elsosor is true only for the first TablazatSorRajzol call; the caller runs this
                // only when Hibak has entries, so the total row gets false.
                bool elsosor = true;

                foreach (kontirsavr k in Hibak)
                {
                    // The cells are the sheet row number, column 1 of the sheet, the matched row's
                    // s35, the sheet amount and the status text.
                    Report.r[1].adat[0] = k.s35;
                    Report.r[1].adat[1] = k.s50;
                    Report.r[1].adat[2] = k.s40;
                    Report.r[1].adat[3] = string.Format(prgvar.numformat, k.s60);
                    Report.r[1].adat[4] = k.s45;
                    Report.TablazatSorRajzol(1, elsosor);
                    elsosor = false;
                }
                Report.Vonalrajzol(0, 100);
                // All five cells are cleared first, so the total row shows only the label and
                // kerek.
                for (int i = 0; i < Report.r[1].oszlopokszama; i++)
                {
                    Report.r[1].adat[i] = string.Empty;
                }
                Report.r[1].adat[2] = "Kerekítési összeg";
                Report.r[1].adat[3] = string.Format(prgvar.numformat, kerek);
                Report.TablazatSorRajzol(1, elsosor);

                Report.Veglegesit();
                Report.kellsave = true;
                byte[] pdfdata = new byte[1];
                // pdfSave takes a one-byte buffer by reference; with kellsave set it writes the
                // report to Report.fname, which PdfView then opens.
                Report.pdfSave(ref pdfdata);
                prgvar.PdfView(Report.fname, false);
                return sikerult;
            }
            catch
            {
                // Every exception is swallowed here, so a failed report shows no message.
                return false;
            }            
        }

    }
}
