/*
 * Holds one row of a raw SQL result, with no behaviour. Entity Framework's SqlQuery fills the
 * properties by column name, so the names must match the query. Only partnerid and afadat may
 * receive NULL.
 */
using System;

namespace kontirdotnet
{
    // Vevő/szállító ÁFA analitika lista sora (SqlQuery<vsafaanalclass> eredménye)
    public class vsafaanalclass
    {
        public int? partnerid { get; set; }
        public string nev { get; set; }
        public string valnev { get; set; }
        public int valap { get; set; }
        public string afano { get; set; }
        public string matr { get; set; }
        public DateTime? afadat { get; set; }
        public string s35 { get; set; }
        public int elojel { get; set; }
        public decimal ertek { get; set; }
        public decimal perc55 { get; set; }
        public decimal alap { get; set; }
        public decimal s55 { get; set; }
        public decimal s70 { get; set; }
    }
}
