/*
 * Reads an MT940-style statement file line by line into header fields, a list of cibfsagkiv
 * transactions, and unsigned debit and credit totals. Each line starting with a colon is split
 * into a two-digit tag and its content. A 61 tag starts a new transaction, which Elemkitolt
 * parses. The 86 tag and any following untagged lines are gathered in elemstring, and nskitolt
 * parses that text only when the next 61 or a 62 arrives. A transaction reaches ls only at that
 * point, so the tag order 61, 86, then 62 decides what gets stored. Balance fields are parsed by
 * Currency.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace kontirdotnetplugin.mt940.Cibkiv
{
    public class MT940
    {
        /// <summary>
        /// Transactions in file order. An entry is appended only when the next 61 tag or a 62 tag
        /// closes it.
        /// </summary>
        public List<navxmlimport.cibfsagkiv> ls = new List<navxmlimport.cibfsagkiv>();
        


        public string senderReference { get; set; }
        public string authorisation { get; set; }
        public string messageIndexTotal { get; set; }
        public Currency openingBalance { get; set; }
        public Currency closingBalance { get; set; }
        public string firmName { get; set; }
        public string id { get; set; }
        public decimal terheles { get; set; }
        public decimal jovairas { get; set; }
        /// <summary>
        /// The transaction being filled. It is null before the first 61 and again after each 62.
        /// </summary>
        navxmlimport.cibfsagkiv elem;
        /// <summary>
        /// Text of the current transaction's 86 tag plus any untagged lines after it, waiting for
        /// nskitolt.
        /// </summary>
        public string elemstring = string.Empty;
        public MT940(string filename, Encoding enc)
        {
            using (System.IO.StreamReader file = new System.IO.StreamReader(filename, enc))
            {
                string line = string.Empty;
                terheles = 0;
                jovairas = 0;
                while ((line = file.ReadLine()) != null)
                {
                    if (line.StartsWith(":"))
                    {
                        // Example: ':60F:C230105HUF100,00' gives cmd '60', sub 'F' and text
                        // 'C230105HUF100,00'. A line that does not match gives an empty cmd, which
                        // no case handles, so the line is skipped.
                        Match result = Regex.Match(line, @":(?'cmd'\d\d)(?'sub'\w)?:(?'text'.*)");
                        string cmd = result.Groups["cmd"].Value;
                        string content = result.Groups["text"].Value;
                        switch (cmd)
                        {
                            case "25": //Account Identification
                                authorisation = content;
                                break;
                            case "28": //Statement Number/Seq. No
                                messageIndexTotal = content;
                                break;
                            // Shares messageIndexTotal with tag 28, so whichever of the two comes
                            // last in the file is kept.
                            case "15": //Pagination Instructions
                                messageIndexTotal = content;
                                break;
                            case "60": //Opening Balance F
                                // Only the first opening balance is kept, while closingBalance is
                                // overwritten by every 62.
                                if (openingBalance == null) openingBalance = new Currency(content);
                                break;
                            case "61":
                                // Before a new transaction starts, the previous one gets its
                                // gathered remark text parsed into it and is then stored.
                                if (elem != null)
                                {
                                    nskitolt(elemstring, elem);
                                    elemstring = string.Empty;
                                }
                                if (elem != null)
                                    ls.Add(elem);
                                elem = new navxmlimport.cibfsagkiv();
                                Elemkitolt(content, elem);
                                break;
                            case "86":
                                // Replaces rather than appends, so text from an earlier 86 of the
                                // same transaction is dropped.
                                elemstring = content;
                                break;
                            case "62":
                                closingBalance = new Currency(content);
                                // Closes the last transaction of the statement. Clearing elem
                                // keeps the next 61 from adding it a second time.
                                if(elem != null)
                                {
                                    nskitolt(elemstring, elem);
                                    elemstring = string.Empty;
                                    ls.Add(elem);
                                    elem = null;
                                }
                                break;
                        }

                    } else
                    {
                        // Untagged lines are joined with no separator, so a word split across two
                        // lines runs together.
                        elemstring += line;
                    }
                }
                // id is still null here, so the string concatenation yields just the account text.
                id += authorisation;
            }

        }

        /// <summary>
        /// Splits the remark text on '/'. The first piece goes to jellegstr, and each later piece
        /// is read as a two-letter code followed by its value. Example: 'X/OLrent/BA1111/BB2222'
        /// sets megjegyzes to 'rent' and bankszam to '11112222'. Text with no '/' leaves c
        /// unchanged, and unknown codes are ignored.
        /// </summary>
        private void nskitolt(string line, navxmlimport.cibfsagkiv c)
        {
            string[] substrings = line.Split(new[] { "/" }, StringSplitOptions.None);
            if (substrings.Length > 1)
            {
                c.jellegstr = substrings[0];
                for (int i = 1; i < substrings.Length; i++)
                {
                    string subresult = substrings[i];
                    string subcmd = subresult.SafeSubstring(0,2);
                    string subcontent = subresult.SafeSubstring(2, subresult.Length - 2);
                    switch (subcmd)
                    {
                        case "OL":
                            c.megjegyzes = subcontent;
                            break;
                        case "BA":
                            c.bankszam = subcontent;
                            break;
                        case "BB":
                            c.bankszam += subcontent;
                            break;
                        case "BX":
                            c.partnernev = subcontent;
                            break;
                        case "BY":
                            c.partnernev += subcontent;
                            break;
                        case "SV":
                        case "CN":
                        case "CH":
                        case "CF":
                        case "CI":
                            // The five codes are joined into kozlemeny in the order they appear,
                            // with no separator.
                            if (c.kozlemeny == null) c.kozlemeny = subcontent;
                            else c.kozlemeny+= subcontent;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses a 61 body made of a six-digit value date, an optional four-digit date, a mark, an
        /// optional funds letter, and an amount with a decimal comma. Example:
        /// '2301050105D1234,56NTRF' gives mark 'D', and amount '1234,56' read with the hu culture,
        /// so terheles grows by 1234,56 and the stored amount is -1234,56. Input that does not
        /// match leaves date empty, and ParseExact then throws FormatException.
        /// </summary>
        private void Elemkitolt(string input, navxmlimport.cibfsagkiv c)
        {
            CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag("hu");
            Match result = Regex.Match(input, @"(?'date'\d{6})((?'dead'\d{4}))?(?'credit_debit'RC|RD|C|D)?(?'fundscode'[A-Z]?)(?'amount'[\d,]+)(?'type'[A-Z][A-Za-z0-9]{3})?(?'reference'.*)");
            c.credit_debit = result.Groups["credit_debit"].Value;
            string date = result.Groups["date"].Value;
            c.erteknap = DateTime.ParseExact(date, "yyMMdd", CultureInfo.InvariantCulture);
            string amount = result.Groups["amount"].Value;
            c.amount = Decimal.Parse(amount, culture);
            // D and RC count as debit. Every other mark, including RD or an empty match, adds to
            // jovairas and keeps the amount positive.
            bool debit = c.credit_debit == "D" || c.credit_debit == "RC";
            if (debit) terheles += c.amount; else jovairas += c.amount;
            c.amount *= debit ? -1 : 1;
        }

    }

    /// <summary>
    /// Parses a balance such as 'C230105HUF1000,00': a C or D mark, a yyMMdd date, a three-letter
    /// currency and an amount with a decimal comma. A D balance is stored as a negative amount.
    /// </summary>
    public class Currency
    {
        public DateTime date { get; set; }
        public string currencyCode { get; set; }
        public decimal amount { get; set; }
        public string credit_debit { get; set; }

        static CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag("hu");

        public Currency(string input)
        {
            Match result = Regex.Match(input, @"(?'credit_debit'C|D)(?'date'\d{6})(?'currencyCode'[A-Z]{3})(?'amount'[\d,]+)");
            credit_debit = result.Groups["credit_debit"].Value;
            string dstr = result.Groups["date"].Value;
            date = DateTime.ParseExact(dstr, "yyMMdd", CultureInfo.InvariantCulture);
            currencyCode = result.Groups["currencyCode"].Value;
            string amount = result.Groups["amount"].Value;
            this.amount = Decimal.Parse(amount, culture);
            this.amount *= (credit_debit == "D") ? -1 : 1;
        }
    }

}
