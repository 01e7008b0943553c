/*
 * Plain property bag with no validation. Unlike szamlatukor, hasznalt here is a non-nullable
 * short, so it defaults to 0 rather than null; afafokszam is a string and may be null.
 */
namespace kontirdotnet
{
    public class szamlatukornaplo
    {
        public short idoszak_azonosito { get; set; }
        public string fokszam { get; set; }
        public string oszlopnev { get; set; }
        public string idegen { get; set; }
        public short konyvelheto { get; set; }
        public short tartorkov { get; set; }
        public short afaoszlop { get; set; }
        public int afatipid { get; set; }
        public short afalehete { get; set; }
        public string afafokszam { get; set; }
        public short hasznalt { get; set; }
    }
}
