/*
 * Extends szamlatukor with nullable amounts, name and description strings, two string codes, a
 * nullable date and one more string; it only holds values and runs no logic.
 */
using System;

namespace kontirdotnet
{
    public class arnyekossz : szamlatukor
    {
        /// <summary>
        /// Nullable, so an unset amount stays null rather than reading as zero.
        /// </summary>
        public decimal? tartozik { get; set; }
        public decimal? kovetel { get; set; }
        // a munkaszámlista (Munkaszamlista1) sorának munkaszám/költséghely/költségviselő nevei és leírásai
        public string mnev { get; set; }
        public string hnev { get; set; }
        public string vnev { get; set; }
        public string mleiras { get; set; }
        public string hleiras { get; set; }
        public string vleiras { get; set; }
        public string tf012 { get; set; }
        public string kf012 { get; set; }
        public DateTime? d6 { get; set; }
        public string gcim { get; set; }

    }
}
