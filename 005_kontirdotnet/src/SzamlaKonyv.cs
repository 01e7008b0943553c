namespace kontirdotnet
{
    // A számla befogadója (a vevő) felőli főkönyvi számok kérdése a strproc.Vevovagyszallito_e-nek (HivTextBox: vevői vagy szállítói hivatkozott bizonylatok).
    public static class SzamlaKonyv
    {
        public const string befogado = "vevo";
    }
}
