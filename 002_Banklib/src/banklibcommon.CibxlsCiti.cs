/*
 * Converts two bank export layouts into the shared camt.053 object cam. cibxlstocam reads cells by
 * row and column through csvcreate. citistatocam reads comma-separated STA1, STA2 and STA3
 * records. Before splitting, it re-encodes commas and quotes inside quoted fields so that
 * citiSplit can split each line on plain commas. Both methods call Camnew() first. They then fill
 * one group header and exactly one statement with two balances, a credit and debit summary, and
 * one entry per transaction row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using kontirdotnet;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.CodeDom;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Xml.Schema;

namespace banklib
{
    public partial class banklibcommon{


        /// <summary>
        /// Конвертер из CSV в CAMT.053 # CIBX # Автогенерация содержимого файла
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool cibxlstocam(string filename)
        {
			int iSor = 0;
			try
			{
				string sHash = filesha.filesha.GetHashSha256(filename);

				csvcreate o1 = new csvcreate(filename);

				// GrpHdr and MsgRcpt are written into below but not created here, so Camnew() must
				// run first; otherwise the first assignment throws and the method returns false.
				Camnew();

				cam.BkToCstmrStmt.GrpHdr.MsgId = sHash;

				// Header dates come from cells F10 and I10 and must be in dd.MM.yyyy form; any
				// other form makes ParseExact throw, which ends the conversion with false.
				DateTime tStDate = DateTime.ParseExact(o1.ReadCell("F10"), "dd.MM.yyyy", new CultureInfo("ru-RU"));
				DateTime tEndDate = DateTime.ParseExact(o1.ReadCell("I10"), "dd.MM.yyyy", new CultureInfo("ru-RU"));

				DateTime maxDate = DateTime.MinValue;
				DateTime minDate = DateTime.MaxValue;

				// The two header dates are ordered so the group header gets the later one even if
				// the cells are swapped. The statement Id reads dd-MM-yyyy_dd-MM-yyyy with the
				// earlier date first.
				if( tEndDate > tStDate)
				{
					maxDate = tEndDate;
					minDate = tStDate;
				}
				else
				{
					maxDate = tStDate;
					minDate = tEndDate;
				}


				cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = string.Empty;

				cam.BkToCstmrStmt.GrpHdr.CreDtTm = maxDate;

				List<AccountStatement2> lstm = new List<AccountStatement2>();

				AccountStatement2 strm = new AccountStatement2();
				strm.Id = minDate.ToString("dd-MM-yyyy") + "_" + maxDate.ToString("dd-MM-yyyy");
				strm.LglSeqNb = "1";
				// Statement CreDtTm and ToDtTm take I10 as read, not the ordered maximum, so they
				// differ from the group header time when the cells are swapped.
				strm.CreDtTm = tEndDate;

				strm.FrToDt = new DateTimePeriodDetails();

				strm.FrToDt.FrDtTm = Convert.ToDateTime(tStDate).ToString();
				strm.FrToDt.ToDtTm = tEndDate;

				strm.Acct = new CashAccount20();

				strm.Acct.Id = new AccountIdentification4Choice();
				strm.Acct.Id.Item = o1.ReadCell("J10");
				strm.Acct.Ccy = o1.ReadCell("L10").Trim();

				List<CashBalance3> lbal = new List<CashBalance3>();

				// Both balances are written with amount 0 and a credit indicator; only their dates
				// and the L10 currency come from the file.
				CashBalance3 strmb = new CashBalance3();
				strmb.Tp = new BalanceType12();
				strmb.Tp.CdOrPrtry = new BalanceType5Choice();
				strmb.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				strmb.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
				strmb.Amt = new ActiveOrHistoricCurrencyAndAmount();
				strmb.Amt.Ccy = o1.ReadCell("L10").Trim();
				strmb.Amt.Value = 0;
				strmb.Dt = new DateAndDateTimeChoice();
				strmb.Dt.Item = (tStDate);
				strmb.CdtDbtInd = CreditDebitCode.CRDT;
				lbal.Add(strmb);

				CashBalance3 strme = new CashBalance3();
				strme.Tp = new BalanceType12();
				strme.Tp.CdOrPrtry = new BalanceType5Choice();
				strme.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				strme.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
				strme.Amt = new ActiveOrHistoricCurrencyAndAmount();
				strme.Amt.Ccy = o1.ReadCell("L10").Trim();
				strme.Amt.Value = 0;
				strme.Dt = new DateAndDateTimeChoice();
				strme.Dt.Item = (tEndDate);
				strme.CdtDbtInd = CreditDebitCode.CRDT;
				lbal.Add(strme);

				strm.Bal = lbal.ToArray();

				decimal summcr;
				summcr = 0;
				decimal summdr;
				summdr = 0;

				// The first pass totals column 4 of rows 11 to maxsor. Decimal commas become dots
				// before an invariant parse, so "-250,75" parses as -250.75 and adds to summdr.
				// Positive values go to summcr, and zero lands in summdr. Both totals are stored
				// as absolute values, so that summdr is reported as 250.75.
				for( int i = 11; i <= o1.maxsor; i++)
				{
					string _s1 = o1.ReadCell(i, 4);
					_s1 = _s1.Replace(',', '.').AllTrim();
					decimal d1 = Decimal.Parse(_s1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
					if( d1 > 0)
					{
						summcr = summcr + d1;
					}
					else
					{
						summdr =summdr + d1;
					}
					iSor = i;
				}

				strm.TxsSummry = new TotalTransactions2();

				strm.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
				strm.TxsSummry.TtlCdtNtries.Sum = Math.Abs(summcr);

				strm.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
				strm.TxsSummry.TtlDbtNtries.Sum = Math.Abs(summdr);

				List<ReportEntry2> strmR2a = new List<ReportEntry2>();

				int iNtrRef = 1;

				// The second pass walks the same rows bottom-up, so entry reference 1 goes to row
				// maxsor and the numbers rise toward row 11.
				for( int i = o1.maxsor; i >= 11; i--)
				{
					
					string _s1 = o1.ReadCell(i, 4);
					_s1 = _s1.Replace(',', '.').AllTrim();
					decimal d1 = Decimal.Parse(_s1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

					ReportEntry2 strmR = new ReportEntry2();

					strmR.NtryRef = iNtrRef.ToString().strzero(7);
					iNtrRef++;

					strmR.Amt = new ActiveOrHistoricCurrencyAndAmount();
					// Entry amounts are stored unsigned; the sign only picks the indicator, and
					// zero counts as credit. Currency is read per row from column 3, not from L10.
					strmR.Amt.Value = Math.Abs(Convert.ToDecimal(d1, System.Globalization.CultureInfo.InvariantCulture));
					strmR.Amt.Ccy = o1.ReadCell(i, 3);
					strmR.CdtDbtInd = (d1 < 0) ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
					strmR.Sts = EntryStatus2Code.BOOK;

					strmR.BookgDt = new DateAndDateTimeChoice();
					// The booking date in column B is parsed with Convert.ToDateTime in the
					// current culture, unlike the header dates. The value date copies it.
					strmR.BookgDt.Item = Convert.ToDateTime(o1.ReadCell("B" + i.ToString()));
					strmR.ValDt = new DateAndDateTimeChoice();
					strmR.ValDt.Item = strmR.BookgDt.Item;

					strmR.BkTxCd = new BankTransactionCodeStructure4();
					strmR.BkTxCd.Domn = new BankTransactionCodeStructure5();
					strmR.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
					strmR.BkTxCd.Domn.Cd = "PMNT";
					strmR.BkTxCd.Domn.Fmly.Cd = "ICDT";
					strmR.BkTxCd.Domn.Fmly.SubFmlyCd = "AUTT";

					string _sspd = o1.ReadCell("P" + i.ToString());
					string _zameh = o1.ReadCell("J" + i.ToString()).ToLower();

					// Split treats each character of Environment.NewLine as a separate separator.
					string[] spd = _sspd.Split(Environment.NewLine.ToArray());
					string _pltpl = string.Empty;
					string _pltnm = string.Empty;
					string _nazn = string.Empty;
					string _napl = string.Empty;
					if( spd.Length > 0)
					{
						// For the three listed J codes (the first only when line one lacks the
						// given text), line one goes to _pltpl and line two to _pltnm. The text
						// after the НАЗНАЧ. prefix goes to _nazn, and a later matching line
						// replaces an earlier one. Otherwise J as read, not lowered, goes to
						// _napl, and all lines are trimmed and joined with spaces into _nazn.
						if( (_zameh == "ситова" && ! spd[0].ToLower().Contains("пл.по н.й")) || _zameh == "сипух" || _zameh == "внорд")
						{
							_pltpl = spd[0];
							_pltnm = spd.Length>1?spd[1]:string.Empty;
							for( int j = 0; j < spd.Length; j++)
							{
								if( spd[j].StartsWith("НАЗНАЧ."))
								{
									_nazn = spd[j].Replace("НАЗНАЧ.", string.Empty).Trim();
								}
							}
						}
						else
						{
							_napl = o1.ReadCell("J" + i.ToString());
							for( int j = 0; j < spd.Length; j++)
							{
								_nazn = _nazn + spd[j].Trim() + " ";
							}
							_nazn = _nazn.Trim();
						}
					}

					strmR.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

					List<EntryDetails1> slste = new List<EntryDetails1>();

					EntryDetails1 steds = new EntryDetails1();

					steds.TxDtls = new EntryTransaction2[1];
					steds.TxDtls[0] = new EntryTransaction2();
					steds.TxDtls[0].RltdPties = new TransactionParty2();
					steds.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
					// _pltnm and _pltpl fill the debtor side for a positive amount and the
					// creditor side for a negative one; a zero amount leaves both sides empty.
					steds.TxDtls[0].RltdPties.Dbtr.Nm = d1 > 0 ? _pltnm: string.Empty;
					steds.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
					steds.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
					steds.TxDtls[0].RltdPties.DbtrAcct.Id.Item = d1 > 0 ? _pltpl : string.Empty;
					steds.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
					steds.TxDtls[0].RltdPties.Cdtr.Nm = d1 < 0 ? _pltnm : string.Empty;
					steds.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
					steds.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
					steds.TxDtls[0].RltdPties.CdtrAcct.Id.Item = d1 < 0 ? _pltpl : string.Empty;

					steds.TxDtls[0].RmtInf = new RemittanceInformation5();
					steds.TxDtls[0].RmtInf.Ustrd = new string[1];
					// _nazn becomes the single remittance line. _napl becomes the additional info,
					// which stays empty in the first branch.
					steds.TxDtls[0].RmtInf.Ustrd[0] = _nazn;
					steds.TxDtls[0].AddtlTxInf = _napl;

					slste.Add(steds);

					strmR.NtryDtls = slste.ToArray();

					strmR2a.Add(strmR);

				}

				strm.Ntry = strmR2a.ToArray();

				lstm.Add(strm);

				cam.BkToCstmrStmt.Stmt = lstm.ToArray();

				return true;
			}
			catch (Exception ex)
			{
				// Any exception from parsing, cell reading or an absent cam part ends here, and
				// cam keeps whatever was written before the failure.
				return false;
			}

        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] citiSplit(string s0)
		{
			// Always returns 24 fields: absent trailing fields are empty strings and fields past
			// the 24th are dropped. The line is split on every comma, so it relies on citistatocam
			// having turned commas inside quoted fields into qqq and embedded quotes into qqw.
			// Leftover quote marks become spaces and are trimmed, then the placeholders are
			// restored. For example, the stored field "Xqqq Y" comes out as X, Y.
			string[] s1 = new string[24];
			for( int i = 0; i < s1.Length; i++)
			{
				s1[i] = string.Empty;
			}
			string[] s2 = s0.Split(new char[]{','});
			for( int i = 0; i < Math.Min(s2.Length, 24); i++)
			{
				s1[i] = s2[i].Replace('"', ' ').TrimStart().TrimEnd().Replace(@"qqq", ",").Replace(@"qqw", "\"");
			}

			return s1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool citistatocam(string filename)
        {
			int iSor = 0;
			try
			{
				int i0 = 1;
				var vv1 = System.IO.File.ReadLines(filename);
				List<string> l1 = new List<string>();
				foreach(var vv2 in vv1)
				{
					bool bNfa = false;
					string s1 = string.Empty;
					int i2 = 0;
					// Blank lines are dropped, and every other line is copied character by
					// character. bNfa tracks whether the scan is inside a quoted field. A quote
					// opens a field when outside. Inside, it closes the field when it is last on
					// the line or followed by a comma, while other commas become qqq and other
					// quotes qqw. For example STA2,"X, Y",5 is stored as STA2,"Xqqq Y",5.
					if( ! string.IsNullOrWhiteSpace(vv2))
					{
						int i3 = 0;
						while(i2 == 0)
						{
							if( vv2[i3] == '"' && ! bNfa)
							{
								bNfa = true;
								s1 = s1 + vv2[i3];
								i3++;
							}
							if( i3 < vv2.Length)
							{
								if( i3 == vv2.Length - 1)
								{
									if( vv2[i3] == '"' & bNfa)
									{
										bNfa = false;
										s1 = s1 + vv2[i3];
										i3++;
									}
                                }
								else
								{
									if( vv2[i3] == '"' && vv2[i3+1] == ',' & bNfa)
									{
										bNfa = false;
										s1 = s1 + vv2[i3];
										i3++;
									}
								}
							}
							if( i3 < vv2.Length)
							{ 
								if( bNfa)
								{
									if( vv2[i3] == ',')
									{
										s1 = s1 + @"qqq";
									}
									else if( vv2[i3] == '"')
										{
										s1 = s1 + @"qqw";
									}
									else
									{
										s1 = s1 + vv2[i3];
									}
									i3++;
								}
								else
								{
									s1 = s1 + vv2[i3];
									i3++;
								}
							}
							if(! (i3 < vv2.Length))
							{
								i2 = 1;
							}
						}

						l1.Add(s1);
						i0++;
					}
				}

				string sHash = filesha.filesha.GetHashSha256(filename);

				string[] s0 = new string[24];
				string[] s00 = new string[24];

				var d1 = new CultureInfo("ru-RU");

				DateTime maxDate = DateTime.MinValue;
				DateTime minDate = DateTime.MaxValue;

				decimal summcr = 0;
				decimal summdr = 0;
				DateTime dtime = DateTime.MinValue;

                // The first pass collects header data. The last STA1 record is kept in s0, with
                // field 3 as the group header time, and each STA2 field 13 widens the minDate to
                // maxDate range. The last STA3 record is kept in s00, with field 7 as the credit
                // total and field 6 as the debit total. Empty dates are skipped; if there are no
                // STA2 dates at all, minDate stays DateTime.MaxValue and maxDate stays
                // DateTime.MinValue.
                foreach(string ss2 in l1)
				{
					string[] ss1 = citiSplit(ss2);

					if( ss1[0] == "STA1")
					{ 
						s0 = (string[])ss1.Clone();
						if( ! string.IsNullOrEmpty(ss1[3]))
						{
							dtime = DateTime.ParseExact(ss1[3], "dd-MM-yyyy", d1);
						}

					}
					if( ss1[0] == "STA2")
					{
						if( ! string.IsNullOrEmpty(ss1[13]))
						{ 
							DateTime td1 = DateTime.ParseExact(ss1[13], "dd-MM-yyyy", d1);
							if (td1 > maxDate) maxDate = td1;
							if (td1 < minDate) minDate = td1;
						}
					}
					if( ss1[0] == "STA3")
					{
						s00 = (string[])ss1.Clone();
						if( ! string.IsNullOrEmpty(ss1[7]))
							summcr = Decimal.Parse(ss1[7], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
						if( ! string.IsNullOrEmpty(ss1[6]))
							summdr = Decimal.Parse(ss1[6], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

					}
				}

				Camnew();

				cam.BkToCstmrStmt.GrpHdr.MsgId = sHash;

				// Recipient name, statement Id, account and currency come from STA1 fields 2, 4, 1
				// and 7.
				cam.BkToCstmrStmt.GrpHdr.MsgRcpt.Nm = s0[2];

				cam.BkToCstmrStmt.GrpHdr.CreDtTm = dtime;

				List<AccountStatement2> lstm = new List<AccountStatement2>();

				AccountStatement2 strm = new AccountStatement2();
				strm.Id = s0[4];
				strm.LglSeqNb = "1";
				strm.CreDtTm = maxDate;

				strm.FrToDt = new DateTimePeriodDetails();

				strm.FrToDt.FrDtTm = Convert.ToDateTime(minDate).ToString();
				strm.FrToDt.ToDtTm = maxDate;

				strm.Acct = new CashAccount20();

				strm.Acct.Id = new AccountIdentification4Choice();
				strm.Acct.Id.Item = s0[1];
				strm.Acct.Ccy = s0[7];

				List<CashBalance3> lbal = new List<CashBalance3>();

				CashBalance3 strmb = new CashBalance3();
				strmb.Tp = new BalanceType12();
				strmb.Tp.CdOrPrtry = new BalanceType5Choice();
				strmb.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				strmb.Tp.CdOrPrtry.Item = BalanceType12Code.OPBD;
				strmb.Amt = new ActiveOrHistoricCurrencyAndAmount();
				strmb.Amt.Ccy = s0[7];
				// The opening balance is STA1 field 5 and the closing balance is STA3 field 2.
				// Both are converted with the invariant culture and marked as credit.
				strmb.Amt.Value = Convert.ToDecimal(s0[5], System.Globalization.CultureInfo.InvariantCulture);
				strmb.Dt = new DateAndDateTimeChoice();
				strmb.Dt.Item = (minDate);
				strmb.CdtDbtInd = CreditDebitCode.CRDT;
				lbal.Add(strmb);
				
				CashBalance3 strme = new CashBalance3();
				strme.Tp = new BalanceType12();
				strme.Tp.CdOrPrtry = new BalanceType5Choice();
				strme.Tp.CdOrPrtry.Item = BalanceType12Code.XPCD;
				strme.Tp.CdOrPrtry.Item = BalanceType12Code.CLBD;
				strme.Amt = new ActiveOrHistoricCurrencyAndAmount();
				strme.Amt.Ccy = s0[7];
				strme.Amt.Value = Convert.ToDecimal(s00[2], System.Globalization.CultureInfo.InvariantCulture);
				strme.Dt = new DateAndDateTimeChoice();
				strme.Dt.Item = (maxDate);
				strme.CdtDbtInd = CreditDebitCode.CRDT;
				lbal.Add(strme);

				strm.Bal = lbal.ToArray();

				strm.TxsSummry = new TotalTransactions2();

				strm.TxsSummry.TtlCdtNtries = new NumberAndSumOfTransactions1();
				strm.TxsSummry.TtlCdtNtries.Sum = Math.Abs(summcr);

				strm.TxsSummry.TtlDbtNtries = new NumberAndSumOfTransactions1();
				strm.TxsSummry.TtlDbtNtries.Sum = Math.Abs(summdr);

				List<ReportEntry2> strmR2a = new List<ReportEntry2>();

				int iNtrRef = 1;

				// The second pass emits one entry per STA2 record in file order, numbered from 1;
				// all other record types are ignored here.
				foreach(var vvv2 in l1)
				{
					string[] vvv3 = citiSplit(vvv2);

					if( vvv3[0] == "STA2")
					{
						string _s1 = vvv3[7];

						_s1 = _s1.Replace(',', '.').AllTrim();

						decimal d11 = Decimal.Parse(_s1, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);


						ReportEntry2 strmR = new ReportEntry2();

						strmR.NtryRef = iNtrRef.ToString().strzero(7);
						iNtrRef++;

						strmR.Amt = new ActiveOrHistoricCurrencyAndAmount();
						strmR.Amt.Value = Math.Abs(Convert.ToDecimal(d11, System.Globalization.CultureInfo.InvariantCulture));
						strmR.Amt.Ccy = s0[7];
						// An entry is a debit only when field 14 equals the text STA1. The same
						// test decides whether field 23 and the account made of field 5 followed
						// by field 4 fill the creditor side (debit) or the debtor side (credit).
						strmR.CdtDbtInd = (vvv3[14] == "STA1") ? CreditDebitCode.DBIT : CreditDebitCode.CRDT;
						strmR.Sts = EntryStatus2Code.BOOK;

						strmR.BookgDt = new DateAndDateTimeChoice();

						string s12 = vvv3[13];

						// Unlike the first pass, an empty field 13 is not skipped: ParseExact
						// throws and the whole conversion returns false.
						strmR.BookgDt.Item = DateTime.ParseExact(s12, "dd-MM-yyyy", d1);
						strmR.ValDt = new DateAndDateTimeChoice();
						strmR.ValDt.Item = strmR.BookgDt.Item;

						strmR.BkTxCd = new BankTransactionCodeStructure4();
						strmR.BkTxCd.Domn = new BankTransactionCodeStructure5();
						strmR.BkTxCd.Domn.Fmly = new BankTransactionCodeStructure6();
						strmR.BkTxCd.Domn.Cd = "PMNT";
						strmR.BkTxCd.Domn.Fmly.Cd = "ICDT";
						strmR.BkTxCd.Domn.Fmly.SubFmlyCd = "AUTT";

						strmR.BkTxCd.Prtry = new ProprietaryBankTransactionCodeStructure1();

						List<EntryDetails1> slste = new List<EntryDetails1>();

						EntryDetails1 steds = new EntryDetails1();

						steds.TxDtls = new EntryTransaction2[1];
						steds.TxDtls[0] = new EntryTransaction2();
						steds.TxDtls[0].RltdPties = new TransactionParty2();
						steds.TxDtls[0].RltdPties.Dbtr = new PartyIdentification32();
						steds.TxDtls[0].RltdPties.Dbtr.Nm = vvv3[14] != "STA1" ? vvv3[23] : string.Empty;
						steds.TxDtls[0].RltdPties.DbtrAcct = new CashAccount16();
						steds.TxDtls[0].RltdPties.DbtrAcct.Id = new AccountIdentification4Choice();
						steds.TxDtls[0].RltdPties.DbtrAcct.Id.Item = vvv3[14] != "STA1" ? vvv3[5] + vvv3[4] : string.Empty;
						steds.TxDtls[0].RltdPties.Cdtr = new PartyIdentification32();
						steds.TxDtls[0].RltdPties.Cdtr.Nm = vvv3[14] == "STA1" ? vvv3[23] : string.Empty;
						steds.TxDtls[0].RltdPties.CdtrAcct = new CashAccount16();
						steds.TxDtls[0].RltdPties.CdtrAcct.Id = new AccountIdentification4Choice();
						steds.TxDtls[0].RltdPties.CdtrAcct.Id.Item = vvv3[14] == "STA1" ? vvv3[5] + vvv3[4] : string.Empty;

						steds.TxDtls[0].RmtInf = new RemittanceInformation5();
						steds.TxDtls[0].RmtInf.Ustrd = new string[1];
						// Fields 15 to 18 are concatenated without separators into one remittance
						// line. Field 2 becomes the additional info, and every entry uses the STA1
						// currency.
						steds.TxDtls[0].RmtInf.Ustrd[0] = vvv3[15]+ vvv3[16] + vvv3[17] + vvv3[18];
						steds.TxDtls[0].AddtlTxInf = vvv3[2];

						slste.Add(steds);

						strmR.NtryDtls = slste.ToArray();

						strmR2a.Add(strmR);
					}
				}

				strm.Ntry = strmR2a.ToArray();

				lstm.Add(strm);

				cam.BkToCstmrStmt.Stmt = lstm.ToArray();

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}

        }
	}
}
