/*
 * Reads, writes and lists akkpb records keyed by period (idoszak_azonosito), type (tipus) and
 * akkpbid, and reads kkamat records. The read-only queries open their own kontirdataEntities from
 * ConnString. AkkpbMuv edits and saves through the shared wkdc context, which EgyAkkadatKiolvas
 * also falls back on when no context is passed. Akkpblista builds PDF or CSV column headers and
 * loads the rows with the raw SQL from AkkpbListasqlosszeallit. It then hands the rows to a local
 * worker, run under a progress dialog, that writes one output row per record before the file is
 * finalised and saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using System.Data.Entity;
using kontirdotnet.ProgressDialog;
using Point = System.Windows.Point;
using KifejezesKiertekeloLib;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns the records of period iid whose tipus equals tipus or tipus2, ordered by
        /// akkpbid. With the default tipus2 of -1, the second test only matches rows stored with
        /// tipus -1, so normally a single type comes back. ToList runs the query before returning,
        /// so the caller gets a materialised list rather than a deferred query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<akkpb> GetAllAkk(short iid, short tipus, short tipus2 = -1)
        {

            // A fresh context built from ConnString, not the shared wkdc, so the returned entities
            // are not tracked by the context that AkkpbMuv saves through.
            kontirdataEntities context = new kontirdataEntities(this.ConnString);
            var query =
                from bf in context.akkpb
                where bf.idoszak_azonosito == iid && (bf.tipus == tipus || bf.tipus == tipus2)
                orderby bf.akkpbid
                select bf;

            return query.ToList();
        }

        /// <summary>
        /// Looks up one record by its full key of period, type and akkpbid. It returns null when
        /// none matches and the first one if several match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public akkpb EgyAkkadatKiolvas(kontirdataEntities _wkdc, int iid, short tipus, string akkpbid)
        {
            // A null _wkdc falls back to the shared wkdc. Akkpblista passes its own context, so
            // its lookups read from the same context that loaded the listing.
            var context = _wkdc ?? wkdc;
            var query =
                from bf in context.akkpb
                where bf.idoszak_azonosito == iid
                    && bf.tipus == tipus
                    && bf.akkpbid == akkpbid
                select bf;
            return query.FirstOrDefault();
        }

        /// <summary>
        /// Inserts, updates or deletes one record through wkdc according to newormodi: 0 adds adat,
        /// 1 copies its editable fields onto the stored rows with the same key, and 2 removes those
        /// rows. Any other value changes nothing but still saves. Returns true after SaveChanges
        /// succeeds and false when any step throws, and the exception itself does not reach the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AkkpbMuv(akkpb adat, short newormodi)
        {
            try
            {
                // Empty strings in these six text fields are turned into null before any mode
                // runs, so an inserted or updated record stores null rather than an empty string;
                // for example, an akkfksz of "" is saved as null.
                adat.akkpbmegj =
                    string.IsNullOrEmpty(adat.akkpbmegj) ? null : adat.akkpbmegj;
                adat.akkpbmegnevezes =
                    string.IsNullOrEmpty(adat.akkpbmegnevezes) ? null : adat.akkpbmegnevezes;
                adat.akkfksz =
                    string.IsNullOrEmpty(adat.akkfksz) ? null : adat.akkfksz;
                adat.akkpbafa =
                    string.IsNullOrEmpty(adat.akkpbafa) ? null : adat.akkpbafa;
                adat.akkpbell =
                    string.IsNullOrEmpty(adat.akkpbell) ? null : adat.akkpbell;
                adat.gyujto_kod =
                    string.IsNullOrEmpty(adat.gyujto_kod) ? null : adat.gyujto_kod;
                if (newormodi == 0)
                {
                    // Add only marks adat for insertion; nothing reaches the database until
                    // SaveChanges below.
                    this.wkdc.akkpb.Add(adat);
                }

                if (newormodi == 1)
                {
                    // The key fields idoszak_azonosito, tipus and akkpbid only select the rows and
                    // are not themselves changed, so a key cannot be edited through this mode. If
                    // no row matches, the loop does nothing and the method still returns true.
                    var query = from fa in this.wkdc.akkpb
                                where
                                    fa.idoszak_azonosito == adat.idoszak_azonosito &&
                                    fa.tipus == adat.tipus &&
                                    fa.akkpbid == adat.akkpbid
                                select fa;
                    foreach (var item in query)
                    {
                        item.akkfksz = adat.akkfksz;
                        item.akkpbafa = adat.akkpbafa;
                        item.akkpbell = adat.akkpbell;
                        item.akkpbkjell = adat.akkpbkjell;
                        item.akkpbmegj = adat.akkpbmegj;
                        item.akkpbmegnevezes = adat.akkpbmegnevezes;
                        item.gyujto_kod = adat.gyujto_kod;
                    }
                };
                if (newormodi == 2)
                {
                    // Uses the same key match as the update branch, and every matching row is
                    // marked for removal.
                    var query =
                        from fa in this.wkdc.akkpb
                        where
                            fa.idoszak_azonosito == adat.idoszak_azonosito &&
                            fa.tipus == adat.tipus &&
                            fa.akkpbid == adat.akkpbid
                        select fa;
                    foreach (var item in query)
                    {
                        this.wkdc.akkpb.Remove(item);
                    }
                };
                // Saves every pending change in wkdc, not only the one made here, because that
                // context is shared across calls.
                this.wkdc.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Akkpblista
        /// <summary>
        /// Returns the fixed SQL for the listing. {0} and {1} are positional placeholders that
        /// SqlQuery fills from its argument array, so they must stay in step with the order tipus,
        /// idoszak_azonosito used in Akkpblista.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string AkkpbListasqlosszeallit(Listaparams par)
        {
            string result = string.Empty;
            result = @"select fa.*
                             from akkpb fa 
                         where fa.idoszak_azonosito = {1} and fa.tipus = {0}
                        order by  fa.akkpbid ";
            return result;
        }

        /// <summary>
        /// Produces the akkpb listing for par.tipus and par.idoszak_azonosito as a PDF (output 0)
        /// or a CSV file (output 1), and stores the file name in pdffilename. Headers are prepared
        /// first, the local crt worker writes the rows under a progress dialog, and the file is
        /// then finalised. Returns false when the user cancels or an exception is caught, and true
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Akkpblista(ref Listaparams parx)
        {
            try
            {
                var par = parx;
                // crt sets this on cancellation, and it is read at the end to turn the result into
                // false. Because it is a captured local, the worker's change is visible here.
                bool bbreak = false;
                kontirdataEntities context = new kontirdataEntities(ConnString);
                var uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool result = true;
                // Period parameters, used only to fill the PDF page headers.
                var p = GetIdoszakParam((int)parx.idoszak_azonosito);

                var PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                // PDF setup: page headers first, then the column layout of report section 1, which
                // the row writer relies on.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(
                        context,
                        ref PDFReport,
                        par,
                        p);

                    par.pdffilename = PDFReport.fname;
                    int fontsize = 0;
                    // Page type 0 uses font size 8 and every other page type uses 9.
                    if (par.pdfoldaltip == 0)
                    {
                        fontsize = 8;
                    }
                    else
                    {
                        fontsize = 9;
                    }

                    PDFReport.r[1].fontsize = fontsize;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].balmargo = 0;
                    // Each pair of types shares a column layout, and the widths in each layout add
                    // up to 100, the tablaszelesseg set below. The sums are 15+5+15+15+20+25+5 for
                    // types 0 and 1, 15+15+5+15+15+30+5 for types 2 and 3, and 15+15+15+20+30+5
                    // for types 4 and 5. Changing one width means changing another to keep that
                    // total. A tipus outside 0 to 5 leaves the column settings as they were.
                    switch (par.tipus)
                    {
                        case 0:
                        case 1:
                            PDFReport.r[1].oszlopokszama = 7;
                            PDFReport.r[1].fejlecadat[0] = "Analitika kód";
                            PDFReport.r[1].szelesseg[0] = 15;
                            PDFReport.r[1].fejlecadat[1] = "Tétel szám";
                            PDFReport.r[1].szelesseg[1] = 5;
                            PDFReport.r[1].fejlecadat[2] = "Főtev. kód";
                            PDFReport.r[1].szelesseg[2] = 15;
                            PDFReport.r[1].fejlecadat[3] = "Tevékenység kód";
                            PDFReport.r[1].szelesseg[3] = 15;
                            PDFReport.r[1].fejlecadat[4] = "Főkönyvi szám";
                            PDFReport.r[1].szelesseg[4] = 20;
                            PDFReport.r[1].fejlecadat[5] = "Megnevezés";
                            PDFReport.r[1].szelesseg[5] = 25;
                            PDFReport.r[1].fejlecadat[6] = "Idő";
                            PDFReport.r[1].szelesseg[6] = 5;

                            break;
                        case 2:
                        case 3:
                            PDFReport.r[1].oszlopokszama = 7;
                            PDFReport.r[1].fejlecadat[0] = "Analitika kód";
                            PDFReport.r[1].szelesseg[0] = 15;
                            PDFReport.r[1].fejlecadat[1] = "Gyűjtő kód";
                            PDFReport.r[1].szelesseg[1] = 15;
                            PDFReport.r[1].fejlecadat[2] = "Főtev. kód";
                            PDFReport.r[1].szelesseg[2] = 5;
                            PDFReport.r[1].fejlecadat[3] = "Tevékenység kód";
                            PDFReport.r[1].szelesseg[3] = 15;
                            PDFReport.r[1].fejlecadat[4] = "Főkönyvi szám";
                            PDFReport.r[1].szelesseg[4] = 15;
                            PDFReport.r[1].fejlecadat[5] = "Megnevezés";
                            PDFReport.r[1].szelesseg[5] = 30;
                            PDFReport.r[1].fejlecadat[6] = "Idő";
                            PDFReport.r[1].szelesseg[6] = 5;

                            break;
                        case 4:
                        case 5:
                            PDFReport.r[1].oszlopokszama = 5;
                            PDFReport.r[1].fejlecadat[0] = "Analitika kód";
                            PDFReport.r[1].szelesseg[0] = 15;
                            PDFReport.r[1].fejlecadat[1] = "Gyűjtő kód";
                            PDFReport.r[1].szelesseg[1] = 15;
                            PDFReport.r[1].fejlecadat[2] = "Főtev. kód";
                            PDFReport.r[1].szelesseg[2] = 15;
                            PDFReport.r[1].fejlecadat[3] = "Főkönyvi szám";
                            PDFReport.r[1].szelesseg[3] = 20;
                            PDFReport.r[1].fejlecadat[4] = "Megnevezés";
                            PDFReport.r[1].szelesseg[4] = 30;
                            PDFReport.r[1].fejlecadat[5] = "Idő";
                            PDFReport.r[1].szelesseg[5] = 5;
                            break;

                    }

                    PDFReport.r[1].tablaszelesseg = 100;
                }

                // The CSV writer is created for every output mode because crt refers to it, but it
                // only receives data when output is 1.
                var csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    // CSV header cells are numbered from 1, while PDF row cells in crt start at
                    // index 0.
                    short i = 1;
                    switch (par.tipus)
                    {
                        case 0:
                        case 1:
                            csv.Cellamodi(i++, "Analitika kód");
                            csv.Cellamodi(i++, "Tétel szám");
                            csv.Cellamodi(i++, "Főtev. kód");
                            csv.Cellamodi(i++, "Tevékenység kód");
                            csv.Cellamodi(i++, "Főkönyvi szám");
                            csv.Cellamodi(i++, "Megnevezés");
                            csv.Cellamodi(i++, "Idő");
                            break;
                        case 2:
                        case 3:
                            csv.Cellamodi(i++, "Analitika kód");
                            csv.Cellamodi(i++, "Gyűjtő kód");
                            csv.Cellamodi(i++, "Főtev. kód");
                            csv.Cellamodi(i++, "Tétel szám");
                            csv.Cellamodi(i++, "Tevékenység kód");
                            csv.Cellamodi(i++, "Főkönyvi szám");
                            csv.Cellamodi(i++, "Idő");
                            break;
                        case 4:
                        case 5:
                            csv.Cellamodi(i++, "Analitika kód");
                            csv.Cellamodi(i++, "Gyűjtő kód");
                            csv.Cellamodi(i++, "Idő");
                            csv.Cellamodi(i++, "Főkönyvi szám");
                            csv.Cellamodi(i++, "Megnevezés");
                            break;
                    }

                    csv.Write(true);
                }


                string fullSqlQuery = AkkpbListasqlosszeallit(par);

                var b1 = true;
                // All rows are loaded at once. The argument order, tipus then idoszak_azonosito,
                // fills placeholders {0} and {1} of the SQL. The collection then serves as a queue
                // that crt empties from the front.
                var observable = new ObservableCollection<akkpb>(context.Database.SqlQuery<akkpb>(fullSqlQuery, new object[]
                {
                    par.tipus,
                    par.idoszak_azonosito
                }));

                // Total row count, kept fixed for the progress calculation while the collection
                // shrinks.
                int jx = observable.Count();
                ;

                // crt is handed to the dialog and receives a BackgroundWorker, with the main
                // window as owner. The finalisation below reads the state that crt leaves in
                // PDFReport, csv and bbreak.
                var res = ProgressDialog.ProgressDialog.Execute(
                    System.Windows.Application.Current.MainWindow,
                    "Átadás könyvelésbe...",
                    crt,
                    new ProgressDialogSettings(true, true, false));

                if (par.output == 0)
                {
                    // Closes the PDF with a final line, finalises it and saves it. After that,
                    // fname holds the file name passed back through pdffilename.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    var utvonal = new byte[1];
                    {
                        PDFReport.pdfSave(ref utvonal);
                    }
                    ;
                    par.pdffilename = PDFReport.fname;
                }

                if (par.output == 1)
                {
                    // Saves the CSV rows that crt wrote.
                    csv.Save();
                }



                // result is never set to false, so the return value here depends only on
                // cancellation.
                return result && bbreak == false;

                #region Local methods
                // Worker body: it takes rows off the front of observable one at a time until the
                // collection is empty or cancellation is requested, and writes each as a PDF or
                // CSV row. It captures the locals of Akkpblista, so b1, bbreak and both writers
                // are shared with the enclosing method.
                void crt(BackgroundWorker bw, DoWorkEventArgs ea)
                {
                    bw.WorkerSupportsCancellation = true;
                    var errorList = new List<kkhiba>();
                    var currentProgress = 0;
                    akkpb sor;

                    while (b1)
                    {
                        // On cancellation the loop ends at once and the remaining rows are not
                        // written. bbreak makes Akkpblista return false, yet the code after the
                        // dialog still finalises and saves the partial file.
                        if ((bw.CancellationPending == true))
                        {
                            ea.Cancel = true;
                            bbreak = true;
                            break;
                        }
                        else
                        {
                            if (observable.Count > 0)
                            {
                                // Reading First and then calling RemoveAt(0) drains the queue, so
                                // the loop ends through the else branch, which sets b1 to false.
                                sor = observable.First();
                                observable.RemoveAt(0);
                                currentProgress++;
                                var TMI = jx - currentProgress;
                                // Percentage done: with jx = 12 and the third row,
                                // Decimal.Divide(3, 12) is 0.25, which gives 25. jx is at least 1
                                // here because a row was just taken, so the division is never by
                                // zero.
                                int ratio = Convert.ToInt32(Decimal.Divide(currentProgress, jx) * 100);
                                // The row is read again by its key through the listing's own
                                // context, and that copy supplies the cell values.
                                var akt = EgyAkkadatKiolvas(context, (int)par.idoszak_azonosito, (short)par.tipus, sor.akkpbid);

                                if (par.output == 0)
                                {
                                    // PDF cells are filled by position from 0 in the same field
                                    // order for every type. Types 4 and 5 write only the first
                                    // five fields.
                                    var j = 0;
                                    switch (par.tipus)
                                    {

                                        case 0:
                                        case 1:
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbid);
                                            PDFReport.Celloszlopmodi(j++, akt.akkfksz);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbafa);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbell);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbkjell);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbmegnevezes);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbmegj);
                                            break;
                                        case 2:
                                        case 3:
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbid);
                                            PDFReport.Celloszlopmodi(j++, akt.akkfksz);

                                            PDFReport.Celloszlopmodi(j++, akt.akkpbafa);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbell);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbkjell);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbmegnevezes);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbmegj);
                                            break;
                                        case 4:
                                        case 5:
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbid);
                                            PDFReport.Celloszlopmodi(j++, akt.akkfksz);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbafa);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbell);
                                            PDFReport.Celloszlopmodi(j++, akt.akkpbkjell);
                                            break;

                                    }
                                    // Writes the filled cells as one table row.
                                    PDFReport.Kiir(false);
                                    // When the rows on the page reach maxsordb - 1, the table is
                                    // closed with a line, a new page is started and the header row
                                    // is written again with Kiir(false, 3).
                                    if (PDFReport.oldalonkent >= PDFReport.r[1].maxsordb - 1)
                                    {
                                        PDFReport.Vonalrajzol();
                                        PDFReport.Ujoldal();
                                        var soradat = new string[30];
                                        soradat[0] = PDFReport.r[1].fejlecadat[0];
                                        soradat[1] = PDFReport.r[1].fejlecadat[1];
                                        soradat[2] = PDFReport.r[1].fejlecadat[2];
                                        soradat[3] = PDFReport.r[1].fejlecadat[3];
                                        soradat[4] = PDFReport.r[1].fejlecadat[4];
                                        soradat[5] = PDFReport.r[1].fejlecadat[5];
                                        soradat[6] = PDFReport.r[1].fejlecadat[6];

                                        PDFReport.Kiir(false, 3);
                                        soradat[0] = "";
                                        soradat[1] = "";
                                        soradat[2] = "";
                                        soradat[3] = "";
                                        soradat[4] = "";
                                        soradat[5] = "";
                                        soradat[6] = "";
                                    };
                                }

                                if (par.output == 1)
                                {
                                    switch (par.tipus)
                                    {
                                        case 0:
                                        case 1:
                                            // CSV cells are placed at csv.Oszlop in field order,
                                            // and Write below ends the row.
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbid);
                                            csv.Cellamodi(csv.Oszlop, akt.akkfksz);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbafa);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbell);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbkjell);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbmegnevezes);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbmegj);
                                            break;
                                        case 2:
                                        case 3:
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbid);
                                            csv.Cellamodi(csv.Oszlop, akt.akkfksz);

                                            csv.Cellamodi(csv.Oszlop, akt.akkpbafa);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbell);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbkjell);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbmegnevezes);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbmegj);
                                            break;
                                        case 4:
                                        case 5:
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbid);
                                            csv.Cellamodi(csv.Oszlop, akt.akkfksz);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbafa);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbell);
                                            csv.Cellamodi(csv.Oszlop, akt.akkpbkjell);
                                            break;

                                    }
                                    csv.Write();

                                }

                            }
                            else
                            {
                                // The queue is empty: ending the loop lets the worker finish so
                                // that Akkpblista can go on to save the file.
                                b1 = false;
                            }

                        }

                    }
                }
                #endregion

            }
            catch (Exception e)
            {
                // Any exception raised in this method becomes false, and the caller gets no detail
                // of the failure.
                return false;
            }
        }

        #endregion
        #region Kisker_Kontajanlat
        /// <summary>
        /// Returns all kkamat rows sorted by ervkezd, latest first. The using block disposes the
        /// context after ToList has run the query, so the returned entities are no longer attached
        /// to a context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kkamat> GetAllKkamat()
        {
            using (kontirdataEntities context = new kontirdataEntities(ConnString))
            {
                var query =
                    from ka in context.kkamat
                    orderby ka.ervkezd descending
                    select ka;
                return query.ToList();
            }
        }
        #endregion        
    }
}
