/*
 * Holds a partner id and a nullable short tipus value.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class pkontakt
    {
        public int partnerid { get; set; }
        public Nullable<short> tipus { get; set; }
    }
}
