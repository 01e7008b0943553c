/*
 * Declares three data-holder classes that have only public auto-properties and no behavior of
 * their own. One is a wide record of twenty properties. The second repeats four of its property
 * names: partnerid, nev, osszeg and devrovnev. The third wraps a single int.
 */
using System;

namespace kontirdotnet
{
    public class FelszolitoTetelSeged
    {
        public int partnerid { get; set; }
        public string nev { get; set; }
        /// <summary>
        /// Nullable DateTime and decimal properties start as null, so an absent value stays
        /// distinct from zero, while the int properties start at 0.
        /// </summary>
        public DateTime? bizkelt { get; set; }
        public string bszamstr { get; set; }
        public DateTime? fizhat { get; set; }
        public decimal? osszeg { get; set; }
        public string devrovnev { get; set; }
        public string bszam { get; set; }
        public int bizid { get; set; }
        public int fejszulId { get; set; }
        public string fejszulszam { get; set; }
        public DateTime? fejszul_bizonylatdatum { get; set; }
        public DateTime? fejszul_esedekesseg { get; set; }
        public decimal? tetelnettoosszeg { get; set; }
        public decimal? tetelphetjaosszeg { get; set; }
        public decimal? tetelearfolyam { get; set; }
        public int tetelid { get; set; }
        public string meno { get; set; }
        public string valuta { get; set; }
        public decimal? teteldevadosszeg { get; set; }
    }
    /// <summary>
    /// Same names and types as the matching properties above, so values can be copied across one by
    /// one.
    /// </summary>
    public class kinekkelfelszolito
    {
        public int partnerid { get; set; }
        public string nev { get; set; }
        public decimal? osszeg { get; set; }
        public string devrovnev { get; set; }
    }
    public class mennyi
    {
        /// <summary>
        /// Stays 0 unless assigned.
        /// </summary>
        public int darab { get; set; }
    }
}
