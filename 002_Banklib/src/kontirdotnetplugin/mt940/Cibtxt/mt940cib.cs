/*
 * Reads a text statement file line by line and turns its tagged lines into header fields, an
 * opening and a closing balance, and a list of transaction records. A line that starts with a
 * resource prefix is split by a resource regex into a tag and a value, and the tag picks the
 * handler. One tag starts a new record, which Elemkitolt fills and adds to two running totals.
 * Another tag adds partner details to the current record through nskitolt, and a third closes the
 * statement and flushes that record. The record being built lives in the private field elem
 * between lines, so the order of tags in the file decides which record a detail line belongs to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
namespace kontirdotnetplugin.mt940.Cibtxt
{
    /// <summary>
    /// The whole parse runs in the constructor, so an instance is either fully populated or the
    /// constructor has thrown; file, regex and number errors are not caught here.
    /// </summary>
    public class MT940
    {
        public string senderReference { get; set; }

        public string authorisation { get; set; }

        public string messageIndexTotal { get; set; }

        public Currency openingBalance { get; set; }

        public Currency closingBalance { get; set; }

        /// <summary>
        /// Finished transaction records, in file order. A record is added only when the next record
        /// starts or the closing tag arrives, so a record still open at end of file stays out of
        /// this list.
        /// </summary>
        public List<navxmlimport.cibfsag> ls;

        public string firmName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// Sum of the unsigned amounts of records whose indicator matched the resource string
        /// Elemkitolt compares against first; jovairas collects the amount of every other record.
        /// </summary>
        public decimal terheles { get; set; }

        public decimal jovairas { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MT940(string filename, Encoding enc)
        {
            // Created before reading, so the list is never null, even for a file with no tagged
            // lines.
            ls = new List<navxmlimport.cibfsag>();
            using (var sr = new StreamReader(filename, enc))
            {
                var line = "";

                terheles = decimal.Zero;
                jovairas = decimal.Zero;

                while ((line = sr.ReadLine()) != null)
                {

                    // Lines without the resource prefix are skipped entirely, so the regex below
                    // runs only on candidate lines.
                    if (line.StartsWith(grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "6")))
                    {
                        var match = Regex.Match(line, grid.aotgui.cn.ResourceLoader.GetString(

                            "MT940CIB" + "7"));
                        // A named group that did not take part in the match yields an empty Value
                        // rather than null.
                        var tag = match.Groups[grid.aotgui.cn.ResourceLoader.GetString(

                            "MT940CIB" + "8")].Value;
                        var value = match.Groups[grid.aotgui.cn.ResourceLoader.GetString(

                            "MT940CIB" + "9")].Value;
                        if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "10"))
                        {
                            id = value;
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "11"))
                        {
                            authorisation = value;
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "12"))
                        {
                            messageIndexTotal = value;
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "13"))
                        {
                            // Only the first opening balance is kept and later ones are ignored,
                            // whereas closingBalance is overwritten each time, so the last one
                            // wins.
                            if (openingBalance == null) openingBalance = new Currency(value);
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "14"))
                        {
                            // Starting a record flushes the previous one, so ls grows by one each
                            // time a new record begins after the first.
                            if (elem != null) ls.Add(elem);
                            elem = new navxmlimport.cibfsag();
                            Elemkitolt(value, elem);
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "15"))
                        {
                            // Detail lines that arrive before any record, or after the closing tag
                            // has reset elem, are dropped.
                            if (elem != null)
                            {

                                nskitolt(value, elem);
                            }
                        }
                        else if (tag == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "16"))
                        {
                            closingBalance = new Currency(value);
                            if (elem != null) ls.Add(elem);
                            // Clearing elem keeps the flushed record from being added a second
                            // time when the next record tag arrives.
                            elem = null;
                        }
                    }
                }
            }

            // Runs after the reader is closed. String concatenation treats null as empty, so id
            // "A1" and authorisation "B2" give "A1B2", and a missing id leaves just the
            // authorisation.
            id += authorisation;
        }

        /// <summary>
        /// Splits a detail value into partner name, account and note text. If the first split
        /// yields fewer than two parts, nothing is set, and only the first two parts of that split
        /// are read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void nskitolt(string line, navxmlimport.cibfsag c)
        {

            var sub1kotos = line.Split(new string[] { grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "17") }, StringSplitOptions.None);

            if (sub1kotos.Length > 1)
            {

                sub1kotos[0] = sub1kotos[0].Replace(grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "18"), string.Empty);
                if (!string.IsNullOrWhiteSpace(sub1kotos[0])) c.partnernev = sub1kotos[0];

                // With separators S1 and S2, the value "NS1AS2xS2S2y" first gives "N" and
                // "AS2xS2S2y", then "A", "x", "" and "y". That sets bankszam to "A" and joins "x"
                // and "y" into kozlemeny, skipping the blank part.
                var sub2kotos = sub1kotos[1].Split(new string[] { grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "19") }, StringSplitOptions.None);
                if (sub2kotos.Length > 1)
                {
                    if (!string.IsNullOrWhiteSpace(sub2kotos[0])) c.bankszam = sub2kotos[0];

                    for (var i = 1; i < sub2kotos.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(sub2kotos[i]))
                        {
                            // Because kozlemeny is appended to rather than replaced, several
                            // detail lines for one record build up into one note.
                            if (c.kozlemeny == null) c.kozlemeny = sub2kotos[i];
                            else c.kozlemeny += grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "20") + sub2kotos[i];
                        }
                    }
                }
            }
        }

        private navxmlimport.cibfsag elem;

        /// <summary>
        /// Fills a record from the record-start value using named regex groups. DateTime.ParseExact
        /// and decimal.Parse throw on empty or malformed groups, which aborts the whole
        /// constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Elemkitolt(string input, navxmlimport.cibfsag c)
        {
            var currency = CultureInfo.GetCultureInfoByIetfLanguageTag(grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "21"));
            var match = Regex.Match(input, grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "22"));
            c.credit_debit = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "23")].Value;

            string sdate = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "24")].Value;
            c.erteknap = DateTime.ParseExact(sdate, grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "25"), CultureInfo.InvariantCulture);

            c.jellegstr = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "26")].Value;
            // Each code is compared in turn; if several comparisons match, the last assignment
            // wins, and an unlisted code leaves megjegyzes unchanged.
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "27")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "28");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "29")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "30");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "31")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "32");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "33")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "34");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "35")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "36");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "37")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "38");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "39")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "40");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "41")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "42");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "43")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "44");
            if (c.jellegstr == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "45")) c.megjegyzes = grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "46");

            string samount = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "47")].Value;
            c.amount = decimal.Parse(samount, currency);
            // Both totals take the amount before the sign is applied. A parsed 1500 counted into
            // terheles stays 1500 there, even if the stored amount later becomes -1500.
            if (c.credit_debit == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "48")) terheles += c.amount;
            else jovairas += c.amount;
            // The sign comes from comparing the indicator with a resource string; on a match the
            // stored amount is negated.
            c.amount *= (c.credit_debit == grid.aotgui.cn.ResourceLoader.GetString("MT940CIB" + "49") ? -1 : 1);
        }
    }

    public class Currency
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Currency()
        {
            // Runs once per process, so every Currency instance shares the same culture for
            // parsing amounts.
            Currency.culture = CultureInfo.GetCultureInfoByIetfLanguageTag(grid.aotgui.cn.ResourceLoader.GetString("Currency" + "50"));
        }

        private static CultureInfo culture;

        public DateTime date { get; set; }

        public string currencyCode { get; set; }

        public decimal amount { get; set; }

        public string credit_debit { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Currency(string input)
        {
            var match = Regex.Match(input, grid.aotgui.cn.ResourceLoader.GetString("Currency" + "51"));
            credit_debit = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("Currency" + "52")].Value;

            string sdate = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("Currency" + "53")].Value;
            date = DateTime.ParseExact(sdate, grid.aotgui.cn.ResourceLoader.GetString("Currency" + "54"), CultureInfo.InvariantCulture);

            currencyCode = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("Currency" + "55")].Value;

            string samount = match.Groups[grid.aotgui.cn.ResourceLoader.GetString("Currency" + "56")].Value;
            amount = decimal.Parse(samount, culture);
            amount *= (credit_debit == grid.aotgui.cn.ResourceLoader.GetString("Currency" + "57") ? -1 : 1);
        }
    }
}
