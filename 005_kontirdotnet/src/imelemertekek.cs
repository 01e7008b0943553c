/*
 * Plain data holder: a row identifier, a period number and a nullable amount.
 */
namespace kontirdotnet
{
    using System;
    
    public partial class imelemertekek
    {
        public string sorazonosito { get; set; }
        public short idoszak { get; set; }
        public Nullable<decimal> ossz1 { get; set; }
    }
}
