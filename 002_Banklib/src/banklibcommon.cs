/*
 * Converts bank statement files into the ISO 20022 style bank-to-customer statement held in
 * this.cam, after calling Camnew. Two methods read MT940 files through plugin parsers: a CIB
 * variant, and an MKB variant with a chosen code page. A third reads a spreadsheet through
 * csvcreate. Each fills the group header and builds account statements with an opening and a
 * closing balance, credit and debit totals and one booked entry per transaction, then stores them
 * in cam.BkToCstmrStmt.Stmt. Each method returns true on success and false on any exception, which
 * may leave cam partly filled.
 */
using kontirdotnet;
using navxmlimport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace banklib
{
    public partial class banklibcommon
    {

		/// <summary>
		///    CIB MT940
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool statocamcibkiv(string filename)
        {
			try
			{
				// The CIB parser decodes the file with Encoding.Default and exposes a single
				// statement: its balances, its totals and the transaction list ls.
				kontirdotnetplugin.mt940.Cibkiv.MT940 ad = new kontirdotnetplugin.mt940.Cibkiv.MT940(filename, Encoding.Default);
				// GrpHdr and MsgRcpt are assigned into below without being created here, so they
				// must already exist after Camnew.
				Camnew();
				// The message id is the string returned by GetHashSha256 for the file, so
				// importing the same file again gives the same MsgId.
				string fileshake256 = filesha.filesha.GetHashSha256(filename);
				this.cam.BkToCstmrStmt.GrpHdr.MsgId = fileshake256;
				// Only the date parts of the balance dates are kept, and the opening date becomes
				// the creation time of both the header and the statement.
				DateTime vDate = ad.openingBalance.date.Date;
				DateTime zDate = ad.closingBalance.date.Date;
				this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = ad.firmName;
				this.cam.BkToCstmrStmt.GrpHdr.CreDtTm = vDate;
				List<AccountStatement2> camstm = new List<AccountStatement2>();
				AccountStatement2 ast = new AccountStatement2();
				ast.Id = ad.messageIndexTotal;
				ast.LglSeqNb = "1";
				ast.CreDtTm = vDate;
				ast.FrToDt = new DateTimePeriodDetails();
				// FrDtTm is a string, so the opening date is formatted by the current culture's
				// DateTime.ToString, while ToDtTm keeps a DateTime.
				ast.FrToDt.FrDtTm = Convert.ToDateTime(vDate).ToString();
				ast.FrToDt.ToDtTm = zDate;
				ast.Acct = new CashAccount20();
				ast.Acct.Id = new AccountIdentification4Choice();
				ast.Acct.Id.Item = ad.authorisation;
				ast.Acct.Ccy = ad.openingBalance.currencyCode;
				List<CashBalance3> camcb = new List<CashBalance3>();
				// The opening balance takes its amount and date from the parsed opening balance,
				// and its indicator is CRDT whatever the amount's sign.
				CashBalance3 cb = new CashBalance3();
				cb.Tp = new BalanceType12();
				cb.Tp.CdOrPrtry = new BalanceType5Choice();
				cb.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				cb.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
				cb.Amt = new ActiveOrHistoricCurrencyAndAmount();
				cb.Amt.Ccy = ast.Acct.Ccy;
				cb.Amt.Value = ad.openingBalance.amount;
				cb.Dt = new DateAndDateTimeChoice();
				cb.Dt.Item = vDate;
				cb.CdtDbtInd = CreditDebitCode.CRDT;
				camcb.Add(cb);
				// The closing balance is built the same way from the closing amount and date, so
				// each statement has exactly two balances.
				CashBalance3 cb1 = new CashBalance3();
				cb1.Tp = new BalanceType12();
				cb1.Tp.CdOrPrtry = new BalanceType5Choice();
				cb1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				cb1.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
				cb1.Amt = new ActiveOrHistoricCurrencyAndAmount();
				cb1.Amt.Ccy = ast.Acct.Ccy;
				cb1.Amt.Value = ad.closingBalance.amount;
				cb1.Dt = new DateAndDateTimeChoice();
				cb1.Dt.Item = zDate;
				cb1.CdtDbtInd = CreditDebitCode.CRDT;
				camcb.Add(cb1);
				ast.Bal = camcb.ToArray();
				// jovairas and terheles become the credit and debit totals, stored unsigned by
				// Math.Abs, so a debit total of -300 is stored as 300.
				decimal osszbe = ad.jovairas;
				decimal osszki = ad.terheles;
				ast.TxsSummry = new TotalTransactions2();
				ast.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
				ast.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszbe);
				ast.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
				ast.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszki);
				List<ReportEntry2> lnt = new List<ReportEntry2>();
				// vi numbers the entries from 1 in the order of ad.ls, and each number goes
				// through strzero with width 7 to form the reference.
				int vi = 1;
				foreach (cibfsagkiv mytran in ad.ls)
				{
					// The sign decides the direction: a negative amount gives DBIT, and zero or a
					// positive amount gives CRDT. The stored amount is unsigned, so -1500 becomes
					// 1500 with DBIT.
					decimal fri = mytran.amount;
					ReportEntry2 ln = new ReportEntry2();
					ln.NtryRef = StringExtensions.strzero(vi.ToString(), 7);
					vi++;
					ln.Amt = new ActiveOrHistoricCurrencyAndAmount();
					ln.Amt.Value = Math.Abs(Convert.ToDecimal(fri, System.Globalization.CultureInfo.InvariantCulture));
					ln.Amt.Ccy = ast.Acct.Ccy;
					ln.CdtDbtInd = Convert.ToDecimal(fri, System.Globalization.CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
					ln.Sts = EntryStatus2Code.BOOK;
					ln.BookgDt = new DateAndDateTimeChoice();
					// Booking date and value date are both the date part of erteknap.
					ln.BookgDt.Item = mytran.erteknap.Date;
					ln.ValDt = new DateAndDateTimeChoice();
					ln.ValDt.Item = ln.BookgDt.Item;
					ln.BkTxCd = new BankTransactionCodeStructure4();
					ln.BkTxCd.Domn = new BankTransactionCodeStructure5();
					ln.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
					// The domain code comes from jellegstr, and the family and sub-family codes
					// are left empty.
					ln.BkTxCd.Domn.Cd = mytran.jellegstr;
					ln.BkTxCd.Domn.Fmly.Cd = "";
					ln.BkTxCd.Domn.Fmly.SubFmlyCd = "";
					ln.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
					List<EntryDetails1> detailsList = new List<EntryDetails1>();
					EntryDetails1 details = new EntryDetails1();
					details.TxDtls = new EntryTransaction2[1];
					details.TxDtls[0] = new EntryTransaction2();
					details.TxDtls[0].RltdPties = new TransactionParty2();
					details.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
					// For a positive amount the partner name and account go on the debtor side,
					// and for a negative one on the creditor side. For zero both sides stay empty,
					// and null partner fields become empty strings.
					details.TxDtls[0].RltdPties.Dbtr.Nm = fri > 0 ? mytran.partnernev ?? string.Empty : string.Empty;
					details.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
					details.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
					details.TxDtls[0].RltdPties.DbtrAcct.Id.Item = fri > 0 ? mytran.bankszam ?? string.Empty : string.Empty;
					details.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
					details.TxDtls[0].RltdPties.Cdtr.Nm = fri < 0 ? (mytran.partnernev ?? string.Empty) : string.Empty;
					details.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
					details.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
					details.TxDtls[0].RltdPties.CdtrAcct.Id.Item = fri < 0 ? (mytran.bankszam ?? string.Empty) : string.Empty;
					details.TxDtls[0].RmtInf = new RemittanceInformation5();
					details.TxDtls[0].RmtInf.Ustrd = new string[1];
					// kozlemeny becomes the single unstructured remittance line, and megjegyzes
					// becomes the additional transaction information.
					details.TxDtls[0].RmtInf.Ustrd[0] = mytran.kozlemeny;
					details.TxDtls[0].AddtlTxInf = mytran.megjegyzes;
					detailsList.Add(details);
					ln.NtryDtls = detailsList.ToArray();
					lnt.Add(ln);
				}
				ast.Ntry = lnt.ToArray();
				camstm.Add(ast);
				// Stmt is assigned only after every entry has been built, so a failure earlier
				// leaves it unassigned by this call.
				this.cam.BkToCstmrStmt.Stmt = camstm.ToArray();
				return true;
			}
			catch (Exception)
			{
				// Any failure, such as an unreadable file or a parser exception, is reported only
				// as false, and the exception itself is dropped.
				return false;
			}
		}
		/// <summary>
		///    MKB MT940
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool statocammkb(string filename, int tip)
        {
			try
			{
				kontirdotnetplugin.mt940.MKB.MT940 ad;
				// A tip of 11 selects code page 852, and any other value selects code page 1250,
				// for decoding the MKB file.
				if (tip == 11)
				{
					ad = new kontirdotnetplugin.mt940.MKB.MT940(filename, Encoding.GetEncoding(852));
				}
				else
				{
					ad = new kontirdotnetplugin.mt940.MKB.MT940(filename, Encoding.GetEncoding(1250));
				}

				Camnew();
				string fileshake256 = filesha.filesha.GetHashSha256(filename);
				this.cam.BkToCstmrStmt.GrpHdr.MsgId = fileshake256;
				// The header takes the first statement's closing date as its creation time. First
				// throws when stmts is empty, and that ends in a false return.
				kontirdotnetplugin.mt940.MKB.stmt sta1 = ad.stmts.First();
				DateTime zDate = sta1.closingBalance.date.Date;
				DateTime vDate = sta1.openingBalance.date.Date;
				this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = ad.firmName;
				this.cam.BkToCstmrStmt.GrpHdr.CreDtTm = zDate;
				List<AccountStatement2> camstm = new List<AccountStatement2>();
				// One AccountStatement2 is built for each parsed statement, each with its own
				// balances, totals and entries.
				foreach (kontirdotnetplugin.mt940.MKB.stmt sta in ad.stmts)
				{
					zDate = sta.closingBalance.date.Date;
					vDate = sta.openingBalance.date.Date;
					AccountStatement2 ast = new AccountStatement2();
					// When messageIndexTotal is blank, the id falls back to the opening and
					// closing dates, each as yyyyMMdd, joined by an underscore.
					ast.Id = !string.IsNullOrWhiteSpace(sta.messageIndexTotal) ? sta.messageIndexTotal : vDate.ToString("yyyyMMdd") + "_" + zDate.ToString("yyyyMMdd");
					ast.LglSeqNb = "1";
					// Here the creation time is the closing date, whereas the CIB method uses the
					// opening date.
					ast.CreDtTm = zDate;
					ast.FrToDt = new DateTimePeriodDetails();
					ast.FrToDt.FrDtTm = Convert.ToDateTime(vDate).ToString();
					ast.FrToDt.ToDtTm = zDate;
					ast.Acct = new CashAccount20();
					ast.Acct.Id = new AccountIdentification4Choice();
					ast.Acct.Id.Item = sta.authorisation;
					ast.Acct.Ccy = sta.openingBalance.currencyCode;
					List<CashBalance3> camcb = new List<CashBalance3>();
					CashBalance3 cb = new CashBalance3();
					cb.Tp = new BalanceType12();
					cb.Tp.CdOrPrtry = new BalanceType5Choice();
					cb.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					cb.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
					cb.Amt = new ActiveOrHistoricCurrencyAndAmount();
					cb.Amt.Ccy = ast.Acct.Ccy;
					cb.Amt.Value = sta.openingBalance.amount;
					cb.Dt = new DateAndDateTimeChoice();
					cb.Dt.Item = vDate;
					cb.CdtDbtInd = CreditDebitCode.CRDT;
					camcb.Add(cb);
					CashBalance3 cb1 = new CashBalance3();
					cb1.Tp = new BalanceType12();
					cb1.Tp.CdOrPrtry = new BalanceType5Choice();
					cb1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					cb1.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
					cb1.Amt = new ActiveOrHistoricCurrencyAndAmount();
					cb1.Amt.Ccy = ast.Acct.Ccy;
					cb1.Amt.Value = sta.closingBalance.amount;
					cb1.Dt = new DateAndDateTimeChoice();
					cb1.Dt.Item = zDate;
					cb1.CdtDbtInd = CreditDebitCode.CRDT;
					camcb.Add(cb1);
					ast.Bal = camcb.ToArray();
					decimal osszbe = sta.jovairas;
					decimal osszki = sta.terheles;
					ast.TxsSummry = new TotalTransactions2();
					ast.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
					ast.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszbe);
					ast.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
					ast.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszki);
					List<ReportEntry2> lnt = new List<ReportEntry2>();
					// The counter restarts at 1 for each statement, so entry references repeat
					// across statements.
					int vi = 1;
					// Sign, dates, parties and remittance text are mapped the same way as in the
					// CIB method.
					foreach (cibfsag mytran in sta.ls)
					{
						decimal fri = mytran.amount;
						ReportEntry2 ln = new ReportEntry2();
						ln.NtryRef = StringExtensions.strzero(vi.ToString(), 7);
						vi++;
						ln.Amt = new ActiveOrHistoricCurrencyAndAmount();
						ln.Amt.Value = Math.Abs(Convert.ToDecimal(fri, System.Globalization.CultureInfo.InvariantCulture));
						ln.Amt.Ccy = ast.Acct.Ccy;
						ln.CdtDbtInd = Convert.ToDecimal(fri, System.Globalization.CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
						ln.Sts = EntryStatus2Code.BOOK;
						ln.BookgDt = new DateAndDateTimeChoice();
						ln.BookgDt.Item = mytran.erteknap.Date;
						ln.ValDt = new DateAndDateTimeChoice();
						ln.ValDt.Item = ln.BookgDt.Item;
						ln.BkTxCd = new BankTransactionCodeStructure4();
						ln.BkTxCd.Domn = new BankTransactionCodeStructure5();
						ln.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
						// Every MKB entry gets the fixed bank transaction code ACMT / MCOP / 0001.
						ln.BkTxCd.Domn.Cd = "ACMT";
						ln.BkTxCd.Domn.Fmly.Cd = "MCOP";
						ln.BkTxCd.Domn.Fmly.SubFmlyCd = "0001";
						ln.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
						List<EntryDetails1> detailsList = new List<EntryDetails1>();
						EntryDetails1 details = new EntryDetails1();
						details.TxDtls = new EntryTransaction2[1];
						details.TxDtls[0] = new EntryTransaction2();
						details.TxDtls[0].RltdPties = new TransactionParty2();
						details.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
						details.TxDtls[0].RltdPties.Dbtr.Nm = fri > 0 ? mytran.partnernev ?? string.Empty : string.Empty;
						details.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
						details.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
						details.TxDtls[0].RltdPties.DbtrAcct.Id.Item = fri > 0 ? mytran.bankszam ?? string.Empty : string.Empty;
						details.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
						details.TxDtls[0].RltdPties.Cdtr.Nm = fri < 0 ? mytran.partnernev ?? string.Empty : string.Empty;
						details.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
						details.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
						details.TxDtls[0].RltdPties.CdtrAcct.Id.Item = fri < 0 ? mytran.bankszam ?? string.Empty : string.Empty;
						details.TxDtls[0].RmtInf = new RemittanceInformation5();
						details.TxDtls[0].RmtInf.Ustrd = new string[1];
						details.TxDtls[0].RmtInf.Ustrd[0] = mytran.kozlemeny;
						details.TxDtls[0].AddtlTxInf = mytran.megjegyzes;
						detailsList.Add(details);
						ln.NtryDtls = detailsList.ToArray();
						lnt.Add(ln);
					}
					ast.Ntry = lnt.ToArray();
					camstm.Add(ast);
				}
				this.cam.BkToCstmrStmt.Stmt = camstm.ToArray();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
        /// <summary>
        /// Builds a single statement from a spreadsheet, with a period running from the earliest to
        /// the latest row date, zero balances, and totals summed from the amount column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool raiffeisentocam(string filename)
        {
			try
			{
				// msgidelso records whether a new message id was written into A3, and that alone
				// decides whether the workbook is saved at the end.
				bool msgidelso = false;
				csvcreate cc = new csvcreate(filename);
				Camnew();
				// The sheet name serves as the account number.
				string accountnumber = cc.oSheetname;
				// The pattern captures the digits inside Fx('...') in a cell formula, and the
				// captured text is used as the currency. If the formula does not match, the
				// currency is an empty string.
				string accountpattern = "Fx\\('(?<pattern>\\d+)'";
				string value = cc.ReadCellFormula(2, 4);
				System.Text.RegularExpressions.Match regexmatch = System.Text.RegularExpressions.Regex.Match(value, accountpattern);
				var hnamok = regexmatch.Groups["pattern"].Value;
				// A3 holds the message id. When A3 is blank, a new GUID is written into it with
				// csvCellState.Kiir, and cc.filename is set before the later save.
				cam.BkToCstmrStmt.GrpHdr.MsgId = cc.ReadCell("A3");
				if (string.IsNullOrWhiteSpace(cam.BkToCstmrStmt.GrpHdr.MsgId))
				{
					cam.BkToCstmrStmt.GrpHdr.MsgId = Guid.NewGuid().ToString();
					cc.WriteCell("A3", cam.BkToCstmrStmt.GrpHdr.MsgId, csvCellState.Kiir);
					cc.filename = filename;
					msgidelso = true;
				}
				// Data rows start at row 3 and end before the first row whose column 1 is blank.
				// For example, with rows 3 to 10 filled and row 11 blank, maxsor becomes 10. If no
				// row is blank, cc.maxsor is kept.
				int maxsor = cc.maxsor;
				for (int ki = 3; ki <= cc.maxsor; ki++)
				{
					string erteknap1 = cc.ReadCell(ki, 1).Trim();
					if (string.IsNullOrWhiteSpace(erteknap1)) { maxsor = ki - 1; break; }
				}
				// If row 3 is blank, maxsor becomes 2 and the loops below never run, leaving
				// mindate at MaxValue and maxdate at MinValue.
				cc.maxsor = maxsor;
				System.DateTime maxdate = System.DateTime.MinValue;
				System.DateTime mindate = System.DateTime.MaxValue;
				for (int vi = 3; vi <= cc.maxsor; vi++)
				{
					// A date cell may hold text or a serial number. Text goes through
					// Convert.ToDateTime; otherwise the number is added as days to the 1899-12-30
					// base. A value that is neither makes Convert.ToInt32 throw, which reaches the
					// outer catch.
					string erteknap1 = cc.ReadCell(vi, 2);
					System.DateTime datum1 = new System.DateTime(1899, 12, 30);
					try
					{
						datum1 = Convert.ToDateTime(erteknap1);
					}
					catch { datum1 = datum1.AddDays(Convert.ToInt32(erteknap1)); }
					if (datum1 > maxdate) maxdate = datum1;
					if (datum1 < mindate) mindate = datum1;
				}
				// The recipient name is left empty, and the header creation time is the latest row
				// date.
				this.cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = "";
				this.cam.BkToCstmrStmt.GrpHdr.CreDtTm = maxdate;
				List<AccountStatement2> camstm = new List<AccountStatement2>();
				AccountStatement2 ast = new AccountStatement2();
				// The statement id is the space-free account number from its ninth character on,
				// plus the latest date as yyyyMMdd. A stripped number shorter than 8 characters
				// makes Substring throw, and a null sheet name leaves only the underscore and the
				// date.
				ast.Id = accountnumber?.Replace(" ", string.Empty).Substring(8) + "_" + maxdate.ToString("yyyyMMdd");
				ast.LglSeqNb = "1";
				ast.CreDtTm = maxdate;
				ast.FrToDt = new DateTimePeriodDetails();
				ast.FrToDt.FrDtTm = Convert.ToDateTime(mindate).ToString();
				ast.FrToDt.ToDtTm = maxdate;
				ast.Acct = new CashAccount20();
				ast.Acct.Id = new AccountIdentification4Choice();
				ast.Acct.Id.Item = accountnumber;
				ast.Acct.Ccy = hnamok;
				List<CashBalance3> camcb = new List<CashBalance3>();
				// The opening and closing balances are written as zero, dated at the earliest and
				// the latest row dates.
				CashBalance3 cb = new CashBalance3();
				cb.Tp = new BalanceType12();
				cb.Tp.CdOrPrtry = new BalanceType5Choice();
				cb.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				cb.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
				cb.Amt = new ActiveOrHistoricCurrencyAndAmount();
				cb.Amt.Ccy = hnamok;
				cb.Amt.Value = 0;
				cb.Dt = new DateAndDateTimeChoice();
				cb.Dt.Item = mindate;
				cb.CdtDbtInd = CreditDebitCode.CRDT;
				camcb.Add(cb);
				CashBalance3 cb1 = new CashBalance3();
				cb1.Tp = new BalanceType12();
				cb1.Tp.CdOrPrtry = new BalanceType5Choice();
				cb1.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				cb1.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
				cb1.Amt = new ActiveOrHistoricCurrencyAndAmount();
				cb1.Amt.Ccy = hnamok;
				cb1.Amt.Value = 0;
				cb1.Dt = new DateAndDateTimeChoice();
				cb1.Dt.Item = maxdate;
				cb1.CdtDbtInd = CreditDebitCode.CRDT;
				camcb.Add(cb1);
				ast.Bal = camcb.ToArray();
				decimal osszbe = 0;
				decimal osszki = 0;
				// Commas become dots before invariant parsing of column 5, so -250,75 parses as
				// -250.75. Positive amounts add to the credit total, zero and negative amounts to
				// the debit total, and both totals are stored unsigned.
				for (int vi = 3; vi <= cc.maxsor; vi++)
				{
					string amount1 = cc.ReadCell(vi, 5);
					amount1 = (amount1.Replace(',', '.')).AllTrim();
					decimal amount = Decimal.Parse(amount1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
					if (amount > 0) osszbe += amount; else osszki += amount;
				}
				ast.TxsSummry = new TotalTransactions2();
				ast.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
				ast.TxsSummry.TtlCdtNtries.Sum = Math.Abs(osszbe);
				ast.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
				ast.TxsSummry.TtlDbtNtries.Sum = Math.Abs(osszki);
				List<ReportEntry2> lnt = new List<ReportEntry2>();
				int vi1 = 1;
				// Entries are built from the last data row back to row 3, so reference 1 goes to
				// the bottom row.
				for (int vi = cc.maxsor; vi >= 3; vi--)
				{
					string amount1 = cc.ReadCell(vi, 5);
					amount1 = (amount1.Replace(',', '.')).AllTrim();
					decimal amount = Decimal.Parse(amount1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
					ReportEntry2 ln = new ReportEntry2();
					ln.NtryRef = StringExtensions.strzero(vi1.ToString(), 7);
					vi1++;
					// Each entry's currency comes from the formula one row above in column 4, so
					// for row 3 this reads the same cell as the account currency. Reassigning
					// hnamok leaves the currency strings already stored unchanged.
					value = cc.ReadCellFormula(vi - 1, 4);
					regexmatch = System.Text.RegularExpressions.Regex.Match(value, accountpattern);
					hnamok = regexmatch.Groups["pattern"].Value;
					ln.Amt = new ActiveOrHistoricCurrencyAndAmount();
					ln.Amt.Value = Math.Abs(Convert.ToDecimal(amount, System.Globalization.CultureInfo.InvariantCulture));
					ln.Amt.Ccy = hnamok;
					ln.CdtDbtInd = Convert.ToDecimal(amount, System.Globalization.CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
					ln.Sts = EntryStatus2Code.BOOK;
					ln.BookgDt = new DateAndDateTimeChoice();
					// The booking date is read from column B and parsed by the same text-or-serial
					// rule, and the value date equals it.
					string erteknap1 = cc.ReadCell("B" + vi);
					DateTime datum1 = new System.DateTime(1899, 12, 30);
					try
					{
						datum1 = Convert.ToDateTime(erteknap1);
					}
					catch { datum1 = datum1.AddDays(Convert.ToInt32(erteknap1)); }
					ln.BookgDt.Item = datum1;
					ln.ValDt = new DateAndDateTimeChoice();
					ln.ValDt.Item = ln.BookgDt.Item;
					ln.BkTxCd = new BankTransactionCodeStructure4();
					ln.BkTxCd.Domn = new BankTransactionCodeStructure5();
					ln.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
					// Every entry gets the fixed code PMNT / ICDT / BORD.
					ln.BkTxCd.Domn.Cd = "PMNT";
					ln.BkTxCd.Domn.Fmly.Cd = "ICDT";
					ln.BkTxCd.Domn.Fmly.SubFmlyCd = "BORD";
					// The lowercased column M chooses the layout. For undefined, empty or 2, T is
					// the partner name, R the partner account, and V plus W the remittance. Any
					// other value, including a null cell, leaves the partner fields empty and
					// joins R, T, V and W into the remittance.
					string nemorom = cc.ReadCell("M" + vi)?.ToLower();
					string partnernev = string.Empty;
					string partnerbank = string.Empty;
					string kozlemeny = string.Empty;
					if (nemorom == "undefined" || nemorom == "" || nemorom == "2")
					{
						partnernev = cc.ReadCell("T" + vi);
						partnerbank = cc.ReadCell("R" + vi);
						kozlemeny = cc.ReadCell("V" + vi) + " " + cc.ReadCell("W" + vi);
					}
					else
					{
						kozlemeny = cc.ReadCell("R" + vi) + " " + cc.ReadCell("T" + vi) + " " + cc.ReadCell("V" + vi) + " " + cc.ReadCell("W" + vi);
					}

					ln.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
					List<EntryDetails1> detailsList = new List<EntryDetails1>();
					EntryDetails1 details = new EntryDetails1();
					details.TxDtls = new EntryTransaction2[1];
					details.TxDtls[0] = new EntryTransaction2();
					details.TxDtls[0].RltdPties = new TransactionParty2();
					details.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
					// As in the MT940 methods, a positive amount places the partner on the debtor
					// side and a negative one on the creditor side, and zero leaves both sides
					// empty.
					details.TxDtls[0].RltdPties.Dbtr.Nm = amount > 0 ? partnernev : string.Empty;
					details.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
					details.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
					details.TxDtls[0].RltdPties.DbtrAcct.Id.Item = amount > 0 ? partnerbank : string.Empty;
					details.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
					details.TxDtls[0].RltdPties.Cdtr.Nm = amount < 0 ? partnernev : string.Empty;
					details.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
					details.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
					details.TxDtls[0].RltdPties.CdtrAcct.Id.Item = amount < 0 ? partnerbank : string.Empty;
					details.TxDtls[0].RmtInf = new RemittanceInformation5();
					details.TxDtls[0].RmtInf.Ustrd = new string[1];
					details.TxDtls[0].RmtInf.Ustrd[0] = kozlemeny;
					// The raw column M value, not lowercased, is kept as additional information.
					details.TxDtls[0].AddtlTxInf = cc.ReadCell("M" + vi);
					detailsList.Add(details);
					ln.NtryDtls = detailsList.ToArray();
					lnt.Add(ln);
				}
				ast.Ntry = lnt.ToArray();
				camstm.Add(ast);
				this.cam.BkToCstmrStmt.Stmt = camstm.ToArray();
				// Save97 is called only when a new message id was written into A3, and otherwise
				// the workbook is not saved.
				if (msgidelso)
				{
					cc.Save97();
				}
				return true;
			}
			catch (Exception)
			{
				// Any cell or parse error returns false, and Save97 is then never reached, even if
				// A3 was changed in memory.
				return false;
			}
		}
    }
}
