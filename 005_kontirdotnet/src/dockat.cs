/*
 * Holds two non-nullable ints, with dokid named and typed as in dokumentumok.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace kontirdotnet
{
    public class dockat
    {
        public int kategoriaid { get; set; }

        public int dokid { get; set; }
    }
}
