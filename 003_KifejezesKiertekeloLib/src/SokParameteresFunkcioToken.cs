using System;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Absztrakt ős osztály minden olyan funkciónak, amelynek 1 vagy több paramétere van.
    /// </summary>
    public abstract class SokParameteresFunkcioToken : FunkcioToken
    {
        public override int MinimumParameterSzam => 1;

        public override int MaximumParameterSzam => Int32.MaxValue;

        public SokParameteresFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }
    }
}
