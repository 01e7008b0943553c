/*
 * Fills cam, an ISO 20022 bank-to-customer statement object. DeSerialise and DeSerialiseString
 * read XML, while bbtocam and kandhtocam convert two CSV layouts read through csvcreate. Both
 * converters call Camnew first and take MsgId from a fixed cell; if it is blank, they write a new
 * GUID there and save the file, so a later import of that file carries the same id. They then add
 * one statement with zero opening and closing balances, credit and debit totals, and one entry per
 * data row. OtpDeviza fills in a missing account currency after loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using kontirdotnet;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Holds the result of the last import; Camnew and a successful deserialisation replace it.
        /// </summary>
        public Document cam;
        /// <summary>
        /// Connection string used by every database method of the class.
        /// </summary>
        public String ConnString;
        public kivonatdisplay kivonat;
        /// <summary>
        /// Open customer and supplier items; null until filled.
        /// </summary>
        public List<FolyoTetelSeged> vevofolyo;
        public List<FolyoTetelSeged> szallitofolyo;
        public List<kontirseged> kseged;
        public bool fifo;
        public String listarafokszamok;
        public String ujfilenev;
        public banklibcommon()
        {
            cam = null;
            ConnString = String.Empty;
            kivonat = new kivonatdisplay();
            vevofolyo = null;
            szallitofolyo = null;
            kseged = new List<kontirseged>();
            fifo = false;
            listarafokszamok = String.Empty;
            ujfilenev = String.Empty;
        }

        public bool DeSerialise(String filename)
        {
            try
            {
                // cam is assigned only after Deserialize succeeds, so on failure it keeps its
                // earlier value and false is returned.
                XmlSerializer deserializer = new XmlSerializer(typeof(Document));
                XmlReader reader = XmlReader.Create(filename);
                cam = (Document)deserializer.Deserialize(reader);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }


        public bool DeSerialiseString(String xmladat)
        {
            try
            {
                // Works like DeSerialise but reads the XML text from a string.
                XmlSerializer deserializer = new XmlSerializer(typeof(Document));
                XmlReader reader = XmlReader.Create(new StringReader(xmladat));
                cam = (Document)deserializer.Deserialize(reader);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }


        /// <summary>
        /// Requires cam with statements loaded. For each statement with no account currency, it
        /// takes the first non-blank balance currency, else HUF; balances with a blank and an EUR
        /// currency give EUR.
        /// </summary>
        public void OtpDeviza()
        {
            foreach (AccountStatement2 s in cam.BkToCstmrStmt.Stmt)
            {
                if (String.IsNullOrEmpty(s.Acct.Ccy))
                {
                    String deviza = String.Empty;
                    foreach (CashBalance3 Bal in s.Bal)
                    {
                        if (String.IsNullOrWhiteSpace(deviza) && !String.IsNullOrWhiteSpace(Bal.Amt.Ccy)) deviza = Bal.Amt.Ccy;
                    }
                    if (String.IsNullOrWhiteSpace(deviza)) deviza = "HUF";
                    s.Acct.Ccy = deviza;

                }
            }
        }

        /// <summary>
        /// Replaces any previous document. The converters call it before writing header fields,
        /// which need GrpHdr and MsgRcpt to exist.
        /// </summary>
        void Camnew()
        {
            cam = new Document();
            cam.BkToCstmrStmt = new BankToCustomerStatementV02();
            cam.BkToCstmrStmt.GrpHdr = new GroupHeader42();
            cam.BkToCstmrStmt.GrpHdr.MsgRcpt = new PartyIdentification32();
        }

        /// <summary>
        /// If anything fails after Camnew, false is returned and cam is left with a partly filled
        /// header and no statements.
        /// </summary>
        public bool bbtocam(String filename)
        {            
            int sor = 0;
            try
            {

                bool ujfilekell = false;
                kontirdotnet.csvcreate bbcsv = new kontirdotnet.csvcreate(filename);
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = bbcsv.ReadCell("B2");
                // A missing id is generated and written to B2. ujfilekell makes the file be saved
                // at the end, only after the whole conversion has succeeded.
                if (String.IsNullOrWhiteSpace(cam.BkToCstmrStmt.GrpHdr.MsgId))
                {
                    cam.BkToCstmrStmt.GrpHdr.MsgId = Guid.NewGuid().ToString();
                    bbcsv.WriteCell("B2", cam.BkToCstmrStmt.GrpHdr.MsgId, kontirdotnet.csvCellState.Kiir);
                    bbcsv.filename = filename;
                    ujfilekell = true;
                }
                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = String.Empty;
                // The creation date is the text of row 3, column 1 after its label prefix is
                // removed.
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = Convert.ToDateTime(bbcsv.ReadCell(3, 1).Replace("Letöltés dátuma: ", String.Empty));

                List<AccountStatement2> lStmt = new List<AccountStatement2>();
                AccountStatement2 Stmt = new AccountStatement2();
                Stmt.Id = bbcsv.ReadCell(2, 1).Replace("Bizonylatszámra keresés: ", String.Empty);
                // The same cell without its prefix is the statement id, split on '-'. Part 0 is
                // the start date, and part 1 is both the end and the creation date. Text without a
                // dash leaves datum[1] out of range, and the method returns false.
                String[] datum = bbcsv.ReadCell(2, 1).Replace("Bizonylatszámra keresés: ", String.Empty).Split(new Char[] { '-' });
                Stmt.CreDtTm = Convert.ToDateTime(datum[1]);
                Stmt.FrToDt = new DateTimePeriodDetails();
                Stmt.FrToDt.FrDtTm = Convert.ToDateTime(datum[0]).ToString();
                Stmt.FrToDt.ToDtTm = Convert.ToDateTime(datum[1]);

                Stmt.Acct = new CashAccount20();
                Stmt.Acct.Id = new AccountIdentification4Choice();
                Stmt.Acct.Id.Item = bbcsv.ReadCell("F3");
                Stmt.Acct.Ccy = bbcsv.ReadCell("F4");

                List<CashBalance3> lBal = new List<CashBalance3>();
                CashBalance3 Bal = new CashBalance3();
                Bal.Tp = new BalanceType12();
                Bal.Tp.CdOrPrtry = new BalanceType5Choice();
                Bal.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                // Builds the opening balance at the start date and, below, the closing balance at
                // the end date; both amounts are 0 and CRDT.
                Bal.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                Bal.Amt = new ActiveOrHistoricCurrencyAndAmount();
                Bal.Amt.Ccy = bbcsv.ReadCell("F4");
                Bal.Amt.Value = 0;
                Bal.Dt = new DateAndDateTimeChoice();
                Bal.Dt.Item = Convert.ToDateTime(datum[0]);
                Bal.CdtDbtInd = CreditDebitCode.CRDT;
                lBal.Add(Bal);

                CashBalance3 Bal1 = new CashBalance3();
                Bal1.Tp = new BalanceType12();
                Bal1.Tp.CdOrPrtry = new BalanceType5Choice();
                Bal1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                Bal1.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                Bal1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                Bal1.Amt.Ccy = bbcsv.ReadCell("F4");
                Bal1.Amt.Value = 0;
                Bal1.Dt = new DateAndDateTimeChoice();
                Bal1.Dt.Item = Convert.ToDateTime(datum[1]);
                Bal1.CdtDbtInd = CreditDebitCode.CRDT;
                lBal.Add(Bal1);
                Stmt.Bal = lBal.ToArray();

                decimal osszpluszium = 0;
                decimal osszminuszium = 0;

                // Data rows run from maxsor down to row 5. Commas in the column 3 amounts become
                // dots and are parsed with the invariant culture, so "-1234,50" becomes -1234.50
                // and goes into the debit total. Positive values go into the credit total, and
                // both totals are stored as absolute values.
                for (int i = bbcsv.maxsor; i > 4; i--)
                {
                    String t = bbcsv.ReadCell(i, 3);
                    t = t.Replace(@",", ".").AllTrim();
                    decimal tt = Decimal.Parse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (tt > 0) osszpluszium += tt; else osszminuszium += tt;
                    sor = i;
                }
                Stmt.TxsSummry = new TotalTransactions2();
                Stmt.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                Stmt.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszpluszium);
                Stmt.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                Stmt.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszminuszium);

                List<ReportEntry2> lNtry = new List<ReportEntry2>();
                int i2 = 1;
                // Entries are built in reverse row order, so entry 1 comes from the last row;
                // NtryRef is that running number passed through strzero(7).
                for (int i = bbcsv.maxsor; i > 4; i--)
                {
                    String t = bbcsv.ReadCell(i, 3);
                    t = t.Replace(@",", ".").AllTrim();
                    decimal tt = Decimal.Parse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    ReportEntry2 Ntry = new ReportEntry2();
                    Ntry.NtryRef = i2.ToString().strzero(7); i2++;
                    Ntry.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    Ntry.Amt.Value = Math.Abs(Convert.ToDecimal(tt, System.Globalization.CultureInfo.InvariantCulture));
                    Ntry.Amt.Ccy = bbcsv.ReadCell(i, 4);
                    // Negative amounts are DBIT, and zero and positive amounts are CRDT; the
                    // amount itself is stored as an absolute value.
                    Ntry.CdtDbtInd = (Convert.ToDecimal(tt, System.Globalization.CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                    Ntry.Sts = EntryStatus2Code.BOOK;
                    Ntry.BookgDt = new DateAndDateTimeChoice();
                    // Booking and value date both come from column C.
                    Ntry.BookgDt.Item = Convert.ToDateTime(bbcsv.ReadCell("C" + i.ToString()));
                    Ntry.ValDt = new DateAndDateTimeChoice();
                    Ntry.ValDt.Item = Ntry.BookgDt.Item;
                    Ntry.BkTxCd = new BankTransactionCodeStructure4();
                    Ntry.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    Ntry.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    Ntry.BkTxCd.Domn.Cd = "PMNT";
                    Ntry.BkTxCd.Domn.Fmly.Cd = "ICDT";
                    Ntry.BkTxCd.Domn.Fmly.SubFmlyCd = "POOP";
                    Ntry.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();


                    List<EntryDetails1> lNtryDtls = new List<EntryDetails1>();
                    EntryDetails1 ntrydtl = new EntryDetails1();
                    ntrydtl.TxDtls = new EntryTransaction2[1];
                    ntrydtl.TxDtls[0] = new EntryTransaction2();
                    ntrydtl.TxDtls[0].RltdPties = new TransactionParty2();
                    ntrydtl.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    ntrydtl.TxDtls[0].RltdPties.Dbtr.Nm = tt > 0 ? bbcsv.ReadCell("I" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct.Id.Item = tt > 0 ? bbcsv.ReadCell("H" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    ntrydtl.TxDtls[0].RltdPties.Cdtr.Nm = tt < 0 ? bbcsv.ReadCell("I" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct.Id.Item = tt < 0 ? bbcsv.ReadCell("H" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RmtInf = new RemittanceInformation5();
                    String tarozo = String.Empty;
                    // Remittance text is J when J is filled. When both J and H are empty it falls
                    // back to G, and with only H filled it stays empty. Runs of eleven spaces are
                    // then removed.
                    if (!String.IsNullOrEmpty(bbcsv.ReadCell("J" + i.ToString()))) tarozo = bbcsv.ReadCell("J" + i.ToString());
                    if (String.IsNullOrEmpty(bbcsv.ReadCell("J" + i.ToString())) && String.IsNullOrEmpty(bbcsv.ReadCell("H" + i.ToString()))) tarozo = bbcsv.ReadCell("G" + i.ToString());
                    tarozo = tarozo.Replace("           ", String.Empty);
                    ntrydtl.TxDtls[0].RmtInf.Ustrd = new string[1];
                    ntrydtl.TxDtls[0].RmtInf.Ustrd[0] = tarozo;
                    ntrydtl.TxDtls[0].AddtlTxInf = bbcsv.ReadCell("K" + i.ToString());
                    lNtryDtls.Add(ntrydtl);
                    Ntry.NtryDtls = lNtryDtls.ToArray();
                    lNtry.Add(Ntry);
                }
                Stmt.Ntry = lNtry.ToArray();
                lStmt.Add(Stmt);
                cam.BkToCstmrStmt.Stmt = lStmt.ToArray();

                if (ujfilekell)
                {
                    // Only reached after every row has converted, so a failed conversion leaves
                    // the file on disk unchanged.
                    bbcsv.Save();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Handles the second CSV layout: MsgId in H1, recipient name in B1, account in B2 and
        /// currency in B3. Each row has its date in column A, amount in column 8, currency in
        /// column 9, name in D, account in L, remittance in K and extra info in N. The statement
        /// period comes from the earliest and latest row dates.
        /// </summary>
        public bool kandhtocam(String filename)
        {
            int sor = 0;
            try
            {

                bool ujfilekell = false;
                kontirdotnet.csvcreate bbcsv = new kontirdotnet.csvcreate(filename);
                Camnew();
                cam.BkToCstmrStmt.GrpHdr.MsgId = bbcsv.ReadCell("H1");
                if (String.IsNullOrWhiteSpace(cam.BkToCstmrStmt.GrpHdr.MsgId))
                {
                    cam.BkToCstmrStmt.GrpHdr.MsgId = Guid.NewGuid().ToString();
                    bbcsv.WriteCell("H1", cam.BkToCstmrStmt.GrpHdr.MsgId, kontirdotnet.csvCellState.Kiir);
                    bbcsv.filename = filename;
                    ujfilekell = true;
                }

                int maxsor = bbcsv.maxsor;
                // Cuts the data at the first blank column 1 row. Going upward, each blank row sets
                // maxsor to the row above, so the topmost blank wins: with maxsor 10 and rows 6
                // and 9 blank, maxsor becomes 5. Without blank rows it is unchanged.
                for (int i = bbcsv.maxsor; i > 1; i--)
                {
                    String t = bbcsv.ReadCell(i, 1).Trim();
                    if (String.IsNullOrWhiteSpace(t)) maxsor = i - 1;
                }
                bbcsv.maxsor = maxsor;
                DateTime maximumdatum = DateTime.MinValue;
                DateTime minimumdatum = DateTime.MaxValue;
                // Rows 2 to maxsor are the data rows; every column 1 value must parse as a date,
                // or false is returned.
                for (int i = bbcsv.maxsor; i > 1; i--)
                {
                    String t = bbcsv.ReadCell(i, 1);
                    DateTime tt = Convert.ToDateTime(t);
                    if (tt > maximumdatum) maximumdatum = tt;
                    if (tt < minimumdatum) minimumdatum = tt;
                    sor = i;
                }


                cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = bbcsv.ReadCell("B1");
                cam.BkToCstmrStmt.GrpHdr.CreDtTm = maximumdatum;

                List<AccountStatement2> lStmt = new List<AccountStatement2>();
                AccountStatement2 Stmt = new AccountStatement2();
                // The statement id is the two dates as yyMMdd joined by a dash. With no data rows,
                // minimumdatum stays DateTime.MaxValue and maximumdatum DateTime.MinValue, and
                // these go into the id, dates and balances.
                Stmt.Id = minimumdatum.ToString("yyMMdd") + "-" + maximumdatum.ToString("yyMMdd");
                Stmt.LglSeqNb = "0";
                Stmt.CreDtTm = maximumdatum;
                Stmt.FrToDt = new DateTimePeriodDetails();
                Stmt.FrToDt.FrDtTm = Convert.ToDateTime(minimumdatum).ToString();
                Stmt.FrToDt.ToDtTm = maximumdatum;

                Stmt.Acct = new CashAccount20();
                Stmt.Acct.Id = new AccountIdentification4Choice();
                Stmt.Acct.Id.Item = bbcsv.ReadCell("B2");
                Stmt.Acct.Ccy = bbcsv.ReadCell("B3");

                List<CashBalance3> lBal = new List<CashBalance3>();
                CashBalance3 Bal = new CashBalance3();
                Bal.Tp = new BalanceType12();
                Bal.Tp.CdOrPrtry = new BalanceType5Choice();
                Bal.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                Bal.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
                Bal.Amt = new ActiveOrHistoricCurrencyAndAmount();
                Bal.Amt.Ccy = bbcsv.ReadCell("B3");
                Bal.Amt.Value = 0;
                Bal.Dt = new DateAndDateTimeChoice();
                Bal.Dt.Item = minimumdatum;
                Bal.CdtDbtInd = CreditDebitCode.CRDT;
                lBal.Add(Bal);

                CashBalance3 Bal1 = new CashBalance3();
                Bal1.Tp = new BalanceType12();
                Bal1.Tp.CdOrPrtry = new BalanceType5Choice();
                Bal1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
                Bal1.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
                Bal1.Amt = new ActiveOrHistoricCurrencyAndAmount();
                Bal1.Amt.Ccy = bbcsv.ReadCell("B3");
                Bal1.Amt.Value = 0;
                Bal1.Dt = new DateAndDateTimeChoice();
                Bal1.Dt.Item = maximumdatum;
                Bal1.CdtDbtInd = CreditDebitCode.CRDT;
                lBal.Add(Bal1);
                Stmt.Bal = lBal.ToArray();

                decimal osszpluszium = 0;
                decimal osszminuszium = 0;

                // Computes the same credit and debit totals as bbtocam, here from column 8.
                for (int i = bbcsv.maxsor; i > 1; i--)
                {
                    String t = bbcsv.ReadCell(i, 8);
                    t = t.Replace(@",", ".").AllTrim();
                    decimal tt = Decimal.Parse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    if (tt > 0) osszpluszium += tt; else osszminuszium += tt;
                    sor = i;
                }
                Stmt.TxsSummry = new TotalTransactions2();
                Stmt.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
                Stmt.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszpluszium);
                Stmt.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
                Stmt.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszminuszium);

                List<ReportEntry2> lNtry = new List<ReportEntry2>();
                int i2 = 1;
                // Builds entries again in reverse row order, numbered from 1.
                for (int i = bbcsv.maxsor; i > 1; i--)
                {
                    String t = bbcsv.ReadCell(i, 8);
                    t = t.Replace(@",", ".").AllTrim();
                    decimal tt = Decimal.Parse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    ReportEntry2 Ntry = new ReportEntry2();
                    Ntry.NtryRef = i2.ToString().strzero(7); i2++;
                    Ntry.Amt = new ActiveOrHistoricCurrencyAndAmount();
                    Ntry.Amt.Value = Math.Abs(Convert.ToDecimal(tt, System.Globalization.CultureInfo.InvariantCulture));
                    Ntry.Amt.Ccy = bbcsv.ReadCell(i, 9);
                    Ntry.CdtDbtInd = (Convert.ToDecimal(tt, System.Globalization.CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT);
                    Ntry.Sts = EntryStatus2Code.BOOK;
                    Ntry.BookgDt = new DateAndDateTimeChoice();
                    Ntry.BookgDt.Item = Convert.ToDateTime(bbcsv.ReadCell("A" + i.ToString()));
                    Ntry.ValDt = new DateAndDateTimeChoice();
                    Ntry.ValDt.Item = Ntry.BookgDt.Item;
                    Ntry.BkTxCd = new BankTransactionCodeStructure4();
                    Ntry.BkTxCd.Domn = new BankTransactionCodeStructure5();
                    Ntry.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
                    Ntry.BkTxCd.Domn.Cd = "PMNT";
                    Ntry.BkTxCd.Domn.Fmly.Cd = "ICDT";
                    Ntry.BkTxCd.Domn.Fmly.SubFmlyCd = "POOP";
                    Ntry.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();


                    List<EntryDetails1> lNtryDtls = new List<EntryDetails1>();
                    EntryDetails1 ntrydtl = new EntryDetails1();
                    ntrydtl.TxDtls = new EntryTransaction2[1];
                    ntrydtl.TxDtls[0] = new EntryTransaction2();
                    ntrydtl.TxDtls[0].RltdPties = new TransactionParty2();
                    ntrydtl.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
                    ntrydtl.TxDtls[0].RltdPties.Dbtr.Nm = tt > 0 ? bbcsv.ReadCell("D" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
                    ntrydtl.TxDtls[0].RltdPties.DbtrAcct.Id.Item = tt > 0 ? bbcsv.ReadCell("L" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
                    ntrydtl.TxDtls[0].RltdPties.Cdtr.Nm = tt < 0 ? bbcsv.ReadCell("D" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
                    ntrydtl.TxDtls[0].RltdPties.CdtrAcct.Id.Item = tt < 0 ? bbcsv.ReadCell("L" + i.ToString()) : String.Empty;
                    ntrydtl.TxDtls[0].RmtInf = new RemittanceInformation5();
                    ntrydtl.TxDtls[0].RmtInf.Ustrd = new string[1];
                    // Remittance text is column K as read, without the fallback used in bbtocam.
                    ntrydtl.TxDtls[0].RmtInf.Ustrd[0] = bbcsv.ReadCell("K" + i.ToString());
                    ntrydtl.TxDtls[0].AddtlTxInf = bbcsv.ReadCell("N" + i.ToString());
                    lNtryDtls.Add(ntrydtl);
                    Ntry.NtryDtls = lNtryDtls.ToArray();
                    lNtry.Add(Ntry);
                }
                Stmt.Ntry = lNtry.ToArray();
                lStmt.Add(Stmt);
                cam.BkToCstmrStmt.Stmt = lStmt.ToArray();

                if (ujfilekell)
                {
                    // Saved only when MsgId was generated, and only after the whole conversion has
                    // succeeded.
                    bbcsv.Save97();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
