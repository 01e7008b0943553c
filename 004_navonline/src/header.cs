/*
 * Defines the common header element used by the requests and replies. Its XmlRoot attribute also
 * lets it serialize as a standalone document root in the common namespace. All four values are
 * plain strings, so the caller must format the timestamp and generate the request id before
 * serialization. Nothing here supplies defaults.
 */
using System.Xml.Serialization;
using System;

namespace navonline
{

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common", IsNullable=false)]
	public class header {
		private string requestIdField;
		private string timestampField;
		private string requestVersionField;
		private string headerVersionField;
		
		public string requestId {
			get {
				return this.requestIdField;
			}
			set {
				this.requestIdField = value;
			}
		}
		
		public string timestamp {
			get {
				return this.timestampField;
			}
			set {
				this.timestampField = value;
			}
		}
		
		public string requestVersion {
			get {
				return this.requestVersionField;
			}
			set {
				this.requestVersionField = value;
			}
		}
		
		public string headerVersion {
			get {
				return this.headerVersionField;
			}
			set {
				this.headerVersionField = value;
			}
		}
	}

}
