namespace kontirdotnet
{
    // Az adózó adatai és a kivonat időszaka
    public class fszlaKivonatV0_16Torzsadatok
    {
        public string nev { get; set; }
        public string cim { get; set; }
        public string azonosito { get; set; }
        public fszlaKivonatV0_16Idoszak idoszak { get; set; }
    }
}
