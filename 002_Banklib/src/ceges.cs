using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[GeneratedCode("xsd", "4.0.30319.33440")]
[Serializable]
[XmlType(Namespace = "http://schemas.nav.gov.hu/2013/szamla")]
public enum szlatipus_tipus
{
	[XmlEnum("1")] Item1,

	[XmlEnum("2")] Item2,

	[XmlEnum("3")] Item3,

	[XmlEnum("4")] Item4,

	[XmlEnum("5")] Item5,

	[XmlEnum("6")] Item6
}
