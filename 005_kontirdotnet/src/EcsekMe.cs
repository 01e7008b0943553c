namespace kontirdotnet
{
    // Az eszköz mozgásainak kontirsav.s95 kódjai, amelyek után a korábbi mozgás nem törölhető (KontirsavTorolheto, programkod 600).
    // A növekedés kódja a bruttó érték növelése (RECORDTYPE_S95.BevET, a kontirdataprovider.AmortizacioKivezetes.cs tételszámlálásából).
    // A nyitó értékek az eszköz rekordján állnak (eszknyitobrutto, eszknyitoecsszt), nem kontirsav soron; a rész-kiegyenlítésnek
    // és a végső elszámolásnak sehol nincs kódja: ezek olyan jelet kapnak, amely egy tételen sem fordul elő.
    public static class EcsekMe
    {
        public const string NyitoMozgastipus = "-";
        public const string MozgaseszkozNovekedes = RECORDTYPE_S95.BevET;
        public const string ReszKiegyenlites = "-";
        public const string VegsoElszamolas = "-";
    }
}
