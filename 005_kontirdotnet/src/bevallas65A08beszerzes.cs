/*
 * Carries one record as plain settable properties, with no validation or logic.
 */
using System;

namespace kontirdotnet
{
    public class bevallas65A08beszerzes
    {
        public int partnerid { get; set; }

        public string beszadosz { get; set; }

        public decimal beszalap { get; set; }

        public string beszmegn { get; set; }

        public decimal beszmenny { get; set; }

        /// <summary>
        /// Being a value type, an unset besztelj holds DateTime.MinValue, not null.
        /// </summary>
        public DateTime besztelj { get; set; }

        public string beszvtsz { get; set; }

        public string gyk { get; set; }
    }
}
