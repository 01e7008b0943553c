/*
 * Manages links in kapcsf between a partner's document number (s35) and other documents (s35_1):
 * listing the linked postings, and adding, checking and deleting links. Every method opens its own
 * context on prgvar.EFConnectionString and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns the postings linked to bsz for the partner, summed per document number, date,
        /// currency and the link's mgj, ordered by number and then date.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<HivDisplay> GetAllBizonylatOsszerendeleshezOsszerendelt(int partnerid, string bsz)
        {
            using (var ctx = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return (from bo in ctx.kontirsav
                        from kap in ctx.kapcsf
                        where kap.partnerid == partnerid
                              //enélkül mindenki tudta mindenki mindent
                              && kap.s35 == bsz
                              //ha már hozzá volt kapcsolva valahogy
                              && kap.s35_1 == bo.s35
                              //é egyáltalán akkor jelenjen meg ha nem is választottuk ki korábban
                              && ((bo.hivjell == null && bo.konyvtip != 5) || (!(new[] { fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128044), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(141614), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(128052) }.Contains(bo.hivjell))))
                              && bo.valos == 1//csakis könyvelésibe kerülhetnek bele
                        group new { kontirsav = bo, kapcsf = kap } by new { bo.s35, bo.s05, bo.devrovnev, kap.mgj } into g
                        orderby g.Key.s35, g.Key.s05
                        select new HivDisplay
                        {
                            // A row qualifies only if valos is 1 and its hivjell is either null
                            // with konyvtip not 5, or not one of three excluded codes. Sums that
                            // come back null are reported as 0.
                            bsz = g.Key.s35,
                            dat = g.Key.s05 ??
                                  //ha nincs dátum megadva, akkor az legyen mai
                                  DateTime.Today,
                            devrovnev = g.Key.devrovnev,
                            dbr = g.Sum(a => a.kontirsav.devertek) ?? 0m,
                            br = g.Sum(a => a.kontirsav.s60) ?? 0m,
                            hore = g.Key.mgj
                        })
                    .Distinct().ToList();
            }
        }

        /// <summary>
        /// Inserts the link as given. Any exception, including a failed save, yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UjOsszerendeles(kapcsf adat)
        {
            try
            {
                using (var ctx = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    ctx.kapcsf.Add(adat);
                    ctx.SaveChanges();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        // van-e már összerendelés a partner megadott számlájához (s35)
        public bool OsszerendelesVan(kapcsf adat)
        {
            using (var ctx = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return ctx.kapcsf.Any(x => x.partnerid == adat.partnerid && x.s35 == adat.s35);
            }
        }

        /// <summary>
        /// Removes every link matching partner, s35 and s35_1. Returns true even when nothing
        /// matched.
        /// </summary>
        public bool OsszerendelesDel(kapcsf adat)
        {
            try
            {
                using (var ctx = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    ctx.kapcsf.RemoveRange(ctx.kapcsf.Where(x => x.partnerid == adat.partnerid && x.s35 == adat.s35 && x.s35_1 == adat.s35_1));
                    ctx.SaveChanges();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
