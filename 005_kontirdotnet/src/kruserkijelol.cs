namespace kontirdotnet
{
    // Felhasználó kijelölése a statisztika listához (Listaparams.userek)
    public class kruserkijelol
    {
        public bool van { get; set; }
        public int kruserid { get; set; }
        public string krusernev { get; set; }
    }
}
