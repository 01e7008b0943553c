/*
 * Loads a set of documents and their posting lines from an XML element into the database inside
 * one transaction, in stages that share one context, one transaction, err and ret. First every
 * document element and its line elements are parsed into bizonylat_betolt and kontirsav_betolt
 * objects; element names come from KIFEJEZ lookups. Next, every document and line is validated,
 * and all problems are gathered into err rather than stopping at the first one. Only when
 * validation passes are partners without an ID gathered, looked up and created. After that each
 * document is posted through kieg, with progress dialogs whose work is marshalled back to the UI
 * thread. The transaction is committed only if ret is still true at the end.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Threading;
using kontirdotnet.ProgressDialog;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Data.Entity.Core.Objects;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// iid is the period identifier: it is written to each line and passed to the account
        /// checks. It returns true only when parsing, validation, partner creation and posting all
        /// succeeded and the transaction was committed, with one exception: it also returns true
        /// when Ujpartnerlista declines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Betoltom(XElement doc, Int16 iid, ref string err)
        {
            Boolean ret = true;
            string errx = string.Empty;
            // The connection is opened explicitly before BeginTransaction so every query, raw
            // command and SaveChanges in this method runs on it inside tran.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction tran = null;
            try
            {
                _wkdc.Database.Connection.Open();
                tran = _wkdc.Database.BeginTransaction();
                bizonylatoklistaja_betolteshez blista = new bizonylatoklistaja_betolteshez();
                Mouse.OverrideCursor = Cursors.Wait;
                // Each child element with this name is one document. IsNullElement results are
                // tested for null before date conversion, so a missing date child leaves that
                // field unset instead of throwing.
                IEnumerable<XElement> bizonylatok = doc.Elements(KIFEJEZ(0x1EC3A)).Select(x => x);
                foreach (XElement sor in bizonylatok)
                {
                    bizonylat_betolt bizbetolt = new bizonylat_betolt();
                    bizbetolt.bizonylat_szama = IsNullElement(sor, KIFEJEZ(0x239E4));
                    // Upper-casing here carries through to s35 and, for types 3, 4 and 7, to s40,
                    // which copy this number later.
                    if (!string.IsNullOrWhiteSpace(bizbetolt.bizonylat_szama))
                        bizbetolt.bizonylat_szama = bizbetolt.bizonylat_szama.ToUpper();
                    if (IsNullElement(sor, KIFEJEZ(0x23A02)) != null)
                        bizbetolt.bizonylat_datuma = Convert.ToDateTime(IsNullElement(sor, KIFEJEZ(0x23A02)));
                    if (IsNullElement(sor, KIFEJEZ(0x23A18)) != null)
                        bizbetolt.teljesites_datuma = Convert.ToDateTime(IsNullElement(sor, KIFEJEZ(0x23A18)));
                    if (IsNullElement(sor, KIFEJEZ(0x23A38)) != null)
                        bizbetolt.esedekesseg_kelte = Convert.ToDateTime(IsNullElement(sor, KIFEJEZ(0x23A38)));
                    bizbetolt.bizonylat_netto = XmlToDecimalHu(IsNullElement(sor, KIFEJEZ(0x1C3F4)));
                    bizbetolt.bizonylat_brutto = XmlToDecimalHu(IsNullElement(sor, KIFEJEZ(0x1C416)));
                    bizbetolt.sorszam = IsNullElement(sor, KIFEJEZ(0x23A5A));
                    bizbetolt.deviza_netto = XmlToDecimalHu(IsNullElement(sor, KIFEJEZ(0x23A78)));
                    bizbetolt.deviza_brutto = XmlToDecimalHu(IsNullElement(sor, KIFEJEZ(0x23AA8)));
                    // 0 marks "no known partner". It is replaced only when the header carries a
                    // partner element that Element2partneradat resolves, and the new-partner stage
                    // later picks up entries still at 0 that have a name.
                    bizbetolt.partnerid = 0;
                    // When the element is missing, the currency falls back to a fixed KIFEJEZ
                    // value. Each line inherits the document's currency unless its own sub-element
                    // overrides it.
                    bizbetolt.devrovnev = IsNullElement(sor, KIFEJEZ(0x23ADA)) ?? KIFEJEZ(0x198F4);
                    blista.bizonylatok.Add(bizbetolt);
                    //partner
                    XElement pa = sor.Element(KIFEJEZ(0x23AF0));
                    if (pa != null)
                    {
                        Element2partneradat(_wkdc, pa, bizbetolt.partner_bizfejben);
                        bizbetolt.partnerid = bizbetolt.partner_bizfejben.partnerid;
                    }
                    //kontirsav
                    IEnumerable<XElement> kontirek = sor.Elements(KIFEJEZ(0x23B0A)).Elements(KIFEJEZ(0x23B26)).Select(x => x);
                    foreach (XElement kontirsor in kontirek)
                    {
                        kontirsav_betolt btol = new kontirsav_betolt();
                        // Lines start with the document's partner and switch only when they carry
                        // their own partner element.
                        btol.partnerid = bizbetolt.partnerid;
                        // Convert.ToInt16 turns a missing (null) type into 0, which the validation
                        // pass then reports as outside 1..7.
                        btol.konyvtip = Convert.ToInt16(IsNullElement(kontirsor, KIFEJEZ(0x23B3E)));
                        btol.s27 = IsNullElement(kontirsor, KIFEJEZ(0x23B62));
                        btol.s25 = IsNullElement(kontirsor, KIFEJEZ(0x23B84));
                        btol.s20 = IsNullElement(kontirsor, KIFEJEZ(0x23B9E));
                        btol.s30 = IsNullElement(kontirsor, KIFEJEZ(0x23BC8));
                        if (IsNullElement(kontirsor, KIFEJEZ(0x23BE0)) != null)
                            btol.afadat = Convert.ToDateTime(IsNullElement(kontirsor, KIFEJEZ(0x23BE0)));
                        btol.pbiz = IsNullElement(kontirsor, KIFEJEZ(0x23BF8));
                        btol.s40 = IsNullElement(kontirsor, KIFEJEZ(0x23C18));
                        btol.s50 = IsNullElement(kontirsor, KIFEJEZ(0x19282));
                        btol.s45 = IsNullElement(kontirsor, KIFEJEZ(0x194C4));
                        btol.s60 = XmlToDecimalHu(IsNullElement(kontirsor, KIFEJEZ(0x23C32)));
                        btol.s55 = XmlToDecimalHu(IsNullElement(kontirsor, KIFEJEZ(0x23C42)));
                        btol.afanev = IsNullElement(kontirsor, KIFEJEZ(0x23C5C));
                        btol.s65 = XmlToDecimalHu(IsNullElement(kontirsor, KIFEJEZ(0x23C6C)));
                        btol.s70 = XmlToDecimalHu(IsNullElement(kontirsor, KIFEJEZ(0x23C7A)));
                        btol.devrovnev = bizbetolt.devrovnev;
                        // An optional nested element supplies bank and foreign-currency details.
                        // When it is absent those fields stay unset and the line keeps the
                        // document's currency.
                        XElement dez = kontirsor.Element(KIFEJEZ(0x23C8E));
                        if (dez != null)
                        {
                            btol.banknev = IsNullElement(dez, KIFEJEZ(0x23CA6));
                            btol.bankteljesnev = IsNullElement(dez, KIFEJEZ(0x1BDEC));
                            btol.devrovnev = IsNullElement(dez, KIFEJEZ(0x23CB8)) ?? bizbetolt.devrovnev;
                            btol.devarf = IsNullElement(dez, KIFEJEZ(0x23CC8));
                            btol.arfolyam = XmlToDecimalHu(IsNullElement(dez, KIFEJEZ(0x1D48C)));
                            btol.devertek = XmlToDecimalHu(IsNullElement(dez, KIFEJEZ(0x23CE6)));
                            btol.devnetto = XmlToDecimalHu(IsNullElement(dez, KIFEJEZ(0x23D00)));
                            btol.devafa = XmlToDecimalHu(IsNullElement(dez, KIFEJEZ(0x23D1A)));
                        }
                        // Per-type overrides run after the generic reads and replace them. For
                        // example, a type 4 line ends up with s25, s27 and s20 read from different
                        // element names than a type 1 line.
                        if (btol.konyvtip == 2)
                        {
                            if (IsNullElement(kontirsor, KIFEJEZ(0x23D30)) != null)
                                btol.s05 = Convert.ToDateTime(IsNullElement(kontirsor, KIFEJEZ(0x23D30)));
                            btol.s27 = IsNullElement(kontirsor, KIFEJEZ(0x23D44));
                        }
                        if ((new int[] { 3, 4, 5, 6, 7 }.Contains(btol.konyvtip.GetValueOrDefault())))
                        {
                            btol.s25 = IsNullElement(kontirsor, KIFEJEZ(0x23D60));
                            btol.s27 = IsNullElement(kontirsor, KIFEJEZ(0x23D74));
                            btol.s20 = IsNullElement(kontirsor, KIFEJEZ(0x23D86));
                        }
                        if (btol.konyvtip == 5)
                        {
                            btol.afabais = IsNullElement(kontirsor, KIFEJEZ(0x23DAC));
                            btol.hivjell = IsNullElement(kontirsor, KIFEJEZ(0x23DCC));
                        }
                        if (btol.konyvtip == 6)
                        {
                            btol.s90 = IsNullElement(kontirsor, KIFEJEZ(0x23DE6));
                            btol.s95 = IsNullElement(kontirsor, KIFEJEZ(0x23E02));
                        }
                        btol.afagyujt = IsNullElement(kontirsor, KIFEJEZ(0x23E2C));
                        pa = kontirsor.Element(KIFEJEZ(0x23AF0));
                        if (pa != null)
                        {
                            Element2partneradat(_wkdc, pa, btol.partner_kontirsavban);
                            btol.partnerid = btol.partner_kontirsavban.partnerid;
                        }
                        // Every breakdown element becomes a felbontasdisplay attached to this
                        // line; a line may have none.
                        IEnumerable<XElement> felbontasdata = kontirsor.Elements(KIFEJEZ(0x23E48)).Select(x => x);
                        foreach (XElement fs in felbontasdata)
                        {
                            felbontasdisplay fb = new felbontasdisplay();
                            fb.mname = IsNullElement(fs, KIFEJEZ(0x23E5E));
                            fb.mleiras = IsNullElement(fs, KIFEJEZ(0x23E74));
                            fb.khname = IsNullElement(fs, KIFEJEZ(0x23E90));
                            fb.khleiras = IsNullElement(fs, KIFEJEZ(0x23EAA));
                            fb.kvname = IsNullElement(fs, KIFEJEZ(0x23ECA));
                            fb.kvleiras = IsNullElement(fs, KIFEJEZ(0x23EE8));
                            fb.f_ertekvaluta = XmlToDecimalHu(IsNullElement(fs, KIFEJEZ(0x23F0C)));
                            fb.f_ertek = XmlToDecimalHu(IsNullElement(fs, KIFEJEZ(0x23F2A)));
                            btol.felbontasok.Add(fb);
                        }
                        btol.s35 = bizbetolt.bizonylat_szama;
                        // For types 3, 4 and 7, s40 is forced to the document number, discarding
                        // any s40 read from the line.
                        if (new int[] { 3, 4, 7 }.Contains(btol.konyvtip.GetValueOrDefault()))
                        {
                            btol.s40 = btol.s35;
                        }
                        if (!string.IsNullOrWhiteSpace(btol.s40))
                            btol.s40 = btol.s40.ToUpper();

                        // Types 1 and 2 carry no due date. When Penztarvagybank_e accepts s25
                        // under either key for this period, s25 and s27 swap, e.g. s25 = "A", s27
                        // = "B" becomes s25 = "B", s27 = "A", and s20 gets a fixed value.
                        if (new int[] { 1, 2 }.Contains(btol.konyvtip.GetValueOrDefault()))
                        {
                            btol.s85 = null;
                            if (strproc.Penztarvagybank_e(btol.s25, KIFEJEZ(0x215C4), iid) || strproc.Penztarvagybank_e(btol.s25, KIFEJEZ(0x21624), iid))
                            {
                                string sstr = btol.s25;
                                btol.s25 = btol.s27;
                                btol.s27 = sstr;
                                btol.s20 = KIFEJEZ(0x1BF8);
                            }
                        }
                        else
                        {
                            // All other types take the document's due date into s85.
                            btol.s85 = bizbetolt.esedekesseg_kelte;
                        }
                        // A type 5 line keeps the due date only when s40 equals one specific
                        // KIFEJEZ value.
                        if (btol.konyvtip == 5 && (String.IsNullOrEmpty(btol.s40) || btol.s40 != KIFEJEZ(0x1F424))) { btol.s85 = null; }
                        // Type 2 keeps the s05 date it read from its own element; every other type
                        // uses the document date.
                        if (btol.konyvtip != 2)
                            btol.s05 = bizbetolt.bizonylat_datuma;
                        btol.sorszam = bizbetolt.sorszam;
                        btol.fiokkod = 6;
                        btol.idoszak_azonosito = iid;
                        btol.kruserid = prgvar.Aktuseradat.kruserid;
                        btol.valos = 1;
                        bizbetolt.kontirsavok.Add(btol);
                        if (btol.hivjell == KIFEJEZ(0x23F3A))
                            btol.programkod = 501;
                    }
                }
                // Every check only appends to err and clears ret, so one run reports every problem
                // found across all documents and lines.
                foreach (bizonylat_betolt bl in blista.bizonylatok)
                {
                    if (string.IsNullOrWhiteSpace(bl.bizonylat_szama))
                    {
                        err += KIFEJEZ(0x211EC) + Environment.NewLine;
                        ret = false;
                    }
                    // A hash code of 0 is treated as a missing document date; both a DateTime of
                    // zero ticks and a null Nullable<DateTime> hash to 0.
                    if (bl.bizonylat_datuma.GetHashCode() == 0)
                    {
                        err += KIFEJEZ(0x23F42) + Environment.NewLine;
                        ret = false;
                    }
                    if (!EgyDevizaadatkeres(_wkdc, bl.devrovnev))
                    {
                        err += KIFEJEZ(0x23F94) + bl.devrovnev + Environment.NewLine;
                        ret = false;
                    }
                    foreach (kontirsav_betolt kt in bl.kontirsavok)
                    {
                        if ((kt.konyvtip < 1 || kt.konyvtip > 7))
                        {
                            err += KIFEJEZ(0x23FE4) + (kt.konyvtip).ToString() + Environment.NewLine;
                            ret = false;
                        }
                        // Because of the earlier swap, s27 here may hold the account that was
                        // first read into s25. Type 1 and type 2 lines are checked under different
                        // keys.
                        if (kt.konyvtip == 1 && !strproc.Penztarvagybank_e(kt.s27, KIFEJEZ(0x215C4), iid))
                        {
                            err += KIFEJEZ(0x24032) + kt.s27 + Environment.NewLine;
                            ret = false;
                        }
                        if (kt.konyvtip == 2 && !strproc.Penztarvagybank_e(kt.s27, KIFEJEZ(0x21624), iid))
                        {
                            err += KIFEJEZ(0x24084) + kt.s27 + Environment.NewLine;
                            ret = false;
                        }
                        if (!EgyDevizaadatkeres(_wkdc, kt.devrovnev))
                        {
                            err += KIFEJEZ(0x23F94) + kt.devrovnev + Environment.NewLine;
                            ret = false;
                        }
                        // An unknown non-blank bank name is an error. Otherwise EgyBankadatkiolvas
                        // is still tried, even with a blank name, and bankid is set only when it
                        // succeeds.
                        if (!string.IsNullOrWhiteSpace(kt.banknev) && !EgyBankadatkeres(_wkdc, kt.banknev))
                        {
                            err += KIFEJEZ(0x240D0) + kt.banknev + Environment.NewLine;
                            ret = false;
                        }
                        else
                        {
                            bank vb = new bank();
                            if (EgyBankadatkiolvas(_wkdc, kt.banknev, ref vb))
                            {
                                kt.bankid = vb.bankid;
                            }
                        }
                        //afatip

                        if (!string.IsNullOrWhiteSpace(kt.s30))
                        {
                            int ia = 0;
                            if (!string.IsNullOrWhiteSpace(kt.afanev))
                            {
                                afatip aa = _wkdc.afatip.Where(x => x.afabiznev.ToLower() == kt.afanev.ToLower()).FirstOrDefault();
                                if (aa != null)
                                    ia = aa.afatipid;
                            }
                            if (ia == 0)
                                ia = afakulcs_afatipidje(_wkdc, kt.s55.GetValueOrDefault());
                            if (ia == 0)
                            {
                                err += KIFEJEZ(0x2412A) + kt.s55.ToString() + Environment.NewLine;
                                ret = false;
                            }
                            else
                            {
                                kt.afatipid = ia;
                            }
                        }
                        // Types 3, 4 and 7 need a named partner in the document header, even when
                        // the line has its own partner.
                        if (new int[] { 3, 4, 7 }.Contains(kt.konyvtip.GetValueOrDefault()) && string.IsNullOrWhiteSpace(bl.partner_bizfejben.nev1))
                        {
                            err += KIFEJEZ(0x2418C) + Environment.NewLine;
                            ret = false;
                        }
                    }
                }
                Mouse.OverrideCursor = null;
                if (ret)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Header and line partners that have a name but partnerid 0 are cloned into
                    // pc. PartnerComparer removes duplicates, and the survivors are cloned again
                    // into ujpartnerek.
                    List<xmlpartnerek> ujpartnerek = new List<xmlpartnerek>();
                    List<partner> pc = new List<partner>();
                    foreach (bizonylat_betolt bl in blista.bizonylatok)
                    {
                        if (bl.partner_bizfejben.partnerid == 0 && !string.IsNullOrWhiteSpace(bl.partner_bizfejben.nev1))
                        {
                            xmlpartnerek newpartner = new xmlpartnerek();
                            strproc.CloneObject(bl.partner_bizfejben, newpartner);
                            pc.Add(newpartner);
                        }
                        foreach (kontirsav_betolt kt in bl.kontirsavok)
                        {
                            if (kt.partner_kontirsavban.partnerid == 0 && !string.IsNullOrWhiteSpace(kt.partner_kontirsavban.nev1))
                            {
                                xmlpartnerek newpartner = new xmlpartnerek();
                                strproc.CloneObject(kt.partner_kontirsavban, newpartner);
                                pc.Add(newpartner);
                            }
                        }
                    }
                    pc = pc.Distinct(new PartnerComparer()).ToList();
                    foreach(partner p in pc){
                        xmlpartnerek newpartner = new xmlpartnerek();
                        strproc.CloneObject(p, newpartner);
                        ujpartnerek.Add(newpartner);
                    }
                    // Each candidate is looked up by tax number first and by PartnerKeresXml
                    // second; one still at 0 after both is created in the next step.
                    foreach(xmlpartnerek upp in ujpartnerek){
                        upp.partnerid = PartnerkeresAdoszam(_wkdc, upp);
                        if(upp.partnerid == 0)
                            upp.partnerid = PartnerKeresXml(_wkdc,upp);
                    }
                    // A snapshot of all partner rows, passed to UjPartnerLetrehozas and extended
                    // with each partner created, so later creations in this run see the earlier
                    // ones.
                    List<partner> pcst = _wkdc.partner.Select(p => p).ToList();
                    bool vanujpartner = false;
                    int jx = ujpartnerek.Count();
                    bool bbreak = false;
                    if(jx>0){
                        // This dialog appears only when there are candidates. Its work runs
                        // through Dispatcher.Invoke, so UjpartnerokkeresAdoszammal executes on the
                        // UI thread while the worker waits, and vanujpartner is set from its
                        // result.
                        ProgressDialogResult res = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, KIFEJEZ(0x24216), (bw, ee) =>
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                vanujpartner = UjpartnerokkeresAdoszammal(_wkdc, ujpartnerek, bw);
                            }));
                        },
                        new ProgressDialogSettings(true, true, false));
                    }
                    Mouse.OverrideCursor = null;
                    if(bbreak)
                        ret = false;
                    // When new partners exist and Ujpartnerlista returns false, the method returns
                    // true at once; posting, commit and rollback below are not reached, while
                    // finally still closes the connection.
                    if (ret && vanujpartner)
                    {
                        if (!Ujpartnerlista(_wkdc, ujpartnerek))
                            return true;
                    }
                    Mouse.OverrideCursor = Cursors.Wait;
                    errx = err;
                    jx = ujpartnerek.Count();
                    ProgressDialogResult res2 = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, KIFEJEZ(0x2423E), (bw, ee) =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            for (int i = 0; i < jx; i++)
                            {
                                // Percent is based on the candidate count, e.g. jx = 4 gives 25,
                                // 50, 75 and 100.
                                int currentPercent = (int)Math.Round((float)(i + 1) / (float)jx * 100);
                                string progressMessage = $"Új partnerek felvétele...(jelenleg: {i + 1}, összesen {jx})";
                                bw.ReportProgress(currentPercent, progressMessage);
                                Thread.Sleep(2);
                                // Cancellation is checked after each progress report; breaking
                                // leaves the remaining candidates uncreated.
                                if ((bw.CancellationPending == true))
                                {
                                    break;
                                }
                                xmlpartnerek up = new xmlpartnerek();
                                up = ujpartnerek[i];
                                // Only candidates that the lookups left at 0 are created.
                                if (up.partnerid == 0)
                                {
                                    UjPartnerLetrehozas(_wkdc, up, pcst);
                                    pcst.Add(up);
                                }
                            }
                        }));
                    },
                    new ProgressDialogSettings(true, true, false));
                    err = errx;
                    int jx2 = blista.bizonylatok.Count();

                    // perr gathers per-document results inside the lambda because a ref parameter
                    // such as err cannot be captured by a lambda; it is appended to err after the
                    // dialog.
                    string perr = string.Empty;
                    ProgressDialogResult res3 = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                    KIFEJEZ(0x24266), (bw, ee) =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            int j = 0;
                            foreach (var bl in blista.bizonylatok)
                            {
                                if ((bw.CancellationPending == true))
                                {
                                    break;
                                }
                                // This progress text is overwritten by the out argument of
                                // whichever posting call follows.
                                string szoveg = (j + 1) + KIFEJEZ(0x21C1C) + jx2 + KIFEJEZ(0x21C3C);
                                kieg ue = new kieg();
                                ue.idoszak_azonosito = iid;
                                if (bl.konyvtip == 5)
                                    ue.kontirkonyvtip = 5;
                                else
                                    ue.kontirkonyvtip = 1;
                                int ng;
                                // Documents of type 7 go through PenztarbizonylatRogzit; all
                                // others go through XmlDokumentumBetolt with the whole source
                                // element.
                                if (bl.konyvtip == 7)
                                    ng = ue.PenztarbizonylatRogzit(_wkdc, 7, out szoveg, true, true, true);
                                else
                                    ng = ue.XmlDokumentumBetolt(_wkdc, bl, out szoveg, true, doc);
                                // Results 4 and 9 count as failures and clear ret. Result 4 also
                                // requests cancellation, so the loop stops at its next check,
                                // while after 9 posting continues with the next document.
                                if (ng == 4 || ng == 9)
                                {
                                    ret = false;
                                    perr += bl.bizonylat_szama + KIFEJEZ(0x21C4E) + szoveg + Environment.NewLine;
                                    if (ng == 4)
                                        bw.CancelAsync();
                                }
                                else
                                {
                                    perr += bl.bizonylat_szama + KIFEJEZ(0x21C7A) + Environment.NewLine;
                                }

                                // Progress is reported after each document, e.g. the 3rd of 6
                                // gives 50.
                                bw.ReportProgress((int)Math.Round((float)(j + 1) / (float)jx2 * 100), szoveg);
                                j++;
                            }
                        }));
                    },
                    new ProgressDialogSettings(true, false, false));
                    err += perr;
                    Mouse.OverrideCursor = null;
                }
                // Commit happens only if nothing failed; otherwise everything done in this
                // transaction is rolled back.
                if (ret)
                {
                    _wkdc.SaveChanges();
                    tran.Commit();
                }
                else
                {
                    tran.Rollback();
                }
            }
            catch (Exception ex)
            {
                // Keeps any earlier validation text in err and adds the exception message plus the
                // inner exception's message, if there is one.
                err += ex.Message + Environment.NewLine + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);
                ret = false;
                Mouse.OverrideCursor = null;
                if (tran != null)
                    tran.Rollback();
            }
            finally
            {
                // The connection opened explicitly at the start is closed here on every path,
                // including the early return.
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
            return ret;
        }
    }
}
