/*
 * Fills the shared cam statement from two more bank export layouts, and runs a separate XSLT
 * conversion. wisetocam reads a comma-separated text file with its own quote-aware scanner, and
 * cibtocam reads a workbook through csvcreate starting at row 10. Both build one statement with
 * zero opening and closing balances, credit and debit totals, and one booked entry per data row,
 * returning false if anything throws. xsltocamfile applies a stylesheet to an XML file, writes the
 * result into the temp folder and records that path in ujfilenev. Many fixed texts come from chc
 * by number.
 */
using filesha;
using kontirdotnet;
using navxmlimport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using static _standard.Z;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Works in two phases. First, every non-blank line is rewritten into rekord so that commas
        /// and quotes inside quoted fields no longer look like separators. Then records from
        /// rekord[1] onward are split on commas and mapped, while rekord[0], the first non-blank
        /// line, is never mapped. At least two non-blank lines are needed because rekord[1] is read
        /// unconditionally. Every mapped record needs at least 13 fields because index 12 is read;
        /// otherwise the out-of-range index throws and the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool wisetocam(string filename)
        {
            int i = 0;
            try
            {
                int sorszam = 1;
                List<string> rekord = new List<string>();
                foreach (string line in File.ReadLines(filename))
                {
                    bool iFindQuote = false;
                    string excelCellValue = string.Empty;
                    int ikel = 0;
                    // Blank or whitespace-only lines are dropped entirely, so rekord positions
                    // count only non-blank lines.
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        int bp = 0;
                        // An opening quote switches iFindQuote on. While it is on, a comma becomes
                        // chc(3) and a quote that does not close the field becomes chc(4). A quote
                        // followed by a comma, or a quote in the last position, switches it off,
                        // and the quote characters themselves are kept. For example, a,"x,y",b
                        // becomes a,"x chc(3) y",b, which later splits into exactly three fields.
                        while (ikel == 0)
                        {
                            if (line[bp] == '"' && !iFindQuote)
                            {
                                iFindQuote = true;
                                excelCellValue = excelCellValue + line[bp].ToString();
                                bp++;
                            }
                            // These bounds checks are needed because bp may already equal
                            // line.Length after an opening quote in the last position was
                            // consumed. line[bp + 1] is read only when bp is not the last index.
                            if (bp < line.Length)
                            {
                                if (bp == line.Length - 1)
                                {
                                    if (line[bp] == '"' & iFindQuote)
                                    {
                                        iFindQuote = false;
                                        excelCellValue = excelCellValue + line[bp].ToString();
                                        bp++;
                                    }
                                }
                                else
                                {
                                    if (line[bp] == '"' && line[bp + 1] == ',' & iFindQuote)
                                    {
                                        iFindQuote = false;
                                        excelCellValue = excelCellValue + line[bp].ToString();
                                        bp++;
                                    }
                                }
                            }
                            if (bp < line.Length)
                            {
                                if (iFindQuote)
                                {
                                    if (line[bp] == ',')
                                    {
                                        excelCellValue = excelCellValue + chc(3);
                                    }
                                    else
                                    {
                                        if (line[bp] == '"')
                                        {
                                            excelCellValue = excelCellValue + chc(4);
                                        }
                                        else
                                        {
                                            excelCellValue = excelCellValue + line[bp].ToString();
                                        }
                                    }
                                    bp++;
                                }
                                else
                                {
                                    excelCellValue = excelCellValue + line[bp].ToString();
                                    bp++;
                                }
                            }
                            // The loop stops once bp passes the last character. Each line is
                            // scanned on its own, so a quoted field cannot continue onto the next
                            // line.
                            if (!(bp < line.Length)) ikel = 1;
                        }
                        rekord.Add(excelCellValue);
                        sorszam++;
                    }
                }

                // The SHA-256 of the whole file becomes the message id, so an unchanged file
                // always yields the same id.
                string xmlSHA = filesha.filesha.GetHashSha256(filename);
                int szum = rekord.Count;
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = xmlSHA;  //üzenet id
                // hu is the culture used to parse field 1 with the exact pattern yyyy.MM.dd; any
                // other layout throws and ends in false.
                CultureInfo hu = new CultureInfo(chc(5416));
                // dMax starts at MinValue and dMin at MaxValue so the first mapped record sets
                // both; the scan covers records 1 to szum - 1.
                DateTime dMax = DateTime.MinValue;
                DateTime dMin = DateTime.MaxValue;
                for (int jj = 1; jj <= szum - 1; jj++)
                {   //dmax dmin meghatározása
                    string[] vmi = rekord[jj].Split(',');
                    string vmi3 = vmi[1]; //dátum érték
                    DateTime ddtm = DateTime.ParseExact(vmi3, ("yyyy.MM.dd"), hu);
                    if (ddtm > dMax)
                    {
                        dMax = ddtm;
                    }
                    if (ddtm < dMin)
                    {
                        dMin = ddtm;
                    }

                    i = jj;
                }
                // The first mapped record supplies field 3, used as the statement currency and,
                // after chc(3432), as the account id. Currencies on later records appear only on
                // their own entries.
                string[] vmix = rekord[1].Split(',');
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = string.Empty;
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = dMax;              //üzenet keletkezése
                List<AccountStatement2> camacct = new List<AccountStatement2>();
                AccountStatement2 acc = new AccountStatement2();
                // The statement id is the smallest and largest date in yyyMMdd joined by
                // chc(3384). For four-digit years the yyy pattern prints all four digits, so each
                // half has eight digits.
                acc.Id = dMin.ToString("yyyMMdd") + chc(3384) + dMax.ToString("yyyMMdd");
                acc.LglSeqNb = chc(3376);
                acc.CreDtTm = dMax;
                acc.FrToDt = new DateTimePeriodDetails();
                // The period runs from dMin, stored as text through ToString in the current
                // culture, to dMax.
                acc.FrToDt.FrDtTm = Convert.ToDateTime(dMin).ToString();
                acc.FrToDt.ToDtTm = dMax;

                acc.Acct = new CashAccount20();
                acc.Acct.Id = new AccountIdentification4Choice();
                acc.Acct.Id.Item = chc(3432) + vmix[3];
                acc.Acct.Ccy = vmix[3];
                                                     //input:CashBalance3[] BAL
                List<CashBalance3> Bal1 = new List<CashBalance3>();

                // Opening balance: zero, with type OPBD left after both Item assignments, dated
                // dMin, in the first record's currency.
                CashBalance3 BAL = new CashBalance3();
                BAL.Tp = new BalanceType12();
                BAL.Tp.CdOrPrtry = new BalanceType5Choice();
                BAL.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                BAL.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                BAL.Amt = new ActiveOrHistoricCurrencyAndAmount();
                BAL.Amt.Ccy = vmix[3];
                BAL.Amt.Value = Decimal.Zero; //kezdő egyenleg
                BAL.Dt = new DateAndDateTimeChoice();
                BAL.Dt.Item = dMin;    //az analitikák időtartamának egyik határa
                BAL.CdtDbtInd = CreditDebitCode.CRDT;
                Bal1.Add(BAL);

                // Closing balance: zero, with type CLBD, dated dMax, in the same currency.
                CashBalance3 BAL2 = new CashBalance3();
                BAL2.Tp = new BalanceType12();
                BAL2.Tp.CdOrPrtry = new BalanceType5Choice();
                BAL2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                BAL2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                BAL2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                BAL2.Amt.Ccy = vmix[3];
                BAL2.Amt.Value = Decimal.Zero; //zárő egyenleg
                BAL2.Dt = new DateAndDateTimeChoice();
                BAL2.Dt.Item = dMax;   //az analitikák időtartamának másik határa
                BAL2.CdtDbtInd = CreditDebitCode.CRDT;
                Bal1.Add(BAL2);

                acc.Bal = Bal1.ToArray();




                Decimal Ntat = 0;
                Decimal Ntaj = 0;
                // Totals use field 2 of every mapped record, and here a zero counts on the credit
                // side (>= 0). For example, 200, 0 and -75 give a credit total of 200 and a debit
                // total of 75.
                for (int jj = 1; jj <= szum - 1; jj++)
                {
                    string[] vmi = rekord[jj].Split(',');
                    string sx = vmi[2];
                    sx = sx.Replace(',', '.').AllTrim();
                    // Invariant parsing with NumberStyles.Float accepts a sign, a dot as decimal
                    // point and an exponent, but no grouping separator.
                    decimal amount = decimal.Parse(sx, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (amount >= 0) Ntat = Ntat + amount; else Ntaj = Ntaj + amount;
                    i = jj;
                }

                acc.TxsSummry = new TotalTransactions2();
                acc.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                acc.TxsSummry.TtlCdtNtries.Sum = Math.Abs(Ntat);
                acc.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                acc.TxsSummry.TtlDbtNtries.Sum = Math.Abs(Ntaj);

                List<ReportEntry2> repEntryArray = new List<ReportEntry2>();
                int counter = 1;
                // Entries are built from the last record back to record 1. Counter value 1 goes to
                // the last mapped line, and entry order is the reverse of file order.
                for (int jj = szum - 1; jj > 0; jj--)
                {
                    string[] vmi = rekord[jj].Split(',');
                    string sx = vmi[2];
                    sx = sx.Replace(',', '.').AllTrim();
                    decimal amount = decimal.Parse(sx, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);



                    ReportEntry2 item = new ReportEntry2();
                    item.NtryRef = counter.ToString().strzero(7);
                    counter++;

                    // Fields 10, 11 and 12 are cut with SafeSubstring(0, 500), have double quotes
                    // turned into spaces and are trimmed. The chc(3) and chc(4) placeholders set
                    // by the scanner are then swapped for chc(7) and chc(8). Blank or whitespace
                    // values are kept as they are.
                    string dbtrnev = !string.IsNullOrWhiteSpace(vmi[10]) ? vmi[10].SafeSubstring(0, 500).Replace((char)34, ' ').TrimStart().TrimEnd().Replace(chc(3), chc(7)).Replace(chc(4), chc(8)) : vmi[10];
                    string cdtrnev = !string.IsNullOrWhiteSpace(vmi[11]) ? vmi[11].SafeSubstring(0, 500).Replace((char)34, ' ').TrimStart().TrimEnd().Replace(chc(3), chc(7)).Replace(chc(4), chc(8)) : vmi[11];
                    string cdtrszla = !string.IsNullOrWhiteSpace(vmi[12]) ? vmi[12].SafeSubstring(0, 500).Replace((char)34, ' ').TrimStart().TrimEnd().Replace(chc(3), chc(7)).Replace(chc(4), chc(8)) : vmi[12];

                    item.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    item.Amt.Value = Math.Abs(Convert.ToDecimal(amount, CultureInfo.InvariantCulture));
                    // Each entry carries the currency of its own record's field 3.
                    item.Amt.Ccy = vmi[3];
                    item.CdtDbtInd = (amount < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT; ;
                    item.Sts = EntryStatus2Code.BOOK;
                    item.BookgDt = new DateAndDateTimeChoice();
                    string k = vmi[1];
                    // Booking and value date are the record's field 1 date, parsed with the same
                    // exact pattern and culture as in the range pass.
                    item.BookgDt.Item = DateTime.ParseExact(k, ("yyyy.MM.dd"), hu);
                    item.ValDt = new DateAndDateTimeChoice();
                    item.ValDt.Item = item.BookgDt.Item;     //értékóra
                    item.BkTxCd = new BankTransactionCodeStructure4();
                    item.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    item.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    // The domain code comes from chc(3350), the family code is chc(3384) followed
                    // by the record's currency, and the sub-family is empty.
                    item.BkTxCd.Domn.Cd = chc(3350);
                    item.BkTxCd.Domn.Fmly.Cd = chc(3384) + vmi[3];
                    item.BkTxCd.Domn.Fmly.SubFmlyCd = "";
                    item.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                    List<EntryDetails1> details = new List<EntryDetails1>();
                    EntryDetails1 item1 = new EntryDetails1();
                    item1.TxDtls = new EntryTransaction2[1];
                    item1.TxDtls[0] = new EntryTransaction2();

                    item1.TxDtls[0].RltdPties = new TransactionParty2();
                    item1.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    // A zero or positive amount fills the debtor name and debtor account id from
                    // field 10, with the account id passed through SafeSubstring(0, 40). A
                    // negative amount fills the creditor name from field 11 and the creditor
                    // account from field 12. The creditor name is set only when field 12 is also
                    // non-empty.
                    item1.TxDtls[0].RltdPties.Dbtr.Nm = (dbtrnev.Length > 0 && amount >= 0) ? dbtrnev : string.Empty;
                    item1.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                    item1.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                    item1.TxDtls[0].RltdPties.DbtrAcct.Id.Item = (dbtrnev.Length > 0 && amount >= 0) ? dbtrnev.SafeSubstring(0, 40) : string.Empty;
                    item1.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    item1.TxDtls[0].RltdPties.Cdtr.Nm = (amount < 0 && cdtrnev.Length > 0 && cdtrszla.Length > 0) ? cdtrnev : string.Empty;
                    item1.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                    item1.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                    item1.TxDtls[0].RltdPties.CdtrAcct.Id.Item = (cdtrszla.Length > 0 && amount < 0) ? cdtrszla : string.Empty;
                    item1.TxDtls[0].RmtInf = new RemittanceInformation5();
                    item1.TxDtls[0].RmtInf.Ustrd = new string[1];
                    // Field 5 becomes the remittance line and field 4 the additional information,
                    // both cleaned the same way as the names.
                    item1.TxDtls[0].RmtInf.Ustrd[0] = !string.IsNullOrWhiteSpace(vmi[5]) ? vmi[5].SafeSubstring(0, 500).Replace((char)34, ' ').TrimStart().TrimEnd().Replace(chc(3), chc(7)).Replace(chc(4), chc(8)) : vmi[5];
                    item1.TxDtls[0].AddtlTxInf = !string.IsNullOrWhiteSpace(vmi[4]) ? vmi[4].SafeSubstring(0, 500).Replace((char)34, ' ').TrimStart().TrimEnd().Replace(chc(3), chc(7)).Replace(chc(4), chc(8)) : vmi[4];
                    details.Add(item1);
                    item.NtryDtls = details.ToArray();
                    repEntryArray.Add(item);
                }
                acc.Ntry = repEntryArray.ToArray();
                camacct.Add(acc);
                cam.BkToCstmrStmt.Stmt = camacct.ToArray();
                return true;
            }
            catch (Exception)
            {
                // All failures, including short records, too few lines and bad dates or amounts,
                // end here as false with the error dropped.
                return false;
            }

        }

        /// <summary>
        /// Data rows run from row 10 to c.maxsor. Column 1 holds the range date, column 3 the
        /// amount, and column 2 a text block handed to cibfsag, whose partnernev, bankszam,
        /// kozlemeny and megjegyzes fill each entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool cibtocam(string filename)
        {
            int i = 0;
            try
            {
                bool wr = false;
                csvcreate c = new csvcreate(filename);
                Camnew();
                // The message id is kept in the cell named by chc(3400). When that cell is blank,
                // a new GUID is generated, written into the cell and wr is set so the workbook is
                // saved at the end. A file that already holds an id keeps it and is not written.
                cam.BkToCstmrStmt.GrpHdr.MsgId = c.ReadCell(chc(3400)); //üzenet id
                if (string.IsNullOrWhiteSpace(cam.BkToCstmrStmt.GrpHdr.MsgId))
                {
                    cam.BkToCstmrStmt.GrpHdr.MsgId = Guid.NewGuid().ToString();
                    c.WriteCell(chc(3400), cam.BkToCstmrStmt.GrpHdr.MsgId, csvCellState.líbazöld);

                    c.filename = filename;
                    wr = true;
                }
                DateTime dMax = DateTime.MinValue;
                DateTime dMin = DateTime.MaxValue;
                // The date range covers rows 10 to maxsor. Convert.ToDateTime uses the current
                // culture, and an unparsable cell throws and ends in false.
                for (int jj = 10; jj <= c.maxsor; jj++)
                {
                    string duplikfajl = c.ReadCell(jj, 1);
                    DateTime ddtm = Convert.ToDateTime(duplikfajl);
                    if (ddtm > dMax)
                    {
                        dMax = ddtm;
                    }
                    if (ddtm < dMin)
                    {
                        dMin = ddtm;
                    }

                    i = jj;
                }

                // The recipient name is read from the cell named by chc(3344).
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = c.ReadCell(chc(3344));
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = dMax;              //üzenet keletkezése
                List<AccountStatement2> camacct = new List<AccountStatement2>();
                AccountStatement2 acc = new AccountStatement2();
                // The statement id is dMin and dMax in yyyMMdd joined by chc(1384).
                acc.Id = dMin.ToString("yyyMMdd") + chc(1384) + dMax.ToString("yyyMMdd");
                acc.LglSeqNb = chc(3376);
                acc.CreDtTm = dMax;
                acc.FrToDt = new DateTimePeriodDetails();
                acc.FrToDt.FrDtTm = Convert.ToDateTime(dMin).ToString();
                acc.FrToDt.ToDtTm = dMax;

                acc.Acct = new CashAccount20();
                acc.Acct.Id = new AccountIdentification4Choice();
                acc.Acct.Id.Item = c.ReadCell(chc(3408));

                // The account cell is split on chc(1312), dropping empty parts. The second part
                // becomes the currency when there are at least two parts; otherwise chc(3112) is
                // used. The account id keeps the full cell text, not just its first part.
                string[] kaz = c.ReadCell(chc(3408)).Split(new string[] { chc(1312) }, StringSplitOptions.RemoveEmptyEntries);
                if (kaz.Length > 1)
                    acc.Acct.Ccy = kaz[1];
                else
                    acc.Acct.Ccy = chc(3112);
                //input:CashBalance3[] BAL
                List<CashBalance3> Bal1 = new List<CashBalance3>();

                // Opening balance of zero, typed OPBD and dated dMin, in the account currency; the
                // closing balance below mirrors it with CLBD and dMax.
                CashBalance3 BAL = new CashBalance3();
                BAL.Tp = new BalanceType12();
                BAL.Tp.CdOrPrtry = new BalanceType5Choice();
                BAL.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                BAL.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                BAL.Amt = new ActiveOrHistoricCurrencyAndAmount();
                BAL.Amt.Ccy = acc.Acct.Ccy;
                BAL.Amt.Value = Decimal.Zero; //kezdő egyenleg
                BAL.Dt = new DateAndDateTimeChoice();
                BAL.Dt.Item = dMin;    //az analitikák időtartamának egyik határa
                BAL.CdtDbtInd = CreditDebitCode.CRDT;
                Bal1.Add(BAL);

                CashBalance3 BAL2 = new CashBalance3();
                BAL2.Tp = new BalanceType12();
                BAL2.Tp.CdOrPrtry = new BalanceType5Choice();
                BAL2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                BAL2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                BAL2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                BAL2.Amt.Ccy = acc.Acct.Ccy;
                BAL2.Amt.Value = Decimal.Zero; //zárő egyenleg
                BAL2.Dt = new DateAndDateTimeChoice();
                BAL2.Dt.Item = dMax;   //az analitikák időtartamának másik határa
                BAL2.CdtDbtInd = CreditDebitCode.CRDT;
                Bal1.Add(BAL2);

                acc.Bal = Bal1.ToArray();




                Decimal Ntat = 0;
                Decimal Ntaj = 0;
                // Totals are taken over column 3 of every row from 10 on. Unlike wisetocam, a zero
                // goes to the debit side here and adds nothing. For example, 300, -120 and -30
                // give a credit total of 300 and a debit total of 150.
                for (int jj = 10; jj <= c.maxsor; jj++)
                {
                    string sx = c.ReadCell(jj, 3);
                    sx = sx.Replace(',', '.').AllTrim();
                    decimal amount = decimal.Parse(sx, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (amount > 0) Ntat = Ntat + amount; else Ntaj = Ntaj + amount;
                    i = jj;
                }

                acc.TxsSummry = new TotalTransactions2();
                acc.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                acc.TxsSummry.TtlCdtNtries.Sum = Math.Abs(Ntat);
                acc.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                acc.TxsSummry.TtlDbtNtries.Sum = Math.Abs(Ntaj);

                List<ReportEntry2> repEntryArray = new List<ReportEntry2>();
                int counter = 1;
                // Entries follow row order, with counter value 1 for row 10. Every row becomes an
                // entry, since there is no blank-row filter.
                for (int jj = 10; jj <= c.maxsor; jj++)
                {
                    string sx = c.ReadCell(jj, 3);
                    sx = sx.Replace(',', '.').AllTrim();
                    decimal amount = decimal.Parse(sx, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                    ReportEntry2 item = new ReportEntry2();
                    item.NtryRef = counter.ToString().strzero(7);
                    counter++;

                    // cibfsag is built from the row's column 2 text. Names and account ids fall
                    // back to empty strings through ?? when null, while kozlemeny and megjegyzes
                    // are copied as they are.
                    navxmlimport.cibfsag ci = new navxmlimport.cibfsag(c.ReadCell(jj, 2));

                    item.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    item.Amt.Value = Math.Abs(Convert.ToDecimal(amount, CultureInfo.InvariantCulture));
                    // Every entry uses the statement currency taken from the account cell.
                    item.Amt.Ccy = acc.Acct.Ccy;
                    item.CdtDbtInd = (Convert.ToDecimal(amount, CultureInfo.InvariantCulture) < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT; ;

                    item.Sts = EntryStatus2Code.BOOK;
                    item.BookgDt = new DateAndDateTimeChoice();
                    // The booking date is read from the cell named chc(3512) plus the row number,
                    // apart from the column 1 date used for the range.
                    item.BookgDt.Item = Convert.ToDateTime(c.ReadCell(chc(3512) + jj.ToString()));
                    item.ValDt = new DateAndDateTimeChoice();
                    item.ValDt.Item = item.BookgDt.Item;     //értékóra
                    item.BkTxCd = new BankTransactionCodeStructure4();
                    item.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    item.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    // Every entry gets the same domain, family and sub-family codes from chc.
                    item.BkTxCd.Domn.Cd = chc(3812);
                    item.BkTxCd.Domn.Fmly.Cd = chc(3824);
                    item.BkTxCd.Domn.Fmly.SubFmlyCd = chc(3832);
                    item.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                    List<EntryDetails1> details = new List<EntryDetails1>();
                    EntryDetails1 item1 = new EntryDetails1();
                    item1.TxDtls = new EntryTransaction2[1];
                    item1.TxDtls[0] = new EntryTransaction2();

                    item1.TxDtls[0].RltdPties = new TransactionParty2();
                    item1.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    // A positive amount fills the debtor name and account, and a negative one the
                    // creditor name and account. A zero amount leaves all four empty and is marked
                    // CRDT.
                    item1.TxDtls[0].RltdPties.Dbtr.Nm = (amount > 0) ? ci.partnernev ?? string.Empty : string.Empty;
                    item1.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                    item1.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                    item1.TxDtls[0].RltdPties.DbtrAcct.Id.Item = (amount > 0) ? ci.bankszam ?? string.Empty : string.Empty;

                    item1.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    item1.TxDtls[0].RltdPties.Cdtr.Nm = (amount < 0) ? ci.partnernev ?? string.Empty : string.Empty;
                    item1.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                    item1.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                    item1.TxDtls[0].RltdPties.CdtrAcct.Id.Item = (amount < 0) ? ci.bankszam ?? string.Empty : string.Empty;

                    item1.TxDtls[0].RmtInf = new RemittanceInformation5();
                    item1.TxDtls[0].RmtInf.Ustrd = new string[1];
                    item1.TxDtls[0].RmtInf.Ustrd[0] = ci.kozlemeny;
                    item1.TxDtls[0].AddtlTxInf = ci.megjegyzes;
                    details.Add(item1);
                    item.NtryDtls = details.ToArray();
                    repEntryArray.Add(item);
                }
                acc.Ntry = repEntryArray.ToArray();
                camacct.Add(acc);
                cam.BkToCstmrStmt.Stmt = camacct.ToArray();
                // Saving happens only after the whole statement is built. A failure anywhere above
                // reaches the catch first, so the workbook is not saved even if a new id was put
                // into the cell.
                if (wr)
                {
                    c.Save97();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Applies the stylesheet at prgvar.AbsPath() plus xslfilename to the XML file and writes
        /// the result into the temp folder under the input's file name. That path is then stored in
        /// ujfilenev. xslfilename is appended with no separator of its own. The method returns
        /// false when either file is missing or anything throws, and ujfilenev changes only on
        /// success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool xsltocamfile(string filename, string xslfilename, bool readere = false)
        {
            string xslfileutvonal = prgvar.AbsPath() + xslfilename;

            if (File.Exists(filename) && File.Exists(xslfileutvonal))
            {
                try
                {
                    XsltArgumentList xslArg = new XsltArgumentList();

                    XslCompiledTransform xct = new XslCompiledTransform();
                    xct.Load(xslfileutvonal);
                    // Loading the XPathDocument consumes this reader, which is why the readere
                    // branch closes it and opens a fresh one.
                    XmlReader xmlr = XmlReader.Create(filename);
                    XPathDocument xpd = new XPathDocument(xmlr);
                    // XmlTextWriter creates or overwrites this temp file and writes UTF-8.
                    string tempfi = Path.GetTempPath() + Path.GetFileName(filename);
                    XmlTextWriter xmlt = new XmlTextWriter(tempfi, Encoding.UTF8);
                    if (readere)
                    {
                        xmlr.Close();
                        xmlr = XmlReader.Create(filename);
                        // With readere set, the transform reads from a new XmlReader after one
                        // Read call has moved it onto the first node, instead of from the loaded
                        // XPathDocument.
                        bool xx = xmlr.Read();
                        xct.Transform(xmlr, xslArg, xmlt, null);
                    }
                    else
                        xct.Transform(xpd, xslArg, xmlt, null);
                    // Closing the writer flushes the output before the path is published in
                    // ujfilenev.
                    xmlt.Close();
                    ujfilenev = tempfi;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

    }
}
