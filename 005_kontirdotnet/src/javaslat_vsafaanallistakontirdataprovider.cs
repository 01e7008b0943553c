/*
 * Builds a VAT analysis listing as a PDF report or as a CSV file, chosen by par.output (0 for PDF,
 * 1 for CSV). vsafaanallista runs one parameterized SQL query and keeps the rows in memory. For
 * PDF it rolls them up into one summary line per valnev and valap pair, and when par.reszletes is
 * set it calls vsafaanallistareszletes after each summary line to print that group's detail rows
 * into table 2 of the same PDFReport. Both outputs run their row loop inside a cancellable
 * progress dialog, and a cancel or an exception makes the method return false.
 */
using System;
using System.Data;
using System.Threading;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using kontirdotnet.ProgressDialog;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{
        /// <summary>
        /// Prints the detail rows of one summary group into table 2 of PDFReport. Rows are matched
        /// to aktsor by valnev, with null compared as an empty string, and by valap, which is the
        /// same key the caller groups by.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void vsafaanallistareszletes(TPDFReport PDFReport, ObservableCollection<vsafaanalclass> observable, Listaparams par, vsafaanalclass aktsor)
        {

            var alsorok = observable.Where(x => (x.valnev ?? string.Empty) == (aktsor.valnev ?? string.Empty) && x.valap == aktsor.valap).ToList();
            // Table 2 is set up only once per report: oszlopokszama stays 0 until this block sets
            // it to 9, so calls for later groups reuse the layout. The nine widths add up to 100
            // (2+8+18+28+2+12+6+12+12), matching tablaszelesseg.
            if (PDFReport.r[2].oszlopokszama == 0)
            {
                PDFReport.r[2].fejfontsize = 8;
                PDFReport.r[2].fontsize = 8;
                PDFReport.r[2].fejfontstyle = 0;
                PDFReport.r[2].fontstyle = 0;
                PDFReport.r[2].balmargo = 0;
                PDFReport.r[2].tablaszelesseg = 100;
                PDFReport.r[2].oszlopokszama = 9;
                PDFReport.r[2].fejlecadat[0] = "";
                PDFReport.r[2].szelesseg[0] = 2;
                PDFReport.r[2].fejlecadat[1] = "Dátum"; PDFReport.r[2].szelesseg[1] = 8;
                PDFReport.r[2].fejlecadat[2] = "Számla"; PDFReport.r[2].szelesseg[2] = 18;
                PDFReport.r[2].fejlecadat[3] = "Szállító"; PDFReport.r[2].szelesseg[3] = 28;
                PDFReport.r[2].fejlecadat[4] = ""; PDFReport.r[2].szelesseg[4] = 2;
                PDFReport.r[2].fejlecadat[5] = "Elszámolási érték"; PDFReport.r[2].szelesseg[5] = 12;
                PDFReport.r[2].fejlecadat[6] = "ÁFA"; PDFReport.r[2].szelesseg[6] = 6;
                PDFReport.r[2].fejlecadat[7] = "ÁFA érték"; PDFReport.r[2].szelesseg[7] = 12;
                PDFReport.r[2].fejlecadat[8] = "Bruttó érték"; PDFReport.r[2].szelesseg[8] = 12;
                // Alignment 2 is set on the four numeric columns only, and the text columns keep
                // their default.
                PDFReport.r[2].igazitas[5] = 2;
                PDFReport.r[2].igazitas[6] = 2;
                PDFReport.r[2].igazitas[7] = 2;
                PDFReport.r[2].igazitas[8] = 2;
            }

            // Is true only for the first detail row of this group and is passed to
            // TablazatSorRajzol as its second argument; every later row passes false.
            bool elsoellenoizve = true;
            foreach (var sor in alsorok)
            {
                // The first column carries the label only when valap is 1 and stays blank
                // otherwise.
                PDFReport.r[2].adat[0] = sor.valap == 1 ? "Áfabevallásban lévő számlák:" : string.Empty;
                PDFReport.r[2].adat[1] = Convert.ToDateTime(sor.afadat).ToString("yyyy.MM.dd");
                PDFReport.r[2].adat[2] = sor.s35;
                PDFReport.r[2].adat[3] = sor.nev;
                // An elojel of 1 shows as "+", and any other value shows as "-".
                PDFReport.r[2].adat[4] = sor.elojel == 1 ? "+" : "-";
                PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, sor.alap);
                PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, sor.s55);
                PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, sor.s70);
                // The gross value is alap plus s70, so 1000 + 270 gives 1270. s55 is printed in
                // the ÁFA column but takes no part in the sum.
                PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.alap + sor.s70);
                PDFReport.TablazatSorRajzol(2, elsoellenoizve);
                elsoellenoizve = false;
            }

            // A full-width rule and a line feed close the group's details before the next summary
            // line.
            PDFReport.Vonalrajzol(0, 100);
            PDFReport.Soremeles(2);

        }

        /// <summary>
        /// Produces the listing and returns true only when it ran to the end. A cancel in the
        /// progress dialog or any exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool vsafaanallista(ref Listaparams parx)
        {
            bool bbreak = false;
            try
            {
                var par = parx;
                kontirdataEntities dataEntities = new kontirdataEntities(ConnString);
     
                int aktuser = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool bret = true;

                // idoszak is used only for the PDF header fill below.
                string idoszak = GetIdoszakParam(par.idoszak_azonosito);

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                // An output of 0 selects the PDF path and 1 selects the CSV path. Any other value
                // writes rows to neither file.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(dataEntities, ref PDFReport, par, idoszak);
                    par.pdffilename = PDFReport.fname;
                    int fsiz = 0;
                    // A pdfoldaltip of 0 gives 8-point text, and any other value gives 9-point
                    // text.
                    if (par.pdfoldaltip == 0) {
                        fsiz = 8;
                    } else {
                        fsiz = 9;
                    }

                    PDFReport.r[1].fejfontsize = fsiz;
                    PDFReport.r[1].fontsize = fsiz;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fontstyle = par.reszletes ? 2 : 0;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    // There are four summary columns, and their widths of 64+12+12+12 total 100.
                    PDFReport.r[1].oszlopokszama = 4;
                    PDFReport.r[1].fejlecadat[0] = "Szállító"; PDFReport.r[1].szelesseg[0] = 64;
                    PDFReport.r[1].fejlecadat[1] = "Elszámolási érték"; PDFReport.r[1].szelesseg[1] = 12;
                    PDFReport.r[1].fejlecadat[2] = "ÁFA érték"; PDFReport.r[1].szelesseg[2] = 12;
                    PDFReport.r[1].fejlecadat[3] = "Bruttó érték"; PDFReport.r[1].szelesseg[3] = 12;
                    PDFReport.r[1].igazitas[1] = 2;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].igazitas[3] = 2;
                }

                // The csvcreate object is created on both paths, but only the CSV path writes to
                // it or saves it.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {

                    par.pdffilename = csv.filename;
                    // Header cells are numbered from 1: i++ gives 1 for "Vevo" through 16 for
                    // "Áfabevallásban", the same indices the row loop writes to. Write(true) then
                    // emits this header row.
                    short i = 1;
                    csv.Cellamodi(i++, "Vevo", csvCellState.texString);
                    csv.Cellamodi(i++, "Lejelentve", csvCellState.texString);
                    csv.Cellamodi(i++, "Lejelentve_mettol", csvCellState.texString);
                    csv.Cellamodi(i++, "Lejelentve_meddig", csvCellState.texString);
                    csv.Cellamodi(i++, "", csvCellState.texString);
                    csv.Cellamodi(i++, "Dátum", csvCellState.texString);
                    csv.Cellamodi(i++, "Matrica", csvCellState.texString);
                    csv.Cellamodi(i++, "Számla", csvCellState.texString);
                    csv.Cellamodi(i++, "Érték", csvCellState.texString);
                    csv.Cellamodi(i++, "Előjel", csvCellState.texString);
                    csv.Cellamodi(i++, "Szállító", csvCellState.texString);
                    csv.Cellamodi(i++, "Elszámolási érték", csvCellState.texString);
                    csv.Cellamodi(i++, "ÁFA", csvCellState.texString);
                    csv.Cellamodi(i++, "ÁFA érték", csvCellState.texString);
                    csv.Cellamodi(i++, "Bruttó érték", csvCellState.texString);
                    csv.Cellamodi(i++, "Áfabevallásban", csvCellState.texString);
                    csv.Write(true);

                }

                string p = vsafaanallistasqlosszeallit(par);
                bool b1 = true;
                // @b_mind is 1 when par.vevok is set and 2 otherwise. The other parameters pass
                // the customer, the current user id, the list code and the date range into the SQL
                // text built by vsafaanallistasqlosszeallit.
                IEnumerable<vsafaanalclass> vDataSource = dataEntities.Database.SqlQuery<vsafaanalclass>(p,
                        new SqlParameter("@b_mind", par.vevok ? 1 : 2),
                        new SqlParameter("@vevo", par.pcsopid),
                        new SqlParameter("@user_id", prgvar.Aktuseradat.kruserid),
                        new SqlParameter("@bf_kod", par.listakod),
                        new SqlParameter("@mettol", par.datumtol),
                        new SqlParameter("@meddig", par.datumig)
                );
                // Copying into the collection runs the query once, so the grouping below and the
                // detail method both read the same in-memory rows.
                ObservableCollection<vsafaanalclass> observable = new ObservableCollection<vsafaanalclass>(vDataSource);

                // Sorts by valnev then valap and groups by that pair, with a null valnev treated
                // as empty. For each group it clones the first row and replaces alap and s70 with
                // the group sums. Two rows for one supplier with alap 100 and 200 and s70 27 and
                // 54 become one row with alap 300 and s70 81; every other field comes from the
                // first row.
                List<vsafaanalclass> alsorok = observable.OrderBy(x => x.valnev).ThenBy(x => x.valap).GroupBy(x => new { x = x.valnev ?? string.Empty, x.valap }).Select(g => { vsafaanalclass s = (vsafaanalclass)strproc.CloneObject(g.First()); s.alap = g.Sum(x => x.alap); s.s70 = g.Sum(x => x.s70); return s; }).ToList();
                // jx is the denominator for progress. With no rows the loop never runs, so the
                // division is never reached.
                int jx = alsorok.Count();
                // sumi collects the grand totals of all summary rows for the closing line.
                vsafaanalclass sumi = new vsafaanalclass { alap = 0, s70 = 0 };
                if (par.output == 0)
                {
                    ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Adatgyűjtés: ",
                    (bw, e) =>
                    {
                        // The lambda runs inside the progress dialog and updates b1, sumi and
                        // bbreak, which the code after the dialog reads.
                        uint i = 0;
                        Thread.Sleep(1);
                        foreach (var sor in alsorok)
                        {
                            if (b1)
                            {
                                PDFReport.r[1].fontstyle = 2;
                                PDFReport.r[1].adat[0] = sor.valnev + (sor.valap == 1 ? " (Áfabevallásban lévő számlák)" : string.Empty);
                            }
                            else
                            {
                                PDFReport.r[1].fontstyle = 2;
                                PDFReport.r[1].adat[0] = sor.valnev + (sor.valap == 1 ? " (Áfabevallásban lévő számlák)" : string.Empty);
                            }
                            PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, sor.alap);
                            PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, sor.s70);
                            PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, sor.alap + sor.s70);
                            PDFReport.TablazatSorRajzol(1, b1);
                            // With details on, each group's detail lines appear directly under its
                            // summary line in the same document.
                            if (par.reszletes)
                            {
                                vsafaanallistareszletes(PDFReport, observable, par, sor);
                            }
                            sumi.alap += sor.alap;
                            sumi.s70 += sor.s70;

                            b1 = false;
                            i++;
                            // Reports percent done, so the 3rd of 4 groups reports 75.
                            bw.ReportProgress((int)(100.0 * i / jx));
                            // On cancel, e.Cancel marks the work as cancelled and bbreak makes the
                            // method return false. Rows already drawn stay in the report, which is
                            // still finalized and saved below.
                            if ((bw.CancellationPending == true))
                            {
                                e.Cancel = true;
                                bbreak = true;
                                break;
                            }
                        }
                    },
                    new ProgressDialogSettings(true, true, false));

                }

                if (par.output == 1) {

                    // CSV progress counts individual query rows rather than groups, because every
                    // row becomes one CSV line.
                    jx = observable.Count();
                    ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Adatgyűjtés: ",
                    (bw, e) =>
                    {
                        uint i = 0;
                        Thread.Sleep(1);
                        string vevo = par.vevonev;
                        foreach (var sor in observable)
                        {
                            // The cells are overwritten in place for each row, and csv.Write emits
                            // the current values. Cells 1, 3 and 4 repeat the customer name and
                            // the filter dates on every line.
                            csv.Cellamodi(1, vevo, csvCellState.texString);
                            csv.Cellamodi(3, par.szures_rogzmettol, csvCellState.dateString);
                            csv.Cellamodi(4, par.szures_rogzmeddig, csvCellState.dateString);
                            csv.Cellamodi(6, sor.afadat, csvCellState.dateString);
                            csv.Cellamodi(7, sor.matr, csvCellState.texString);
                            csv.Cellamodi(8, sor.s35, csvCellState.texString);
                            csv.Cellamodi(9, sor.ertek, csvCellState.numString);
                            csv.Cellamodi(10, sor.elojel == 1 ? "+" : "-", csvCellState.texString);
                            csv.Cellamodi(11, sor.valnev, csvCellState.texString);
                            csv.Cellamodi(12, sor.perc55, csvCellState.numString);
                            csv.Cellamodi(13, sor.alap, csvCellState.numString);
                            csv.Cellamodi(14, sor.s70, csvCellState.numString);
                            csv.Cellamodi(15, sor.alap + sor.s70, csvCellState.numString);
                            // Column 16 holds text only for rows whose valap is 1.
                            csv.Cellamodi(16, sor.valap == 1 ? "Áfabevallásban lévő számlák" : string.Empty, csvCellState.texString);
                            csv.Write();
                            i++;
                            bw.ReportProgress((int)(100.0 * i / jx));
                            if ((bw.CancellationPending == true))
                            {
                                e.Cancel = true;
                                bbreak = true;
                                break;
                            }
                        }
                    },
                new ProgressDialogSettings(true, true, false));
                }

                if (par.output == 0)
                {
                    // The totals row passes b1 as its flag, and b1 is still true only when no
                    // summary row was drawn.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[0] = string.Empty;
                    PDFReport.r[1].adat[1] =  string.Format(prgvar.numformat, sumi.alap);
                    PDFReport.r[1].adat[2] =  string.Format(prgvar.numformat, sumi.s70);
                    PDFReport.r[1].adat[3] =  string.Format(prgvar.numformat, sumi.alap + sumi.s70);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Vonalrajzol(0, 100);
                    // Finalizing, setting kellsave and calling pdfSave happen in this order to
                    // write the file. pdffilename is then read again from PDFReport.fname.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] bdata = new byte[1];
                    PDFReport.pdfSave(ref bdata);
                    par.pdffilename = PDFReport.fname;

                }

                if (par.output == 1)
                {
                    csv.Save();
                }

                // Is false when the user cancelled either loop.
                return bret && !bbreak;
            }
            catch
            {
                // Any exception, whether from the query, the PDF or the CSV, is swallowed here and
                // surfaces only as false.
                return false;
            }
        }
	}
}
