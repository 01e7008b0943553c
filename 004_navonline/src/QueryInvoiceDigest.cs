/*
 * Defines the request and response bodies of the queryInvoiceDigest operation in the
 * .../OSA/3.0/api namespace. onlineinvoice.GetDigest fills a QueryInvoiceDigestRequest, and Kuld
 * serializes it and reads the reply into QueryInvoiceDigestResponse. The XmlElement attributes
 * move header, user and result into the common namespace.
 */
using System.Xml.Serialization;

namespace navonline
{
	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[XmlRoot(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryInvoiceDigestRequest {
		/// <summary>
		/// XmlSerializer writes members in declaration order, so reordering these properties
		/// changes the order of elements in the request.
		/// </summary>
		[XmlElement(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public header header { get; set; }
		[XmlElement(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public user user { get; set; }
		public QueryInvoiceDataRequestSoftware software { get; set; }
		/// <summary>
		/// This selects which page of the result the reply carries.
		/// </summary>
		public int page { get; set; }
		public string invoiceDirection { get; set; }
		public QueryInvoiceDigestRequestInvoiceQueryParams invoiceQueryParams { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDigestRequestInvoiceQueryParams {
		public QueryInvoiceDigestRequestMandatoryQueryParams mandatoryQueryParams { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDigestRequestMandatoryQueryParams {
		public QueryInvoiceDigestRequestInvoiceIssueDate invoiceIssueDate { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDigestRequestInvoiceIssueDate {
		/// <summary>
		/// These are plain strings: GetDigest formats them as yyyy-MM-dd, and nothing here
		/// validates them.
		/// </summary>
		public string dateFrom { get; set; }
		public string dateTo { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[XmlRoot(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryInvoiceDigestResponse {
		[XmlElement(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public header header { get; set; }
		[XmlElement(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public result result { get; set; }
		public QueryInvoiceDigestResponseInvoiceDigestResult invoiceDigestResult { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDigestResponseInvoiceDigestResult {
		/// <summary>
		/// These two fields show where this reply sits within the paged result and how many pages
		/// exist.
		/// </summary>
		public int currentPage { get; set; }
		public int availablePage { get; set; }
		/// <summary>
		/// There is no wrapper, so each invoiceDigest element becomes one item. GetDigest puts in
		/// an empty array when none came back.
		/// </summary>
		[XmlElement("invoiceDigest")]
		public QueryInvoiceDigestResponseInvoiceDigest[] invoiceDigest { get; set; }
	}

	[XmlType(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDigestResponseInvoiceDigest {
		public string invoiceNumber { get; set; }
		public string supplierTaxNumber { get; set; }
		public string transactionId { get; set; }
	}
}
