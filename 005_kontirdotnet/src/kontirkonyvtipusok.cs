namespace kontirdotnet
{
    // A könyvek a konyvtip szerint (konyvel.xaml.cs strkonyvtip: 1 Pénztár, 2 Bank, 3 Vevő, 4 Szállító, 5 Vegyes, 6 Eszköz, 7 Nyitó).
    // bev: vevő (bevételi) könyv, kiad: szállító (kiadási) könyv, fokonyv: vegyes (főkönyvi) napló.
    // Az áfa-, számlatükör- és foglalási könyvnek nincs konyvtip-je: olyan értéket kapnak, amely egy tételen sem fordul elő.
    public enum kontirkonyvtipusok : short
    {
        penztar = 1,
        bev = 3,
        kiad = 4,
        fokonyv = 5,
        afa = -1,
        szamlatukor = -2,
        foglalas = -3
    }

    // A forint devizakódja (kontirsav.devrovnev), ahogy a könyvelés írja (konyvel.Kontirozas.cs: devrovnev = "HUF").
    public static class devkod
    {
        public const string ft = "HUF";
    }
}
