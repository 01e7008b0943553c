/*
 * Produces a tax-kind list report from the parsed document `fk`, either as a PDF (`output` 0) or
 * as a CSV (`output` 1). It reads period and list parameter strings and joins them into a single
 * `tobbiadonem` string. It prepares the chosen output target and hands everything to a
 * `NavfolyolistaMunka` job. That job runs under a progress dialog, and afterwards the PDF is
 * finalized and saved or the CSV is saved. The method returns false if the job sets `bbreak` or if
 * any exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Data.SqlClient;
using System.ServiceModel;
using System.Data.Entity;

using navonline;
using cbar;



namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Navfolyolista(ref Listaparams parx, fszlaKivonatV0_16 fk)
        {
            
            try
            {

                bool bbreak = false;
                // The context created here is handed to the worker job, so all row reads use this
                // one instance.
                var _wkdc = new kontirdataEntities(ConnString);

                int uid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool b1, bresult = true;
                Listaparams par = parx;
                // Period-level parameters come from the start date and list-level parameters from
                // the list code; both are searched by key with `FindStringParam`.
                string idoszakparam = GetIdoszakParam(parx.datumtol);
                string listaparam = GetListaParam(parx.listakod);
                // Four values, site name, site code and two tax-kind settings, are joined with
                // `cellasepar` as the leading part of `tobbiadonem`.
                string telephelynev = strproc.FindStringParam(idoszakparam, strproc.par_sajtkivonattelephelynev,"") + strproc.cellasepar + strproc.FindStringParam(idoszakparam, strproc.par_sajtkivonattelephelykod, "") + strproc.cellasepar + strproc.FindStringParam(listaparam, strproc.par_sajtkilistaadonemek, "") + strproc.cellasepar + strproc.FindStringParam(listaparam, strproc.par_sajtlistaadonemek, "");
                string tobbiadonem=telephelynev+strproc.cellasepar;
                string s0 = String.Empty;
                // Probes numbered keys with suffixes 100 through 999. For each suffix, a nonblank
                // tax-kind value is appended before its nonblank base value, each followed by
                // `cellasepar`, so blank or missing keys add nothing.
                for (int k1=100;k1<1000;k1++)
                {
                    s0 = strproc.FindStringParam(listaparam, strproc.par_tbbiadonem + k1.ToString(), "");
                    if (!String.IsNullOrWhiteSpace(s0))
                        tobbiadonem = tobbiadonem + s0 + strproc.cellasepar;
                    s0 = strproc.FindStringParam(listaparam, strproc.par_tbbiadonemalap + k1.ToString(), "");
                    if (!String.IsNullOrWhiteSpace(s0))
                        tobbiadonem = tobbiadonem + s0 + strproc.cellasepar;
                }
                // Splitting on ',' with `RemoveEmptyEntries` drops empty pieces such as those left
                // by consecutive separators.
                string[] ss0 = tobbiadonem.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<String> csakEgyszerTalaltak = ss0.Distinct().ToList();
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(),false);
                // The PDF layout is only configured for `output` 0; `pdflistafejlecekkitolt` fills
                // the page headers and decides the file name.
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idoszakparam);
                    par.pdffilename = PDFReport.fname;
                    int cols=0;
                    // Page type 0 gives a body font size of 8 and any other value gives 9; the
                    // title row uses that size plus 2, so 10 or 11.
                    if (par.pdfoldaltip == 0)
                    {
                        cols = 8;
                    }
                    else
                    {
                        cols = 9;
                    }
                    // Row style 1 is a single full-width column used for titles.
                    PDFReport.r[1].fontsize = cols+2;
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].oszlopokszama = 1;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].szelesseg[0] = 100;
                    PDFReport.r[2].fontsize = cols;
                    PDFReport.r[2].fontstyle = 0;
                    PDFReport.r[2].balmargo = 0;
                    // Row style 2 is the 12-column detail layout; each header text index matches
                    // the width and alignment entry with the same index.
                    PDFReport.r[2].oszlopokszama = 12;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].fejlecadat[0] = "Adónem";
                    PDFReport.r[2].fejlecadat[1] = "Megnev.";
                    PDFReport.r[2].fejlecadat[2] = "Szám.típ";
                    PDFReport.r[2].fejlecadat[3] = "Alap/Adó";
                    PDFReport.r[2].fejlecadat[4] = "Korr.";
                    PDFReport.r[2].fejlecadat[5] = "Szla.azon";
                    PDFReport.r[2].fejlecadat[6] = "Kivét";
                    PDFReport.r[2].fejlecadat[7] = "Eset";
                    PDFReport.r[2].fejlecadat[8] = "tkod";
                    PDFReport.r[2].fejlecadat[9] = "Leírás";
                    PDFReport.r[2].fejlecadat[10] = "Megnev.";
                    PDFReport.r[2].fejlecadat[11] = "tkod";
                    PDFReport.r[2].szelesseg[0] = 8;
                    PDFReport.r[2].szelesseg[1] = 12;
                    PDFReport.r[2].szelesseg[2] = 9;
                    PDFReport.r[2].szelesseg[3] = 8;
                    PDFReport.r[2].szelesseg[4] = 4;
                    PDFReport.r[2].szelesseg[5] = 9;
                    PDFReport.r[2].szelesseg[6] = 4;
                    PDFReport.r[2].szelesseg[7] = 8;
                    PDFReport.r[2].szelesseg[8] = 9;
                    PDFReport.r[2].szelesseg[9] = 8;
                    PDFReport.r[2].szelesseg[10] = 11;
                    PDFReport.r[2].szelesseg[11] = 9;
                    PDFReport.r[2].igazitas[2] = 2;
                    PDFReport.r[2].igazitas[4] = 2;
                    PDFReport.r[2].igazitas[6] = 2;
                    PDFReport.r[2].igazitas[5] = 2;
                    PDFReport.r[2].igazitas[8] = 2;
                    PDFReport.r[2].igazitas[11] = 2;
                    PDFReport.r[3].fontsize = cols;
                    PDFReport.r[3].fontstyle = 2;
                    PDFReport.r[3].balmargo = 0;
                    // Row style 3 has 7 columns; its first column keeps the width of 8 used by the
                    // detail layout.
                    PDFReport.r[3].oszlopokszama = 7;
                    PDFReport.r[3].tablaszelesseg = 100;
                    PDFReport.r[3].szelesseg[0] = 8;
                    PDFReport.r[3].szelesseg[1] = 33;
                    PDFReport.r[3].szelesseg[2] = 9;
                    PDFReport.r[3].szelesseg[3] = 13;
                    PDFReport.r[3].szelesseg[4] = 8;
                    PDFReport.r[3].szelesseg[5] = 19;
                    PDFReport.r[3].szelesseg[6] = 9;
                    PDFReport.r[3].igazitas[2] = 2;
                    PDFReport.r[3].igazitas[5] = 2;
                    PDFReport.r[3].igazitas[4] = 2;
                    PDFReport.r[3].igazitas[6] = 2;
                }
                csvcreate csv1 = new csvcreate();
                csv1.Listakod = par.listakod;
                // For CSV output the file name comes from the `csvcreate` instance instead of the
                // PDF.
                if (par.output == 1)
                {
                    par.pdffilename = csv1.filename;
                }
                b1 = true;
                // Passes the number of tax kinds to the job as `jx`.
                int j = fk.tablazat.adonemek.Count();
                // The job gets everything it writes to, the report, CSV, context and parameters,
                // plus the raw `tobbiadonem` string rather than the split list.
                var cl = new NavfolyolistaMunka { kornyezet = new NavfolyolistaKornyezet { fk = fk, provider = this }, listaparam = listaparam, tobbiadonem = tobbiadonem, _wkdc = _wkdc, par = par, PDFReport = PDFReport, csv = csv1, b1 = b1, jx = j };
                // Runs `Futtat` inside a modal progress dialog owned by the main window; reading
                // `bbreak` afterwards tells whether the run stopped early.
                var pResult = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "", cl.Futtat, new ProgressDialog.ProgressDialogSettings(true, true, false));
                bbreak = cl.bbreak;
                if (par.output == 0)
                {
                    // Draws a closing line across the full width before the document is finalized
                    // and written out.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] baPDFDoc1 = new byte[1];
                    // Saves the PDF file; the file name is read back from the report afterwards.
                    PDFReport.pdfSave(ref baPDFDoc1);
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    csv1.Save();
                }
                return (bresult && (!bbreak));
            }
            catch
            {
                // Any exception, including one thrown during setup or saving, turns into a plain
                // false with no error detail.
                return false;
            }
        }
    }
}
