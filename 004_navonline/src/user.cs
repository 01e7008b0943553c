/*
 * Builds the common-namespace user element that identifies the caller: login, tax number, a
 * password hash and a request signature. The hash and signature each serialize as an element
 * carrying cryptoType as an attribute and the value as text. Nothing here computes either value,
 * so the caller must set both before serializing.
 */
using System.Xml.Serialization;
using System;

namespace navonline
{

	[Serializable]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common", IsNullable=false)]
	public class user {
		private string loginField;
		private userPasswordHash passwordHashField;
		private string taxNumberField;
		private userRequestSignature requestSignatureField;
		
		public string login {
			get {
				return this.loginField;
			}
			set {
				this.loginField = value;
			}
		}
		
		public userPasswordHash passwordHash {
			get {
				return this.passwordHashField;
			}
			set {
				this.passwordHashField = value;
			}
		}
		
		public string taxNumber {
			get {
				return this.taxNumberField;
			}
			set {
				this.taxNumberField = value;
			}
		}
		
		public userRequestSignature requestSignature {
			get {
				return this.requestSignatureField;
			}
			set {
				this.requestSignatureField = value;
			}
		}
	}

	/// <summary>
	/// XmlAttribute places cryptoType on the passwordHash element, and XmlText writes Value as that
	/// element's content, so one element carries both.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	public class userPasswordHash {
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string cryptoType { get; set; }
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value { get; set; }
	}

	/// <summary>
	/// Same shape as userPasswordHash, declared as a separate type so that requestSignature gets
	/// its own anonymous type.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/NTCA/1.0/common")]
	public class userRequestSignature {
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string cryptoType { get; set; }
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value { get; set; }
	}
}
