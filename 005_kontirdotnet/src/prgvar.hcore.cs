using System.Collections.Generic;

namespace kontirdotnet
{
    public partial class prgvar
    {
        // A listák fejléceinek szövegei kulcs szerint (kontirdataprovider.AfaAtvezetLista.cs, áfa-átvezetés lista); a szövegek a kulcsok nevéből.
        public static Dictionary<string, string> StringManager = new Dictionary<string, string>
        {
            { "GLOBAL_KONYVELESI_OSSZEGE", "Könyvelési összeg" },
            { "GLOBAL_AFA", "ÁFA" },
            { "GLOBAL_SAJATERSEG", "Saját érték" },
            { "GLOBAL_SAJATELTERITESAFA", "Saját eltérítés ÁFA" },
            { "GLOBAL_AFABEASZORANDO", "ÁFA beszámítandó" },
            { "GLOBAL_ELOZOAFAKORREKCIO", "Előző ÁFA korrekció" },
            { "GLOBAL_TOVABBIAFAKORREKCIO", "További ÁFA korrekció" },
            { "GLOBAL_KONYVELESKELTE", "Könyvelés kelte" },
            { "GLOBAL_KONYVTIP", "Könyv típus" },
            { "GLOBAL_BIZONYLATSZAMLASZAM", "Bizonylatszám / számlaszám" },
            { "GLOBAL_TARTOZAS", "Tartozik" },
            { "GLOBAL_KOVETEL", "Követel" },
            { "GLOBAL_MODOSITOFELH", "Módosító felhasználó" }
        };
    }
}
