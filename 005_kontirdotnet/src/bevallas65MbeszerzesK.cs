/*
 * Plain data holder with no logic. The amounts are decimal and kstdat is non-nullable, so unset
 * values read as 0 and DateTime.MinValue.
 */
using System;

namespace kontirdotnet
{
    // 65M lap: beszerzés korrekciós bizonylata (szállító)
    public class bevallas65MbeszerzesK
    {
        public int partnerid { get; set; }

        public string adoszam { get; set; }

        public string ksbsz { get; set; }

        public string kssztip { get; set; }

        public string ksebsz { get; set; }

        public DateTime kstdat { get; set; }

        public decimal ksalap { get; set; }

        public decimal ksado { get; set; }
    }
}
