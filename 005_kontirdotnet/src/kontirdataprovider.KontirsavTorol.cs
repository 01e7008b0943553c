/*
 * Deletes a kontirsav row together with its dependent rows and then the document it belongs to,
 * all in one database transaction. Also finds the earliest and latest s05 dates, optionally within
 * one period, and builds fixed devizatip option lists. Finally builds HivDisplay lists of a
 * partner's open references, once by grouping rows in memory and once with a raw SQL query on the
 * shared wkdc context. The deletion path relies on EgykontirsavTorol and Bizonylattorol working on
 * the same context, with SaveChanges between them.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.OleDb;
using System.Data.Entity;
using FirebirdSql.Data.FirebirdClient;
using System.Data.SqlClient;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// Returns true on success. Any exception rolls back the transaction, sets err and returns
        /// false.
        /// </summary>
        public bool KontirsavTorol(kontirsavdisplay kadat, ref string err)
        {

            bool result = true;
            kontirdataEntities dc = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;
            try
            {
                // The connection is opened explicitly and closed in finally, so the transaction
                // and both SaveChanges calls run on one open connection.
                dc.Database.Connection.Open();
                int hz104;
                {
                    transaction = dc.Database.BeginTransaction();
                    // bizonylatid is captured before any deletion because Bizonylattorol needs it
                    // after the rows are gone.
                    hz104 = kadat.bizonylatid;
                    // For programkod 502, 600 and 700, only the row itself is deleted.
                    if ((strproc.Eleme_e((int)kadat.programkod, 502, 600, 700)))
                    {
                        EgykontirsavTorol(dc, kadat.kulcs);
                    }
                    else
                    {
                        if ((strproc.Eleme_e((int) kadat.programkod, 503, 504)))
                        {
                            // For 503/504, all 503/504 rows that share kadat's sorazonosito are
                            // deleted, kadat included since it matches itself. Then the row whose
                            // kulcs equals that sorazonosito is deleted as well.
                            var qkadat = dc.kontirsav.Where(u => u.sorazonosito == kadat.sorazonosito && (u.programkod == 503 || u.programkod == 504));
                            foreach (var ur in qkadat)
                            {
                                EgykontirsavTorol(dc, ur.kulcs);
                            }
                            var qkadatkulcs = dc.kontirsav.Where(u => u.kulcs == kadat.sorazonosito);
                            foreach (var ur in qkadatkulcs)
                            {
                                EgykontirsavTorol(dc, ur.kulcs);
                            }

                        }
                        else
                        {
                            // For 602–610, every konyvtip 6 row with the same s90 and programkod
                            // is deleted. This if is not chained with the next one, but their
                            // programkod sets do not overlap, so at most one of them deletes rows.
                            if ((strproc.Eleme_e((int)kadat.programkod, 602, 603, 604, 605, 606, 607, 608, 609, 610)))
                            {
                                var qkadat = dc.kontirsav.Where(u => u.s90 == kadat.s90 && u.programkod == kadat.programkod && u.konyvtip == 6);
                                foreach (var ur in qkadat)
                                {
                                    EgykontirsavTorol(dc, ur.kulcs);
                                }
                            };
                            // For 0 or 3, the rows whose sorazonosito points at this row are
                            // deleted first, then the row itself. Any other programkod, such as
                            // 501 or 601, deletes nothing but still reaches Bizonylattorol below.
                            if ((((kadat.programkod ?? 0) == 0)) || (((kadat.programkod ?? 0) == 3)))
                        {
                            var qkadat = dc.kontirsav.Where(u => u.sorazonosito == kadat.kulcs);
                            foreach (var ur in qkadat)
                            {
                                EgykontirsavTorol(dc, ur.kulcs);
                            }
                                EgykontirsavTorol(dc, kadat.kulcs);
                            }
                        }
                    }

                    if (result)
                    {
                        // The first save flushes the row deletions inside the transaction before
                        // Bizonylattorol runs for the same document.
                        dc.SaveChanges();
                        Bizonylattorol(dc,hz104);
                        dc.SaveChanges(); // a sorok nélkül maradt bizonylat törlése (a Bizonylattorol csak kijelöli)
                        // The commit comes only after both saves. A failure in either one lands in
                        // the catch and rolls back everything.
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.Rollback();
                    }
                }
            }
            catch (Exception e)
            {

                if ((transaction != null)) transaction.Rollback();
                // The inner exception's message, when there is one, is added on a new line.
                err = e.Message + (e.InnerException != null ? "\nInner exception: " + e.InnerException.Message : null);
                result = false;
            }
            finally
            {
                if (dc.Database.Connection.State == ConnectionState.Open) dc.Database.Connection.Close();
            }
            return result;
        }

        public DateTime UtolsoKonyvelesidatum(int iid)
        {
            DateTime result = DateTime.Today;
            using (var dc = new kontirdataEntities(ConnString))
            {
                // Max over the nullable s05 gives null when the period has no rows, and today's
                // date is returned instead.
                DateTime? qkonyvelesidatum = dc.kontirsav.Where(ks => ks.idoszak_azonosito == iid).Max(ks => ks.s05);
                result = (qkonyvelesidatum ?? DateTime.Today);
            }

            return result;
        }

        public DateTime ElsoKonyvelesidatum(int iid = 0)
        {

            DateTime result = DateTime.Today;
            using (var dc = new kontirdataEntities(ConnString))
            {
                // iid 0, the default, drops the period filter, so this is the earliest s05 across
                // all periods. With no rows the result is today.
                DateTime? qkonyvelesidatum = dc.kontirsav.Where(ks => (iid != 0) ? ks.idoszak_azonosito == iid : true).Min(ks => ks.s05);
                result = (qkonyvelesidatum ?? DateTime.Today);

            }

            return result;
        }

        /// <summary>
        /// Each call builds a new list in which only devrovnev is set, in a fixed order. The same
        /// pattern holds for the three methods below.
        /// </summary>
        public List<devizatip> GatAllJelleg()
        {
            List<devizatip> Adat = new List<devizatip>();
            devizatip dJelleg = new devizatip();
            dJelleg.devrovnev = "Teljesítési";

            Adat.Add(dJelleg);
            devizatip dJelleg2 = new devizatip();
            dJelleg2.devrovnev = "Karbantartási";

            Adat.Add(dJelleg2);
            return Adat;
        }

        public List<devizatip> GatAllAfabais()
        {
            List<devizatip> Adat = new List<devizatip>();
            devizatip dJelleg = new devizatip();
            dJelleg.devrovnev = "Vevő is felelős";

            Adat.Add(dJelleg);
            devizatip dJelleg2 = new devizatip();
            dJelleg2.devrovnev = "Vevő nem felelős";

            Adat.Add(dJelleg2);
            devizatip dJelleg3 = new devizatip();
            dJelleg3.devrovnev = "Gyorsított teljesítés/Használt termék";

            Adat.Add(dJelleg3);
            return Adat;
        }

        public List<devizatip> GatAllHivJelleg()
        {
            List<devizatip> Adat = new List<devizatip>();
            devizatip dJelleg = new devizatip();
            dJelleg.devrovnev = "Teljesítési érték";

            Adat.Add(dJelleg);
            devizatip dJelleg2 = new devizatip();
            dJelleg2.devrovnev = "Teljesítési időszak";

            Adat.Add(dJelleg2);
            return Adat;
        }

        public List<devizatip> GatAllEszkmozgas()
        {
            List<devizatip> Adat = new List<devizatip>();
            devizatip dJelleg = new devizatip();
            dJelleg.devrovnev = "Beszerzés";

            Adat.Add(dJelleg);
            devizatip dJelleg1 = new devizatip();
            dJelleg1.devrovnev = "Értékesítés";

            Adat.Add(dJelleg1);
            devizatip dJelleg2 = new devizatip();
            dJelleg2.devrovnev = "Költségelszámolás";

            Adat.Add(dJelleg2);
            devizatip dJelleg3 = new devizatip();
            dJelleg3.devrovnev = "Számlázandó tételek";

            Adat.Add(dJelleg3);
            devizatip dJelleg4 = new devizatip();
            dJelleg4.devrovnev = "Saját felhasználás";

            Adat.Add(dJelleg4);
            devizatip dJelleg5 = new devizatip();
            dJelleg5.devrovnev = "Húzott készlet";

            Adat.Add(dJelleg5);
            return Adat;
        }

        // a hivatkozás választó (HivTextBox) listája: a partner nyitott számlái a vevő/szállító főkönyvi számán (fsz), hivatkozásonként (s40):
        // a vevő, szállító, nyitó könyv (3, 4, 7) sorai, kevesebb a többi könyv ugyanarra a hivatkozásra rögzített sorai; végleges és rögzítés alatti sorok (kontir.sql)
        public List<HivDisplay> GetAllHivbizonylat(int partnerid, string fsz, bool vevok, bool valos)
        {
            // valos becomes 1 or 0 for the comparison. Rows with a null valos match either way.
            short v = (short)(valos ? 1 : 0);
            using (kontirdataEntities ctx = new kontirdataEntities(ConnString))
            {
                // Both kontirsav and kontirsavr are read into memory with the same filter and then
                // joined, so the grouping below runs in C#, not SQL. A row qualifies when either
                // s25 or s27 equals fsz and s40 is not empty.
                var sorok = ctx.kontirsav.Where(k => k.partnerid == partnerid && (k.s25 == fsz || k.s27 == fsz) && k.s40 != null && k.s40 != "" && (k.valos == null || k.valos == v))
                    .Select(k => new { k.konyvtip, k.s40, k.s05, k.devrovnev, k.s60, k.devertek }).ToList()
                    .Concat(ctx.kontirsavr.Where(k => k.partnerid == partnerid && (k.s25 == fsz || k.s27 == fsz) && k.s40 != null && k.s40 != "" && (k.valos == null || k.valos == v))
                    .Select(k => new { k.konyvtip, k.s40, k.s05, k.devrovnev, k.s60, k.devertek }).ToList());
                // The key is trimmed and upper-cased, so "a1 " and "A1" fall into one group.
                // Groups with no konyvtip 3, 4 or 7 row are dropped, which guarantees szla[0]
                // exists.
                return sorok.GroupBy(k => k.s40.Trim().ToUpper())
                    .Where(g => g.Any(k => k.konyvtip == 3 || k.konyvtip == 4 || k.konyvtip == 7))
                    .Select(g =>
                    {
                        var szla = g.Where(k => k.konyvtip == 3 || k.konyvtip == 4 || k.konyvtip == 7).ToList();
                        var fiz = g.Where(k => !(k.konyvtip == 3 || k.konyvtip == 4 || k.konyvtip == 7)).ToList();
                        // The balance is the document rows minus every other row in the group. For
                        // example, s60 values of 1000 on the document and 400 on the rest give br
                        // 600. Groups where both br and dbr are 0 are dropped, and the rest are
                        // sorted by earliest date, then by bsz.
                        return new HivDisplay
                        {
                            bsz = szla[0].s40.Trim(),
                            dat = szla.Min(k => k.s05) ?? DateTime.Today,
                            devrovnev = szla[0].devrovnev,
                            br = szla.Sum(k => k.s60 ?? 0) - fiz.Sum(k => k.s60 ?? 0),
                            dbr = szla.Sum(k => k.devertek ?? 0) - fiz.Sum(k => k.devertek ?? 0)
                        };
                    })
                    .Where(h => h.br != 0 || h.dbr != 0).OrderBy(h => h.dat).ThenBy(h => h.bsz).ToList();
            }
        }

        public List<HivDisplay> GetAllHivbizonylatS40hez(int partnerid, string fsz, bool vevok, bool valos)
        {
            // k1 is the same row, since the join requires k.kulcs = k1.kulcs. achizkifiz sums s34
            // of the child rows whose document is not marked torolt.
            const string strsql = @"SELECT distinct k.kulcs, k.bizonylatszam, k.partner, k.s40, k.ki_nev, k.program_bizszam, 
k.valoses, k.mozgasnev, k.sorazonosito,isnull((select sum(isnull(k1.s34,0)) from  kontirsav k1 inner join bizonylat b on b.kulcs = k1.bizonylatid where k1.sorazonosito = k.kulcs and (b.torolt is null or b.torolt = 0)),0) 
as achizkifiz, k.keses, k.torzsbelikod, k.torzsbelinev,k.doksorsz,(select konyvtip from bizonylat where kulcs = k.bizonylatid) as konyvtip, (select Cim from Partner where Kulcs = k.partner) as partnercim   
from kontirsav k left outer join kontirsav k1 on k.sorazonosito = k1.sorazonosito 
where k.partner = @p0 and k.kulcs = k1.kulcs and (k1.vonalkod = '600' or k1.vonalkod = '601' or k1.vonalkod = '602' or k1.vonalkod = '680' or k1.vonalkod = '701' or k1.vonalkod = '900' or k1.vonalkod = '901' or k1.vonalkod = '904' or k1.vonalkod = '905')
and (k.s40 is not null and k.s40 > '2000-01-01') and k.programkod <> 0 and k.programkod <> 3 and (k.valoses = @p1 or k.valoses is null) and k.vevok = @p2 and k.konyvtip = 2 and k.torolt = 0 and (k.osszeg - k.nyomtatottsor) > 0 and (k.bizonylatszam like '%' + @p3 + '%' or k.doksorsz like '%' + @p3 + '%' or k.torzsbelikod like '%' + @p3 + '%' or k.partner like '%' + @p3 + '%' or k.mozgasnev like '%' + @p3 + '%' or k.ki_nev like '%' + @p3 + '%') order by k.s40";
            // This uses the shared wkdc context, not a new one. Columns map to HivDisplay by name.
            // fsz is bound as @p3 and matched as a substring against six columns, so an empty fsz
            // matches any row where one of those columns is not null. vevok becomes 1 or -1.
            var qhiv =
                wkdc.Database.SqlQuery<HivDisplay>(strsql, 
                    new SqlParameter("@p0", partnerid), new SqlParameter("@p1", Convert.ToInt16(valos)), new SqlParameter("@p2", (vevok ? 1 : -1)), new SqlParameter("@p3", fsz));
            // The query runs only here, when ToList enumerates it.
            return qhiv.ToList();
        }

    }
}
