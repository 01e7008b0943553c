/*
 * Produces the customer/supplier card report and builds the SQL for the journal list. vskarton
 * lays out the PDF tables or the CSV header and runs the card query. It reduces the rows to one
 * header row per account/elsamsarzon pair, then, under a progress dialog, totals each pair and
 * writes its detail or summary rows. It ends with a grand total and saves the output.
 * NaploListasqlosszeallit assembles the journal query from the list parameters, escaping the
 * account bounds through sqlszoveg. The two naplolista helpers write document and closing total
 * rows into PDF table 1.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Runtime.Remoting;
using navonline;
using System.ServiceModel;
using System.Data.Entity;
using System.Diagnostics.Tracing;
using System.Runtime.CompilerServices;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        //----------------------------------------------------------------------
        //Vev≈ëi karton
        //----------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool vskarton(ref Listaparams parx)
        {
            // Any exception outside the per-group handler makes the method return false.
            try
            {
                Listaparams par = parx;
                // b becomes true on cancellation. Since the result is ib && !b, a cancelled run
                // returns false even though the output is still finished and saved.
                bool b = false;
                bool ib = true;
                kontirdotnet.kontirdataEntities Entities = new kontirdotnet.kontirdataEntities(ConnString);
                var userv = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                string idoszpar = GetIdoszakParam((int)par.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                String sqlsor;

                // output 0 is PDF. Table 1 holds one total row per group, and table 2 holds the
                // detail rows.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(Entities, ref PDFReport, par, idoszpar);
                    par.pdffilename = PDFReport.fname;
                    int fonts1 = 0;
                    // pdfoldaltip 0 gives size 8, any other value 9. Table 1 is always one point
                    // larger than table 2.
                    if (par.pdfoldaltip == 0) fonts1 = 8; else fonts1 = 9;
                    PDFReport.r[1].fejfontsize = fonts1 + 1; PDFReport.r[1].fontsize = fonts1 + 1;
                    PDFReport.r[1].fejfontstyle = 2; PDFReport.r[1].fontstyle = par.reszletes ? 2 : 0; PDFReport.r[1].balmargo = 0; PDFReport.r[1].tablaszelesseg = 100; PDFReport.r[1].oszlopokszama = 5;
                    PDFReport.r[1].fejlecadat[0] = "NAV SzÆmlaszªm"; PDFReport.r[1].szelesseg[0] = 56;
                    PDFReport.r[1].fejlecadat[1] = "Trn."; PDFReport.r[1].szelesseg[1] = 11;
                    PDFReport.r[1].fejlecadat[2] = "Szl."; PDFReport.r[1].szelesseg[2] = 11;
                    PDFReport.r[1].fejlecadat[3] = "Tartozik"; PDFReport.r[1].szelesseg[3] = 11;
                    PDFReport.r[1].fejlecadat[4] = "KîvetelÇs"; PDFReport.r[1].szelesseg[4] = 11;
                    // Only the four amount columns get alignment 2; the account column keeps the
                    // default.
                    PDFReport.r[1].igazitas[1] = 2; PDFReport.r[1].igazitas[2] = 2; PDFReport.r[1].igazitas[3] = 2; PDFReport.r[1].igazitas[4] = 2;

                    PDFReport.r[2].fontsize = fonts1 + 0; PDFReport.r[2].fontstyle = 0; PDFReport.r[2].fejfontstyle = 2; PDFReport.r[2].balmargo = 0; PDFReport.r[2].tablaszelesseg = 100; PDFReport.r[2].oszlopokszama = 12;
                    // An optional column that is switched off gets width 0, and its width moves to
                    // a neighbour. With bizkodis off, BizCikk is 0 and Bizonylat 16; with
                    // megjegyzesis off, Dátum is 0 and the two text columns are 12 each. Either
                    // way the widths still sum to 100.
                    PDFReport.r[2].fejlecadat[0] = "BizCikk"; PDFReport.r[2].szelesseg[0] = par.bizkodis ? 8 : 0;
                    PDFReport.r[2].fejlecadat[1] = "Munkasz."; PDFReport.r[2].szelesseg[1] = 8 + (!par.sorszamis ? 8 : 0);
                    PDFReport.r[2].fejlecadat[2] = "Bizonylat"; PDFReport.r[2].szelesseg[2] = 8 + (!par.bizkodis ? 8 : 0);
                    PDFReport.r[2].fejlecadat[3] = "Sorsz."; PDFReport.r[2].szelesseg[3] = par.sorszamis ? 8 : 0;
                    PDFReport.r[2].fejlecadat[4] = "CÇl.NÇv"; PDFReport.r[2].szelesseg[4] = 7 + (!par.megjegyzesis ? 5 : 0);
                    PDFReport.r[2].fejlecadat[5] = "Megj."; PDFReport.r[2].szelesseg[5] = 7 + (!par.megjegyzesis ? 5 : 0);
                    PDFReport.r[2].fejlecadat[6] = "DÆtum"; PDFReport.r[2].szelesseg[6] = par.megjegyzesis ? 10 : 0;
                    PDFReport.r[2].fejlecadat[7] = "Trn."; PDFReport.r[2].szelesseg[7] = 11;
                    PDFReport.r[2].fejlecadat[8] = "Szl."; PDFReport.r[2].szelesseg[8] = 11;
                    PDFReport.r[2].fejlecadat[9] = "Tartozik"; PDFReport.r[2].szelesseg[9] = 11;
                    PDFReport.r[2].fejlecadat[10] = "KîvetelÇs"; PDFReport.r[2].szelesseg[10] = 11;
                    PDFReport.r[2].igazitas[7] = 2; PDFReport.r[2].igazitas[8] = 2; PDFReport.r[2].igazitas[9] = 2; PDFReport.r[2].igazitas[10] = 2;
                }

                // The CSV object is created for both outputs but is only written when output is 1.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                short k1;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;

                    // k1 is the running 1-based column index. Each Cellamodi call takes the
                    // current value and then moves it on by one.
                    k1 = 1;
                    // Summary and detailed CSV have different headers. In the detailed one, the
                    // optional columns follow in the order megjegyzes, bizkod, sorszam.
                    if (!par.reszletes)
                    {
                        csv.Cellamodi((int)k1++, "NAV SzÆmlaszªm", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Elsams¹t Haszn.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Elsams¹t Fejl.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Trn.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Szl.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Tartozik", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "KîvetelÇs", csvCellState.texString);
                    }
                    else
                    {
                        csv.Cellamodi((int)k1++, "NAV SzÆmlaszªm", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Elsams¹t Haszn.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Elsams¹t Fejl.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Munkasz.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Bizonylat", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "CÇl.NÇv", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Megnevezes", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Trn.", csvCellState.texString);
                        csv.Cellamodi((int)k1++, "Szl.", csvCellState.texString);
                        if (par.megjegyzesis) csv.Cellamodi((int)k1++, "DÆtum", csvCellState.texString);
                        if (par.bizkodis) csv.Cellamodi((int)k1++, "BizCikk", csvCellState.texString);
                        if (par.sorszamis) csv.Cellamodi((int)k1++, "Sorsz.", csvCellState.texString);
                    }
                    // The header row is written before any data row.
                    csv.Write(true);
                }
                sqlsor = vskartonListasqlosszeallit(par);

                bool b1 = true;
                // @idoszak_azonosito carries the partner group, as the SQL builder expects. The
                // result is materialised once, because every group scans the whole list again.
                List<vsKartonclass> sorok = Entities.Database.SqlQuery<vsKartonclass>(sqlsor,
                   new SqlParameter("@idoszak_azonosito", par.pcsopid),
                   new SqlParameter("@userid", prgvar.Aktuseradat.kruserid),
                   new SqlParameter("@nem", par.listakod),
                   new SqlParameter("@datumtol", par.datumtol),
                   new SqlParameter("@datumig", par.datumig)
               ).ToList();


                // GroupBy keeps the order in which keys first appear. The headers therefore follow
                // the SQL ordering by name, account and date, and each header is the first row of
                // its pair.
                IEnumerable<vsKartonclass> groupings =
                sorok.GroupBy(t => new { t.fokonyvszam, t.elsamsarzon })
                .Select(grp => grp.First());
                ObservableCollection<vsKartonclass> observable = new ObservableCollection<vsKartonclass>(groupings);
                // jx is the percentage denominator. When there are no groups, the loop body never
                // runs, so no division by zero happens.
                int jx = observable.Count();
                // sumi collects the grand totals across all groups for the closing row.
                vsKartonclass sumi = new vsKartonclass();
                sumi.tartozik = 0;
                sumi.kovetel = 0;
                // The lambda runs under the progress dialog. bw_ reports progress and exposes
                // cancellation, and e_.Cancel marks the run as cancelled.
                var result = kontirdotnet.ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, strv.ts157,
                (bw_, e_) =>
                {
                    Int32 k;
                    String stmp;
                    int k_aktualis;
                    String p_szoveg;
                    int si;
                    Int32 xc = 0;
                    vsKartonclass Sorki;
                    foreach (vsKartonclass fejrow in observable)
                    {
                        try
                        {
                            if (fejrow != null)
                            {
                                // A group without elsamsarzon (0) gets vtip 0; otherwise the type
                                // is looked up by that id.
                                if (fejrow.elsamsarzon == 0)
                                    par.vtip = 0;
                                else
                                    par.vtip = SzallRendeles.CSZFej_nyilv_tipus((int)fejrow.elsamsarzon, 1);
                                // Progress uses the count before increment, so with 4 groups the
                                // dialog shows 0, 25, 50 and 75 percent.
                                k_aktualis = xc;
                                p_szoveg = strv.ts117 + ": " + (k_aktualis * 100f / jx).ToString("#0.00") + "%";
                                si = (int)(k_aktualis * 100f / jx);
                                bw_.ReportProgress(si, p_szoveg);
                                xc++;

                                // Sorki is reset per group and holds that group's debit and credit
                                // sums.
                                Sorki = new vsKartonclass();
                                Sorki.tartozik = 0;
                                Sorki.kovetel = 0;

                                if (par.output == 0)
                                {
                                    // In summary mode, each group starts with its own header
                                    // block. Both modes draw a separator line.
                                    if (!par.reszletes) hejlistavsKartonpdfkitolt(Entities, ref PDFReport, par, fejrow);
                                    PDFReport.Vonalrajzol(0, 100);
                                }
                                // b1 is true until the first detail row of the group is drawn. If
                                // no detail row is drawn, it stays true for the group's total row.
                                b1 = true;

                                // Every group scans every row and keeps those with the same
                                // account and elsamsarzon, so the work grows with groups times
                                // rows.
                                foreach (vsKartonclass sor in sorok)
                                {
                                    // break leaves only the inner loop. Each later group breaks
                                    // again at its first row, yet its total row is still written
                                    // with zero sums.
                                    if (bw_.CancellationPending == true)
                                    {
                                        ib = true;
                                        b = true;
                                        e_.Cancel = true;
                                        break;
                                    }

                                    if (!par.reszletes)
                                    {
                                        if (sor.fokonyvszam == fejrow.fokonyvszam && sor.elsamsarzon == fejrow.elsamsarzon)
                                        {
                                            Sorki.tartozik += sor.tartozik;
                                            Sorki.kovetel += sor.kovetel;
                                        }
                                    }
                                    else
                                    {
                                        if (sor.fokonyvszam == fejrow.fokonyvszam && sor.elsamsarzon == fejrow.elsamsarzon)
                                        {
                                            // This branch runs only when reszletes is true, so PDF
                                            // rows always get style 2 here.
                                            if (par.output == 0)
                                                PDFReport.r[2].fontstyle = par.reszletes ? 2 : 0;
                                            else
                                                PDFReport.r[2].fontstyle = 1;
                                            if (par.output == 0)
                                            {
                                                // All cells are cleared first, so optional columns
                                                // that are switched off stay empty.
                                                for (k = 0; k < PDFReport.r[2].oszlopokszama; k++) PDFReport.r[2].adat[k] = string.Empty;
                                                if (par.bizkodis)
                                                { PDFReport.r[2].adat[0] = sor.cikkszam; }
                                                if (par.sorszamis)
                                                { PDFReport.r[2].adat[3] = sor.sorszam.ToString(prgvar.intformat); }
                                                PDFReport.r[2].adat[1] = sor.munkaszam;
                                                PDFReport.r[2].adat[2] = BizIdStr.BizStr(BizIdStr.BizStrType.BizSzam, sor.bizonylatszam);
                                                if (par.megjegyzesis)
                                                {
                                                    PDFReport.r[2].adat[4] = sor.partnerneve;
                                                    PDFReport.r[2].adat[5] = sor.megjegyzes; PDFReport.r[2].adat[6] = sor.bizonylatkelte.ToString(prgvar.datumformat);
                                                }

                                                // Zero amounts are left blank rather than printed as
                                                // 0.
                                                if (sor.tartozik != 0) PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, sor.tartozik);
                                                if (sor.kovetel != 0) PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.kovetel);

                                                PDFReport.TablazatSorRajzol(2, b1);
                                            }
                                            else
                                            {
                                                k1 = 1;
                                                if (!par.reszletes)
                                                {
                                                    csv.Cellamodi((int)k1++, sor.fokonyvszam, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.elsamsarzon, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.nfokonyvszam, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.tartozik, csvCellState.number);
                                                    csv.Cellamodi((int)k1++, sor.kovetel, csvCellState.number);
                                                }
                                                else
                                                {
                                                    // Detailed CSV row: account, elsamsarzon,
                                                    // nfokonyvszam, work number, formatted document
                                                    // number, partner name and both amounts, then the
                                                    // optional cells in the same order as their headers.
                                                    csv.Cellamodi((int)k1++, sor.fokonyvszam, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.elsamsarzon, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.nfokonyvszam, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.munkaszam, csvCellState.texString);
                                                    stmp = BizIdStr.BizStr(BizIdStr.BizStrType.BizSzam, sor.bizonylatszam);
                                                    csv.Cellamodi((int)k1++, stmp, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.partnerneve, csvCellState.texString);
                                                    csv.Cellamodi((int)k1++, sor.tartozik, csvCellState.number);
                                                    csv.Cellamodi((int)k1++, sor.kovetel, csvCellState.number);
                                                    if (par.megjegyzesis)
                                                    {
                                                        csv.Cellamodi((int)k1++, sor.megjegyzes, csvCellState.texString);
                                                    }
                                                    if (par.bizkodis)
                                                    {
                                                        csv.Cellamodi((int)k1++, sor.cikkszam, csvCellState.texString);
                                                    }
                                                    if (par.sorszamis)
                                                    {
                                                        csv.Cellamodi((int)k1++, sor.sorszam.ToString(prgvar.intformat), csvCellState.texString);
                                                    }
                                                }
                                                csv.Write();
                                            }
                                            // Detail amounts are added to the group totals for
                                            // both PDF and CSV.
                                            Sorki.tartozik += sor.tartozik;
                                            Sorki.kovetel += sor.kovetel;
                                            b1 = false;
                                        }
                                    }
                                }
                                // Group totals roll into the grand total. Groups of 100/0 and 0/40
                                // leave sumi at 100 debit and 40 credit.
                                sumi.tartozik += Sorki.tartozik;
                                sumi.kovetel += Sorki.kovetel;
                                if (par.output == 0)
                                {
                                    // The group's total row shows the account and both sums, then
                                    // the net balance in columns 3 and 4.
                                    PDFReport.r[1].adat[0] = fejrow.fokonyvszam; PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, Sorki.tartozik);
                                    PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, Sorki.kovetel);
                                    TartKovEgyenlegirvskarton(PDFReport, Sorki, 1);
                                    PDFReport.TablazatSorRajzol(1, b1);
                                }
                                else
                                {
                                    k1 = 1;
                                    // Detailed CSV output writes no group total rows; only summary
                                    // CSV gets one line per group.
                                    if (!par.reszletes)
                                    {
                                        csv.Cellamodi((int)k1++, fejrow.fokonyvszam, csvCellState.texString);
                                        csv.Cellamodi((int)k1++, fejrow.elsamsarzon, csvCellState.texString);
                                        csv.Cellamodi((int)k1++, fejrow.nfokonyvszam, csvCellState.texString);
                                        csv.Cellamodi((int)k1++, Sorki.tartozik, csvCellState.number);
                                        csv.Cellamodi((int)k1++, Sorki.kovetel, csvCellState.number);
                                        csv.Write();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in one group is shown, and the loop continues with the
                            // next group.
                            ExceptionForm.Show("vskarton0: " + strv.tsp12, "EX10", ex, false, null);
                        }
                    }
                }, new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true, false));

                // The closing row uses the grand totals. b1 still holds its value from the last
                // group processed.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].adat[0] = strv.ts130;
                    PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, sumi.tartozik);
                    PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, sumi.kovetel);

                    TartKovEgyenlegirvskarton(PDFReport, sumi, 1);
                    PDFReport.TablazatSorRajzol(1, b1);
                    // The report is finalised and saved, and the saved file name is copied back
                    // into par.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] p = new byte[1];
                    PDFReport.pdfSave(ref p);
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    csv.Save();
                }

                return ib && !b;
            }
            catch
            { return false; }
        }

        //----------------------------------------------------------------------
        //Napl‚lista
        //----------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string NaploListasqlosszeallit(Listaparams par)
        {
            // Checked book types up to 7 are collected, each followed by the strv.ts101 separator.
            string sqlkonyvtiplist = string.Empty;
            foreach (konyvelesinaplocheck elem in par.konyvelesinaplochecks)
            {
                if (elem.konyvtip <= 7)
                    if (elem.ischeck) sqlkonyvtiplist += elem.konyvtip.ToString() + strv.ts101;
            }
            // Drops the last two characters, taken as the trailing separator. Math.Max keeps an
            // empty list at length 0.
            sqlkonyvtiplist = sqlkonyvtiplist.Substring(0, Math.Max(sqlkonyvtiplist.Length - 2, 0));

            String sqlsor;
            sqlsor = string.Empty;
            // pnev is the trimmed partner name when partnerid is positive, else s50. The constant
            // columns only fill out the shape the caller reads into.
            sqlsor = sqlsor + "select k.*, case when k.partnerid > 0 then ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N''))) else k.s50 end as pnev, p.euadoszam, isnull(k.s65, 0) as netto, isnull(k.s60, 0) as brutto," + Environment.NewLine;
            sqlsor = sqlsor + "cast(k.vegleges as nvarchar(10)) as veglegesdispl, cast(k.konyvtip as nvarchar(10)) as konyvtipdispl, k.bizonylatid as bizonylatid_new, cast(0 as bit) as fakell, cast(0 as smallint) as srsz," + Environment.NewLine;
            sqlsor = sqlsor + "k.s25 as tart, k.s27 as kov, k.hivjell as jelleg, cast(null as nvarchar(10)) as fvan, 0 as fc, b.bizonylat_egyedi_azonosito, cast('19000101' as datetime2) as deldat" + Environment.NewLine;
            sqlsor = sqlsor + "from dbo.kontirsav k left outer join dbo.partner p on p.partnerid = k.partnerid left outer join dbo.bizonylat b on b.bizonylatid = k.bizonylatid" + Environment.NewLine;
            // @p0 to @p2 are positional: date from, date to, and the lower bound for the recording
            // date, which a null rogzdat always passes.
            sqlsor = sqlsor + "where k.s05 >= @p0 and k.s05 <= @p1 and (k.rogzdat is null or k.rogzdat >= @p2)" + Environment.NewLine;
            // With book types chosen, opening (INZ) and closing (INT) rows pass this part whatever
            // their type, and the exclusion below can still drop them.
            if (!string.IsNullOrWhiteSpace(sqlkonyvtiplist))
            {
                sqlsor = sqlsor + " and (k.konyvtip in (" + sqlkonyvtiplist + ") or k.hivjell in (N'INZ', N'INT'))" + Environment.NewLine;
            }
            else
            {
                // Without any book type, only the opening/closing flags decide. With neither flag
                // set, "1 = 0" returns no rows.
                if (par.nyitois || par.zarois)
                {
                    if (par.nyitois && par.zarois)
                    {
                        sqlsor += " and k.hivjell in (N'INZ', N'INT')";
                    }
                    else
                    {
                        if (par.nyitois)
                        {
                            sqlsor = sqlsor + " and k.hivjell = N'INZ'" + Environment.NewLine;
                        }
                        if (par.zarois)
                        {
                            sqlsor = sqlsor + " and k.hivjell = N'INT'" + Environment.NewLine;
                        }
                    }
                }
                else
                {
                    sqlsor = sqlsor + " and 1 = 0" + Environment.NewLine;
                }
            }
            if (par.fiokszur) sqlsor = sqlsor + " and k.fiokkod = " + par.fiok.ToString() + Environment.NewLine;
            // Rows of an unwanted opening or closing kind are removed. isnull maps a null hivjell
            // to an empty string; otherwise the NOT over an unknown comparison would drop every
            // row without hivjell.
            if (!par.nyitois || !par.zarois)
            {
                sqlsor = sqlsor + " and not (" + Environment.NewLine;
                if (!par.nyitois)
                {
                    sqlsor = sqlsor + "isnull(k.hivjell, N'') = N'INZ'" + Environment.NewLine;
                    sqlsor = sqlsor + "" + Environment.NewLine;
                }
                if (!par.zarois)
                {
                    // " or " is needed only when both clauses are present, that is when both flags
                    // are off.
                    if (!par.nyitois) sqlsor = sqlsor + " or " + Environment.NewLine;
                    sqlsor = sqlsor + "isnull(k.hivjell, N'') = N'INT'" + Environment.NewLine;
                }
                sqlsor = sqlsor + ")" + Environment.NewLine;
            }
            // A row passes if its s25, s27 or s30 lies in the account range. The comparison is on
            // strings, so from "311" to "319" includes "3110" but not "32".
            sqlsor = sqlsor + " and (" + Environment.NewLine;
            sqlsor = sqlsor + "" + Environment.NewLine;
            sqlsor = sqlsor + "(k.s25 >= N'" + sqlszoveg(par.fokonyviszamtol) + "'" + Environment.NewLine;
            sqlsor = sqlsor + " and k.s25 <= N'" + sqlszoveg(par.fokonyviszamig) + "') or " + Environment.NewLine;
            sqlsor = sqlsor + "(k.s27 >= N'" + sqlszoveg(par.fokonyviszamtol) + "'" + Environment.NewLine;
            sqlsor = sqlsor + " and k.s27 <= N'" + sqlszoveg(par.fokonyviszamig) + "') or " + Environment.NewLine;
            sqlsor = sqlsor + "(k.s30 >= N'" + sqlszoveg(par.fokonyviszamtol) + "'" + Environment.NewLine;
            sqlsor = sqlsor + " and k.s30 <= N'" + sqlszoveg(par.fokonyviszamig) + "'))" + Environment.NewLine;
            // Any positive type other than 2 restricts the debit side s25; 2 restricts the credit
            // side s27.
            if (par.teteltipus > 0)
            {
                // 1: tartozik tételek (a tartozik számla a tartományban), 2: követel tételek (a követel számla a tartományban)
                string oldal = par.teteltipus == 2 ? "k.s27" : "k.s25";
                sqlsor = sqlsor + " and " + oldal + " >= N'" + sqlszoveg(par.fokonyviszamtol) + "' and " + oldal + " <= N'" + sqlszoveg(par.fokonyviszamig) + "'" + Environment.NewLine;
            }
            sqlsor = sqlsor + " order by k.s05, k.s35, k.kulcs" + Environment.NewLine;
            return sqlsor;
        }
        /// <summary>
        /// Doubles single quotes so the value stays inside its N'...' literal: "O'K" becomes
        /// "O''K". A null returns null, which the concatenation turns into an empty literal.
        /// </summary>
        private static string sqlszoveg(string s)
        {
            return s == null ? null : s.Replace("'", "''");
        }
        /// <summary>
        /// Writes a document total row in style 2, with the document number in column 3 and the
        /// amount in column 7. It then leaves two empty lines and resets the style, so following
        /// rows print normally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void naplolistabizosszir(TPDFReport PDFReport, string bszam, decimal ossz, ref bool b1)
        {
            PDFReport.Vonalrajzol(0, 100);
            PDFReport.r[1].fontstyle = 2;
            // Every cell is cleared, so data left from the previous row cannot show up in the
            // total row.
            for (int k = 0; k < PDFReport.r[1].oszlopokszama; k++) PDFReport.r[1].adat[k] = string.Empty;
            PDFReport.r[1].adat[3] = bszam;
            PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, ossz);
            PDFReport.TablazatSorRajzol(1, b1);
            // b1 is passed by reference and set false, so the caller's next row is no longer
            // treated as the first.
            b1 = false;
            PDFReport.Soremeles(2);
            PDFReport.r[1].fontstyle = 0;
        }
        /// <summary>
        /// Writes the closing total after two empty lines and a rule. Only column 7 carries the
        /// amount, and b1 and the style are reset as for a document total.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void naplolistavegosszir(TPDFReport PDFReport, decimal ossz, ref bool b1)
        {
            PDFReport.Soremeles(2);
            PDFReport.Vonalrajzol(0, 100);
            PDFReport.r[1].fontstyle = 2;
            for (int k = 0; k < PDFReport.r[1].oszlopokszama; k++) PDFReport.r[1].adat[k] = string.Empty;
            PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, ossz);
            PDFReport.TablazatSorRajzol(1, b1);
            b1 = false;
            PDFReport.r[1].fontstyle = 0;
        }
    }
}
