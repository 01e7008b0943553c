namespace kontirdotnet
{
    // a kontirdataEntities.adotorv függvény sora: az eszköz adótörvény szerinti értékcsökkenése az időszakra
    public partial class adotorv_Result
    {
        public string eszkkod { get; set; }
        public System.Nullable<int> napok { get; set; }
        public System.Nullable<decimal> ecsertek { get; set; }
    }
}
