/*
 * Produces the general-ledger account sheet for each account in `observable`, either as a PDF
 * report (`par.output == 0`) or as CSV rows (`par.output == 1`). For each account it loads the
 * detail rows with `KartonlistaDetailsql` and sums the rows dated before `par.datumtol` into an
 * opening balance. It then drops those rows and lists the rest. The PDF path groups rows by month,
 * day and `s35`, printing group subtotals, month totals and a running total that includes the
 * opening balance. The CSV path writes the rows in query order. Progress and cancellation are
 * reported after each account through the background worker.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using kontirdotnet.ProgressDialog;
using System.Collections.ObjectModel;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Főkönyvi karton lista
        /// </summary>
        public void Kartonlista(Window window, BackgroundWorker bw, DoWorkEventArgs we, Listaparams par, ObservableCollection<fokonyvitorzsdisplay> observable, kontirdataEntities _wkdc, TPDFReport PDFReport, csvcreate csv)
        {
            // Count of accounts processed so far; it feeds the progress percentage.
            int a = 0;
            // True until the first account is actually printed, so no separator or page break is
            // drawn before it.
            bool elso = true;
            bool bbreak = false;

            // Loop total for the progress message; inside the loop it is at least 1, so the
            // percentage division cannot be by zero.
            int jx = observable.Count;
            //a főkönyvi számok listáján megyünk
            foreach (fokonyvitorzsdisplay s in observable)
            {
                // The PDF branch reuses template row `r[2]` for every printed line, so each
                // special line clears or overwrites all cells it uses and restores the font style
                // afterwards.
                if (par.output == 0)
                {
                    // Both parameters are always bound; the filtering by `datumtol` happens in
                    // memory below, because rows before it are needed for the opening balance.
                    string sql = KartonlistaDetailsql(par, s.f01);
                    List<Kartonclass> KL = _wkdc.Database.SqlQuery<Kartonclass>(sql, new SqlParameter("idoszak_azonosito", par.idoszak_azonosito), new SqlParameter("datumig", par.datumig)).ToList();

                    // An account with no rows is printed (header plus a zero opening balance, with
                    // no month blocks) only when `mindenfokonyviszam` is set.
                    if (par.mindenfokonyviszam || KL.Count() > 0)
                    {
                        //megynyitunk egy új lapot, ha nem vagyunk az első elemnél. Az első elemnél mert a fejadat dolgok nem lennének túl jók
                        //azt meg ugye ki kell íratni
                        if (!elso)
                        {
                            // Closes the previous account's block with a line and two line feeds,
                            // and starts a new page unless continuous output (`folyamatos`) is
                            // requested.
                            PDFReport.Vonalrajzol(0, 100);
                            PDFReport.Soremeles(2);
                            if (!par.folyamatos)
                                PDFReport.Ujoldal();
                        }
                        elso = false;
                        // Row 1 is the account header: the account code and its name.
                        PDFReport.r[1].adat[0] = s.f01;
                        PDFReport.r[1].adat[1] = s.f02;
                        PDFReport.TablazatSorRajzol(1, false);

                        // Only the opening-balance line is drawn with `true` as the second
                        // argument; every later call passes `false`.
                        bool b2 = true;
                        //ki: előtti rész tartozik és követel
                        Kartonclass ki = new Kartonclass();
                        Kartonclass ki_ko = new Kartonclass();
                        Kartonclass ki_ko_kum = new Kartonclass();
                        Kartonclass ki_ko_total_total_kum = new Kartonclass();

                        // Rows with a NULL `s05` compare as false against `datumtol`, so they are
                        // not counted here and are not removed below.
                        ki.tartozik = KL.Where(c => c.s05 < par.datumtol).Sum(c => c.tartozik);
                        ki.kovetel = KL.Where(c => c.s05 < par.datumtol).Sum(c => c.kovetel);

                        // All twelve cells are cleared so that values from the previous account's
                        // last line do not leak into the opening-balance line.
                        for (int i = 0; i < 12; i++)
                            PDFReport.r[2].adat[i] = string.Empty;
                        PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Italic;
                        PDFReport.r[2].adat[6] = "Nyitó egyenleg";
                        PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ki.tartozik);
                        PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, ki.kovetel);
                        TartKovEgyenlegir(PDFReport, ki);
                        // The running total starts from the opening balance. Example: opening 100
                        // debit and 40 credit, then a row with 25 debit gives a running total of
                        // 125 and 40.
                        ki_ko_total_total_kum.tartozik = ki.tartozik;
                        ki_ko_total_total_kum.kovetel = ki.kovetel;
                        PDFReport.TablazatSorRajzol(2, b2);
                        b2 = false;
                        PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Regular;

                        // After this, `KL` holds only rows from `datumtol` on (plus any NULL-date
                        // rows), and every later total is built from them.
                        KL.RemoveAll(x => x.s05 < par.datumtol);

                        // Months are listed in ascending `evho` order; `ki_ko_kum` is reset for
                        // each month, so its figures are per-month.
                        List<int> listhonap = KL.OrderBy(c => c.evho).Select(c => c.evho).Distinct().ToList();
                        foreach (int hoitem in listhonap)
                        {
                            ki_ko_kum.tartozik = 0;
                            ki_ko_kum.kovetel = 0;
                            // Within a month, days are taken in ascending order, and each day is
                            // split into groups by distinct `s35` value.
                            List<DateTime?> listanapok = KL.Where(c => c.evho == hoitem).OrderBy(c => c.s05).Select(c => c.s05).Distinct().ToList();
                            foreach (DateTime? itemd in listanapok)
                            {
                                List<string> s35lista = KL.Where(c => c.evho == hoitem && c.s05 == itemd).Select(c => c.s35).Distinct().ToList();
                                foreach (string s35item in s35lista)
                                {
                                    //Ez az addott tetelek összesen amiket ki fogunk iratni sorba
                                    List<Kartonclass> KL1 = KL.Where(c => c.evho == hoitem && c.s05 == itemd && c.s35 == s35item).ToList();
                                    // All rows in `KL1` share the same `s05` and `s35`, so both
                                    // orders effectively sort by `s16` then `szamla1`. Any other
                                    // `sorrend` value keeps the query order.
                                    switch(par.sorrend)
                                    {
                                        case 0: KL1 = KL1.OrderBy(c => c.s05).ThenBy(c => c.s35).ThenBy(c => c.s16).ThenBy(c => c.szamla1).ToList();break;
                                        case 1: KL1 = KL1.OrderBy(c => c.s05).ThenBy(c => c.s16).ThenBy(c => c.szamla1).ThenBy(c => c.s35).ToList();break;
                                    }

                                    // `ki_ko` holds the subtotal of the current `s35` group only.
                                    ki_ko.tartozik = 0;
                                    ki_ko.kovetel = 0;
                                    foreach (Kartonclass e in KL1)
                                    {
                                        PDFReport.r[2].adat[0] = e.bizonylat_egyedi_azonosito;
                                        // A NULL date converts to `DateTime.MinValue` here rather
                                        // than throwing.
                                        PDFReport.r[2].adat[1] = Convert.ToDateTime(e.s05).ToString(prgvar.datumformat);
                                        PDFReport.r[2].adat[2] = e.s35;
                                        PDFReport.r[2].adat[3] = e.sorszam;
                                        PDFReport.r[2].adat[4] = e.szamla;
                                        PDFReport.r[2].adat[5] = e.ellenszamla;
                                        PDFReport.r[2].adat[6] = e.megnev;
                                        PDFReport.r[2].adat[7] = e.s45;
                                        PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, e.tartozik);
                                        PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, e.kovetel);
                                        
                                        // The running balance is updated before the row is drawn,
                                        // so the row shows the balance including its own amounts.
                                        ki_ko_total_total_kum.tartozik = ki_ko_total_total_kum.tartozik + e.tartozik;
                                        ki_ko_total_total_kum.kovetel = ki_ko_total_total_kum.kovetel + e.kovetel;
                                        TartKovEgyenlegir(PDFReport, ki_ko_total_total_kum);
                                        
                                        ki_ko_kum.tartozik = ki_ko_kum.tartozik + e.tartozik;
                                        ki_ko_kum.kovetel = ki_ko_kum.kovetel + e.kovetel;
                                        
                                        PDFReport.TablazatSorRajzol(2, b2);
                                        ki_ko.tartozik = ki_ko.tartozik + e.tartozik;
                                        ki_ko.kovetel = ki_ko.kovetel + e.kovetel;

                                        // With `sorrend == 2`, a row that has a `pbiz` value is
                                        // followed by an extra line showing only `pbiz` in the
                                        // third cell.
                                        if (par.sorrend == 2 && !string.IsNullOrEmpty(e.pbiz))
                                        {
                                            for (int i = 0; i < 12; i++)
                                                PDFReport.r[2].adat[i] = string.Empty;
                                            PDFReport.r[2].adat[2] = e.pbiz;
                                            PDFReport.TablazatSorRajzol(2, b2);
                                        }
                                    }
                                    // A group subtotal is printed only when the `s35` group has at
                                    // least two rows; a single row already shows its own amounts.
                                    if (KL1.Count() > 1)
                                    {
                                        for (int i = 0; i < 12; i++)
                                        {
                                            PDFReport.r[2].adat[i] = string.Empty;
                                        }
                                        PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Italic;
                                        PDFReport.r[2].adat[2] = KL1.First().s35;
                                        PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ki_ko.tartozik);
                                        PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, ki_ko.kovetel);
                                        PDFReport.r[2].adat[10] = string.Empty;
                                        
                                        PDFReport.r[2].adat[11] = string.Empty;
                                        PDFReport.TablazatSorRajzol(2, false);
                                        PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Regular;
                                    }
                                }
                            }

                            // Month footer: a line, the month's own totals and balance, then the
                            // running total since the opening balance.
                            PDFReport.Soremeles(1);
                            PDFReport.Vonalrajzol(0, 100);
                            for (int i = 0; i < 12; i++)
                            {
                                PDFReport.r[2].adat[i] = string.Empty;
                            }
                            PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Italic;
                            PDFReport.r[2].adat[6] = "ÖSSZESEN";
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ki_ko_kum.tartozik);
                            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, ki_ko_kum.kovetel);
                            TartKovEgyenlegir(PDFReport, ki_ko_kum);
                            PDFReport.TablazatSorRajzol(2, false);
                            PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Regular;

                            for (int i = 0; i < 12; i++)
                            {
                                PDFReport.r[2].adat[i] = string.Empty;
                            }
                            PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Italic;
                            // This figure is cumulative (opening balance plus all rows printed so
                            // far for the account), unlike the month line above it.
                            PDFReport.r[2].adat[6] = "FŐKÖNYV KIIRATT ÖSSZESEN";
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ki_ko_total_total_kum.tartozik);
                            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, ki_ko_total_total_kum.kovetel);
                            TartKovEgyenlegir(PDFReport, ki_ko_total_total_kum);

                            PDFReport.TablazatSorRajzol(2, false);
                            PDFReport.r[2].fontstyle = (int)System.Drawing.FontStyle.Regular;

                            PDFReport.Vonalrajzol(0, 100);
                            PDFReport.Soremeles(1);
                        }
                    }
                }
                // The CSV branch has no grouping, sorting or subtotals; after the opening-balance
                // line it writes the remaining rows in query order.
                if (par.output == 1)
                {
                    int i = 1;
                    string sql = KartonlistaDetailsql(par, s.f01);
                    List<Kartonclass> KL = _wkdc.Database.SqlQuery<Kartonclass>(sql, new SqlParameter("idoszak_azonosito", par.idoszak_azonosito), new SqlParameter("datumig", par.datumig)).ToList();
                    // The same inclusion rule as the PDF branch; empty accounts still get an
                    // opening-balance line when `mindenfokonyviszam` is set.
                    if (par.mindenfokonyviszam || KL.Count() > 0)
                    {
                        Kartonclass ki = new Kartonclass();
                        ki.tartozik = KL.Where(c => c.s05 < par.datumtol).Sum(c => c.tartozik);
                        ki.kovetel = KL.Where(c => c.s05 < par.datumtol).Sum(c => c.kovetel);
                        // The opening-balance line leaves columns 1–6 empty, puts the label in
                        // column 7 and the amounts in columns 8 and 9.
                        csv.Cellamodi(1, string.Empty, csvCellState.texString);
                        csv.Cellamodi(2, string.Empty, csvCellState.texString);
                        csv.Cellamodi(3, string.Empty, csvCellState.texString);
                        csv.Cellamodi(4, string.Empty, csvCellState.texString);
                        csv.Cellamodi(5, string.Empty, csvCellState.texString);
                        csv.Cellamodi(6, string.Empty, csvCellState.texString);
                        csv.Cellamodi(7, "Nyitó egyenleg", csvCellState.texString);
                        csv.Cellamodi(8, string.Format(prgvar.numformat, ki.tartozik), csvCellState.texFloat);
                        csv.Cellamodi(9, string.Format(prgvar.numformat, ki.kovetel), csvCellState.texFloat);
                        csv.Write(true);
                        // Rows before `datumtol` are dropped only after their sums are written, so
                        // the detail lines that follow exclude them.
                        KL.RemoveAll(x => x.s05 < par.datumtol);
                        foreach (Kartonclass li in KL)
                        {
                            i = 1;
                            // Column positions come from the running index `i`, so omitted
                            // optional columns shift later ones left. Example: with `megjegyzesis`
                            // off and `bizkodis` on, the document id lands in column 10.
                            csv.Cellamodi(i++, par.datumtol.ToString(prgvar.datumformat), csvCellState.texString);
                            csv.Cellamodi(i++, par.datumig.ToString(prgvar.datumformat), csvCellState.texString);
                            csv.Cellamodi(i++, Convert.ToDateTime(li.s05).ToString(prgvar.datumformat), csvCellState.texString);
                            csv.Cellamodi(i++, par.teteltipus == BizonylattipustervezoItem.csakanyilvan ? li.szamla : li.szamla, csvCellState.texString);
                            csv.Cellamodi(i++, li.ellenszamla, csvCellState.texString);
                            csv.Cellamodi(i++, li.s35, csvCellState.texString);
                            csv.Cellamodi(i++, li.megnev, csvCellState.texString);
                            csv.Cellamodi(i++, string.Format(prgvar.numformat, li.tartozik), csvCellState.texFloat);
                            csv.Cellamodi(i++, string.Format(prgvar.numformat, li.kovetel), csvCellState.texFloat);
                            // The optional columns are always written in this order: note,
                            // document id, serial number, then `pbiz` for `sorrend == 2`.
                            if (par.megjegyzesis)
                                csv.Cellamodi(i++, li.s45, csvCellState.texString);
                            if (par.bizkodis)
                                csv.Cellamodi(i++, li.bizonylat_egyedi_azonosito, csvCellState.texString);
                            if (par.sorszamis)
                                csv.Cellamodi(i++, li.sorszam, csvCellState.texString);
                            if (par.sorrend == 2)
                                csv.Cellamodi(i++, li.pbiz, csvCellState.texString);
                            csv.Write(true);
                        }
                    }
                }
                // Progress counts processed accounts, whether or not anything was written for
                // them. Example: with 3 of 8 done, 100*3/8 uses integer division and reports 37.
                a++;
                // On cancellation the loop stops after the current account is complete, so the
                // output ends on a whole account.
                if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "{0}/{1} Főkönyvi karton lista", a, jx))
                {
                    bbreak = true;
                    break;
                }
            }
        }
    }
}
