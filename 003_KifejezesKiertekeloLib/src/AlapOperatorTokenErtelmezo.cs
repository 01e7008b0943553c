/*
 * Recognises operator and punctuation tokens, choosing the set by whether an operand is expected
 * at the position. Where an operand is due, '-' is a unary minus, NEM a negation and '(' an
 * opening parenthesis. After an operand, the same '-' becomes subtraction, alongside the other
 * arithmetic, comparison and logical operators, ';' and ')'. Matched text is consumed by advancing
 * the ref position, and each token gets its start index.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class AlapOperatorTokenErtelmezo : ITokenErtelmezo
    {
        public Token Ertelmezes(String Kifejezes, ref int Kezdopozicio, bool OperandusKell)
        {
            if (OperandusKell)
            {
                // The postfix increment hands the token the start index and then moves past the
                // single character.
                if (Kifejezes[Kezdopozicio] == '-')
                    return new MinuszOperatorToken(Kezdopozicio++);
                // The length test keeps Substring inside the string, and ToUpper lets the keyword
                // match in any letter case.
                if (Kifejezes.Length >= Kezdopozicio + 3 && Kifejezes.Substring(Kezdopozicio, 3).ToUpper() == "NEM")
                {
                    Kezdopozicio += 3;
                    return new NemOperatorToken(Kezdopozicio - 3);
                }
                if (Kifejezes[Kezdopozicio] == '(')
                    return new NyitoZarojelOperatorToken(Kezdopozicio++);
            }
            else
            {
                if (Kifejezes[Kezdopozicio] == ';')
                    return new OperandusSzeparatorOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == ')')
                    return new CsukoZarojelOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '+')
                    return new OsszeadasOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '-')
                    return new KivonasOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '*')
                    return new SzorzasOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '/')
                    return new OsztasOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '%')
                    return new MaradekosOsztasOperatorToken(Kezdopozicio++);
                if (Kifejezes[Kezdopozicio] == '=')
                    return new EgyenloOperatorToken(Kezdopozicio++);
                // The two-character operators "<>" and "<=" are tested before the single '<';
                // otherwise only their '<' would be taken.
                if (Kifejezes.Length >= Kezdopozicio + 2 && Kifejezes.Substring(Kezdopozicio, 2) == "<>")
                {
                    Kezdopozicio += 2;
                    return new NemEgyenloOperatorToken(Kezdopozicio - 2);
                }
                if (Kifejezes.Length >= Kezdopozicio + 2 && Kifejezes.Substring(Kezdopozicio, 2) == "<=")
                {
                    Kezdopozicio += 2;
                    return new KisebbEgyenloOperatorToken(Kezdopozicio - 2);
                }
                if (Kifejezes[Kezdopozicio] == '<')
                    return new KisebbOperatorToken(Kezdopozicio++);
                // Likewise ">=" is checked ahead of '>'.
                if (Kifejezes.Length >= Kezdopozicio + 2 && Kifejezes.Substring(Kezdopozicio, 2) == ">=")
                {
                    Kezdopozicio += 2;
                    return new NagyobbEgyenloOperatorToken(Kezdopozicio - 2);
                }
                if (Kifejezes[Kezdopozicio] == '>')
                    return new NagyobbOperatorToken(Kezdopozicio++);
                // The word operators ÉS, VAGY and KIZÁRÓ are compared upper-cased, so lower-case
                // spellings match too; a word matches only when enough characters remain.
                if (Kifejezes.Length >= Kezdopozicio + 2 && Kifejezes.Substring(Kezdopozicio, 2).ToUpper() == "ÉS")
                {
                    Kezdopozicio += 2;
                    return new EsOperatorToken(Kezdopozicio - 2);
                }
                if (Kifejezes.Length >= Kezdopozicio + 4 && Kifejezes.Substring(Kezdopozicio, 4).ToUpper() == "VAGY")
                {
                    Kezdopozicio += 4;
                    return new VagyOperatorToken(Kezdopozicio - 4);
                }
                if (Kifejezes.Length >= Kezdopozicio + 6 && Kifejezes.Substring(Kezdopozicio, 6).ToUpper() == "KIZÁRÓ")
                {
                    Kezdopozicio += 6;
                    return new KizaroVagyOperatorToken(Kezdopozicio - 6);
                }
            }
            // With no match, the position is left unchanged and null is returned.
            return null;
        }

        public int Prioritas { get { return 30; } }
    }
}
