/*
 * Maps the root element of an invoice-check reply so XmlSerializer can read it back into objects.
 * Header and result are matched in the common namespace, and software and invoiceCheckResult in
 * the API namespace. Unlike the request side, it has no user element.
 */
using System.Xml.Serialization;

namespace navonline
{
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryInvoiceCheckResponse
	{
		
		private header headerField;
		
		private result resultField;
		
		private QueryInvoiceCheckResponseSoftware softwareField;
		
		/// <summary>
		/// A bool defaults to false, so a reply that lacks invoiceCheckResult deserializes the same
		/// as an explicit false. Present text must be a valid xs:boolean such as true or 1, or
		/// reading throws.
		/// </summary>
		private bool invoiceCheckResultField;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public header header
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
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public result result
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
		
		public QueryInvoiceCheckResponseSoftware software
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
		
		public bool invoiceCheckResult
		{
			get
			{
				return this.invoiceCheckResultField;
			}
			set
			{
				this.invoiceCheckResultField = value;
			}
		}
	}

}
