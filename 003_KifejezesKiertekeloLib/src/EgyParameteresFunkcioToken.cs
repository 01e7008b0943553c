namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Absztrakt ős osztály minden olyan funkciónak, amelynek pontosan 1 paramétere van.
    /// </summary>
    public abstract class EgyParameteresFunkcioToken : FunkcioToken
    {
        public override int MinimumParameterSzam => 1;

        public override int MaximumParameterSzam => 1;

        public EgyParameteresFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }
    }
}
