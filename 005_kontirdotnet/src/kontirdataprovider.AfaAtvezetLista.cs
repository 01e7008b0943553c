/*
 * Runs one list inside a database transaction and answers count questions about konyvtip 6 rows.
 * AfaAtvezetLista opens its own context and connection, starts a transaction and lays out two PDF
 * tables when output is 0. It then reads the rows of the SQL from AfaAtvezetesSqlOsszeallit and
 * passes them, with the report, the period and some kontirsavr rows, to szigoruprogressz under a
 * progress dialog. The outcome decides between commit and rollback. The Amortizaciomarvan
 * overloads and Amortizaciomarvanrogzitoben each open a short-lived context and run a count.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using kontirdotnet.ProgressDialog;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AfaAtvezetLista(ref Listaparams parx)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction trnx = null;
            try
            {
                // The connection is opened by hand so the transaction, the raw query and
                // SaveChanges all share it; the finally block closes it.
                _wkdc.Database.Connection.Open();
                // Any change made through _wkdc from here on, including inside szigoruprogressz,
                // which receives it, stays in this transaction until the commit or rollback below.
                trnx = _wkdc.Database.BeginTransaction();

                Listaparams par = parx;
                var bbreak = false;
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

                bool b = true;
                // s10err is the period text for datumtol; it goes into the PDF header and into the
                // SQL builder.
                string s10err = GetIdoszakParam(parx.datumtol);
                // The period record for the start date, which is handed to szigoruprogressz.
                var aktidoszak = GetIdoszak(par.datumtol);

                // The report object is created for every output, because szigoruprogressz takes it
                // even when no PDF is written.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);


                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, s10err);
                    par.pdffilename = PDFReport.fname;
                    int fsize = 0;
                    // Font size 8 when pdfoldaltip is 0, otherwise 9.
                    if (par.pdfoldaltip == 0) fsize = 8;
                    else fsize = 9;
                    PDFReport.r[1].fontsize = fsize;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    // Table 1 has 8 columns whose widths 21+13+13+13+10+13+13+4 add up to 100, the
                    // tablaszelesseg; only the first 7 get a header text.
                    PDFReport.r[1].oszlopokszama = 8;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].fejlecadat[0] = prgvar.StringManager["GLOBAL_KONYVELESI_OSSZEGE"];
                    PDFReport.r[1].fejlecadat[1] = prgvar.StringManager["GLOBAL_AFA"];
                    PDFReport.r[1].fejlecadat[2] = prgvar.StringManager["GLOBAL_SAJATERSEG"];
                    PDFReport.r[1].fejlecadat[3] = prgvar.StringManager["GLOBAL_SAJATELTERITESAFA"];
                    PDFReport.r[1].fejlecadat[4] = prgvar.StringManager["GLOBAL_AFABEASZORANDO"];
                    PDFReport.r[1].fejlecadat[5] = prgvar.StringManager["GLOBAL_ELOZOAFAKORREKCIO"];
                    PDFReport.r[1].fejlecadat[6] = prgvar.StringManager["GLOBAL_TOVABBIAFAKORREKCIO"];

                    PDFReport.r[1].szelesseg[0] = 21;
                    PDFReport.r[1].szelesseg[1] = 13;
                    PDFReport.r[1].szelesseg[2] = 13;
                    PDFReport.r[1].szelesseg[3] = 13;
                    PDFReport.r[1].szelesseg[4] = 10;
                    PDFReport.r[1].szelesseg[5] = 13;
                    PDFReport.r[1].szelesseg[6] = 13;
                    PDFReport.r[1].szelesseg[7] = 4;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;

                    // Table 2 is indented by balmargo 30 and has 6 columns of 10+10+15+25+25+15 =
                    // 100.
                    PDFReport.r[2].fontsize = fsize;
                    PDFReport.r[2].fejfontstyle = 0;
                    PDFReport.r[2].fejfontsize = 8;
                    PDFReport.r[2].fejlecalavonal = true;
                    PDFReport.r[2].oszlopokszama = 6;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].balmargo = 30;
                    PDFReport.r[2].fejlecadat[0] = prgvar.StringManager["GLOBAL_KONYVELESKELTE"];
                    PDFReport.r[2].fejlecadat[1] = prgvar.StringManager["GLOBAL_KONYVTIP"];
                    PDFReport.r[2].fejlecadat[2] = prgvar.StringManager["GLOBAL_BIZONYLATSZAMLASZAM"];
                    PDFReport.r[2].fejlecadat[3] = prgvar.StringManager["GLOBAL_TARTOZAS"];
                    PDFReport.r[2].fejlecadat[4] = prgvar.StringManager["GLOBAL_KOVETEL"];
                    PDFReport.r[2].fejlecadat[5] = prgvar.StringManager["GLOBAL_MODOSITOFELH"];

                    PDFReport.r[2].szelesseg[0] = 10;
                    PDFReport.r[2].szelesseg[1] = 10;
                    PDFReport.r[2].szelesseg[2] = 15;
                    PDFReport.r[2].szelesseg[3] = 25;
                    PDFReport.r[2].szelesseg[4] = 25;
                    PDFReport.r[2].szelesseg[5] = 15;

                    PDFReport.r[2].igazitas[2] = 2;
                    PDFReport.r[2].igazitas[3] = 2;
                    PDFReport.r[2].igazitas[4] = 2;
                    PDFReport.r[2].igazitas[5] = 2;
                }

                var sqlstr = AfaAtvezetesSqlOsszeallit(par, s10err);
                bool b1 = true;
                bool b2 = true;

                // These kontirsavr rows are read once, before the dialog, and passed to
                // szigoruprogressz.
                var kontirsavrsave = _wkdc.kontirsavr.Where(x => x.programkod == 700 && x.konyvtip == 5).ToList<kontirsavr>();

                // The two dates are plain values, so Entity Framework binds them as @p0 and @p1;
                // the SQL text must refer to them by those names.
                var k = _wkdc.Database.SqlQuery<kontirsavdisplay>(sqlstr, par.datumtol, par.datumig);
                // Building the collection runs the query and reads every row before the progress
                // dialog starts.
                var observable = new ObservableCollection<kontirsavdisplay>(k);

                int jx = observable.Count();
                // The worker's result from szigoruprogressz lands in bbreak. b, b1 and b2 go by
                // ref so the worker can change them, and b decides the commit below.
                var result =
                    ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow,
                        "Atvezetési lista készítése...",
                        (bw, we) => bbreak = szigoruprogressz(bw, we, observable, aktidoszak, PDFReport, ref b1, ref b2, par, ref b, kontirsavrsave, kruserid, _wkdc),
                        new ProgressDialogSettings(true, true, false));

                // After the dialog the PDF gets a closing line, is finalised and saved, and its
                // file name is stored in par.pdffilename.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] pdfbytes = new byte[1];
                    PDFReport.pdfSave(ref pdfbytes);
                    par.pdffilename = PDFReport.fname;
                }

                // Commit needs b still true, bbreak false and parx.err blank. SaveChanges runs
                // inside the open transaction just before Commit, so both belong together.
                // Otherwise SaveChanges is never called and the transaction is rolled back.
                if (b && !bbreak && string.IsNullOrWhiteSpace(parx.err))
                {
                    _wkdc.SaveChanges();
                    trnx.Commit();
                }
                else
                {
                    trnx.Rollback();
                }
                return b && !bbreak;
            }
            catch
            {
                // Any exception, including one from the report or the dialog, rolls back only if
                // the transaction had started and returns false; it is not rethrown.
                if (trnx != null) trnx.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open) _wkdc.Database.Connection.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Amortizaciomarvan(DateTime zdatum, string s90)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var k = _wkdc.kontirsav.Where(x => x.konyvtip == 6 && x.s90 == s90 && x.s05 >= zdatum);
                // Count() runs a COUNT on the server; no rows are loaded.
                return k.Count() > 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Amortizaciomarvan(DateTime zdatum)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var k = _wkdc.kontirsav.Where(x => x.konyvtip == 6 && x.programkod == 600 && x.s05 > zdatum);
                return k.Count() > 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Amortizaciomarvan(string s90)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var k = _wkdc.kontirsav.Where(x => x.konyvtip == 6 && x.programkod == 600 && x.s90 == s90);
                var kr = _wkdc.kontirsavr.Where(x => x.konyvtip == 6 && x.programkod == 600 && x.s90 == s90);
                return k.Count() > 0 || kr.Count() > 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Amortizaciomarvanrogzitoben()
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var kr = _wkdc.kontirsavr.Where(x => x.konyvtip == 6 && x.programkod == 600);
                return kr.Count() > 0;
            }
        }
    }
}
