/*
 * Plain data holder pairing a string with an integer, with no logic.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class ellenszlautolso
    {
        public string n { get; set; }

        public int c { get; set; }
    }
}
