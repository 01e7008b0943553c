using System.Collections.Generic;
using System.Xml.Serialization;

namespace kontirdotnet
{
    // A kivonat táblázata: adónemenkénti részek és a mindösszesen sor
    public class fszlaKivonatV0_16Tablazat
    {
        [XmlArrayItem("adonem")]
        public List<fszlaKivonatV0_16TablazatAdonem> adonemek { get; set; }
        public fszlaKivonatV0_16TablazatMindOsszesen mindOsszesen { get; set; }
    }
}
