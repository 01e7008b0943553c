/*
 * Builds two asset reports, an inventory list and a list of discontinued assets, each written
 * either as a PDF table or as a CSV file depending on par.output (0 or 1). Each report method runs
 * an SQL query through the entity context and loads the rows into a collection. It then hands the
 * rows, the report writers and the parameters to a worker object run under a progress dialog, and
 * afterwards reads back totals and flags from it. The PDF path needs its column layout set before
 * the worker draws rows, and the totals row and save after it returns.
 * EszkozmegszuntListasqlosszeallit supplies the SQL text for the discontinued-asset list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true only when the worker was not stopped and no exception escaped; any
        /// exception is swallowed and reported as false. The output file name is passed back to the
        /// caller through parx.pdffilename.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool eleltarlista(ref Listaparams parx)
        {

            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                kontirdataEntities Entities = new kontirdataEntities(ConnString);

                Int32 aktuserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                Boolean result = true;
                string str1;
                string str2;
                string str3;
                Int16 n;
                int n1 = 0;

                // The period description is passed to the PDF heading routine; the CSV path does
                // not use it.
                str1 = GetIdoszakParam(parx.idoszak_azonosito);

                // The PDF object is created for both outputs, because the worker always receives
                // it, even when par.output is 1.
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(Entities, ref PDFReport, par, str1);
                    parx.pdffilename = PDFReport.fname;
                    // The font size chosen here (8 when pdfoldaltip is 0, otherwise 9) is kept in
                    // n1 so the signature block after the totals can restore it.
                    if (par.pdfoldaltip == 0)
                        n1 = 8;
                    else
                        n1 = 9;
                    PDFReport.r[1].fontsize = n1;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 9;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].fejlecadat[0] = "Könyvelési időszak";
                    PDFReport.r[1].fejlecadat[1] = "Tárgyhó";
                    PDFReport.r[1].fejlecadat[2] = "Szám";
                    PDFReport.r[1].fejlecadat[3] = "Kiadmány keltezése";
                    PDFReport.r[1].fejlecadat[4] = "Utolsó nyilvántartásba vétel dátum";
                    PDFReport.r[1].fejlecadat[5] = "Bruttó érték";
                    PDFReport.r[1].fejlecadat[6] = "Nettó érték";
                    PDFReport.r[1].fejlecadat[7] = "+ECS érték";
                    PDFReport.r[1].fejlecadat[8] = "=FT érték";
                    // The nine widths add up to the table width of 100 (12+12+20+8+8+4×10).
                    // Changing a column means rebalancing the others.
                    PDFReport.r[1].szelesseg[0] = 12;
                    PDFReport.r[1].szelesseg[1] = 12;
                    PDFReport.r[1].szelesseg[2] = 20;
                    PDFReport.r[1].szelesseg[3] = 8;
                    PDFReport.r[1].szelesseg[4] = 8;
                    PDFReport.r[1].szelesseg[5] = 10;
                    PDFReport.r[1].szelesseg[6] = 10;
                    PDFReport.r[1].szelesseg[7] = 10;
                    PDFReport.r[1].szelesseg[8] = 10;
                    // Only the four amount columns (indexes 5 to 8) get igazitas 2; the text and
                    // date columns keep whatever the report object starts with.
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                }

                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    // For CSV output the caller gets the CSV writer's file name in the same
                    // pdffilename field used for PDFs.
                    parx.pdffilename = csv.filename;
                    n = 1;
                    // The CSV header has ten columns, starting with Szervezet, one more than the
                    // PDF table. Cellamodi is numbered from 1 through the post-incremented n.
                    csv.Cellamodi(n++, "Szervezet", csvCellState.texString);
                    csv.Cellamodi(n++, "Könyvelési időszak", csvCellState.texString); 
                    csv.Cellamodi(n++, "Tárgyhó", csvCellState.texString); 
                    csv.Cellamodi(n++, "Szám", csvCellState.texString); 
                    csv.Cellamodi(n++, "Kiadmány keltezése", csvCellState.texString); 
                    csv.Cellamodi(n++, "Utolsó nyilvántartásba vétel dátum", csvCellState.texString); 
                    csv.Cellamodi(n++, "Bruttó érték", csvCellState.texString);
                    csv.Cellamodi(n++, "Nettó érték", csvCellState.texString);
                    csv.Cellamodi(n++, "+ECS érték", csvCellState.texString);
                    csv.Cellamodi(n++, "=FT érték", csvCellState.texString);
                    // The header row is written before the worker adds any data rows.
                    csv.Write(true);
                }
                // The statement text comes from EszkozleltariListasqlosszeallit. Only @mddatum is
                // bound, so that text must not reference other parameters.
                str3 = EszkozleltariListasqlosszeallit(par);
                bool b1 = true; 
                IEnumerable<eszkozleltar> lista = Entities.Database.SqlQuery<eszkozleltar>(str3, new SqlParameter("@mddatum", par.datumig));
                // The query result is copied into a collection before the dialog starts, so the
                // row count jx is known up front and is passed to the worker.
                ObservableCollection<eszkozleltar> observable = new ObservableCollection<eszkozleltar>(lista);
                Int32 jx = observable.Count();
                decimal br = 0;
                decimal net = 0;
                decimal ecs = 0;
                decimal ft = 0;
                LeltarListaMunka munka = new LeltarListaMunka { observable = observable, par = par, PDFReport = PDFReport, b1 = b1, csv = csv, jx = jx };
                // Futtat does the per-row output and summing inside the progress dialog.
                // Everything the rest of this method needs comes back through fields of munka,
                // read on the following lines.
                var answer = kontirdotnet.ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "Feldolgozás folyamatban ...", munka.Futtat, new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true, false));
                br = munka.br; net = munka.net; ecs = munka.ecs; ft = munka.ft;
                b1 = munka.b1;
                bbreak = munka.bbreak;
                // The totals row and signature block are drawn only after the worker returns, so
                // they follow the last data row.
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    // Every cell is cleared first so the totals row shows only the four summed
                    // amounts and no text left over from the last data row.
                    for (Int32 i = 0; i < PDFReport.r[1].oszlopokszama; i++)
                        PDFReport.r[1].adat[i] = String.Empty;

                    PDFReport.r[1].adat[5] = string.Format(prgvar.numformat, br);
                    PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, net);
                    PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, ecs);
                    PDFReport.r[1].adat[8] = string.Format(prgvar.numformat, ft);
                    PDFReport.TablazatSorRajzol(1, b1);

                    // After a gap, the table is reconfigured as three equal columns (3×33.33) for
                    // the signature block. It draws one row of dotted lines and one row of
                    // captions, both with false as the second argument, unlike the totals row,
                    // which uses b1.
                    PDFReport.Soremeles(20);
                    PDFReport.r[1].fontsize = n1;
                    PDFReport.r[1].oszlopokszama = 3;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].szelesseg[0] = 33.33;
                    PDFReport.r[1].szelesseg[1] = 33.33;
                    PDFReport.r[1].szelesseg[2] = 33.33;
                    PDFReport.r[1].igazitas[0] = 1;
                    PDFReport.r[1].igazitas[1] = 1;
                    PDFReport.r[1].igazitas[2] = 1;
                    PDFReport.r[1].adat[0] = "...............................................";
                    PDFReport.r[1].adat[1] = "...............................................";
                    PDFReport.r[1].adat[2] = "...............................................";
                    PDFReport.TablazatSorRajzol(1, false);
                    PDFReport.r[1].adat[0] = "ügyintéző";
                    PDFReport.r[1].adat[1] = "tételes nyilvántartást vezető";
                    PDFReport.r[1].adat[2] = "pénzügyi ellenőr";
                    PDFReport.TablazatSorRajzol(1, false);

                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] rawoutmp = new byte[1];
                    PDFReport.pdfSave(ref rawoutmp);
                    // The file name is read again after saving, so the caller gets the name the
                    // report holds once pdfSave has run.
                    parx.pdffilename = PDFReport.fname;

                }
                if (par.output == 1)
                {
                    csv.Save();

                }

                // bbreak comes from the worker; when it is set, the method reports false even
                // though the partial file has been saved.
                return result && !bbreak;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the discontinued-asset query. An asset is listed only if it has at least one
        /// kontirsav row with programkod 602 to 610. The earliest such row (ordered by s05, then
        /// kulcs) gives the discontinuation date and name, and cross apply drops assets without
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String EszkozmegszuntListasqlosszeallit(Listaparams par)
        {
            String sqltxt = String.Empty;
            sqltxt = "select eszkoz.*, megszunes.megszunesnev, " + Environment.NewLine;
            // brutto is the asset's opening gross value plus a signed sum of s60 over its
            // kontirsav rows up to the discontinuation date. Rows with the first s95 value add and
            // rows with the second subtract. Example: an opening value of 1000, one adding row of
            // 200 and one subtracting row of 50 give 1150.
            sqltxt = sqltxt + " isnull(eszkoz.eszknyitobrutto, 0) + isnull((select sum(case when k.s95 = '100001,18;' then k.s60 when k.s95 = '130000,18;' then -k.s60 else 0 end) " + Environment.NewLine;
            sqltxt = sqltxt + "  from kontirsav k where k.s90 = eszkoz.eszkkod and k.s05 <= megszunes.datum), 0) as brutto, " + Environment.NewLine;
            // elszecs follows the same pattern with its own two pairs of s95 values and its own
            // opening column. isnull turns a missing opening value or an empty sum into 0.
            sqltxt = sqltxt + " isnull(eszkoz.eszknyitoecsszt, 0) + isnull((select sum(case when k.s95 in ('130024,18;', '150722,18;') then k.s60 when k.s95 in ('130030,18;', '150728,18;') then -k.s60 else 0 end) " + Environment.NewLine;
            sqltxt = sqltxt + "  from kontirsav k where k.s90 = eszkoz.eszkkod and k.s05 <= megszunes.datum), 0) as elszecs " + Environment.NewLine;
            sqltxt = sqltxt + " from eszkoz " + Environment.NewLine;
            sqltxt = sqltxt + " cross apply (select top 1 k.s05 as datum, k.s45 as megszunesnev from kontirsav k " + Environment.NewLine;
            sqltxt = sqltxt + "  where k.s90 = eszkoz.eszkkod and k.programkod between 602 and 610 order by k.s05, k.kulcs) as megszunes " + Environment.NewLine;
            // Both dates are inclusive; the caller must bind @datumtol and @mddatum.
            sqltxt = sqltxt + " where megszunes.datum between @datumtol and @mddatum " + Environment.NewLine;
            sqltxt = sqltxt + " order by " + Environment.NewLine;
            // par.sorrend picks the ordering: 0 by code, 1 by name, 2 by inventory number, 3 by
            // discontinuation date, 4 by eszkfoksz. Options 3 and 4 use the asset code as a
            // tiebreaker.
            if (par.sorrend == 0) sqltxt = sqltxt + " eszkoz.eszkkod " + Environment.NewLine;
            if (par.sorrend == 1) sqltxt = sqltxt + " eszkoz.eszknev " + Environment.NewLine;
            if (par.sorrend == 2) sqltxt = sqltxt + " eszkoz.eszkleltariszam " + Environment.NewLine;
            if (par.sorrend == 3) sqltxt = sqltxt + " megszunes.datum, eszkoz.eszkkod " + Environment.NewLine;
            if (par.sorrend == 4) sqltxt = sqltxt + " eszkoz.eszkfoksz, eszkoz.eszkkod " + Environment.NewLine;

            return sqltxt;

        }

        /// <summary>
        /// Follows the same flow as eleltarlista, but with ten PDF columns and twelve CSV columns,
        /// two date parameters, and totals kept in an eszkozleltar object rather than in separate
        /// decimals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool emegszuneslista(ref Listaparams parx)
        {

            try
            {
                Listaparams par = parx;
                bool bbreak = false;
                kontirdataEntities Entities = new kontirdataEntities(ConnString);

                Int32 aktuserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                Boolean result = true;
                string str1;
                string str2;
                string str3;
                Int16 n;

                str1 = GetIdoszakParam(parx.idoszak_azonosito);

                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(),false);
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(Entities, ref PDFReport, par, str1);
                    parx.pdffilename = PDFReport.fname;
                    int n1;
                    if (par.pdfoldaltip == 0)
                        n1 = 8;
                    else
                        n1 = 9;
                    PDFReport.r[1].fontsize = n1;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 10;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].fejlecadat[0] = "Könyvelési időszak";
                    PDFReport.r[1].fejlecadat[1] = "Tárgyhó";
                    PDFReport.r[1].fejlecadat[2] = "Szám";
                    PDFReport.r[1].fejlecadat[3] = "Megszüntetés elszámolásának számlaszáma";
                    PDFReport.r[1].fejlecadat[4] = "Kiadmány keltezése";
                    PDFReport.r[1].fejlecadat[5] = "Megszüntetés elszámolásának száma";
                    PDFReport.r[1].fejlecadat[6] = "Utolsó nyilvántartásba vétel dátum";
                    PDFReport.r[1].fejlecadat[7] = "Bruttó érték";
                    PDFReport.r[1].fejlecadat[8] = "Nettó érték";
                    PDFReport.r[1].fejlecadat[9] = "Bruttó érték elszámolása";
        
                    // These widths also add up to 100 (10+10+13+13+8+8+8+10+10+10).
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].szelesseg[1] = 10;
                    PDFReport.r[1].szelesseg[2] = 13;
                    PDFReport.r[1].szelesseg[3] = 13;
                    PDFReport.r[1].szelesseg[4] = 8;
                    PDFReport.r[1].szelesseg[5] = 8;
                    PDFReport.r[1].szelesseg[6] = 8;
                    PDFReport.r[1].szelesseg[7] = 10;
                    PDFReport.r[1].szelesseg[8] = 10;
                    PDFReport.r[1].szelesseg[9] = 10;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                    PDFReport.r[1].igazitas[9] = 2;

                }

                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;
                if (par.output == 1)
                {
                    parx.pdffilename = csv.filename;
                    n = 1;
                    csv.Cellamodi(n++, "Szervezet kód", csvCellState.texString);
                    csv.Cellamodi(n++, "Szervezet", csvCellState.texString);
                    csv.Cellamodi(n++, "Könyvelési időszak", csvCellState.texString);
                    csv.Cellamodi(n++, "Tárgyhó", csvCellState.texString);
                    csv.Cellamodi(n++, "Szám", csvCellState.texString);
                    csv.Cellamodi(n++, "Megszüntetés elszámolásának számlaszáma", csvCellState.texString);
                    csv.Cellamodi(n++, "Kiadmány keltezése", csvCellState.texString);
                    csv.Cellamodi(n++, "Megszüntetés elszámolásának száma", csvCellState.texString);
                    csv.Cellamodi(n++, "Utolsó nyilvántartásba vétel dátum", csvCellState.texString);
                    csv.Cellamodi(n++, "Bruttó érték", csvCellState.texString);
                    csv.Cellamodi(n++, "Nettó érték", csvCellState.texString);
                    csv.Cellamodi(n++, "Bruttó érték elszámolása", csvCellState.texString);
                    csv.Write(true);
                }
                str3 = EszkozmegszuntListasqlosszeallit(par);
                bool b1 = true;
                // Both bound parameters match the names used in the text from
                // EszkozmegszuntListasqlosszeallit.
                IEnumerable<eszkozleltar> lista = Entities.Database.SqlQuery<eszkozleltar>(str3, new SqlParameter("@mddatum", par.datumig), new SqlParameter("@datumtol", par.datumtol));
                ObservableCollection<eszkozleltar> observable = new ObservableCollection<eszkozleltar>(lista);
                Int32 jx = observable.Count();
                // sumi is zeroed here and handed to the worker. The totals printed later are read
                // from this same object, because this method adds nothing to it itself.
                eszkozleltar sumi = new eszkozleltar();
                sumi.brutto = 0;
                sumi.elszecs = 0;
                MegszuntListaMunka munka = new MegszuntListaMunka { observable = observable, par = par, PDFReport = PDFReport, b1 = b1, sumi = sumi, csv = csv, jx = jx };
                var answer = kontirdotnet.ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "Feldolgozás folyamatban ...", munka.Futtat, new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true, false));
                b1 = munka.b1;
                bbreak = munka.bbreak;

                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    for (Int32 i = 0; i<=PDFReport.r[1].oszlopokszama; i++)
                        PDFReport.r[1].adat[i] = String.Empty;

                    PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, sumi.brutto);
                    // The net total is derived rather than summed: gross minus the elszecs total.
                    // For example, 1150 gross and 400 elszecs print 750.
                    PDFReport.r[1].adat[8] = string.Format(prgvar.numformat, sumi.brutto - sumi.elszecs);
                    PDFReport.r[1].adat[9] = string.Format(prgvar.numformat, sumi.elszecs);
                    // The totals row is drawn with fontstyle 2, which the data rows do not get
                    // from this method.
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] rawoutmp = new byte[1];
                    PDFReport.pdfSave(ref rawoutmp);
                    parx.pdffilename = PDFReport.fname;

                }

                if (par.output == 1)
                {
                    csv.Save();

                }

                // A worker stop or a caught exception makes the method return false, as in
                // eleltarlista.
                return result && !bbreak;

            }
            catch
            {
                return false;
            }
        }


    }

}
