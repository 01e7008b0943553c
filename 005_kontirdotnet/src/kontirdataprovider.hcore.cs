using System.Collections.Generic;

namespace kontirdotnet
{
    // A felbontástípus-lista (kontirdataprovider.Felbonttip.cs, felbonttipkhplista) fejléc- és folyamatszövegei azonosító szerint,
    // a hívások helyéből: oszlopai fbontnev, fbontleiras, felbaktiv; ismeretlen azonosító: üres szöveg.
    public partial class kontirdataprovider
    {
        private static readonly Dictionary<int, string> listaszovegek = new Dictionary<int, string>
        {
            { 86, "Megnevezés" },
            { 87, "Leírás" },
            { 88, "Aktív" },
            { 89, "Leírás" },
            { 104, "Kód" },
            { 2508, "Lista készítése..." },
            { 2519, "Feldolgozott sor: " }
        };

        public static string strmost(int id)
        {
            string s;
            return listaszovegek.TryGetValue(id, out s) ? s : string.Empty;
        }

        public static string strkieg(int id)
        {
            return strmost(id);
        }
    }

    public static class felbaktivkiiras
    {
        // felbonttipkhp.felbaktiv (1: aktív) a lista logikai cellájába
        public static string AsBool(this short? ertek)
        {
            return ((ertek ?? 0) == 1).ToString();
        }
    }
}
