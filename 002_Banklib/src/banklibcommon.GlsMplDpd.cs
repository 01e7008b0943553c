/*
 * Converts three kinds of CSV statement export into the shared cam object: a bank-to-customer
 * statement tree with a group header, one account statement, two zero balances, transaction totals
 * and one report entry per kept data row. Each method hashes the file for the message id, opens it
 * with csvcreate and calls Camnew before writing into cam. It then picks the statement date or
 * dates, sums credits and debits in a first pass over the rows, and builds entries in a second
 * pass. The three methods differ in the first data row, where dates and amounts are read, and
 * which cells feed party names and remittance text. Each returns true once Stmt is assigned, and
 * false on any exception, with cam left as far as it got.
 */
using filesha;
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;


namespace banklib
{
    //common functions 
    public partial class banklibcommon
    {
        //gls1: booking date
        #region gls1tocam

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool gls1tocam(string filename)
        {
            // Every step below runs inside this try. A missing file, an unparsable date or amount,
            // or any other exception skips the rest and yields false, so cam may hold a partly
            // built statement when the caller sees false.
            try
            {
                // The hash text from filesha.GetHashSha256 for the file becomes GrpHdr.MsgId
                // below.
                string hash = filesha.filesha.GetHashSha256(filename);

                csvcreate file = new csvcreate(filename);				//a feldolgozandó csv
                // Camnew must run before the first write to cam; every assignment below targets
                // the cam in place after that call.
                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = hash;

                // kivdt stays DateTime.MinValue when neither the statement cell nor either
                // fallback pattern yields a date. That value then flows into the header, statement
                // id, balances and every entry's booking date.
                DateTime kivdt = DateTime.MinValue;
                // Row 6, column 2 holds the statement date when present. Convert.ToDateTime below
                // parses it with the current culture, and .Date drops any time part.
                string stmtdate = file.ReadCell(6, 2);          //2017.12.22. IND:186/a  						
                if (string.IsNullOrWhiteSpace(stmtdate))
                {
                    // Fallback: the date is searched inside the text of row 6, column 1, first
                    // with the rx_datetime_yyyy_mm_dd pattern, then with rx_slashed_yyyy_mm_dd.
                    string cell11 = file.ReadCell(6, 1);	//“Betöltés dátuma: 013.09.09 09:52
                    Regex r1 = new Regex(resources.labels.resource2text(resources.labels.id.rx_datetime_yyyy_mm_dd));
                    Match m1 = r1.Match(cell11);
                    if (m1.Success)
                    {
                        // Only the matched substring is converted, so surrounding label text in
                        // the cell never reaches Convert.ToDateTime.
                        kivdt = Convert.ToDateTime(m1.Value).Date;
                    }
                    else
                    {
                        Regex r12 = new Regex(resources.labels.resource2text(resources.labels.id.rx_slashed_yyyy_mm_dd));
                        Match m12 = r12.Match(cell11);
                        if (m12.Success)
                        {
                            kivdt = Convert.ToDateTime(m12.Value).Date;
                        }
                    }
                }
                else
                {
                    // A non-blank value that Convert.ToDateTime cannot read throws here and the
                    // method returns false; this branch has no regex fallback.
                    kivdt = Convert.ToDateTime(stmtdate).Date;
                }

                DateTime dt = kivdt;
                // Row 3, column 2 supplies the recipient name, and the same single date serves as
                // the header creation time.
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = file.ReadCell(3, 2);  //Számlatulajdonos
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = dt;


                List<AccountStatement2> stmts = new List<AccountStatement2>();
                AccountStatement2 accountStatement = new AccountStatement2();
                // The statement id is the date formatted by the yyyymmdd resource pattern, and
                // LglSeqNb is a fixed resource text rather than a value from the file.
                accountStatement.Id = dt.ToString(resources.labels.resource2text(resources.labels.id.yyyymmdd));
                accountStatement.LglSeqNb = resources.labels.resource2text(resources.labels.id.dummy_number);
                accountStatement.CreDtTm = dt;
                accountStatement.FrToDt = new DateTimePeriodDetails();
                // FrDtTm is a string produced by DateTime.ToString() in the current culture, while
                // ToDtTm keeps the DateTime; both describe the single day dt.
                accountStatement.FrToDt.FrDtTm = Convert.ToDateTime(dt).ToString();
                accountStatement.FrToDt.ToDtTm = dt;
                accountStatement.Acct = new CashAccount20();
                accountStatement.Acct.Id = new AccountIdentification4Choice();
                // The account id is a fixed resource text, and the currency is read from the cell
                // named by the gls1_currency_cell resource.
                accountStatement.Acct.Id.Item = resources.labels.resource2text(resources.labels.id.no_data_under_this_name); //No data in this filetype
                accountStatement.Acct.Ccy = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency_cell));

                List<CashBalance3> bals = new List<CashBalance3>();
                // First balance: its type code ends as OPBD, the amount is 0, it is marked CRDT
                // and dated dt. Only its currency comes from the file.
                CashBalance3 cashBalance = new CashBalance3();
                cashBalance.Tp = new BalanceType12();
                cashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                cashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance.Amt.Ccy = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency_cell));
                cashBalance.Amt.Value = 0;
                cashBalance.Dt = new DateAndDateTimeChoice();
                cashBalance.Dt.Item = dt;
                cashBalance.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance);

                // The second balance mirrors the first, with its type code ending as CLBD.
                CashBalance3 cashBalance2 = new CashBalance3();
                cashBalance2.Tp = new BalanceType12();
                cashBalance2.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                cashBalance2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance2.Amt.Ccy = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency_cell));
                cashBalance2.Amt.Value = 0;
                cashBalance2.Dt = new DateAndDateTimeChoice();
                cashBalance2.Dt.Item = dt;
                cashBalance2.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance2);


                // Bal holds exactly these two balances, opening first.
                accountStatement.Bal = bals.ToArray();

                // First pass: totals over column 5 of every row from 9 up to, but not including,
                // file.maxsor. Positive amounts add to crsum; zero and negative ones add to drsum.
                decimal drsum = 0;
                decimal crsum = 0;

                // This pass does not skip rows with a blank first column, so every row in range
                // needs a parsable amount. A blank or text cell makes decimal.Parse throw and the
                // method return false.
                for (int i1 = 9; i1 < file.maxsor; i1++)
                {
                    string value = file.ReadCell(i1, 5); // Összeg(EUR)
                    // Commas become dots before parsing with the invariant culture. For example,
                    // "-12,50" becomes "-12.50", parses to -12.50 and goes into drsum.
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (intvalue > 0) crsum += intvalue;
                    else drsum += intvalue;
                }

                accountStatement.TxsSummry = new TotalTransactions2();

                // Both totals are stored as absolute values, so a drsum of -30.25 becomes a debit
                // sum of 30.25. Entry counts are not set.
                accountStatement.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlCdtNtries.Sum = Math.Abs(crsum);

                accountStatement.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlDbtNtries.Sum = Math.Abs(drsum);

                List<ReportEntry2> rer = new List<ReportEntry2>();

                // i2 counts only rows that produce an entry, so references stay consecutive when
                // blank rows are skipped. Kept rows 9, 10 and 12 get references built from 1, 2
                // and 3 through strzero(7).
                int i2 = 1;
                // Second pass over the same row range as the totals. It builds one ReportEntry2
                // for each row whose first column is not blank.
                for (int i1 = 9; i1 < file.maxsor; i1++)
                {
                    string kivonat = file.ReadCell(i1, 1); // 2017.09.01.
                    if (string.IsNullOrWhiteSpace(kivonat)) continue;

                    // Here the amount is read by an address made of the gls1_value resource text
                    // plus the row number, not by row and column as in the first pass.
                    string value = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_value) + i1.ToString());
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                    ReportEntry2 re = new ReportEntry2();
                    re.NtryRef = i2.ToString().strzero(7);
                    i2++;

                    string curr = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency) + i1.ToString());
                    string tulaj = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_value) + i1.ToString());

                    re.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    // The amount is stored unsigned and the sign moves to CdtDbtInd below. So
                    // -12.50 becomes Amt 12.50 with DBIT, and 0 becomes 0 with CRDT.
                    re.Amt.Value = Math.Abs(Convert.ToDecimal(intvalue, System.Globalization.CultureInfo.InvariantCulture));  //semmiképp se legyen negatív
                    re.Amt.Ccy = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency) + i1.ToString());
                    re.CdtDbtInd = (intvalue < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                    re.Sts = EntryStatus2Code.BOOK;
                    re.BookgDt = new DateAndDateTimeChoice();
                    // Every entry uses the statement date kivdt as both booking and value date,
                    // not a per-row date.
                    re.BookgDt.Item = kivdt;
                    re.ValDt = new DateAndDateTimeChoice();
                    re.ValDt.Item = re.BookgDt.Item;
                    re.BkTxCd = new BankTransactionCodeStructure4();
                    re.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    re.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    // The bank transaction domain, family and sub-family codes are fixed resource
                    // texts, the same for every entry; Prtry is created empty.
                    re.BkTxCd.Domn.Cd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd);
                    re.BkTxCd.Domn.Fmly.Cd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd2);
                    re.BkTxCd.Domn.Fmly.SubFmlyCd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd3);
                    re.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                    List<EntryDetails1> ntryl = new List<EntryDetails1>();
                    EntryDetails1 ntry = new EntryDetails1();

                    // Each entry gets exactly one EntryDetails1 holding exactly one
                    // EntryTransaction2.
                    ntry.TxDtls = new EntryTransaction2[1];
                    ntry.TxDtls[0] = new EntryTransaction2();
                    ntry.TxDtls[0].RltdPties = new TransactionParty2();

                    ntry.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    // The cell at gls1_tulaj plus the row number, passed through SafeSubstring(0,
                    // 40), fills the debtor for positive amounts and the creditor for negative
                    // ones. For an amount of 0 both names are empty.
                    ntry.TxDtls[0].RltdPties.Dbtr.Nm = (intvalue > 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_tulaj) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    ntry.TxDtls[0].RltdPties.Cdtr.Nm = (intvalue < 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_tulaj) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RmtInf = new RemittanceInformation5();
                    ntry.TxDtls[0].RmtInf.Ustrd = new string[1];
                    // The unstructured remittance text is the single cell addressed by
                    // gls1_kozlemeny plus the row number.
                    ntry.TxDtls[0].RmtInf.Ustrd[0] = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_kozlemeny) + i1.ToString());

                    ntryl.Add(ntry);

                    re.NtryDtls = ntryl.ToArray();
                    rer.Add(re);
                }

                accountStatement.Ntry = rer.ToArray();
                stmts.Add(accountStatement);

                // Stmt ends as one statement carrying all entries, and this is the last write
                // before true is returned.
                cam.BkToCstmrStmt.Stmt = stmts.ToArray();

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }	//gls1tocam

        #endregion

        //mpl1: elszámolási dátum
        #region mpl1tocam

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool mpl1tocam(string filename)
        {
            try
            {
                string hash = filesha.filesha.GetHashSha256(filename);

                // The file is opened with the format_mpl1 resource text and false as extra
                // arguments, unlike the other two converters.
                csvcreate file = new csvcreate(filename, resources.labels.resource2text(resources.labels.id.format_mpl1), false);              //a feldolgozandó csv
                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = hash;

                // mindt starts at MaxValue and maxdt at MinValue, so the first parsed row sets
                // both. With no rows in range they stay as set here and flow into the statement
                // unchanged.
                DateTime mindt = DateTime.MaxValue;
                DateTime maxdt = DateTime.MinValue;

                // Rows 2 through file.maxsor inclusive are scanned on column 10, and every row
                // must hold a date Convert.ToDateTime accepts, otherwise false. Rows on days 3, 5
                // and 4 of a month give mindt on day 3 and maxdt on day 5.
                for (int i1 = 2; i1 <= file.maxsor; i1++)					//minden sor
                {
                    string dt = file.ReadCell(i1, 10);
                    DateTime d = Convert.ToDateTime(dt);
                    if (d > maxdt) maxdt = d;
                    if (d < mindt) mindt = d;
                }

                // dt1 receives each row's own booking date in the entry loop. The recipient name
                // is set empty, and the header time is the latest row date.
                DateTime dt1 = DateTime.MinValue;
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = string.Empty;
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = maxdt;


                List<AccountStatement2> stmts = new List<AccountStatement2>();
                AccountStatement2 accountStatement = new AccountStatement2();
                // The statement id and creation time both use maxdt, the latest row date.
                accountStatement.Id = maxdt.ToString(resources.labels.resource2text(resources.labels.id.yyyymmdd));
                accountStatement.LglSeqNb = resources.labels.resource2text(resources.labels.id.dummy_number);
                accountStatement.CreDtTm = maxdt;
                accountStatement.FrToDt = new DateTimePeriodDetails();
                accountStatement.FrToDt.FrDtTm = Convert.ToDateTime(maxdt).ToString();
                accountStatement.FrToDt.ToDtTm = maxdt;
                accountStatement.Acct = new CashAccount20();
                accountStatement.Acct.Id = new AccountIdentification4Choice();
                accountStatement.Acct.Id.Item = resources.labels.resource2text(resources.labels.id.mpl1_no_data); //No data in this filetype

                // The currency is not read from the file. The gbp_code resource text is used for
                // the account, both balances and every entry.
                accountStatement.Acct.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);

                // FrToDt is built again so the period spans mindt to maxdt, with FrDtTm again a
                // current-culture string.
                accountStatement.CreDtTm = maxdt;
                accountStatement.FrToDt = new DateTimePeriodDetails();
                accountStatement.FrToDt.FrDtTm = Convert.ToDateTime(mindt).ToString();
                accountStatement.FrToDt.ToDtTm = maxdt;


                List<CashBalance3> bals = new List<CashBalance3>();
                CashBalance3 cashBalance = new CashBalance3();
                cashBalance.Tp = new BalanceType12();
                cashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                cashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                cashBalance.Amt.Value = 0;
                cashBalance.Dt = new DateAndDateTimeChoice();
                // The opening balance is dated at the earliest row date and the closing balance
                // below at the latest; both amounts are 0.
                cashBalance.Dt.Item = mindt;
                cashBalance.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance);

                CashBalance3 cashBalance2 = new CashBalance3();
                cashBalance2.Tp = new BalanceType12();
                cashBalance2.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                cashBalance2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance2.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                cashBalance2.Amt.Value = 0;
                cashBalance2.Dt = new DateAndDateTimeChoice();
                cashBalance2.Dt.Item = maxdt;
                cashBalance2.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance2);


                accountStatement.Bal = bals.ToArray();

                decimal drsum = 0;
                decimal crsum = 0;

                // The totals pass covers column 3 of rows 2 through maxsor inclusive, with the
                // same sign rule and no skipping of rows.
                for (int i1 = 2; i1 <= file.maxsor; i1++)
                {
                    string value = file.ReadCell(i1, 3); // Összeg(EUR)
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (intvalue > 0) crsum += intvalue;
                    else drsum += intvalue;
                }

                accountStatement.TxsSummry = new TotalTransactions2();

                accountStatement.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlCdtNtries.Sum = Math.Abs(crsum);

                accountStatement.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlDbtNtries.Sum = Math.Abs(drsum);

                List<ReportEntry2> rer = new List<ReportEntry2>();

                int i2 = 1;
                // Entries are built from the same rows, skipping those with a blank first column;
                // i2 numbers only the kept ones.
                for (int i1 = 2; i1 <= file.maxsor; i1++)
                {
                    string kivonat = file.ReadCell(i1, 1); // MpL-szám
                    if (string.IsNullOrWhiteSpace(kivonat)) continue;
                    // The entry amount comes from the cell addressed by the gls1_kozlemeny
                    // resource text plus the row number, parsed like the totals.
                    string value = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_kozlemeny) + i1.ToString());
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                    ReportEntry2 re = new ReportEntry2();
                    re.NtryRef = i2.ToString().strzero(7);
                    i2++;

                    string curr = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency) + i1.ToString());
                    string tulaj = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_value) + i1.ToString());
                    // Each entry's booking and value date is that row's own date from the
                    // gls1_datum_1 address, so a blank or unreadable date cell makes the method
                    // return false.
                    dt1 = Convert.ToDateTime(file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_datum_1) + i1.ToString()));

                    re.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    re.Amt.Value = Math.Abs(Convert.ToDecimal(intvalue, System.Globalization.CultureInfo.InvariantCulture));
                    re.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                    re.CdtDbtInd = (intvalue < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                    re.Sts = EntryStatus2Code.BOOK;
                    re.BookgDt = new DateAndDateTimeChoice();
                    re.BookgDt.Item = dt1;
                    re.ValDt = new DateAndDateTimeChoice();
                    re.ValDt.Item = re.BookgDt.Item;
                    re.BkTxCd = new BankTransactionCodeStructure4();
                    re.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    re.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    // The domain code comes from mpl1_domn_cd, while family and sub-family reuse
                    // the gls1 resource codes.
                    re.BkTxCd.Domn.Cd = resources.labels.resource2text(resources.labels.id.mpl1_domn_cd);
                    re.BkTxCd.Domn.Fmly.Cd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd2);
                    re.BkTxCd.Domn.Fmly.SubFmlyCd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd3);
                    re.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                    List<EntryDetails1> ntryl = new List<EntryDetails1>();
                    EntryDetails1 ntry = new EntryDetails1();

                    ntry.TxDtls = new EntryTransaction2[1];
                    ntry.TxDtls[0] = new EntryTransaction2();
                    ntry.TxDtls[0].RltdPties = new TransactionParty2();

                    ntry.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    // The party name comes from the mpl1_tulaj address: it fills the debtor for
                    // positive amounts, the creditor for negative ones, and neither for zero.
                    ntry.TxDtls[0].RltdPties.Dbtr.Nm = (intvalue > 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.mpl1_tulaj) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    ntry.TxDtls[0].RltdPties.Cdtr.Nm = (intvalue < 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.mpl1_tulaj) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RmtInf = new RemittanceInformation5();
                    ntry.TxDtls[0].RmtInf.Ustrd = new string[1];
                    // The remittance text joins the gls1_tulaj cell, the mpl1_space_valuta
                    // resource text and the mpl1_valuta cell of the same row into one string.
                    ntry.TxDtls[0].RmtInf.Ustrd[0] = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_tulaj) + i1.ToString()) + resources.labels.resource2text(resources.labels.id.mpl1_space_valuta) + file.ReadCell(resources.labels.resource2text(resources.labels.id.mpl1_valuta) + i1.ToString());

                    ntryl.Add(ntry);

                    re.NtryDtls = ntryl.ToArray();
                    rer.Add(re);
                }
                accountStatement.Ntry = rer.ToArray();
                stmts.Add(accountStatement);

                cam.BkToCstmrStmt.Stmt = stmts.ToArray();

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }	//mpl1tocam

        #endregion

        //𝛿pd1: tranzakció dátum
        #region dpd1tocam

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool dpd1tocam(string filename)
        {
            try
            {
                string hash = filesha.filesha.GetHashSha256(filename);

                csvcreate file = new csvcreate(filename);				//a feldolgozandó csv
                Camnew();

                cam.BkToCstmrStmt.GrpHdr.MsgId = hash;

                DateTime kivdt = DateTime.MinValue;
                // The statement date is found at the dpd1_accdate resource address, and only the
                // part matching rx_datetime_yyyy_mm_dd is converted. A blank cell or no match
                // leaves kivdt at DateTime.MinValue, and no second pattern is tried.
                string stmtdate = file.ReadCell(resources.labels.resource2text(resources.labels.id.dpd1_accdate));//2017.12.07
                if (!string.IsNullOrWhiteSpace(stmtdate))
                {
                    Regex r1 = new Regex(resources.labels.resource2text(resources.labels.id.rx_datetime_yyyy_mm_dd));
                    Match m1 = r1.Match(stmtdate);
                    if (m1.Success)
                    {
                        kivdt = Convert.ToDateTime(m1.Value).Date;
                    }
                }

                DateTime dt = kivdt;
                // The recipient name is read from the dpd1_name address. The header, statement id,
                // period and both balances all use this single date.
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = file.ReadCell(resources.labels.resource2text(resources.labels.id.dpd1_name));
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = dt;


                List<AccountStatement2> stmts = new List<AccountStatement2>();
                AccountStatement2 accountStatement = new AccountStatement2();
                accountStatement.Id = dt.ToString(resources.labels.resource2text(resources.labels.id.yyyymmdd));
                accountStatement.LglSeqNb = resources.labels.resource2text(resources.labels.id.dummy_number);
                accountStatement.CreDtTm = dt;
                accountStatement.FrToDt = new DateTimePeriodDetails();
                accountStatement.FrToDt.FrDtTm = Convert.ToDateTime(dt).ToString();
                accountStatement.FrToDt.ToDtTm = dt;
                accountStatement.Acct = new CashAccount20();
                accountStatement.Acct.Id = new AccountIdentification4Choice();
                accountStatement.Acct.Id.Item = resources.labels.resource2text(resources.labels.id.dpd1_no_data); //No data in this filetype

                // As in mpl1tocam, the gbp_code resource text is the currency everywhere, not a
                // value from the file.
                accountStatement.Acct.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);

                List<CashBalance3> bals = new List<CashBalance3>();
                CashBalance3 cashBalance = new CashBalance3();
                cashBalance.Tp = new BalanceType12();
                cashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                cashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                cashBalance.Amt.Value = 0;
                cashBalance.Dt = new DateAndDateTimeChoice();
                cashBalance.Dt.Item = dt;
                cashBalance.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance);

                CashBalance3 cashBalance2 = new CashBalance3();
                cashBalance2.Tp = new BalanceType12();
                cashBalance2.Tp.CdOrPrtry = new BalanceType5Choice();
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                cashBalance2.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                cashBalance2.Amt = new ActiveOrHistoricCurrencyAndAmount();
                cashBalance2.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                cashBalance2.Amt.Value = 0;
                cashBalance2.Dt = new DateAndDateTimeChoice();
                cashBalance2.Dt.Item = dt;
                cashBalance2.CdtDbtInd = CreditDebitCode.CRDT;
                bals.Add(cashBalance2);


                accountStatement.Bal = bals.ToArray();

                decimal drsum = 0;
                decimal crsum = 0;

                // The totals pass covers column 3 from row 4 through maxsor inclusive. Positive
                // amounts are credits, zero and negative ones debits, and every row must parse.
                for (int i1 = 4; i1 <= file.maxsor; i1++)
                {
                    string value = file.ReadCell(i1, 3); // Biling Amount
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (intvalue > 0) crsum += intvalue;
                    else drsum += intvalue;
                }

                accountStatement.TxsSummry = new TotalTransactions2();

                accountStatement.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlCdtNtries.Sum = Math.Abs(crsum);

                accountStatement.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                accountStatement.TxsSummry.TtlDbtNtries.Sum = Math.Abs(drsum);

                List<ReportEntry2> rer = new List<ReportEntry2>();

                int i2 = 1;
                // Entries also start at row 4, and rows whose first column is blank are skipped.
                for (int i1 = 4; i1 <= file.maxsor; i1++)
                {
                    string kivonat = file.ReadCell(i1, 1); // 2017.09.01.
                    if (string.IsNullOrWhiteSpace(kivonat)) continue;
                    // The entry amount is read from the gls1_kozlemeny address plus the row
                    // number, then parsed with commas turned into dots.
                    string value = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_kozlemeny) + i1.ToString());
                    value = value.Replace(',', '.').AllTrim();
                    decimal intvalue = decimal.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                    ReportEntry2 re = new ReportEntry2();
                    re.NtryRef = i2.ToString().strzero(7);
                    i2++;

                    string curr = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency) + i1.ToString());
                    string tulaj = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_value) + i1.ToString());

                    re.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    re.Amt.Value = Math.Abs(Convert.ToDecimal(intvalue, System.Globalization.CultureInfo.InvariantCulture));
                    re.Amt.Ccy = resources.labels.resource2text(resources.labels.id.gbp_code);
                    re.CdtDbtInd = (intvalue < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                    re.Sts = EntryStatus2Code.BOOK;
                    re.BookgDt = new DateAndDateTimeChoice();
                    // As in gls1tocam, every entry's booking and value date is the statement date
                    // kivdt.
                    re.BookgDt.Item = kivdt;
                    re.ValDt = new DateAndDateTimeChoice();
                    re.ValDt.Item = re.BookgDt.Item;
                    re.BkTxCd = new BankTransactionCodeStructure4();
                    re.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    re.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    re.BkTxCd.Domn.Cd = resources.labels.resource2text(resources.labels.id.dpd1_domn_cd);
                    re.BkTxCd.Domn.Fmly.Cd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd2);
                    re.BkTxCd.Domn.Fmly.SubFmlyCd = resources.labels.resource2text(resources.labels.id.gls1_domn_cd3);
                    re.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

                    List<EntryDetails1> ntryl = new List<EntryDetails1>();
                    EntryDetails1 ntry = new EntryDetails1();

                    ntry.TxDtls = new EntryTransaction2[1];
                    ntry.TxDtls[0] = new EntryTransaction2();
                    ntry.TxDtls[0].RltdPties = new TransactionParty2();

                    ntry.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    // The dpd1_merch cell, through SafeSubstring(0, 40), names the debtor for
                    // positive amounts and the creditor for negative ones.
                    ntry.TxDtls[0].RltdPties.Dbtr.Nm = (intvalue > 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.dpd1_merch) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    ntry.TxDtls[0].RltdPties.Cdtr.Nm = (intvalue < 0 ? file.ReadCell(resources.labels.resource2text(resources.labels.id.dpd1_merch) + i1.ToString()).SafeSubstring(0, 40) : string.Empty);

                    ntry.TxDtls[0].RmtInf = new RemittanceInformation5();
                    ntry.TxDtls[0].RmtInf.Ustrd = new string[1];
                    // The remittance text is the single cell at the gls1_currency address for this
                    // row.
                    ntry.TxDtls[0].RmtInf.Ustrd[0] = file.ReadCell(resources.labels.resource2text(resources.labels.id.gls1_currency) + i1.ToString());

                    ntryl.Add(ntry);

                    re.NtryDtls = ntryl.ToArray();
                    rer.Add(re);
                }

                accountStatement.Ntry = rer.ToArray();
                stmts.Add(accountStatement);

                // cam now holds one statement with every built entry, and the method reports
                // success only after this assignment.
                cam.BkToCstmrStmt.Stmt = stmts.ToArray();

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }	//dpd1tocam

        #endregion

    }//banklibcommon

}//namespace banklib
