using System.Xml.Serialization;

namespace kontirdotnet
{
    // A NAV adófolyószámla-kivonat (fszlaKivonat v0.16) XML gyökere, XmlSerializer-rel olvasva/írva (navfolyowind, Navfolyolista)
    [XmlRoot("fszlaKivonatV0_16")]
    public class fszlaKivonatV0_16
    {
        public fszlaKivonatV0_16Torzsadatok torzsadatok { get; set; }
        public fszlaKivonatV0_16Tablazat tablazat { get; set; }
    }
}
