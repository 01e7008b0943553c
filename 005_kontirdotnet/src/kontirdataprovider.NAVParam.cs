/*
 * Exports NAV parameter tables to an XML file and drives the NAV check-list report. NAVParam2Xml
 * builds one document whose root element carries display text, period and creation date. For each
 * requested table it reads the column list from MAP_OBJECTS, queries that table for the given year
 * and writes every record as a row of named field elements. NAVEllista loads the apeh_ael rows for
 * a print type and hands them, with the PDF report, data context and parameters, to
 * NavEllenorzoListaContext. It runs that context's PrintKulonosEsetek in a progress dialog and,
 * for PDF output, finishes and saves the report afterwards. Both methods catch every exception and
 * report it through an error string and a false result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true after saving to filenev, or false with err filled when any step throws.
        /// Save is the last step, so a failure before it means this call writes no file.
        /// </summary>
        public bool NAVParam2Xml(string[] tablak, string filenev, string Display, short ev, ref string err)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                //(1) the xml declaration is recommended, but not mandatory
                XmlNode xmldecl;
                // The declaration names Windows-1252, so Save writes the file in that encoding
                // instead of UTF-8.
                xmldecl = doc.CreateXmlDeclaration("1.0", "Windows-1252", null);

                doc.AppendChild(xmldecl);
                XmlNode gyoker = doc.CreateElement(prgvar.NAVParam);

                XmlAttribute leiras = doc.CreateAttribute(prgvar.NAVDisplay);
                leiras.Value = Display;
                gyoker.Attributes.Append(leiras);
                XmlAttribute idoszak = doc.CreateAttribute(prgvar.NAVIdoszak);
                // ev is a two-digit year counted from 2000: ev = 24 gives the attribute text
                // "2024".
                idoszak.Value = "20" + ev.ToString();

                gyoker.Attributes.Append(idoszak);
                XmlAttribute keszites = doc.CreateAttribute(prgvar.NAVKeszites);
                gyoker.Attributes.Append(keszites);
                // The creation attribute is today's date in yyyy.MM.dd form; the dots are literal
                // separators.
                keszites.Value = DateTime.Today.ToString("yyyy.MM.dd");

                doc.AppendChild(gyoker);
                // The connection lives only for the export. The ObjectContext view is needed
                // because the per-table queries below are ObjectQuery Entity SQL queries, while
                // the column lookup uses raw SQL on the DbContext.
                using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    ObjectContext _ocdc = ((IObjectContextAdapter)_wkdc).ObjectContext;
                    foreach (string s in tablak)
                    {
                        // Each table name gets its own element, appended to the root before its
                        // rows are read, so a table with no records still appears as an empty
                        // element.
                        XmlNode tabla = doc.CreateElement(prgvar.NAVAdat);

                        XmlAttribute xtabla = doc.CreateAttribute(prgvar.NAVDisplay);

                        xtabla.Value = s;
                        tabla.Attributes.Append(xtabla);
                        gyoker.AppendChild(tabla);
                        // MAP_OBJECTS lists the source columns that belong to the NAV object. The
                        // table name is bound as @p0, and the column names come back as plain
                        // strings.
                        DbRawSqlQuery<string> query = _wkdc.Database.SqlQuery<string>("SELECT SOURCECOLUMN_NAME FROM MAP_OBJECTS WHERE NAV_OBJECT_NAME = @p0", s);
                        {
                            string _score = string.Empty;
                            foreach (string _st in query)
                            {
                                // Column names are wrapped in brackets and joined with leading
                                // commas: for columns A and B the loop builds ",[A],[B]".
                                _score = _score + ",[" + _st + "]";
                            }

                            // Substring(1) drops the first comma, turning ",[A],[B]" into
                            // "[A],[B]". With no mapped columns the string stays empty,
                            // Substring(1) throws, and the catch turns that into err.
                            _score = _score.Substring(1);
                            ObjectQuery<DbDataRecord> _currentrow = null;
                            // The period record for 1 January of 2000 + ev supplies
                            // idoszak_azonosito. That value filters the negyedev and ev tables,
                            // while every other table is filtered on EV with the year as text,
                            // e.g. "24" for ev = 24.
                            idoszakwidthparams idszak = GetIdoszak(new DateTime(2000 + ev, 1, 1));
                            short vfejlecazon = idszak.idoszak_azonosito;
                            switch (s)
                            {
                                case "negyedev":

                                    // Table and column names cannot be bound as parameters, so
                                    // they go into the query text; only the filter value is bound
                                    // as par1.
                                    _currentrow = new ObjectQuery<DbDataRecord>("SELECT " + _score + " from " + s + " WHERE EV = @par1", _ocdc);
                                    _currentrow.Parameters.Add(new ObjectParameter("par1", vfejlecazon));
                                    break;
                                case "ev":
                                    _currentrow = new ObjectQuery<DbDataRecord>("SELECT " + _score + " from " + s + " WHERE IDOSZAK = @par1", _ocdc);
                                    _currentrow.Parameters.Add(new ObjectParameter("par1", vfejlecazon));
                                    break;
                                default:
                                    _currentrow = new ObjectQuery<DbDataRecord>("SELECT " + _score + " from " + s + " WHERE EV = @par1", _ocdc);

                                    _currentrow.Parameters.Add(new ObjectParameter("par1", ev.ToString()));

                                    break;
                            }


                            // Each record becomes a row element under its table element; which
                            // field elements it gets depends on the table.
                            foreach (DbDataRecord record in _currentrow)

                            {
                                XmlNode adat = doc.CreateElement(prgvar.NAVAdatsor);
                                tabla.AppendChild(adat);
                                switch (s)
                                {

                                    case "negyedev":
                                        {
                                            for (int i = 0; i < record.FieldCount; i++)
                                            {
                                                string csszoveg = record.GetName(i);
                                                // For negyedev only the HPPARAM column is exported
                                                // and its other columns are skipped. Its text is
                                                // searched with FindStringParam for each tag, with
                                                // {0} filled by the full year, so "[[BETU{0}]]"
                                                // becomes "[[BETU2024]]" for ev = 24.
                                                if (csszoveg == "HPPARAM")
                                                {
                                                    string xtar = Convert.ToString(record.GetValue(i));
                                                    string[] htag = { "[[BETU{0}]]", "[[BETU{0}INY]]", "[[BETUCSAR{0}]]", "[[BETUCSARINY{0}]]", "[[BETULAJ{0}]]", "[[BETULAJINY{0}]]", "[[BETUNORM{0}]]", "[[BETUNORMINY{0}]]", "[[BETUSZA{0}]]", "[[TABLARACSOS{0}]]"
                                        };
                                                    foreach (string s1 in htag)
                                                    {
                                                        string rekordertek = strproc.FindStringParam(xtar, string.Format(s1, 2000 + ev), "");
                                                        XmlNode ainf = doc.CreateElement(prgvar.NAVAdatsorertek);
                                                        XmlAttribute aoszlopok = doc.CreateAttribute(prgvar.NAVMezo);
                                                        aoszlopok.Value = string.Format(s1, 2000 + ev);


                                                        ainf.Attributes.Append(aoszlopok);
                                                        // InnerXml parses the found value as markup. Text
                                                        // that is not a well-formed fragment makes this
                                                        // throw, which ends the whole export in the catch.
                                                        ainf.InnerXml = rekordertek;
                                                        adat.AppendChild(ainf);
                                                    }



                                                }

                                            }
                                        }
                                        break;

                                    default:
                                        {

                                            for (int i = 0; i < record.FieldCount; i++)
                                            {
                                                string csszoveg = record.GetName(i);
                                                // Convert.ToString turns DBNull into an empty
                                                // string, so null columns become empty elements.
                                                string rekordertek = Convert.ToString(record.GetValue(i));
                                                XmlNode ainf = doc.CreateElement(prgvar.NAVAdatsorertek);
                                                XmlAttribute aoszlopok = doc.CreateAttribute(prgvar.NAVMezo);
                                                aoszlopok.Value = csszoveg;
                                                ainf.Attributes.Append(aoszlopok);


                                                // BEXPRDAT is always written with an empty value,
                                                // whatever the database holds.
                                                if (csszoveg == "BEXPRDAT")
                                                {
                                                    ainf.InnerText = string.Empty;
                                                }
                                                else
                                                { ainf.InnerText = rekordertek; }

                                                adat.AppendChild(ainf);
                                            }

                                        }
                                        break;
                                }
                            }

                        }
                    }
                }
                doc.Save(filenev); return true;
            }
            catch (Exception ex)
            {
                // The message carries the exception text and, when present, the inner exception's
                // text on a new line.
                err = "Hiba történt! " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : string.Empty);
                return false;
            }
        }

        /// <summary>
        /// PDF output (output 0) is prepared here and the per-row work happens in the
        /// progress-dialog worker. Returns false when the worker ends with bbreak set or when
        /// anything throws, with the text in parx.err.
        /// </summary>
        public bool NAVEllista(ref Listaparams parx)
        {
            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                int ikru = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool rvissza = true;
                ProgressDialog.ProgressDialogResult result;


                idoszakwidthparams idszak = GetIdoszak(par.datumtol);
                ValtozoKiertekelesehezseged vseged = new ValtozoKiertekelesehezseged(_wkdc, idszak);
                vseged.datumtol = par.datumtol;
                vseged.datumig = par.datumig;
                // The report object is created for every output mode, but headers, fonts and
                // saving happen only when output is 0.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idszak.hpparam);
                    par.pdffilename = PDFReport.fname;
                    int mofont;
                    // Page type 0 uses an 8-point font for the row template; any other type uses
                    // 9.
                    if (par.pdfoldaltip == 0)
                        mofont = 8; else mofont = 9;
                    PDFReport.r[1].fontsize = mofont;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                }

                // Rows come in sorrend order for the chosen print type. Their count jx goes to the
                // worker along with the rest of the shared state.
                string szoveg = "SELECT * FROM apeh_ael WHERE nyomtip_azon = @p0 ORDER BY sorrend";
                IEnumerable<apeh_ael> searchResults = _wkdc.Database.SqlQuery<apeh_ael>(szoveg, par.nyomtip_azon);
                ObservableCollection<apeh_ael> adatok = new ObservableCollection<apeh_ael>(searchResults);
                int jx = adatok.Count();

                NavEllenorzoListaContext lista = new NavEllenorzoListaContext { observable = adatok, par = par, vseged = vseged, PDFReport = PDFReport, _wkdc = _wkdc, jx = jx, provider = this };
                // Execute runs PrintKulonosEsetek under the progress dialog over the main window.
                // The context's bbreak flag is read afterwards to tell whether the run was
                // stopped.
                result =
                    ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Feldolgozás!", lista.PrintKulonosEsetek, new ProgressDialog.ProgressDialogSettings(true, true, false));
                bbreak = lista.bbreak;
                if (par.output == 0)
                {
                    // The closing line, finalising and saving happen after the worker returns even
                    // when bbreak is set, so a stopped run still saves a PDF. pdffilename is read
                    // again after the save.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfadat = new byte[1];
                    PDFReport.pdfSave(ref pdfadat);
                    par.pdffilename = PDFReport.fname;
                }
                return rvissza && !bbreak;
            }
            catch (Exception ex)
            {
                parx.err = "Hiba történt! " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : string.Empty);
                return false;
            }
        }




    }
}
