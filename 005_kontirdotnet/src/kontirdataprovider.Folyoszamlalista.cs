/*
 * Produces the partner account statement either as a PDF (output 0) or as CSV rows (output 1), and
 * separately loads and saves a user's selection of kiv_kv_kh breakdown items. Folyoszamlalista
 * stores the parameters and report objects in fields, builds and runs the master query, then runs
 * Folyoszamlalistafeldolgozas inside a progress dialog. Per master row, that worker runs the
 * detail query, writes item lines and adds amounts per currency to partszerint (current partner)
 * and mindossz (grand total). After the dialog returns, Folyoszamlalista prints the last partner's
 * subtotal and the grand totals and saves the file. The shared fields must be set before the
 * dialog starts, because the worker only reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace kontirdotnet
{
  public partial class kontirdataprovider
  {
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool Folyoszamlalista(ref Listaparams parx)
    {
      // Any exception thrown in this method is caught and turned into a false result.
      try
      {
        // Kept in a field because the background worker reads the same parameters.
        par = parx;
        // Reset so a cancellation left over from an earlier run cannot make this run report
        // failure.
        bbreak = false;
        // This context stays in _wkdc because the worker runs every detail query on it.
        _wkdc = new kontirdataEntities(ConnString);
        var loguserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
        // balolen is never changed, so the return value is decided by bbreak alone.
        var balolen = true;
        var idoszak = GetIdoszakParam((int)parx.idoszak_azonosito);
        PDFReport = new TPDFReport(strproc.PdfDllPath(), false);

        if (par.output == 0)
        {
          // Headers are filled first; PDFReport.fname is only read into par.pdffilename after this
          // call.
          pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, idoszak);
          par.pdffilename = PDFReport.fname;

          var meret = 0;
          // Page type 0 uses size 8 for item lines, any other value uses 9. The partner header row
          // is one size larger.
          if (par.pdfoldaltip == 0)
          {
            meret = 8;
          }
          else
          {
            meret = 9;
          }

          // Row layout 1 is the partner header printed by the worker (name, tax number, EU tax
          // number, address, bank account). Its widths 30+10+10+30+20 sum to the table width of
          // 100.
          PDFReport.r[1].fontsize = meret + 1;
          PDFReport.r[1].fontstyle = 2;
          PDFReport.r[1].balmargo = 0;
          PDFReport.r[1].tablaszelesseg = 100;
          PDFReport.r[1].oszlopokszama = 5;
          PDFReport.r[1].fejlecadat[0] = "";
          PDFReport.r[1].szelesseg[0] = 30;
          PDFReport.r[1].fejlecadat[1] = "";
          PDFReport.r[1].szelesseg[1] = 10;
          PDFReport.r[1].fejlecadat[2] = "";
          PDFReport.r[1].szelesseg[2] = 10;
          PDFReport.r[1].fejlecadat[3] = "";
          PDFReport.r[1].szelesseg[3] = 30;
          PDFReport.r[1].fejlecadat[4] = "";
          PDFReport.r[1].szelesseg[4] = 20;

          // Row layout 2 is the item line. Column 0 is the invoice reference, 1 currency, 2
          // serial, 3 document id, 4 text or partner name, 5–9 the charge side, 10–13 the
          // settlement side and 14 the invoice balance.
          PDFReport.r[2].fontsize = meret;
          PDFReport.r[2].fontstyle = 0;
          PDFReport.r[2].balmargo = 0;
          PDFReport.r[2].tablaszelesseg = 100;
          PDFReport.r[2].oszlopokszama = 15;

          PDFReport.r[2].fejlecadat[0] = "";
          PDFReport.r[2].fejlecadat[1] = "";
          PDFReport.r[2].fejlecadat[2] = "";
          PDFReport.r[2].fejlecadat[3] = "";
          PDFReport.r[2].fejlecadat[4] = "";
          PDFReport.r[2].fejlecadat[5] = "";
          PDFReport.r[2].fejlecadat[6] = "";
          PDFReport.r[2].fejlecadat[7] = "";
          PDFReport.r[2].fejlecadat[8] = "";
          PDFReport.r[2].fejlecadat[9] = "";
          PDFReport.r[2].fejlecadat[10] = "";
          PDFReport.r[2].fejlecadat[11] = "";
          PDFReport.r[2].fejlecadat[12] = "";
          PDFReport.r[2].fejlecadat[13] = "";
          PDFReport.r[2].fejlecadat[14] = "";

          // With currency shown, the widths 6+3+6+6+8+7+6+5+9+9+6+2+9+9+9 sum to 100 when both
          // optional columns are on and osszevonas is off. A hidden serial or document id column
          // moves its 6 into column 4, and osszevonas moves column 7's 5 into column 4, so the sum
          // stays 100.
          if (par.devizamegjelenjen) {
            PDFReport.r[2].szelesseg[0] = 6;
            PDFReport.r[2].szelesseg[1] = 3;
            PDFReport.r[2].szelesseg[2] = par.sorszamis ? 6 : 0;
            PDFReport.r[2].szelesseg[3] = par.bizkodis ? 6 : 0;
            PDFReport.r[2].szelesseg[4] = 8 + (!par.bizkodis ? 6 : 0) + (!par.sorszamis ? 6 : 0) + (par.osszevonas ? 5 : 0);
            PDFReport.r[2].szelesseg[5] = 7;
            PDFReport.r[2].szelesseg[6] = 6;
            PDFReport.r[2].szelesseg[7] = par.osszevonas ? 0 : 5;
            PDFReport.r[2].szelesseg[10] = 6;
            PDFReport.r[2].szelesseg[11] = 2;
            PDFReport.r[2].szelesseg[8] = 9;
            PDFReport.r[2].szelesseg[9] = 9;
            PDFReport.r[2].szelesseg[12] = 9;
            PDFReport.r[2].szelesseg[13] = 9;
            PDFReport.r[2].szelesseg[14] = 9;
          } else {
            // Without currency, currency columns 9 and 13 get width 0 and the wider amount columns
            // take their space. The widths 8+3+6+6+12+7.5+7.5+5+12+0+7+2+12+0+12 also sum to 100,
            // with the same moves into column 4.
            PDFReport.r[2].szelesseg[0] = 8;
            PDFReport.r[2].szelesseg[1] = 3;
            PDFReport.r[2].szelesseg[2] = par.sorszamis ? 6 : 0;
            PDFReport.r[2].szelesseg[3] = par.bizkodis ? 6 : 0;
            PDFReport.r[2].szelesseg[4] = 12 + (!par.bizkodis ? 6 : 0) + (!par.sorszamis ? 6 : 0) + (par.osszevonas ? 5 : 0);
            PDFReport.r[2].szelesseg[5] = 7.5;
            PDFReport.r[2].szelesseg[6] = 7.5;
            PDFReport.r[2].szelesseg[7] = par.osszevonas ? 0 : 5;
            PDFReport.r[2].szelesseg[10] = 7;
            PDFReport.r[2].fejlecadat[11] = "";
            PDFReport.r[2].szelesseg[11] = 2;
            PDFReport.r[2].szelesseg[8] = 12;
            PDFReport.r[2].fejlecadat[9] = string.Empty;
            PDFReport.r[2].szelesseg[9] = 0;
            PDFReport.r[2].szelesseg[12] = 12;
            PDFReport.r[2].fejlecadat[13] = string.Empty;
            PDFReport.r[2].szelesseg[13] = 0;
            PDFReport.r[2].szelesseg[14] = 12;
          }

          // Alignment 2 is set for the amount columns 7–9 and 12–14 only.
          PDFReport.r[2].igazitas[7] = 2;
          PDFReport.r[2].igazitas[8] = 2;
          PDFReport.r[2].igazitas[9] = 2;
          PDFReport.r[2].igazitas[12] = 2;
          PDFReport.r[2].igazitas[13] = 2;
          PDFReport.r[2].igazitas[14] = 2;
        }

        // csv is created for every output mode, but rows are written to it only when output is 1.
        csv = new csvcreate();
        csv.Listakod = par.listakod;

        // Writes the CSV header row. n is the 1-based cell index, incremented once per cell, and
        // the optional cells depend on sorszamis, bizkodis, osszevonas and devizamegjelenjen.
        if (par.output == 1) {
          // In CSV mode, par.pdffilename reports the CSV file's name back to the caller.
          par.pdffilename = csv.filename;
          short n = 1;
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.sorszamis) { csv.Cellamodi(n++, "", csvCellState.texString); }
          if (par.bizkodis) { csv.Cellamodi(n++, "", csvCellState.texString); }
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.osszevonas) { csv.Cellamodi(n++, "", csvCellState.texString); }
          csv.Cellamodi(n++, "", csvCellState.texString);
          if (par.devizamegjelenjen) {
            csv.Cellamodi(n++, "", csvCellState.texString);
            csv.Cellamodi(n++, "", csvCellState.texString);
          }
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Cellamodi(n++, "", csvCellState.texString);

          if (par.devizamegjelenjen) {
            csv.Cellamodi(n++, "", csvCellState.texString);
            csv.Cellamodi(n++, "", csvCellState.texString);
          }

          csv.Cellamodi(n++, "", csvCellState.texString);
          csv.Write(true);
        }

        // The detail SQL is built once; the worker reruns it for every master row with different
        // parameter values.
        var sql_master = Folyolistasqlmaster(par);
        dsql = Folyolistasqldetail(par);
        // b1 stays true until the first item line is drawn and is passed to TablazatSorRajzol for
        // that line only.
        b1 = true;

        // @DevisoID is par.devvevoszallitoe. In the master SQL, value 2 keeps only non-HUF items
        // and tests the currency balance instead of the forint one. @PrcspId, @KrUserid and
        // @ListaKod are always passed, whichever partner filter the SQL contains.
        var x = _wkdc.Database.SqlQuery<Folyoszamlalistaclass>(sql_master, new SqlParameter("@DevisoID", par.devvevoszallitoe),
                                                              new SqlParameter("@PrcspId", par.pcsopid),
                                                              new SqlParameter("@KrUserid", prgvar.Aktuseradat.kruserid),
                                                              new SqlParameter("@ListaKod", par.listakod),
                                                              new SqlParameter("@mettol", par.datumtol),
                                                              new SqlParameter("@medig", par.datumig));
        // Materialized up front so the worker can know the row count and iterate the rows while
        // running detail queries on the same context.
        observable = new ObservableCollection<Folyoszamlalistaclass>(x);
        // jx is the denominator of the progress percentage. With zero rows the worker's loop body
        // never runs, so no division by zero happens.
        jx = observable.Count();
        // partszerint holds the current partner's per-currency totals and is reset at each partner
        // change; mindossz is never reset and gives the grand totals.
        partszerint = new FolyoEgyenlegDevnemenkentLista();
        mindossz = new FolyoEgyenlegDevnemenkentLista();

        // The dialog's result is not inspected; a cancellation reaches this method through bbreak
        // instead.
        ProgressDialog.ProgressDialogResult result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Adatok feldolgozása...",
                                                              new Action<BackgroundWorker, DoWorkEventArgs>((bw, e) => Folyoszamlalistafeldolgozas(bw, e)),
                                                              new ProgressDialog.ProgressDialogSettings(true, true, false));
        if (par.output == 0)
        {
          // Sort orders 0 and 1 group rows by partner. The worker prints a partner's subtotal only
          // when the next partner starts, so the last partner's subtotal is printed here.
          if (par.sorrend < 2)
          {
            PDFReport.Vonalrajzol(0, 100);
            // Every cell is cleared so that only the currency and total columns appear on the
            // subtotal lines.
            for (int i = 0; i < PDFReport.r[2].oszlopokszama; i++)
              PDFReport.r[2].adat[i] = string.Empty;
            PDFReport.r[2].fontstyle = 2;
            PDFReport.r[2].adat[4] = "";

            foreach (FolyoEgyenlegDevnemenkent sor in partszerint.lista)
            {
              // The currency code goes to column 9 when currency columns are shown, otherwise to
              // column 10, because column 9 then has zero width.
              PDFReport.r[2].adat[par.devizamegjelenjen ? 9 : 10] = sor.devrovnev;
              PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.sumeloir);
              PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, sor.sumkiegy);
              PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sor.sumegyenleg);
              PDFReport.TablazatSorRajzol(2, false);
            }
          }
          PDFReport.Vonalrajzol(0, 100);
          for (int i = 0; i < PDFReport.r[2].oszlopokszama; i++)
            PDFReport.r[2].adat[i] = string.Empty;
          PDFReport.r[2].fontstyle = 2;
          PDFReport.r[2].adat[4] = "";

          // One grand-total line is printed per currency collected in mindossz.
          foreach (FolyoEgyenlegDevnemenkent sor in mindossz.lista)
          {
            PDFReport.r[2].adat[par.devizamegjelenjen ? 9 : 10] = sor.devrovnev;
            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.sumeloir);
            PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, sor.sumkiegy);
            PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sor.sumegyenleg);
            PDFReport.TablazatSorRajzol(2, false);
          }

          PDFReport.Vonalrajzol(0, 100);

          PDFReport.Veglegesit();
          PDFReport.kellsave = true;
          // bytes is passed by ref to pdfSave; this method does not use what it returns.
          var bytes = new byte[1];
          PDFReport.pdfSave(ref bytes);
          // The file name is read again after saving and reported through par.pdffilename.
          par.pdffilename = PDFReport.fname;
        }
        // In CSV mode, the rows the worker wrote are saved here.
        if (par.output == 1)
          csv.Save();

        // Returns false when the user cancelled in the progress dialog.
        return balolen && !bbreak;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// These fields are shared between Folyoszamlalista and its background worker and are set by
    /// Folyoszamlalista before the dialog starts.
    /// </summary>
    private Listaparams par;
    private bool bbreak;
    private kontirdataEntities _wkdc;
    private TPDFReport PDFReport;
    private csvcreate csv;
    private bool b1;
    /// <summary>
    /// jx is the number of master rows, used for the progress percentage.
    /// </summary>
    private int jx;
    private ObservableCollection<Folyoszamlalistaclass> observable;
    /// <summary>
    /// dsql is the detail SQL text; the worker runs it for each master row.
    /// </summary>
    private string dsql;
    /// <summary>
    /// Per-currency totals: partszerint for the current partner, mindossz for the whole list.
    /// </summary>
    private FolyoEgyenlegDevnemenkentLista partszerint;
    private FolyoEgyenlegDevnemenkentLista mindossz;

    // a Folyoszamlalista háttérmunkája: partnerenként a tételek (dsql), összesítők devizanemenként
    private void Folyoszamlalistafeldolgozas(BackgroundWorker bw, DoWorkEventArgs e)
    {
      // rekord counts the master rows processed so far, for the progress percentage.
      int rekord = 0;
      // jj is the previous row's partner id. The master SQL only returns partnerid > 0, so the
      // first row always counts as a partner change.
      int jj = 0;
      // bpart stays true until the first partner header is printed, so no empty subtotal is
      // printed before the first partner.
      bool bpart = true;
      foreach (Folyoszamlalistaclass item in observable)
      {
        // Partner headers and subtotals are printed only for PDF with sort orders 0 or 1, where
        // rows arrive sorted by partner, so a new partnerid starts a group.
        if (par.output == 0 && par.sorrend < 2 && jj != item.partnerid)
        {
          // Closes the previous partner: prints its per-currency subtotals, then resets
          // partszerint for the new partner.
          if (!bpart)
          {
            PDFReport.Vonalrajzol(0, 100);
            for (int x = 0; x < PDFReport.r[2].oszlopokszama; x++) PDFReport.r[2].adat[x] = string.Empty;
            PDFReport.r[2].fontstyle = 2;
            foreach (FolyoEgyenlegDevnemenkent sor in partszerint.lista)
            {
              PDFReport.r[2].adat[par.devizamegjelenjen ? 9 : 10] = sor.devrovnev;
              PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, sor.sumeloir);
              PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, sor.sumkiegy);
              PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sor.sumegyenleg);
              PDFReport.TablazatSorRajzol(2, false);
            }
            PDFReport.r[2].fontstyle = 0;
            PDFReport.Soremeles(2);
            PDFReport.Vonalrajzol(0, 100);
            partszerint.Init();
          }
          PDFReport.r[1].adat[0] = item.nev;
          PDFReport.r[1].adat[1] = item.adoszam;
          PDFReport.r[1].adat[2] = item.euadoszam;
          PDFReport.r[1].adat[3] = item.cim;
          PDFReport.r[1].adat[4] = item.bankszam;
          PDFReport.TablazatSorRajzol(1, false);
          PDFReport.Vonalrajzol(0, 100);
          jj = item.partnerid;
          bpart = false;
        }

        // The master SQL already maps a null s40 to empty and a null currency to HUF, and the
        // detail SQL applies the same isnull, so each master row finds its own items.
        List<Folyoszamlalistadetailclass> adatlista = _wkdc.Database.SqlQuery<Folyoszamlalistadetailclass>(dsql,
                                                              new SqlParameter("@dev", item.dev ?? string.Empty),
                                                              new SqlParameter("@partnerid", item.partnerid),
                                                              new SqlParameter("@szlevkod", item.s40 ?? string.Empty),
                                                              new SqlParameter("@datumtol", par.datumtol),
                                                              new SqlParameter("@datumig", par.datumig)).ToList();
        // sumosszesen is the running balance of this invoice and is printed only on its last line.
        decimal sumosszesen = 0;
        foreach (Folyoszamlalistadetailclass x1 in adatlista)
        {
          // devvevoszallitoe 1 takes the forint amount s60, any other value takes the currency
          // amount devertek; the product with elojel is 0 when null. For example, a settlement of
          // 500 gives ertek −500, which lowers sumosszesen by 500 and adds +500 to the settlement
          // total.
          decimal ertek = (((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * x1.elojel) ?? 0;
          // In forint mode, the totals are keyed by "FT"; otherwise by the item's own currency.
          string akcod = (par.devvevoszallitoe == 1) ? "FT" : x1.devrovnev;
          sumosszesen += ertek;
          // fajta 1 is the charge side and 2 the settlement side, as chosen in the detail SQL
          // through Folyolistaoldal.
          if (x1.fajta == 1)
          {
            partszerint.Add(akcod, ertek, 0);
            mindossz.Add(akcod, ertek, 0);
          }
          if (x1.fajta == 2)
          {
            partszerint.Add(akcod, 0, -ertek);
            mindossz.Add(akcod, 0, -ertek);
          }
          if (par.output == 0)
          {
            // Cells are cleared for each line so that values from the previous line do not carry
            // over.
            for (int x = 0; x < PDFReport.r[2].oszlopokszama; x++) PDFReport.r[2].adat[x] = string.Empty;
            // The invoice reference, currency, serial and document id appear only on the invoice's
            // first line.
            if (x1 == adatlista.First())
            {
              PDFReport.r[2].adat[0] = x1.s40;
              PDFReport.r[2].adat[1] = x1.devrovnev;
              PDFReport.r[2].adat[2] = x1.sorszam;
              PDFReport.r[2].adat[3] = x1.bizonylat_egyedi_azonosito;
            }
            // For partner-grouped orders, column 4 shows the item text. Otherwise it shows the
            // partner name, because no partner header is printed in those orders.
            PDFReport.r[2].adat[4] = (par.sorrend < 2) ? x1.s45 : item.nev;
            if (x1.fajta == 1)
            {
              PDFReport.r[2].adat[5] = Convert.ToDateTime(x1.s05).ToShortDateString();
              PDFReport.r[2].adat[6] = Convert.ToDateTime(x1.s85).ToShortDateString();
              if (!par.osszevonas) PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, x1.s55);
              PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ertek);
              if (par.devizamegjelenjen) PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, x1.devertek * x1.elojel) + x1.devrovnev;
            }
            if (x1.fajta == 2)
            {
              PDFReport.r[2].adat[10] = Convert.ToDateTime(x1.s05).ToShortDateString();
              // konyvtip 1 prints "E", 2 prints "K", and any other value leaves the cell blank.
              PDFReport.r[2].adat[11] = x1.konyvtip == 1 ? "E" : (x1.konyvtip == 2) ? "K" : string.Empty;
              PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, -ertek);
              if (par.devizamegjelenjen) PDFReport.r[2].adat[13] = string.Format(prgvar.numformat, x1.devertek) + x1.devrovnev;
            }
            if (x1 == adatlista.Last()) PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sumosszesen);
            // b1 is true only for the first item line of the whole report.
            PDFReport.TablazatSorRajzol(2, b1);
            b1 = false;
          }
          if (par.output == 1)
          {
            // Each CSV row starts at cell index 1, with the optional cells following the same
            // flags as in the header row.
            short i = 1;
            csv.Cellamodi(i++, x1.s40, csvCellState.texString);
            csv.Cellamodi(i++, x1.devrovnev, csvCellState.texString);
            if (par.sorszamis) csv.Cellamodi(i++, x1.sorszam, csvCellState.texString);
            if (par.bizkodis) csv.Cellamodi(i++, x1.bizonylat_egyedi_azonosito, csvCellState.texString);
            csv.Cellamodi(i++, item.nev, csvCellState.texString);
            csv.Cellamodi(i++, x1.s45, csvCellState.texString);
            csv.Cellamodi(i++, x1.fajta == 1 ? Convert.ToDateTime(x1.s05).ToShortDateString() : string.Empty, csvCellState.texString);
            csv.Cellamodi(i++, x1.fajta == 1 ? Convert.ToDateTime(x1.s85).ToShortDateString() : string.Empty, csvCellState.texString);
            if (par.osszevonas) csv.Cellamodi(i++, x1.fajta == 1 ? string.Format(prgvar.numformat, x1.s55) : string.Empty, csvCellState.texString);
            csv.Cellamodi(i++, x1.fajta == 1 ? string.Format(prgvar.numformat, ertek) : string.Empty, csvCellState.texString);
            if (par.devizamegjelenjen)
            {
              csv.Cellamodi(i++, x1.fajta == 1 ? string.Format(prgvar.numformat, x1.devertek * x1.elojel) : string.Empty, csvCellState.texString);
              csv.Cellamodi(i++, x1.devrovnev, csvCellState.texString);
            }
            csv.Cellamodi(i++, x1.fajta == 2 ? Convert.ToDateTime(x1.s05).ToShortDateString() : string.Empty, csvCellState.texString);
            csv.Cellamodi(i++, x1.fajta == 2 ? string.Format(prgvar.numformat, -ertek) : string.Empty, csvCellState.texString);
            csv.Cellamodi(i++, x1 == adatlista.Last() ? string.Format(prgvar.numformat, sumosszesen) : string.Empty, csvCellState.texString);
            csv.Write(true);
          }
        }
        rekord++;
        // The percentage uses integer division; for example, 3 of 8 rows gives 37. A true result
        // means the user cancelled: bbreak is set and the loop stops, leaving the output partial.
        if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, e, Convert.ToInt32(100 * rekord / jx), "{0}/{1} rekord feldolgozva", rekord, jx))
        {
          bbreak = true;
          break;
        }
      }
    }

	/// <summary>
	/// Lists every breakdown item of type Tipus, ordered by fbontnev, with van marking the items
	/// the current user has selected for list listakod.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<munkaszamDisplay> GetAllFelbonttipmindkijeloleshez(int listakod, short Tipus)
    {
			List<munkaszamDisplay> Balkotesekeles = new List<munkaszamDisplay>();
			using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
			{
				// The selected ids are loaded once and then looked up for each item.
				List<int> Balkiv_kv_kh = (from c in _wkdc.kiv_kv_kh
										  where c.listakod == listakod &&
										  c.kruserid == prgvar.Aktuseradat.kruserid &&
										  c.fbonttip == Tipus
										  select c.felbonttipid).ToList();

				var multlikotes = from c in _wkdc.felbonttipkhp
								  where c.fbonttip == Tipus
								  orderby c.fbontnev
								  select c;

				foreach (felbonttipkhp item in multlikotes)
				{
					// Find returns 0 when no id matches, so van is true only for a non-zero
					// felbonttipid that appears in the selection; an item with id 0 always shows
					// as unselected.
					Balkotesekeles.Add(new munkaszamDisplay
					{
						fbontleiras = item.fbontleiras,
						fbontnev = item.fbontnev,
						fbonttip = item.fbonttip,
						felbaktiv = item.felbaktiv,
						felbonttipid = item.felbonttipid,
						van = Balkiv_kv_kh.Find(x => x == item.felbonttipid) != default(int)
					});
				}
			}
			return Balkotesekeles;
    }

	/// <summary>
	/// Replaces the current user's selection for listakod and Tipus in one transaction. It deletes
	/// all matching kiv_kv_kh rows, then inserts one row per item whose van is true. On any error
	/// it rolls back and returns false.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool MunkaszamKijeloltSave(List<munkaszamDisplay> adatok, int listakod, short Tipus)
		{
			var _wkdc = new kontirdataEntities(ConnString);

			DbContextTransaction trans = null;
			try
			{
				// The connection is opened explicitly so the transaction and SaveChanges share it;
				// the finally block closes it on every path.
				_wkdc.Database.Connection.Open();

				trans = _wkdc.Database.BeginTransaction();

				var multif = from c in _wkdc.kiv_kv_kh
							 where c.listakod == listakod &&
							 c.kruserid == prgvar.Aktuseradat.kruserid &&
							 c.fbonttip == Tipus
							 select c;

				foreach (kiv_kv_kh item in multif)
				{
					_wkdc.kiv_kv_kh.Remove(item);
				}

				foreach (munkaszamDisplay item in adatok)
				{
					if (item.van == true)
					{
						kiv_kv_kh ur = new kiv_kv_kh();
						ur.kruserid = prgvar.Aktuseradat.kruserid;
						ur.listakod = listakod;
						ur.fbonttip = Tipus;
						ur.felbonttipid = item.felbonttipid;
						_wkdc.kiv_kv_kh.Add(ur);
					}
				}
				// The deletions and insertions are sent in one SaveChanges call and become
				// permanent only at Commit.
				_wkdc.SaveChanges();
				trans.Commit();
				return true;
			}
			catch
			{
				if (trans != null)
					trans.Rollback();
				return false;
			}
			finally
			{
				if (_wkdc.Database.Connection.State == ConnectionState.Open)
					_wkdc.Database.Connection.Close();
			}
		}

	/// <summary>
	/// Builds a SQL column list that always starts with n. For each of the flags mkell, khkell and
	/// kvkell, it adds that alias's full column set plus one aliased label column, with every piece
	/// on its own line.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public string Munkaszamlista1SqlOszlopok(Listaparams par)
		{
			string Balsql2 = string.Empty;
			Balsql2 += System.Environment.NewLine + "n".ToString();
			if (par.mkell) {
				Balsql2 += System.Environment.NewLine + ", m.*".ToString();
				Balsql2 += System.Environment.NewLine + ", m.fbontleiras as 'Munkaszám - Leírása'".ToString();
			}
			if (par.khkell) {
				Balsql2 += System.Environment.NewLine + ", kh.*".ToString();
				Balsql2 += System.Environment.NewLine + ", kh.felhnev as 'Ü. felhasználó'".ToString();
			}
			if (par.kvkell) {
				Balsql2 += System.Environment.NewLine + ", kv.*".ToString();
				Balsql2 += System.Environment.NewLine + ", kv.felhnev as 'V. felhasználó'".ToString();
			}
			// The trailing newline keeps whatever the caller appends on a new line.
			Balsql2 += System.Environment.NewLine;
			return Balsql2;
		}
  }
}
