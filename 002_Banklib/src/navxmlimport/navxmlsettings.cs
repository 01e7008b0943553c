namespace navxmlimport
{
    using System.Xml.Serialization;

    /// <summary>
    /// A NAV xml betöltés beállításai: paraméterkészletek névvel, kulcs-érték párokkal (navxmlsettingsrepository tárolja)
    /// </summary>
    [XmlRoot("navxmlsettings")]
    public class navxmlsettings
    {
        [XmlElement("xparams")]
        public navxmlsettingsXparams[] xparams;
    }

    public class navxmlsettingsXparams
    {
        [XmlAttribute]
        public string name;
        [XmlElement("add")]
        public navxmlsettingsXparamsAdd[] add;
    }

    public class navxmlsettingsXparamsAdd
    {
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public string value;
    }
}
