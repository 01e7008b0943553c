/*
 * Builds the VAT analysis list either as a PDF table or as a CSV file. afaanallista runs the SQL
 * text from afaanalListasqlosszeallit with the vev, date1 and date2 parameters. For PDF it groups
 * the rows by fizmod or konyvtip, draws one summed row per group into table r[1], and for detailed
 * lists calls afaanallistareszletes to draw each group's rows into table r[2]. It then adds a
 * grand total and optional extra sections. For CSV it writes one line per query row.
 * GetCeginfoAfaaanalsorok reuses the same query to return one row per kkod and partner name pair,
 * and vsafaanallistasqlosszeallit builds a separate partner-ordered SQL text.
 */
using System;
using System.Collections.ObjectModel;

using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

using System.Windows.Markup;
using Microsoft.Win32;
using System.Data.SqlTypes;
using System.Runtime.ExceptionServices;
using KifejezesKiertekeloLib;
using System.Runtime.CompilerServices;

using static kontirdotnet.strproc;



namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Draws the rows that belong to one group (aktsor) into detail table r[2], matching on
        /// fizmod when teteltipus is 0 or on konyvtip when it is 1. Each row can take two printed
        /// lines. Table r[2] is configured only on the first call, when oszlopokszama is still 0.
        /// Later calls reuse that layout and overwrite only the adat cells, so every call for the
        /// same report must use the same column setup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void afaanallistareszletes(TPDFReport PDFReport, ObservableCollection<afaanalclass> observable, Listaparams par, afaanalclass aktsor)
        {

            List<afaanalclass> alsorok = new List<afaanalclass>();
            
            // Any other teteltipus leaves the list empty, so nothing is drawn for the group.
            if (par.teteltipus == 0) alsorok = observable.Where(a => a.fizmod == aktsor.fizmod).ToList();
            if (par.teteltipus == 1) alsorok = observable.Where(a => a.konyvtip == aktsor.konyvtip).ToList();

            if(PDFReport.r[2].oszlopokszama == 0)
            {
                                PDFReport.r[2].fejfontsize = 8;
                PDFReport.r[2].fontsize = 8;
                PDFReport.r[2].fejfontstyle = 0;
                PDFReport.r[2].fontstyle = 0;

                PDFReport.r[2].balmargo = 0;
                PDFReport.r[2].tablaszelesseg = 100;
                // The nine widths add up to the table width: 2+8+18+28+2+12+6+12+12 = 100.
                PDFReport.r[2].oszlopokszama = 9;

		        PDFReport.r[2].fejlecadat[0] = "";
		        PDFReport.r[2].szelesseg[0] = 2;

		        PDFReport.r[2].fejlecadat[1] = "Dátum";
		        PDFReport.r[2].szelesseg[1] = 8;

		        PDFReport.r[2].fejlecadat[2] = "Azonosító";
		        PDFReport.r[2].szelesseg[2] = 18;

		        PDFReport.r[2].fejlecadat[3] = "Partner";
		        PDFReport.r[2].szelesseg[3] = 28;

		        PDFReport.r[2].fejlecadat[4] = "";
		        PDFReport.r[2].szelesseg[4] = 2;

		        PDFReport.r[2].fejlecadat[5] = "Érték";
		        PDFReport.r[2].szelesseg[5] = 12;

		        PDFReport.r[2].fejlecadat[6] = "Körlevél";
		        PDFReport.r[2].szelesseg[6] = 6;

		        PDFReport.r[2].fejlecadat[7] = "ÁFA";
		        PDFReport.r[2].szelesseg[7] = 12;

		        PDFReport.r[2].fejlecadat[8] = "Bruttó";
		        PDFReport.r[2].szelesseg[8] = 12;

		        PDFReport.r[2].igazitas[5] = 2;
		        PDFReport.r[2].igazitas[6] = 2;
		        PDFReport.r[2].igazitas[7] = 2;
		        PDFReport.r[2].igazitas[8] = 2;
            }

            //first line of group
            bool first = true;

            foreach (afaanalclass naobj in alsorok)
            {

                // First printed line: date, s35, name, sign and amounts. The gross column is alap
                // + s70, for example 100 + 27 = 127.
                PDFReport.r[2].adat[0] = naobj.valap == 1 ? "3" : string.Empty;
                PDFReport.r[2].adat[1] = Convert.ToDateTime(naobj.afadat).ToString("yyyy-MM-dd");
                PDFReport.r[2].adat[2] = naobj.s35;
                PDFReport.r[2].adat[3] = naobj.nev;
                PDFReport.r[2].adat[4] = naobj.elojel == 1 ? "+" : "-";
                PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, naobj.alap);
                PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, naobj.s55);
                PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, naobj.s70);
                PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, naobj.alap + naobj.s70);

                PDFReport.TablazatSorRajzol(2, first);
                // Only the very first line drawn by this call gets true. Every later line,
                // including the second line of the same row, gets false.
                first = false;
                //plussz adatok	
                for (int z = 0; z < PDFReport.r[2].oszlopokszama; z++)
                    PDFReport.r[2].adat[z] = string.Empty;

                // Second printed line: every cell is cleared first, so only the columns set here
                // can be non-empty.
                PDFReport.r[2].adat[0] = naobj.valap == 1 ? "4" : string.Empty;
                // The second date is printed only when s05 differs from afadat. Otherwise the cell
                // stays empty.
                PDFReport.r[2].adat[1] = naobj.s05 == naobj.afadat ? string.Empty : Convert.ToDateTime(naobj.s05).ToString("yyyy-MM-dd");

                // Column 2 shows sorszam when sorszamis is set, else bizonylat_egyedi_azonosito
                // when bizkodis is set, else nothing. sorszamis takes priority when both flags are
                // set.
                PDFReport.r[2].adat[2] = par.sorszamis ? naobj.sorszam : par.bizkodis ? naobj.bizonylat_egyedi_azonosito : string.Empty;
                PDFReport.r[2].adat[3] = par.megjegyzesis ? naobj.s45 : string.Empty;

                bool kell = false;
                for (int z = 0; z < PDFReport.r[2].oszlopokszama; z++)
                    if (!string.IsNullOrEmpty(PDFReport.r[2].adat[z])) kell = true;

                // The second line is drawn only if at least one cell is non-empty, so rows with no
                // extra data take one line.
                if (kell)
                {
                    // The date and id columns are widened or narrowed for this line alone (10+16 =
                    // 8+18, so the total stays 100). The original widths are restored straight
                    // after, so the next first line keeps the header layout.
                    PDFReport.r[2].szelesseg[1] = 10;
                    PDFReport.r[2].szelesseg[2] = 16;
                    PDFReport.TablazatSorRajzol(2, first);
                    PDFReport.r[2].szelesseg[1] = 8;
                    PDFReport.r[2].szelesseg[2] = 18;
                }
                
            }
        }

        /// <summary>
        /// Produces the list in the format chosen by par.output and writes the resulting file name
        /// back into parx.pdffilename. It returns true when it finishes, and false when the user
        /// cancels a detailed PDF run or when any exception is thrown, because the catch swallows
        /// every error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool afaanallista(ref Listaparams parx)
        {
            try
            {
                Listaparams par = parx;

                bool bbreak = false;
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                int userkod = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool eredmeny = true;

                string idoszakstr = GetIdoszakParam((int)parx.idoszak_azonosito);

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

                if (par.output == Outputs.pdf)
                {
                    // Fills the report headers. PDFReport.fname is then copied to parx so the
                    // caller has a file name even if later steps fail.
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idoszakstr);
                    parx.pdffilename = PDFReport.fname;
                    //itt nem adja tovabb mert objektum										 

                    int betumeret = 0;
                    if (par.pdfoldaltip == 0) //fekvo
                    {
                        betumeret = 8;
                    }
                    else
                    {
                        betumeret = 9;
                    }
                    PDFReport.r[1].fejfontsize = betumeret;
                    PDFReport.r[1].fontsize = betumeret;
                    PDFReport.r[1].fejfontstyle = 2;
                    // This style applies only until the group loop, which sets fontstyle to 2
                    // before every group row.
                    PDFReport.r[1].fontstyle = par.reszletes ? 2 : (par.teteltipus == 1) ? 2 : 0;

                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].tablaszelesseg = 100;
                    // The six summary widths add up to 0+58+12+6+12+12 = 100, matching
                    // tablaszelesseg.
                    PDFReport.r[1].oszlopokszama = 6;

		            PDFReport.r[1].fejlecadat[0] = "";
		            PDFReport.r[1].szelesseg[0] = 0;
		            PDFReport.r[1].fejlecadat[1] = "Megnevezés";
		            PDFReport.r[1].szelesseg[1] = 58;
		            PDFReport.r[1].fejlecadat[2] = "Érték";
		            PDFReport.r[1].szelesseg[2] = 12;
		            PDFReport.r[1].fejlecadat[3] = "Körlevél";
		            PDFReport.r[1].szelesseg[3] = 6;
		            PDFReport.r[1].fejlecadat[4] = "ÁFA";
		            PDFReport.r[1].szelesseg[4] = 12;
		            PDFReport.r[1].fejlecadat[5] = "Bruttó";
		            PDFReport.r[1].szelesseg[5] = 12;

		            PDFReport.r[1].igazitas[2] = 2;
		            PDFReport.r[1].igazitas[3] = 2;
		            PDFReport.r[1].igazitas[4] = 2;
		            PDFReport.r[1].igazitas[5] = 2;
                }

                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                

                /************************************************************/
                if (par.output == Outputs.csv)
                {
                    // In CSV mode the CSV file name is returned through the same pdffilename
                    // field.
                    parx.pdffilename = csv.filename;
                }

                short i;
                if (par.output == Outputs.csv)
                {
                    // Header cells 1–8 are numbered with i++, and the rest use fixed indices.
                    // Columns 9, 10 and 13 appear only when their flags are set, and the data rows
                    // below use exactly the same numbers.
                    i = 1;
		            csv.Cellamodi(i++, "Idoszak", csvCellState.texString);
                    csv.Cellamodi(i++, "Gazdalkodo", csvCellState.texString);
                    csv.Cellamodi(i++, "Kozpont", csvCellState.texString);
                    csv.Cellamodi(i++, "Partner", csvCellState.texString);
                    csv.Cellamodi(i++, "", csvCellState.texString);
                    csv.Cellamodi(i++, "Megnevezés", csvCellState.texString);
                    csv.Cellamodi(i++, "Tipus", csvCellState.texString);
                    csv.Cellamodi(i++, "Elszám", csvCellState.texString);

                    if (par.sorszamis) csv.Cellamodi(9, "Bizonylatszám", csvCellState.texString);
                    if (par.bizkodis) csv.Cellamodi(10, "Bizonylatkód", csvCellState.texString);

                    csv.Cellamodi(11, "Azonosító", csvCellState.texString);
                    csv.Cellamodi(12, "Belföldi ÁFA", csvCellState.texString);
                    if (par.megjegyzesis) csv.Cellamodi(13, "Megjegyzés", csvCellState.texString);
                    csv.Cellamodi(14, "Dátum", csvCellState.texString);
                    csv.Cellamodi(15, "Kelt", csvCellState.texString);
                    csv.Cellamodi(16, "Telj.kelt", csvCellState.texString);
                    csv.Cellamodi(17, "Esedékesség", csvCellState.texString);
                    csv.Cellamodi(18, "Érték", csvCellState.texString);
                    csv.Cellamodi(19, "Körlevél", csvCellState.texString);
                    csv.Cellamodi(20, "ÁFA", csvCellState.texString);
                    csv.Cellamodi(21, "Bruttó", csvCellState.texString);

                    csv.Write(true);
                }
                /*************************************************************/
                //1. a query
                string sql =  afaanalListasqlosszeallit(par);

                bool b1 = true;
                
                // vev is 1 for customers (vevok) and 2 otherwise, and date1/date2 bound the
                // period. The query runs when the results are enumerated into the
                // ObservableCollection.
                var ob = _wkdc.Database.SqlQuery<afaanalclass>
                    (sql,
                        new SqlParameter("vev", (par.vevok) ? 1 : 2),
                        new SqlParameter("date1", par.datumtol),
                        new SqlParameter("date2", par.datumig)
                    );


                // 2. Add items by calling the SqlQuery Method
                ObservableCollection<afaanalclass> observable = new ObservableCollection<afaanalclass>(ob);
                List<afaanalclass> alsorok = new List<afaanalclass>();
                // a csoport sora a csoport tételeinek összege (a lekérdezés soronként ad)
                Func<IEnumerable<afaanalclass>, afaanalclass> csoportsor = g => { afaanalclass s = (afaanalclass)strproc.CloneObject(g.First()); s.alap = g.Sum(x => x.alap); s.s70 = g.Sum(x => x.s70); return s; };
                if(par.teteltipus == 0) alsorok = observable.GroupBy(z => z.fizmod).Select(csoportsor).ToList();
                if(par.teteltipus == 1) alsorok = observable.GroupBy(z => z.konyvtip).Select(csoportsor).ToList();
                
                // jx counts groups for the PDF loop. The CSV branch later reassigns it to the
                // number of raw rows.
                int jx = alsorok.Count();

		        afaanalclass sumi = new afaanalclass();
		        sumi.alap = 0;
		        sumi.s70 = 0;

                /*****************************************/
                if (par.output == Outputs.pdf)
                {
                    // The loop runs inside a progress dialog callback. bbreak and sumi are
                    // captured by the lambda and read after Execute returns.
                    var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Folyamat", (bw, we) =>
                    {
                        for (int t = 1; t <= jx; t++)
                        {

                            // The percentage uses integer division: with jx = 4 and t = 1 it
                            // reports 25. When jx is 0 the loop body never runs, so there is no
                            // division by zero.
                            bw.ReportProgress(t * 100 / jx);

                            //üres sor
                            for (int z = 0; z < PDFReport.r[1].oszlopokszama; z++)
                                PDFReport.r[1].adat[z] = string.Empty;

                            PDFReport.r[1].fontstyle = 2;

                            // The label is the fizmod value or the konyvtip text, matching the key
                            // the groups were built on.
                            PDFReport.r[1].adat[1] = par.teteltipus == 0 ? Convert.ToString(alsorok[t - 1].fizmod) : strproc.KonyvtipToString(alsorok[t - 1].konyvtip);
                            PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, alsorok[t - 1].alap);
                            PDFReport.r[1].adat[3] = string.Empty;
                            PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, alsorok[t - 1].s70);
                            PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, alsorok[t - 1].alap + alsorok[t - 1].s70);

                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                            if (par.reszletes)
                            {
                                // Cancellation is checked only in detailed mode, before the
                                // group's rows are drawn. The group's summary line has already
                                // been drawn, and bbreak makes the method return false.
                                if (bw.CancellationPending)
                                {
                                    we.Cancel = true;
                                    bbreak = true;
                                    break;
                                }

                                afaanallistareszletes(PDFReport, observable, par, alsorok[t - 1]);
                            }

                            /*globalis osszesito */
                            sumi.alap += alsorok[t - 1].alap;
                            // The grand total accumulates group sums, so it equals the sum over
                            // all grouped rows.
                            sumi.s70 += alsorok[t - 1].s70;


                        } // for
                    }, new ProgressDialog.ProgressDialogSettings(true, true, false));
                }

                /*************************/
                if (par.output == Outputs.csv)
                {
                    jx = observable.Count();
                    // One CSV line is written per query row, ungrouped. Every cell is rewritten
                    // before each csv.Write, so no value carries over from the previous row.
                    var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Folyamat", (bw, we) =>
                    {
                        for (int t = 1; t <= jx; t++)
                        {
                            int h = t - 1;
                            bw.ReportProgress(t * 100 / jx);
                            afaanalclass naobj = observable[h];

                            csv.Cellamodi(1, idoszakstr, csvCellState.texString);
                            csv.Cellamodi(2, prgvar.Cegnev, csvCellState.texString);
                            csv.Cellamodi(3, cegnameforlist(_wkdc, naobj.kkod, "0"), csvCellState.texString);
                            csv.Cellamodi(4, naobj.nev, csvCellState.texString);
                            csv.Cellamodi(5, naobj.elojel == 1 ? "+" : "-", csvCellState.texString);
                            csv.Cellamodi(6, strproc.KonyvtipToString(naobj.konyvtip), csvCellState.texString);
                            csv.Cellamodi(7, naobj.bizonylat_tipus_kod, csvCellState.texString);
                            // The currency column is left empty for HUF and filled only for other
                            // currencies.
                            csv.Cellamodi(8, naobj.valtip == "HUF" ? string.Empty : naobj.valtip, csvCellState.texString);
                            if (par.sorszamis) csv.Cellamodi(9, naobj.sorszam, csvCellState.texString);
                            if (par.bizkodis) csv.Cellamodi(10, naobj.bizonylat_egyedi_azonosito, csvCellState.texString);

                            csv.Cellamodi(11, naobj.s35, csvCellState.texString);
                            csv.Cellamodi(12, naobj.s36, csvCellState.texString);
                            if (par.megjegyzesis) csv.Cellamodi(13, naobj.s45, csvCellState.texString);
                            csv.Cellamodi(14, Convert.ToDateTime(naobj.afadat).ToString("yyyy-MM-dd"), csvCellState.datumString);
                            csv.Cellamodi(15, Convert.ToDateTime(naobj.s10).ToString("yyyy-MM-dd"), csvCellState.datumString);
                            csv.Cellamodi(16, Convert.ToDateTime(naobj.s05).ToString("yyyy-MM-dd"), csvCellState.datumString);
                            // s30 may be null, and a null value gives an empty due date instead of
                            // a converted one.
                            csv.Cellamodi(17, naobj.s30 == null ? string.Empty : Convert.ToDateTime(naobj.s30).ToString("yyyy-MM-dd"), csvCellState.datumString);
                            csv.Cellamodi(18, string.Format(prgvar.numformat, naobj.alap), csvCellState.numberString);
                            csv.Cellamodi(19, string.Format(prgvar.numformat, naobj.s55), csvCellState.numberString);
                            csv.Cellamodi(20, string.Format(prgvar.numformat, naobj.s70), csvCellState.numberString);
                            csv.Cellamodi(21, string.Format(prgvar.numformat, naobj.alap + naobj.s70), csvCellState.numberString);

                            csv.Write();
                        } // for
                    }, new ProgressDialog.ProgressDialogSettings(true, true, false));
                }
                /********************************/
                if (par.output == Outputs.pdf)
                {
                    // The total row follows a drawn line. b1 is still true here only if no group
                    // row was drawn.
                    PDFReport.Vonalrajzol();

                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[1] = "Összesen:";
                    PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, sumi.alap);
                    PDFReport.r[1].adat[3] = string.Empty;
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, sumi.s70);
                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, sumi.alap + sumi.s70);

                    PDFReport.TablazatSorRajzol(1, b1);

                    /*groupbe statisztika*/
                    if (par.teljes)
                    {
                        // Optional summary by sign: the table headers are relabelled, and b1 is
                        // reset so these rows start a fresh table section.
                        PDFReport.Soremeles(5);
                        PDFReport.r[1].fejlecadat[1] = "Tedékenységi kulcsok";
                        PDFReport.r[1].fejlecadat[3] = "";

                        b1 = true;
                        // Rows are ordered and grouped by elojel and then summed with csoportsor.
                        // Each line is labelled with the konyvtip text of its group's first row.
                        alsorok = observable.OrderBy(a => a.elojel).GroupBy(z => new
                        {
                            elojel = z.elojel
                        }).Select(csoportsor).ToList();

                        foreach (afaanalclass naobj in alsorok)
                        {
                            PDFReport.r[1].adat[1] = strproc.KonyvtipToString(naobj.konyvtip);
                            PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, naobj.alap);
                            PDFReport.r[1].adat[3] = string.Empty;
                            PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, naobj.s70);
                            PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, naobj.alap + naobj.s70);

                            PDFReport.TablazatSorRajzol(1, b1);
                            b1 = false;
                        }

                        PDFReport.Vonalrajzol();
                    }
                    /********************************/

                    if (par.szallanal && !par.vevok) afaanallistaszallanal(_wkdc, PDFReport, par);

                    // Finalising and saving happen only after every section has been drawn. The
                    // file name is read back from PDFReport afterwards.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] adatdummy = new byte[1];
                    PDFReport.pdfSave(ref adatdummy);
                    parx.pdffilename = PDFReport.fname;
                } // if
                if (par.output == Outputs.csv)
                {
                    csv.Save();
                }

                return eredmeny && !bbreak;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same SQL as the list and keeps the first row for each distinct pair of kkod and
        /// partner name. Groups keep the order in which each pair first appears in the query
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<afaanalclass> GetCeginfoAfaaanalsorok(Listaparams par)
        {
            // Unlike afaanallista, this method opens its context with prgvar.EFConnectionString
            // and disposes it when the list has been built.
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                string sql = afaanalListasqlosszeallit(par);
                var ob = _wkdc.Database.SqlQuery<afaanalclass>
                   (sql,
                       new SqlParameter("vev", (par.vevok) ? 1 : 2),
                       new SqlParameter("date1", par.datumtol),
                       new SqlParameter("date2", par.datumig)
                   );
                List<afaanalclass> alsorok = ob.GroupBy(z => new
                {
                    gazdalkodo = z.kkod,
                    partner = z.nev
                }).Select(g => g.First()).ToList();
                return alsorok.ToList();
            }
        }
        

        // a vevők/szállítók áfás számlái (kontirsav, s30 az áfa számla) a teljesítés (afadat) szerint @mettol-@meddig között, partnerenként (valnev):
        // vevőnél a tartozik (s25), szállítónál a követel (s27) oldal +, a másik -; partnerek 1: a listához kijelöltek (kivpartner), 2: a csoport (pcsop)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string vsafaanallistasqlosszeallit(Listaparams par)
        {
            // oldal is the condition that decides the sign. Customers are tested on s25 and
            // suppliers on s27, and a matching row gives elojel 1, any other row -1.
            string oldal = Fokonyviszamok2like(par.fokonyviszamtol, par.vevok ? "k.s25" : "k.s27");
            // The same name expression is emitted twice, as nev and as valnev, so ordering by
            // valnev sorts by the displayed name. Rows without a partner id fall back to s50.
            string nev = "case when k.partnerid > 0 then ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N''))) else k.s50 end";
            string sql = "select k.partnerid, " + nev + " as nev, " + nev + " as valnev, 0 as valap, p.adoszam as afano, cast(null as nvarchar(10)) as matr, k.afadat, k.s35," + Environment.NewLine;
            sql += "case when " + oldal + " then 1 else -1 end as elojel, isnull(k.s60, 0) as ertek, isnull(k.s55, 0) as perc55, isnull(k.s65, 0) as alap, isnull(k.s55, 0) as s55, isnull(k.s70, 0) as s70" + Environment.NewLine;
            sql += "from dbo.kontirsav k left outer join dbo.partner p on p.partnerid = k.partnerid" + Environment.NewLine;
            // Both date bounds are inclusive. A row qualifies when either side's account matches
            // the range, even if the sign side does not.
            sql += "where k.afadat >= @mettol and k.afadat <= @meddig and k.s30 <> N'' and (" + Fokonyviszamok2like(par.fokonyviszamtol, "k.s25") + " or " + Fokonyviszamok2like(par.fokonyviszamtol, "k.s27") + ")" + Environment.NewLine;
            // The caller must supply @mettol and @meddig. It must also supply @bf_kod and @user_id
            // when partnerek is 1, and @vevo when partnerek is 2. Any other partnerek value adds
            // no partner filter.
            if (par.partnerek == 1) sql += "and k.partnerid in (select kp.partnerid from dbo.kivpartner kp where kp.listakod = @bf_kod and kp.kruserid = @user_id)" + Environment.NewLine;
            if (par.partnerek == 2) sql += "and k.partnerid in (select pc.partnerid from dbo.pcsop pc where pc.pcstipid = @vevo)" + Environment.NewLine;
            sql += "order by valnev, k.afadat, k.s35, k.kulcs";
            return sql;
        }
    }
}
