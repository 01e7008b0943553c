/*
 * Links a partner to a partner group type through pcstipid, with a nullable short prim value.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class pcsop
    {
        public int partnerid { get; set; }
        public int pcstipid { get; set; }
        public Nullable<short> prim { get; set; }
    }
}
