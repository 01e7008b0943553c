/*
 * Reads a file that may hold several statements, each opened by the exact line ':20:OPERATIVE' and
 * closed by a 62F tag, and builds one stmt per statement with its cibfsag transactions.
 * Colon-tagged lines are split into a code and the rest of the line. A 61 starts a transaction
 * parsed by Elemkitolt. The flag mtag lets the first untagged line after a 61 supply the
 * counter-account and partner name, and zart sends untagged lines after an 86 into kozlemeny.
 * After reading, a second pass fills in missing balance dates and computes signed totals for each
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using kontirdotnet;
using navxmlimport;

namespace kontirdotnetplugin.mt940.MKB
{
    public class MT940
    {
        public string senderReference { get; set; }
        public string firmName { get; set; }
        public string id { get; set; }
        /// <summary>
        /// One stmt per ':20:OPERATIVE' … 62F block, in file order.
        /// </summary>
        public List<stmt> stmts;

        private cibfsag elem;
        private stmt kivonat;

        public MT940(string filename, Encoding enc)
        {
            this.stmts = new List<stmt>();
            StreamReader sr = new StreamReader(filename, enc);

            string line = "";

            bool mtag = false;
            bool zart = false;

            using (sr)
            while((line = sr.ReadLine()) != null)
            {
                // A 20 tag with any other text only sets senderReference and does not open a new
                // stmt.
                if (line == ":20:OPERATIVE") // lista kezdete
                {
                    kivonat = new stmt();
                    mtag = false;
                    zart = false;
                }

                // Runs before the tag switch below. The pending transaction is stored and elem is
                // cleared here, so elem is already null when the 62F case runs. The stmt is added
                // by reference, so the closing balance parsed afterwards still reaches the list
                // entry.
                if (line.StartsWith(":62F:")) // lista vége
                {
                    this.stmts.Add(kivonat);
                    if (elem != null) kivonat.ls.Add(elem);
                    elem = null;
                    mtag = false;
                    zart = false;
                }

                if (line.StartsWith(":")) // új rekord
                {
                    // Example: ':60F:C230105HUF100,00' gives akod '60F' and rest
                    // 'C230105HUF100,00'. The lazy group stops at the second colon.
                    Match m = Regex.Match(line, @"^\:(?<akod>.*?)\:(?<rest>.*)$");
                    string akod = m.Groups["akod"].Value;
                    string rest = m.Groups["rest"].Value;

                    // Any tagged line ends both follow-on modes, so only untagged lines directly
                    // after a 61 or an 86 are collected.
                    mtag = false;
                    zart = false;

                    switch (akod)
                    {
                        case "20":
                            this.senderReference = rest;
                            break;
                        case "GMC01":
                            // Removes every ' HU' sequence from the account text.
                            kivonat.authorisation = rest.Replace(" HU", "");
                            break;
                        case "28C":
                            kivonat.messageIndexTotal = rest;
                            break;
                        case "60F":
                            kivonat.openingBalance = new Currency(rest);
                            break;
                        case "61":
                            if (elem != null)
                                kivonat.ls.Add(elem);

                            elem = new cibfsag();
                            mtag = true;
                            Elemkitolt(rest, elem);
                            break;                        
                        case "86":
                            zart = true;
                            // The 86 line's own text goes to megjegyzes. Later untagged lines go
                            // to kozlemeny for as long as zart stays set.
                            elem.megjegyzes = rest;
                            break;                        
                        case "62F":
                            if (elem != null)
                                kivonat.ls.Add(elem);

                            zart = elem != null;
                            kivonat.closingBalance = new Currency(rest);
                            break;
                        
                    }
                }
                else
                { 
                    if (mtag) // feladóoldal
                    {
                        // Example: 'ACC\NAME' sets bankszam to 'ACC' and partnernev to 'NAME'.
                        // Only the first untagged line after a 61 is checked, and a line with no
                        // backslash leaves both fields unset.
                        int sep = line.IndexOf("\\");
                        if(sep>-1)
                        {
                            elem.bankszam = line.SafeSubstring(0, sep);
                            elem.partnernev = line.SafeSubstring(sep+1,line.Length);
                        }

                        mtag = false;
                    }

                    if (zart) // rendelés
                    {
                        // Every continuation line gets a trailing backslash, so kozlemeny ends
                        // with one.
                        elem.kozlemeny += line + "\\";
                    }
                }
            }

            foreach (var s in this.stmts)
            {
                // DateTime.MinValue means Currency found a blank date, so the earliest value date
                // is used instead, and the latest for the closing balance. Min and Max throw
                // InvalidOperationException when ls is empty.
                if (s.openingBalance.date == DateTime.MinValue)
                    s.openingBalance.date = s.ls.Min(x => x.erteknap);

                if (s.closingBalance.date == DateTime.MinValue)
                    s.closingBalance.date = s.ls.Max(x => x.erteknap);

                // Totals are sums of the already signed amounts, so terheles comes out zero or
                // negative. Marks other than C or D count toward neither total.
                s.terheles = 0m;
                s.jovairas = 0m;

                foreach (var l in s.ls)
                {
                    if (l.credit_debit.ToUpper() == "C")
                        s.jovairas += l.amount;
                    
                    if (l.credit_debit.ToUpper() == "D")
                        s.terheles += l.amount;

                    // A case-insensitive comparison with three fixed remark texts. Matching
                    // transactions get an empty counter-account.
                    if (l.megjegyzes?.ToLower() == "Díj értékelés últjának helyesbítése/".ToLower()
                        || l.megjegyzes?.ToLower() == "Deviza vétel/eladás díjának helyesbítése/".ToLower()
                        || l.megjegyzes?.ToLower() == "Deviza forgalmi jutalék helyesbítése/".ToLower())
                    {
                        l.bankszam = String.Empty;
                    }
                }
            }

        }

        /// <summary>
        /// Reads a 61 body by fixed positions after cutting it at its first 'N': characters 0 to 5
        /// are the value date, character 10 is the mark, and the amount starts at character 12.
        /// Example: '2301050105DA1234.56NMSC' is cut to '2301050105DA1234.56', giving mark 'D' and
        /// '1234.56' read with en-US rules, so the amount is -1234.56.
        /// </summary>
        void Elemkitolt(string input, cibfsag c)
        {
            CultureInfo usCulture = CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");

            int jj = input.IndexOf("N");
            if (jj > -1)
                input = input.Substring(0, jj);

            //3.1.2. : 6 positiójú Értéknap kitöltése
            string tstr = input.SafeSubstring(0, 6);

            if (!String.IsNullOrWhiteSpace(tstr))
                c.erteknap = DateTime.ParseExact(tstr, "yyMMdd", CultureInfo.InvariantCulture);

            //3.1.3. : 1 positiójú Jóvíro / térheles kitöltése
            tstr = input.SafeSubstring(10, 1);
            c.credit_debit = tstr;

            //3.1.4. : 	Szumma kitöltése
            tstr = input.Substring(12);
            c.amount = Decimal.Parse(tstr, usCulture);
            c.amount *= (c.credit_debit=="D") ? -1 : 1;

        }
    }

    /// <summary>
    /// Reads a balance by fixed positions: character 0 is the mark, 1 to 6 the yyMMdd date, 7 to 9
    /// the currency, and the amount from 10 on in en-US format, negated for D. Example:
    /// 'C230105EUR1,000.50' gives 1000.50. If character 7 is not a letter, the currency becomes HUF
    /// with a zero amount, and a blank date stays MinValue for MT940's second pass to fill.
    /// </summary>
    public class Currency
    {
        static CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag("en-US");
        public DateTime date { get; set; }
        public string currencyCode { get; set; }
        public decimal amount { get; set; }
        public string credit_debit { get; set; }

		public Currency(string input)
		{
            //3.1.3. : 1 positiójú Jóvíro / térheles kitöltése
            credit_debit = input.SafeSubstring(0, 1);

            //3.1.2. : 6 positiójú Dátum kitöltése
            string tstr = input.SafeSubstring(1, 6);
            if (!String.IsNullOrWhiteSpace(tstr))
                date = DateTime.ParseExact(tstr, "yyMMdd", CultureInfo.InvariantCulture);

            //3.1.3. : 3 positiójú Pénznem kitöltése
            this.currencyCode = input.SafeSubstring(7, 3);

            if (!Char.IsLetter(this.currencyCode, 0))
            {
                this.currencyCode = "HUF";
                this.amount = 0m;
            }
            else
            {
                tstr = input.Substring(10);
                this.amount = Decimal.Parse(tstr, culture);
                this.amount = this.amount * ((credit_debit == "D") ? -1 : 1);
            }
        }
    }

    /// <summary>
    /// One statement's transactions in file order, with its header fields, balances and totals.
    /// MT940 fills the totals after reading.
    /// </summary>
    public class stmt
    {
        public List<cibfsag> ls;
        public decimal terheles { get; set; }
        public decimal jovairas { get; set; }

        public string authorisation { get; set; }
        public string messageIndexTotal { get; set; }
        public Currency openingBalance { get; set; }
        public Currency closingBalance { get; set; }

        public stmt()
        {
            this.ls = new List<cibfsag>();
        }
    }
}
