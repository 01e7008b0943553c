/*
 * Looks up VAT rate rows (afatip) and currency type rows (devizatip) through an Entity Framework
 * context. The VAT queries filter by type id or by rate. The date-aware ones keep rows whose
 * ervkezd start date is not after a given day and take the latest. The single-record readers copy
 * one row's fields into an object the caller passes by ref. The currency methods list, read, check
 * and maintain devizatip rows through the class's wkdc context, and several methods fall back to
 * wkdc when passed a null context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Takes the row of this type in force on mikor. For example, with rows starting 1 January
        /// and 1 July and mikor on 5 March, the January row is used. There is no try block, so when
        /// no row qualifies, reading afa on the null result throws to the caller.
        /// </summary>
        public double ervenyes_afakulcs(kontirdataEntities wkdcx, int afatipusid, DateTime mikor)
        {
            return Convert.ToDouble(wkdcx.afatip.Where(a =>
                 a.afatipusid == afatipusid
              && a.ervkezd <= mikor).OrderByDescending(j => j.ervkezd).FirstOrDefault().afa);
        }
        public int ervenyes_afakulcs_afatipidje(kontirdataEntities wkdcx, int afatipusid, DateTime mikor)
        {
            try
            {
                // Applies the same date rule, and ThenBy picks the lowest afatipid among rows
                // sharing a start date. When nothing matches, a new afatip stands in, so its
                // afatipid is returned.
                afatip adat = wkdcx.afatip.Where(a =>
                                  a.afatipusid == afatipusid
                               && a.ervkezd <= mikor).OrderByDescending(j => j.ervkezd).ThenBy(i => i.afatipid).FirstOrDefault() ?? new afatip();
                return Convert.ToInt32(adat.afatipid);
            }
            catch (Exception)
            {
                // Any failure in the query or the conversion yields 0.
                return 0;
            }
        }

        public bool EgyAfatipadatkiolvas(kontirdataEntities _wkdcx, int afatipid, ref afatip adat)
        {
            kontirdataEntities wkdcx = _wkdcx ?? wkdc;
            try
            {
                // Resetting the id first lets the caller detect a miss: afatipid stays 0 when no
                // row matched. The return value only reports whether the query threw. If several
                // rows were enumerated, the last one's values remain.
                adat.afatipid = 0;
                foreach (var sor in wkdcx.afatip.Where(a => a.afatipid == afatipid))
                {
                    adat.afa = sor.afa;
                    adat.afabiznev = sor.afabiznev;
                    adat.afatetnev = sor.afatetnev;
                    adat.afatipid = sor.afatipid;
                    adat.afatipusid = sor.afatipusid;
                    adat.ervkezd = sor.ervkezd;
                    adat.hasznalt = sor.hasznalt;
                    adat.modidate = sor.modidate;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    
        /// <summary>
        /// Mirrors EgyAfatipadatkiolvas but fills adat.afatipdat, turns a null afatetnev into an
        /// empty string, and has no fallback for a null context.
        /// </summary>
        private bool EgyTAfatipadatkiolvas(kontirdataEntities wkdcx, int afatipid, ref afatipadat adat)
        {
            try
            {
                adat.afatipdat.afatipid = 0;
                foreach (var sor in wkdcx.afatip.Where(a => a.afatipid == afatipid))
                {
                    adat.afatipdat.afa = sor.afa;
                    adat.afatipdat.afabiznev = sor.afabiznev;
                    adat.afatipdat.afatetnev = sor.afatetnev == null ? string.Empty: sor.afatetnev;
                    adat.afatipdat.afatipid = sor.afatipid;
                    adat.afatipdat.afatipusid = sor.afatipusid;
                    adat.afatipdat.ervkezd = sor.ervkezd;
                    adat.afatipdat.hasznalt = sor.hasznalt;
                    adat.afatipdat.modidate = sor.modidate;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public int afakulcs_afatipidje(kontirdataEntities wkdcx, decimal afa)
        {
            try
            {
                // Matches the exact rate with no date filter and no ordering, so which of several
                // matching rows wins is not fixed.
                afatip adat = wkdcx.afatip.Where(a =>
                                   a.afa == afa).FirstOrDefault();
                return Convert.ToInt32(adat == null ? 0 : adat.afatipid);
            }
            catch
            {
                return 0;
            }
        }
        public int afakulcs_afatipidje_csakervenyes(kontirdataEntities wkdcx, decimal afa)
        {
            try
            {
                // Only rows already in force today count, and the one with the newest start date
                // is chosen.
                afatip adat = wkdcx.afatip.Where(
                                    a =>a.afa == afa
                                 && a.ervkezd <= DateTime.Today).OrderByDescending(j => j.ervkezd).FirstOrDefault();
                return Convert.ToInt32(adat == null ? 0 : adat.afatipid);
            }
            catch
            {
                return 0;
            }
        }
        public List<devizatip> GetAllDevizatip()
        {
            List<devizatip> Res = new List<devizatip>();
            // Replaces the empty list created above. Rows without a currency code are excluded,
            // and the rest are sorted by code.
            Res = wkdc.devizatip.Where(a => a.devrovnev != null).OrderBy(j => j.devrovnev).ToList();
            return Res;
        }

        public List<devizatipdispl> GetAllDevizatipII()
        {
            List<devizatipdispl> Res = new List<devizatipdispl>();
            devizatipdispl kitolt;
            var regilista = wkdc.devizatip.Where(a => a.devrovnev != null).OrderBy(j => j.devrovnev);
            foreach (var sor in regilista)
            {
                kitolt = new devizatipdispl();
                // Builds the display text as name, a space, then code, so devnev "Euro" with
                // devrovnev "EUR" gives "Euro EUR".
                kitolt.displ = sor.devnev +" "+ sor.devrovnev;
                kitolt.devrovnev = sor.devrovnev;
                kitolt.dt.devnev = sor.devnev;
                kitolt.dt.devrovnev = sor.devrovnev;
                kitolt.dt.hasznalt = sor.hasznalt;
                Res.Add(kitolt);
            }
            return Res;
        }

        /// <summary>
        /// newormodi selects the action: 0 inserts adat, 1 copies devnev and hasznalt onto the rows
        /// with adat's code, and 2 deletes. Any other value just saves pending changes.
        /// </summary>
        public bool DevizatipMuv(devizatip adat, short newormodi)
        {
            try
            {
                if (newormodi == 0)
                    wkdc.devizatip.Add(adat);
                if (newormodi == 1)
                {
                    foreach (var sor in wkdc.devizatip.Where(a => a.devrovnev == adat.devrovnev))
                    {
                        sor.devnev = adat.devnev;
                        sor.hasznalt = adat.hasznalt;
                    }
                }
                if (newormodi == 2)
                {
                    // Exchange rate rows for this code are removed together with the currency, so
                    // no arfolyam row is left pointing at a deleted code.
                    foreach (var arfka in wkdc.arfolyam.Where(a => a.devrovnev == adat.devrovnev))
                        wkdc.arfolyam.Remove(arfka);
                    foreach (var sor in wkdc.devizatip.Where(a => a.devrovnev == adat.devrovnev))
                        wkdc.devizatip.Remove(sor);
                }
                // One save commits whichever branch ran. An exception from it or from the queries
                // returns false.
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        private bool EgyDevizaadatkiolvas(kontirdataEntities _wkdcx, string devrovnev, ref devizatip adat)
        {
            kontirdataEntities wkdcx = _wkdcx ?? wkdc;
            try
            {
                // An empty devrovnev after the call means either the input was empty or no row was
                // found.
                adat.devrovnev = "";
                if (!string.IsNullOrEmpty(devrovnev))
                {
                    foreach (var sor in wkdcx.devizatip.Where(a => a.devrovnev == devrovnev))
                    {
                        adat.devnev = sor.devnev;
                        adat.devrovnev = sor.devrovnev;
                        adat.hasznalt = sor.hasznalt;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        private bool EgyDevizaadatkeres(kontirdataEntities _wkdcx, string devrovnev)
        {
            kontirdataEntities wkdcx = _wkdcx ?? wkdc;
            try
            {
                // "HUF" counts as known without querying. Any other code counts when at least one
                // devizatip row has it, and query errors give false.
                return devrovnev == "HUF" ? true : wkdcx.devizatip.Where(a => a.devrovnev == devrovnev).Count() > 0 ? true : false;
            }
            catch
            {
                return false;
            }
        }
    }
}
