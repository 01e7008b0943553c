/*
 * Error raised while building or evaluating an expression; it carries the token where the problem
 * arose and a Hungarian message exposed as Uzenet.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class KifejezesException : Exception
    {
        private Token m_Token;
        private string m_Uzenet;

        public KifejezesException(Token T, string Uzenet)
        {
            m_Token = T;
            m_Uzenet = Uzenet;
        }

        public Token Token
        {
            get { return m_Token; }
        }

        public string Uzenet
        {
            get { return m_Uzenet; }
        }
    }
}
