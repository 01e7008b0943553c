/*
 * Plain data holder of three settable strings, each null until assigned, with no logic.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class helyettesitofokonyviszam
    {
        public string eredeti { get; set; }
        public string eredetinev { get; set; }
        public string uj { get; set; }
    }
}
