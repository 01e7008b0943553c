/*
 * Builds an XML listing of report values for a date range and writes it as document.xml, zipped
 * into the file at filenev. Rows come from three sources in a fixed order. The first is imelemek
 * items, whose stored text value is parsed. The other two are the row sets selected by the
 * combination's immerleg and imeredmeny fields, whose formulas a KontirKiertekelo evaluates over
 * the period's VAT rows and monthly ledger values. Formula errors collect in the helper's SumErr
 * and make the method return false with that text in err. Any exception is reported through err
 * instead.
 */
using kontirdotnet.ProgressDialog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Xml;
using System.Data.Entity;
using System.Windows.Documents;
using Ionic.Zip;

using kontirdotnet;

namespace kontirdotnet
{
public partial class kontirdataprovider
{
    /// <summary>
    /// Returns true only if no exception occurs and every evaluated formula succeeds. Otherwise err
    /// holds the accumulated formula errors or the exception text. The XML and the zip are written
    /// to the folder of filenev.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Obrxmlfelad(string nyomtnev, DateTime datumtol, DateTime datumig,string filenev, idoszakwidthparams aidoszak, ref string err)
    {
        // Stays true unless SumErr has text after building, or the catch block runs.
        bool rslt = true;
        string errx = string.Empty;
        bool bbreak = false;
        try
        {
            // The context lives for the whole export, because the queries and the evaluator's
            // helper data all read through it.
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {

                ValtozoKiertekelesehezseged vseged = new ValtozoKiertekelesehezseged(_wkdc, aidoszak);
                // Both bounds are cut to midnight, so the time part of the passed dates does not
                // affect the queries below.
                vseged.datumtol = datumtol.Date;
                vseged.datumig = datumig.Date;
                // VAT collection rows and monthly ledger values for the range are loaded once into
                // the helper, and the evaluator reads them from there.
                vseged.afagyujtossorok = GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                Listaparams par = new Listaparams();
                par.datumtol = vseged.datumtol;
                par.datumig = vseged.datumig;
                vseged.fokonyvitorzsertekek = GettAllFokonyvitorzsertekHavibontasbanExcelhez(_wkdc, par);

                KontirKiertekelo kiertekelo = new KontirKiertekelo(vseged);
                // The evaluator gets year and month bounds. For example, 2023-03-15 to 2023-06-30
                // gives Evtol 2023, Evig 2023, Hotol 3 and Hoig 6.
                kiertekelo.Evtol = vseged.datumtol.Year;
                kiertekelo.Evig = vseged.datumig.Year;
                kiertekelo.Hotol = vseged.datumtol.Month;
                kiertekelo.Hoig = vseged.datumig.Month;

                XmlDocument doc = new XmlDocument();

                // The declaration must be the document's first child, so it is appended before the
                // root element.
                XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(docNode);

                // The root element carries a version attribute of 1.0.
                XmlNode khappNode = doc.CreateElement("GENERAL");
                XmlAttribute verxml = doc.CreateAttribute("version");
                verxml.Value = "1.0";
                khappNode.Attributes.Append(verxml);
                doc.AppendChild(khappNode);

                XmlNode heaNode = doc.CreateElement("TAXPAYER");
                khappNode.AppendChild(heaNode);

                XmlNode gennode = doc.CreateElement("GENERAL");
                heaNode.AppendChild(gennode);

                // The header holds fixed values. INVOICEPERIOD is left empty.
                XmlNode gennodenode = doc.CreateElement("REC_TOT");
                gennodenode.InnerText = "1";
                gennode.AppendChild(gennodenode);
                XmlNode gennodenode2 = doc.CreateElement("SOFTTYPE");
                gennodenode2.InnerText = "1.0";
                gennode.AppendChild(gennodenode2);
                XmlNode gennodenode3 = doc.CreateElement("INVOICEPERIOD");
                gennode.AppendChild(gennodenode3);

                // MEZOK is the container that every loop below appends its ELEMEK blocks to, so
                // the output order is q1 rows, then q2 rows, then q3 rows.
                XmlNode mezokek = doc.CreateElement("MEZOK");
                heaNode.AppendChild(mezokek);


                #region Of Head


                // Keeps items with no validity date or one on or after the start date, sorted by
                // elem_sorrend.
                List<imelemek> q1 = (from e in _wkdc.imelemek
                                     where (e.elem_ervenyes == null || e.elem_ervenyes >= datumtol.Date)
                                     orderby e.elem_sorrend
                                     select e).ToList();
                // The combination is picked by the nyomtnev code. Its immerleg and imeredmeny
                // fields choose the rows for q2 and q3.
                imkombinacio kombi =
                    (from kk in _wkdc.imkombinacio where kk.kombinaciokod == nyomtnev select kk).FirstOrDefault();
                var idoszak = GetIdoszak(datumtol).idoszak_azonosito;

                // Each return row is joined to the formulas with the same row and column
                // identifiers. Formulas of type 3 are skipped, and the pairs are ordered by
                // bevsrsz, then oszlopszam.
                var q2 = (from b in _wkdc.imbevallas
                          from i in _wkdc.imkepletek
                          where
                              (b.bevallas == kombi.immerleg) &&
                              (b.sorazonosito == i.sorazonosito && b.oszlopazonosito == i.oszlopazonosito &&
                               i.keplettip != 3)
                          orderby b.bevsrsz, i.oszlopszam
                          select new {c = b, d = i}).ToList();

                var q3 = (from b in _wkdc.imbevallas
                          from i in _wkdc.imkepletek
                          where
                              (b.bevallas == kombi.imeredmeny) &&
                              (b.sorazonosito == i.sorazonosito && b.oszlopazonosito == i.oszlopazonosito &&
                               i.keplettip != 3)
                          orderby b.bevsrsz, i.oszlopszam
                          select new {c = b, d = i}).ToList();


                // jx is the total row count used as the progress denominator. If all three lists
                // are empty it is zero, but then no loop body runs and nothing divides by it.
                int jx = q1.Count() + q2.Count() + q3.Count();

                // The whole XML body is built inside the delegate given here. bw reports the
                // percentage and the text the dialog shows.
                ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                string.Empty, (bw, we) =>
                {
                    new Action(() =>
                    {
                        int jt = 0;
                        foreach (var tetelek1 in q1)
                        {
                            // The percentage is the share of rows done so far. For example, with
                            // jt 5 and jx 20 this reports 25.
                            bw.ReportProgress(((int) 100.0 * jt / jx),
                                "Bizonylatok:  " + (int) (100.0 * jt / jx) + " %");
                            jt += 1;

                            // SORSZAM for these items joins the two display fields with a slash.
                            string fullsorszam = tetelek1.elem_kiir_nullas2jegy + "/" +
                                                 tetelek1.elem_kiir_senullas2jegy;

                            double bruttoosszegcount = 0;

                            XmlNode elemeknode = doc.CreateElement("ELEMEK");
                            XmlNode melemnode = doc.CreateElement("MELEM");
                            elemeknode.AppendChild(melemnode);
                            mezokek.AppendChild(elemeknode);

                            XmlNode elemsorszamnode = doc.CreateElement("ELEMSORSZAM");
                            XmlNode elemsorszamnodenode = doc.CreateElement("SORSZAM");
                            elemsorszamnodenode.InnerText = fullsorszam;
                            elemsorszamnode.AppendChild(elemsorszamnodenode);
                            melemnode.AppendChild(elemsorszamnode);

                            /*bruttó összeg*/
                            XmlElement osszegElem = doc.CreateElement("BRUTTO");
                            // az OBR változók lapja az elem értékét az imelemek.elem_value-ba írja
                            double si;
                            // Because the sum starts at 0 for every item, BRUTTO ends up as the
                            // parsed value, or 0 when the text does not parse.
                            if (double.TryParse(tetelek1.elem_value, out si))
                                bruttoosszegcount += si;
                            else
                                bruttoosszegcount = 0;

                            // The number is written with the current culture's formatting, so the
                            // decimal separator follows the machine's settings.
                            osszegElem.InnerText = bruttoosszegcount.ToString();
                            melemnode.AppendChild(osszegElem);

                            osszegElem = doc.CreateElement("RIPAR");
                            // RIPAR is 2 for imelemek rows and q3 rows, and 1 for q2 rows.
                            osszegElem.InnerText = "2";
                            melemnode.AppendChild(osszegElem);
                        }

                        int kt = 0;
                        foreach (var tetelek2 in q2)
                        {
                            // jt already equals the q1 count here, so progress continues from
                            // there. With 10 q1 rows, kt 5 and jx 40 the report is 37.
                            bw.ReportProgress(((int) (100.0 * kt + 100.0 * jt) / jx),
                                "Bizonylatok: " + (int) ((100.0 * kt + 100.0 * jt) / jx) + " %");
                            kt += 1;
                            double bruttoosszegcount = 0;
                            XmlNode elemeknode = doc.CreateElement("ELEMEK");
                            XmlNode melemnode = doc.CreateElement("MELEM");
                            elemeknode.AppendChild(melemnode);
                            mezokek.AppendChild(elemeknode);

                            XmlNode elemsorszamnode = doc.CreateElement("ELEMSORSZAM");
                            XmlNode elemsorszamnodenode = doc.CreateElement("SORSZAM");
                            // For return rows, SORSZAM is the column identifier, a slash, then the
                            // row identifier.
                            string fullsorszam = tetelek2.c.oszlopazonosito + "/" + tetelek2.c.sorazonosito;
                            elemsorszamnodenode.InnerText = fullsorszam;
                            elemsorszamnode.AppendChild(elemsorszamnodenode);
                            melemnode.AppendChild(elemsorszamnode);


                            /*bruttó összeg*/
                            XmlNode bruttoErtekElem = doc.CreateElement("BRUTTO");
                            // a sor képlete (imkepletek.keplet) a kontír kiértékelővel, a hiba a bevallás hibalistájába
                            if (kiertekelo.Kiertekeles(tetelek2.d.keplet))
                                bruttoosszegcount += kiertekelo.doubleretek;
                            else
                                vseged.SumErr += tetelek2.c.sorazonosito + "/" + tetelek2.d.oszlopszam + " " + tetelek2.d.keplet + " hiba: " + kiertekelo.KifErr + Environment.NewLine;

                            // BRUTTO holds the evaluator's doubleretek when the formula succeeds.
                            // On failure it stays 0 and the error line is added to SumErr, so the
                            // row is still written.
                            bruttoErtekElem.InnerText = bruttoosszegcount.ToString();
                            melemnode.AppendChild(bruttoErtekElem);

                            bruttoErtekElem = doc.CreateElement("RIPAR");
                            // RIPAR 1 marks rows from the immerleg form.
                            bruttoErtekElem.InnerText = "1";
                            melemnode.AppendChild(bruttoErtekElem);
                        }

                        int lt = 0;
                        foreach (var tetelek3 in q3)
                        {
                            // The offset includes both earlier loops, so with all rows done the
                            // value reaches 100.
                            bw.ReportProgress(((int) (100.0 * lt + 100.0 * jt + 100.0 * kt) / jx),
                                "Bizonylatok: " + (int) ((100.0 * lt + 100.0 * jt + 100.0 * kt) / jx) + " %");
                            lt += 1;
                            double bruttoosszegcount = 0;

                            XmlNode elemeknode = doc.CreateElement("ELEMEK");
                            XmlNode melemnode = doc.CreateElement("MELEM");
                            elemeknode.AppendChild(melemnode);
                            mezokek.AppendChild(elemeknode);

                            XmlNode elemsorszamnode = doc.CreateElement("ELEMSORSZAM");
                            XmlNode elemsorszamnodenode = doc.CreateElement("SORSZAM");
                            string fullsorszam = tetelek3.c.oszlopazonosito + "/" + tetelek3.c.sorazonosito;
                            elemsorszamnodenode.InnerText = fullsorszam;
                            elemsorszamnode.AppendChild(elemsorszamnodenode);
                            melemnode.AppendChild(elemsorszamnode);


                            /*bruttó összeg*/
                            XmlNode bruttoErtekElem = doc.CreateElement("BRUTTO");
                            // a sor képlete (imkepletek.keplet) a kontír kiértékelővel, a hiba a bevallás hibalistájába
                            if (kiertekelo.Kiertekeles(tetelek3.d.keplet))
                                bruttoosszegcount += kiertekelo.doubleretek;
                            else
                                vseged.SumErr += tetelek3.c.sorazonosito + "/" + tetelek3.d.oszlopszam + " " + tetelek3.d.keplet + " hiba: " + kiertekelo.KifErr + Environment.NewLine;

                            // The q3 output matches the q2 output except for the RIPAR value
                            // below.
                            bruttoErtekElem.InnerText = bruttoosszegcount.ToString();
                            melemnode.AppendChild(bruttoErtekElem);

                            bruttoErtekElem = doc.CreateElement("RIPAR");
                            bruttoErtekElem.InnerText = "2";
                            melemnode.AppendChild(bruttoErtekElem);
                        }
                    })();
                },
                new ProgressDialogSettings(true, true, false)
                );


                // err starts empty. It only changes below when formula errors were collected.
                err = errx;

                // The XML file sits next to the target archive. For example, filenev C:\out\a.zip
                // gives C:\out\document.xml.
                string container = Path.GetDirectoryName(filenev) + "\\document.xml";

                // Any text in SumErr means at least one formula failed. That text becomes err and
                // the method returns false.
                if (!string.IsNullOrEmpty(vseged.SumErr))
                {
                    err = vseged.SumErr;
                    rslt = false;
                }
                else
                {
                    doc.Save(container);
                }

                doc.Save(container);
                // The archive holds document.xml at its root plus an empty directory entry named
                // 1, and it is saved under filenev.
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddFile(container, "document.xml");
                    zip.AddDirectoryByName("1");

                    if (!bbreak)
                        zip.Save(filenev);
                }

                #endregion Of Head	
            }



        }
        catch (Exception e)
        {
            // Any exception from the queries, the XML building or the file writes ends here. The
            // message, plus the inner exception's message on a new line if present, is returned
            // through err.
            err = "Hiba: " + e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty);
            rslt = false;
        }

        // The caller reads err for details only when this is false.
        return rslt;
    }
}


}
