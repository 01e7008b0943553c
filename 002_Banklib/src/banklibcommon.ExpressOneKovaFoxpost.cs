/*
 * Three methods turn a spreadsheet-like file read through csvcreate into one account statement in
 * the shared cam object, and each returns true on success or false if any exception is thrown.
 * Each method follows the same order: it hashes the file for the message id, calls Camnew and then
 * writes into cam.BkToCstmrStmt, so Camnew must run first. Next it finds the statement date range
 * and builds two zero balances. It totals the credit and debit amounts over every data row, then
 * emits one entry for each row whose first column is not blank. The methods differ in the first
 * data row, the columns read and the transaction codes written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Globalization;
using kontirdotnet;
using kontirdotnetplugin;
using filesha;
using System.Text.RegularExpressions;
using Str = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Data rows run from 2 to cs.maxsor, so row 1 is never read. If an exception is thrown
        /// after Camnew, the method returns false and cam keeps whatever fields were already
        /// written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool e1tocam(string filename)
        {
            int d = 0;
            try
            {
                // The value filesha.GetHashSha256 returns for the file becomes the group header
                // MsgId.
                string sha = filesha.filesha.GetHashSha256(filename);
                csvcreate cs = new csvcreate(filename, Str.iAGT7PZUW(11588), false);
                // Camnew runs before any cam field is set, because every later line writes under
                // cam.BkToCstmrStmt.
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = sha;
                // min starts at MaxValue and max at MinValue so the first parsed row replaces
                // both. If there are no data rows, they stay crossed (min after max) and go into
                // the statement as they are.
                DateTime min = DateTime.MaxValue;
                DateTime max = DateTime.MinValue;
                // This scan covers every row from 2 up, including rows the entry loop later skips
                // for a blank first column. Each of those rows still needs a date in column 6 that
                // parses, or the method returns false.
                for (int i = 2; i <= cs.maxsor; i++)
                {
                    string d0 = cs.ReadCell(i, 6);
                    // Convert.ToDateTime parses with the current culture. If the rows hold days 3,
                    // 1 and 5 of one month, min ends at day 1 and max at day 5.
                    DateTime d1 = Convert.ToDateTime(d0);
                    if (d1 > max) max = d1;
                    if (d1 < min) min = d1;
                    d = i;
                }
                DateTime ddate = DateTime.MinValue;

                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = String.Empty;
                // The header creation time is the latest row date, not the time of the conversion.
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = max;

                List<AccountStatement2> z = new List<AccountStatement2>();
                AccountStatement2 r = new AccountStatement2();
                // The statement Id is the latest date formatted with a fixed pattern string, so
                // two files with the same latest date get the same Id.
                r.Id = max.ToString(Str.iAGT7PZUW(11470));
                r.LglSeqNb = Str.iAGT7PZUW(11490);
                r.CreDtTm = max;
                r.FrToDt = new DateTimePeriodDetails();
                r.FrToDt.FrDtTm = Convert.ToDateTime(max).ToString();
                r.FrToDt.ToDtTm = max;
                r.Acct = new CashAccount20();
                r.Acct.Id = new AccountIdentification4Choice();
                r.Acct.Id.Item = Str.iAGT7PZUW(12734);
                r.Acct.Ccy = Str.iAGT7PZUW(5108);
                r.CreDtTm = max;
                // FrToDt is rebuilt here, so the period that remains runs from min (stored as text
                // in the current culture) to max.
                r.FrToDt = new DateTimePeriodDetails();
                r.FrToDt.FrDtTm = Convert.ToDateTime(min).ToString();
                r.FrToDt.ToDtTm = max;
                List<CashBalance3> lbal = new List<CashBalance3>();
                // No cell is read for either balance. The opening balance is 0, credit, dated min,
                // and the closing balance is 0, credit, dated max. The type codes that remain are
                // OPBD and CLBD.
                CashBalance3 bal1 = new CashBalance3();
                bal1.Tp = new BalanceType12();
                bal1.Tp.CdOrPrtry = new BalanceType5Choice();
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                bal1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal1.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal1.Amt.Value = 0;
                bal1.Dt = new DateAndDateTimeChoice();
                bal1.Dt.Item = min;
                bal1.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal1);
                CashBalance3 bal2 = new CashBalance3();
                bal2.Tp = new BalanceType12();
                bal2.Tp.CdOrPrtry = new BalanceType5Choice();
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                bal2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal2.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal2.Amt.Value = 0;
                bal2.Dt = new DateAndDateTimeChoice();
                bal2.Dt.Item = max;
                bal2.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal2);
                r.Bal = lbal.ToArray();
                decimal ttlcdt = 0m;
                decimal ttldbt = 0m;
                // This is a second pass over the same rows, summing column 4 into a credit total
                // and a debit total.
                for (int i = 2; i <= cs.maxsor; i++)
                {
                    string s2 = cs.ReadCell(i, 4);
                    // Commas become dots before an invariant-culture parse, so "-12,50" reads as
                    // -12.50. A value holding both a comma and a dot, such as "1.234,50", becomes
                    // "1.234.50" and throws.
                    s2 = s2.Replace(',', '.').AllTrim();
                    decimal quant = Decimal.Parse(s2, NumberStyles.Float, CultureInfo.InvariantCulture);
                    // Zero falls into the debit branch but adds nothing. For amounts 100, -30 and
                    // -20, ttlcdt is 100 and ttldbt is -50.
                    if (quant > 0) ttlcdt += quant; else ttldbt += quant;
                    d = i;
                }

                r.TxsSummry = new TotalTransactions2();
                r.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                // Both sums are stored as absolute values, so the example above gives a credit sum
                // of 100 and a debit sum of 50. Only Sum is set; no entry count is written.
                r.TxsSummry.TtlCdtNtries.Sum = Math.Abs(ttlcdt);
                r.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                r.TxsSummry.TtlDbtNtries.Sum = Math.Abs(ttldbt);
                List<ReportEntry2> lstre2 = new List<ReportEntry2>();
                // s3 counts only the entries actually emitted, so NtryRef values stay consecutive
                // when rows are skipped. StringExtensions.strzero is given the count and the width
                // 7.
                int s3 = 1;
                for (int i = 2; i <= cs.maxsor; i++)
                {
                    string r21 = cs.ReadCell(i, 1);
                    // A row with a blank first column produces no entry, yet its amount is already
                    // in the totals and its date in the range above.
                    if (!String.IsNullOrWhiteSpace(r21))
                    {
                        // The amount is read through a cell reference built from a fixed prefix
                        // and the row number, not by column index.
                        string s4 = cs.ReadCell(Str.iAGT7PZUW(9748) + i.ToString());
                        s4 = s4.Replace(',', '.').AllTrim();
                        decimal quant = Decimal.Parse(s4, NumberStyles.Float, CultureInfo.InvariantCulture);
                        ReportEntry2 re2 = new ReportEntry2();
                        re2.NtryRef = StringExtensions.strzero(s3.ToString(), 7);
                        s3++;
                        // The booking date comes from another cell in the same row and is parsed
                        // in the current culture. ddate holds only the value for the current row.
                        ddate = Convert.ToDateTime(cs.ReadCell(Str.iAGT7PZUW(11436) + i.ToString()));
                        re2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        // The amount is stored unsigned, and the sign picks the indicator: -30
                        // becomes 30 DBIT, while 30 or 0 becomes CRDT.
                        re2.Amt.Value = Math.Abs(Convert.ToDecimal(quant, CultureInfo.InvariantCulture));
                        re2.Amt.Ccy = Str.iAGT7PZUW(5108);
                        re2.CdtDbtInd = (quant < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                        re2.Sts = EntryStatus2Code.BOOK;
                        re2.BookgDt = new DateAndDateTimeChoice();
                        re2.BookgDt.Item = ddate;
                        re2.ValDt = new DateAndDateTimeChoice();
                        // The value date is always the same as the booking date.
                        re2.ValDt.Item = re2.BookgDt.Item;
                        re2.BkTxCd = new BankTransactionCodeStructure4();
                        re2.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        re2.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // Every entry from this method gets the same domain, family and sub-family
                        // codes.
                        re2.BkTxCd.Domn.Cd = Str.iAGT7PZUW(12790);
                        re2.BkTxCd.Domn.Fmly.Cd = Str.iAGT7PZUW(12598);
                        re2.BkTxCd.Domn.Fmly.SubFmlyCd = Str.iAGT7PZUW(12610);
                        re2.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
                        List<EntryDetails1> lent = new List<EntryDetails1>();
                        EntryDetails1 ent = new EntryDetails1();
                        ent.TxDtls = new EntryTransaction2[1];
                        ent.TxDtls[0] = new EntryTransaction2();
                        ent.TxDtls[0].RltdPties = new TransactionParty2();
                        ent.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // One name cell goes to the debtor for a positive amount and to the
                        // creditor for a negative one. A zero amount leaves both names empty. The
                        // text is cut with SafeSubstring(0, 40) before otpstrs.E1KarCsere is
                        // applied.
                        ent.TxDtls[0].RltdPties.Dbtr.Nm = quant > 0 ? otpstrs.E1KarCsere(cs.ReadCell(Str.iAGT7PZUW(9934) + i.ToString()).SafeSubstring(0, 40)) : String.Empty;
                        ent.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ent.TxDtls[0].RltdPties.Cdtr.Nm = quant < 0 ? otpstrs.E1KarCsere(cs.ReadCell(Str.iAGT7PZUW(9934) + i.ToString()).SafeSubstring(0, 40)) : String.Empty;
                        ent.TxDtls[0].RmtInf = new RemittanceInformation5();
                        ent.TxDtls[0].RmtInf.Ustrd = new string[1];
                        // The remittance text comes from its own cell and goes through
                        // otpstrs.E1KarCsere with no length cut.
                        ent.TxDtls[0].RmtInf.Ustrd[0] = otpstrs.E1KarCsere(cs.ReadCell(Str.iAGT7PZUW(11448) + i.ToString()));
                        lent.Add(ent);
                        // Each entry holds exactly one EntryDetails1, which holds exactly one
                        // transaction.
                        re2.NtryDtls = lent.ToArray();
                        lstre2.Add(re2);
                    }
                }
                r.Ntry = lstre2.ToArray();
                z.Add(r);
                // The finished statement is the only element of Stmt, replacing any earlier one.
                cam.BkToCstmrStmt.Stmt = z.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, whether reading the file or parsing a cell, ends the conversion
                // with false. Neither the row nor the cause leaves the method.
                return false;
            }
        }
        /// <summary>
        /// Data rows run from 4 up to cs.maxsor - 1, because both loops use a strict less-than, so
        /// row maxsor is never read. All dates come from one cell rather than from the rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool kova1tocam(string filename)
        {
            int d = 0;
            try
            {
                string sha = filesha.filesha.GetHashSha256(filename);
                csvcreate cs = new csvcreate(filename);
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = sha;
                DateTime min = DateTime.MinValue;
                // A fixed regex pulls a date out of a single header cell, and the time part is
                // dropped. If the cell is blank or the pattern does not match, min stays
                // DateTime.MinValue, and every date in the statement, header and entries alike,
                // becomes that value.
                var s = cs.ReadCell(Str.iAGT7PZUW(12800));
                if (!String.IsNullOrWhiteSpace(s))
                {
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(Str.iAGT7PZUW(12464));
                    Match m = r.Match(s);
                    if (m.Success)
                    {
                        min = Convert.ToDateTime(m.Value).Date;
                    }
                }
                // max equals min, so the statement period, both balances and the creation time all
                // fall on that one day.
                DateTime max = min;

                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = String.Empty;
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = max;

                List<AccountStatement2> z = new List<AccountStatement2>();
                AccountStatement2 r2 = new AccountStatement2();
                r2.Id = max.ToString(Str.iAGT7PZUW(11470));
                r2.LglSeqNb = Str.iAGT7PZUW(11490);
                r2.CreDtTm = max;
                r2.FrToDt = new DateTimePeriodDetails();
                // FrDtTm keeps the text form of that day in the current culture, while ToDtTm
                // keeps the DateTime itself.
                r2.FrToDt.FrDtTm = Convert.ToDateTime(max).ToString();
                r2.FrToDt.ToDtTm = max;
                r2.Acct = new CashAccount20();
                r2.Acct.Id = new AccountIdentification4Choice();
                r2.Acct.Id.Item = Str.iAGT7PZUW(12808);
                r2.Acct.Ccy = Str.iAGT7PZUW(5108);
                List<CashBalance3> lbal = new List<CashBalance3>();
                CashBalance3 bal1 = new CashBalance3();
                bal1.Tp = new BalanceType12();
                bal1.Tp.CdOrPrtry = new BalanceType5Choice();
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                // The balance type that remains is OPBD. Both balances here are 0, credit, on the
                // same day.
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                bal1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal1.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal1.Amt.Value = 0;
                bal1.Dt = new DateAndDateTimeChoice();
                bal1.Dt.Item = max;
                bal1.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal1);
                CashBalance3 bal2 = new CashBalance3();
                bal2.Tp = new BalanceType12();
                bal2.Tp.CdOrPrtry = new BalanceType5Choice();
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                bal2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal2.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal2.Amt.Value = 0;
                bal2.Dt = new DateAndDateTimeChoice();
                bal2.Dt.Item = max;
                bal2.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal2);
                r2.Bal = lbal.ToArray();
                decimal ttlcdt = 0;
                decimal ttldbt = 0;
                // Amounts come from column 3 and are split by sign as in the other methods. Every
                // row in range needs a number there, even one the entry loop later skips.
                for (int i = 4; i < cs.maxsor; i++)
                {
                    string s2 = cs.ReadCell(i, 3);
                    s2 = s2.Replace(',', '.').AllTrim();
                    decimal quant = Decimal.Parse(s2, NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (quant > 0) ttlcdt += quant; else ttldbt += quant;
                    d = i;
                }
                r2.TxsSummry = new TotalTransactions2();
                r2.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                // Both sums are stored as absolute values: amounts 50 and -20 give 50 credit and
                // 20 debit.
                r2.TxsSummry.TtlCdtNtries.Sum = Math.Abs(ttlcdt);
                r2.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                r2.TxsSummry.TtlDbtNtries.Sum = Math.Abs(ttldbt);
                List<ReportEntry2> lstre2 = new List<ReportEntry2>();
                int s3 = 1;
                for (int i = 4; i < cs.maxsor; i++)
                {
                    string r21 = cs.ReadCell(i, 1);
                    // Rows with a blank first column are skipped here but are already counted in
                    // the totals.
                    if (!String.IsNullOrWhiteSpace(r21))
                    {
                        // The amount cell is addressed by a prefix plus the row number, and the
                        // amount is parsed the same way as in the totals loop.
                        string s4 = cs.ReadCell(Str.iAGT7PZUW(9934) + i.ToString());
                        s4 = s4.Replace(',', '.').AllTrim();
                        decimal quant = Decimal.Parse(s4, NumberStyles.Float, CultureInfo.InvariantCulture);
                        ReportEntry2 re2 = new ReportEntry2();
                        re2.NtryRef = StringExtensions.strzero(s3.ToString(), 7);
                        s3++;
                        re2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        re2.Amt.Value = Math.Abs(Convert.ToDecimal(quant, CultureInfo.InvariantCulture));
                        re2.Amt.Ccy = Str.iAGT7PZUW(5108);
                        re2.CdtDbtInd = (quant < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                        re2.Sts = EntryStatus2Code.BOOK;
                        re2.BookgDt = new DateAndDateTimeChoice();
                        // Every entry is booked and valued on the single day from the header cell,
                        // whatever the row holds.
                        re2.BookgDt.Item = min;
                        re2.ValDt = new DateAndDateTimeChoice();
                        re2.ValDt.Item = re2.BookgDt.Item;
                        re2.BkTxCd = new BankTransactionCodeStructure4();
                        re2.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        re2.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // The domain code here differs from the one used by the other two methods.
                        // The family and sub-family codes are the same.
                        re2.BkTxCd.Domn.Cd = Str.iAGT7PZUW(12862);
                        re2.BkTxCd.Domn.Fmly.Cd = Str.iAGT7PZUW(12598);
                        re2.BkTxCd.Domn.Fmly.SubFmlyCd = Str.iAGT7PZUW(12610);
                        re2.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
                        List<EntryDetails1> lent = new List<EntryDetails1>();
                        EntryDetails1 ent = new EntryDetails1();
                        ent.TxDtls = new EntryTransaction2[1];
                        ent.TxDtls[0] = new EntryTransaction2();
                        ent.TxDtls[0].RltdPties = new TransactionParty2();
                        ent.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // The party name is taken as read, cut with SafeSubstring(0, 40) and not
                        // passed through otpstrs.E1KarCsere. It goes to the debtor when the amount
                        // is positive and to the creditor when negative.
                        ent.TxDtls[0].RltdPties.Dbtr.Nm = quant > 0 ? cs.ReadCell(Str.iAGT7PZUW(11448) + i.ToString()).SafeSubstring(0, 40) : String.Empty;
                        ent.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ent.TxDtls[0].RltdPties.Cdtr.Nm = quant < 0 ? cs.ReadCell(Str.iAGT7PZUW(11448) + i.ToString()).SafeSubstring(0, 40) : String.Empty;
                        ent.TxDtls[0].RmtInf = new RemittanceInformation5();
                        ent.TxDtls[0].RmtInf.Ustrd = new string[1];
                        // The remittance text is copied from its cell unchanged.
                        ent.TxDtls[0].RmtInf.Ustrd[0] = cs.ReadCell(Str.iAGT7PZUW(11512) + i.ToString());
                        lent.Add(ent);
                        re2.NtryDtls = lent.ToArray();
                        lstre2.Add(re2);
                    }
                }
                r2.Ntry = lstre2.ToArray();
                z.Add(r2);
                cam.BkToCstmrStmt.Stmt = z.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception returns false, with no detail of where the conversion stopped.
                return false;
            }
        }
        /// <summary>
        /// All reads happen after cs.Sheetcsere(2), and data rows run from 11 to cs.maxsor. Dates
        /// are stored compactly and are reshaped before parsing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool fox1tocam(string filename)
        {
            int d = 0;
            try
            {
                string sha = filesha.filesha.GetHashSha256(filename);
                csvcreate cs = new csvcreate(filename);
                cs.Sheetcsere(2);
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = sha;
                DateTime min = DateTime.MaxValue;
                DateTime max = DateTime.MinValue;
                // Every row from 11 up must hold a date cell in column 6 of at least six
                // characters, or Substring throws and the method returns false.
                for (int i = 11; i <= cs.maxsor; i++)
                {
                    string s1= cs.ReadCell(i, 6);
                    // The cell is split after its fourth and sixth characters, with a fixed
                    // separator string inserted between the parts: "ABCDEFGH" becomes "ABCD",
                    // separator, "EF", separator, "GH". The result is then parsed with
                    // DateTime.Parse in the current culture.
                    s1 = s1.Substring(0, 4) + Str.iAGT7PZUW(11666) + s1.Substring(4, 2) + Str.iAGT7PZUW(11666) + s1.Substring(6);
                    DateTime d1 = DateTime.Parse(s1);
                    if (d1 > max) max = d1;
                    if (d1 < min) min = d1;
                    d = i;
                }
                DateTime ddate=DateTime.MinValue;

                // The recipient name is read from one fixed cell, unlike the other methods, which
                // leave it empty.
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = cs.ReadCell(Str.iAGT7PZUW(11796));
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = max;
                
                List<AccountStatement2> z = new List<AccountStatement2>();
                AccountStatement2 r = new AccountStatement2();
                r.Id = max.ToString(Str.iAGT7PZUW(11470));
                r.LglSeqNb = Str.iAGT7PZUW(11490);
                r.CreDtTm = max;
                r.FrToDt = new DateTimePeriodDetails();
                r.FrToDt.FrDtTm = Convert.ToDateTime(max).ToString();
                r.FrToDt.ToDtTm = max;
                r.Acct = new CashAccount20();
                r.Acct.Id = new AccountIdentification4Choice();
                r.Acct.Id.Item = Str.iAGT7PZUW(12874);
                r.Acct.Ccy = Str.iAGT7PZUW(5108);
                r.CreDtTm = max;
                r.FrToDt = new DateTimePeriodDetails();
                // As in the first method, the period that remains runs from the earliest row date
                // (as text) to the latest.
                r.FrToDt.FrDtTm = Convert.ToDateTime(min).ToString();
                r.FrToDt.ToDtTm = max;
                List<CashBalance3> lbal = new List<CashBalance3>();
                CashBalance3 bal1 = new CashBalance3();
                bal1.Tp = new BalanceType12();
                bal1.Tp.CdOrPrtry = new BalanceType5Choice();
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                bal1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                bal1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal1.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal1.Amt.Value = 0;
                bal1.Dt = new DateAndDateTimeChoice();
                bal1.Dt.Item = min;
                bal1.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal1);
                CashBalance3 bal2 = new CashBalance3();
                bal2.Tp = new BalanceType12();
                bal2.Tp.CdOrPrtry = new BalanceType5Choice();
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                bal2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                bal2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                bal2.Amt.Ccy = Str.iAGT7PZUW(5108);
                bal2.Amt.Value = 0;
                bal2.Dt = new DateAndDateTimeChoice();
                bal2.Dt.Item = max;
                bal2.CdtDbtInd = CreditDebitCode.CRDT;
                lbal.Add(bal2);
                // The opening balance is dated at the earliest row date and the closing balance at
                // the latest. Both are 0 and credit.
                r.Bal = lbal.ToArray();
                decimal ttlcdt = 0m;
                decimal ttldbt = 0m;
                for (int i = 11; i <= cs.maxsor; i++)
                {
                    // Column 8 holds the amounts. Commas become dots before the invariant parse,
                    // so "7,5" reads as 7.5.
                    string s2 = cs.ReadCell(i, 8);
                    s2 = s2.Replace(',', '.').AllTrim();
                    decimal quant = Decimal.Parse(s2, NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (quant > 0) ttlcdt += quant; else ttldbt += quant;
                    d = i;
                }

                r.TxsSummry = new TotalTransactions2();
                r.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                r.TxsSummry.TtlCdtNtries.Sum = Math.Abs(ttlcdt);
                r.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                r.TxsSummry.TtlDbtNtries.Sum = Math.Abs(ttldbt);
                List<ReportEntry2> lstre2 = new List<ReportEntry2>();
                int s3 = 1;
                for (int i = 11; i <= cs.maxsor; i++)
                {
                    string r21 = cs.ReadCell(i, 1);
                    // Rows with a blank first column produce no entry but are already counted in
                    // the totals and date range.
                    if (!String.IsNullOrWhiteSpace(r21))
                    {
                        string s4 = cs.ReadCell(Str.iAGT7PZUW(11672) + i.ToString());
                        s4 = s4.Replace(',', '.').AllTrim();
                        decimal quant = Decimal.Parse(s4, NumberStyles.Float, CultureInfo.InvariantCulture);
                        ReportEntry2 re2 = new ReportEntry2();
                        re2.NtryRef =StringExtensions.strzero(s3.ToString(), 7);
                        s3++;
                        // The booking date is read again through a cell reference and reshaped
                        // exactly as in the first scan, so it must also be at least six characters
                        // long.
                        string s2 = cs.ReadCell(Str.iAGT7PZUW(11436) + i.ToString());
                        s2 = s2.Substring(0, 4) + Str.iAGT7PZUW(11666) + s2.Substring(4, 2) + Str.iAGT7PZUW(11666) + s2.Substring(6);
                        ddate = Convert.ToDateTime(s2);
                        re2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        re2.Amt.Value = Math.Abs(Convert.ToDecimal(quant, CultureInfo.InvariantCulture));
                        re2.Amt.Ccy = Str.iAGT7PZUW(5108);
                        // A negative amount gives DBIT; zero or positive gives CRDT, and the
                        // stored amount is the absolute value.
                        re2.CdtDbtInd = (quant < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                        re2.Sts = EntryStatus2Code.BOOK;
                        re2.BookgDt = new DateAndDateTimeChoice();
                        re2.BookgDt.Item = ddate;
                        re2.ValDt = new DateAndDateTimeChoice();
                        re2.ValDt.Item = re2.BookgDt.Item;
                        re2.BkTxCd = new BankTransactionCodeStructure4();
                        re2.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        re2.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // Both the domain and family codes differ from those in the other methods;
                        // the sub-family code is shared.
                        re2.BkTxCd.Domn.Cd = Str.iAGT7PZUW(12922);
                        re2.BkTxCd.Domn.Fmly.Cd = Str.iAGT7PZUW(12932);
                        re2.BkTxCd.Domn.Fmly.SubFmlyCd = Str.iAGT7PZUW(12610);
                        re2.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
                        List<EntryDetails1> lent = new List<EntryDetails1>();
                        EntryDetails1 ent = new EntryDetails1();
                        ent.TxDtls = new EntryTransaction2[1];
                        ent.TxDtls[0] = new EntryTransaction2();
                        ent.TxDtls[0].RltdPties = new TransactionParty2();
                        ent.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // The name cell is cut with SafeSubstring(0, 40) and placed on the debtor
                        // side for a positive amount or the creditor side for a negative one. Zero
                        // leaves both names empty.
                        ent.TxDtls[0].RltdPties.Dbtr.Nm = quant > 0 ? cs.ReadCell(Str.iAGT7PZUW(11442) + i.ToString()).SafeSubstring(0, 40) : String.Empty;
                        ent.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ent.TxDtls[0].RltdPties.Cdtr.Nm = quant < 0 ? cs.ReadCell(Str.iAGT7PZUW(11442) + i.ToString()).SafeSubstring(0, 40) : String.Empty;
                        ent.TxDtls[0].RmtInf = new RemittanceInformation5();
                        ent.TxDtls[0].RmtInf.Ustrd = new string[1];
                        // The remittance line joins two fixed strings with two cells of the row,
                        // so it holds both values in one unstructured text.
                        ent.TxDtls[0].RmtInf.Ustrd[0] = Str.iAGT7PZUW(12944) + cs.ReadCell(Str.iAGT7PZUW(11660) + i.ToString()) + Str.iAGT7PZUW(12980) + cs.ReadCell(Str.iAGT7PZUW(11512) + i.ToString()) ;
                        lent.Add(ent);
                        re2.NtryDtls = lent.ToArray();
                        lstre2.Add(re2);
                    }
                }
                r.Ntry = lstre2.ToArray();
                z.Add(r);
                cam.BkToCstmrStmt.Stmt = z.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception ends the conversion with false, and cam may already hold partly
                // written fields.
                return false;
            }
        }
    }
}
