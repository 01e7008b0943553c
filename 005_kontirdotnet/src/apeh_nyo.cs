/*
 * Data class of string and nullable short auto-properties with no behaviour. No property checks,
 * bounds or links its value.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class apeh_nyo
    {
        /// <summary>
        /// apeh_nyt declares a property with the same name and type.
        /// </summary>
        public string nyomtip_azon { get; set; }
        public string kod { get; set; }
        public string lap { get; set; }
        /// <summary>
        /// The short members are nullable, so null and 0 are distinct values for sor, oszlop and
        /// the rest.
        /// </summary>
        public Nullable<short> sor { get; set; }
        public Nullable<short> oszlop { get; set; }
        public string adattip { get; set; }
        public string adoazon { get; set; }
        public string eazon { get; set; }
        public Nullable<short> max_hossz { get; set; }
        public Nullable<short> dinamikus { get; set; }
        public string keplet { get; set; }
        public Nullable<short> kellnullas { get; set; }
        public string feltetel { get; set; }
        public string tol { get; set; }
        public string ig { get; set; }
        public Nullable<short> nemhaszn1 { get; set; }
        public Nullable<short> nemhaszn2 { get; set; }
        public Nullable<short> nemhaszn3 { get; set; }
        public Nullable<short> nemhaszn4 { get; set; }
        public Nullable<short> nemhaszn5 { get; set; }
        public Nullable<short> nemhaszn6 { get; set; }
    }
}
