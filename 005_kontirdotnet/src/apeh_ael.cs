/*
 * Holds one record as settable properties, with no logic. It is declared partial, so other
 * declarations of the class may add members.
 */
using System;

namespace kontirdotnet
{
    public partial class apeh_ael
    {
        public int azon { get; set; }
        public string megnevezes { get; set; }
        public string gyujtokodok { get; set; }
        public Nullable<short> ertekesit { get; set; }
        /// <summary>
        /// This is a nullable decimal, so an unset value stays null rather than reading as zero.
        /// </summary>
        public Nullable<decimal> sorrend { get; set; }
        public Nullable<short> sorfajta { get; set; }
        public string afakulcsok { get; set; }
        public string nyomtip_azon { get; set; }
        public string nemkellafa { get; set; }
    }
}
