/*
 * Builds the opening ledger entries of a new period from the closing entries of the previous
 * period. It also lists foreign-currency cash and bank accounts and reads FIFO source rows for one
 * such account. Nyitas runs in its own context and transaction: it registers one opening document,
 * then turns each previous-period row with hivjell "INT" that touches the closing account into a
 * row against the opening account. Cash or bank accounts go through NyitFifo and other accounts
 * through KontirsavUjmodi. Changes are saved and committed only if every step reported success;
 * otherwise they are rolled back. AdatokFifoadatListaba reads an account's rows up to a date as
 * FifoAdat records with their FIFO working fields reset.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.Entity.Core.Objects;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace kontirdotnet
{
    using DM = System.Windows.DependencyObject;
    using rekord = System.Object;
    using leker = System.Collections.Generic.List<System.Collections.Hashtable>;
    using kszk = System.Collections.Generic.KeyValuePair<string, string>;

    public partial class kontirdataprovider
    {

        // függvények kezdője ***********************************************************************

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Nyitas(SzamNyitAdat nyadat, idoszakwidthparams iadat, idoszakwidthparams eiadat,
         bool cbap, bool cbab, List<helyettesitofokonyviszam> hfszamok)
        {
            // A new context is created for each call on ConnString; the connection is opened
            // explicitly so the transaction and every helper call share it, and the finally block
            // closes it again.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction dbContextTransaction = null;
            bool ok = true;
            decimal brutto = 0M;
            try
            {
                _wkdc.Database.Connection.Open();
                dbContextTransaction = _wkdc.Database.BeginTransaction();
                // True when the "eisz" parameter of the previous period (eiadat) is 0 or missing,
                // since 0 is the default; the next line does the same for the new period, and both
                // must be true before cbaok can be set.
                bool eisz = strproc.FindIntegerParam(eiadat.hpparam, "eisz", 0) == 0;
                bool isz = strproc.FindIntegerParam(iadat.hpparam, "eisz", 0) == 0;
                // The document number is "Nyitó" followed by the new period's start date in short
                // date format.
                bizonylat nybiz = new bizonylat
                {
                    partnerid = 0,
                    bizonylat_szama = "Nyitó" + iadat.idoszak_kezdete.ToShortDateString(),
                    kruserid = prgvar.Aktuseradat.kruserid,
                    bizonylat_datuma = iadat.idoszak_kezdete,
                    devrovnev = "HUF",
                    rogzdat = DateTime.Now
                };
                // If Vanilyenbizonylat reports failure, the else branch throws, and the catch
                // turns that into a rollback and a false return.
                ok &= Vanilyenbizonylat(_wkdc, 0, nybiz.bizonylat_szama, nybiz);
                if (ok)
                {
                    // One template row is reused for every source row: the fixed fields are set
                    // here once, and each iteration overwrites s25, s27 and s60 before passing the
                    // row on.
                    kontirsav ks = new kontirsav();
                    ks.idoszak_azonosito = nyadat.idoszak_azonosito;
                    ks.s35 = nybiz.bizonylat_szama;
                    ks.s05 = nybiz.bizonylat_datuma;
                    ks.s50 = nyadat.megn;
                    ks.valos = 1;
                    ks.konyvtip = 5;
                    ks.fiokkod = 1;
                    ks.hivjell = "INZ";
                    ks.bizonylatid = nybiz.bizonylatid;
                    ks.kruserid = prgvar.Aktuseradat.kruserid;
                    ks.afabais = "n";
                    ks.s20 = "";
                    string szamla = "";
                    string fszamlahiba = "";
                    bool cbaok = false;
                    // Source rows come from the previous period (eiadat), not the new one, and the
                    // closing account zmsz may be on either side.
                    foreach (kontirsav lsav in _wkdc.kontirsav.Where(x => x.idoszak_azonosito == eiadat.idoszak_azonosito && x.hivjell == "INT" && (x.s25 == nyadat.zmsz || x.s27 == nyadat.zmsz)))
                    {
                        // When the closing account is on the s25 side, the account on the other
                        // side carries over to s25 and the opening account nymsz takes s27, so the
                        // sides keep their positions; the block below mirrors this, and if both
                        // sides equal zmsz its values win.
                        if (lsav.s25 == nyadat.zmsz)
                        {
                            szamla = lsav.s27;
                            // hfszamok maps an old account (eredeti) to its replacement (uj); an
                            // account with no match keeps its own code.
                            helyettesitofokonyviszam cs = hfszamok.FirstOrDefault(c => c.eredeti == szamla);
                            if (cs != null) szamla = cs.uj;
                            // A missing or summary account does not stop the loop: it is appended
                            // to the error text and ok is cleared, so every such account is
                            // reported in one message and nothing is committed.
                            if (!FokonyviszamExistesnemosszesito(_wkdc, iadat.idoszak_azonosito, szamla))
                            {
                                fszamlahiba += szamla + "\r\r";
                                ok = false;
                            }
                            ks.s25 = szamla;
                            ks.s27 = nyadat.nymsz;
                            ks.s60 = lsav.s60;
                        }
                        if (lsav.s27 == nyadat.zmsz)
                        {
                            szamla = lsav.s25;
                            helyettesitofokonyviszam cs = hfszamok.FirstOrDefault(c => c.eredeti == szamla);
                            if (cs != null) szamla = cs.uj;
                            if (!FokonyviszamExistesnemosszesito(_wkdc, iadat.idoszak_azonosito, szamla))
                            {
                                fszamlahiba += szamla + "\r\r";
                                ok = false;
                            }
                            ks.s25 = nyadat.nymsz;
                            ks.s27 = szamla;
                            ks.s60 = lsav.s60;
                        }
                        // cbaok is reset for each row and becomes true only for a foreign-currency
                        // cash account when cbap is false or a foreign-currency bank account when
                        // cbab is false, in both cases only when both eisz flags are true; e.g. a
                        // devizabank account with eisz and isz true and cbab false gives cbaok
                        // true.
                        if (strproc.Penztarvagybank_e(szamla, "", iadat.idoszak_azonosito, ""))
                        {
                            cbaok = false;
                            if (strproc.Penztarvagybank_e(szamla, "devizapenztar", iadat.idoszak_azonosito, ""))
                            {
                                if (eisz && isz && !cbap)
                                    cbaok = true;
                            }
                            if (strproc.Penztarvagybank_e(szamla, "devizabank", iadat.idoszak_azonosito, ""))
                            {
                                if (eisz && isz && !cbab)
                                    cbaok = true;
                            }
                            ok &= NyitFifo(_wkdc, ks, cbaok, szamla, ks.s60.GetValueOrDefault(), iadat, eiadat);
                        }
                        else
                        {
                            // Accounts that are neither cash nor bank are written through
                            // KontirsavUjmodi with 0 as the third argument.
                            ok &= KontirsavUjmodi(_wkdc, ks, 0);
                        }
                    }

                    // brutto is not changed anywhere in this method, so the document total written
                    // here is 0.
                    foreach (bizonylat b in _wkdc.bizonylat.Where(c => c.bizonylatid == nybiz.bizonylatid))
                    {
                        b.bizonylat_brutto = brutto;
                    }

                    // Saving and committing happen only here, after all rows; a single false
                    // result from any helper rolls back the whole opening.
                    if (ok)
                    {
                        _wkdc.SaveChanges();
                        dbContextTransaction.Commit();
                    }
                    else
                    {
                        dbContextTransaction.Rollback();
                    }
                    // The message appears after the commit or rollback, so the user sees the
                    // missing accounts even though nothing was saved.
                    if (!string.IsNullOrWhiteSpace(fszamlahiba))
                    {
                        MessageBox.Show("A(z) " + fszamlahiba + " főkönyvi számok nem léteznek az előleíró-beolvasás szerinti években.");
                    }
                }
                else
                {
                    throw new System.ArgumentException();
                }
                return ok;
            }
            catch
            {
                // Any exception, including the ArgumentException thrown above, ends here; the
                // rollback runs only if the transaction was already started.
                if (dbContextTransaction != null) dbContextTransaction.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<SzamlasszamKijelol> GetDevizaBankPenztarSzamlaszamok(int iid)
        {
            // Collects accounts from DevizaPenztarBankszamlaszamok, called first with true and
            // then with false, in that order; every entry takes its name from f02 and is marked
            // van = true.
            List<SzamlasszamKijelol> vis = new List<SzamlasszamKijelol>();
            var ssp = DevizaPenztarBankszamlaszamok(iid, true);
            foreach (szamlatukor sp in ssp)
            {
                SzamlasszamKijelol skij = new SzamlasszamKijelol();
                skij.f01 = sp.f01;
                skij.nev = sp.f02;
                skij.van = true;
                vis.Add(skij);
            }

            var ssb = DevizaPenztarBankszamlaszamok(iid, false);
            foreach (szamlatukor sb in ssb)
            {
                SzamlasszamKijelol skij = new SzamlasszamKijelol();
                skij.f01 = sb.f01;
                skij.nev = sb.f02;
                skij.van = true;
                vis.Add(skij);
            }
            return vis;
        }
        #region privát que adatok

        // egy deviza pénztár/bank számla (@p0) tételei FifoAdat oszlopokkal: K = bevétel (a számla a tartozik oldalon), T = kiadás
        private const string FifoAdatsql = "select kulcs, cast(row_number() over (order by s05, kulcs) as int) sorrend, sorazonosito, s05, case when s25 = @p0 then 'K' else 'T' end sorrendjelleg, s20, case when s25 = @p0 then 'K' else 'T' end jelleg,"
            + " devertek, arfolyam, s60, s35 S35, cast(row_number() over (partition by cast(s05 as date) order by kulcs) as int) naponbelul, programkod, s25, s27, s30, s55, devnetto, devafa from kontirsav";

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FifoAdat> AdatokFifoadatListaba(kontirdataEntities _wkdc, int iid, string szamla, DateTime zdatum)
        {
            // The arguments bind by position: szamla to @p0, zdatum to @p1 and iid to @p2; only
            // rows of that period whose s05 date part is not after @p1 are returned, in the same
            // order used for sorrend.
            string lekerdez = FifoAdatsql + " where (s25 = @p0 or s27 = @p0) and cast(s05 as date) <= @p1 and idoszak_azonosito = @p2 order by s05, kulcs";
            List<FifoAdat> vissza = _wkdc.Database.SqlQuery<FifoAdat>(lekerdez, szamla, zdatum, iid).ToList();
            // Resets the FIFO working fields: deverteks takes devertek with null as 0, and
            // s60nullae records whether s60 was null or 0 before s60, s65 and s70 are cleared; s20
            // is overwritten with jelleg, so a row with the account on s25 gets "K".
            foreach (FifoAdat sor in vissza)
            {
                sor.kiegy = 0;
                sor.kell = false;
                sor.deverteks = sor.devertek.GetValueOrDefault();
                sor.s60nullae = sor.s60.GetValueOrDefault() == 0;
                sor.s60 = 0;
                sor.s65 = 0;
                sor.s70 = 0;
                sor.s20 = sor.jelleg;
            }
            return vissza;
        }

        #endregion privát que adatok
        // függvények vége *************************************************************************
    }

}
