/*
 * Loads exchange rates into the arfolyam table from two sources, the MNB SOAP service and an Excel
 * workbook, and also lists template files, reads accounting periods and rewrites a kix or krx XML
 * file into a .nav20 file. Both rate loaders open their own context and connection, work inside
 * one transaction, and insert or update rows keyed by currency code, bank id 1 and date. They
 * commit only after every row is processed, and roll back and return false on any exception. The
 * period methods read the shared wkdc context, and one of them refills the shared prgvar.idoszakok
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using kontirdotnet.MNBServiceReference;
using System.ServiceModel;
using Spire.Xls;
using System.Data.Entity;
using System.Runtime.CompilerServices;

using System.Xml;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Sends one GetExchangeRates request per devizatip row whose devrovnev is not null, with
        /// the period bounds formatted as yyyy-MM-dd strings, and upserts each returned day's rate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public bool MnbSoap(DateTime d0, DateTime d1)
        {
            // A separate context is used, and its connection is opened explicitly so that the
            // transaction started next covers every SaveChanges on it.
            kontirdataEntities _dc = new kontirdataEntities(prgvar.EFConnectionString);
            System.Data.Entity.DbContextTransaction _DbT = null;
            try
            {
                _dc.Database.Connection.Open();
                _DbT = _dc.Database.BeginTransaction();

                MNBServiceReference.MNBArfolyamServiceSoapClient svc = new MNBArfolyamServiceSoapClient();
                List<devizatip> dlist = new List<devizatip>();
                dlist = _dc.devizatip.Where(d => d.devrovnev != null).OrderBy(d => d.devrovnev).ToList();
                foreach (devizatip _d in dlist.ToList())
                {
                    MNBServiceReference.GetExchangeRatesRequestBody reqBody = new GetExchangeRatesRequestBody();
                    reqBody.startDate = d0.ToString("yyyy-MM-dd");
                    reqBody.endDate = d1.ToString("yyyy-MM-dd"); ;
                    reqBody.currencyNames = _d.devrovnev;
                    // soap request
                    GetExchangeRatesResponseBody repBody = svc.GetExchangeRates(reqBody);
                    // The service returns the rates as an XML string, which is parsed here; each
                    // Day element is expected to carry a date attribute and a Rate child.
                    StringReader srXml = new StringReader(repBody.GetExchangeRatesResult);
                    XElement xml = XElement.Load(srXml);

                    var childList1 = (from el in xml.Elements("Day") select el);
                    foreach (var day in childList1)
                    {
                        arfolyam arf = new arfolyam();
                        arf.bankid = 1;
                        arf.devrovnev = _d.devrovnev;
                        // Days missing either the date attribute or the Rate element are skipped
                        // without error.
                        if ((day.Attribute("date") != null) && (day.Element("Rate") != null))
                        {
                            arf.devdat = Convert.ToDateTime(day.Attribute("date").Value);
                            // The rate is divided by the Rate's unit attribute to give the value
                            // of one unit: Rate 250 with unit 100 stores 2.5. A missing unit
                            // attribute throws, which rolls back the whole run.
                            arf.devertk = Convert.ToDecimal(day.Element("Rate").Value) / Convert.ToInt32(day.Element("Rate").Attribute("unit").Value);
                            arf.deverte = arf.devertk;
                            arf.devertv = arf.devertk;
                            // This query reads the database, so rows added earlier in this same
                            // run and not yet saved are not matched by it.
                            var v_arf = _dc.arfolyam.Where(x => (x.devrovnev == arf.devrovnev) && (x.bankid == arf.bankid) && (x.devdat == arf.devdat));
                            if (v_arf.Count() > 0)
                            {
                                foreach (var a in v_arf)
                                {
                                    // Buy, mid and sell values all receive the same rate, and the
                                    // three EUR-based columns are reset to zero.
                                    a.deverte = arf.devertk;
                                    a.devertk = arf.devertk;
                                    a.devertv = arf.devertk;
                                    a.deverteure = 0;
                                    a.deverteurk = 0;
                                    a.deverteurv = 0;
                                }
                            }
                            else
                            {
                                _dc.arfolyam.Add(arf);
                            }
                        }
                    }

                }
                // Changes are written once, after all currencies, so a failure for any currency
                // discards the results of every currency.
                _dc.SaveChanges();
                _DbT.Commit();
                return (true);
            }
            catch (Exception E)
            {
                if (_DbT != null) _DbT.Rollback();
                return (false);
            }
            finally
            {

                // The connection is closed in every outcome, whether the run committed or rolled
                // back.
                if (_dc.Database.Connection.State ==  System.Data.ConnectionState.Open) _dc.Database.Connection.Close();
            }
        }
        /// <summary>
        /// Reads the first worksheet: row 1 holds currency headers from column 3 onward, and from
        /// row 3 down column 1 holds dates and each currency column holds rates. Unlike MnbSoap,
        /// the cell value is stored as is, with no division by a unit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public bool MnbExcelimport(DateTime d0, DateTime d1, string file)
        {
            kontirdataEntities _dc = new kontirdataEntities(prgvar.EFConnectionString);
            System.Data.Entity.DbContextTransaction _DbT = null;
            int optrow;
            DateTime optdate;
            try
            {
                string dnem;

                _dc.Database.Connection.Open();
                _DbT = _dc.Database.BeginTransaction();
                Workbook workbook1 = new Workbook();
                workbook1.LoadFromFile(file);

                Worksheet worksheet1 = workbook1.Worksheets[0];
                optrow = 1;
                int colo = 1;
                CellRange range = worksheet1.Range[optrow, colo];
                string  s = range.Value;
                int lastRow = worksheet1.LastRow;
                int lastCol = worksheet1.LastColumn;
                dnem = String.Empty;
                for (int colo1 = 3; colo1 <= lastCol; colo1++)
                {
                    // The header is cut to its first three characters, and only codes that already
                    // exist in devizatip are imported.
                    dnem = ExcelStringAdatOlvas(worksheet1, 1, colo1).SafeSubstring(0, 3);
                    if (_dc.devizatip.FirstOrDefault(x => x.devrovnev == dnem) != null)
                    {
                        for (int rowo = 3; rowo <= lastRow; rowo++)
                        {
                            range = worksheet1.Range[rowo, 1];
                            // A date cell that cannot be converted throws, which rolls back the
                            // whole import and returns false.
                            optdate = Convert.ToDateTime(range.Value);
                            // Both bounds are inclusive, so rows dated exactly d0 or d1 are
                            // imported.
                            if ((optdate >= d0) && (optdate <= d1))
                            {
                                range = worksheet1.Range[rowo, colo1];
                                arfolyam arf = new arfolyam();
                                arf.bankid = 1;
                                arf.devrovnev = dnem;
                                arf.devdat = optdate;
                                arf.devertk = Convert.ToDecimal(range.Value);
                                arf.deverte = arf.devertk;
                                arf.devertv = arf.devertk;

                                // megnezi van-e megfelelo arfolyam rekord
                                arfolyam v_arf = _dc.arfolyam.Where(x => ((x.devrovnev == arf.devrovnev) && (x.bankid == arf.bankid) && (x.devdat == arf.devdat))).FirstOrDefault();
                                // Only the first matching row is updated here, whereas MnbSoap
                                // updates every matching row.
                                if (v_arf != null)
                                {
                                    v_arf.deverte = arf.devertk;
                                    v_arf.devertk = arf.devertk;
                                    v_arf.devertv = arf.devertk;
                                    v_arf.deverteure = 0;
                                    v_arf.deverteurk = 0;
                                    v_arf.deverteurv = 0;
                                }
                                else
                                {
                                    _dc.arfolyam.Add(arf);
                                }
                            }
                        }
                    }
                }
                workbook1.Dispose();
                // Saving and committing happen together at the end, so the database sees either
                // every imported rate or none of them.
                _dc.SaveChanges();
                _DbT.Commit();
                return (true);
            }
            catch 
            {
                if (_DbT != null) _DbT.Rollback();
                return (false);
            }
            finally
            {

                if (_dc.Database.Connection.State ==  System.Data.ConnectionState.Open) _dc.Database.Connection.Close();
            }
        }
        /// <summary>
        /// Searches the template path and all its subfolders for .ktm files, and returns each
        /// file's title and path when the file has a title attribute and either no tipus attribute
        /// or a tipus equal to the argument's decimal text (2 matches "2" but not "02").
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public List<sablon> GetAllSablon(short tipus)
        {
            List<sablon> retval = new List<sablon>();
            string[] files = Directory.GetFiles(prgvar.TemplatePath(), "*.ktm", System.IO.SearchOption.AllDirectories);
            foreach (string file in files)
            {
                try
                {
                    System.Xml.Linq.XElement p = System.Xml.Linq.XElement.Load(file);

                    // a sablon típusa (tipus) szerint, mint a GetAllSablon(string): a levélsablonok (egyenlegközlő, felszólítás) nem időszaknyitók
                    if (p.Attribute("title") != null && (p.Attribute("tipus") == null || p.Attribute("tipus").Value == tipus.ToString()))
                    {
                        retval.Add(new sablon() { displnev = p.Attribute("title").Value, filenev = file });
                    }
                }
                catch { }
            }
            return retval;
        }
        [MethodImpl(MethodImplOptions.NoInlining)] public List<idoszak> GetAllIdoszak()
        {
            // Periods come from the shared wkdc context, newest start date first.
            return wkdc.idoszak.OrderByDescending(d => d.idoszak_kezdete).ToList();

        }
        /// <summary>
        /// Clears prgvar.idoszakok before refilling it, so repeated calls do not duplicate entries;
        /// a null hasznalt becomes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void GetAllIdoszakWidthParams()
        {
            var tmp = wkdc.idoszak.OrderByDescending(d => d.idoszak_kezdete);

            prgvar.idoszakok.Clear();
            foreach (idoszak ids in tmp)
            {
                idoszakwidthparams ip = new idoszakwidthparams();
                ip.hasznalt = ids.hasznalt.GetValueOrDefault(); ;
                ip.hpparam = ids.hpparam;
                ip.idoszak_azonosito = ids.idoszak_azonosito;
                ip.idoszak_kezdete = Convert.ToDateTime(ids.idoszak_kezdete); ;
                ip.idoszak_nev = ids.idoszak_nev;
                ip.idoszak_vege = ids.idoszak_vege;
                prgvar.idoszakok.Add(ip);
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)] public idoszak UtolsoIdoszak()
        {
            // When the table is empty, the result is an unsaved period whose only set field is an
            // end date on the last day of the previous calendar year.
            idoszak retval = new idoszak() { idoszak_vege = new DateTime(DateTime.Today.Year - 1, 12, 31) };
            // Picks the row with the highest idoszak_azonosito, which is not necessarily the row
            // with the latest start date.
            foreach (idoszak i1 in wkdc.idoszak.OrderByDescending(i => i.idoszak_azonosito).Take(1))
                retval = i1;
            return (retval);
        }
        /// <summary>
        /// Writes the result next to the input with ".nav20" appended, so a.kix becomes
        /// a.kix.nav20. Text rewrites are applied first, then an extension-specific restructuring
        /// for .kix or .krx inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void KixConvert(string  filename)
        {
            string filename1 = filename + ".nav20";

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(filename);
            string OriginalXML = doc.InnerXml;
            // The replacements below match exact lowercase text only.
            OriginalXML = strproc.LowerCaseTags(OriginalXML);
            OriginalXML = OriginalXML.Replace("</adat>", "</list>");
            // The declaration is changed to UTF-8 to match the encoding the writer below uses.
            OriginalXML = OriginalXML.Replace(@" encoding=""ISO-8859-2""", @" encoding=""UTF-8""");
            // The NAV namespace declarations are stripped so that the lookups below by plain
            // element names such as adatlap and ROGZITES find the elements.
            OriginalXML = OriginalXML.Replace(@" xmlns=""http://schemas.nav.gov.hu/OSA/1.0/api""", "");
            OriginalXML = OriginalXML.Replace(@" xmlns:ns2=""http://schemas.nav.gov.hu/OSA/1.0/api"" ns2:schemaVersion=""1.0"" ns2:productName=""OSA_APP"" ns2:productVersion=""3.0""", "");

            StringReader stringReader = new StringReader(OriginalXML);
            XmlTextReader reader = new XmlTextReader(stringReader);
            reader.XmlResolver = null;

            doc.Load(reader);
            Stream outStream = File.Open(filename1, FileMode.Create, FileAccess.Write, FileShare.None);
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = Encoding.GetEncoding("UTF-8");
            XmlWriter writer = XmlWriter.Create(outStream, xmlWriterSettings);
            doc.Save(writer);
            outStream.Close();

            // BEGIN NAV 2.0

            if (System.IO.Path.GetExtension(filename) == ".kix")
            {
                // The .kix branch reloads the file just written and restructures it.
                XElement eltT = XElement.Load(filename1);

                if (eltT != null)
                {
                    // Adding this default namespace attribute only becomes consistent with the
                    // element names once every element is moved into the same namespace by the
                    // rename loop further down.
                    XAttribute domAttrib2 = new XAttribute("xmlns", "http://schemas.nav.gov.hu/OSA/1.0/api");
                    eltT.Add(domAttrib2);
                }

                // Selects adatlap elements whose dnemarfolyam child is not "1"; an adatlap without
                // that child throws here, and the exception reaches the caller because this method
                // has no catch.
                var filist1 = eltT.Elements("adatlap").Where(p => p.Element("dnemarfolyam").Value != "1");

                if (filist1 != null)
                {
                    var filist2 = from el in filist1.Elements("fejlec") select el;
                    foreach (var fej in filist2)
                    {
                        // Each dnem value other than "1" is converted to XML text and parsed, so a
                        // result that is not well-formed throws.
                        var filist3 = from el in fej.Elements("dnem") where el.Value != "1" select el;
                        foreach (XElement devr in filist3)
                        {
                            string s1 = devr.Value;

                            s1 = strproc.Kontirfbparam2xmlparam(s1);

                            // The original text is cleared first, so that only the parsed element
                            // remains inside dnem.
                            devr.Value = String.Empty;

                            XElement xeltemp = XElement.Parse(s1);
                            devr.Add(xeltemp);
                        }
                    }
                }
                // ToList takes a snapshot before renaming, and every element, including the root,
                // is put into the NAV namespace.
                foreach (XElement e in eltT.DescendantsAndSelf().ToList())
                    e.Name = XNamespace.Get("http://schemas.nav.gov.hu/OSA/1.0/api") + e.Name.LocalName;
                eltT.Save(filename1);
            }

            // END NAV 2.0
            if (System.IO.Path.GetExtension(filename) == ".krx")
            {
                // The .krx branch turns the dnemvaltoar and dnemarfolyam attributes of each
                // ROGZITES element into child elements.
                XElement eltK = XElement.Load(filename1);

                if (eltK != null)
                {
                    XAttribute domAttrib2 = new XAttribute("xmlns", "http://schemas.nav.gov.hu/OSA/1.0/api");
                    eltK.Add(domAttrib2);
                }

                var filist1 = from el in eltK.Elements("ROGZITES") select el;
                if (filist1 != null)
                {
                    foreach (XElement fej in filist1)
                    {
                        XAttribute domAttrib12 = fej.Attribute("dnemvaltoar");
                        if (domAttrib12 != null)
                        {
                            string s11 = domAttrib12.Value;
                            XElement xeltemp12 = XElement.Parse(strproc.Kontirfbparam2xmlparam(s11));
                            fej.AddFirst(xeltemp12);
                        }
                        XAttribute domAttrib22 = fej.Attribute("dnemarfolyam");
                        if (domAttrib22 != null)
                        {
                            string s11 = domAttrib22.Value;
                            // The value is spliced into XML text, so a value containing characters
                            // such as < or & makes Parse throw.
                            XElement xeltemp12 = XElement.Parse(@"<DNEM_ALAPERT>" + s11.UppercaseFirst() + "</DNEM_ALAPERT>");
                            // Because both new elements are added with AddFirst, DNEM_ALAPERT ends
                            // up before the element built from dnemvaltoar.
                            fej.AddFirst(xeltemp12);
                        }

                        // Removes all attributes of ROGZITES, not just the two converted above.
                        fej.RemoveAttributes();

                    }
                }
                foreach (XElement e in eltK.DescendantsAndSelf().ToList())
                    e.Name = XNamespace.Get("http://schemas.nav.gov.hu/OSA/1.0/api") + e.Name.LocalName;
                eltK.Save(filename1);
            }
        }
    }
}
