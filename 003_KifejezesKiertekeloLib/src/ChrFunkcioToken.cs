/*
 * Turns one integer argument into a one-character text whose character code equals that integer,
 * so CHR(65) yields a single character with code 65.
 */
namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// CHR függvény megvalósítása.
    /// </summary>
    public class ChrFunkcioToken : EgyParameteresFunkcioToken
    {
        public ChrFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek E = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                if (E.ErtekTipus != EErtekTipus.EgeszErtek)
                    throw new KifejezesException(this, "paramétere hibás érték típusú, nem egész érték.");

                // Only codes 0 through 255 pass, so 256 or any negative number raises an error.
                if (E.EgeszErtek < 0 || E.EgeszErtek > 255)
                    throw new KifejezesException(this, "paramétere nem a [0, 256) intervallumból való.");

                string Szoveg = "";
                Szoveg += (char)E.EgeszErtek;

                return NodeFeliratCsere(Ertek.UjSzovegErtek(Szoveg));
            }
        }
    }
}
