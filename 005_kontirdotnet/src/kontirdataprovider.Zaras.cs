/*
 * Closes an accounting period and can undo or detect such postings. Zaras builds one closing
 * document and, in a single transaction, posts every result account (first digit 5 to 9) against
 * the aesz account. It then posts that account's net against mesz, and posts every balance-sheet
 * account (first digit 0 to 4, except zmasz) against zmasz, all as rows marked "INT"; the
 * document's gross is the sum of the posted amounts. ZarasTorles removes a period's "INT" rows and
 * their document, and Vanmarnyitas reports whether a period has "INZ" rows. Each method opens its
 * own context and closes the connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Data.Entity;
using kontirdotnet;
using System.Data.Entity.Validation;
using System.Runtime.CompilerServices;
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true after the commit. Any failure, a rejected document number included, rolls
        /// back the whole closing, shows the exception text in a message box and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Zaras(SzamZarAdat zadat, idoszakwidthparams iadat)
        {
            kontirdataEntities context = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;
            Boolean tmprt = true;
            decimal kuldbrutto = 0;
            try
            {
                context.Database.Connection.Open();
                transaction = context.Database.BeginTransaction();
                // Balances are loaded once, from the period start up to its end, or up to today
                // when the end is open. Only the in-memory records for aesz and mesz are adjusted
                // afterwards, so later steps see the amounts posted to them.
                List<fokonyvitorzsertek> akertekek = GettAllFokonyvitorzsertek(context, new Listaparams { idoszak_azonosito = zadat.idoszak_azonosito, datumtol = iadat.idoszak_kezdete, datumig = iadat.idoszak_vege ?? DateTime.Today });
                bizonylat abiz = new bizonylat();
                abiz.partnerid = 0;
                // The number is "ZÁR" plus the short date of the period end (or today), so two
                // closings with the same end date get the same number.
                abiz.bizonylat_szama = "ZÁR" + (iadat.idoszak_vege.HasValue ? iadat.idoszak_vege.Value : DateTime.Today).ToShortDateString();
                abiz.kruserid = prgvar.Aktuseradat.kruserid;
                abiz.partnerid = 0;
                abiz.bizonylat_datuma = iadat.idoszak_vege.HasValue ? iadat.idoszak_vege.Value.Date : DateTime.Today;
                abiz.devrovnev = "HUF";
                abiz.rogzdat = DateTime.Now;
                // Vanilyenbizonylat decides whether the closing may go on; a false result reaches
                // the throw below and so ends in the catch like any other failure.
                tmprt &= Vanilyenbizonylat(context, 0, abiz.bizonylat_szama, abiz);
                if (tmprt)
                {
                    // One kontirsav object serves every posting of the closing: the shared fields
                    // are set here once, and each KontirsavUjmodi call differs only in s25 (debit
                    // account), s27 (credit account) and s60 (amount).
                    kontirsav myk = new kontirsav();
                    myk.idoszak_azonosito = zadat.idoszak_azonosito;
                    myk.s35 = abiz.bizonylat_szama;
                    myk.s05 = abiz.bizonylat_datuma;
                    myk.s50 = zadat.megn;
                    myk.valos = 1; myk.konyvtip = 5; myk.fiokkod = 1;
                    // The "INT" marker is what ZarasTorles selects when it deletes these rows.
                    myk.hivjell = "INT";
                    myk.bizonylatid = abiz.bizonylatid;
                    myk.kruserid = prgvar.Aktuseradat.kruserid;
                    myk.afabais = "ZÁR";
                    myk.s20 = "ZÁRÁS";

                    // Result accounts: first character 5 to 9, f00 "I", same period; the query
                    // runs against the database when the foreach enumerates it.
                    var qez1 = context.szamlatukor.Where(x =>
                    (x.f01.Substring(0, 1) == "5" ||
                    x.f01.Substring(0, 1) == "6" ||
                    x.f01.Substring(0, 1) == "7" ||
                    x.f01.Substring(0, 1) == "8" ||
                    x.f01.Substring(0, 1) == "9") &&
                    x.f00 == "I" && x.idoszak_azonosito == zadat.idoszak_azonosito);
                    // zarasert holds the running debit/credit totals of the aesz account; each
                    // posting below adds to it, so its net can be closed against mesz afterwards.
                    fokonyvitorzsertek zarasert = GetEgyFokonyvitorzsertek(akertekek, zadat.aesz);
                    foreach (szamlatukor bszamitor in qez1)
                    {
                        fokonyvitorzsertek bszamert = GetEgyFokonyvitorzsertek(akertekek, bszamitor.f01);
                        // Credit balance: debit the account and credit aesz. Example: tart 100,
                        // kov 300 gives s60 = 200, which zeroes the account and adds 200 to the
                        // aesz credits. An account with equal sides gets no row.
                        if (bszamert.kov > bszamert.tart)
                        {
                            myk.s25 = bszamitor.f01; myk.s27 = zadat.aesz;myk.s60 = bszamert.kov-bszamert.tart;
                            kuldbrutto += bszamert.kov - bszamert.tart;
                            tmprt &= KontirsavUjmodi(context,myk,0);
                            zarasert.kov += (decimal)myk.s60;
                        }
                        // Debit balance, the mirror case: credit the account and debit aesz.
                        if (bszamert.tart > bszamert.kov)
                        {
                            myk.s25 = zadat.aesz; myk.s27 = bszamitor.f01; myk.s60 = bszamert.tart - bszamert.kov;
                            kuldbrutto += bszamert.tart - bszamert.kov;
                            tmprt &= KontirsavUjmodi(context, myk, 0);
                            zarasert.tart += (decimal)myk.s60;
                        }   
                    }

                    // mzamert tracks mesz the same way zarasert tracks aesz.
                    fokonyvitorzsertek mzamert = GetEgyFokonyvitorzsertek(akertekek, zadat.mesz);
                    // The aesz net moves to mesz, and both sides of zarasert end equal. Example:
                    // tart 50, kov 200 posts 150 debiting aesz and crediting mesz, leaving
                    // zarasert at 200/200 and raising mesz credits by 150. After this branch the
                    // next one cannot run.
                    if (zarasert.kov > zarasert.tart)
                    {
                        myk.s25 = zadat.aesz; myk.s27 = zadat.mesz; myk.s60 = zarasert.kov-zarasert.tart;
                        kuldbrutto += zarasert.kov - zarasert.tart;
                        tmprt &= KontirsavUjmodi(context, myk,0);
                        mzamert.kov += (decimal)myk.s60;
                        zarasert.tart += (decimal)myk.s60;
                    }
                    if (zarasert.tart > zarasert.kov)
                    {
                        myk.s25 = zadat.mesz; myk.s27 = zadat.aesz; myk.s60 = zarasert.tart-zarasert.kov;
                        kuldbrutto += zarasert.tart- zarasert.kov;                            
                        tmprt &= KontirsavUjmodi(context, myk,0);
                        mzamert.tart += (decimal)myk.s60;
                        zarasert.kov += (decimal)myk.s60;                            
                    }

                    // Balance-sheet accounts: first character 0 to 4, f00 "I", same period. zmasz
                    // itself is left out because it takes the other side of every row here.
                    var qez2 = context.szamlatukor.Where(x =>
                    (x.f01.Substring(0, 1) == "0" ||
                    x.f01.Substring(0, 1) == "1" ||
                    x.f01.Substring(0, 1) == "2" ||
                    x.f01.Substring(0, 1) == "3" ||
                    x.f01.Substring(0, 1) == "4") && 
                    x.f00 == "I" && x.f01 != zadat.zmasz && x.idoszak_azonosito == zadat.idoszak_azonosito);

                    foreach (szamlatukor bszamitor in qez2)
                    {
                        fokonyvitorzsertek bszamert = GetEgyFokonyvitorzsertek(akertekek, bszamitor.f01);
                        // For mesz and aesz the loaded balance is replaced by the in-memory
                        // totals, so the amounts posted above count. For aesz, whose sides were
                        // made equal above, no row follows.
                        if (bszamitor.f01 == mzamert.fksz)
                        {
                            bszamert.tart = mzamert.tart; bszamert.kov = mzamert.kov;
                        }
                        if (bszamitor.f01 == zarasert.fksz) 
                        {
                            bszamert.tart = zarasert.tart; bszamert.kov = zarasert.kov;
                        }
                        // Each remaining net is posted against zmasz: a credit balance debits the
                        // account, a debit balance credits it.
                        if (bszamert.kov > bszamert.tart)
                        {
                            myk.s25 = bszamitor.f01; 
                            myk.s27 = zadat.zmasz; myk.s60 = bszamert.kov - bszamert.tart;
                            kuldbrutto += bszamert.kov - bszamert.tart;
                            tmprt &= KontirsavUjmodi(context, myk,0);                                
                        }
                        if (bszamert.tart > bszamert.kov)
                        {
                            myk.s25 = zadat.zmasz;
                            myk.s27 = bszamitor.f01; myk.s60 = bszamert.tart - bszamert.kov;
                            kuldbrutto += bszamert.tart - bszamert.kov;
                            tmprt &= KontirsavUjmodi(context, myk,0);
                        }
                    }
                    // The gross of the closing document is the sum of every amount posted above.
                    // It is written onto the tracked document row before the single SaveChanges.
                    foreach (bizonylat ebiz in context.bizonylat.Where(x => x.bizonylatid == abiz.bizonylatid))
                    {
                        ebiz.bizonylat_brutto = kuldbrutto;
                    }
                    // Nothing is committed before this point; all rows and the gross go in one
                    // transaction.
                    context.SaveChanges();
                    transaction.Commit();
                }
                else
                {
                     throw new ArgumentException();
                }
                return true;
            }
            catch (Exception e)
            {
                // transaction is null only when the failure came before BeginTransaction.
                if (transaction != null) transaction.Rollback();
                MessageBox.Show(e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty)); 
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, closing the connection opened at the
                // start.
                if (context.Database.Connection.State == System.Data.ConnectionState.Open) context.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Deletes every kontirsav row of the period marked "INT", as Zaras writes them, and one
        /// document: the bizonylatid of the last row enumerated. With no such rows the id stays 0
        /// and the document query looks for id 0. Any exception rolls back and returns false
        /// without a message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ZarasTorles(idoszakwidthparams iadat)
        {
            kontirdataEntities context = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;
            try
            {
                context.Database.Connection.Open();
                int tmpbizid = 0;
                transaction = context.Database.BeginTransaction();
                var q1 = context.kontirsav.Where(x => x.idoszak_azonosito == iadat.idoszak_azonosito && x.hivjell == "INT");
                foreach (kontirsav mk in q1)
                {
                    tmpbizid = mk.bizonylatid;
                    context.kontirsav.Remove(mk);
                }
                foreach (bizonylat tbiz in context.bizonylat.Where(x => x.bizonylatid == tmpbizid))
                {
                    context.bizonylat.Remove(tbiz);
                }
                // The deletions reach the database only here, inside the transaction.
                context.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch
            {
                if (transaction != null) transaction.Rollback();
                return false;
            }
            finally
            {
                if (context.Database.Connection.State == System.Data.ConnectionState.Open) context.Database.Connection.Close();
            }
        }

        /// <summary>
        /// True when the period has at least one kontirsav row marked "INZ"; the using block
        /// disposes the context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Vanmarnyitas(short iid)
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                var q1 = context.kontirsav.Where(x => x.idoszak_azonosito == iid && x.hivjell == "INZ");
                return q1.Select(x => x.idoszak_azonosito).Count()>0;
            }
        }
    }
}
