/*
 * Plain data holder with no logic. It has the same member types as bevallas65MbeszerzesK, without
 * partnerid and adoszam, under kv-prefixed names.
 */
using System;

namespace kontirdotnet
{
    // 65M lap: értékesítés korrekciós bizonylata (vevő)
    public class bevallas65MertekesitesK
    {
        public string kvbsz { get; set; }

        public string kvsztip { get; set; }

        public string kvebsz { get; set; }

        public DateTime kvtdat { get; set; }

        public decimal kvalap { get; set; }

        public decimal kvado { get; set; }
    }
}
