/*
 * Builds a camt statement in the shared cam object from two CSV export layouts read through
 * csvcreate. Each method scans rows 2 to maxsor three times: once for the date range, once for the
 * credit and debit totals, and once to emit one entry per row in file order. dunatocam first
 * rewrites the input into a copy in the temp folder, replacing NUL characters and specific byte
 * sequences, and reads that copy. ofsztocam reads the file directly and takes debit or credit from
 * text codes instead of the amount sign. On any exception a method returns false, possibly after
 * cam is partly filled.
 */
using banklib;
using bankfileconverter;
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace banklib {
	public partial class banklibcommon {

		/// <summary>
		/// Converts a Dunav bank CSV export to a camt statement
		/// </summary>
		/// <param name="filename">Filename</param>
		/// <returns>True on success</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool dunatocam(string filename) {
			try {
				// Replace \0 nul character in the file with space (empty characters)
				string tmpfile = System.IO.Path.GetTempPath() + System.IO.Path.GetFileName(filename);
				System.IO.StreamReader sr1 = new System.IO.StreamReader(filename, System.Text.Encoding.Default);
				string sor1 = System.IO.File.ReadAllText(filename, System.Text.Encoding.Default);
				sor1 = sor1.Replace("\x00", " ");
				// Replace text with €
				sor1 = sor1.Replace("E\x80\x99", "€");
				// Replace field and text delimiters
				sor1 = sor1.Replace("\x8c", Dictionary.C_FIELD_DELIMITER);
				sor1 = sor1.Replace("\x8e", Dictionary.C_TEXT_DELIMITER);
				System.IO.File.WriteAllText(tmpfile, sor1, System.Text.Encoding.Default);

				var csv = new kontirdotnet.csvcreate(tmpfile, bankfileconverter.Dictionary.C_FIELD_DELIMITER_STR, false);

				Camnew();
				// Here MsgId is the value of cell E2, not a file hash as in the other converters.
				cam.BkToCstmrStmt.GrpHdr.MsgId = csv.ReadCell("E2");
				DateTime mind = DateTime.MinValue;
				DateTime mint = DateTime.MaxValue;
				// Column 10 of every data row is read with Convert.ToDateTime in the current
				// culture; an unparsable cell throws and the method returns false. mind ends as
				// the latest date and mint as the earliest. mind then serves as header time,
				// statement end and closing balance date.
				for (int i = 2; i <= csv.maxsor; i++) {
					var datum = csv.ReadCell(i, 10);
					var datumt = Convert.ToDateTime(datum);
					if (datumt > mind)
						mind = datumt;
					if (datumt < mint)
						mint = datumt;
				}

				cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = csv.ReadCell("D2");
				cam.BkToCstmrStmt.GrpHdr.CreDtTm = mind;
				List<AccountStatement2> ASlist = new List<AccountStatement2>();
				AccountStatement2 Item = new AccountStatement2();
				{
					// The Id is the earliest and latest dates in C_PERIOD_FORMAT, joined by
					// C_PERIOD_SEPARATOR.
					Item.Id = mint.ToString(Dictionary.C_PERIOD_FORMAT) + Dictionary.C_PERIOD_SEPARATOR + mind.ToString(Dictionary.C_PERIOD_FORMAT);
					Item.LglSeqNb = Dictionary.C_LEGAL_SEQUENCE_NUMBER;
					Item.CreDtTm = mind;
					Item.FrToDt = new DateTimePeriodDetails();
					Item.FrToDt.FrDtTm = Convert.ToDateTime(mint).ToString();
					Item.FrToDt.ToDtTm = mind;
					Item.Acct = new CashAccount20();
					Item.Acct.Id = new AccountIdentification4Choice();
					Item.Acct.Id.Item = csv.ReadCell("G2");
					// The account comes from G2 and the currency from row 2, column 8. Both
					// balances use this currency, while each entry reads its own row.
					Item.Acct.Ccy = csv.ReadCell(2, 8);
					List<CashBalance3> Cblist = new List<CashBalance3>();
					// Initial balance
					CashBalance3 CashBalance = new CashBalance3();
					CashBalance.Tp = new BalanceType12();
					CashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
					CashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
					CashBalance.Amt.Ccy = csv.ReadCell(2, 8);
					// Balance amounts are written as 0 with a credit indicator; the file supplies
					// only their dates.
					CashBalance.Amt.Value = 0;
					CashBalance.Dt = new DateAndDateTimeChoice();
					CashBalance.Dt.Item = mint;
					CashBalance.CdtDbtInd = CreditDebitCode.CRDT;
					Cblist.Add(CashBalance);
					// Closing balance
					CashBalance = new CashBalance3();
					CashBalance.Tp = new BalanceType12();
					CashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
					CashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
					CashBalance.Amt.Ccy = csv.ReadCell(2, 8);
					CashBalance.Amt.Value = 0;
					CashBalance.Dt = new DateAndDateTimeChoice();
					CashBalance.Dt.Item = mind;
					CashBalance.CdtDbtInd = CreditDebitCode.CRDT;
					Cblist.Add(CashBalance);

					Item.Bal = Cblist.ToArray();

					decimal pluskum = 0;
					decimal minuskum = 0;

					// Totals use column 7 with decimal commas turned into dots. For example
					// 1500,00 adds 1500.00 to pluskum, and -75,5 adds -75.5 to minuskum, which is
					// reported as 75.5; zero goes to minuskum and changes nothing.
					for (int i = 2; i <= csv.maxsor; i++) {
						var znacmny = csv.ReadCell(i, 7);
						znacmny = znacmny.Replace(',', '.').AllTrim();
						decimal d = decimal.Parse(znacmny, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
						if (d > 0) pluskum += d; else minuskum += d;
					}

					Item.TxsSummry = new TotalTransactions2();
					Item.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
					Item.TxsSummry.TtlCdtNtries.Sum = Math.Abs(pluskum);
					Item.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
					Item.TxsSummry.TtlDbtNtries.Sum = Math.Abs(minuskum);

					List<ReportEntry2> RElist = new List<ReportEntry2>();
					int intref = 1;
					// Each row is parsed again and becomes one entry. NtryRef counts from 1 in
					// file order. The amount is stored unsigned, and a negative sign selects debit
					// while zero or positive selects credit.
					for (int i = 2; i <= csv.maxsor; i++) {
						var znacmnystr = csv.ReadCell(i, 7);
						znacmnystr = znacmnystr.Replace(',', '.').AllTrim();
						decimal d = decimal.Parse(znacmnystr, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

						ReportEntry2 REitem = new ReportEntry2();
						REitem.NtryRef = intref.ToString().strzero(7);
						intref++;
						REitem.Amt = new ActiveOrHistoricCurrencyAndAmount();
						REitem.Amt.Value = Math.Abs(Convert.ToDecimal(d, CultureInfo.InvariantCulture));
						REitem.Amt.Ccy = csv.ReadCell(i, 8);
						REitem.CdtDbtInd = Convert.ToDecimal(d, CultureInfo.InvariantCulture) < 0 ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
						REitem.Sts = EntryStatus2Code.BOOK;
						REitem.BookgDt = new DateAndDateTimeChoice();
						// The booking date is read from column I, independently of the column-10
						// date used for the range, and is copied as the value date.
						REitem.BookgDt.Item = Convert.ToDateTime(csv.ReadCell("I" + i.ToString()));
						REitem.ValDt = new DateAndDateTimeChoice();
						REitem.ValDt.Item = REitem.BookgDt.Item;
						REitem.BkTxCd = new BankTransactionCodeStructure4();
						REitem.BkTxCd.Domn = new BankTransactionCodeStructure5();
						REitem.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
						REitem.BkTxCd.Domn.Cd = Dictionary.C_CAM_TRANSACTION_CODE_PMNT;
						// Only the domain code is set; family and sub-family codes stay empty for
						// this layout.
						REitem.BkTxCd.Domn.Fmly.Cd = "";
						REitem.BkTxCd.Domn.Fmly.SubFmlyCd = "";
						REitem.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
						List<EntryDetails1> EDlist = new List<EntryDetails1>();
						EntryDetails1 ED = new EntryDetails1();
						ED.TxDtls = new EntryTransaction2[1];
						ED.TxDtls[0] = new EntryTransaction2();
						ED.TxDtls[0].RltdPties = new TransactionParty2();
						ED.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
						// Column F fills the name and column L the account: on the debtor side for
						// a positive amount, on the creditor side for a negative one, and on
						// neither for zero. Column D becomes the remittance line and column H the
						// additional info.
						ED.TxDtls[0].RltdPties.Dbtr.Nm = d > 0 ? csv.ReadCell("F" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
						ED.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
						ED.TxDtls[0].RltdPties.DbtrAcct.Id.Item = d > 0 ? csv.ReadCell("L" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
						ED.TxDtls[0].RltdPties.Cdtr.Nm = d < 0 ? csv.ReadCell("F" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
						ED.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
						ED.TxDtls[0].RltdPties.CdtrAcct.Id.Item = d < 0 ? csv.ReadCell("L" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RmtInf = new RemittanceInformation5();
						ED.TxDtls[0].RmtInf.Ustrd = new string[1];
						ED.TxDtls[0].RmtInf.Ustrd[0] = csv.ReadCell("D" + i.ToString());
						ED.TxDtls[0].AddtlTxInf = csv.ReadCell("H" + i.ToString());
						// End of entryDetails
						EDlist.Add(ED);
						REitem.NtryDtls = EDlist.ToArray();
						// End of ReportEntry
						RElist.Add(REitem);
					}
					Item.Ntry = RElist.ToArray();
				}
				// End of AccountStatement
				ASlist.Add(Item);
				cam.BkToCstmrStmt.Stmt = ASlist.ToArray();

				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Converts an OTP bank CSV export to a camt statement
		/// </summary>
		/// <param name="filename">Filename</param>
		/// <returns>True on success</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ofsztocam(string filename) {
			try {
				string identaccount;
				// MsgId is the SHA-256 hash of the original file, which is read directly with the
				// Dictionary delimiter and no cleaning step.
				var sha256 = filesha.filesha.GetHashSha256(filename);
				var csv = new kontirdotnet.csvcreate(filename, Dictionary.C_FIELD_DELIMITER_STR, false);

				Camnew();
				cam.BkToCstmrStmt.GrpHdr.MsgId = sha256;
				DateTime mind = DateTime.MinValue;
				DateTime mint = DateTime.MaxValue;
				// The date range comes from column 2 and works as in dunatocam: mind ends latest
				// and mint earliest.
				for (int i = 2; i <= csv.maxsor; i++) {
					var datum = csv.ReadCell(i, 2);
					var datumt = Convert.ToDateTime(datum);
					if (datumt > mind)
						mind = datumt;
					if (datumt < mint)
						mint = datumt;
				}

				// This layout supplies no recipient name.
				cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = String.Empty;
				cam.BkToCstmrStmt.GrpHdr.CreDtTm = mind;
				List<AccountStatement2> ASlist = new List<AccountStatement2>();
				AccountStatement2 Item = new AccountStatement2();
				{
					// The Id joins the dates with a different separator constant than dunatocam.
					// The account comes from E2 and the currency from row 2, column 4.
					Item.Id = mint.ToString(Dictionary.C_PERIOD_FORMAT) + Dictionary.C_PERIOD_SEPARATOR_OTP + mind.ToString(Dictionary.C_PERIOD_FORMAT);
					Item.LglSeqNb = Dictionary.C_LEGAL_SEQUENCE_NUMBER;
					Item.CreDtTm = mind;
					Item.FrToDt = new DateTimePeriodDetails();
					Item.FrToDt.FrDtTm = Convert.ToDateTime(mint).ToString();
					Item.FrToDt.ToDtTm = mind;
					Item.Acct = new CashAccount20();
					Item.Acct.Id = new AccountIdentification4Choice();
					Item.Acct.Id.Item = csv.ReadCell("E2");
					Item.Acct.Ccy = csv.ReadCell(2, 4);
					List<CashBalance3> Cblist = new List<CashBalance3>();
					// Initial balance
					CashBalance3 CashBalance = new CashBalance3();
					CashBalance.Tp = new BalanceType12();
					CashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
					CashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
					CashBalance.Amt.Ccy = csv.ReadCell(2, 4);
					CashBalance.Amt.Value = 0;
					CashBalance.Dt = new DateAndDateTimeChoice();
					CashBalance.Dt.Item = mint;
					CashBalance.CdtDbtInd = CreditDebitCode.CRDT;
					Cblist.Add(CashBalance);
					// Closing balance
					CashBalance = new CashBalance3();
					CashBalance.Tp = new BalanceType12();
					CashBalance.Tp.CdOrPrtry = new BalanceType5Choice();
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
					CashBalance.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
					CashBalance.Amt = new ActiveOrHistoricCurrencyAndAmount();
					CashBalance.Amt.Ccy = csv.ReadCell(2, 4);
					CashBalance.Amt.Value = 0;
					CashBalance.Dt = new DateAndDateTimeChoice();
					CashBalance.Dt.Item = mind;
					CashBalance.CdtDbtInd = CreditDebitCode.CRDT;
					Cblist.Add(CashBalance);

					Item.Bal = Cblist.ToArray();

					decimal pluskum = 0;
					decimal minuskum = 0;

					for (int i = 2; i <= csv.maxsor; i++) {
						var znacmnystr = csv.ReadCell(i, 7);
						var cd = csv.ReadCell(i, 8);
						znacmnystr = znacmnystr.Replace(',', '.').AllTrim();
						decimal d = decimal.Parse(znacmnystr, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);
						if (cd == "I")
							pluskum += d;
						else
							minuskum += d;
					}

					Item.TxsSummry = new TotalTransactions2();
					Item.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
					Item.TxsSummry.TtlCdtNtries.Sum = Math.Abs(pluskum);
					Item.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
					Item.TxsSummry.TtlDbtNtries.Sum = Math.Abs(minuskum);

					List<ReportEntry2> RElist = new List<ReportEntry2>();
					int intref = 1;
					for (int i = 2; i <= csv.maxsor; i++) {
						var znacmnystr = csv.ReadCell(i, 7);
						znacmnystr = znacmnystr.Replace(',', '.').AllTrim();
						decimal d = decimal.Parse(znacmnystr, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture);

						ReportEntry2 REitem = new ReportEntry2();
						REitem.NtryRef = intref.ToString().strzero(7);
						intref++;
						identaccount = csv.ReadCell("L" + i.ToString());
						String identpartner = csv.ReadCell("J" + i.ToString());
						REitem.Amt = new ActiveOrHistoricCurrencyAndAmount();
						REitem.Amt.Value = Math.Abs(Convert.ToDecimal(d, CultureInfo.InvariantCulture));
						REitem.Amt.Ccy = csv.ReadCell(i, 4);
						// Entry direction is read from column J instead: only "P" gives a debit,
						// and anything else gives a credit. The summary therefore reflects column
						// 8 while the entries reflect J.
						REitem.CdtDbtInd = identpartner == "P" ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
						REitem.Sts = EntryStatus2Code.BOOK;
						REitem.BookgDt = new DateAndDateTimeChoice();
						REitem.BookgDt.Item = Convert.ToDateTime(csv.ReadCell("B" + i.ToString()));
						REitem.ValDt = new DateAndDateTimeChoice();
						REitem.ValDt.Item = REitem.BookgDt.Item;
						REitem.BkTxCd = new BankTransactionCodeStructure4();
						REitem.BkTxCd.Domn = new BankTransactionCodeStructure5();
						REitem.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
						REitem.BkTxCd.Domn.Cd = Dictionary.C_CAM_TRANSACTION_CODE_PMNT_OTP;
						// The family code is C_CAM_TRANSACTION_CODE_CAMT followed by the row's
						// column C text; the sub-family stays empty.
						REitem.BkTxCd.Domn.Fmly.Cd = Dictionary.C_CAM_TRANSACTION_CODE_CAMT + csv.ReadCell("C" + i.ToString());
						REitem.BkTxCd.Domn.Fmly.SubFmlyCd = "";
						REitem.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();
						List<EntryDetails1> EDlist = new List<EntryDetails1>();
						EntryDetails1 ED = new EntryDetails1();
						ED.TxDtls = new EntryTransaction2[1];
						ED.TxDtls[0] = new EntryTransaction2();
						ED.TxDtls[0].RltdPties = new TransactionParty2();
						ED.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
						// Party details are set only when the column L value is longer than 12
						// characters: with J "I", columns F and L go to the debtor, and with "P"
						// to the creditor. For a shorter value, say 8 characters, no party is set
						// and column F moves to AddtlTxInf instead.
						ED.TxDtls[0].RltdPties.Dbtr.Nm = ((identaccount.Length > 12) && (identpartner == "I")) ? csv.ReadCell("F" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
						ED.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
						ED.TxDtls[0].RltdPties.DbtrAcct.Id.Item = ((identaccount.Length > 12) && (identpartner == "I")) ? csv.ReadCell("L" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
						ED.TxDtls[0].RltdPties.Cdtr.Nm = ((identaccount.Length > 12) && (identpartner == "P")) ? csv.ReadCell("F" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
						ED.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
						ED.TxDtls[0].RltdPties.CdtrAcct.Id.Item = ((identaccount.Length > 12) && (identpartner == "P")) ? csv.ReadCell("L" + i.ToString()) : String.Empty;
						ED.TxDtls[0].RmtInf = new RemittanceInformation5();
						ED.TxDtls[0].RmtInf.Ustrd = new string[1];
						ED.TxDtls[0].RmtInf.Ustrd[0] = csv.ReadCell("I" + i.ToString());
						ED.TxDtls[0].AddtlTxInf = identaccount.Length <= 12 ? csv.ReadCell("F" + i.ToString()) : String.Empty;
						// End of entryDetails
						EDlist.Add(ED);
						REitem.NtryDtls = EDlist.ToArray();
						// End of ReportEntry
						RElist.Add(REitem);
					}
					Item.Ntry = RElist.ToArray();
				}
				// End of AccountStatement
				ASlist.Add(Item);
				cam.BkToCstmrStmt.Stmt = ASlist.ToArray();
				return true;
			} catch (Exception) {
				return false;
			}
		}
	}
}
