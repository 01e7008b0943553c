/*
 * Moves data between the entity model and callers or XML files. One method adds, updates or
 * deletes rows in one of two parallel tables. Another returns a partner's adoszam. OBRParam2Xml
 * and ObrnetBetolt share one XML shape: a DataInfo root carrying Nev, Kontir and Datum attributes,
 * one Table element per table, one Record per row and one Field per column. OBRParam2Xml writes
 * the named tables into that shape. ObrnetBetolt reads it back in a single transaction, replacing
 * some tables outright and merging imelemek by name and version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Windows;
using System.Data.SqlClient;
using System.Xml;
using System.ServiceModel.Configuration;
using System.ServiceModel.Security;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.SqlTypes;
using System.Xml.Linq;
using System.Security.Cryptography.X509Certificates;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Forms;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {


        /// <summary>
        /// newormodi picks the action: 0 adds a row, 1 updates rows with the same fafaadatokid, 2
        /// removes them. tools picks the set: fafaadatok when true, fafaadatokr when false. Any
        /// other newormodi stages nothing, but SaveChanges still runs. Every exception is swallowed
        /// and reported only as a false return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool fafaadatokUjModi(kontirdataEntities _wkdc, fafatetelekdisplay adat, short newormodi, bool tools)
        {
            // A null context falls back to the shared wkdc, so SaveChanges below also writes any
            // other changes pending in that context.
            kontirdataEntities _wkdc2 = (_wkdc ?? wkdc);
            bool functionReturnValue = true;
            try
            {
                if (tools)
                {
                    // The entity is built for every mode but is only added to the set when
                    // newormodi is 0.
                    fafaadatok _fafaadatok = new fafaadatok();
                    _fafaadatok.fafaadatokid = adat.fafaadatokid;
                    _fafaadatok.kulcs = adat.kulcs;
                    _fafaadatok.mennyiseg = adat.mennyiseg;
                    _fafaadatok.osszeg = adat.osszeg;
                    _fafaadatok.vtsz = adat.vtsz;
                    if (newormodi == 0)
                    {
                        _wkdc2.fafaadatok.Add(_fafaadatok);
                    }
                    if (newormodi == 1)
                    {
                        // Only mennyiseg, osszeg and vtsz are copied, so kulcs keeps its stored
                        // value. If no row has the id, nothing changes and the method still
                        // returns true.
                        foreach (fafaadatok item in from a in _wkdc2.fafaadatok
                                                    where a.fafaadatokid == adat.fafaadatokid
                                                    select a)
                        {
                            item.mennyiseg = adat.mennyiseg;
                            item.osszeg = adat.osszeg;
                            item.vtsz = adat.vtsz;
                        }
                    }
                    if (newormodi == 2)
                    {
                        foreach (fafaadatok item2 in from a in _wkdc2.fafaadatok
                                                     where a.fafaadatokid == adat.fafaadatokid
                                                     select a)
                        {
                            _wkdc2.fafaadatok.Remove(item2);
                        }
                    }
                    // Runs for every mode. For 1 and 2 the changes made through the tracked rows
                    // are what get written.
                    _wkdc2.SaveChanges();
                    if (newormodi == 0)
                    {
                        // Reads the id after SaveChanges, so a key filled in by the store on
                        // insert reaches the caller through adat.
                        adat.fafaadatokid = _fafaadatok.fafaadatokid;
                    }
                }
                else
                {
                    // Same steps as the tools branch, but against the fafaadatokr set.
                    fafaadatokr _fafaadatok2 = new fafaadatokr();
                    _fafaadatok2.fafaadatokid = adat.fafaadatokid;
                    _fafaadatok2.kulcs = adat.kulcs;
                    _fafaadatok2.mennyiseg = adat.mennyiseg;
                    _fafaadatok2.osszeg = adat.osszeg;
                    _fafaadatok2.vtsz = adat.vtsz;
                    if (newormodi == 0)
                    {
                        _wkdc2.fafaadatokr.Add(_fafaadatok2);
                    }
                    if (newormodi == 1)
                    {
                        foreach (fafaadatokr item3 in from a in _wkdc2.fafaadatokr
                                                      where a.fafaadatokid == adat.fafaadatokid
                                                      select a)
                        {
                            item3.mennyiseg = adat.mennyiseg;
                            item3.osszeg = adat.osszeg;
                            item3.vtsz = adat.vtsz;
                        }
                    }
                    if (newormodi == 2)
                    {
                        foreach (fafaadatokr item4 in from a in _wkdc2.fafaadatokr
                                                      where a.fafaadatokid == adat.fafaadatokid
                                                      select a)
                        {
                            _wkdc2.fafaadatokr.Remove(item4);
                        }
                    }
                    _wkdc2.SaveChanges();
                    if (newormodi == 0)
                    {
                        adat.fafaadatokid = _fafaadatok2.fafaadatokid;
                    }
                }
            }
            catch
            {
                functionReturnValue = false;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Uses its own short-lived context on ConnString. A missing partner or a null adoszam
        /// yields an empty string. Dashes are stripped, e.g. "12345678-1-42" becomes "12345678142".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAdoszam(int pid)
        {
            using (kontirdataEntities kd = new kontirdataEntities(ConnString))
            {
                return (kd.partner.Where((partner a) => a.partnerid == pid).FirstOrDefault() ?? new partner()).adoszam?.Replace("-", string.Empty) ?? string.Empty;
            }
        }


        /// <summary>
        /// Exports each table named in tablak into the file filenev. Columns are found from
        /// INFORMATION_SCHEMA at run time. On success err is left untouched; on any exception it is
        /// set and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OBRParam2Xml(string[] tablak, string filenev, string Display, ref string err)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(docNode);

                // ObrnetBetolt refuses a file without Datum or Kontir, and parses Kontir as an
                // integer and Datum as a date.
                XmlNode ns = doc.CreateElement("DataInfo");
                XmlAttribute _dt = doc.CreateAttribute("Nev");
                _dt.Value = Display;
                ns.Attributes.Append(_dt);
                XmlAttribute _ks = doc.CreateAttribute("Kontir");
                _ks.Value = "20190206";
                ns.Attributes.Append(_ks);
                XmlAttribute _d = doc.CreateAttribute("Datum");
                // The attribute is appended before its value is set. This works because the node
                // holds the same object, so the later assignment still lands in the document.
                ns.Attributes.Append(_d);
                _d.Value = DateTime.Today.ToString("yyyy-MM-dd");
                doc.AppendChild(ns);

                // Uses prgvar.EFConnectionString, unlike the other methods here, which use
                // ConnString.
                using (kontirdataEntities kd = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    // ObjectQuery runs Entity SQL against an ObjectContext, so the underlying
                    // context is taken from the DbContext.
                    System.Data.Entity.Core.Objects.ObjectContext ctx = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)kd).ObjectContext;

                    foreach (string _str in tablak)
                    {
                        XmlNode tnode = doc.CreateElement("Table");
                        XmlAttribute tname = doc.CreateAttribute("Nev");
                        tname.Value = _str;
                        tnode.Attributes.Append(tname);
                        ns.AppendChild(tnode);
                        // FOR XML PATH('') joins the column names into one string such as ", p.a,
                        // p.b". SUBSTRING from position 3 drops the leading ", ", giving "p.a,
                        // p.b", with 4000 characters as the cap. osveg_probaid and megtekintve are
                        // always left out of the export.
                        string fldstring = "SELECT SUBSTRING((SELECT ', p.' + COLUMN_NAME ";
                        fldstring = fldstring + "FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tabla ";
                        fldstring = fldstring + "AND COLUMN_NAME NOT IN ('osveg_probaid', 'megtekintve') FOR XML PATH('')), 3, 4000)";
                        var fldname = kd.Database.SqlQuery<string>(fldstring, new SqlParameter("@tabla", _str));
                        string strfields = string.Empty;

                        // The query returns one row, so "p.a, p.b" becomes "p.a, p.b," here, and
                        // the Substring below drops that final comma.
                        foreach (string s in fldname)
                        {
                            strfields = strfields + s + ",";
                        }
                        strfields = strfields.Substring(0, strfields.Length - 1);
                        ObjectQuery<System.Data.Common.DbDataRecord> qq = null;

                        // Entity SQL is used here, so the table name must also be an entity set
                        // name and each column a property of its entity. The alias p matches the
                        // "p." prefix added to every column.
                        qq = new ObjectQuery<System.Data.Common.DbDataRecord>("SELECT " + strfields + " FROM " + _str + " AS p ", ctx);

                        // Each row becomes a Record and each column a Field whose Name attribute
                        // is the column name. The text comes from Convert.ToString, so a DBNull
                        // value is written as an empty string.
                        foreach (System.Data.Common.DbDataRecord rdr in qq)
                        {
                            XmlNode rn = doc.CreateElement("Record");
                            tnode.AppendChild(rn);
                            for (int i = 0; i < rdr.FieldCount; i++)
                            {
                                string fldname1 = rdr.GetName(i);
                                string fldvalue = Convert.ToString(rdr.GetValue(i));
                                XmlNode feild = doc.CreateElement("Field");
                                XmlAttribute fdname = doc.CreateAttribute("Name");
                                fdname.Value = fldname1;
                                feild.Attributes.Append(fdname);
                                // rogzitesdat is always written as today's date and rogzito as
                                // empty, so the stored values of these two columns never leave the
                                // database.
                                switch (fldname1)
                                {
                                    case "rogzitesdat":
                                        feild.InnerText = DateTime.Today.ToString("yyyy-MM-dd");
                                        break;
                                    case "rogzito":
                                        feild.InnerText = string.Empty;
                                        break;

                                    default:
                                        feild.InnerText = fldvalue;
                                        break;
                                }
                                rn.AppendChild(feild);
                            }
                        }
                    }
                }
                // Nothing reaches disk until every table has been read, so a failure part-way
                // leaves no partial file from this run.
                doc.Save(filenev);
                return true;
            }
            catch (Exception ex)
            {
                // Only the first level of inner exception is added, on its own line after the
                // outer message.
                err = "Hiba: " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : string.Empty); ;
                return false;
            }
        }

        /// <summary>
        /// Imports a file in the shape OBRParam2Xml writes. The whole import runs in one
        /// transaction. The caller must pass an empty err, because any text already in it makes the
        /// method roll back and return false. It returns true only when err is still empty at the
        /// end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ObrnetBetolt(string filename, ref string err)
        {
            DateTime kiadva = DateTime.MinValue;
            int verzio = 0;
            // The connection is opened by hand so the transaction and every query and SaveChanges
            // share one open connection. The finally block closes it.
            kontirdataEntities kd = new kontirdataEntities(ConnString);
            DbContextTransaction trn = null;
            try
            {
                kd.Database.Connection.Open();
                trn = kd.Database.BeginTransaction();

                XElement root = XElement.Load(filename);
                if (root != null)
                {
                    // Both header attributes are required; a missing one sets err and returns
                    // false before any table is read. A Kontir value that is not an integer, or a
                    // Datum that is not a date, throws and goes to the catch.
                    if (root.Attribute("Datum") != null)
                    {
                        kiadva = Convert.ToDateTime(root.Attribute("Datum").Value);
                    }
                    else
                    {
                        err = "Az XML-nek nincs megfelelő fejléce";
                        return false;
                    }
                    if (root.Attribute("Kontir") != null)
                    {
                        verzio = Convert.ToInt32(root.Attribute("Kontir").Value);
                    }
                    else
                    {
                        err = "Az XML-nek nincs megfelelő fejléce";
                        return false;
                    }

                    // Matching on the Nev attribute means a Table element without Nev throws and
                    // ends the whole import through the catch.
                    var dee = from de in root.Elements("Table") where de.Attribute("Nev").Value == "imkombinacio" select de;

                    if (dee.Any())
                    {
                        // The deletion of every existing row is only staged. Rows are removed and
                        // the file's rows added together at SaveChanges, inside the transaction,
                        // so the table is fully replaced or left as it was. A table absent from
                        // the file is left alone.
                        kd.imkombinacio.RemoveRange(kd.imkombinacio);
                        var rce = from sp in dee.Elements("Record") select sp;
                        foreach (XElement record in rce)
                        {
                            var fcr = from f in record.Elements("Field") select f;
                            imkombinacio nyt = new imkombinacio();

                            foreach (XElement fld in fcr)
                            {
                                string fldnev = fld.Attribute("Name").Value;
                                string fldvalue = fld.Value;
                                // Each Field's Name and text are passed to strproc.SetProperty
                                // with the new entity, so Field names must match what it accepts
                                // for that entity type.
                                strproc.SetProperty(nyt, fldnev, fldvalue);
                            }
                            kd.imkombinacio.Add(nyt);
                        }
                    }

                    // Same full-replace pattern as imkombinacio, for imbevallas.
                    dee = from de in root.Elements("Table") where de.Attribute("Nev").Value == "imbevallas" select de;

                    if (dee.Any())
                    {
                        kd.imbevallas.RemoveRange(kd.imbevallas);
                        var rce = from sp in dee.Elements("Record") select sp;
                        foreach (XElement record in rce)
                        {
                            var fcr = from f in record.Elements("Field") select f;
                            imbevallas nyt = new imbevallas();

                            foreach (XElement fld in fcr)
                            {
                                string fldnev = fld.Attribute("Name").Value;
                                string fldvalue = fld.Value;
                                strproc.SetProperty(nyt, fldnev, fldvalue);
                            }
                            kd.imbevallas.Add(nyt);
                        }
                    }

                    // Same full-replace pattern, for imkepletek.
                    dee = from de in root.Elements("Table") where de.Attribute("Nev").Value == "imkepletek" select de;

                    if (dee.Any())
                    {
                        kd.imkepletek.RemoveRange(kd.imkepletek);
                        var rce = from sp in dee.Elements("Record") select sp;
                        foreach (XElement record in rce)
                        {
                            var fcr = from f in record.Elements("Field") select f;
                            imkepletek nyt = new imkepletek();

                            foreach (XElement fld in fcr)
                            {
                                string fldnev = fld.Attribute("Name").Value;
                                string fldvalue = fld.Value;
                                strproc.SetProperty(nyt, fldnev, fldvalue);
                            }
                            kd.imkepletek.Add(nyt);
                        }
                    }

                    dee = from de in root.Elements("Table") where de.Attribute("Nev").Value == "imelemek" select de;

                    if (dee != null)
                    {
                        // imelemek is never cleared. When the file has no imelemek table this
                        // yields no records and the loop does nothing.
                        var rce = from sp in dee.Elements("Record") select sp;
                        foreach (XElement record in rce)
                        {
                            var fcr = from f in record.Elements("Field") select f;
                            imelemek nyt = new imelemek();

                            foreach (XElement fld in fcr)
                            {
                                string fldnev = fld.Attribute("Name").Value;
                                string fldvalue = fld.Value;
                                strproc.SetProperty(nyt, fldnev, fldvalue);
                            }
                            // The count is a database query, so it does not see rows added earlier
                            // in this loop. Two records with the same new elem_nev in one file are
                            // therefore both added.
                            if (kd.imelemek.Where(a => a.elem_nev == nyt.elem_nev).Count() == 0)
                            {
                                kd.imelemek.Add(nyt);
                            }
                            else
                            {
                                // Only stored rows with a lower elem_verzio are overwritten. With
                                // version 3 stored, a file at version 5 updates the row to 5,
                                // while a file at version 3 or 2 leaves it unchanged.
                                foreach (imelemek item in from a in kd.imelemek
                                                          where a.elem_nev == nyt.elem_nev && a.elem_verzio < nyt.elem_verzio
                                                          select a)
                                {
                                    item.elem_ervenyes = nyt.elem_ervenyes;
                                    item.elem_formatum = nyt.elem_formatum;
                                    item.elem_hint = nyt.elem_hint;
                                    item.elem_hossz = nyt.elem_hossz;
                                    item.elem_label = nyt.elem_label;
                                    item.elem_mezo = nyt.elem_mezo;
                                    item.elem_mezobol = nyt.elem_mezobol;
                                    item.elem_nev = nyt.elem_nev;
                                    item.elem_sorrend = nyt.elem_sorrend;
                                    item.elem_tabla = nyt.elem_tabla;
                                    item.elem_tipus = nyt.elem_tipus;
                                    item.elem_verzio = nyt.elem_verzio;
                                }
                            }
                        }
                    }
                }
                // err can only be non-empty here if the caller passed it in that way, since the
                // early returns above leave before this point.
                if (string.IsNullOrEmpty(err))
                {
                    kd.SaveChanges();
                    trn.Commit();
                }
                else {
                    if (trn != null) trn.Rollback();
                }
                return string.IsNullOrEmpty(err);
            }
            catch (Exception ex)
            {
                // Any exception rolls back the staged deletes and adds. err is replaced with the
                // message and at most one inner message.
                if (trn != null) trn.Rollback();
                err = "Hiba: " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : string.Empty); ;
                return false;
            }
            finally
            {
                // Runs on every path, including the early returns for a bad header.
                if (kd.Database.Connection.State == ConnectionState.Open) kd.Database.Connection.Close();
            }
        }
    }
}
