namespace kontirdotnet
{
    // a webes (Excel) fizetési hivatkozások: bizonylatszám, hivatkozások, érték (002 banklib)
    public partial class webhivatkozas
    {
        public int hivid { get; set; }
        public System.Nullable<System.DateTime> beolvasva { get; set; }
        public string bszam { get; set; }
        public string hiv1 { get; set; }
        public string hiv2 { get; set; }
        public System.Nullable<decimal> ertek { get; set; }
    }
}
