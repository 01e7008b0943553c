namespace kontirdotnet
{
    public partial class csvcreate
    {
        // A sor következő szabad oszlopa (1-től): csv.Cellamodi(csv.Oszlop, ...) sorban tölti a cellákat; a Write utáni Clear újra az elsőtől kezd.
        public int Oszlop
        {
            get { return data.FindIndex(c => c.state == csvCellState.texNotUsed) + 1; }
        }
    }
}
