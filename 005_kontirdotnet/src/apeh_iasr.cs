/*
 * Data class with the same seven members and types as apeh_ias. Only kulcs is non-nullable, and no
 * value is checked.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class apeh_iasr
    {
        public int kulcs { get; set; }
        public string hatarozat_szam { get; set; }
        public Nullable<DateTime> hatarozat_datum { get; set; }
        public Nullable<decimal> fizetendo_ado { get; set; }
        public string bef_bizszam { get; set; }
        public Nullable<DateTime> megfiz_dat { get; set; }
        public Nullable<decimal> fizetett_ado { get; set; }
    }
}
