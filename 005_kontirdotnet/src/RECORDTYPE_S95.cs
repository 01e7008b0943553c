namespace kontirdotnet
{
    // Az eszköz-tételek kontirsav.s95 kódjai (AmortizacioLinearis). Az értékek a kontirdataprovider.AmortizacioKivezetes.cs tételszámlálásából
    // (tip 0: bruttó érték, 1: écs, 2: terv feletti, 3: könyv szerinti érték) valók, ugyanazzal az előjellel, ahogy a
    // könyv szerinti érték (tip 3) és az AmortizacioLinearis 'bev' összege veszi őket.
    // A ...pl változatoknak sehol nincs kódja: olyan jelet kapnak, amely egy tételen sem fordul elő.
    public static class RECORDTYPE_S95
    {
        public const string BevET = "100001,18;";
        public const string KiadET = "130000,18;";
        public const string BevECS = "130024,18;";
        public const string KiadECS = "130030,18;";
        public const string BevFIN = "150728,18;";
        public const string KiadFIN = "150722,18;";
        public const string KiadETpl = "-";
        public const string KiadFINpl = "-";
    }
}
