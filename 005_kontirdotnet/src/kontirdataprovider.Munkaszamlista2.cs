/*
 * Loads posting rows for a date range and accounting period with a generated SQL query, then
 * renders them either as a PDF report (output 0) or as a CSV file (output 1). The rows are grouped
 * by the first level of the grouping string in par.csoportszempont.display, and per-level
 * rendering is delegated to Reszletes2Alszint, which accumulates the debit and credit grand totals
 * through ref parameters. A separate helper writes per-account ledger (karton) rows to CSV. It
 * starts at column oszie and lists each posting once under its debit account and once under its
 * credit account.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.ServiceModel;
using System.Windows.Forms;
using System.ServiceModel.Description;
using System.ServiceModel.Configuration;
using kontirdotnet.ProgressDialog;
using KifejezesKiertekeloLib;
using System.Collections.ObjectModel;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Writes the ledger section to CSV. It puts ten header cells in row 1 from column oszie
        /// onward, collects the accounts of sorok whose prefix falls in the requested account
        /// range, and then writes one data row per posting touching each account. The result is
        /// ordered by account, then by s05.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CsvReszletes2AlszintKarton(kontirdataEntities _wkdc, csvcreate csv, Listaparams par, List<munkaszamlistaclass> sorok, ref decimal msumt, ref decimal msumk, int oszie)
        {
            int i0 = oszie;
            csv.WriteCell(1, i0++, "Napló nem", csvCellState.texString);
            csv.WriteCell(1, i0++, "Utalás", csvCellState.texString);
            csv.WriteCell(1, i0++, "Bizonylatszám", csvCellState.texString);
            csv.WriteCell(1, i0++, "Bizonylat kelte", csvCellState.texString);
            csv.WriteCell(1, i0++, "Bizonylat szám", csvCellState.texString);
            csv.WriteCell(1, i0++, "Idegen bizonylatszám", csvCellState.texString);
            csv.WriteCell(1, i0++, "Tartozik", csvCellState.texString);
            csv.WriteCell(1, i0++, "Követel", csvCellState.texString);
            csv.WriteCell(1, i0++, "Tartozik", csvCellState.texString);
            csv.WriteCell(1, i0++, "Követel", csvCellState.texString);

            // Data rows reuse the same starting column, so the column counter is reset before the
            // loop and again after each written row.
            i0 = oszie;
            List<Kartonclass> karton = new List<Kartonclass>();
            foreach (munkaszamlistaclass item in sorok)
            {                                
                // The range test compares only as many leading characters of the account as the
                // bound has, so bounds act as prefixes. Example with bounds "31" and "38": account
                // "3841" gives prefix "38", which passes both tests. Account "39" fails the upper
                // test.
                if (string.Compare(par.fokonyviszamtol, item.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 &&
                    string.Compare(par.fokonyviszamig, item.t.SafeSubstring(0, par.fokonyviszamig.Length)) >= 0)
                {
                    // Linear lookup keeps one Kartonclass per distinct account number. A new entry
                    // is appended on first sight, so duplicate accounts across rows merge.
                    var tkart = karton.Find(k => k.szamla == item.t);
                    if (tkart == null)
                    {
                        tkart = new Kartonclass();
                        tkart.szamla = item.t;
                        karton.Add(tkart);
                    }
                        
                    // Only the debit side adds the posting amount to the account's tartozik
                    // accumulator.
                    tkart.tartozik += item.ertek;
                }
                // The credit account goes through the same prefix range test. Here it is only
                // registered in the list so that its rows are written below.
                if (string.Compare(par.fokonyviszamtol, item.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 &&
                    string.Compare(par.fokonyviszamig, item.k.SafeSubstring(0, par.fokonyviszamig.Length)) >= 0)
                {
                    var tkart2 = karton.Find(k => k.szamla == item.k);
                    if (tkart2 == null)
                    {
                        tkart2 = new Kartonclass();
                        tkart2.szamla = item.k;
                        karton.Add(tkart2);
                    }
                }
            }

            // Sorting by account number fixes the order of the account blocks in the CSV.
            karton = karton.OrderBy(s => s.szamla).ToList();

            foreach (var kitem in karton)
            {
                // The account name comes from the chart of accounts for the current period.
                // FirstOrDefault yields null when the account is not found, and that null is
                // written as the name cell.
                string fn = _wkdc.szamlatukor.Where
                    (x => x.idoszak_azonosito == par.idoszak_azonosito &&
                        x.f01 == kitem.szamla).Select(x1 => x1.f02).FirstOrDefault();
                // Every posting where the account is on either side is selected and sorted by s05,
                // the same value later converted to a date for output.
                List<munkaszamlistaclass> swhere = sorok.FindAll(s => s.t == kitem.szamla || 
                    s.k == kitem.szamla).OrderBy(s0 => s0.s05).ToList();
                foreach (var ditem in swhere)
                {
                    csv.Cellamodi(i0++, kitem.szamla, csvCellState.texString);
                    csv.Cellamodi(i0++, fn, csvCellState.texString);
                    // With a non-zero partnerid, the partner name is read from the database as
                    // nev1 followed by nev2, with a missing nev2 treated as empty and the result
                    // trimmed. With partnerid 0, the s50 field of the row is used instead.
                    csv.Cellamodi(i0++, ditem.partnerid != 0 ? _wkdc.partner.Where
                        (x => x.partnerid == ditem.partnerid).Select
                        (x1 => (x1.nev1 + "" + (x1.nev2 != null ? x1.nev2 : "")).Trim()).FirstOrDefault() : ditem.s50, csvCellState.texString);
                    // On the debit side the counter account is k. The amount goes into the first
                    // and third amount columns, with zeros in the other two.
                    if (ditem.t == kitem.szamla)
                    {
                        csv.Cellamodi(i0++, Convert.ToDateTime(ditem.s05).ToString("yyyy.MM.dd."), csvCellState.texString);
                        csv.Cellamodi(i0++, ditem.k, csvCellState.texString);
                        csv.Cellamodi(i0++, ditem.bsz, csvCellState.texString);
                        csv.Cellamodi(i0++, ditem.ertek != 0 ? ditem.ertek : 0);                        
                        csv.Cellamodi(i0++, 0m);
                        csv.Cellamodi(i0++, ditem.ertek != 0 ? ditem.ertek : 0);
                        csv.Cellamodi(i0++, 0m);                        
                    }
                    // On the credit side the layout mirrors the debit case: the counter account is
                    // t, and the amount lands in the second and fourth amount columns.
                    if (ditem.k == kitem.szamla)
                    {
                        csv.Cellamodi(i0++, Convert.ToDateTime(ditem.s05).ToString("yyyy.MM.dd."), csvCellState.texString);
                        csv.Cellamodi(i0++, ditem.t, csvCellState.texString);
                        csv.Cellamodi(i0++, ditem.bsz, csvCellState.texString);
                        csv.Cellamodi(i0++, 0m);
                        csv.Cellamodi(i0++, ditem.ertek != 0 ? ditem.ertek : 0);
                        csv.Cellamodi(i0++, 0m);                        
                        csv.Cellamodi(i0++, ditem.ertek != 0 ? ditem.ertek : 0);
                    }
                    // Each posting is flushed as its own CSV line. The column counter then returns
                    // to oszie for the next posting.
                    csv.Write(false);
                    i0 = oszie;
                }
            }
            // After all accounts are written, the cells from column oszie are cleared so later
            // writes do not inherit ledger values.
            csv.Clear(oszie);
        }

        /// <summary>
        /// Builds the whole listing and returns true when it completes. Any exception is caught and
        /// reported as false. par.pdffilename receives the PDF or CSV file name, and par.teljes is
        /// set to true before the data is loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Munkaszamlista2(ref Listaparams parx)
        {
            try
            {                
                // The rest of the method works through par. The period text for the PDF headers,
                // however, is looked up from parx.idoszak_azonosito.
                Listaparams par = parx;
                bool bbreak = false;
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                int userid = System.Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool bresult = true;
                string ido = GetIdoszakParam((int)parx.idoszak_azonosito);
                // The PDF object is created even for CSV output, because the grouping header of
                // table layout 2 is assigned further down regardless of the output type.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, ido);
                    
                    par.pdffilename = PDFReport.fname;
                    int size = 0;
                    // pdfoldaltip 0 selects font size 8, and any other value selects 9 for the
                    // group tables.
                    if (par.pdfoldaltip == 0)
                        size = 8;
                    else
                        size = 9;

                    // Table layouts 2 to 5 get identical seven-column settings, one per grouping
                    // level slot.
                    for (int ik = 2; ik < 6; ik++)
                    {
                        PDFReport.r[ik].fontsize = size;
                        PDFReport.r[ik].fejfontstyle = 1;                        
                        PDFReport.r[ik].oszlopokszama = 7;                        
                        PDFReport.r[ik].balmargo = 0;
                        PDFReport.r[ik].tablaszelesseg = 100;
                        PDFReport.r[ik].fejlecadat[0] = "";
                        PDFReport.r[ik].fejlecadat[1] = "";
                        PDFReport.r[ik].fejlecadat[2] = "Bizonylatszám";
                        // Amount column headers are added only to layout 2, and only when tipus is
                        // neither 4 nor 5. The CSV header uses the same condition.
                        if (ik == 2 && !strproc.Eleme_e(par.tipus, new[] { 4, 5 }))
                        {
                            PDFReport.r[ik].fejlecadat[3] = "Tartozik";
                            PDFReport.r[ik].fejlecadat[4] = "Követel";
                            PDFReport.r[ik].fejlecadat[5] = "Üresmezők";
                            PDFReport.r[ik].fejlecadat[6] = "Aljelentés";
                        }

                        // The column widths 0+10+38+13+13+13+13 add up to 100, matching
                        // tablaszelesseg.
                        PDFReport.r[ik].szelesseg[0] = 0;
                        PDFReport.r[ik].szelesseg[1] = 10;
                        PDFReport.r[ik].szelesseg[2] = 38;
                        PDFReport.r[ik].szelesseg[3] = 13;
                        PDFReport.r[ik].szelesseg[4] = 13;
                        PDFReport.r[ik].szelesseg[5] = 13;
                        PDFReport.r[ik].szelesseg[6] = 13;

                        // The four amount columns get alignment code 2. The label columns keep
                        // their default alignment.
                        PDFReport.r[ik].igazitas[3] = 2;
                        PDFReport.r[ik].igazitas[4] = 2;
                        PDFReport.r[ik].igazitas[5] = 2;
                        PDFReport.r[ik].igazitas[6] = 2;

                        PDFReport.r[ik].fejlecalavonal = false;                        
                    }

                    // Layout 7 is the eight-column detail table, with widths
                    // 8+10+12+18+13+13+13+13 = 100. Its last four columns are two debit/credit
                    // pairs.
                    PDFReport.r[7].fontsize = 8;
                    PDFReport.r[7].fejfontstyle = 2;
                    PDFReport.r[7].fejfontsize = 8;
                    PDFReport.r[7].fejlecalavonal = true;                    
                    PDFReport.r[7].oszlopokszama = 8;
                    PDFReport.r[7].tablaszelesseg = 100;
                    PDFReport.r[7].balmargo = 0;
                    PDFReport.r[7].fejlecadat[0] = "Bizonylat kelte";
                    PDFReport.r[7].fejlecadat[1] = "Bizonylat szám";
                    PDFReport.r[7].fejlecadat[2] = "Idegen bizonylatszám";
                    PDFReport.r[7].fejlecadat[3] = "Bizonylatszám";
                    PDFReport.r[7].fejlecadat[4] = "Tartozik";
                    PDFReport.r[7].fejlecadat[5] = "Követel";
                    PDFReport.r[7].fejlecadat[6] = "Tartozik";
                    PDFReport.r[7].fejlecadat[7] = "Követel";
                    PDFReport.r[7].szelesseg[0] = 8;
                    PDFReport.r[7].szelesseg[1] = 10;
                    PDFReport.r[7].szelesseg[2] = 12;
                    PDFReport.r[7].szelesseg[3] = 18;
                    PDFReport.r[7].szelesseg[4] = 13;
                    PDFReport.r[7].szelesseg[5] = 13;
                    PDFReport.r[7].szelesseg[6] = 13;
                    PDFReport.r[7].szelesseg[7] = 13;
                    
                    PDFReport.r[7].igazitas[4] = 2;
                    PDFReport.r[7].igazitas[5] = 2;
                    PDFReport.r[7].igazitas[6] = 2;
                    PDFReport.r[7].igazitas[7] = 2;                    

                    // Layout 8 is a five-column row with empty headers: a 48-wide label plus four
                    // 13-wide amount columns, totalling 100.
                    PDFReport.r[8].fejfontstyle = 2;
                    PDFReport.r[8].fejfontsize = 8;
                    PDFReport.r[8].fejlecalavonal = true;                    
                    PDFReport.r[8].oszlopokszama = 5;
                    PDFReport.r[8].tablaszelesseg = 100;
                    PDFReport.r[8].balmargo = 0;
                    PDFReport.r[8].fejlecadat[0] = "";
                    PDFReport.r[8].fejlecadat[1] = "";
                    PDFReport.r[8].fejlecadat[2] = "";
                    PDFReport.r[8].fejlecadat[3] = "";
                    PDFReport.r[8].fejlecadat[4] = "";
                    PDFReport.r[8].szelesseg[0] = 48;
                    PDFReport.r[8].szelesseg[1] = 13;
                    PDFReport.r[8].szelesseg[2] = 13;
                    PDFReport.r[8].szelesseg[3] = 13;
                    PDFReport.r[8].szelesseg[4] = 13;

                    PDFReport.r[8].igazitas[1] = 2;
                    PDFReport.r[8].igazitas[2] = 2;
                    PDFReport.r[8].igazitas[3] = 2;
                    PDFReport.r[8].igazitas[4] = 2;
                    PDFReport.r[8].fontsize = 8;
                }

                string[] oszik;
                // The grouping string is split on '-' into level names, so "a-b" gives two levels.
                // Split always returns at least one element, so szint is at least 1.
                oszik = par.csoportszempont.display.Split('-');
                int szint = (from o1 in oszik
                             select o1).Count();

                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                // The CSV header starts with the first grouping level name, its first letter
                // uppercased, followed by the document number column.
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;

                    short ie = 1;
                    csv.Cellamodi(ie++, oszik[0].Trim().UppercaseFirst(), csvCellState.texString);
                    csv.Cellamodi(ie++, "Bizonylatszám", csvCellState.texString);                    

                    if (!strproc.Eleme_e(par.tipus, new[] { 4, 5 }))
                    {
                        csv.Cellamodi(ie++, "Tartozik", csvCellState.texString);
                        csv.Cellamodi(ie++, "Követel", csvCellState.texString);
                        csv.Cellamodi(ie++, "Üresmezők", csvCellState.texString);
                        csv.Cellamodi(ie++, "Aljelentés", csvCellState.texString);
                    }

                    // Write(true) emits the header line prepared with Cellamodi above.
                    csv.Write(true);
                }

                par.teljes = true;

                decimal sumt = 0, sumk = 0;
                List<munkaszamlistaclass> sorok;

                // The generated SQL takes its positional parameters in this order: start date, end
                // date, period id.
                string kif = Munkaszamlista1Sql(par);
                sorok = (from idx in _wkdc.Database.
                        SqlQuery<munkaszamlistaclass>(kif, new object[] { par.datumtol, par.datumig, par.idoszak_azonosito })
                        select idx).ToList();

                ObservableCollection<munkaszamlistaclass> osorok = new ObservableCollection<munkaszamlistaclass>(sorok);
                int jx = osorok.Count();

                // The first level name is matched against MN, HN and VN to choose the key (m01,
                // kh_kod or kv_kod) whose distinct values define the groups.
                if (szint > 0)
                {
                    var mi = oszik[0].Trim();
                    PDFReport.r[2].fejlecadat[1] = mi.UppercaseFirst();
                    List<int> dist = null;
                    List<munkaszamlistaclass> alsorok = null;
                    if (mi == MN) dist = (from idx1 in sorok select idx1.m01).Distinct().ToList();
                    if (mi == HN) dist = (from idx1 in sorok select idx1.kh_kod).Distinct().ToList();
                    if (mi == VN) dist = (from idx1 in sorok select idx1.kv_kod).Distinct().ToList();
                    // If the first level matches none of the three names, dist stays null. No rows
                    // are rendered and both totals remain zero.
                    if (dist != null)
                    {
                        // a csoportok sorai szintenként, a lista típusa szerinti bontással (PDF és Excel)
                        Reszletes2Alszint(DateTime.Today, sorok, ref sumt, ref sumk, _wkdc, PDFReport, csv, par, szint, oszik.ToList(), dist, true);
                    }
                }

                // For PDF output, a closing row in layout 2 shows the grand totals accumulated by
                // Reszletes2Alszint.
                if (par.output == 0)
                {
                    PDFReport.r[2].fontstyle = 2;
                    PDFReport.r[2].adat[0] = "";
                    PDFReport.r[2].adat[1] = "";
                    PDFReport.r[2].adat[2] = "";
                    // A zero total is left blank rather than printed as a formatted zero. The
                    // credit total is handled the same way.
                    if (sumt != 0) PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, sumt);
                    else PDFReport.r[2].adat[3] = "";
                    if (sumk != 0) PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, sumk);
                    else PDFReport.r[2].adat[4] = "";
                    PDFReport.r[2].adat[6] = "";
                    PDFReport.r[2].adat[5] = "";
                    PDFReport.TablazatSorRajzol(2, false);

                    // The report is finalized before saving. kellsave is set so that pdfSave
                    // writes the file and fills the byte buffer.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] PDFFilebyte5 = new byte[1];
                    PDFReport.pdfSave(ref PDFFilebyte5);

                    // The file name is read again after saving, so the caller gets the name the
                    // report actually used.
                    par.pdffilename = PDFReport.fname;
                }

                if (par.output == 1)
                {
                    // For CSV output the collected lines are saved here. An output value other
                    // than 0 or 1 saves no file.
                    csv.Save();
                }

                return bresult && !bbreak;
            }
            catch (Exception)
            {
                // Any failure during querying, rendering or saving ends the listing with false.
                return false;
            }
        }
    }
}
