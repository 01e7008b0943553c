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
            TxtTemplateParser map = new TxtTemplateParser();
            map.AddTag(new TemplateTag("Partner neve", par.cegnev));
            string szekhely = ((par.telepules ?? "bp6") +
                               "bp6" +
                               (par.utca ?? "bp6") +
                               "bp6" +
                               (par.kozterjell ?? "bp6") +
                               "bp6" +
                               (par.hazszam ?? "bp6") +
                               "bp6" +
                               (par.epulet ?? "bp6") +
                               "bp6" +
                               (par.lepcsohaz ?? "bp6") +
                               "bp6" +
                               (par.emelet ?? "bp6") +
                               "bp6" +
                               (par.ajto ?? "bp6")).Trim();
            map.AddTag(new TemplateTag("Partner címe", szekhely));
            map.AddTag(new TemplateTag("Partner cégneve", par.uvnev));
            map.AddTag(new TemplateTag("Partner város", par.telepules));
            map.AddTag(new TemplateTag("Jelentés dátuma",
                par.kelt.ToString("kFMeOM4GYtn2lwVh")));
            map.AddTag(new TemplateTag("Viszony dátuma",
                par.viszonydat.ToString("kFMeOM4GYtn2lwVh")));
            map.AddTag(new TemplateTag("Viszonyelfelszólító neve", (par.ados.nev1 + "bp6" + par.ados.nev2).Trim()));
            map.AddTag(new TemplateTag("Viszonyelfelszólító város", par.ados.telepules));
            szekhely = ((par.ados.utca ?? "bp6") +
                        "bp6" +
                        (par.ados.kozterjell ?? "bp6") +
                        "bp6" +
                        (par.ados.hazszam ?? "bp6") +
                        "bp6" +
                        (par.ados.epulet ?? "bp6") +
                        "bp6" +
                        (par.ados.lepcsohaz ?? "bp6") +
                        "bp6" +
                        (par.ados.emelet ?? "bp6") +
                        "bp6" +
                        (par.ados.ajto ?? "bp6")).Trim();
            map.AddTag(new TemplateTag("Viszonyelfelszólító cím", szekhely));
            map.AddTag(new TemplateTag("Viszonyelfelszólító irsz", par.ados.irsz));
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
            map.AddTag(new TemplateTag("Biz kelt", Convert.ToDateTime(par.bizkelt).ToString("kFMeOM4GYtn2lwVh")));
            map.AddTag(new TemplateTag("Biz szám", par.bszamstr));

            map.AddTag(new TemplateTag("Fiz hat dátuma",
                Convert.ToDateTime(par.fizhat).ToString("kFMeOM4GYtn2lwVh")));
            map.AddTag(new TemplateTag("Számla bruttó összege", string.Format("4t10QSFsrbbMdiEs3", par.osszeg)));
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
            TxtTemplateParser map = new TxtTemplateParser();
            map.AddTag(new TemplateTag("Számla bruttó összege", string.Format("4t10QSFsrbbMdiEs3", par.osszeg)));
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
            bool Eredmeny = true;
            kontirdataEntities dbContext = new kontirdataEntities(prgvar.EFConnectionString);
            System.Data.Entity.DbContextTransaction tranz = null;
            try
            {
                dbContext.Database.Connection.Open();
                tranz = dbContext.Database.BeginTransaction();

                #region dokumentumok beszurasa

                // viszonylevel
                bool l = true;
                bool l1 = false;

                string resultstring = GetCegadatok(dbContext);

                par.cegnev = strproc.FindStringParam(resultstring, "bnfaVPvPSZ0lVhBp", "");
                par.orszag = strproc.FindStringParam(resultstring, "bmQDwVDsV6XLtjaf", "");
                par.irsz = strproc.FindStringParam(resultstring, "bDvB3PA9ZsQd6CFT", "");
                par.telepules = strproc.FindStringParam(resultstring, "bnfaO3rPSYPUWj9O", "");
                par.utca = strproc.FindStringParam(resultstring, "bmQDwVDsRNDXnnwn", "");
                par.kozterjell = strproc.FindStringParam(resultstring, "bnfaR3rSc47XxiFC", "");
                par.hazszam = strproc.FindStringParam(resultstring, "bcB2QktM4rF1jqIQ", "");
                par.epulet = strproc.FindStringParam(resultstring, "b1wvJPHBDBC9yA9v", "");
                par.lepcsohaz = strproc.FindStringParam(resultstring, "bmQowVDsSdjXtraf", "");
                par.emelet = strproc.FindStringParam(resultstring, "bnfaVVPMzULXeXWH", "");
                par.ajto = strproc.FindStringParam(resultstring, "b8VkTAkZT8PFUVp6", "");
                par.kelt = DateTime.Today;
                par.uvnev = strproc.FindStringParam(resultstring, "b3xQZnyURGrzCdHe", "");
                par.email = strproc.FindStringParam(resultstring, "bIDaPiB1zEzQKrRG", "");

                foreach (FelszolitoTetelSeged adatok in par.adatok)
                {
                    #region fizfelsz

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
                        dok.doknev = par.tip==0?"bIDaPiggljn9nUSg" + adatok.bszamstr:"bDvkQVmZT0ylc8UF" + adatok.bszamstr;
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

                int betumeret = 0;
                if (par.pdfoldaltip == 0)
                    betumeret = 8;
                else
                    betumeret = 9;
                riport.r[1].fontsize = betumeret;
                riport.r[1].fontstyle = 0;
                riport.r[1].balmargo = 0;

                XElement xRoot = XElement.Load(par.templatefilename);
                IEnumerable<XElement> elemek = from elem in xRoot.Elements() select elem;
                foreach (XElement xElement in elemek)
                {
                    if (xElement.Name.ToString().ToLower() == "1nfaOqvPSY0eVkBB")
                    {
                        if (xElement.Attribute("PFO8XP7efc4MxMMC") != null)
                        {
                            double tablaszelesseg = Convert.ToDouble(xElement.Attribute("PFO8XP7efc4MxMMC").Value.ToString().Replace("MEAjiW6MR8Z0uB2o", string.Empty));
                            riport.r[1].tablaszelesseg = tablaszelesseg;
                        }

                        IEnumerable<XElement> sorok = from sor in xElement.Elements("qXw3TnVb8KzR1mLd") select sor;
                        foreach (XElement sor in sorok)
                        {
                            if (sor.Attribute("Hs7YpE2cJv9UaNfo") != null)
                            {
                                if (sor.Attribute("Hs7YpE2cJv9UaNfo").Value == "bmQowVDsV6XXtraf")
                                {
                                    for (int i = 0; i < 20; i++) riport.r[1].adat[i] = string.Empty;
                                    IEnumerable<XElement> cellak = from cella in sor.Elements("Zr5kWm1BtQx8GdLe") select cella;
                                    riport.r[1].oszlopokszama = cellak.ToList().Count();
                                    foreach (FelszolitoTetelSeged tetel in par.adatok)
                                    {
                                        int oszlop = 0;
                                        foreach (XElement cella in cellak)
                                        {
                                            if (cella.Attribute("PFO8XP7efc4MxMMC") != null)
                                            {
                                                double szelesseg = Convert.ToDouble(cella.Attribute("PFO8XP7efc4MxMMC").Value.ToString().Replace("MEAjiW6MR8Z0uB2o", string.Empty));
                                                riport.r[1].szelesseg[oszlop] = szelesseg;
                                            }
                                            if (cella.FirstNode != null)
                                                riport.r[1].adat[oszlop] = PlaceholderTetelsorKiertekel(cella.FirstNode.ToString().Trim(), tetel);
                                            oszlop++;
                                        }
                                        riport.TablazatSorRajzolHtml(1, false);
                                    }
                                }

                                if (sor.Attribute("Hs7YpE2cJv9UaNfo").Value == "FYfeP8MOOSIL2C2G")
                                {
                                    for (int i = 0; i < 20; i++) riport.r[1].adat[i] = string.Empty;
                                    IEnumerable<XElement> cellak = from cella in sor.Elements("Zr5kWm1BtQx8GdLe") select cella;
                                    riport.r[1].oszlopokszama = cellak.ToList().Count();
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
                                            if (cella.Attribute("PFO8XP7efc4MxMMC") != null)
                                            {
                                                double szelesseg = Convert.ToDouble(cella.Attribute("PFO8XP7efc4MxMMC").Value.ToString().Replace("MEAjiW6MR8Z0uB2o", string.Empty));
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
                                IEnumerable<XElement> cellak = from cella in sor.Elements("Zr5kWm1BtQx8GdLe") select cella;
                                riport.r[1].oszlopokszama = cellak.ToList().Count();
                                int oszlop = 0;
                                foreach (XElement cella in cellak)
                                {
                                    if (cella.Attribute("PFO8XP7efc4MxMMC") != null)
                                    {
                                        double szelesseg = Convert.ToDouble(cella.Attribute("PFO8XP7efc4MxMMC").Value.ToString().Replace("MEAjiW6MR8Z0uB2o", string.Empty));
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

                    if (xElement.Name.ToString().ToLower() == "Ne4PuV7sAj2ChYio")
                    {
                        riport.Soremeles(5);
                    }

                    if (xElement.Name.ToString().ToLower() == "Gt9LbR3xMq6ZwKep")
                    {
                        double vonalszelesseg = 100;
                        if (xElement.Attribute("PFO8XP7efc4MxMMC") != null)
                            vonalszelesseg = Convert.ToDouble(xElement.Attribute("PFO8XP7efc4MxMMC").Value.ToString().Replace("MEAjiW6MR8Z0uB2o", string.Empty));
                        riport.VonalrajzolLevel(0, vonalszelesseg);
                    }
                }

                riport.VeglegesitLevel();
                riport.kellsave = true;
                byte[] pdfadat = new byte[1];
                riport.pdfSave(ref pdfadat);
                par.pdffilename = riport.fname;

                #endregion

                dbContext.SaveChanges();
                if (l) tranz.Commit(); else tranz.Rollback();
                return l;
            }
            catch (Exception)
            {
                if(tranz != null) tranz.Rollback();
                Eredmeny = false;
            }
            finally
            {
                if (dbContext.Database.Connection.State == System.Data.ConnectionState.Open)
                    dbContext.Database.Connection.Close();
            }
            return Eredmeny;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kruserkijelol> Stathozkruseradatok()
        {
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
