namespace kontirdotnet
{
    public partial class prgvar
    {
        // A NAV paraméterek XML exportjának (kontirdataprovider.NAVParam2Xml) elem- és attribútumnevei, a nevük szerint.
        public static string NAVParam = "NAVPARAM";
        public static string NAVDisplay = "DISPLAY";
        public static string NAVIdoszak = "IDOSZAK";
        public static string NAVKeszites = "KESZITES";
        public static string NAVAdat = "ADAT";
        public static string NAVAdatsor = "ADATSOR";
        public static string NAVAdatsorertek = "ADATSORERTEK";
        public static string NAVMezo = "MEZO";
    }
}
