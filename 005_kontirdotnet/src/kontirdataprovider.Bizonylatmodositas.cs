/*
 * Supports changing and deleting documents. It sums the current user's lines being entered,
 * deletes a document that no accounting line refers to, and decides whether a document may still
 * be modified. It also finds the latest currency-conversion date of a cash or bank account and
 * returns the last number the user entered. The current period and user come from prgvar. Most
 * methods open their own context, but Bizonylattorol and ForintositasMaxDatuma work on the context
 * the caller passes in, and Bizonylattorol only marks rows for removal without saving.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data.Entity.Core.Objects;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using KifejezesKiertekeloLib;
using System.Web.Configuration;
using System.Runtime.Remoting.Contexts;
using Newtonsoft.Json;
using System.Transactions;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.Net.Http;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Sums the current user's kontirsavr lines of the current period for one konyvtip and
        /// fiok, and also filters by s27 when fsz is not empty. The sum uses devertek when dev is
        /// set and s60 otherwise. It is accumulated as a double and passed to strproc.mker with 2.
        /// </summary>
        public double Ellenorzovegosszeg(short konyvtip, short fiok, string fsz, bool dev)
        {
            double oret = 0;
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var r = from x in _wkdc.kontirsavr
                        where (x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == prgvar.Aktidoszak_id && x.kruserid == prgvar.Aktuseradat.kruserid && (String.IsNullOrEmpty(fsz) ? true : x.s27 == fsz)) select x;
                foreach (var v in r)
                {
                    oret += Convert.ToDouble(dev ? v.devertek : v.s60);
                }
            }
            return strproc.mker(oret, 2);
        }

        public void Bizonylattorol(kontirdataEntities _wkdc, int bizonylatid)
        {
            // Pending changes in the context are saved first, because the raw SQL counts below
            // read the database and would not see rows that are only tracked.
            _wkdc.SaveChanges();
            List<string> tablasz = new List<string> { "kontirsav", "kontirsavr" }; // a bizonylatra hivatkozó könyvelési sorok táblái (kontir.sql; a tolawkrow metatábla nincs benne)
            int hivat = 0;
            foreach (string t in tablasz)
            {
                if (t != "*")
                {
                    // Counts the lines in each table that refer to the document; hivat holds the
                    // total over both tables.
                    string strsql = "select count(*) from dbo." + t + " where bizonylatid=" + bizonylatid.ToString();
                    var vv = _wkdc.Database.SqlQuery<int>(strsql);
                    foreach (var jdb in vv)
                    {
                        hivat += jdb;
                    }
                }
            }
            // Only a document with no referring line in either table is removed, together with its
            // navonlineszla rows. The removals are only marked on _wkdc, and the caller's
            // SaveChanges writes them.
            if (hivat == 0)
            {
                _wkdc.navonlineszla.RemoveRange(_wkdc.navonlineszla.Where(x => x.bizonylatid == bizonylatid));
                var r = from x in _wkdc.bizonylat
                        where x.bizonylatid == bizonylatid
                        select x;
                foreach (var jj in r)
                {
                    _wkdc.bizonylat.Remove(jj);
                }
            }
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure, returning false with err set.
        /// First, Vanhozzakonyveles must report nothing, and its message depends on Tools. Second,
        /// no line in either table may carry a special programkod. Third, no currency conversion
        /// may be dated after a cash or bank line of the document.
        /// </summary>
        public bool BizonylatModosithato(bizonylatdisplay biz, bool Tools, ref string err)
        {
            bool ret = true;
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                if (Vanhozzakonyveles(biz.bizonylatid, Tools))
                {
                    if (!Tools)
                        err = "A bizonylat már le lett könyvelve, nem módosítható.";
                    else
                        err = "A bizonylat már le lett számlázva, nem módosítható.";
                    return false;
                }
                // spec prog-kontir ellenőrzés
                int i = 0;
                var vil = from x in _wkdc.kontirsav
                          where x.bizonylatid == biz.bizonylatid
                          select x;
                foreach (var vb in vil)
                {
                    // A single line with any of these program codes, in either table, is enough to
                    // block modification.
                    if (strproc.Eleme_e(Convert.ToInt32(vb.programkod), new int[] { 501, 502, 503, 504, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 700 }))
                        i++;
                }
                var vir = from x in _wkdc.kontirsavr
                          where x.bizonylatid == biz.bizonylatid
                          select x;
                foreach (var vb in vir)
                {
                    if (strproc.Eleme_e(Convert.ToInt32(vb.programkod), new int[] { 501, 502, 503, 504, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 700 }))
                        i++;
                }
                if (i != 0)
                {
                    err = "Speciális program kontíros bizonylat nem módosítható.";
                    return false;
                }
                // devizabizonylat forintositas check
                foreach (var j in vil)
                {
                    string devkod = string.Empty;
                    // When both s25 and s27 are cash or bank accounts, s27 wins because it is
                    // assigned last. Enumerating vil here runs its query a second time.
                    if (strproc.Penztarvagybank_e(j.s25, "#ALLCA#", j.idoszak_azonosito, "")) devkod = j.s25;
                    if (strproc.Penztarvagybank_e(j.s27, "#ALLCA#", j.idoszak_azonosito, "")) devkod = j.s27;
                    if (!String.IsNullOrEmpty(devkod))
                    {
                        DateTime? dd = ForintositasMaxDatuma(_wkdc, devkod, j.idoszak_azonosito);
                        // The comparison is false when s05 is null. When the account has no
                        // conversion, the date is DateTime.MinValue, which is never later than a
                        // line date, so it does not block. A conversion dated after the line
                        // blocks the change.
                        if (dd > j.s05)
                        {
                            err = "Már intézkedtek ezen fizetőeszköz átváltásáról.";
                            return false;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the latest s05 among the programkod 500 lines of period iid whose s27 equals
        /// fsz. With no such line, or with only null dates, it returns DateTime.MinValue.
        /// </summary>
        public DateTime ForintositasMaxDatuma(kontirdataEntities _wkdc, string fsz, int iid)
        {
            DateTime ret = DateTime.MinValue;
            var r = from x in _wkdc.kontirsav
                    where x.s27 == fsz && x.idoszak_azonosito == iid && x.programkod == 500
                    select new { x.s05, Dummy = "" };
            // The constant Dummy key puts every row into one group, so Max runs over all matching
            // rows. With no rows there is no group, and ret keeps MinValue.
            var rr = from x in r
                     group x by new { x.Dummy } into xx
                     select
                      new
                      {
                          Column1 = xx.Max(p => p.s05)
                      };
            foreach (var v in rr)
            {
                ret = v.Column1.HasValue ? v.Column1.GetValueOrDefault() : DateTime.MinValue;
            }
            return ret;
        }

        /// <summary>
        /// Returns s35 (when s35e is set) or sorszam of the current user's kontirsavr line of the
        /// given konyvtip that has the highest kulcs. When there is no such line it returns an
        /// empty string; otherwise the value comes back as stored, which may be null.
        /// </summary>
        public string UtolsoBizonylatszamvagysorszam(short konyvtip, bool s35e)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                string ret = string.Empty;
                var r = from x in _wkdc.kontirsavr
                        where (x.konyvtip == konyvtip && x.kruserid == prgvar.Aktuseradat.kruserid)
                        select x;
                var rr = r.OrderByDescending(x => x.kulcs).FirstOrDefault();
                if (rr != null)
                    ret = s35e ? rr.s35 : rr.sorszam;
                return ret;
            }
        }
    }
}
