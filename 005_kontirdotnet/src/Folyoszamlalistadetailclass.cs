/*
 * Plain data holder with only auto-properties and an empty constructor, so no value is checked or
 * derived here. The strings, dates and decimal amounts start as null. konyvtip, fajta and elojel
 * are non-nullable value types and start at zero.
 */
namespace kontirdotnet
{
    public class Folyoszamlalistadetailclass
    {
        public short konyvtip { get; set; }
        public string s40 { get; set; }
        public System.Nullable<System.DateTime> s05 { get; set; }
        public System.Nullable<System.DateTime> afadat { get; set; }
        public System.Nullable<System.DateTime> s85 { get; set; }
        public string s45 { get; set; }
        public int fajta { get; set; }
        /// <summary>
        /// An int with no range check, so any value can be stored, not only plus or minus one.
        /// </summary>
        public int elojel { get; set; }
        public System.Nullable<decimal> s60 { get; set; }
        public System.Nullable<decimal> s55 { get; set; }
        public System.Nullable<decimal> devertek { get; set; }
        public string sorszam { get; set; }
        public string bizonylat_egyedi_azonosito { get; set; }
        public string devrovnev { get; set; }

        public Folyoszamlalistadetailclass()
        {
        }
    }
}
