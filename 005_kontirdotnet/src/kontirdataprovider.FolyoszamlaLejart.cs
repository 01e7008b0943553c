/*
 * Builds the past-due breakdown of the account statement, one partner at a time, for either PDF or
 * CSV output. For each partner id in dsorok, it filters that partner's rows out of sorok and sums
 * the not-due and overdue-bucket amounts into a per-partner total. It also adds every row into
 * sossz. The totals, and each row when par.reszletes is set, go to PDFReport when par.output is 0
 * or to csv when it is 1. Progress is reported after each partner, and cancellation sets bbreak
 * and stops the loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// The ref parameters b1, row and bbreak carry state back to the caller: the first-row
        /// flag, the count of CSV lines written, and whether the user cancelled.
        /// </summary>
        private void FolyószámlaRészletezőLejártLekérdezés(BackgroundWorker bw, DoWorkEventArgs e, Listaparams par,
            kontirdataEntities _wkdc, List<int> dsorok, List<korosítottlista> sorok, korosítottlista sossz,
            TPDFReport PDFReport, csvcreate csv, int jx, ref bool b1, ref int row, ref bool bbreak)
        {
            // Counts the partners processed so far; it is only used to compute the progress
            // percentage.
            int a = 0;
            foreach (int pid in dsorok)
            {
                // If a partner id has no rows, list is empty, so ha keeps its zero amounts and a
                // null name.
                List<korosítottlista> list = sorok.Where(x => x.partnerid == pid).ToList();
                // ha holds the per-partner sums, so every bucket starts at zero before the rows
                // are added.
                korosítottlista ha = new korosítottlista();
                ha.lejart180 = 0m;
                ha.lejart30 = 0m;
                ha.lejart360 = 0m;
                ha.lejart60 = 0m;
                ha.lejart90 = 0m;
                ha.lejartreg = 0m;
                ha.nemlejart = 0m;
                foreach (var i in list)
                {
                    // The name is overwritten on each row, so the last row's name is the one
                    // shown.
                    ha.nev = i.nev;
                    ha.lejart180 += i.lejart180;
                    ha.lejart30 += i.lejart30;
                    ha.lejart360 += i.lejart360;
                    ha.lejart60 += i.lejart60;
                    ha.lejart90 += i.lejart90;
                    ha.lejartreg += i.lejartreg;
                    ha.nemlejart += i.nemlejart;

                    // sossz receives every row of every partner in dsorok, so it becomes the sum
                    // across the whole listing, not just this partner.
                    sossz.lejart180 += i.lejart180;
                    sossz.lejart30 += i.lejart30;
                    sossz.lejart360 += i.lejart360;
                    sossz.lejart60 += i.lejart60;
                    sossz.lejart90 += i.lejart90;
                    sossz.lejartreg += i.lejartreg;
                    sossz.nemlejart += i.nemlejart;
                }

                // Output mode 0 draws one summary table row per partner in the PDF, followed by
                // its detail rows if requested.
                if (par.output == 0)
                {
                    PDFReport.r[1].adat[1] = ha.nev;
                    // Zero amounts become empty cells instead of formatted zeros; for example, a
                    // partner with nothing not yet due gets a blank second column.
                    PDFReport.r[1].adat[2] = ha.nemlejart != 0 ? string.Format(prgvar.numformat, ha.nemlejart) : string.Empty;
                    PDFReport.r[1].adat[3] = ha.lejart30 != 0 ? string.Format(prgvar.numformat, ha.lejart30) : string.Empty;
                    PDFReport.r[1].adat[4] = ha.lejart60 != 0 ? string.Format(prgvar.numformat, ha.lejart60) : string.Empty;
                    PDFReport.r[1].adat[5] = ha.lejart90 != 0 ? string.Format(prgvar.numformat, ha.lejart90) : string.Empty;
                    PDFReport.r[1].adat[6] = ha.lejart180 != 0 ? string.Format(prgvar.numformat, ha.lejart180) : string.Empty;
                    PDFReport.r[1].adat[7] = ha.lejart360 != 0 ? string.Format(prgvar.numformat, ha.lejart360) : string.Empty;
                    PDFReport.r[1].adat[8] = ha.lejartreg != 0 ? string.Format(prgvar.numformat, ha.lejartreg) : string.Empty;
                    PDFReport.r[1].adat[9] = ha.osszesen != 0 ? string.Format(prgvar.numformat, ha.osszesen) : string.Empty;
                    // b1 is passed only for the first drawn row and is cleared afterwards, so
                    // every later row is drawn with false.
                    PDFReport.TablazatSorRajzol(1, b1);
                    b1 = false;
                    if (par.reszletes)
                    {
                        // The detail rows use widths 5 and 15 for the first two columns. They are
                        // set back to 0 and 20 afterwards, so the next partner's summary row uses
                        // those widths.
                        PDFReport.r[1].szelesseg[0] = 5;
                        PDFReport.r[1].szelesseg[1] = 15;
                        foreach (var i in list)
                        {
                            PDFReport.r[1].adat[1] = i.bizsz;
                            PDFReport.r[1].adat[2] = i.nemlejart != 0 ? string.Format(prgvar.numformat, i.nemlejart) : string.Empty;
                            PDFReport.r[1].adat[3] = i.lejart30 != 0 ? string.Format(prgvar.numformat, i.lejart30) : string.Empty;
                            PDFReport.r[1].adat[4] = i.lejart60 != 0 ? string.Format(prgvar.numformat, i.lejart60) : string.Empty;
                            PDFReport.r[1].adat[5] = i.lejart90 != 0 ? string.Format(prgvar.numformat, i.lejart90) : string.Empty;
                            PDFReport.r[1].adat[6] = i.lejart180 != 0 ? string.Format(prgvar.numformat, i.lejart180) : string.Empty;
                            PDFReport.r[1].adat[7] = i.lejart360 != 0 ? string.Format(prgvar.numformat, i.lejart360) : string.Empty;
                            PDFReport.r[1].adat[8] = i.lejartreg != 0 ? string.Format(prgvar.numformat, i.lejartreg) : string.Empty;
                            PDFReport.r[1].adat[9] = i.osszesen != 0 ? string.Format(prgvar.numformat, i.osszesen) : string.Empty;
                            PDFReport.TablazatSorRajzol(1, b1);
                        }

                        PDFReport.r[1].szelesseg[0] = 0;
                        PDFReport.r[1].szelesseg[1] = 20;
                    }
                }

                // Output mode 1 writes CSV lines, one per document row in detailed mode or one per
                // partner otherwise.
                if (par.output == 1)
                {
                    short c = 1;
                    // The partner record is looked up once per partner, only to supply its kulsoid
                    // column.
                    var partner = (from x in _wkdc.partner where x.partnerid == pid select x).FirstOrDefault();

                    if (par.reszletes)
                    {
                        foreach (var i in list)
                        {
                            // The column counter is reset for each document so every line starts
                            // at column 1.
                            c = 1;
                            csv.Cellamodi(c++, par.vevok ? XT.HO : XT.HE, csvCellState.texString); // kimutatás típusa
                            csv.Cellamodi(c++, par.datumtol); //dátumtól
                            csv.Cellamodi(c++, par.datumig); //dátumig
                            csv.Cellamodi(c++, par.datumviszony); //dátumviszony
                            csv.Cellamodi(c++, ha.nev, csvCellState.texString); //partnernév
                            csv.Cellamodi(c++, partner.kulsoid, csvCellState.texString);
                            csv.Cellamodi(c++, i.bizsz, csvCellState.texString);
                            csv.Cellamodi(c++, i.nemlejart);
                            csv.Cellamodi(c++, i.lejart30);
                            csv.Cellamodi(c++, i.lejart60);
                            csv.Cellamodi(c++, i.lejart90);
                            csv.Cellamodi(c++, i.lejart180);
                            csv.Cellamodi(c++, i.lejart360);
                            csv.Cellamodi(c++, i.lejartreg);
                            csv.Cellamodi(c++, i.osszesen);
                            csv.Cellamodi(c++, i.eskelt);
                            // Write(true) finishes the current line, and row counts every CSV line
                            // written across calls.
                            csv.Write(true);
                            row++;
                        }
                    }
                    else
                    {
                        // The summary line has 14 columns: it has no bizsz or eskelt column, so
                        // the amount columns shift left by one compared with the 16-column detail
                        // layout.
                        csv.Cellamodi(c++, par.vevok ? XT.HO : XT.HE, csvCellState.texString); // kimutatás típusa
                        csv.Cellamodi(c++, par.datumtol); //dátumtól
                        csv.Cellamodi(c++, par.datumig); //dátumig
                        csv.Cellamodi(c++, par.datumviszony); //dátumviszony
                        csv.Cellamodi(c++, ha.nev, csvCellState.texString); //partnernév
                        csv.Cellamodi(c++, partner.kulsoid, csvCellState.texString);
                        csv.Cellamodi(c++, ha.nemlejart);
                        csv.Cellamodi(c++, ha.lejart30);
                        csv.Cellamodi(c++, ha.lejart60);
                        csv.Cellamodi(c++, ha.lejart90);
                        csv.Cellamodi(c++, ha.lejart180);
                        csv.Cellamodi(c++, ha.lejart360);
                        csv.Cellamodi(c++, ha.lejartreg);
                        csv.Cellamodi(c++, ha.osszesen);
                        csv.Write(true);
                        row++;
                    }
                }
                a++;
                // The percentage uses integer division; for example, with a = 3 and jx = 12, 300 /
                // 12 gives 25. A true return means the user cancelled, so bbreak tells the caller
                // to stop and break skips the remaining partners.
                if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, e, Convert.ToInt32(100 * a / jx),
                        "vevő számítás {0}/{1} összesen", a, jx))
                {
                    bbreak = true;
                    break;
                }
            }
        }
    }
}
