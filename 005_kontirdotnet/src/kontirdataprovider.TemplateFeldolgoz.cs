/*
 * Produces a payment reminder or a balance statement as a PDF from an XML template, and records it
 * in the database inside one transaction. TemplateFeldolgoz first copies company data into the
 * parameter object. For tip 0 it writes one fizfelsz row per item. It adds one document record
 * with a category link, then walks the template's top-level elements to draw tables, blank lines
 * and rules. Table cells go through the three placeholder methods: item rows, per-currency totals,
 * and rows filled from company and debtor data. The transaction is committed only if every
 * database step reported success. A separate query lists all users by name, each marked as
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using NetTemplate;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Cégadatok helyőrzőinek kiértékelése
        /// </summary>
        /// <param name="tmplstring"></param>
        /// <param name="par"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PlaceholderCegadatokKiertekel(string tmplstring, TemplateParam par)
        {
            // Each tag maps a bracketed label in the cell text to a value. The company fields were
            // filled into par by TemplateFeldolgoz, and the debtor fields come from par.ados.
            TxtTemplateParser map = new TxtTemplateParser();
            map.AddTag(new TemplateTag("Partner neve", par.cegnev));
            // A null part becomes a single space; the parts are joined with spaces and only the
            // outer spaces are trimmed. For example, telepules "Pécs", utca "Fő", kozterjell
            // "utca", hazszam "1" and the rest null give "Pécs Fő utca 1". A null part in the
            // middle leaves a run of spaces.
            string szekhely = ((par.telepules ?? " ") +
                               " " +
                               (par.utca ?? " ") +
                               " " +
                               (par.kozterjell ?? " ") +
                               " " +
                               (par.hazszam ?? " ") +
                               " " +
                               (par.epulet ?? " ") +
                               " " +
                               (par.lepcsohaz ?? " ") +
                               " " +
                               (par.emelet ?? " ") +
                               " " +
                               (par.ajto ?? " ")).Trim();
            map.AddTag(new TemplateTag("Partner címe", szekhely));
            map.AddTag(new TemplateTag("Partner cégneve", par.uvnev));
            map.AddTag(new TemplateTag("Partner város", par.telepules));
            map.AddTag(new TemplateTag("Jelentés dátuma",
                par.kelt.ToString("yyyy.MM.dd")));
            map.AddTag(new TemplateTag("Viszony dátuma",
                par.viszonydat.ToString("yyyy.MM.dd")));
            // A null nev2 concatenates as empty, and the trim removes the trailing space.
            map.AddTag(new TemplateTag("Viszonyelfelszólító neve", (par.ados.nev1 + " " + par.ados.nev2).Trim()));
            map.AddTag(new TemplateTag("Viszonyelfelszólító város", par.ados.telepules));
            // The debtor address omits the town and the postcode, which have their own tags.
            szekhely = ((par.ados.utca ?? " ") +
                        " " +
                        (par.ados.kozterjell ?? " ") +
                        " " +
                        (par.ados.hazszam ?? " ") +
                        " " +
                        (par.ados.epulet ?? " ") +
                        " " +
                        (par.ados.lepcsohaz ?? " ") +
                        " " +
                        (par.ados.emelet ?? " ") +
                        " " +
                        (par.ados.ajto ?? " ")).Trim();
            map.AddTag(new TemplateTag("Viszonyelfelszólító cím", szekhely));
            map.AddTag(new TemplateTag("Viszonyelfelszólító irsz", par.ados.irsz));
            // This is par.email, which TemplateFeldolgoz fills from the company data, not the
            // debtor's.
            map.AddTag(new TemplateTag("Viszonyelfelszólító email", par.email));
            return map.ParseTemplateString(tmplstring);
        }

        /// <summary>
        /// Tételsor helyőrzőinek kiértékelése
        /// </summary>
        /// <param name="tmplstring"></param>
        /// <param name="par"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PlaceholderTetelsorKiertekel(string tmplstring, FelszolitoTetelSeged par)
        {
            TxtTemplateParser map = new TxtTemplateParser();
            map.AddTag(new TemplateTag("Biz kelt", Convert.ToDateTime(par.bizkelt).ToString("yyyy.MM.dd")));
            map.AddTag(new TemplateTag("Biz szám", par.bszamstr));

            map.AddTag(new TemplateTag("Fiz hat dátuma",
                Convert.ToDateTime(par.fizhat).ToString("yyyy.MM.dd")));
            // N2 uses the current culture, with two decimals and group separators; for example,
            // 1234.5 prints as "1,234.50" under en-US.
            map.AddTag(new TemplateTag("Számla bruttó összege", string.Format("{0:N2}", par.osszeg)));
            map.AddTag(new TemplateTag("Bizonylat devrov név", par.devrovnev));
            return map.ParseTemplateString(tmplstring);
        }

        /// <summary>
        /// Tételsor összesítő helyőrzőinek kiértékelése
        /// </summary>
        /// <param name="tmplstring"></param>
        /// <param name="par"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PlaceholderTetelsorKiertekelOsszesito(string tmplstring, FelszolitoTetelSeged par)
        {
            // Only the amount and currency tags are defined here, because the rows it fills are
            // per-currency totals with no document data.
            TxtTemplateParser map = new TxtTemplateParser();
            map.AddTag(new TemplateTag("Számla bruttó összege", string.Format("{0:N2}", par.osszeg)));
            map.AddTag(new TemplateTag("Bizonylat devrov név", par.devrovnev));
            return map.ParseTemplateString(tmplstring);
        }


        /// <summary>
        /// template feldolgozása
        /// </summary>
        /// <param name="par"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TemplateFeldolgoz(ref TemplateParam par)
        {
            // Eredmeny is returned only after an exception. The normal path returns l directly.
            bool Eredmeny = true;
            // The connection is opened explicitly so that the transaction covers every SaveChanges
            // call made through this context, including those inside FizfelszMuv, DokumentumMuv
            // and DokKatMuv.
            kontirdataEntities dbContext = new kontirdataEntities(prgvar.EFConnectionString);
            System.Data.Entity.DbContextTransaction tranz = null;
            try
            {
                dbContext.Database.Connection.Open();
                tranz = dbContext.Database.BeginTransaction();

                #region dokumentumok beszurasa

                // viszonylevel
                bool l = true;
                // l collects the success of every database step and decides commit or rollback. l1
                // limits the document record to one per call, created on the first item.
                bool l1 = false;

                // Each company field is pulled from the returned parameter string by key, with an
                // empty default when the key is missing.
                string resultstring = GetCegadatok(dbContext);

                par.cegnev = strproc.FindStringParam(resultstring, "cegnev", "");
                par.orszag = strproc.FindStringParam(resultstring, "szekhelyorszag", "");
                par.irsz = strproc.FindStringParam(resultstring, "szekhelyirszam", "");
                par.telepules = strproc.FindStringParam(resultstring, "szekhelytelepules", "");
                par.utca = strproc.FindStringParam(resultstring, "szekhelykozternev", "");
                par.kozterjell = strproc.FindStringParam(resultstring, "szekhelykozterjelleg", "");
                par.hazszam = strproc.FindStringParam(resultstring, "szekhelyhazszam", "");
                par.epulet = strproc.FindStringParam(resultstring, "szekhelyepulet", "");
                par.lepcsohaz = strproc.FindStringParam(resultstring, "szekhelylepcsohaz", "");
                par.emelet = strproc.FindStringParam(resultstring, "szekhelyemelet", "");
                par.ajto = strproc.FindStringParam(resultstring, "szekhelyajto", "");
                // The issue date is today. For reminders it is also stored as fizfelsz_dat, which
                // Getallfizfelsz compares against napontul.
                par.kelt = DateTime.Today;
                par.uvnev = strproc.FindStringParam(resultstring, "uvnev", "");
                par.email = strproc.FindStringParam(resultstring, "email", "");
                // a sablon (template/*.ktm) elemei: tabla (szelesseg="..%") sor-okkal (tipus="tetel": a tételek, "osszesito": devizanemenként),
                // a sor cella-i (szelesseg, a cella egy szöveg vagy html elem, [címke] helyőrzőkkel), ujsor, vonal; a cégadatok a cégadatok lapjáról

                foreach (FelszolitoTetelSeged adatok in par.adatok)
                {
                    #region fizfelsz

                    // tip 0 (a reminder) records one fizfelsz row per item with bszam set to the
                    // item's bizid. FizfelszMuv saves at once, and a result of 0 or below clears
                    // l.
                    if (par.tip == 0)
                    {
                        fizfelsz fr = new fizfelsz();
                        fr.ev = 0;
                        fr.biztipid = 0;
                        fr.bszam = adatok.bizid;
                        fr.fizfelsz_dat = par.kelt;
                        l &= FizfelszMuv(dbContext, fr, 0) > 0;
                    }

                    #endregion

                    #region dokumentumok

                    if (!l1)
                    {
                        dokumentumok dok = new dokumentumok();
                        dok.ev = 0;
                        dok.biztipid = 0;
                        dok.bszam = 0;
                        dok.dokguid = par.gid;
                        // The document name uses only the first item's bszamstr. The category is 3
                        // for tip 0 and 2 otherwise. DokKatMuv signals success with 0, while
                        // DokumentumMuv must return an id above 0.
                        dok.doknev = par.tip==0?"Fizetési felszólítás " + adatok.bszamstr:"Egyenlegközlő " + adatok.bszamstr;
                        dok.partnerid = par.ados.partnerid;
                        dok.dokid = DokumentumMuv(dbContext, dok, 0);
                        l &= dok.dokid > 0;

                        dockat dktok = new dockat();
                        dktok.dokid = dok.dokid;
                        dktok.kategoriaid = par.tip == 0 ? 3 : 2;
                        l &= DokKatMuv(dbContext, dktok, 0) == 0;
                        l1 = true;
                    }

                    #endregion
                }

                #endregion

                #region pdf keszites

                TPDFReport riport = new TPDFReport(strproc.PdfDllPath(), false);
                riport.fname = par.pdffilename;
                riport.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                riport.regfelh = prgvar.Regisztracio.Reg_ceg;
                riport.PRGNEV = prgvar.programnev;
                riport.PRGVER = prgvar.prgver;
                riport.Oldaltipus = par.pdfoldaltip;
                riport.Fonttipus = par.pdffont;
                riport.FontSelectHtml();
                riport.FoFejlecPrintLevel();

                // The body font is 8 points for page type 0 and 9 otherwise.
                int betumeret = 0;
                if (par.pdfoldaltip == 0)
                    betumeret = 8;
                else
                    betumeret = 9;
                riport.r[1].fontsize = betumeret;
                riport.r[1].fontstyle = 0;
                riport.r[1].balmargo = 0;

                // Top-level element names are compared in lowercase. Only tabla, ujsor and vonal
                // are drawn; other elements are ignored. The sor and cella lookups are
                // case-sensitive.
                XElement xRoot = XElement.Load(par.templatefilename);
                IEnumerable<XElement> elemek = from elem in xRoot.Elements() select elem;
                foreach (XElement xElement in elemek)
                {
                    if (xElement.Name.ToString().ToLower() == "tabla")
                    {
                        if (xElement.Attribute("szelesseg") != null)
                        {
                            double tablaszelesseg = Convert.ToDouble(xElement.Attribute("szelesseg").Value.ToString().Replace("%", string.Empty));
                            riport.r[1].tablaszelesseg = tablaszelesseg;
                        }

                        IEnumerable<XElement> sorok = from sor in xElement.Elements("sor") select sor;
                        foreach (XElement sor in sorok)
                        {
                            if (sor.Attribute("tipus") != null)
                            {
                                if (sor.Attribute("tipus").Value == "tetel")
                                {
                                    // Clears 20 cell slots so text from an earlier row cannot leak
                                    // into a row with fewer cells. The cell count becomes the
                                    // column count.
                                    for (int i = 0; i < 20; i++) riport.r[1].adat[i] = string.Empty;
                                    IEnumerable<XElement> cellak = from cella in sor.Elements("cella") select cella;
                                    riport.r[1].oszlopokszama = cellak.ToList().Count();
                                    // Draws one PDF row per item, re-applying the same cell widths
                                    // each time.
                                    foreach (FelszolitoTetelSeged tetel in par.adatok)
                                    {
                                        int oszlop = 0;
                                        foreach (XElement cella in cellak)
                                        {
                                            if (cella.Attribute("szelesseg") != null)
                                            {
                                                double szelesseg = Convert.ToDouble(cella.Attribute("szelesseg").Value.ToString().Replace("%", string.Empty));
                                                riport.r[1].szelesseg[oszlop] = szelesseg;
                                            }
                                            // The cell content is the first child node as XML
                                            // text, either plain text or an html element with
                                            // [label] placeholders, rendered by
                                            // TablazatSorRajzolHtml. An empty cell keeps the slot
                                            // cleared above.
                                            if (cella.FirstNode != null)
                                                riport.r[1].adat[oszlop] = PlaceholderTetelsorKiertekel(cella.FirstNode.ToString().Trim(), tetel);
                                            oszlop++;
                                        }
                                        riport.TablazatSorRajzolHtml(1, false);
                                    }
                                }

                                if (sor.Attribute("tipus").Value == "osszesito")
                                {
                                    for (int i = 0; i < 20; i++) riport.r[1].adat[i] = string.Empty;
                                    IEnumerable<XElement> cellak = from cella in sor.Elements("cella") select cella;
                                    riport.r[1].oszlopokszama = cellak.ToList().Count();
                                    // Items are grouped by currency and their amounts summed. For
                                    // example, HUF 1000, HUF 500 and EUR 20 give two rows: HUF
                                    // 1500 and EUR 20.
                                    List<FelszolitoTetelSeged> osszesitett = par.adatok
                                        .GroupBy(x => new { x.devrovnev })
                                        .Select(csoport => new FelszolitoTetelSeged
                                        {
                                            devrovnev = csoport.Key.devrovnev,
                                            osszeg = csoport.Sum(x => x.osszeg)
                                        })
                                        .ToList();
                                    foreach (FelszolitoTetelSeged tetel in osszesitett)
                                    {
                                        int oszlop = 0;
                                        foreach (XElement cella in cellak)
                                        {
                                            if (cella.Attribute("szelesseg") != null)
                                            {
                                                double szelesseg = Convert.ToDouble(cella.Attribute("szelesseg").Value.ToString().Replace("%", string.Empty));
                                                riport.r[1].szelesseg[oszlop] = szelesseg;
                                            }
                                            if (cella.FirstNode != null)
                                                riport.r[1].adat[oszlop] = PlaceholderTetelsorKiertekelOsszesito(cella.FirstNode.ToString().Trim(), tetel);
                                            oszlop++;
                                        }
                                        riport.TablazatSorRajzolHtml(1, false);
                                    }
                                }
                            }
                            else
                            {
                                // A row without tipus is drawn once, with company and debtor
                                // placeholders.
                                for (int i = 0; i < 20; i++) riport.r[1].adat[i] = string.Empty;
                                IEnumerable<XElement> cellak = from cella in sor.Elements("cella") select cella;
                                riport.r[1].oszlopokszama = cellak.ToList().Count();
                                int oszlop = 0;
                                foreach (XElement cella in cellak)
                                {
                                    if (cella.Attribute("szelesseg") != null)
                                    {
                                        double szelesseg = Convert.ToDouble(cella.Attribute("szelesseg").Value.ToString().Replace("%", string.Empty));
                                        riport.r[1].szelesseg[oszlop] = szelesseg;
                                    }
                                    if (cella.FirstNode != null)
                                        riport.r[1].adat[oszlop] = PlaceholderCegadatokKiertekel(cella.FirstNode.ToString().Trim(), par);
                                    oszlop++;
                                }
                                riport.TablazatSorRajzolHtml(1, false);
                            }
                        }
                    }

                    if (xElement.Name.ToString().ToLower() == "ujsor")
                    {
                        riport.Soremeles(5);
                    }

                    if (xElement.Name.ToString().ToLower() == "vonal")
                    {
                        // A rule without a width spans 100 percent.
                        double vonalszelesseg = 100;
                        if (xElement.Attribute("szelesseg") != null)
                            vonalszelesseg = Convert.ToDouble(xElement.Attribute("szelesseg").Value.ToString().Replace("%", string.Empty));
                        riport.VonalrajzolLevel(0, vonalszelesseg);
                    }
                }

                // The finalized PDF is saved, and the file name the report used is passed back to
                // the caller in par.pdffilename.
                riport.VeglegesitLevel();
                riport.kellsave = true;
                byte[] pdfadat = new byte[1];
                riport.pdfSave(ref pdfadat);
                par.pdffilename = riport.fname;

                #endregion

                // The PDF is already written at this point. If any database step failed, the
                // rollback still makes the method return false.
                dbContext.SaveChanges();
                if (l) tranz.Commit(); else tranz.Rollback();
                return l;
            }
            catch (Exception)
            {
                // Any exception rolls back the transaction if it was started, and the method
                // reports false.
                if(tranz != null) tranz.Rollback();
                Eredmeny = false;
            }
            finally
            {
                // The connection is closed here because it was opened by hand; the context itself
                // is not disposed.
                if (dbContext.Database.Connection.State == System.Data.ConnectionState.Open)
                    dbContext.Database.Connection.Close();
            }
            return Eredmeny;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kruserkijelol> Stathozkruseradatok()
        {
            // Lists every user sorted by krusernev, with van set to true for each. The projection
            // runs in the database, and ToList materializes it before the context is disposed.
            using (kontirdataEntities dbContext = new kontirdataEntities(ConnString))
            {
                return dbContext.kruser
                    .OrderBy(x => x.krusernev)
                    .Select(c => new kruserkijelol
                    {
                        van = true,
                        kruserid = c.kruserid,
                        krusernev = c.krusernev
                    })
                    .ToList();
            }
        }
    }
}
