/*
 * Data class with no logic. idoszak_azonosito is a short, and the rest are strings.
 */
namespace kontirdotnet
{
    public partial class atvezetes
    {
        public short idoszak_azonosito { get; set; }
        public string at01 { get; set; }
        public string at02 { get; set; }
        public string at03 { get; set; }
        public string megn { get; set; }
    }
}
