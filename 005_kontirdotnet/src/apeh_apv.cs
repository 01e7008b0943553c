/*
 * Holds one record of settable properties, mostly strings, with no behaviour of its own.
 */
using System;

namespace kontirdotnet
{
    public partial class apeh_apv
    {
        public string valt_nev { get; set; }
        public string valt_label { get; set; }
        public string valt_hint { get; set; }
        public string valt_tipus { get; set; }
        /// <summary>
        /// This is optional, and null means no value was set, which is distinct from zero.
        /// </summary>
        public Nullable<int> valt_hossz { get; set; }
        public string valt_formatum { get; set; }
        public Nullable<short> valt_mezobol { get; set; }
        public string valt_tabla { get; set; }
        public string valt_mezo { get; set; }
        /// <summary>
        /// This is a nullable int, so a missing value is null rather than zero.
        /// </summary>
        public Nullable<int> valt_sorrend { get; set; }
    }
}
