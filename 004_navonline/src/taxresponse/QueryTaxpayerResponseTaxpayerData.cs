/*
 * Maps the taxpayerData part of a taxpayer query reply for XmlSerializer: name fields, a tax
 * number split into parts, and a list of typed addresses. The tax number parts sit in the base
 * namespace, while their container and the address list stay in the api namespace. The namespace
 * attributes must match the incoming XML, otherwise unmatched elements are skipped and the
 * properties stay null.
 */
using System.Xml.Serialization;

namespace navonline.taxresponse
{
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryTaxpayerResponseTaxpayerData
	{
		
		private string taxpayerNameField;
		
		private string taxpayerShortNameField;
		
		/// <summary>
		/// Null when the reply lacks taxNumberDetail. Its three parts are read separately and never
		/// joined here.
		/// </summary>
		private QueryTaxpayerResponseTaxpayerDataTaxNumberDetail taxNumberDetailField;
		
		private string incorporationField;
		
		private QueryTaxpayerResponseTaxpayerDataTaxpayerAddressList taxpayerAddressListField;
		
		public string taxpayerName
		{
			get
			{
				return this.taxpayerNameField;
			}
			set
			{
				this.taxpayerNameField = value;
			}
		}
		
		public string taxpayerShortName
		{
			get
			{
				return this.taxpayerShortNameField;
			}
			set
			{
				this.taxpayerShortNameField = value;
			}
		}
		
		public QueryTaxpayerResponseTaxpayerDataTaxNumberDetail taxNumberDetail
		{
			get
			{
				return this.taxNumberDetailField;
			}
			set
			{
				this.taxNumberDetailField = value;
			}
		}
		
		public string incorporation
		{
			get
			{
				return this.incorporationField;
			}
			set
			{
				this.incorporationField = value;
			}
		}
		
		public QueryTaxpayerResponseTaxpayerDataTaxpayerAddressList taxpayerAddressList
		{
			get
			{
				return this.taxpayerAddressListField;
			}
			set
			{
				this.taxpayerAddressListField = value;
			}
		}
	}

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryTaxpayerResponseTaxpayerDataTaxNumberDetail
	{
		
		private string taxpayerIdField;
		
		private string vatCodeField;
		
		private string countyCodeField;
		
		/// <summary>
		/// Overrides the namespace for this element only. Without it the serializer would look for
		/// taxpayerId in the api namespace and leave the property null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/base")]
		public string taxpayerId
		{
			get
			{
				return this.taxpayerIdField;
			}
			set
			{
				this.taxpayerIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/base")]
		public string vatCode
		{
			get
			{
				return this.vatCodeField;
			}
			set
			{
				this.vatCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.nav.gov.hu/OSA/3.0/base")]
		public string countyCode
		{
			get
			{
				return this.countyCodeField;
			}
			set
			{
				this.countyCodeField = value;
			}
		}
	}

	/// <summary>
	/// Wrapper element for the repeated address entries.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryTaxpayerResponseTaxpayerDataTaxpayerAddressList
	{
		/// <summary>
		/// Because no wrapper array element is declared, each taxpayerAddressItem child is read
		/// straight into this array, one entry per element in document order.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("taxpayerAddressItem")]
		public QueryTaxpayerResponseTaxpayerDataTaxpayerAddressListTaxpayerAddressItem[] taxpayerAddressItem { get; set; }
	}

	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.nav.gov.hu/OSA/3.0/api")]
	public class QueryTaxpayerResponseTaxpayerDataTaxpayerAddressListTaxpayerAddressItem
	{
		/// <summary>
		/// Kept as free text; nothing here limits it to a fixed set of address types.
		/// </summary>
		public string taxpayerAddressType { get; set; }
		
		public navonline30.DetailedAddressType taxpayerAddress { get; set; }
	}
}
