/*
 * Rounds the first argument, integer or floating, to the position given by the integer second
 * argument, which must lie in [-10, 10]. Both accepted branches build a floating value, so the
 * result is floating even for an integer input.
 */
using System;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Reprezentálja a KEREK funkciót.
    /// </summary>
    public class KerekFunkcioToken : FunkcioToken
    {
        public override int MinimumParameterSzam => 2;

        public override int MaximumParameterSzam => 2;

        public KerekFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        /// <summary>
        /// Kiszámítja a token reprezentálta matematikai kifejezés értékét.
        /// </summary>
        public override Ertek Erteke
        {
            get
            {
                Ertek AKerekitendo = m_ZarojelezettErtekek.GetErtek(0).Erteke;
                Ertek KerekitesPozicioja = m_ZarojelezettErtekek.GetErtek(1).Erteke;

                // The position is checked before the value, so a bad position is reported even
                // when the first argument also has a wrong type.
                if (KerekitesPozicioja.ErtekTipus != EErtekTipus.EgeszErtek ||
                    KerekitesPozicioja.EgeszErtek < -10 || KerekitesPozicioja.EgeszErtek > 10)
                    throw new KifejezesException(this, "a második paraméter hibás értéktípusú, vagy nem a [-10, 10] intervallumból való.");

                if (AKerekitendo.ErtekTipus == EErtekTipus.EgeszErtek)
                    return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Kerekites((double)AKerekitendo.EgeszErtek, KerekitesPozicioja.EgeszErtek)));
                else if (AKerekitendo.ErtekTipus == EErtekTipus.LebegopontosErtek)
                    return NodeFeliratCsere(Ertek.UjLebegopontosErtek(Kerekites(AKerekitendo.LebegopontosErtek, KerekitesPozicioja.EgeszErtek)));
                else
                    throw new KifejezesException(this, "az első paraméter hibás értéktípusú.");
            }
        }

        /// <summary>
        /// Kerekítés a megadott pozícióra; negatív pozíció a tizedesvesszőtől balra kerekít.
        /// </summary>
        private static double Kerekites(double Szam, int Pozicio)
        {
            // Math.Round here uses its default midpoint rule, which rounds halves to the even
            // neighbour.
            if (Pozicio >= 0)
                return Math.Round(Szam, Pozicio);

            // A negative position rounds to tens, hundreds and so on: for Kerekites(1234.5, -2)
            // the factor is 100, 12.345 rounds to 12, and 12 * 100 gives 1200.
            double Szorzo = Math.Pow(10, -Pozicio);
            return Math.Round(Szam / Szorzo) * Szorzo;
        }
    }
}
