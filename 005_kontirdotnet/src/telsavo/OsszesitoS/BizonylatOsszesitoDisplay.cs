namespace kontirdotnet
{
    public class bizonylatdisplay : bizonylat
    {
        public string pnev { get; set; } = default;
        public decimal netto { get; set; } = default;
        public decimal brutto { get; set; } = default;
        public bool vannav { get; set; } = default;
    }
}
