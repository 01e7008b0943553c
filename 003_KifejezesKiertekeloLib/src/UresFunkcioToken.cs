/*
 * Tests whether its single text argument is empty. It returns logical true for a zero-length text
 * and false otherwise, and any non-text argument raises an error.
 */
namespace KifejezesKiertekeloLib
{
    public class UresFunkcioToken : EgyParameteresFunkcioToken
    {
        public UresFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek E = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                if (E.ErtekTipus == EErtekTipus.SzovegErtek)
                    return NodeFeliratCsere(Ertek.UjLogikaiErtek(E.SzovegErtek.Length == 0));
                else
                    throw new KifejezesException(this, "paramétere hibás érték típus.");
            }
        }
    }
}
