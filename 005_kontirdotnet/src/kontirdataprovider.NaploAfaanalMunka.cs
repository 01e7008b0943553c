/*
 * Holds the worker state and small predicate classes behind the journal list and the VAT analysis
 * lists. NaplolistaMunka and AfaanallistaMunka get rows, parameters, report or CSV writer and data
 * context through public fields, then one of their methods runs as a BackgroundWorker job. That
 * job walks the rows, writes PDF table rows or CSV lines, reports progress after each row and sets
 * bbreak when the progress check asks it to stop. Each predicate class captures one row and
 * compares other rows against it, so its methods can be passed to Where, GroupBy and Select.
 * VsAfaanallistaMunka only carries fields here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Ionic.Zip;
using System.Windows.Forms;
using System.Data.Entity;
using kontirdotnet.ProgressDialog;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private sealed partial class NaplolistaMunka
        {
            public ObservableCollection<kontirsavdisplay> observable;
            public Listaparams par;
            /// <summary>
            /// Current group key, compared with s35. It must be non-null before the run, because
            /// the loop calls ToUpper on it for the first row.
            /// </summary>
            public string vizsgalt;
            /// <summary>
            /// Counted rows in the current group; a subtotal line is written for a group only when
            /// this exceeds 1.
            /// </summary>
            public int szamlallo;
            public kontirdataprovider provider;
            public TPDFReport PDFReport;
            /// <summary>
            /// reszosszeg is the current group's s60 sum and is reset at every group change;
            /// vegosszeg keeps summing over all rows.
            /// </summary>
            public decimal reszosszeg;
            public decimal vegosszeg;
            /// <summary>
            /// b1 and b2 go to TablazatSorRajzol with the first row of table 1 and of each
            /// breakdown block, and are cleared once that row is drawn.
            /// </summary>
            public bool b1;
            public bool b2;
            /// <summary>
            /// Set when the progress check returns true, so the caller can tell a stopped run from
            /// a complete one.
            /// </summary>
            public bool bbreak;
            public csvcreate csv;
            /// <summary>
            /// Row count used as the progress denominator.
            /// </summary>
            public int jx;
            public kontirdataEntities _wkdc;
            /// <summary>
            /// The PDF branch (output 0) and the CSV branch (output 1) are separate checks, so each
            /// row is written only in the mode that par.output selects.
            /// </summary>
            internal void NaplolistaKeszites(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (kontirsavdisplay c in observable)
                {
                    if (par.output == 0)
                    {
                        // A change of s35, ignoring case, closes the previous group: its subtotal
                        // is written if it counted more than one row, then the counters restart.
                        // For s35 values A, a, B, the first two form one group.
                        if (vizsgalt.ToUpper() != c.s35.ToUpper())
                        {
                            if (szamlallo > 1)
                                provider.naplolistabizosszir(PDFReport, vizsgalt, reszosszeg, ref b1);
                            vizsgalt = c.s35;
                            reszosszeg = 0;
                            szamlallo = 0;
                        }
                        PDFReport.r[1].adat[0] = Convert.ToDateTime(c.s05).ToString("");
                        // When Penztarvagybank_e holds for s27, the order of s25 and s27 in
                        // columns 1 and 2 depends on whether s20 is empty. Otherwise s25 always
                        // comes first.
                        if (strproc.Penztarvagybank_e(c.s27, "", par.idoszak_azonosito, ""))
                        {
                            if (c.s20 == "")
                            {
                                PDFReport.r[1].adat[1] = c.s25;
                                PDFReport.r[1].adat[2] = c.s27;
                            }
                            else
                            {
                                PDFReport.r[1].adat[1] = c.s27;
                                PDFReport.r[1].adat[2] = c.s25;
                            }
                        }
                        else
                        {
                            PDFReport.r[1].adat[1] = c.s25;
                            PDFReport.r[1].adat[2] = c.s27;
                        }
                        PDFReport.r[1].adat[3] = c.s35;
                        PDFReport.r[1].adat[4] = c.s45;
                        PDFReport.r[1].adat[5] = c.pnev;
                        PDFReport.r[1].adat[6] = c.s85.HasValue ? Convert.ToDateTime(c.s85).ToString("") : string.Empty;
                        // The amount column shows s60 when s30 is empty, otherwise s65.
                        PDFReport.r[1].adat[7] = string.IsNullOrEmpty(c.s30) ? string.Format(prgvar.numformat, c.s60) : string.Format(prgvar.numformat, c.s65);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        szamlallo++;
                        // Both totals add s60 whichever amount was printed, and a null s60 counts
                        // as 0.
                        reszosszeg += c.s60.GetValueOrDefault();
                        vegosszeg += c.s60.GetValueOrDefault();
                        // A second detail row is printed when a sequence number or document code
                        // is requested, when s30 is set, or when s40 is set and konyvtip is
                        // neither 3 nor 4. The row is cleared first so no value from the main row
                        // repeats.
                        if (par.bizkodis || par.sorszamis || !string.IsNullOrEmpty(c.s30)
                            || (!strproc.Eleme_e(c.konyvtip.GetValueOrDefault(), new int[] { 3, 4 }) && !string.IsNullOrEmpty(c.s40)))
                        {
                            for (int p = 0; p < PDFReport.r[1].oszlopokszama; p++)
                                PDFReport.r[1].adat[p] = string.Empty;
                            // With osszevonas and a non-empty s30 the row counts twice, which can
                            // push a one-row group over the subtotal threshold.
                            if (par.osszevonas && !string.IsNullOrEmpty(c.s30))
                                szamlallo++;
                            if (par.sorszamis)
                                PDFReport.r[1].adat[0] = c.sorszam;
                            if (!string.IsNullOrEmpty(c.s30))
                            {
                                PDFReport.r[1].adat[1] = c.s30;
                                PDFReport.r[1].adat[2] = c.s20;
                            }
                            if (!strproc.Eleme_e(c.konyvtip.GetValueOrDefault(), new int[] { 3, 4 }))
                                PDFReport.r[1].adat[3] = c.s40;
                            if (par.bizkodis)
                                PDFReport.r[1].adat[4] = c.bizonylat_egyedi_azonosito;
                            PDFReport.r[1].adat[7] = !string.IsNullOrEmpty(c.s30) ? string.Format(prgvar.numformat, c.s70) : string.Empty;
                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                        }
                        // Breakdown rows from GetAllFelbontas go into table 2. Each requested
                        // dimension fills its name and a description cut to 30 characters, so a
                        // 45-character description keeps its first 30.
                        if (par.mkell || par.khkell || par.kvkell)
                        {
                            List<felbontasdisplay> felbontasok = provider.GetAllFelbontas(_wkdc, c.kulcs, true, 0);
                            b2 = true;
                            foreach (felbontasdisplay felbontas in felbontasok)
                            {
                                for (int cc = 0; cc < PDFReport.r[2].oszlopokszama; cc++)
                                    PDFReport.r[2].adat[cc] = string.Empty;
                                if (par.mkell)
                                {
                                    PDFReport.r[2].adat[0] = felbontas.mname;
                                    PDFReport.r[2].adat[1] = felbontas.mleiras != null ? felbontas.mleiras.Substring(0, Math.Min(30, felbontas.mleiras.Length)) : string.Empty;
                                }
                                if (par.khkell)
                                {
                                    PDFReport.r[2].adat[2] = felbontas.khname;
                                    PDFReport.r[2].adat[3] = felbontas.khleiras != null ? felbontas.khleiras.Substring(0, Math.Min(30, felbontas.khleiras.Length)) : string.Empty;
                                }
                                if (par.kvkell)
                                {
                                    PDFReport.r[2].adat[4] = felbontas.kvname;
                                    PDFReport.r[2].adat[5] = felbontas.kvleiras != null ? felbontas.kvleiras.Substring(0, Math.Min(30, felbontas.kvleiras.Length)) : string.Empty;
                                }
                                PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, felbontas.f_ertek);
                                // b2 is true only before the first breakdown row, so the 3-unit
                                // gap comes once above the block. After the loop b2 is false only
                                // if a row was drawn, and only then does the 6-unit gap follow.
                                if (b2)
                                    PDFReport.Soremeles(3d);
                                PDFReport.TablazatSorRajzol(2, b2);
                                b2 = false;
                            }
                            if (!b2)
                                PDFReport.Soremeles(6d);
                        }
                    }
                    // Each CSV line starts with the period bounds. The optional sequence and
                    // document-code columns follow sorszamis and bizkodis, so any header must
                    // follow the same choices.
                    if (par.output == 1)
                    {
                        short oszlop = 1;
                        csv.Cellamodi(oszlop++, par.datumtol.ToString(""), csvCellState.texString);
                        csv.Cellamodi(oszlop++, par.datumig.ToString(""), csvCellState.texString);
                        csv.Cellamodi(oszlop++, c.s05);
                        if (par.sorszamis)
                            csv.Cellamodi(oszlop++, c.sorszam, csvCellState.texString);
                        if (par.bizkodis)
                            csv.Cellamodi(oszlop++, c.bizonylat_egyedi_azonosito, csvCellState.texString);
                        if (strproc.Penztarvagybank_e(c.s27, "", par.idoszak_azonosito, ""))
                        {
                            if (c.s20 == "")
                            {
                                csv.Cellamodi(oszlop++, c.s25, csvCellState.texString);
                                csv.Cellamodi(oszlop++, c.s27, csvCellState.texString);
                            }
                            else
                            {
                                csv.Cellamodi(oszlop++, c.s27, csvCellState.texString);
                                csv.Cellamodi(oszlop++, c.s25, csvCellState.texString);
                            }
                        }
                        else
                        {
                            csv.Cellamodi(oszlop++, c.s25, csvCellState.texString);
                            csv.Cellamodi(oszlop++, c.s27, csvCellState.texString);
                        }
                        csv.Cellamodi(oszlop++, c.s30, csvCellState.texString);
                        // s20 is filled only when s30 is set. The trailing amounts are s65, s55
                        // and s70 when s30 is set, else s60 alone, so lines can differ in length.
                        csv.Cellamodi(oszlop++, !string.IsNullOrEmpty(c.s30) ? c.s20 : string.Empty, csvCellState.texString);
                        csv.Cellamodi(oszlop++, c.s35, csvCellState.texString);
                        csv.Cellamodi(oszlop++, !strproc.Eleme_e(c.konyvtip.GetValueOrDefault(), new int[] { 3, 4 }) ? c.s40 : string.Empty, csvCellState.texString);
                        csv.Cellamodi(oszlop++, c.s85);
                        csv.Cellamodi(oszlop++, c.s45, csvCellState.texString);
                        csv.Cellamodi(oszlop++, c.pnev, csvCellState.texString);
                        if (!string.IsNullOrEmpty(c.s30))
                        {
                            csv.Cellamodi(oszlop++, c.s65);
                            csv.Cellamodi(oszlop++, c.s55);
                            csv.Cellamodi(oszlop++, c.s70);
                        }
                        else
                        {
                            csv.Cellamodi(oszlop++, c.s60);
                        }
                        csv.Write(true);
                    }
                    a++;
                    // Progress is an integer percent: after 3 of 8 rows, 100*3/8 gives 37. When
                    // the check returns true, bbreak is set and the remaining rows are skipped.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "", new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// PartnerEgyezik matches rows whose partnerid equals that of item, which must be set
        /// first.
        /// </summary>
        private sealed class SzallitoPartnerSzuro
        {
            public bs<int, string, string, string, string> item;
            public SzallitoPartnerSzuro() {
            }

            internal bool PartnerEgyezik(szallitoianalclass c)
            {
                return c.partnerid == item.partnerid;
            }
        }

        /// <summary>
        /// AfatipEgyezik matches on afatipid alone and AfatipEsGyujtoEgyezik also on afagyujt, both
        /// against aktsor.
        /// </summary>
        private sealed class AfatipSzuro
        {
            public afaanalclass aktsor;
            public AfatipSzuro() {
            }

            internal bool AfatipEgyezik(afaanalclass c)
            {
                return c.afatipid == aktsor.afatipid;
            }

            internal bool AfatipEsGyujtoEgyezik(afaanalclass c)
            {
                return c.afatipid == aktsor.afatipid && c.afagyujt == aktsor.afagyujt;
            }
        }

        /// <summary>
        /// The shared instance supplies key and element selectors for grouping by afatipid.
        /// Afatipid returns the key as object to fit IGrouping&lt;object, afaanalclass&gt;; object
        /// keys are compared with Equals, so equal values still group together. Elso keeps the
        /// first row of each group.
        /// </summary>
        private sealed class AfatipCsoportositas
        {
            public static readonly AfatipCsoportositas Peldany = new AfatipCsoportositas();
            internal object Afatipid(afaanalclass z) { return z.afatipid; }
            internal afaanalclass Elso(IGrouping<object, afaanalclass> g) { return g.First(); }
        }

        /// <summary>
        /// alsorok holds the summary rows and sumi collects their totals; observable holds the
        /// detail rows used for sub-rows and the detailed listing.
        /// </summary>
        private sealed class AfaanallistaMunka
        {
            public List<afaanalclass> alsorok;
            public afaanalclass sumi;
            public Listaparams par;
            public kontirdataEntities _wkdc;
            public TPDFReport PDFReport;
            public bool b1;
            public ObservableCollection<afaanalclass> observable;
            public int jx;
            public bool bbreak;
            public csvcreate csv;
            public kontirdataprovider provider;
            public AfaanallistaMunka() {
            }

            internal void AfaanallistaKeszites(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (afaanalclass sor in alsorok)
                {
                    GyujtoSzuro c = new GyujtoSzuro();
                    c.item = sor;
                    // sumi adds alap and s70 from every summary row reached, including the row
                    // processed just before a stop.
                    sumi.alap += c.item.alap;
                    sumi.s70 += c.item.s70;
                    // teteltipus 0 prints one row per VAT type, named from the afatip table, while
                    // teteltipus 1 prints one row per afagyujt code with sub-rows per VAT type.
                    // The last column is gross: alap 1000 with s70 270 gives 1270.
                    if (par.teteltipus == 0)
                    {
                        string h = _wkdc.afatip.Where(x => x.afatipid == c.item.afatipid).FirstOrDefault().afabiznev;
                        PDFReport.r[1].adat[1] = h;
                        PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, c.item.alap);
                        PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, c.item.s55);
                        PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, c.item.s70);
                        PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, c.item.alap + c.item.s70);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        if (par.reszletes)
                            provider.afaanallistareszletes(PDFReport, observable, par, c.item);
                    }
                    if (par.teteltipus == 1)
                    {
                        apeh_agy m = _wkdc.apeh_agy.Where(x => x.gyujto_kod == c.item.afagyujt).FirstOrDefault();
                        PDFReport.r[1].adat[1] = string.Concat(m.gyujto_kod, "", m.megnevezes);
                        PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, c.item.alap);
                        PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, c.item.s55);
                        PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, c.item.s70);
                        PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, c.item.alap + c.item.s70);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        // Sub-rows are the detail rows with the same afagyujt, grouped by afatipid
                        // with one row kept per group. Each printed sub-row therefore shows the
                        // amounts of the first matching detail row in observable order, not a
                        // group sum.
                        List<afaanalclass> n = observable
                            .Where(c.GyujtoEgyezik)
                            .GroupBy(AfatipCsoportositas.Peldany.Afatipid)
                            .Select(AfatipCsoportositas.Peldany.Elso)
                            .ToList();
                        // Widths 10 and 48 indent the sub-rows. They are set back to 0 and 58
                        // after the loop so the next summary row uses the full width.
                        PDFReport.r[1].szelesseg[0] = 10d;
                        PDFReport.r[1].szelesseg[1] = 48d;
                        PDFReport.r[1].fontstyle = par.reszletes ? 2 : 0;
                        foreach (afaanalclass alsor in n)
                        {
                            AfaanalAlsor p = new AfaanalAlsor();
                            p.aitem = alsor;
                            string r = _wkdc.afatip.Where(x => x.afatipid == p.aitem.afatipid).FirstOrDefault().afabiznev;
                            PDFReport.r[1].adat[1] = r;
                            PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, p.aitem.alap);
                            PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, p.aitem.s55);
                            PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, p.aitem.s70);
                            PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, p.aitem.alap + p.aitem.s70);
                            PDFReport.TablazatSorRajzol(1, b1);
                            if (par.reszletes)
                            {
                                // The sub-row is given the current afagyujt before it is passed to
                                // afaanallistareszletes.
                                p.aitem.afagyujt = c.item.afagyujt;
                                provider.afaanallistareszletes(PDFReport, observable, par, p.aitem);
                            }
                        }
                        // Inside this branch teteltipus is 1, so the style set here is always 2.
                        PDFReport.r[1].fontstyle = par.reszletes ? 2 : par.teteltipus == 1 ? 2 : 0;
                        PDFReport.r[1].szelesseg[0] = 0d;
                        PDFReport.r[1].szelesseg[1] = 58d;
                        PDFReport.Vonalrajzol(0d, 100d);
                        PDFReport.Soremeles(2d);
                    }
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "", new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }

            /// <summary>
            /// One CSV line per detail row in observable. The sorszam, bizonylat_egyedi_azonosito
            /// and s45 columns appear only when sorszamis, bizkodis and megjegyzesis are set, and
            /// gross (alap + s70) follows s70.
            /// </summary>
            internal void AfaanalCsvKeszites(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (afaanalclass c in observable)
                {
                    short oszlop = 1;
                    csv.Cellamodi(oszlop++, par.datumtol);
                    csv.Cellamodi(oszlop++, par.datumig);
                    csv.Cellamodi(oszlop++, par.fokonyviszamtol, csvCellState.texString);
                    csv.Cellamodi(oszlop++, strproc.KonyvtipToString(c.konyvtip), csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.valap == 1 ? "" : string.Empty, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.afadat);
                    csv.Cellamodi(oszlop++, c.s05);
                    csv.Cellamodi(oszlop++, c.s35, csvCellState.texString);
                    if (par.sorszamis)
                        csv.Cellamodi(oszlop++, c.sorszam, csvCellState.texString);
                    if (par.bizkodis)
                        csv.Cellamodi(oszlop++, c.bizonylat_egyedi_azonosito, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.nev, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.adosz, csvCellState.texString);
                    if (par.megjegyzesis)
                        csv.Cellamodi(oszlop++, c.s45, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.elojel == 1 ? "" : "", csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.alap);
                    csv.Cellamodi(oszlop++, c.s55);
                    csv.Cellamodi(oszlop++, c.s70);
                    csv.Cellamodi(oszlop++, c.alap + c.s70);
                    csv.Cellamodi(oszlop++, c.afagyujt, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.rogzdat);
                    csv.Cellamodi(oszlop++, c.tartozik, csvCellState.texString);
                    csv.Cellamodi(oszlop++, c.kovetel, csvCellState.texString);
                    csv.Write(true);
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "", new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// GyujtoEgyezik matches rows with the same afagyujt as item. AfaanallistaKeszites creates
        /// one per summary row and passes the method to Where.
        /// </summary>
        private sealed class GyujtoSzuro
        {
            public afaanalclass item;
            public GyujtoSzuro() {
            }

            internal bool GyujtoEgyezik(afaanalclass c)
            {
                return c.afagyujt == item.afagyujt;
            }
        }

        /// <summary>
        /// Carries the current sub-row while AfaanallistaKeszites prints it.
        /// </summary>
        private sealed class AfaanalAlsor
        {
            public afaanalclass aitem;
            public AfaanalAlsor() {
            }
        }

        /// <summary>
        /// PartnerEgyezik matches rows with the same partnerid as aktsor.
        /// </summary>
        private sealed class VsPartnerSzuro
        {
            public vsafaanalclass aktsor;
            public VsPartnerSzuro() {
            }

            internal bool PartnerEgyezik(vsafaanalclass c)
            {
                return c.partnerid == aktsor.partnerid;
            }
        }

        private sealed partial class VsAfaanallistaMunka
        {
            /// <summary>
            /// The same kind of shared state as AfaanallistaMunka, but for vsafaanalclass rows:
            /// summary rows, totals, report, flags, detail rows and CSV writer.
            /// </summary>
            public List<vsafaanalclass> alsorok;
            public vsafaanalclass sumi;
            public TPDFReport PDFReport;
            public bool b1;
            public Listaparams par;
            public ObservableCollection<vsafaanalclass> observable;
            public int jx;
            public bool bbreak;
            public csvcreate csv;
            public kontirdataprovider provider;
            public VsAfaanallistaMunka() {
            }
        }
    }
}
