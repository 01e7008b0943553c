/*
 * Builds a general-ledger extract and writes it as a PDF table or a CSV file.
 * Reszletesfokonyvikivonathozlista reads the chart of accounts for the chosen period and keeps the
 * accounts that pass the prefix and range filters. It fills each account's debit (tart) and credit
 * (kov) by summing the rows of list1, then computes its balance. reszletesfokonyvikivonatlista
 * turns that list into report rows inside a progress-dialog worker. For each account it may first
 * write the account's monthly rows, which Honapbanvan limits to the chosen months. Local
 * accumulators are shared between the worker delegate and the code after Execute, which writes the
 * closing subtotal and totals from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using kontirdotnet.ProgressDialog;

using Ionic.Zip;



using System.Data.SqlClient;
using System.Windows.Markup;
using System.Security.Cryptography;

using System.Xml.Schema;
using System.ComponentModel;

using KifejezesKiertekeloLib;

using System.Data.Entity;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Documents;
using Encoding = System.Text.Encoding;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {


        /// <summary>
        /// Returns the filtered account list with tart, kov and egy filled in. The context is
        /// opened and disposed here, so the returned objects are plain in-memory rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<fokonyvitorzsertek> Reszletesfokonyvikivonathozlista(Listaparams par)
        {

            // EF technológiával felépített lekérdezés
            List<fokonyvitorzsertek> result = null;
            using (kontirdataEntities em1 = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // list1 holds the per-account debit and credit rows that every account's tart and
                // kov are summed from below.
                List<fokonyvitorzsertek> list1 = GettAllFokonyvitorzsertek(em1, par);

                // Only this query runs in the database, because ToList ends it there. The prefix,
                // range and non-zero filters below all run in memory on the projected rows.
                var lista = (from a in em1.szamlatukor
                    where a.idoszak_azonosito == par.idoszak_azonosito
                    select new fokonyvitorzsertek()

                    {
                        // Summary accounts (f00 "N") are marked with the text "SZÁMLASZINT", and
                        // later steps test for exactly this text. Changing it here means changing
                        // it at every comparison.
                        f00 = (a.f00 == "N") ? "SZÁMLASZINT" : string.Empty, //ez csak a felt? miatt kell (nem könyvelhető, gyűjtő számla)
                        f02 = par.idegen ? a.idegen : a.f02,
                        fksz = a.f01,
                        egyenleg = a.egyenleg ?? (short)0,
                        tart = 0,
                        kov = 0,
                    }).ToList();

                // szűrés
                // új 2017-07-09 paraméter szerinti kezdődő filterezés beépítése:
                lista = lista
                    .Where(a => string.IsNullOrWhiteSpace(par.fokonyv_kezdo)
                                || par.fokonyv_kezdo == "zzzzzz" // ez a tipikus alapérték nem használjuk 
                                || a.fksz.StartsWith(par.fokonyv_kezdo, StringComparison.Ordinal))
                    .ToList();
                // a képernyő számlaszám tartománya (fokonyviszamtol - fokonyviszamig), amit a fejléc is kiír
                lista = lista
                    .Where(a => (string.IsNullOrEmpty(par.fokonyviszamtol) || string.CompareOrdinal(a.fksz, par.fokonyviszamtol) >= 0)
                                && (string.IsNullOrEmpty(par.fokonyviszamig) || string.CompareOrdinal(a.fksz, par.fokonyviszamig) <= 0))
                    .ToList();
                // Range bounds are ordinal and inclusive, and a longer string sorts after its
                // prefix. For example, with fokonyviszamig "39", account "391" is excluded because
                // "391" compares greater than "39".
                foreach (var item in lista)
                {
                    // A summary account sums every list1 row whose number starts with its own
                    // number. The compare covers at most item.fksz.Length characters from each
                    // string, so for item "31", rows "311" and "3120" match, and row "3" does not
                    // ("3" vs "31").
                    if (item.f00 == "SZÁMLASZINT")
                    {
                        // The filter runs over the whole of list1 once for tart and again for kov,
                        // so the cost grows with accounts × rows.
                        item.tart =
                            list1.FindAll(x =>
                                string.Compare(x.fksz, 0, item.fksz, 0, item.fksz.Length, StringComparison.Ordinal) == 0)
                                .Sum(a => a.tart);
                        item.kov =
                            list1.FindAll(x =>
                                string.Compare(x.fksz, 0, item.fksz, 0, item.fksz.Length, StringComparison.Ordinal) == 0)
                                .Sum(a => a.kov);
                    }
                    else
                    {
                        // A posting account takes only the rows with exactly its own number, and
                        // several such rows are added together.
                        item.tart =
                            list1.FindAll(x =>
                                string.Compare(x.fksz, item.fksz, StringComparison.Ordinal) == 0)
                                .Sum(a => a.tart);
                        item.kov =
                            list1.FindAll(x =>
                                string.Compare(x.fksz, item.fksz, StringComparison.Ordinal) == 0)
                                .Sum(a => a.kov);
                    }
                    // egyenleg 1 marks a debit-side account. With tart 500 and kov 200, egy is 300
                    // when egyenleg is 1 and -300 otherwise.
                    item.egy = item.egyenleg == 1 ? item.tart - item.kov : item.kov - item.tart;
                }
                // With nemnulla set, rows whose tartegyenleg and kovegyenleg are both zero or
                // negative are dropped.
                if (par.nemnulla)
                    lista = lista.Where(x => x.tartegyenleg > 0 || x.kovegyenleg > 0).ToList();

                result = lista;
            }
            return result;
        }


        #region reports

        /// <summary>
        /// Writes the extract to PDF when output is 0 and to CSV when output is 1, setting
        /// par.pdffilename to the produced file name. It returns false when the user cancels or
        /// when any exception is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool reszletesfokonyvikivonatlista(ref Listaparams parx)
        {
            try
            {
                // bbreak is set inside the worker delegate on cancellation and turns the return
                // value to false.
                bool bbreak = false;
                Listaparams par = parx;

                // This context serves the PDF header fill and the monthly-row query.
                kontirdataEntities em1 = new kontirdataEntities(ConnString);

                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool ret = true;

                // szoveg is the period text passed to the PDF header.
                string szoveg = GetIdoszakParam(parx.idoszak_azonosito);

                // The PDF object is created for both outputs, but it is only configured, drawn and
                // saved when output is 0.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(em1, ref PDFReport, par, szoveg);
                    par.pdffilename = PDFReport.fname;

                    int betusize = 0;

                    // Landscape (0) uses font size 8, and any other value uses 9.
                    if (par.pdfoldaltip == 0) //0=fekvő(bekezdés a nagyoknak) 1=álló
                        betusize = 8;
                    else betusize = 9;

                    // Every row below is drawn with TablazatSorRajzol(1, ...), so the settings on
                    // index 1 apply to all of them.
                    PDFReport.r[1].fontsize = betusize;
                    PDFReport.r[1].fejfontstyle = 2; // Arial félkövér
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;

                    // Seven columns. Indices 0–6 of fejlecadat, szelesseg, igazitas and every adat
                    // row must stay in step with this count.
                    var oszlopokszama = 7;
                    PDFReport.r[1].oszlopokszama = (byte) oszlopokszama;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    // mezott fejlécek
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].fejlecadat[1] = "Főkönyvi szám";
                    PDFReport.r[1].fejlecadat[2] = "Roviditett";
                    PDFReport.r[1].fejlecadat[3] = "Tartozik-Debit";
                    PDFReport.r[1].fejlecadat[4] = "Követe-Credit";
                    PDFReport.r[1].fejlecadat[5] = "Tartozik Egyenleg-Debit";
                    PDFReport.r[1].fejlecadat[6] = "Kovet. Egyenleg-Credit";


                    // The widths add up to 2+10+32+4×14 = 100, which matches tablaszelesseg 100.
                    PDFReport.r[1].szelesseg[0] = 2;
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].szelesseg[2] = 32;
                    PDFReport.r[1].szelesseg[3] = 14;
                    PDFReport.r[1].szelesseg[4] = 14;
                    PDFReport.r[1].szelesseg[5] = 14;
                    PDFReport.r[1].szelesseg[6] = 14;

                    // Only the four amount columns (3–6) are right-aligned.
                    PDFReport.r[1].igazitas[3] = 2; // 2 = jobbra
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                } // if output=0

                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    // For CSV output the CSV file name is returned through pdffilename.
                    par.pdffilename = csv.filename;
                    // CSV cells are numbered 1–7 while PDF columns are 0–6. The last call does not
                    // increment, so cellindex ends at 7.
                    short cellindex = 1;
                    csv.Cellamodi(cellindex++, "", csvCellState.texString);
                    csv.Cellamodi(cellindex++, "Főkönyvi szám", csvCellState.texString);
                    csv.Cellamodi(cellindex++, "Roviditett", csvCellState.texString);
                    csv.Cellamodi(cellindex++, "Tartozik-Debit", csvCellState.texString);
                    csv.Cellamodi(cellindex++, "Követe-Credit", csvCellState.texString);
                    csv.Cellamodi(cellindex++, "Tartozik Egyenleg-Debit", csvCellState.texString);
                    csv.Cellamodi(cellindex, "Kovet. Egyenleg-Credit", csvCellState.texString);
                    // Writes the header as the first CSV line.
                    csv.Write(true);
                }

                // b1 is passed to every TablazatSorRajzol call. In PDF mode it turns false on the
                // first item, so it is still true only for the closing rows of an empty list.
                bool b1 = true;
                var lista = Reszletesfokonyvikivonathozlista(par);
                List<fokonyvitorzsertek> hosorok = null; // a havi bontás sorai (mint kontirdataprovider.Hatterlistak.cs)
                // Monthly rows are loaded only for the detailed report. hosorok stays null
                // otherwise and is read only under par.reszletes.
                if (par.reszletes) hosorok = GettAllFokonyvitorzsertekHavibontasban(em1, par.idoszak_azonosito);

                ObservableCollection<fokonyvitorzsertek> observable = new ObservableCollection<fokonyvitorzsertek>(lista);

                int jx = observable.Count();

                // There are four running totals. szamlakszerint covers the current first-digit
                // group and is reset at each group change. ossz covers everything, egynegy covers
                // accounts starting "0"–"4", and otkilenc covers accounts starting "5" and up.
                fokonyvitorzsertek szamlakszerint = new fokonyvitorzsertek();
                fokonyvitorzsertek egynegy = new fokonyvitorzsertek();
                fokonyvitorzsertek otkilenc = new fokonyvitorzsertek();
                fokonyvitorzsertek ossz = new fokonyvitorzsertek();
                ossz.tart = 0;
                szamlakszerint.tart = 0;
                egynegy.tart = 0;
                otkilenc.tart = 0;

                ossz.kov = 0;
                szamlakszerint.kov = 0;
                egynegy.kov = 0;
                otkilenc.kov = 0;

                // szosz holds the first character of the current group's account numbers, starting
                // from the first row. It is empty when there are no rows.
                string szosz = (jx > 0) ? observable.First().fksz.Substring(0, 1) : string.Empty;

                // The row loop runs in the progress dialog's worker delegate. It writes into the
                // PDF/CSV objects and accumulators captured from this method, and the code after
                // Execute reads them.
                ProgressDialog.ProgressDialogResult result2 = ProgressDialog.ProgressDialog.Execute(
                    Application.Current.MainWindow,
                    "",
                    delegate(BackgroundWorker worker, DoWorkEventArgs eargs)
                    {
                        foreach (fokonyvitorzsertek item in observable)
                        {
                            worker.ReportProgress(jx, "Tétel: 1");
                            // On cancellation the loop stops, but the subtotal and totals after
                            // Execute are still written from what was accumulated so far.
                            if (worker.CancellationPending)
                            {
                                bbreak = true;
                                break;
                            }
                            if (par.output == 0)
                                if (b1)
                                {
                                    b1 = false;
                                }

                            // When the first character changes, the previous group's subtotal is
                            // written before the current row. For example, the first "2…" account
                            // triggers "1 fgysz. összesen". In CSV mode no subtotal line is
                            // written and only the reset happens.
                            if (item.fksz.Substring(0, 1) != szosz)
                            {
                                if (par.output == 0)
                                {
                                    PDFReport.Vonalrajzol(0, 100);
                                    PDFReport.r[1].fontstyle = 2;
                                    PDFReport.r[1].adat[0] = string.Empty;
                                    PDFReport.r[1].adat[1] = string.Empty;
                                    PDFReport.r[1].adat[2] = szosz + " fgysz. összesen";
                                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, szamlakszerint.tart);
                                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, szamlakszerint.kov);
                                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, szamlakszerint.tartegyenleg);
                                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, szamlakszerint.kovegyenleg);
                                    PDFReport.TablazatSorRajzol(1, b1);
                                    PDFReport.Soremeles(2);
                                }

                                // Only tart and kov are reset, because the subtotal row reads its
                                // balances from these.
                                szamlakszerint.tart = 0;
                                szamlakszerint.kov = 0;

                                szosz = item.fksz.Substring(0, 1);
                            }

                            // In the detailed report an account's monthly rows come before its own
                            // row. The whole hosorok list is scanned for every account, and a
                            // monthly row is written when its fksz matches exactly and Honapbanvan
                            // accepts it.
                            if (par.reszletes) // tétlet soros bontás

                            {
                                if (par.output == 0)
                                {
                                    foreach (var hor in hosorok)
                                    {
                                        if (Convert.ToString(item.fksz) == hor.fksz && Honapbanvan(par, hor))
                                        {
                                            PDFReport.r[1].fontstyle = 1;
                                            PDFReport.r[1].adat[0] = string.Empty;
                                            PDFReport.r[1].adat[1] = hor.honev;
                                            PDFReport.r[1].adat[2] = string.Empty;
                                            PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, hor.tart);
                                            PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, hor.kov);
                                            PDFReport.r[1].adat[5] = string.Empty;
                                            PDFReport.r[1].adat[6] = string.Empty;
                                            PDFReport.TablazatSorRajzol(1, b1);
                                            PDFReport.Soremeles(2);
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (var hor in hosorok)
                                    {
                                        if (Convert.ToString(item.fksz) == hor.fksz && Honapbanvan(par, hor))
                                        {

                                            csv.Cellamodi(1, string.Empty);
                                            csv.Cellamodi(2, hor.honev);
                                            csv.Cellamodi(3, string.Empty,
                                                csvCellState.texString);
                                            csv.Cellamodi(4, string.Format(prgvar.numformat, hor.tart));
                                            csv.Cellamodi(5, string.Format(prgvar.numformat, hor.kov));
                                            csv.Cellamodi(6, string.Empty);
                                            csv.Cellamodi(7, string.Empty);
                                            csv.Write(true);
                                        }
                                    }
                                }
                            }

                            // Writes the account row itself, for summary and posting accounts
                            // alike.
                            if (par.output == 0)
                            {
                                PDFReport.r[1].fontstyle = 1;
                                PDFReport.r[1].adat[0] = string.Empty;
                                PDFReport.r[1].adat[1] = item.fksz;
                                PDFReport.r[1].adat[2] = item.f02;

                                PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, item.tart);
                                PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, item.kov);
                                PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, item.tartegyenleg);
                                PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, item.kovegyenleg);

                                PDFReport.TablazatSorRajzol(1, b1);
                            }
                            else
                            {
                                csv.Cellamodi(1, string.Empty);
                                csv.Cellamodi(2, item.fksz);
                                csv.Cellamodi(3, item.f02, csvCellState.texString);

                                csv.Cellamodi(4, string.Format(prgvar.numformat, item.tart));
                                csv.Cellamodi(5, string.Format(prgvar.numformat, item.kov));
                                csv.Cellamodi(6, string.Format(prgvar.numformat, item.tartegyenleg));
                                csv.Cellamodi(7, string.Format(prgvar.numformat, item.kovegyenleg));

                                csv.Write(true);
                            }

                            // Summary rows are left out of the totals because their tart and kov
                            // are already the sums of the posting accounts under them, so adding
                            // both would count the same amounts twice.
                            if (item.f00 != "SZÁMLASZINT")
                            {
                                szamlakszerint.tart += item.tart;
                                szamlakszerint.kov += item.kov;
                                ossz.tart += item.tart;
                                ossz.kov += item.kov;
                                // By this point szosz has been updated to the current item's first
                                // character. Ordinal "0"–"4" sorts before "5" and goes to egynegy,
                                // and "5" and above goes to otkilenc.
                                if (string.CompareOrdinal(szosz, "5") < 0)
                                {
                                    egynegy.tart += item.tart;
                                    egynegy.kov += item.kov;
                                }
                                else
                                {
                                    otkilenc.tart += item.tart;
                                    otkilenc.kov += item.kov;
                                }
                            }
                        }
                    },
                    new ProgressDialog.ProgressDialogSettings(true, true, false));


                // After the loop the last group's subtotal is still pending, because subtotals are
                // written only on a group change. It is written here, followed by the grand total
                // and the two class totals.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[0] = string.Empty;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = szosz + " fgysz. összesen";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, szamlakszerint.tart);
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, szamlakszerint.kov);
                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, szamlakszerint.tartegyenleg);
                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, szamlakszerint.kovegyenleg);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Soremeles(2);

                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[0] = string.Empty;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = "Összesen:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, ossz.tart);
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, ossz.kov);
                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, ossz.tartegyenleg);
                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, ossz.kovegyenleg);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Soremeles(2);

                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[0] = string.Empty;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = "Előző ügyviteli év záró tételei:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, egynegy.tart);
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, egynegy.kov);
                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, egynegy.tartegyenleg);
                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, egynegy.kovegyenleg);
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Soremeles(2);

                    PDFReport.r[1].fontstyle = 2;

                    PDFReport.r[1].adat[0] = string.Empty;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = "Mérleg nyitó tételei:";
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, otkilenc.tart);
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, otkilenc.kov);
                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, otkilenc.tartegyenleg);
                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, otkilenc.kovegyenleg);
                    PDFReport.TablazatSorRajzol(1, b1);

                    // The report must be finalized before pdfSave. pdfdata is a one-byte buffer
                    // passed by reference, and fname is read again after saving.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfdata = new byte[1];
                    PDFReport.pdfSave(ref pdfdata);
                    par.pdffilename = PDFReport.fname;
                }

                if (par.output == 1)
                {
                    // The CSV is saved only after all rows, including monthly rows, have been
                    // written.
                    csv.Save();
                }


                return ret && !bbreak;
            }
            catch (Exception e)
            {
                // Any exception, from the query, the PDF or the CSV, ends up as false with no
                // further information.
                return false;
            }
        }

        // a havi bontás sora a választott dátumok hónapjaiba esik (a nyitás 0. és a zárás 13. hónapja mindig), mint EredmenyListazas
        private static bool Honapbanvan(Listaparams par, fokonyvitorzsertek hor)
        {
            // Other months are compared as year×100+month keys against evhonap, inclusive at both
            // ends. From month 3 to month 5 of year Y, the keys run from Y×100+3 to Y×100+5, so a
            // row keyed Y×100+4 passes and Y×100+6 does not.
            return hor.honap < 1 || hor.honap > 12
                || (par.datumtol.Year * 100 + par.datumtol.Month <= hor.evhonap && hor.evhonap <= par.datumig.Year * 100 + par.datumig.Month);
        }

        #endregion reports
    }
}
