using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace banklib
{
	[GeneratedCode("xsd", "4.8.3928.0")]
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public enum TaxRecordPeriod1Code
	{
		MM01,

		MM02,

		MM03,

		MM04,

		MM05,

		MM06,

		MM07,

		MM08,

		MM09,

		MM10,

		MM11,

		MM12,

		QTR1,

		QTR2,

		QTR3,

		QTR4,

		HLF1,

		HLF2
	}
}
