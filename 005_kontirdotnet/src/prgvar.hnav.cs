namespace kontirdotnet
{
    public partial class prgvar
    {
        // A NAV paraméterek XML exportjának (kontirdataprovider.NAVParam2Xml) elem- és attribútumnevei: a NAV nyomtatványszerkezet
        // állományáé, ahogy az AnynetBetolt/Anyomtatvanyload olvassa (csoport, rekord, mezonev szerinti mezők, timeStamp, bevev).
        public static string NAVParam = "NyomtatvanySzerkezet";
        public static string NAVDisplay = "csoport";
        public static string NAVIdoszak = "bevev";
        public static string NAVKeszites = "timeStamp";
        public static string NAVAdat = "NyomtatvanySzerkezetDoc";
        public static string NAVAdatsor = "NyomtatvanySzerkezetDoc";
        public static string NAVAdatsorertek = "NyomtatvanySzerkezetReszDoc";
        public static string NAVMezo = "mezonev";
    }
}
