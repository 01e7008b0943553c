/*
 * Holds one row of the per-item-title cash list as a plain property bag. The query's column names
 * must match these property names for the values to be filled.
 */
using System;

namespace kontirdotnet
{
    // Készpénz lista tételcímenként (SqlQuery<kplista15class> eredménye)
    public class kplista15class
    {
        public string tetelcimsorszam { get; set; }
        public string tetelcimleiras { get; set; }
        public string teteltipus_azonosito { get; set; }
        public DateTime datum { get; set; }
        public string bizonylatszam { get; set; }
        public string tetelsorszam { get; set; }
        public DateTime elszamolas { get; set; }
        public string tevekenysegkod_kategoria { get; set; }
        /// <summary>
        /// Only these two amounts are nullable, while the DateTime fields cannot hold a missing
        /// value.
        /// </summary>
        public decimal? kpforintertek { get; set; }
        public decimal? nkforintertek { get; set; }
        public DateTime bizonylatkelte { get; set; }
        public string bizonylatcela { get; set; }
        public string azonos { get; set; }
    }
}
