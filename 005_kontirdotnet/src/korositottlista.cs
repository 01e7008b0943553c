/*
 * Holds one partner's record of identifying text fields, nullable amounts and an optional date,
 * with a read-only total computed from the amounts.
 */
using System;
using System.Collections.Generic;

namespace kontirdotnet
{
    public class korosítottlista
    {
        public int partnerid { get; set; }
        public String nev { get; set; }
        public String bizsz { get; set; }
        /// <summary>
        /// Amount fields are nullable, so an unset amount stays distinct from zero until osszesen
        /// folds it in.
        /// </summary>
        public decimal? nemlejart { get; set; }
        public decimal? lejart30{ get; set; }

        public decimal? lejart60 { get; set; }

        public decimal? lejart90 { get; set; }

        public decimal? lejart180 { get; set; }

        public decimal? lejart360 { get; set; }

        public decimal? lejartreg { get; set; }
        public decimal? lejart { get; set; }
        public decimal? nondum { get; set; }
        public int? sorszam { get; set; }
        public string partnerkod { get; set; }
        public string adoszama { get; set; }
        public string partnerpenznem { get; set; }
        /// <summary>
        /// Adds eight amounts with null read as zero, leaving lejart out; for example nondum 100,
        /// lejart60 50 and the rest null give 150.
        /// </summary>
        public decimal osszesen { get { return nondum.GetValueOrDefault() + nemlejart.GetValueOrDefault() + lejart180.GetValueOrDefault() + lejart30.GetValueOrDefault() +  lejart360.GetValueOrDefault() + lejart60.GetValueOrDefault() + lejart90.GetValueOrDefault() + lejartreg.GetValueOrDefault(); } }
        public DateTime? eskelt { get; set; }
    }
}
