/*
 * Data class with no logic: eight auto-properties, all strings except the int bankmegjid, so any
 * text, null included, is kept as given.
 */
namespace kontirdotnet
{
    // a banki megjegyzések felismerése: tranzakciókód, megjegyzés, közlemény szerint ellenszámla (002 banklib)
    public partial class banktranmegj
    {
        public int bankmegjid { get; set; }
        public string displaynev { get; set; }
        public string banktrankod { get; set; }
        public string bankmegj { get; set; }
        public string bankkozlemeny { get; set; }
        public string ellenszamla { get; set; }
        public string megjegyzes { get; set; }
        public string megnevezes { get; set; }
    }
}
