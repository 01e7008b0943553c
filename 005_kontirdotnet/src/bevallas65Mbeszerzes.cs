/*
 * Plain data holder with no logic.
 */
using System;

namespace kontirdotnet
{
    // 65M lap: beszerzés bizonylatonként (szállító)
    public class bevallas65Mbeszerzes
    {
        public int partnerid { get; set; }

        public string adoszam { get; set; }

        public string sbsz { get; set; }

        /// <summary>
        /// stdat is non-nullable, so an instance left unset holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime stdat { get; set; }

        public decimal salap { get; set; }

        public decimal sado { get; set; }

        public string penzforgtipus { get; set; }
    }
}
