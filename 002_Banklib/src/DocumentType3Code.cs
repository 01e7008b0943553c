using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace banklib
{
	[GeneratedCode("xsd", "4.8.3928.0")]
	[Serializable]
	[XmlType(Namespace = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02")]
	public enum DocumentType3Code
	{
		RADM,

		RPIN,

		FXDR,

		DISP,

		PUOR,

		SCOR
	}
}
