using System.Collections.Generic;

namespace kontirdotnet
{
    public partial class Listaparams
    {
        // az alaplista oszlopainak szűrői (kontirdataprovider.Alaplista): a 10. oszlop dátum, a többi szám
        public Oszlopparamok oszlopok = new Oszlopparamok();
    }

    public class Oszlopparamok
    {
        public List<Oszlopparam> OszlopparamColl = new List<Oszlopparam>();
    }

    public class Oszlopparam
    {
        public Oszlopszures filtering = new Oszlopszures();
    }

    // egy oszlop szűrése: isOn == 1 ha be van kapcsolva, filter_part egy OszlopFilterPart, a két határérték szövegesen
    public class Oszlopszures
    {
        public int isOn;
        public int filter_part;
        public string filter_value;
        public string filter_value2;
    }

    public enum OszlopFilterPart
    {
        eq,
        ne,
        less,
        greater,
        between,
        notbetween,
        isnull,
        notnull
    }
}
