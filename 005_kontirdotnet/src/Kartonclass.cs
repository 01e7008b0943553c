/*
 * Carries one row of the ledger card listing as plain settable properties with no logic of their
 * own. The date and the amounts are nullable, so a row can leave them unset.
 */
using System;

namespace kontirdotnet
{
    public class Kartonclass
    {
        public int evho { get; set; }
        public DateTime? s05 { get; set; }
        public string s35 { get; set; }
        public string pbiz { get; set; }
        public int kulcs { get; set; }
        public string sorrend { get; set; }
        public string szamla { get; set; }
        // a karton sorrendjének kulcsai (kontirdataprovider.Kartonlista: sorrend 0 és 1)
        public string s16 { get; set; }
        public string szamla1 { get; set; }
        public string ellenszamla { get; set; }
        /// <summary>
        /// The amount fields (tartozik, kovetel and their e-suffixed pairs) are nullable, so a
        /// missing amount stays null rather than turning into zero.
        /// </summary>
        public decimal? tartozik { get; set; }
        public decimal? kovetel { get; set; }
        public decimal? tartozike { get; set; }
        public decimal? kovetele { get; set; }
        public string s45 { get; set; }
        public string megnev { get; set; }
        public string sorszam { get; set; }

        public int bizonylatid { get; set; }

        public string bizonylat_egyedi_azonosito { get; set; }
    }
}
