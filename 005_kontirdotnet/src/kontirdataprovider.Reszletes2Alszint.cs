/*
 * Writes one grouped section of a detailed report, to a PDF when par.output is 0 or to a CSV when
 * it is 1, for each key in dist, inside a progress dialog. For each key it picks the rows of sorok
 * whose column named by oszik[0] matches, writes the group's name, description and, for tipus 2 or
 * 3, two sums and their difference. It then hands the same rows to a deeper grouping level or to a
 * tipus-specific detail writer. Running totals are kept in local copies during the dialog's work
 * and copied back to the ref parameters after Execute returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Documents.DocumentStructures;
using System.Security.Policy;
using System.Windows;
using DataTable = System.Data.DataTable;
using System.Data.Common;
using System.Data.SqlClient;
using kontirdotnet.ProgressDialog;
using System.Data.Entity;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        public void Reszletes2Alszint(DateTime actdat, List<munkaszamlistaclass> sorok, ref decimal sumt, ref decimal sumk, kontirdataEntities _wkdc, TPDFReport PDFReport, csvcreate csv, Listaparams par, int szint, List<string> oszik, List<int> dist, bool b1)
        {
            // Progress percentages are relative to the number of keys; an empty dist skips the
            // loop, so the division below never runs with zero.
            int jx = dist.Count;
            bool bbreak = false;
            // Ref parameters cannot be used inside the DoWork lambda, so the totals are copied to
            // locals here and written back after the dialog finishes.
            decimal st = sumt, sk = sumk;
            // Only the first grouping column is handled at this level; oszik[1] is passed on when
            // szint asks for another level.
            string mi = oszik[0].Trim();
            List<munkaszamlistaclass> alsorok = null;
            var dialog = new ProgressDialog.ProgressDialog
            {
                Title = "Lista generálása...",
                MinimizeBox = true,
            };
            dialog.DoWork += (bw, we) =>
            {
                int i = 0;
                foreach (var item in dist)
                {
                    if (par.output == 0)
                    {
                        // Row 2 of the report table is used for the group line, and row 3 is
                        // passed to whatever writes the details under it.
                        int k = 2;
                        // Only one of these three filters matches mi; if mi equals none of MN, HN
                        // or VN, alsorok keeps the previous key's rows.
                        if (mi == MN) alsorok = sorok.Where(c => c.m01 == item).ToList();
                        if (mi == HN) alsorok = sorok.Where(c => c.kh_kod == item).ToList();
                        if (mi == VN) alsorok = sorok.Where(c => c.kv_kod == item).ToList();
                        decimal t = 0;
                        decimal kk = 0;
                        string nev = string.Empty;
                        string leiras = string.Empty;
                        var munkaszamlistaclass = alsorok.First();
                        if (munkaszamlistaclass != null)
                        {
                            // The name and description come from the first row of the group, taken
                            // from the field set that matches the grouping column.
                            nev = mi == MN ? munkaszamlistaclass.mnev : mi == HN ? munkaszamlistaclass.khnev : munkaszamlistaclass.kvnev;
                            leiras = mi == MN ? munkaszamlistaclass.mleiras : mi == HN ? munkaszamlistaclass.khleiras : munkaszamlistaclass.kvleiras;
                        }

                        PDFReport.r[k].adat[1] = nev;
                        // The description is cut to at most 30 characters, and a null description
                        // becomes an empty cell.
                        PDFReport.r[k].adat[2] = leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty;
                        if (strproc.Eleme_e(par.tipus, 2, 3))
                        {
                            if (par.tipus == 2)
                            {
                                // For tipus 2, t sums rows whose c.t prefix, taken at the length
                                // of each bound, falls between fokonyviszamtol and fokonyviszamig
                                // inclusive; with bounds "31" and "39", a c.t of "3512" is
                                // compared as "35" and counts. kk does the same with c.k. Rows
                                // with a null ertek add nothing, and an empty result gives 0.
                                t = alsorok.Where(c => c.k != null && string.Compare(par.fokonyviszamtol, c.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(c.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(m => m.ertek) ?? 0;
                                kk = alsorok.Where(c => c.t != null && string.Compare(par.fokonyviszamtol, c.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(c.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(m => m.ertek) ?? 0;
                            }
                            else
                            {
                                // For tipus 3 both sides are the plain sum of the group, so the
                                // difference columns always show 0 in column 5 and an empty column
                                // 6.
                                t = alsorok.Sum(m => m.ertek) ?? 0;
                                kk = t;
                            }

                            PDFReport.r[k].adat[3] = string.Format(prgvar.numformat, t); ;
                            PDFReport.r[k].adat[4] = string.Format(prgvar.numformat, kk);
                            // Only one difference column is filled: with t = 100 and kk = 40,
                            // column 5 shows 60 and column 6 stays empty; with t = 40 and kk =
                            // 100, column 6 shows 60.
                            if (t >= kk)
                            {
                                PDFReport.r[k].adat[5] = string.Format(prgvar.numformat, t - kk);
                                PDFReport.r[k].adat[6] = string.Empty;
                            }
                            else
                            {
                                PDFReport.r[k].adat[5] = string.Empty;
                                PDFReport.r[k].adat[6] = string.Format(prgvar.numformat, kk - t);
                            }

                        }
                        PDFReport.TablazatSorRajzol(k, true);

                        // In the PDF branch the group sums add to the running totals here; the
                        // tipus 5 call below can change them again through ref.
                        st = st + t;
                        sk = sk + kk;


                        if (szint >= 2)
                        {
                            // A second grouping level takes over the detail output, so the
                            // tipus-specific writers are used only at the last level.
                            PdfReszletes2Alszint(_wkdc, PDFReport, par, alsorok, oszik[1].Trim(), k + 1);
                        }
                        else
                        {

                            if (par.tipus == 2) PdfReszletes2AlszintFokonyviszamok(_wkdc, PDFReport, par, alsorok, k + 1);
                            if (par.tipus == 4) PdfReszletes2AlszintNaplo(_wkdc, PDFReport, par, alsorok, k + 1);
                            if (par.tipus == 5) PdfReszletes2AlszintKarton(_wkdc, PDFReport, par, alsorok, ref st, ref sk, k + 1);
                        }
                        // Each group ends with a full-width line and a two-line gap before the
                        // next group.
                        PDFReport.Vonalrajzol(0, 100);
                        PDFReport.Soremeles(2);
                    }

                    if (par.output == 1)
                    {
                        // Cells are numbered from 1 and the counter moves past every written cell,
                        // so detail writers start right after two cells, or six when tipus is 2 or
                        // 3.
                        short celloszlop = 1;

                        if (mi == MN) alsorok = sorok.Where(c => c.m01 == item).ToList();
                        if (mi == HN) alsorok = sorok.Where(c => c.kh_kod == item).ToList();
                        if (mi == VN) alsorok = sorok.Where(c => c.kv_kod == item).ToList();
                        decimal t = 0;
                        decimal kk = 0;
                        string nev = string.Empty;
                        string leiras = string.Empty;
                        var munkaszamlistaclass = alsorok.First();
                        if (munkaszamlistaclass != null)
                        {
                            nev = mi == MN ? munkaszamlistaclass.mnev : mi == HN ? munkaszamlistaclass.khnev : munkaszamlistaclass.kvnev;
                            leiras = mi == MN ? munkaszamlistaclass.mleiras : mi == HN ? munkaszamlistaclass.khleiras : munkaszamlistaclass.kvleiras;
                        }

                        csv.Cellamodi(celloszlop++, nev, csvCellState.texString);
                        csv.Cellamodi(celloszlop++, leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty, csvCellState.texString);
                        if (strproc.Eleme_e(par.tipus, 2, 3))
                        {
                            if (par.tipus == 2)
                            {
                                t = alsorok.Where(c => c.k != null && string.Compare(par.fokonyviszamtol, c.t.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(c.t.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(m => m.ertek) ?? 0;
                                kk = alsorok.Where(c => c.t != null && string.Compare(par.fokonyviszamtol, c.k.SafeSubstring(0, par.fokonyviszamtol.Length)) <= 0 && string.Compare(c.k.SafeSubstring(0, par.fokonyviszamig.Length), par.fokonyviszamig) <= 0).Sum(m => m.ertek) ?? 0;
                            }
                            else
                            {
                                t = alsorok.Sum(m => m.ertek) ?? 0;
                                kk = t;
                            }
                            // The CSV row gets numeric cells, and the unused difference side is
                            // written as 0 rather than left empty.
                            csv.Cellamodi(celloszlop++, t);
                            csv.Cellamodi(celloszlop++, kk);
                            if (t >= kk)
                            {
                                csv.Cellamodi(celloszlop++, t - kk);
                                csv.Cellamodi(celloszlop++, 0m);
                            }
                            else
                            {
                                csv.Cellamodi(celloszlop++, 0m);
                                csv.Cellamodi(celloszlop++, kk - t);
                            }
                        }
                        // The CSV branch never adds t and kk to st and sk; the totals change here
                        // only through the tipus 5 writer.
                        if (szint >= 2)
                        {
                            CsvReszletes2Alszint(_wkdc, csv, par, alsorok, oszik[1].Trim(), celloszlop, 1);
                        }
                        else
                        {
                            if (strproc.Eleme_e(par.tipus, 2, 4, 5))
                            {
                                if (par.tipus == 2)
                                {
                                    CsvReszletes2AlszintFokonyviszamok(_wkdc, csv, par, alsorok, celloszlop);
                                }

                                if (par.tipus == 4) CsvReszletes2AlszintNaplo(_wkdc, csv, par, alsorok, celloszlop);
                                if (par.tipus == 5) CsvReszletes2AlszintKarton(_wkdc, csv, par, alsorok, ref st, ref sk, celloszlop);

                            }
                            else
                            {
                                // When no detail writer is called, the group row is finished here
                                // with csv.Write(true).
                                csv.Write(true);

                            }
                        }

                    }

                    i++;

                    // Integer division gives the percentage: after 1 of 3 keys it reports 33. A
                    // true result means the dialog was cancelled, and the loop stops after the
                    // current key.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * i / jx), "{0}/{1} rekord feldolgozva", i, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }

            };
            dialog.Execute();
            // The totals are written back after Execute returns, including a cancelled run, in
            // which case they hold only the keys processed before the stop.
            sumt = st;
            sumk = sk;


        }
    }


}
