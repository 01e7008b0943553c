/*
 * A plain property bag that pairs an integer id with a name and an optional short.
 */
using System;

namespace kontirdotnet
{
    public partial class afatipusok
    {
        public int afatipusid { get; set; }
        public string afatipus_nev { get; set; }
        public Nullable<short> hasznalt { get; set; }
    }
}
