/*
 * Writes lists of asset records (eszkozleltar) to a PDF table or a CSV file on a BackgroundWorker
 * thread, one row per record, and reports progress between rows. Each of the three worker classes
 * is set up by the caller through its public fields, run once with Futtat, and then read back for
 * its totals and its bbreak flag. When par.output is 0 a row is drawn into PDFReport and the
 * amounts are added to running totals. When it is 1 a row is written through csv. MezoNevKereso is
 * a small predicate object that matches a tablafield by its name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Windows.Forms;
using System.Windows;
using Ionic.Zip;
using System.ComponentModel;
using System.Collections.ObjectModel;
using kontirdotnet;
using kontirdotnet.ProgressDialog;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private const string HaladasUzenet = "";

        /// <summary>
        /// Builds the inventory list: nine PDF columns or ten CSV columns for each record, with
        /// brutto, net (brutto minus elszecs), elszecs and eszkfejltartakek totals kept for the PDF
        /// output.
        /// </summary>
        private sealed class LeltarListaMunka
        {
            public ObservableCollection<eszkozleltar> observable;
            public Listaparams par;
            public TPDFReport PDFReport;
            /// <summary>
            /// Running totals, only grown in the PDF branch. A null amount adds zero because of
            /// GetValueOrDefault.
            /// </summary>
            public decimal br;
            public decimal net;
            public decimal ecs;
            public decimal ft;
            /// <summary>
            /// Passed to TablazatSorRajzol and cleared after the first drawn row, so only the first
            /// row gets the caller's value.
            /// </summary>
            public bool b1;
            public csvcreate csv;
            /// <summary>
            /// Record count used as the progress denominator. The caller sets it to the number of
            /// items in observable.
            /// </summary>
            public int jx;
            /// <summary>
            /// Set when the progress check asks to stop, so the caller can tell a cut-short run
            /// from a finished one.
            /// </summary>
            public bool bbreak;

            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (eszkozleltar c in observable)
                {
                    // Row cells are filled through slot r[1] of the report and drawn at once, so
                    // each record overwrites the previous one's cells.
                    if (par.output == 0)
                    {
                        PDFReport.r[1].adat[0] = c.eszkleltariszam;
                        PDFReport.r[1].adat[1] = c.eszkkod;
                        PDFReport.r[1].adat[2] = c.eszknev;
                        PDFReport.r[1].adat[3] = c.eszkuzembe.ToShortDateString();
                        PDFReport.r[1].adat[4] = c.eszkecskezd.ToShortDateString();
                        PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, c.brutto);
                        PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, c.brutto - c.elszecs);
                        PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, c.elszecs);
                        PDFReport.r[1].adat[8] = string.Format(prgvar.numformat, c.eszkfejltartakek);
                        br += c.brutto.GetValueOrDefault();
                        // The nullable difference is null when either side is null. For example
                        // brutto 100 and elszecs null add 100 to br but 0 to net.
                        net += (c.brutto - c.elszecs).GetValueOrDefault();
                        ecs += c.elszecs.GetValueOrDefault();
                        decimal? fejlesztes = c.eszkfejltartakek;
                        ft += fejlesztes.GetValueOrDefault();
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                    }
                    if (par.output == 1)
                    {
                        // k starts at 1 and is post-incremented, so the cells land in columns 1 to
                        // 10, with the period end date first.
                        short k = 1;
                        csv.Cellamodi(k++, par.datumig);
                        csv.Cellamodi(k++, c.eszkleltariszam, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszkkod, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszknev, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszkuzembe);
                        csv.Cellamodi(k++, c.eszkecskezd);
                        csv.Cellamodi(k++, c.brutto);
                        csv.Cellamodi(k++, c.brutto - c.elszecs);
                        csv.Cellamodi(k++, c.elszecs);
                        csv.Cellamodi(k++, c.eszkfejltartakek);
                        // Each record is flushed as its own CSV line before the next one is
                        // filled.
                        csv.Write(true);
                    }
                    a++;
                    // Integer division gives the percent. For example a=3 and jx=8 give 300/8 =
                    // 37. A true result ends the loop early.
                    if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), HaladasUzenet, new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of discontinued assets, adding megszunesnev and eszkfoksz to the
        /// columns. The PDF has ten cells and the CSV has twelve, led by both period dates.
        /// </summary>
        private sealed class MegszuntListaMunka
        {
            public ObservableCollection<eszkozleltar> observable;
            public Listaparams par;
            public TPDFReport PDFReport;
            public bool b1;
            /// <summary>
            /// Caller-supplied record used only as a totals holder for brutto and elszecs. Its null
            /// fields start from zero.
            /// </summary>
            public eszkozleltar sumi;
            public csvcreate csv;
            public int jx;
            public bool bbreak;

            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (eszkozleltar c in observable)
                {
                    if (par.output == 0)
                    {
                        PDFReport.r[1].adat[0] = c.eszkleltariszam;
                        PDFReport.r[1].adat[1] = c.eszkkod;
                        PDFReport.r[1].adat[2] = c.eszknev;
                        PDFReport.r[1].adat[3] = c.megszunesnev;
                        PDFReport.r[1].adat[4] = c.eszkuzembe.ToShortDateString();
                        PDFReport.r[1].adat[5] = c.eszkfoksz;
                        PDFReport.r[1].adat[6] = c.eszkecskezd.ToShortDateString();
                        PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, c.brutto);
                        PDFReport.r[1].adat[8] = string.Format(prgvar.numformat, c.brutto - c.elszecs);
                        PDFReport.r[1].adat[9] = string.Format(prgvar.numformat, c.elszecs);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        // Totals are kept only when output is 0, so after a CSV run sumi stays as
                        // the caller passed it.
                        sumi.brutto = sumi.brutto.GetValueOrDefault() + c.brutto.GetValueOrDefault();
                        sumi.elszecs = sumi.elszecs.GetValueOrDefault() + c.elszecs.GetValueOrDefault();
                    }
                    if (par.output == 1)
                    {
                        short k = 1;
                        // Columns 1 and 2 repeat the period start and end on every line, and the
                        // record data follows from column 3.
                        csv.Cellamodi(k++, par.datumtol);
                        csv.Cellamodi(k++, par.datumig);
                        csv.Cellamodi(k++, c.eszkleltariszam, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszkkod, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszknev, csvCellState.texString);
                        csv.Cellamodi(k++, c.megszunesnev, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszkuzembe);
                        csv.Cellamodi(k++, c.eszkfoksz, csvCellState.texString);
                        csv.Cellamodi(k++, c.eszkecskezd);
                        csv.Cellamodi(k++, c.brutto);
                        csv.Cellamodi(k++, c.brutto - c.elszecs);
                        csv.Cellamodi(k++, c.elszecs);
                        csv.Write(true);
                    }
                    a++;
                    if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), HaladasUzenet, new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// PDF-only summary of discontinued assets: six cells per row and the same brutto/elszecs
        /// accumulation into sumi, with no output switch.
        /// </summary>
        private sealed class MegszuntOsszesitoMunka
        {
            public ObservableCollection<eszkozleltar> observable;
            public TPDFReport PDFReport;
            public bool b1;
            public eszkozleltar sumi;
            public int jx;
            public bool bbreak;

            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (eszkozleltar c in observable)
                {
                    PDFReport.r[1].adat[0] = c.eszkleltariszam;
                    PDFReport.r[1].adat[1] = c.eszkkod;
                    PDFReport.r[1].adat[2] = c.eszknev;
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, c.brutto);
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, c.brutto - c.elszecs);
                    PDFReport.r[1].adat[5] = c.megszunesnev;
                    PDFReport.TablazatSorRajzol(1, b1);
                    b1 = false;
                    sumi.brutto = sumi.brutto.GetValueOrDefault() + c.brutto.GetValueOrDefault();
                    sumi.elszecs = sumi.elszecs.GetValueOrDefault() + c.elszecs.GetValueOrDefault();
                    a++;
                    if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), HaladasUzenet, new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the name to look for, so Egyezik can be passed as a Predicate&lt;tablafield&gt;
        /// (for example to List.Find) with the name set beforehand.
        /// </summary>
        private sealed class MezoNevKereso
        {
            public string name;

            internal bool Egyezik(tablafield x) => x.name == name;
        }
    }
}
