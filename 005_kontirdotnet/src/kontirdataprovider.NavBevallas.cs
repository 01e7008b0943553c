/*
 * Builds an XML form export: a root NYOMTATVANYOK element holds one LAPOK element per emitted
 * form, and each LAPOK gets a header from Xmlfej followed by a MEZOK list of MEZO elements, each
 * keyed by a KOD attribute and filled with the result of evaluating a stored formula.
 * Navabevjavaxmlfelad sets up the entity context, the shared ValtozoKiertekelesehezseged state and
 * the KontirKiertekelo, then calls Egybevallasfeldolgoz once for the requested form and, for a
 * name ending in 65A, once more for each qualifying partner with the matching 65M form.
 * Egybevallasfeldolgoz walks the form's pages and hands each one to the static or the dynamic page
 * builder; both read their cell rows through NavBevallasLapCellai and pass values through
 * MezoertekVag. The record cursors and end flags that the dynamic builder reads live on the shared
 * vseged object, so they carry over between pages and calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.Entity;
using System.Xml;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// Returns the cells of one page of one form that carry a formula and a positive nemhaszn1,
        /// sorted by sor, then oszlop, then kod. This order fixes the order of the MEZO elements.
        /// On dynamic pages it also decides which cells of a row are evaluated before, and which
        /// after, the cell that advances a data source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<apeh_nyo> NavBevallasLapCellai(kontirdataEntities _wkdc, string nyomtnev, string lap)
        {
            var chq = _wkdc.apeh_nyo.Where(odat => odat.nyomtip_azon == nyomtnev && odat.lap == lap && odat.keplet != null && odat.nemhaszn1 > 0).OrderBy(p => p.sor).ThenBy(p => p.oszlop).ThenBy(p => p.kod).ToList();
            return chq;
        }

        /// <summary>
        /// Shapes an evaluated value for output. Null or empty input gives an empty string. A
        /// numeric field (adattip "N") whose text counts as zero is blanked unless kellnullas is
        /// nonzero. The text is then cut to max_hossz characters and trimmed. A numeric field with
        /// max_hossz 0 is not cut, while any other field with max_hossz 0 comes out empty. Example:
        /// "12345" with adattip "C" and max_hossz 3 gives "123".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MezoertekVag(string ertek, apeh_nyo adat)
        {
            string visszaert;
            if (!string.IsNullOrEmpty(ertek))
            {
                visszaert = ertek;
                if (adat.adattip == "N")
                {
                    //numerikusnál a nulla érték kitörlése
                    double numert = 0;
                    // A failed parse leaves numert at 0, so numeric text that cannot be parsed in
                    // the current culture is blanked the same way as a real zero.
                    Double.TryParse(ertek, out numert);
                    if (numert == 0 && adat.kellnullas == 0) visszaert = string.Empty;
                }
                // The length bound uses visszaert.Length, so a value blanked above stays empty:
                // Substring(0, 0) of the original text is the empty string.
                if (adat.adattip != "N" || adat.max_hossz != 0) visszaert = ertek.Substring(0, Math.Min(Convert.ToInt32(adat.max_hossz), visszaert.Length));
                return visszaert.Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Emits one MEZO for each cell of a page whose cells appear once. Each cell's formula is
        /// evaluated by Tobbvaltozoerteke, shaped by MezoertekVag, and written with the cell's
        /// trimmed eazon as the KOD attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Statikusoldalkiertekel(kontirdataEntities _wkdc, System.Xml.XmlDocument doc, XmlNode mezok, string nyomtnev, string lap, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            List<apeh_nyo> chq = NavBevallasLapCellai(_wkdc, nyomtnev, lap);
            foreach (apeh_nyo akt in chq)
            {
                string value = Tobbvaltozoerteke(_wkdc, akt.keplet, vseged, kiertekelo);
                XmlNode ch = doc.CreateElement("MEZO");
                value = MezoertekVag(value, akt);
                // The element is appended even when the value is empty, so every listed cell
                // appears in the output, just without text.
                if (!string.IsNullOrEmpty(value)) ch.InnerText = value;
                XmlAttribute attribute = doc.CreateAttribute("KOD");
                attribute.Value = akt.eazon.Trim();
                ch.Attributes.Append(attribute);
                mezok.AppendChild(ch);
            }
        }

        /// <summary>
        /// Emits repeated rows for a page whose cells are tied to record sources on vseged. A
        /// leading prefix character on a formula names the source. The first time a source is met
        /// it is loaded; on later passes it moves to its next record. The prefix is dropped before
        /// the rest of the formula is evaluated. Each full pass over the cells is one output row,
        /// numbered from 1 into the XXXX placeholder of the KOD, and passes repeat until every end
        /// flag on vseged is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dinamikusoldalkiertekel(kontirdataEntities _wkdc, System.Xml.XmlDocument doc, XmlNode mezok, string nyomtnev, string lap, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {
            List<apeh_nyo> chq = NavBevallasLapCellai(_wkdc, nyomtnev, lap);
            // A page with no qualifying cells emits nothing and never touches the sources.
            bool eztartbe = chq.Count() > 0;
            int rowszam = 1;
            while (eztartbe)
            {
                foreach (apeh_nyo akt in chq)
                {
                    string kepl = akt.keplet;
                    // Formulas whose first character matches none of the cases are evaluated
                    // unchanged.
                    switch (kepl[0])
                    {
                        case '#':
                            // In the first pass the source is only loaded, so row 1 reads its
                            // first record. From the second pass on, the source is advanced here.
                            // Cells sorted after the prefixed cell then see the new record, while
                            // cells before it were evaluated against the previous one.
                            if (!vseged.vpopinit)
                            {
                                vseged.Vamhatarozatfeltolt();
                            }
                            else
                            {
                                vseged.Nextvpopadat();
                                eztartbe = !vseged.vpopend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        // The '^' and '~' prefixes load the export source with different arguments
                        // (1 and 3) but advance it through the same NextEUexportadat and end flag
                        // euexportend. The '%' and '&' prefixes do the same for the import source.
                        case '^':
                            if (!vseged.euexportinitt)
                            {
                                vseged.EUexportfeltolt(1);
                            }
                            else
                            {
                                vseged.NextEUexportadat();
                                eztartbe = !vseged.euexportend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '~':
                            if (!vseged.euexportinitsz)
                            {
                                vseged.EUexportfeltolt(3);
                            }
                            else
                            {
                                vseged.NextEUexportadat();
                                eztartbe = !vseged.euexportend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '%':
                            if (!vseged.euimportinitt)
                            {
                                vseged.EUimportfeltolt(0);
                            }
                            else
                            {
                                vseged.NextEUimportadat();
                                eztartbe = !vseged.euimportend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '&':
                            if (!vseged.euimportinitsz)
                            {
                                vseged.EUimportfeltolt(2);
                            }
                            else
                            {
                                vseged.NextEUimportadat();
                                eztartbe = !vseged.euimportend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        // The four 65M prefixes each load through InitProc65M with their own
                        // argument (1 to 4) and keep separate init and end flags.
                        case 'ß':
                            if (!vseged.alap65M01init)
                            {
                                vseged.InitProc65M(1);
                            }
                            else
                            {
                                vseged.Next65M01adat();
                                eztartbe = !vseged.alap65M01end;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '÷':
                            if (!vseged.alap65M02init)
                            {
                                vseged.InitProc65M(2);
                            }
                            else
                            {
                                vseged.Next65M02adat();
                                eztartbe = !vseged.alap65M02end;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '>':
                            if (!vseged.alap65M01kinit)
                            {
                                vseged.InitProc65M(3);
                            }
                            else
                            {
                                vseged.Next65M01kadat();
                                eztartbe = !vseged.alap65M01kend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '<':
                            if (!vseged.alap65M02kinit)
                            {
                                vseged.InitProc65M(4);
                            }
                            else
                            {
                                vseged.Next65M02kadat();
                                eztartbe = !vseged.alap65M02kend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '!':
                            if (!vseged.faertekesitinit)
                            {
                                vseged.bevallas65A07ertekesitesfeltolt();
                            }
                            else
                            {
                                vseged.Nextfaertekesitadat();
                                eztartbe = !vseged.faertekesitend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                        case '@':
                            if (!vseged.fabeszerzesinit)
                            {
                                vseged.bevallas65A08beszerzesfeltolt();
                            }
                            else
                            {
                                vseged.Nextfabeszerzesadat();
                                eztartbe = !vseged.fabeszerzesend;
                            }
                            kepl = kepl.Substring(1);
                            break;
                    }
                    string value = Tobbvaltozoerteke(_wkdc, kepl, vseged, kiertekelo);
                    XmlNode ch = doc.CreateElement("MEZO");
                    value = MezoertekVag(value, akt);

                    // On the 65MK02 and 65MK02K pages a "0" is also cleared when the matching
                    // current record on vseged is null, so rows with no such record do not print
                    // zeros.
                    if (lap == "65MK02")
                    {
                        if (vseged.akt65M02 == null && value == "0")
                        {
                            value = string.Empty;
                        }
                    }
                    if (lap == "65MK02K")
                    {
                        if (vseged.akt65M02K == null && value == "0")
                        {
                            value = string.Empty;
                        }
                    }
                    if (!string.IsNullOrEmpty(value)) ch.InnerText = value;
                    XmlAttribute attribute = doc.CreateAttribute("KOD");
                    // Every occurrence of XXXX in the cell code is replaced by the row counter
                    // passed through strzero with width 4.
                    attribute.Value = akt.eazon.Trim().Replace("XXXX", StringExtensions.strzero(rowszam.ToString(), 4));
                    ch.Attributes.Append(attribute);
                    mezok.AppendChild(ch);
                }
                rowszam++;
                // The loop stops only when all nine end flags are true at the end of a pass. A
                // flag that no cell on this page ever advances must already be true when the
                // method starts; otherwise the passes keep repeating.
                eztartbe = !(vseged.vpopend && vseged.euexportend && vseged.euimportend && vseged.alap65M01end && vseged.alap65M02end && vseged.alap65M01kend && vseged.alap65M02kend && vseged.faertekesitend && vseged.fabeszerzesend);
            }
        }


        /// <summary>
        /// Appends one LAPOK for the form named nyomtnev. Xmlfej writes into it first, then each
        /// distinct (lap, dinamikus) pair from apeh_nyo is handled in lap order, and the filled
        /// MEZOK is added last. Pairs with dinamikus other than 0 or 1 are skipped, and a page
        /// listed with both values is processed once in each mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Egybevallasfeldolgoz(kontirdataEntities _wkdc, string nyomtnev, System.Xml.XmlDocument doc, XmlNode nyomtatvanyok, ValtozoKiertekelesehezseged vseged, KontirKiertekelo kiertekelo)
        {

            XmlNode ap = doc.CreateElement("LAPOK");

            nyomtatvanyok.AppendChild(ap);
            Xmlfej(_wkdc, doc, ap, nyomtnev, vseged);
            XmlNode mezok = doc.CreateElement("MEZOK");
            var lapqh = (from odat in _wkdc.apeh_nyo where odat.nyomtip_azon == nyomtnev select new { odat.lap, odat.dinamikus }).Distinct().OrderBy(p => p.lap);
            foreach (var akt in lapqh)
            {
                if (akt.dinamikus == 0) Statikusoldalkiertekel(_wkdc, doc, mezok, nyomtnev, akt.lap, vseged, kiertekelo);
                if (akt.dinamikus == 1) Dinamikusoldalkiertekel(_wkdc, doc, mezok, nyomtnev, akt.lap, vseged, kiertekelo);
            }
            ap.AppendChild(mezok);
        }

        /// <summary>
        /// Writes the XML for form nyomtnev over the date range to xmlfilenev. Returns true on
        /// success. Returns false with err set when the evaluation collected errors in
        /// vseged.SumErr, or when any exception is thrown; in that case err holds the message and
        /// any inner message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Navabevjavaxmlfelad(string nyomtnev, DateTime datumtol, DateTime datumig, string xmlfilenev, idoszakwidthparams aidoszak, ref string err)
        {
            bool visszaert = true;

            try
            {
                using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    // vseged gets the dates without time of day, plus the VAT collection rows and
                    // the monthly ledger values for the range, all loaded before any formula is
                    // evaluated.
                    ValtozoKiertekelesehezseged vseged = new ValtozoKiertekelesehezseged(_wkdc, aidoszak);
                    vseged.datumtol = datumtol.Date;
                    vseged.datumig = datumig.Date;
                    vseged.afagyujtossorok = GetAllAfagyujtossorok(_wkdc, vseged.datumtol, vseged.datumig);
                    Listaparams aparams = new Listaparams();
                    aparams.datumtol = vseged.datumtol;
                    aparams.datumig = vseged.datumig;
                    vseged.fokonyvitorzsertekek = GettAllFokonyvitorzsertekHavibontasbanExcelhez(_wkdc, aparams);
                    // The evaluator's year and month bounds come from the same dates.
                    KontirKiertekelo kiertekelo = new KontirKiertekelo(vseged);
                    kiertekelo.Evtol = vseged.datumtol.Year;
                    kiertekelo.Evig = vseged.datumig.Year;
                    kiertekelo.Hotol = vseged.datumtol.Month;
                    kiertekelo.Hoig = vseged.datumig.Month;
                    XmlDocument doc = new XmlDocument();
                    XmlNode xmlnode = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
                    doc.AppendChild(xmlnode);
                    XmlNode nyomtatvanyok = doc.CreateElement("NYOMTATVANYOK");
                    XmlAttribute attribute = doc.CreateAttribute("xsi:noNamespaceSchemaLocation");
                    attribute.Value = "nyomtatvanyconv.xsd";
                    nyomtatvanyok.Attributes.Append(attribute);
                    doc.AppendChild(nyomtatvanyok);
                  
                    Egybevallasfeldolgoz(_wkdc, nyomtnev, doc, nyomtatvanyok, vseged, kiertekelo);
                    // Substring(2) drops the first two characters, so a name such as AB65A (in any
                    // case) also triggers per-partner forms named AB65M. A name shorter than two
                    // characters throws and ends in the catch.
                    if (nyomtnev.Substring(2).ToUpper() == "65A")
                    {
                        string nyomtnev65Mek = nyomtnev.Substring(0, 2) + "65M";
                        vseged.alap65mlistfeltoltese(nyomtnev65Mek.Substring(2).ToUpper());
                        // A partner gets a 65M form only if at least one of its four record lists
                        // is non-empty or eha_kiertekelohoz is nonzero. alap65Minit runs first, so
                        // no records carry over from the previous partner.
                        foreach (var akt65mpartnerel in vseged.alap65mpartnerek)
                        {
                            vseged.alap65Minit();
                            vseged.alap65M02feltoltese(akt65mpartnerel);
                            vseged.alap65M02kfeltoltese(akt65mpartnerel);
                            if ((vseged.alap65M01.Count() > 0 || vseged.alap65M01k.Count() > 0 || vseged.alap65M02.Count() > 0 || vseged.alap65M02k.Count() > 0) || vseged.eha_kiertekelohoz != 0)
                            {
                                // Partner data is filled in and Eha is copied to the evaluator
                                // before the form is built, because the formulas read them.
                                vseged.Partneradatkitolt(akt65mpartnerel, true);
                                kiertekelo.Eha = vseged.eha_kiertekelohoz;
                                Egybevallasfeldolgoz(_wkdc, nyomtnev65Mek, doc, nyomtatvanyok, vseged, kiertekelo);
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(vseged.SumErr))
                    {
                        err = vseged.SumErr;
                        visszaert = false;
                    }
                    else
                    {
                        doc.Save(xmlfilenev);
                    }
                    // This save also runs on the SumErr branch, so the file is written whether
                    // true or false is returned.
                    doc.Save(xmlfilenev);
                }
            }
            catch (Exception hiba)
            {
                err = "Hiba a xml felépítésekor!" + hiba.Message + (hiba.InnerException != null ? Environment.NewLine + hiba.InnerException.Message : string.Empty);
                visszaert = false;
            }
            return visszaert;
        }
    }
}
