/*
 * Converts two kinds of CSV export into the ISO 20022 bank-to-customer statement object held in
 * this.cam, then copies that object into the kivonat record and checks the database for an earlier
 * import. wordline1tocam and paypal1tocam each call Camnew(), stamp the group header with the
 * value of filesha.GetHashSha256 for the file, and scan the rows three times: for the date range,
 * for the credit and debit totals, and for the entries. Each stores a single statement with zero
 * opening and closing balances. cam2kivonat reads whatever this.cam holds, so it must run after
 * one of the converters succeeds. kivonatkeres looks a message id up in the database, while the
 * converters and cam2kivonat report failure by returning false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Packaging;
using System.Xml.Serialization;
using System.Globalization;
using System.Runtime.CompilerServices;
using kontirdotnet;
using filesha;
using Str = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Reads data rows 2 through csr.maxsor, with dates parsed by an exact pattern and culture
        /// and amounts in one signed column. Returns true once this.cam.BkToCstmrStmt.Stmt holds
        /// one statement. Any exception, such as an unparsable date or amount, returns false and
        /// leaves this.cam with whatever was assigned before the failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool wordline1tocam(string filename)
        {
            int i = 0;
            try
            {
                // This value becomes GrpHdr.MsgId, which cam2kivonat copies into kivonat.msgid and
                // kivonatkeres searches for.
                string msgid = filesha.filesha.GetHashSha256(filename);
                csvcreate csr = new csvcreate(filename, Str.iAGT7PZUW(11588), false);
                // Camnew() must run before the header assignments, which write straight into
                // GrpHdr and GrpHdr.MsgRcpt without creating them.
                this.Camnew();
                this.cam.BkToCstmrStmt.GrpHdr.MsgId = msgid;
                CultureInfo hu = new CultureInfo(Str.iAGT7PZUW(11720));
                // Starting at the opposite extremes lets the first parsed row set both bounds.
                // With no data rows (maxsor below 2), mindate stays DateTime.MaxValue and maxdate
                // stays DateTime.MinValue, and these flow unchanged into the header and balance
                // dates.
                DateTime mindate = DateTime.MaxValue;
                DateTime maxdate = DateTime.MinValue;
                for (i = 2; i <= csr.maxsor; i++)
                {
                    // The cell address is a column string from Str followed by the row number, so
                    // iteration 5 reads that column's cell in row 5.
                    string ddat = csr.ReadCell(Str.iAGT7PZUW(11512) + i.ToString());
                    DateTime dat = DateTime.ParseExact(ddat, Str.iAGT7PZUW(12224), hu);
                    if (dat > maxdate) maxdate = dat;
                    if (dat < mindate) mindate = dat;
                }
                DateTime hodate = DateTime.MinValue;
                // The recipient name comes from one fixed cell rather than from a data row.
                this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = csr.ReadCell(Str.iAGT7PZUW(11496));
                this.cam.BkToCstmrStmt.GrpHdr.CreDtTm = maxdate;
                List<AccountStatement2> hostlsu = new List<AccountStatement2>();
                AccountStatement2 hostl = new AccountStatement2();
                // The statement id is the latest row date formatted with a pattern from Str, so
                // two files with the same latest date get the same id.
                hostl.Id = maxdate.ToString(Str.iAGT7PZUW(11470)); ;
                hostl.LglSeqNb = Str.iAGT7PZUW(11490);
                hostl.CreDtTm = maxdate;
                hostl.FrToDt = new DateTimePeriodDetails();
                hostl.FrToDt.FrDtTm = Convert.ToDateTime(maxdate).ToString();
                hostl.FrToDt.ToDtTm = maxdate;
                hostl.Acct = new CashAccount20();
                hostl.Acct.Id = new AccountIdentification4Choice();
                // The account id is a fixed string from Str, not a value from the file; the
                // currency comes from one fixed cell, which is read again for each balance and
                // entry.
                hostl.Acct.Id.Item = Str.iAGT7PZUW(13298);
                hostl.Acct.Ccy = csr.ReadCell(Str.iAGT7PZUW(13348));
                hostl.CreDtTm = maxdate;
                hostl.FrToDt = new DateTimePeriodDetails();
                // The period runs from the earliest to the latest row date. FrDtTm is a string, so
                // mindate goes in as its default ToString text, while ToDtTm keeps the DateTime.
                hostl.FrToDt.FrDtTm = Convert.ToDateTime(mindate).ToString();
                hostl.FrToDt.ToDtTm = maxdate;
                // The opening (OPBD) and closing (CLBD) balances are both zero credits, dated at
                // mindate and maxdate; cam2kivonat copies them into nyito and zaro, so both become
                // 0.
                List<CashBalance3> proplus = new List<CashBalance3>();
                CashBalance3 pro1 = new CashBalance3();
                pro1.Tp = new BalanceType12();
                pro1.Tp.CdOrPrtry = new BalanceType5Choice();
                pro1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                pro1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                pro1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                pro1.Amt.Ccy = csr.ReadCell(Str.iAGT7PZUW(13348));
                pro1.Amt.Value = (decimal)0;
                pro1.Dt = new DateAndDateTimeChoice();
                pro1.Dt.Item = mindate;
                pro1.CdtDbtInd = CreditDebitCode.CRDT;
                proplus.Add(pro1);
                CashBalance3 pro2 = new CashBalance3();
                pro2.Tp = new BalanceType12();
                pro2.Tp.CdOrPrtry = new BalanceType5Choice();
                pro2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                pro2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                pro2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                pro2.Amt.Ccy = csr.ReadCell(Str.iAGT7PZUW(13348));
                pro2.Amt.Value = (decimal)0;
                pro2.Dt = new DateAndDateTimeChoice();
                pro2.Dt.Item = maxdate;
                pro2.CdtDbtInd = CreditDebitCode.CRDT;
                proplus.Add(pro2);
                hostl.Bal = proplus.ToArray();
                // Every row in the range is summed, including rows the entry loop below skips for
                // a blank first column. For example, "-12,50" becomes "-12.50", is parsed with the
                // invariant culture to -12.50 and is added to debitsum, while "7,25" adds 7.25 to
                // creditsum. A zero amount falls into debitsum but changes nothing.
                decimal creditsum = 0;
                decimal debitsum = 0;
                for (i = 2; i <= csr.maxsor; i++)
                {
                    string ddat = csr.ReadCell(Str.iAGT7PZUW(13280) + i.ToString());
                    ddat = ddat.Replace(',', '.').AllTrim();
                    decimal dat = decimal.Parse(ddat, NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (dat > 0)
                        creditsum += dat;
                    else
                        debitsum += dat;
                }
                hostl.TxsSummry = new TotalTransactions2();
                hostl.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                // Both totals are stored as positive magnitudes, so a debitsum of -12.50 is stored
                // as 12.50. Direction is carried by which total holds the amount, and only Sum is
                // set, not entry counts.
                hostl.TxsSummry.TtlCdtNtries.Sum = Math.Abs(creditsum);
                hostl.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                hostl.TxsSummry.TtlDbtNtries.Sum = Math.Abs(debitsum);
                List<ReportEntry2> tetelek = new List<ReportEntry2>();
                // ntryref advances only for rows that produce an entry, so references stay
                // consecutive when rows are skipped; each one is formatted with strzero(7).
                long ntryref = 1;
                for (i = 2; i <= csr.maxsor; i++)
                {
                    // A row becomes an entry only when the cell at row i, column 1 is not blank.
                    string hiv = csr.ReadCell(i, 1);
                    if (!String.IsNullOrWhiteSpace(hiv))
                    {
                        string ddat = csr.ReadCell(Str.iAGT7PZUW(13280) + i.ToString());
                        ddat = ddat.Replace(',', '.').AllTrim();
                        decimal dat = decimal.Parse(ddat, NumberStyles.Float, CultureInfo.InvariantCulture);
                        ReportEntry2 ntry = new ReportEntry2();
                        ntry.NtryRef = (ntryref++).ToString().strzero(7);
                        string isq = csr.ReadCell(Str.iAGT7PZUW(11512) + i.ToString());
                        // The booking date uses the same pattern and culture as the first loop,
                        // and the value date below is set to the same instant.
                        hodate = DateTime.ParseExact(isq, Str.iAGT7PZUW(12224), hu);
                        ntry.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        // The stored amount is the magnitude, and the sign moves into CdtDbtInd:
                        // negative gives DBIT, zero or positive gives CRDT. For example, -12.50 is
                        // stored as 12.50 DBIT.
                        ntry.Amt.Value = Math.Abs(Convert.ToDecimal(dat, CultureInfo.InvariantCulture));
                        ntry.Amt.Ccy = csr.ReadCell(Str.iAGT7PZUW(13348));
                        ntry.CdtDbtInd = dat < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
                        ntry.Sts = EntryStatus2Code.BOOK;
                        ntry.BookgDt = new DateAndDateTimeChoice();
                        ntry.BookgDt.Item = hodate;
                        ntry.ValDt = new DateAndDateTimeChoice();
                        ntry.ValDt.Item = ntry.BookgDt.Item;
                        ntry.BkTxCd = new BankTransactionCodeStructure4();
                        ntry.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        ntry.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // The domain, family and sub-family codes are fixed strings from Str;
                        // cam2kivonat joins them into banktrankod. Prtry is created empty.
                        ntry.BkTxCd.Domn.Cd = Str.iAGT7PZUW(13356);
                        ntry.BkTxCd.Domn.Fmly.Cd = Str.iAGT7PZUW(13370);
                        ntry.BkTxCd.Domn.Fmly.SubFmlyCd = Str.iAGT7PZUW(13378);
                        ntry.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                        // One detail with one transaction is created. Both party names are empty
                        // and no counterparty accounts exist, so cam2kivonat leaves pnev empty and
                        // sets ellenszamla to an empty string. The remittance text is a single
                        // cell of the row.
                        List<EntryDetails1> ndetails = new List<EntryDetails1>();
                        EntryDetails1 ndetail = new EntryDetails1();
                        ndetail.TxDtls = new EntryTransaction2[1];
                        ndetail.TxDtls[0] = new EntryTransaction2();
                        ndetail.TxDtls[0].RltdPties = new TransactionParty2();
                        ndetail.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        ndetail.TxDtls[0].RltdPties.Dbtr.Nm = string.Empty;
                        ndetail.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ndetail.TxDtls[0].RltdPties.Cdtr.Nm = string.Empty;
                        ndetail.TxDtls[0].RmtInf = new RemittanceInformation5();
                        ndetail.TxDtls[0].RmtInf.Ustrd = new string[1];
                        ndetail.TxDtls[0].RmtInf.Ustrd[0] = csr.ReadCell(Str.iAGT7PZUW(11526) + i.ToString());
                        ndetails.Add(ndetail);
                        ntry.NtryDtls = ndetails.ToArray();
                        tetelek.Add(ntry);

                    }
                }
                // All entries go into one statement, which replaces any Stmt array already on
                // this.cam.
                hostl.Ntry = tetelek.ToArray();
                hostlsu.Add(hostl);
                this.cam.BkToCstmrStmt.Stmt = hostlsu.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Uses data rows 9 through csr.maxsor - 1, so rows before 9 and the final row are left out
        /// of all three scans, while fixed cells supply the recipient, currency and account. Dates
        /// go through DateTime.Parse and Convert.ToDateTime, which follow the current culture. The
        /// true/false contract is the same as in wordline1tocam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool paypal1tocam(string filename)
        {
            int i = 0;
            try
            {
                string msgid = filesha.filesha.GetHashSha256(filename);
                // The file is opened with csvcreate's single-argument constructor, unlike in
                // wordline1tocam.
                csvcreate csr = new csvcreate(filename);
                this.Camnew();
                this.cam.BkToCstmrStmt.GrpHdr.MsgId = msgid;
                DateTime mindate = DateTime.MaxValue;
                DateTime maxdate = DateTime.MinValue;
                for (i = 9; i <= csr.maxsor - 1; i++)
                {
                    string ddat = csr.ReadCell(Str.iAGT7PZUW(11512) + i.ToString());
                    // DateTime.Parse uses the current thread culture, so the accepted date layout
                    // depends on the machine running the import.
                    DateTime dat = DateTime.Parse(ddat);
                    if (dat > maxdate) maxdate = dat;
                    if (dat < mindate) mindate = dat;
                }
                DateTime hodate = DateTime.MinValue;
                this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = csr.ReadCell(Str.iAGT7PZUW(13386));
                this.cam.BkToCstmrStmt.GrpHdr.CreDtTm = maxdate;
                List<AccountStatement2> hostlsu = new List<AccountStatement2>();
                AccountStatement2 hostl = new AccountStatement2();
                hostl.Id = maxdate.ToString(Str.iAGT7PZUW(11470)); ;
                hostl.LglSeqNb = Str.iAGT7PZUW(11490);
                hostl.CreDtTm = maxdate;
                hostl.FrToDt = new DateTimePeriodDetails();
                hostl.FrToDt.FrDtTm = Convert.ToDateTime(maxdate).ToString();
                hostl.FrToDt.ToDtTm = maxdate;
                // acct keeps only the last three characters of a fixed cell; for "ABCXYZ" it is
                // "XYZ". It then serves as the currency of the account, both balances and every
                // entry. A cell shorter than three characters makes Substring throw, and the
                // method returns false.
                string acct = csr.ReadCell(Str.iAGT7PZUW(13394));
                acct = acct.Substring(acct.Length - 3);
                hostl.Acct = new CashAccount20();
                hostl.Acct.Id = new AccountIdentification4Choice();
                // The account id is another fixed cell with two Str substrings removed and acct
                // appended, so the currency becomes part of the id.
                hostl.Acct.Id.Item = csr.ReadCell(Str.iAGT7PZUW(13402)).Replace(Str.iAGT7PZUW(13410), "").Replace(Str.iAGT7PZUW(13446), "") + acct;
                hostl.Acct.Ccy = acct;
                hostl.CreDtTm = maxdate;
                hostl.FrToDt = new DateTimePeriodDetails();
                hostl.FrToDt.FrDtTm = Convert.ToDateTime(mindate).ToString();
                hostl.FrToDt.ToDtTm = maxdate;
                List<CashBalance3> proplus = new List<CashBalance3>();
                CashBalance3 pro1 = new CashBalance3();
                pro1.Tp = new BalanceType12();
                pro1.Tp.CdOrPrtry = new BalanceType5Choice();
                pro1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                pro1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                pro1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                pro1.Amt.Ccy = acct;
                pro1.Amt.Value = (decimal)0;
                pro1.Dt = new DateAndDateTimeChoice();
                pro1.Dt.Item = mindate;
                pro1.CdtDbtInd = CreditDebitCode.CRDT;
                proplus.Add(pro1);
                CashBalance3 pro2 = new CashBalance3();
                pro2.Tp = new BalanceType12();
                pro2.Tp.CdOrPrtry = new BalanceType5Choice();
                pro2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                pro2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                pro2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                pro2.Amt.Ccy = acct;
                pro2.Amt.Value = (decimal)0;
                pro2.Dt = new DateAndDateTimeChoice();
                pro2.Dt.Item = maxdate;
                pro2.CdtDbtInd = CreditDebitCode.CRDT;
                proplus.Add(pro2);
                hostl.Bal = proplus.ToArray();
                decimal creditsum = 0;
                decimal debitsum = 0;
                for (i = 9; i <= csr.maxsor - 1; i++)
                {
                    string ddat = csr.ReadCell(Str.iAGT7PZUW(11436) + i.ToString());
                    // Besides the comma-to-dot swap, a further Str string is removed before the
                    // invariant-culture parse; sign handling is the same as in wordline1tocam.
                    ddat = ddat.Replace(',', '.').Replace(Str.iAGT7PZUW(3312), "").AllTrim();
                    decimal dat = decimal.Parse(ddat, NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (dat > 0)
                        creditsum += dat;
                    else
                        debitsum += dat;
                }
                hostl.TxsSummry = new TotalTransactions2();
                hostl.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                hostl.TxsSummry.TtlCdtNtries.Sum = Math.Abs(creditsum);
                hostl.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                hostl.TxsSummry.TtlDbtNtries.Sum = Math.Abs(debitsum);
                List<ReportEntry2> tetelek = new List<ReportEntry2>();
                long ntryref = 1;
                // Entries use the same row range as the totals, but rows with a blank first column
                // are skipped here although they were counted above.
                for (i = 9; i <= csr.maxsor - 1; i++)
                {
                    string hiv = csr.ReadCell(i, 1);
                    if (!String.IsNullOrWhiteSpace(hiv))
                    {
                        string ddat = csr.ReadCell(Str.iAGT7PZUW(11436) + i.ToString());
                        ddat = ddat.Replace(',', '.').Replace(Str.iAGT7PZUW(3312), "").AllTrim();
                        decimal dat = decimal.Parse(ddat, NumberStyles.Float, CultureInfo.InvariantCulture);
                        ReportEntry2 ntry = new ReportEntry2();
                        ntry.NtryRef = (ntryref++).ToString().strzero(7);
                        string isq = csr.ReadCell(Str.iAGT7PZUW(11512) + i.ToString());
                        // Convert.ToDateTime also uses the current culture, matching the
                        // DateTime.Parse call in the first loop.
                        hodate = Convert.ToDateTime(isq);
                        ntry.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        ntry.Amt.Value = Math.Abs(Convert.ToDecimal(dat, CultureInfo.InvariantCulture));
                        ntry.Amt.Ccy = acct;
                        ntry.CdtDbtInd = dat < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
                        ntry.Sts = EntryStatus2Code.BOOK;
                        ntry.BookgDt = new DateAndDateTimeChoice();
                        ntry.BookgDt.Item = hodate;
                        ntry.ValDt = new DateAndDateTimeChoice();
                        ntry.ValDt.Item = ntry.BookgDt.Item;
                        ntry.BkTxCd = new BankTransactionCodeStructure4();
                        ntry.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        ntry.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        ntry.BkTxCd.Domn.Cd = Str.iAGT7PZUW(13484);
                        ntry.BkTxCd.Domn.Fmly.Cd = Str.iAGT7PZUW(13494);
                        // The sub-family code is empty, so banktrankod in cam2kivonat is just the
                        // domain code followed by the family code.
                        ntry.BkTxCd.Domn.Fmly.SubFmlyCd = "";
                        ntry.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                        // Only the first line of a multi-line cell is used as the counterparty
                        // name. ReadLine returns null for an empty cell, and the ?? operator turns
                        // that into "".
                        StringReader sereader = new StringReader(csr.ReadCell(Str.iAGT7PZUW(9748) + i.ToString()));
                        string tmp = sereader.ReadLine() ?? string.Empty;
                        List<EntryDetails1> ndetails = new List<EntryDetails1>();
                        EntryDetails1 ndetail = new EntryDetails1();
                        ndetail.TxDtls = new EntryTransaction2[1];
                        ndetail.TxDtls[0] = new EntryTransaction2();
                        ndetail.TxDtls[0].RltdPties = new TransactionParty2();
                        ndetail.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // The party side follows the sign: a credit (dat > 0) fills Dbtr and
                        // DbtrAcct, a debit fills Cdtr and CdtrAcct, and the other side gets empty
                        // strings; a zero amount leaves both sides empty. cam2kivonat reads Cdtr
                        // for DBIT and Dbtr for CRDT, so it picks up the filled side. Values pass
                        // through SafeSubstring(0, 40).
                        ndetail.TxDtls[0].RltdPties.Dbtr.Nm = dat > 0 ? tmp.SafeSubstring(0, 40) : string.Empty;
                        ndetail.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                        ndetail.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                        string tmp2 = csr.ReadCell(Str.iAGT7PZUW(11660) + i.ToString()) ?? string.Empty;
                        ndetail.TxDtls[0].RltdPties.DbtrAcct.Id.Item = dat > 0 ? tmp2.SafeSubstring(0, 40) ?? string.Empty : string.Empty;
                        ndetail.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ndetail.TxDtls[0].RltdPties.Cdtr.Nm = dat < 0 ? tmp.SafeSubstring(0, 40) : string.Empty;
                        ndetail.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                        ndetail.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                        ndetail.TxDtls[0].RltdPties.CdtrAcct.Id.Item = dat < 0 ? tmp2.SafeSubstring(0, 40) ?? string.Empty : string.Empty;
                        ndetail.TxDtls[0].RmtInf = new RemittanceInformation5();
                        ndetail.TxDtls[0].RmtInf.Ustrd = new string[1];
                        // The remittance text is a Str prefix followed by one cell. AddtlTxInf
                        // takes another cell, which cam2kivonat uses first for bankmegj.
                        ndetail.TxDtls[0].RmtInf.Ustrd[0] = Str.iAGT7PZUW(13504) + csr.ReadCell(Str.iAGT7PZUW(9934) + i.ToString());
                        ndetail.TxDtls[0].AddtlTxInf = csr.ReadCell(Str.iAGT7PZUW(11448) + i.ToString());
                        ndetails.Add(ndetail);
                        ntry.NtryDtls = ndetails.ToArray();
                        tetelek.Add(ntry);

                    }
                }
                hostl.Ntry = tetelek.ToArray();
                hostlsu.Add(hostl);
                this.cam.BkToCstmrStmt.Stmt = hostlsu.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies this.cam into this.kivonat: header fields from GrpHdr, one kivonatfejdisplay per
        /// statement and one kivonatteteldisplay per entry. If this.cam is null, it returns true
        /// without touching kivonat. Any exception returns false, and heads already added stay in
        /// kivonatfej.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool cam2kivonat(int kruserid)
        {
            try
            {
                if (this.cam != null)
                {
                    if (this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt != null)
                    {
                        // cegnev is overwritten only when a recipient exists; otherwise it keeps
                        // its earlier value.
                        this.kivonat.cegnev = this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm;
                    }
                    this.kivonat.generdat = this.cam.BkToCstmrStmt.GrpHdr.CreDtTm.Date;
                    this.kivonat.msgid = this.cam.BkToCstmrStmt.GrpHdr.MsgId;
                    // beolvasva records the conversion time, not a date from the file.
                    this.kivonat.beolvasva = DateTime.Now;
                    this.kivonat.kruserid = kruserid;
                    // Clearing first means a second call replaces the heads instead of appending
                    // duplicates.
                    this.kivonat.kivonatfej.Clear();
                    foreach (AccountStatement2 accstmt in this.cam.BkToCstmrStmt.Stmt)
                    {
                        kivonatfejdisplay fej = new kivonatfejdisplay();
                        fej.kivbizszam = accstmt.Id;
                        // Item may be a GenericAccountIdentification1, whose Id is used, or a
                        // string, as both converters store; any other type becomes null through
                        // the as cast. Types are matched by name, and a null Item throws at
                        // GetType, so the method returns false.
                        object accttst = accstmt.Acct.Id.Item;
                        Type t1 = accttst.GetType();
                        if (t1.Name == nameof(GenericAccountIdentification1))
                        {
                            fej.bankszam = (accttst as GenericAccountIdentification1).Id;
                        }
                        else {
                            fej.bankszam = accttst as string;
                        }
                        foreach (CashBalance3 bal in accstmt.Bal)
                        {
                            // Only BalanceType12Code items are read: OPBD fills nyito and CLBD
                            // fills zaro, and other codes are ignored. If two balances share a
                            // code, the later one wins.
                            if (bal.Tp.CdOrPrtry.Item.GetType().Name == nameof(BalanceType12Code))
                            {
                                BalanceType12Code code = (BalanceType12Code)bal.Tp.CdOrPrtry.Item;
                                switch (code)
                                {

                                    case BalanceType12Code.OPBD:
                                        fej.nyito = Convert.ToDecimal(bal.Amt.Value);
                                        break;
                                    case BalanceType12Code.CLBD:
                                        fej.zaro = Convert.ToDecimal(bal.Amt.Value);
                                        break;

                                }
                            }
                        }
                        // The totals are taken as stored; both converters have already made them
                        // positive.
                        fej.jovairas = Convert.ToDecimal(accstmt.TxsSummry.TtlCdtNtries.Sum);
                        fej.terheles = Convert.ToDecimal(accstmt.TxsSummry.TtlDbtNtries.Sum);
                        fej.dnem = accstmt.Acct.Ccy;
                        // kivdatum starts as the statement creation date and is replaced by the
                        // period end date when FrToDt has one. Both converters set both of these
                        // to maxdate.
                        fej.kivdatum = accstmt.CreDtTm.Date;
                        if (accstmt.FrToDt != null && accstmt.FrToDt.ToDtTm.HasValue)
                        {
                            fej.kivdatum = Convert.ToDateTime(accstmt.FrToDt.ToDtTm.HasValue ? accstmt.FrToDt.ToDtTm.GetValueOrDefault() : DateTime.Today).Date;
                        }
                        foreach (ReportEntry2 nt in accstmt.Ntry)
                        {
                            kivonatteteldisplay telj = new kivonatteteldisplay();
                            CreditDebitCode out1 = nt.CdtDbtInd;
                            // An NtryRef of up to six characters goes through strzero(6); longer
                            // ones are kept as they are, so the seven-character references built
                            // above pass through unchanged.
                            telj.sorszam = nt.NtryRef.Length <= 6 ? nt.NtryRef.strzero(6) : nt.NtryRef;
                            telj.erteknap = nt.ValDt.Item.Date;
                            // The trimmed domain, family and sub-family codes are joined; if the
                            // result is blank, Prtry.Cd is used instead, and the value is then cut
                            // with SafeSubstring(0, 12). A Domn without Fmly throws here, and the
                            // method returns false.
                            telj.banktrankod = nt.BkTxCd.Domn != null ? (nt.BkTxCd.Domn.Cd ?? string.Empty).Trim() + (nt.BkTxCd.Domn.Fmly.Cd ?? string.Empty).Trim() + (nt.BkTxCd.Domn.Fmly.SubFmlyCd ?? string.Empty).Trim() : string.Empty;
                            if (String.IsNullOrWhiteSpace(telj.banktrankod)) telj.banktrankod = nt.BkTxCd.Prtry != null ? nt.BkTxCd.Prtry.Cd : string.Empty;
                            telj.banktrankod = telj.banktrankod.SafeSubstring(0, 12);
                            // Only the first detail and its first transaction are read. An entry
                            // whose TxDtls is empty is still added, but without bankmegj, partner,
                            // text, amount or direction.
                            EntryDetails1 entrdt = nt.NtryDtls[0];
                            if (entrdt.TxDtls.Length > 0)
                            {
                                // bankmegj uses AddtlTxInf when it is not blank; otherwise it uses
                                // Prtry.Cd if Prtry exists, and null if not.
                                telj.bankmegj = !String.IsNullOrWhiteSpace(entrdt.TxDtls[0].AddtlTxInf) ? entrdt.TxDtls[0].AddtlTxInf :
                                                nt.BkTxCd.Prtry != null ? nt.BkTxCd.Prtry.Cd : null;
                                if (entrdt.TxDtls[0].RltdPties != null)
                                {
                                    // The counterparty is on the opposite side of the booking: for
                                    // DBIT the creditor's account and name, otherwise the
                                    // debtor's. A missing account gives an empty string, and the
                                    // GenericAccountIdentification1-or-string rule from the own
                                    // account applies.
                                    object ellenaccttst = out1 == CreditDebitCode.DBIT ? (entrdt.TxDtls[0].RltdPties.CdtrAcct != null ? entrdt.TxDtls[0].RltdPties.CdtrAcct.Id.Item : string.Empty) : (entrdt.TxDtls[0].RltdPties.DbtrAcct != null ? entrdt.TxDtls[0].RltdPties.DbtrAcct.Id.Item : string.Empty);
                                    if (ellenaccttst.GetType().Name == nameof(GenericAccountIdentification1))
                                    {
                                        telj.ellenszamla = (ellenaccttst as GenericAccountIdentification1).Id;
                                    }
                                    else
                                    {
                                        telj.ellenszamla = ellenaccttst as string;
                                    }
                                    telj.pnev = out1 == CreditDebitCode.DBIT ? (entrdt.TxDtls[0].RltdPties.Cdtr != null ? entrdt.TxDtls[0].RltdPties.Cdtr.Nm : string.Empty) : (entrdt.TxDtls[0].RltdPties.Dbtr != null ? entrdt.TxDtls[0].RltdPties.Dbtr.Nm : string.Empty);
                                }
                                if (entrdt.TxDtls[0].RmtInf != null && entrdt.TxDtls[0].RmtInf.Ustrd != null)
                                {
                                    foreach (string k in entrdt.TxDtls[0].RmtInf.Ustrd)
                                    {
                                        // Unstructured lines are joined with no separator; += on a
                                        // null kozlemeny starts from empty, because C#
                                        // concatenation treats null as "".
                                        telj.kozlemeny += k;
                                    }
                                }
                                // ertek is the positive amount. creditdebit is 0 for DBIT and 1
                                // for CRDT, and any other code leaves its default.
                                telj.ertek = Convert.ToDecimal(nt.Amt.Value);
                                if (out1 == CreditDebitCode.DBIT)
                                {
                                    telj.creditdebit = 0;
                                }
                                if (out1 == CreditDebitCode.CRDT)
                                {
                                    telj.creditdebit = 1;
                                }

                            }
                            fej.tetelek.Add(telj);
                        }
                        // A head is added only after all its entries, so a failure partway through
                        // a statement leaves that statement out.
                        this.kivonat.kivonatfej.Add(fej);
                    }

                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// Returns true when a stored kivonat row has this msgid, letting a caller compare the id
        /// set by the converters with earlier imports. The context is opened with ConnString and
        /// disposed by using. There is no try/catch, so database errors reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool kivonatkeres(string msgid)
        {
            using (kontirdataEntities db = new kontirdataEntities(ConnString))
            {
                return db.kivonat.FirstOrDefault(x => x.msgid == msgid) != null;
            }
        }
    }
}
