/*
 * Writes a grouped breakdown of munkaszamlistaclass rows for one account f01, either as PDF table
 * rows or as CSV cells, nesting up to three grouping levels named in par.csoportszempont.display.
 * Each level groups its rows by m01, kh_kod or kv_kod, depending on whether its dimension text
 * equals MN, HN or VN. For each group it sums ertek where t or k equals f01 and writes the name, a
 * 30-character description, both sums and their positive difference in one of two columns. It then
 * passes only that group's rows to the next level. The PDF path uses table row PR.r[r] with r
 * rising by one per depth, while the CSV path moves its starting column oszie right by six per
 * depth and writes a line only at the innermost level.
 */
namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Pdf report első szint
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes1szint(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par,
           List<munkaszamlistaclass> sorok, string mi, string f01, int r = 2)
        {
            // Column 0 grows and column 2 shrinks by 3 per depth below row 2, so their sum stays
            // 30. At r 4 they are 11 and 19.
            PR.r[r].szelesseg[0] = 5 + (r - 2) * 3;
            PR.r[r].szelesseg[2] = 25 - (r - 2) * 3;
            var elso = true;
            List<int> items = null;
            List<munkaszamlistaclass> almi = null;
            PR.r[r].fejlecadat[1] = StringExtensions.UppercaseFirst(mi);
            // When mi matches none of MN, HN or VN, items stays null and nothing is drawn.
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    // almi is reassigned to the rows of the current group only.
                    if (mi == MN) almi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) almi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) almi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in almi)
                    {
                        // Name and description come from the group's first row; the == test
                        // compares references.
                        if (item1 == almi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        // A row whose t and k both equal f01 adds its ertek to both sums. A null
                        // ertek counts as 0.
                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }

                    PR.r[r].adat[1] = nev;
                    // Keeps at most the first 30 characters, and a null description becomes empty.
                    PR.r[r].adat[2] = leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty;
                    PR.r[r].adat[3] = string.Format(prgvar.numformat, t);
                    PR.r[r].adat[4] = string.Format(prgvar.numformat, k);
                    // Only one difference column is filled. For t 120 and k 200, column 5 is empty
                    // and column 6 shows 80; equal sums show 0 in column 5.
                    if (t >= k)
                    {
                        PR.r[r].adat[5] = string.Format(prgvar.numformat, t - k);
                        PR.r[r].adat[6] = string.Empty;
                    }
                    else
                    {
                        PR.r[r].adat[5] = string.Empty;
                        PR.r[r].adat[6] = string.Format(prgvar.numformat, k - t);
                    }

                    // elso is true only for the first group drawn in this call.
                    PR.TablazatSorRajzol(r, elso);
                    elso = false;
                }
            }
        }
        /// <summary>
        /// Pdf report második szint
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes2szint(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par,
            List<munkaszamlistaclass> sorok, string mi, string almi, string f01, int r = 2)
        {
            PR.r[r].szelesseg[0] = 5 + (r - 2) * 3;
            PR.r[r].szelesseg[2] = 25 - (r - 2) * 3;
            var elso = true;
            List<int> items = null;
            List<munkaszamlistaclass> alalmi = null;
            PR.r[r].fejlecadat[1] = StringExtensions.UppercaseFirst(mi);
            PR.r[r].fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228);
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (mi == MN) alalmi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) alalmi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) alalmi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in alalmi)
                    {
                        if (item1 == alalmi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }

                    PR.r[r].adat[1] = nev;
                    PR.r[r].adat[2] = leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty;
                    PR.r[r].adat[3] = string.Format(prgvar.numformat, t);
                    PR.r[r].adat[4] = string.Format(prgvar.numformat, k);
                    if (t >= k)
                    {
                        PR.r[r].adat[5] = string.Format(prgvar.numformat, t - k);
                        PR.r[r].adat[6] = string.Empty;
                    }
                    else
                    {
                        PR.r[r].adat[5] = string.Empty;
                        PR.r[r].adat[6] = string.Format(prgvar.numformat, k - t);
                    }

                    PR.TablazatSorRajzol(r, elso);
                    elso = false;
                    // Each group's row is drawn before its subgroups, which go one table row
                    // deeper at r + 1.
                    PdfReszletes1szint(_wkdc, PR, par, alalmi, almi, f01, r + 1);
                }
            }
        }
        /// <summary>
        /// Pdf report harmadik szint
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes3szint(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par,
            List<munkaszamlistaclass> sorok, string mi, string almi, string alalmi, string f01, int r = 2)
        {
            // This level sets no column widths and uses those PdfReszletes set for row r.
            var elso = true;
            List<int> items = null;
            List<munkaszamlistaclass> alalalmi = null;
            PR.r[r].fejlecadat[1] = StringExtensions.UppercaseFirst(mi);
            PR.r[r].fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228);
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (mi == MN) alalalmi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) alalalmi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) alalalmi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in alalalmi)
                    {
                        if (item1 == alalalmi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }

                    PR.r[r].adat[1] = nev;
                    PR.r[r].adat[2] = leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty;
                    PR.r[r].adat[3] = string.Format(prgvar.numformat, t);
                    PR.r[r].adat[4] = string.Format(prgvar.numformat, k);
                    if (t >= k)
                    {
                        PR.r[r].adat[5] = string.Format(prgvar.numformat, t - k);
                        PR.r[r].adat[6] = string.Empty;
                    }
                    else
                    {
                        PR.r[r].adat[5] = string.Empty;
                        PR.r[r].adat[6] = string.Format(prgvar.numformat, k - t);
                    }

                    PR.TablazatSorRajzol(r, elso);
                    elso = false;
                    // Arguments shift down one level: almi becomes the middle level's mi and
                    // alalmi its almi.
                    PdfReszletes2szint(_wkdc, PR, par, alalalmi, almi, alalmi, f01, r + 1);
                }
            }
        }
        /// <summary>
        /// Pdf riport levezetés
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PdfReszletes(kontirdataEntities _wkdc, TPDFReport PR, Listaparams par, string sql, string f01)
        {
            // Rows 2 to 4 get the same layout: seven columns of widths 5, 10, 25, 15, 15, 15 and
            // 15, summing to the table width of 100, with the four amount columns aligned with
            // code 2.
            for (var j = 2; j < 5; j++)
            {
                PR.r[j].fontsize = 8;
                PR.r[j].fejfontstyle = (int)System.Drawing.FontStyle.Regular;
                PR.r[j].oszlopokszama = 7;
                PR.r[j].balmargo = 0;
                PR.r[j].tablaszelesseg = 100;
                PR.r[j].fejlecadat[0] = string.Empty;
                PR.r[j].fejlecadat[1] = string.Empty;
                PR.r[j].fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228);
                PR.r[j].szelesseg[0] = 5;
                PR.r[j].szelesseg[1] = 10;
                PR.r[j].szelesseg[2] = 25;
                PR.r[j].szelesseg[3] = 15;
                PR.r[j].szelesseg[4] = 15;
                PR.r[j].szelesseg[5] = 15;
                PR.r[j].szelesseg[6] = 15;
                PR.r[j].igazitas[3] = 2;
                PR.r[j].igazitas[4] = 2;
                PR.r[j].igazitas[5] = 2;
                PR.r[j].igazitas[6] = 2;
                PR.r[j].fejlecalavonal = false;
            }

            // The query takes datumtol, datumig, idoszak_azonosito and f01 as positional
            // parameters. FindAll then keeps only rows with f01 on the t or k side, so every kept
            // row adds to at least one sum.
            var sorok = _wkdc.Database.SqlQuery<munkaszamlistaclass>(sql, par.datumtol, par.datumig, par.idoszak_azonosito, f01).ToList().FindAll(s => s.t == f01 || s.k == f01);
            // For example "A - B" splits into two trimmed levels. A display with more than three
            // parts draws no groups.
            var csoportszempontok = par.csoportszempont.display.Split('-');
            var csop = csoportszempontok.Count();
            if (csop == 1)
            {
                PdfReszletes1szint(_wkdc, PR, par, sorok, csoportszempontok.First().Trim(), f01);
            }

            if (csop == 2)
            {
                PdfReszletes2szint(_wkdc, PR, par, sorok, csoportszempontok[0].Trim(), csoportszempontok[1].Trim(), f01);
            }

            if (csop == 3)
            {
                PdfReszletes3szint(_wkdc, PR, par, sorok, csoportszempontok[0].Trim(), csoportszempontok[1].Trim(), csoportszempontok[2].Trim(), f01);
            }

            PR.Soremeles(4);
        }

        /// <summary>
        /// Writes this level's header at oszie, then six cells per group from oszie onward, then
        /// the next level starting at oszie + 6. i is reset to oszie after each group, so sibling
        /// groups reuse the same cells. csv.Clear(oszie) runs once all groups are done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes3szint(kontirdataEntities _wkdc,csvcreate csv, Listaparams par,
            List<munkaszamlistaclass> sorok,string mi,string almi,string alalmi,string f01,int oszie)
        {
            var i = oszie;
            List<int> items = null;
            List<munkaszamlistaclass> alalalmi = null;
            CsvReszletesFejlec(csv, oszie, StringExtensions.UppercaseFirst(mi));
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (mi == MN) alalalmi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) alalalmi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) alalalmi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in alalalmi)
                    {
                        if (item1 == alalalmi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }
                    // Cells are name, description, t and k, then the difference in the first or
                    // second of two cells with decimal.Zero in the other; the PDF path uses an
                    // empty string there instead.
                    csv.Cellamodi(i++, nev, csvCellState.texString);
                    csv.Cellamodi(i++, leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty, csvCellState.texString);
                    csv.Cellamodi(i++, t);
                    csv.Cellamodi(i++, k);
                    if (t >= k)
                    {
                        csv.Cellamodi(i++, t - k);
                        csv.Cellamodi(i++, decimal.Zero);
                    }
                    else
                    {
                        csv.Cellamodi(i++, decimal.Zero);
                        csv.Cellamodi(i++, k - t);
                    }
                    // Outer-level cells stay set while the inner levels run, so the lines written
                    // at the innermost level include them.
                    CsvReszletes2szint(_wkdc,csv, par, alalalmi,almi,alalmi,f01,i);
                    i = oszie;
                }
            }
            csv.Clear(oszie);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes2szint(kontirdataEntities _wkdc, csvcreate csv, Listaparams par,
            List<munkaszamlistaclass> sorok, string mi, string almi, string f01, int oszie)
        {
            var i = oszie;
            List<int> items = null;
            List<munkaszamlistaclass> alalmi = null;
            CsvReszletesFejlec(csv,oszie,StringExtensions.UppercaseFirst(mi));
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (mi == MN) alalmi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) alalmi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) alalmi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in alalmi)
                    {
                        if (item1 == alalmi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }
                    csv.Cellamodi(i++, nev, csvCellState.texString);
                    csv.Cellamodi(i++, leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty, csvCellState.texString);
                    csv.Cellamodi(i++, t);
                    csv.Cellamodi(i++, k);
                    if (t >= k)
                    {
                        csv.Cellamodi(i++, t - k);
                        csv.Cellamodi(i++, decimal.Zero);
                    }
                    else
                    {
                        csv.Cellamodi(i++, decimal.Zero);
                        csv.Cellamodi(i++, k - t);
                    }
                    // i now points past this level's six cells, which is where the inner level
                    // starts.
                    CsvReszletes1szint(_wkdc,csv, par, alalmi, almi, f01, i);
                    i = oszie;
                }
            }
            csv.Clear(oszie);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CsvReszletes1szint(kontirdataEntities _wkdc, csvcreate csv, Listaparams par,
            List<munkaszamlistaclass> sorok, string mi,  string f01, int oszie)
        {
            var i = oszie;
            List<int> items = null;
            List<munkaszamlistaclass> alalmi = null;
            CsvReszletesFejlec(csv,oszie,StringExtensions.UppercaseFirst(mi));
            if (mi == MN) items = sorok.Select(a => a.m01).Distinct().ToList();
            if (mi == HN) items = sorok.Select(a => a.kh_kod).Distinct().ToList();
            if (mi == VN) items = sorok.Select(a => a.kv_kod).Distinct().ToList();
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (mi == MN) alalmi = sorok.Where(a => a.m01 == item).ToList();
                    if (mi == HN) alalmi = sorok.Where(a => a.kh_kod == item).ToList();
                    if (mi == VN) alalmi = sorok.Where(a => a.kv_kod == item).ToList();
                    decimal t = 0;
                    decimal k = 0;
                    var nev = string.Empty;
                    var leiras = string.Empty;
                    foreach (var item1 in alalmi)
                    {
                        if (item1 == alalmi.First())
                        {
                            nev = mi == MN ? item1.mnev : mi == HN ? item1.khnev : item1.kvnev;
                            leiras = mi == MN ? item1.mleiras : mi == HN ? item1.khleiras : item1.kvleiras;
                        }

                        if (item1.t == f01) t += item1.ertek.GetValueOrDefault();
                        if (item1.k == f01) k += item1.ertek.GetValueOrDefault();
                    }
                    csv.Cellamodi(i++, nev, csvCellState.texString);
                    csv.Cellamodi(i++, leiras?.Substring(0, Math.Min(30, leiras.Length)) ?? string.Empty, csvCellState.texString);
                    csv.Cellamodi(i++, t);
                    csv.Cellamodi(i++, k);
                    if (t >= k)
                    {
                        csv.Cellamodi(i++, t - k);
                        csv.Cellamodi(i++, decimal.Zero);
                    }
                    else
                    {
                        csv.Cellamodi(i++, decimal.Zero);
                        csv.Cellamodi(i++, k - t);
                    }
                    // Only this innermost level calls Write, giving one CSV line per innermost
                    // group.
                    csv.Write(false);
                    
                    i = oszie;
                }
            }
            csv.Clear(oszie);
        }
    }
}
