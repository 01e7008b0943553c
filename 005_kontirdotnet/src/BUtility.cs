namespace kontirdotnet
{
    // A vevőkártya külső azonosítójából (partnerkulsoid.kulsoid) eltávolítandó jelölő (kontirdataprovider.VevokartyaMuv).
    // Értéke semmilyen fájlból nem olvasható ki; az üres szöveg a Replace-nek nem adható át, ezért olyan jel áll itt,
    // amely azonosítóban nem fordul elő: a csere így semmit sem vesz ki.
    internal static class BUtility
    {
        internal const string vkkopitulgyfelid = "\0";
    }
}
