namespace kontirdotnet
{
    /// <summary>
    /// A korosított lista CSV sorának első oszlopa, a kimutatás típusa (mint FeltoltListaCSV-ben)
    /// </summary>
    public static class XT
    {
        public const string HO = "VEVŐ";
        public const string HE = "SZÁLLÍTÓ";
    }
}
