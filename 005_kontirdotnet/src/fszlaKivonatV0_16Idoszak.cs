using System.Xml.Serialization;

namespace kontirdotnet
{
    // A kivonat időszaka: szövege ("kezdete-vége") és a szétbontott kezdő és záró dátum
    public class fszlaKivonatV0_16Idoszak
    {
        [XmlAttribute]
        public string kezdete { get; set; }
        [XmlAttribute]
        public string vege { get; set; }
        [XmlText]
        public string Value { get; set; }
    }
}
