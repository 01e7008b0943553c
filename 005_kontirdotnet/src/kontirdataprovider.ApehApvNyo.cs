/*
 * Reads and maintains apeh_apv variable rows and apeh_nyo and apeh_ael form rows through Entity
 * Framework contexts. The two delete helpers only mark rows for removal on a context the caller
 * passes in, so nothing is deleted until that caller saves. GetApeh_apvmodihoz, GetApeh_apvhint,
 * GetAllApeh_nyo and Apeh_nyo_modi each open their own context from prgvar.EFConnectionString and
 * dispose it on return. SetExelValtozok instead uses ConnString and wraps all of its updates in
 * one explicit transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Ionic.Zlib;
using Ionic.Zip;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// Marks every apeh_ael row with a matching nyomtip_azon for deletion on _wkdc without
        /// calling SaveChanges, so the caller must save. An exception while querying or removing
        /// returns false instead of propagating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_aelmindtorol(kontirdataEntities _wkdc, string nyomtip_azon)
        {
            try
            {
                var itemsToDelete_wh =
                  from i in _wkdc.apeh_ael
                  where i.nyomtip_azon == nyomtip_azon
                  select i;

                foreach (var i in itemsToDelete_wh)
                {
                    _wkdc.apeh_ael.Remove(i);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as Apeh_aelmindtorol but with no filter: every apeh_apv row is
        /// marked for removal and is deleted only by the caller's SaveChanges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_apvmindtorol(kontirdataEntities _wkdc)
        {
            try
            {
                var itemsToDelete_wh =
                  from i in _wkdc.apeh_apv
                  select i;

                foreach (var i in itemsToDelete_wh)
                {
                    _wkdc.apeh_apv.Remove(i);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<apeh_apv> GetAllApeh_apv(kontirdataEntities _wkdc)
        {
            // A null argument falls back to the provider's own wkdc context.
            kontirdataEntities _wkdc_wh = _wkdc == null ? wkdc : _wkdc;

            return (from i in _wkdc_wh.apeh_apv
                    orderby i.valt_nev
                    select i).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<apeh_apv> GetApeh_apvmodihoz(bool szaziskell = false)
        {
            using (kontirdataEntities wh_dc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // szaziskell selects one of two disjoint groups: valt_mezobol 100 ordered by
                // valt_label, or valt_mezobol 0 ordered by valt_sorrend. Rows with any other
                // valt_mezobol are never returned.
                if (szaziskell)
                    return (from i in wh_dc.apeh_apv
                            where i.valt_mezobol == 100
                            orderby i.valt_label
                            select i).ToList();
                else
                    return (from i in wh_dc.apeh_apv
                            where i.valt_mezobol == 0
                            orderby i.valt_sorrend
                            select i).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetApeh_apvhint(string nev)
        {
            using (kontirdataEntities wh_dc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return (from i in wh_dc.apeh_apv
                        where i.valt_nev == nev
                        select i).FirstOrDefault().valt_hint;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetExelValtozok(Dictionary<string, string> data)
        {
            kontirdataEntities wdc_wh = new kontirdataEntities(ConnString);
            DbContextTransaction tran_wh = null;
            try
            {
                // The connection is opened before BeginTransaction so the whole batch runs on one
                // connection. The finally block closes it whatever the outcome.
                wdc_wh.Database.Connection.Open();
                tran_wh = wdc_wh.Database.BeginTransaction();

                foreach (var item in data)
                {
                    // Each dictionary key names an apeh_apv row by valt_nev, and its value
                    // replaces that row's valt_mezo. For example, the pair ("A", "12") sets
                    // valt_mezo of row A to "12".
                    apeh_apv adat_wh = (from i in wdc_wh.apeh_apv
                                        where i.valt_nev == item.Key
                                        select i).FirstOrDefault();
                    wdc_wh.apeh_apv.Attach(adat_wh);
                    adat_wh.valt_mezo = item.Value;
                }
                // All updates are saved once and committed together. Any exception rolls the whole
                // batch back and returns false, so no partial update is kept.
                wdc_wh.SaveChanges();
                tran_wh.Commit();

                return true;
            }
            catch
            {
                if (tran_wh != null)
                    tran_wh.Rollback();
                return false;
            }
            finally
            {
                if (wdc_wh.Database.Connection.State == System.Data.ConnectionState.Open)
                    wdc_wh.Database.Connection.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<apeh_nyo> GetAllApeh_nyo(string nyomtnev)
        //nyomtnev: nyomtipazon
        {
            using (kontirdataEntities wh_dc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return (from i in wh_dc.apeh_nyo
                        where i.nyomtip_azon == nyomtnev
                        orderby i.lap, i.sor, i.oszlop
                        select i).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_nyo_modi(apeh_nyo adat)
        {
            try
            {
                using (kontirdataEntities wh_dc = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    var items_wh = from i in wh_dc.apeh_nyo
                                   where i.nyomtip_azon == adat.nyomtip_azon
                                   && i.kod == adat.kod
                                   select i;

                    // An empty keplet is stored as NULL rather than as an empty string. This also
                    // changes the caller's adat object.
                    if (string.IsNullOrEmpty(adat.keplet))
                        adat.keplet = null;


                    // Every row that shares both nyomtip_azon and kod gets the same keplet and
                    // kellnullas, not just one row.
                    foreach (var elem in items_wh)
                    {
                        elem.keplet = adat.keplet;
                        elem.kellnullas = adat.kellnullas;
                    }
                    wh_dc.SaveChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
