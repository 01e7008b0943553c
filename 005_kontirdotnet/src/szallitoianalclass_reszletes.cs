/*
 * The property names must equal the query's column names, because SqlQuery maps them by name. The
 * nullable properties accept NULL columns, but the fajta and elojel columns must never come back
 * NULL.
 */
using System;

namespace kontirdotnet
{
    // Szállítói analitika lista részletező sora (SqlQuery<szallitoianalclass_reszletes>, afaanalListaSzallanalalsqlosszeallit oszlopai);
    // fajta 1: számla, 2: kiegyenlítés
    public class szallitoianalclass_reszletes
    {
        public int fajta { get; set; }
        public short? konyvtip { get; set; }
        public string s40 { get; set; }
        public DateTime? s05 { get; set; }
        public DateTime? s85 { get; set; }
        public int elojel { get; set; }
        public decimal? s55 { get; set; }
        public decimal? s60 { get; set; }
        public decimal? s65 { get; set; }
        public decimal? s70 { get; set; }
    }
}
