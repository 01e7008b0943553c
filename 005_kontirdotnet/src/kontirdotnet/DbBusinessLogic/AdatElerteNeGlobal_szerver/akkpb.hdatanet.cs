using System;

namespace kontirdotnet
{
    // az alaplista (kontirdataprovider.Alaplista) sorának mezői, amelyeket a lista akkpb-ként olvas
    public partial class akkpb
    {
        public string szallitoszam { get; set; }
        public string szallitonev { get; set; }
        public string rendelesszam { get; set; }
        public string pennemprefix { get; set; }
        public string fizetesimodpref { get; set; }
        public string formula { get; set; }
        public int rendelesfej { get; set; }
        public DateTime? datumkpb { get; set; }
        // az oszlopok számértékei a lista oszlopszűrőihez (Listaparams.oszlopok), oszlopindex szerint
        public double[] VALUES { get; set; }
    }
}
