/*
 * For each tax type in the statement table held by kornyezet.fk, Futtat reads up to two account
 * lists from listaparam and runs two SQL queries over par's date range. It then writes one aligned
 * table per tax type, with statement items, first-query rows and second-query rows side by side,
 * either to PDFReport (par.output 0) or to a sheet of csv (par.output 1). The caller must set the
 * public fields of NavfolyolistaMunka before calling Futtat, because Futtat takes no other input.
 * After each tax type, progress is reported through the BackgroundWorker, and a cancellation stops
 * the loop and sets bbreak. The other nested classes hold fields that their callers share, and two
 * of them hold membership predicates over gyujtokodok.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using navonline;
using System.Xml;
using System.ServiceModel;
using System.Net.Security;
using System.Windows.Interop;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private sealed partial class NavfolyolistaMunka
        {
            /// <summary>
            /// Futtat loops over fk.tablazat.adonemek from this object and uses provider to build
            /// both SQL texts.
            /// </summary>
            public kontirdataprovider.NavfolyolistaKornyezet kornyezet;
            public string listaparam;
            /// <summary>
            /// Scratch value, overwritten by each parameter lookup, so it holds only the last
            /// lookup after Futtat returns.
            /// </summary>
            public string s0;
            public string tobbiadonem;
            public kontirdataEntities _wkdc;
            public Listaparams par;
            public TPDFReport PDFReport;
            public csvcreate csv;
            /// <summary>
            /// Passed to TablazatSorRajzol. It is true only for the first detail row after a tax
            /// type's header row and false for the rows after it.
            /// </summary>
            public bool b1;
            /// <summary>
            /// Set to true only when the cancellation check in Futtat reports a cancel. The caller
            /// can read it after the loop has broken.
            /// </summary>
            public bool bbreak;
            /// <summary>
            /// Divisor for the progress percentage. A value of zero makes the integer division in
            /// the progress call throw DivideByZeroException.
            /// </summary>
            public int jx;
            /// <summary>
            /// Runs the per-tax-type loop: build the account string, query both lists, take the
            /// longest of the three sources as the row count, then emit rows to the chosen output.
            /// Rows are matched by index only, so row n joins the n-th statement item with the n-th
            /// element of each query result.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void Futtat(BackgroundWorker bw, DoWorkEventArgs we)
            {
                // Count of finished tax types, used for the progress percentage and passed with jx
                // to the dialog.
                int adonemszamlalo = 0;
                int sorokszama = 0;
                // Running sums of ertek for the two query lists. Only the PDF branch adds to them
                // and resets them after writing the totals row.
                decimal osszeg1;
                osszeg1 = default(decimal);
                decimal osszeg2;
                osszeg2 = default(decimal);
                // Sheet index. It advances once per tax type, and only in spreadsheet mode.
                int lapindex = 0;
                foreach (fszlaKivonatV0_16TablazatAdonem adonem in kornyezet.fk.tablazat.adonemek)
                {
                    // szamlak is the first parameter value plus a separator string, followed by
                    // the second value. With values "A" and "B" it becomes "A", the separator,
                    // then "B". With only "A" it ends in the separator, and with neither it stays
                    // empty.
                    string szamlak = string.Empty;
                    s0 = strproc.FindStringParam(this.listaparam, string.Concat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52994), adonem.kod.ToString()), "");
                    if (!string.IsNullOrWhiteSpace(s0)) szamlak = string.Concat(szamlak, s0, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418));
                    s0 = strproc.FindStringParam(this.listaparam, string.Concat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(53008), adonem.kod.ToString()), "");
                    if (!string.IsNullOrWhiteSpace(s0)) szamlak += s0;
                    // Defaults to true when no key exists for this code. Only the first query
                    // receives this value, because the second passes false and true explicitly.
                    bool szures = strproc.FindBooleanParam(this.listaparam, string.Concat(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(53024), adonem.kod.ToString()), true);
                    List<NAVfolyosqlhez> lista1 = new List<NAVfolyosqlhez>();
                    List<NAVfolyosqlhez> lista2 = new List<NAVfolyosqlhez>();
                    // With no account text, no query runs and both lists stay empty. The rows then
                    // come from the statement items alone.
                    if (!string.IsNullOrWhiteSpace(szamlak))
                    {
                        string sql1 = kornyezet.provider.Navfolyolistasql(szamlak, tobbiadonem, szures, false);
                        // The date bounds go in as SqlParameters rather than being spliced into
                        // the SQL. ToList materialises the results so that the row loops below can
                        // index and count them.
                        lista1 = _wkdc.Database.SqlQuery<NAVfolyosqlhez>(sql1, new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48244), par.datumtol), new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48264), par.datumig)).ToList();
                        string sql2 = kornyezet.provider.Navfolyolistasql(szamlak, tobbiadonem, false, true);
                        lista2 = _wkdc.Database.SqlQuery<NAVfolyosqlhez>(sql2, new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48244), par.datumtol), new System.Data.SqlClient.SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48264), par.datumig)).ToList();
                    }
                    // The longest source sets the row count. For example, 5 items, 3 first-query
                    // rows and 7 second-query rows give 7 rows, and the shorter sources leave
                    // their cells blank on rows 3 to 6 or 5 to 6.
                    sorokszama = Math.Max(adonem.tetel.Count(), lista1.Count());
                    sorokszama = Math.Max(sorokszama, lista2.Count());
                    // Output 0 draws to the PDF. Output 1 fills a spreadsheet sheet. Any other
                    // value writes nothing, but progress is still reported.
                    if (par.output == 0)
                    {
                        // Header row from template 1: the code, a separator string, then the tax
                        // type name.
                        PDFReport.r[1].adat[0] = adonem.kod.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52984) + adonem.megnevezes;
                        PDFReport.TablazatSorRajzol(1, false);
                        b1 = true;
                        for (int sor = 0; sor < sorokszama; sor++)
                        {
                            // Template row 2 is reused for every row, so all 12 cells are cleared
                            // first. Otherwise values from the previous row would show in columns
                            // that this row leaves unfilled.
                            for (int oszl = 0; oszl < 12; oszl++)
                            {
                                PDFReport.r[2].adat[oszl] = string.Empty;
                            }
                            // Columns 0 to 6 come from the statement item. Columns 0 to 2 are
                            // filled only when kotelezettseg exists, and columns 3 to 6 only when
                            // penzforgalom exists.
                            if (sor < adonem.tetel.Count())
                            {
                                fszlaKivonatV0_16TablazatAdonemTetel tetel = adonem.tetel[sor];
                                if (tetel != null)
                                {
                                    if (tetel.kotelezettseg != null)
                                    {
                                        PDFReport.r[2].adat[0] = tetel.esedekessegDatum;
                                        PDFReport.r[2].adat[1] = tetel.megnevezes;
                                        // The sign text is prepended to the amount, which is
                                        // converted to int and then formatted.
                                        PDFReport.r[2].adat[2] = tetel.kotelezettseg.elojel + string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), Convert.ToInt32(tetel.kotelezettseg.Value));
                                    }
                                    if (tetel.penzforgalom != null)
                                    {
                                        PDFReport.r[2].adat[3] = tetel.teljesitesDatum;
                                        PDFReport.r[2].adat[4] = tetel.tipus;
                                        PDFReport.r[2].adat[5] = tetel.penzforgalom.elojel + string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), Convert.ToInt32(tetel.penzforgalom.Value));
                                        PDFReport.r[2].adat[6] = tetel.elszamSzamlaJelzo.ToString();
                                    }
                                }
                            }
                            if (sor < lista1.Count())
                            {
                                NAVfolyosqlhez elem1 = lista1[sor];
                                // First-query rows fill columns 7 and 8. A null ertek adds 0 to
                                // osszeg1 through GetValueOrDefault.
                                PDFReport.r[2].adat[7] = Convert.ToDateTime(elem1.s05).ToString(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52742));
                                PDFReport.r[2].adat[8] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), elem1.ertek);
                                osszeg1 += elem1.ertek.GetValueOrDefault();
                            }
                            if (sor < lista2.Count())
                            {
                                // Second-query rows fill columns 9 to 11, and their ertek adds to
                                // osszeg2.
                                NAVfolyosqlhez elem2 = lista2[sor];
                                PDFReport.r[2].adat[9] = Convert.ToDateTime(elem2.s05).ToString(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52742));
                                PDFReport.r[2].adat[10] = elem2.s45;
                                PDFReport.r[2].adat[11] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), elem2.ertek);
                                osszeg2 += elem2.ertek.GetValueOrDefault();
                            }
                            PDFReport.TablazatSorRajzol(2, b1);
                            b1 = false;
                        }
                        // A line closes the detail rows. Template 2 is then cleared and reused as
                        // the subtotal row: bossz in columns 1 and 2, pfossz in columns 3 and 5,
                        // and the two query sums in columns 8 and 11.
                        PDFReport.Vonalrajzol(0, 100);
                        for (int oszl = 0; oszl < 12; oszl++)
                        {
                            PDFReport.r[2].adat[oszl] = string.Empty;
                        }
                        PDFReport.r[2].adat[1] = adonem.bossz.szoveg;
                        PDFReport.r[2].adat[2] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), Convert.ToInt32(adonem.bossz.osszeg));
                        PDFReport.r[2].adat[3] = adonem.pfossz.szoveg;
                        PDFReport.r[2].adat[5] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), Convert.ToInt32(adonem.pfossz.osszeg));
                        PDFReport.r[2].adat[8] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), osszeg1);
                        PDFReport.r[2].adat[11] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), osszeg2);
                        // The sums are reset here, so each tax type's totals cover only its own
                        // rows.
                        osszeg1 = default(decimal);
                        osszeg2 = default(decimal);
                        PDFReport.TablazatSorRajzol(2, b1);
                        // Template 3 carries the overall total. Cells 0 and 3 to 6 are emptied
                        // explicitly because the template keeps earlier values.
                        PDFReport.r[3].adat[0] = string.Empty;
                        PDFReport.r[3].adat[1] = adonem.total.szoveg;
                        PDFReport.r[3].adat[2] = string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275534), Convert.ToInt32(adonem.total.osszeg));
                        PDFReport.r[3].adat[3] = string.Empty;
                        PDFReport.r[3].adat[4] = string.Empty;
                        PDFReport.r[3].adat[5] = string.Empty;
                        PDFReport.r[3].adat[6] = string.Empty;
                        PDFReport.TablazatSorRajzol(3, false);
                        PDFReport.Vonalrajzol(0, 100);
                        // Blank space separates one tax type's block from the next.
                        PDFReport.Soremeles(3);
                    }
                    if (par.output == 1)
                    {
                        // An existing sheet at this index is renamed to the tax type code, and
                        // otherwise a new sheet is added. Sheets therefore follow the order of the
                        // tax types.
                        if (csv.SheetExsit(lapindex))
                        {
                            csv.Sheetnamecsere(lapindex, adonem.kod.ToString());
                        }
                        else
                        {
                            csv.SheetAdd(adonem.kod.ToString());
                        }
                        // The header starts at row 1, and each tax type writes 12 header cells
                        // from column 1.
                        csv.row = (1);
                        lapindex++;
                        short oszlop = 1;
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243408), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243430), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243456), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243480), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243492), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243514), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243524), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50192), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(243548), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52228), csvCellState.texString);
                        csv.Cellamodi(oszlop++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(50192), csvCellState.texString);
                        // WriteII is called after each row's cells have been set, first for the
                        // header and then for each data row.
                        csv.WriteII(true);
                        for (int sor = 0; sor < sorokszama; sor++)
                        {
                            // The column restarts at 1 on every row. Empty strings are written for
                            // absent parts so that the later groups keep their positions, with 3 +
                            // 4 = 7 item columns, 2 first-query columns and 3 second-query
                            // columns.
                            oszlop = 1;
                            if (sor < adonem.tetel.Count())
                            {
                                fszlaKivonatV0_16TablazatAdonemTetel tetel = adonem.tetel[sor];
                                if (tetel != null)
                                {
                                    if (tetel.kotelezettseg != null)
                                    {
                                        csv.Cellamodi(oszlop++, tetel.esedekessegDatum, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, tetel.megnevezes, csvCellState.texString);
                                        // Amounts are written as float cells with a format string
                                        // different from the PDF one, and still with the sign text
                                        // in front.
                                        csv.Cellamodi(oszlop++, tetel.kotelezettseg.elojel + string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275490), Convert.ToInt32(tetel.kotelezettseg.Value)), csvCellState.texFloat);
                                    }
                                    else
                                    {
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                    }
                                    if (tetel.penzforgalom != null)
                                    {
                                        csv.Cellamodi(oszlop++, tetel.teljesitesDatum, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, tetel.tipus, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, tetel.penzforgalom.elojel + string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275490), Convert.ToInt32(tetel.penzforgalom.Value)), csvCellState.texFloat);
                                        csv.Cellamodi(oszlop++, tetel.elszamSzamlaJelzo.ToString(), csvCellState.texString);
                                    }
                                    else
                                    {
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                        csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                    }
                                }
                            }
                            else
                            {
                                // Past the end of the statement items, all seven item columns are
                                // filled with empty cells.
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                            }
                            if (sor < lista1.Count())
                            {
                                NAVfolyosqlhez elem1 = lista1[sor];
                                csv.Cellamodi(oszlop++, Convert.ToDateTime(elem1.s05).ToString(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52742)), csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275490), elem1.ertek), csvCellState.texFloat);
                            }
                            else
                            {
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);

                            }
                            if (sor < lista2.Count())
                            {
                                NAVfolyosqlhez elem2 = lista2[sor];
                                csv.Cellamodi(oszlop++, Convert.ToDateTime(elem2.s05).ToString(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52742)), csvCellState.texString);
                                csv.Cellamodi(oszlop++, elem2.s45, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Format(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(275490), elem2.ertek), csvCellState.texFloat);
                            }
                            else
                            {
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(oszlop++, string.Empty, csvCellState.texString);
                            }
                            csv.WriteII(true);
                        }
                    }
                    adonemszamlalo++;
                    // The percentage uses integer division. With jx = 4, after 3 tax types it is
                    // 300 / 4 = 75. A true result means cancel, so bbreak is set and no further
                    // tax types are processed.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * adonemszamlalo / jx), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336318), adonemszamlalo, jx))
                    { bbreak = true; break; }
                }
            }
        }

        /// <summary>
        /// Holds the two inputs that Futtat reads through kornyezet: the statement and the provider
        /// that builds the SQL.
        /// </summary>
        private sealed class NavfolyolistaKornyezet
        {
            public fszlaKivonatV0_16 fk;
            public kontirdataprovider provider;
        }

        private sealed class ut
        {
            /// <summary>
            /// A single shared int value with no logic attached.
            /// </summary>
            public int kulcs;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ut()
            {
            }
        }


        private sealed class uu
        {
            /// <summary>
            /// Holds one fafatetelekdisplay value in a shared field.
            /// </summary>
            public fafatetelekdisplay adat;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public uu()
            {
            }
        }

        private sealed class uv
        {
            /// <summary>
            /// The date range and the list of codes that czo tests against.
            /// </summary>
            public System.DateTime datumtol;
            public System.DateTime datumig;
            public List<string> gyujtokodok;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public uv()
            {
            }

            /// <summary>
            /// True when x.gyk appears in gyujtokodok. IndexOf compares with default string
            /// equality, so the match is case-sensitive. A null list throws.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool czo(bevallas65A07ertekesites x) => gyujtokodok.IndexOf(x.gyk) > -1;
        }

        private sealed class uw
        {
            /// <summary>
            /// Holds one ertekesites item in a shared field.
            /// </summary>
            public bevallas65A07ertekesites item;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public uw()
            {
            }
        }

        private sealed class ux
        {
            /// <summary>
            /// Same layout as uv, but czp tests beszerzes items instead.
            /// </summary>
            public System.DateTime datumtol;
            public System.DateTime datumig;
            public List<string> gyujtokodok;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ux()
            {
            }

            /// <summary>
            /// True when x.gyk is in gyujtokodok. This is the same linear IndexOf membership test
            /// as czo.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool czp(bevallas65A08beszerzes x) => gyujtokodok.IndexOf(x.gyk) > -1;
        }

        private sealed class uy
        {
            /// <summary>
            /// Holds one beszerzes item.
            /// </summary>
            public bevallas65A08beszerzes item;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public uy()
            {
            }
        }

        private sealed class uz
        {
            /// <summary>
            /// A single int value held in a shared field.
            /// </summary>
            public int pid;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public uz()
            {
            }
        }

        private sealed class va
        {
            /// <summary>
            /// Holds one imelemek value.
            /// </summary>
            public imelemek nyt;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public va()
            {
            }
        }

        private sealed class vb
        {
            /// <summary>
            /// The date range, a name, a cancel flag, an error text and a provider reference, held
            /// together so that code sharing this object sees the same values.
            /// </summary>
            public System.DateTime datumtol;
            public string nyomtnev;
            public System.DateTime datumig;
            public bool bbreak;
            public kontirdataprovider czq;
            public string errx;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public vb()
            {
            }
        }

        private sealed class vc
        {
            /// <summary>
            /// Pairs a database context with the vb object, so code holding this object reaches
            /// vb's dates and flags through czr.
            /// </summary>
            public kontirdataEntities _wkdc;
            public kontirdataprovider.vb czr;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public vc()
            {
            }
        }


        private sealed partial class vd
        {
            /// <summary>
            /// Fields shared by code that holds this object. It reaches vc, and through vc reaches
            /// vb, by way of czs.
            /// </summary>
            public imkombinacio kombi;
            public List<imelemek> q1;
            public System.Xml.XmlDocument doc;
            public System.Xml.XmlNode mezok;
            /// <summary>
            /// An int count held alongside the query lists and the XML document.
            /// </summary>
            public int jx;
            public List<cp<imbevallas, imkepletek>> q2;
            public idoszakwidthparams idoszak;
            public ValtozoKiertekelesehezseged vseged;
            public KontirKiertekelo kiertekelo;
            public List<cp<imbevallas, imkepletek>> q3;
            public kontirdataprovider.vc czs;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public vd()
            {
            }
        }
    }
}
