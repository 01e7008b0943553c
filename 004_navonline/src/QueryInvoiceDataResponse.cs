/*
 * Models an XML response for XmlSerializer. QueryInvoiceDataResponse is the root, and the nested
 * classes hold the header, the result, the software block and the invoice data result with its
 * audit data. On deserialization the serializer builds each object and fills it through the public
 * setters, which only store into the private fields, with no checks. Most elements are bound to
 * the api namespace; the header and result elements are bound to the common namespace instead.
 */
using System.Xml.Serialization;

namespace navonline
{
	/// <summary>
	/// Only this class carries XmlRoot, so only it can be the document element. AnonymousType means
	/// the serializer treats these classes as inline types with no schema type name of their own.
	/// </summary>
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryInvoiceDataResponse
	{
		
		private QueryInvoiceDataResponseHeader headerField;
		
		private QueryInvoiceDataResponseResult resultField;
		
		private QueryInvoiceDataResponseSoftware softwareField;
		
		private QueryInvoiceDataResponseInvoiceDataResult invoiceDataResultField;
		
		/// <summary>
		/// The explicit namespace is required here: without it the header element would be looked
		/// for in the api namespace of the enclosing type, and a header sent in the common
		/// namespace would be skipped, leaving this property null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public QueryInvoiceDataResponseHeader header
		{
			get
			{
				return this.headerField;
			}
			set
			{
				this.headerField = value;
			}
		}
		
		/// <summary>
		/// Same reason as the header: the result element is expected in the common namespace, not
		/// in the api namespace.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public QueryInvoiceDataResponseResult result
		{
			get
			{
				return this.resultField;
			}
			set
			{
				this.resultField = value;
			}
		}
		
		/// <summary>
		/// There is no namespace override, so software and invoiceDataResult are matched in the api
		/// namespace taken from the class's XmlType.
		/// </summary>
		public QueryInvoiceDataResponseSoftware software
		{
			get
			{
				return this.softwareField;
			}
			set
			{
				this.softwareField = value;
			}
		}
		
		public QueryInvoiceDataResponseInvoiceDataResult invoiceDataResult
		{
			get
			{
				return this.invoiceDataResultField;
			}
			set
			{
				this.invoiceDataResultField = value;
			}
		}
	}

	/// <summary>
	/// Because this type's namespace is the common one, its children requestId, timestamp,
	/// requestVersion and headerVersion are also read in that namespace.
	/// </summary>
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	public class QueryInvoiceDataResponseHeader
	{
		
		private string requestIdField;
		
		/// <summary>
		/// DateTime is a value type, so a missing timestamp element leaves default(DateTime) rather
		/// than null.
		/// </summary>
		private System.DateTime timestampField;
		
		private string requestVersionField;
		
		private string headerVersionField;
		
		public string requestId
		{
			get
			{
				return this.requestIdField;
			}
			set
			{
				this.requestIdField = value;
			}
		}
		
		public System.DateTime timestamp
		{
			get
			{
				return this.timestampField;
			}
			set
			{
				this.timestampField = value;
			}
		}
		
		public string requestVersion
		{
			get
			{
				return this.requestVersionField;
			}
			set
			{
				this.requestVersionField = value;
			}
		}
		
		public string headerVersion
		{
			get
			{
				return this.headerVersionField;
			}
			set
			{
				this.headerVersionField = value;
			}
		}
	}

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDataResponseSoftware
	{
		
		/// <summary>
		/// Each of the six software fields is a plain string; any element absent from the XML
		/// leaves its field null.
		/// </summary>
		private string softwareIdField;
		
		private string softwareNameField;
		
		private string softwareOperationField;
		
		private string softwareMainVersionField;
		
		private string softwareDevNameField;
		
		private string softwareDevContactField;
		
		public string softwareId
		{
			get
			{
				return this.softwareIdField;
			}
			set
			{
				this.softwareIdField = value;
			}
		}
		
		public string softwareName
		{
			get
			{
				return this.softwareNameField;
			}
			set
			{
				this.softwareNameField = value;
			}
		}
		
		public string softwareOperation
		{
			get
			{
				return this.softwareOperationField;
			}
			set
			{
				this.softwareOperationField = value;
			}
		}
		
		public string softwareMainVersion
		{
			get
			{
				return this.softwareMainVersionField;
			}
			set
			{
				this.softwareMainVersionField = value;
			}
		}
		
		public string softwareDevName
		{
			get
			{
				return this.softwareDevNameField;
			}
			set
			{
				this.softwareDevNameField = value;
			}
		}
		
		public string softwareDevContact
		{
			get
			{
				return this.softwareDevContactField;
			}
			set
			{
				this.softwareDevContactField = value;
			}
		}
	}

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDataResponseInvoiceDataResult
	{
		
		/// <summary>
		/// The content is kept as the raw string read from the element. This class performs no
		/// decoding or decompression on it.
		/// </summary>
		private string invoiceDataField;
		
		private QueryInvoiceDataResponseInvoiceDataResultAuditData auditDataField;
		
		/// <summary>
		/// Defaults to false when the compressedContentIndicator element is absent, so a missing
		/// element cannot be told apart from an explicit false.
		/// </summary>
		private bool compressedContentIndicatorField;
		
		public string invoiceData
		{
			get
			{
				return this.invoiceDataField;
			}
			set
			{
				this.invoiceDataField = value;
			}
		}
		
		public QueryInvoiceDataResponseInvoiceDataResultAuditData auditData
		{
			get
			{
				return this.auditDataField;
			}
			set
			{
				this.auditDataField = value;
			}
		}
		
		public bool compressedContentIndicator
		{
			get
			{
				return this.compressedContentIndicatorField;
			}
			set
			{
				this.compressedContentIndicatorField = value;
			}
		}
	}

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDataResponseInvoiceDataResultAuditData
	{
		
		/// <summary>
		/// Like timestamp, insdate falls back to default(DateTime) if the element is missing.
		/// </summary>
		private System.DateTime insdateField;
		
		private string insCusUserField;
		
		private string sourceField;
		
		private string transactionIdField;
		
		/// <summary>
		/// As a byte, index accepts only 0 to 255; a larger or negative value in the XML makes
		/// deserialization fail instead of being stored.
		/// </summary>
		private byte indexField;
		
		private string originalRequestVersionField;
		
		public System.DateTime insdate
		{
			get
			{
				return this.insdateField;
			}
			set
			{
				this.insdateField = value;
			}
		}
		
		public string insCusUser
		{
			get
			{
				return this.insCusUserField;
			}
			set
			{
				this.insCusUserField = value;
			}
		}
		
		public string source
		{
			get
			{
				return this.sourceField;
			}
			set
			{
				this.sourceField = value;
			}
		}
		
		public string transactionId
		{
			get
			{
				return this.transactionIdField;
			}
			set
			{
				this.transactionIdField = value;
			}
		}
		
		public byte index
		{
			get
			{
				return this.indexField;
			}
			set
			{
				this.indexField = value;
			}
		}
		
		public string originalRequestVersion
		{
			get
			{
				return this.originalRequestVersionField;
			}
			set
			{
				this.originalRequestVersionField = value;
			}
		}
	}
	/// <summary>
	/// Declares no members of its own and reuses everything from GeneralErrorResponseResult. The
	/// element it fills is still the common-namespace result element chosen on the root's property.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceDataResponseResult : GeneralErrorResponseResult
	{
	}

}
