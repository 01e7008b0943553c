/*
 * Plain data holder: a period identifier, four string fields and two nullable short values that
 * stay null until assigned.
 */
using System;

namespace kontirdotnet
{
    public class szamlatukor
    {
        public short idoszak_azonosito { get; set; }
        public string f01 { get; set; }
        public string f00 { get; set; }
        public string f02 { get; set; }
        public string idegen { get; set; }
        public Nullable<short> egyenleg { get; set; }
        public Nullable<short> hasznalt { get; set; }
    }
}
