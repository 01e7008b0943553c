/*
 * Rate entry: keskamat, which may be null, valid from the ervkezd date.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class kkamat
    {
        public DateTime ervkezd { get; set; }
        public Nullable<decimal> keskamat { get; set; }
    }
}
