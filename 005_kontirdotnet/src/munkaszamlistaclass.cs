/*
 * Holds one row of a list as plain settable properties: names and descriptions, integer codes, a
 * short type value, strings, nullable dates and a nullable amount; it runs no logic, so callers
 * fill and read it directly.
 */
using System;

namespace kontirdotnet
{
    public class munkaszamlistaclass
    {
        public String mnev { get; set; }
        public String khnev { get; set; }
        public String kvnev { get; set; }
        public String mleiras { get; set; }
        public String khleiras { get; set; }
        public String kvleiras { get; set; }
        /// <summary>
        /// The integer codes are not nullable, so an absent code reads as 0, unlike the nullable
        /// dates and ertek.
        /// </summary>
        public int m01 { get; set; }
        public int kh_kod { get; set; }
        public int kv_kod { get; set; }
        public Int16 konyvtip { get; set; }
        public DateTime? s05 { get; set; }
        public String t { get; set; }
        public String k { get; set; }
        public String s45 { get; set; }
        public String s50 { get; set; }
        public int partnerid { get; set; }
        public string bsz { get; set; }
        public decimal? ertek { get; set; }
        public String sorszam { get; set; }
        public DateTime? afadat { get; set; }
        // a sor főkönyvi száma (f00 típus, f01 szám, f02 megnevezés): a munkaszámlista főkönyvi bontása olvassa
        public String f00 { get; set; }
        public String f01 { get; set; }
        public String f02 { get; set; }




    }
}
