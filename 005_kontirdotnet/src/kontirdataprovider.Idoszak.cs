/*
 * Handles periods (idoszak rows with a start and an end date): adding, renaming and deleting them,
 * copying one period's settings into a new one, exporting those settings to XML and filling the
 * period selector. IdoszakMuv is the entry point for changes. It opens one transaction on a fresh
 * context. For a new period it saves the row first, so the new id can be passed to
 * IdoszakParamFeldolgoz together with the previous period's id. For a deletion it runs
 * DeleteIdoszakAdatok before removing the row. IdoszakParam2Xml writes the table/record/valto
 * layout that IdoszakParamFeldolgoz's file branch reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

    /// <summary>
    /// Fills the settings of period id from period eid and picks the route from sb.filenev. "$tomb"
    /// rewrites rows in place. A "DB:" prefix copies rows between the two periods inside the
    /// database. Any other non-empty value is the path of an XML file in IdoszakParam2Xml's layout.
    /// A null or empty filenev does nothing. All statements run on the caller's context, so inside
    /// IdoszakMuv they share its transaction, and an exception here rolls the new period back.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
        public void IdoszakParamFeldolgoz(kontirdataEntities _wkdc, sablon sb, short id, short eid)
        {
            if (sb.filenev == "$tomb")
            {
                string sql1 = string.Empty;
                // Period eid gets hpparam = id and hasznalt_ho = 0. The next statement marks
                // period id as the one in use, with the same hpparam and a fixed name.
                sql1 = "update idoszak set hpparam= '" + id.ToString() + "', hasznalt_ho = 0  where idoszak_azonosito =" + eid.ToString();
                _wkdc.Database.ExecuteSqlCommand(sql1);

                sql1 = "update idoszak set hpparam= '" + id.ToString() + "', hasznalt_ho = 1, idoszak_nev = 'Új periódus' where idoszak_azonosito =" + id.ToString();
                _wkdc.Database.ExecuteSqlCommand(sql1);


                // These two tables move in opposite directions: szamlafej rows tagged with id are
                // retagged to eid, while datum_tipus rows of eid are retagged to id.
                sql1 = "update szamlafej set idoszak= '" + eid.ToString() + "' where idoszak ="+id.ToString();
                _wkdc.Database.ExecuteSqlCommand(sql1);


                sql1 = "update datum_tipus set idoszak= '" + id.ToString() + "'  where idoszak =" + eid.ToString();
                _wkdc.Database.ExecuteSqlCommand(sql1);

                // Removes the hparam rows keyed by the new id, the same cleanup the XML branch
                // ends with.
                sql1 = "delete from hparam where hpparam =" + id.ToString() + " ";
                _wkdc.Database.ExecuteSqlCommand(sql1);

            }
            else if (sb.filenev != null && sb.filenev.StartsWith("DB:"))
            {   // időszak nyitás: az előző időszak (eid) időszakhoz kötött törzsadatai és paraméterei (hpparam) az újba (id)
                // Each pair is a table name and its column list. The INSERT ... SELECT copies
                // every row of period eid (@p1) into new rows carrying period id (@p0).
                // idoszak_azonosito is supplied separately, so it must not appear in the list, and
                // every listed column must exist in the table.
                foreach (string[] t in new[] { new[] { "szamlatukor", "f01, f00, f02, idegen, egyenleg, hasznalt" },
                    new[] { "szamlatukornaplo", "fokszam, oszlopnev, idegen, konyvelheto, tartorkov, afaoszlop, afatipid, afalehete, afafokszam, hasznalt" },
                    new[] { "akkpb", "tipus, akkpbid, akkfksz, akkpbell, akkpbafa, akkpbmegj, akkpbmegnevezes, akkpbkjell, gyujto_kod" },
                    new[] { "atvezetes", "at01, at02, at03, megn" }, new[] { "kapr", "tip, tkey, megn, fszam" } })
                    _wkdc.Database.ExecuteSqlCommand("insert into " + t[0] + " (idoszak_azonosito, " + t[1] + ") select @p0, " + t[1] + " from " + t[0] + " where idoszak_azonosito = @p1", id, eid);
                // Gives the new period the hpparam value of period eid, read by a subquery in the
                // same statement.
                _wkdc.Database.ExecuteSqlCommand("update idoszak set hpparam = (select hpparam from idoszak where idoszak_azonosito = @p1) where idoszak_azonosito = @p0", id, eid);
            }
            else if (!string.IsNullOrEmpty(sb.filenev))
            {
                // Load throws on a missing or malformed file. The exception reaches the caller,
                // and in IdoszakMuv that rolls back the whole change.
                XElement xeleq = XElement.Load(sb.filenev);
                if (xeleq != null)
                {
                    var tablak = (from del in xeleq.Elements("table")
                                  select del).Select(xlm => xlm);


                    string tablename = string.Empty;
                    string aa = string.Empty;

                    foreach (var q1 in tablak)
                    {
                        // Only table elements whose name TableExist confirms are imported; the
                        // others are skipped silently. An element without a name attribute makes
                        // .Value throw.
                        tablename = q1.Attribute("name").Value;
                        if (TableExist(_wkdc, tablename))
                        {
                            // multikontir records update the row already belonging to period id.
                            // All other tables get one INSERT per record.
                            if (tablename != "multikontir")
                                aa = "insert into " + tablename + " (";
                            else
                                aa = "update " + tablename + " set ";

                            var mezoi = (from del in (q1.Elements("record"))
                                         select del).Select(xlm => xlm);

                            foreach (var mez in mezoi)
                            {
                                string mezonevek = string.Empty;
                                string mezoertekek = string.Empty;
                                string source = string.Empty;

                                var mezoi_ertekei = (from del in (mez.Elements("valto"))
                                    select del).Select(xlm => xlm);


                                foreach (var del in mezoi_ertekei)
                                {
                                    var param = del.Attribute("mezo").Value;
                                    var ertek = del.Value;
                                    // Each apostrophe goes through the --q-- placeholder and comes
                                    // out as two apostrophes, the SQL escape inside a string
                                    // literal. For example, l'eau ends up as 'l''eau'.
                                    ertek = ertek.MindStringCsere("'", "--q--");
                                    ertek = ertek.MindStringCsere("--q--", "''");

                                    mezonevek = mezonevek + param + ",";

                                    // xmldata and roqq hold XML. Their first child node is
                                    // serialized and quoted, matching how IdoszakParam2Xml writes
                                    // these columns as inner markup rather than text.
                                    if ((param == "xmldata")|| (param == "roqq"))
                                    {
                                        mezoertekek = mezoertekek + "'" + del.FirstNode.ToString().Replace("'", "''") + "',";

                                    }
                                    else if (param=="hpparam")
                                    {
                                        // Whatever hpparam the file holds is replaced by the new
                                        // period's id, written unquoted.
                                        mezoertekek = mezoertekek + id.ToString() + ",";
                                    }
                                    else
                                        mezoertekek = mezoertekek + (!String.IsNullOrEmpty(ertek) ? "'" + ertek + "'" : "null") + ",";


                                }

                                // Strips the trailing comma from both lists. Earlier, other values
                                // were quoted and an empty one became SQL null. A record with no
                                // valto children leaves both strings empty, so Length - 1 is -1
                                // and Substring throws.
                                mezonevek = mezonevek.Substring(0, mezonevek.Length - 1);
                                mezoertekek = mezoertekek.Substring(0, mezoertekek.Length - 1);

                                // For multikontir the statement reads "update multikontir set
                                // <cols> = <values> where idoszak = id". With a single valto, such
                                // as roqq, that is one assignment.
                                if (tablename != "multikontir")
                                    source = aa + mezonevek + ") values (" + mezoertekek + ")";
                                else
                                    source = aa + mezonevek + " = " + mezoertekek + " where idoszak = " + id.ToString();
                                _wkdc.Database.ExecuteSqlCommand(source);
                            }
                        }
                    }
                }

                string source1 = "delete from hparam where hpparam =" + id.ToString() + " ";
                _wkdc.Database.ExecuteSqlCommand(source1);
            }
        }

        /// <summary>
        /// Deletes the rows of period id from tables found by name in sys.tables: names starting
        /// with szamla or nyito, plus nyilvbizonylat, datum_tipus, akkpb, atvezetes and kapr, but
        /// never szamlafej. In LIKE, the underscore of 'datum_tipus' matches any single character.
        /// Each matched table needs an idoszak_azonosito column, or its DELETE fails; inside
        /// IdoszakMuv that undoes the whole deletion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteIdoszakAdatok(kontirdataEntities _wkdc, Int16 id)
        {
            string sql1 = "select name from sys.tables where (name like 'szamla%' or name like 'nyilvbizonylat' or name like 'datum_tipus' or name like 'nyito%' or name in ('akkpb', 'atvezetes', 'kapr'))  and name != 'szamlafej'";

            var ss = _wkdc.Database.SqlQuery<string>(sql1);

            foreach (string mit in ss)
            {
                string sql = "delete from " + mit + " where idoszak_azonosito = " + id.ToString();
                _wkdc.Database.ExecuteSqlCommand(sql);
            }
        }


        /// <summary>
        /// Tells whether period id has no rows in kontirsav and kontirsavr. UNION ALL yields one
        /// count per table and the loop adds them: counts of 0 and 3 give 3 and false. The result
        /// is true only when both counts are 0. The query runs on the class's wkdc context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Idoszaktorolheto(short id)
        {
            // a kontir.sql-ben a periódus könyvelései: kontirsav (végleges) és kontirsavr (rögzített)
            string sql1 = "select count(*) from kontirsav where idoszak_azonosito = @p0";
            sql1 += " union all select count(*) from kontirsavr where idoszak_azonosito = @p0";
            var ss = wkdc.Database.SqlQuery<int>(sql1, id);

            int mennyi = 0;
            foreach (int param in ss)
            {
                mennyi = mennyi + param;
            }
            if (mennyi == 0)
                return true;
            return false;

        }

        /// <summary>
        /// Applies one change: newormodi 0 adds adat; 1 copies its name and end date onto the
        /// stored row with the same id; 2 deletes the period's data and its row. Any other value
        /// commits nothing and returns true. On failure the transaction is rolled back, err gets
        /// the message followed by the inner exception, and false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IdoszakMuv(idoszak adat, sablon sb, short newormodi,ref string err)  
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Read before the new row is saved, so in the add case it is still the last existing
            // period. Only that branch dereferences it.
            idoszak utolso = UtolsoIdoszak();
            var wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction tran = null;
            try
            {
                // The connection is opened explicitly, so the transaction covers both SaveChanges
                // and the raw SQL that IdoszakParamFeldolgoz and DeleteIdoszakAdatok run on this
                // same context.
                wkdc.Database.Connection.Open();
                tran = wkdc.Database.BeginTransaction();
                if (newormodi==0)
                {
                    wkdc.idoszak.Add(adat);
                    // Saving here, before the final SaveChanges, makes adat.idoszak_azonosito hold
                    // the stored row's id, which IdoszakParamFeldolgoz uses as the target.
                    wkdc.SaveChanges();
                    IdoszakParamFeldolgoz(wkdc, sb, adat.idoszak_azonosito,utolso.idoszak_azonosito);

                }
                if (newormodi == 1)
                {
                    var qry =from del in wkdc.idoszak
                                   where del.idoszak_azonosito == adat.idoszak_azonosito
                                   select del;

                    foreach (var del in qry)
                    {
                        del.idoszak_nev = adat.idoszak_nev;
                        del.idoszak_vege = adat.idoszak_vege;
                    }
                }
                if(newormodi==2)
                {
                    // The period's data rows are deleted by raw SQL before the idoszak row is
                    // removed, all in the same transaction.
                    DeleteIdoszakAdatok(wkdc, adat.idoszak_azonosito);

                    var qry = from del in wkdc.idoszak
                              where del.idoszak_azonosito == adat.idoszak_azonosito
                              select del;
                    foreach (var del in qry)
                    {
                        wkdc.idoszak.Remove(del);
                    }

                }
                wkdc.SaveChanges();
                tran.Commit();
                return true;
            }
            catch (Exception fa)
            {
                if (tran != null) tran.Rollback();
                err = fa.Message + Environment.NewLine + fa.InnerException;
                return false;
            }
            finally
            {
                // Runs on every path: it closes the connection opened above and clears the wait
                // cursor set at the start.
                if (wkdc.Database.Connection.State == ConnectionState.Open) wkdc.Database.Connection.Close();
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Exports the rows of period id from each table in tablak to filenev. The root is a
        /// DataSet element with display and hparam="0" attributes; each table gets a table element,
        /// each row a record, and each column a valto carrying a mezo attribute. Any exception
        /// returns false. Because Save runs last, a failure before it writes no file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IdoszakParam2Xml(string[] tablak, string filenev, string Display, short id)
        {
            try
            {
                XmlDocument exprtDoc = new XmlDocument();

                XmlNode docNode = exprtDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                exprtDoc.AppendChild(docNode);

                XmlNode dataNode = exprtDoc.CreateElement("DataSet");

                XmlAttribute displ = exprtDoc.CreateAttribute("display");
                displ.Value = Display;
                dataNode.Attributes.Append(displ);

                XmlAttribute hparam = exprtDoc.CreateAttribute("hparam");
                dataNode.Attributes.Append(hparam);
                hparam.Value = "0";

                exprtDoc.AppendChild(dataNode);

                using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    ObjectContext ob = (context as IObjectContextAdapter).ObjectContext;
                    foreach (string mit in tablak)
                    {
                        XmlNode dtNode = exprtDoc.CreateElement("table");
                        XmlAttribute mitattr = exprtDoc.CreateAttribute("name");
                        mitattr.Value = mit;
                        dtNode.Attributes.Append(mitattr);
                        dataNode.AppendChild(dtNode);

                        // Column names come from INFORMATION_SCHEMA, without Rowguid. If no other
                        // column is found, mezonev stays empty, the Substring below throws, and
                        // the method returns false.
                        string sql = "select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = @p0 and COLUMN_NAME not in ('Rowguid')";
                        var ss = context.Database.SqlQuery<string>(sql, mit);


                        string mezonev = string.Empty;

                        foreach (string param in ss)
                        {
                            mezonev = mezonev + " " + param + ",";
                        }
                        mezonev = mezonev.Substring(0, mezonev.Length - 1);

                        // az időszak sorai: SQL (nem Entity SQL) a tábla oszlopaival, idoszak_azonosito szerint
                        DbCommand allas = context.Database.Connection.CreateCommand();
                        // The table name is bracketed and the period id is a parameter. The column
                        // list looks like " f01, f00" for two columns.
                        allas.CommandText = "select " + mezonev + " from [" + mit + "] where idoszak_azonosito = @id";
                        DbParameter idpar = allas.CreateParameter();
                        idpar.ParameterName = "@id";
                        idpar.Value = id;
                        allas.Parameters.Add(idpar);
                        if (context.Database.Connection.State != ConnectionState.Open) context.Database.Connection.Open();

                        using (DbDataReader dr = allas.ExecuteReader())
                        while (dr.Read())
                        {
                            XmlNode elemNode = exprtDoc.CreateElement("record");
                            dtNode.AppendChild(elemNode);
                            if (mit != "multikontir")
                            {
                                for (int i = 0; i < dr.FieldCount; i++)
                                {
                                    string mezonev1 = dr.GetName(i);
                                    string ertek = Convert.ToString(dr.GetValue(i));
                                    // Every exported idoszak row carries hasznalt_ho = 0, so a row
                                    // imported from this file starts with hasznalt_ho 0.
                                    if (mit == "idoszak" && mezonev1 == "hasznalt_ho") ertek = "0";

                                    XmlNode mezo0 = exprtDoc.CreateElement("valto");
                                    XmlAttribute displ1 = exprtDoc.CreateAttribute("mezo");
                                    displ1.Value = mezonev1;
                                    mezo0.Attributes.Append(displ1);

                                    // xmldata is inserted as markup, so it must be a well-formed
                                    // fragment or InnerXml throws. Other columns are stored as
                                    // escaped text.
                                    if (mezonev1 == "xmldata")
                                    {
                                        mezo0.InnerXml=ertek;
                                    }
                                    else
                                    {
                                        mezo0.InnerText = ertek;
                                    }



                                    elemNode.AppendChild(mezo0);
                                }
                            }
                            else
                            {
                                // For multikontir only the roqq column is exported: it is parsed,
                                // its dataroot child is removed, and the rest is written as
                                // markup. If roqq is not XML, Parse throws; if it has no dataroot,
                                // Element returns null and Remove throws.
                                for (int i = 0; i < dr.FieldCount; i++)
                                {
                                    string mezonev1 = dr.GetName(i);
                                    if (mezonev1 == "roqq")
                                    {
                                        string ertek = Convert.ToString(dr.GetValue(i));

                                        XmlNode mezo0 = exprtDoc.CreateElement("valto");
                                        XmlAttribute displ1 = exprtDoc.CreateAttribute("mezo");
                                        displ1.Value = mezonev1;
                                        mezo0.Attributes.Append(displ1);
                                        XElement inner = XElement.Parse(ertek);
                                        inner.Element("dataroot").Remove();
                                        mezo0.InnerXml = inner.ToString();
                                        elemNode.AppendChild(mezo0);
                                    }

                                }

                            }

                        }
                    }
                }



                exprtDoc.Save(filenev);
            }
            catch
            {
                return false;
            }
            return true;
        }//IdoszakParam2Xml

        /// <summary>
        /// Rebinds the combo box to prgvar.idoszakok and keeps prgvar.Aktidoszak_id in step with
        /// the selection. A stored id of 0, or one no longer in the list, selects the first item. A
        /// matching id reselects that period. An empty list sets the id to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IdoszakToDrpdown(ref ComboBox comboBoxidoszak)
        {
            // Clearing ItemsSource first makes the control rebind even when the same list object
            // is assigned again after the reload.
            comboBoxidoszak.ItemsSource = null;
            GetAllIdoszakWidthParams();
                 comboBoxidoszak.ItemsSource = prgvar.idoszakok;
            comboBoxidoszak.DisplayMemberPath = "idoszak_nev";
            if ((comboBoxidoszak.ItemsSource as List<idoszakwidthparams>).Count > 0)
            {
                if (prgvar.Aktidoszak_id == 0)
                {
                    comboBoxidoszak.SelectedIndex = 0;
                }
                else
                {
                    idoszakwidthparams seekille = prgvar.idoszakok.Find(x => x.idoszak_azonosito == prgvar.Aktidoszak_id);
                    if (seekille != null)
                    {
                        comboBoxidoszak.SelectedItem = seekille;
                    }
                    else
                    {
                        comboBoxidoszak.SelectedIndex = 0;
                    }

                }
                prgvar.Aktidoszak_id = (comboBoxidoszak.SelectedItem as idoszakwidthparams).idoszak_azonosito;
            }
            else
            {
                prgvar.Aktidoszak_id = 0;
            }

        }



        /// <summary>
        /// Finds the period that ends the day before akt starts; for example, akt starting on the
        /// first of a month matches a period ending on the previous day. If several match, the last
        /// one read wins. If none match, the fresh default object is returned. A null hasznalt
        /// becomes 0 and a null start becomes today.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public idoszakwidthparams Vanelozoidoszak(idoszakwidthparams akt)

        {
            idoszakwidthparams beadando = new idoszakwidthparams();
            using (var wkdc = new kontirdataEntities(ConnString))
            {
                DateTime d0 = akt.idoszak_kezdete.AddDays(-1);
                var qry = from del in wkdc.idoszak
                          where del.idoszak_vege == d0
                          select del;

                foreach (var del in qry)
                {
                    beadando.hasznalt = del.hasznalt??0;
                    beadando.hpparam = del.hpparam;
                    beadando.idoszak_azonosito = del.idoszak_azonosito;
                    beadando.idoszak_kezdete = del.idoszak_kezdete ?? DateTime.Today;
                    beadando.idoszak_nev = del.idoszak_nev;
                    beadando.idoszak_vege = del.idoszak_vege;
                }
                return beadando;
            }
        }

        /// <summary>
        /// Writes two text fragments for tablename to a fixed file, overwriting it. The first is a
        /// SELECT-shaped line listing the table's columns; the second has one switch case per
        /// column that formats the field with XmlConvert.ToString. Columns are read from syscolumns
        /// through the class's wkdc context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void general(string tablename, kontirdataEntities _wkdc)
        {
            var qry = wkdc.Database.SqlQuery<finfo>("select name,xtype  from syscolumns " +
                                                                              " where id = object_id(@p0) ", tablename);
            string leftpart = "SELECT * FROM " + tablename + "( ";
            string mezok = string.Empty;
            string mezok1 = string.Empty;
            string xmlsw = string.Empty;
            foreach (finfo waypoint in qry)
            {
                mezok = mezok + waypoint.name + ",";
                mezok1 = mezok1 + "\"" + waypoint.name + ",";

                // In the generated case, xtype 58, 61 and 189 get a DateTime cast and 106 a
                // decimal cast. Any other type is passed to XmlConvert.ToString uncast.
                switch (waypoint.xtype)
                {
                    case 58:
                    case 61:
                    case 189:
                        xmlsw = xmlsw + "\t\t\t" + "case \"" +
                       waypoint.name + "\" : return " + waypoint.name + " == null ? null : XmlConvert.ToString((DateTime)" +
                       waypoint.name + ");" + Environment.NewLine;

                        break;
                    case 106:
                        xmlsw = xmlsw + "\t\t\t" + "case \"" +
                       waypoint.name + "\" : return " + waypoint.name + " == null ? null : XmlConvert.ToString((decimal)" +
                       waypoint.name + ");" + Environment.NewLine;

                        break;
                    default:
                        xmlsw = xmlsw + "\t\t\t" + "case \"" + 
                            waypoint.name + "\": return " + waypoint.name + " == null ? null : XmlConvert.ToString(" +
                            waypoint.name + ");" + Environment.NewLine;
                        break;
                }
            }
            // Trims the trailing commas. A table with no columns makes Length - 1 negative, and
            // Substring throws.
            mezok = mezok.Substring(0, mezok.Length - 1);
            mezok1 = mezok1.Substring(0, mezok1.Length - 1);
            string source = leftpart + mezok + ") VALUES (" + mezok1 + ")";

            using (System.IO.StreamWriter file1 = new System.IO.StreamWriter(@"c:\temp\gen.bak"))
            {
                file1.Write(source.ToString() + System.Environment.NewLine);
                file1.Write(xmlsw.ToString() + System.Environment.NewLine);
            }
        }
    }

}//namespace
