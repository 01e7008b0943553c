/*
 * Imports an XML export file into the database inside one transaction, and reads single VAT
 * collector codes. AixConvertAndImport normalises the document text: tags are lower-cased and
 * empty numeric elements are given the value 0. It then walks the xml sections: a könyvelés
 * section first deletes konyvtermek rows with a null datum and inserts rows built from two fields,
 * and an apeh_agy section replaces that whole table. Values go in as SQL parameters, while column
 * names come from the file and are bracket-quoted. Any failure rolls the transaction back and
 * reports the message through err.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Copies the apeh_agy row whose gyujto_kod equals agy into adat; gyujto_kod is emptied
        /// first, so an empty result means not found. A null or empty agy skips the query and still
        /// returns true; false comes only from an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EgyAfagyujtoadatkiolvas(kontirdataEntities _wkdcx, string agy, ref apeh_agy adat)
        {
            kontirdataEntities _wkdc = _wkdcx;
            // A null context means the class's own wkdc is used.
            if (_wkdc == null)
            {
                _wkdc = this.wkdc;
            }
            bool flag = false;
            try
            {
                adat.gyujto_kod = "";
                if (!string.IsNullOrEmpty(agy))
                {
                    IQueryable<apeh_agy> apehAgies =
                        from a in _wkdc.apeh_agy
                        where a.gyujto_kod == agy
                        select a;
                    foreach (apeh_agy _apehAgy in apehAgies)
                    {
                        adat.gyujto_kod = _apehAgy.gyujto_kod;
                        adat.megnevezes = _apehAgy.megnevezes;
                    }
                }
                flag = true;
            }
            catch
            {
            }
            return flag;
        }

        /// <summary>
        /// Returns true after a committed import, or false after a rollback with err set; err is
        /// left untouched on success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AixConvertAndImport(string filename, ref string err)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(filename);
            // The edits work on the serialised text before XElement.Parse: once tags are
            // lower-cased, empty db, quant, omak and sum elements in the self-closing form are
            // rewritten to hold 0.
            string innerXml = xmlDocument.InnerXml;
            innerXml = strproc.LowerCaseTags(innerXml);
            innerXml = innerXml.Replace("<db />", "<db>0</db>");
            innerXml = innerXml.Replace("<quant />", "<quant>0</quant>");
            innerXml = innerXml.Replace("<omak />", "<omak>0</omak>");
            innerXml = innerXml.Replace("<sum />", "<sum>0</sum>");
            XElement xElement = XElement.Parse(innerXml);
            if (xElement != null)
            {
                // A private context is created, so the connection and transaction belong to this
                // import alone; the finally block closes the connection on every path.
                kontirdataEntities kontirdataEntity = new kontirdataEntities(this.ConnString);
                DbContextTransaction dbContextTransaction = null;
                try
                {
                    try
                    {
                        kontirdataEntity.Database.Connection.Open();
                        dbContextTransaction = kontirdataEntity.Database.BeginTransaction();
                        // Only the root's direct xml children are sections; each section's
                        // lower-cased egyazon attribute picks the handler, and sections with other
                        // names are skipped.
                        IEnumerable<XElement> elements =
                            from e in xElement.Elements("xml")
                            select e;
                        string str3 = string.Empty;
                        string str4 = string.Empty;
                        foreach (XElement element in elements)
                        {
                            // A section without egyazon makes Attribute return null, so reading
                            // Value throws and the whole import rolls back.
                            str3 = element.Attribute("egyazon").Value.ToLower();
                            if (str3 == "könyvelés")
                            {
                                // Runs once per könyvelés section, before that section's rows are
                                // inserted.
                                kontirdataEntity.Database.ExecuteSqlCommand("set ansi_nulls on set quoted_identifier on delete from konyvtermek where datum is null;", Array.Empty<object>());
                                // The target table name is the section name itself.
                                str4 = string.Concat("insert into ", str3, "( ");
                                IEnumerable<XElement> xElements =
                                    from r in element.Elements("row")
                                    select r;
                                foreach (XElement xElement1 in xElements)
                                {
                                    string str5 = string.Empty;
                                    string str6 = string.Empty;
                                    string str7 = string.Empty;
                                    List<object> parameters = new List<object>();
                                    IEnumerable<XElement> elements1 =
                                        from f in xElement1.Elements("field")
                                        select f;
                                    foreach (XElement element1 in elements1)
                                    {
                                        string value = element1.Attribute("nev").Value;
                                        string str8 = element1.Value;
                                        // Only the szamlaszam and tetelossz fields are taken from
                                        // a row. Any ] in a column name is doubled so the name
                                        // stays inside its brackets.
                                        if (value == "szamlaszam" || value == "tetelossz")
                                        {
                                            str5 = string.Concat(str5, "[", value.Replace("]", "]]"), "],");
                                            if (!string.IsNullOrEmpty(str8))
                                            {
                                                // Parameters are numbered by position within the
                                                // row, e.g. @p0 for the first non-empty value and
                                                // @p1 for the next; an empty value is written as the
                                                // literal NULL with no parameter.
                                                string paramName = "@p" + parameters.Count;
                                                str6 = string.Concat(str6, paramName, ",");
                                                parameters.Add(new SqlParameter(paramName, str8));
                                            }
                                            else
                                            {
                                                str6 = string.Concat(str6, "NULL,");
                                            }
                                        }
                                    }
                                    // The trailing commas are cut off here. A row with neither
                                    // field leaves both lists empty, so Substring throws and the
                                    // import rolls back.
                                    str5 = str5.Substring(0, str5.Length - 1);
                                    str6 = str6.Substring(0, str6.Length - 1);
                                    str7 = string.Concat(str4, str5, ") values (", str6, ");");
                                    kontirdataEntity.Database.ExecuteSqlCommand(str7, parameters.ToArray());
                                }
                            }
                            // az ÁFA gyűjtőkódok (a lista táblája, apeh_agy: gyujto_kod, megnevezes): a fájl szakasza a tábla nevét viseli, mint az alszamla-szakasz, és a listát egészében cseréli
                            if (str3 == "apeh_agy")
                            {
                                // The table is emptied inside the same transaction, so a later
                                // failure restores its old contents.
                                kontirdataEntity.Database.ExecuteSqlCommand("delete from apeh_agy;", Array.Empty<object>());
                                str4 = string.Concat("insert into ", str3, "( ");
                                IEnumerable<XElement> xElements1 =
                                    from r in element.Elements("row")
                                    select r;
                                foreach (XElement xElement2 in xElements1)
                                {
                                    string str9 = string.Empty;
                                    string str10 = string.Empty;
                                    string str11 = string.Empty;
                                    List<object> parameters = new List<object>();
                                    IEnumerable<XElement> elements2 =
                                        from f in xElement2.Elements("field")
                                        select f;
                                    foreach (XElement element2 in elements2)
                                    {
                                        string value1 = element2.Attribute("nev").Value;
                                        string str12 = element2.Value;
                                        // Unlike the könyvelés branch, every field of the row
                                        // becomes a column.
                                        str9 = string.Concat(str9, "[", value1.Replace("]", "]]"), "],");
                                        if (!string.IsNullOrEmpty(str12))
                                        {
                                            string paramName = "@p" + parameters.Count;
                                            str10 = string.Concat(str10, paramName, ",");
                                            parameters.Add(new SqlParameter(paramName, str12));
                                        }
                                        else
                                        {
                                            str10 = string.Concat(str10, "NULL,");
                                        }
                                    }
                                    str9 = str9.Substring(0, str9.Length - 1);
                                    str10 = str10.Substring(0, str10.Length - 1);
                                    str11 = string.Concat(str4, str9, ") values (", str10, ");");
                                    kontirdataEntity.Database.ExecuteSqlCommand(str11, parameters.ToArray());
                                }
                            }
                        }
                        // SaveChanges runs before Commit; the inserts were already executed as SQL
                        // commands inside the transaction.
                        kontirdataEntity.SaveChanges();
                        dbContextTransaction.Commit();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        // The transaction is still null if opening the connection failed, so
                        // Rollback is guarded.
                        if (dbContextTransaction != null)
                        {
                            dbContextTransaction.Rollback();
                        }
                        // The inner exception's message is appended on a new line when there is
                        // one.
                        err = string.Concat("AIX kapcsolat létesítési hiba:", exception.Message, (exception.InnerException != null ? Environment.NewLine + exception.InnerException.Message : string.Empty));
                    }
                }
                finally
                {
                    if (kontirdataEntity.Database.Connection.State == System.Data.ConnectionState.Open)
                    {
                        kontirdataEntity.Database.Connection.Close();
                    }
                }
                return false;
            }
            return true;
        }
    }
}
