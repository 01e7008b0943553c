/*
 * Returns the smallest argument. It scans left to right and replaces the running minimum only when
 * a later value is strictly smaller. An integer compared with a floating value is widened to
 * double, texts compare only with texts, and logical values cause an error.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class MinFunkcioToken : SokParameteresFunkcioToken
    {
        public MinFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek MinErtek = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                // Only the first value is tested for logical type here; later type mismatches are
                // caught by the else branch in the loop.
                if (MinErtek.ErtekTipus == EErtekTipus.LogikaiErtek)
                    throw new KifejezesException(this, "első értéke hibás érték típusú.");

                // With a single argument the loop body never runs and that argument is returned as
                // is.
                for (int i = 1; i < m_ZarojelezettErtekek.ErtekekSzama; i++)
                {
                    Ertek KovetkezoErtek = m_ZarojelezettErtekek.GetErtek(i).Erteke;

                    // The kept value retains its type, so MIN(1, 1.5) gives integer 1 and MIN(2,
                    // 1.5) gives floating 1.5. Equal values leave the earlier one in place.
                    if (MinErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                    {
                        if (MinErtek.EgeszErtek > KovetkezoErtek.EgeszErtek)
                            MinErtek = KovetkezoErtek;
                    }
                    else if (MinErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                    {
                        if (MinErtek.EgeszErtek > KovetkezoErtek.LebegopontosErtek)
                            MinErtek = KovetkezoErtek;
                    }
                    else if (MinErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                    {
                        if (MinErtek.LebegopontosErtek > KovetkezoErtek.EgeszErtek)
                            MinErtek = KovetkezoErtek;
                    }
                    else if (MinErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                    {
                        if (MinErtek.LebegopontosErtek > KovetkezoErtek.LebegopontosErtek)
                            MinErtek = KovetkezoErtek;
                    }
                    else if (MinErtek.ErtekTipus == EErtekTipus.SzovegErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.SzovegErtek)
                    {
                        // Text ordering uses String.CompareTo, which is culture-sensitive.
                        if (MinErtek.SzovegErtek.CompareTo(KovetkezoErtek.SzovegErtek) > 0)
                            MinErtek = KovetkezoErtek;
                    }
                    else
                        throw new KifejezesException(this, "paraméterei hibás értékkészletűek.");
                }

                return NodeFeliratCsere(MinErtek);
            }
        }
    }
}
