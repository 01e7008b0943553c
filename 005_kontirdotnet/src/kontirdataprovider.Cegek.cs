/*
 * Manages the company (ceg) entries kept as XML beside the program: reading, adding, modifying and
 * deleting them, with registration-key decoding through cbar.regread that sets licence limits.
 * Company connection strings are built from their parts and split back into them, and a company
 * database can be created with an init script. It also stores base64-encoded admin credentials and
 * reads period parameter sheets. Adding and modifying rebuild the connection string and run
 * Regread before anything is saved, so a rejected key leaves the file unchanged. Most methods
 * catch every exception and report it through a bool result or a message field.
 */
using System;
using System.Data.Entity;
using System.Linq;
using kontirdotnet;
using KifejezesKiertekeloLib;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Schema;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Clears biztkod and generalva for user uid and saves through the shared wkdc context. It
        /// returns true even when no user matches, and returns false on any exception.
        /// </summary>
        public bool UserbiztkodDel(int uid)
        {
            try
            {
                var l = from c in wkdc.kruser where c.kruserid == uid select c;

                foreach (kruser c in l)
                {
                    c.biztkod = null;
                    c.generalva = null;
                }

                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Splits the connection string on ';' and then on '='. Keys must match exactly, including
        /// case and spaces, and both "User Id" and "User ID" are accepted. IntegratedSecurity is
        /// reset to false first, so it ends up true only when the value upper-cases to "TRUE":
        /// "Integrated Security=true" gives true and "=SSPI" gives false.
        /// </summary>
        public void Connectionstringszetszed(ref CegadatokXmlbol cg)
        {
            string[] tr = cg.connectionString.Split(';');

            cg.IntegratedSecurity = false;

            foreach (string s1 in tr)
            {
                if (!String.IsNullOrEmpty(s1))
                {
                    string[] st = s1.Split('=');

                    if (st.Length > 1)
                    {
                        if (st[0] == "Data Source") cg.sqlserver = st[1];
                        if (st[0] == "Initial Catalog") cg.catalog = st[1];
                        if (st[0] == "User Id" || st[0] == "User ID") cg.userid = st[1];
                        if (st[0] == "Password") cg.paswword = st[1];
                        if (st[0] == "Integrated Security")
                        {
                            cg.IntegratedSecurity = st[1].ToUpper() == "TRUE";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ceg element whose id attribute equals id from the file at
        /// prgvar.naplocegekxmlfile. An empty id, a missing file or no match returns a freshly
        /// constructed object. A missing attribute other than lik throws, and the exception message
        /// ends up in Regcegnev.
        /// </summary>
        public CegadatokXmlbol CegnevRead_spin(string id)
        {
            CegadatokXmlbol result = new CegadatokXmlbol();
            try
            {
                if (!string.IsNullOrEmpty(id))
                {
                    string fn = prgvar.AbsPath() + prgvar.naplocegekxmlfile;
                    XmlDocument doc = new XmlDocument();

                    if (System.IO.File.Exists(fn))
                    {

                        doc.Load(fn);
                        XmlNode no = doc.SelectSingleNode("/ceglista/ceg[@id=" + id + "]");

                        if (no != null)
                        {

                            result.id = Convert.ToInt32(no.Attributes["id"].InnerText);
                            result.name = no.Attributes["name"].InnerText;
                            result.connectionString = no.Attributes["connstr"].InnerText;
                            result.pin = no.Attributes["pin"].InnerText;
                            result.regkey = no.Attributes["reg"].InnerText;
                            result.seq = Convert.ToInt32(no.Attributes["seq"].InnerText);
                            result.spin = no.Attributes["spin"].InnerText;
                            result.Cegdir = no.Attributes["dir"].InnerText;

                            if (no.Attributes["lik"] != null) result.licenszkod = Convert.ToInt32(no.Attributes["lik"].InnerText);

                            string regerr = string.Empty;
                            // When the registration key does not decode, Regcegnev is set to an
                            // error text and spin is cleared. The entry is still returned with its
                            // connection parts and IPs filled in.
                            bool regok = Regread(ref result, ref regerr);

                            if (!regok)
                            {
                                result.Regcegnev = "Hibás regisztrációs kód";
                                result.spin = string.Empty;
                            }



                            Connectionstringszetszed(ref result);

                            XmlNodeList nodeList;

                            // Each ip child element adds its text to result.ips, in document
                            // order.
                            nodeList = no.SelectNodes("ip");

                            if (nodeList != null)
                            {
                                foreach (XmlNode nx in nodeList)
                                {
                                    result.ips.Add(nx.InnerText);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Regcegnev = ex.Message;
            }


            return result;
        }

        /// <summary>
        /// Reads the admin user name and password from the /AA/aat text, stored as two base64 parts
        /// separated by ';'. Any exception, such as text with fewer than two parts, leaves both
        /// fields empty.
        /// </summary>
        public AdminAuth AdminAuthRead()
        {
            AdminAuth result = new AdminAuth();
            try
            {

                string fn = prgvar.AbsPath() + "EKASZservices.xml";
                XmlDocument doc = new XmlDocument();

                if (System.IO.File.Exists(fn))
                {

                    doc.Load(fn);
                    XmlNode no = doc.SelectSingleNode("/AA/aat");

                    if (no != null)
                    {
                        string[] tr = no.InnerText.Split(';');
                        result.usernev = strproc.Base64Decode(tr[0]);
                        result.password = strproc.Base64Decode(tr[1]);
                    }
                }
            }
            catch
            {
                result.usernev = String.Empty;
                result.password = String.Empty;
            }


            return result;
        }


        /// <summary>
        /// Writes the credentials back in the same base64;base64 form. The file is saved whenever
        /// it exists, but true is returned only when the /AA/aat node was found.
        /// </summary>
        public bool AdminAuthWrite(AdminAuth cg)
        {
            bool result = false;
            try
            {

                string fn = prgvar.AbsPath() + "EKASZservices.xml";
                XmlDocument doc = new XmlDocument();

                if (System.IO.File.Exists(fn))
                {
                    doc.Load(fn);

                    XmlNode no = doc.SelectSingleNode("/AA/aat");
                    if (no != null)
                    {

                        no.InnerText =
                            strproc.Base64Encode(cg.usernev) + ';' + strproc.Base64Encode(cg.password);
                        result = true;
                    }


                    doc.Save(fn);
                }
            }
            catch
            {
                result = false;
            }


            return result;
        }





        /// <summary>
        /// Returns one more than the highest ceg id in the file: ids 1, 3 and 7 give 8, and a
        /// missing file or an empty list gives 1. Exceptions are not caught here, so they reach the
        /// caller.
        /// </summary>
        public int Getmaxcegsrsz()
        {
            int maxnap = 0;

            string fn = prgvar.AbsPath() + "EKASZservices.xml";
            XmlDocument doc = new XmlDocument();

            if (System.IO.File.Exists(fn))
            {
                doc.Load(fn);

                XmlNodeList nodeList;

                nodeList = doc.SelectNodes("/ceglista/ceg");

                foreach (XmlNode n in nodeList)
                {

                    if (Convert.ToInt32(n.Attributes["id"].InnerText) > maxnap) maxnap = Convert.ToInt32(n.Attributes["id"].InnerText);
                }
            }

            return maxnap + 1;
        }

        /// <summary>
        /// With integrated security the string carries no credentials. Otherwise it uses a SQL
        /// login and turns pooling off.
        /// </summary>
        public string ConnStringCreate(CegadatokXmlbol cg)
        {
            string cns = string.Empty;
            if (cg.IntegratedSecurity)
                cns = "Data Source=" + cg.sqlserver + ";Initial Catalog=" + cg.catalog
                        + ";Integrated Security=True";
            else
                cns =
                    "Data Source=" + cg.sqlserver + ";Initial Catalog=" + cg.catalog
                    + ";Persist Security Info=True;User ID=" + cg.userid
                    + ";Password=" + cg.paswword + ";Pooling=False";

            return cns;
        }

        /// <summary>
        /// Builds the same connection string as the overload above, from a cegadat's properties.
        /// </summary>
        public string ConnStringCreate(cegadat cg)
        {
            string cns = string.Empty;
            if (cg.IntegratedSecurity)
                cns = "Data Source=" + cg.Sqlserver + ";Initial Catalog=" + cg.Catalog
                        + ";Integrated Security=True";
            else
                cns =
                    "Data Source=" + cg.Sqlserver + ";Initial Catalog=" + cg.Catalog
                    + ";Persist Security Info=True;User ID=" + cg.Userid
                    + ";Password=" + cg.Paswword + ";Pooling=False";

            return cns;
        }

        /// <summary>
        /// First connects to master with the company's server and credentials and creates the
        /// database if no database of that name exists. Then it runs the init script against the
        /// new database through an SMO server connection.
        /// </summary>
        public bool Cegdatabasenew(ref string err, CegadatokXmlbol cg)
        {
            try
            {
                CegadatokXmlbol csm = new CegadatokXmlbol();

                csm.sqlserver = cg.sqlserver;
                csm.catalog = "master";
                csm.IntegratedSecurity = cg.IntegratedSecurity;
                csm.userid = cg.userid;
                csm.paswword = cg.paswword;
                string mastercn = ConnStringCreate(csm);

                string sql_c = string.Empty;

                using (System.Data.SqlClient.SqlConnection sqlconn = new System.Data.SqlClient.SqlConnection(mastercn))
                {
                    sqlconn.Open();
                    // The existence check passes the name as the @dbname parameter. The CREATE
                    // statement cannot take a parameter for the name, so the name is bracketed and
                    // any ']' is doubled.
                    sql_c = "if not exists (SELECT * FROM sysdatabases WHERE name = @dbname) "
                        + "CREATE Database [" + (cg.catalog ?? string.Empty).Replace("]", "]]") + "]";

                    var sqlCommand = new System.Data.SqlClient.SqlCommand(sql_c, sqlconn);
                    sqlCommand.Parameters.AddWithValue("@dbname", (object)cg.catalog ?? DBNull.Value);
                    int retval = sqlCommand.ExecuteNonQuery();
                    sqlconn.Close();
                }

                string fn = prgvar.AbsPath() + "EKACreateInitDB.sql";

                if (System.IO.File.Exists(fn))
                {
                    // The init script text is loaded through strproc.File2Base64String. When the
                    // file is missing, sql_c still holds the statement from the master step.
                    sql_c = strproc.File2Base64String(fn, true);
                }

                string cns = ConnStringCreate(cg);
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(cns);
                Microsoft.SqlServer.Management.Smo.Server server =
                new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(conn));
                server.ConnectionContext.ExecuteNonQuery(sql_c);
                server.ConnectionContext.Disconnect();

                return true;
            }
            catch (Exception exa)
            {
                // Any failure returns false with the exception message, and single quotes in the
                // message are replaced by spaces.
                err = exa.Message;
                err = err.Replace('\'', ' ');
                return false;
            }
        }

        /// <summary>
        /// Decodes cg.regkey with prgvar.REGKOD[0] and accepts it only when the decoded program
        /// code equals prgvar.REGPRGKOD[0]. A rejected key returns false with err set to Reg_dir.
        /// An empty key returns false and leaves err unchanged. joaregisztracio is reset first, so
        /// it is true only after a successful decode.
        /// </summary>
        public bool Regread(ref CegadatokXmlbol cg, ref string err)
        {
            bool result = true;
            try
            {
                cg.joaregisztracio = false;
                if (cg.regkey != string.Empty)
                {
                    cbar.regread rr = new cbar.regread();
                    rr.regread_string(cg.regkey, prgvar.REGKOD[0]);
                    if (rr.Reg_pkod == prgvar.REGPRGKOD[0])
                    {
                        cg.Regcegnev = rr.Reg_ceg;
                        // regev is the year field counted from 1980. A value above 10 means a
                        // non-Junior licence, and 10 is taken off to get the tier. Example: Reg_ev
                        // 1993 gives regev 13, which gives Junior false and tier 3, so
                        // maxbizonylat is 1000. Tier 7 gives 1, and any tier outside 1 to 7 leaves
                        // maxbizonylat unchanged.
                        cg.regev = rr.Reg_ev - 1980;
                        cg.regprgkod = rr.Reg_pkod;
                        cg.regver = rr.Reg_ver;
                        cg.joaregisztracio = true;

                        // rentsoft and eszamlaelerheto come from strproc.Eleme_e matching Reg_ver
                        // against 255 and 254, and against 254 and 253.
                        cg.rentsoft = strproc.Eleme_e(rr.Reg_ver, 255, 254);
                        cg.eszamlaelerheto = strproc.Eleme_e(rr.Reg_ver, 254, 253);

                        short MAXUGYFEL = Convert.ToInt16(cg.regev);

                        cg.Junior = true;

                        if (MAXUGYFEL > 10)
                        {
                            cg.Junior = false;
                            MAXUGYFEL -= 10;
                        }

                        switch (MAXUGYFEL)
                        {
                            case 1:
                                cg.maxbizonylat = 100;
                                break;
                            case 2:
                                cg.maxbizonylat = 500;
                                break;
                            case 3:
                                cg.maxbizonylat = 1000;
                                break;
                            case 4:
                                cg.maxbizonylat = 5000;
                                break;
                            case 5:
                                cg.maxbizonylat = 10000;
                                break;
                            case 6:
                                cg.maxbizonylat = 50000;
                                break;
                            case 7:
                                cg.maxbizonylat = 1;
                                break;
                        }

                    }
                    else
                    {
                        result = false;
                        err = rr.Reg_dir;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Adds a new ceg element. Its id comes from Getmaxcegsrsz, its dir attribute is that same
        /// number, and its connection string is rebuilt from the separate fields. When the file
        /// does not exist, nothing happens and true is returned. Any exception returns false
        /// without setting err.
        /// </summary>
        public bool CegnevNew(CegadatokXmlbol cg, ref string err, bool kellcreate)
        {
            bool result = true;
            try
            {
                string fn = prgvar.AbsPath() + "EKASZservices.xml";
                XmlDocument doc = new XmlDocument();

                if (System.IO.File.Exists(fn))
                {
                    // Getmaxcegsrsz loads the file on its own, so the new id reflects the file as
                    // it is on disk before this document is loaded.
                    int sp = Getmaxcegsrsz();

                    doc.Load(fn);
                    XmlElement no = doc.CreateElement("ceg");

                    if (no != null)
                    {

                        XmlAttribute attributex = doc.CreateAttribute("id");
                        attributex.Value = sp.ToString();
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("name");
                        attributex.Value = cg.name;
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("reg");
                        attributex.Value = cg.regkey;
                        no.Attributes.Append(attributex);

                        cg.connectionString = ConnStringCreate(cg);

                        attributex = doc.CreateAttribute("connstr");
                        attributex.Value = cg.connectionString;
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("pin");
                        attributex.Value = cg.pin;
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("spin");
                        attributex.Value = cg.spin;
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("seq");
                        attributex.Value = cg.seq.ToString();
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("dir");
                        attributex.Value = sp.ToString();
                        no.Attributes.Append(attributex);

                        attributex = doc.CreateAttribute("lik");
                        attributex.Value = cg.licenszkod.ToString();
                        no.Attributes.Append(attributex);

                        result = Regread(ref cg, ref err);

                        // A rentsoft registration also needs a positive licenszkod; otherwise the
                        // entry is rejected and a note is added to err.
                        if (cg.rentsoft && cg.licenszkod <= 0)
                        {
                            err = err + " :Nincs licenszkód rentsoft-hoz hiba ;";
                            result = false;
                        }

                        foreach (string ip in cg.ips)
                        {
                            if (!string.IsNullOrEmpty(ip))
                            {
                                XmlNode node = doc.CreateElement("ip");
                                node.InnerText = ip;
                                no.AppendChild(node);
                            }
                        }




                        // The element is attached, and the file saved, only when the key and
                        // licence checks passed. The database is created only after a successful
                        // save and only when kellcreate is set.
                        if (result) doc.DocumentElement.AppendChild(no);
                    }

                    if (result)
                    {

                        doc.Save(fn);
                        if (kellcreate) result = Cegdatabasenew(ref err, cg);
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Overwrites the attributes of the ceg element with id cg.id, adds a lik attribute if it
        /// is missing, and replaces every ip child with cg.ips. When no element matches, result
        /// stays true and the file is saved unchanged. A missing attribute throws, and its message
        /// is returned in err.
        /// </summary>
        public bool CegnevModi(CegadatokXmlbol cg, ref string err)
        {
            bool result = true;
            try
            {

                string fn = prgvar.AbsPath() + "EKASZservices.xml";
                XmlDocument doc = new XmlDocument();


                if (System.IO.File.Exists(fn))
                {
                    int oldid = cg.id;

                    doc.Load(fn);

                    XmlNode no = doc.SelectSingleNode("/ceglista/ceg[@id=" + oldid.ToString() + "]");

                    if (no != null)
                    {

                        no.Attributes["id"].InnerText = cg.id.ToString();
                        no.Attributes["name"].InnerText = cg.name;
                        cg.connectionString = ConnStringCreate(cg);
                        no.Attributes["connstr"].InnerText = cg.connectionString;
                        no.Attributes["pin"].InnerText = cg.pin;
                        no.Attributes["reg"].InnerText = cg.regkey;
                        no.Attributes["seq"].InnerText = cg.seq.ToString();
                        no.Attributes["spin"].InnerText = cg.spin;

                        if (no.Attributes["lik"] != null)
                        {
                            no.Attributes["lik"].InnerText = cg.licenszkod.ToString();
                        }
                        else
                        {
                            XmlAttribute attributex;
                            attributex = doc.CreateAttribute("lik");
                            attributex.Value = cg.licenszkod.ToString();
                            no.Attributes.Append(attributex);
                        }

                        result = Regread(ref cg, ref err);

                        if (cg.rentsoft && cg.licenszkod <= 0)
                        {
                            err = err + " :Nincs licenszkód rentsoft-hoz hiba ;";
                            result = false;
                        }
                        XmlNodeList nodeList = no.SelectNodes("ip");

                        if (nodeList != null)
                        {
                            // The matched nodes are copied to a list before removal, so children
                            // are not removed from the same list that the loop is enumerating.
                            foreach (XmlNode nx in nodeList.Cast<XmlNode>().ToList())
                            {
                                no.RemoveChild(nx);
                            }
                        }

                        foreach (string ip in cg.ips)
                        {
                            if (!string.IsNullOrEmpty(ip))
                            {
                                XmlNode node = doc.CreateElement("ip");
                                node.InnerText = ip;
                                no.AppendChild(node);
                            }
                        }

                    }

                    // Modified values reach the file only when the registration and licence checks
                    // passed.
                    if (result) doc.Save(fn);
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Removes the ceg element with the given id. It returns true even when none matches; the
        /// file is saved whenever it exists, and only an exception gives false.
        /// </summary>
        public bool CegnevDel(int id)
        {
            bool result = true;
            try
            {

                string fn = prgvar.AbsPath() + "EKASZservices.xml";
                XmlDocument doc = new XmlDocument();


                if (System.IO.File.Exists(fn))
                {
                    doc.Load(fn);
                    XmlNode no = doc.SelectSingleNode("/ceglista/ceg[@id=" + id.ToString() + "]");
                    if (no != null)
                    {
                        XmlNode listceg = doc.SelectSingleNode("/ceglista");
                        listceg.RemoveChild(no);
                    }

                    doc.Save(fn);
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }


        public string GetIdoszakParam(int idoszak_id)
        {
            // The placeholder text is kept when no period has this id. When several rows match,
            // the last one enumerated wins.
            string retv = "$(//X:Param1)";
            var ido = from c in wkdc.idoszak where c.idoszak_azonosito == idoszak_id select c.hpparam;

            foreach (string s1 in ido)
            {
                retv = s1;
            }
            // egy új időszak paraméterlapja még üres (NULL): az üres lap, ahogy GetCegadatok adja
            if (string.IsNullOrWhiteSpace(retv))
                retv = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);

            return retv;
        }

        /// <summary>
        /// Picks the period whose start is on or before d0 and whose end is on or after it; a null
        /// end counts as open. Unlike the id overload, a null or empty sheet is returned as is, and
        /// with overlapping periods the last row enumerated wins.
        /// </summary>
        public string GetIdoszakParam(DateTime d0)
        {
            string retv = "$(//X:Param1)";
            var ido = from c in wkdc.idoszak where c.idoszak_kezdete <= d0 && d0 <= (c.idoszak_vege ?? DateTime.MaxValue) select c.hpparam;

            foreach (string s1 in ido)
            {
                retv = s1;
            }


            return retv;
        }
    }
}
