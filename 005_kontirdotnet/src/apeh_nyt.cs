/*
 * Data class with no logic. It shares the nyomtip_azon property name and type with apeh_nyo.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class apeh_nyt
    {
        public string nyomtip_azon { get; set; }
        public string megnev { get; set; }
        public Nullable<short> hasznalt { get; set; }
        public Nullable<DateTime> nyomtip_friss { get; set; }
        public Nullable<short> tablazat { get; set; }
    }
}
