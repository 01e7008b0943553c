/*
 * Holds one record as a plain, mutable set of auto-properties with no logic of its own. Callers
 * create it with the empty constructor and then assign members one at a time. Any member left
 * unset keeps its type's default value.
 */
using System;
using System.Windows;

namespace kontirdotnet
{
    public class kontirsav
    {
        /// <summary>
        /// The constructor assigns nothing. Every string starts as null, every nullable number or
        /// date starts as null, and the four non-nullable members start at zero.
        /// </summary>
        public kontirsav()
        {
            
        }
        /// <summary>
        /// This is not nullable, so an unset value reads as 0 and cannot be told apart from an
        /// explicit 0.
        /// </summary>
        public short idoszak_azonosito { get; set; }
        public int kulcs { get; set; }
        /// <summary>
        /// Nullable numeric and date members let a caller tell an absent value from a stored zero.
        /// </summary>
        public short? konyvtip { get; set; }
        public short? fiokkod { get; set; }
        public short? programkod { get; set; }
        public int? sorazonosito { get; set; }
        public DateTime? s05 { get; set; }
        public string s20 { get; set; }
        public string s25 { get; set; }
        public string s27 { get; set; }
        public string s30 { get; set; }
        public string s35 { get; set; }
        public string s40 { get; set; }
        public string s45 { get; set; }
        public string s50 { get; set; }
        public decimal? s55 { get; set; }
        public decimal? s60 { get; set; }
        public decimal? s65 { get; set; }
        public decimal? s70 { get; set; }
        public int? partnerid { get; set; }
        public DateTime? s85 { get; set; }
        public string s90 { get; set; }
        public string s95 { get; set; }
        public decimal? devertek { get; set; }
        public decimal? devafa { get; set; }
        public decimal? devnetto { get; set; }
        public decimal? kerekit { get; set; }
        public DateTime? afadat { get; set; }
        public decimal? arfolyam { get; set; }
        public string devarf { get; set; }
        public DateTime? fdat { get; set; }
        public string pbiz { get; set; }
        public string afabais { get; set; }
        public string hivjell { get; set; }
        public short? valos { get; set; }
        public int? kruserid { get; set; }
        public string sorszam { get; set; }
        public short? kipontoz { get; set; }
        /// <summary>
        /// Like kulcs, this is a non-nullable int that defaults to 0.
        /// </summary>
        public int bizonylatid { get; set; }
        public short? vegleges { get; set; }
        public DateTime? rogzdat { get; set; }
        public int? bankid { get; set; }
        public string devrovnev { get; set; }
        public int? afatipid { get; set; }
        public string afagyujt { get; set; }
        /// <summary>
        /// Unlike the other decimal members, this one is not nullable, so it reads as 0m when never
        /// assigned.
        /// </summary>
        public decimal kereszt { get; set; }
    }
}
