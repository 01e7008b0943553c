/*
 * Converts three tabular layouts read through csvcreate into one ISO 20022 bank-to-customer
 * statement in the shared cam object, one method per layout. The layouts differ mainly in which
 * columns hold the date, amount, counterparty and remittance text, and in the fixed account
 * literal and transaction codes. Each method uses the file hash as the message id and calls Camnew
 * before filling cam. It then makes three passes over rows 2 to maxsor: one for the date range,
 * one for credit and debit totals, and one that turns each row with a non-blank first cell into a
 * booked entry. All three return true once cam.BkToCstmrStmt.Stmt is set, and false if any hash,
 * read or parse throws, which can leave cam partly filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using kontirdotnet;

namespace banklib
{

    public partial class banklibcommon {

        /// <summary>
        /// Builds the statement for the layout whose range dates come from cell (row, 2), totals
        /// from column L, entry amounts from column M and counterparty names from column P. It
        /// differs from the other two methods in two ways: the message recipient is read from cell
        /// L2, and each entry's currency is read from column R instead of being fixed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool sprint1tocam(string filename)
        {
            int i = 0;
            try
            {
                bool result = false;

                // The SHA-256 of the file content becomes the message id, so converting the same
                // unchanged file twice gives the same id.
                string sha256hash  = filesha.filesha.GetHashSha256(filename);

                // The loops below start at row 2 and include zz.maxsor, so row 1 never feeds the
                // dates, totals or entries.
                csvcreate zz = new csvcreate(filename);

                // Camnew runs before the first write to cam. The assignments below reach through
                // cam.BkToCstmrStmt.GrpHdr and its MsgRcpt, and a null anywhere on that path
                // throws and ends in the false return.
                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = sha256hash;

                // laterdate starts at MaxValue and keeps the smallest date seen, while earlierdate
                // starts at MinValue and keeps the largest. With no data rows (maxsor below 2)
                // they keep those start values, and a statement with no entries is still built and
                // true returned.
                DateTime? laterdate = DateTime.MaxValue;
                DateTime? earlierdate = DateTime.MinValue;

                for (int i9 = 2; i9 <= zz.maxsor; ++i9)
                {
                    string ccc = zz.ReadCell(i9, 2);
                    // DateTime.Parse uses the current culture, so the accepted date text depends
                    // on the machine's regional settings. An empty or unparsable cell throws and
                    // the method returns false.
                    DateTime datarr = DateTime.Parse(ccc);
                    if (datarr > earlierdate)
                        earlierdate = datarr;
                    if (datarr < laterdate)
                        laterdate = datarr;

                    i = i9;
                }

                // emagdatum is overwritten from each entry's own date cell before it is used, so
                // this start value never reaches the output.
                DateTime? emagdatum = DateTime.MinValue;

                // The recipient name is the text of cell L2, which is also the first amount cell
                // summed in the totals pass.
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = zz.ReadCell("L2");
                // The group header creation time is the largest date found in the file.
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = earlierdate.Value;

                List<AccountStatement2> xml_AccountStatement2 = new List<AccountStatement2>();

                AccountStatement2 xstmt = new AccountStatement2();
                // The statement id is the month and day of the largest date as four digits, and
                // the legal sequence number is the literal 1. Two files ending on the same month
                // and day therefore get the same statement id.
                xstmt.Id = earlierdate.Value.ToString("MMdd");
                xstmt.LglSeqNb = "1";
                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(earlierdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;
                xstmt.Acct = new CashAccount20();
                xstmt.Acct.Id = new AccountIdentification4Choice();
                // Account number and currency are fixed literals for this layout, not read from
                // the file.
                xstmt.Acct.Id.Item = "11773003-00242540-00000000";
                xstmt.Acct.Ccy = "HUF";

                // These lines replace the period object created just above. The stored period runs
                // from the smallest date, kept as text through ToString in the current culture, to
                // the largest date.
                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(laterdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;


                List<CashBalance3> xml_stmt_Bal = new List<CashBalance3>();

                // Opening balance: the type left after both Item assignments is OPBD. The amount
                // is 0 in HUF, dated at the smallest date, so the file contributes no balance
                // figures.
                CashBalance3 stmt_Bal_1 = new CashBalance3();
                stmt_Bal_1.Tp = new BalanceType12();
                stmt_Bal_1.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                stmt_Bal_1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_1.Amt.Ccy = "HUF";
                stmt_Bal_1.Amt.Value = 0;
                stmt_Bal_1.Dt = new DateAndDateTimeChoice();
                stmt_Bal_1.Dt.Item = laterdate.Value;
                stmt_Bal_1.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_1);

                // Closing balance: type CLBD, also 0 in HUF, dated at the largest date.
                CashBalance3 stmt_Bal_2 = new CashBalance3();
                stmt_Bal_2.Tp = new BalanceType12();
                stmt_Bal_2.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                stmt_Bal_2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_2.Amt.Ccy = "HUF";
                stmt_Bal_2.Amt.Value = 0;
                stmt_Bal_2.Dt = new DateAndDateTimeChoice();
                stmt_Bal_2.Dt.Item = earlierdate.Value;
                stmt_Bal_2.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_2);

                // Bal holds exactly these two zero balances, opening first.
                xstmt.Bal = xml_stmt_Bal.ToArray();

                // Totals pass: every row from 2 to maxsor is summed from column L, including rows
                // whose first cell is blank. The entry pass skips those rows, so totals and
                // entries can cover different rows.
                decimal credit_sum = 0;
                decimal debit_sum = 0;

                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                    string ii = zz.ReadCell("L" + i2.ToString());

                    // Commas become dots and the text is trimmed, so a cell such as -1500,25
                    // parses as -1500.25 under the invariant culture. NumberStyles.Float accepts a
                    // sign, one decimal point and an exponent but no grouping separator, so
                    // 1.500,25 turns into 1.500.25 and throws. An empty cell throws too.
                    ii = ii.Replace(',', '.').AllTrim();

                    decimal iii = Decimal.Parse(ii, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                    // Positive amounts add to credit_sum and all others to debit_sum, which stays
                    // zero or negative; a zero adds nothing either way. For example, rows 100, -40
                    // and -10 give a credit sum of 100 and a debit sum of -50, reported below as
                    // 50.
                    if (iii > 0)
                        credit_sum += iii;
                    else
                        debit_sum += iii;
                    
                    i = i2;
                }

                // Both sums are made positive with Math.Abs; the entry counts of
                // NumberAndSumOfTransactions1 are not set here.
                xstmt.TxsSummry = new TotalTransactions2();
                xstmt.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlCdtNtries.Sum = Math.Abs(credit_sum);
                xstmt.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlDbtNtries.Sum = Math.Abs(debit_sum);


                // Entry pass: only rows whose first cell is not blank or whitespace become
                // entries, and the amount here comes from column M rather than the column L used
                // for the totals.
                List<ReportEntry2> xml_entry = new List<ReportEntry2>();

                // nentryref grows only for kept rows, so skipped rows leave no gap. Rows 2, 4 and
                // 5 with row 3 blank get references built from 1, 2 and 3 through strzero(7).
                int nentryref = 1;

                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                   string a = zz.ReadCell(i2, 1);

                    if (!string.IsNullOrWhiteSpace(a))
                    {
                        string fx = zz.ReadCell("M" + i2.ToString());

                        fx = fx.Replace(',', '.').AllTrim();

                        decimal lll = Decimal.Parse(fx, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                        ReportEntry2 im = new ReportEntry2();
                        im.NtryRef = nentryref.ToString().strzero(7);
                        nentryref++;
                        // Booking and value date are both the row's column C date, parsed by
                        // Convert.ToDateTime in the current culture.
                        string datum = zz.ReadCell("C" + i2.ToString());
                        emagdatum = Convert.ToDateTime(datum);
                        im.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        // The amount is stored unsigned and the sign goes into CdtDbtInd. Only a
                        // negative amount gives DBIT, so a zero amount is reported as a credit.
                        im.Amt.Value = Math.Abs(Convert.ToDecimal(lll, CultureInfo.InvariantCulture));
                        // Each entry's currency comes from column R, while the balances and the
                        // account stay in HUF.
                        im.Amt.Ccy = zz.ReadCell("R" + i2.ToString());
                        im.CdtDbtInd = (lll < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
                        im.Sts = EntryStatus2Code.BOOK;
                        im.BookgDt = new DateAndDateTimeChoice();
                        im.BookgDt.Item = emagdatum.Value;
                        im.ValDt = new DateAndDateTimeChoice();
                        im.ValDt.Item = im.BookgDt.Item;
                        im.BkTxCd = new BankTransactionCodeStructure4();
                        // Every entry gets the same fixed PMNT / ICDT / XBCT code triple, and the
                        // proprietary code object is created empty.
                        im.BkTxCd.Domn = new BankTransactionCodeStructure5();                   // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();              // ISO20022 szerint
                        im.BkTxCd.Domn.Cd = "PMNT";                                             // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.Cd = "ICDT";                                        // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.SubFmlyCd = "XBCT";                                 // ISO20022 szerint
                        im.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();       // pótkód, ami nincs az ISO20022 szerint
                        List<EntryDetails1> xml_EntryDetails1 = new List<EntryDetails1>();

                        EntryDetails1 ed = new EntryDetails1();
                        ed.TxDtls = new EntryTransaction2[1];
                        ed.TxDtls[0] = new EntryTransaction2();
                        ed.TxDtls[0].RltdPties = new TransactionParty2();
                        ed.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // Column P is the counterparty: it fills the debtor name for positive
                        // amounts and the creditor name for negative ones. For a zero amount
                        // neither test holds and both names are empty.
                        ed.TxDtls[0].RltdPties.Dbtr.Nm = ((lll > 0) ? zz.ReadCell("P" + i2.ToString()).SafeSubstring(0, 40) : string.Empty) ;
                        ed.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ed.TxDtls[0].RltdPties.Cdtr.Nm = ((lll < 0)?zz.ReadCell("P" + i2.ToString()).SafeSubstring(0, 40):string.Empty);
                        ed.TxDtls[0].RmtInf = new RemittanceInformation5();
                        // The single remittance line joins fixed text with columns N and Q, and an
                        // empty cell just leaves its part blank. Each entry gets exactly one
                        // EntryDetails1 holding one transaction.
                        ed.TxDtls[0].RmtInf.Ustrd = new string[1] { "nincs_partnerszám_" + zz.ReadCell("N" + i2.ToString()) + "_névegyezés:_" + zz.ReadCell("Q" + i2.ToString()) };
                        
                        xml_EntryDetails1.Add(ed);

                        im.NtryDtls = xml_EntryDetails1.ToArray();

                        xml_entry.Add(im);
                    }
                }

                // The single statement is wrapped in a one-element array and assigned last, so
                // Stmt is set only after every row has been converted.
                xstmt.Ntry = xml_entry.ToArray();

                xml_AccountStatement2.Add(xstmt);

                cam.BkToCstmrStmt.Stmt = xml_AccountStatement2.ToArray();


                return true;

            }
            catch (Exception)
            {

                // Any exception from hashing, reading, parsing or a missing cell ends here; the
                // error is dropped and the caller sees only false.
                return false;
            }

        }

        /// <summary>
        /// Same flow as sprint1tocam for a layout where column C holds the date and column L feeds
        /// both totals and entries. Column K holds the counterparty and column O the remittance
        /// text. The recipient name is left empty and every entry is in HUF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool emagv1tocam(string filename)
        {
            int i = 0;
            try
            {
                string sha256hash = filesha.filesha.GetHashSha256(filename);

                csvcreate zz = new csvcreate(filename);

                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = sha256hash;

                DateTime? laterdate = DateTime.MaxValue;
                DateTime? earlierdate = DateTime.MinValue;

                for (int i9 = 2; i9 <= zz.maxsor; ++i9)
                {
                    // Dates are read from column C by cell name, the same column used later for
                    // each entry's booking date.
                    string ccc = zz.ReadCell("C" + i9.ToString());
                    DateTime datarr = DateTime.Parse(ccc);
                    if (datarr > earlierdate)
                        earlierdate = datarr;
                    if (datarr < laterdate)
                        laterdate = datarr;

                    i = i9;
                }

                DateTime? emagdatum = DateTime.MinValue;

                // No recipient name is read for this layout.
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = string.Empty;
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = earlierdate.Value;

                List<AccountStatement2> xml_AccountStatement2 = new List<AccountStatement2>();

                AccountStatement2 xstmt = new AccountStatement2();

                xstmt.Id = earlierdate.Value.ToString("MMdd");
                xstmt.LglSeqNb = "1";
                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(earlierdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;
                xstmt.Acct = new CashAccount20();
                xstmt.Acct.Id = new AccountIdentification4Choice();
                // Fixed account literal and HUF currency for this layout.
                xstmt.Acct.Id.Item = "11773003-00242583-00000000";
                xstmt.Acct.Ccy = "HUF";
                

                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(laterdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;


                List<CashBalance3> xml_stmt_Bal = new List<CashBalance3>();

                CashBalance3 stmt_Bal_1 = new CashBalance3();
                stmt_Bal_1.Tp = new BalanceType12();
                stmt_Bal_1.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                stmt_Bal_1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_1.Amt.Ccy = "HUF";
                stmt_Bal_1.Amt.Value = 0;
                stmt_Bal_1.Dt = new DateAndDateTimeChoice();
                stmt_Bal_1.Dt.Item = laterdate.Value;
                stmt_Bal_1.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_1);

                CashBalance3 stmt_Bal_2 = new CashBalance3();
                stmt_Bal_2.Tp = new BalanceType12();
                stmt_Bal_2.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                stmt_Bal_2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_2.Amt.Ccy = "HUF";
                stmt_Bal_2.Amt.Value = 0;
                stmt_Bal_2.Dt = new DateAndDateTimeChoice();
                stmt_Bal_2.Dt.Item = earlierdate.Value;
                stmt_Bal_2.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_2);

                xstmt.Bal = xml_stmt_Bal.ToArray();

                decimal credit_sum = 0;
                decimal debit_sum = 0;

                // Totals and entries read the same column L here, so the same amounts feed both.
                // Rows with a blank first cell still count in the totals but produce no entry.
                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                    string ii = zz.ReadCell("L" + i2.ToString());

                    ii = ii.Replace(',', '.').AllTrim();

                    decimal iii = Decimal.Parse(ii, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                    if (iii > 0)
                        credit_sum += iii;
                    else
                        debit_sum += iii;
                    i = i2;
                }

                xstmt.TxsSummry = new TotalTransactions2();
                xstmt.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlCdtNtries.Sum = Math.Abs(credit_sum);
                xstmt.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlDbtNtries.Sum = Math.Abs(debit_sum);


                List<ReportEntry2> xml_entry = new List<ReportEntry2>();

                int nentryref = 1;

                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                    string a = zz.ReadCell(i2, 1);

                    if (!string.IsNullOrWhiteSpace(a))
                    {
                        string fx = zz.ReadCell("L" + i2.ToString());

                        fx = fx.Replace(',', '.').AllTrim();

                        decimal lll = Decimal.Parse(fx, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                        ReportEntry2 im = new ReportEntry2();
                        im.NtryRef = nentryref.ToString().strzero(7);
                        nentryref++;
                        string datum = zz.ReadCell("C" + i2.ToString());
                        emagdatum = Convert.ToDateTime(datum);
                        im.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        im.Amt.Value = Math.Abs(Convert.ToDecimal(lll, CultureInfo.InvariantCulture));
                        // The currency is fixed to HUF for every entry, whatever the file
                        // contains.
                        im.Amt.Ccy = "HUF";
                        im.CdtDbtInd = (lll < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
                        im.Sts = EntryStatus2Code.BOOK;
                        im.BookgDt = new DateAndDateTimeChoice();
                        im.BookgDt.Item = emagdatum.Value;
                        im.ValDt = new DateAndDateTimeChoice();
                        im.ValDt.Item = im.BookgDt.Item;
                        im.BkTxCd = new BankTransactionCodeStructure4();
                        im.BkTxCd.Domn = new BankTransactionCodeStructure5();                   // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();              // ISO20022 szerint
                        // Every entry of this layout gets the fixed XTND / XBIT / PKGB code
                        // triple.
                        im.BkTxCd.Domn.Cd = "XTND";                                             // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.Cd = "XBIT";                                        // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.SubFmlyCd = "PKGB";                                 // ISO20022 szerint
                        im.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();       // pótkód, ami nincs az ISO20022 szerint


                        List<EntryDetails1> xml_EntryDetails1 = new List<EntryDetails1>();

                        EntryDetails1 ed = new EntryDetails1();
                        ed.TxDtls = new EntryTransaction2[1];
                        ed.TxDtls[0] = new EntryTransaction2();
                        ed.TxDtls[0].RltdPties = new TransactionParty2();
                        ed.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // Column K supplies the counterparty name: as debtor when the amount is
                        // positive, as creditor when it is negative, and as neither when it is
                        // zero.
                        ed.TxDtls[0].RltdPties.Dbtr.Nm = ((lll > 0) ? zz.ReadCell("K" + i2.ToString()).SafeSubstring(0, 40) : string.Empty);
                        ed.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ed.TxDtls[0].RltdPties.Cdtr.Nm = ((lll < 0) ? zz.ReadCell("K" + i2.ToString()).SafeSubstring(0, 40) : string.Empty);
                        ed.TxDtls[0].RmtInf = new RemittanceInformation5();
                        // Column O is copied unchanged into the single remittance line.
                        ed.TxDtls[0].RmtInf.Ustrd = new string[1] { zz.ReadCell("O" + i2.ToString()) };

                        xml_EntryDetails1.Add(ed);

                        im.NtryDtls = xml_EntryDetails1.ToArray();

                        xml_entry.Add(im);
                    }
                }

                xstmt.Ntry = xml_entry.ToArray();

                xml_AccountStatement2.Add(xstmt);

                cam.BkToCstmrStmt.Stmt = xml_AccountStatement2.ToArray();


                return true;

            }
            catch (Exception)
            {

                // Returns false on any failure; by then cam may already have been reset by Camnew
                // and partly filled.
                return false;
            }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool emagp1tocam(string filename)
        {
            int i = 0;
            try
            {
                string sha256hash = filesha.filesha.GetHashSha256(filename);

                csvcreate zz = new csvcreate(filename);

                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = sha256hash;

                DateTime? laterdate = DateTime.MaxValue;
                DateTime? earlierdate = DateTime.MinValue;

                for (int i9 = 2; i9 <= zz.maxsor; ++i9)
                {
                    // Dates come from column M, both for this range and later for each entry's
                    // booking date.
                    string ccc = zz.ReadCell("M" + i9.ToString());
                    DateTime datarr = DateTime.Parse(ccc);
                    if (datarr > earlierdate)
                        earlierdate = datarr;
                    if (datarr < laterdate)
                        laterdate = datarr;

                    i = i9;
                }

                DateTime? emagdatum = DateTime.MinValue;

                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = string.Empty;
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = earlierdate.Value;

                List<AccountStatement2> xml_AccountStatement2 = new List<AccountStatement2>();

                AccountStatement2 xstmt = new AccountStatement2();

                xstmt.Id = earlierdate.Value.ToString("MMdd");
                xstmt.LglSeqNb = "1";
                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(earlierdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;
                xstmt.Acct = new CashAccount20();
                xstmt.Acct.Id = new AccountIdentification4Choice();
                // Fixed account literal and HUF currency for this layout.
                xstmt.Acct.Id.Item = "11773003-00242606-00000000";
                xstmt.Acct.Ccy = "HUF";

                xstmt.CreDtTm = earlierdate.Value;
                xstmt.FrToDt = new DateTimePeriodDetails();
                xstmt.FrToDt.FrDtTm = Convert.ToDateTime(laterdate.Value).ToString();
                xstmt.FrToDt.ToDtTm = earlierdate;


                List<CashBalance3> xml_stmt_Bal = new List<CashBalance3>();

                CashBalance3 stmt_Bal_1 = new CashBalance3();
                stmt_Bal_1.Tp = new BalanceType12();
                stmt_Bal_1.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_1.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                stmt_Bal_1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_1.Amt.Ccy = "HUF";
                stmt_Bal_1.Amt.Value = 0;
                stmt_Bal_1.Dt = new DateAndDateTimeChoice();
                stmt_Bal_1.Dt.Item = laterdate.Value;
                stmt_Bal_1.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_1);

                CashBalance3 stmt_Bal_2 = new CashBalance3();
                stmt_Bal_2.Tp = new BalanceType12();
                stmt_Bal_2.Tp.CdOrPrtry = new BalanceType5Choice();
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                stmt_Bal_2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                stmt_Bal_2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                stmt_Bal_2.Amt.Ccy = "HUF";
                stmt_Bal_2.Amt.Value = 0;
                stmt_Bal_2.Dt = new DateAndDateTimeChoice();
                stmt_Bal_2.Dt.Item = earlierdate.Value;
                stmt_Bal_2.CdtDbtInd = CreditDebitCode.CRDT;

                xml_stmt_Bal.Add(stmt_Bal_2);

                xstmt.Bal = xml_stmt_Bal.ToArray();

                decimal credit_sum = 0;
                decimal debit_sum = 0;

                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                    // Column O feeds both the totals and the entries, with commas turned into dots
                    // before invariant parsing.
                    string ii = zz.ReadCell("O" + i2.ToString());

                    ii = ii.Replace(',', '.').AllTrim();

                    decimal iii = Decimal.Parse(ii, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                    if (iii > 0)
                        credit_sum += iii;
                    else
                        debit_sum += iii;

                    i = i2;
                }

                xstmt.TxsSummry = new TotalTransactions2();
                xstmt.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlCdtNtries.Sum = Math.Abs(credit_sum);
                xstmt.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                xstmt.TxsSummry.TtlDbtNtries.Sum = Math.Abs(debit_sum);


                List<ReportEntry2> xml_entry = new List<ReportEntry2>();

                int nentryref = 1;

                for (int i2 = 2; i2 <= zz.maxsor; ++i2)
                {
                    string a = zz.ReadCell(i2, 1);

                    if (!string.IsNullOrWhiteSpace(a))
                    {
                        string fx = zz.ReadCell("O" + i2.ToString());

                        fx = fx.Replace(',', '.').AllTrim();

                        decimal lll = Decimal.Parse(fx, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

                        ReportEntry2 im = new ReportEntry2();
                        im.NtryRef = nentryref.ToString().strzero(7);
                        nentryref++;
                        string datum = zz.ReadCell("M" + i2.ToString());
                        emagdatum = Convert.ToDateTime(datum);
                        im.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        im.Amt.Value = Math.Abs(Convert.ToDecimal(lll, CultureInfo.InvariantCulture));
                        im.Amt.Ccy = "HUF";
                        im.CdtDbtInd = (lll < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
                        im.Sts = EntryStatus2Code.BOOK;
                        im.BookgDt = new DateAndDateTimeChoice();
                        im.BookgDt.Item = emagdatum.Value;
                        im.ValDt = new DateAndDateTimeChoice();
                        im.ValDt.Item = im.BookgDt.Item;
                        im.BkTxCd = new BankTransactionCodeStructure4();
                        im.BkTxCd.Domn = new BankTransactionCodeStructure5();                   // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();              // ISO20022 szerint
                        // Every entry of this layout gets the fixed PMNT / XBIT / PKGT code
                        // triple.
                        im.BkTxCd.Domn.Cd = "PMNT";                                             // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.Cd = "XBIT";                                        // ISO20022 szerint
                        im.BkTxCd.Domn.Fmly.SubFmlyCd = "PKGT";                                 // ISO20022 szerint
                        im.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();       // pótkód, ami nincs az ISO20022 szerint
                        List<EntryDetails1> xml_EntryDetails1 = new List<EntryDetails1>();

                        EntryDetails1 ed = new EntryDetails1();
                        ed.TxDtls = new EntryTransaction2[1];
                        ed.TxDtls[0] = new EntryTransaction2();
                        ed.TxDtls[0].RltdPties = new TransactionParty2();
                        ed.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        ed.TxDtls[0].RltdPties.Dbtr.Nm = ((lll > 0) ? zz.ReadCell("I" + i2.ToString()).SafeSubstring(0, 40) : string.Empty);
                        ed.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        ed.TxDtls[0].RltdPties.Cdtr.Nm = ((lll < 0) ? zz.ReadCell("I" + i2.ToString()).SafeSubstring(0, 40) : string.Empty);
                        ed.TxDtls[0].RmtInf = new RemittanceInformation5();
                        // The remittance line holds the raw text of date cell M, not the parsed
                        // date.
                        ed.TxDtls[0].RmtInf.Ustrd = new string[1] { zz.ReadCell("M" + i2.ToString()) };

                        xml_EntryDetails1.Add(ed);

                        im.NtryDtls = xml_EntryDetails1.ToArray();

                        xml_entry.Add(im);
                    }
                }

                xstmt.Ntry = xml_entry.ToArray();

                xml_AccountStatement2.Add(xstmt);

                cam.BkToCstmrStmt.Stmt = xml_AccountStatement2.ToArray();


                return true;

            }
            catch (Exception)
            {

                return false;
            }

        }

    }
}
