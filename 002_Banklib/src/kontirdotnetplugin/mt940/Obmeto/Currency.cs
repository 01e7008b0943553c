/*
 * Parses one statement field into a date, a currency code and an amount signed by its debit or
 * credit mark.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace kontirdotnetplugin.mt940.Obmeto
{
    public class Currency
    {
        public DateTime date { get; set; }
        public string currencyCode { get; set; }
        public decimal amount { get; set; }
        public string credit_debit { get; set; }

        static CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag("hu-HU");

        public Currency(string input)
        {
            // For "C230131EUR1234,56" the groups give C, 230131, EUR and 1234,56; with no match
            // the groups are empty and ParseExact throws.
            Match m = Regex.Match(input, @"(.)(\d{6})([^\d]{3})(\d+,\d+)");
            credit_debit = m.Groups[1].Value;
            var datum = m.Groups[2].Value;
            date = DateTime.ParseExact(datum, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            currencyCode = m.Groups[3].Value;
            var val = m.Groups[4].Value;
            // Hungarian culture reads the comma as the decimal separator.
            amount = decimal.Parse(val, culture);

            amount *= credit_debit == "D" ? -1 : 1;
        }
    }
}
