/*
 * Scores two texts word by word, entirely in the constructor. Szavak splits and lowercases each
 * text, and SzoHasonlosag rates every word pair. The best pairs are then taken greedily, each word
 * at most once, and averaged. Score is the only state kept.
 */
namespace WordsMatching
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Két szöveg (például két partnernév) hasonlósága szavanként: a szavak páronkénti hasonlósága
    /// (1 - szerkesztési távolság / hosszabb szó hossza), a legjobb párok mohó kiválasztásával, a több szót tartalmazó
    /// szöveg szavainak számára vetítve. Score 0 és 1 között; azonos szavak esetén 1.
    /// </summary>
    public class MatchsMaker
    {
        public float Score { get; private set; }

        public MatchsMaker(string string1, string string2)
        {
            string[] szavak1 = Szavak(string1);
            string[] szavak2 = Szavak(string2);
            // Null or separator-only input gives no words, so Score is 0 and no division by zero
            // happens.
            if (szavak1.Length == 0 || szavak2.Length == 0)
            {
                Score = 0;
                return;
            }

            var parok = new List<Tuple<float, int, int>>();
            for (int i = 0; i < szavak1.Length; i++)
                for (int j = 0; j < szavak2.Length; j++)
                    parok.Add(Tuple.Create(SzoHasonlosag(szavak1[i], szavak2[j]), i, j));

            var foglalt1 = new bool[szavak1.Length];
            var foglalt2 = new bool[szavak2.Length];
            float osszeg = 0;
            // OrderByDescending is stable, so ties keep i-then-j order. Example: "kiss peter"
            // against "peter kis" takes peter–peter (1), then kiss–kis (1 - 1/4 = 0.75), giving
            // 1.75 / 2 = 0.875.
            foreach (var par in parok.OrderByDescending(p => p.Item1))
            {
                if (foglalt1[par.Item2] || foglalt2[par.Item3]) continue;
                foglalt1[par.Item2] = true;
                foglalt2[par.Item3] = true;
                osszeg += par.Item1;
            }
            // Unmatched words of the longer text count as 0, so "kiss" against "kiss peter" gives
            // 1 / 2 = 0.5.
            Score = osszeg / Math.Max(szavak1.Length, szavak2.Length);
        }

        private static string[] Szavak(string s)
        {
            // The separators are the input's own non-letter, non-digit characters. With none, the
            // whole text is one word.
            return (s ?? string.Empty).ToLowerInvariant()
                .Split((s ?? string.Empty).Where(c => !char.IsLetterOrDigit(c)).Distinct().ToArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        private static float SzoHasonlosag(string a, string b)
        {
            int[,] d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
                for (int j = 1; j <= b.Length; j++)
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
            return 1f - (float)d[a.Length, b.Length] / Math.Max(a.Length, b.Length);
        }
    }
}
