/*
 * Holds settings in memory as a navxmlsettings object, which is read from and written back to XML
 * with XmlSerializer. Settings are grouped into named parameter sets (xparams), and each set holds
 * key/value entries (add). DeSerialise must run first, because every other method reads
 * xmlsettings. When the loaded XML has no sets, it creates the set named by uresname and fills it
 * with empty values for each key this class knows. paramnames mirrors the set names and is rebuilt
 * after each load, add or remove of a set.
 */
namespace navxmlimport
{
    using System.Collections.Generic;
    using System.Linq;
    using kontirdotnet;
    using System.Xml.Serialization;
    using System.Xml;

    public class navxmlsettingsrepository
    {
        /// <summary>
        /// Name of the set that is created when the loaded XML contains no sets.
        /// </summary>
        public string uresname = "0";
        public navxmlsettings xmlsettings = null;
        /// <summary>
        /// Must be assigned before DeSerialise receives a document without sets, because
        /// SetAllEmptyParams then iterates it.
        /// </summary>
        public List<devizatip> devs = null;
        public List<string> paramnames = new List<string>();
        /// <summary>
        /// Its keys are also used as parameter keys by SetAllEmptyParams; its values are not read
        /// in this class.
        /// </summary>
        public Dictionary<string, string> penztarakks = new Dictionary<string, string>()
        {
            { "Film", "P100-0001" },
            { "Mozi Hp", "P200-0001" },
            { "Film SZÉP kártyás", "P100-0012" },
            { "Film Erste SZÉP kártyás", "P100-0013" },
            { "Film MKB SZÉP kártyás", "P100-0015" },
            { "Film Internet", "P100-0010" },
            { "Film Internet SZÉP kártyás", "P100-0014" },
            { "Film Internet OTP SZépkártyás", "P100-0016" },
            { "Film személyes utalvány", "P100-0018" },
            { "Film Bérlet", "P100-0019" },
        };
        /// <summary>
        /// Each key joins three parts with semicolons; as with penztarakks, only the keys are used
        /// here, as parameter keys.
        /// </summary>
        public Dictionary<string, string> vevoakks = new Dictionary<string, string>()
        {
            { "Pénztárimport;Film;H", "903" },
            { "Pénztárimport;Film;E", "909" },
            { "Pénztárimport;Mozi Hp;H", "903" },
            { "Pénztárimport;Mozi Hp;E", "909" },
            { "Pénztárimport;Film SZÉP kártyás;H", "A316" },
            { "Pénztárimport;Film SZÉP kártyás;E", "A317" },
            { "Pénztárimport;Film Erste SZÉP kártyás;H", "A922" },
            { "Pénztárimport;Film Erste SZÉP kártyás;E", "A923" },
            { "Pénztárimport;Film Internet;H", "A910" },
            { "Pénztárimport;Film Internet;E", "A912" },
            { "Pénztárimport;Film Internet SZÉP kártyás;H", "A318" },
            { "Pénztárimport;Film Internet SZÉP kártyás;E", "A319" },
            { "Pénztárimport;Film személyes utalvány;H", "A687" },
            { "Pénztárimport;Film személyes utalvány;E", "A694" },
            { "Pénztárimport;Film Bérlet;H", "A906" },
            { "Pénztárimport;Film Bérlet;E", "A907" },
        };

        /// <summary>
        /// Rebuilds the list from scratch so it follows the order of xmlsettings.xparams; it throws
        /// if xparams is null, so callers make sure it is set first.
        /// </summary>
        void makeparamnames()
        {
            paramnames.Clear();
            foreach (var item in xmlsettings.xparams)
            {
                paramnames.Add(item.name);
            }
        }

        public void DeSerialise(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(navxmlsettings));
            XmlReader xreader = XmlReader.Create(new System.IO.StringReader(xml));
            xmlsettings = (navxmlsettings)serializer.Deserialize(xreader);

            // A document with no sets would leave later lookups with nothing to search, so a
            // default set is created and pre-filled.
            if (xmlsettings.xparams == null)
            {
                AddEmptyparams(uresname);
                SetAllEmptyParams(uresname);
            }
            else
            {
                makeparamnames();
            }


        }
        /// <summary>
        /// Leaves the data unchanged if a set with this name already exists, so calling it twice is
        /// harmless. The array is rebuilt through a List because the serialised type holds arrays.
        /// </summary>
        public void AddEmptyparams(string name)
        {
            navxmlsettingsXparams xparams = null;
            if (xmlsettings.xparams != null) xparams = xmlsettings.xparams.FirstOrDefault(x => x.name == name);
            if (xparams == null)
            {
                xparams = new navxmlsettingsXparams();
                xparams.name = name;
                List<navxmlsettingsXparams> lst = xmlsettings.xparams == null ? new List<navxmlsettingsXparams>() : xmlsettings.xparams.ToList();
                lst.Add(xparams);
                xmlsettings.xparams = lst.ToArray();
            }
            makeparamnames();
        }
        /// <summary>
        /// Removes only the first set with the given name. If no set has that name, xmlsettings is
        /// unchanged, but paramnames is still rebuilt.
        /// </summary>
        public void Removeparams(string name)
        {
            navxmlsettingsXparams xparams = null;
            if (xmlsettings.xparams != null) xparams = xmlsettings.xparams.FirstOrDefault(x => x.name == name);
            if (xparams != null)
            {
                var lst = xmlsettings.xparams == null ? new List<navxmlsettingsXparams>() : xmlsettings.xparams.ToList();
                xparams = lst.FirstOrDefault(x => x.name == name);
                lst.Remove(xparams);
                xmlsettings.xparams = lst.ToArray();
            }
            makeparamnames();
        }
        /// <summary>
        /// Overwrites the value of an existing key or appends a new entry. If no set has this name,
        /// the call does nothing. It throws if xmlsettings.xparams is null.
        /// </summary>
        public void AddParam(string name, string Key, string Value)
        {
            var xparams = xmlsettings.xparams.FirstOrDefault(x => x.name == name);
            if (xparams != null)
            {
                if (xparams.add == null)
                {
                    var lst = new List<navxmlsettingsXparamsAdd>();
                    xparams.add = lst.ToArray();
                }
                var adds = xparams.add.FirstOrDefault(x => x.key == Key);
                if (adds != null)
                {
                    adds.value = Value;
                }
                else
                {
                    adds = new navxmlsettingsXparamsAdd();
                    adds.key = Key;
                    adds.value = Value;
                    var lst = xparams.add.ToList();
                    lst.Add(adds);
                    xparams.add = lst.ToArray();
                }
            }
        }
        /// <summary>
        /// Writes empty values for the base key, for one key per devs item (the base key followed
        /// by devrovnev), and for each key of both dictionaries. Keys that already exist are
        /// overwritten with empty strings.
        /// </summary>
        public void SetAllEmptyParams(string name)
        {
            AddParam(name, "ESgMsHRCe", string.Empty);
            foreach (var dev in devs) AddParam(name, "ESgMsHRCe" + dev.devrovnev, string.Empty);
            foreach (var pkk in penztarakks) AddParam(name, pkk.Key, string.Empty);
            foreach (var vkk in vevoakks) AddParam(name, vkk.Key, string.Empty);
        }
        /// <summary>
        /// Returns an empty string if reading the writer's text throws.
        /// </summary>
        public string Serialise()
        {
            string tmp = string.Empty;
            XmlSerializer xmlYaml = new XmlSerializer(typeof(navxmlsettings));
            using (StringWriterUtf8 sw = new StringWriterUtf8())
            {
                using (XmlWriter writer = XmlWriter.Create(sw))
                {
                    xmlYaml.Serialize(writer, xmlsettings);
                    try
                    {
                        tmp = sw.ToString();
                    }
                    catch { }
                }
            }
            return tmp;
        }
        /// <summary>
        /// Returns a new list, so adding to or removing from it does not change the set, but
        /// changing its entries does.
        /// </summary>
        public List<navxmlsettingsXparamsAdd> GetparamsByName(string name)
        { 
            var xparams = xmlsettings.xparams.FirstOrDefault(x => x.name == name);
            if (xparams == null || xparams.add == null) return new List<navxmlsettingsXparamsAdd>();
            return xparams.add.ToList();
        }
        /// <summary>
        /// Reading also writes: a missing key is added to the set with DefValue, so a later
        /// Serialise stores it. Returns DefValue when the set or the key is missing. An existing
        /// key returns its stored value, even if that value is empty.
        /// </summary>
        public string Getvalue(string name, string Key, string DefValue)
        {
            var xparams = xmlsettings.xparams.FirstOrDefault(x => x.name == name);
            if (xparams != null)
            {
                if (xparams.add == null)
                {
                    var lst = new List<navxmlsettingsXparamsAdd>();
                    xparams.add = lst.ToArray();
                }
                var adds = xparams.add.FirstOrDefault(x => x.key == Key);
                if (adds != null)
                {
                    return adds.value;
                }
                else
                {
                    adds = new navxmlsettingsXparamsAdd();
                    adds.key = Key;
                    adds.value = DefValue;
                    var lst = xparams.add.ToList();
                    lst.Add(adds);
                    xparams.add = lst.ToArray();
                }
            }
            return DefValue;
        }
    }
}
