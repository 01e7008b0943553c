/*
 * Imports form structure descriptions into the database from two formats, each inside one
 * transaction that is committed only when the whole file succeeds. AnynetBetolt reads an XML file
 * whose top-level NyomtatvanySzerkezetDoc groups are told apart by their csoport attribute:
 * Nyomtat groups feed apeh_nyt and apeh_nyo, Kimutatas groups feed apeh_apv and apeh_ael, and
 * idoszakok groups update period parameters. For each form newer than the stored one, it calls
 * Anyomtatvanyload, which rescans the same document for that form's rows. NavcsvBetolt reads
 * comma-separated lines through NavcsvValues and Navcsvindexszerint and rebuilds apeh_nyo rows
 * form by form. Both methods report failure by returning false with a message in err.
 */
namespace kontirdotnet
{
    using System;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using System.Windows.Forms;
    using System.Text;
    using FirebirdSql.Data.FirebirdClient;
    using Ionic.Zip;
    using System.Linq;
    using System.IO;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using System.Runtime.CompilerServices;

    using System.Data.Entity;
    using KifejezesKiertekeloLib;
    using System.Security.Cryptography;
    using System.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Data.SqlClient;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Microsoft.Win32;

    public partial class kontirdataprovider
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool AnynetBetolt(string filename,ref string err)
        {
            
            DateTime nyomtip_friss = DateTime.MinValue;
            int _bevev = 0;
            // One context and one transaction cover every insert, update and delete of the import,
            // and the finally block closes the connection on every exit path.
            kontirdataEntities wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction context = null;
            try
            {

                wkdc.Database.Connection.Open();
                context = wkdc.Database.BeginTransaction();

                
                // XElement.Load throws on a missing or malformed file, and the catch turns that
                // into a rolled-back import with the exception message.
                XElement allElements = XElement.Load(filename);



                if (allElements != null)
                {
                    // Both timeStamp and bevev are required, and a missing one returns false
                    // before the commit, so nothing of this import is committed. An unparsable
                    // value throws instead and reaches the catch.
                    if (allElements.Attribute("timeStamp") != null)

                        nyomtip_friss = Convert.ToDateTime(allElements.Attribute("timeStamp").Value);
                    else
                    {
                        err = "A formátum leírásban hiba lépett fel!";
                        return false;
                    }
                    if (allElements.Attribute("bevev") != null)
                        _bevev = Convert.ToInt32(allElements.Attribute("bevev").Value);
                    else
                    {
                        err = "A formátum leírásban hiba lépett fel!";
                        return false; }

                    // Attribute("csoport").Value throws when a top-level group lacks csoport,
                    // which fails the whole import.
                    var nyomtipek = from csoport in allElements.Elements("NyomtatvanySzerkezetDoc") where csoport.Attribute("csoport").Value == "Nyomtat" select csoport;


                    if (nyomtipek != null)
                    {
                        var service_element_names = from feldolgozando in nyomtipek.Elements("NyomtatvanySzerkezetDoc")
                                                    select feldolgozando;
                        // egy nyomtatvány cellánként egy rekord: a nyomtatványt (és celláit) fájlonként egyszer
                        var betoltott = new System.Collections.Generic.HashSet<string>();



                        // Each inner NyomtatvanySzerkezetDoc is read into a fresh apeh_nyt by
                        // passing every mezonev attribute and its element text to
                        // strproc.SetProperty.
                        foreach (XElement nyomtip in service_element_names)
                        {
                            apeh_nyt NyomtatvanySzerkezetReszDoc = new apeh_nyt();
                            var mit = from servik in nyomtip.Elements("NyomtatvanySzerkezetReszDoc") select servik;

                            foreach (XElement servik in mit)
                            {

                                string mezonev = servik.Attribute("mezonev").Value;
                                string mezoertek = servik.Value;
                                // Tabs are mapped to carriage returns and then carriage returns to
                                // spaces, so in this order both characters end up as spaces.
                                mezoertek = StringExtensions.MindStringCsere(mezoertek, ((char)9).ToString(), ((char)13).ToString());
                                mezoertek = StringExtensions.MindStringCsere(mezoertek, ((char)13).ToString(), " ");
                                strproc.SetProperty(NyomtatvanySzerkezetReszDoc, mezonev, mezoertek);
                            }
                            // Rows without an identifier are skipped, and HashSet.Add returns
                            // false for an identifier already seen, so each form is handled once
                            // per file even when it appears on many rows.
                            if (!string.IsNullOrWhiteSpace(NyomtatvanySzerkezetReszDoc.nyomtip_azon) && betoltott.Add(NyomtatvanySzerkezetReszDoc.nyomtip_azon))
                            {
                                NyomtatvanySzerkezetReszDoc.nyomtip_friss = nyomtip_friss;
                            apeh_nyt bwapehnyt = Egyapeh_nytadatkiolvas(wkdc, NyomtatvanySzerkezetReszDoc.nyomtip_azon);

                                // The form is replaced only when nothing is stored or the stored
                                // freshness is not later than the file timeStamp, and a stored
                                // null counts as DateTime.MinValue. An older stored value leads to
                                // a reload, while a newer one leaves the form untouched.
                                if (bwapehnyt == null || (bwapehnyt.nyomtip_friss ?? DateTime.MinValue) <= NyomtatvanySzerkezetReszDoc.nyomtip_friss)
                                {
                                    // hasznalt takes the file's bevev value, narrowed to Int16.
                                    NyomtatvanySzerkezetReszDoc.hasznalt = (Int16)_bevev;
                                    bool upd = Apeh_nytadatujmodi(wkdc, NyomtatvanySzerkezetReszDoc);
                                    bool upd1 = upd;
                                    // Both the apeh_nyt write and the reload through
                                    // Anyomtatvanyload must succeed. Otherwise the import stops
                                    // with the form named in err, and nothing is committed.
                                    upd1 &= Anyomtatvanyload(wkdc, allElements, NyomtatvanySzerkezetReszDoc.nyomtip_azon);
                                    if (!upd1)
                                    {
                                        err = "A(z) " + NyomtatvanySzerkezetReszDoc.nyomtip_azon + " nyomtatványszerkezetek adatainak betöltése sikertelen.";
                                        return false;
                                    }
                                }

                            }

                        }
                    }

                    //Kimutatasok betoltese
                    var kimutatasok = from csoport in allElements.Elements("NyomtatvanySzerkezetDoc") where csoport.Attribute("csoport").Value == "Kimutatas" select csoport;
                    if (kimutatasok != null)
                    {
                        var service_element_names = from feldolgozando in kimutatasok.Elements("NyomtatvanySzerkezetDoc")
                                                    select feldolgozando;
                        

                        // Each Kimutatas element is read into an apeh_apv through the same
                        // mezonev/value mapping and then matched to stored rows by valt_nev.
                        foreach (XElement apelysor in service_element_names)
                        {
                            apeh_apv ApeHPVsorSQLSor = new apeh_apv();

                            var apelysorElements = from allel in apelysor.Elements("NyomtatvanySzerkezetReszDoc") select allel;
 
                            foreach (XElement sor in apelysorElements)
                            {
                               
                                string nev = sor.Attribute("mezonev").Value;
                                string ertek = sor.Value;
                                ertek = StringExtensions.MindStringCsere(ertek, ((char)9).ToString(), ((char)13).ToString());
                                ertek = StringExtensions.MindStringCsere(ertek, ((char)13).ToString(), " ");
                                strproc.SetProperty(ApeHPVsorSQLSor, nev, ertek);
                            }

                            IQueryable<apeh_apv> ApeHPVsorQuery = wkdc.apeh_apv.Where(x => x.valt_nev == ApeHPVsorSQLSor.valt_nev);
                            // A new valt_nev is added. When the name exists, every row with it
                            // gets the nine listed fields overwritten, and all other fields keep
                            // their stored values.
                            if (ApeHPVsorQuery.Count() == 0)
                            {
                                wkdc.apeh_apv.Add(ApeHPVsorSQLSor);
                            }
                            else
                            {
                                IQueryable<apeh_apv> updateApeHPVsorQuery = wkdc.apeh_apv.Where(x => x.valt_nev == ApeHPVsorSQLSor.valt_nev);
                                foreach (apeh_apv item in updateApeHPVsorQuery)
                                {
                                    item.valt_formatum= ApeHPVsorSQLSor.valt_formatum;
                                    item.valt_hint = ApeHPVsorSQLSor.valt_hint;
                                    item.valt_hossz = ApeHPVsorSQLSor.valt_hossz;
                                    item.valt_label = ApeHPVsorSQLSor.valt_label;
                                    item.valt_mezo = ApeHPVsorSQLSor.valt_mezo;
                                    item.valt_mezobol = ApeHPVsorSQLSor.valt_mezobol;
                                    item.valt_sorrend = ApeHPVsorSQLSor.valt_sorrend;
                                    item.valt_tabla = ApeHPVsorSQLSor.valt_tabla;
                                    item.valt_tipus = ApeHPVsorSQLSor.valt_tipus;
                                }
                            }                            
                        }
 
                    }
                    

                    // Period settings apply only to the cached periods whose start year equals
                    // bevev.
                    var beallitasok = from nm in allElements.Elements("NyomtatvanySzerkezetDoc") where nm.Attribute("csoport").Value == "idoszakok" select nm;

                    var feldolgozhatobeallitasok = from nm in prgvar.idoszakok where nm.idoszak_kezdete.Year == _bevev select nm;


                    if (beallitasok != null && feldolgozhatobeallitasok != null)
                    {
                        var feldolgozando = from idoszakelem in beallitasok.Elements("NyomtatvanySzerkezetDoc") select idoszakelem;


                        foreach (idoszakwidthparams kigyujt in feldolgozhatobeallitasok.ToList())
                        {
                            // Each period with a non-zero identifier gets its hpparam string
                            // updated with every mezonev/value pair from all idoszakok groups,
                            // plus the letrejotte date taken from timeStamp.
                            idoszakwidthparams o = kigyujt;
                            string HPPARAM = o.hpparam;

                            if (!(feldolgozando == null || o == null || o.idoszak_azonosito == 0))
                            {
                                foreach (XElement servik in feldolgozando.Elements("NyomtatvanySzerkezetReszDoc"))
                                {

                                    string nev = servik.Attribute("mezonev").Value;
                                    string ertek = servik.Value;
                                    ertek = StringExtensions.MindStringCsere(ertek, ((char)9).ToString(), ((char)13).ToString());
                                    ertek = StringExtensions.MindStringCsere(ertek, ((char)13).ToString(), " ");
                                    strproc.SetStringParam(ref HPPARAM, nev, ertek);

                                }

                                strproc.SetDatumParam(ref HPPARAM, "letrejotte", nyomtip_friss);

                                // The cached period in prgvar.idoszakok gets the new hpparam only
                                // after SaveParam reports success. A false result leaves the cache
                                // as it was and does not fail the import.
                                if (SaveParam(wkdc, (int)o.idoszak_azonosito, HPPARAM)==true)
                                {
                                    var obj = prgvar.idoszakok.Find(x => x.idoszak_azonosito == o.idoszak_azonosito);
                                    obj.hpparam=HPPARAM;
                                }
                                
                            }
                        }
                    }

                }

                // err is written only on the early-return paths, so here it still holds what the
                // caller passed in. An empty string commits; anything else rolls back and returns
                // false.
                if (string.IsNullOrEmpty(err))
                {
                    wkdc.SaveChanges();
                    context.Commit();
                }
                else
                {
                    if (context != null) context.Rollback();
                    
                }

                return string.IsNullOrEmpty(err);
                
			} catch (Exception e) {
                // On any exception, the transaction is undone and err gets a fixed prefix, the
                // exception message and, if present, the inner exception message on a new line.
                if (context != null) context.Rollback();
                err = "A letöltetlen fájlok betöltése sikertelen volt!" + e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty);
                return false;
            } finally {
					
                if (wkdc.Database.Connection.State == ConnectionState.Open) wkdc.Database.Connection.Close();

            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool Anyomtatvanyload(kontirdataEntities _wkdc, XElement doc, string nyomtip_azon)
        {
            // upd collects the results of the two clearing calls. The rows added here are saved
            // only by the caller's SaveChanges.
            bool upd = true;
            var nyomtipekel = from csoport in doc.Elements("NyomtatvanySzerkezetDoc") where csoport.Attribute("csoport").Value == "Nyomtat" select csoport;

            if (nyomtipekel != null)
            {
                // Apeh_nyomindtorol is called with the form id first. The whole document is then
                // scanned again, and only elements whose nyomtip_azon equals the requested one are
                // added as apeh_nyo rows.
                upd &= Apeh_nyomindtorol(_wkdc, nyomtip_azon);
                var service_element_names = from NyomtatvanySzerkezetElement in nyomtipekel.Elements("NyomtatvanySzerkezetDoc") select NyomtatvanySzerkezetElement;

                foreach (XElement NyomtatvanySzerkezetDoc in service_element_names)
                {
                    apeh_nyo apehnyo = new apeh_nyo();
                    var NyomtatvanySzerkezetServices = from NyomtatvanySzerkezetServiceElements in NyomtatvanySzerkezetDoc.Elements("NyomtatvanySzerkezetReszDoc") select NyomtatvanySzerkezetServiceElements;

                    foreach (XElement NyomtatvanySzerkezetServiceElements in NyomtatvanySzerkezetServices)
                    {

                        string nev = NyomtatvanySzerkezetServiceElements.Attribute("mezonev").Value;
                        string ertek = NyomtatvanySzerkezetServiceElements.Value;
                        ertek = StringExtensions.MindStringCsere(ertek, ((char)9).ToString(), ((char)13).ToString());
                        ertek = StringExtensions.MindStringCsere(ertek, ((char)13).ToString(), " ");
                        strproc.SetProperty(apehnyo, nev, ertek);
                    }
                    // Elements that belong to other forms are parsed but dropped here.
                    if (apehnyo.nyomtip_azon == nyomtip_azon)
                    {
                        _wkdc.apeh_nyo.Add(apehnyo);
                    }
                }
            }
            var apelyselements = from csoport in doc.Elements("NyomtatvanySzerkezetDoc") where csoport.Attribute("csoport").Value == "Kimutatas" select csoport;

            if (apelyselements != null)
            {
                // The same pattern runs for the Kimutatas groups: after Apeh_aelmindtorol is
                // called for the form, matching elements become apeh_ael rows.
                upd &= Apeh_aelmindtorol(_wkdc, nyomtip_azon);
                var service_element_names = from kimutatasElement in apelyselements.Elements("NyomtatvanySzerkezetDoc") select kimutatasElement;

                foreach (XElement kimutatasElement in service_element_names)
                {
                    apeh_ael apehnyo = new apeh_ael();
                    var kimutatasServices = from kimutatas in kimutatasElement.Elements("NyomtatvanySzerkezetReszDoc") select kimutatas;

                    foreach (XElement kimutatasServiceElements in kimutatasServices)
                    {

                        string nev = kimutatasServiceElements.Attribute("mezonev").Value;
                        string ertek = kimutatasServiceElements.Value;
                        ertek = StringExtensions.MindStringCsere(ertek, ((char)9).ToString(), ((char)13).ToString());
                        ertek = StringExtensions.MindStringCsere(ertek, ((char)13).ToString(), " ");
                        strproc.SetProperty(apehnyo, nev, ertek);
                    }
                    if (apehnyo.nyomtip_azon == nyomtip_azon)
                    {
                        _wkdc.apeh_ael.Add(apehnyo);
                    }
                }
            }
            return upd;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string[] NavcsvValues(string s0)
        {
            // This is a plain split on commas in which quotes have no special meaning, so a comma
            // inside a value shifts all later columns.
            string[] s1 = s0.Split(',');


            return s1;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string Navcsvindexszerint(string[] csvtomb, int index)
        {
            // A line with fewer cells than requested gives an empty string instead of throwing:
            // for "A,B", index 5 returns "".
            if (csvtomb.Count() <= index) return string.Empty;
            else return csvtomb[index];
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool NavcsvBetolt(string filename, ref string err)
        {
            DateTime nyomtip_friss;
            nyomtip_friss = DateTime.MinValue;

            kontirdataEntities wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction context = null;

            try
            {

                wkdc.Database.Connection.Open();
                context = wkdc.Database.BeginTransaction();
                
                // The whole file is read in code page 1250, and processing switches to a new form
                // whenever column 0 differs from the previous row.
                string[] navcsvlines = File.ReadAllLines(filename, Encoding.GetEncoding(1250));
            // elozonyomtip_azon starts empty, so the first data row starts a new form unless its
            // column 0 is empty too.
            string elozonyomtip_azon=string.Empty;
            bool res = true;
            foreach (string line in navcsvlines)
            {
                    string[] cells = NavcsvValues(line);

                    // A header row, recognised by nyomtip_azon in its first cell, is skipped
                    // wherever it appears.
                    if (Navcsvindexszerint(cells, 0) == "nyomtip_azon")
                    {
                        continue;
                    }

                    if (elozonyomtip_azon!=Navcsvindexszerint(cells, 0)) 
                    {
                        elozonyomtip_azon = Navcsvindexszerint(cells, 0);
                        //töröli a meglévő aktualizált elemeket
                        apeh_nyt AE = Egyapeh_nytadatkiolvas(wkdc, elozonyomtip_azon);

                        // For a form already found by Egyapeh_nytadatkiolvas, its APEH_NYO rows
                        // are deleted by a parameterized SQL command inside the transaction. An
                        // unknown form gets a new apeh_nyt row instead.
                        if (AE != null)
                        {
                            wkdc.Database.ExecuteSqlCommand("DELETE FROM APEH_NYO WHERE NYOMTIP_AZON = {0}", elozonyomtip_azon);
                        }
                        else
                        {
                            apeh_nyt nyo = new apeh_nyt();
                            short hasznalt = 0;
                            // hasznalt is built from the first two characters of the identifier
                            // with "20" in front, so "23XYZ" gives 2023. Non-digit characters
                            // leave it 0 through TryParse, and an identifier shorter than two
                            // characters makes Substring throw, failing the import.
                            short.TryParse("20" + elozonyomtip_azon.Substring(0, 2), out hasznalt);
                            nyo.hasznalt = hasznalt;
                            nyo.nyomtip_azon = elozonyomtip_azon;
                            nyo.tablazat = 0;
                            wkdc.apeh_nyt.Add(nyo);
                        }
                       
                    }
                    apeh_nyo apenyo = Apeh_nyoEgysorkiolvas(wkdc, elozonyomtip_azon, Navcsvindexszerint(cells, 1));

                    bool UJ = false;
                    // An empty nyomtip_azon on the looked-up row marks it as new: it gets
                    // nemhaszn1 = 2 and the other flags zeroed, while an existing row only gets
                    // nemhaszn1 = 1. UJ passes this distinction to Apeh_nyoadatujmodi.
                    if (string.IsNullOrEmpty(apenyo.nyomtip_azon))
                    {
                        UJ = true;
                            apenyo.nemhaszn1 =(Int16)2;
                        apenyo.kellnullas = 0;
                        apenyo.nemhaszn2 = 0;
                        apenyo.nemhaszn3 = 0;
                        apenyo.nemhaszn4 = 0;
                        apenyo.nemhaszn5 = 0;
                        apenyo.nemhaszn6 = 0;
                    }
                    else
                    {
                        apenyo.nemhaszn1 = 1;
                    }
                    // Column layout: 0 form, 1 kod, 2 adoazon, 3 adattip, 4 max_hossz, 5 lap, 6
                    // sor, 7 oszlop, 8 dinamikus (IGEN gives 1, anything else 0), 9 eazon.
                    apenyo.nyomtip_azon = elozonyomtip_azon;
                    apenyo.kod = Navcsvindexszerint(cells, 1);
                    apenyo.adattip = Navcsvindexszerint(cells, 3);
                    apenyo.adoazon = Navcsvindexszerint(cells, 2);
                    apenyo.dinamikus = Navcsvindexszerint(cells, 8) == "IGEN" ? (short)1 : (short)0;
                    apenyo.eazon = Navcsvindexszerint(cells, 9);
                    apenyo.lap = Navcsvindexszerint(cells, 5);
                    // Columns 4, 6 and 7 must hold numbers within the Int16 range. An empty,
                    // missing or non-numeric cell makes Convert.ToInt16 throw, and the catch rolls
                    // back the whole file.
                    apenyo.max_hossz = Convert.ToInt16(Navcsvindexszerint(cells, 4));
                    apenyo.oszlop = Convert.ToInt16(Navcsvindexszerint(cells, 7));
                    apenyo.sor = Convert.ToInt16(Navcsvindexszerint(cells, 6));
                    // res stays false once any row fails, but the loop keeps going, so the outcome
                    // is decided only after the last line.
                    res &= Apeh_nyoadatujmodi(wkdc, apenyo, UJ);


                }
                // A failed row rolls back everything and sets err, so the file is imported either
                // completely or not at all.
                if (res)
                {
                    wkdc.SaveChanges();
                    context.Commit();
                }
                else
                {
                    err = "HIBA az importálás feldolgozása közben!";
                    if (context != null) context.Rollback();
                }

                // err is set here only on failure, so the result reduces to res unless the caller
                // passed a non-empty err.
                return string.IsNullOrEmpty(err) && res;
                
            }
            catch (Exception e)
            {
                if (context != null) context.Rollback();
                err = "A letöltetlen fájlok betöltése sikertelen volt!" + e.Message + (e.InnerException != null ? Environment.NewLine + e.InnerException.Message : string.Empty);
                return false;
            }
            finally
            {

                // The connection opened at the start is closed here, on both the success and the
                // exception paths.
                if (wkdc.Database.Connection.State == ConnectionState.Open) wkdc.Database.Connection.Close();
            }
        }

    }
}
