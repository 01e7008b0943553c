using System.Xml.Serialization;

namespace kontirdotnet
{
    // Előjeles összeg: az előjel attribútumban, az összeg szövegként (" Ft" végződéssel érkezik)
    public class fszlaKivonatV0_16Elojeles
    {
        [XmlAttribute]
        public string elojel { get; set; }
        [XmlText]
        public string Value { get; set; }
    }
}
