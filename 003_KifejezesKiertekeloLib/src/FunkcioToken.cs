/*
 * Common base for function tokens used while the expression tree is built from a stack of
 * subtrees. A function takes the opening-parenthesis token on top of the stack as its argument
 * list and checks the argument count against the limits each subclass declares. It then pushes
 * itself back as the new subtree. Subclasses compute their result in Erteke from
 * m_ZarojelezettErtekek, so OperandusokBegyujtese must run before any evaluation. Rebuilding the
 * text, replacing subtrees and filling the tree view are all handed on to the parenthesis token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace KifejezesKiertekeloLib
{
    /// <summary>
    /// Absztrakt ős osztály minden funkciónak.
    /// </summary>
    public abstract class FunkcioToken : Token
    {
        /// <summary>
        /// Zárójelezett érték.
        /// </summary>
        protected NyitoZarojelOperatorToken m_ZarojelezettErtekek;

        public abstract int MinimumParameterSzam { get; }
        public abstract int MaximumParameterSzam { get; }

        /// <summary>
        /// Komplett kifejezés, a reprezentációhoz használjuk.
        /// </summary>
        public override string KomplettKifejezes => m_Szoveg + "(" + m_ZarojelezettErtekek.KomplettKifejezes;

        public FunkcioToken(string Nev, int TokenKezdoPozicio) : base()
        {
            m_TokenTipusa = ETokenTipus.Funkcio;
            m_Szoveg = Nev;
            m_KezdoPozicio = TokenKezdoPozicio;
        }   

        public override void OperandusokBegyujtese(Stack<Token> Reszfak)
        {
            if (Reszfak.Count < 1)
                throw new KifejezesException(this, "nincs operandus.");

            Token T = Reszfak.Pop();

            if (T.TokenTipusa != ETokenTipus.NyitoZarojel)
                throw new KifejezesException(this, "nincs nyitó zárójel.");

            m_ZarojelezettErtekek = (NyitoZarojelOperatorToken)T;

            if (m_ZarojelezettErtekek.ErtekekSzama < MinimumParameterSzam)
                throw new KifejezesException(this, "túl kevés paraméter van megadva.");

            if (m_ZarojelezettErtekek.ErtekekSzama > MaximumParameterSzam)
                throw new KifejezesException(this, "túl sok paraméter van megadva.");

            // Each argument gets a one-based label, so the first reads "A(z) 1. paraméter".
            // Subclasses may overwrite these labels after this base call.
            for (int i = 0; i < m_ZarojelezettErtekek.ErtekekSzama; i++)
                m_ZarojelezettErtekek.GetErtek(i).m_MagyarazoSzoveg = string.Format("A(z) {0}. paraméter", (i + 1));

            Reszfak.Push(this);
        }
        public override bool ReszfaCsere(Token EredetiReszfa, Token UjReszfa)
        {
            return m_ZarojelezettErtekek.ReszfaCsere(EredetiReszfa, UjReszfa);
        }

        public override void TreeViewFeltoltesGyerekek(TreeNode Node)
        {
            m_ZarojelezettErtekek.TreeViewFeltoltesGyerekek(Node);
        }
    }
}
