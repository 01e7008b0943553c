/*
 * Computes a per-asset amount from the asset's own ledger rows and, in one database transaction,
 * posts it for each qualifying asset as one shared voucher plus one ledger row per asset.
 * AmortizacioLinearis selects the assets and calls EgyAmortizacio for each. On the first nonzero
 * result it creates the voucher through Vanilyenbizonylat, writes rows through KontirsavrUjmodi
 * and AmortizacioFelbontasadd, then sets the voucher total and commits. All reads and writes share
 * the one kontirdataEntities context it creates. The KiadFIN or BevFIN rows it posts are netted
 * out by EgyAmortizacio when dated in the same year up to zdatum, so a later run that year yields
 * only the difference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        #region Amortizacio
        public decimal EgyAmortizacio(kontirdataEntities _wkdc, DateTime zdatum, eszkoz adat)
        {
            // Rows belong to the asset when s90 equals eszkkod. Ordering by s05 then kulcs fixes
            // which ET row comes first, and ToList lets the synthetic opening rows be inserted at
            // the front.
            List<kontirsav> lista = _wkdc.kontirsav.Where(m => m.s90 == adat.eszkkod).OrderBy(m => m.s05).ThenBy(m => m.kulcs).ToList();
            if (adat.eszknyitobrutto != 0 || adat.eszknyitoecsszt != 0)
            {
                if (adat.eszknyitobrutto != 0)
                {
                    // The opening gross amount becomes a synthetic row dated at eszkecskezd,
                    // signed as BevET or KiadET; it only goes into the in-memory list.
                    lista.Insert(0, new kontirsav
                    {
                        s05 = adat.eszkecskezd,
                        s60 = adat.eszknyitobrutto,
                        s95 = (adat.eszknyitobrutto > 0 ? RECORDTYPE_S95.BevET : RECORDTYPE_S95.KiadET)
                    });
                }
                if (adat.eszknyitoecsszt != 0)
                {
                    // Inserted at index 0 after the gross row, so it ends up first; as an ECS type
                    // it only affects bev, not the pro-rated sum.
                    lista.Insert(0, new kontirsav
                    {
                        s05 = DateTime.MinValue,
                        s60 = adat.eszknyitoecsszt,
                        s95 = (adat.eszknyitoecsszt > 0 ? RECORDTYPE_S95.BevECS : RECORDTYPE_S95.KiadECS)
                    });
                }
            }
            decimal bev = 0, kiad = 0, ecs = 0;
            // Day number of Dec 31 in zdatum's year, so 365 or 366, the divisor for the daily
            // rate.
            int napsorsz = new DateTime(zdatum.Year, 12, 31).DayOfYear;
            bool first = true;
            foreach (kontirsav r in lista)
            {
                // An undated row is treated as MaxValue, so an undated ET row fails the datum <=
                // zdatum test and adds nothing to ecs.
                DateTime datum = r.s05 ?? DateTime.MaxValue;
                DateTime historySzama = new DateTime(zdatum.Year, 1, 1);
                if (r.s95 == RECORDTYPE_S95.BevET || r.s95 == RECORDTYPE_S95.KiadET)
                {
                    // Rows dated before the start date are counted from eszkecskezd instead.
                    if (adat.eszkecskezd > datum)
                        datum = adat.eszkecskezd;
                    if (datum <= zdatum)
                    {
                        // val is the number of days counted in the year. Example: zdatum on day
                        // 181 and datum on day 32 of the same year gives val = 181 - 32 + 1 = 150;
                        // a row from an earlier year keeps 181.
                        int val = zdatum.DayOfYear;
                        if (historySzama < datum)
                        {
                            val = val - datum.DayOfYear + 1;
                        }
                        decimal brt = 0;
                        if (first)
                        {
                            // Only the first ET row that gets this far has eszkmaradvany taken off
                            // its base, and KiadET rows count negative. Example: s60 1,000,000,
                            // eszkmaradvany 100,000, eszkecsszt 20, 365-day year, val 150: 900,000
                            // * 20 / 100 / 365 * 150 ≈ 73,972.60.
                            brt = ((r.s60 ?? 0) - (adat.eszkmaradvany ?? 0)) * (r.s95 == RECORDTYPE_S95.KiadET ? -1 : 1);
                        }
                        else
                        {
                            brt = (r.s60 ?? 0) * (r.s95 == RECORDTYPE_S95.KiadET ? -1 : 1);
                        }
                        first = false;
                        ecs = ecs + (brt * (adat.eszkecsszt ?? 0)) / 100 / napsorsz * val;
                    }
                }
                // bev is the signed balance over all of the asset's rows, regardless of date,
                // including the synthetic opening rows.
                if (r.s95 == RECORDTYPE_S95.BevET || r.s95 == RECORDTYPE_S95.BevFIN || r.s95 == RECORDTYPE_S95.KiadFINpl ||
                    r.s95 == RECORDTYPE_S95.KiadECS)
                {
                    bev += (r.s60 ?? 0);
                }
                if (r.s95 == RECORDTYPE_S95.KiadET || r.s95 == RECORDTYPE_S95.KiadFIN || r.s95 == RECORDTYPE_S95.KiadETpl ||
                    r.s95 == RECORDTYPE_S95.BevECS)
                {
                    bev -= (r.s60 ?? 0);
                }
                // kiad nets KiadFIN against BevFIN for rows dated from the first of zdatum's year
                // up to zdatum, which is what was already posted this year. A FIN row with null
                // s05 fails the >= datum test, because datum is then MaxValue.
                if (r.s95 == RECORDTYPE_S95.KiadFIN &&
                    (r.s05 ?? zdatum) <= zdatum &&
                    (r.s05 ?? zdatum) >= datum &&
                    (r.s05 ?? zdatum) >= historySzama)
                {
                    kiad += (r.s60 ?? 0);
                }
                if (r.s95 == RECORDTYPE_S95.BevFIN &&
                    (r.s05 ?? zdatum) <= zdatum &&
                    (r.s05 ?? zdatum) >= datum &&
                    (r.s05 ?? zdatum) >= historySzama)
                {
                    kiad -= (r.s60 ?? 0);
                }
            }
            // The year-to-date amount minus what was already posted this year goes through
            // strproc.mker with 0.
            ecs = strproc.mker(ecs - kiad, 0);
            // Caps the result so that bev - ecs does not fall below eszkmaradvany. Example: bev
            // 150,000, ecs 80,000, eszkmaradvany 100,000 gives ecs = 50,000.
            if ((bev - ecs) < (adat.eszkmaradvany ?? 0))
            {
                ecs = (bev - (adat.eszkmaradvany ?? 0));
            }
            return ecs;
        }

        /// <summary>
        /// Returns true only after a commit. Because err is by ref and any text in it forces a
        /// rollback, it must be empty on entry. fiok goes into every row's fiokkod, and aktiv
        /// limits the run to assets with eszkallapot 1.
        /// </summary>
        public bool AmortizacioLinearis(DateTime zdatum, ref string err, short fiok, ref int bizid, bool aktiv)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction tran = null;
            bool ok = true;
            try
            {
                // The connection is opened explicitly so the transaction and every context call
                // share it; finally closes it.
                _wkdc.Database.Connection.Open();
                tran = _wkdc.Database.BeginTransaction();
                int bizonylatid = 0;
                idoszakwidthparams idoszak = GetIdoszak(zdatum);
                bool elsoParam = strproc.FindBooleanParam(idoszak.hpparam, "", false);
                bool masodikParam = strproc.FindBooleanParam(idoszak.hpparam, "", false);
                bool harmadikParam = strproc.FindBooleanParam(idoszak.hpparam, "", false);
                // Assets with any row whose programkod is 602 to 610 are skipped. Rows posted here
                // use 600, so they do not exclude the asset on a later run.
                var eszkozok = _wkdc.eszkoz.Where(m => (aktiv ? m.eszkallapot == 1 : true)
                                                      && m.eszkecsmod == 1
                                                      && m.eszkecskezd <= zdatum
                                                      && !_wkdc.kontirsav.Any(n => n.s90 == m.eszkkod && n.programkod >= 602 && n.programkod <= 610));
                bizonylat fa = new bizonylat();
                decimal osszesen = 0;
                foreach (eszkoz p in eszkozok)
                {
                    decimal r = EgyAmortizacio(_wkdc, zdatum, p);
                    if (r != 0)
                    {
                        // The voucher is created once, on the first nonzero amount, and its id is
                        // reused for every row. If no asset yields an amount, no voucher is made
                        // and bizid keeps its value.
                        if (bizonylatid == 0)
                        {
                            fa.partnerid = 0;
                            fa.bizonylat_szama = "" + zdatum.ToShortDateString();
                            fa.kruserid = prgvar.Aktuseradat.kruserid;
                            fa.partnerid = 0;
                            fa.bizonylat_datuma = zdatum;
                            fa.devrovnev = "";
                            fa.rogzdat = DateTime.Now;
                            // This signed first amount is provisional; the sum of absolute values
                            // replaces it before the commit.
                            fa.bizonylat_brutto = r;
                            ok &= Vanilyenbizonylat(_wkdc, 0, fa.bizonylat_szama, fa);
                            bizonylatid = fa.bizonylatid;
                            bizid = bizonylatid;
                        }
                        osszesen += Math.Abs(r);
                        // A positive amount is posted as KiadFIN and a negative one as BevFIN,
                        // always with the absolute value, which is how EgyAmortizacio reads them
                        // back.
                        kontirsav sav = new kontirsav
                        {
                            idoszak_azonosito = idoszak.idoszak_azonosito,
                            s35 = fa.bizonylat_szama,
                            s05 = fa.bizonylat_datuma,
                            valos = 1,
                            konyvtip = 6,
                            fiokkod = fiok,
                            bizonylatid = bizonylatid,
                            kruserid = prgvar.Aktuseradat.kruserid,
                            s20 = "",
                            s25 = p.eszkecsfkolt,
                            s27 = p.eszkecs,
                            s90 = p.eszkkod,
                            s95 = (r > 0 ? RECORDTYPE_S95.KiadFIN : RECORDTYPE_S95.BevFIN),
                            s60 = Math.Abs(r),
                            programkod = 600,
                            s50 = ""
                        };
                        // ok accumulates every helper's result, and any false sets err below,
                        // which forces a rollback.
                        ok &= KontirsavrUjmodi(_wkdc, sav, 0);
                        ok &= AmortizacioFelbontasadd(_wkdc, p, harmadikParam, masodikParam, elsoParam, sav.kulcs, r, bizonylatid);
                    }
                }
                if (!ok)
                {
                    err = "Hiba az értékcsökkenés könyvelésekor!";
                }
                else
                {
                    foreach (bizonylat biz in _wkdc.bizonylat.Where(m => m.bizonylatid == fa.bizonylatid))
                    {
                        biz.bizonylat_brutto = osszesen;
                    }
                }
                if (string.IsNullOrEmpty(err))
                {
                    _wkdc.SaveChanges();
                    tran.Commit();
                    return true;
                }
                tran.Rollback();
                return false;
            }
            catch (Exception ex)
            {
                // The exception message, and the inner one if present, are appended to err rather
                // than replacing it.
                err = err + ex.Message + Environment.NewLine + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);
                if (tran != null)
                    tran.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Kisértékű tárgyi eszközök terhére értékcsökkentés
        /// </summary>  
        /// <param name="_wkdc">jelenlegi context</param>
        /// <param name="adat">eszköz adat</param>
        /// <param name="bizid">bizonylat azonosító</param>
        /// <returns></returns>
        public decimal EgyAmortizacioKisosszegu(kontirdataEntities _wkdc, eszkoz adat, ref int bizid)
        {
            var lista = _wkdc.kontirsav.Where(m => m.s90 == adat.eszkkod).OrderBy(m => m.s05).ThenBy(m => m.kulcs);
            decimal osszeg = 0;
            foreach (kontirsav r in lista)
            {
                // Unlike EgyAmortizacio, ECS rows are ignored and nothing is date-limited or
                // pro-rated. The result is the whole signed balance less eszkmaradvany.
                if (r.s95 == RECORDTYPE_S95.BevET || r.s95 == RECORDTYPE_S95.BevFIN || r.s95 == RECORDTYPE_S95.KiadFINpl)
                    osszeg += r.s60 ?? 0;
                if (r.s95 == RECORDTYPE_S95.KiadET || r.s95 == RECORDTYPE_S95.KiadFIN ||
                    r.s95 == RECORDTYPE_S95.KiadETpl)
                    osszeg -= r.s60 ?? 0;
                // bizid ends as the voucher id of the last ET row in s05, kulcs order; with no ET
                // row it keeps the caller's value.
                if (r.s95 == RECORDTYPE_S95.BevET || r.s95 == RECORDTYPE_S95.KiadET)
                    bizid = r.bizonylatid;
            }
            if ((adat.eszkmaradvany ?? 0) != 0) osszeg -= adat.eszkmaradvany ?? 0;
            return osszeg;
        }
        #endregion
    }
}
