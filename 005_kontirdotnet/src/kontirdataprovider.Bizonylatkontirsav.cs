/*
 * Reads accounting lines into display rows and totals cash or bank accounts. Final lines come from
 * kontirsav and, as the file's own comments describe them, lines still being entered come from
 * kontirsavr. Some methods open their own context from ConnString, while Van500asprogramkod and
 * both balance methods use the shared wkdc context. PBEgyenlegszamol assigns the T and K totals of
 * a PBEgyenleg and PBEgyenlegszamol_rogzitobol adds to them, so the second gives a full balance
 * only when it runs after the first on the same object.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true only when wkdc holds no kontirsav line with programkod 500 in period iid; a
        /// single such line makes the result false.
        /// </summary>
        public bool Van500asprogramkod(int iid)
        {
            return wkdc.kontirsav.Where(t => t.programkod == 500 && t.idoszak_azonosito == iid).Select(t => t.idoszak_azonosito).Count() == 0;
        }
        /// <summary>
        /// Builds display rows from the kontirsavr lines of one document and one konyvtip. When
        /// jelleg is not empty, it also keeps only the lines whose s20 equals jelleg.
        /// </summary>
        public List<kontirsavdisplay> GetAllKontirsavbizonylathoz(int bizonylatid, short konyvtip, string jelleg)
        {
            using (var context = new kontirdataEntities(ConnString))
            {
                // The document header is read first because its currency decides, for each line
                // below, whether the foreign-currency gross is taken as stored or converted.
                var bizonylatrekord = context.bizonylat.FirstOrDefault(t => t.bizonylatid == bizonylatid);
                List<kontirsavdisplay> kavklist = new List<kontirsavdisplay>();
                // The conditional in the filter makes the s20 test always true when jelleg is null
                // or empty, so the jelleg filter drops out.
                var query = (from k in context.kontirsavr
                             where k.bizonylatid == bizonylatid
                             where k.konyvtip == konyvtip && ((string.IsNullOrEmpty(jelleg)) ? true : k.s20 == jelleg)
                             select new { k })
                      .Select(t => new { t.k, nev1 = string.Empty, nev2 = string.Empty });

                foreach (var item in query)
                {
                    // nev1 and nev2 are always empty, so pnev comes out as " " trimmed to an empty
                    // string. s40 and s35 are trimmed, and null becomes empty. For FT lines netto
                    // is s65 and brutto is s60. Otherwise netto is devnetto, and brutto is
                    // devertek when the line's currency matches the document's; if not, it is
                    // devertek times kereszt passed to strproc.mker with 2. Example: devertek 100
                    // and kereszt 1.5 give 150 before mker.
                    var kavki = new kontirsavdisplay
                    {
                        afagyujt = item.k.afagyujt,
                        afatipid = item.k.afatipid,
                        devrovnev = item.k.devrovnev,
                        bankid = item.k.bankid,
                        rogzdat = item.k.rogzdat,
                        vegleges = item.k.vegleges,
                        bizonylatid = item.k.bizonylatid,
                        kipontoz = item.k.kipontoz,
                        sorszam = item.k.sorszam,
                        kruserid = item.k.kruserid,
                        valos = item.k.valos,
                        hivjell = item.k.hivjell,
                        afabais = item.k.afabais,
                        pbiz = item.k.pbiz,
                        fdat = item.k.fdat,
                        devarf = item.k.devarf,
                        arfolyam = item.k.arfolyam,
                        afadat = item.k.afadat,
                        kerekit = item.k.kerekit,
                        devnetto = item.k.devnetto,
                        devafa = item.k.devafa,
                        devertek = item.k.devertek,
                        s95 = item.k.s95,
                        s90 = item.k.s90,
                        s85 = item.k.s85,
                        partnerid = item.k.partnerid,
                        s70 = item.k.s70,
                        s65 = item.k.s65,
                        s60 = item.k.s60,
                        s55 = item.k.s55,
                        s50 = item.k.s50,
                        s45 = item.k.s45,
                        s40 = (item.k.s40 ?? string.Empty).Trim(),
                        s35 = (item.k.s35 ?? string.Empty).Trim(),
                        s30 = item.k.s30,
                        s27 = item.k.s27,
                        s25 = item.k.s25,
                        s20 = item.k.s20,
                        s05 = item.k.s05,
                        sorazonosito = item.k.sorazonosito,
                        programkod = item.k.programkod,
                        fiokkod = item.k.fiokkod,
                        konyvtip = item.k.konyvtip,
                        kulcs = item.k.kulcs,
                        idoszak_azonosito = item.k.idoszak_azonosito,
                        pnev = String.Concat(item.nev1, " ", item.nev2).Trim(),
                        netto = (item.k.devrovnev == "FT") ? Convert.ToDecimal(item.k.s65) : Convert.ToDecimal(item.k.devnetto),
                        brutto = (item.k.devrovnev == "FT") ? Convert.ToDecimal(item.k.s60) : ((bizonylatrekord.devrovnev == item.k.devrovnev) ? Convert.ToDecimal(item.k.devertek) : strproc.mker(item.k.devertek * item.k.kereszt, 2)),
                        kereszt=item.k.kereszt

                    };
                    kavklist.Add(kavki);
                }
                return kavklist;
            }
        }
        /// <summary>
        /// Returns every line of a document from both tables: first the kontirsav lines labelled
        /// "Végleges", then the kontirsavr lines labelled "Ideiglenes", so final lines always come
        /// first in the list.
        /// </summary>
        public List<kontirsavdisplay> GetAllKontirsavpluszkontirsavrbizonylathoz(int bizonylatid)
        {
            using (var context = new kontirdataEntities(ConnString))
            {
                List<kontirsavdisplay> kavklist = new List<kontirsavdisplay>();
                var query1 = (from k in context.kontirsav
                              where k.bizonylatid == bizonylatid
                              select new { k }).Select(t => new { t.k, nev1 = string.Empty, nev2 = string.Empty });

                foreach (var item in query1)
                {
                    // s25 and s27 swap places when strproc.Eleme_e matches konyvtip against 1 and
                    // 2 and s20 is "J"; a null konyvtip is tested as 0. Example: konyvtip 1, s20
                    // "J", s25 "A" and s27 "B" give a row showing s25 "B" and s27 "A". Unlike
                    // GetAllKontirsavbizonylathoz, non-FT brutto is devertek with no kereszt
                    // conversion.
                    var kavki = new kontirsavdisplay
                    {
                        veglegesdispl = "Végleges",
                        konyvtipdispl = strproc.KonyvtipToString(Convert.ToInt32(item.k.konyvtip)),
                        afagyujt = item.k.afagyujt,
                        devrovnev = item.k.devrovnev,
                        devnetto = item.k.devnetto,
                        devafa = item.k.devafa,
                        devertek = item.k.devertek,
                        s50 = item.k.s50,
                        s30 = item.k.s30,
                        s27 = (strproc.Eleme_e(item.k.konyvtip.GetValueOrDefault(), new int[] { 1, 2 }) && (item.k.s20 == "J")) ? item.k.s25 : item.k.s27,
                        s25 = (strproc.Eleme_e(item.k.konyvtip.GetValueOrDefault(), new int[] { 1, 2 }) && (item.k.s20 == "J")) ? item.k.s27 : item.k.s25,
                        s20 = item.k.s20,
                        fiokkod = item.k.fiokkod,
                        brutto = (item.k.devrovnev == "FT") ? Convert.ToDecimal(item.k.s60) : Convert.ToDecimal(item.k.devertek)
                    };
                    kavklist.Add(kavki);
                }

                var query = (from k in context.kontirsavr
                             where k.bizonylatid == bizonylatid
                             select new { k }).Select(t => new { t.k, nev1 = string.Empty, nev2 = string.Empty });

                foreach (var item in query)
                {
                    // The same mapping as the final lines, applied to lines still being entered.
                    var kavki = new kontirsavdisplay
                    {
                        veglegesdispl = "Ideiglenes",
                        konyvtipdispl = strproc.KonyvtipToString(Convert.ToInt32(item.k.konyvtip)),
                        afagyujt = item.k.afagyujt,
                        devrovnev = item.k.devrovnev,
                        devnetto = item.k.devnetto,
                        devafa = item.k.devafa,
                        devertek = item.k.devertek,
                        s50 = item.k.s50,
                        s30 = item.k.s30,
                        s27 = (strproc.Eleme_e(item.k.konyvtip.GetValueOrDefault(), new int[] { 1, 2 }) && (item.k.s20 == "J")) ? item.k.s25 : item.k.s27,
                        s25 = (strproc.Eleme_e(item.k.konyvtip.GetValueOrDefault(), new int[] { 1, 2 }) && (item.k.s20 == "J")) ? item.k.s27 : item.k.s25,
                        s20 = item.k.s20,
                        fiokkod = item.k.fiokkod,
                        brutto = (item.k.devrovnev == "FT") ? Convert.ToDecimal(item.k.s60) : Convert.ToDecimal(item.k.devertek)
                    };
                    kavklist.Add(kavki);
                }
                return kavklist;
            }
        }
        /// <summary>
        /// Sets the receipts (T) and payments (K) totals of an account from the final lines of
        /// period iid that name fsz on either side (s25 or s27). The total uses s60 when the
        /// account is forint and devertek otherwise. An empty Dev counts as forint.
        /// </summary>
        public void PBEgyenlegszamol(PBEgyenleg egyi, int iid, string fsz)
        {
            // a pénztár, bank főkönyvi számla véglegesített sorai: T befizetés, jóváírás, K kifizetés, terhelés (s20); devizás számlán a devizaérték
            // (a forint pénztárnak, banknak nincs dev_raszam_ beállítása: üres Dev is forint)
            bool huf = string.IsNullOrEmpty(egyi.Dev) || egyi.Dev == "HUF";
            // huf is fixed before the query runs, so a single column is picked for every line.
            // ToList pulls the rows once, and both sums below are computed in memory.
            var sorok = wkdc.kontirsav.Where(k => k.idoszak_azonosito == iid && (k.s25 == fsz || k.s27 == fsz))
                .Select(k => new { k.s20, ertek = huf ? k.s60 : k.devertek }).ToList();
            // Lines with an s20 other than T or K count in neither total, and a null value counts
            // as 0. Both totals are assigned, which overwrites anything already in egyi.
            egyi.T = sorok.Where(k => k.s20 == "T").Sum(k => k.ertek ?? 0);
            egyi.K = sorok.Where(k => k.s20 == "K").Sum(k => k.ertek ?? 0);
        }
        /// <summary>
        /// Adds the current user's kontirsavr lines for the same period and account to the T and K
        /// totals already on egyi.
        /// </summary>
        public void PBEgyenlegszamol_rogzitobol(PBEgyenleg egyi, int iid, string fsz)
        {
            // hozzá a felhasználó rögzítés alatti (kontirsavr) sorai
            bool huf = string.IsNullOrEmpty(egyi.Dev) || egyi.Dev == "HUF";
            int user = prgvar.Aktuseradat.kruserid;
            var sorok = wkdc.kontirsavr.Where(k => k.idoszak_azonosito == iid && k.kruserid == user && (k.s25 == fsz || k.s27 == fsz))
                .Select(k => new { k.s20, ertek = huf ? k.s60 : k.devertek }).ToList();
            // The += means the result depends on the earlier totals: a T of 1000 from final lines
            // plus 200 from lines being entered gives 1200.
            egyi.T += sorok.Where(k => k.s20 == "T").Sum(k => k.ertek ?? 0);
            egyi.K += sorok.Where(k => k.s20 == "K").Sum(k => k.ertek ?? 0);
        }
    }
}
