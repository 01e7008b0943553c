namespace kontirdotnet
{
    // a kontirdataEntities.arfolyam_ertek függvény sora: a bank devizájának az adott napon érvényes árfolyama (az arfolyam tábla sora)
    public partial class arfolyam_ertek_Result
    {
        public int bankid { get; set; }
        public string devrovnev { get; set; }
        public System.DateTime devdat { get; set; }
        public decimal devertv { get; set; }
        public decimal devertk { get; set; }
        public decimal deverte { get; set; }
        public decimal deverteurv { get; set; }
        public decimal deverteurk { get; set; }
        public decimal deverteure { get; set; }
    }
}
