/*
 * Prints an asset register card per asset into a PDF report from a background worker. Futtat walks
 * observable; for each asset it starts a new page (except for the first) and draws label/value
 * pairs through the shared row template r[1]. It then draws up to two movement tables through
 * r[2], fed by sql2 and sql3, each opening with a synthetic opening-value row and carrying running
 * gross and depreciation totals. After each asset it reports progress and stops on cancellation,
 * recording that in bbreak. The fields are set before Futtat runs and are read and updated in
 * place.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private sealed partial class EszkozNyilvListaMunka
        {
            public Listaparams par;
            /// <summary>
            /// Set when cancellation stops the loop, so the caller can tell the listing was cut
            /// short.
            /// </summary>
            public bool bbreak;
            /// <summary>
            /// Context used for the name lookups and for running sql2 and sql3.
            /// </summary>
            public kontirdataEntities _wkdc;
            /// <summary>
            /// Target report. Its row templates r[1] and r[2] are overwritten before every drawn
            /// row.
            /// </summary>
            public TPDFReport PDFReport;
            /// <summary>
            /// True only while the first row of a movement table is still to be drawn. It is passed
            /// to TablazatSorRajzol and cleared after each drawn row.
            /// </summary>
            public bool b1;
            /// <summary>
            /// Assets to print, one card each, in collection order.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<eszkoznylap> observable;
            /// <summary>
            /// Total used for the progress percentage and message; it must be nonzero.
            /// </summary>
            public int jx;
            public string sql2;
            /// <summary>
            /// SQL for the second movement table, bound with the same four parameters.
            /// </summary>
            public string sql3;
            /// <summary>
            /// Runs on the worker thread. bw and we are passed through to the progress helper so it
            /// can report progress and see cancellation.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                var i = 0;
                foreach (var item in observable)
                {
                    // Every card after the first starts on a new page.
                    if (i > 0)
                    {
                        PDFReport.Ujoldal();
                    }

                    // Re-armed for each asset so that its first movement row is flagged again.
                    b1 = true;

                    // r[1] is one shared template, so every row sets both igazitas slots and all
                    // four cells; otherwise the previous row's values would carry over. Text rows
                    // use 0 in slot 3, while amount rows use 2.
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = 0;
                    PDFReport.r[1].adat[0] = "Leltári Vagyon Kategória:";
                    PDFReport.r[1].adat[1] = item.eszkkod;
                    PDFReport.r[1].adat[2] = "Megnevezés:";
                    PDFReport.r[1].adat[3] = item.eszknev;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = 0;
                    PDFReport.r[1].adat[0] = "Kategóriaszám:";
                    PDFReport.r[1].adat[1] = item.eszkleltariszam;
                    PDFReport.r[1].adat[2] = "Főkönyvi szám:";
                    PDFReport.r[1].adat[3] = item.eszkfoksz;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = 0;
                    PDFReport.r[1].adat[0] = "Nyilvántartásba vétel dátuma:";
                    PDFReport.r[1].adat[1] = item.eszkecskezd.ToShortDateString();
                    PDFReport.r[1].adat[2] = "Nyilvántartási szám:";
                    PDFReport.r[1].adat[3] = item.eszkecs;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (0);
                    PDFReport.r[1].adat[0] = "Értékcsökkenés kezdete:";
                    PDFReport.r[1].adat[1] = item.eszkuzembe.ToShortDateString();
                    PDFReport.r[1].adat[2] = "Értékcs.folyam.költs.:";
                    PDFReport.r[1].adat[3] = item.eszkecsfkolt;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (0);
                    PDFReport.r[1].adat[0] = "Terv szerinti időkorlát:";
                    PDFReport.r[1].adat[1] = item.eszkokmany;
                    PDFReport.r[1].adat[2] = "Technol.formája:";
                    PDFReport.r[1].adat[3] = item.eszktecsf;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (0);
                    PDFReport.r[1].adat[0] = "Beszerzés dátuma:";
                    // Optional dates print as an empty cell when null.
                    PDFReport.r[1].adat[1] = item.eszkbeszerzes == null ? "" : Convert.ToDateTime(item.eszkbeszerzes).ToShortDateString();
                    PDFReport.r[1].adat[2] = "Techn.fejl.költs.:";
                    PDFReport.r[1].adat[3] = item.eszktecsfkolt;
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Beszerzési relació:";
                    PDFReport.r[1].adat[1] = item.eszkbeszrelacio;
                    PDFReport.r[1].adat[2] = "Nyitó bruttó érték:";
                    // Amounts are formatted with the program-wide prgvar.numformat.
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszknyitobrutto);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Gyártási szám:";
                    PDFReport.r[1].adat[1] = item.eszkgyariszam;
                    PDFReport.r[1].adat[2] = "Nyitó értékcsökkenés:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszknyitoecsszt);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Gyártó:";
                    // The manufacturer's name comes from the partner table via eszkszallpartner,
                    // with nev1 and nev2 joined and trimmed. No match leaves the cell null.
                    PDFReport.r[1].adat[1] = _wkdc.partner.Where(partner =>
                        partner.partnerid == item.eszkszallpartner).Select(partner =>
                        (partner.nev1 + " " + (partner.nev2 ?? string.Empty)).Trim()).FirstOrDefault();
                    PDFReport.r[1].adat[2] = "Nyitó kamat:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszknyitoecsat);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Bizonylat szám:";
                    PDFReport.r[1].adat[1] = item.eszkbizszam;
                    PDFReport.r[1].adat[2] = "Maradványérték:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszkmaradvany);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Pénzügyi műveletlap:";
                    // eszkfizmod 0 gives one fixed text; any other value gives the other.
                    PDFReport.r[1].adat[1] = item.eszkfizmod == 0
                        ? "not included in financial analysis"
                        : "included in financial analysis";
                    PDFReport.r[1].adat[2] = "Elszámolt terven felüli écs:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszkfejltartakek);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (0);
                    PDFReport.r[1].adat[0] = "Honvédelmi besorolás:";
                    // felbonttipkhp holds several lists told apart by fbonttip: 0 is used here for
                    // eszkmszam, 1 below for eszkkh and 2 for eszkkv.
                    PDFReport.r[1].adat[1] = _wkdc.felbonttipkhp.Where(felbonttipkhp =>
                        felbonttipkhp.fbonttip == (0) && felbonttipkhp.felbonttipid == item.eszkmszam).Select(
                        felbonttipkhp => felbonttipkhp.fbontnev).FirstOrDefault();
                    PDFReport.r[1].adat[2] = "Közteherviselés:";
                    // eszkecsmod 0 and 1 have their own texts; every other value prints the third
                    // one.
                    PDFReport.r[1].adat[3] =
                        item.eszkecsmod == 0 ? "not allocated to operating results" : (item.eszkecsmod == 1 ? "effects operating result" : "7.-es csoport");
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Verklájszám:";
                    PDFReport.r[1].adat[1] = _wkdc.felbonttipkhp.Where(felbonttipkhp =>
                        felbonttipkhp.fbonttip == (1) && felbonttipkhp.felbonttipid == item.eszkkh).Select(
                        felbonttipkhp => felbonttipkhp.fbontnev).FirstOrDefault();
                    PDFReport.r[1].adat[2] = "Terv szerinti écs.szabály:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszkecsszt);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (2);
                    PDFReport.r[1].adat[0] = "Jellemző vonatkozás:";
                    PDFReport.r[1].adat[1] = _wkdc.felbonttipkhp.Where(felbonttipkhp =>
                        felbonttipkhp.fbonttip == (2) && felbonttipkhp.felbonttipid == item.eszkkv).Select(
                        felbonttipkhp => felbonttipkhp.fbontnev).FirstOrDefault();
                    PDFReport.r[1].adat[2] = "Terven felüli écs.szabály:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.eszkecsat);
                    PDFReport.TablazatSorRajzol(1);
                    PDFReport.r[1].igazitas[1] = 0;
                    PDFReport.r[1].igazitas[(3)] = (0);
                    // The left cells are blanked explicitly so the previous row's label does not
                    // reappear.
                    PDFReport.r[1].adat[0] = "";
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = "Forgalomból kivonás:";
                    PDFReport.r[1].adat[3] = item.megszunes == null ? "" : Convert.ToDateTime(item.megszunes).ToShortDateString();
                    PDFReport.TablazatSorRajzol(1);
                    // A line and a line feed separate the header block from the movement tables.
                    PDFReport.Vonalrajzol();
                    PDFReport.Soremeles();

                    // Running gross and accumulated depreciation for the first table; both are
                    // reset to 0 before the second table.
                    var reNyitObr = 0M;
                    var reNyitObec = 0M;

                    // Italic stays on for both tables and their caption rows, and is switched back
                    // to regular once the asset is done.
                    PDFReport.r[1].fontstyle = (int)FontStyle.Italic;

                    // A null opening gross is sent as DBNull, because a parameter whose value is
                    // null would not be sent at all.
                    var eszkozmozgast = _wkdc.Database.SqlQuery<eszkoznylapdetail>(sql2,
                        new SqlParameter("@nyitobrutto", (object)item.eszknyitobrutto ?? DBNull.Value),
                        new SqlParameter("@datum1", item.eszkecskezd),
                        new SqlParameter("@eszk", item.eszkkod),
                        new SqlParameter("@datum2", par.datumig)).ToList();

                    // The table is drawn when there is an opening gross or at least one movement;
                    // otherwise both the caption and the opening row are skipped.
                    if (item.eszknyitobrutto != 0 || eszkozmozgast.Count() > 0)
                    {
                        PDFReport.r[1].adat[0] = "Korábbi mozgások (negatív az új érték)";
                        PDFReport.r[1].adat[1] = "";
                        PDFReport.r[1].adat[2] = "";
                        PDFReport.r[1].adat[3] = "";

                        PDFReport.TablazatSorRajzol(1);

                        PDFReport.Soremeles();

                        // Totals start from the opening values, with null counting as 0.
                        reNyitObr += item.eszknyitobrutto == null ? 0 : (decimal)item.eszknyitobrutto;
                        reNyitObec += item.eszknyitoecsszt == null ? 0 : (decimal)item.eszknyitoecsszt;
                        // The opening row is dated the day before eszkecskezd and shows the
                        // opening gross and opening depreciation with zero decreases. Its net is
                        // therefore opening gross minus opening depreciation.
                        PDFReport.r[2].adat[0] = Convert.ToDateTime(item.eszkecskezd).AddDays(-1).ToShortDateString();
                        PDFReport.r[2].adat[1] = "0";
                        PDFReport.r[2].adat[2] = "Nyitó érték";
                        PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, item.eszknyitobrutto);
                        PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, 0);
                        PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, reNyitObr);
                        PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, item.eszknyitoecsszt);
                        PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, 0);
                        PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, reNyitObec);
                        PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, reNyitObr - reNyitObec);

                        // b1 is true only for this first row of the table.
                        PDFReport.TablazatSorRajzol(2, b1);

                        b1 = false;

                        foreach (var item2 in eszkozmozgast)
                        {
                            // Each movement adds its increases and subtracts its decreases, with
                            // null counting as 0. Example: opening gross 1000 and depreciation
                            // 200, followed by brnov 500 and ecsnov 50, give gross 1500,
                            // depreciation 250 and a net of 1250 in the last column.
                            reNyitObr += (item2.brnov == null ? 0 : (decimal)item2.brnov) -
                                         (item2.brcsokk == null ? 0 : (decimal)item2.brcsokk);
                            reNyitObec +=
                                (item2.ecsnov == null ? 0 : (decimal)item2.ecsnov) -
                                (item2.ecscsokk == null ? 0 : (decimal)item2.ecscsokk);

                            PDFReport.r[2].adat[0] = item2.datum == null ? "" : Convert.ToDateTime(item2.datum).ToShortDateString();
                            PDFReport.r[2].adat[1] = item2.bszam;
                            PDFReport.r[2].adat[2] = item2.megnevezes;
                            PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, item2.brnov);
                            PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, item2.brcsokk);
                            PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, reNyitObr);
                            PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, item2.ecsnov);
                            PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, item2.ecscsokk);
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, reNyitObec);
                            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, (reNyitObr - reNyitObec));

                            PDFReport.TablazatSorRajzol(2, b1);

                            b1 = false;
                        }
                    }

                    // Re-armed so the first row of the second table is flagged too.
                    b1 = true;

                    PDFReport.Vonalrajzol();
                    PDFReport.Soremeles();

                    // The second table keeps its own totals, independent of the first.
                    reNyitObr = 0;
                    reNyitObec = 0;

                    var eszkozkezdet = _wkdc.Database.SqlQuery<eszkoznylapdetail>(sql3,
                        new SqlParameter("@nyitobrutto", (object)item.eszknyitobrutto ?? DBNull.Value),
                        new SqlParameter("@datum1", item.eszkecskezd),
                        new SqlParameter("@eszk", item.eszkkod),
                        new SqlParameter("@datum2", par.datumig)).ToList();

                    // Drawn unless both the opening gross and eszkfejltartakek are 0 and sql3
                    // returns no rows.
                    if (!(item.eszknyitobrutto == 0 && item.eszkfejltartakek == 0) || eszkozkezdet.Count() > 0)
                    {
                        PDFReport.r[1].adat[0] = "Csökkentésként a 3284/2007 (XII.5.) kormányrendelet 12.§ alapján elszámolt összeg";
                        PDFReport.r[1].adat[1] = "";
                        PDFReport.r[1].adat[2] = "";
                        PDFReport.r[1].adat[3] = "";

                        PDFReport.TablazatSorRajzol(1);

                        PDFReport.Soremeles();

                        reNyitObr += item.eszknyitobrutto == null ? 0 : (decimal)item.eszknyitobrutto;
                        // Here the opening depreciation is eszknyitoecsat plus eszkfejltartakek,
                        // not eszknyitoecsszt as in the first table. Example: 300 and 100 with an
                        // opening gross of 1000 give 400 and a net of 600, while column 6 shows
                        // only the 300.
                        reNyitObec += (item.eszknyitoecsat == null ? 0 : (decimal)item.eszknyitoecsat) + (item.eszkfejltartakek == null ? 0 : (decimal)item.eszkfejltartakek);
                        PDFReport.r[2].adat[0] = Convert.ToDateTime(item.eszkecskezd).AddDays(-1).ToShortDateString();
                        PDFReport.r[2].adat[1] = "0";
                        PDFReport.r[2].adat[2] = "Nyitó érték";
                        PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, item.eszknyitobrutto);
                        PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, 0);
                        PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, reNyitObr);
                        PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, item.eszknyitoecsat);
                        PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, 0);
                        PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, reNyitObec);
                        PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, (reNyitObr - reNyitObec));

                        PDFReport.TablazatSorRajzol(2, b1);

                        b1 = false;

                        // Same running rule as the first table, starting from these opening
                        // values.
                        foreach (var item2 in eszkozkezdet)
                        {
                            reNyitObr += (item2.brnov == null ? 0 : (decimal)item2.brnov) -
                                         (item2.brcsokk == null ? 0 : (decimal)item2.brcsokk);
                            reNyitObec +=
                                (item2.ecsnov == null ? 0 : (decimal)item2.ecsnov) -
                                (item2.ecscsokk == null ? 0 : (decimal)item2.ecscsokk);

                            PDFReport.r[2].adat[0] = item2.datum == null ? "" : Convert.ToDateTime(item2.datum).ToShortDateString();
                            PDFReport.r[2].adat[1] = item2.bszam;
                            PDFReport.r[2].adat[2] = item2.megnevezes;
                            PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, item2.brnov);
                            PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, item2.brcsokk);
                            PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, reNyitObr);
                            PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, item2.ecsnov);
                            PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, item2.ecscsokk);
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, reNyitObec);
                            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, (reNyitObr - reNyitObec));

                            PDFReport.TablazatSorRajzol(2, b1);

                            b1 = false;
                        }

                        // The line after the first table is drawn for every asset; this one only
                        // when the second table appears.
                        PDFReport.Vonalrajzol();
                        PDFReport.Soremeles();
                    }

                    // Restores the regular style so the next asset's header rows are not italic.
                    PDFReport.r[1].fontstyle = (int)FontStyle.Regular;

                    // i counts finished assets and drives both the page-break test and the
                    // progress figure.
                    i++;

                    // The percentage uses integer division before conversion. Example: 3 of 8
                    // assets gives 300 / 8 = 37. A true result means cancellation was requested:
                    // bbreak is set and the remaining assets are not printed.
                    if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we,
                            Convert.ToInt32(100 * i /
                                            jx), "Nyomtatott rekord: {0}/{1}", i, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }
    }
}
