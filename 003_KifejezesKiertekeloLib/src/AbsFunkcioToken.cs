/*
 * Evaluates the absolute value of its single argument and keeps the argument's type: ABS(-3) gives
 * integer 3 and ABS(-2.5) gives floating 2.5.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class AbsFunkcioToken : EgyParameteresFunkcioToken
    {
        public AbsFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek E = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                // Text, logical or any other argument type falls through to the exception below.
                if (E.ErtekTipus == EErtekTipus.EgeszErtek) //int
                    return NodeFeliratCsere(Ertek.UjEgeszErtek(Math.Abs(E.EgeszErtek)));
                else if (E.ErtekTipus == EErtekTipus.LebegopontosErtek) //double
                    return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Math.Abs(E.LebegopontosErtek)));
                else
                    throw new KifejezesException(this, "paramétere hibás érték tipusú (nem lehetséges).");
            }
        }
    }
}
