/*
 * Stores and reads the current user's remote-registration settings (tax number, email, password,
 * file name) as named parameters inside the user's profile string, and prints them into a PDF
 * registration sheet. The same settings feed the upload: Tavrogzitesadatokupload turns a fixed
 * list of tables, filtered by the active period, into XML with Tavrogzitestablak2Xml and sends it
 * through the SOAP client. Every profile method looks up the logged-in user by
 * prgvar.Aktuseradat.kruserid and opens its own short-lived context. The file also runs a database
 * script through SMO and keeps a list of navfolyo rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Resources;
using System.Globalization;
using System.Data.Entity.Core.Objects;
using kontirdotnet.TavrogzitServiceReference;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TavrogzitesRegadatok GetTavrogzitesregadatok()
        {
          using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                // When no user row matches the current id, the result is returned with its fields
                // as constructed; nothing is read from the profile.
                TavrogzitesRegadatok result = new TavrogzitesRegadatok();
                kruser user = context.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid).FirstOrDefault();
                if (user != null)
                {
                    // A key missing from the profile yields the empty-string default passed here,
                    // not null.
                    result.email = strproc.FindStringParam(user.userprofile, "tavrogzit_email", string.Empty);
                    result._passw = strproc.FindStringParam(user.userprofile, "tavrogzit_passw", string.Empty);
                    result.adoszam = strproc.FindStringParam(user.userprofile, "tavrogzit_adoszam", string.Empty);
                }

                return result;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetTavrogzitesregadatok(TavrogzitesRegadatok setadat)
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                try
                {
                    // A missing user skips the update, but the method still returns true, so
                    // callers cannot tell "no user" from "saved".
                    kruser user = context.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid).FirstOrDefault();
                    if (user != null)
                    {
                        context.kruser.Attach(user);
                        string userprofile = user.userprofile;

                        // Each call rewrites or adds one key inside the local copy of the profile
                        // string; the copy must be assigned back to user.userprofile for
                        // SaveChanges to see a change.
                        strproc.SetStringParam(ref userprofile, "tavrogzit_email", setadat.email);
                        strproc.SetStringParam(ref userprofile, "tavrogzit_passw", setadat._passw);
                        strproc.SetStringParam(ref userprofile, "tavrogzit_adoszam", setadat.adoszam);
                        user.userprofile = userprofile;
                        context.SaveChanges();
                    }

                    return true;
                }
                catch
                {
                    // Any database or profile error is swallowed and reported only as false.
                    return false;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetTavrogzitesFileadat(string fname)
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                try
                {
                    kruser user = context.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid).FirstOrDefault();
                    if (user != null)
                    {
                        context.kruser.Attach(user);
                        string userprofile = user.userprofile;

                        // Only the tavrogzit_file key is touched; the other registration keys in
                        // the profile stay as they are.
                        strproc.SetStringParam(ref userprofile, "tavrogzit_file", fname);
                        user.userprofile = userprofile;
                        context.SaveChanges();
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTavrogzitesFileadat()
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                string result = string.Empty;
                kruser user = context.kruser.Where(p => p.kruserid == prgvar.Aktuseradat.kruserid).FirstOrDefault();

                if (user != null)
                {
                    // Returns the stored name, or an empty string when the key or the user is
                    // missing.
                    result = strproc.FindStringParam(user.userprofile, "tavrogzit_file", string.Empty);
                }

                return result;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Tavrogzitesregisztracioreport(Listaparams parx)
        {
            try
            {
                // Body text is 8 points when pdfoldaltip is 0 and 9 points for any other value.
                int fontsize = 0;
                Listaparams pars = parx;
                // The registration values come from the profile before the page is built, so the
                // sheet shows what was last saved by SetTavrogzitesregadatok.
                TavrogzitesRegadatok regadat = GetTavrogzitesregadatok();
                kontirdataEntities context = new kontirdataEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                TPDFReport pdfdoc = new TPDFReport(strproc.PdfDllPath(), false);

                // Fills the page headers first; the PDF file name is known only after this call,
                // so it is copied into pars straight away.
                pdflistafejlecekkitolt(context, ref pdfdoc, pars, string.Empty);
                pars.pdffilename = pdfdoc.fname;

                if (pars.pdfoldaltip == 0)
                {
                    fontsize = 8;
                }
                else
                {
                    fontsize = 9;
                }
              
              // The table is a single full-width column with no left margin, so each
              // TablazatSorRajzol call below prints one line of text across the page.
              pdfdoc.r[1].fontsize = fontsize;
                pdfdoc.r[1].fejfontstyle = 2;
                pdfdoc.r[1].fejfontsize = 8;
                pdfdoc.r[1].fejlecalavonal = true;
                pdfdoc.r[1].oszlopokszama = 1;
                pdfdoc.r[1].tablaszelesseg = 100;
                pdfdoc.r[1].balmargo = 0;
                pdfdoc.r[1].fejlecadat[0] = "";
                pdfdoc.r[1].szelesseg[0] = 100;

                // Soremeles calls put vertical gaps between blocks; they run before the row they
                // separate.
                pdfdoc.Soremeles(10);

                // Title row: fontstyle 2 with igazitas 1, while the body rows below use fontstyle
                // 0 and igazitas 0.
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz1;
                pdfdoc.r[1].fontstyle = 2;
                pdfdoc.r[1].igazitas[0] = 1;
                pdfdoc.TablazatSorRajzol(1, false);
                
                pdfdoc.Soremeles(20);
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz2;
                pdfdoc.r[1].fontstyle = 0;
                pdfdoc.r[1].igazitas[0] = 0;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(10);

                pdfdoc.r[1].adat[0] = TipResources.Adoszam + ":" + regadat.adoszam;
                pdfdoc.r[1].fontstyle = 1;
                // The tax-number line is written with URLir instead of as a table row, using the
                // same font size chosen above.
                pdfdoc.URLir(0, pdfdoc.r[1].adat[0], fontsize, 1);
                pdfdoc.Soremeles(30);

                pdfdoc.r[1].adat[0] = TipResources.Tavrogz3 + parx.cegnev + TipResources.Tavrogz4;
                pdfdoc.r[1].fontstyle = 0;
                pdfdoc.r[1].igazitas[0] = 0;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(20);

                // These three rows print the tax number, email and password from the profile after
                // fixed resource texts.
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz5 + regadat.adoszam;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz6 + regadat.email;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz7 + regadat.passw;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(20);

                pdfdoc.r[1].adat[0] = TipResources.Tavrogz8;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(10);

                pdfdoc.r[1].adat[0] = TipResources.Tavrogz9;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(10);

                pdfdoc.r[1].adat[0] = TipResources.Tavrogz10;
                pdfdoc.TablazatSorRajzol(1, false);
                pdfdoc.Soremeles(10);

                pdfdoc.r[1].adat[0] = TipResources.Tavrogz11;
                pdfdoc.TablazatSorRajzol(1, false);

                pdfdoc.Soremeles(30);
                pdfdoc.r[1].fontstyle = 2;
                pdfdoc.r[1].adat[0] = TipResources.Tavrogz12;
                pdfdoc.TablazatSorRajzol(1, false);

                // Veglegesit must come before pdfSave; kellsave is set so the save actually writes
                // the file.
                pdfdoc.Veglegesit();
                pdfdoc.kellsave = true;
                byte[] @sbyte = new byte[1];
                pdfdoc.pdfSave(ref @sbyte);

                // The file name is copied again after saving; any failure anywhere in the method
                // is silently ignored and the caller gets no signal.
                pars.pdffilename = pdfdoc.fname;
            }
            catch { }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Tavrogzitestablak2Xml(string[] tablak, out string xml, Int16 id)
        {
            xml = string.Empty;
                   // Create an XmlDocument object.
          try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Create an XML declaration. 
                XmlNode xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

                //Add the new node to the document.
                xmlDoc.AppendChild(xmldecl);

                // The root element carries a fixed azonosito attribute and a default namespace
                // attribute, and each table becomes a Tabla child holding one Rekord per row.
                XmlNode root = xmlDoc.CreateElement("CsomagBDU");
                XmlAttribute xtarga = xmlDoc.CreateAttribute("azonosito");
                xtarga.Value = "Tavrogzit-export";
                root.Attributes.Append(xtarga);

                XmlAttribute xattr2 = xmlDoc.CreateAttribute("xmlns");
                root.Attributes.Append(xattr2);

                xattr2.Value = "http://namespaces.gov.hu/bdu/v1";
                xmlDoc.AppendChild(root);

                // Tables in this list are exported without the iscantmodify filter; all other
                // tables export only rows where that flag is null or 0.
                string[] nincstilalom = new string[] {"Beallitas", "Jovahagyas", "Dokumentumtipus", "DokumentumtipusRaktarozas", "DokumentumtipusRaktarozas2" };

                using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
				{
                    System.Data.Entity.Core.Objects.ObjectContext objcont = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)context).ObjectContext;
                    foreach (string ss in tablak)
                    {
                        XmlNode tebreak = xmlDoc.CreateElement("Tabla");
                        XmlAttribute xtab = xmlDoc.CreateAttribute("tablanev");
                        xtab.Value = ss;
                        tebreak.Attributes.Append(xtab);
                        root.AppendChild(tebreak);

                        // Reads the column names and SQL type names of dbo.<table> from the system
                        // catalog; the table name is passed as a parameter to object_id.
                        var fieldlist = context.Database.SqlQuery<tablafield>(@"select c.name,typ.name as strtype from sys.columns as c inner join sys.types as typ on c.system_type_id = typ.system_type_id where c.object_id=object_id(@p0)", "dbo." + ss).ToList();
                        string fieldnames = string.Empty;
                        foreach (tablafield tf in fieldlist)
                        {
                            fieldnames = fieldnames + "\"" + tf.name + "\",";
                        }
                        // Drops the trailing comma. If the table has no columns or does not exist,
                        // the list is empty and Substring(0, -1) throws, so the whole export
                        // returns false.
                        fieldnames = fieldnames.Substring(0, fieldnames.Length - 1);
                        // Column and table names are double-quoted, and the period id is bound
                        // through the @id parameter rather than joined into the text.
                        string ssql = @"select " + fieldnames + " from \"" + ss + "\"" + @" where idoszak_azonosito=@id" + (nincstilalom.Contains<string>(ss) ? string.Empty : @" and isnull(iscantmodify,0)=0");
                        var objq =  new ObjectQuery<System.Data.Common.DbDataRecord>(ssql, objcont);
                        objq.Parameters.Add(new ObjectParameter("id", id));

                        foreach (System.Data.Common.DbDataRecord row in objq)
                        {
                            XmlNode tab = xmlDoc.CreateElement("Rekord");
                            tebreak.AppendChild(tab);
                            for (int i = 0; i < row.FieldCount; i++)
                            {
                                string fnev = row.GetName(i);
                                // The bdu_feltoltve column is selected but never written to the
                                // XML.
                                if (fnev != "bdu_feltoltve") { 
                                string fvalue = Convert.ToString(row.GetValue(i)).Trim() ;

                                // Numeric values get a dot decimal separator, so a value rendered
                                // as "12,50" under the current culture is written as "12.50".
                                if (fieldlist.Where(u => u.name == fnev).FirstOrDefault().strtype == "numeric")
                                    fvalue = fvalue.Replace( ',', '.');
                                // Non-empty datetime values are reformatted to year-month-day
                                // only, dropping the time part; empty values stay empty.
                                if (fieldlist.Where(u => u.name == fnev).FirstOrDefault().strtype == "datetime" && fvalue != string.Empty)
                                    fvalue = Convert.ToDateTime(fvalue).ToString("yyyy'-'MM'-'dd");
                                XmlNode attrib = xmlDoc.CreateElement("Mezo");
                                XmlAttribute xtattrib = xmlDoc.CreateAttribute("mezonev");
                                xtattrib.Value = fnev;
                                attrib.Attributes.Append(xtattrib);
                                // metaadat is inserted as raw XML markup, so it must hold
                                // well-formed XML or the export fails; every other field is
                                // escaped as plain text.
                                if (fnev == "metaadat") {                                 
                                    attrib.InnerXml = fvalue;
                                }
                                else
                                {
                                    attrib.InnerText = fvalue;
                                }
                                tab.AppendChild(attrib);
                                }
                            }
                        }
                    }
                }

                // On success xml holds the whole document including the declaration; on any
                // exception it stays the empty string set at the start.
                xml = xmlDoc.InnerXml;

                return true;
            }
            catch
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Tavrogzitesadatokupload(TavrogzitesRegadatok radat)
        {
            try
            {
                string[] tablaknev = new string[] { "Beallitas", "CsatlakozTelephelyAdoszaffal", "Dokumentumtipus", "DokumentumtipusRaktarozas", "DokumentumtipusRaktarozas2", "Felhasznalo", "Fokonyvselemek", "Jovahagyas" };
                string xml = string.Empty;
                // Exports the tables for the active period; the eight names include the five
                // exempt tables listed in Tavrogzitestablak2Xml.
                bool result = Tavrogzitestablak2Xml(tablaknev, out xml, prgvar.Aktidoszak.idoszak_azonosito);
                // The hash covers tax number, email, password, the update date and z in that
                // order; the same date string is sent as its own argument, so both sides can hash
                // the same text.
                string shash = strproc.Md5AddSecret(radat.adoszam + radat.email + radat.passw + prgvar.Updatedate.ToString("yyyy'-'MM'-'dd") + z);

                TavrogzitesWebServiceSoapClient ac = new TavrogzitesWebServiceSoapClient();

                // Using &= means either a failed export or a false answer from the service makes
                // the result false. The service is still called when the export failed, and xml is
                // then the empty string.
                result &= ac.BDU(radat.adoszam, radat.email, radat.passw, prgvar.Updatedate.ToString("yyyy'-'MM'-'dd"), shash, xml);
                return result;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DatabaseUpdate()
        {
            // The wait cursor is reset after the catch block, which does not rethrow, so it is
            // cleared on both success and failure.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // the program's own script (kontir.sql), written to run again on an existing company database, as Cegdatabaseupdate runs it
                string ssql = strproc.File2Base64String(prgvar.AbsPath() + @"Accessdbs\kontir.xls", true);
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(prgvar.ConnectionString);
                Microsoft.SqlServer.Management.Common.ServerConnection connection = new Microsoft.SqlServer.Management.Common.ServerConnection(conn);
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(connection);

                // SMO's ServerConnection.ExecuteNonQuery splits the script on GO separators and
                // runs each batch in turn.
                server.ConnectionContext.ExecuteNonQuery(ssql);

                server.ConnectionContext.Disconnect();
            }
            catch (Exception e)
            {
                // Errors are shown to the user with the inner exception message on a second line
                // when there is one; nothing is returned to the caller.
                MessageBox.Show(e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty));
            }
            Mouse.OverrideCursor = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<navfolyo> Getallnavfolyo()
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                // Sorted by nev in descending order.
                return context.navfolyo.OrderByDescending(p => p.nev).ToList();

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetNavfolyoadat(navfolyo adat)
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                try
                {
                    // A null argument saves nothing and still returns true.
                    if (adat != null)
                    {
                        context.navfolyo.Add(adat);
                        context.SaveChanges();
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DelNavfolyoadat(int id)
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                try
                {
                    // First throws when no row has this id, which the catch turns into false.
                    navfolyo nf = context.navfolyo.Where(p => p.navfolyoid == id).First();
                    if (nf != null)
                    {
                        context.navfolyo.Remove(nf);
                        context.SaveChanges();
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
    }

    
}
