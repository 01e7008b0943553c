/*
 * Builds lists of HivDisplay rows for one partner. Each row carries a document number, its date,
 * its currency and its foreign and local gross amounts, plus a hore marker that is set when a
 * kapcsf row points at that number. The first method groups final kontirsav lines into documents.
 * The second reads bizonylat headers from the last three years. Both open their own context and
 * enumerate the main query, then run one extra kapcsf count per row inside the loop, so the
 * context must stay open until the loop ends. Both leave out the document whose number equals bsz.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Forms;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<HivDisplay> GetAllBizonylatOsszerendeleshez(int partnerid, string bsz)
        {
            using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // Lines whose hivjell equals one of these three marks are left out of the grouping
                // below.
                string[] excludedMarks = new string[3]
                {
                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128044),
                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141614),
                    fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128052)
                };
                // Since && binds tighter than ||, the filter reads: the partner's lines with valos
                // 1 that either have no hivjell and a konyvtip other than 5, or have a hivjell
                // outside the three marks. The lines are grouped by number (s35), date (s05) and
                // currency, and ordered by number and then by date.
                var groups = context.kontirsav.Where(p =>
                    p.partnerid == partnerid && p.valos == 1 &&
                    (p.hivjell == null && p.konyvtip != 5 || !excludedMarks.Contains(p.hivjell))).GroupBy(p =>
                    new
                    {
                        s35 = p.s35,
                        s05 = p.s05,
                        devrovnev = p.devrovnev
                    }).OrderBy(p => p.Key.s35).ThenBy(p => p.Key.s05);
                // Each group becomes one row. A null date falls back to today. dbr sums devertek
                // and br sums s60, and a group whose values are all null gives 0 rather than null.
                IQueryable<HivDisplay> query = groups
                    .Select(p => new HivDisplay
                    {
                        bsz = p.Key.s35,
                        dat = p.Key.s05 ?? DateTime.Today,
                        devrovnev = p.Key.devrovnev,
                        dbr = p.Sum(p1 => p1.devertek) ?? 0M,
                        br = p.Sum(p2 => p2.s60) ?? 0M
                    }).Distinct<HivDisplay>();

                List<HivDisplay> result = new List<HivDisplay>();
                foreach (HivDisplay item in query)
                {
                    // An empty bsz keeps every row. Otherwise only the row whose number equals bsz
                    // is dropped: with bsz "A1", only the A1 row is skipped.
                    if (string.IsNullOrEmpty(bsz) || bsz != item.bsz)
                    {
                        HivDisplay element = new HivDisplay
                        {
                            br = item.br,
                            bsz = item.bsz,
                            dat = item.dat,
                            dbr = item.dbr,
                            devrovnev = item.devrovnev
                        };
                        // hore gets the marker text when at least one kapcsf row has s35 equal to
                        // this number, and stays empty otherwise.
                        element.hore = context.kapcsf.Count(k => k.s35 == item.bsz) > 0
                            ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(162036)
                            : string.Empty;
                        result.Add(element);
                    }
                }
                return result;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<HivDisplay> GetAllBizonylatOsszerendeleshez65m(int partnerid, string bsz)
        {
            using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // Only documents dated strictly after the same day three years ago are read.
                DateTime fromDate = System.DateTime.Today.AddYears(-3);
                IQueryable<bizonylat> query = context.bizonylat.Where(p =>
                    p.partnerid == partnerid && p.bizonylat_datuma > fromDate &&
                    p.bizonylat_szama != bsz);

                List<HivDisplay> result = new List<HivDisplay>();
                foreach (bizonylat element in query)
                {
                    HivDisplay display = new HivDisplay
                    {
                        bsz = element.bizonylat_szama,
                        dat = element.bizonylat_datuma ?? DateTime.Today,
                        devrovnev = element.devrovnev,
                        dbr = element.deviza_brutto ?? 0M,
                        br = element.bizonylat_brutto ?? 0M
                    };
                    // This method matches kapcsf.s35_1, where the first method matched kapcsf.s35.
                    display.hore = context.kapcsf.Count(k => k.s35_1 == element.bizonylat_szama) > 0
                        ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(162036)
                        : string.Empty;
                    result.Add(display);
                }
                return result;
            }
        }
    }
}
