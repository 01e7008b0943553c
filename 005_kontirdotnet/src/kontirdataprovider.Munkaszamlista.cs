/*
 * Produces the munkaszámlista report for one period, either as a PDF (output 0) or as a CSV file
 * (output 1). Munkaszamlista1 runs the SQL text built by Munkaszamlista1Sql to load posting rows
 * and reads the period's szamlatukor accounts. For each account it sums the row values matched on
 * t and k into an arnyekossz list. It then walks that list inside a cancellable progress dialog,
 * writing account header rows, their breakdowns through the PdfReszletes* helpers and
 * CsvReszletes, and item lines, while building the grand totals sumt and sumk. After the dialog it
 * saves the CSV, or draws the totals row and saves the PDF. CsvReszletes and PdfReszletes2Alszint
 * both split csoportszempont.display on '-' to choose one to three grouping levels.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data.Entity;

namespace kontirdotnet
{
    // <summary>
    // kontíros dataprovider
    // </summary>
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Position counter for the name-lookup callbacks in Munkaszamlista1. It is set to 0 before
        /// a query result is enumerated and incremented once per returned string, so a callback
        /// sees 1 for the first row, 2 for the second, and so on.
        /// </summary>
        private int idx;
        /// <summary>
        /// CSV fejléc készítése
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletesFejlec(csvcreate csv, int oszi, string osziname)
        {
            // Writes six labels into row 1. The post-increment moves one column per cell, so with
            // oszi 6 the caller's label lands in column 6 and TARTOZIK through TARTOZOM EGYENL.
            // fill columns 7 to 11. oszi is a value parameter, so the caller's own counter does
            // not move.
            csv.WriteCell(1, oszi++, osziname, csvCellState.texString);
            csv.WriteCell(1, oszi++, "TARTOZIK", csvCellState.texString);
            csv.WriteCell(1, oszi++, "KOVETEL", csvCellState.texString);
            csv.WriteCell(1, oszi++, "TART.EGYENLEG", csvCellState.texString);
            csv.WriteCell(1, oszi++, "KOV.EGYENLEG", csvCellState.texString);
            csv.WriteCell(1, oszi++, "TARTOZOM EGYENL.", csvCellState.texString);
        }

        /// <summary>
        /// CSV részletes
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes(kontirdataEntities _wkdc, csvcreate csv, Listaparams par, string sql, String f01, int oszi)
        {
            // Passes datumtol, datumig, idoszak_azonosito and the account f01 as the four
            // positional query parameters and materialises the result. It then keeps in memory
            // only the rows where f01 appears as t or as k. A row with f01 on both sides is kept
            // once, because FindAll tests each row once.
            List<munkaszamlistaclass> sorok = _wkdc.Database.SqlQuery<munkaszamlistaclass>(sql, par.datumtol, par.datumig, par.idoszak_azonosito, f01).ToList().FindAll(s => s.t == f01 || s.k == f01);

            // <csoportosítás szintjei>
            String[] realcsoport = par.csoportszempont.display.Split('-');
            // Split always yields at least one element, so a display without '-' gives 1. For
            // example, "Munkahely - Feladó hely" gives 2 parts. Four or more parts match none of
            // the three calls below and write nothing.
            int csoportdb = realcsoport.Count();

            // -ra bontjuk és annak megfelelően dolgozunk 1,2,3 szinttel
            if (csoportdb == 1) CsvReszletes1szint(_wkdc, csv, par, sorok, realcsoport.First().Trim(), f01, oszi);
            // Each level name is trimmed before it is passed on, so any spaces around the '-'
            // separators do not take part in later comparisons.
            if (csoportdb == 2) CsvReszletes2szint(_wkdc, csv, par, sorok, realcsoport[0].Trim(), realcsoport[1].Trim(), f01, oszi);
            if (csoportdb == 3) CsvReszletes3szint(_wkdc, csv, par, sorok, realcsoport[0].Trim(), realcsoport[1].Trim(), realcsoport[2].Trim(), f01, oszi);
        }

        /// <summary>
        /// Munkaszámlista szumma
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Munkaszamlista1(ref Listaparams parx)
        {
            // Any exception raised by this method's own statements reaches the catch at the end,
            // which returns false without rethrowing. The caller sees failure only through the
            // return value.
            try
            {
                // <változók>
                Listaparams par = parx;
                // Set by the progress worker when the user cancels. The final return combines it
                // with res, so a cancelled run reports false.
                bool bbreak = false;
                // Context opened with ConnString. It is used both before the dialog and inside the
                // worker callback for the per-account queries.
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool res = true;
                // Period text for the PDF header, looked up from the period id before any field of
                // the parameters is changed.
                string idoszaktext = GetIdoszakParam((int)parx.idoszak_azonosito);
                // </változók>

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                // output 0 sets up the PDF. The headers are filled first, then the report's file
                // name is copied into par.pdffilename, then entry 1 of PDFReport.r gets the fonts,
                // columns and alignments used by the later TablazatSorRajzol(1, ...) calls.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idoszaktext);
                    par.pdffilename = PDFReport.fname;

                    // <a riport formázása>
                    int fontmeret = 0;
                    // pdfoldaltip 0 selects font size 8 and any other value selects 9. The same
                    // size is used for the column headers.
                    if (par.pdfoldaltip == 0)
                        fontmeret = 8;
                    else
                        fontmeret = 9;

                    // Header rows use fejfontstyle 2 while body rows start at fontstyle 0. The
                    // totals row at the end switches fontstyle to 2.
                    PDFReport.r[1].fontsize = fontmeret;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = fontmeret;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecalavonal = true;
                    // Seven columns, matching indexes 0 to 6 of the fejlecadat, szelesseg,
                    // igazitas and adat arrays filled below.
                    PDFReport.r[1].oszlopokszama = 7;

                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].fejlecadat[1] = "Megnevezés";
                    PDFReport.r[1].fejlecadat[2] = "TARTOZIK";
                    PDFReport.r[1].fejlecadat[3] = "KÖVETEL";
                    PDFReport.r[1].fejlecadat[4] = "TART.EGYENLEG";
                    PDFReport.r[1].fejlecadat[5] = "KÖVETELŐS EGYENLEG";
                    PDFReport.r[1].fejlecadat[6] = "TARTOZOM EGYENL.";

                    // The widths add up to 2 + 10 + 28 + 4 × 15 = 100, the same value as
                    // tablaszelesseg set above.
                    PDFReport.r[1].szelesseg[0] = 2;
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].szelesseg[2] = 28;
                    PDFReport.r[1].szelesseg[3] = 15;
                    PDFReport.r[1].szelesseg[4] = 15;
                    PDFReport.r[1].szelesseg[5] = 15;
                    PDFReport.r[1].szelesseg[6] = 15;

                    // Only the four amount columns, 3 to 6, get alignment 2. Columns 0 to 2 keep
                    // the report's default.
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    // </a riport formázása>

                }

                // csv létrehozása
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                // output 1 sets up the CSV. The file name comes from csvcreate, and the seven
                // header cells are written before any data row.
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;

                    // fejléc CSV file-ba írása
                    short o = 1;
                    // Cells are numbered from 1, so o runs from 1 to 7. The leading empty cell
                    // lines up with the f00 value written in column 1 of the account rows.
                    csv.Cellamodi(o++, "", csvCellState.texString);
                    csv.Cellamodi(o++, "Megnevezés", csvCellState.texString);
                    csv.Cellamodi(o++, "TARTOZIK", csvCellState.texString);
                    csv.Cellamodi(o++, "KÖVETEL", csvCellState.texString);
                    csv.Cellamodi(o++, "TART.EGYENLEG", csvCellState.texString);
                    csv.Cellamodi(o++, "KÖV.EGYENLEG", csvCellState.texString);
                    csv.Cellamodi(o++, "TARTOZOM EGYENL.", csvCellState.texString);
                    csv.Write(true);
                }

                // Two SQL texts are built from the same par. sql, with teljes true, loads the rows
                // summed here. sql1, with teljes false, is handed to the PDF and CSV breakdown
                // helpers. par.teljes is left false afterwards.
                par.teljes = true;
                string sql = Munkaszamlista1Sql(par);
                par.teljes = false;
                string sql1 = Munkaszamlista1Sql(par);
                bool b1 = true;
                // Posting rows for the period, bound to datumtol, datumig and idoszak_azonosito.
                // All later account totals and tipus 1 item lines are taken from this list in
                // memory.
                List<munkaszamlistaclass> rows = _wkdc.Database.SqlQuery<munkaszamlistaclass>(sql, par.datumtol, par.datumig, par.idoszak_azonosito).ToList();

                List<arnyekossz> lsz = new List<arnyekossz>();
                // The period's accounts, loaded once. The filter below removes account 499999
                // before any totals are built, so that account never appears in the report.
                List<szamlatukor> t = _wkdc.szamlatukor.Where(x => x.idoszak_azonosito == par.idoszak_azonosito).ToList();

                t = t.Where(x => !(
                    x.f01 == "499999"
                    )).ToList();

                // One arnyekossz per remaining account. Its descriptive fields are copied from
                // szamlatukor, and both totals start at 0 before the rows are summed into them.
                foreach (szamlatukor item in t)
                {
                    arnyekossz ar = new arnyekossz();
                    ar.egyenleg = item.egyenleg;
                    ar.f00 = item.f00;
                    ar.f01 = item.f01;
                    ar.f02 = item.f02;
                    ar.hasznalt = item.hasznalt;
                    ar.idegen = item.idegen;
                    ar.tartozik = 0;
                    ar.kovetel = 0;

                    // For f00 "G" accounts the sides are swapped: rows with the account as k add
                    // to tartozik, and rows with it as t add to kovetel. For example, a row with t
                    // "311", k "911" and ertek 1000 adds 1000 to tartozik of a non-"G" account
                    // 311. For 911 it adds 1000 to kovetel, or to tartozik if 911 is "G". A null
                    // ertek counts as 0, and each FindAll scans the whole row list.
                    if (item.f00 == "G")
                    {
                        var findK = rows.FindAll(x => x.k == item.f01);
                        foreach (munkaszamlistaclass t1 in findK)
                            ar.tartozik = ar.tartozik + (t1.ertek ?? 0);

                        var findT = rows.FindAll(x => x.t == item.f01);
                        foreach (munkaszamlistaclass t1 in findT)
                            ar.kovetel = ar.kovetel + (t1.ertek ?? 0);
                    }
                    else
                    {
                        // For any other f00, rows with the account as t add to tartozik and rows
                        // with it as k add to kovetel.
                        var findt = rows.FindAll(x => x.t == item.f01);
                        foreach (munkaszamlistaclass t1 in findt)
                            ar.tartozik = ar.tartozik + (t1.ertek ?? 0);

                        var findk = rows.FindAll(x => x.k == item.f01);
                        foreach (munkaszamlistaclass t1 in findk)
                            ar.kovetel = ar.kovetel + (t1.ertek ?? 0);
                    }

                    // With nemnulla set, only accounts whose tartozik or kovetel ended non-zero
                    // are listed. An account whose rows sum to 0 on both sides is dropped even if
                    // it had rows.
                    if (par.nemnulla == true)
                    {
                        if ((ar.kovetel != 0) || (ar.tartozik != 0))
                            lsz.Add(ar);
                    }
                    else
                        lsz.Add(ar);
                }

                // Grand totals built up by the worker and printed as the last PDF row. How each
                // account contributes depends on tipus and on the grouping, as shown below.
                decimal sumt = 0;
                decimal sumk = 0;

                // jx is the number of listed accounts, and ix is the 1-based count of those
                // handled so far. Both are used only for the progress text. With an empty list the
                // loop body never runs.
                ObservableCollection<arnyekossz> observable = new ObservableCollection<arnyekossz>(lsz);
                int jx = observable.Count();
                int ix = 0;

                // ProgressDialog
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Lista feldolgozás", (bw, we) =>
                {
                    // <observablecollection>
                    foreach (arnyekossz atadat in observable)
                    {
                        // Checked once per account, before any output for it, so a cancel stops
                        // between accounts. bbreak makes the method return false.
                        if (bw.CancellationPending == true)
                        {
                            we.Cancel = true;
                            bbreak = true;
                            break;
                        }

                        // ix is advanced before the following line skips accounts whose f01 starts
                        // with "90", so skipped accounts still move the progress counter.
                        ix++;
                        // a pdfprgbar lépteti 
                        bw.ReportProgress((100 / jx) * (ix), ix + ". sor/" + jx.ToString() + ". sor");

                        // fejlec tecknő kiszűrése
                        if (atadat.f01.StartsWith("90")) continue;

                        // nevek kiszedése: tartozik
                        string wsqlt;
                        // tipus 2 orders the Tartozik (analitikus) name query by [kf012], and
                        // other tipus values order it by [tf012]. Both ask Munkaszamlista1Sql for
                        // a non-teljes tipus 2 query that carries over nemnulla, pdfoldaltip and
                        // tartalomjegyzék from par.
                        if (par.tipus == 2)
                        {
                            wsqlt = Munkaszamlista1Sql(new Listaparams
                            {
                                csoportszempont = new munkaszamlistacsoportositas { display = "Tartozik (analitikus)", orderbyteljes = "[kf012]" },
                                rendezes_tipusa = "Tartozik (analitikus)",
                                teljes = false,
                                komplex_idoszak = false,
                                nemnulla = par.nemnulla,
                                tipus = 2,
                                soriras = false,
                                pdffilename = "",
                                pdfoldaltip = par.pdfoldaltip,
                                tartalomjegyzék = par.tartalomjegyzék
                            });
                        }
                        else
                        {
                            wsqlt = Munkaszamlista1Sql(new Listaparams
                            {
                                csoportszempont = new munkaszamlistacsoportositas { display = "Tartozik (analitikus)", orderbyteljes = "[tf012]" },
                                rendezes_tipusa = "Tartozik (analitikus)",
                                teljes = false,
                                komplex_idoszak = false,
                                nemnulla = par.nemnulla,
                                tipus = 2,
                                soriras = false,
                                pdffilename = "",
                                pdfoldaltip = par.pdfoldaltip,
                                tartalomjegyzék = par.tartalomjegyzék
                            });

                        }

                        // Builds an exclusion list from the nem* flags. For example, with nemtf00
                        // and nems00 set, the text grows to "'K','S',", loses its trailing comma
                        // and becomes " and f00 not in ('K','S')". With no flag set it stays empty
                        // and adds no condition.
                        string wftip = "";
                        if (par.nemtf00 == true) wftip = wftip + "'K',";
                        if (par.nemtg00 == true) wftip = wftip + "'C',";
                        if (par.nems00 == true) wftip = wftip + "'S',";
                        if (par.neml00 == true) wftip = wftip + "'L',";
                        if (par.nemf00 == true) wftip = wftip + "'F',";
                        if (par.nemkf00 == true) wftip = wftip + "'X',";
                        if (wftip != "")
                        {
                            char[] charsToTrim = { ',' };
                            wftip = wftip.TrimEnd(charsToTrim);
                            wftip = " and f00 not in (" + wftip + ")";
                        }

                        // Wraps the query, numbers its rows by kf012 ascending (pr) and descending
                        // (pl), and keeps rows that have a kf012, have f00 'T' and pass the
                        // exclusions. Only pr = 1 or pl = 1 is returned, so the first and last
                        // row: at most two rows, or one when a single row qualifies.
                        string wsqlt1 = "select * from (" +
                                            "select *, " +
                                            "pr = ROW_NUMBER() OVER(ORDER BY kf012), " +
                                            "pl = ROW_NUMBER() OVER(ORDER BY kf012 desc) from(" + wsqlt +
                                            ") t2 where kf012 is not null and f00 = 'T'" + wftip +
                                            ") t1 where (pr = 1 or pl = 1)";

                        // found records whether a name lookup ran for this account, so the Követel
                        // side lookup below runs only when the Tartozik side did not.
                        bool found = false;
                        if (atadat.tartozik != atadat.tartozik)
                        {
                            this.idx = 0;
                            _wkdc.Database.SqlQuery<String>(wsqlt1, par.datumtol, par.datumig, par.idoszak_azonosito).ToList().ForEach(k =>
                            {
                                this.idx++;

                                if (this.idx == 1 && atadat.f00 == "T") atadat.mnev = k;
                                if (this.idx == 2 && atadat.f00 == "H") atadat.hnev = k;
                                if (this.idx == 3 && atadat.f00 == "V") atadat.vnev = k;

                                if (this.idx == 2 && atadat.f00 == "K") atadat.mnev = k;
                                if (this.idx == 3 && atadat.f00 == "L") atadat.hnev = k;
                                if (this.idx == 1 && atadat.f00 == "F") atadat.vnev = k;

                                if (this.idx == 2 && atadat.f00 == "X") atadat.mnev = k;
                                if (this.idx == 3 && atadat.f00 == "Y") atadat.hnev = k;
                                if (this.idx == 1 && atadat.f00 == "Z") atadat.vnev = k;

                            });
                            atadat.mleiras = (from z in _wkdc.szamlatukor where z.f00 == "T" && z.f01 == atadat.tf012 select z.f02).FirstOrDefault();
                            atadat.hleiras = (from z in _wkdc.szamlatukor where z.f00 == "H" && z.f01 == atadat.kf012 select z.f02).FirstOrDefault();
                            atadat.vleiras = "";
                            found = true;

                        }


                        // nevek kiszedése: követel
                        if (par.tipus == 2)
                        {
                            // Same query shape for the Követel (analitikus) side, again ordered by
                            // [kf012] for tipus 2 and by [tf012] otherwise.
                            wsqlt = Munkaszamlista1Sql(new Listaparams
                            {
                                csoportszempont = new munkaszamlistacsoportositas { display = "Követel (analitikus)", orderbyteljes = "[kf012]" },
                                rendezes_tipusa = "Követel (analitikus)",
                                teljes = false,
                                komplex_idoszak = false,
                                nemnulla = par.nemnulla,
                                tipus = 2,
                                soriras = false,
                                pdffilename = "",
                                pdfoldaltip = par.pdfoldaltip,
                                tartalomjegyzék = par.tartalomjegyzék
                            });
                        }
                        else
                        {
                            wsqlt = Munkaszamlista1Sql(new Listaparams
                            {
                                csoportszempont = new munkaszamlistacsoportositas { display = "Követel (analitikus)", orderbyteljes = "[tf012]" },
                                rendezes_tipusa = "Követel (analitikus)",
                                teljes = false,
                                komplex_idoszak = false,
                                nemnulla = par.nemnulla,
                                tipus = 2,
                                soriras = false,
                                pdffilename = "",
                                pdfoldaltip = par.pdfoldaltip,
                                tartalomjegyzék = par.tartalomjegyzék
                            });

                        }

                        // The exclusion text is rebuilt from scratch with the same flags, so it
                        // matches the one used for the Tartozik side.
                        wftip = "";
                        if (par.nemtf00 == true) wftip = wftip + "'K',";
                        if (par.nemtg00 == true) wftip = wftip + "'C',";
                        if (par.nems00 == true) wftip = wftip + "'S',";
                        if (par.neml00 == true) wftip = wftip + "'L',";
                        if (par.nemf00 == true) wftip = wftip + "'F',";
                        if (par.nemkf00 == true) wftip = wftip + "'X',";
                        if (wftip != "")
                        {
                            char[] charsToTrim = { ',' };
                            wftip = wftip.TrimEnd(charsToTrim);
                            wftip = " and f00 not in (" + wftip + ")";
                        }

                        // Same first-and-last wrapper as above, restricted here to f00 'K'.
                        wsqlt1 = "select * from (" +
                                            "select *, " +
                                            "pr = ROW_NUMBER() OVER(ORDER BY kf012), " +
                                            "pl = ROW_NUMBER() OVER(ORDER BY kf012 desc) from(" + wsqlt +
                                            ") t2 where kf012 is not null and f00 = 'K'" + wftip +
                                            ") t1 where (pr = 1 or pl = 1)";

                        if (found == false)
                        {
                            if (atadat.kovetel != atadat.kovetel)
                            {
                                this.idx = 0;
                                _wkdc.Database.SqlQuery<string>(wsqlt1, par.datumtol, par.datumig, par.idoszak_azonosito).ToList().ForEach(k =>
                                {
                                    this.idx++;

                                    if (this.idx == 1 && atadat.f00 == "K") atadat.mnev = k;
                                    if (this.idx == 2 && atadat.f00 == "L") atadat.hnev = k;
                                    if (this.idx == 3 && atadat.f00 == "F") atadat.vnev = k;

                                    if (this.idx == 2 && atadat.f00 == "T") atadat.mnev = k;
                                    if (this.idx == 3 && atadat.f00 == "H") atadat.hnev = k;
                                    if (this.idx == 1 && atadat.f00 == "V") atadat.vnev = k;

                                    if (this.idx == 2 && atadat.f00 == "X") atadat.mnev = k;
                                    if (this.idx == 3 && atadat.f00 == "Y") atadat.hnev = k;
                                    if (this.idx == 1 && atadat.f00 == "Z") atadat.vnev = k;

                                });
                                atadat.mleiras = (from z in _wkdc.szamlatukor where z.f00 == "K" && z.f01 == atadat.kf012 select z.f02).FirstOrDefault();
                                atadat.hleiras = (from z in _wkdc.szamlatukor where z.f00 == "H" && z.f01 == atadat.tf012 select z.f02).FirstOrDefault();
                                atadat.vleiras = "";
                            }
                        }

                        // tipus 1 lists individual items further down instead of an account header
                        // with a breakdown. Every other tipus reaches this header block.
                        if (par.tipus != 1)
                        {
                            // fejléc kiírása
                            if (par.output == 0)
                            {
                                // For the Főkönyvi szám (forgalmas) grouping nothing is drawn
                                // here. The account's totals are still added, and its summary row
                                // is drawn at the end of the tipus 2/4 block. Any other grouping
                                // draws the account header, then its breakdown built from sql1.
                                if (par.csoportszempont.display != "Főkönyvi szám (forgalmas)")
                                {
                                    PdfReszletesFejlec(_wkdc, PDFReport, par, atadat.f00, atadat.f01, atadat.f02);
                                    // a számla bontása a csoportosítási szempont(ok) szerint
                                    PdfReszletes(_wkdc, PDFReport, par, sql1, atadat.f01);
                                    sumt = sumt + (atadat.tartozik ?? 0);
                                    sumk = sumk + (atadat.kovetel ?? 0);
                                }
                                else
                                {
                                    sumt = sumt + (atadat.tartozik ?? 0);
                                    sumk = sumk + (atadat.kovetel ?? 0);
                                }
                            }
                            else
                            {
                                // fejléc CSV file kiírása
                                csv.Cellamodi(1, atadat.f00, csvCellState.texString);
                                // Columns 1 to 5 of the account row: f00, f01, f02, then tartozik
                                // and kovetel formatted with prgvar.numformat. The row is emitted
                                // by one of the Write calls below.
                                csv.Cellamodi(2, atadat.f01, csvCellState.texString);
                                csv.Cellamodi(3, atadat.f02, csvCellState.texString);
                                csv.Cellamodi(4, string.Format(prgvar.numformat, atadat.tartozik), csvCellState.texDecimal);
                                csv.Cellamodi(5, string.Format(prgvar.numformat, atadat.kovetel), csvCellState.texDecimal);

                                // szumma csv-be
                                if (par.csoportszempont.display == "Főkönyvi szám (forgalmas)")
                                {
                                    // In the forgalmas grouping, only accounts with movement on
                                    // either side produce a CSV row and add to the totals. An
                                    // account with both totals 0 writes nothing here.
                                    if (atadat.tartozik != 0 || atadat.kovetel != 0)
                                    {
                                        if (par.tipus == 1)
                                        {
                                            csv.Cellamodi(6, string.Format(prgvar.numformat, atadat.tartozik), csvCellState.texDecimal);
                                            csv.Cellamodi(7, string.Format(prgvar.numformat, atadat.kovetel), csvCellState.texDecimal);

                                        }
                                        csv.Write();
                                        sumt = sumt + (atadat.tartozik ?? 0);
                                        sumk = sumk + (atadat.kovetel ?? 0);
                                    }
                                }
                                else
                                {
                                    // a számla sora, alatta a bontása a csoportosítási szempont(ok) szerint
                                    csv.Write(false);
                                    // Writes the account row, then its breakdown starting at
                                    // column 6, next to the five account columns. The cells are
                                    // then cleared before the next account.
                                    CsvReszletes(_wkdc, csv, par, sql1, atadat.f01, 6);
                                    csv.Clear();
                                    sumt = sumt + (atadat.tartozik ?? 0);
                                    sumk = sumk + (atadat.kovetel ?? 0);
                                }
                            }
                        }

                        // sorszámolás
                        if (par.tipus == 1)
                        {
                            string wsqlr;
                            // tipus 1 lists the account's items. Rows with the account as t are
                            // listed when its tartozik is positive, and rows with it as k when its
                            // kovetel is positive. Each side is numbered from 1. A total of 0,
                            // below 0 or null lists no items on that side.
                            if (atadat.tartozik > 0) // T (a tartozik oldal, mint a K ág lent)
                            {
                                if (atadat.tartozik != 0 && atadat.tartozik != atadat.tartozik) // T
                                {
                                    wsqlr = Munkaszamlista1Sql(new Listaparams
                                    {
                                        csoportszempont = new munkaszamlistacsoportositas { display = "Tartozik (analitikus)", orderbyteljes = "[kf012]" },
                                        rendezes_tipusa = "Tartozik (analitikus)",
                                        teljes = false,
                                        komplex_idoszak = false,
                                        nemnulla = par.nemnulla,
                                        tipus = 2,
                                        soriras = false,
                                        pdffilename = "",
                                        pdfoldaltip = par.pdfoldaltip,
                                        tartalomjegyzék = par.tartalomjegyzék
                                    });
                                }
                                else
                                {
                                    wsqlt = Munkaszamlista1Sql(new Listaparams
                                    {
                                        csoportszempont = new munkaszamlistacsoportositas { display = "Tartozik (analitikus)", orderbyteljes = "[kf012]" },
                                        rendezes_tipusa = "Tartozik (analitikus)",
                                        teljes = false,
                                        komplex_idoszak = false,
                                        nemnulla = par.nemnulla,
                                        tipus = 2,
                                        soriras = false,
                                        pdffilename = "",
                                        pdfoldaltip = par.pdfoldaltip,
                                        tartalomjegyzék = par.tartalomjegyzék
                                    });
                                }


                                // a számla tartozik oldali tételei (a lista szűrőivel lekérdezett sorokból)
                                List<munkaszamlistaclass> r1 = rows.FindAll(x => x.t == atadat.f01);
                                // Items come from the rows list already in memory, in query order.
                                // Nothing is queried again here.
                                if (r1.Count > 0)
                                {
                                    int sorsz = 1;
                                    foreach (munkaszamlistaclass munkaszamlistaclass in r1)
                                    {
                                        // The PDF line is drawn only for output 0. The CSV cells
                                        // are set either way but written only for output 1. Column
                                        // 3 gets ertek and column 4 the running item number.
                                        if (par.output == 0) PdfReszletesSummaSor(_wkdc, "T", PDFReport, atadat.f01, munkaszamlistaclass.bsz, false, munkaszamlistaclass.ertek, 0);
                                        csv.Cellamodi(1, "T", csvCellState.texString);
                                        csv.Cellamodi(2, atadat.f01, csvCellState.texString);
                                        csv.Cellamodi(3, string.Format(prgvar.numformat, munkaszamlistaclass.ertek), csvCellState.texDecimal);
                                        csv.Cellamodi(4, sorsz.ToString(), csvCellState.texInt);

                                        // For tipus 1, the totals are the sum of the listed item
                                        // values. For example, two items of 300 and 700 add 1000
                                        // to sumt. An item with a null ertek adds 0.
                                        sumt = sumt + (munkaszamlistaclass.ertek ?? 0);
                                        if (par.output == 1) csv.Write();
                                        sorsz = sorsz + 1;
                                    }
                                }
                            }
                            // Counterpart for the other side: rows with the account as k, written
                            // with "K" in column 1 and summed into sumk.
                            if (atadat.kovetel > 0) // K
                            {
                                if (atadat.kovetel != atadat.kovetel) // K
                                {
                                    wsqlt = Munkaszamlista1Sql(new Listaparams
                                    {
                                        csoportszempont = new munkaszamlistacsoportositas { display = "Követel (analitikus)", orderbyteljes = "[tf012]" },
                                        rendezes_tipusa = "Követel (analitikus)",
                                        teljes = false,
                                        komplex_idoszak = false,
                                        nemnulla = par.nemnulla,
                                        tipus = 2,
                                        soriras = false,
                                        pdffilename = "",
                                        pdfoldaltip = par.pdfoldaltip,
                                        tartalomjegyzék = par.tartalomjegyzék
                                    });
                                }
                                else
                                {
                                    wsqlt = Munkaszamlista1Sql(new Listaparams
                                    {
                                        csoportszempont = new munkaszamlistacsoportositas { display = "Követel (analitikus)", orderbyteljes = "[tf012]" },
                                        rendezes_tipusa = "Követel (analitikus)",
                                        teljes = false,
                                        komplex_idoszak = false,
                                        nemnulla = par.nemnulla,
                                        tipus = 2,
                                        soriras = false,
                                        pdffilename = "",
                                        pdfoldaltip = par.pdfoldaltip,
                                        tartalomjegyzék = par.tartalomjegyzék
                                    });
                                }

                                // a számla követel oldali tételei (a lista szűrőivel lekérdezett sorokból)
                                List<munkaszamlistaclass> r1 = rows.FindAll(x => x.k == atadat.f01);
                                if (r1.Count > 0)
                                {
                                    int sorsz = 1;
                                    foreach (munkaszamlistaclass munkaszamlistaclass in r1)
                                    {
                                        // Here the value goes in the last argument and 0 in the
                                        // one before it, the reverse of the "T" call above.
                                        if (par.output == 0) PdfReszletesSummaSor(_wkdc, "K", PDFReport, atadat.f01, munkaszamlistaclass.bsz, false, 0, munkaszamlistaclass.ertek);
                                        csv.Cellamodi(1, "K", csvCellState.texString);
                                        csv.Cellamodi(2, atadat.f01, csvCellState.texString);
                                        csv.Cellamodi(3, string.Format(prgvar.numformat, munkaszamlistaclass.ertek), csvCellState.texDecimal);
                                        csv.Cellamodi(4, sorsz.ToString(), csvCellState.texInt);
                                        sumk = sumk + (munkaszamlistaclass.ertek ?? 0);

                                        if (par.output == 1) csv.Write();
                                        sorsz = sorsz + 1;
                                    }
                                }
                            }
                        }

                        // kinyitjuk a csoportosotat
                        if ((par.tipus == 2) || (par.tipus == 4))
                        {
                            // For groupings other than forgalmas, each account's own breakdown
                            // rows are fetched with a query filtered to that account, then checked
                            // against the grouping levels.
                            if (par.csoportszempont.display != "Főkönyvi szám (forgalmas)")
                            {
                                // The clause appended below uses f00 'L' when bstr is true and wpf
                                // otherwise, so with these starting values it filters on f00 'F'.
                                string wpf = "F";
                                bool bstr = false;
                                int frindex = 0;

                                // Base query ordered by [f012] with tipus 1. The ' and ...'
                                // clauses appended below require the returned text to end inside a
                                // WHERE condition.
                                wsqlt = Munkaszamlista1Sql(new Listaparams
                                {
                                    csoportszempont = new munkaszamlistacsoportositas { display = par.csoportszempont.display, orderbyteljes = "[f012]" },
                                    rendezes_tipusa = "Főkönyvi szám (forgalmas)",
                                    komplex_idoszak = false,
                                    teljes = false,
                                    nemnulla = par.nemnulla,
                                    tipus = 1,
                                    pdfoldaltip = 0,
                                    tartalomjegyzék = true,
                                    soriras = false,
                                    pdffilename = ""
                                });

                                if (bstr == true)
                                    wsqlt = wsqlt + " and f00='L' and f01 = @p3"; else wsqlt = wsqlt + " and f00='" + wpf + "' and f01 = @p3";

                                // Accounts with both totals 0 fetch rows that have a tf012 but no
                                // kf012. Any other account fetches rows with a kf012 but no tf012.
                                // A null total compares unequal to 0, so it takes the second
                                // branch.
                                if ((atadat.tartozik == 0) && (atadat.kovetel == 0))
                                    wsqlt = wsqlt + " and kf012 is null and tf012 is not null";
                                else
                                    wsqlt = wsqlt + " and tf012 is null and kf012 is not null";

                                // Entity Framework binds the four arguments to @p0 through @p3 in
                                // order, so @p3 is atadat.f01.
                                _wkdc.Database.SqlQuery<munkaszamlistaclass>(wsqlt, par.datumtol, par.datumig, par.idoszak_azonosito, atadat.f01).ToList().ForEach(z =>
                                {
                                    // found is reset for each breakdown row. It becomes true when
                                    // the row is covered by a grouping level, and only rows left
                                    // false reach the output code below.
                                    found = false;

                                    // <csoport általi bontás>
                                    String[] realcsoport = par.csoportszempont.display.Split('-');
                                    int csoportdb = realcsoport.Count();
                                    // With a single level no check runs and no row is marked
                                    // found. With several levels, each level name is compared with
                                    // atadat.gcim. The whole-number prefix of z.f01 before its
                                    // first '.' is also matched against MN, HN or VN, chosen by
                                    // gcim.
                                    if (csoportdb > 1)
                                    {
                                        int i = 0;
                                        while (i < csoportdb)
                                        {
                                            // azonos bontás?
                                            if (realcsoport[i] == atadat.gcim)
                                            {
                                                found = true;

                                            }
                                            if (found == false)
                                            {
                                                // fejléc levágása
                                                int sz = z.f01.IndexOf(".");
                                                if (sz >= 0)
                                                {
                                                    // For example, z.f01 "012.34" gives z1 12, which is
                                                    // compared as "12", so leading zeros are dropped. A
                                                    // prefix that is not a whole number makes
                                                    // Convert.ToInt32 throw. An f01 without '.' is never
                                                    // matched this way.
                                                    int z1 = Convert.ToInt32(z.f01.Substring(0, sz));
                                                    switch (atadat.gcim)
                                                    {
                                                        case "Munkahely":
                                                            {
                                                                if (MN == z1.ToString()) found = true;
                                                                break;
                                                            }
                                                        case "Feladó hely":
                                                            {
                                                                if (HN == z1.ToString()) found = true;
                                                                break;
                                                            }
                                                        case "Vezetési hely":
                                                            {
                                                                if (VN == z1.ToString()) found = true;
                                                                break;
                                                            }
                                                    }
                                                }
                                            }
                                            i++;
                                        }
                                    }
                                    // </csoport általi bontás>

                                    if (found == false)
                                    {
                                        if (par.output == 0)
                                        {
                                            if (bstr == true) wpf = "L"; else wpf = "F";

                                            frindex++;
                                            // ez csak tájékoztató jellegű adatokat tartalamaz 
                                            if ((atadat.d6 == null) && (atadat.kovetel == 0)) PdfReszletesSummaSor(_wkdc, "szov edit", PDFReport, z.f01, z.f02, true, 0, 0);
                                            if ((atadat.d6 != null) && (atadat.kovetel == 0)) PdfReszletesSummaSor(_wkdc, "szov edit", PDFReport, z.f01, z.f02, true, z.ertek, 0);
                                            if ((atadat.d6 == null) && (atadat.kovetel != 0)) PdfReszletesSummaSor(_wkdc, "szov edit", PDFReport, z.f01, z.f02, true, 0, z.ertek);
                                        }
                                        else
                                        {
                                            // When kovetel is 0, the row value goes to column 4
                                            // and "0" to column 5. Otherwise the value goes to
                                            // column 5 and column 4 gets "0".
                                            if (atadat.kovetel == 0)
                                            {
                                                // fejléc CSV file kiírása
                                                csv.Cellamodi(1, atadat.f00, csvCellState.texString);
                                                csv.Cellamodi(2, z.f01, csvCellState.texString);
                                                csv.Cellamodi(3, z.f02, csvCellState.texString);
                                                csv.Cellamodi(4, string.Format(prgvar.numformat, z.ertek), csvCellState.texDecimal);
                                                csv.Cellamodi(5, "0", csvCellState.texDecimal);
                                            }
                                            else
                                            {
                                                // fejléc CSV file kiírása
                                                csv.Cellamodi(1, atadat.f00, csvCellState.texString);
                                                csv.Cellamodi(2, z.f01, csvCellState.texString);
                                                csv.Cellamodi(3, z.f02, csvCellState.texString);
                                                csv.Cellamodi(4, "0", csvCellState.texDecimal);
                                                csv.Cellamodi(5, string.Format(prgvar.numformat, z.ertek), csvCellState.texDecimal);
                                            }
                                            // szumma csv-be
                                            if (atadat.tartozik != 0 || atadat.kovetel != 0)
                                            {
                                                if (par.tipus == 1) csv.Write();
                                            }
                                        }
                                    }
                                });
                            }

                            // output 0 draws a closing block only for the forgalmas grouping.
                            // output 1 sets the account row's cells again after its breakdown.
                            if (par.output == 0)
                            {
                                // <alsó vonok a forgalmas szint kiiratása után, majd üres sor betevése>
                                if (par.csoportszempont.display == "Főkönyvi szám (forgalmas)")
                                {
                                    // Closing block for a forgalmas account: a rule, then a row
                                    // with only tartozik in adat 3 and kovetel in adat 4 (each
                                    // left blank when zero), then another rule and two line feeds.
                                    PDFReport.Vonalrajzol(0, 100);
                                    PDFReport.r[1].adat[0] = "";
                                    PDFReport.r[1].adat[1] = "";
                                    PDFReport.r[1].adat[2] = "";
                                    if ((float)atadat.tartozik != 0) PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, atadat.tartozik); else PDFReport.r[1].adat[3] = "";
                                    if ((float)atadat.kovetel != 0) PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, atadat.kovetel); else PDFReport.r[1].adat[4] = "";
                                    PDFReport.r[1].adat[6] = "";
                                    PDFReport.r[1].adat[5] = "";
                                    PDFReport.TablazatSorRajzol(1, false);
                                    PDFReport.Vonalrajzol(0, 100);
                                    PDFReport.Soremeles(2);
                                }
                                // </alsó vonok a forgalmas szint kiiratása után, majd üres sor betevése>
                            }
                            else
                            {
                                // fejléc CSV file kiírása
                                csv.Cellamodi(1, atadat.f00, csvCellState.texString);
                                // After the breakdown, the account row is written once more with
                                // its totals, but only if tartozik or kovetel is non-zero.
                                csv.Cellamodi(2, atadat.f01, csvCellState.texString);
                                csv.Cellamodi(3, atadat.f02, csvCellState.texString);
                                csv.Cellamodi(4, string.Format(prgvar.numformat, atadat.tartozik), csvCellState.texDecimal);
                                csv.Cellamodi(5, string.Format(prgvar.numformat, atadat.kovetel), csvCellState.texDecimal);

                                // szumma csv-be
                                if (atadat.tartozik != 0 || atadat.kovetel != 0)
                                {
                                    if (par.tipus == 1)
                                    {
                                        csv.Cellamodi(6, string.Format(prgvar.numformat, atadat.tartozik), csvCellState.texDecimal);
                                        csv.Cellamodi(7, string.Format(prgvar.numformat, atadat.kovetel), csvCellState.texDecimal);

                                    }
                                    csv.Write();
                                }
                            }
                        }
                        // Sets the progress to 100 with the current row count once each account is
                        // finished.
                        bw.ReportProgress(100, ix + ". sor/" + jx.ToString() + ". sor");
                    }
                    // </observablecollection>
                }, new ProgressDialog.ProgressDialogSettings(true, true, false));

                // <csv create>
                if (par.output == 1) 
                {
                    // Save runs after the dialog returns, whether or not the run was cancelled.
                    csv.Save();
                }
                // </csv create>

                // <record mentése pdf kimenet esetén>
                if (par.output == 0)
                {
                    // Totals row with fontstyle 2: sumt goes to adat 3 and sumk to adat 4, each
                    // left blank when 0.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[0] = "";
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = "";
                    if (sumt != 0) PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, sumt); else PDFReport.r[1].adat[3] = "";
                    if (sumk != 0) PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, sumk); else PDFReport.r[1].adat[4] = "";
                    PDFReport.r[1].adat[6] = "";
                    PDFReport.r[1].adat[5] = "";
                    PDFReport.TablazatSorRajzol(1, false);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bt = new byte[1];
                    PDFReport.pdfSave(ref bt);
                    // The file name is read again after pdfSave, so par.pdffilename ends with the
                    // name the report holds after saving.
                    par.pdffilename = PDFReport.fname;
                }
                // </record mentése pdf kimenet esetén>

                return res && !bbreak;
            }
            catch { return false; }
        }


        /// <summary>
        /// PDF részletes munkaszámlista fejléc és további alszintek.
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes2Alszint(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, List<munkaszamlistaclass> sorok, String mi, int r = 2)
        {
            // The indent in column 0 grows by 3 and column 2 shrinks by 3 for each level past 2,
            // so their sum stays 38. r 2 gives 0 and 38, r 3 gives 3 and 35, and r 4 gives 6 and
            // 32.
            PR.r[r].szelesseg[0] = ((r - 2) * 3);
            PR.r[r].szelesseg[2] = (38 - (r - 2) * 3);

            bool vonalas = true;
            List<int> klt = null;
            List<munkaszamlistaclass> sr = null;

			// mi picks the key column: MN groups by m01, HN by kh_kod and VN by kv_kod. If mi
			// matches none of them, klt stays null and nothing is drawn.
			PR.r[r].fejlecadat[1] = mi.UppercaseFirst();
			if (mi == MN) klt = sorok.Select(item => item.m01).Distinct().ToList();
			if (mi == HN) klt = sorok.Select(item => item.kh_kod).Distinct().ToList();
			if (mi == VN) klt = sorok.Select(item => item.kv_kod).Distinct().ToList();

			if (klt != null)
            {
                foreach (var item in klt)
                {
                    // Every key came from sorok, so sr has at least one row and First below does
                    // not throw.
                    if(mi == MN) sr = sorok.Where(x => x.m01 == item).ToList();
                    if(mi == HN) sr = sorok.Where(x => x.kh_kod == item).ToList();
                    if(mi == VN) sr = sorok.Where(x => x.kv_kod == item).ToList();

                    decimal tartozik = 0, kovetel = 0;
                    string mnev = string.Empty;
                    string mleiras = string.Empty;
                    var itt = sr.First();

                    if (itt != null)
                    {
                        // Name and description for this level: mnev and mleiras for MN, khnev and
                        // khleiras for HN, and kvnev and kvleiras otherwise. The description is
                        // cut to at most 30 characters.
                        mnev = mi == MN ? itt.mnev : mi == HN ? itt.khnev : itt.kvnev;
                        mleiras = mi == MN ? itt.mleiras : mi == HN ? itt.khleiras : itt.kvleiras;
                    }

                    PR.r[r].adat[1] = mnev;
                    PR.r[r].adat[2] = mleiras != null ? mleiras.Substring(0, Math.Min(30, mleiras.Length)) : string.Empty;

                    // Amount columns are filled only when strproc.Eleme_e accepts par.tipus with 2
                    // and 3. Otherwise the row shows just the name and description.
                    if (strproc.Eleme_e(par.tipus, 2, 3))
                    {
                        if (par.tipus == 2)
                        {
                            // tipus 2 sums rows whose t (for tartozik) or k (for kovetel) lies
                            // between fokonyviszamtol and fokonyviszamig, comparing only as many
                            // leading characters as each bound has. For example, with bounds "3"
                            // and "38", t "3811" passes ("3" ≥ "3", "38" ≤ "38") while "3911"
                            // fails ("39" > "38"). The tartozik sum also needs k non-null, and the
                            // kovetel sum needs t non-null.
                            tartozik = sr.Where(x => x.k != null && string.Compare(par.fokonyviszamtol, x.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(x.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(x => x.ertek) ?? 0;
                            kovetel = sr.Where(x => x.t != null && string.Compare(par.fokonyviszamtol, x.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(x.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(x => x.ertek) ?? 0;
                        }
                        else
                        {
                            // Any other accepted tipus shows the plain sum in both columns, so the
                            // balance below comes out as 0.
                            tartozik = sr.Sum(x => x.ertek) ?? 0;
                            kovetel = tartozik;
                        }

                        PR.r[r].adat[3] = string.Format(prgvar.numformat, tartozik);
                        PR.r[r].adat[4] = string.Format(prgvar.numformat, kovetel);

                        // The balance goes to column 5 when tartozik is at least kovetel. For
                        // example, 1500 and 400 give 1100 there with column 6 blank, while 400 and
                        // 1500 give 1100 in column 6. Equal sums show 0 in column 5.
                        if (tartozik >= kovetel)
                        {
                            PR.r[r].adat[5] = string.Format(prgvar.numformat, tartozik - kovetel);
                            PR.r[r].adat[6] = string.Empty;
                        }

                        else
                        {
                            PR.r[r].adat[5] = string.Empty;
                            PR.r[r].adat[6] = string.Format(prgvar.numformat, kovetel - tartozik);
                        }
                    }

                    PR.TablazatSorRajzol(r, vonalas);

                    // The row is drawn before vonalas changes, so at r 4 the first key still gets
                    // a line and later keys do not.
                    if (r == 4) vonalas = false;
                    String[] realcsoport = par.csoportszempont.display.Split('-');

                    // With more than two levels and r up to 3, the rows of this key are broken
                    // down again by level index 2 at r + 1. Otherwise the key ends with account
                    // detail for tipus 2 or journal detail for tipus 4, then a rule and two line
                    // feeds.
                    if (realcsoport.Count() > 2 && r <= 3)
                    {
                        PdfReszletes2Alszint(_wkdc, PR, par, sr, realcsoport[2].Trim(), r + 1);
                    }
                    else
                    {
                        if (par.tipus == 2) PdfReszletes2AlszintFokonyviszamok(_wkdc, PR, par, sr, r + 1);
                        if (par.tipus == 4) PdfReszletes2AlszintNaplo(_wkdc, PR, par, sr, r + 1);
                        PR.Vonalrajzol(0, 100);
                        PR.Soremeles(2);
                    }
                }
            }
        }
    }
}
