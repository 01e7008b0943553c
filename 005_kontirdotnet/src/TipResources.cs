/*
 * Supplies the fixed Hungarian labels and sentences of the remote recording registration sheet as
 * read-only static properties. Each getter returns a string literal, and there is no state, lookup
 * or formatting.
 */
namespace kontirdotnet
{
    // A távrögzítési regisztrációs adatlap (kontirdataprovider.Tavrogzitesregisztracioreport) szövegei
    public static class TipResources
    {
        /// <summary>
        /// Adoszam has no colon, unlike Tavrogz5, which holds the same word followed by ": " so
        /// that a value can follow it.
        /// </summary>
        public static string Adoszam { get { return "Adószám"; } }
        public static string Tavrogz1 { get { return "Távrögzítés szolgáltatás - regisztrációs adatlap"; } }
        public static string Tavrogz2 { get { return "A Távrögzítés szolgáltatásra a program az alábbi adószámmal regisztrált:"; } }
        /// <summary>
        /// Tavrogz3 ends with a space and Tavrogz4 begins with one, so text placed between them
        /// stays separated from both fragments.
        /// </summary>
        public static string Tavrogz3 { get { return "A(z) "; } }
        public static string Tavrogz4 { get { return " regisztrációs adatai:"; } }
        public static string Tavrogz5 { get { return "Adószám: "; } }
        public static string Tavrogz6 { get { return "Felhasználó név (email): "; } }
        public static string Tavrogz7 { get { return "Jelszó: "; } }
        public static string Tavrogz8 { get { return "A regisztrációs email címre elküldtük az aktivációs parancsot, a szolgáltatás annak érvényesítése után használható."; } }
        public static string Tavrogz9 { get { return "A távrögzítő felületre a fenti felhasználó névvel és jelszóval lehet belépni."; } }
        public static string Tavrogz10 { get { return "A programban az adatok a Műveletek / Távrögzítés pontban adhatók fel (Adatok feladása),"; } }
        public static string Tavrogz11 { get { return "a csatlakoztatási adatok ugyanott tölthetők le (Csatlakoztatási adatok letöltése)."; } }
        public static string Tavrogz12 { get { return "Az adatlapot őrizze meg, a jelszót ne adja ki illetéktelennek!"; } }
    }
}
