/*
 * Pairs an int bizonylatid, named and typed as in bizonylat, with a nullable date and a string,
 * all plain properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class bizonylat_egyeb
    {
        public int bizonylatid { get; set; }

        public DateTime? eredeti_teljesites_datuma { get; set; }

        public string egyeb { get; set; }
    }
}
