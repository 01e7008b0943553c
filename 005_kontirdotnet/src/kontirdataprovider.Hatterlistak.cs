/*
 * Holds the running state of background listing jobs, each a nested class whose fields carry
 * inputs and results for a method run on a BackgroundWorker. Each method walks its observable
 * collection in order. It writes a PDF table row through TPDFReport when par.output is 0, or CSV
 * cells when it is 1, and accumulates totals in its own fields. Progress is reported as a
 * percentage of jx. On cancellation the loop stops and bbreak is set, so the instance afterwards
 * shows the output was cut short. ArfolyamOsszesites reaches the database and the provider's
 * rate-difference helpers through a shared ArfolyamKornyezet.
 */
namespace kontirdotnet
{
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Data.OleDb;
using System.ComponentModel;
using System.Collections.ObjectModel;
using EgyLib = kontirdotnet;

    public partial class kontirdataprovider
    {
        private sealed partial class EredmenyListazas
        {
            /// <summary>
            /// Walked in order. In continuous mode, accounts sharing a first digit must be
            /// adjacent, because a group summary is printed whenever that digit changes.
            /// </summary>
            public ObservableCollection<fokonyvitorzsertek> observable;
            public Listaparams par;
            /// <summary>
            /// First character of the account group currently being printed; it is compared with
            /// each row's fksz.
            /// </summary>
            public string szosz;
            public TPDFReport PDFReport;
            /// <summary>
            /// szamlakszerint holds the tart/kov totals of the current first-digit group, egynegy
            /// those of classes 1-4, otkilenc of classes 5-9 and ossz of all accounts.
            /// </summary>
            public fokonyvitorzsertek szamlakszerint;
            public fokonyvitorzsertek egynegy;
            public fokonyvitorzsertek otkilenc;
            public fokonyvitorzsertek ossz;
            public List<fokonyvitorzsertek> hosorok;
            public csvcreate csv;
            /// <summary>
            /// Passed to each table row and set false after the first account row is drawn, so only
            /// that first row sees true.
            /// </summary>
            public bool b1;
            /// <summary>
            /// Total used as the progress divisor; when a reaches jx the report shows 100.
            /// </summary>
            public int jx;
            /// <summary>
            /// Set when the progress dialog reports cancellation and the loop breaks.
            /// </summary>
            public bool bbreak;
            internal void backgroundworker_eredmenySaveListazas(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (fokonyvitorzsertek item in observable)
                {
                    if (par.output == 0)
                    {
                        // In continuous mode, a change of first digit prints the previous group's
                        // summary line between rules, then starts the new group. Only tart and kov
                        // of szamlakszerint are reset.
                        if (par.folyamatos && szosz != item.fksz.Substring(0, 1))
                        {
                            PDFReport.Vonalrajzol(0.0, 100.0);
                            PDFReport.r[1].fontstyle = 2;
                            PDFReport.r[1].adat[0] = string.Empty;
                            PDFReport.r[1].adat[1] = string.Empty;
                            PDFReport.r[1].adat[2] = szosz + " összesítő";
                            PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, szamlakszerint.tart);
                            PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, szamlakszerint.kov);
                            PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, szamlakszerint.tartegyenleg);
                            PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, szamlakszerint.kovegyenleg);
                            PDFReport.TablazatSorRajzol(1, b1);
                            PDFReport.r[1].fontstyle = 0;
                            PDFReport.Soremeles(2.0);
                            PDFReport.Vonalrajzol(0.0, 100.0);
                            szosz = item.fksz.Substring(0, 1);
                            szamlakszerint.tart = decimal.Zero;
                            szamlakszerint.kov = decimal.Zero;
                        }
                        PDFReport.r[1].adat[0] = item.f00;
                        PDFReport.r[1].adat[1] = item.fksz;
                        PDFReport.r[1].adat[2] = item.f02;
                        PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.tart);
                        PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, item.kov);
                        PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, item.tartegyenleg);
                        PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, item.kovegyenleg);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        // Month lines for the account come from hosorok, filtered by fksz. The
                        // local list shadows the field of the same name.
                        if (par.reszletes && item.f00 != "nincs")
                        {
                            bool hierelso = strproc.Eleme_e(par.teteltipus, new int[] { 0, 1, 2 });
                            bool hiertizedik = strproc.Eleme_e(par.teteltipus, new int[] { 1, 4 });
                            // Period bounds become year*100+month, e.g. month 3 of year Y becomes
                            // Y*100+3, which compares directly with evhonap.
                            int ix = par.datumtol.Year * 100 + par.datumtol.Month;
                            int jy = par.datumig.Year * 100 + par.datumig.Month;
                            List<fokonyvitorzsertek> hosorok = this.hosorok.FindAll(x => x.fksz == item.fksz);
                            foreach (fokonyvitorzsertek g in hosorok)
                            {
                                bool rajzol = false;
                                // honap 0 lines are shown for teteltipus 0-2 and honap 13 lines
                                // for 1 and 4. Lines for months 1-12 need evhonap inside the
                                // range. Types 2 and 4 then drop everything except honap 0 and 13
                                // respectively.
                                if (g.honap == 0 & hierelso)
                                    rajzol = true;
                                if (g.honap == 13 & hiertizedik)
                                    rajzol = true;
                                if (g.honap >= 1 && g.honap <= 12 && ix <= g.evhonap && jy >= g.evhonap)
                                    rajzol = true;
                                if (par.teteltipus == 2 && g.honap != 0)
                                    rajzol = false;
                                if (par.teteltipus == 4 && g.honap != 13)
                                    rajzol = false;
                                if (rajzol)
                                {
                                    PDFReport.r[1].fontstyle = 1;
                                    PDFReport.r[1].adat[0] = string.Empty;
                                    PDFReport.r[1].adat[1] = string.Empty;
                                    string hosorszoveg = g.honev + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(338192);
                                    PDFReport.r[1].adat[2] = hosorszoveg;
                                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, g.tart);
                                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, g.kov);
                                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, g.tartegyenleg);
                                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, g.kovegyenleg);
                                    PDFReport.TablazatSorRajzol(1, b1);
                                    PDFReport.r[1].fontstyle = 0;
                                }
                            }
                            PDFReport.Soremeles(2.0);
                        }
                    }
                    if (par.output == 1)
                    {
                        short j = 1;
                        // CSV columns are f00, fksz, f02, then the tart, kov and two balance
                        // amounts, numbered from 1.
                        csv.Cellamodi(j++, item.f00, EgyLib.csvCellState.texString);
                        csv.Cellamodi(j++, item.fksz, EgyLib.csvCellState.texString);
                        csv.Cellamodi(j++, item.f02, EgyLib.csvCellState.texString);
                        csv.Cellamodi(j++, item.tart);
                        csv.Cellamodi(j++, item.kov);
                        csv.Cellamodi(j++, item.tartegyenleg);
                        csv.Cellamodi(j++, item.kovegyenleg);
                        // Without osszevonas, only rows with a blank f00 are written.
                        if (par.osszevonas)
                            csv.Write(true);
                        else
                        {
                            if (string.IsNullOrWhiteSpace(item.f00))
                                csv.Write(true);
                        }
                    }
                    // Rows with f00 "nincs" add nothing. The group total is added after the row is
                    // printed, so a summary includes every account of its group.
                    szamlakszerint.tart += (item.f00 != "nincs") ? item.tart : decimal.Zero;
                    szamlakszerint.kov += (item.f00 != "nincs") ? item.kov : decimal.Zero;
                    egynegy.tart += (item.f00 != "nincs" && (item.fksz.Substring(0, 1) == "1" || item.fksz.Substring(0, 1) == "2" || item.fksz.Substring(0, 1) == "3" || item.fksz.Substring(0, 1) == "4")) ? item.tart : decimal.Zero;
                    egynegy.kov += (item.f00 != "nincs" && (item.fksz.Substring(0, 1) == "1" || item.fksz.Substring(0, 1) == "2" || item.fksz.Substring(0, 1) == "3" || item.fksz.Substring(0, 1) == "4")) ? item.kov : decimal.Zero;
                    otkilenc.tart += (item.f00 != "nincs" && (item.fksz.Substring(0, 1) == "5" || item.fksz.Substring(0, 1) == "6" || item.fksz.Substring(0, 1) == "7" || item.fksz.Substring(0, 1) == "8" || item.fksz.Substring(0, 1) == "9")) ? item.tart : decimal.Zero;
                    otkilenc.kov += (item.f00 != "nincs" && (item.fksz.Substring(0, 1) == "5" || item.fksz.Substring(0, 1) == "6" || item.fksz.Substring(0, 1) == "7" || item.fksz.Substring(0, 1) == "8" || item.fksz.Substring(0, 1) == "9")) ? item.kov : decimal.Zero;
                    ossz.tart += (item.f00 != "nincs") ? item.tart : decimal.Zero;
                    ossz.kov += (item.f00 != "nincs") ? item.kov : decimal.Zero;
                    a++;
                    // Integer percentage: 3 of 8 gives 300 / 8 = 37. A true result means the user
                    // cancelled.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32((100 * a) / jx), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336318), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shared context for rate-difference jobs. nincshiba is ANDed with every store result, so
        /// a single failure keeps it false.
        /// </summary>
        private sealed class ArfolyamKornyezet
        {
            public kontirdataEntities _wkdc;
            public kontirdataprovider provider;
            public bool nincshiba;
        }

        private sealed class ArfolyamOsszesites
        {
            public ObservableCollection<arfifej> observable;
            /// <summary>
            /// Per-invoice item query, run with the named parameters partnerid, bsz, vevok,
            /// datumtol and datumig.
            /// </summary>
            public string sql1;
            public Listaparams par;
            public TPDFReport PDFReport;
            public bool b1;
            /// <summary>
            /// Sum of absolute differences over the listed invoices, so gains and losses both
            /// increase it.
            /// </summary>
            public decimal ksum;
            /// <summary>
            /// Passed unchanged to arfolyamnyeresegveszteseglistaTarol when details are stored.
            /// </summary>
            public string fsql;
            public int jx;
            public bool bbreak;
            public ArfolyamKornyezet kornyezet;
            public csvcreate csv;

            // Excel kimenet: a számla sora és az árfolyam különbözete
            private void CsvSor(arfifej item, decimal m)
            {
                // Writes only for CSV output. The columns are name, number, currency, date,
                // dbreloir, rate and the difference m.
                if (par.output != 1) return;
                csv.Cellamodi(1, item.nev, csvCellState.texString);
                csv.Cellamodi(2, item.bsz, csvCellState.texString);
                csv.Cellamodi(3, item.devnev, csvCellState.texString);
                csv.Cellamodi(4, item.dat);
                csv.Cellamodi(5, item.dbreloir);
                csv.Cellamodi(6, item.arf);
                csv.Cellamodi(7, m);
                csv.Write(true);
            }

            internal void backgroundworker_arfolyamosszesito(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (arfifej item in observable)
                {
                    // The item query runs once per header, with vevok sent as 1 or -1.
                    List<arfitetel> tt = kornyezet._wkdc.Database.SqlQuery<arfitetel>(sql1,
                            new SqlParameter("partnerid", item.partnerid),
                            new SqlParameter("bsz", item.bsz),
                            new SqlParameter("vevok", par.vevok ? 1 : -1),
                            new SqlParameter("datumtol", par.datumtol),
                            new SqlParameter("datumig", par.datumig))
                        .ToList();
                    // Headers without items are skipped unless par.rendezetlen is set.
                    if (tt.Count == 0 && !par.rendezetlen) continue;
                    // With csakazok, the difference is first computed without printing. Only a
                    // nonzero result is recomputed with printing (for PDF) and written, so only
                    // invoices with a difference appear. Example: m = -250 lists the invoice and
                    // adds 250 to ksum.
                    if (par.csakazok)
                    {
                        decimal m = kornyezet.provider.arfolyamnyeresegveszteseglistaSzamolok(kornyezet._wkdc, item, tt, par, false, PDFReport, ref b1);
                        if (m != decimal.Zero)
                        {
                            kornyezet.provider.arfolyamnyeresegveszteseglistaSzamolok(kornyezet._wkdc, item, tt, par, par.output == 0, PDFReport, ref b1);
                            CsvSor(item, m);
                            ksum += Math.Abs(m);
                            // Details are stored only in detailed mode. The non-short-circuit &
                            // still calls the store after an earlier failure.
                            if (par.reszletes)
                                kornyezet.nincshiba = kornyezet.nincshiba & kornyezet.provider.arfolyamnyeresegveszteseglistaTarol(kornyezet._wkdc, item, m, par, fsql);
                        }
                    }
                    else
                    {
                        // Without csakazok, every header is printed and written, but only nonzero
                        // differences are stored.
                        decimal m = kornyezet.provider.arfolyamnyeresegveszteseglistaSzamolok(kornyezet._wkdc, item, tt, par, par.output == 0, PDFReport, ref b1);
                        CsvSor(item, m);
                        ksum += Math.Abs(m);
                        if (par.reszletes && m != decimal.Zero)
                            kornyezet.nincshiba = kornyezet.nincshiba & kornyezet.provider.arfolyamnyeresegveszteseglistaTarol(kornyezet._wkdc, item, m, par, fsql);
                    }
                    a++;
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32((100 * a) / jx), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336318), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        private sealed class PartnerKartonListazas
        {
            public ObservableCollection<vsKartonclass> observable;
            public Listaparams par;
            public TPDFReport PDFReport;
            public bool b1;
            /// <summary>
            /// Totals of all partners, accumulated only in the PDF branch.
            /// </summary>
            public vsKartonclass sumi;
            /// <summary>
            /// Detail rows of all partners; each partner's lines are selected by partnerid.
            /// </summary>
            public List<vsKartonclass> sorok;
            public csvcreate csv;
            public int jx;
            public bool bbreak;
            public kontirdataprovider provider;

            internal void backgroundworker_partnerkarton(BackgroundWorker bw, DoWorkEventArgs we)
            {
                int a = 0;
                foreach (vsKartonclass item in observable)
                {
                    if (par.output == 0)
                    {
                        PDFReport.r[1].adat[0] = item.nev;
                        PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, item.tartozik);
                        PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, item.kovetel);
                        // Balance columns come from TartKovEgyenlegirvskarton using row template
                        // 1.
                        provider.TartKovEgyenlegirvskarton(PDFReport, item, 1);
                        PDFReport.TablazatSorRajzol(1, b1);
                        b1 = false;
                        sumi.tartozik += item.tartozik;
                        sumi.kovetel += item.kovetel;
                        // Detail lines use row template 2. sum1 accumulates through the partner's
                        // lines, so each line's balance columns show the running total, and b2 is
                        // true only for the partner's first line.
                        if (par.reszletes)
                        {
                            var sorok1 = sorok.Where(c => c.partnerid == item.partnerid).ToList();
                            vsKartonclass sum1 = new vsKartonclass
                            {
                                tartozik = 0,
                                kovetel = 0
                            };
                            bool b2 = true;
                            foreach (vsKartonclass sor in sorok1)
                            {
                                sum1.tartozik += sor.tartozik;
                                sum1.kovetel += sor.kovetel;

                                PDFReport.r[2].adat[0] = sor.bizonylat_egyedi_azonosito;
                                PDFReport.r[2].adat[1] = Convert.ToDateTime(sor.s05).ToString("yyyy.MM.dd");
                                PDFReport.r[2].adat[2] = sor.s35;
                                PDFReport.r[2].adat[3] = sor.sorszam;
                                PDFReport.r[2].adat[4] = sor.szamla;
                                PDFReport.r[2].adat[5] = sor.ellenszamla;
                                PDFReport.r[2].adat[6] = sor.s45;
                                PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, sor.tartozik);
                                PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.kovetel);
                                provider.TartKovEgyenlegirvskarton(PDFReport, sum1, 2);
                                PDFReport.TablazatSorRajzol(2, b2);
                                b2 = false;
                            }
                            PDFReport.Vonalrajzol(0.0, 100.0);
                            PDFReport.Soremeles(5.0);
                        }
                    }
                    if (par.output == 1)
                    {
                        short j = 1;
                        if (!par.reszletes)
                        {
                            csv.Cellamodi(j++, item.nev, EgyLib.csvCellState.texString);
                            csv.Cellamodi(j++, par.datumtol.ToString("yyyy.MM.dd"), EgyLib.csvCellState.texString);
                            csv.Cellamodi(j++, par.datumig.ToString("yyyy.MM.dd"), EgyLib.csvCellState.texString);
                            csv.Cellamodi(j++, item.tartozik);
                            csv.Cellamodi(j++, item.kovetel);
                            // Only one balance column is nonzero. Debit 500 and credit 300 give
                            // 200 and 0; equal amounts give 0 and 0.
                            csv.Cellamodi(j++, item.tartozik >= item.kovetel ? item.tartozik - item.kovetel : 0);
                            csv.Cellamodi(j++, item.kovetel > item.tartozik ? item.kovetel - item.tartozik : 0);
                            csv.Write(true);
                        }
                        else
                        {
                            // Detailed CSV writes one line per detail row, repeating the partner
                            // name and the period in each line.
                            var sorok1 = sorok.Where(c => c.partnerid == item.partnerid).ToList();
                            foreach (vsKartonclass sor in sorok1)
                            {
                                j = 1;
                                csv.Cellamodi(j++, item.nev, EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, par.datumtol.ToString("yyyy.MM.dd"), EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, par.datumig.ToString("yyyy.MM.dd"), EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, Convert.ToDateTime(sor.s05).ToString("yyyy.MM.dd"), EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, sor.s35, EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, sor.szamla, EgyLib.csvCellState.texString);
                                csv.Cellamodi(j++, sor.ellenszamla, EgyLib.csvCellState.texString);
                                // Detail amounts are formatted with stringdbformat and passed as
                                // float cells.
                                csv.Cellamodi(j++, string.Format(prgvar.stringdbformat, sor.tartozik), EgyLib.csvCellState.texFloat);
                                csv.Cellamodi(j++, string.Format(prgvar.stringdbformat, sor.kovetel), EgyLib.csvCellState.texFloat);
                                // Optional columns follow in a fixed order: s45, the unique
                                // document code, then sorszam. A column moves left when one before
                                // it is switched off.
                                if (par.megjegyzesis)
                                    csv.Cellamodi(j++, sor.s45, EgyLib.csvCellState.texString);
                                if (par.bizkodis)
                                    csv.Cellamodi(j++, sor.bizonylat_egyedi_azonosito, EgyLib.csvCellState.texString);
                                if (par.sorszamis)
                                    csv.Cellamodi(j++, sor.sorszam, EgyLib.csvCellState.texString);

                                csv.Write(true);
                            }
                        }
                    }
                    a++;
                    // Same progress rule as the other jobs; a true result stops the loop and sets
                    // bbreak.
                    if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32((100 * a) / jx), fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336318), a, jx))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        private sealed partial class ForgalmiListazas
        {
            public ObservableCollection<kontirsavdisplay> observable;
            public Listaparams par;
            public string vizsgalt;
            public int szamlallo;
            public TPDFReport PDFReport;
            public decimal reszosszeg;
            public bool b1;
            public decimal vegosszeg;
            public kontirdataEntities _wkdc;
            public bool b2;
            public csvcreate csv;
            public int jx;
            public bool bbreak;
            public kontirdataprovider provider;
        }
    }
}
