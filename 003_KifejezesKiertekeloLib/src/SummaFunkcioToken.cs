/*
 * Adds the arguments left to right into a running value that starts as the first argument. Two
 * integers add as an integer, and any mix with a floating value makes the sum floating from then
 * on. Texts are concatenated. Logical arguments, and text mixed with numbers, raise an error.
 */
namespace KifejezesKiertekeloLib
{
    public class SummaFunkcioToken : SokParameteresFunkcioToken
    {
        public SummaFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        { }

        public override Ertek Erteke
        {
            get
            {
                Ertek ElsoErtek = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                // A logical first value is rejected here; later logical values reach the else
                // branch below.
                if (ElsoErtek.ErtekTipus == EErtekTipus.LogikaiErtek)
                    throw new KifejezesException(this, "első értéke hibás érték típusú.");

                for (int i = 1; i < m_ZarojelezettErtekek.ErtekekSzama; i++)
                {
                    Ertek KovetkezoErtek = m_ZarojelezettErtekek.GetErtek(i).Erteke;

                    // Once the sum is floating it never returns to integer: SUMMA(1, 2.5, 3) goes
                    // 1 + 2.5 = 3.5, then 3.5 + 3 = 6.5. Texts join in argument order, so "ab" and
                    // "c" give "abc".
                    if (ElsoErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                        ElsoErtek = Ertek.UjEgeszErtek(ElsoErtek.EgeszErtek + KovetkezoErtek.EgeszErtek);
                    else if (ElsoErtek.ErtekTipus == EErtekTipus.EgeszErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                        ElsoErtek = Ertek.UjLebegopontosErtek(ElsoErtek.EgeszErtek + KovetkezoErtek.LebegopontosErtek);
                    else if (ElsoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.EgeszErtek)
                        ElsoErtek = Ertek.UjLebegopontosErtek(ElsoErtek.LebegopontosErtek + KovetkezoErtek.EgeszErtek);
                    else if (ElsoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.LebegopontosErtek)
                        ElsoErtek = Ertek.UjLebegopontosErtek(ElsoErtek.LebegopontosErtek + KovetkezoErtek.LebegopontosErtek);
                    else if (ElsoErtek.ErtekTipus == EErtekTipus.SzovegErtek && KovetkezoErtek.ErtekTipus == EErtekTipus.SzovegErtek)
                        ElsoErtek = Ertek.UjSzovegErtek(ElsoErtek.SzovegErtek + KovetkezoErtek.SzovegErtek);
                    else
                        throw new KifejezesException(this, "paraméterei hibás értékkészletűek.");
                }

                return NodeFeliratCsere(ElsoErtek);
            }
        }
    }
}
