/*
 * Stores key/value settings as Parameter elements, each with key and value attributes, under a
 * Parameterek root. The parameterless constructor writes a default settings file under the local
 * application data folder, and creates its folders, only when that file is missing. The
 * Munkaallomas_ methods then reload that file on every call and write it back after changing it.
 * The string constructor instead parses caller-supplied XML into the param field, which ParamModi
 * and Paramread edit in memory and GetParamString turns back into text. The two groups share no
 * data: the file methods never touch param, and the in-memory methods never touch the file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet.tools
{
    class xml_parameterek
    {
        /// <summary>
        /// Paths are joined by plain concatenation, and mxml starts with a backslash. So mxml_path
        /// + mxml gives, for example, &lt;LocalApplicationData&gt;\veltavel\munkaallomas.xml.
        /// </summary>
        private string mxml, mxml_path, pdf_path, excel_path, save_path, biz_path;


        /// <summary>
        /// Only the string constructor fills this field. After the parameterless constructor it
        /// stays null, so ParamModi, Paramread and GetParamString throw NullReferenceException
        /// there.
        /// </summary>
        private XElement param = null;

        public xml_parameterek()
        {
            mxml = "\\munkaallomas.xml";
            mxml_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel";
            pdf_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel\\PDF";
            excel_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel\\EXCEL";
            save_path = "c:\\veltavel";
            biz_path = prgvar.AbsPath() + "\\bizonylatexcel";

            param = null;

            // Defaults are written only when the file is absent. An existing file is left as it is
            // even if it lacks some of these keys, and the two-argument Munkaallomas_Paramread can
            // add such keys later.
            if (!File.Exists(mxml_path + mxml))
            {

                XDocument xdelem = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new object[]
                {
                    new XElement("Parameterek",
                        new XElement("Parameter",
                            new XAttribute("key", "PDFERINAME"),
                            new XAttribute("value", "Adobe PDF")
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "PRINTEREDIT"),
                            new XAttribute("value", "0")
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "PDFMAPPA"),
                            new XAttribute("value", pdf_path)
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "KONSMAPPA"),
                            new XAttribute("value", biz_path)
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "EXCELMENTESEDIG"),
                            new XAttribute("value", excel_path)
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "SAVEMAPPA"),
                            new XAttribute("value", save_path)
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "calcaxis"),
                            new XAttribute("value", "ABTHOFDC")
                        ),
                        new XElement("Parameter",
                            new XAttribute("key", "calctype"),
                            new XAttribute("value", "HOFDCTAXD")
                        )
                )});
                // The folders are created before Save, which cannot write the file unless
                // mxml_path exists. The other folders are made so that the default paths stored in
                // the file name existing directories.
                if (!Directory.Exists(mxml_path)) Directory.CreateDirectory(mxml_path);
                if (!Directory.Exists(pdf_path)) Directory.CreateDirectory(pdf_path);
                if (!Directory.Exists(biz_path)) Directory.CreateDirectory(biz_path);
                if (!Directory.Exists(excel_path)) Directory.CreateDirectory(excel_path);
                if (!Directory.Exists(save_path)) Directory.CreateDirectory(save_path);
                xdelem.Save(mxml_path + mxml);
            }
        }

        /// <summary>
        /// The file is reloaded on every call. If several elements share the key, the loop keeps
        /// the last one's value. A missing key returns an empty string, and the element added for
        /// it stays in the local tree, which is not saved.
        /// </summary>
        public string Munkaallomas_Paramread(string key)
        {
            string result = string.Empty;
            XElement root1 = XElement.Load(mxml_path + mxml);
            // A Parameter element without a key attribute makes .Value throw
            // NullReferenceException once the query is enumerated by Count. This method does not
            // catch it.
            IEnumerable<XElement> childList1 = from el in root1.Elements("Parameter")
                                               where el.Attribute("key").Value == key
                                               select el;
            if (childList1.Count() > 0)
            {
                foreach (XElement cs1 in childList1)
                {
                    result = cs1.Attribute("value").Value;
                }
            }
            else
            {
                var pid = new XElement("Parameter",
                    new XAttribute("key", key),
                    new XAttribute("value", "")
                );
                root1.Add(pid);
            }
            return result;
        }

        /// <summary>
        /// A missing key is appended with DefValue, the file is saved, and DefValue is returned.
        /// For example, with key "X" absent and DefValue "5", the file gains &lt;Parameter key="X"
        /// value="5" /&gt; and "5" comes back. An existing key returns its stored value, even an
        /// empty one, and DefValue is ignored.
        /// </summary>
        public string Munkaallomas_Paramread(string key, string DefValue)
        {
            string result = string.Empty;
            XElement root1 = XElement.Load(mxml_path + mxml);
            IEnumerable<XElement> childList1 = from el in root1.Elements("Parameter")
                                               where el.Attribute("key").Value == key
                                               select el;
            if (childList1.Count() > 0)
            {
                foreach (XElement cs1 in childList1)
                {
                    result = cs1.Attribute("value").Value;
                }
            }
            else
            {
                var pid = new XElement("Parameter",
                    new XAttribute("key", key),
                    new XAttribute("value", DefValue)
                );
                root1.Add(pid);
                result = DefValue;
                root1.Save(mxml_path + mxml);
            }
            return result;
        }

        /// <summary>
        /// Every element with this key gets the new value, or a new element is appended if none
        /// exists; then the whole file is saved. Any exception, whether from loading, a keyless
        /// element or saving, is swallowed and reported as false.
        /// </summary>
        public bool Munkaallomas_ParamModi(string key, string value)
        {
            try
            {
                XElement root1 = XElement.Load(mxml_path + mxml);
                IEnumerable<XElement> childList1 = from el in root1.Elements("Parameter")
                                                   where el.Attribute("key").Value == key
                                                   select el;
                if (childList1.Count() > 0)
                {
                    foreach (XElement cs1 in childList1)
                    {
                        cs1.Attribute("value").Value = value;
                    }
                }
                else
                {
                    var pid = new XElement("Parameter",
                        new XAttribute("key", key),
                        new XAttribute("value", value)
                    );
                    root1.Add(pid);
                }
                root1.Save(mxml_path + mxml);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// All entries are applied to one loaded tree, and the file is saved once at the end. If
        /// any entry throws, for instance a null value whose ToString fails, false is returned
        /// before Save and the file is left unchanged. Keys and values are compared and stored
        /// through ToString.
        /// </summary>
        public bool Munkaallomas_ParamModi(Hashtable sets)
        {
            try
            {
                XElement root1 = XElement.Load(mxml_path + mxml);

                foreach (DictionaryEntry item in sets)
                {
                    IEnumerable<XElement> childList1 = from el in root1.Elements("Parameter")
                                                       where el.Attribute("key").Value == item.Key.ToString()
                                                       select el;
                    if (childList1.Count() > 0)
                    {
                        foreach (XElement cs1 in childList1)
                        {
                            cs1.Attribute("value").Value = item.Value.ToString();
                        }
                    }
                    else
                    {
                        var pid = new XElement("Parameter",
                            new XAttribute("key", item.Key.ToString()),
                            new XAttribute("value", item.Value.ToString())
                        );
                        root1.Add(pid);
                    }
                }
                root1.Save(mxml_path + mxml);
                return true;
            }
            catch
            {
                return false;
            }
        }


        //változóba töltve
        public xml_parameterek(string parxml)
        {
            // The path fields are set as in the other constructor, but no file or folder is read
            // or created here. The Munkaallomas_ methods on this instance still use the file.
            mxml = "\\munkaallomas.xml";
            mxml_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel";
            pdf_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel\\PDF";
            excel_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\veltavel\\EXCEL";
            save_path = "c:\\veltavel";
            biz_path = prgvar.AbsPath() + "\\bizonylatexcel";

            param = null;

            // parxml must be well-formed XML whose root holds the Parameter elements, or
            // XElement.Load throws XmlException. A null parxml makes StringReader throw
            // ArgumentNullException.
            StringReader sr = new StringReader(parxml);
            XmlTextReader xtr = new XmlTextReader(sr);
            // With no resolver, external DTDs or entities that parxml refers to are not fetched.
            xtr.XmlResolver = null;
            param = XElement.Load(xtr);
        }

        /// <summary>
        /// Uses the same matching rules as the Hashtable form of Munkaallomas_ParamModi, but edits
        /// param with nothing saved. Entries applied before an exception stay in param even though
        /// false is returned.
        /// </summary>
        public bool ParamModi(Hashtable sets)
        {
            try
            {

                foreach (DictionaryEntry item in sets)
                {
                    IEnumerable<XElement> childList1 = from el in param.Elements("Parameter")
                                                       where el.Attribute("key").Value == item.Key.ToString()
                                                       select el;
                    if (childList1.Count() > 0)
                    {
                        foreach (XElement cs1 in childList1)
                        {
                            cs1.Attribute("value").Value = item.Value.ToString();
                        }
                    }
                    else
                    {
                        var pid = new XElement("Parameter",
                            new XAttribute("key", item.Key.ToString()),
                            new XAttribute("value", item.Value.ToString())
                        );
                        param.Add(pid);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// A missing key is added to param with DefValue, so a later GetParamString output contains
        /// it. If several elements share the key, the last match's value is returned.
        /// </summary>
        public string Paramread(string key, string DefValue)
        {
            string result = string.Empty;
            IEnumerable<XElement> childList1 = from el in param.Elements("Parameter")
                                               where el.Attribute("key").Value == key
                                               select el;
            if (childList1.Count() > 0)
            {
                foreach (XElement cs1 in childList1)
                {
                    result = cs1.Attribute("value").Value;
                }
            }
            else
            {
                var pid = new XElement("Parameter",
                    new XAttribute("key", key),
                    new XAttribute("value", DefValue)
                );
                param.Add(pid);
                result = DefValue;
            }
            return result;
        }

        /// <summary>
        /// Serializes param in its current state, including elements added by ParamModi and
        /// Paramread.
        /// </summary>
        public string GetParamString()
        {
            return param.ToString();
        }
    }
}
