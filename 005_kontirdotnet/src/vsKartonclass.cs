/*
 * Holds one row of a raw SQL result, with auto-properties and no logic. Entity Framework's
 * SqlQuery fills the properties by column name, so the names and types must match the query's
 * columns. The nullable members accept NULL columns, while bizonylatkelte is a non-nullable
 * DateTime and needs a non-NULL value in every row.
 */
using System;

namespace kontirdotnet
{
    // Vevő/szállító karton lista sora (SqlQuery<vsKartonclass> eredménye, vskartonListasqlosszeallit oszlopai)
    public class vsKartonclass
    {
        public int? partnerid { get; set; }
        public string nev { get; set; }
        public string fokonyvszam { get; set; }
        public string nfokonyvszam { get; set; }
        public int? elsamsarzon { get; set; }
        public DateTime? s05 { get; set; }
        public string s35 { get; set; }
        public string s45 { get; set; }
        public string sorszam { get; set; }
        public string szamla { get; set; }
        public string ellenszamla { get; set; }
        public string bizonylat_egyedi_azonosito { get; set; }
        public string bizonylatszam { get; set; }
        public DateTime bizonylatkelte { get; set; }
        public string partnerneve { get; set; }
        public string megjegyzes { get; set; }
        public string munkaszam { get; set; }
        public string cikkszam { get; set; }
        public decimal? tartozik { get; set; }
        public decimal? kovetel { get; set; }
    }
}
