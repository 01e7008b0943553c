namespace kontirdotnet
{
    public class kontirsavdisplay : kontirsav
    {
        public string pnev { get; set; } = default;
        public string euadoszam { get; set; } = default;
        public decimal netto { get; set; } = default;
        public decimal brutto { get; set; } = default;
        public string veglegesdispl { get; set; } = default;
        public string konyvtipdispl { get; set; } = default;
        public int bizonylatid_new { get; set; } = default;
        public bool fakell { get; set; } = default;
        public short srsz { get; set; } = default;
        public string tart { get; set; } = default;
        public string kov { get; set; } = default;
        public string jelleg { get; set; } = default;
        public string fvan { get; set; } = default;
        public int fc { get; set; } = default;
        public string bizonylat_egyedi_azonosito { get; set; } = default;
        // 002 Fioklista: a Penztarvagybank_e kérdése (mirevagykivancsi) a sor számlájára; a klón nem tölti (mező: az SqlQuery nem vár rá oszlopot):
        // a bank könyv (2) devizás oszlopaihoz a deviza bank kérdése
        public string penztaradat = "devizabank";
        public void Alapraallit()
        {
        }
        public System.DateTime deldat { get; set; } = default;
    }

}
