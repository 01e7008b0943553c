/*
 * Turns IGAZ or TRUE into a value token holding logical true, and HAMIS or FALSE into one holding
 * false, in any letter case; other names yield null.
 */
using System;

namespace KifejezesKiertekeloLib
{
    public class AlapLogikaiErtekErtelmezo : NevAlapuTokenErtelmezo
    {
        override public Token NevErtekeles(string Nev, int Kezdopozicio)
        {
            if (Nev.ToUpper() == "IGAZ" || Nev.ToUpper() == "TRUE")
                return new ErtekToken(Nev, Kezdopozicio, Ertek.UjLogikaiErtek(true));
            else if (Nev.ToUpper() == "HAMIS" || Nev.ToUpper() == "FALSE")
                return new ErtekToken(Nev, Kezdopozicio, Ertek.UjLogikaiErtek(false));
            else
                return null;
        }

        /// <summary>
        /// The priority is the constant 10, whatever the name.
        /// </summary>
        override public int Prioritas { get { return 10; }}
    }
}
