/*
 * Plain record of an integer evho, a nullable date s05, a string s45 and a nullable decimal ertek.
 */
using System;

namespace kontirdotnet
{
    public class NAVfolyosqlhez
    {
        public int evho { get; set; }
        public DateTime? s05 { get; set; }
        public string s45 { get; set; }
        public decimal? ertek { get; set; }
    }
}
