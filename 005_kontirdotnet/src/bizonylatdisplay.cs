namespace kontirdotnet
{
    public class bizonylatdisplay : bizonylat
    {
        public string pnev { get; set; } = default;
        public decimal netto { get; set; } = default;
        public decimal brutto { get; set; } = default;
        public bool vannav { get; set; } = default;
        // 002 Fioklista rendezőoszlopai: a fiók azonosítója (a lista egy fiók bizonylatait rendezi, nem tölti semmi), és az áfa (bruttó - nettó)
        public string sfiokazon_strkonv { get; set; } = default;
        public decimal? mwst1 { get { return bizonylat_brutto - bizonylat_netto; } }
    }
}
