using System;

namespace kontirdotnet
{
    /// <summary>
    /// A korosított lista feldolgozásának állása (a ProgressDialog-nak átadott UserState)
    /// </summary>
    public class Telities
    {
        public string szoveg1 { get; set; }
        public int jx { get; set; }
        public int row { get; set; }
    }

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Korosított lista egy partnersora a CSV-be, a fejléc oszlopai szerint:
        /// (típus, három üres) név, partnerkód, [adószám], lejárt, nem lejárt, 30, 60, 90, 180, 360, összesen, [pénznem]
        /// </summary>
        private int FeltoltListaCSV(korosítottlista item, csvcreate csv, bool vevok, bool elotag, int row, ref short col, bool reszletes)
        {
            if (elotag)
            {
                csv.Cellamodi(col++, vevok ? "VEVŐ" : "SZÁLLÍTÓ", csvCellState.texString);
                col += 3;
            }
            csv.Cellamodi(col++, item.nev, csvCellState.texString);
            csv.Cellamodi(col++, item.partnerkod, csvCellState.texString);
            if (reszletes)
                csv.Cellamodi(col++, item.adoszama, csvCellState.texString);
            csv.Cellamodi(col++, item.lejart);
            csv.Cellamodi(col++, item.nondum);
            csv.Cellamodi(col++, item.lejart30);
            csv.Cellamodi(col++, item.lejart60);
            csv.Cellamodi(col++, item.lejart90);
            csv.Cellamodi(col++, item.lejart180);
            csv.Cellamodi(col++, item.lejart360);
            csv.Cellamodi(col++, item.osszesen);
            if (reszletes)
                csv.Cellamodi(col++, item.partnerpenznem, csvCellState.texString);
            csv.Write(true);
            return row;
        }
    }
}
