/*
 * Data class with auto-properties only. Apart from the two int identifiers, every member is
 * nullable, so an unset rate or date reads as null.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class afatip
    {
        public int afatipid { get; set; }
        public int afatipusid { get; set; }
        public Nullable<decimal> afa { get; set; }
        public string afabiznev { get; set; }
        public string afatetnev { get; set; }
        public Nullable<DateTime> ervkezd { get; set; }
        public Nullable<short> hasznalt { get; set; }
        public Nullable<DateTime> modidate { get; set; }
    }
}
