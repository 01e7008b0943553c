/*
 * Data class with no logic. hasznalt is its only nullable short.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class bank
    {
        public int bankid { get; set; }
        public string rnev { get; set; }
        public string banknev { get; set; }
        public Nullable<short> hasznalt { get; set; }
    }
}
