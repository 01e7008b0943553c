/*
 * Gathers small helpers for the list screens: message text holders, constants for the customer
 * account-number parameter names, a keyed lookup for the transaction-page messages, and two
 * extension methods. FindStringParam works in two steps. It first turns a GUID key into a
 * parameter name through a fixed table, then reads that named value from a parameter string
 * through strproc. BooleanToVisibility only forwards to prgvar.
 */
using System.Collections.Generic;
using System.Windows;

namespace kontirdotnet.listak
{
    /// <summary>
    /// A listák üzenetei
    /// </summary>
    public static class mm
    {
        public static string msgKellkezdetdatum = "Kérem adjon meg egy kezdő dátumot!";
        public static string msgKellvegedatum = "Kérem adjon meg egy vége dátumot!";
        public static string msgNemltezoidoszak = "A kiválasztott dátum nincs a nyilvántartási időszakban!";
        public static string msgKellbankszamla = "Kérem válasszon bankszámlát!";
        public static string msgNemszamoltlista = "A lista nem készült el!";
    }

    /// <summary>
    /// A vevő főkönyvi számok paraméterneve (az időszak kt_* listái, altparfokonyviszamok: belföldi, EU, külföldi)
    /// </summary>
    public static class h
    {
        public const string kt_belf_vevo_fkszamok = "kt_belf_vevo_fkszamok";
        public const string kt_eu_vevo_fkszamok = "kt_eu_vevo_fkszamok";
        public const string kt_kulf_vevo_fkszamok = "kt_kulf_vevo_fkszamok";
    }

    /// <summary>
    /// A tranzakciós lapok (karton, folyoszamlalista) üzenetei
    /// </summary>
    public static class Tranzakciok
    {
        public static readonly Szoveg formLang = new Szoveg();

        public class Szoveg
        {
            /// <summary>
            /// msg4 holds a {0} slot. Formatted with msg3, for example, it reads "Kérem adjon meg
            /// egy kezdő dátumot!".
            /// </summary>
            readonly Dictionary<string, string> szovegek = new Dictionary<string, string>
            {
                { "msg3", "kezdő dátumot" },
                { "msg4", "Kérem adjon meg egy {0}!" },
                { "msg6", "A kezdő dátum nincs a nyilvántartási időszakban!" },
                { "msg10", "A vége dátum nincs a nyilvántartási időszakban!" },
                { "msg11", "vége dátumot" }
            };

            /// <summary>
            /// Indexes the dictionary directly, so an unknown name throws KeyNotFoundException
            /// instead of returning a default.
            /// </summary>
            public string GetString(string nev)
            {
                return szovegek[nev];
            }
        }
    }

    public static class Kiterjesztesek
    {
        // a folyoszamlalista paraméternevei: a vevők és a szállítók főkönyvi számai (belföldi, EU, külföldi), ahogy altparfokonyviszamok írja
        static readonly Dictionary<string, string> parnevek = new Dictionary<string, string>
        {
            { "0212070a-43b8-4f05-a065-0fc9b70b286c", "kt_belf_vevo_fkszamok" },
            { "a211f476-0f08-46c7-b7cb-7e198ecfb7dd", "kt_eu_vevo_fkszamok" },
            { "52159bb5-6fcc-418c-8201-f7e961accd1b", "kt_kulf_vevo_fkszamok" },
            { "846aeef7-208e-43fa-a313-595d4cb468c8", "kt_belf_szall_fkszamok" },
            { "5f90f550-1a94-463f-bd8f-908e2f0da320", "kt_eu_szall_fkszamok" },
            { "60a44196-6bad-439d-b227-5c47ac8ec90c", "kt_kulf_szall_fkszamok" }
        };

        /// <summary>
        /// Looks nev up in the GUID-to-name table, then asks strproc.FindStringParam for that name
        /// in hpparam with an empty default. A key outside the six listed GUIDs throws
        /// KeyNotFoundException before hpparam is read.
        /// </summary>
        public static string FindStringParam(this string hpparam, string nev)
        {
            return strproc.FindStringParam(hpparam, parnevek[nev], "");
        }

        /// <summary>
        /// Forwards to prgvar.BooleanToVisibility so that it can be written as
        /// flag.BooleanToVisibility().
        /// </summary>
        public static Visibility BooleanToVisibility(this bool value)
        {
            return prgvar.BooleanToVisibility(value);
        }
    }
}
