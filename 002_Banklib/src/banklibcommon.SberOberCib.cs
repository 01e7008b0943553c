/*
 * Converts a bank statement file into the shared cam statement object, with one method per input
 * format, each using its own MT940 parser from kontirdotnetplugin. Each method parses the file and
 * calls Camnew. It then fills the group header and a single AccountStatement2 holding opening and
 * closing balances, credit and debit sums, and one ReportEntry2 per parsed transaction. That
 * statement becomes the only one in cam.BkToCstmrStmt. The result is left in cam rather than
 * returned, and the bool only tells whether an exception occurred. The methods differ in code
 * page, message and statement ids, balance values and bank transaction codes.
 */
using kontirdotnet;
using kontirdotnetplugin;
using navxmlimport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;


namespace banklib
{

    public partial class banklibcommon
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool statocamsber(string filename)
        {
            // The do/while(false) runs its body once. Both the try and the catch return, so
            // control never reaches the loop condition.
            do
            {
                try
                {
                    // The file is read with code page 852 (DOS Central European). Camnew runs only
                    // after the parser constructor returns, so a parse failure leaves cam
                    // untouched by this call. A later exception leaves cam partly filled, and the
                    // method returns false.
                    var m = new kontirdotnetplugin.mt940.Sberbank.MT940(filename, Encoding.GetEncoding(852));
                    Camnew();


                    // MsgId is the value filesha.GetHashSha256 gives for this file, not an
                    // identifier read from the statement.
                    cam.BkToCstmrStmt.GrpHdr.MsgId = filesha.filesha.GetHashSha256(filename);
                    // dt is the opening balance date and dt2 the closing balance date, both with
                    // the time dropped. dt also serves as the creation time of the group header
                    // and of the statement.
                    var dt = m.openingBalance.date.Date;
                    var dt2 = m.closingBalance.date.Date;
                    cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = m.firmName;


                    cam.BkToCstmrStmt.GrpHdr.CreDtTm = dt;
                    var ags = new List<AccountStatement2>();

                    var ag = new AccountStatement2();

                    // The Id is the closing date followed by the opening date, each as yyyy.MM.dd
                    // and joined by " - ". LglSeqNb is fixed at "9999".
                    ag.Id = dt2.ToString("yyyy.MM.dd")+" - "+dt.ToString("yyyy.MM.dd");
                    ag.LglSeqNb = "9999";
                    
                    ag.CreDtTm = dt;
                    ag.FrToDt = new DateTimePeriodDetails();
                    // FrDtTm takes a string made with the current culture's default date-time
                    // format, while ToDtTm takes the closing DateTime itself. Convert.ToDateTime
                    // on a DateTime returns it unchanged.
                    ag.FrToDt.FrDtTm = Convert.ToDateTime(dt).ToString();
                    ag.FrToDt.ToDtTm = dt2;

                    ag.Acct = new CashAccount20();

                    ag.Acct.Id = new AccountIdentification4Choice();
                    // The account id is the parser's authorisation value. The opening balance's
                    // currency code becomes the currency of the account, of both balances and of
                    // every entry.
                    ag.Acct.Id.Item = m.authorisation;
                    ag.Acct.Ccy = m.openingBalance.currencyCode;
                    var balances = new List<CashBalance3>();

                    var b = new CashBalance3();
                    b.Tp = new BalanceType12();
                    b.Tp.CdOrPrtry = new BalanceType5Choice();
                    b.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    // The opening balance carries OPBD, the opening amount and dt. The closing
                    // balance below mirrors it with CLBD, the closing amount and dt2.
                    b.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;

                    b.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    b.Amt.Ccy = ag.Acct.Ccy;
                    b.Amt.Value = m.openingBalance.amount;
                    b.Dt = new DateAndDateTimeChoice();

                    b.Dt.Item = dt;

                    b.CdtDbtInd = CreditDebitCode.CRDT;

                    balances.Add(b);

                    var c = new CashBalance3();
                    c.Tp = new BalanceType12();
                    c.Tp.CdOrPrtry = new BalanceType5Choice();
                    c.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    c.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;

                    c.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    c.Amt.Ccy = ag.Acct.Ccy;
                    c.Amt.Value = m.closingBalance.amount;
                    c.Dt = new DateAndDateTimeChoice();

                    c.Dt.Item = dt2;

                    c.CdtDbtInd = CreditDebitCode.CRDT;

                    balances.Add(c);
                    ag.Bal = balances.ToArray();

                    // The parser's credit and debit totals become the credit and debit entry sums,
                    // stored without sign. Whether the parser gives 300 or -300, the sum written
                    // is 300. Entry counts are not set.
                    var osszeg = m.jovairas;
                    var osszegteher = m.terheles;
                 
                    ag.TxsSummry = new TotalTransactions2();
                    ag.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                    ag.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszeg);
                    ag.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                    ag.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszegteher);

                    var ns = new List<ReportEntry2>();

                    // Entry references count up from 1 in the order the parser lists the
                    // transactions. Each reference is the counter's text passed through
                    // strzero(7).
                    var counter = 1;

                    foreach (var ti in m.ls)
                    {

        
                        var osszege = ti.amount;

                        var n = new ReportEntry2();
                        n.NtryRef = (counter.ToString()).strzero(7);
                        counter++;
                        
                        n.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        // The amount is stored without sign, and its sign picks the indicator. For
                        // example, -1250.50 gives Amt 1250.50 and DBIT, while 0 gives 0 and CRDT.
                        n.Amt.Value = Math.Abs(Convert.ToDecimal(osszege, new CultureInfo("en-US")));
                        n.Amt.Ccy = ag.Acct.Ccy;
                        n.CdtDbtInd = (Convert.ToDecimal(osszege, new CultureInfo("en-US")) >= 0) ? CreditDebitCode.CRDT :CreditDebitCode.DBIT;
                        n.Sts = EntryStatus2Code.BOOK;
                        n.BookgDt = new DateAndDateTimeChoice();
                        // The booking date and the value date are both the transaction's erteknap
                        // with the time dropped.
                        n.BookgDt.Item = ti.erteknap.Date;
                        n.ValDt = new DateAndDateTimeChoice();
                        n.ValDt.Item = n.BookgDt.Item;
                        n.BkTxCd = new BankTransactionCodeStructure4();
                        n.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        n.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // Every entry gets the same domain, family and sub-family codes. The
                        // proprietary code object is created but none of its fields are set.
                        n.BkTxCd.Domn.Cd = "PMNT";
                        n.BkTxCd.Domn.Fmly.Cd = "ICDT";
                        n.BkTxCd.Domn.Fmly.SubFmlyCd = "NSTO";
                        n.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();




                        var nds = new List<EntryDetails1>();


                        var nd = new EntryDetails1();







                        nd.TxDtls = new EntryTransaction2[1];



                        nd.TxDtls[0] = new EntryTransaction2();

                        nd.TxDtls[0].RltdPties = new TransactionParty2();
                        nd.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // The counterparty side depends on the sign of the amount. A positive
                        // amount puts the partner name and bank account on the debtor side, a
                        // negative one puts them on the creditor side, and the other side gets
                        // empty strings. A null name or account becomes an empty string, and a
                        // zero amount leaves both sides empty.
                        nd.TxDtls[0].RltdPties.Dbtr.Nm = osszege <= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;


                        nd.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id.Item = osszege <= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        nd.TxDtls[0].RltdPties.Cdtr.Nm = osszege >= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;

                        nd.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id.Item = osszege >= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RmtInf = new RemittanceInformation5();
                        nd.TxDtls[0].RmtInf.Ustrd = new String[1];
                        // Each entry holds exactly one EntryDetails1 with exactly one
                        // EntryTransaction2. kozlemeny is the only unstructured remittance line,
                        // and megjegyzes goes to the additional transaction info.
                        nd.TxDtls[0].RmtInf.Ustrd[0] = ti.kozlemeny;

                        nd.TxDtls[0].AddtlTxInf = ti.megjegyzes;

                     




                        nds.Add(nd);
                        n.NtryDtls = nds.ToArray();

                        ns.Add(n);
                    }



                    ag.Ntry= ns.ToArray();




                    ags.Add(ag);
                    // The array holds just this one statement and replaces whatever statement
                    // array Camnew left in cam.
                    cam.BkToCstmrStmt.Stmt = ags.ToArray();





                    return true;
                }
                catch (Exception Ex)
                {
                    return false;
                };
            } while (false);

        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool statocamober(string filename)
        {

            do
            {
                try
                {

                    // Follows the same steps as statocamsber but uses the Obmeto parser, again
                    // with code page 852. Camnew runs only once the parser has read the file.
                    var m = new kontirdotnetplugin.mt940.Obmeto.MT940(filename, Encoding.GetEncoding(852));
                    Camnew();

                    // As in statocamsber, the hash that filesha.GetHashSha256 returns for the file
                    // becomes the group header's MsgId.
                    var hash = filesha.filesha.GetHashSha256(filename);



                    cam.BkToCstmrStmt.GrpHdr.MsgId = hash;
                    var dt = m.openingBalance.date.Date;
                    var dt2 = m.closingBalance.date.Date;
                    cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = m.firmName;


                    cam.BkToCstmrStmt.GrpHdr.CreDtTm = dt;
                    var ags = new List<AccountStatement2>();

                    var ag = new AccountStatement2();

                    // The Id takes messageIndexTotal when it holds non-blank text. Otherwise it
                    // falls back to the closing-then-opening date string built as in statocamsber.
                    ag.Id = (!String.IsNullOrWhiteSpace(m.messageIndexTotal)) ? m.messageIndexTotal : dt2.ToString("yyyy.MM.dd") + " - " + dt.ToString("yyyy.MM.dd");
                    ag.LglSeqNb = "9999";
                    
                    ag.CreDtTm = dt;
                    ag.FrToDt = new DateTimePeriodDetails();
                    ag.FrToDt.FrDtTm = Convert.ToDateTime(dt2).ToString();
                    ag.FrToDt.ToDtTm = dt;

                    ag.Acct = new CashAccount20();

                    ag.Acct.Id = new AccountIdentification4Choice();
                    // The account id and the currency come from the parser's authorisation and
                    // opening balance currency, and the currency is reused for both balances and
                    // all entries.
                    ag.Acct.Id.Item = m.authorisation;
                    ag.Acct.Ccy = m.openingBalance.currencyCode;
                    var balances = new List<CashBalance3>();

                    var b = new CashBalance3();
                    b.Tp = new BalanceType12();
                    b.Tp.CdOrPrtry = new BalanceType5Choice();
                    b.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    b.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;

                    b.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    b.Amt.Ccy = ag.Acct.Ccy;
                    b.Amt.Value = 0;
                    b.Dt = new DateAndDateTimeChoice();

                    b.Dt.Item = dt2;

                    b.CdtDbtInd = CreditDebitCode.CRDT;


                    balances.Add(b);

                    var c = new CashBalance3();
                    c.Tp = new BalanceType12();
                    c.Tp.CdOrPrtry = new BalanceType5Choice();
                    c.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    c.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;

                    c.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    c.Amt.Ccy = ag.Acct.Ccy;
                    c.Amt.Value = 0;
                    c.Dt = new DateAndDateTimeChoice();

                    c.Dt.Item = dt;

                    c.CdtDbtInd = CreditDebitCode.CRDT;
                    
                    balances.Add(c);
                    ag.Bal = balances.ToArray();

                    // The credit and debit totals become the entry sums without sign, so a debit
                    // total of -80 is written as 80.
                    var osszeg = m.jovairas;
                    var osszegteher = m.terheles;
                 
                    ag.TxsSummry = new TotalTransactions2();
                    ag.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                    ag.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszeg);
                    ag.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                    ag.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszegteher);

                    var ns = new List<ReportEntry2>();

                    // The counter starts at 1 for the first transaction and rises by one per entry
                    // before going through strzero(7).
                    var counter = 1;

                    foreach (var ti in m.ls)
                    {

        
                        var osszege = ti.amount;

                        var n = new ReportEntry2();
                        n.NtryRef = (counter.ToString()).strzero(7);
                        counter++;
                        
                        n.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        // As in the other formats, the sign only selects the indicator: a negative
                        // amount is written as its absolute value with DBIT, and zero or positive
                        // gives CRDT.
                        n.Amt.Value = Math.Abs(Convert.ToDecimal(osszege, new CultureInfo("en-US")));
                        n.Amt.Ccy = ag.Acct.Ccy;
                        n.CdtDbtInd = (Convert.ToDecimal(osszege, new CultureInfo("en-US")) >= 0) ? CreditDebitCode.CRDT :CreditDebitCode.DBIT;
                        n.Sts = EntryStatus2Code.BOOK;
                        n.BookgDt = new DateAndDateTimeChoice();
                        n.BookgDt.Item = ti.erteknap.Date;
                        n.ValDt = new DateAndDateTimeChoice();
                        n.ValDt.Item = n.BookgDt.Item;
                        n.BkTxCd = new BankTransactionCodeStructure4();
                        n.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        n.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                        // This format marks every entry with domain PMNT, family RDDT and
                        // sub-family ESDD, and leaves the proprietary code empty.
                        n.BkTxCd.Domn.Cd = "PMNT";
                        n.BkTxCd.Domn.Fmly.Cd = "RDDT";
                        n.BkTxCd.Domn.Fmly.SubFmlyCd = "ESDD";
                        n.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();




                        var nds = new List<EntryDetails1>();


                        var nd = new EntryDetails1();







                        nd.TxDtls = new EntryTransaction2[1];



                        nd.TxDtls[0] = new EntryTransaction2();

                        nd.TxDtls[0].RltdPties = new TransactionParty2();
                        nd.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // A positive amount fills the debtor name and account, a negative one
                        // fills the creditor name and account, and zero fills neither. Null
                        // partner data is written as an empty string.
                        nd.TxDtls[0].RltdPties.Dbtr.Nm = osszege <= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;


                        nd.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id.Item = osszege <= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        nd.TxDtls[0].RltdPties.Cdtr.Nm = osszege >= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;

                        nd.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id.Item = osszege >= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RmtInf = new RemittanceInformation5();
                        nd.TxDtls[0].RmtInf.Ustrd = new String[1];
                        // kozlemeny goes to the single remittance line and megjegyzes to the
                        // additional info of the only transaction detail.
                        nd.TxDtls[0].RmtInf.Ustrd[0] = ti.kozlemeny;

                        nd.TxDtls[0].AddtlTxInf = ti.megjegyzes;

                     


                        nds.Add(nd);
                        n.NtryDtls = nds.ToArray();

                        ns.Add(n);
                    }



                    ag.Ntry= ns.ToArray();




                    ags.Add(ag);
                    // The single statement becomes cam's statement array. The caller reads the
                    // result from cam once this returns true.
                    cam.BkToCstmrStmt.Stmt = ags.ToArray();





                    return true;
                }
                catch (Exception Ex)
                {
                    return false;
                };
            } while (false);

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool statocamcib(string filename)
        {
            do
            {
                try
                {
                    // Uses the CIB text parser with code page 1250 (Windows Central European). As
                    // in the other methods, Camnew runs only after parsing succeeds.
                    var m = new kontirdotnetplugin.mt940.Cibtxt.MT940(filename, Encoding.GetEncoding(1250));
                    Camnew();


                    // MsgId is the parser's own id rather than a hash of the file.
                    cam.BkToCstmrStmt.GrpHdr.MsgId = m.id;
                    var dt = m.openingBalance.date.Date;
                    var dt2 = m.closingBalance.date.Date;
                    cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = m.firmName;


                    cam.BkToCstmrStmt.GrpHdr.CreDtTm = dt;
                    var ags = new List<AccountStatement2>();

                    var ag = new AccountStatement2();

                    // The Id is messageIndexTotal exactly as the parser holds it, with no fallback
                    // to a date string, so it can be null or blank.
                    ag.Id = m.messageIndexTotal;
                    ag.LglSeqNb = "9999";
                    
                    ag.CreDtTm = dt;
                    ag.FrToDt = new DateTimePeriodDetails();
                    // As in statocamsber, FrDtTm is the opening date as a current-culture string
                    // and ToDtTm is the closing DateTime.
                    ag.FrToDt.FrDtTm = Convert.ToDateTime(dt).ToString();
                    ag.FrToDt.ToDtTm = dt2;

                    ag.Acct = new CashAccount20();

                    ag.Acct.Id = new AccountIdentification4Choice();
                    ag.Acct.Id.Item = m.authorisation;
                    ag.Acct.Ccy = m.openingBalance.currencyCode;
                    var balances = new List<CashBalance3>();

                    var b = new CashBalance3();
                    b.Tp = new BalanceType12();
                    b.Tp.CdOrPrtry = new BalanceType5Choice();
                    b.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    b.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;

                    b.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    b.Amt.Ccy = ag.Acct.Ccy;
                    // The balances carry the parsed opening and closing amounts, dated dt and dt2
                    // respectively.
                    b.Amt.Value = m.openingBalance.amount;
                    b.Dt = new DateAndDateTimeChoice();

                    b.Dt.Item = dt;

                    b.CdtDbtInd = CreditDebitCode.CRDT;
                    balances.Add(b);

                    var c = new CashBalance3();
                    c.Tp = new BalanceType12();
                    c.Tp.CdOrPrtry = new BalanceType5Choice();
                    c.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;

                    c.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;

                    c.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    c.Amt.Ccy = ag.Acct.Ccy;
                    c.Amt.Value = m.closingBalance.amount;
                    c.Dt = new DateAndDateTimeChoice();

                    c.Dt.Item = dt2;

                    c.CdtDbtInd = CreditDebitCode.CRDT;
                  
                    balances.Add(c);
                    ag.Bal = balances.ToArray();

                    var osszeg = m.jovairas;
                    var osszegteher = m.terheles;

                    ag.TxsSummry = new TotalTransactions2();
                    ag.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                    // The parser's credit and debit totals are stored as sums without sign. Entry
                    // counts stay unset.
                    ag.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszeg);
                    ag.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                    ag.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszegteher);

                    var ns = new List<ReportEntry2>();

                    // References count up from 1 and go through strzero(7), one per parsed
                    // transaction.
                    var counter = 1;

                    foreach (var ti in m.ls)
                    {

                       
                        var osszege = ti.amount;

                        var n = new ReportEntry2();
                        n.NtryRef = (counter.ToString()).strzero(7);
                        counter++;
                        
                        n.Amt = new ActiveOrHistoricCurrencyAndAmount();
                        n.Amt.Value = Math.Abs(Convert.ToDecimal(osszege, new CultureInfo("en-US")));
                        n.Amt.Ccy = ag.Acct.Ccy;
                        // The sign test uses the same en-US conversion as the amount: negative
                        // gives DBIT, zero or positive gives CRDT.
                        n.CdtDbtInd = (Convert.ToDecimal(osszege, new CultureInfo("en-US")) >= 0) ? CreditDebitCode.CRDT :CreditDebitCode.DBIT;
                        n.Sts = EntryStatus2Code.BOOK;
                        n.BookgDt = new DateAndDateTimeChoice();
                        n.BookgDt.Item = ti.erteknap.Date;
                        n.ValDt = new DateAndDateTimeChoice();
                        n.ValDt.Item = n.BookgDt.Item;
                        n.BkTxCd = new BankTransactionCodeStructure4();
                        n.BkTxCd.Domn = new BankTransactionCodeStructure5();
                        n.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();

                        // The domain code comes from each transaction's jellegstr, while the
                        // family and sub-family codes are empty strings instead of fixed codes.
                        n.BkTxCd.Domn.Cd = ti.jellegstr;
                        n.BkTxCd.Domn.Fmly.Cd = "";
                        n.BkTxCd.Domn.Fmly.SubFmlyCd = "";
                        n.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();



                        var nds = new List<EntryDetails1>();


                        var nd = new EntryDetails1();







                        nd.TxDtls = new EntryTransaction2[1];



                        nd.TxDtls[0] = new EntryTransaction2();

                        nd.TxDtls[0].RltdPties = new TransactionParty2();
                        nd.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                        // A positive amount puts the partner on the debtor side and a negative one
                        // on the creditor side. A zero amount leaves both names and accounts
                        // empty.
                        nd.TxDtls[0].RltdPties.Dbtr.Nm = osszege <= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;


                        nd.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.DbtrAcct.Id.Item = osszege <= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                        nd.TxDtls[0].RltdPties.Cdtr.Nm = osszege >= 0 ? String.Empty : ti.partnernev != null ? ti.partnernev : String.Empty;

                        nd.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                        nd.TxDtls[0].RltdPties.CdtrAcct.Id.Item = osszege >= 0 ? String.Empty : ti.bankszam != null ? ti.bankszam : String.Empty;


                        nd.TxDtls[0].RmtInf = new RemittanceInformation5();
                        nd.TxDtls[0].RmtInf.Ustrd = new String[1];
                        // Each entry has one detail with one transaction, carrying kozlemeny as
                        // its only remittance line and megjegyzes as additional info.
                        nd.TxDtls[0].RmtInf.Ustrd[0] = ti.kozlemeny;

                        nd.TxDtls[0].AddtlTxInf = ti.megjegyzes;

                     


                        nds.Add(nd);
                        n.NtryDtls = nds.ToArray();

                        ns.Add(n);
                    }



                    ag.Ntry= ns.ToArray();




                    ags.Add(ag);
                    // Stores the single statement in cam, replacing any previous statement array.
                    cam.BkToCstmrStmt.Stmt = ags.ToArray();





                    return true;
                }

                catch (Exception Ex)
                {
                    // Any exception, from parsing or from building the statement, ends up here,
                    // and the method returns false without reporting the cause.
                    return false;
                };
            } while (false);
        }

    }
}
