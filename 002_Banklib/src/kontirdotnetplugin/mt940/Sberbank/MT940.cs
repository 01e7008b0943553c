/*
 * Reads a bank statement text file line by line and builds header fields, opening and closing
 * balances, and a list of transaction records. Lines starting with a colon are tagged fields. A
 * :61: tag starts a new transaction, held in elem, and later untagged lines or :NS: lines fill
 * that transaction's text fields through nskitolt. Elemkitolt adds each transaction's unsigned
 * amount to terheles (debits) or jovairas (credits) as it goes. Currency turns a balance line into
 * a date, currency code and signed amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace kontirdotnetplugin.mt940.Sberbank
{
    public class MT940
    {
        public string senderReference { get; set; }
        public string authorisation { get; set; }
        public string messageIndexTotal { get; set; }
        public Currency openingBalance { get; set; }
        public Currency closingBalance { get; set; }
        public string firmName { get; set; }
        public string id { get; set; }
        public List<navxmlimport.cibfsag> ls;
        
        /// <summary>
        /// Running totals of unsigned debit and credit amounts, filled by Elemkitolt as
        /// transactions are parsed.
        /// </summary>
        public decimal terheles { get; set; }
        public decimal jovairas { get; set; }

        /// <summary>
        /// The whole file is parsed in the constructor, so all properties and ls are complete once
        /// it returns.
        /// </summary>
        public MT940(String filename, Encoding enc)
        {
            ls = new List<navxmlimport.cibfsag>();
            StreamReader f = new StreamReader(filename, enc);
            String s="";
            terheles = 0;
            jovairas = 0;

            // Stays false until the first :60F: line, so untagged 86, 25 and 61 lines before it
            // are read as header data and ignored after it.
            bool afterBalance = false;
            using (f)
            while ((s = f.ReadLine()) != null)
            {
                if (s.StartsWith(":"))
                {
                    Match match = Regex.Match(s, @"^\:([0-9a-zA-Z]+)\:(.*)");
                    string name = match.Groups[1].Value;
                    string value = match.Groups[2].Value;
                    switch (name)
                    {
                        case "20":
                            senderReference = value;
                            break;
                        case "25":
                            // Only the first :25: value is kept; later ones are dropped.
                            if (authorisation == null) authorisation = value;
                            break;
                        case "28C":
                            messageIndexTotal = value;
                            break;
                        case "60F":
                            // Only the first opening balance is stored, but every :60F: still sets
                            // afterBalance.
                            if (openingBalance==null) openingBalance = new Currency(value);
                            afterBalance = true; 
                            break;
                        case "61":
                            // The previous transaction is committed only when the next :61:
                            // arrives; the last one is added after the loop.
                            if (elem!=null) ls.Add(elem);
                            elem = new navxmlimport.cibfsag();
                            Elemkitolt(value,elem); break;
                        case "NS":
                            if (elem!=null)
                            {
                                nskitolt(value, elem);

                            }
                            break;
                        case "62F":
                            closingBalance = new Currency(value); break;
                        default:
                            break;
                    }

                }
                else
                {
                    // The leading colon is optional here; a line with no "tag:" shape gets an
                    // empty name and falls to the default case.
                    Match match = Regex.Match(s, @"^\:?([0-9a-zA-Z]+)\:(.*)");
                    string name = match.Groups[1].Value;
                    string value = match.Groups[2].Value;
                    switch (name)
                    {
                        case "86":
                            if (!afterBalance) firmName = value;
                            break;
                        case "25":
                            if (!afterBalance) id = value;
                            break;
                        case "61":
                            // Header 61 lines are prepended, so the text read last ends up first
                            // in authorisation.
                            if (!afterBalance) authorisation = value+authorisation;
                            break;
                        case "27":
                            break;
                        case "28":
                            break;
                        default:
                            // Any other untagged line is treated as a continuation of the current
                            // transaction.
                            nskitolt(s, elem);

                            break;
                    }

                }
            }
            ls.Add(elem);
            // id ends up as the header 25 value followed by the combined authorisation text.
            id = id + authorisation;
        }

        private void nskitolt(String line, navxmlimport.cibfsag c)
        {
            Match match = Regex.Match(line, @"^\:?([0-9a-zA-Z]+)\:(.*)");
            string name = match.Groups[1].Value;
            string value = match.Groups[2].Value;
            // Blank lines and tag 86 are skipped, and lines arriving before the first :61: are
            // dropped by the null check below.
            if (String.IsNullOrWhiteSpace(line) || name=="86") return;
            if (c != null)
                switch (name)
                {
                    case "21":
                    case "22":
                    case "23":
                    case "24":
                    case "25":
                    case "26":
                    case "27":
                        // Tags 21 to 27 are joined with a bar, so "a" then "b" gives "a|b".
                        if (c.kozlemeny == null) c.kozlemeny = value;
                        else c.kozlemeny = c.kozlemeny + "|" + value;
                        break;
                    case "32":
                        c.partnernev = value;
                        break;
                    case "33":
                        // Tag 33 extends the partner name started by tag 32, and tag 39 likewise
                        // extends the bank account from tag 38.
                        c.partnernev += value;
                        break;
                    case "34":
                        c.megjegyzes = value;
                        break;
                    case "38":
                        c.bankszam = value;
                        break;
                    case "39":
                        c.bankszam += value;
                        break;
                    default:
                        break;
                }

        }
        /// <summary>
        /// The transaction currently being filled; it is null until the first :61: line.
        /// </summary>
        navxmlimport.cibfsag elem;
        private void Elemkitolt(string input, navxmlimport.cibfsag c)
        {
            CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag("hu-HU");
            // The lazy first group takes the text before the first slash. The greedy middle makes
            // ertnap and erk the last two slash-separated fields, so "D/x/y/yyMMdd/1234,56" gives
            // db "D" and erk "1234,56".
            Match match = Regex.Match(input, @"^(?<db>.*?)/.*/.*/(?<ertnap>.*?)/(?<erk>.*?)$");
            c.credit_debit = match.Groups["db"].Value;
            string ertekNapStr = match.Groups["ertnap"].Value;
            try
            {
                c.erteknap = DateTime.ParseExact(ertekNapStr, "yyMMdd", CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                // An unparseable value date falls back to today's date instead of aborting the
                // file.
                c.erteknap = DateTime.Today;
            }
            string erteksring = match.Groups["erk"].Value;
            // hu-HU uses a comma decimal separator, so "1234,56" parses as 1234.56.
            c.amount = decimal.Parse(erteksring,culture);

            // Any code other than "D" counts as a credit; the totals take the amount before it is
            // signed.
            if (c.credit_debit == "D") terheles += c.amount; else jovairas+= c.amount;

            // A debit of 100 adds 100 to terheles and leaves amount at -100.
            c.amount *= (c.credit_debit=="D"?-1:1);            
        }
    }
    public class Currency
    {
        private static CultureInfo culture;
        /// <summary>
        /// The culture is looked up once and shared by all instances.
        /// </summary>
        static Currency()
        {
            culture = CultureInfo.GetCultureInfoByIetfLanguageTag("hu-HU");

        }

        public DateTime date { get; set; }
        public string currencyCode { get; set; }
        public decimal amount { get; set; }
        public string credit_debit { get; set; }

        public Currency(string input)
        {
            // For "C", six digits, "HUF", "1000,00" the groups are db "C", the date digits, valnem
            // "HUF" and erk "1000,00", giving +1000.00; a "D" prefix gives -1000.00.
            Match match = Regex.Match(input, @"(?<db>.*?)(?<ertnap>\d{6,16})(?<nr>.*?)(?<valnem>[A-Z]{3,3})(?<erk>.*)");
            credit_debit = match.Groups["db"].Value;
            string ertekNapStr = match.Groups["ertnap"].Value;
            date = DateTime.ParseExact(ertekNapStr, "yyMMdd", CultureInfo.InvariantCulture);
            currencyCode = match.Groups["valnem"].Value;
            string erteksring = match.Groups["erk"].Value;
            amount = decimal.Parse(erteksring, culture);
            amount = amount*(credit_debit == "D" ? -1 : 1);
        }
    }
}
