/*
 * Maps a name to a new function token that keeps the name as written and its start position,
 * matching case-insensitively by upper-casing it first; a name that matches no case yields null.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class AlapFunkcioTokenErtelmezo : NevAlapuTokenErtelmezo
    {
        public override Token NevErtekeles(string Nev, int Kezdopozicio)
        {
            // ToUpper uses the current culture, so for example "összeg" becomes "ÖSSZEG" and
            // matches.
            switch (Nev.ToUpper())
            {
                case "HA":
                    return new HaFunkcioToken(Nev, Kezdopozicio);
                case "ÖSSZEG":
                    return new SummaFunkcioToken(Nev, Kezdopozicio);
                case "MAX":
                    return new MaxFunkcioToken(Nev, Kezdopozicio);
                case "MIN":
                    return new MinFunkcioToken(Nev, Kezdopozicio);
                case "ABS":
                    return new AbsFunkcioToken(Nev, Kezdopozicio);
                // Both names produce the same UresFunkcioToken.
                case "SETNULLPTR":
                case "ÜRESHEZ":
                    return new UresFunkcioToken(Nev, Kezdopozicio);
                case "KEREK":
                    return new KerekFunkcioToken(Nev, Kezdopozicio);
                case "CHR":
                    return new ChrFunkcioToken(Nev, Kezdopozicio);
                default:
                    return null;
            }
        }
    }
}
