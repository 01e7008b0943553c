/*
 * Deletes stored form data, returns a fixed list of function names, queries postings that have an
 * afagyujt value, and converts a caret-tagged text export into an XML file. Each delete method
 * opens its own entity context, and BevallasTorol wraps its three table deletions in one
 * transaction. AnyFileConvert reads the input line by line and uses Editoken to classify each line
 * and EdiValue or EdiValues to take its payload. It builds the XML in memory: ksh, itt and rpt
 * lines become root attributes, sja lines open adatok elements, and data lines fill the most
 * recent one. The document is saved only after every line has been processed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Data.OleDb;
using System.Linq.Expressions;
using System.IO;
using static System.Text.Encoding;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Apéh és Áel állomány törlése
        /// </summary>
        /// <param name="id">
        /// nyomtatvány azonosítója
        /// </param>
        
        public bool Apeh_ael_del(int id)
        {
            // Any exception from the query, removal or save returns false. An id with no matching
            // rows saves nothing and still returns true.
            try
            {
                using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    var trdel = _wkdc.apeh_ael.Where(c => c.azon == id);
                    foreach (apeh_ael item in trdel)
                    {
                        _wkdc.apeh_ael.Remove(item);
                    }
                    // One SaveChanges after the loop sends all removals together, so EF's own
                    // transaction either deletes every row of this id or none of them.
                    _wkdc.SaveChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Nyomtatvány bevallás törlése
        /// </summary>
        /// <param name="nynev">
        /// Nyomtatványnév
        /// </param>
        public bool BevallasTorol(string nynev)
        {
            // The connection is opened by hand so that the explicit transaction below spans the
            // deletes from all three tables. The finally block closes it again whether the method
            // succeeds or fails.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction myDbTransaction = null;
            try
            {
                _wkdc.Database.Connection.Open();
                myDbTransaction = _wkdc.Database.BeginTransaction();
                // Rows of apeh_ael, apeh_nyo and apeh_nyt that share the nyomtip_azon are all
                // removed. With the commit after SaveChanges, either every table loses the form
                // or, after a rollback, none does.
                var trdel1 = _wkdc.apeh_ael.Where(c => c.nyomtip_azon == nynev);
                foreach (apeh_ael item in trdel1)
                {
                    _wkdc.apeh_ael.Remove(item);
                }

                var trdel2 = _wkdc.apeh_nyo.Where(c => c.nyomtip_azon == nynev);
                foreach (apeh_nyo item in trdel2)
                {
                    _wkdc.apeh_nyo.Remove(item);
                }

                var trdel3 = _wkdc.apeh_nyt.Where(c => c.nyomtip_azon == nynev);
                foreach (apeh_nyt item in trdel3)
                {
                    _wkdc.apeh_nyt.Remove(item);
                }
                _wkdc.SaveChanges();
                myDbTransaction.Commit();
                return true;
            }
            catch
            {
                // The transaction is still null when opening the connection or starting the
                // transaction threw, so there is then nothing to roll back.
                if (myDbTransaction != null) myDbTransaction.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }


        /// <summary>
        /// Függvények listájának lekérése
        /// </summary>
        /// <returns>
        /// Sorok listája
        /// </returns>
        public List<Fuggvenyek> GetAllFuggvenyek()
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // calls. It holds these ten valt_nev/valt_label pairs in this order.
            List<Fuggvenyek> li = new List<Fuggvenyek>();

            li.Add(new Fuggvenyek { valt_nev = "BEVALLadott", valt_label = "Szemjuttatás esetén bevallási kötelezettség érinti" });
            li.Add(new Fuggvenyek { valt_nev = "ALLAPOTDAT", valt_label = "A adatlap adatváltozást tartalmaz" });
            li.Add(new Fuggvenyek { valt_nev = "ADOPASZT", valt_label = "Adópasszív állapot" });
            li.Add(new Fuggvenyek { valt_nev = "ALANYIADOG", valt_label = "Alanyi adózó" });
            li.Add(new Fuggvenyek { valt_nev = "ITTHONFOGL", valt_label = "Itthon foglalkoztató" });
            li.Add(new Fuggvenyek { valt_nev = "KEDVADLETELJ", valt_label = "A kedvezmények levonása után" });
            li.Add(new Fuggvenyek { valt_nev = "OSSZESEN", valt_label = "Bevallott jövedelem" });
            li.Add(new Fuggvenyek { valt_nev = "KIVADENELKUL", valt_label = "Kiváltott adókedvezmény nélkül" });
            li.Add(new Fuggvenyek { valt_nev = "FIZETAFAITOSSZ", valt_label = "Fizetendő ÁFA összesen" });
            li.Add(new Fuggvenyek { valt_nev = "TOKEFIZETEND", valt_label = "Fizetendő jövedelemadó" });

            return li;
        }

        
        /// <summary>
        /// ÁFA gyújtőkódú könyvelések lekérése
        /// </summary>
        /// <param name="_wkdc">
        /// Local DB kontextus
        /// </param>
        /// <param name="dfrom">
        /// Dátumtól
        /// </param>
        /// <param name="dto">
        /// Dátumig
        /// </param>
        public List<kontirsav> GetAllAfagyujtossorok(kontirdataEntities _wkdc, DateTime dfrom, DateTime dto)
        {
            // Both date bounds are inclusive, rows without an afagyujt value are skipped, and only
            // valos == 1 rows are returned. ToList runs the query at once on the caller's context,
            // which stays owned by the caller.
            return _wkdc.kontirsav.Where(c =>
                dfrom <= c.afadat
             && c.afadat <= dto
             && c.afagyujt != null
             && c.valos == 1).ToList();
        }

        /// <summary>
        /// EDI sor azonosítójának kinyerése
        /// </summary>
        /// <param name="s0">stringként
        /// </param>
        /// <returns>
        /// Visszatérési érték: stringként
        /// </returns>
        private string Editoken(string s0)
        {
            // Lines that are empty or do not start with a caret yield an empty token, so they
            // match none of the tags tested in AnyFileConvert.
            string en = string.Empty;
            if (!string.IsNullOrEmpty(s0))
            {
                if (s0[0] == '^')
                {
                    // The token is at most the nine characters after the caret, lowercased and
                    // trimmed. For "^sja      abc" it is "sja", and for the short line "^data" it
                    // is "data".
                    return s0.Substring(1, Math.Min(9, s0.Length - 1)).ToLower().Trim();
                }
            }
            return en;
        }

        private string EdiValue(string s0)
        {
            string en = string.Empty;
            if (!string.IsNullOrEmpty(s0))
            {
                // The payload starts at index 10, after the caret and the nine-character token
                // field, and a line of ten characters or fewer returns empty. For "^sja      abc"
                // the result is "abc".
                if (s0[0] == '^' && s0.Length > 10)
                {
                    return s0.Substring(10).Trim();
                }
            }
            return en;
        }
        
        private string[] EdiValues(string s0)
        {
            // An empty payload still splits into one empty element, so a data line without values
            // yields one column.
            return EdiValue(s0).Split('|');
        }

        public bool AnyFileConvert(string filename)
        {
            // The output file sits next to the input with .xml appended to the full name, so
            // "exp.txt" becomes "exp.txt.xml".
            string targetxml = $@"{filename}.xml";

            // xmLtags and nodeval carry state from the latest sja line to the data lines that
            // follow it. nodenev keeps the latest rpt value for the U_NAV labels.
            List<string> xmLtags = null;
            List<System.Xml.XmlNode> nodelist = new List<System.Xml.XmlNode>();
            string nodeval = string.Empty;
            string nodenev = string.Empty;
            try
            {
                
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                System.Xml.XmlNode decl = doc.CreateXmlDeclaration("1.0", null, null);
                doc.AppendChild(decl);

                // All lines are read at once in code page 1250.
                var value = File.ReadAllLines(filename, System.Text.Encoding.GetEncoding(1250));
                using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    var root = doc.CreateElement("all");
                    foreach (string item in value)
                    {
                        // A repeated ksh, itt or rpt line replaces the root attribute of the same
                        // name, because XmlAttributeCollection.Append removes an existing
                        // attribute with that name.
                        if (Editoken(item) == "ksh")
                        {
                            System.Xml.XmlAttribute ksh = doc.CreateAttribute("ksh");
                            ksh.Value = EdiValue(item);
                            root.Attributes.Append(ksh);
                        }

                        if (Editoken(item) == "itt")
                        {
                            System.Xml.XmlAttribute ITT = doc.CreateAttribute("itt");
                            ITT.Value = EdiValue(item);
                            root.Attributes.Append(ITT);
                        }
                        // Besides becoming a root attribute, the rpt value is kept as the suffix
                        // for labels in U_NAV blocks.
                        if (Editoken(item) == "rpt")
                        {
                            System.Xml.XmlAttribute RPT = doc.CreateAttribute("rpt");
                            RPT.Value = EdiValue(item);
                            nodenev = RPT.Value;
                            root.Attributes.Append(RPT);
                        }

                        if (Editoken(item) == "sja")
                        {
                            // Each sja line starts a new adatok element, which is collected in
                            // nodelist and attached to the root only after the loop.
                            System.Xml.XmlNode SJA = doc.CreateElement("adatok");
                            nodeval = EdiValue(item);
                            
                            // Any value other than tomeges, in any casing, becomes a column name:
                            // "A12" gives "rpa12". The query then returns the xmltag_id of
                            // kepzes_bt_rogz rows marked 'i' in that column, ordered by
                            // kepzes_bt_sorszam, as labels for the following data lines.
                            if (nodeval.ToLower() != "tomeges")
                            {
                                nodeval = "rp" + nodeval.ToLower();

                                // The column name is spliced into the SQL text, so any character
                                // other than a letter, digit or underscore ends the conversion
                                // with false and no file is written.
                                if (!nodeval.All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
                                    return false;

                                xmLtags = _wkdc
                                    .Database
                                    .SqlQuery<string>($"SELECT xmltag_id FROM kepzes_bt_rogz WHERE {nodeval}='i' ORDER BY kepzes_bt_sorszam").ToList();
                            }
                            else
                            {
                                // U_NAV blocks use the fixed labels in the data branch instead of
                                // tags read from the database.
                                nodeval = "U_NAV";
                            }


                            System.Xml.XmlAttribute SJAtartalom = doc.CreateAttribute("ksh");
                            SJAtartalom.Value = nodeval;

                            SJA.Attributes.Append(SJAtartalom);
                            nodelist.Add(SJA);
                        }
                        if (Editoken(item) == "data")
                        {
                            // Last throws when no sja line came before, and the catch turns this
                            // into false, so data lines are only valid after an sja line.
                            System.Xml.XmlNode lastitem = nodelist.Last();

                            var adatok = EdiValues(item);
                            System.Xml.XmlNode adatoksub = doc.CreateElement("DATA");

                            // Data values become items only once labels have been loaded or the
                            // current block is U_NAV.
                            if (lastitem != null && (xmLtags != null || nodeval == "U_NAV"))
                            {
                                if (nodeval != "U_NAV")
                                {
                                    for (int i = 0; i < xmLtags.Count(); i++)
                                    {
                                        // Items are written only when there are at least as many
                                        // values as labels. With 3 labels and 5 values, the first
                                        // 3 values are used and the rest are dropped; with 4
                                        // labels and 3 values, the DATA element stays empty.
                                        if (xmLtags.Count() <= adatok.Count())
                                        {
                                        System.Xml.XmlNode itemsub = doc.CreateElement("item");
                                        System.Xml.XmlAttribute xmltag = doc.CreateAttribute("label");
                                        xmltag.Value = xmLtags[i];
                                        itemsub.Attributes.Append(xmltag);
                                        itemsub.InnerText = adatok[i];
                                        // For this one label and value pair, the text is replaced
                                        // by a fixed value before the item is appended.
                                        if (xmLtags[i] == "<ipar_azon_t" && adatok[i] == "70.10.30-08")
                                          itemsub.InnerText = "70.10.30-09";
                                        adatoksub.AppendChild(itemsub);
                                        }
                                    }

                                }
                                else
                                {
                                    for (int i = 0; i < adatok.Count(); i++)
                                    {
                                        System.Xml.XmlNode itemsub = doc.CreateElement("item");
                                        System.Xml.XmlAttribute xmltag = doc.CreateAttribute("label");
                                        // The first eight columns get fixed label names with the
                                        // rpt value appended, so "sorszam" with rpt "X1" gives
                                        // "sorszamX1". Any further column keeps an empty label.
                                        switch (i)
                                        {
                                            case 0:
                                                xmltag.Value = "id_1XX" + nodenev;
                                                break;
                                            case 1:
                                                xmltag.Value = "sorszam" + nodenev;
                                                break;
                                            case 2:
                                                xmltag.Value = "adatnev" + nodenev;
                                                break;
                                            case 3:
                                                xmltag.Value = "kepadat" + nodenev;
                                                break;
                                            case 4:
                                                xmltag.Value = "fieldtag" + nodenev;
                                                break;
                                            case 5:
                                                xmltag.Value = "rogzadat" + nodenev;
                                                break;
                                            case 6:
                                                xmltag.Value = "rogzadat2" + nodenev;
                                                break;
                                            case 7:
                                                xmltag.Value = "valtfugg" + nodenev;
                                                break;
                                        }
                                        itemsub.Attributes.Append(xmltag);
                                        itemsub.InnerText = adatok[i];
                                        adatoksub.AppendChild(itemsub);
                                    }
                                }
                                lastitem.AppendChild(adatoksub);
                            }
                        }
                    }

                    // The adatok elements are attached in the order of their sja lines, once the
                    // header attributes have all been collected.
                    foreach (System.Xml.XmlNode item in nodelist)
                    {
                        root.AppendChild(item);
                    }
                    doc.AppendChild(root);
                }
                // Save runs after the context is disposed. An exception here, as anywhere above,
                // returns false.
                doc.Save(targetxml);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
