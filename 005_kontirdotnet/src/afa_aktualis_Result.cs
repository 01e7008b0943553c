/*
 * Holds one row of named values as settable properties, with no logic of its own.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class afa_aktualis_Result
    {
        public string afatipusneve { get; set; }
        public Nullable<decimal> afaszazalek { get; set; }
        public string afabizosszes { get; set; }
        public string afatetelsor { get; set; }
    }
}
