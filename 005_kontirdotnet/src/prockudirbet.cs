/*
 * Builds listing output and query text for the data provider. devpbanallista prepares a PDF table
 * or a CSV file depending on par.output, runs the query text from devpbanalListasqlosszeallit with
 * three SQL parameters, and groups the result rows by kontirkezid. It writes one line per group
 * plus a totals line, then saves the file and stores its name in par.pdffilename.
 * keszpenzListasqlosszeallit only returns SQL text, so the caller must bind @p0 and @p1 when
 * running it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Controls;
using Ionic.Zip;
using Microsoft.Win32;
using kontirdotnet.ProgressDialog;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// NoInlining keeps this method as its own stack frame rather than letting the JIT merge it
        /// into callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool devpbanallista(ref Listaparams parx)
        {

            // Every exception in the body, including a failing conversion, query or file save, is
            // caught below and turned into a false result.
            try
            {
                Listaparams par;
                bool b1;

                par = parx;

                bool bbreak = false;
                bool ret = true;
                kontirdataEntities context;
                // The entity context opened here runs the raw SQL query further down.
                context = new kontirdataEntities(ConnString);
                int userid;
                userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                string id;
                // The cast to int fails if idoszak_azonosito holds no value, which sends control
                // to the catch and returns false. The resulting id is passed to the PDF header
                // filler.
                id = GetIdoszakParam((int)parx.idoszak_azonosito);
                //  Riportálás
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // Output 0 means PDF and output 1 means CSV. Any other value writes neither, but
                // the query still runs and the method still returns true.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(context, ref PDFReport, par, id);
                    par.pdffilename = PDFReport.fname;
                    // Table 1 of the report gets its font, header style and column layout before
                    // any row is drawn, because TablazatSorRajzol uses these settings.
                    PDFReport.r[1].fontsize = 8;


                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 10;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    // Ten header cells are set, one for each of the ten columns declared by
                    // oszlopokszama.
                    PDFReport.r[1].fejlecadat[0] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52184);
                    PDFReport.r[1].fejlecadat[1] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52198);
                    PDFReport.r[1].fejlecadat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207182);
                    PDFReport.r[1].fejlecadat[3] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207226);
                    PDFReport.r[1].fejlecadat[4] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207258);
                    PDFReport.r[1].fejlecadat[5] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78236);
                    PDFReport.r[1].fejlecadat[6] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(150586);
                    PDFReport.r[1].fejlecadat[7] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207274);
                    PDFReport.r[1].fejlecadat[8] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207258);
                    PDFReport.r[1].fejlecadat[9] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78236);

                    // The column widths add up to 100 (8+12+18+9+9+9+8+9+9+9), which matches
                    // tablaszelesseg = 100 and the line drawn from 0 to 100 before the totals.
                    PDFReport.r[1].szelesseg[0] = 8;   //pa
                    PDFReport.r[1].szelesseg[1] = 12;   //számla
                    PDFReport.r[1].szelesseg[2] = 18;   //Bizsz.
                    PDFReport.r[1].szelesseg[3] = 9;   //Dev bev
                    PDFReport.r[1].szelesseg[4] = 9;   //Dev kiad
                    PDFReport.r[1].szelesseg[5] = 9;   //Dev Egyenleg
                    PDFReport.r[1].szelesseg[6] = 8;   //Huf                
                    PDFReport.r[1].szelesseg[7] = 9;   //Huf bev
                    PDFReport.r[1].szelesseg[8] = 9;   //Huf kiad
                    PDFReport.r[1].szelesseg[9] = 9;   //Huf Egyenleg

                    // Alignment 2 is set only on the amount columns 3 to 9. Columns 0 to 2 keep
                    // their default alignment.
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                    PDFReport.r[1].igazitas[9] = 2;
                }
                // The CSV builder is created even for PDF output, but it is written to and saved
                // only when output is 1.
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    short sorsz = 1;
                    // The CSV header has 13 cells, three more than the PDF table. Each data row
                    // below must also write 13 cells in the same order so that the columns line
                    // up.
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(204622), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(176382), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(168164), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52184), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52198), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207182), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207226), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207258), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78236), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(150586), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207274), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207258), csvCellState.texString);
                    csv.Cellamodi(sorsz++, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78236), csvCellState.texString);

                    // Write(true) ends the header line. Each data row ends the same way.
                    csv.Write(true);
                }

                string select;

                // The returned text must use the same three parameter names that are bound in the
                // query below.
                select = devpbanalListasqlosszeallit(par);

                b1 = true;

                List<devpbanalclass> sqlL = context.Database.SqlQuery<devpbanalclass>(select,
                new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(145736), par.fokonyviszamtol),
                new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207306), par.idoszak_azonosito),
                new SqlParameter(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(48264), par.datumig)
                ).ToList();

                // Rows whose rowstateFlag is -1 are dropped, then the remaining rows are summed
                // per kontirkezid. The query is deferred and is enumerated by the foreach loop.
                var sqlL2 = from x in sqlL
                            where x.rowstateFlag != -1
                            group x by x.kontirkezid into newGroup
                            select new
                            {
                                // Each sum is cast to decimal?, and the loop reads it with
                                // GetValueOrDefault so that a missing sum counts as 0. Example: a
                                // group with dev receipts 100 and 50 and a dev payment of 30 gives
                                // devbev 150 and devkiad 30.
                                devbev = (decimal?)newGroup.Sum(x => x.fokonyvteteldevbevdevmezo),
                                devkiad = (decimal?)newGroup.Sum(x => x.fokonyvteteldevkiaddevmezo),
                                hufbev = (decimal?)newGroup.Sum(x => x.fokonyvteteldevbevhukmezo),
                                hufkiad = (decimal?)newGroup.Sum(x => x.fokonyvteteldevkiadhukmezo)
                            };

                decimal devegy = 0;
                decimal hufegy = 0;

                // The running totals start at 0 and only ever have GetValueOrDefault values added,
                // so they never become null.
                decimal? sumidevbev = 0;
                decimal? sumihufbev = 0;
                decimal? sumidevkiad = 0;
                decimal? sumihufkiad = 0;

                foreach (var vr in sqlL2)
                {
                    if (par.output == 0)
                    {

                        // Columns 0, 1 and 6 are not written in this loop. Columns 5 and 9 show
                        // the balance, for example 150 - 30 = 120.
                        PDFReport.r[1].adat[2] = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(207332);
                        PDFReport.r[1].adat[3] = String.Format(prgvar.numformat, vr.devbev.GetValueOrDefault());
                        PDFReport.r[1].adat[4] = String.Format(prgvar.numformat, vr.devkiad.GetValueOrDefault());
                        PDFReport.r[1].adat[5] = String.Format(prgvar.numformat, (vr.devbev.GetValueOrDefault() - vr.devkiad.GetValueOrDefault()));
                        PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, vr.hufbev.GetValueOrDefault());
                        PDFReport.r[1].adat[8] = String.Format(prgvar.numformat, vr.hufkiad.GetValueOrDefault());
                        PDFReport.r[1].adat[9] = String.Format(prgvar.numformat, (vr.hufbev.GetValueOrDefault() - vr.hufkiad.GetValueOrDefault()));

                        // b1 is true only for the first drawn row and false afterwards. If there
                        // are no groups, it is still true when the totals line is drawn.
                        PDFReport.TablazatSorRajzol(1, b1);

                        b1 = false;
                    }

                    if (par.output == 1)
                    {
                        short sorsz = 1;
                        // The first three cells repeat the date range and the account bound on
                        // every row. The empty text cells keep the 13-column layout.
                        csv.Cellamodi(sorsz++, par.datumtol);
                        csv.Cellamodi(sorsz++, par.datumig);
                        csv.Cellamodi(sorsz++, par.fokonyviszamtol, csvCellState.texString);
                        csv.Cellamodi(sorsz++, "", csvCellState.texString);
                        csv.Cellamodi(sorsz++, "", csvCellState.texString);
                        csv.Cellamodi(sorsz++, "", csvCellState.texString);
                        csv.Cellamodi(sorsz++, vr.devbev);
                        csv.Cellamodi(sorsz++, vr.devkiad);
                        csv.Cellamodi(sorsz++, vr.devbev.GetValueOrDefault() - vr.devkiad.GetValueOrDefault());
                        csv.Cellamodi(sorsz++, "", csvCellState.texString);
                        csv.Cellamodi(sorsz++, vr.hufbev);
                        csv.Cellamodi(sorsz++, vr.hufkiad);
                        csv.Cellamodi(sorsz++, vr.hufbev.GetValueOrDefault() - vr.hufkiad.GetValueOrDefault());
                        csv.Write(true);
                    }

                    devegy = vr.devbev.GetValueOrDefault() - vr.devkiad.GetValueOrDefault();
                    hufegy = vr.hufbev.GetValueOrDefault() - vr.hufkiad.GetValueOrDefault();


                    // The totals add up every group's receipts and payments. The totals line then
                    // shows their differences, for example 150 - 30 plus 80 - 20 = 180.
                    sumidevbev = sumidevbev + vr.devbev.GetValueOrDefault();
                    sumihufbev = sumihufbev + vr.hufbev.GetValueOrDefault();
                    sumidevkiad = sumidevkiad + vr.devkiad.GetValueOrDefault();
                    sumihufkiad = sumihufkiad + vr.hufkiad.GetValueOrDefault();

                };

                //  Összesítő sorok
                ObservableCollection<devpbanalclass> listOC;
                // RemoveAll changes sqlL itself. The loop above has already finished enumerating
                // sqlL2, and that query excludes the same rows anyway.
                sqlL.RemoveAll(item => item.rowstateFlag == -1);
                listOC = new ObservableCollection<devpbanalclass>(sqlL);
                long jx = listOC.Count();

                // A 100 ms pause runs under a progress dialog owned by the application's main
                // window. The inline comments mark cancellation and time remaining as enabled.
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(78256), (bw, we) =>
                {
                    Thread.Sleep(100);

                }, new ProgressDialogSettings(true,    // withCancellation 
                true,    // showTimeRemaining 
                false    // cancelMessage
               ));

                // The totals line is drawn only for PDF output, after a rule across the full table
                // width.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;

                    // Cells 0 to 2 and 6 are cleared so that no text left from earlier rows
                    // appears on the totals line.
                    PDFReport.r[1].adat[0] = "";
                    PDFReport.r[1].adat[1] = "";
                    PDFReport.r[1].adat[2] = "";
                    PDFReport.r[1].adat[3] = String.Format(prgvar.numformat, sumidevbev);
                    PDFReport.r[1].adat[4] = String.Format(prgvar.numformat, sumidevkiad);
                    PDFReport.r[1].adat[5] = String.Format(prgvar.numformat, (sumidevbev - sumidevkiad));
                    PDFReport.r[1].adat[6] = "";
                    PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, sumihufbev);
                    PDFReport.r[1].adat[8] = String.Format(prgvar.numformat, sumihufkiad);
                    PDFReport.r[1].adat[9] = String.Format(prgvar.numformat, (sumihufbev - sumihufkiad));

                    PDFReport.TablazatSorRajzol(1, b1);
                    b1 = false;

                    // Veglegesit finalises the report before kellsave is set and pdfSave writes
                    // the file.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;

                    byte[] pdfst;
                    pdfst = new byte[1];

                    // pdfst starts as a one-byte array and is passed by reference to pdfSave.
                    PDFReport.pdfSave(ref pdfst);

                    par.pdffilename = PDFReport.fname;
                }

                // The CSV file is saved only after the header and all data rows have been written.
                if (par.output == 1)
                {
                    csv.Save();
                }

                // ret and bbreak keep their starting values in this method, so reaching this line
                // returns true.
                return ret && !bbreak;
            }
            catch
            {
                return false;
            }
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string keszpenzListasqlosszeallit(Listaparams par)
        {
            string sqls1 = "";

            // a pénztárszámlák tartománya: fokonyviszamtol - fokonyviszamig (a lap két mezője)
            string fokonyv = "(k.s25 >= N'" + sqlszoveg(par.fokonyviszamtol) + "' and k.s25 <= N'" + sqlszoveg(par.fokonyviszamig) + "')";

            // The bounds are compared as text, not as numbers. For example, with the range 381 to
            // 389, account 3815 sorts between the bounds and is included.
            string fokonyv2 = "(k.s27 >= N'" + sqlszoveg(par.fokonyviszamtol) + "' and k.s27 <= N'" + sqlszoveg(par.fokonyviszamig) + "')";

            // naponként a pénztárszámlák bevétele (tartozik), kiadása (követel) és változása; @p0 az időszak kezdete, @p1 a záró nap
            sqls1 += "select cast(k.s05 as date) as datum, k.idoszak_azonosito as konyvelesidoszak_azonosito," + Environment.NewLine;
            // kp is receipts minus payments for the day. Example: rows of 1000 with s25 in range
            // and 400 with s27 in range give bev 1000, kiad 400 and kp 600. A row with both s25
            // and s27 in range adds to both sums and nets to 0.
            sqls1 += "  sum(case when " + fokonyv + " then k.s60 else 0 end) - sum(case when " + fokonyv2 + " then k.s60 else 0 end) as kp," + Environment.NewLine;
            sqls1 += "  sum(case when " + fokonyv + " then k.s60 else 0 end) as bev, sum(case when " + fokonyv2 + " then k.s60 else 0 end) as kiad" + Environment.NewLine;
            // The filter keeps a row if either side matches, so a row counts when only its s25 or
            // only its s27 falls in the range.
            sqls1 += "from kontirsav k where k.s05 >= @p0 and k.s05 <= @p1 and (" + fokonyv + " or " + fokonyv2 + ")" + Environment.NewLine;
            // Casting s05 to date merges rows from different times of the same day into one group.
            // Order by 1 sorts the output by that date.
            sqls1 += "group by cast(k.s05 as date), k.idoszak_azonosito order by 1" + Environment.NewLine;
            return sqls1;

        }

    }
}
