/*
 * Receives the software description returned in an invoice-check reply as eight string child
 * elements in the API namespace, filled in by XmlSerializer when the parent response is read. Any
 * element absent from the reply leaves its property null. Values arrive as raw text with no
 * parsing, so a version or country code is never checked for format here.
 */
using System.Xml.Serialization;

namespace navonline
{
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceCheckResponseSoftware
	{
		
		/// <summary>
		/// Each backing field starts null and is assigned only through its setter. The serializer
		/// works through the public properties, not these private fields.
		/// </summary>
		private string softwareIdField;
		
		private string softwareNameField;
		
		private string softwareOperationField;
		
		private string softwareMainVersionField;
		
		private string softwareDevNameField;
		
		private string softwareDevContactField;
		
		private string softwareDevCountryCodeField;
		
		private string softwareDevTaxNumberField;
		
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
		
		public string softwareDevCountryCode
		{
			get
			{
				return this.softwareDevCountryCodeField;
			}
			set
			{
				this.softwareDevCountryCodeField = value;
			}
		}
		
		public string softwareDevTaxNumber
		{
			get
			{
				return this.softwareDevTaxNumberField;
			}
			set
			{
				this.softwareDevTaxNumberField = value;
			}
		}
	}

}
