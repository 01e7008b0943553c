/*
 * Implements a three-argument conditional. The first argument must evaluate to a logical value,
 * and its truth decides whether the second or the third argument's value is returned. Only the
 * chosen branch is evaluated, so the other may hold any value type.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Reprezentálja a HA funkciót.
    /// </summary>
    public class HaFunkcioToken : FunkcioToken
    {
        public override int MinimumParameterSzam => 3;

        public override int MaximumParameterSzam => 3;

        public HaFunkcioToken(string Nev, int TokenKezdoPozicio) : base(Nev, TokenKezdoPozicio)
        {}

        public override Ertek Erteke
        {
            get
            {

                Ertek Logikai = m_ZarojelezettErtekek.GetErtek(0).Erteke;

                if (Logikai.ErtekTipus != EErtekTipus.LogikaiErtek)
                    throw new KifejezesException(this, "az első paraméter hibás értéktípusú.");

                if (Logikai.LogikaiErtek)
                    return NodeFeliratCsere(m_ZarojelezettErtekek.GetErtek(1).Erteke);
                else
                    return NodeFeliratCsere(m_ZarojelezettErtekek.GetErtek(2).Erteke);
            }
        }

        public override void OperandusokBegyujtese(Stack<Token> Reszfak)
        {
            // The base call must come first because it sets m_ZarojelezettErtekek and guarantees
            // exactly three arguments. Its generic labels are then replaced with condition,
            // true-part and false-part labels.
            base.OperandusokBegyujtese(Reszfak);

            m_ZarojelezettErtekek.GetErtek(0).m_MagyarazoSzoveg = string.Format("A feltétel logikai része");
            m_ZarojelezettErtekek.GetErtek(1).m_MagyarazoSzoveg = string.Format("A feltétel igaz része");
            m_ZarojelezettErtekek.GetErtek(2).m_MagyarazoSzoveg = string.Format("A feltétel hamis része");
        }
    }
}
