/*
 * Gives XmlSerializer the class shapes of the camt.053.001.02 statement elements that the program
 * uses. Document is the root, and every type carries the camt namespace, so names match only
 * inside it. Fields become child elements of the same name in declaration order. When reading,
 * elements with no matching field are skipped.
 */
using System;
using System.Xml.Serialization;

// ISO 20022 camt.053.001.02 (BankToCustomerStatement): the elements that the converters fill and DeSerialise reads.
namespace banklib
{
	/// <summary>
	/// Deserializing fails when the root element is not Document in this namespace.
	/// </summary>
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	[XmlRoot("Document", Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02", IsNullable = false)]
	public class Document
	{
		public BankToCustomerStatementV02 BkToCstmrStmt;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BankToCustomerStatementV02
	{
		public GroupHeader42 GrpHdr;
		/// <summary>
		/// XmlElement on an array makes each repeated Stmt sibling one entry without a wrapper
		/// element; with no Stmt present the field stays null.
		/// </summary>
		[XmlElement("Stmt")]
		public AccountStatement2[] Stmt;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class GroupHeader42
	{
		public string MsgId;
		public DateTime CreDtTm;
		public PartyIdentification32 MsgRcpt;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class PartyIdentification32
	{
		public string Nm;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class AccountStatement2
	{
		public string Id;
		public string LglSeqNb;
		public DateTime CreDtTm;
		public DateTimePeriodDetails FrToDt;
		public CashAccount20 Acct;
		[XmlElement("Bal")]
		public CashBalance3[] Bal;
		public TotalTransactions2 TxsSummry;
		[XmlElement("Ntry")]
		public ReportEntry2[] Ntry;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class DateTimePeriodDetails
	{
		/// <summary>
		/// FrDtTm is kept as raw text while ToDtTm is parsed; a missing ToDtTm leaves it null.
		/// </summary>
		public string FrDtTm;
		public DateTime? ToDtTm;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class CashAccount20
	{
		public AccountIdentification4Choice Id;
		public string Ccy;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class CashAccount16
	{
		public AccountIdentification4Choice Id;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class AccountIdentification4Choice
	{
		/// <summary>
		/// The element name picks the type: IBAN is read as a string, Othr as
		/// GenericAccountIdentification1. When writing, the object's runtime type picks the
		/// element, and any other type makes serialization fail.
		/// </summary>
		[XmlElement("IBAN", typeof(string))]
		[XmlElement("Othr", typeof(GenericAccountIdentification1))]
		public object Item;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class GenericAccountIdentification1
	{
		public string Id;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class CashBalance3
	{
		public BalanceType12 Tp;
		public ActiveOrHistoricCurrencyAndAmount Amt;
		public CreditDebitCode CdtDbtInd;
		public DateAndDateTimeChoice Dt;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BalanceType12
	{
		public BalanceType5Choice CdOrPrtry;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BalanceType5Choice
	{
		/// <summary>
		/// Cd is read into the BalanceType12Code enum, Prtry as free text.
		/// </summary>
		[XmlElement("Cd", typeof(BalanceType12Code))]
		[XmlElement("Prtry", typeof(string))]
		public object Item;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class ActiveOrHistoricCurrencyAndAmount
	{
		/// <summary>
		/// Written as, e.g., &lt;Amt Ccy="HUF"&gt;1500.00&lt;/Amt&gt;: the currency goes in an
		/// attribute and the amount is the element text.
		/// </summary>
		[XmlAttribute]
		public string Ccy;
		[XmlText]
		public decimal Value;
	}

	/// <summary>
	/// The element text must be exactly CRDT or DBIT; any other value makes deserialization fail.
	/// </summary>
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public enum CreditDebitCode
	{
		CRDT,

		DBIT
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class DateAndDateTimeChoice
	{
		/// <summary>
		/// Dt and DtTm both map to DateTime, so the type alone cannot tell them apart.
		/// ItemElementName records which one was read and chooses which one is written. Dt uses the
		/// xs:date form, so the time part is dropped.
		/// </summary>
		[XmlElement("Dt", typeof(DateTime), DataType = "date")]
		[XmlElement("DtTm", typeof(DateTime))]
		[XmlChoiceIdentifier("ItemElementName")]
		public DateTime Item;
		/// <summary>
		/// Kept out of the XML itself; when writing, its value, the enum default if it was never
		/// set, decides the element name.
		/// </summary>
		[XmlIgnore]
		public ItemChoiceType8 ItemElementName;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class TotalTransactions2
	{
		public NumberAndSumOfTransactions1 TtlCdtNtries;
		public NumberAndSumOfTransactions1 TtlDbtNtries;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class NumberAndSumOfTransactions1
	{
		/// <summary>
		/// Only Sum is mapped, so the other children of TtlCdtNtries and TtlDbtNtries are skipped.
		/// </summary>
		public decimal Sum;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class ReportEntry2
	{
		public string NtryRef;
		public ActiveOrHistoricCurrencyAndAmount Amt;
		public CreditDebitCode CdtDbtInd;
		public EntryStatus2Code Sts;
		public DateAndDateTimeChoice BookgDt;
		public DateAndDateTimeChoice ValDt;
		public BankTransactionCodeStructure4 BkTxCd;
		/// <summary>
		/// Each NtryDtls sibling becomes one entry; an entry without any of them leaves the array
		/// null.
		/// </summary>
		[XmlElement("NtryDtls")]
		public EntryDetails1[] NtryDtls;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BankTransactionCodeStructure4
	{
		/// <summary>
		/// Domn and Prtry are independent, and each is null when its element is absent.
		/// </summary>
		public BankTransactionCodeStructure5 Domn;
		public ProprietaryBankTransactionCodeStructure1 Prtry;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BankTransactionCodeStructure5
	{
		public string Cd;
		public BankTransactionCodeStructure6 Fmly;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class BankTransactionCodeStructure6
	{
		public string Cd;
		public string SubFmlyCd;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class ProprietaryBankTransactionCodeStructure1
	{
		public string Cd;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class EntryDetails1
	{
		[XmlElement("TxDtls")]
		public EntryTransaction2[] TxDtls;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class EntryTransaction2
	{
		public TransactionParty2 RltdPties;
		public RemittanceInformation5 RmtInf;
		public string AddtlTxInf;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class TransactionParty2
	{
		public PartyIdentification32 Dbtr;
		public CashAccount16 DbtrAcct;
		public PartyIdentification32 Cdtr;
		public CashAccount16 CdtrAcct;
	}

	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public class RemittanceInformation5
	{
		/// <summary>
		/// Each Ustrd line becomes one array entry, in file order.
		/// </summary>
		[XmlElement("Ustrd")]
		public string[] Ustrd;
	}
}
