/*
 * Turns literal operands into value tokens: a run of digits with at most one '.' or ',' becomes an
 * integer or floating-point value, and text between matching ' or " quotes becomes a string value.
 * Ertelmezes acts only when an operand is expected. It tries the number reader first and then the
 * quoted-text reader. Both move the shared ref position past what they consumed, and each token
 * records the index where its text began.
 */
namespace KifejezesKiertekeloLib
{
    public class AlapErtekTokenErtelmezo : ITokenErtelmezo
    {
        public Token Ertelmezes(string Kifejezes, ref int Kezdopozicio, bool OperandusKell)
        {
            Token t;
            int kk = Kezdopozicio;
            if (!OperandusKell)
                return null;
            if ((t = _SzamErtelmezes(Kifejezes, ref Kezdopozicio))!=null)
                return t;
            // Puts the position back to the saved start so the quoted-text reader begins where the
            // number attempt began.
            Kezdopozicio = kk;
            if ((t = _SzovegErtelmezes(Kifejezes, ref Kezdopozicio))!=null)
                return t;
            return null;
        }

        private Token _SzamErtelmezes(string Kifejezes, ref int Kezdopozicio)
        {
            string Tartalom = "";
            int KezdopozicioKerdeses = Kezdopozicio;
            // Reads the character at the position without a bounds check, so the caller must pass
            // an index inside the string; anything other than a digit or separator is rejected
            // before the position moves.
            if (Kifejezes[Kezdopozicio] != '.' && Kifejezes[Kezdopozicio] != ','
                    && (Kifejezes[Kezdopozicio] < '0' || Kifejezes[Kezdopozicio] > '9'))
                return null;
            bool Tizedesjelutan = false;
            double Tizedes = 0.1;
            double Szam = 0;
            int Egesz = 0;
            // Accepts digits and at most one separator. Example: "3,25" builds Szam 3, then adds
            // 0.1*2 and 0.01*5 for 3.25 and returns a floating value; "42" has no separator and
            // returns integer 42 from Egesz. A lone "." gives a floating value of 0.
            while (Kezdopozicio < Kifejezes.Length &&
                    (Kifejezes[Kezdopozicio] >= '0' && Kifejezes[Kezdopozicio] <= '9' ||
                     !Tizedesjelutan && (Kifejezes[Kezdopozicio] == '.' || Kifejezes[Kezdopozicio] == ',')))
            {
                int Jegy;
                if (Kifejezes[Kezdopozicio] == '.' || Kifejezes[Kezdopozicio] == ',')
                {
                    Tizedesjelutan = true;
                }
                else
                {
                    Jegy = Kifejezes[Kezdopozicio] - '0';
                    if (Tizedesjelutan)
                    {
                        Szam += Tizedes * Jegy;
                        Tizedes /= 10;
                    }
                    else
                    {
                        Szam = Szam * 10 + Jegy;
                        Egesz = Egesz * 10 + Jegy;
                    }
                }
                Tartalom += Kifejezes[Kezdopozicio++];
            }
            if (Tizedesjelutan)
                return new ErtekToken(Tartalom, KezdopozicioKerdeses, Ertek.UjLebegopontosErtek(Szam));
            else
                return new ErtekToken(Tartalom, KezdopozicioKerdeses, Ertek.UjEgeszErtek(Egesz));
        }

        private Token _SzovegErtelmezes(string Kifejezes, ref int Kezdopozicio)
        {
            string Tartalom = "";
            int Kezdopozicioerolszol = Kezdopozicio;
            if (Kifejezes[Kezdopozicio] != '\'' && Kifejezes[Kezdopozicio] != '"')
                return null;
            // The opening quote also closes the text; inside it, two of that quote in a row stand
            // for one literal quote and are kept doubled in Tartalom.
            char LezaroJel = Kifejezes[Kezdopozicio];
            Kezdopozicio++;
            while (Kezdopozicio < Kifejezes.Length &&
                    (Kifejezes[Kezdopozicio] != LezaroJel ||
                    Kifejezes[Kezdopozicio] == LezaroJel &&
                     Kezdopozicio < Kifejezes.Length - 1 && Kifejezes[Kezdopozicio + 1] == LezaroJel))
                if (Kifejezes[Kezdopozicio] == LezaroJel)
                {
                    Tartalom += LezaroJel;
                    Tartalom += LezaroJel;
                    Kezdopozicio += 2;
                }
                else
                    Tartalom += Kifejezes[Kezdopozicio++];
            // Running off the end without a closing quote yields null.
            if (Kezdopozicio >= Kifejezes.Length || Kifejezes[Kezdopozicio] != LezaroJel)
                return null;
            else
                Kezdopozicio++;
            // The token text is the quoted source, while the value undoes the doubling: 'it''s'
            // has Tartalom it''s and value it's.
            return new ErtekToken(LezaroJel + Tartalom + LezaroJel, Kezdopozicioerolszol, Ertek.UjSzovegErtek(Tartalom.Replace(new string(LezaroJel, 2), LezaroJel.ToString())));
        }

        public int Prioritas { get { return 10; } }
    }
}
