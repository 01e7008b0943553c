/*
 * Validates one posting row (kadat) before it is saved and returns false if any rule fails,
 * collecting every failure message in err. The checks run in a fixed sequence against one
 * kontirdataEntities context, which is also passed to the single-record lookups (partner, VAT
 * group, currency, bank, VAT type, asset) and to FokonyviszamExistesnemosszesito. Account-list
 * questions go to strproc helpers, keyed by the period id that is resolved early in the method.
 * Most rules apply only to certain konyvtip values. The optional bizonylat badat is used only by
 * the last check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        #region mindenegyebhez
        /// <summary>
        /// The attribute stops the JIT from inlining this method into its callers, so it keeps its
        /// own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EgySorCheck(kontirsav kadat,ref string err, bizonylat badat)
        {
            // Every failing check sets this flag to false and appends a message, but none returns
            // early. A row with several problems therefore reports all of them at once, each on
            // its own line.
            bool ujenged = true;
            // err is cleared on entry, so the caller sees only this row's messages. After a true
            // result it is still empty.
            err = "";

            // The context is created here and disposed when the block ends. All database reads in
            // the method, including those made by the helper lookups, share it.
            using (kontirdataEntities ctx = new kontirdataEntities(ConnString))
            {
                // The demo limit applies only to new rows, shown by kulcs == 0. Editing an
                // existing row is never blocked by it.
                if ((kadat.kulcs == 0) && prgvar.IsDemo)
                {
                    // The count covers every kontirsav row in the database, not just the current
                    // period.
                    int bizvolt = ctx.kontirsav.Select(x => x).Count();
                    // The test is strictly greater than 100. With 100 rows stored a new one is
                    // still allowed, and with 101 it is refused.
                    if (bizvolt > 100)
                    {
                        ujenged = false;
                        err += "demó verzióban maximum 100 tétel írható" + Environment.NewLine;
                    }

                }
                // This is the first use of konyvtip.Value. A row whose konyvtip is null throws
                // InvalidOperationException here rather than producing a message.
                if (strproc.Eleme_e(kadat.konyvtip.Value, new int[] {1,2,3,4,5,6}))
                {
                    // A period with no end date is treated as ending two months after today. If
                    // the period starts on the 1st of a month, a date one day before that start
                    // fails. With no end date, a date three months ahead also fails. A null s05
                    // makes both lifted comparisons false, so this check passes.
                    if (kadat.s05 < prgvar.Aktidoszak.idoszak_kezdete || (prgvar.Aktidoszak.idoszak_vege ?? DateTime.Today.AddMonths(2)) < kadat.s05)
                    {
                        ujenged = false;
                        err += "A bizonylatdátum hibás!" + Environment.NewLine;
                    }
                }
               // An idoszak_azonosito of 0 means the row takes the active period. The resolved id
               // is used by every later account-list and ledger check.
               int idoszak_id = kadat.idoszak_azonosito == 0 ? prgvar.Aktidoszak_id : kadat.idoszak_azonosito;
               // The period id must be present in prgvar.idoszakok. If Find returns null, the
               // later aktid.hpparam accesses throw NullReferenceException.
               idoszakwidthparams aktid = prgvar.idoszakok.Find(i => (i.idoszak_azonosito == idoszak_id));

               if (kadat.konyvtip != 7)
                {
                    // a hónap jelzőjét semmi nem írja (a ':' nem lehet elemnév): alapból nyitott, a dátumot a fenti időszak-ellenőrzés vizsgálja
                    if (!(strproc.FindBooleanParam(aktid.hpparam, "SELECT:" + (kadat.s05 ?? DateTime.Today).Year.ToString() + ":" + (kadat.s05 ?? DateTime.Today).Month.ToString(), true)))
                    {
                        ujenged = false;
                        err += "A bizonylat másik analitikában nyitott hónapban van!" + Environment.NewLine;
                    }
                }
                // s35 is required for every konyvtip.
                if (String.IsNullOrEmpty(kadat.s35))
                {
                    ujenged = false;
                    err += "Üres a számlaszám!!" + Environment.NewLine;
                }
                if ((kadat.konyvtip == 1) && !(strproc.Penztarvagybank_e(kadat.s27, "STARTPENZTARSZAMLA", idoszak_id)))
                {
                    ujenged = false;
                    err += "Pénztárbizonylat csak STARTPENZTARSZAMLA-hoz rögzíthető!" + Environment.NewLine;
                }
                if ((kadat.konyvtip == 2) && !(strproc.Penztarvagybank_e(kadat.s27, "BANKSZAMLA", idoszak_id)))
                {
                    ujenged = false;
                    err += "Banki bizonylat csak BANKSZAMLA-hoz rögzíthető!" + Environment.NewLine;
                }
                // For these types s25, s27 and s30 must all differ from each other. For example,
                // s25 == s30 fails even when s27 is different.
                if ((new int[] {1,2,3,4,6}).Contains(kadat.konyvtip.Value) && ((kadat.s25 == kadat.s27) || (kadat.s25 == kadat.s30) || (kadat.s27 == kadat.s30)))
                {
                    ujenged = false;
                    err += "Tartozik-Követel-ÁFA számlaszám!!" + Environment.NewLine;
                }
                // For konyvtip 5 only the two main accounts are compared. s30 may repeat one of
                // them, and the afabais "1" rule further down relies on exactly that.
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && (kadat.s25 == kadat.s27))
                {
                    ujenged = false;
                    err += "Tartozik-Követel-ÁFA számlaszám!!" + Environment.NewLine;
                }


                // If afadat is a nullable date with no value, GetHashCode returns 0, so this
                // catches a missing VAT date. It applies only when a VAT account s30 is given.
                if ((new int[] { 1, 2, 3, 4, 5, 7 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && kadat.afadat.GetHashCode() == 0)
                {
                    ujenged = false;
                    err += "Hiányzó áfadátum!!" + Environment.NewLine;
                }
                // ketfelesafa comes from the period's hpparam and defaults to false. Only when it
                // is true do the next two checks require afagyujt and then verify it.
                bool ketfelesafa = strproc.FindBooleanParam(aktid.hpparam, "KETFELEAFAFOLYAMATTINCS", false);
                if ((new int[] { 1, 2, 3, 4, 5 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && ketfelesafa && String.IsNullOrEmpty(kadat.afagyujt))
                {
                    ujenged = false;
                    err += "Hiányzó speciális áfacsoport!!" + Environment.NewLine;
                }
                if ((new int[] { 1, 2, 3, 4, 5 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && ketfelesafa && !String.IsNullOrEmpty(kadat.afagyujt))
                {
                    apeh_agy sadat = new apeh_agy();
                    // The lookup fills sadat through ref. The group is rejected if the read fails
                    // or if it leaves gyujto_kod empty.
                    if (!(EgyAfagyujtoadatkiolvas(ctx, kadat.afagyujt, ref sadat)) || String.IsNullOrEmpty(sadat.gyujto_kod))
                    {
                        ujenged = false;
                        err += "Hibás speciális áfacsoport!!" + Environment.NewLine;
                    }
                }
                
                
                
                // The pbiz requirement for konyvtip 1 applies only if the period parameter
                // kt_pbszamkell is set. It defaults to false.
                if (((new int[] { 1 }).Contains(kadat.konyvtip.Value) && strproc.FindBooleanParam(aktid.hpparam, "kt_pbszamkell", false) && String.IsNullOrEmpty(kadat.pbiz)))
                {
                    ujenged = false;
                    err += "A váróbanevezett pénztárbizonylatoknál valamelyik VB sorszám kötelező!!" + Environment.NewLine;
                }
                // When the debit account s25 is in VEVOKODOK, konyvtip 1 and 2 rows must carry a
                // partnerid and a customer code in s40.
                if (((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value)) && strproc.Vevovagyszallito_e(kadat.s25,"VEVOKODOK",idoszak_id) && kadat.partnerid == 0)
                {
                    ujenged = false;
                    err += "Az elsődleges számlaszámhoz tartozó partnerszám üres!" + Environment.NewLine;
                }
                if (((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value)) && strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && String.IsNullOrEmpty(kadat.s40))
                {
                    ujenged = false;
                    err += "Nem adtál meg vevő áfa kódot!!" + Environment.NewLine;
                }
                if (((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value)) && strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && !String.IsNullOrEmpty(kadat.s30) && String.IsNullOrEmpty(kadat.s40))
                {
                    ujenged = false;
                    err += "Nem adtál meg vevő áfa kódot!!" + Environment.NewLine;
                }
                // a végleges sorokhoz mért sorrend csak a még nem végleges sorra áll (a végleges sor, Archív módosítás, hibakeresés, maga is köztük van)
                if (((new int[] { 1 }).Contains(kadat.konyvtip.Value)) && kadat.vegleges != 1 && strproc.Penztarvagybank_e(kadat.s27, "STARTPENZTARSZAMLA", idoszak_id))
                {
                    // The latest s05 is taken over rows of the same period and the same s27,
                    // leaving out programkod 500. With no such rows, Max yields null,
                    // Convert.ToDateTime(null) gives DateTime.MinValue, and the check passes.
                    DateTime maxsegedidoCS = Convert.ToDateTime(ctx.kontirsav.Where(x => ((x.idoszak_azonosito == idoszak_id) && (x.s27 == kadat.s27) && (x.programkod != 500))).Select(x => x.s05).Max());
                    // The test is >=, so a new cash row dated the same day as the latest stored
                    // one is also refused. The new date must be strictly later.
                    if (maxsegedidoCS >= kadat.s05)
                    {
                        ujenged = false;
                        err += "A bizonylat dátuma korábbi mint a legutóbbi!!" + Environment.NewLine;
                    }
                }
                if (((new int[] { 2 }).Contains(kadat.konyvtip.Value)) && kadat.vegleges != 1 && strproc.Penztarvagybank_e(kadat.s27, "BANKSZAMLA", idoszak_id))
                {
                    // This is the same latest-date rule for konyvtip 2 on a BANKSZAMLA account.
                    DateTime maxsegedidoB = Convert.ToDateTime(ctx.kontirsav.Where(x => ((x.idoszak_azonosito == idoszak_id) && (x.s27 == kadat.s27) && (x.programkod != 500))).Select(x => x.s05).Max());
                    if (maxsegedidoB >= kadat.s05)
                    {
                        ujenged = false;
                        err += "A bizonylat dátuma korábbi mint a legutóbbi!!" + Environment.NewLine;
                    }
                }
                // For konyvtip 1, 2 and 5 either the free-text s50 or a partnerid is enough. Only
                // when both are missing does the row fail.
                if ((new int[] { 1, 2, 5 }).Contains(kadat.konyvtip.Value) && (String.IsNullOrEmpty(kadat.s50) && kadat.partnerid == 0))
                {
                    ujenged = false;
                    err += "Nem megfelelő adat a partner részénél!!" + Environment.NewLine;
                }
                // For konyvtip 3, 4 and 7 a partnerid is mandatory, whatever s50 contains.
                if ((new int[] { 3, 4, 7 }).Contains(kadat.konyvtip.Value) &&  kadat.partnerid == 0)
                {
                    ujenged = false;
                    err += "Kell a partner!!" + Environment.NewLine;
                }
                // When s30 is given, s60 must equal s65 plus s70. For example, s65 = 1000 and s70
                // = 270 require s60 = 1270.
                if ((new int[] { 1, 2, 3, 4,7 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && (kadat.s60 != (kadat.s65 + kadat.s70)))
                {
                    ujenged = false;
                    err += "Az áfa érték nem egyezik!!" + Environment.NewLine;
                }
                // Any nonzero partnerid, for every konyvtip, must resolve to a stored partner
                // whose partnerid comes back nonzero.
                if (kadat.partnerid != 0)
                {
                    partner kpadat = new partner();
                    if ((!Egypartnerkiolvas(ctx, kadat.partnerid.GetValueOrDefault(), ref kpadat)) || (kpadat.partnerid == 0))
                    {
                        ujenged = false;
                        err += "Hiányzó partner beállítása!!" + Environment.NewLine;
                    }
                }
                if ((new int[] { 3,4,5,6,7 }).Contains(kadat.konyvtip.Value) && !FokonyviszamExistesnemosszesito(ctx, idoszak_id, kadat.s25))
                {
                    ujenged = false;
                    err += "Ilyen főkönyvi számla nem létezik!!" + Environment.NewLine;
                }
                if ((new int[] { 3, 4, 5, 6, 7 }).Contains(kadat.konyvtip.Value) && !FokonyviszamExistesnemosszesito(ctx, idoszak_id, kadat.s27))
                {
                    ujenged = false;
                    err += "Ilyen főkönyvi számla nem létezik!!" + Environment.NewLine;
                }
                if ((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value) && !FokonyviszamExistesnemosszesito(ctx, idoszak_id, kadat.s25))
                {
                    ujenged = false;
                    err += "Ilyen főkönyvi számla nem létezik!!" + Environment.NewLine;
                }
                if ((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value) && !FokonyviszamExistesnemosszesito(ctx, idoszak_id, kadat.s27))
                {
                    ujenged = false;
                    err += "Ilyen főkönyvi számla nem létezik!!" + Environment.NewLine;
                }
                // s30 is optional. When given, it must pass the same ledger-account check.
                if ((new int[] { 1, 2, 3, 4, 5, 6, 7 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && !FokonyviszamExistesnemosszesito(ctx, idoszak_id, kadat.s30))
                {
                    ujenged = false;
                    err += "Ilyen főkönyvi számla nem létezik!!" + Environment.NewLine;
                }
                if ((new int[] { 1, 2, 3, 4, 7 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && kadat.s60 != (kadat.s70 + kadat.s65))
                {
                    ujenged = false;
                    err += "Az áfa érték nem egyezik!!" + Environment.NewLine;
                }
                // For konyvtip 1, 2 and 5 a given s30 must be listed in the period's AFAKULCSTAB.
                if ((new int[] { 1,2,5 }).Contains(kadat.konyvtip.Value)  &&  !String.IsNullOrEmpty(kadat.s30) && !strproc.AFAfokonyviszam_e(kadat.s30, "AFAKULCSTAB", idoszak_id))
                {
                    ujenged = false;
                    err += "Csak érvényes ÁFA számlaszám adható meg ÁFA mezőnek!!!" + Environment.NewLine;
                }
                // A konyvtip 1 row whose s30 is a valid AFAKULCSTAB account also needs a
                // partnerid.
                if ((new int[] { 1 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && strproc.AFAfokonyviszam_e(kadat.s30, "AFAKULCSTAB", idoszak_id) && kadat.partnerid == 0)
                {
                    ujenged = false;
                    err += "nem volt partneradat beállítva un nem ÁFA mozgás sorhoz!!!" + Environment.NewLine;
                }
                if (((new int[] { 1 }).Contains(kadat.konyvtip.Value)) && strproc.Penztarvagybank_e(kadat.s27, "STARTPENZTARSZAMLA", idoszak_id) && kadat.devrovnev == "EUR" && kadat.programkod != 501  &&   kadat.arfolyam == 0)
                {
                    ujenged = false;
                    err += "Az árfolyamérték null!" + Environment.NewLine;
                }
                if (((new int[] { 2 }).Contains(kadat.konyvtip.Value)) && strproc.Penztarvagybank_e(kadat.s27, "BANKSZAMLA", idoszak_id) && kadat.devrovnev == "EUR" && kadat.arfolyam == 0)
                {
                    ujenged = false;
                    err += "Az árfolyamérték null!" + Environment.NewLine;
                }
                // HUF is accepted without a lookup. Any other devrovnev, including null, must be
                // found by EgyDevizaadatkiolvas with a non-empty devrovnev.
                if (((new int[] { 1, 2, 3, 4 }).Contains(kadat.konyvtip.Value)) && kadat.devrovnev != "HUF")
                {
                    devizatip dadat = new devizatip();
                    if ((!(EgyDevizaadatkiolvas(ctx, kadat.devrovnev, ref dadat))) || (String.IsNullOrEmpty(dadat.devrovnev)))
                    {
                        ujenged = false;
                        err += "Hiányzó devizabeállítás!!" + Environment.NewLine;
                    }
                }
                // bankid and afatipid are optional here: 0 skips the lookup. A nonzero id must
                // read back a record whose id is also nonzero.
                if ((new int[] { 1, 2, 3, 4 }).Contains(kadat.konyvtip.Value) && kadat.bankid != 0)
                {
                    bank ckadat = new bank();
                    if ((!(EgyBankadatkiolvas(ctx, kadat.bankid.GetValueOrDefault(), ref ckadat))) || (ckadat.bankid == 0))
                    {
                        ujenged = false;
                        err += "Hiányzó bank beállítása!!" + Environment.NewLine;
                    }
                }
                if ((new int[] { 1, 2, 3, 4,6 }).Contains(kadat.konyvtip.Value) && kadat.afatipid != 0)
                {
                    afatip afadat = new afatip();
                    if ((!(EgyAfatipadatkiolvas(ctx, kadat.afatipid.GetValueOrDefault(), ref afadat))) || (afadat.afatipid == 0))
                    {
                        ujenged = false;
                        err += "Hiányzó áfatipus beállítása!!" + Environment.NewLine;
                    }
                }

                // a vevő könyv (3) során vevő, a szállító könyv (4) során szállító főkönyvi szám kell
                if ((new int[] { 3 }).Contains(kadat.konyvtip.Value) && (!strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && !strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id)))
                {
                    ujenged = false;
                    err += "A kimenő számlán nincs vevő bedrótozva!!" + Environment.NewLine;
                }
                if ((new int[] { 3 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s30) && !strproc.AFAfokonyviszam_e(kadat.s30, "AFAKULCSTAB", idoszak_id)))
                {
                    ujenged = false;
                    err += "Az ÁFA számlaszám nem szerepel az áfakulcs táblázatban!!" + Environment.NewLine;
                }
                // These four checks combine the account lists, the currency and a given s30. Each
                // compares one specific side, s25 or s27, with SZALLITOKODOK or VEVOKODOK.
                if ((new int[] { 3, 7 }).Contains(kadat.konyvtip.Value) && strproc.Vevovagyszallito_e(kadat.s25, "SZALLITOKODOK", idoszak_id) && kadat.devrovnev == "HUF" && (!String.IsNullOrEmpty(kadat.s30)))
                {
                    ujenged = false;
                    err += "HUF esetén a kimenő számla fordított áfa nem lehet!!" + Environment.NewLine;
                }
                if ((new int[] { 3, 7 }).Contains(kadat.konyvtip.Value) && strproc.Vevovagyszallito_e(kadat.s27, "SZALLITOKODOK", idoszak_id) && kadat.devrovnev == "EUR" && (!String.IsNullOrEmpty(kadat.s30)))
                {
                    ujenged = false;
                    err += "HUF esetén a szállító főkönyvi száma nem lehet szerepeltetve!!" + Environment.NewLine;
                }
                if ((new int[] { 4, 7 }).Contains(kadat.konyvtip.Value) && strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && kadat.devrovnev == "HUF" && (!String.IsNullOrEmpty(kadat.s30)))
                {
                    ujenged = false;
                    err += "HUF esetén a vevő főkönyvi száma nem lehet szerepeltetve!!" + Environment.NewLine;
                }
                if ((new int[] { 4, 7 }).Contains(kadat.konyvtip.Value) && strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id) && kadat.devrovnev == "EUR" && (!String.IsNullOrEmpty(kadat.s30)))
                {
                    ujenged = false;
                    err += "HUF esetén a vevő főkönyvi száma nem lehet szerepeltetve!!" + Environment.NewLine;
                }
                if ((new int[] { 4 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s30) && !strproc.AFAfokonyviszam_e(kadat.s30, "AFAKULCSTAB", idoszak_id)))
                {
                    ujenged = false;
                    err += "Az ÁFA számlaszám nem szerepel az áfakulcs táblázatban!!" + Environment.NewLine;
                }
                // For konyvtip 4 at least one of s25 and s27 must be in SZALLITOKODOK.
                if ((new int[] { 4 }).Contains(kadat.konyvtip.Value) && (!strproc.Vevovagyszallito_e(kadat.s25, "SZALLITOKODOK", idoszak_id) && !strproc.Vevovagyszallito_e(kadat.s27, "SZALLITOKODOK", idoszak_id)))
                {
                    ujenged = false;
                    err += "A beszállítói számlán nincs szállítót találtam bedrótozva!!" + Environment.NewLine;
                }
                // Rejects a row where one side is a SZALLITOKODOK account and the other a
                // VEVOKODOK account, in either order.
                if ((new int[] { 3, 4, 7 }).Contains(kadat.konyvtip.Value) && ((strproc.Vevovagyszallito_e(kadat.s25, "SZALLITOKODOK", idoszak_id) && strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id))  ||  strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && strproc.Vevovagyszallito_e(kadat.s27, "SZALLITOKODOK", idoszak_id)))
                {
                    ujenged = false;
                    err += "Nem beszállítói ill. vevői számla keveredés történt!!" + Environment.NewLine;
                }
                // This check runs for every konyvtip. A non-blank s30 is allowed only when the
                // currency is exactly HUF or EUR, so a null devrovnev fails as well.
                if (!String.IsNullOrWhiteSpace(kadat.s30) && (!(kadat.devrovnev == "HUF") && !(kadat.devrovnev == "EUR")))
                {
                    ujenged = false;
                    err += "Valutás tételen ÁFA számlaszám?? Jelöld ki azt!!" + Environment.NewLine;
                }
                // This uses the same GetHashCode test as afadat to require a performance date s85
                // on konyvtip 3, 4 and 7.
                if ((new int[] { 3, 4, 7 }).Contains(kadat.konyvtip.Value) && kadat.s85.GetHashCode() == 0)
                {
                    ujenged = false;
                    err += "Hiányzó teljesítés dátuma!!" + Environment.NewLine;
                }
                // For konyvtip 5 with a VEVOKODOK account on either side, partnerid and s40 are
                // required, unless hivjell is "KE" or "KA".
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && (strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) || strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id)) && (kadat.hivjell != "KE" && kadat.hivjell != "KA")  && kadat.partnerid == 0)
                {
                    ujenged = false;
                    err += "Hiányzó partner!!" + Environment.NewLine;
                }
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && (strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) || strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id)) && (kadat.hivjell != "KE" && kadat.hivjell != "KA" ) && String.IsNullOrEmpty(kadat.s40))
                {
                    ujenged = false;
                    err += "Nem adtál meg vevő áfa kódot!!" + Environment.NewLine;
                }

                // Every konyvtip 5 row needs afabais, whether or not s30 is set.
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && String.IsNullOrEmpty(kadat.afabais))
                {
                    ujenged = false;
                    err += "Nem adtál meg áfa adóbázis jelölését!!" + Environment.NewLine;
                }
                // s85 is required for konyvtip 5 only when hivjell is "BE".
                if ((new int[] { 5}).Contains(kadat.konyvtip.Value) && kadat.hivjell == "BE" && kadat.s85.GetHashCode() == 0)
                {
                    ujenged = false;
                    err += "Hiányzó teljesítés dátuma!!" + Environment.NewLine;
                }   
                // afabais "1" requires s30 to equal s25 or s27. For example, s25 = s30 passes,
                // while an s30 that matches neither side fails.
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && kadat.afabais == "1" &&  (kadat.s25 != kadat.s30 && kadat.s27 != kadat.s30))
                {
                    ujenged = false;
                    err += "Hibás adóbáziskód!! Az kormeghatározó számlaszámhoz kell rendelni az 1-es kódot!" + Environment.NewLine;
                }
                if ((new int[] { 6 }).Contains(kadat.konyvtip.Value)  &&  String.IsNullOrEmpty(kadat.s90))
                {
                    ujenged = false;
                    err += "Üres az eszközkód!!" + Environment.NewLine;
                }
                if ((new int[] { 6 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s90)))
                {
                    // The same eszkoz object, preset with the code, is passed to
                    // EgyEszkozAdatKiolvas. Its return value and eszkkod are then checked, and a
                    // changed code counts as not found.
                    eszkoz ealadat = new eszkoz();
                    ealadat.eszkkod = kadat.s90;
                    if (!(EgyEszkozAdatKiolvas(ctx,ealadat)) || ealadat.eszkkod != kadat.s90)
                    {
                        ujenged = false;
                        err += "nem létezik eszközkód!!" + Environment.NewLine;
                    }
                }
                if ((new int[] { 6 }).Contains(kadat.konyvtip.Value) && String.IsNullOrEmpty(kadat.s95))
                {
                    ujenged = false;
                    err += "Nincs megadva tevékenység kód!!" + Environment.NewLine;
                }
                if ((new int[] { 6 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s95)))
                {
                    Int16 tvki = 0;
                    // If s95 does not parse as an Int16, including values outside the Int16 range,
                    // TryParse leaves tvki at 0 and the range test accepts it. "7" is refused and
                    // "3" is accepted.
                    Int16.TryParse(kadat.s95, out tvki);
                    if (tvki < 0 || tvki > 6)
                    {
                        ujenged = false;
                        err += "A tevékenység kód 0 és 6 között legyen!!" + Environment.NewLine;
                    }
                }
              
                // For cash or bank rows carrying s30, the foreign-currency amounts must agree:
                // devertek must equal devnetto plus devafa.
                if ((new int[] { 1, 2 }).Contains(kadat.konyvtip.Value) &&  (strproc.Penztarvagybank_e(kadat.s27, "STARTPENZTARSZAMLA", idoszak_id) ||  strproc.Penztarvagybank_e(kadat.s27, "BANKSZAMLA", idoszak_id)) && !String.IsNullOrEmpty(kadat.s30) && (kadat.devertek != kadat.devnetto + kadat.devafa))
                {
                    ujenged = false;
                    err += "Az áfa érték nem egyezik!!" + Environment.NewLine;
                }
                if ((new int[] { 1, 2,3,4,5,7 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s30)) && kadat.afatipid == 0)
                {
                    ujenged = false;
                    err += "Hiányzó áfatipus beállítása!!" + Environment.NewLine;
                }
                // For konyvtip 5 with afabais "1" and s30 given, s55 must be nonzero.
                if ((new int[] { 5 }).Contains(kadat.konyvtip.Value) && (!String.IsNullOrEmpty(kadat.s30)) && kadat.afabais == "1" && kadat.s55 == 0)
                {
                    ujenged = false;
                    err += "Hiányzó áfaösszeg!!" + Environment.NewLine;
                }
                if ((new int[] { 3,4, 5, 7 }).Contains(kadat.konyvtip.Value) && (((strproc.Vevovagyszallito_e(kadat.s25, "SZALLITOKODOK", idoszak_id))  &&   (strproc.Vevovagyszallito_e(kadat.s27, "SZALLITOKODOK", idoszak_id))) || ((strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id)) && (strproc.Vevovagyszallito_e(kadat.s27, "VEVOKODOK", idoszak_id)))))
                {
                    ujenged = false;
                    err += "Nem beszállítói ill. vevői számla keveredés történt!!" + Environment.NewLine;
                }
                // Rejects konyvtip 1, 2 and 5 rows where both sides are STARTPENZTARSZAMLA
                // accounts, or both are BANKSZAMLA accounts.
                if ((new int[] { 1, 2,5 }).Contains(kadat.konyvtip.Value)  &&  ((strproc.Penztarvagybank_e(kadat.s25, "STARTPENZTARSZAMLA", idoszak_id)  &&  strproc.Penztarvagybank_e(kadat.s27, "STARTPENZTARSZAMLA", idoszak_id)) || (strproc.Penztarvagybank_e(kadat.s25, "BANKSZAMLA", idoszak_id)  &&  strproc.Penztarvagybank_e(kadat.s27, "BANKSZAMLA", idoszak_id))))
                {
                    ujenged = false;
                    err += "Pénztár pénztár ill. bank bank számla keveredés történt!!" + Environment.NewLine;
                }
                // Applies to konyvtip 4 with s30 given. If ForditottAfaVagyEUSzallito is true for
                // either side, the row is refused.
                if ((new int[] { 4 }).Contains(kadat.konyvtip.Value) && !String.IsNullOrEmpty(kadat.s30) && (strproc.ForditottAfaVagyEUSzallito(kadat.s25,idoszak_id) || strproc.ForditottAfaVagyEUSzallito(kadat.s27, idoszak_id)))
                {
                    ujenged = false;
                    err += "Az áfaszámlán EU-s partnernek kell lennie!!" + Environment.NewLine;
                }                
                // This runs for every row. The sum of s60 and devertek must not be zero, so s60 =
                // 0 with devertek = 0 fails, and so does s60 = 100 with devertek = -100.
                if ((kadat.s60 + kadat.devertek) == 0)
                {
                    ujenged = false;
                    err += "Az ÁFA értéke nem lehet nulla!!" + Environment.NewLine;
                }   
                // badat may be null. When it is, the currency comparison against the document is
                // skipped.
                if (badat != null)
                {
                    // Applies to a konyvtip 2 row with a VEVOKODOK debit account. If the row and
                    // the document use different non-HUF currencies and devertek is still 0, the
                    // row is refused.
                    if ((new int[] { 2 }).Contains(kadat.konyvtip.Value) && (strproc.Vevovagyszallito_e(kadat.s25, "VEVOKODOK", idoszak_id) && kadat.devrovnev != "HUF" && badat.devrovnev != "HUF" && kadat.devrovnev != badat.devrovnev) && (kadat.devertek == 0))
                    {
                        ujenged = false;
                        err += "A árfolyamra átváltás nem sikerült!!" + Environment.NewLine;
                    }
                }
            }
            // True only if none of the checks above cleared the flag.
            return ujenged;
        }
        #endregion



    }
}
