/*
 * Maps the common result element of a reply. Only funcCode is bound, so XmlSerializer skips any
 * other child elements in the XML instead of failing.
 */
using System.Xml.Serialization;
using System;

namespace navonline
{

	[Serializable]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common", IsNullable=false)]
	public class result {
		private string funcCodeField;
		
		public string funcCode {
			get {
				return this.funcCodeField;
			}
			set {
				this.funcCodeField = value;
			}
		}
	}
}
