/*
 * Data holder with no logic, filled with one instance per result row of a raw SQL query by
 * matching column names to property names.
 */
using System;

namespace kontirdotnet
{
    // ÁFA analitika lista sora (SqlQuery<afaanalclass> eredménye, afaanalListasqlosszeallit oszlopai)
    public class afaanalclass
    {
        /// <summary>
        /// Renaming a property breaks its column match. The non-nullable ones (konyvtip, s55, s70,
        /// valap, elojel, alap) need non-null column values, or materialising the row fails.
        /// </summary>
        public string kkod { get; set; }
        public string nev { get; set; }
        public short? fizmod { get; set; }
        public short konyvtip { get; set; }
        public DateTime? s05 { get; set; }
        public string s10 { get; set; }
        public string s30 { get; set; }
        public string s35 { get; set; }
        public string s36 { get; set; }
        public string s45 { get; set; }
        public decimal s55 { get; set; }
        public decimal s70 { get; set; }
        public int valap { get; set; }
        public string valtip { get; set; }
        public DateTime? afadat { get; set; }
        public int elojel { get; set; }
        public decimal alap { get; set; }
        public string sorszam { get; set; }
        public string bizonylat_egyedi_azonosito { get; set; }
        public string bizonylat_tipus_kod { get; set; }
        public string adosz { get; set; }
        /// <summary>
        /// afatipid and fizmod are nullable, so a row without a value reads as null rather than 0.
        /// </summary>
        public int? afatipid { get; set; }
        public string afagyujt { get; set; }
        public DateTime? rogzdat { get; set; }
        public string tartozik { get; set; }
        public string kovetel { get; set; }
    }
}
