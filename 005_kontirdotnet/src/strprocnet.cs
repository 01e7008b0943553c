/*
 * Static helpers in the partial class strproc, grouped by purpose: rounding amounts to fixed
 * grids, Hungarian case folding and quoting, reading and writing named values in a small XML
 * parameter block, incrementing identifiers, Base64, MD5 and file I/O, copying properties by
 * reflection, and walking WPF control trees. The account classifiers all follow one path. A zero
 * period id becomes prgvar.Aktidoszak_id, and the period record is looked up in prgvar.idoszakok.
 * FindStringParam then pulls comma-separated number lists out of its hpparam XML, and SzamMeglel
 * tests the account number against them as prefixes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using TextBox;
using kontirdotnet.usercontrols;
using System.Xml.Linq;
using System.Data.Entity;

using System.Reflection;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

using System.Windows.Media;


namespace kontirdotnet
{
    public partial class strproc
    {
        /// <summary>
        /// Month names indexed by month number, so a month value from 1 to 12 selects its name
        /// directly; entry 0 is only filler and is never reached by a valid month.
        /// </summary>
        static public string[] honapok={"","január","február","március","április","május","június","július","augusztus","szeptember","október","november","december"};
        /// <summary>
        /// NoInlining, repeated on every method here, stops the JIT from inlining the method, so
        /// each one keeps its own frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public string KonyvtipToString(int konyvtip)
        {
            // Maps book-type codes 1 to 7 to their display names. Any other code, including 0 and
            // negatives, yields String.Empty, so an empty result marks an unknown code.
            switch (konyvtip)
            {
                case 1: return "Számla";
                case 2: return "Készlet";
                case 3: return "Bevétel";
                case 4: return "Kiadás";
                case 5: return "Általános";
                case 6: return "Szönyegszabálya";
                case 7: return "Kompenzálás";
                default: return String.Empty;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertIntArrayToString(int[] intArray)
        {
            // Joins the values with '#' and adds no trailing separator: {3, 14, 7} gives "3#14#7",
            // a single value gives just that value, and an empty array gives "". A null array
            // throws from the List constructor.
            return String.Join("#", new List<int>(intArray).ConvertAll(i => i.ToString()).ToArray());
        }
        
        /// <summary>
        /// Shared literals. ENYNYOSSZEG, BENTPARTNER and BIZONYLATSZAMA end in a space, so a value
        /// can be appended straight after them. T is the single tab that TT repeats.
        /// </summary>
        public const string T = "\t";
        public const string NSP = "inft:";
        public const string OSZLOPOSSZEL = "OSZLOPOSSZEL";
        public const string LISTKERSZALLIT = "LISTKERSZALLIT";
        public const string ENYNYOSSZEG = "Összeg: ";
        public const string BRUTTONEMEGYEZIKAZONOSOSSZEG = "A bruttó összeg nem egyezik a bizonylat összegével!";
        public const string BENTPARTNER = "Partner: ";
        public const string BIZONYLATSZAMA = "Bizonylat száma: ";
        /// <summary>
        /// Alias of HunUpperCase, with the same handling of accented letters, null input and
        /// culture.
        /// </summary>
        public static string NagyNagy(string s) { return HunUpperCase(s); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mker_expround(double y)
        {
            // Rounds to the nearest whole number and sends exact halves away from zero instead of
            // using the banker's rounding that Math.Round applies by default. So 2.5 gives 3 and
            // -2.5 gives -3, where the default would give 2 and -2.
            double r;
            if (y >= 0)
                r = Math.Round(y, MidpointRounding.AwayFromZero);
            else
                r = Math.Round(y, MidpointRounding.AwayFromZero);
            return r;
        }
        /// <summary>
        /// Negyes szabaly egysegesitest vegzi
        /// </summary>
        /// <param name="szam">altalanos szam</param>
        /// <param name="k">0...9 01...,1...,10...,100...,1000...,4... tipus 5...</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double mker(double szam, UInt16 k)
        {
            double result;
            // k picks the rounding grid. Values 1 to 4 scale up by 10^k, round and scale back, so
            // mker(1.25, 1) works on 12.5, rounds it to 13 and returns 1.3. Values 10, 100 and
            // 1000 scale down instead, so mker(1250, 100) rounds 12.5 to 13 and returns 1300. A k
            // of 5 rounds to the nearest multiple of five: 12.5 / 5 = 2.5 rounds to 3 and gives
            // 15. A k of 0 rounds to a whole number.
            switch (k)
            {
                case 5: result = mker_expround(szam / 5) * 5; break;
                case 4: result = mker_expround(szam * Math.Pow(10, 4)) / Math.Pow(10, 4); break;
                case 3: result = mker_expround(szam * Math.Pow(10, 3)) / Math.Pow(10, 3); break;
                // The scaling runs in binary floating point. A value such as 1.005 is held as
                // slightly less than 1.005, so its product with 100 falls just under 100.5 and the
                // result is 1.0 rather than 1.01.
                case 2: result = mker_expround(szam * Math.Pow(10, 2)) / Math.Pow(10, 2); break;
                case 1: result = mker_expround(szam * Math.Pow(10, 1)) / Math.Pow(10, 1); break;
                case 0: result = mker_expround(szam); break;
                case 10: result = mker_expround(szam / Math.Pow(10,1))*Math.Pow(10,1); break;
                case 100: result = mker_expround(szam / Math.Pow(10, 2)) * Math.Pow(10, 2); break;
                case 1000: result = mker_expround(szam / Math.Pow(10, 3)) * Math.Pow(10, 3); break;
                // An unlisted k, such as 6 or 50, passes szam through untouched rather than
                // raising an error.
                default: result = szam; break;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal mker(decimal szam, UInt16 k = 0)
        {
            // The decimal is rounded by way of double, so it carries only about 15 to 17
            // significant digits; longer values come back at double precision before the grid is
            // applied. k defaults to 0, which means whole numbers.
            return Convert.ToDecimal(mker(Convert.ToDouble(szam), k));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal mker(decimal? szam, UInt16 k)
        {
            // A null amount is treated as 0, and 0 comes back for every k, since 0 lies on every
            // grid and unlisted k values return it unchanged.
            return Convert.ToDecimal(mker(Convert.ToDouble(szam.GetValueOrDefault()), k));
        }



        /// <summary>
        /// ',' elvalasztassal egy mintabol kiolvassa hogy a szamtoooo van -e benne
        /// </summary>
        /// <param name="vizsgalt">vizsgalt string</param>
        /// <param name="szam">szam</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SzamMeglel(string vizsgalt, string szam)
        {
            // An empty or null number never matches, whatever the list holds.
            if (String.IsNullOrEmpty(szam)) return false;
            // Each entry is tested as a prefix: String.Compare over f.Length characters checks,
            // culture-sensitively, whether szam begins with f. With the list "381,382", the number
            // "3811" matches through "381". The number "38" does not match, because "381" is
            // longer and compares unequal. Results are ORed, so any single matching entry makes
            // the answer true.
            bool result = false;
            // vizsgalt must not be null, because Split is called on it directly. Entries are not
            // trimmed, so a space after a comma becomes part of the prefix and stops plain numbers
            // from matching it.
            string[] strarr = vizsgalt.Split(',');
            foreach (string f in strarr)
            {
                // Empty entries arise from the joins that callers build, such as "" + "," + "381"
                // when a parameter is missing. They must be skipped: a compare over zero
                // characters returns 0, so an empty entry would match every number.
                if (!string.IsNullOrEmpty(f))
                    result |= String.Compare(f, 0, szam, 0, f.Length) == 0;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool NemEUimport(string szam, int iid,int year)
        {
            // A blank number is rejected before the period list is consulted at all.
            if (string.IsNullOrWhiteSpace(szam)) return false;
            // A zero id is replaced by prgvar.Aktidoszak_id before the lookup, so callers can pass
            // 0 instead of resolving the id themselves.
            if (iid == 0)
            {
                iid = prgvar.Aktidoszak_id;
            }
            // The period must be present in prgvar.idoszakok; if Find returns null, reading
            // dsp.hpparam throws NullReferenceException. A null hpparam becomes "", which
            // FindStringParam cannot parse, so it returns the empty default and the answer is
            // false.
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            // The parameter name is "kt_afa_nemeu_import_" followed by the year digits, so each
            // year has its own list. A year with no such element in the block yields an empty list
            // and false.
            return strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "kt_afa_nemeu_import_" + year.ToString(), ""), szam ?? "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ForditottAfatetelek(string szam, int iid, int year)
        {
            if (string.IsNullOrWhiteSpace(szam)) return false;
            if (iid == 0)
            {
                // Period resolution works as in NemEUimport: zero becomes prgvar.Aktidoszak_id,
                // and a period missing from the list throws on dsp.hpparam.
                iid = prgvar.Aktidoszak_id;
            }
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            // The result is true if szam is in either of two year-suffixed lists,
            // kt_forditotttermekbeszerzes_gyujto_kodok_ or
            // kt_forditotttermekertekesites_gyujto_kodok_ plus the year. The second lookup runs
            // only when the first one fails.
            return strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "kt_forditotttermekbeszerzes_gyujto_kodok_" + year.ToString(), ""), szam ?? "") ||
            strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "kt_forditotttermekertekesites_gyujto_kodok_" + year.ToString(), ""), szam ?? "");
        }
        /// <summary>
        /// forditott Afa vagy eu-s szallitas
        /// </summary>
        /// <param name="szam">afakulcs amit keresunk</param>
        /// <returns>benne van szamok kozott vagy sem bool</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ForditottAfaVagyEUSzallito(string szam,int iid)
        {
            if (string.IsNullOrWhiteSpace(szam)) return false;
            if (iid == 0)
            {
                iid = prgvar.Aktidoszak_id;
            }
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            // Unlike the year-specific checks, these two keys carry no year suffix, so the same
            // pair of lists applies in every year. A match in either list gives true.
            return strproc.SzamMeglel(FindStringParam((dsp.hpparam??""), "szjeuszamlaszjafaidegenkodok",""), szam ?? "") ||
                strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "szjeuszamlaszjafaeukodok",""), szam ?? "");
        }


        /// <summary>
        /// Adott fokonyvszam alapjan eldontomm hogy penztar vagy bank ha igen tpool visszaadja(0/1)
        /// </summary>
        /// <param name="fszam">fokonyvszam amit keresunk</param>
        /// <param name="mirevagykivancsi">tranzakcio tipus</param>
        /// <returns>benne van szamok kozott vagy sem bool</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Penztarvagybank_e(string fszam,string mirevagykivancsi = "penzeszkoz",int iid=0,string hol="")
        {
            // A blank account number returns false at once. The mode defaults to "penzeszkoz",
            // which checks both the penztar and the bank lists.
            if (String.IsNullOrWhiteSpace(fszam)) return false;
            if (iid == 0)
            {
                iid = prgvar.Aktidoszak_id;
            }
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            // a pénztár és bank főkönyvi számai, ahogy a paraméterlap (altparfokonyviszamok) írja: forint és deviza pénztár, forint és deviza bank
            string devpenztar = FindStringParam((dsp.hpparam ?? ""), "kt_deviza_fkszamok", ""), devbank = FindStringParam((dsp.hpparam ?? ""), "kt_deviza_bank_fkszamok", "");
            // Each list is built from comma-joined parameters, so penztar also includes devpenztar
            // and bank also includes devbank. A missing parameter only leaves an empty entry,
            // which SzamMeglel skips.
            string penztar = FindStringParam((dsp.hpparam ?? ""), "kt_penz_fkszamok", "") + "," + devpenztar, bank = FindStringParam((dsp.hpparam ?? ""), "kt_bank_fkszamok", "") + "," + devbank;
            bool result = false;
            // Each case groups mode strings that take the same list, and matching is exact and
            // case-sensitive. The default case treats hol itself as the comma list, so an unknown
            // mode with an empty hol returns false.
            switch (mirevagykivancsi)
            {
                case "": // deviza pénztár vagy bank
                case "<>":
                case "P": // a forintosítás (programkod 500) vizsgálata: a bizonylat deviza pénzeszköze (kontirdataprovider.KontirsavTorolheto, kontirdataprovider.Bizonylatmodositas)
                case "#ALLCA#":
                case "w": // a nyitás deviza pénztára/bankja (NyitFifo)
                    // Both deviza lists are tested as one. With devpenztar "3811" and devbank
                    // "3841", fszam "38411" matches through "3841", while "3812" matches neither
                    // prefix.
                    result = strproc.SzamMeglel(devpenztar + "," + devbank, fszam ?? "");
                    break;
                case "devizapenztar":
                case "S":
                case "1":
                    result = strproc.SzamMeglel(devpenztar, fszam ?? "");
                    break;
                case "devizabank":
                case "B":
                case "2":
                    result = strproc.SzamMeglel(devbank, fszam ?? "");
                    break;
                case "penztarban": // penztar
                case "STARTPENZTARSZAMLA":
                    result = strproc.SzamMeglel(penztar, fszam??"");
                    break;
                // "penztarba", "penztarbol" and "penztarban" all test the same penztar list, so
                // the mode chosen among them does not change the result.
                case "penztarba":
                     result = strproc.SzamMeglel(penztar, fszam??"");
                    break;
                case "penztarbol":
                    result = strproc.SzamMeglel(penztar, fszam??"");
                    break;
                // "bankba", "bankban", "bankbol" and "BANKSZAMLA" likewise all test the same bank
                // list.
                case "bankba":
                case "BANKSZAMLA":
                    result = strproc.SzamMeglel(bank, fszam??"");
                    break;
                case "bankban":
                    result = strproc.SzamMeglel(bank, fszam??"");
                    break;
                case "bankbol":
                    result = strproc.SzamMeglel(bank, fszam??"");
                    break;
                // "kiadas" and "penzeszkoz" test the same two lists in opposite order. The ||
                // stops at the first list that matches, so both modes give the same answer.
                case "kiadas":
                    result = strproc.SzamMeglel(bank, fszam??"")
                    || strproc.SzamMeglel(penztar, fszam??"");
                    break;
                case "penzeszkoz":
                    result = strproc.SzamMeglel(penztar, fszam??"")
                    || strproc.SzamMeglel(bank, fszam??"");
                    break;
                default: result = strproc.SzamMeglel(hol, fszam??""); break;
            }
            return result;

        }
        /// <summary>
        /// Adott fokonyvszam alapjan eldonti hogy a vev-é vagy szallito
        /// </summary>
        /// <param name="fszam">fokonyvszam amit keresunk</param>
        /// <param name="mirevagykivancsi">tranzakcio tipus</param>
        /// <returns>benne van szamok kozott vagy sem bool</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Vevovagyszallito_e(string fszam, string mirevagykivancsi, int iid=0, string hol = "")
        {
            if (String.IsNullOrWhiteSpace(fszam)) return false;
            if (iid == 0)
            {
                iid = prgvar.Aktidoszak_id;
            }
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            // a vevők és szállítók főkönyvi számai, ahogy a paraméterlap (altparfokonyviszamok) írja: belföldi, EU-s, külföldi (és fordított adózású szállító)
            string euvevo = FindStringParam((dsp.hpparam ?? ""), "kt_eu_vevo_fkszamok", ""), euszall = FindStringParam((dsp.hpparam ?? ""), "kt_eu_szall_fkszamok", "");
            string kulfvevo = FindStringParam((dsp.hpparam ?? ""), "kt_kulf_vevo_fkszamok", ""), kulfszall = FindStringParam((dsp.hpparam ?? ""), "kt_kulf_szall_fkszamok", "");
            string belfvevo = FindStringParam((dsp.hpparam ?? ""), "kt_belf_vevo_fkszamok", ""), belfszall = FindStringParam((dsp.hpparam ?? ""), "kt_belf_szall_fkszamok", "");
            // egyebszall also takes kt_fa_szall_fkszamok, which has no vevo counterpart. Because
            // vevo and szallito are built on these, the "szallito", "osszes" and "egyeb" modes
            // cover that list as well, while "kamatvevo" rebuilds its list from euszall and
            // kulfszall and leaves it out.
            string egyebvevo = euvevo + "," + kulfvevo, egyebszall = euszall + "," + kulfszall + "," + FindStringParam((dsp.hpparam ?? ""), "kt_fa_szall_fkszamok", "");
            string vevo = belfvevo + "," + egyebvevo, szallito = belfszall + "," + egyebszall;
            bool result = false;
            switch (mirevagykivancsi)
            {
                // "partner" and "partnerbe" look only at belfvevo and belfszall respectively.
                // "partnerben" and "egyebbe" take egyebvevo, and "havi" and "egyeben" take
                // egyebszall. Mode strings are compared exactly and case-sensitively.
                case "partner":
                    result = strproc.SzamMeglel(belfvevo, fszam??"");
                    break;
                case "partnerbe":
                    result = strproc.SzamMeglel(belfszall, fszam??"");
                    break;
                case "partnerben":
                case "egyebbe":
                    result = strproc.SzamMeglel(egyebvevo, fszam??"");
                    break;
                case "havi":
                case "egyeben":
                    result = strproc.SzamMeglel(egyebszall, fszam??"");
                    break;
                // Five spellings select the full vevo list, which is belfvevo plus the EU and kulf
                // lists. The numeric modes "8" and "815" arrive as strings as well.
                case "vevo":
                case "VEVOKODOK":
                case "8": // a 65M lista: vevő könyv (3) vevői sora (ValtozoKiertekelesehezseged)
                case "VEVO":
                case "V":
                    result = strproc.SzamMeglel(vevo, fszam??"");
                    break;
                case "szallito":
                case "SZALLITOKODOK":
                case "815": // a 65M lista: szállító könyv (4) szállítói sora
                case "SZÁLLÍTÓ":
                case "S":
                    result = strproc.SzamMeglel(szallito, fszam??"");
                    break;
                case "osszes":
                    result = strproc.SzamMeglel(vevo, fszam??"")
                    || strproc.SzamMeglel(szallito, fszam??"");
                    break;
                case "egyeb": // a belföldi vevőkön és szállítókon kívüliek
                    result = strproc.SzamMeglel(egyebvevo + "," + egyebszall, fszam??"");
                    break;
                case "kamatvevo": // külföldi (EU-s és EU-n kívüli) vevő vagy szállító
                    result = strproc.SzamMeglel(egyebvevo + "," + euszall + "," + kulfszall, fszam??"");
                    break;
                case "": // EU-s vevő vagy szállító
                    result = strproc.SzamMeglel(euvevo + "," + euszall, fszam??"");
                    break;
                // An unknown mode tests against the caller-supplied hol list; an empty hol gives
                // false.
                default: result = strproc.SzamMeglel(hol, fszam??""); break;
            }
            return result;

        }
        /// <summary>
        /// Adott fokonyvszam alapjan eldonti hogy afa fokonyvi szam-e
        /// </summary>
        /// <param name="fszam">fokonyvszam amit keresunk</param>
        /// <param name="mirevagykivancsi">tranzakcio tipus</param>
        /// <returns>benne van szamok kozott vagy sem bool</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AFAfokonyviszam_e(string fszam, string mirevagykivancsi, int iid=0, string hol = "")
        {
            // A blank number returns false before any lookup. The period is resolved as in the
            // other classifiers, so a missing period throws on dsp.hpparam.
            if (String.IsNullOrWhiteSpace(fszam)) return false;
            if (iid == 0)
            {
                iid = prgvar.Aktidoszak_id;
            }
            idoszakwidthparams dsp = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            bool result = false;
            // Each mode reads its lists from hpparam only when it is chosen. "be" checks four
            // parameters, "egyebki" checks vevo_azon and szallito_azon_jobb, and "egyebbe" checks
            // szallito_azon_bal and eladosz, so "be" is exactly the union of the other two.
            switch (mirevagykivancsi)
            {
                case "AFAKULCSTAB": // a fizetendő és az előzetesen felszámított ÁFA főkönyvi számai (altparfokonyviszamok), mint az AFAszamlaszamok
                    result = strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "kt_bev_afa_fkszamok", "") + "," + FindStringParam((dsp.hpparam ?? ""), "kt_kiad_afa_fkszamok", ""), fszam ?? "");
                    break;
                case "be":
                    result = strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "vevo_azon", ""), fszam??"")
                    || strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "szallito_azon_bal", ""), fszam??"")
                    || strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "szallito_azon_jobb", ""), fszam??"")
                    || strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "eladosz", ""), fszam??""); ;
                    break;
                case "egyebki":
                    result = strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "vevo_azon", ""), fszam??"")
                    || strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "szallito_azon_jobb", ""), fszam??"");
                    break;
                case "egyebbe":
                    result = strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "szallito_azon_bal", ""), fszam??"")
                    || strproc.SzamMeglel(FindStringParam((dsp.hpparam ?? ""), "eladosz", ""), fszam??"");
                    break;
                default: result = strproc.SzamMeglel(hol, fszam??""); break;
            }
            return result;

        }

        /// <summary>
        /// magyar ekezetes betuket is nagybetusse alakit
        /// </summary>
        /// <param name="s">sor</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HunUpperCase(string s)
        {
            int i;
            string result = "";
            // A null s throws. The listed lower-case accented letters take their capitals from the
            // switch, and every other character goes through String.ToUpper under the current
            // culture, so "tűz-5" becomes "TŰZ-5".
            for (i = 0; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case 'é': result += "É"; break;
                    case 'á': result += "Á"; break;
                    case 'ű': result += "Ű"; break;
                    case 'õ': result += "Õ"; break;
                    case 'ú': result += "Ú"; break;
                    case 'ö': result += "Ö"; break;
                    case 'ü': result += "Ü"; break;
                    case 'ó': result += "Ó"; break;
                    case 'í': result += "Í"; break;
                    default: result += s.Substring(i, 1).ToUpper(); break;
                }
            }
            return result;
        }
        /// <summary>
        /// Magyar ekezetekbol angol utfbeli(8as) karaktereket cserel be majd kicsinybe teszi
        /// </summary>
        /// <param name="s">sor</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HunUpperCase2EnglisCase(string s)
        {
            string result = string.Empty;
            for (int i = 0; i < s.Length; i++)
            {
                // Each character is lower-cased first, so capitals such as 'Á' fall into the same
                // cases as 'á'; "Árvíz" becomes "arviz". Characters outside the list keep their
                // lower-case form, including accented letters the switch does not name.
                switch (s[i].ToString().ToLower())
                {
                    case "é": result += "e"; break;
                    case "á": result += "a"; break;
                    case "ű": result += "u"; break;
                    case "õ": result += "o"; break;
                    case "ú": result += "u"; break;
                    case "ö": result += "o"; break;
                    case "ü": result += "u"; break;
                    case "ó": result += "o"; break;
                    case "í": result += "i"; break;
                    default: result += s[i].ToString().ToLower(); break;
                }

            }
            return result;
        }
        /// <summary>
        /// aposztrofok koze teszi, a ';' karaktert elhagyja, az aposztrofot lecsereli
        /// </summary>
        /// <param name="s">string amit allitunk</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibQuotedStr(string s)
        {
            int i;
            string result = "";
            result += "'";
            // Every ';' is dropped and each ASCII apostrophe becomes '´', so the text cannot close
            // the surrounding quotes early: "O'Neil;x" gives "'O´Neilx'". A null s throws.
            for (i = 0; i < s.Length; i++)
            {
                if (!(s[i] == ';'))
                {
                    if (s[i] == '\'')
                    {
                        result += "´";
                    }
                    else
                    {
                        result += s[i].ToString();
                    }
                }
            }
            result += "'";
            return result;
        }
        /// <summary>
        /// fib sztringre elokeszites: ';' elhagyasa, aposztrof csereje
        /// </summary>
        /// <param name="s">string amit atalakitunk</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibStr(string s)
        {
            int i;
            string result = "";
            // Applies the same rules as FibQuotedStr but adds no surrounding quotes: "a;b'c" gives
            // "ab´c".
            for (i = 0; i < s.Length; i++)
            {
                if (!(s[i] == ';'))
                {
                    if (s[i] == '\'')
                    {
                        result += "´";
                    }
                    else
                    {
                        result += s[i].ToString();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// FormatFloat az eu-s locale jel nelkul
        /// </summary>
        /// <param name="Format"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibFormatFloat(string Format, double Value)
        {
            string s;
            // A new NumberFormatInfo carries culture-independent defaults, and the separator is
            // set to "." explicitly. So Format "{0:0.00}" with 3.5 returns "3.50" even when the
            // current culture uses a decimal comma. Format is a composite format string and needs
            // a {0} placeholder for Value to appear.
            System.Globalization.NumberFormatInfo culture = new System.Globalization.NumberFormatInfo();
            culture.NumberDecimalSeparator = ".";
            s = String.Format(culture, Format, Value);
            return s;
        }

        /// <summary>
        /// teljes utvonal
        /// </summary>
        /// <param name="dir"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Teljesutvonal(ref string dir)
        {
            // Adds a trailing backslash only when one is missing: "C:\data" becomes "C:\data\". An
            // empty dir throws ArgumentOutOfRangeException because Substring receives index -1,
            // and a null dir throws NullReferenceException.
            if (dir.Substring(dir.Length - 1, 1) != @"\")
            {
                dir = dir + @"\";
            }
        }
        /// <summary>
        /// teljes utvonal
        /// </summary>
        /// <param name="dir"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Teljesutvonal(string dir)
        { 
            // Follows the same rule as the ref overload but returns the result and leaves the
            // caller's variable as it was.
            if (dir.Substring(dir.Length - 1, 1) != @"\")
            {
                return dir + @"\";
            }
            else
                return dir;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindStringParam(string profilelist, string pname, string def = "")
        {
            // profilelist must be a single XML element whose direct children are the parameters.
            // For example, "<params><a>5</a></params>" with pname "a" gives "5". Only direct
            // children are searched, names match case-sensitively, and Value joins the text of all
            // descendants. A present but empty element returns "", not def.
            string result = def;
            // Any failure is swallowed and def is returned, exactly as for a missing element.
            // Failures include an empty, null or malformed profilelist and a pname that is not a
            // valid XML name.
            try
            {
                XElement config = XElement.Parse(profilelist);
                if (config.Element(pname)!=null) result = config.Element(pname).Value;
            }
            catch
            {

            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindIntegerParam(string profilelist, string pname, int def)
        {
            // A missing parameter passes def.ToString() along, and StrToIntDef receives def again
            // as its own fallback, so def comes back either way.
            return FindStringParam(profilelist, pname, def.ToString()).StrToIntDef( def);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FindBooleanParam(string profilelist, string pname, bool def)
        {
            try
            {
                // Convert.ToBoolean on a string accepts only "True" or "False", in any letter
                // case. A stored "1" or "0" throws FormatException and lands in the catch, which
                // re-reads the value as an integer: "0" becomes false and any other number becomes
                // true.
                return Convert.ToBoolean(FindStringParam(profilelist, pname, def.ToString()));
            }
            catch
            {
                // The default is turned into 1 or 0, so the integer path returns the same default
                // when the value is missing.
                int defint = Convert.ToInt32(def);
                return Convert.ToBoolean(FindIntegerParam(profilelist, pname, defint));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime FindDateParam(string profilelist, string pname, DateTime def)
        {
            try
            {
                // def.ToString() and Convert.ToDateTime both use the current culture, so a missing
                // value parses back to def apart from fractions of a second. An unparsable stored
                // value returns def instead of throwing.
                return Convert.ToDateTime(FindStringParam(profilelist, pname, def.ToString()));
            }
            catch
            {
                return def;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetStringParam(ref string profilelist, string pname, string def = "")
        {
            // If profilelist is empty, null or not well-formed, the exception is swallowed and
            // profilelist keeps its old text, so values can only be set inside an existing block.
            // pname must be a valid XML name.
            try
            {
                // The first direct child named pname is reused, or a new one is appended at the
                // end. Setting XElement.Value escapes markup, so "a<b" is stored as "a&lt;b" and
                // FindStringParam reads it back as "a<b".
                XElement config = XElement.Parse(profilelist);
                XElement element = config.Element(pname);
                if (element == null)
                {
                    element = new XElement(pname);
                    config.Add(element);
                }
                element.Value = def;
                // ToString writes the element back indented, so the layout of the stored text can
                // change even when only one value does.
                profilelist = config.ToString();
            }
            catch
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIntegerParam(ref string profilelist, string pname, int def)
        {
            // The int is stored as its decimal text, which FindIntegerParam reads back.
            SetStringParam(ref profilelist, pname, def.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBooleanParam(ref string profilelist, string pname, bool def)
        {
            // bool.ToString yields "True" or "False", the form that the first attempt in
            // FindBooleanParam parses.
            SetStringParam(ref profilelist, pname, def.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDatumParam(ref string profilelist, string pname, DateTime def)
        {
            // The colons are escaped so they are written literally, not replaced by the culture's
            // time separator. FindDateParam reads this back with Convert.ToDateTime under the
            // current culture, so whether it parses depends on that culture.
            SetStringParam(ref profilelist, pname, def.ToString("yyyy.MM.dd HH\\:mm\\:ss"));
        }

        /// <summary>
        /// Datumot string -re konvertalja
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FibDateToStr(DateTime d)
        {
            // Builds year, month and day joined by dots, each passed through strzero with widths
            // 4, 2 and 2; no time part is included.
            string result = StringExtensions.strzero(d.Year.ToString(),4) + "." +
                StringExtensions.strzero(d.Month.ToString(),2) + "." +
                StringExtensions.strzero(d.Day.ToString(),2);
            return result;
        }
        /// <summary>
        /// tabulator
        /// </summary>
        /// <param name="szor">hanszor hozza adjon</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TT(Int16 szor)
        {
            // Returns szor copies of T. A zero or negative count gives an empty string.
            string tt = "";
            for (short i = 0; i < szor; i++)
            {
                tt += T;
            }
            return tt;
        }
        /// <summary>
        /// azonosito leptetese 1-el.
        /// </summary>
        /// <param name="aSorSzam">stringazonosito</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IncrementBizAzon(string aSorSzam)
        {
            //leghulso szam csere
            string[] betuk = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            string utolsoszam="";
            bool md = false;
            // Scans backwards to collect the trailing digit run. i is decremented on the stopping
            // character too, so it ends one short: for "ABC009" the run is "009", md becomes true
            // and i stops at 2. For an all-digit input md stays false, i reaches 0 and no prefix
            // is kept.
            int i = aSorSzam.Length;
            while (i > 0 && !md)
            {
                // Only the ASCII characters 0 to 9 count as digits in this scan.
                if (new ArrayList(betuk).Contains(aSorSzam[i - 1].ToString()))
                {
                    utolsoszam = aSorSzam[i - 1] + utolsoszam;
                }
                else
                {
                    md = true;
                }
                i--;
            }
            if (utolsoszam != "")
            {

                // The run is incremented as a decimal, so "009" becomes 10; a run too large for
                // decimal throws OverflowException.
                string m2 = String.Format("{0}", (Convert.ToDecimal(utolsoszam) + 1));
                // Padding is restored only when the new number is shorter than the run. "009"
                // gives "10", one character short, so replicate("0", 1) is placed before it. "99"
                // gives "100", which is longer and used as is, so the identifier grows by a digit.
                if (utolsoszam.Length > m2.Length)
                    utolsoszam = utolsoszam.replicate("0", utolsoszam.Length - m2.Length) + m2;
                else
                    utolsoszam = m2;
            }
            // Undoes the extra decrement on the non-digit, so that i is the prefix length again.
            // An input with no trailing digits, such as "ABC", comes back unchanged, and an empty
            // input returns "".
            if (md)
                i++;
            string result = aSorSzam.Substring(0, i) + utolsoszam;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IncrementBizAzon(string aSorSzam,bool bal)
        {

            // A null or empty identifier gives "0" without any scanning.
            if (string.IsNullOrEmpty( aSorSzam)) return "0";
            var strBuffer = aSorSzam;

            var newNumber = string.Empty;
            var numericValue = string.Empty;

            // bal selects the leading digit run and false selects the trailing one. Either scan
            // stops at the first non-digit, where char.IsDigit also accepts non-ASCII digits.
            if (bal)
            {
                for (var i = 0; i < strBuffer.Length; i++)
                {
                    if (char.IsDigit(strBuffer[i]))
                    {
                        newNumber += strBuffer[i];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = strBuffer.Length - 1; i >= 0; i--)
                {
                    if (char.IsDigit(strBuffer[i]))
                    {
                        newNumber += strBuffer[i];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Trailing digits were gathered back to front, so StringExtensions.Reverse puts them
            // in reading order before parsing.
            if (!bal) newNumber = StringExtensions.Reverse(newNumber);
            long number = 0;
            // A failed parse leaves 0, so the counter becomes 1. This happens with no digit run,
            // or with a run too large for long. For "ABC" the run is empty, and "ABC" is kept
            // whole with the new number appended.
            long.TryParse(newNumber, out number);
            number++;

            // The width passed to strzero is the original run length. For "INV0099" with bal
            // false, the run "0099" gives 100 at width 4, which then replaces the last four
            // characters.
            numericValue = number.ToString().strzero(newNumber.Length);

            // With bal set, the leading run is replaced and the rest kept: "12/B" becomes "13/B".
            if (bal)
                strBuffer = numericValue + aSorSzam.Substring(newNumber.Length);
            else
                strBuffer = aSorSzam.Substring(0, aSorSzam.Length - newNumber.Length) + numericValue;

            return strBuffer;
        }
        /// <summary>
        /// csak szamokat hagy meg
        /// </summary>
        /// <param name="src">arch</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Csakszamok(string src)
        {
            string[] betuk = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            string utolsoszam = "";

            // Keeps only the ASCII digits 0 to 9, in order: "12-34 a" gives "1234". No digits
            // gives "", and a null src throws.
            for (int i = 0; i < src.Length; i++)
            {
                if(new ArrayList(betuk).Contains(src[i].ToString()))
                    utolsoszam += src[i];
            }
            return utolsoszam;
           
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getMd5Hash(string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            // Hashes the bytes of input in Encoding.Default, whose code page depends on the
            // runtime and system. The 16-byte digest is returned as 32 lowercase hex digits, so
            // the same text can hash differently where the default code page differs.
            byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string setMd5Hash(string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            // Performs the same computation as getMd5Hash, so both return identical text for
            // identical input.
            byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// String tartalomból ÉRvényes xmlstruktúrát készít
        /// </summary>
        /// <param name="resp">Xml String tartalom</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlDocument StrToXmlDocument(string resp)
        {
            try
            {
                var xmld = new XmlDocument();
                StringReader sr = new StringReader(resp);
                XmlTextReader xtr = new XmlTextReader(sr);
                // A null XmlResolver keeps the reader from fetching external resources, such as a
                // DTD or external entities that resp refers to.
                xtr.XmlResolver = null;
                xmld.Load(xtr);
                return xmld;
            }
            catch (Exception ez)
            {
                // Any load error returns null instead of throwing, so callers must test the result
                // for null.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Eleme_e(int mi, params int[] minek)
        {
            bool result = false;
            // True when mi equals any value in minek: Eleme_e(3, 1, 3, 5) is true, and Eleme_e(3)
            // with no candidates is false. The loop checks every candidate even after a match.
            foreach (int m in minek)
            {
                if (mi == m) result = true;
            }
            return result;
        }
   
        /// <summary>
        /// jpg es pdf path-ot adja
        /// </summary>
        /// <returns>path</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PdfDllPath()
        {
            // Appends "BAR" directly to prgvar.AbsPath() and adds no separator of its own.
            return prgvar.AbsPath() + "BAR";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string File2Base64String(string fname, bool Base64decode)
        {
            try
            {
                // Reads the whole file as text in Encoding.Default. With Base64decode set, that
                // text is then decoded by Base64Decode as Base64 of UTF-16 bytes. Any failure,
                // including a missing file or invalid Base64, returns null.
                TextReader tr = new StreamReader(fname, System.Text.Encoding.Default);
                string content = tr.ReadToEnd();
                tr.Close();
                if (Base64decode)
                {
                    content = strproc.Base64Decode(content);
                }
                return content;
            }
            catch (Exception ez)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Jpg2Base64String(string fname)
        {
            try
            {
                // Encodes the raw file bytes whatever their format; any read error returns null.
                return Convert.ToBase64String(File.ReadAllBytes(fname));
            }
            catch (Exception ez)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool String2File(string fname, string content)
        {
            try
            {
                // An existing file is deleted first, then the text is written in code page 1250,
                // where characters outside that page are replaced by the encoder. Any exception
                // returns false.
                if (File.Exists(fname)) File.Delete(fname);
                FileStream fs = File.Open(fname, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.GetEncoding("Windows-1250"));
                string data = content;
                sw.Write(data);
                sw.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Base64String2File(string fname, string content, bool Base64encode)
        {
            try
            {
                if (File.Exists(fname)) File.Delete(fname);
                FileStream fs = File.Open(fname, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.GetEncoding(1250));
                string data = content;
                // With Base64encode set, content is stored as Base64 of its UTF-16 bytes; that
                // output is plain ASCII, so code page 1250 leaves it unchanged. Otherwise the text
                // is written as 1250, as in String2File.
                if (Base64encode)
                {
                    data = Base64Encode(data);
                }
                sw.Write(data);
                sw.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Base64String2FileDecode(string fname, string content)
        {
            try
            {
                // FileMode.Create creates or truncates the file before decoding starts, so invalid
                // Base64 returns false after the target has already been emptied.
                FileStream fs = File.Open(fname, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs,System.Text.Encoding.GetEncoding(1250));
                string data = Base64Decode(content);
                sw.Write(data);
                sw.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Decode(string cont)
        {
            // Null or empty input gives "". The decoded bytes are read as UTF-16 little-endian,
            // matching Base64Encode, so "QQA=" decodes to bytes 41 00 and then to "A". Invalid
            // Base64 throws FormatException to the caller.
            if (string.IsNullOrEmpty( cont )) return string.Empty;
            byte[] todecode_byte; //Make todecode_byte a byte array.
            System.Text.UnicodeEncoding encodepwd = new System.Text.UnicodeEncoding(); //Create our encoder
            todecode_byte = Convert.FromBase64String(cont); //Set todecode_byte equal to the decoded string.
            return encodepwd.GetString(todecode_byte, 0, todecode_byte.Length); //Return the decoded string.
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Base64Encode(string cont)
        {
            if (string.IsNullOrEmpty(cont)) return string.Empty;
            byte[] encode_byte; 
            System.Text.UnicodeEncoding encodepwd = new System.Text.UnicodeEncoding();
            // UnicodeEncoding.GetBytes writes two bytes per UTF-16 unit and no byte-order mark, so
            // "A" becomes 41 00 and then "QQA=". Null or empty input gives "".
            encode_byte = encodepwd.GetBytes(cont);
            return Convert.ToBase64String(encode_byte);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Md5AddSecret(string strChange)
        {
            // Hashes only the UTF-8 bytes of strChange; nothing else enters the digest. For
            // ASCII-only text the result therefore equals getMd5Hash's wherever the default code
            // page is ASCII-compatible, but other text differs.
            byte[] byteCahnge = System.Text.Encoding.UTF8.GetBytes(strChange);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] targetData = md5.ComputeHash(byteCahnge);
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < targetData.Length; i++)
            {
                sBuilder.Append(targetData[i].ToString("x2"));
            }
            string resultValue = sBuilder.ToString();
            return resultValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringCharTo26(string src)
        {
            // Each UTF-16 unit becomes two characters from CharTo26, so the output is twice the
            // input's length, and ConvertStringHuszonhatToChar reverses it.
            string retstr = string.Empty;
            foreach (char s in src)
            {
                retstr += strproc.CharTo26(s);
            }
            return retstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertStringHuszonhatToChar(string src)
        {
            string retstr = string.Empty;
            // Reads the input two characters at a time. A final odd character is ignored, because
            // Length / 2 is integer division.
            for (int i = 0; i < Convert.ToInt32(src.Length / 2); i++)
            {
                retstr += strproc.HuszonhatToChar($"{src[i * 2]}{src[1 + i * 2]}");
            }
            return retstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CharTo26(char ch)
        {
            string resultstr = "";
            // The code is split into quotient and remainder by 26, and each is added to 'a' (97):
            // 'A' is 65 = 2 × 26 + 13, which gives 'c' and 'n', so "cn". The remainder always
            // lands in a to z; the quotient does so only for codes below 676, and higher codes
            // give a first character past 'z'.
            int i = Convert.ToInt32(ch);
            int l = Convert.ToInt32(i / 26);
            l = l + 97;
            int j = Convert.ToInt32(i % 26);
            j = j + 97;
            resultstr = Convert.ToChar(l) + Convert.ToChar(j).ToString();
            return resultstr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HuszonhatToChar(string s0)
        {
            string resultstr = "";
            if (s0.Length == 2)
            {
                // Reverses CharTo26: "cn" gives (99 − 97) × 26 + (110 − 97) = 65, which is 'A'.
                // Input that is not exactly two characters long gives "". Characters below 'a' can
                // make j negative, and Convert.ToChar then throws OverflowException.
                int j = (Convert.ToInt32(s0[0]) - 97) * 26 + (Convert.ToInt32(s0[1]) - 97);
                resultstr = Convert.ToChar(j).ToString();
            }
            return resultstr;
        }

        /// <summary>
        /// true falseból visibilityre
        /// </summary>
        /// <param name="b">true vagy false miert?</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Visibility ConverToVisibility(bool b)
        {
            Visibility ret;

            // false maps to Collapsed, which removes the element from layout, rather than Hidden,
            // which would keep its space.
            if (b)
                ret = Visibility.Visible;
            else
                ret = Visibility.Collapsed;
            return ret;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Color GetColor(System.Windows.Media.SolidColorBrush oBrush)
        {
            // Copies alpha, red, green and blue one for one from the WPF brush's colour; a null
            // brush throws.
            return System.Drawing.Color.FromArgb(oBrush.Color.A, oBrush.Color.R, oBrush.Color.G, oBrush.Color.B);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] buff = null;
            // Reads the whole file into one array, with the length from FileInfo cast to int.
            // Failures such as a missing file are not caught and reach the caller.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            long numBytes = new FileInfo(fileName).Length;
            buff = br.ReadBytes((int)numBytes);
            return buff;
        }


        

        /// <summary>
        /// sql injectiont can be
        /// </summary>
        /// <param name="inputSQL"></param>
        /// <param name="like"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SafeSqlLiteral(string inputSQL,bool like=false)
        {
            // Black list validation
            // YOU CANNOT USE QUOTES IN DATABASE TEXT-FIELDS (eg. "Let's play")
            var s = inputSQL.Replace("'", "´");
            // Replacements run in order on substrings anywhere in the text and are case-sensitive.
            // Every '-' is removed, so "2-3" becomes "23", and a listed word is removed even
            // inside a longer one, so "updated" becomes "d". A null inputSQL throws.
            s = s.Replace("-", "");
            s = s.Replace("select", "");
            s = s.Replace("insert", "");
            s = s.Replace("drop", "");
            s = s.Replace("update", "");
            if (like)
            {
                // With like set, LIKE wildcards are bracketed so they match literally: "50%_x"
                // becomes "50[%][_]x". '[' must be escaped first; done later, it would also catch
                // the brackets that the % and _ steps insert.
                s = s.Replace("[", "[[]");
                s = s.Replace("%", "[%]");
                s = s.Replace("_", "[_]");
            }

            return s;
        }

        /// <summary>
        /// kopi fbbol csak tabla xml lesz
        /// </summary>
        /// <param name="kontirfbparam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Kontirfbparam2xmlparam(string kontirfbparam)
        {
            // Turns "A=1|b=x" into "<params><a>1</a><b>x</b></params>", passing each value through
            // StringExtensions.XmlKarCsere. Entries without '=' are dropped, and only the text
            // between the first and second '=' is kept, so "a=1=2" stores "1". Keys are
            // lower-cased but not checked as XML names; an invalid one breaks parsing of the whole
            // block, and FindStringParam then returns defaults for every name.
            string result = @"<params>";
            string[] ftabla = kontirfbparam.Split('|');
            foreach (string f in ftabla)
            {
                if (f != "")
                {
                    string[] sttabla = f.Split('=');
                    if (sttabla.Length > 1)
                    {
                        result += "<" + sttabla[0].ToLower()+">";
                        result += StringExtensions.XmlKarCsere(sttabla[1]);
                        result += "</" + sttabla[0].ToLower()+">";
                    }
                }
            }
            result += "</params>";
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Kontirfbparam2xmlparam_tablabol(string kontirfbparam)
        {
            string result = @"<params>";
            // Performs the same conversion, but entries are separated by Environment.NewLine.
            // Blank lines are removed by the split options, and lines without '=' are dropped.
            string[] ftabla = kontirfbparam.Split(new string[1] { Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string f in ftabla)
            {
                string[] sttabla = f.Split('=');
                if (sttabla.Length > 1)
                {
                    result += "<" + sttabla[0].ToLower() + ">";
                    result += StringExtensions.XmlKarCsere(sttabla[1]);
                    result += "</" + sttabla[0].ToLower() + ">";
                }
            }
            result += "</params>";
            return result;
        }
        

        /// <summary>
        /// kisbetusse alakit taget
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LowerCaseTags(string xml)
        {
            // Lower-cases only bare tags made of letters and digits, with an optional leading '/':
            // "<Params><A>1</A></Params>" becomes "<params><a>1</a></params>". Tags with
            // attributes, whitespace or '_', and all text content, are left unchanged.
            return System.Text.RegularExpressions.Regex.Replace(xml, @"(<[/]{0,1}[a-zA-Z0-9]+>)",
                     m => m.Value.ToLower(),
                     System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
        }
   
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object CloneObject(object opSource)
        {
            //get the type of source object and create a new instance of that type
            Type sourceType = opSource.GetType();
            // Activator.CreateInstance needs a public parameterless constructor on the runtime
            // type; without one it throws MissingMethodException. Both public and non-public
            // instance properties are copied, but only the writable ones.
            Object targetObject = Activator.CreateInstance(sourceType);

            //get all the properties of source object type
            PropertyInfo[] propertyInfo = sourceType.GetProperties(
              BindingFlags.Public | BindingFlags.Instance|BindingFlags.NonPublic);

            //assign all source property to taget object 's properties
            foreach (PropertyInfo property in propertyInfo)
            {
                //check whether property can be written to
                if (property.CanWrite)
                {
                    //check whether property type is value type, enum or string type
                    if (property.PropertyType.IsValueType || property.PropertyType.IsEnum
                        || property.PropertyType.Equals(typeof(System.String)))
                    {
                        // Value types, enums and strings are assigned directly. A struct is copied
                        // as a whole, so any reference fields inside it stay shared with the
                        // source.
                        property.SetValue(targetObject, property.GetValue(opSource, null), null);
                    }
                        //else property type is object/complex types, so need to recursively call this method until the end of the tree is reached
                    else
                    {
                        // Every other reference is cloned by recursion, so the object graph must
                        // be acyclic: nothing records visited objects, and a cycle recurses until
                        // the stack overflows. An array value makes the nested CreateInstance
                        // throw, since arrays have no parameterless constructor.
                        object objPropertyValue = property.GetValue(opSource, null);
                        if (objPropertyValue == null)
                        {
                            property.SetValue(targetObject, null, null);
                        }
                        else
                        {
                            property.SetValue(targetObject, CloneObject(objPropertyValue), null);
                        }
                    }
                }
            }
            return targetObject;

        }
        /// <summary>
        /// Fills an existing opTarget instead of creating one. Properties are set through the
        /// source type's PropertyInfo, so opTarget must be of that type or derive from it. Nested
        /// objects are still fresh copies made by the first overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloneObject(object opSource,object opTarget)
        {
            //get the type of source object
            Type sourceType = opSource.GetType();

            //get all the properties of source object type
            PropertyInfo[] propertyInfo = sourceType.GetProperties(
              BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

            //assign all source property to taget object 's properties
            foreach (PropertyInfo property in propertyInfo)
            {
                //check whether property can be written to
                if (property.CanWrite)
                {
                    //check whether property type is value type, enum or string type
                    if (property.PropertyType.IsValueType || property.PropertyType.IsEnum
                        || property.PropertyType.Equals(typeof(System.String)))
                    {
                        property.SetValue(opTarget, property.GetValue(opSource, null), null);
                    }
                    //else property type is object/complex types, so need to recursively call this method until the end of the tree is reached
                    else
                    {
                        object objPropertyValue = property.GetValue(opSource, null);
                        if (objPropertyValue == null)
                        {
                            property.SetValue(opTarget, null, null);
                        }
                        else
                        {
                            property.SetValue(opTarget, CloneObject(objPropertyValue), null);
                        }
                    }                
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloneObjectEnt(object opSource, object opTarget)
        {
            Type type1 = opSource.GetType();
            // DeclaredOnly limits the copy to properties declared on the runtime type itself, so
            // inherited ones such as EntityObject's EntityKey and EntityState are left alone.
            // Navigation properties are skipped so the target keeps its own relations:
            // EntityReference<T>, EntityCollection<T> and single related entities. Remaining
            // values are assigned as they are, so reference-typed values end up shared.
            foreach (PropertyInfo pi in type1.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.DeclaredOnly))
            {
                if (pi.PropertyType.IsGenericType && pi.PropertyType.GetGenericTypeDefinition() == typeof(EntityReference<>))
                {
                    continue;
                }
                if (pi.PropertyType.IsGenericType && pi.PropertyType.GetGenericTypeDefinition() == typeof(EntityCollection<>))
                {
                    continue;
                }
                if (pi.PropertyType.IsSubclassOf(typeof(EntityObject)))
                {
                    continue;
                }
                if (pi.CanWrite)
                {
                    pi.SetValue(opTarget, pi.GetValue(opSource, null), null);
                }
            }
        }

        /// <summary>
        /// propertyit allit
        /// </summary>
        /// <param name="nyt">objektum</param>
        /// <param name="f">felirat melyik mezot</param>
        /// <param name="v">mire</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetProperty(object nyt, string f, string v)
        {
            // Property names match case-sensitively, and only public instance properties are
            // found. An unknown name changes nothing.
            if (nyt.GetType().GetProperty(f) != null)
            {
                PropertyInfo prop = nyt.GetType().GetProperty(f);
                object val = null;
                try
                {
                    // Conversion targets the underlying type of a Nullable, so "12" sets an int?
                    // property to 12. Convert.ChangeType uses the current culture's number and
                    // date formats, and a failed conversion leaves val null.
                    val = Convert.ChangeType(v, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                }
                catch
                {
                    val=null;
                }

                // A blank v, or one that failed to convert, is written as null rather than leaving
                // the old value in place.
                nyt.GetType().GetProperty(f).SetValue(nyt, string.IsNullOrWhiteSpace(v) ? null : val, null);
            }
               
        }
        /// <summary>
        /// visszaadja a propertyn allo string erteket
        /// </summary>
        /// <param name="nyt">objektum</param>
        /// <param name="f">felirat melyik mezot</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetProperty(object nyt, string f)
        {
            // A null object, an unknown property or a null value all give "". Anything else gives
            // its ToString(), so a decimal comes back in the current culture's format.
            if (nyt == null) return string.Empty;
            string result = string.Empty;
                if (nyt.GetType().GetProperty(f) != null)
            {
                result = (nyt.GetType().GetProperty(f).GetValue(nyt, null) ?? string.Empty).ToString();
            }

            return result;
        }

        /// <summary>
        /// grid visblevel ready only-sira vegigmegy az elemeken
        /// beleallitja a grid-et hgy mit kell csinalni ha mondjuk ready only mar benz forma module-ok
        /// </summary>
        /// <param name="en">bool true readonly</param>
        /// <param name="_Grid">melyik griddon vegezze</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ControlsReadOnly(bool en, Grid _Grid)
        {
            // The Grid is handed to the Panel overload, so the same walk can also descend into
            // StackPanels.
            ControlsReadOnly(en, (Panel)_Grid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ControlsReadOnly(bool en, Panel _Grid)
        {
            // Controls are matched by exact runtime type, so a control derived from a listed type
            // is skipped unless its own type is listed. Editable text controls get IsReadOnly =
            // en, while CheckBox, RadioButton, Button, DataGrid and DropDownButton are disabled
            // instead, and a ComboBox gets both. Only Grid and StackPanel children are descended
            // into.
            foreach (UIElement child in _Grid.Children)
            {
                if (child.GetType() == typeof(System.Windows.Controls.TextBox))
                    ((System.Windows.Controls.TextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(AfagyujtoTextBox))
                    ((AfagyujtoTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(vtsztextbox))
                    ((vtsztextbox)child).IsReadOnly = en;
                if (child.GetType() == typeof(AfaTextBox))
                    ((AfaTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(AkkTextBox))
                    ((AkkTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(ArfolyamTextBox))
                    ((ArfolyamTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(EszkozTextBox))
                    ((EszkozTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(HivTextBox))
                    ((HivTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(MunkaszamTextBox))
                    ((MunkaszamTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(NumericTextBox))
                    ((NumericTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(PartnerTextBox))
                    ((PartnerTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(SzamlaszamTextBox))
                    ((SzamlaszamTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(MComboBox))
                    ((MComboBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(MDatePicker))
                    ((MDatePicker)child).IsReadOnly = en;
                if (child.GetType() == typeof(MyTextBox))
                    ((MyTextBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                    ((System.Windows.Controls.ComboBox)child).IsReadOnly = en;
                if (child.GetType() == typeof(System.Windows.Controls.CheckBox))
                    ((System.Windows.Controls.CheckBox)child).IsEnabled = !en;
                if (child.GetType() == typeof(System.Windows.Controls.RadioButton))
                    ((System.Windows.Controls.RadioButton)child).IsEnabled = !en;
                if (child.GetType() == typeof(System.Windows.Controls.Button))
                    ((System.Windows.Controls.Button)child).IsEnabled = !en;
                if (child.GetType() == typeof(System.Windows.Controls.DataGrid))
                    ((System.Windows.Controls.DataGrid)child).IsEnabled = !en;
                if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                    ((System.Windows.Controls.ComboBox)child).IsEnabled = !en;
                if (child.GetType() == typeof(Xceed.Wpf.Toolkit.DropDownButton))
                    ((Xceed.Wpf.Toolkit.DropDownButton)child).IsEnabled = !en;
                if (child.GetType() == typeof(Grid))
                    ControlsReadOnly(en, child as Grid);
                if (child.GetType() == typeof(System.Windows.Controls.StackPanel))
                    ControlsReadOnly(en, child as Panel);
            }
        }

        /// <summary>
        /// grid feal focus-t az elso lehetseges mutato kepernyon graphic
        /// </summary>
        /// <param name="_Grid">grid obj</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FocusKeres(Grid _Grid)
        {
            // Walks the direct children in Children order, focuses the first enabled one of a
            // listed type and stops. Nested grids are not searched. For the composite controls,
            // focus goes to the inner part (_textbox, combo or datum) rather than the wrapper. If
            // nothing qualifies, focus stays where it was.
            foreach (UIElement child in _Grid.Children)
            {
                if (child.GetType() == typeof(System.Windows.Controls.TextBox))
                    if (((System.Windows.Controls.TextBox)child).IsEnabled)
                    { ((System.Windows.Controls.TextBox)child).Focus(); break; }
                if (child.GetType() == typeof(MyTextBox))
                    if (((System.Windows.Controls.TextBox)child).IsEnabled)
                    { ((MyTextBox)child).Focus(); break; }
                if (child.GetType() == typeof(AfagyujtoTextBox))
                    if (((AfagyujtoTextBox)child).IsEnabled)
                    { ((AfagyujtoTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(vtsztextbox))
                    if (((vtsztextbox)child).IsEnabled)
                    { ((vtsztextbox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(AfaTextBox))
                    if (((AfaTextBox)child).IsEnabled)
                    { ((AfaTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(AkkTextBox))
                    if (((AkkTextBox)child).IsEnabled)
                    { ((AkkTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(ArfolyamTextBox))
                    if (((ArfolyamTextBox)child).IsEnabled)
                    { ((ArfolyamTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(EszkozTextBox))
                    if (((EszkozTextBox)child).IsEnabled)
                    { ((EszkozTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(HivTextBox))
                    if (((HivTextBox)child).IsEnabled)
                    { ((HivTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(MunkaszamTextBox))
                    if (((MunkaszamTextBox)child).IsEnabled)
                    { ((MunkaszamTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(NumericTextBox))
                    if (((NumericTextBox)child).IsEnabled)
                    { ((NumericTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(PartnerTextBox))
                    if (((PartnerTextBox)child).IsEnabled)
                    { ((PartnerTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(SzamlaszamTextBox))
                    if (((SzamlaszamTextBox)child).IsEnabled)
                    { ((SzamlaszamTextBox)child)._textbox.Focus(); break; }
                if (child.GetType() == typeof(MComboBox))
                    if (((MComboBox)child).IsEnabled)
                    { ((MComboBox)child).combo.Focus(); break; }
                if (child.GetType() == typeof(MDatePicker))
                    if (((MDatePicker)child).IsEnabled)
                    { ((MDatePicker)child).datum.Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                    if (((System.Windows.Controls.ComboBox)child).IsEnabled)
                    { ((System.Windows.Controls.ComboBox)child).Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.CheckBox))
                    if (((System.Windows.Controls.CheckBox)child).IsEnabled)
                    { ((System.Windows.Controls.CheckBox)child).Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.RadioButton))
                    if (((System.Windows.Controls.RadioButton)child).IsEnabled)
                    { ((System.Windows.Controls.RadioButton)child).Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.Button))
                    if (((System.Windows.Controls.Button)child).IsEnabled)
                    { ((System.Windows.Controls.Button)child).Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.DataGrid))
                    if (((System.Windows.Controls.DataGrid)child).IsEnabled)
                    { ((System.Windows.Controls.DataGrid)child).Focus(); break; }
                if (child.GetType() == typeof(Xceed.Wpf.Toolkit.DropDownButton))
                    if (((Xceed.Wpf.Toolkit.DropDownButton)child).IsEnabled)
                    { ((Xceed.Wpf.Toolkit.DropDownButton)child).Focus(); break; }
                if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                    if (((System.Windows.Controls.ComboBox)child).IsEnabled)
                    { ((System.Windows.Controls.ComboBox)child).Focus(); break; }

            }
        }
        
        /// <summary>
        /// grid elemeinek engedelyezeset allitja
        /// </summary>
        /// <param name="en">bool engedelyezes</param>
        /// <param name="_Grid">grid objp</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Controlsenable(bool en, Grid _Grid)
        {   
            // Sets IsEnabled = en on each listed type, again matched by exact type. Unlike
            // ControlsReadOnly, it also covers DatePicker and ListBox and descends only into
            // nested Grids, not StackPanels.
            foreach (UIElement child in _Grid.Children )
            {
                if (child.GetType()==typeof(System.Windows.Controls.TextBox))
                    ((System.Windows.Controls.TextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(DatePicker))
                    ((DatePicker)child).IsEnabled = en;
                if (child.GetType() == typeof(NumericTextBox))
                    ((NumericTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.ComboBox))
                    ((System.Windows.Controls.ComboBox)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.CheckBox))
                    ((System.Windows.Controls.CheckBox)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.RadioButton))
                    ((System.Windows.Controls.RadioButton)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.ListBox))
                    ((System.Windows.Controls.ListBox)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.Button))
                    ((System.Windows.Controls.Button)child).IsEnabled = en;
                if (child.GetType() == typeof(AfagyujtoTextBox))
                    ((AfagyujtoTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(vtsztextbox))
                    ((vtsztextbox)child).IsEnabled = en;
                if (child.GetType() == typeof(SzamlaszamTextBox))
                    ((SzamlaszamTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(AfaTextBox))
                    ((AfaTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(AkkTextBox))
                    ((AkkTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(ArfolyamTextBox))
                    ((ArfolyamTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(EszkozTextBox))
                    ((EszkozTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(HivTextBox))
                    ((HivTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(MunkaszamTextBox))
                    ((MunkaszamTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(PartnerTextBox))
                    ((PartnerTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(MComboBox))
                    ((MComboBox)child).IsEnabled = en;
                if (child.GetType() == typeof(MDatePicker))
                    ((MDatePicker)child).IsEnabled = en;
                if (child.GetType() == typeof(MyTextBox))
                    ((MyTextBox)child).IsEnabled = en;
                if (child.GetType() == typeof(System.Windows.Controls.DataGrid))
                    ((System.Windows.Controls.DataGrid)child).IsEnabled = en;
                if (child.GetType() == typeof(Grid))
                    Controlsenable(en, child as Grid);
            }
        }

       [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MakeValidFileName(string name)
        {
            // GetInvalidFileNameChars is escaped so it can sit inside a character class. The
            // pattern removes trailing dots at the end of the name, together with any invalid
            // characters before them, and every run of invalid characters elsewhere. So "a:b c."
            // becomes "ab c" and then "ab_c", while a dot inside the name, as in "a.b", is kept.
            string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            string r = System.Text.RegularExpressions.Regex.Replace(name, invalidRegStr, "");
            r=r.Replace(' ','_');
            return r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStandardExcelColumnName(int columnNumberOneBased)
        {
            int baseValue = Convert.ToInt32('A');
            // 1 gives "A", 26 gives "Z" and 27 gives "AA". For 28, the recursion gets 27 / 26 = 1,
            // giving "A", and 27 % 26 = 1 adds 'B', so the result is "AB". 703 gives "AAA" by way
            // of 702 / 26 = 27. Input below 1 yields characters before 'A'.
            int columnNumberZeroBased = columnNumberOneBased - 1;

            string ret = "";
            if (columnNumberOneBased > 26)
            {
                ret = GetStandardExcelColumnName(columnNumberZeroBased / 26);
            }

            return ret + Convert.ToChar(baseValue + columnNumberZeroBased % 26).ToString();
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearFolder(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            // Empties FolderName but keeps the folder itself. Each file's read-only flag is
            // cleared first, because FileInfo.Delete fails on read-only files. A missing
            // FolderName throws DirectoryNotFoundException from GetFiles.
            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.IsReadOnly = false;
                fi.Delete();
            }

            // Subfolders are emptied recursively and only then removed, since the non-recursive
            // DirectoryInfo.Delete fails on a folder that still has content. Any exception stops
            // the walk partway, with some content already deleted.
            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                ClearFolder(di.FullName);
                di.Delete();
            }
        }
    }
   
}
