/*
 * Plain properties: a devrovnev string named as in bizonylat and devizatip, a non-nullable decimal
 * certek, a name string, and a nullable ervkezd and ervveg date pair.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class cimlet
    {
        public string devrovnev { get; set; }

        public decimal certek { get; set; }

        public string cnev { get; set; }

        public DateTime? ervkezd { get; set; }

        public DateTime? ervveg { get; set; }
    }
}
