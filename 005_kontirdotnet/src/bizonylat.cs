/*
 * Holds one record as plain get/set properties, with no attributes, validation or behavior, so any
 * rule about its values lives in the code that fills and reads it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class bizonylat
    {
        public int bizonylatid { get; set; }

        public int kruserid { get; set; }

        public string bizonylat_egyedi_azonosito { get; set; }

        public string bizonylat_szama { get; set; }

        /// <summary>
        /// The dates, both amount pairs, partnerid and the short fields are nullable, so an unset
        /// value stays null instead of defaulting to zero or DateTime.MinValue.
        /// </summary>
        public DateTime? bizonylat_datuma { get; set; }

        public DateTime? teljesites_datuma { get; set; }

        public DateTime? esedekesseg_kelte { get; set; }

        public decimal? bizonylat_netto { get; set; }

        public decimal? bizonylat_brutto { get; set; }

        public int? partnerid { get; set; }

        public decimal? deviza_netto { get; set; }

        public decimal? deviza_brutto { get; set; }

        public short? vege_k { get; set; }

        public short? vege_p { get; set; }

        public short? vege_e { get; set; }

        public DateTime? rogzdat { get; set; }

        public short? biztip { get; set; }

        public string sorszam { get; set; }

        public string devrovnev { get; set; }
    }
}
