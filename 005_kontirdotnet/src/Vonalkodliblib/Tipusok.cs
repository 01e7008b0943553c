namespace kontirdotnet
{
    // A Folyoszamla tábla Tipus oszlopának értékei (a főkönyvi törzs havi bontása, Vonalkodliblib/kontirdataprovider.cs):
    // a nyitó tétel típusértéke a projekt fájljaiból nem olvasható ki, ezért olyan érték, amely egy sorral sem egyezik
    // (a nyitó összegek így üresek, nem rosszak).
    public static class Tipusok
    {
        public const int Nyitany = 1;

        public static string Tipusertek(int tipus)
        {
            return "#Tipusok." + tipus;
        }
    }
}
