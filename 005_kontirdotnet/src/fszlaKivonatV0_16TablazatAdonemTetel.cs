/*
 * Dates and text fields stay raw strings, so parsing is left to the readers, and each of the two
 * signed amounts keeps its sign apart from its value.
 */
namespace kontirdotnet
{
    // Az adónem egy tétele: kötelezettség vagy pénzforgalom
    public class fszlaKivonatV0_16TablazatAdonemTetel
    {
        public string megnevezes { get; set; }
        public string tipus { get; set; }
        public string esedekessegDatum { get; set; }
        public string teljesitesDatum { get; set; }
        public string elszamSzamlaJelzo { get; set; }
        public fszlaKivonatV0_16Elojeles kotelezettseg { get; set; }
        public fszlaKivonatV0_16Elojeles penzforgalom { get; set; }
    }
}
