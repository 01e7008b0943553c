/*
 * Supplies the Hungarian warning and error texts for the partner and project popups through
 * read-only properties. Each property returns a fixed literal on every read.
 */
namespace kontirdotnet
{
    // A kontir_saas ablakainak (partnerPopup, ProjektPopup) üzenetszövegei.
    internal static class msgres
    {
        internal static string mnhiba { get { return "Hibás adat"; } }
        internal static string mn_nev { get { return "Nem adtál meg nevet!"; } }
        internal static string mncég { get { return "Nem adtál meg cégnevet!"; } }
        internal static string mnoruvan { get { return "Ezzel az adószámmal már van partner rögzítve. Mégis rögzíti?"; } }
        internal static string mncaptknow { get { return "Figyelem"; } }
        internal static string mnnemmodosithato { get { return "A partner adatai nem módosíthatók."; } }
    }
}
