using System.Collections.Generic;

namespace grid.aotgui.cn
{
    /// <summary>
    /// A CIB MT940 olvasó (kontirdotnetplugin.mt940.Cibtxt, mt940cib.cs) szövegtáblája: név -> szöveg.
    /// A szövegek a beépített ikerolvasóból (Cibkiv, bankfileimport/MT940.cs) vagy a használatukból valók;
    /// amit sem fájl, sem az MT940 formátum nyilvános leírása nem mond meg, az ismeretlen: semmivel sem egyezik.
    /// </summary>
    internal static class ResourceLoader
    {
        // ismeretlen érték: szövegben nem fordul elő, így semmivel sem egyezik, semmit nem vág szét és nem vesz ki
        private const string ismeretlen = "\0";

        private static readonly Dictionary<string, string> tabla = new Dictionary<string, string>
        {
            { "MT940CIB6", ":" }, // Cibkiv (and Obmeto, Sberbank): a tag line starts with ':'
            { "MT940CIB7", @":(?'cmd'\d\d)(?'sub'\w)?:(?'text'.*)" }, // Cibkiv: the tag-line regex, read by group name
            { "MT940CIB8", "cmd" }, // Cibkiv
            { "MT940CIB9", "text" }, // Cibkiv
            { "MT940CIB10", "20" }, // MT940 field 20 (transaction reference), the one before 25; cmd holds two digits
            { "MT940CIB11", "25" }, // Cibkiv: account -> authorisation
            { "MT940CIB12", "28" }, // Cibkiv: statement number -> messageIndexTotal
            { "MT940CIB13", "60" }, // Cibkiv: opening balance
            { "MT940CIB14", "61" }, // Cibkiv: statement line
            { "MT940CIB15", "86" }, // Cibkiv: information to account owner
            { "MT940CIB16", "62" }, // Cibkiv: closing balance
            { "MT940CIB17", ismeretlen }, // unknown: the :86: separator before the account
            { "MT940CIB18", ismeretlen }, // unknown: the mark taken out of the partner name
            { "MT940CIB19", ismeretlen }, // unknown: the :86: separator after the account
            { "MT940CIB20", "#" }, // cibfsag(string) joins the kozlemeny pieces of a CIB text the same way
            { "MT940CIB21", "hu" }, // Cibkiv Elemkitolt
            { "MT940CIB22", @"(?'date'\d{6})((?'dead'\d{4}))?(?'credit_debit'C|D)?(?'fundscode'[A-Z]?)(?'amount'[\d,]+)(?'type'[A-Z][A-Za-z0-9]{3})?(?'reference'.*)" }, // Cibkiv Elemkitolt
            { "MT940CIB23", "credit_debit" }, // Cibkiv
            { "MT940CIB24", "date" }, // Cibkiv
            { "MT940CIB25", "yyMMdd" }, // Cibkiv
            { "MT940CIB26", "type" }, // the regex's transaction type (jellegstr -> BkTxCd.Domn.Cd)
            { "MT940CIB27", ismeretlen }, // unknown: CIB transaction code 1
            { "MT940CIB28", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB29", ismeretlen }, // unknown: code 2
            { "MT940CIB30", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB31", ismeretlen }, // unknown: code 3
            { "MT940CIB32", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB33", ismeretlen }, // unknown: code 4
            { "MT940CIB34", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB35", ismeretlen }, // unknown: code 5
            { "MT940CIB36", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB37", ismeretlen }, // unknown: code 6
            { "MT940CIB38", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB39", ismeretlen }, // unknown: code 7
            { "MT940CIB40", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB41", ismeretlen }, // unknown: code 8
            { "MT940CIB42", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB43", ismeretlen }, // unknown: code 9
            { "MT940CIB44", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB45", ismeretlen }, // unknown: code 10
            { "MT940CIB46", string.Empty }, // unknown: its text (not reached)
            { "MT940CIB47", "amount" }, // Cibkiv
            { "MT940CIB48", "D" }, // MT940: D (debit) -> terheles
            { "MT940CIB49", "D" }, // MT940: D -> negative
            { "Currency50", "hu" }, // Cibkiv Currency
            { "Currency51", @"(?'credit_debit'C|D)(?'date'\d{6})(?'currencyCode'[A-Z]{3})(?'amount'[\d,]+)" }, // Cibkiv Currency
            { "Currency52", "credit_debit" }, // Cibkiv Currency
            { "Currency53", "date" }, // Cibkiv Currency
            { "Currency54", "yyMMdd" }, // Cibkiv Currency
            { "Currency55", "currencyCode" }, // Cibkiv Currency
            { "Currency56", "amount" }, // Cibkiv Currency
            { "Currency57", "D" }, // MT940: a D (debit) balance is negative
        };

        public static string GetString(string nev)
        {
            string s;
            return tabla.TryGetValue(nev, out s) ? s : string.Empty;
        }
    }
}
