/*
 * Plain record of an int id, an int kulcs, a vtsz string and nullable mennyiseg and osszeg.
 */
namespace kontirdotnet
{
    public class fafaadatok
    {
        public int fafaadatokid { get; set; }
        public int kulcs { get; set; }
        public string vtsz { get; set; }
        public decimal? mennyiseg { get; set; }
        public decimal? osszeg { get; set; }
    }
}
