/*
 * Models the root request element of an invoice-data query. Its shape matches the invoice-check
 * request, but it uses its own software and query classes and serializes to a distinct root
 * element named after this class. XmlSerializer writes the four properties as children, placing
 * header and user in the common namespace and the rest in the API namespace. Null properties are
 * omitted.
 */
using System.Xml.Serialization;
using System;

namespace navonline
{

	[Serializable]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryInvoiceDataRequest {
		private header headerField;
		private user userField;
		private QueryInvoiceDataRequestSoftware softwareField;
		private QueryInvoiceDataRequestInvoiceNumberQuery invoiceNumberQueryField;
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public header header {
			get {
				return this.headerField;
			}
			set {
				this.headerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
		public user user {
			get {
				return this.userField;
			}
			set {
				this.userField = value;
			}
		}
		
		public QueryInvoiceDataRequestSoftware software {
			get {
				return this.softwareField;
			}
			set {
				this.softwareField = value;
			}
		}
		
		public QueryInvoiceDataRequestInvoiceNumberQuery invoiceNumberQuery {
			get {
				return this.invoiceNumberQueryField;
			}
			set {
				this.invoiceNumberQueryField = value;
			}
		}
	}

}
