namespace kontirdotnet
{
    // Egy összesítő sor: felirata és összege (" Ft" végződéssel érkezik)
    public class fszlaKivonatV0_16Osszeg
    {
        public string szoveg { get; set; }
        public string osszeg { get; set; }
    }
}
