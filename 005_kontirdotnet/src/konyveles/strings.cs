/*
 * Holds fixed Hungarian caption and prompt texts as constants: a general caption, an error title,
 * a save-failure text, and confirmations for a voucher in another period, a delete, an unreadable
 * file and a check that found nothing.
 */
namespace kontirdotnet.konyveles
{
    /// <summary>
    /// A könyvelő ablak üzenetszövegei (a kiadasnyugtLib.cs hívja őket)
    /// </summary>
    internal static class strings
    {
        public const string cmnUzenet = "Üzenet";
        public const string err = "Hiba";
        public const string hibaUzenet = "Rögzítési hiba!";
        public const string konyvel_333066 = "A kiválasztott bizonylat másik időszakban van. Folytatja?";
        public const string konyvel_333088 = "Törlés megerősítése?";
        public const string konyvel_333104 = "A fájl nem olvasható be!";
        public const string konyvel_333128 = "Nem talált hibát az ellenőrzés.";
    }
}
