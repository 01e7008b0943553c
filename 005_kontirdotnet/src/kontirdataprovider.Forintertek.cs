/*
 * Assigns forint exchange rates to foreign-currency cash and bank movements and books the results
 * inside one database transaction. Forintertek walks each selected ledger account in turn. It
 * loads the account's movements and lets Fifoz or Sulyoz fill in missing issue rates. It then
 * rewrites the flagged booking rows and their split rows in forint, and replays the account
 * balance to post exchange gain or loss documents. Every step shares one kontirdataEntities
 * context and the ref err string, and nothing is committed unless err stays empty.
 * ForintertekVisszavon deletes the generated documents by their account/id number pattern, and
 * AfaAtvezetesSqlOsszeallit only builds query text.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
   public partial class kontirdataprovider
   {
      #region fifo
      /// <summary>
      /// Weighted-average rate assignment that walks tl in list order. hozinkezdet is the foreign
      /// quantity on hand and sulyozottarfolyam its average rate. Rates are written into issue rows
      /// (s20 "T") that have none, and those rows get kell and programkod 500 so Forintertek
      /// rebooks them. Problems are appended to err rather than thrown, and processing continues
      /// with the next row.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      void Sulyoz(kontirdataEntities _wkdc, ref List<FifoAdat> tl, bool devbanke, string devrovnev, ref string err, string fokonyviszam, int bankid)
      {
         // The average is reset whenever the balance is not positive, so a receipt after a
         // shortage starts a fresh average at its own rate.
         decimal sulyozottarfolyam = 0;
         decimal hozinkezdet = 0;
         decimal reszleg = 0;
         FifoAdat adat1 = new FifoAdat();
         for (int i = 0; i < tl.Count(); i++)
         {
            FifoAdat fa = tl[i];
            // A receipt with a known rate (any code except 501, or 501 with a nonzero rate) folds
            // into the average. Example: 100 on hand at 380 plus a receipt of 50 at 392 gives
            // (100*380 + 50*392) / 150 = 384 and a balance of 150.
            if (fa.s20 == "K" && (fa.programkod != 501 || (fa.programkod == 501 && fa.arfolyam != 0)))
            {
               if (hozinkezdet <= 0)
               {
                  sulyozottarfolyam = fa.arfolyam.GetValueOrDefault();
               }
               else
               {
                  sulyozottarfolyam = (hozinkezdet * sulyozottarfolyam + fa.devertek.GetValueOrDefault() * fa.arfolyam.GetValueOrDefault()) / (hozinkezdet + fa.devertek.GetValueOrDefault());
               }
               hozinkezdet = hozinkezdet + fa.devertek.GetValueOrDefault();
               // A non-positive balance after the receipt leaves nothing to average, so the rate
               // drops to 0.
               if (hozinkezdet <= 0)
               {
                  sulyozottarfolyam = 0;
               }
            }
            // Receipts coded 501 without a rate take one from KiadasArfolyam for their
            // sorazonosito. They are averaged the same way and flagged kell, so their forint value
            // is rewritten later.
            if (fa.s20 == "K" && fa.programkod == 501)
            {
               if (fa.arfolyam == 0)
               {
                  fa.arfolyam = KiadasArfolyam(tl, fa.sorazonosito.GetValueOrDefault());
                  if (hozinkezdet <= 0)
                  {
                     sulyozottarfolyam = fa.arfolyam.GetValueOrDefault();
                  }
                  else
                  {
                     sulyozottarfolyam = (hozinkezdet * sulyozottarfolyam + fa.devertek.GetValueOrDefault() * fa.arfolyam.GetValueOrDefault()) / (hozinkezdet + fa.devertek.GetValueOrDefault());
                  }
                  hozinkezdet = hozinkezdet + fa.devertek.GetValueOrDefault();
                  fa.kell = true;
                  if (hozinkezdet <= 0)
                  {
                     sulyozottarfolyam = 0;
                  }
               }
            }
            // Issues that already carry a rate (code 500 or a positive rate) only reduce the
            // balance. A shortage is recorded in err unless the account is a foreign-currency
            // bank.
            if (fa.s20 == "T" && (fa.programkod == 500 || fa.arfolyam > 0))
            {
               // If devertek is null, the nullable subtraction yields null and GetValueOrDefault
               // turns the balance into 0.
               hozinkezdet = strproc.mker((hozinkezdet - fa.devertek).GetValueOrDefault(), 2);
               if (hozinkezdet < 0)
               {
                  if (!devbanke)
                  {
                     err = (err + fokonyviszam + "-nek nincs visszavezethető számla bizonylatazonosító! pénztár forgalmi számla:" + fa.s05 + ">>");
                  }
               }
            }
            // Issues without a rate get one here. When stock covers them they take the running
            // average. Otherwise, for a foreign-currency bank, they take a blend of the average
            // and the current rate.
            if (fa.s20 == "T" && (fa.programkod != 500 && fa.arfolyam == 0))
            {
               hozinkezdet = strproc.mker(hozinkezdet - fa.devertek.GetValueOrDefault(), 2);
               if (hozinkezdet < 0)
               {
                  if (devbanke)
                  {
                     //ha devizabankból hianyos a deviza akkor bankonkenti aktuális aflyamal feltölthetnékk
                     arfolyam arxx = new arfolyam(); arxx.bankid = bankid; arxx.devrovnev = devrovnev; arxx.devdat = fa.s05.GetValueOrDefault();
                     // Fetches the bank's current rate for the issue date into arxx. A zero
                     // devertk means no rate was found, so the row stays unrated and an error is
                     // added.
                     GetAktualisArfolyam(_wkdc, bankid, devrovnev, fa.s05.GetValueOrDefault(), ref arxx);
                     decimal ark = System.Convert.ToDecimal(arxx.devertk);
                     if (ark == 0)
                     {
                        err = (err + fokonyviszam + " -nek nincs visszavezethető számla bizonylatazonosító! Nincs" + devrovnev + "árfolyamadat" + fa.s05 + ">>");
                     }
                     else
                     {
                        // reszleg is the part of the issue still covered by stock, i.e. the
                        // balance before the issue (devertek plus the now negative balance),
                        // clamped at 0.
                        reszleg = fa.devertek.GetValueOrDefault() + hozinkezdet;
                        if (reszleg < 0)
                        {
                           reszleg = 0;
                        }
                        // Blends the covered part at the average with the shortfall at the current
                        // rate. Example: 30 on hand at 384, an issue of 50 and a current rate of
                        // 400 give reszleg 30 and (30*384 + 20*400) / 50 = 390.4. A null devertek
                        // divides by 1.
                        fa.arfolyam = strproc.mker((reszleg * sulyozottarfolyam + (fa.devertek.GetValueOrDefault() - reszleg) * ark) / (fa.devertek ?? 1), 4);
                        fa.programkod = 500;
                        fa.kell = true;
                     }
                  }
                  else
                  {
                     err = (err + fokonyviszam + "-nek nincs visszavezethető számla bizonylatazonosító! pénztár forgalmi számla:" + fa.s05 + ">>");
                  }
               }
               else
               {
                  // Stock covers the issue, so it takes the running average passed through
                  // strproc.mker with 4 decimals.
                  sulyozottarfolyam = strproc.mker(sulyozottarfolyam, 4);
                  fa.arfolyam = sulyozottarfolyam;
                  fa.programkod = 500;
                  fa.kell = true;
               }
            }
         }
      }
      #endregion 
      /// <summary>
      /// Returns true only when every selected account was processed with err empty and the
      /// transaction committed. An exception rolls back and returns false without adding text to
      /// err. Text already in err on entry skips all rebooking and forces a rollback.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool Forintertek(List<SzamlasszamKijelol> szamok, Int16 iid, DateTime zdatum, ref string err, string fszny, string fszv, Int16 fiok)
      {
         kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
         System.Data.Entity.DbContextTransaction tr = null;
         try
         {
            _wkdc.Database.Connection.Open();
            tr = _wkdc.Database.BeginTransaction();
            // Period settings are looked up in prgvar.idoszakok by iid, and their hpparam string
            // drives the method and numbering options below.
            idoszakwidthparams ip = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            int visszavezetesmodszer = strproc.FindIntegerParam(ip.hpparam, "kt_fifo_bank", 0);
            // XILYENFIFO equal to 0, or absent (default 0), selects Fifoz; any other value selects
            // the weighted-average Sulyoz.
            bool soha = (strproc.FindIntegerParam(ip.hpparam, "XILYENFIFO", 0) == 0);
            // With XNYERESF on, the generated document number is also copied into sorszam of the
            // document and of the booking row.
            bool alltaszam = strproc.FindBooleanParam(ip.hpparam, "XNYERESF", false);
            #region ciklus
            bool devbanke = false;
            string devrovnev = "";
            foreach (SzamlasszamKijelol item in szamok)
            {
               if (item.van)
               {
                  List<FifoAdat> tl = AdatokFifoadatListaba(_wkdc, iid, item.f01, zdatum);
                  // Foreign-currency banks may borrow the current rate on a shortage in Sulyoz.
                  // devrovnev is the currency read from the dev_raszam_ parameter suffixed with
                  // the account number.
                  devbanke = strproc.Penztarvagybank_e(item.f01, "devizabank", iid, "");
                  devrovnev = strproc.FindStringParam(ip.hpparam, "dev_raszam_" + item.f01, "");
                  if (tl.Count > 0)
                  {
                     if (soha) Fifoz(_wkdc, ref tl, devbanke, devrovnev, ref err, item.f01, visszavezetesmodszer); else Sulyoz(_wkdc, ref tl, devbanke, devrovnev, ref err, item.f01, visszavezetesmodszer);

                     //visszavezetéses kiadások vissza kontirozása
                     if (string.IsNullOrEmpty(err))
                     {
                        foreach (FifoAdat fa in tl)
                        {
                           // Only rows given a rate in this run (kell) that are also flagged
                           // s60nullae are rebooked. Each booking row is read by kulcs and its
                           // forint amounts are recomputed from the foreign amounts.
                           if (fa.kell && fa.s60nullae)
                           {
                              kontirsav kont = Egykontirsavkiolvas(_wkdc, fa.kulcs);
                              // s60 is deverteks times the rate with 0 decimals. With an s30
                              // value, s70 comes from devafa the same way and s65 is s60 minus
                              // s70; otherwise both are zeroed.
                              kont.s60 = strproc.mker(fa.deverteks * fa.arfolyam.GetValueOrDefault(), 0);
                              if (!string.IsNullOrEmpty(fa.s30))
                              {
                                 kont.s70 = strproc.mker(fa.devafa.GetValueOrDefault() * fa.arfolyam.GetValueOrDefault(), 0);
                                 kont.s65 = kont.s60 - kont.s70;
                              }
                              else
                              {
                                 kont.s70 = 0;
                                 kont.s65 = 0;
                              }
                              // Code 501 is kept, and every other rewritten row is marked 500.
                              if (kont.programkod != 501) kont.programkod = 500;
                              kont.arfolyam = fa.arfolyam;
                              if (!KontirsavUjmodi(_wkdc, kont, 1))
                              {
                                 err = (err + " Nem lehet a kiadási kontírozást javítani " + kont.s35);
                              }
                              else
                              {
                                 // Split rows with the same kulcs get their forint value from
                                 // their own foreign value. These tracked changes are stored by
                                 // the SaveChanges that runs before commit.
                                 IQueryable<felbontas_kont> e = _wkdc.felbontas_kont.Where(x => x.kulcs == kont.kulcs);
                                 foreach (felbontas_kont f in e)
                                 {
                                    f.f_ertek = strproc.mker(f.f_ertekvaluta.GetValueOrDefault() * fa.arfolyam.GetValueOrDefault(), 0);
                                 }
                              }
                           }
                        }
                        //Arfolyamnyereség vesztesség
                        bool traale = true;
                        // Gain/loss pass. hozinkezdetforint is the running foreign balance and
                        // hozinkezdetbe the running forint book value. elozojelleg is 0 while the
                        // foreign balance is negative.
                        List<FifoAdat> tal = AdatokArfolyamnyeresegListaba(_wkdc, iid, item.f01, zdatum);
                        int elozojelleg = 1;
                        decimal hozinkezdetforint = 0;
                        decimal hozinkezdetbe = 0;
                        decimal reszlegesforint = 0;
                        foreach (FifoAdat fa in tal)
                        {
                           if (fa.jelleg == "K")
                           {
                              hozinkezdetforint += strproc.mker(fa.devertek.GetValueOrDefault(), 2);
                              hozinkezdetbe += strproc.mker(fa.s60.GetValueOrDefault(), 0);
                           }
                           else
                           {
                              hozinkezdetforint -= strproc.mker(fa.devertek.GetValueOrDefault(), 2);
                              hozinkezdetbe -= strproc.mker(fa.s60.GetValueOrDefault(), 0);
                           }
                           // When the balance returns to zero or above after being negative, the
                           // book value is compared with the balance revalued at this row's rate.
                           // Example: 100 received for 39000, then 120 issued for 48000 (balance
                           // -20, book -9000). Then 50 received at 400 for 20000 gives balance 30
                           // and book 11000, so 30*400 - 11000 = 1000 gain.
                           if (hozinkezdetforint >= 0 && elozojelleg == 0)
                           {
                              reszlegesforint = hozinkezdetforint;
                              reszlegesforint = strproc.mker((reszlegesforint * fa.arfolyam).GetValueOrDefault(), 0) - hozinkezdetbe;
                              if (reszlegesforint != 0)
                              {
                                 bizonylat ab = new bizonylat();
                                 ab.partnerid = 0;
                                 ab.bizonylat_szama = item.f01;
                                 ab.kruserid = prgvar.Aktuseradat.kruserid;
                                 ab.partnerid = 0;
                                 ab.bizonylat_datuma = fa.s05;
                                 ab.esedekesseg_kelte = fa.s05;
                                 ab.teljesites_datuma = fa.s05;
                                 ab.devrovnev = "HUF";
                                 ab.rogzdat = DateTime.Now;
                                 ab.bizonylat_netto = 0;
                                 ab.bizonylat_brutto = Math.Abs(reszlegesforint);

                                 // Vanilyenbizonylat must leave a nonzero bizonylatid in ab. The
                                 // number then becomes account/id, the pattern
                                 // ForintertekVisszavon deletes by.
                                 traale &= Vanilyenbizonylat(_wkdc, 0, ab.bizonylat_szama, ab);
                                 if (traale && ab.bizonylatid != 0)
                                 {
                                    ab.bizonylat_szama = item.f01 + "/" + ab.bizonylatid;
                                    if (alltaszam) ab.sorszam = ab.bizonylat_szama;
                                    traale &= BizonylatUjModi(_wkdc, ab, 1);
                                    kontirsav at = new kontirsav();
                                    at.idoszak_azonosito = iid;
                                    at.s35 = ab.bizonylat_szama;
                                    at.s05 = ab.bizonylat_datuma;
                                    at.valos = 1;
                                    at.konyvtip = 5;
                                    at.fiokkod = fiok;
                                    at.bizonylatid = ab.bizonylatid;
                                    at.kruserid = prgvar.Aktuseradat.kruserid;
                                    at.afabais = "Z";
                                    at.s20 = "T";
                                    at.hivjell = "";
                                    at.partnerid = 0;
                                    at.s60 = Math.Abs(reszlegesforint);
                                    at.afabais = "Z";
                                    at.s85 = zdatum;
                                    at.valos = 1;
                                    if (alltaszam) at.sorszam = ab.bizonylat_szama;
                                    // A gain puts the account in s25 and fszny in s27. A loss puts
                                    // fszv in s25 and the account in s27. The amount itself is
                                    // always stored as its absolute value.
                                    if (reszlegesforint > 0)
                                    {
                                       at.s25 = item.f01; at.s27 = fszny; at.s50 = item.f01 + " árfolyamnyereség";
                                    }
                                    else
                                    {
                                       at.s25 = fszv; at.s27 = item.f01; at.s50 = item.f01 + " árfolyamveszteség";
                                    }
                                    at.hivjell = "";
                                    // This overrides the earlier s85 = zdatum, so s85 equals the
                                    // document date, which is the column ForintertekVisszavon
                                    // filters on.
                                    at.s85 = at.s05;
                                    traale &= KontirsavrUjmodi(_wkdc, at, 0);
                                 }
                              }
                              // After a settlement the book value is reset to the revalued
                              // balance, so the next difference is measured from this point.
                              reszlegesforint = strproc.mker((hozinkezdetforint * fa.arfolyam).GetValueOrDefault(), 0);
                              hozinkezdetbe = strproc.mker(reszlegesforint, 0);
                              elozojelleg = 1;
                           }
                           if (hozinkezdetforint < 0) elozojelleg = 0;// még csak keletkezil
                        }
                        // Failures of the document helpers are accumulated in traale and only
                        // reach err here, after the whole account has been replayed.
                        if (!traale) err = err + " Hiba történt az egyenlegrendezésnél >>";
                     }
                  }
               }
            }
            #endregion
            // SaveChanges pushes the tracked rebookings into the open transaction before it
            // commits, so a rollback discards them together with the raw SQL changes.
            if (string.IsNullOrEmpty(err))
            {
               _wkdc.SaveChanges();
               tr.Commit();
               return true;
            }
            else
            {
               tr.Rollback();
               return false;
            }
         }
         catch
         {
            // tr is null only when the failure happened before the transaction began.
            if (tr != null) tr.Rollback();
            return false;
         }
         finally
         {
            // The connection is closed on every path, including the early returns inside try.
            if (_wkdc.Database.Connection.State == ConnectionState.Open)
               _wkdc.Database.Connection.Close();
         }
      }

      /// <summary>
      /// Removes the generated gain/loss rows for each selected account up to zdatum in one
      /// transaction. It rolls back and returns false on an exception or if err already held text
      /// on entry.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool ForintertekVisszavon(List<SzamlasszamKijelol> szamok, Int16 iid, DateTime zdatum, ref string err)
      {
         kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
         System.Data.Entity.DbContextTransaction tr = null;
         try
         {
            _wkdc.Database.Connection.Open();
            tr = _wkdc.Database.BeginTransaction();
            // Forintertek sorai: bizonylat és kontirsavr "számla/bizonylatid" számmal, s85 = s05 a megadott dátumig
            string q = @"DELETE kontirsavr WHERE s35 LIKE {0} + '/%' AND idoszak_azonosito = {1} AND s85 <= {2};" + Environment.NewLine;
            // ExecuteSqlCommand turns the {0}..{2} placeholders into parameters: account number,
            // period and date. s35 must begin with the account number followed by a slash.
            q = q + @"DELETE kontirsav WHERE s35 LIKE {0} + '/%' AND idoszak_azonosito = {1} AND s85 <= {2};" + Environment.NewLine;
            // Documents are deleted after the booking rows and only when no kontirsav or
            // kontirsavr row still refers to them. This order lets the NOT EXISTS tests see the
            // rows already removed. The document filter has no period condition.
            q = q + @"DELETE b FROM bizonylat b WHERE b.bizonylat_szama LIKE {0} + '/%' AND b.bizonylat_datuma <= {2}
               AND NOT EXISTS (SELECT 1 FROM kontirsav k WHERE k.bizonylatid = b.bizonylatid) AND NOT EXISTS (SELECT 1 FROM kontirsavr r WHERE r.bizonylatid = b.bizonylatid)" + Environment.NewLine;
            foreach (SzamlasszamKijelol item in szamok)
            {
               if (item.van)
               {
                  _wkdc.Database.ExecuteSqlCommand(q, item.f01, iid, zdatum);
               }
            }
            if (string.IsNullOrEmpty(err))
            {
               _wkdc.SaveChanges();
               tr.Commit();
               return true;
            }
            else
            {
               tr.Rollback();
               return false;
            }
         }
         catch
         {
            if (tr != null) tr.Rollback();
            return false;
         }
         finally
         {
            if (_wkdc.Database.Connection.State == ConnectionState.Open)
               _wkdc.Database.Connection.Close();
         }
      }

      /// <summary>
      /// Builds query text with {0} and {1} as a date range for the caller to fill. par.vevok picks
      /// customer or supplier account lists, which are comma-joined and turned into conditions on
      /// s25 and s27 by Fokonyviszamok2like.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private string AfaAtvezetesSqlOsszeallit(Listaparams par, string altparam)
      {
         string q = string.Empty;
         // a pénztár/bank tételek a vevő (par.vevok) vagy szállító számlákon, a kiegyenlített számla hivatkozásával (s40)
         string[] kulcsok = par.vevok ? new[] { "kt_belf_vevo_fkszamok", "kt_eu_vevo_fkszamok", "kt_kulf_vevo_fkszamok" } : new[] { "kt_belf_szall_fkszamok", "kt_eu_szall_fkszamok", "kt_kulf_szall_fkszamok" };
         string szamlak = string.Join(",", kulcsok.Select(x => strproc.FindStringParam(altparam, x, "")));
         q = q + "select k.*, ltrim(rtrim(isnull(p.nev1, '') + ' ' + isnull(p.nev2, ''))) pnev, p.euadoszam, cast(isnull(k.s65, 0) as decimal(19, 6)) netto, cast(isnull(k.s60, 0) as decimal(19, 6)) brutto," + Environment.NewLine;
         // These columns are constants, so every result row carries them with fixed null, zero or
         // fixed-date values.
         q = q + " cast(null as nvarchar(max)) veglegesdispl, cast(null as nvarchar(max)) konyvtipdispl, 0 bizonylatid_new, cast(0 as bit) fakell, cast(0 as smallint) srsz, cast(null as nvarchar(max)) tart, cast(null as nvarchar(max)) kov," + Environment.NewLine;
         q = q + " cast(null as nvarchar(max)) jelleg, cast(null as nvarchar(max)) fvan, 0 fc, cast(null as nvarchar(max)) bizonylat_egyedi_azonosito, cast('19000101' as datetime2) deldat" + Environment.NewLine;
         q = q + " from kontirsav k left join partner p on p.partnerid = k.partnerid" + Environment.NewLine;
         // Only book types 1 and 2 with a non-empty s40 and s05 inside the range qualify. Rows
         // come back ordered by s05 and then kulcs.
         q = q + " where k.konyvtip in (1, 2) and k.s05 >= {0} and k.s05 <= {1} and isnull(k.s40, '') <> ''" + Environment.NewLine;
         q = q + " and (" + Fokonyviszamok2like(szamlak, "k.s25") + " or " + Fokonyviszamok2like(szamlak, "k.s27") + ")" + Environment.NewLine;
         q = q + " order by k.s05, k.kulcs" + Environment.NewLine;
         return q;
      }
   }
}
