/*
 * Maps the root of a taxpayer-query reply for XmlSerializer. Header and result are read in the
 * common namespace, and software, date, validity flag and taxpayer data in the API namespace. The
 * unqualified header and result names resolve to the navonline types because C# searches enclosing
 * namespaces after this one.
 */
using System.Xml.Serialization;
using System;

namespace navonline.taxresponse {

	[Serializable]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/api", IsNullable=false)]
	public class QueryTaxpayerResponse {
		private header headerField;
		private result resultField;
		private QueryTaxpayerResponseSoftware softwareField;
		/// <summary>
		/// DateTime is a value type, so a reply without infoDate leaves DateTime.MinValue. Present
		/// text must parse as xs:dateTime, or reading throws.
		/// </summary>
		private System.DateTime infoDateField;
		/// <summary>
		/// A missing taxpayerValidity element reads as false, the same as an explicit false.
		/// </summary>
		private bool taxpayerValidityField;
		private QueryTaxpayerResponseTaxpayerData taxpayerDataField;
		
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
		public result result {
			get {
				return this.resultField;
			}
			set {
				this.resultField = value;
			}
		}
		
		public QueryTaxpayerResponseSoftware software {
			get {
				return this.softwareField;
			}
			set {
				this.softwareField = value;
			}
		}
		
		public System.DateTime infoDate {
			get {
				return this.infoDateField;
			}
			set {
				this.infoDateField = value;
			}
		}
		
		public bool taxpayerValidity {
			get {
				return this.taxpayerValidityField;
			}
			set {
				this.taxpayerValidityField = value;
			}
		}
		
		public QueryTaxpayerResponseTaxpayerData taxpayerData {
			get {
				return this.taxpayerDataField;
			}
			set {
				this.taxpayerDataField = value;
			}
		}
	}
}
