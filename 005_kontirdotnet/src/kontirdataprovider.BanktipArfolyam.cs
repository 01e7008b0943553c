/*
 * Reads and maintains bank records and their exchange-rate rows through the entity context wkdc,
 * with a few helpers that accept a caller's context instead. BanktipMuv and ArftipMuv share one
 * mode code (0 adds, 1 updates, 2 deletes), commit with a single SaveChanges, and turn any
 * exception into a return value instead of throwing. Deleting a bank first removes every arfolyam
 * row with its bankid. GetAktualisArfolyam picks the most recent rate dated on or before a given
 * day and copies its values into a caller-supplied object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        #region bankkezeles
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<banktipdispl> GetAllBanktip()
        {
            List<banktipdispl> result = new List<banktipdispl>();
            // Banks whose banknev is null are left out, and the rest are sorted by rnev.
            var bankok = from m in wkdc.bank where m.banknev != null orderby m.rnev ascending select m;
            foreach (var x in bankok)
            {
                banktipdispl xx = new banktipdispl();
                // The display text joins three fields with spaces, so banknev "A", rnev "B" and
                // bankid 7 give "A B 7".
                xx.displ = x.banknev + " " + x.rnev + " " + x.bankid.ToString();
                xx.dt.bankid = x.bankid;
                xx.dt.rnev = x.rnev;
                xx.dt.banknev = x.banknev;
                xx.dt.hasznalt = x.hasznalt;
                result.Add(xx);
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int BanktipMuv(bank adat, Int16 newormodi)
        {
            try
            {
                // A mode other than 0, 1 or 2 queues no change, but SaveChanges still runs and
                // adat.bankid is returned.
                if (newormodi == 0)
                {
                    wkdc.bank.Add(adat);
                }
                if (newormodi == 1)
                {
                    // An update copies only banknev and hasznalt; rnev keeps its stored value.
                    var x = from m in wkdc.bank where m.bankid == adat.bankid select m;
                    foreach (var xx in x)
                    {
                        xx.banknev = adat.banknev;
                        xx.hasznalt = adat.hasznalt;
                    }
                }
                if (newormodi == 2)
                {
                    // The bank's rate rows are marked for removal before the bank itself, and both
                    // removals are committed by the one SaveChanges below.
                    var xarf = from m in wkdc.arfolyam where m.bankid == adat.bankid select m;
                    foreach (var yy in xarf)
                    {
                        wkdc.arfolyam.Remove(yy);
                    }
                    var x = from m in wkdc.bank where m.bankid == adat.bankid select m;
                    foreach (var xx in x)
                    {
                        wkdc.bank.Remove(xx);
                    }
                }
                wkdc.SaveChanges();
                // A delete returns 0, add and update return adat.bankid, and any exception returns
                // -1, so callers can tell a failure from an id.
                if (newormodi == 2 ) return 0;
                return adat.bankid;
            }
            catch
            {
                return -1;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyBankadatkiolvas(kontirdataEntities _wkdcx,int bankid,ref bank adat)
        {
            // A non-null context from the caller is used; otherwise the class's shared wkdc is
            // queried.
            kontirdataEntities wkdc =_wkdcx ?? this.wkdc;
            try 
            {
                // bankid is reset to 0 first, so a lookup that finds no row still returns true but
                // leaves bankid at 0 as the not-found signal.
                adat.bankid = 0;
                var x = from m in wkdc.bank where m.bankid == bankid select m;
                foreach (var xx in x)
                {

                    adat.bankid = xx.bankid;
                    adat.banknev = xx.banknev;
                    adat.hasznalt = xx.hasznalt;
                    adat.rnev = xx.rnev;
                }
                // true only means the query ran; a missing bank is reported through adat.bankid,
                // not through this value.
                return true;

            }
            catch
            {
                return false;
               
            }
         
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyBankadatkiolvas(kontirdataEntities _wkdcx, string rnev, ref bank adat)
        {
            kontirdataEntities wkdc = _wkdcx ?? this.wkdc;
            try
            {
                adat.bankid = 0;
                // If several banks share the same rnev, each match overwrites adat, so the last
                // one enumerated wins.
                var x = from m in wkdc.bank where m.rnev == rnev select m;
                foreach (var xx in x)
                {

                    adat.bankid = xx.bankid;
                    adat.banknev = xx.banknev;
                    adat.hasznalt = xx.hasznalt;
                    adat.rnev = xx.rnev;
                }
                return true;

            }
            catch
            {
                return false;

            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool EgyBankadatkeres(kontirdataEntities _wkdcx, string rnev )
        {
            kontirdataEntities wkdc = _wkdcx ?? this.wkdc;
            try
            {
              
                var x = from m in wkdc.bank where m.rnev == rnev select m;
                // Returns true when at least one bank has this rnev; an exception also yields
                // false, so a query error looks the same as not found.
                return x.Count() > 0;

            }
            catch
            {
                return false;

            }

        }
        #endregion
        #region arfolyamkezeles
        /// <summary>
        /// Only badat.bankid and dadat.devrovnev are used as filters; the rows come back newest
        /// devdat first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<arfolyam> GetAllArfolyam(devizatip dadat, bank badat)
        {
            List<arfolyam> result = new List<arfolyam>();
            var arfolyamok = from m in wkdc.arfolyam where m.bankid == badat.bankid 
                             && m.devrovnev == dadat.devrovnev orderby m.devdat descending select m ;
           result = arfolyamok.ToList();
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<arfolyam> GetAllArfolyam(string devrovnev, int bankid)
        {
            List<arfolyam> result = new List<arfolyam>();
            var arfolyamok = from m in wkdc.arfolyam
                             where m.bankid == bankid
                             && m.devrovnev == devrovnev
                             orderby m.devdat descending
                             select m;
            result = arfolyamok.ToList();
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ArftipMuv(arfolyam adat, Int16 newormodi)
        {
            try
            {
                // Rate rows are identified by the devrovnev, bankid and devdat triple, which the
                // update and delete branches match on.
                if (newormodi == 0)
                {
                    wkdc.arfolyam.Add(adat);
                }
                if (newormodi == 1)
                {
                    var x = from m in wkdc.arfolyam
                            where m.devrovnev == adat.devrovnev
                            && m.bankid == adat.bankid
                             && m.devdat ==adat.devdat
                            select m;
                    foreach (var xx in x)
                    {
                        // All six rate values are overwritten, while the identifying triple stays
                        // unchanged.
                        xx.deverte = adat.deverte;
                        xx.devertk = adat.devertk;
                        xx.devertv = adat.devertv;
                        xx.deverteure = adat.deverteure;
                        xx.deverteurk = adat.deverteurk;
                        xx.deverteurv = adat.deverteurv;
                    }
                }
                if (newormodi == 2)
                {
                    var x = from m in wkdc.arfolyam
                            where m.devrovnev == adat.devrovnev
                              && m.bankid == adat.bankid
                              && m.devdat == adat.devdat
                            select m;
                    foreach (var xx in x)
                    {
                        wkdc.arfolyam.Remove(xx);
                    }
                }
                // On any exception the method returns false instead of throwing.
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
      
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetAktualisArfolyam(kontirdataEntities wkdcx,int bid, string dnem,DateTime d, ref arfolyam result)
        {
            try
            {
                // Rates are filtered to the bank and currency and to dates not after d, newest
                // first, so the first row is the one in force on d.
                var arfolyamok = from m in wkdcx.arfolyam
                                 where m.bankid == bid
                                 && m.devrovnev == dnem
                                 && m.devdat <= d
                                 orderby m.devdat descending
                                 select m;
                // With rates stored for day 5 and day 10 of a month and d on day 8, the day 5 row
                // is taken; with d before every stored date the result is null.
                arfolyam data = arfolyamok.FirstOrDefault();
                if (data != null)
                {
                    // result receives copied values, not the tracked entity, so changing it does
                    // not alter the stored row.
                    result.bankid = bid;
                    result.devrovnev = dnem;
                    // devdat is set to the requested day d, not to the date of the row that
                    // supplied the rates.
                    result.devdat = d;
                    // Convert.ToDecimal turns a null value into 0, so a missing rate arrives as 0
                    // instead of null.
                    result.deverte = Convert.ToDecimal(data.deverte);
                    result.devertv = Convert.ToDecimal(data.devertv);
                    result.devertk = Convert.ToDecimal(data.devertk);      
                    result.deverteure = Convert.ToDecimal(data.deverteure);
                    result.deverteurv = Convert.ToDecimal(data.deverteurv);
                    result.deverteurk = Convert.ToDecimal(data.deverteurk);
                    return true;
                }
                // false means no rate exists on or before d, and in that case result is left
                // untouched.
                return false;
            }
            catch
            { 
                return false;
              
            }

        }
        #endregion


    }
}
