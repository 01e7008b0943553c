/*
 * Imports a payment sheet from an .xlsx workbook into the ledger as a WPF plugin control. The host
 * passes context through the Set methods, and the Loaded handler fills the account combo using
 * Aktidoszak_id. On import, each data row is matched by its uppercased column 3 text against
 * konyvtip 3 ledger records. It becomes a posting in Sorok when the net customer-side amount is
 * within 2 of the sheet amount. Postings are saved under one bizonylat in a single transaction,
 * and then cell A2 is stamped so the file is refused later. Every row's outcome goes to Hibak and
 * into a PDF list from HibaLista.
 */
using Microsoft.Win32;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Text.RegularExpressions;
using kontirdotnet;

namespace kontirdotnetplugin
{
    public partial class kontirdotnetplugin : UserControl, PluginInterface
    {
        public string GUID;
        public string TitleText;
        public string Description;
        public string MenuName;
        private int userid;
        public int Userid { get { return userid; } set { userid = value; } }
        public bool IsDemo { get; set; }
        public bool Regisztralt { get; set; }
        public int Aktidoszak_id { get; set; }
        public string Cegnev { get; set; }
        public string Listarakerulocegnev { get; set; }
        public string ConnectionString { get; set; }
        public cegadat Cegadatok { get; set; }
        private kontirdataprovider dbclient;
        private List<szamlatukor> bankok;
        /// <summary>
        /// Holds one report row per sheet data row, whatever its outcome. s35 holds the sheet row
        /// number, s50 the column 1 value, s40 the lookup text, s60 the amount and s45 the status.
        /// </summary>
        private List<kontirsavr> Hibak;
        /// <summary>
        /// Postings built for the matched rows; they reach the database only if the bizonylat check
        /// succeeds.
        /// </summary>
        private List<kontirsavr> Sorok;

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
            return Width;
        }

        public double GetHeight()
        {
            return Height;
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
            this.Userid = Userid;
        }

        public void SetAktidoszakid(int Iid)
        {
            Aktidoszak_id = Iid;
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
            Cegadatok = cg;
        }

        /// <summary>
        /// Ignores the record and always returns true.
        /// </summary>
        public bool KontirsaveTarolasUtanFuttatottProc(kontirsav kadat)
        {
            return true;
        }

        public kontirdotnetplugin()
        {
            GUID = "721D8E91-118C-4C69-AB5F-14D88728F1F3";
            TitleText = "Kifizetés import";
            Description = "App: kontirdotnetplugin\r\nPlugin: kifizetes-folyoszamla.dll\r\nKeletkezett: 2021-10-20\r\nEmail: developer1@example.com; developer2@example.com\r\nCopyright 2021 Milalin program.";
            MenuName = "Kifizetés import";
            Userid = 0;
            IsDemo = true;
            Regisztralt = false;
            Aktidoszak_id = 0;
            Cegnev = "Milalin Kft";
            Listarakerulocegnev = System.String.Empty;
            ConnectionString = System.String.Empty;
            Cegadatok = new cegadat();
            dbclient = new kontirdataprovider();
            Hibak = new List<kontirsavr>();
            Sorok = new List<kontirsavr>();
            InitializeComponent();
            // The account list is read in the Loaded handler, so Aktidoszak_id must be set before
            // the control is shown; at construction it is still 0.
            Loaded += kontirdotnetplugin_Loaded;
        }

        private void kontirdotnetplugin_Loaded(object sender, RoutedEventArgs e)
        {
            bankok = dbclient.PenztarBankszamlaszamok(Aktidoszak_id, false);
            cbbankok.ItemsSource = bankok;
            // Preselecting the first account matters because the import casts
            // cbbankok.SelectedItem and reads its f01 for the document number and for each
            // posting.
            if (bankok.Count > 0) cbbankok.SelectedIndex = 0;
        }

        private void btn_imp_Click(object sender, RoutedEventArgs e)
        {
            // Both lists are cleared so rows of an earlier import do not reach this run's postings
            // or report.
            Hibak.Clear();
            Sorok.Clear();
            OpenFileDialog
            ofile = new OpenFileDialog();
            ofile.DefaultExt = ".xlsx";
            ofile.Filter = "Excel files(.xlsx)|*.xlsx";
            bool? result = ofile.ShowDialog();
            if (result == true)
            {
                // Cursor and IsEnabled are restored on each exit: after a load failure below, and
                // at the end of the handler.
                Mouse.OverrideCursor = Cursors.Wait;
                IsEnabled = false;
                bool lehethivni = true;
                Workbook wb = new Workbook();
                try
                {
                    // A file that cannot be loaded disposes the workbook, restores the UI and
                    // returns before any database work.
                    wb.LoadFromFile(ofile.FileName, (ExcelVersion)6);
                }
                catch
                {
                    wb.Dispose();
                    Mouse.OverrideCursor = null;
                    IsEnabled = true;
                    MessageBox.Show("Az Excel fájl feldolgozása közben hiba lépett fel");
                    return;
                }
                Worksheet sh = wb.Worksheets[0];
                // A2 doubles as the processed marker. It must be blank to import, and after a
                // commit with postings it receives the processed text and today's date.
                CellRange wcell = sh.Range[2, 1];
                // Stays today's date when neither row 6 cell yields a date.
                DateTime lastdatum = DateTime.Today;
                // Sums the differences between sheet amounts and ledger amounts of accepted rows;
                // it is printed as the rounding line of the report.
                decimal kerek = 0;
                if (String.IsNullOrWhiteSpace(sh.Range[2, 1].Value))
                {
                    // The connection is opened and the transaction begun on this context, so the
                    // lookups, Vanilyenbizonylat and SaveChanges all run in the same transaction.
                    kontirdataEntities ctx = new kontirdataEntities(ConnectionString);
                    DbContextTransaction transaction = null;
                    try
                    {
                        ctx.Database.Connection.Open();
                        transaction = ctx.Database.BeginTransaction();
                        // The loop runs from row 9 to LastRow - 1, so the last used row is never
                        // read; with LastRow 20, rows 9 to 19 are processed.
                        int sorok = sh.LastRow - 1;
                        CellRange xcell;
                        Regex rx;
                        Match match;

                        // With B6 empty, the date is searched in the text of A6; the unescaped
                        // dots in the patterns match any separator character.
                        if (String.IsNullOrWhiteSpace(sh.Range[6, 2].Value))
                        {
                            xcell = sh.Range[6, 1];
                            // The first pattern is year, month 01-12, then day; the whole match is
                            // parsed with Convert.ToDateTime under the current culture.
                            rx = new Regex(@"\d\d\d\d.(0[1-9]|1[012]).([12][0-9]|3[01]|0[1-9])");
                            match = rx.Match(xcell.Text);
                            if (match.Success)
                            {
                                lastdatum = Convert.ToDateTime(match.Value);
                            }
                            else
                            {
                                // The fallback puts the day before the month: group 1 is the day
                                // and group 2 the month. Text like YYYY.25.10 becomes day 25 of
                                // month 10, which the first pattern rejects because 25 is no
                                // month.
                                rx = new Regex(@"\d\d\d\d.([12][0-9]|3[01]|0[1-9]).(0[1-9]|1[012])");
                                match = rx.Match(xcell.Text);
                                if (match.Success)
                                {
                                    lastdatum = new DateTime(Convert.ToInt32(match.Value.Substring(0, 4)), Convert.ToInt32(match.Groups[2].Value), Convert.ToInt32(match.Groups[1].Value));
                                }
                            }
                        }
                        else
                        {
                            CellRange zcell;
                            zcell = sh.Range[6, 2];
                            // A filled B6 is converted directly and its time part dropped.
                            lastdatum = Convert.ToDateTime(zcell.Value).Date;
                        }
                        bizonylat boka = new bizonylat();
                        // The document number is the selected account's f01, a slash, and the
                        // statement date as yyyy.MM.dd. The same number goes into s35 of every
                        // posting, while the header amounts stay 0.
                        boka.bizonylat_szama = (cbbankok.SelectedItem as szamlatukor).f01 + "/" + lastdatum.ToString("yyyy.MM.dd");
                        boka.bizonylat_brutto = 0;
                        boka.bizonylat_datuma = lastdatum;
                        boka.bizonylat_netto = 0;
                        boka.deviza_brutto = 0;
                        boka.deviza_netto = 0;
                        boka.devrovnev = "HUF";
                        boka.kruserid = Userid;
                        boka.partnerid = 0;
                        boka.rogzdat = System.DateTime.Now;
                        for (int i = 9; i <= sorok; i++)
                        {
                            CellRange icella = sh.Range[i, 3];
                            CellRange icellf = sh.Range[i, 5];
                            var adat = new kontirsavr();
                            kontirsavr listaelem = new kontirsavr();
                            // adat is the posting to save and listaelem the report row; both get
                            // the uppercased column 3 text and the column 5 amount.
                            adat.s40 = icella.Text.ToUpper();
                            adat.s60 = Convert.ToDecimal(icellf.Value2);
                            listaelem.s40 = icella.Text.ToUpper();
                            listaelem.s60 = Convert.ToDecimal(icellf.Value2);
                            listaelem.s35 = Convert.ToString(i);
                            CellRange icelld = sh.Range[i, 1];
                            listaelem.s50 = Convert.ToString(icelld.Value2);
                            // Looks up konyvtip 3 records whose s35 equals the uppercased text,
                            // with one query per sheet row.
                            var kontolasm = ctx.kontirsav.Where(atom => atom.s35 == adat.s40 && atom.konyvtip == 3).ToList();
                            if (kontolasm.Count > 0)
                            {
                                decimal kontol = 0;
                                foreach (kontirsav item in kontolasm)
                                {
                                    // Each record adds its s60 when s25 is a customer account and
                                    // subtracts it when s27 is one, so kontol is the net
                                    // customer-side amount. The customer account lands in
                                    // adat.s25, and partnerid comes from the last record.
                                    if (strproc.Vevovagyszallito_e(item.s25, "vevo", 0, ""))
                                    {
                                        adat.s25 = item.s25;
                                        kontol += item.s60.GetValueOrDefault();
                                    }

                                    if (strproc.Vevovagyszallito_e(item.s27, "vevo", 0, ""))
                                    {
                                        adat.s25 = item.s27;
                                        kontol -= item.s60.GetValueOrDefault();
                                    }
                                    adat.partnerid = item.partnerid;
                                }
                                // Rows within 2 of the ledger amount are accepted. Sheet 1000
                                // against kontol 999 differs by 1, so kerek grows by 1 and the
                                // posting is made for 999. Against kontol 995 the difference is 5,
                                // and the row is only reported with the differing-amount status.
                                if (Math.Abs(kontol - adat.s60.GetValueOrDefault()) <= 2)
                                {
                                    kerek += adat.s60.GetValueOrDefault() - kontol;
                                    adat.s60 = kontol;
                                    adat.idoszak_azonosito = (short)Aktidoszak_id;
                                    adat.konyvtip =  2;
                                    adat.kruserid = prgvar.Aktuseradat.kruserid;
                                    // cbfiok index 0 maps to fiokkod 1.
                                    adat.fiokkod = (short)(cbfiok.SelectedIndex + 1);
                                    adat.valos = 1;
                                    // GetValueOrDefault turns null into 0 on these nullable
                                    // fields.
                                    adat.programkod =  adat.programkod.GetValueOrDefault();
                                    adat.sorazonosito = adat.sorazonosito.GetValueOrDefault();
                                    adat.rogzdat = System.DateTime.Now;
                                    adat.s05 = lastdatum;
                                    adat.s20 = "ÁTVEZET";
                                    // The posting pairs the customer account in s25 with the
                                    // selected account's f01 in s27.
                                    adat.s27 = (cbbankok.SelectedItem as szamlatukor).f01;
                                    adat.s35 = boka.bizonylat_szama;
                                    adat.arfolyam = 0;
                                    adat.bankid = 0;
                                    adat.devertek = 0;
                                    adat.devrovnev = "HUF";
                                    adat.devertek = Convert.ToDecimal(0);
                                    adat.s55 = Convert.ToDecimal(0);
                                    adat.afatipid = 0;
                                    adat.devnetto = Convert.ToDecimal(0);
                                    adat.devafa = Convert.ToDecimal(0);
                                    adat.s55 = Convert.ToDecimal(0);
                                    adat.afatipid = 0;
                                    adat.s65 = Convert.ToDecimal(0);
                                    adat.s70 = Convert.ToDecimal(0);
                                    Sorok.Add(adat);
                                    // "L" marks an accepted row in the report.
                                    listaelem.s45 = "L";

                                }
                                else
                                {
                                    listaelem.s45 = "ELTÉRŐ ÖSSZEG";

                                }
                            }
                            else
                            {
                                listaelem.s45 = "NEM REGISZTRÁLT TÉTEL";

                            }
                            // Every row is reported, accepted or not.
                            Hibak.Add(listaelem);
                        }
                        if (Sorok.Count > 0)
                        {
                            // Vanilyenbizonylat receives the context and the header, so its work
                            // falls inside the open transaction. Only when it returns true is
                            // boka.bizonylatid linked to each posting.
                            if (dbclient.Vanilyenbizonylat(ctx, 0, boka.bizonylat_szama, boka))
                            {
                                foreach (kontirsavr item in Sorok)
                                {
                                    item.bizonylatid = boka.bizonylatid;
                                    ctx.kontirsavr.Add(item);
                                }

                            }
                            else
                            {
                                // A false result skips SaveChanges and Commit, so nothing of this
                                // run is stored and the file is not stamped.
                                lehethivni = false;
                            }
                        }
                        // With no accepted rows, lehethivni stays true and the commit runs, but
                        // the workbook is not stamped, so the same file can be imported again.
                        if (lehethivni)
                        {
                            ctx.SaveChanges();
                            transaction.Commit();
                            // Clearing the reference after Commit keeps the catch from calling
                            // Rollback when only stamping or saving the workbook fails; the
                            // committed data stays.
                            transaction = null;
                            if (Sorok.Count > 0)
                            {
                                wcell.Text = ("FELDOLGOZVA: ") + DateTime.Today.ToString("yyyy.MM.dd");
                                wb.SaveToFile(ofile.FileName);
                            }
                        }
                    }
                    catch
                    {
                        // The null check covers failures before BeginTransaction, such as opening
                        // the connection.
                        transaction?.Rollback();
                        Mouse.OverrideCursor = null;
                        MessageBox.Show("Az Excel fájl feldolgozása közben hiba lépett fel");
                    }
                    finally
                    {
                        // The connection was opened by hand, so it is closed here on every path.
                        if (ctx.Database.Connection.State == System.Data.ConnectionState.Open) ctx.Database.Connection.Close();
                    }
                    Mouse.OverrideCursor = null;
                    // The report is printed whenever rows were collected, even after an error,
                    // with the file name, statement date and rounding sum.
                    if (Hibak.Count > 0) HibaLista(Path.GetFileName(ofile.FileName), lastdatum, kerek);

                }
                else
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show("Ezt a fájt már feldolgoztuk");
                }
                wb.Dispose();
                Mouse.OverrideCursor = null;
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Writes the report to PdfListDir with the user id as file name, so each run overwrites
        /// the user's previous list, and then opens it with PdfView. Returns false on any
        /// exception; the caller ignores the result.
        /// </summary>
        private bool HibaLista(string xlsfname, DateTime d0, decimal kerek)
        {
            try
            {
                int kruserid = Convert.ToInt32(Userid);
                bool jovan = true;
                TPDFReport rep = new TPDFReport(strproc.PdfDllPath(), false);
                rep.fname = prgvar.PdfListDir + @"\" + userid.ToString() + ".pdf";
                rep.cegnev = prgvar.Listarakerulocegnev;
                rep.regfelh = Listarakerulocegnev;
                rep.PRGNEV = prgvar.programnev;
                rep.PRGVER = prgvar.prgver;
                rep.FoFejlec.tablak = xlsfname;
                rep.Oldaltipus = 0;
                rep.Fonttipus = 0;
                rep.FoFejlec.listanev = "Bankszámlakivonat (" + d0.ToShortDateString();
                rep.FoFejlecPrint();
                rep.r[1].fontsize = 8;
                rep.r[1].fontstyle = 0;
                rep.r[1].balmargo = 0;
                // Sets five columns whose widths of 15, 12.5, 12.5, 20 and 40 add up to the table
                // width of 100.
                rep.r[1].oszlopokszama = 5;
                rep.r[1].szelesseg[0] = 15;
                rep.r[1].szelesseg[1] = 12.5;
                rep.r[1].szelesseg[2] = 12.5;
                rep.r[1].szelesseg[3] = 20;
                rep.r[1].szelesseg[4] = 40;
                rep.r[1].igazitas[3] = 2;
                rep.r[1].tablaszelesseg = 100;
                rep.r[1].fejlecadat[0] = "Sorszám";
                rep.r[1].fejlecadat[1] = "Számlaszám";
                rep.r[1].fejlecadat[2] = "Partner";
                rep.r[1].fejlecadat[3] = "Euro";
                rep.r[1].fejlecadat[4] = "Hibaüzenet";
                // fej is true only for the first row drawn, so the header flag is passed as true
                // once.
                bool fej = true;
                foreach (kontirsavr item in Hibak)
                {
                    rep.r[1].adat[0] = item.s35;
                    rep.r[1].adat[1] = item.s50;
                    rep.r[1].adat[2] = item.s40;
                    rep.r[1].adat[3] = String.Format(prgvar.numformat,item.s60);
                    rep.r[1].adat[4] = item.s45;
                    rep.TablazatSorRajzol(1, fej);
                    fej = false;
                }
                rep.Vonalrajzol(0, 100);
                // All columns are blanked, so the rounding row shows only the label in column 2
                // and kerek in column 3.
                for (int i = 0; i < rep.r[1].oszlopokszama; i++)
                {
                    rep.r[1].adat[i] = String.Empty;
                }
                rep.r[1].adat[2] = "Kerekítés";
                rep.r[1].adat[3] = String.Format(prgvar.numformat,kerek);
                rep.TablazatSorRajzol(1, fej); 
                rep.Veglegesit();
                rep.kellsave = true;
                byte[] pdfbajtok = new byte[1];
                rep.pdfSave(ref pdfbajtok);
                prgvar.PdfView(rep.fname, false);
                return jovan;
            }
            catch
            {
                return false;
            }
        }
    }
}
