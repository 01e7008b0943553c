namespace kontirdotnet
{
    public class arnyekossz : szamlatukor
    {
        public decimal? tartozik { get; set; }
        public decimal? kovetel { get; set; }

    }
}
