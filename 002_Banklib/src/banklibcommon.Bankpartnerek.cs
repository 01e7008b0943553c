/*
 * Banklib data access for bank partners, open ledger items and statement item postings. Each
 * method opens its own kontirdataEntities on ConnString, so ConnString must be set first.
 * Getallfolyotetel builds a raw SQL query that nets a period's postings into open items per
 * partner, invoice number, currency and account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using kontirdotnet;
using System.Data;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// The two from clauses with a where form an inner join, so bank partners without a partner
        /// row are left out. Rows are sorted by nev1, and the display name is nev1 and nev2 joined
        /// by a space.
        /// </summary>
        public List<bankpartnerdisplay> Getbankpartners()
        {
            using (var ent = new kontirdataEntities(ConnString))
            {
                var bankparts = from c in ent.bankpartner
                                from p in ent.partner
                                where c.partnerid == p.partnerid
                                orderby p.nev1
                                select new bankpartnerdisplay { bankpartnerid = c.bankpartnerid, bankszam = c.bankszam, displaynev = p.nev1 + " " + p.nev2 };
                return bankparts.ToList();
            }
        }

        public bool bankpartnertorol(int id)
        {
            try
            {
                using (var ent = new kontirdataEntities(ConnString))
                {
                    // When no row has the id, FirstOrDefault gives null and Remove throws, so the
                    // method returns false, as it does for any other exception.
                    ent.bankpartner.Remove(ent.bankpartner.FirstOrDefault(c => c.bankpartnerid == id));
                    ent.SaveChanges();
                }
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        public List<FolyoTetelSeged> Getallfolyotetel(bool vevok, kontirdataprovider dbclient)
        {
            string szresz = string.Empty;
            // szresz joins the domestic, EU and foreign account lists from hpparam with commas;
            // Fokonyviszamok2like turns that list into an SQL condition on the named column.
            if (vevok)
                szresz += kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_vevo_fkszamok", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_vevo_fkszamok", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_vevo_fkszamok", "");
            if (!vevok)
                szresz += kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_belf_szall_fkszamok", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_eu_szall_fkszamok", "") + "," + kontirdotnet.strproc.FindStringParam(prgvar.Aktidoszak.hpparam, "kt_kulf_szall_fkszamok", "");
            // a számla oldala: vevőnél a tartozik (s25), szállítónál a követel (s27) oldal
            string oldal = dbclient.Fokonyviszamok2like(szresz, vevok ? "k.s25" : "k.s27");

            // nyitott tételek az időszak könyveléseiből (kontirsav): partnerenként, számlánként (s40), devizanemenként és vevő/szállító főkönyvi számlánként;
            // a számlák (3, 4, 7 könyv) a számla oldalán növelik, a másik oldalon (jóváíró) csökkentik, a többi könyv (pénztár, bank, vegyes) sora kiegyenlítés: csökkenti
            string query = "";
            query += "with f as (select k.kulcs, k.partnerid, k.s40, isnull(k.devrovnev, N'HUF') as dev, k.s85," + Environment.NewLine;
            query += "case when " + oldal + " then " + (vevok ? "k.s25" : "k.s27") + " else " + (vevok ? "k.s27" : "k.s25") + " end as fksz," + Environment.NewLine;
            // For customers, a book 3 invoice of 1000 on s25 counts +1000 and a bank receipt of
            // 600 counts -600, leaving osszeg 400. A receipt of 1000 nets to 0, and the having
            // clause drops the group.
            query += "case when k.konyvtip in (3, 4, 7) and " + oldal + " then 1 else -1 end as elojel, isnull(k.s60, 0) as s60, isnull(k.devertek, 0) as devertek" + Environment.NewLine;
            query += "from dbo.kontirsav k where k.idoszak_azonosito = @iid and k.partnerid > 0 and isnull(k.s40, N'') <> N''" + Environment.NewLine;
            query += "and (" + dbclient.Fokonyviszamok2like(szresz, "k.s25") + " or " + dbclient.Fokonyviszamok2like(szresz, "k.s27") + "))" + Environment.NewLine;
            // Column aliases match the FolyoTetelSeged properties, which SqlQuery maps by name. id
            // is the smallest kulcs and esedat the latest s85 of the group, and foreign-currency
            // groups sum devertek instead of s60.
            query += "select min(f.kulcs) as id, f.partnerid, max(ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N'')))) as nev, f.s40 as bszamstr, f.fksz, f.dev as devrovnev," + Environment.NewLine;
            query += "case when f.dev = N'HUF' then sum(f.s60 * f.elojel) else sum(f.devertek * f.elojel) end as osszeg, max(f.s85) as esedat" + Environment.NewLine;
            query += "from f inner join dbo.partner p on p.partnerid = f.partnerid" + Environment.NewLine;
            query += "group by f.partnerid, f.s40, f.dev, f.fksz" + Environment.NewLine;
            query += "having case when f.dev = N'HUF' then sum(f.s60 * f.elojel) else sum(f.devertek * f.elojel) end <> 0";

            using (var ent = new kontirdataEntities(ConnString))
            {
                // The period is passed as the @iid parameter from prgvar.Aktidoszak_id.
                return ent.Database.SqlQuery<FolyoTetelSeged>(query,
                    new System.Data.SqlClient.SqlParameter("iid", (int)prgvar.Aktidoszak_id)).ToList();
            }
        }

        public bool kivonattetelkontirozmodi(kivonattetelkontirozdisplay akt)
        {
            try
            {
                using (var ent = new kontirdataEntities(ConnString))
                {
                    var objkak = ent.kivonattetelkontiroz.FirstOrDefault(c => c.kivonattetelkontirozid == akt.kivonattetelkontirozid);
                    // A missing record saves nothing, yet the method still returns true; only
                    // exceptions give false.
                    if (objkak != null)
                    {
                        // A null arfolyam is stored as 0.
                        objkak.arfolyam = akt.arfolyam ?? 0;
                        objkak.devertek = akt.devertek;
                        objkak.devizanem = akt.devizanem;
                        objkak.kereszt = akt.kereszt; 
                        objkak.kivonattetelid = akt.kivonattetelid;
                        objkak.partnerid = akt.partnerid;
                        objkak.s20 = akt.s20;
                        objkak.s25 = akt.s25;
                        objkak.s30 = akt.s30;
                        objkak.s40 = akt.s40;
                        objkak.s45 = akt.s45;
                        objkak.s50 = akt.s50;
                        objkak.s60 = akt.s60;
                        objkak.kereszt = akt.kereszt;

                        // Marking the entry Modified updates every column of the record, not only
                        // the changed ones.
                        ent.Entry(objkak).State = EntityState.Modified;
                        ent.SaveChanges();
                    }
                }
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }
    }
}
