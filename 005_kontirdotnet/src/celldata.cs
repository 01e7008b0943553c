namespace kontirdotnet
{
    // csvcreate egy cellája: a kiírandó szöveg és a cella típusa
    public class celldata
    {
        public string data { get; set; }
        public csvCellState state { get; set; }
    }
}
