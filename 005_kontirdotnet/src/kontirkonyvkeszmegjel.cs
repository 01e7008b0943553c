/*
 * Lists form types valid for a period, lists user, account and journal combinations for a display,
 * and turns '$'-marked template text into values and XML. Tobbvaltozoerteke splits a template on
 * '$' and resolves each variable name through Valtertek. When the result starts with '@', it hands
 * the text to the expression evaluator. Valtertek picks a value source from each variable row's
 * valt_mezobol code and then formats the value by valt_tipus. Xmlfej uses Valtertek to fill a
 * header subtree under a node the caller supplies. All variable lookups read the helper object
 * vseged, which the caller must fill first; the _wkdc context is passed along but never queried
 * here.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using KifejezesKiertekeloLib;
using System.Windows;
using kt = kontirdotnet.kontirdataprovider;
using System.Xml;
using System.ServiceModel;
using System.Xml.Serialization;
using Forms = System.Windows.Forms;
using System.Data.Entity;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using Globalization = System.Globalization;
using IOPath = System.IO.Path;
using System.IO.Compression;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Reflection;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        public List<apeh_nyt> GetAktBevallasok(int iid)
        {
            // The period id must exist in prgvar.idoszakok; otherwise akt is null and the query
            // below throws when it reads akt's dates.
            var akt = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);

            using (var wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // Because && binds tighter than ||, rows with hasznalt == 0 are always included.
                // Other rows must fall in the period's year range, where an open-ended period runs
                // to the current year. For example, a period from 2021-01-01 to 2022-06-30 accepts
                // hasznalt values 2021 and 2022.
                var query = from x in wkdc.apeh_nyt
                            where akt.idoszak_kezdete.Year <= x.hasznalt && x.hasznalt <= (akt.idoszak_vege == null ? DateTime.Today.Year : akt.idoszak_vege.Value.Year) || x.hasznalt == 0
                            orderby x.nyomtip_azon
                            select x;

                // ToList runs the query while the context is still open, before the using block
                // disposes it.
                return query.ToList();
            }
        }

        public List<afafigyudisplay> afafigyuhoz(int iid)
        {
            List<afafigyudisplay> result = new List<afafigyudisplay>();
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // Joins each user to that user's kontirsavr rows for the period, keeping only
                // account codes up to 6.
                var query = from x in _wkdc.kruser
                            from y in _wkdc.kontirsavr
                            where x.kruserid == y.kruserid && y.idoszak_azonosito == iid && y.fiokkod <= 6
                            select new { x.krusernev, y.fiokkod, y.konyvtip };

                // Distinct runs as part of the database query and drops repeated (name, account,
                // journal type) triples, so each combination appears once.
                foreach (var item in query.Distinct())
                {
                    afafigyudisplay adsp = new afafigyudisplay();
                    // A missing account code becomes 0, and a missing journal type is passed to
                    // KonyvtipToString as 0.
                    adsp.fiok = item.fiokkod.GetValueOrDefault();
                    adsp.nev = item.krusernev;
                    adsp.naplo = strproc.KonyvtipToString(item.konyvtip.GetValueOrDefault());
                    result.Add(adsp);
                }
            }
            return result;
        }

        public string Tobbvaltozoerteke(kontirdataEntities _wkdc,string kif, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            string retvalue = string.Empty;

            // Text before the first '$' is literal. Each later piece starts with a variable name
            // followed by literal text.
            var splitvalues = kif.Split('$');
            foreach (var item in splitvalues)
            {
                string debug;
                // The first piece is copied unchanged. When kif starts with '$', the first piece
                // is empty and falls through to the loop, which adds nothing for it.
                if (item == splitvalues.First() && !string.IsNullOrEmpty(item))
                {
                    retvalue += item;
                    continue;
                }
   
                var rkif = item;
                var valt = string.Empty;
                debug = string.Empty;

                // Prefixes are tried from one character upward, so the shortest prefix that
                // matches a variable name wins. For example, with "$adoazon-x", "adoazon" resolves
                // and "-x" is appended.
                for (int i = 0; i < item.Length; i++)
                {
                    debug = item.Substring(0, i+1).ToLower();
                    var tmp = vseged.apeh_apv_ossz.Where(x => x.valt_nev.Trim().ToLower() == item.Substring(0, i + 1).ToLower().Trim());
                    if (tmp.Count() > 0)
                    {
                        // If no prefix matches, rkif stays as the whole piece and valt stays
                        // empty, so the piece is kept and only its '$' is dropped.
                        rkif = item.Substring(i + 1);
                        valt = Valtertek(_wkdc, item.Substring(0, i + 1).ToLower(), vseged);
                        break;
                    }
                }

                retvalue += valt + rkif;
            }

            // A leading '@' marks the assembled text as an arithmetic expression. On success the
            // numeric result replaces it; on failure the result is empty and the error is added to
            // vseged.SumErr.
            if (retvalue.Length > 0 && retvalue.Substring(0,1) == "@")
            {
                if (kiertekelo.Kiertekeles(retvalue.Substring(1)))
                    retvalue = kiertekelo.doubleretek.ToString();
                else
                {
                    retvalue = string.Empty;
                    vseged.SumErr += (kif + " hiba: ") + kiertekelo.KifErr + Environment.NewLine;
                }
            }
            return retvalue;
        }

        public string Valtertek(kontirdataEntities _wkdc, string valt, ValtozoKiertekelesehezseged vseged)
        {
            var retvalue = string.Empty;
            // valt arrives already lower-cased. When several rows share the name, each row
            // overwrites retvalue, so the last matching row decides the value.
            var qry = vseged.apeh_apv_ossz.Where(x => x.valt_nev.ToLower() == valt);

            foreach (var item in qry)
            {
                // Code 0 reads the company parameter named after the variable itself. Code 1 reads
                // the parameter named by valt_mezo, but only for the "ceg" table.
                if (item.valt_mezobol == 0)
                {
                    retvalue = strproc.FindStringParam(vseged.cegparam, valt, string.Empty); // paraméter
                }
                if (item.valt_mezobol == 1)
                {
                    if (item.valt_tabla.ToLower() == "ceg") retvalue = strproc.FindStringParam(vseged.cegparam, item.valt_mezo.ToLower(), string.Empty);
                }
                // Code 2 covers built-in values: the period dates, today's date, and a rounding
                // mode text derived from the kerekitestip parameter.
                if (item.valt_mezobol == 2)
                {
                    switch (item.valt_nev)
                    {
                        case "datumtol":
                            retvalue = vseged.datumtol.ToString("yyyy-MM-dd");
                            break;
                        case "datumig":
                            retvalue = vseged.datumig.ToString("yyyy-MM-dd");
                            break;
                        case "sysdate":
                            retvalue = DateTime.Today.ToString("yyyy-MM-dd");
                            break;
                        case "kerfalse":
                            // kerekitestip defaults to 0, which gives "none". Values other than 0
                            // to 2 leave retvalue unchanged.
                            switch (strproc.FindIntegerParam(vseged.hpparam, "kerekitestip", 0))
                            {
                                case 0:
                                    retvalue = "none";
                                    break;
                                case 1:
                                    retvalue = "half_up";
                                    break;
                                case 2:
                                    retvalue = "half_down";
                                    break;
                            }
                            break;
                    }
                }
                // Codes 3 to 12 read a property of one of the current data objects held in vseged.
                // Code 3 reads the property named by valt_mezo; the other codes use the variable
                // name, and code 6 reads from vseged itself. Codes outside 0 to 12 add no value.
                if (item.valt_mezobol == 3)
                {
                    retvalue = strproc.GetProperty(vseged.aktvpopadat, item.valt_mezo).Trim();
                }
                if (item.valt_mezobol == 4)
                {
                    retvalue = strproc.GetProperty(vseged.akteuexportadat, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 5)
                {
                    retvalue = strproc.GetProperty(vseged.akteuimportadat, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 6)
                {
                    retvalue = strproc.GetProperty(vseged, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 7)
                {
                    retvalue = strproc.GetProperty(vseged.akt65M01, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 8)
                {
                    retvalue = strproc.GetProperty(vseged.akt65M02, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 9)
                {
                    retvalue = strproc.GetProperty(vseged.akt65M01K, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 10)
                {
                    retvalue = strproc.GetProperty(vseged.akt65M02K, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 11)
                {
                    retvalue = strproc.GetProperty(vseged.aktfaertekesitadat, item.valt_nev).Trim();
                }
                if (item.valt_mezobol == 12)
                {
                    retvalue = strproc.GetProperty(vseged.aktfabeszerzesadat, item.valt_nev).Trim(); ;
                }



                // A date equal to DateTime.MinValue counts as no date and yields an empty string.
                // Any other date is reformatted with valt_formatum.
                if (item.valt_tipus == "date" && !string.IsNullOrEmpty(retvalue))
                {
                    if (Convert.ToDateTime(retvalue) == DateTime.MinValue) retvalue = string.Empty;
                    else retvalue = Convert.ToDateTime(retvalue).ToString(item.valt_formatum);
                }
                if (item.valt_tipus == "string" && !string.IsNullOrEmpty(retvalue))
                {
                    // Truncates the text to valt_hossz characters, and a null length means no
                    // limit. For example, "Budapest" with a length of 3 becomes "Bud".
                    retvalue = retvalue.Substring(0, Math.Min(item.valt_hossz ?? retvalue.Length, retvalue.Length));
                }
                // Empty integer values become "0".
                if (item.valt_tipus == "integer" && string.IsNullOrEmpty(retvalue))
                {
                    retvalue = "0";
                }
            }

            return retvalue;
        }
        void Xmlfej(kontirdataEntities _wkdc, XmlDocument doc, XmlNode own, string nyomtnev, ValtozoKiertekelesehezseged vseged)
        {
            // Builds sapok under own with its children in this order: sap_mezok, sap_rekordok, an
            // optional p002_sor, then idotartam.
            XmlNode sapok = doc.CreateElement("sapok");
            own.AppendChild(sapok);

            XmlNode sap_mezok = doc.CreateElement("sap_mezok");
            sap_mezok.InnerText = nyomtnev;
            sapok.AppendChild(sap_mezok);

            XmlNode sap_rekordok = doc.CreateElement("sap_rekordok");

            XmlNode k01 = doc.CreateElement("k01");
            k01.InnerText = Valtertek(_wkdc,"k01", vseged);
            sap_rekordok.AppendChild(k01);

            XmlNode adoazon = doc.CreateElement("adoazon");
            // Substring(2) skips the first two characters of the form name, so nyomtnev must have
            // at least two characters.
            if (nyomtnev.Substring(2).ToUpper() == "KP017KEV")
            {
                adoazon.InnerText = Valtertek(_wkdc, "kpadoazon", vseged);
            }
            else
            {
                adoazon.InnerText = Valtertek(_wkdc, "adoazon", vseged);
            }

            // Hyphens are removed from the tax identifier, whichever variable supplied it.
            adoazon.InnerText = adoazon.InnerText.Replace("-", string.Empty);
            sap_rekordok.AppendChild(adoazon);

            // For these two forms, the element named K09 is added only when kpadoszam resolves to
            // non-blank text.
            if ((nyomtnev.Substring(2).ToUpper() == "KP017KEV" || nyomtnev.Substring(2).ToUpper() == "KP017KIEJ") && !string.IsNullOrWhiteSpace(Valtertek(_wkdc, "kpadoszam", vseged)))
            {
                XmlNode k15 = doc.CreateElement("K09");
                k15.InnerText = Valtertek(_wkdc, "kpadoszam", vseged);
                sap_rekordok.AppendChild(k15);
            }
            sapok.AppendChild(sap_rekordok);

            if (nyomtnev.Substring(2).ToUpper() == "KP017KIEJ")
            {
                XmlNode p002_sor = doc.CreateElement("p002_sor");
                XmlNode k02m = doc.CreateElement("k02m");
                k02m.InnerText = vseged.kpnev;
                p002_sor.AppendChild(k02m);
                XmlNode k03m = doc.CreateElement("k03m");
                // Uses kpcsadosz when it is set; otherwise it uses at most the first 8 characters
                // of kpadosz.
                k03m.InnerText = !string.IsNullOrWhiteSpace(vseged.kpcsadosz) ? vseged.kpcsadosz :
                    (vseged.kpadosz.Length > 8 ? vseged.kpadosz.Substring(0, 8) : vseged.kpadosz);
                p002_sor.AppendChild(k03m);
                sapok.AppendChild(p002_sor);
            }

            XmlNode idotartam;
            XmlNode idokezdete;
            XmlNode idovege;

            idotartam = doc.CreateElement("idotartam");

            idokezdete = doc.CreateElement("idokezdete");
            // The period bounds use the same yyyy-MM-dd format that Valtertek produces for
            // datumtol and datumig.
            idokezdete.InnerText = vseged.datumtol.ToString("yyyy-MM-dd");
            idotartam.AppendChild(idokezdete);

            idovege = doc.CreateElement("idovege");
            idovege.InnerText = vseged.datumig.ToString("yyyy-MM-dd");
            idotartam.AppendChild(idovege);

            sapok.AppendChild(idotartam);
        }
    }
}
