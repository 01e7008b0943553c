using System;

namespace kontirdotnet
{
    // Az alaplista (kontirdataprovider.Alaplista) sorának mezői, amelyeket a lista az akkpb tételből olvas.
    // Nem az akkpb tábla oszlopai (mezők, nem tulajdonságok: az EF modellje nem ismeri, nem olvassa és nem írja őket).
    public partial class akkpb
    {
        public string szallitoszam;
        public string szallitonev;
        public string rendelesszam;
        public string pennemprefix;
        public string fizetesimodpref;
        public string formula;
        public int rendelesfej;
        public DateTime? datumkpb;
        // az oszlopok számértékei a lista oszlopszűrőihez (Listaparams.oszlopok), oszlopindex szerint
        public double[] VALUES;
    }
}
