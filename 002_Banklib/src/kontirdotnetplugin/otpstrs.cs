/*
 * Converts between entity strings and single characters: Csere replaces each entity listed in
 * otpchange with its paired string, and E1KarCsere turns six specific characters into entity
 * strings.
 */
using System;

namespace kontirdotnetplugin
{
    static public class otpstrs
    {
        /// <summary>
        /// Each row holds an entity in column 0 and its replacement in column 1, and the rows are
        /// applied top to bottom.
        /// </summary>
        static public string[,] otpchange = new string[,] {
            { "&lt;" , "<" },
            { "&#xE1;" , "‡" },
            { "&#xE9;" , "Ž" },
            { "&#x151;" , "š" },
            { "&#xED;" , "¡" },
            { "&#xF3;" , "ú" },
            { "&#xF6;" , "œ" },
            { "&#x153;" , "ò" },
            { "&#xFA;" , "˜" },
            { "&#xFC;" , "ü" },
            { "&#x171;" , "ˆ" },
            { "&#xC1;" , "µ" },
            { "&#xC9;" , "å" },
        };
        static public string Csere(string xmlstr)
        {
            string w = xmlstr;
            // The bound 13 equals the current row count, so a new row is applied only if this
            // number is raised too.
            for (int i = 0; i < 13; i++)
            {
                // For example, "a&#xE9;b" becomes "aŽb".
                w = w.Replace(otpchange[i, 0], otpchange[i, 1]);
            }
            return w;
        }
        static public string E1KarCsere(string s)
        {
            string w;
            int i;
            string g = "";
            // Empty input returns an empty string, and null input throws at s.Length.
            for (i = 0; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case '‡':
                        g +="&#xE1;";
                        break;
                    case 'Ž':
                        g +="&#xE9;";
                        break;
                    case 'š':
                        g +="&#x151;";
                        break;
                    case 'ś':
                        g +="&#xF3;";
                        break;
                    case 'ç':
                        g +="&#xFC;";
                        break;
                    case '†':
                        g +="&#xFA;";
                        break;
                    // Any character without a case is copied unchanged.
                    default:
                        g +=s[i];
                        break;
                }
            }
            w = g;
            return w;
        }
    }
}
