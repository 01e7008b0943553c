using System;
using System.Linq;
namespace kontirdotnet
{
    public static class StringExtensions
    {
        /// <summary>
        /// Substringet biztonságosan visszaadja. Ha a kezdőponttól a szöveg végéig kevesebb
        /// karakter van, mint a length paraméter értéke, akkor ebben az esetben csak annyi karaktert ad vissza, amennyi
        /// a szöveg végéig megvan.
        /// Ha a string null, üres vagy csak szóközökből áll, akkor null a visszatérési érték
        /// </summary>
        /// <param name="text">Substringelendő szöveg</param>
        /// <param name="start">Substring kezdete (0-tól indul)</param>
        /// <param name="length">Substring hossza</param>
        /// <returns></returns>
        public static string SafeSubstring(this string text, int start, int length)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (text.Length <= start)
                return string.Empty;
            return text.Length - start <= length ? text.Substring(start) : text.Substring(start, length);
        }
        /// <summary>
        /// Első betűjét nagybetűssé teszi ha tartalma nem üres
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string UppercaseFirst(this String s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Vizsgálja, hogy a str paraméter tartalmazza-e a felsorolt értékek közül minden nem üres értéket
        /// </summary>
        /// <param name="str"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool ContainsAnyAnd(this String str, params String[] values)
        {
            bool result = true;
            if ((str != null) && (values.Length > 0))
                foreach (String s in values)
                    if (!string.IsNullOrEmpty(s))
                        result &= str.Contains(s);
            return result;
        }
        /// <summary>
        /// Kiveszi a felesleges karaktereket (pl szóközöket) a szövegből.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string AllTrim(this string s)
        {
            var result = string.Empty;
            foreach (var ch in s)
                if (!char.IsWhiteSpace(ch))
                    result += ch;
            return result;
        }

        /// <summary>
        /// A szöveget a megadott hosszra vágja, vagy ha rövidebb, balról kitölti a megadott hosszig.
        /// </summary>
        /// <param name="szam">Szám szövegként</param>
        /// <param name="hossz">Az eredmény hossza</param>
        /// <returns></returns>
        public static string strzero(this string szam, int hossz)
        {
            var result = szam.Trim();

            if (result.Length >= hossz) result = result.Substring(0, hossz);
            else
                result = replicate(result, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52978), hossz - result.Length) + result;
            return result;
        }
        /// <summary>
        /// Szövegként megadott számot egésszé alakít. Pl ha értéke "02", akkor számként 2, szintén ha "2", és 0, ha üres vagy nem csak számjegyből áll
        /// </summary>
        /// <param name="szam">Szám szövegként</param>
        /// <returns></returns>
        public static int strzeroreverse(this string szam)
        {
            var result = 0;
            var s = szam.Trim();
            var s2 = 1;
            var szamresz = 0;

            for (int i = s.Length - 1; i >= 0; i--)
            {
                if (Char.IsDigit(s[i]))
                {
                    szamresz += Convert.ToInt16(s[i].ToString()) * s2;
                    s2 *= 10;
                }
                else
                    result = -1;
            }
            if (result == -1) szamresz = 0;
            return szamresz;
        }

        public static string replicate(this String main, String ch, int numb)
        {
            var result = string.Empty;
            for (int i = 0; i < numb; i++)
                result += ch;
            return result;
        }

        public static String jobbra(this String s, int l)
        {
            String result;
            String sseg = "";
            if (s.Length < l)
                for (int i = 0; i < (l - s.Length); i++)
                    sseg += " ";
            result = sseg + s;
            return result;
        }
        public static String balra(this String s, int l)
        {
            String result;
            String sseg = "";
            if (s.Length < l)
                for (int i = 0; i < (l - s.Length); i++)
                    sseg += " ";
            result = s + sseg;
            return result;
        }
        public static int StrToIntDef(this string source, int def)
        {
            try
            {
                return Convert.ToInt32(source);
            }
            catch
            {
                return def;
            }
        }
        public static string XmlKarCsere(this String s)
        {
            string result;
            string ujs = "";
            for (int i = 0; i < s.Length; i++)
                switch (s[i])
                {
                    case '&': ujs += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263136); break;
                    case '<': ujs += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263150); break;
                    case '>': ujs += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263162); break;
                    case '\'': ujs += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263174); break;
                    case '"': ujs += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(263188); break;
                    default: ujs += s[i].ToString(); break;
                }
            result = ujs;
            return result;
        }
        public static string MindStringCsere(this string S, string mit, string mire)
        {
            if (!string.IsNullOrEmpty(mit) && !string.IsNullOrEmpty(mire) && mire.Contains(mit))
                return S.Replace(mit, mire);
            while (!string.IsNullOrEmpty(mit) && S.IndexOf(mit) >= 0)
                S = S.Replace(mit, mire);

            var result = S;
            return result;
        }

        public static int ToInteger(this string s)
        {
            int res = 0;
            int.TryParse(s, out res);
            return res;
        }
        /// <summary>
        /// Szövegből biztonságosan egész vizsgálatához
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsInteger(this string s)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^-?[0-9]+$");
            return r.Match(s).Success;
        }

        public static string Reverse(this string input)
        {
            var charArray = input.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
