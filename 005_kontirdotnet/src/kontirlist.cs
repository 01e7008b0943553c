/*
 * Builds a per-account statistics list, either as a PDF table or as a CSV file, depending on
 * par.output (0 for PDF, 1 for CSV). statlista fills a StatListaMunka object with the parameters,
 * a fresh entity context, the output writers and the SQL text. It then runs a.Futtat on a
 * background worker behind a progress dialog. Once the dialog returns, it finalises and saves
 * whichever output was chosen. The method returns false when an exception is thrown or when
 * a.bbreak is true after the run.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        /// <summary>
        /// parx is copied into a.par, so the file name written to a.par.pdffilename is the value
        /// the caller reads back. Any exception anywhere in the body is swallowed and turns into a
        /// false result, and then neither the PDF nor the CSV gets saved.
        /// </summary>
        public bool statlista(ref Listaparams parx)
        {
            
    bool statlistareturn = true;
    try
    { 
      StatListaMunka a = new StatListaMunka();
      a.par = parx;
      a.bbreak = false;
      // Each call opens its own context on ConnString, and the worker uses it through the shared
      // StatListaMunka object.
      a._wkdc = new kontirdataEntities(ConnString);

      int fel_id = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

      string IdoszakParam = GetIdoszakParam((int) parx.idoszak_azonosito);

      // The PDF report object is created for CSV output too, but it is only configured and saved
      // when output is 0.
      a.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

      kontirdotnet.ProgressDialog.ProgressDialogResult x;

      if (a.par.output == 0)
      {
          pdflistafejlecekkitolt(a._wkdc, ref a.PDFReport, a.par, IdoszakParam);

          a.par.pdffilename = a.PDFReport.fname;


          // Page type 0 gives body font size 8, and any other value gives 9.
          int fs = 0;
          if (a.par.pdfoldaltip == 0) fs = 8;
              else fs = 9;


          a.PDFReport.r[1].fontsize = fs;

          a.PDFReport.r[1].fejfontstyle = 2;                    ///FontStyle.Bold
          a.PDFReport.r[1].fejfontsize = 8;

          a.PDFReport.r[1].fejlecalavonal = true;
          // The ten columns include a leading column 0 with an empty header and zero width. The
          // widths of columns 1 to 9 are 20 + 8 × 10 = 100, which matches tablaszelesseg.
          a.PDFReport.r[1].oszlopokszama = 10;
          a.PDFReport.r[1].tablaszelesseg = 100;
          a.PDFReport.r[1].balmargo = 0;

          // Header cells 1 to 9 match the nine result columns of the query, from szamla to
          // tetelszam, in the same order.
          a.PDFReport.r[1].fejlecadat[0] = "";
          a.PDFReport.r[1].fejlecadat[1] = "Számlatükör szám"; 
          a.PDFReport.r[1].fejlecadat[2] = "Szla";             
          a.PDFReport.r[1].fejlecadat[3] = "Partner";          
          a.PDFReport.r[1].fejlecadat[4] = "Tartomány kezdete";
          a.PDFReport.r[1].fejlecadat[5] = "Tartomány vége";   
          a.PDFReport.r[1].fejlecadat[6] = "Aktív időszak kezdete";
          a.PDFReport.r[1].fejlecadat[7] = "Aktív időszak vége";  
          a.PDFReport.r[1].fejlecadat[8] = "Kívüli időszakok száma";
          a.PDFReport.r[1].fejlecadat[9] = "Tételszám";  
          
          
          a.PDFReport.r[1].szelesseg[0] = 0;                    
          a.PDFReport.r[1].szelesseg[1] = 20;                   
          a.PDFReport.r[1].szelesseg[2] = 10;                   
          a.PDFReport.r[1].szelesseg[3] = 10;                   
          a.PDFReport.r[1].szelesseg[4] = 10;                   
          a.PDFReport.r[1].szelesseg[5] = 10;                   
          a.PDFReport.r[1].szelesseg[6] = 10;                   
          a.PDFReport.r[1].szelesseg[7] = 10;                   
          a.PDFReport.r[1].szelesseg[8] = 10;                   
          a.PDFReport.r[1].szelesseg[9] = 10;                   

          // Columns 2 to 9 get alignment code 2, while column 1, the account number, keeps its
          // default.
          a.PDFReport.r[1].igazitas[2] = 2;
          a.PDFReport.r[1].igazitas[3] = 2;
          a.PDFReport.r[1].igazitas[4] = 2;
          a.PDFReport.r[1].igazitas[5] = 2;
          a.PDFReport.r[1].igazitas[6] = 2;
          a.PDFReport.r[1].igazitas[7] = 2;
          a.PDFReport.r[1].igazitas[8] = 2;
          a.PDFReport.r[1].igazitas[9] = 2;

      }

      a.csv = new csvcreate();
      a.csv.Listakod = a.par.listakod;
      // The CSV header has the same nine titles as the PDF, numbered from cell 1, and Write(true)
      // writes this header row before the worker adds data.
      if (a.par.output == 1)
      {
          a.par.pdffilename = a.csv.filename;
          short k = 1;
          a.csv.Cellamodi(k++, "Számlatükör szám", csvCellState.texString);
          a.csv.Cellamodi(k++, "Szla", csvCellState.texString);
          a.csv.Cellamodi(k++, "Partner", csvCellState.texString);
          a.csv.Cellamodi(k++, "Tartomány kezdete", csvCellState.texString);
          a.csv.Cellamodi(k++, "Tartomány vége", csvCellState.texString);
          a.csv.Cellamodi(k++, "Aktív időszak kezdete", csvCellState.texString);
          a.csv.Cellamodi(k++, "Aktív időszak vége", csvCellState.texString);
          a.csv.Cellamodi(k++, "Kívüli időszakok száma", csvCellState.texString);
          a.csv.Cellamodi(k++, "Tételszám", csvCellState.texString);
          a.csv.Write(true);

      }

        // a felhasználó (@kruserid) könyvelései (kontirsav.kruserid) az időszakban, főkönyvi számonként (tartozik s25 és követel s27 oldal):
        // bizonylatok, partnerek száma, az első és utolsó tétel dátuma a @datumtol-@datumig tartományban, az időszak kezdete és vége,
        // a tartományon kívüli és a tartománybeli tételek száma; a PDF 1-9. oszlopa
        a.sql = string.Empty;
        // Because of the union, a posting row is counted once under its s25 account and once under
        // its s27 account. For example, a row with s25 = 311 and s27 = 466 dated inside the range
        // adds 1 to tetelszam for both 311 and 466. The convert style 102 formats dates as
        // yyyy.mm.dd.
        a.sql += "select x.szamla, count(distinct case when x.bent = 1 then x.bizonylatid end) as szla," + Environment.NewLine;
        a.sql += "count(distinct case when x.bent = 1 and x.partnerid > 0 then x.partnerid end) as partner," + Environment.NewLine;
        a.sql += "convert(nvarchar(10), min(case when x.bent = 1 then x.s05 end), 102) as tartomanykezdete," + Environment.NewLine;
        a.sql += "convert(nvarchar(10), max(case when x.bent = 1 then x.s05 end), 102) as tartomanyvege," + Environment.NewLine;
        a.sql += "convert(nvarchar(10), i.idoszak_kezdete, 102) as idoszakkezdete, convert(nvarchar(10), i.idoszak_vege, 102) as idoszakvege," + Environment.NewLine;
        a.sql += "sum(1 - x.bent) as kivuli, sum(x.bent) as tetelszam" + Environment.NewLine;
        // Rows whose s05 date is null get bent = 0, so they are counted in kivuli.
        a.sql += "from (select k.s25 as szamla, k.bizonylatid, k.partnerid, k.s05, k.vegleges, k.idoszak_azonosito," + Environment.NewLine;
        a.sql += "case when k.s05 between @datumtol and @datumig then 1 else 0 end as bent" + Environment.NewLine;
        a.sql += "from dbo.kontirsav k where k.idoszak_azonosito = @idoszak_azonosito and k.kruserid = @kruserid" + Environment.NewLine;
        a.sql += "union all" + Environment.NewLine;
        a.sql += "select k.s27, k.bizonylatid, k.partnerid, k.s05, k.vegleges, k.idoszak_azonosito," + Environment.NewLine;
        a.sql += "case when k.s05 between @datumtol and @datumig then 1 else 0 end" + Environment.NewLine;
        a.sql += "from dbo.kontirsav k where k.idoszak_azonosito = @idoszak_azonosito and k.kruserid = @kruserid) x" + Environment.NewLine;
        a.sql += "inner join dbo.idoszak i on i.idoszak_azonosito = x.idoszak_azonosito" + Environment.NewLine;
        // The "is not null" filter drops the side of a posting that has no account, so a one-sided
        // row is counted only once.
        a.sql += "where x.szamla is not null" + Environment.NewLine;
        // teteltipus 1 keeps only final rows (vegleges non-zero), 2 keeps only non-final or null
        // ones, and any other value keeps all rows.
        if (a.par.teteltipus == 1) a.sql += "and isnull(x.vegleges, 0) <> 0" + Environment.NewLine;
        if (a.par.teteltipus == 2) a.sql += "and isnull(x.vegleges, 0) = 0" + Environment.NewLine;
        a.sql += "group by x.szamla, i.idoszak_kezdete, i.idoszak_vege" + Environment.NewLine;
        a.sql += "order by x.szamla" + Environment.NewLine;

        a.b1 = true;
        // jx holds the number of selected users and is set before the worker starts.
        a.jx = a.par.userek.Count();

        // a.Futtat runs on a BackgroundWorker while the modal progress dialog is shown. The dialog
        // result x is not read afterwards.
        x = kontirdotnet.ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "Statisztika lista",
            new System.Action<System.ComponentModel.BackgroundWorker, System.ComponentModel.DoWorkEventArgs>(a.Futtat),
            new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true, false));

        if (a.par.output == 0)
        {
            // PDF finalisation must follow the worker run, because the worker adds the rows to the
            // same report object.
            a.PDFReport.Vonalrajzol(0, 100);
            a.PDFReport.Veglegesit();

            a.PDFReport.kellsave = true;

            // A one-byte buffer is passed by reference to pdfSave.
            byte[] s3 = new byte[1];

            a.PDFReport.pdfSave(ref s3);

            // The file name is read again after saving, so the caller gets the name as it stands
            // once pdfSave has run.
            a.par.pdffilename = a.PDFReport.fname;
        }


        if (a.par.output == 1)
        {
            a.csv.Save();
        }

            // A true bbreak after the run, for example from an interrupted run, makes the result
            // false even though the output has already been saved.
            statlistareturn = statlistareturn && (!a.bbreak);
        }
        catch { return false; }

            return statlistareturn;
        }
    }
}
