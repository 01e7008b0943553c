/*
 * Plain data holder with no logic. Unlike bevallas65Mbeszerzes, it has no partnerid or adoszam
 * members.
 */
using System;

namespace kontirdotnet
{
    // 65M lap: értékesítés bizonylatonként (vevő)
    public class bevallas65Mertekesites
    {
        public string vbsz { get; set; }

        public DateTime vtdat { get; set; }

        public decimal valap { get; set; }

        public decimal vado { get; set; }

        public string penzforgtipus { get; set; }
    }
}
