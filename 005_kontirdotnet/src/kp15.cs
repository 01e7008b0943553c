namespace kontirdotnet
{
    // A 15-ös készpénzlista tételtípusai (kontirdataprovider.Keszpenzlista.cs): a bevétel és a kiadás
    // teteltipus_azonosito értéke a projekt fájljaiból nem olvasható ki, ezért olyan érték áll itt,
    // amely egyetlen sorral sem egyezik (a két oszlop így 0-t ír, nem rossz összeget).
    public static class kp15
    {
        public const string Bevetel = "#kp15.Bevetel";
        public const string Kiadas = "#kp15.Kiadas";
    }
}
