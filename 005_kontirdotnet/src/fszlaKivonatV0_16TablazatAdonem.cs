/*
 * XmlSerializer fills one tax-type section of the statement: text elements as strings, each
 * repeated tetel child into a flat list, and three summary rows, each a label with an amount kept
 * as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace kontirdotnet
{
    // Egy adónem része a kivonatban: kód, megnevezés, számlaszám, tételek és összesítők
    public class fszlaKivonatV0_16TablazatAdonem
    {
        public string kod { get; set; }
        public string megnevezes { get; set; }
        public string szamlaszam { get; set; }
        [XmlElement("tetel")]
        public List<fszlaKivonatV0_16TablazatAdonemTetel> tetel { get; set; }
        public fszlaKivonatV0_16Osszeg bossz { get; set; }
        public fszlaKivonatV0_16Osszeg pfossz { get; set; }
        public fszlaKivonatV0_16Osszeg total { get; set; }
    }
}
