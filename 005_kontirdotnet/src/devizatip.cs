/*
 * Plain properties: devrovnev, named as in bizonylat and cimlet, plus devnev and a nullable short
 * hasznalt.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class devizatip
    {
        public string devrovnev { get; set; }

        public string devnev { get; set; }

        public short? hasznalt { get; set; }
    }
}
