using System;

namespace kontirdotnet
{
    public partial class csvcreate
    {
        // Cellamodi a cella típusával: a listák (javaslat_vsafaanallista, kontirdataprovider.Hatterlistak.cs) szám- és dátumértéket is így írnak.
        public void Cellamodi(int x, Decimal? dadat, csvCellState st)
        {
            Cellamodi(x, dadat);
            data[x - 1].state = st;
        }
        public void Cellamodi(int x, DateTime? dadat, csvCellState st)
        {
            Cellamodi(x, dadat);
            data[x - 1].state = st;
        }
        public void Cellamodi(int x, int? adat, csvCellState st)
        {
            Cellamodi(x, Convert.ToString(adat), st);
        }
    }
}
