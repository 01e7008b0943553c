/*
 * Carries the lookup key of an invoice-check query as four string child elements in the API
 * namespace, nested under the request's invoiceNumberQuery element. Every value, batchIndex
 * included, is written as text exactly as set, so no format is checked here. A null property is
 * left out of the XML rather than written as an empty element.
 */
using System.Xml.Serialization;
using System;

namespace navonline
{

	[Serializable]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryInvoiceCheckRequestInvoiceNumberQuery {
		private string invoiceNumberField;
		private string invoiceDirectionField;
		private string batchIndexField;
		private string supplierTaxNumberField;
		
		public string invoiceNumber {
			get {
				return this.invoiceNumberField;
			}
			set {
				this.invoiceNumberField = value;
			}
		}
		
		public string invoiceDirection {
			get {
				return this.invoiceDirectionField;
			}
			set {
				this.invoiceDirectionField = value;
			}
		}
		
		public string batchIndex {
			get {
				return this.batchIndexField;
			}
			set {
				this.batchIndexField = value;
			}
		}
		
		public string supplierTaxNumber {
			get {
				return this.supplierTaxNumberField;
			}
			set {
				this.supplierTaxNumberField = value;
			}
		}
	}
}
