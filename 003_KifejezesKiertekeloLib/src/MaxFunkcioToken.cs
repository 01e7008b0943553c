/*
 * Returns the largest argument. It scans left to right and replaces the running maximum only when
 * the next value is strictly larger. Integers and floating values may be mixed, texts are compared
 * only with texts, and logical values are rejected.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class MaxFunkcioToken : SokParameteresFunkcioToken
    {
        public MaxFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek MaxErtek = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                // Only the first value is checked here. A later logical value, or text mixed with
                // numbers, falls through to the final exception in the loop.
                if (MaxErtek.ErtekTipus == EErtekTipus.LogikaiErtek)
                    throw new KifejezesException(this, "első értéke hibás érték típusú.");

                // When only one argument exists, the loop body never runs and that argument is
                // returned unchanged.
                for (int i = 1; i < m_ZarojelezettErtekek.ErtekekSzama; i++)
                {
                    Ertek KovetkezoErtek = m_ZarojelezettErtekek.GetErtek(i).Erteke;

                    // The winner keeps its own type, so MAX(4, 3.5) returns integer 4 while MAX(2,
                    // 3.5) returns floating 3.5. On a tie the earlier value stays.
                    if (MaxErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                    {
                        if (MaxErtek.EgeszErtek < KovetkezoErtek.EgeszErtek)
                            MaxErtek = KovetkezoErtek; // int int
                    }
                    else if (MaxErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                    {
                        if (MaxErtek.EgeszErtek < KovetkezoErtek.LebegopontosErtek)
                            MaxErtek = KovetkezoErtek; //int double
                    }
                    else if (MaxErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                    {
                        if (MaxErtek.LebegopontosErtek < KovetkezoErtek.EgeszErtek)
                            MaxErtek = KovetkezoErtek; // double int
                    }
                    else if (MaxErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                    {
                        if (MaxErtek.LebegopontosErtek < KovetkezoErtek.LebegopontosErtek)
                            MaxErtek = KovetkezoErtek; // double double
                    }
                    else if (MaxErtek.ErtekTipus == EErtekTipus.SzovegErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.SzovegErtek)
                    {
                        // String.CompareTo compares using the current culture, so the text
                        // ordering can depend on system settings.
                        if (MaxErtek.SzovegErtek.CompareTo(KovetkezoErtek.SzovegErtek) < 0)
                            MaxErtek = KovetkezoErtek; // string string
                    }
                    else
                        throw new KifejezesException(this, "paraméterei hibás értékkészletűek.");
                }

                return NodeFeliratCsere(MaxErtek);
            }
        }
    }
}
