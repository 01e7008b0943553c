/*
 * Posting routines for the ledger window: a transfer of account balances to collector accounts,
 * and the reversal of a foreign-currency cash row. Both public methods hand their work to
 * Tranzakcioban as a lambda. The lambda fills the caller's empty document (uresbiz), saves it with
 * BizonylatUjModi, then saves kontirsavr rows that carry its bizonylatid and sorszam through
 * KontirsavrUjmodi. A false result or an exception rolls everything back, and the error text
 * reaches the caller's err only when one was produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    /// <summary>
    /// A könyvelő ablak (konyveles.konyvel) gombjai mögötti rögzítések, amelyek a többi darabból hiányoztak
    /// </summary>
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Átvezetés (vegyes könyv): az átvezetési törzs (atvezetes) minden sorára az at01 és at02 számlák
        /// egyenlegét a megadott napig az at03 számlára vezeti át, egy új vegyes bizonylaton a rögzítőben (kontirsavr).
        /// </summary>
        public bool Atvezetes(DateTime datum, short iid, short fiok, ref string err, bizonylat uresbiz)
        {
            // hiba is captured by the lambda and also passed by ref, so a message set inside the
            // work and an exception message end up in the same variable.
            string hiba = null;
            bool success = Tranzakcioban(ctx =>
            {
                var sorok = new List<kontirsav>();
                // The transfer rows are read into a list first, so the balance queries inside the
                // loop run after that read has finished.
                foreach (atvezetes at in ctx.atvezetes.Where(a => a.idoszak_azonosito == iid).ToList())
                {
                    // Each transfer row gives at most two postings, one for at01 and one for at02;
                    // an empty account or an empty at03 is skipped.
                    foreach (string fsz in new[] { at.at01, at.at02 })
                    {
                        if (string.IsNullOrWhiteSpace(fsz) || string.IsNullOrWhiteSpace(at.at03)) continue;
                        // Balance up to and including datum. Example: an at01 balance of 500 gives
                        // a row debiting at03 and crediting at01 for 500; a balance of -200 gives
                        // a row debiting at01 and crediting at03 for 200. A zero balance gives no
                        // row.
                        decimal egyenleg = Egyenlegnapig(ctx, fsz.Trim(), iid, datum);
                        if (egyenleg == 0) continue;
                        sorok.Add(new kontirsav
                        {
                            idoszak_azonosito = iid,
                            konyvtip = 5,
                            fiokkod = fiok,
                            s05 = datum,
                            // tartozik egyenleg: a gyűjtő (at03) tartozik, a számla követel; követel egyenleg fordítva
                            s25 = egyenleg > 0 ? at.at03.Trim() : fsz.Trim(),
                            s27 = egyenleg > 0 ? fsz.Trim() : at.at03.Trim(),
                            s35 = "ATVEZETES",
                            s45 = at.megn,
                            s60 = Math.Abs(egyenleg),
                            devrovnev = "HUF",
                            kereszt = 1,
                            valos = 1,
                            kruserid = prgvar.Aktuseradat.kruserid,
                        });
                    }
                }
                // With no postings the lambda sets a message and returns false, so Tranzakcioban
                // rolls back and nothing is saved.
                if (sorok.Count == 0)
                {
                    hiba = "Nincs átvezetendő egyenleg " + datum.ToString("yyyy.MM.dd") + "-ig.";
                    return false;
                }

                uresbiz.bizonylat_szama = "ATVEZETES";
                uresbiz.bizonylat_datuma = datum;
                uresbiz.teljesites_datuma = datum;
                uresbiz.devrovnev = "HUF";
                // The document gross is the sum of all row amounts.
                uresbiz.bizonylat_brutto = sorok.Sum(s => s.s60);
                // The document is saved before the rows, which read its bizonylatid and sorszam
                // afterwards. ok &= still saves every row, but any failed save makes the result
                // false and causes a rollback.
                bool ok = BizonylatUjModi(ctx, uresbiz, 0);
                foreach (kontirsav k in sorok)
                {
                    k.bizonylatid = uresbiz.bizonylatid;
                    k.sorszam = uresbiz.sorszam;
                    ok &= KontirsavrUjmodi(ctx, k, 0);
                }
                return ok;
            }, ref hiba);
            // err keeps its incoming value unless a message was produced.
            if (hiba != null) err = hiba;
            return success;
        }

        /// <summary>
        /// Egy főkönyvi számla (és alszámlái) tartozik - követel egyenlege az időszakban a megadott napig,
        /// a véglegesített (kontirsav) és a rögzítőben levő (kontirsavr) sorokból
        /// </summary>
        private static decimal Egyenlegnapig(kontirdataEntities ctx, string fsz, short iid, DateTime datum)
        {
            // Debit total: rows whose s25 starts with fsz, so subaccounts count too ("38" also
            // matches "381"), taken from both tables; ?? 0 turns a missing sum into zero.
            decimal t = (ctx.kontirsav.Where(k => k.idoszak_azonosito == iid && k.s05 <= datum && k.s25.StartsWith(fsz)).Sum(k => k.s60) ?? 0)
                      + (ctx.kontirsavr.Where(k => k.idoszak_azonosito == iid && k.s05 <= datum && k.s25.StartsWith(fsz)).Sum(k => k.s60) ?? 0);
            // Credit total, built the same way on s27. The result is debit minus credit, e.g. 1000
            // - 400 = 600, positive for a debit balance.
            decimal kv = (ctx.kontirsav.Where(k => k.idoszak_azonosito == iid && k.s05 <= datum && k.s27.StartsWith(fsz)).Sum(k => k.s60) ?? 0)
                       + (ctx.kontirsavr.Where(k => k.idoszak_azonosito == iid && k.s05 <= datum && k.s27.StartsWith(fsz)).Sum(k => k.s60) ?? 0);
            return t - kv;
        }

        /// <summary>
        /// Valuta visszavétel (devizapénztár): a kiválasztott, még vissza nem vett devizás sor (kulcs) ellentételét
        /// új pénztárbizonylaton a rögzítőbe (kontirsavr) viszi; a sor sorazonosítója az eredeti kulcs, programkódja 501.
        /// </summary>
        public bool ValutaVisszavetelBetolt(DateTime datum, short iid, short fiok, ref string err, bizonylat uresbiz, int kulcs)
        {
            string hiba = null;
            bool success = Tranzakcioban(ctx =>
            {
                // kulcs is looked up only among posted (kontirsav) rows; no match ends with a
                // message and a rollback.
                kontirsav eredeti = ctx.kontirsav.FirstOrDefault(k => k.kulcs == kulcs);
                if (eredeti == null)
                {
                    hiba = "A visszaveendő sor nem található!";
                    return false;
                }

                // The new document copies the original's number, partner, currency and amounts,
                // and is dated datum.
                uresbiz.bizonylat_szama = eredeti.s35;
                uresbiz.bizonylat_datuma = datum;
                uresbiz.teljesites_datuma = datum;
                uresbiz.partnerid = eredeti.partnerid;
                uresbiz.devrovnev = eredeti.devrovnev;
                uresbiz.deviza_brutto = eredeti.devertek;
                uresbiz.bizonylat_brutto = eredeti.s60;
                bool ok = BizonylatUjModi(ctx, uresbiz, 0);

                // The reversing row keeps the original's amounts and currency data, swaps the
                // debit and credit accounts, and points back to the original through sorazonosito.
                var k1 = new kontirsav
                {
                    idoszak_azonosito = iid,
                    konyvtip = 1,
                    fiokkod = fiok,
                    programkod = 501,
                    sorazonosito = eredeti.kulcs,
                    s05 = datum,
                    s20 = eredeti.s20,
                    // ellentétel: tartozik és követel felcserélve
                    s25 = eredeti.s27,
                    s27 = eredeti.s25,
                    s35 = eredeti.s35,
                    s40 = eredeti.s40,
                    s45 = eredeti.s45,
                    s50 = eredeti.s50,
                    s60 = eredeti.s60,
                    partnerid = eredeti.partnerid,
                    devertek = eredeti.devertek,
                    devrovnev = eredeti.devrovnev,
                    arfolyam = eredeti.arfolyam,
                    devarf = eredeti.devarf,
                    bankid = eredeti.bankid,
                    kereszt = 1,
                    valos = 1,
                    kruserid = prgvar.Aktuseradat.kruserid,
                    bizonylatid = uresbiz.bizonylatid,
                    sorszam = uresbiz.sorszam,
                };
                // The single & does not short-circuit: the row is saved even when the document
                // save returned false, and either false result leads to a rollback.
                return ok & KontirsavrUjmodi(ctx, k1, 0);
            }, ref hiba);
            if (hiba != null) err = hiba;
            return success;
        }

        /// <summary>
        /// Egy rögzítés egy tranzakcióban: a munka igaz eredményére mentés és véglegesítés, különben visszagörgetés;
        /// kivételnél a hiba szövege a hibába kerül
        /// </summary>
        private bool Tranzakcioban(Func<kontirdataEntities, bool> munka, ref string hiba)
        {
            bool success;
            kontirdataEntities ctx = new kontirdataEntities(this.ConnString);
            System.Data.Entity.DbContextTransaction tran = null;
            try
            {
                // Each call uses its own context and connection. Changes are saved only when the
                // work returns true, and the commit follows SaveChanges.
                ctx.Database.Connection.Open();
                tran = ctx.Database.BeginTransaction();
                success = munka(ctx);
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
                // tran is null when opening or BeginTransaction failed. The exception text, with
                // the inner exception's text on a new line, goes to hiba and replaces any earlier
                // message.
                if (tran != null) tran.Rollback();
                hiba = e.Message + (e.InnerException != null ? "\r\n" + e.InnerException.Message : null);
                success = false;
            }
            finally
            {
                // Closes the connection opened above, whatever the outcome.
                if (ctx.Database.Connection.State == System.Data.ConnectionState.Open) ctx.Database.Connection.Close();
            }
            return success;
        }
    }
}
