/*
 * Holds one record as settable properties: two required integers, two optional shorts and three
 * strings, with no behaviour or validation.
 */
using System;

namespace kontirdotnet
{
    public partial class akkeszkoz
    {
        public int akkeszkozkod { get; set; }
        public int akkeszkozsorrend { get; set; }
        public Nullable<short> akkt { get; set; }
        public Nullable<short> akkk { get; set; }
        public string akkfkszt { get; set; }
        public string akkfkszk { get; set; }
        public string akkeszkmegj { get; set; }
    }
}
