/*
 * Constant message texts for the asset window, reached as popup.szovegek: a failure text, a
 * question caption, a delete confirmation and a warning caption.
 */
namespace kontirdotnet.torzsek
{
    // az eszközök ablak üzenetszövegei (popup.szovegek.*)
    internal static class popup
    {
        internal static class szovegek
        {
            internal const string error = "Sikertelen művelet";
            internal const string kerdes = "Kérdés";
            internal const string torlesbiztos = "Valóban törölni akarja ezt az eszközt?";
            internal const string figyelmeztetes = "Figyelmeztetés";
        }
    }
}
