/*
 * Sums and copies accounting rows that share one bizonylatid in the kontirsav and kontirsavr sets.
 * The two RogzitettEgyenlegszamol methods use the same switch on konyvtip, each over one set. They
 * add s60 or devertek into the T and K properties of a PBEgyenleg, inside a context they open and
 * dispose themselves. KontirsavrUjmodi mirrors a single kontirsav row into kontirsavr, either
 * inserting a copy or overwriting the row with the same kulcs, and saves through the context the
 * caller passes in. The two FromBizonylat methods spread a bizonylat's number, dates, partner and
 * related values over its rows in one set, and leave saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Sums the kontirsavr rows of one konyvtip and bizonylatid into egyi. It uses s60 when
        /// egyi.Dev is "EUR" and devertek for any other Dev, and counts a null amount as 0. Whether
        /// an amount is added or subtracted, and into T or K, depends on konyvtip and on the row's
        /// s20, as the switch below shows.
        /// </summary>
        public void RogzitettEgyenlegszamol_rogzitobol(PBEgyenleg egyi, Int16 konyvtip, Int32 bizonylatid)
        {
            // Both totals are cleared first, so a caller that passes bizonylatid 0 gets T and K of
            // 0 without any database access.
            egyi.T=0;
            egyi.K=0;
            if (bizonylatid==0) return;
            // The context is opened from ConnString and disposed when the block ends. Rows still
            // unsaved in some other context of the caller are therefore not counted here.
            using(kontirdataEntities wkdc = new kontirdataEntities(ConnString))            
            {
                var vizsgalat = wkdc.kontirsavr
                    .Where(_ => _.konyvtip == konyvtip && _.bizonylatid == bizonylatid);
                foreach (var item in vizsgalat)
                {
                    // konyvtip is the method argument, so every row of the loop takes the same
                    // branch; only s20 and the amounts vary from row to row.
                    switch (konyvtip)
                    {
                        case 1:
                            // Rows with s20 "T" add and all others subtract, and the result is
                            // made positive after the loop. For example, 100 with "T" and 130
                            // without give -30, which is returned as 30.
                            if (egyi.Dev == "EUR")
                            {
                                if (item.s20 == "T")
                                    egyi.T = egyi.T + item.s60.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T - item.s60.GetValueOrDefault();
                            }
                            else
                            {
                                if (item.s20 == "T")
                                    egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T - item.devertek.GetValueOrDefault();
                            }
                            break;
                        case 2:
                            // Rows with s20 "T" go into K, and all other rows are added, not
                            // subtracted, into T. For example, 100 with "T" and 40 without give K
                            // 100 and T 40.
                            if (egyi.Dev == "EUR")
                            {
                                if (item.s20 == "T")
                                    egyi.K = egyi.K + item.s60.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T + item.s60.GetValueOrDefault();
                            }
                            else
                            {
                                if (item.s20 == "T")
                                    egyi.K = egyi.K + item.devertek.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                            }
                            break;
                        case 3: // vevon√∂vekm√©nytartozik
                            // The sign comes from strproc.Vevovagyszallito_e called with the row's
                            // s25, "V" and the row's own idoszak_azonosito: true adds the amount
                            // to T and false subtracts it. The EUR or devertek choice of amount is
                            // the same as above.
                            if (strproc.Vevovagyszallito_e(item.s25, "V", item.idoszak_azonosito, ""))
                                egyi.T = egyi.T + (egyi.Dev=="EUR"? item.s60.GetValueOrDefault():item.devertek.GetValueOrDefault());
                            else
                                egyi.T = egyi.T - (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            break;
                        case 4: // szalit√≥ √∂vekm√©nytartozik
                            // Same as case 3, but tested on s27 with "S".
                            if (strproc.Vevovagyszallito_e(item.s27, "S", item.idoszak_azonosito, ""))
                                egyi.T = egyi.T + (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            else
                                egyi.T = egyi.T - (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            break;
                        default:
                            // Any other konyvtip adds every row into T, whatever its s20 is.
                            if (egyi.Dev == "EUR")
                                egyi.T = egyi.T + item.s60.GetValueOrDefault();
                            else
                                egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                            break;
                    }
                }
                // Only konyvtip 1 is made absolute; for 3 and 4 a negative T is returned as it is.
                if (konyvtip==1)
                    egyi.T=Math.Abs(egyi.T);
            }
        }

        /// <summary>
        /// Same computation as RogzitettEgyenlegszamol_rogzitobol, but over kontirsav instead of
        /// kontirsavr. Keeping the two in agreement needs any change to the sign rules to be made
        /// in both.
        /// </summary>
        public void RogzitettEgyenlegszamol(PBEgyenleg egyi, Int16 konyvtip, int bizonylatid)
        {
            egyi.T = 0;
            egyi.K = 0;
            if (bizonylatid==0) return;
            using(kontirdataEntities wkdc = new kontirdataEntities(ConnString))
            {
                var vizsgalat = wkdc.kontirsav
                    .Where(_ => _.konyvtip == konyvtip && _.bizonylatid == bizonylatid);
                foreach (var item in vizsgalat)
                {
                    switch (konyvtip)
                    {
                        case 1:
                            if (egyi.Dev=="EUR")
                            {
                                if (item.s20=="T")
                                    egyi.T=egyi.T + item.s60.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T - item.s60.GetValueOrDefault();
                            }
                            else
                            {
                                if (item.s20 == "T")
                                    egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T - item.devertek.GetValueOrDefault();
                            }
                            break;
                        case 2:
                            if (egyi.Dev == "EUR")
                            {
                                if (item.s20 == "T")
                                    egyi.K= egyi.K + item.s60.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T + item.s60.GetValueOrDefault();
                            }
                            else
                            {
                                if (item.s20 == "T")
                                    egyi.K = egyi.K + item.devertek.GetValueOrDefault();
                                else
                                    egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                            }
                            break;
                        case 3: // vev√∂ √∂vekm√©nytartozik
                            if (strproc.Vevovagyszallito_e(item.s25,"V",item.idoszak_azonosito,""))
                                egyi.T = egyi.T + (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            else
                                egyi.T = egyi.T - (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            break;
                        case 4: // szalit√≥ √∂vekm√©nytartozik
                            if (strproc.Vevovagyszallito_e(item.s27, "S", item.idoszak_azonosito, ""))
                                egyi.T = egyi.T + (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            else
                                egyi.T = egyi.T - (egyi.Dev == "EUR" ? item.s60.GetValueOrDefault() : item.devertek.GetValueOrDefault());
                            break;
                        default:
                            if (egyi.Dev == "EUR")
                                egyi.T = egyi.T + item.s60.GetValueOrDefault();
                            else
                                egyi.T = egyi.T + item.devertek.GetValueOrDefault();
                            break;
                    }
                }
                if (konyvtip==1)
                    egyi.T=Math.Abs(egyi.T);
            }
        }

        /// <summary>
        /// Writes one kontirsav row into kontirsavr through the caller's context wkdcx. uj 0
        /// inserts a copy; uj 1 overwrites every kontirsavr row whose kulcs equals a.kulcs; any
        /// other uj only saves what is already pending in wkdcx. It returns true whenever it
        /// completes, and errors from SaveChanges reach the caller as exceptions.
        /// </summary>
        public bool KontirsavrUjmodi(kontirdataEntities wkdcx, kontirsav a, Int16 uj)
        {
            // vizsg is created even when uj is 1, but it is added to the context only in the
            // insert branch.
            kontirsavr vizsg = new kontirsavr();
            if (uj == 0)
            {
                vizsg.idoszak_azonosito = a.idoszak_azonosito;
                vizsg.konyvtip = a.konyvtip;
                vizsg.fiokkod = a.fiokkod;
                // In the insert branch every field copied with GetValueOrDefault becomes 0 when a
                // holds null, so the new row carries 0 rather than null in those columns.
                vizsg.programkod = a.programkod.GetValueOrDefault(); if (a.programkod == null) vizsg.programkod = default(int);
                vizsg.sorazonosito = a.sorazonosito.GetValueOrDefault(); if (a.sorazonosito == null) vizsg.sorazonosito = default(int);
                vizsg.s05 = a.s05; // bizonylat d√°tum
                vizsg.s20 = a.s20;
                vizsg.s25 = a.s25;
                vizsg.s27 = a.s27;
                // Empty strings are stored as null for s30, s45, s50, s90, s95 and pbiz. In
                // contrast, s35 and s40 are trimmed and a null becomes an empty string, so the two
                // groups treat empty input in opposite ways.
                vizsg.s30 = (String.IsNullOrEmpty(a.s30) ? default(String) : a.s30); // √ÅFA
                vizsg.s35 = (a.s35 != null ? a.s35.Trim() : string.Empty); // bizes
                vizsg.s40 = (a.s40 != null ? a.s40.Trim() : string.Empty); // r√∂vid
                vizsg.s45 = (String.IsNullOrEmpty(a.s45) ? default(String) : a.s45); // videk√≥d
                vizsg.s50 = (String.IsNullOrEmpty(a.s50) ? default(String) : a.s50); // dollar_arfolyam
                vizsg.s55 = a.s55.GetValueOrDefault(); if (a.s55 == null) vizsg.s55 = default(decimal);
                vizsg.afatipid = a.afatipid.GetValueOrDefault(); if (a.afatipid == null) vizsg.afatipid = default(int);
                vizsg.s60 = a.s60.GetValueOrDefault(); if (a.s60 == null) vizsg.s60 = default(decimal);
                vizsg.s65 = a.s65.GetValueOrDefault(); if (a.s65 == null) vizsg.s65 = default(decimal); // √ÅFA√ñSSZEG
                vizsg.s70 = a.s70.GetValueOrDefault(); if (a.s70 == null) vizsg.s70 = default(decimal); // FORGALOM√ñSSZEG
                vizsg.partnerid = a.partnerid.GetValueOrDefault(); if (a.partnerid == null) vizsg.partnerid = default(int);
                vizsg.s85 = a.s85; // esed√©kess√©g
                vizsg.s90 = (String.IsNullOrEmpty(a.s90) ? default(String) : a.s90); // kieg2
                vizsg.s95 = (String.IsNullOrEmpty(a.s95) ? default(String) : a.s95); // kieg1
                vizsg.devertek = a.devertek.GetValueOrDefault(); if (a.devertek == null) vizsg.devertek = default(decimal);
                // A null devrovnev is stored as "EUR" on insert. The update branch copies
                // devrovnev unchanged, null included.
                vizsg.devrovnev = (a.devrovnev == null ? "EUR" : a.devrovnev); // devrovnev
                vizsg.kerekit = a.kerekit.GetValueOrDefault(); if (a.kerekit == null) vizsg.kerekit = default(decimal); // kerek√≠t√©s
                vizsg.afadat = a.afadat; // √ÅFA-TELJ√çT√âS
                vizsg.arfolyam = a.arfolyam.GetValueOrDefault(); if (a.arfolyam == null) vizsg.arfolyam = default(decimal); // √°rfolyam
                vizsg.devarf = a.devarf; // devarf
                vizsg.bankid = a.bankid.GetValueOrDefault(); if (a.bankid == null) vizsg.bankid = default(int); // HITELINTEZET (BANKID)
                vizsg.fdat = a.fdat;
                vizsg.pbiz = (String.IsNullOrEmpty(a.pbiz) ? default(String) : a.pbiz); // prev biz
                vizsg.afabais = a.afabais;
                vizsg.hivjell = a.hivjell;
                vizsg.valos = a.valos;
                vizsg.kruserid = a.kruserid;
                vizsg.sorszam = a.sorszam;
                vizsg.kipontoz = a.kipontoz.GetValueOrDefault(); if (a.kipontoz == null) vizsg.kipontoz = default(Int16);
                vizsg.bizonylatid = a.bizonylatid;
                vizsg.vegleges = a.vegleges.GetValueOrDefault(); if (a.vegleges == null) vizsg.vegleges = 0;
                // The insert stamps rogzdat with the current date and time, while the update uses
                // DateTime.Today, whose time part is zero.
                vizsg.rogzdat = DateTime.Now;
                vizsg.afagyujt = a.afagyujt;
                vizsg.devafa = a.devafa.GetValueOrDefault(); if (a.devafa == null) vizsg.devafa = default(decimal);
                vizsg.devnetto = a.devnetto.GetValueOrDefault(); if (a.devnetto == null) vizsg.devnetto = default(decimal); 
                // A kereszt of 0 is stored as 1 and any other value as it is, e.g. 0 becomes 1 and
                // 3 stays 3. The update branch applies the same rule.
                vizsg.kereszt = a.kereszt == 0 ? 1 : a.kereszt; 
                wkdcx.kontirsavr.Add(vizsg);
            }
            // ha m√≥dos√≠t√°s
            if (uj == 1)
            {
                // The update matches on kulcs only. When no row has that key nothing changes, and
                // SaveChanges below still runs.
                var vizsgax = wkdcx.kontirsavr
                    .Where(_ => _.kulcs == a.kulcs);
                foreach (var itemx in vizsgax)
                {
                    itemx.idoszak_azonosito = a.idoszak_azonosito;
                    itemx.konyvtip = a.konyvtip;
                    itemx.fiokkod = a.fiokkod;
                    // Unlike the insert branch, most fields here are copied as they are, so nulls
                    // and empty strings from a overwrite the stored values. Only sorazonosito,
                    // partnerid, devertek, devafa and devnetto are turned into 0 when null, and
                    // s35 and s40 are trimmed as on insert.
                    itemx.programkod = a.programkod;
                    itemx.sorazonosito = a.sorazonosito.GetValueOrDefault(); if (a.sorazonosito == null) itemx.sorazonosito = default(int);
                    itemx.s05 = a.s05; // bizonylat d√°tum
                    itemx.s20 = a.s20;
                    itemx.s25 = a.s25;
                    itemx.s27 = a.s27;
                    itemx.s30 = a.s30; // √ÅFA
                    itemx.s35 = (a.s35 != null ? a.s35.Trim() : string.Empty);
                    itemx.s40 = (a.s40 != null ? a.s40.Trim() : string.Empty); // r√∂vid
                    itemx.s45 = a.s45; // videk√≥d
                    itemx.s50 = a.s50; // dollar_arfolyam
                    itemx.s55 = a.s55;
                    itemx.afatipid = a.afatipid;
                    itemx.s60 = a.s60;
                    itemx.s65 = a.s65; // √ÅFA√ñSSZEG
                    itemx.s70 = a.s70; // FORGALOM√ñSSZEG
                    itemx.partnerid = a.partnerid.GetValueOrDefault(); if (a.partnerid == null) itemx.partnerid = default(int);
                    itemx.s85 = a.s85; // esed√©kess√©g
                    itemx.s90 = a.s90; // kieg2
                    itemx.s95 = a.s95; // kieg1
                    itemx.devertek = a.devertek.GetValueOrDefault(); if (a.devertek == null) itemx.devertek = default(decimal);
                    itemx.devrovnev = a.devrovnev; // devrovnev
                    itemx.kerekit = a.kerekit; // kerek√≠t√©s
                    itemx.afadat = a.afadat; // √ÅFA-TELJ√çT√âS
                    itemx.arfolyam = a.arfolyam; // √°rfolyam
                    itemx.devarf = a.devarf; // devarf
                    itemx.bankid = a.bankid; // HITELINTEZET (BANKID)
                    itemx.fdat = a.fdat;
                    itemx.pbiz = a.pbiz; // prev biz
                    itemx.afabais = a.afabais;
                    itemx.hivjell = a.hivjell;
                    itemx.valos = a.valos;
                    itemx.kruserid = a.kruserid;
                    itemx.sorszam = a.sorszam;
                    itemx.kipontoz = a.kipontoz;
                    itemx.bizonylatid = a.bizonylatid;
                    itemx.vegleges = a.vegleges; // vegleges
                    itemx.rogzdat = DateTime.Today;
                    itemx.afagyujt = a.afagyujt;
                    itemx.devafa = a.devafa.GetValueOrDefault(); if (a.devafa == null) itemx.devafa = default(decimal);
                    itemx.devnetto = a.devnetto.GetValueOrDefault(); if (a.devnetto == null) itemx.devnetto = default(decimal);
                    itemx.kereszt = a.kereszt == 0 ? 1 : a.kereszt; 
                }
            }
            // One SaveChanges covers both branches and also commits any other change the caller
            // left pending in wkdcx.
            wkdcx.SaveChanges();
            // vizsg.kulcs is read after SaveChanges, so a key that is filled in on insert is
            // copied back to a. On update, a keeps the key it already had.
            if (uj==0)
                a.kulcs = vizsg.kulcs;
            return true;
        }

        /// <summary>
        /// Copies header values of bizonylat a onto the kontirsavr rows with the same bizonylatid.
        /// Which fields change depends on each row's konyvtip, and rows with a konyvtip outside 1
        /// to 7 are left alone. The rows come from wkdcx, so the edits are tracked there and
        /// persist only when the caller calls SaveChanges.
        /// </summary>
        public bool KontirsavrUjmodiFromBizonylat(kontirdataEntities wkdcx, bizonylat a)
        {
            var vizsgax = wkdcx.kontirsavr
                    .Where(_ => _.bizonylatid == a.bizonylatid);
            foreach (var itemx in vizsgax)
            {
                if (itemx.konyvtip == 1)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    // A null partnerid on the document becomes 0 on the rows.
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    // afadat is overwritten only on rows whose s30 is non-empty; rows without s30
                    // keep their own afadat.
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-TELJ√çT√âS
                }
                if (itemx.konyvtip == 2)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s35 = a.bizonylat_szama;
                }
                // konyvtip 7 gets the same updates as 3 and 4. These include s40 set to the
                // document number and devrovnev copied even when it is null.
                if (itemx.konyvtip==3 || itemx.konyvtip == 4 || itemx.konyvtip == 7)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.s40 = a.bizonylat_szama;
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-teljes√≠t√©s
                    itemx.s85 = a.esedekesseg_kelte; // esed√©kess√©g
                    itemx.devrovnev = a.devrovnev;
                }
                if (itemx.konyvtip == 5)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-TELJ√çT√âS
                    // For konyvtip 5, s85 changes only on rows whose hivjell is "BE".
                    if (itemx.hivjell=="BE") itemx.s85 = a.esedekesseg_kelte; // esed√©kess√©g
                }
                // For konyvtip 6 this method always replaces s05; the kontirsav version keeps s05
                // for some programkod values.
                if (itemx.konyvtip == 6)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.s05 = a.bizonylat_datuma;
                }
                
            }
            return true;
        }

        /// <summary>
        /// Applies the same per-konyvtip updates as KontirsavrUjmodiFromBizonylat, but to kontirsav
        /// rows, and it likewise saves nothing itself. The only difference is the s05 rule for
        /// konyvtip 6.
        /// </summary>
        public bool KontirsavUjmodiFromBizonylat(kontirdataEntities wkdcx, bizonylat a)
        {
            var vizsgax = wkdcx.kontirsav
                    .Where(_ => _.bizonylatid == a.bizonylatid);
            foreach (var itemx in vizsgax)
            {
                if (itemx.konyvtip == 1)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-TELJ√çT√âS
                }
                if (itemx.konyvtip == 2)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s35 = a.bizonylat_szama;
                }
                if (itemx.konyvtip == 3 || itemx.konyvtip == 4 || itemx.konyvtip == 7)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.s40 = a.bizonylat_szama;
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-teljes√≠t√©s
                    itemx.s85 = a.esedekesseg_kelte; // esed√©kess√©g
                    itemx.devrovnev = a.devrovnev;
                }
                if (itemx.konyvtip == 5)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s05 = a.bizonylat_datuma;
                    itemx.s35 = a.bizonylat_szama;
                    itemx.partnerid = a.partnerid.GetValueOrDefault();
                    if (!String.IsNullOrEmpty(itemx.s30)) itemx.afadat = a.teljesites_datuma; // √ÅFA-TELJ√çT√âS
                    if (itemx.hivjell == "BE") itemx.s85 = a.esedekesseg_kelte; // esed√©kess√©g
                }
                if (itemx.konyvtip == 6)
                {
                    itemx.sorszam = a.sorszam;
                    itemx.s35 = a.bizonylat_szama;
                    // s05 is kept for the listed programkod values and replaced for all others. A
                    // null programkod counts as 0, which is not in the list, so such rows get the
                    // document date.
                    if (!(new Int32[] { 600, 602, 604, 605, 606, 607, 608, 609, 610 }).Contains(itemx.programkod.GetValueOrDefault()))
                        itemx.s05 = a.bizonylat_datuma;
                }
            }
            return true;
        }
    }
}
