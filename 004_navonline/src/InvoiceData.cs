/*
 * Maps the invoice-data XML bound to the .../OSA/2.0/data namespace onto plain classes that
 * XmlSerializer can read. onlineinvoice.GetInv fills InvoiceData from these types when the reply's
 * audit data does not report request version "3.0". The tree runs from the root InvoiceData
 * through invoiceMain to InvoiceType entries, and each entry has a reference, a head, lines and a
 * summary. Only the elements named here are bound: XmlSerializer skips any other element it meets,
 * so adding a field means adding a property with the matching element name. Where the schema
 * offers a choice, an object property holds it, and its runtime type or a separate enum shows
 * which element was present.
 */
using System;
using System.Xml.Serialization;

// A NAV Online Számla 3.0 számlaadat-séma (http://schemas.nav.gov.hu/OSA/2.0/data, .../3.0/base) azon elemei,
// amelyeket a kontirdotnet (EgyNavInvFeldolgoz, Navonlinepartner30) olvas.
namespace navonline
{
	/// <summary>
	/// This is the deserialization root. The outermost element of the input must be InvoiceData in
	/// this namespace, or Deserialize throws.
	/// </summary>
	[XmlType(AnonymousType = true, Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	[XmlRoot("InvoiceData", Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data", IsNullable = false)]
	public class InvoiceData
	{
		public string invoiceNumber { get; set; }
		/// <summary>
		/// DataType date makes the serializer read an xs:date value in yyyy-MM-dd form, with the
		/// time part at midnight. When the element is absent the property keeps DateTime.MinValue.
		/// </summary>
		[XmlElement(DataType = "date")]
		public DateTime invoiceIssueDate { get; set; }
		public InvoiceMainType invoiceMain { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class InvoiceMainType
	{
		/// <summary>
		/// Each &lt;invoice&gt; child is read as an InvoiceType and stored in this object array, so
		/// readers must cast the items.
		/// </summary>
		[XmlElement("invoice", typeof(InvoiceType))]
		public object[] Items { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class InvoiceType
	{
		public InvoiceReferenceType invoiceReference { get; set; }
		public InvoiceHeadType invoiceHead { get; set; }
		/// <summary>
		/// The lines are nested: an &lt;invoiceLines&gt; wrapper holds &lt;line&gt; elements, and
		/// each becomes one LineType. IsNullable false means no item is written as xsi:nil.
		/// </summary>
		[XmlArrayItem("line", IsNullable = false)]
		public LineType[] invoiceLines { get; set; }
		public SummaryType invoiceSummary { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class InvoiceReferenceType
	{
		public string originalInvoiceNumber { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class InvoiceHeadType
	{
		public SupplierInfoType supplierInfo { get; set; }
		public InvoiceDetailType invoiceDetail { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SupplierInfoType
	{
		public TaxNumberType supplierTaxNumber { get; set; }
		public TaxNumberType groupMemberTaxNumber { get; set; }
		public string communityVatNumber { get; set; }
		public string supplierName { get; set; }
		public AddressType supplierAddress { get; set; }
		public string supplierBankAccountNumber { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class TaxNumberType
	{
		public string taxpayerId { get; set; }
		public string vatCode { get; set; }
		public string countyCode { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class AddressType
	{
		/// <summary>
		/// The address is one of two elements. After reading, Item is either a DetailedAddressType
		/// or a SimpleAddressType, so test its type before casting.
		/// </summary>
		[XmlElement("detailedAddress", typeof(DetailedAddressType))]
		[XmlElement("simpleAddress", typeof(SimpleAddressType))]
		public object Item { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SimpleAddressType
	{
		public string postalCode { get; set; }
		public string city { get; set; }
		public string additionalAddressDetail { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class DetailedAddressType
	{
		public string postalCode { get; set; }
		public string city { get; set; }
		public string streetName { get; set; }
		public string publicPlaceCategory { get; set; }
		public string number { get; set; }
		public string building { get; set; }
		public string staircase { get; set; }
		public string floor { get; set; }
		public string door { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class InvoiceDetailType
	{
		public InvoiceCategoryType invoiceCategory { get; set; }
		/// <summary>
		/// This is kept as text and not parsed, so its format is whatever the document holds;
		/// paymentDate below works the same way.
		/// </summary>
		public string invoiceDeliveryDate { get; set; }
		/// <summary>
		/// These are value types: when the element is absent the property stays false or 0, which
		/// cannot be told apart from an explicit false or 0.
		/// </summary>
		public bool smallBusinessIndicator { get; set; }
		public string currencyCode { get; set; }
		public decimal exchangeRate { get; set; }
		public PaymentMethodType paymentMethod { get; set; }
		public string paymentDate { get; set; }
		public string cashAccountingIndicator { get; set; }
	}

	/// <summary>
	/// The element text must equal a member name exactly. Any other value makes deserialization
	/// throw InvalidOperationException; the same holds for PaymentMethodType.
	/// </summary>
	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public enum InvoiceCategoryType { NORMAL, SIMPLIFIED, AGGREGATE }

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public enum PaymentMethodType { TRANSFER, CASH, CARD, VOUCHER, OTHER }

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class LineType
	{
		/// <summary>
		/// In this version the advance flag sits directly on the line.
		/// </summary>
		public bool advanceIndicator { get; set; }
		/// <summary>
		/// Item becomes a LineAmountsNormalType or a LineAmountsSimplifiedType, depending on which
		/// element the line contains.
		/// </summary>
		[XmlElement("lineAmountsNormal", typeof(LineAmountsNormalType))]
		[XmlElement("lineAmountsSimplified", typeof(LineAmountsSimplifiedType))]
		public object Item { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class LineAmountsNormalType
	{
		public LineNetAmountDataType lineNetAmountData { get; set; }
		public VatRateType lineVatRate { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class LineNetAmountDataType
	{
		public decimal lineNetAmount { get; set; }
		public decimal lineNetAmountHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class LineAmountsSimplifiedType
	{
		public decimal lineVatContent { get; set; }
		/// <summary>
		/// This follows the XmlSerializer Specified pattern: the serializer sets it to true when
		/// lineVatContent was present, and XmlIgnore stops it from being read as an element. When
		/// it is false, a lineVatContent of 0 means the element was absent.
		/// </summary>
		[XmlIgnore]
		public bool lineVatContentSpecified { get; set; }
		public decimal lineGrossAmountSimplified { get; set; }
		public decimal lineGrossAmountSimplifiedHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class VatRateType
	{
		/// <summary>
		/// Several alternatives share the bool type, so the runtime type of Item cannot tell them
		/// apart; XmlChoiceIdentifier makes the serializer record the element actually read in
		/// ItemElementName. For example, &lt;vatOutOfScope&gt;true&lt;/vatOutOfScope&gt; gives Item
		/// true and ItemElementName vatOutOfScope, while
		/// &lt;vatPercentage&gt;0.27&lt;/vatPercentage&gt; gives the decimal 0.27 and
		/// ItemElementName vatPercentage.
		/// </summary>
		[XmlElement("vatPercentage", typeof(decimal))]
		[XmlElement("vatExemption", typeof(string))]
		[XmlElement("vatOutOfScope", typeof(bool))]
		[XmlElement("vatDomesticReverseCharge", typeof(bool))]
		[XmlElement("marginSchemeVat", typeof(bool))]
		[XmlElement("marginSchemeNoVat", typeof(bool))]
		[XmlChoiceIdentifier("ItemElementName")]
		public object Item { get; set; }
		/// <summary>
		/// XmlIgnore keeps the selector out of the XML; only the choice identifier reads and writes
		/// it.
		/// </summary>
		[XmlIgnore]
		public ItemChoiceType1 ItemElementName { get; set; }
	}

	/// <summary>
	/// The member names must match the element names in VatRateType's attributes one for one,
	/// because the serializer maps between them by name. IncludeInSchema false keeps this enum out
	/// of generated schemas.
	/// </summary>
	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data", IncludeInSchema = false)]
	public enum ItemChoiceType1 { vatPercentage, vatExemption, vatOutOfScope, vatDomesticReverseCharge, marginSchemeVat, marginSchemeNoVat }

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SummaryType
	{
		/// <summary>
		/// Repeated summaryNormal or summarySimplified elements land in this array in document
		/// order, each read as its own type.
		/// </summary>
		[XmlElement("summaryNormal", typeof(SummaryNormalType))]
		[XmlElement("summarySimplified", typeof(SummarySimplifiedType))]
		public object[] Items { get; set; }
		public SummaryGrossDataType summaryGrossData { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SummaryNormalType
	{
		/// <summary>
		/// There is no wrapper: every summaryByVatRate element directly under summaryNormal becomes
		/// one array item.
		/// </summary>
		[XmlElement("summaryByVatRate")]
		public SummaryByVatRateType[] summaryByVatRate { get; set; }
		public decimal invoiceNetAmount { get; set; }
		public decimal invoiceNetAmountHUF { get; set; }
		public decimal invoiceVatAmountHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SummaryByVatRateType
	{
		public VatRateType vatRate { get; set; }
		public VatRateNetDataType vatRateNetData { get; set; }
		public VatRateVatDataType vatRateVatData { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class VatRateNetDataType
	{
		public decimal vatRateNetAmount { get; set; }
		public decimal vatRateNetAmountHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class VatRateVatDataType
	{
		public decimal vatRateVatAmount { get; set; }
		public decimal vatRateVatAmountHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SummarySimplifiedType
	{
		public decimal vatContent { get; set; }
		public decimal vatContentGrossAmount { get; set; }
		public decimal vatContentGrossAmountHUF { get; set; }
	}

	[XmlType(Namespace = "http://schemas.nav.gov.hu/OSA/2.0/data")]
	public class SummaryGrossDataType
	{
		public decimal invoiceGrossAmount { get; set; }
		public decimal invoiceGrossAmountHUF { get; set; }
	}
}
