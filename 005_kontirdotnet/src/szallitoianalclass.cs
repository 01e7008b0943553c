/*
 * Supplier analytics main row. The property names must match the query's column names, because
 * SqlQuery maps columns by name; partnerid is nullable so a NULL id can load.
 */
using System;

namespace kontirdotnet
{
    // Szállítói analitika lista fősora (SqlQuery<szallitoianalclass> eredménye, afaanalListaSzallanalfosqlosszeallit oszlopai)
    public class szallitoianalclass
    {
        public int? partnerid { get; set; }
        public string nev { get; set; }
        public string adoszam { get; set; }
        public string euadoszam { get; set; }
        public string cim { get; set; }
        public string s40 { get; set; }
    }
}
