using System;

namespace kontirdotnet
{
    // Árfolyam nyereség/veszteség lista: a bizonylat kiegyenlítő tétele (SqlQuery<arfitetel> eredménye; ft 2: rendezett, 3: kiegyenlítés)
    public class arfitetel
    {
        public int ft { get; set; }
        public DateTime? dat { get; set; }
        public decimal? arf { get; set; }
        public decimal? kiegydev { get; set; }
        public decimal? kiegyhuf { get; set; }
    }
}
