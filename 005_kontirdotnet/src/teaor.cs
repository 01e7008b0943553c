/*
 * Plain data holders with public get/set auto-properties and no behavior; nothing validates
 * values, so unset strings are null, unset numbers are zero, and nullable members can stay null.
 */
using System;
using System.Windows.Controls;
using System.Data.SqlClient;
namespace kontirdotnet
{
    public class imkepletek
    {
            public int kepletid { get; set; }
            public string sorazonosito { get; set; }
            public short oszlopazonosito { get; set; }
            public short oszlopszam { get; set; }
            /// <summary>
            /// oszlopazonosito and oszlopszam read 0 when unset, but keplettip and focsoport are
            /// short? and can be null, so code reading them must tell null apart from 0.
            /// </summary>
            public short? keplettip { get; set; }
            public short? focsoport { get; set; }
            public string keplet { get; set; }
    }
    public class imkombinacio
    {
            public string kombinaciokod { get; set; }
            public string immerleg { get; set; }
            public string imeredmeny { get; set; }
            /// <summary>
            /// imkezdo and imzaro are both nullable and nothing here checks their order, so either
            /// end can be missing or they can be reversed.
            /// </summary>
            public DateTime? imkezdo { get; set; }
            public DateTime? imzaro { get; set; }
            public string imjogszabaly { get; set; }
            public string imvalltip { get; set; }
            public string imtipus { get; set; }
            public string immerlegtag { get; set; }
            public string immerlegvalt { get; set; }
            public string imeredmtag { get; set; }
            public string imeredmvalt { get; set; }
            public short? immerlegoszlop { get; set; }
            public short? imeredmoszlop { get; set; }
            /// <summary>
            /// Unlike the other dates in this class, imverzio is non-nullable and reads
            /// DateTime.MinValue if never assigned.
            /// </summary>
            public DateTime imverzio { get; set; }
    }
    public class kapcsf
    {
        public int partnerid { get; set; }
        public string s35 { get; set; }
        public string s35_1 { get; set; }
        public string mgj { get; set; }
        /// <summary>
        /// alap and afa are decimal, so sums stay exact in base ten, and both default to 0.
        /// </summary>
        public decimal alap { get; set; }
        public decimal afa { get; set; }
    }
    #region kapis
    public class kapr
    {
        public short idoszak_azonosito { get; set; }
        public short tip { get; set; }
        public int tkey { get; set; }
        public string megn { get; set; }
        public string fszam { get; set; }
    }
    #endregion
    #region kateg
    public class kategoria
    {
        public int kategoriaid { get; set; }
        public string kategorianev { get; set; }
        /// <summary>
        /// kategoria_szulo and kattip are nullable while kategoriaid is not, so for these two null
        /// differs from 0.
        /// </summary>
        public int? kategoria_szulo { get; set; }
        public short? kattip { get; set; }
    }
    #endregion
    #region kexfej
    public class kexfej
    {
        public int kexfejid { get; set; }
        public string kexfejkod { get; set; }
        public string megnevezes { get; set; }
        public string exc_sablonnev { get; set; }
        public short? exc_ev { get; set; }
        public DateTime? exc_verzio { get; set; }
    }
    #endregion
}
