/*
 * Saves one document header or one booking line in a single database transaction, and validates a
 * document header before it is saved. KonyvelEgysortKontirsavba picks its write steps from the
 * kontirstate value and the tools flag and ANDs their results. It commits only when every step
 * reported success; a failed step, or an exception once the transaction has begun, rolls the whole
 * change back. EgyBizfejCheck runs every header check and collects all messages instead of
 * stopping at the first one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// Uses its own context and connection, so nothing is shared with other contexts of the
        /// provider. err is written only when an exception is caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KonyvelEgysortKontirsavba(kontirstate state, bizonylatdisplay badat, kontirsavdisplay kadat, ref string err, bool tools)
        {
            bool success = true;

            kontirdataEntities ctx = new kontirdataEntities(this.ConnString);
            System.Data.Entity.DbContextTransaction tran = null;
            try
            {
                ctx.Database.Connection.Open();
                tran = ctx.Database.BeginTransaction();

                if (state == kontirstate.koBizKontIns)
                {
                    // The header is written first. The line receives badat.bizonylatid only after
                    // that call succeeds, so it takes whatever id that call left in badat.
                    success &= BizonylatUjModi(ctx, badat, 0);

                    if (success)
                    {
                        kadat.bizonylatid = badat.bizonylatid;
                        success &= KontirsavrUjmodi(ctx, kadat, 0);
                    }
                }

                if (state == kontirstate.koBizModi)
                {
                    kadat.bizonylatid = badat.bizonylatid;
                    // &= does not short-circuit, so the line update still runs when the header
                    // update failed. The false result then leads to a rollback.
                    success &= BizonylatUjModi(ctx, badat, 1);
                    // tools selects between the Kontirsavr… and Kontirsav… variants of each step.
                    if (!tools) success &= KontirsavrUjmodiFromBizonylat(ctx, badat);
                    else success &= KontirsavUjmodiFromBizonylat(ctx, badat);
                }

                if (state == kontirstate.koKontIns)
                {
                    kadat.bizonylatid = badat.bizonylatid;
                    success &= KontirsavrUjmodi(ctx, kadat, 0);
                }

                if (state == kontirstate.koKontModi)
                {
                    kadat.bizonylatid = badat.bizonylatid;
                    if (!tools) success &= KontirsavrUjmodi(ctx, kadat, 1);
                    else success &= KontirsavUjmodi(ctx, kadat, 1);
                }

                if (state == kontirstate.koBizCsere)
                {
                    if (!tools)
                    {
                        // The line is moved to bizonylatid_new first. badat then takes the new id,
                        // so the follow-up update works against the new document.
                        success &= Kontirsavrmodibizonylatid(ctx, kadat, kadat.bizonylatid_new);
                        badat.bizonylatid = kadat.bizonylatid_new;
                        success &= KontirsavrUjmodiFromBizonylat(ctx, badat);
                    }
                    else
                    {
                        success &= Kontirsavmodibizonylatid(ctx, kadat, kadat.bizonylatid_new);
                        badat.bizonylatid = kadat.bizonylatid_new;
                        success &= KontirsavUjmodiFromBizonylat(ctx, badat);
                    }
                }

                // SaveChanges comes before Commit so that pending context changes are written
                // inside the transaction.
                if (success)
                {
                    ctx.SaveChanges();
                    tran.Commit();
                }
                else
                {
                    tran.Rollback();
                }
            }
            catch (Exception e)
            {
                if (tran != null) tran.Rollback();
                err = e.Message + (e.InnerException != null ? "\r\n" + e.InnerException.Message : null);
                success = false;
            }
            finally
            {
                // The connection is closed only if it is open, which also covers a connection that
                // never opened.
                if (ctx.Database.Connection.State == System.Data.ConnectionState.Open) ctx.Database.Connection.Close();
            }

            return success;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EgyBizfejCheck(bizonylat badat, short konyvtip, ref string err)
        {
            bool success = true;
            // err is cleared and then appended to, so the caller receives every failed check, one
            // per line.
            err = string.Empty;

            using (kontirdataEntities ctx = new kontirdataEntities(this.ConnString))
            {
                if (string.IsNullOrEmpty(badat.bizonylat_szama))
                {
                    success = false;
                    err = err + "Bizonylatszám nincs kitöltve!" + Environment.NewLine;
                }
                // The date counts as missing when its hash code is 0, which is the case for the
                // default date value.
                if (badat.bizonylat_datuma.GetHashCode() == 0)
                {
                    success = false;
                    err = err + "Bizonylat dátuma" + (konyvtip != 2 ? ", számlázási dátum" : ", könyvelés dátuma") + " be van állítva!" + Environment.NewLine;
                }

                partner par = new partner();
                // The partner is checked only when an id is given. A failed read and a record read
                // back with id 0 both fail the check.
                if (badat.partnerid != 0 && (!Egypartnerkiolvas(ctx, badat.partnerid.GetValueOrDefault(), ref par) || (par.partnerid == 0)))
                {
                    success = false;
                    err = err + "Nincs partner megadva vagy nem létezik az aktuális partner!" + Environment.NewLine;
                }

                // The performance date and the due date are required only for konyvtip 3, 4 and 7.
                if (strproc.Eleme_e(konyvtip, new int[] { 3, 4, 7 }) && (badat.teljesites_datuma.GetHashCode() == 0 || badat.esedekesseg_kelte.GetHashCode() == 0))
                {
                    success = false;
                    err = err + "Teljesítési dátum vagy esedékesség kelte nincs kitöltve!" + Environment.NewLine;
                }

                // The currency lookup is skipped for an empty code and for HUF. Any other code
                // must exist with a non-empty devrovnev.
                if (!string.IsNullOrEmpty(badat.devrovnev) && badat.devrovnev != "HUF")
                {
                    devizatip devizatip = new devizatip();
                    if (!EgyDevizaadatkiolvas(ctx, badat.devrovnev, ref devizatip) || String.IsNullOrEmpty(devizatip.devrovnev))
                    {
                        success = false;
                        err = err + "Devizanem kód nem létezik a beállított deviza típusok között!" + Environment.NewLine;
                    }
                }
            }

            return success;

        }
        
    }

}
