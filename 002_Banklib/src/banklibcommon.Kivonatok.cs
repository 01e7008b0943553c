/*
 * Loads a parsed bank statement held in the class's kivonat field into the database, and offers
 * queries and deletion for stored statements. cam2todb writes the statement, then its headers,
 * then their items inside one transaction. It saves after each row so the generated id can be set
 * on the children, and hands every item to Egysorkontiroz on the same context. WebHivatkozaskeres
 * is used per item to append a matching account number to its remark. The read methods return
 * statements with unprocessed headers, the headers of a statement, and display copies of a
 * header's items; Kivonattorol deletes a statement with everything under it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using kontirdotnet;

namespace banklib
{
    public partial class banklibcommon
    {


        /// <summary>
        /// Returns true after commit. Only DbEntityValidationException is caught here; it is rolled
        /// back and turned into false, while other exceptions reach the caller. In every case
        /// finally closes the connection opened here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool cam2todb(kontirdataprovider dbclient)
        {
            kontirdataEntities ent = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;
            bool status = true;

            try
            {
                // Opened explicitly so the transaction and every SaveChanges on ent share one
                // connection.
                ent.Database.Connection.Open();
                transaction = ent.Database.BeginTransaction();

                kivonat hkivonat = new kivonat();
                hkivonat.beolvasva = kivonat.beolvasva;
                hkivonat.cegnev = kivonat.cegnev;
                hkivonat.generdat = kivonat.generdat;
                hkivonat.kruserid = kivonat.kruserid;
                hkivonat.msgid = kivonat.msgid;
                ent.kivonat.Add(hkivonat);
                ent.SaveChanges();
                // The generated id is written back to the in-memory statement so each header row
                // can point to it.
                kivonat.kivonatid = hkivonat.kivonatid;

                foreach (kivonatfejdisplay k in kivonat.kivonatfej)
                {
                    // A header without bankfokszam inherits it from the latest header, by
                    // kivdatum, for the same bankszam that has one. If there is no such header, it
                    // stays blank.
                    if (string.IsNullOrWhiteSpace(k.bankfokszam))
                    {
                        var vkivonatfej = ent.kivonatfej.Where(m => m.bankszam == k.bankszam && m.bankfokszam != null).OrderByDescending(m => m.kivdatum).FirstOrDefault();
                        if (vkivonatfej != null) k.bankfokszam = vkivonatfej.bankfokszam;
                    }

                    kivonatfej kivonatfej = new kivonatfej();
                    kivonatfej.bankfokszam = k.bankfokszam;
                    kivonatfej.bankszam = k.bankszam;
                    kivonatfej.dnem = k.dnem.SafeSubstring(0, 3);
                    kivonatfej.jovairas = k.jovairas;
                    kivonatfej.kivbizszam = k.kivbizszam.SafeSubstring(0,30);
                    // Only the date part is stored, so a time of day in the source value is
                    // dropped.
                    kivonatfej.kivdatum = Convert.ToDateTime(k.kivdatum).Date;
                    kivonatfej.kivonatid = kivonat.kivonatid;
                    kivonatfej.nyito = k.nyito;
                    // New headers start at statusz 0, which is what Getkivonats looks for when
                    // listing statements.
                    kivonatfej.statusz = 0;
                    kivonatfej.terheles = k.terheles;
                    kivonatfej.zaro = k.zaro;
                    ent.kivonatfej.Add(kivonatfej);
                    // Saved now so kivonatfejid is generated before the items reference it.
                    ent.SaveChanges();

                    foreach(kivonatteteldisplay t in k.tetelek)
                    {
                        kivonattetel kivonattetel = new kivonattetel();

                        kivonattetel.bankmegj = t.bankmegj;
                        kivonattetel.banktrankod = t.banktrankod;
                        kivonattetel.creditdebit = t.creditdebit;
                        kivonattetel.ellenszamla = t.ellenszamla;
                        kivonattetel.ertek = t.ertek;
                        kivonattetel.erteknap = t.erteknap;
                        kivonattetel.kivonatfejid = kivonatfej.kivonatfejid;
                        kivonattetel.kozlemeny = t.kozlemeny;

                        // Looked up from the source remark and amount, with a null ertek searched
                        // as 0.
                        string link = WebHivatkozaskeres(t.kozlemeny, t.ertek.GetValueOrDefault(), ent);

                        if (!string.IsNullOrWhiteSpace(link))
                        {
                            if (kivonattetel.kozlemeny == null) kivonattetel.kozlemeny = string.Empty;

                            // For example, remark "INV 12" with link "X1" becomes "INV 12 WEB: X1
                            // WEB". A null remark becomes "WEB: X1 WEB" after the trim.
                            kivonattetel.kozlemeny = kivonattetel.kozlemeny + " WEB: " + link + " WEB";
                            kivonattetel.kozlemeny = kivonattetel.kozlemeny.Trim();
                        }

                        kivonattetel.pnev = t.pnev;
                        kivonattetel.sorszam = t.sorszam;
                        // A missing status or type defaults to 0.
                        kivonattetel.statusz = t.statusz ?? 0;
                        kivonattetel.tipus = t.tipus ?? 0;

                        ent.kivonattetel.Add(kivonattetel);
                        // Saved before Egysorkontiroz so the item already has its kivonattetelid.
                        ent.SaveChanges();

                        // Receives ent, so any changes it saves through that context fall inside
                        // the open transaction.
                        Egysorkontiroz(ent, kivonattetel, dbclient);
                    }
                }

                transaction.Commit();



                return true;
            }

            catch (DbEntityValidationException dbex)
            {
                // Undoes the statement, headers and items already saved before the validation
                // failure.
                if (transaction != null) transaction.Rollback();

                string errorMessages = dbex.Message;

                foreach (var validationErrors in dbex.EntityValidationErrors)
                {
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        errorMessages += validationError.ErrorMessage + Environment.NewLine;
                    }
                }

                return false;
            }
            finally
            {
                if (ent.Database.Connection.State == System.Data.ConnectionState.Open) ent.Database.Connection.Close(); //close the database connection when done with it
            }
        }

        /// <summary>
        /// Returns the bszam of a webhivatkozas row whose non-empty hiv1 or hiv2 occurs in the
        /// remark, compared case-insensitively, and whose ertek equals the amount. For example,
        /// hiv1 "ab12" matches remark "Payment AB12" only if the amounts are also equal. The result
        /// is empty when the remark is null or empty or nothing matches. TOP 1 has no ORDER BY, so
        /// with several matches the server chooses the row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string WebHivatkozaskeres(string kozlemeny, decimal ertek, kontirdataEntities ent)
        {
            string link = string.Empty;
            string sql = string.Empty;

            if (string.IsNullOrEmpty(kozlemeny)) return link;

            // a "Webes hivatkozások" lapon beolvasott sorok (webhivatkozas): a közleményben álló hivatkozás (hiv1, hiv2) és az összeg adja a számla számát (bszam)
            sql = sql + "select top 1 t1.[bszam] from [webhivatkozas] t1" + Environment.NewLine;
            sql = sql + "where ((t1.[hiv1] <> N'' and CHARINDEX(UPPER(t1.[hiv1]), UPPER(@kozlemeny)) > 0) or (t1.[hiv2] <> N'' and CHARINDEX(UPPER(t1.[hiv2]), UPPER(@kozlemeny)) > 0))" + Environment.NewLine;
            sql = sql + "and t1.[ertek] = @ertek" + Environment.NewLine;

            // Remark and amount are sent as SQL parameters rather than spliced into the query
            // text.
            var webhiv = ent.Database.SqlQuery<string>(sql, new System.Data.SqlClient.SqlParameter("kozlemeny", kozlemeny), new System.Data.SqlClient.SqlParameter("ertek", ertek)).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(webhiv)) link = webhiv;

            return link;
        }

        /// <summary>
        /// Deletes from the bottom up: the coding lines of every item, then the items, the headers,
        /// and finally the statement. One SaveChanges at the end writes all removals together. Any
        /// exception returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Kivonattorol(int id)
        {
            try
            {
                using (var ent = new kontirdataEntities(ConnString))
                {
                    var kpejs = from m in ent.kivonatfej where m.kivonatid == id select m;

                    // ToList loads the rows before removals start, so no query is still being
                    // enumerated while entities are marked deleted.
                    foreach (kivonatfej kpej in kpejs.ToList())
                    {
                        int kid = kpej.kivonatfejid;

                        var kteis = from m in ent.kivonattetel where m.kivonatfejid == kid select m;

                        foreach (kivonattetel ktei in kteis.ToList())
                        {
                            int tid = ktei.kivonattetelid;

                            var ktetels = from m in ent.kivonattetelkontiroz where m.kivonattetelid == tid select m;

                            foreach(kivonattetelkontiroz ktk in ktetels.ToList())
                            {
                                ent.kivonattetelkontiroz.Remove(ktk);
                            }

                            ent.kivonattetel.Remove(ktei);
                        }

                        ent.kivonatfej.Remove(kpej);
                    }

                    ent.kivonat.Remove(ent.kivonat.Where(x => x.kivonatid == id).FirstOrDefault());
                    ent.SaveChanges();
                }

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns statements that still have at least one header with statusz 0, ordered by
        /// kivonatid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kivonat> Getkivonats()
        {
            using (var ent = new kontirdataEntities(ConnString))
            {
                return (from m in ent.kivonat where ent.kivonatfej.FirstOrDefault(x => x.kivonatid == m.kivonatid && x.statusz == 0) != null orderby m.kivonatid select m).ToList();
            }
        }

        /// <summary>
        /// Headers of statement id in kivonatfejid order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kivonatfej> Getkivonatfejs(int id)
        {
            using (var ent = new kontirdataEntities(ConnString))
            {
                return (from m in ent.kivonatfej where m.kivonatid == id orderby m.kivonatfejid select m).ToList();
            }
        }

        /// <summary>
        /// Copies the items of header id, ordered by sorszam, into display objects. The query is
        /// enumerated inside the using block, before the context is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kivonatteteldisplay> Getkivonattetels(int id)
        {
            using (var ent = new kontirdataEntities(ConnString))
            {
                var mk = (from m in ent.kivonattetel where m.kivonatfejid == id orderby m.sorszam select m);

                var avissza = new List<kivonatteteldisplay>();

                foreach (var m in mk)
                {
                    avissza.Add(new kivonatteteldisplay()
                    {
                        bankmegj = m.bankmegj,
                        banktrankod = m.banktrankod,
                        creditdebit = m.creditdebit,
                        ellenszamla = m.ellenszamla,
                        ertek = m.ertek,
                        erteknap = m.erteknap,
                        kivonatfejid = m.kivonatfejid,
                        kivonattetelid = m.kivonattetelid,
                        kozlemeny = m.kozlemeny,
                        pnev = m.pnev,
                        sorszam = m.sorszam,
                        statusz = m.statusz,
                        tipus = m.tipus
                    });
                }

                return avissza;
            }
        }
    }
}
