/*
 * Plain data holder with only auto-properties and an empty constructor. The strings, dates and
 * both balance amounts start as null, and partnerid starts at zero.
 */
namespace kontirdotnet
{
    public class Folyoszamlalistaclass
    {
        public string nev { get; set; }
        public int partnerid { get; set; }
        public string s40 { get; set; }
        public System.Nullable<System.DateTime> konyvdat { get; set; }
        public System.Nullable<System.DateTime> eskelt { get; set; }
        public string dev { get; set; }
        /// <summary>
        /// Both balance amounts are nullable, so readers must handle null separately from zero.
        /// </summary>
        public System.Nullable<decimal> egyenleghuf { get; set; }
        public System.Nullable<decimal> egyenlegdev { get; set; }
        public string adoszam { get; set; }
        public string euadoszam { get; set; }
        public string cim { get; set; }
        public string devrovnev { get; set; }
        public string bankszam { get; set; }


        public Folyoszamlalistaclass()
        {
        }
    }
}
