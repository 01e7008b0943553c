/*
 * Reads a single-account statement into header fields, a list of cibfsag transactions, and
 * unsigned debit and credit totals. The file is first re-encoded into a temporary copy, and that
 * copy is read line by line. Colon-tagged lines set header fields or start a transaction through
 * Elemkitolt. Lines of the form '/CODE/value' add reference, counter-account and partner details
 * to the current transaction. Afterwards the list is reversed, the opening balance date is moved
 * forward to the latest value date, and the temporary copy is deleted.
 */
using navxmlimport;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

using System.Globalization;
using System.IO;

namespace kontirdotnetplugin.mt940.Obmeto
{
    public class MT940
    {
        //Special tag 20
        public string senderReference { get; set; }

        //Special tag 25
        public string authorisation { get; set; }

        //Special tag 28C
        public string messageIndexTotal { get; set; }

        //Special tag 60F
        public Currency openingBalance { get; set; }

        //Special tag 62F
        public Currency closingBalance { get; set; }

        public string firmName { get; set; }

        public string id { get; set; }

        public decimal terheles { get; set; }
        public decimal jovairas { get; set; }

        public List<cibfsag> ls;

        private cibfsag elem;

        public MT940(string filename, Encoding enc)
        {
            ls = new List<cibfsag>();

            string tempfilename = Path.GetTempPath() + Path.GetFileName(filename);

            //ideiglenes fileá kell hozni, különben a streamreader crashel a non - ascii karaktereknél

            byte[] file = File.ReadAllBytes(filename);
            // Converts the bytes from UTF-8 to Encoding.Default. The reader below then decodes
            // them with enc.
            byte[] ascii = Encoding.Convert(Encoding.UTF8, Encoding.Default, file);
            File.WriteAllBytes(tempfilename, ascii);

            StreamReader sr = new StreamReader(tempfilename, enc);

            string rowin = "";

            terheles = 0;
            jovairas = 0;

            using (sr)
            while ((rowin = sr.ReadLine()) != null)
            {
                //special tag
                if (rowin.StartsWith(":"))
                {
                    // Example: ':28C:00001/001' gives tag '28C' and value '00001/001'.
                    Match m = Regex.Match(rowin, ":(\\w{2,3}):(.*)$");

                    var tag = m.Groups[1].Value;
                    var valuetag = m.Groups[2].Value;

                    switch (tag)
                    {
                        case "20":
                            senderReference = valuetag;
                            break;
                        case "25":
                            // Only the first 25 tag is kept, with one fixed text removed from it.
                            if (authorisation == null) authorisation = valuetag.Replace("/DE65272158900019161066", string.Empty);
                            break;
                        case "28C":
                            // For 28C and 60F the first value wins, while 62F is overwritten every
                            // time.
                            if (string.IsNullOrWhiteSpace(messageIndexTotal)) messageIndexTotal = valuetag;
                            break;
                        case "60F":
                            if (openingBalance == null) openingBalance = new Currency(valuetag);
                            break;
                        case "61":
                            // The previous transaction is stored when the next 61 starts. The last
                            // one is stored after the loop.
                            if (elem != null)
                                ls.Add(elem);
                            elem = new cibfsag();
                            Elemkitolt(valuetag, elem);
                            break;
                        case "86":
                            if (elem != null)
                            {
                                elem.megjegyzes = valuetag;
                            }
                            break;
                        case "7A0G":
                            break;
                        case "62F":
                            closingBalance = new Currency(valuetag);
                            break;
                    }
				}
				else
                {
                    // Example: '/EREF/ABC123' gives tag 'EREF' and value 'ABC123'. Other lines
                    // give an empty tag and are skipped.
                    Match m = Regex.Match(rowin, "^/(\\w+)/(.+)$");

					var tag = m.Groups[1].Value;
					var valuetag = m.Groups[2].Value;

					switch (tag)
                    {
                        case "20":
                        case "RREF":
                        case "EREF":
                        case "CASH":
                            // Reference codes are joined into kozlemeny in the order they appear,
                            // with no separator.
                            elem.kozlemeny += valuetag;
                            break;
                        case "BENM":
                            elem.bankszam = valuetag;
                            break;
                        case "ORDP":
                            elem.partnernev = valuetag;
                            break;
                        case "IBAN":
                            // The IBAN value is appended to the partner name, not stored on its
                            // own.
                            elem.partnernev += valuetag;
                            break;
					}
                }
            }
            if (elem != null)
                ls.Add(elem);

            id += authorisation;
            // Reverses the list, so the last transaction in the file comes first.
            ls.Reverse();


            sr.Close();

            foreach (var x in ls)
            {
                // Only moves the opening balance date forward, never back, so it ends at the
                // latest value date.
                if (openingBalance.date < x.erteknap)
                {
                    openingBalance.date = x.erteknap;
                }
                // Transactions whose remark contains one fixed text get an empty counter-account.
                if (x.megjegyzes != null && x.megjegyzes.IndexOf("ALLERGAN MAGYARORSZÁG KERESKEDELMI KFT/195,N6384413233180070031") != -1)
                {
                    x.bankszam = string.Empty;
                }
            }

            File.Delete(tempfilename);
        }

        /// <summary>
        /// Example: '2301050105D1234,56NTRF' gives date '230105', mark 'D' and amount '1234,56',
        /// read with the hu-HU decimal comma. terheles then grows by 1234,56 and the stored amount
        /// is -1234,56. The amount must have digits on both sides of the comma.
        /// </summary>
        private void Elemkitolt(String input, cibfsag c)
        {
            var cVal = CultureInfo.GetCultureInfoByIetfLanguageTag("hu-HU");

            Match m = Regex.Match(input, @"(\d{6})(\d{4})?(R?[DC])(\D?)(\d+,\d+)([^\/]*)(.+)?");
            c.credit_debit = m.Groups[3].Value;

            var datum = m.Groups[1].Value;

            try
            {
                c.erteknap = DateTime.ParseExact(datum, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // An unparsable date falls back to today instead of throwing.
                c.erteknap = DateTime.Today;
            }

            string val = m.Groups[5].Value;

            c.amount = decimal.Parse(val, cVal);

            // RC counts as debit and RD as credit. The totals hold unsigned amounts, while the
            // stored amount is signed.
            bool debit = c.credit_debit == "D" || c.credit_debit == "RC";
            if (debit) terheles += c.amount; else jovairas += c.amount;
            c.amount *= debit ? -1 : 1;
        }
    }
}
