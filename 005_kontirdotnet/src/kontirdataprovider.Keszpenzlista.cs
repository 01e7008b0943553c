/*
 * Produces cash-related report lists as PDF or CSV and builds the raw SQL they run. keszpenzlista
 * reads cash movements with SQL from keszpenzListasqlosszeallit and reduces them to one row per
 * day. It then writes an opening balance and daily rows with running balances, plus a total and an
 * average in the PDF. keszpenz15lista runs the SQL from keszpenz15Listasqlosszeallit with @P0 and
 * @P1 bound to the date range, and inside a progress dialog writes summary and detail rows per
 * tetelcimsorszam into a two-table PDF. tagikolcsonListasqlosszeallit only returns SQL text, whose
 * named parameters the caller must bind.
 */
using KifejezesKiertekeloLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using System.Security.Policy;
using System.ServiceModel.Channels;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
      /// <summary>
      /// Output 0 writes a PDF and output 1 a CSV. Returns false when any exception is caught, and
      /// true otherwise.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool keszpenzlista(ref Listaparams parx)
      {

         try
         {
            Listaparams par = parx;
            bool bbreak = false;
            kontirdataEntities adatab = new kontirdataEntities(ConnString);

            int teljindex = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

            bool result = true;
            string param = GetIdoszakParam(parx.idoszak_azonosito);
            var PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
            if (par.output == 0)
            {
               pdflistafejlecekkitolt(adatab, ref PDFReport, par, param);
               par.pdffilename = PDFReport.fname;
               // Font size 8 for pdfoldaltip 0 and 9 otherwise; the table rows use two points
               // more.
               int bmeret = par.pdfoldaltip==0 ? 8 : 9;
               PDFReport.r[1].fontsize = bmeret + 2;
               PDFReport.r[1].fejfontstyle = 2;
               PDFReport.r[1].fejfontsize = bmeret + 2;
               PDFReport.r[1].fejlecalavonal = true;
               PDFReport.r[1].oszlopokszama = 5;
               PDFReport.r[1].tablaszelesseg = 100;
               PDFReport.r[1].balmargo = 0;
               PDFReport.r[1].fejlecadat[0] = "Dátum";
               PDFReport.r[1].fejlecadat[1] = "Nyitó egyenleg";
               PDFReport.r[1].fejlecadat[2] = "Bevét";
               PDFReport.r[1].fejlecadat[3] = "Kiadás";
               PDFReport.r[1].fejlecadat[4] = "Záró egyenleg";
               // Five columns of 20 each fill the 100% table width; the four amount columns get
               // alignment code 2.
               PDFReport.r[1].szelesseg[0] = 20d;
               PDFReport.r[1].szelesseg[1] = 20d;
               PDFReport.r[1].szelesseg[2] = 20d;
               PDFReport.r[1].szelesseg[3] = 20d;
               PDFReport.r[1].szelesseg[4] = 20d;
               PDFReport.r[1].igazitas[1] = 2;
               PDFReport.r[1].igazitas[2] = 2;
               PDFReport.r[1].igazitas[3] = 2;
               PDFReport.r[1].igazitas[4] = 2;
            }
            csvcreate csv = new csvcreate();
            csv.Listakod = par.listakod;
            if (par.output == 1)
            {
               par.pdffilename = csv.filename;
               // The CSV header mirrors the five PDF columns; the CSV gets no total or average
               // rows.
               csv.Cellamodi(1, "Dátum", csvCellState.texString);
               csv.Cellamodi(2, "Nyitó egyenleg", csvCellState.texString);
               csv.Cellamodi(3, "Bevét", csvCellState.texString);
               csv.Cellamodi(4, "Kiadás", csvCellState.texString);
               csv.Cellamodi(5, "Záró egyenleg", csvCellState.texString);
               csv.Write(true);
            }
                                    
            string sqlstr = keszpenzListasqlosszeallit(par);

            int jx = 0;
            bool b1 = true;
            // The period is needed for its start date; if no period matches, the dereference on
            // the next line throws and the catch returns false.
            var idoszak =  adatab.idoszak.FirstOrDefault(x => x.idoszak_azonosito == par.idoszak_azonosito);
            // Rows run from the start of the period up to datumig, so days before datumtol are
            // available for the opening balance.
            List<kplistaclass> kplistasor = adatab.Database.SqlQuery<kplistaclass>(sqlstr, idoszak.idoszak_kezdete, par.datumig).ToList();

            // Keeps one row per date: OrderBy is stable, so Last takes the last row the query
            // returned for that date. From here on every datum is unique.
            kplistasor = kplistasor.OrderBy(x => x.datum).GroupBy(x => x.datum).Select(x=>x.Last()).ToList();

            // Grouping by the constant 1 gives a single group when any row lies before datumtol
            // and no group otherwise; with no group, no opening row is written and the balance
            // starts at 0.
            var grstartegyenleg = kplistasor
            .Where(x => x.datum < par.datumtol)
            .GroupBy(x => 1)
            .Select(x => new { kpszkssz = x.Sum(y => y.kp) });
            decimal startegyenleg = 0;
            decimal bev = 0;
            decimal kiad = 0;
            foreach (var sor in grstartegyenleg)
            {
               if (par.output == 1)
               {
                  csv.Cellamodi(1, "Nyitó egyenleg", csvCellState.texString);
                  csv.Cellamodi(2, sor.kpszkssz);
                  csv.Write(true);
               }
               else
               {
               PDFReport.r[1].adat[0] = "Nyitó egyenleg";
               PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, sor.kpszkssz);
               // b1 is true only for the first row drawn into table 1.
               PDFReport.TablazatSorRajzol(1, b1);
               }
               b1 = false;
               startegyenleg = sor.kpszkssz ?? 0;
            }
            
            // Walks every calendar day from datumtol to datumig inclusive. A day without a row
            // draws nothing but still counts in jx; for example, 1 to 3 March gives jx 3 even if
            // only one of those days had movements.
            for (DateTime sx = par.datumtol; sx <= par.datumig; sx += TimeSpan.FromDays(1))
            {                                                                                            
               // The >= and <= pair matches only rows whose datum equals sx exactly, so a datum
               // with a time part other than midnight is never listed. Since dates are unique,
               // there is at most one group per day.
               var gkplistasor = kplistasor
                  .Where(x=>x.datum >= sx && x.datum <= sx)
                  .GroupBy(x => x.konyvelesidoszak_azonosito)
                  .Select(x => new { nyitoegyenleg = startegyenleg, bevsz = x.Sum(y => y.bev), kiadsz = x.Sum(y => y.kiad), zaroegyenleg = startegyenleg - x.Sum(y => y.kiad) + x.Sum(y => y.bev) });                                    
               
               foreach (var kplistagrsor in gkplistasor)
               {
                  if (par.output == 1)
                  {
                     csv.Cellamodi(1, sx.ToString(prgvar.dateformat), csvCellState.texString);
                     csv.Cellamodi(2, kplistagrsor.nyitoegyenleg);
                     csv.Cellamodi(3, kplistagrsor.bevsz);
                     csv.Cellamodi(4, kplistagrsor.kiadsz);
                     csv.Cellamodi(5, kplistagrsor.zaroegyenleg);
                     csv.Write(true);
                  }
                  else
                  {
                  PDFReport.r[1].adat[0] = sx.ToString(prgvar.dateformat);
                  PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, kplistagrsor.nyitoegyenleg);
                  PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, kplistagrsor.bevsz);
                  PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, kplistagrsor.kiadsz);
                  PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, kplistagrsor.zaroegyenleg);
                  PDFReport.TablazatSorRajzol(1, b1);
                  }
                  b1 = false;                  
                  // The projection reads startegyenleg lazily as each group is produced, so the
                  // row written above already held the previous value before this update.
                  startegyenleg = kplistagrsor.zaroegyenleg ?? 0;                  
               }               
               // Sum enumerates gkplistasor again and recomputes the projection with the updated
               // startegyenleg, but bevsz and kiadsz do not depend on it, so the totals stay
               // correct.
               bev += gkplistasor.Sum(x => x.bevsz) ?? 0;
               kiad += gkplistasor.Sum(x => x.kiadsz) ?? 0;
               jx++;                                                      
            }
            
            if (par.output == 0)
            {
               PDFReport.Vonalrajzol(0, 100);
               PDFReport.r[1].fontstyle = 2;
               // The total label shows jx, which is the number of days in the range, not the
               // number of days with movements.
               PDFReport.r[1].adat[0] = "Összesen:" + jx.ToString();
               PDFReport.r[1].adat[1] = string.Empty;
               PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, bev);
               PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, kiad);
               PDFReport.r[1].adat[4] = string.Empty;               
               PDFReport.TablazatSorRajzol(1, false);
               // jx is 0 only when datumtol is after datumig, so this guard prevents a division by
               // zero. The averages divide by all days in the range; for example, bev 900 over 30
               // days gives 30.
               if (jx > 0)
               {
                  PDFReport.r[1].adat[0] = "Átlagosan:";
                  PDFReport.r[1].adat[1] = string.Empty;
                  PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, strproc.mker(bev / jx, 2));
                  PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, strproc.mker(kiad / jx, 2));
                  PDFReport.r[1].adat[4] = string.Empty;                  
                  PDFReport.TablazatSorRajzol(1, false);
               }               
               PDFReport.Veglegesit();
               PDFReport.kellsave = true;
               byte[] varStreamPtr = new byte[1];
               PDFReport.pdfSave(ref varStreamPtr);
               par.pdffilename = PDFReport.fname;

            }
            if (par.output == 1)
            {
               csv.Save();
            }
            // bbreak is never set in this method, so the result is true unless an exception was
            // caught.
            return result & !bbreak;
         }
         catch
         {
            return false;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public string keszpenz15Listasqlosszeallit(Listaparams par)
      {
         string fokszlike = Fokonyviszamok2like(par.fokonyviszamtol, "1");
         string ossz = string.Empty;

         ossz += "  select " + Environment.NewLine;
         ossz += "  	max(c.eplosszeg) as eplosszeg, " + Environment.NewLine;           
         ossz += "  	c.teteltipus_azonosito as teteltipus_azonosito, " + Environment.NewLine;
         ossz += "  	c.tetelcimsorszam as tetelcimsorszam, " + Environment.NewLine;
         ossz += "  	max(ckp.tetelcimforintertek) as kpforintertek, " + Environment.NewLine;
         ossz += "  	max(cnk.tetelcimforintertek) as nkforintertek, " + Environment.NewLine;
         ossz += "  	max(c.tetelcimleiras) as tetelcimleiras, " + Environment.NewLine;
         ossz += "  	max(c.tevekenysegkod_kategoria) as tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "  from ( " + Environment.NewLine;
         // Subquery c sums blokkosszeg per category, block number, block name and item. It
         // includes blocks with abevallastipus 0, a block number below 7 or equal to 19, an
         // account whose fokonyv.topld is 0, and a document date between @P0 and @P1.
         ossz += "  	select " + Environment.NewLine;
         ossz += "  	b.blokkszam as tetelcimsorszam, " + Environment.NewLine;
         ossz += "  	b.blokknev as tetelcimleiras, " + Environment.NewLine;
         ossz += "  	sum(b.blokkosszeg) as eplosszeg, " + Environment.NewLine;
         ossz += "  	b.tetelsorszam as tetelsorszam, " + Environment.NewLine;
         ossz += "  	b.tevekenysegkod_kategoria as tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "  	from blokkok b " + Environment.NewLine;
         ossz += "  	left outer join tetelek t on t.tetelsorszam = b.tetelsorszam " + Environment.NewLine;
         ossz += "  	where b.abevallastipus = 0 " + Environment.NewLine;
         ossz += "  	and (b.blokkszam<7 or b.blokkszam=19) " + Environment.NewLine;
         ossz += "  	and (select topld from fokonyv where fokonyvi_szam=b.tetelfokonyviszam)=0 " + Environment.NewLine;
         ossz += "  	and t.bizonylatkelte>= @P0 " + Environment.NewLine;
         ossz += "  	and t.bizonylatkelte<= @P1 " + Environment.NewLine;
         ossz += "  group by b.tevekenysegkod_kategoria,b.blokkszam, b.blokknev,b.tetelsorszam " + Environment.NewLine;
         ossz += "  ) c " + Environment.NewLine;
         // ckp takes espazonositokgroup values for items with kp = 1, a completion date in the
         // range and an account matching the pattern, and joins them to c on tetelcimsorszam and
         // category.
         ossz += "  left outer join ( " + Environment.NewLine;
         ossz += "   " + Environment.NewLine;
         ossz += "  		select  " + Environment.NewLine;
         ossz += "   " + Environment.NewLine;
         ossz += "   		max(e.sorsorszam) as tetelcimsorszam,  " + Environment.NewLine;
         ossz += "   		max(e.forintertek) as tetelcimforintertek,  " + Environment.NewLine;
         ossz += "   		bb.tevekenysegkod_kategoria as tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "   		from espazonositokgroup e " + Environment.NewLine;
         ossz += "   		left outer join blokkok bb on bb.blokksorszam=e.blokksorszam " + Environment.NewLine;
         ossz += "   		left outer join tetelek tt on tt.tetelsorszam=bb.tetelsorszam " + Environment.NewLine;
         ossz += "   		where " + Environment.NewLine;
         ossz += "                 tt.kp = 1           " + Environment.NewLine;
         ossz += "   		and tt.teljesites>=@P0  " + Environment.NewLine;
         ossz += "   		and tt.teljesites<=@P1  " + Environment.NewLine;
         ossz += "   		and bb.abevallastipus=0 " + Environment.NewLine;
         ossz += "   		and (bb.tetelfokonyviszam like " + fokszlike + ") " + Environment.NewLine; 
         ossz += "   		group by e.fazisjel_azonosito, e.sorsorszam,bb.tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "  ) ckp  on " + Environment.NewLine;
         ossz += "  (ckp.tetelcimsorszam = c.tetelcimsorszam and ckp.tevekenysegkod_kategoria = c.tevekenysegkod_kategoria) and " + Environment.NewLine;
         // The eplosszeg <> 0 test is part of the join condition, so rows of c with a zero sum are
         // kept with null kp values rather than dropped.
         ossz += "  c.eplosszeg <> 0 " + Environment.NewLine;
         // cnk repeats the ckp subquery with nk = 1 and supplies nkforintertek.
         ossz += "  left outer join ( " + Environment.NewLine;
         ossz += "   " + Environment.NewLine;
         ossz += "  		select  " + Environment.NewLine;
         ossz += "   " + Environment.NewLine;
         ossz += "   		max(e.sorsorszam) as tetelcimsorszam,  " + Environment.NewLine;
         ossz += "   		max(e.forintertek) as tetelcimforintertek,  " + Environment.NewLine;
         ossz += "   		bb.tevekenysegkod_kategoria as tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "   		from espazonositokgroup e " + Environment.NewLine;
         ossz += "   		left outer join blokkok bb on bb.blokksorszam=e.blokksorszam " + Environment.NewLine;
         ossz += "   		left outer join tetelek tt on tt.tetelsorszam = bb.tetelsorszam " + Environment.NewLine;
         ossz += "   		where " + Environment.NewLine;
         ossz += "   		tt.nk = 1 " + Environment.NewLine;
         ossz += "   		and tt.teljesites>=@P0  " + Environment.NewLine;
         ossz += "   		and tt.teljesites<=@P1  " + Environment.NewLine;
         ossz += "   		and bb.abevallastipus=0 " + Environment.NewLine;
         ossz += "   		and (bb.tetelfokonyviszam like " + fokszlike + ") " + Environment.NewLine;
         ossz += "   		group by e.fazisjel_azonosito, e.sorsorszam,bb.tevekenysegkod_kategoria " + Environment.NewLine;
         ossz += "   " + Environment.NewLine;
         ossz += "  ) cnk on (cnk.tetelcimsorszam = c.tetelcimsorszam and cnk.tevekenysegkod_kategoria = c.tevekenysegkod_kategoria) and c.eplosszeg <> 0 " + Environment.NewLine;
         ossz += "  group by c.teteltipus_azonosito,c.tetelsorszam,c.tetelcimsorszam " + Environment.NewLine;

         return ossz;
      }

      /// <summary>
      /// Writes a PDF only: there is no CSV branch, so for any output other than 0 nothing is
      /// written and pdffilename is not set. Returns false on an exception or when the user
      /// cancels.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool keszpenz15lista(ref Listaparams parx)
      {

         try
         {
            Listaparams par = parx;
            bool bbreak = false;
            kontirdataEntities adatab = new kontirdataEntities(ConnString);

            int teljindex = Convert.ToInt32(prgvar.Aktuseradat.kruserid);

            bool result = true;
            string param = GetIdoszakParam(parx.idoszak_azonosito);
            var PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
            if (par.output == 0)
            {
               pdflistafejlecekkitolt(adatab, ref PDFReport, par, param);
               par.pdffilename = PDFReport.fname;
               int bmeret = par.pdfoldaltip == 0 ? 8 : 9;
               PDFReport.r[1].fontsize = bmeret + 2;
               PDFReport.r[1].fejfontstyle = 2;
               PDFReport.r[1].fejfontsize = bmeret + 2;
               PDFReport.r[1].fejlecalavonal = true;
               // Table 1 has three columns of 60, 20 and 20; table 2 has ten columns whose widths
               // also add up to 100.
               PDFReport.r[1].oszlopokszama = 3;
               PDFReport.r[1].tablaszelesseg = 100;
               PDFReport.r[1].balmargo = 0;
               PDFReport.r[1].fejlecadat[0] = "KP jegyzőkönyv típusok:";
               PDFReport.r[1].fejlecadat[1] = "Bev";
               PDFReport.r[1].fejlecadat[2] = "Kiad";
               PDFReport.r[1].szelesseg[0] = 60d;
               PDFReport.r[1].szelesseg[1] = 20d;
               PDFReport.r[1].szelesseg[2] = 20d;

               PDFReport.r[2].fontsize = bmeret;
               PDFReport.r[2].oszlopokszama = 10;
               PDFReport.r[2].tablaszelesseg = 100;
               PDFReport.r[2].balmargo = 0;
               PDFReport.r[2].fejlecadat[0] = "Dátum";
               PDFReport.r[2].fejlecadat[1] = "Azonosító";
               PDFReport.r[2].fejlecadat[2] = "Pénztárjelentés";
               PDFReport.r[2].fejlecadat[3] = "Tétel időpontja";
               PDFReport.r[2].fejlecadat[4] = "KP megnevezése";
               PDFReport.r[2].fejlecadat[5] = "%";
               PDFReport.r[2].fejlecadat[6] = "Bev";
               PDFReport.r[2].fejlecadat[7] = "Kiad";
               PDFReport.r[2].fejlecadat[8] = "Bizotnylatkelte";
               PDFReport.r[2].fejlecadat[9] = "Cel";
               PDFReport.r[2].szelesseg[0] = 8d;
               PDFReport.r[2].szelesseg[1] = 11d;
               PDFReport.r[2].szelesseg[2] = 11d;
               PDFReport.r[2].szelesseg[3] = 16d;
               PDFReport.r[2].szelesseg[4] = 12d;
               PDFReport.r[2].szelesseg[5] = 6d;
               PDFReport.r[2].szelesseg[6] = 7d;
               PDFReport.r[2].szelesseg[7] = 12d;
               PDFReport.r[2].szelesseg[8] = 12d;
               PDFReport.r[2].szelesseg[9] = 5d;
               PDFReport.r[2].igazitas[4] = 2;
               PDFReport.r[2].igazitas[5] = 2;
               PDFReport.r[2].igazitas[6] = 2;
               PDFReport.r[2].igazitas[7] = 2;
               PDFReport.r[2].igazitas[8] = 2;
               PDFReport.r[2].igazitas[9] = 2;

            }

            string sqlstr = keszpenz15Listasqlosszeallit(par);
                        
            bool b1 = true;
            bool b2 = true;
            // These names match @P0 and @P1 in the SQL text: @P0 is datumtol and @P1 is datumig.
            var sqlParameters = new SqlParameter[] { new SqlParameter("@P0", par.datumtol),new SqlParameter("@P1", par.datumig) };
            List<kplista15class> kplistasor = adatab.Database.SqlQuery<kplista15class>(sqlstr, sqlParameters).ToList();
            // One row per tetelcimsorszam, taken first after sorting by description. The query is
            // deferred, so Count and the foreach each evaluate it again over the in-memory list.
            var alsorok = kplistasor.OrderBy(x => x.tetelcimleiras).Select(x => new  { tetelcimsorszam = x.tetelcimsorszam, tetelcimleiras  = x.tetelcimleiras, kpfi = x.kpforintertek , nkfi =x.nkforintertek}).GroupBy(x => x.tetelcimsorszam).Select(x => x.First());
            int jx = alsorok.Count();
            kontirdotnet.ProgressDialog.ProgressDialogResult result2 = ProgressDialog.ProgressDialog.Execute(System.Windows.Application.Current.MainWindow, "KP pénztárjelentés feldolgozása.", (bw, we) =>
            {
               var idx = 0;

               bw.ReportProgress(0);

               foreach (var alsor in alsorok)
               {
                  if (bw.CancellationPending)
                  {
                     // The lambda captures bbreak, so the return value at the end reflects the
                     // cancellation.
                     bbreak = true;
                     we.Cancel = true;
                     break;
                  }

                  idx++;
                  // Percentage of groups done; with jx 4 the reports are 25, 50, 75 and 100. When
                  // jx is 0 the loop body never runs.
                  double fx = (100.0 / jx) * idx;
                  bw.ReportProgress((int)fx);

                  // Distinct compares the anonymous objects by all five fields, so each
                  // combination of type and values within the group is handled once.
                  var fsorok = kplistasor.Where(x => x.tetelcimsorszam == alsor.tetelcimsorszam).Select(x=>new { teteltipus_azonosito = x.teteltipus_azonosito,tetelcimsorszam=x.tetelcimsorszam,tetelcimleiras=x.tetelcimleiras, kpforintertek = x.kpforintertek,nkforintertek=x.nkforintertek }).Distinct();
                  foreach (var fsor in fsorok)
                  {

                     // Only groups 2, 3, 4, 5 and 10 get a summary row in table 1. The kp value
                     // goes to Bev when the type equals kp15.Bevetel, to Kiad when it equals
                     // kp15.Kiadas, and otherwise 0 is shown.
                     if (fsor.tetelcimsorszam == "2" || fsor.tetelcimsorszam=="3" || fsor.tetelcimsorszam == "4" || fsor.tetelcimsorszam=="5" || fsor.tetelcimsorszam=="10")
                     {
                        if (par.output == 0)
                        {
                           PDFReport.r[1].adat[0] = fsor.teteltipus_azonosito;
                           PDFReport.r[1].adat[1] = string.Format(prgvar.numformat, (fsor.teteltipus_azonosito == kp15.Bevetel) ? fsor.kpforintertek : 0);
                           PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, (fsor.teteltipus_azonosito == kp15.Kiadas) ? fsor.kpforintertek : 0);
                           PDFReport.TablazatSorRajzol(1, b1);
                           b1 = false;
                        }
                     }

                     // Detail rows of the current group and type, with the kp value split into fi
                     // and kf in the same way.
                     var gkplistasor = kplistasor
                        .Where(x => x.tetelcimsorszam == alsor.tetelcimsorszam)
                        .Where(x => x.teteltipus_azonosito == fsor.teteltipus_azonosito)
                        .Select(x => new {
                           datum = x.datum,
                           azon = x.bizonylatszam,
                           tetelsorszam = x.tetelsorszam,
                           elszamolas = x.elszamolas,
                           tetelcimleiras = x.tetelcimleiras,
                           tevk = x.tevekenysegkod_kategoria,
                           fi = (fsor.teteltipus_azonosito == kp15.Bevetel) ? x.kpforintertek : 0,
                           kf = (fsor.teteltipus_azonosito == kp15.Kiadas) ? x.kpforintertek : 0,
                           bizonylatkelte = x.bizonylatkelte,
                           bizonylatcela = x.bizonylatcela,
                           azonos = x.azonos});
                     foreach (var sor in gkplistasor)
                     {
                        // b2 reaches TablazatSorRajzol as true at most once: for the very first
                        // detail row drawn, and only if that row is not in one of the summary
                        // groups.
                        if (fsor.tetelcimsorszam == "2" || fsor.tetelcimsorszam == "3" || fsor.tetelcimsorszam == "4" || fsor.tetelcimsorszam == "5" || fsor.tetelcimsorszam=="10")
                        {
                           b2 = false;
                        }

                        if (par.output==0)
                        {
                           PDFReport.r[2].adat[0] = sor.datum.ToString(prgvar.dateformat);
                           // Column 1 shows azonos; the bizonylatszam projected as azon is not
                           // printed.
                           PDFReport.r[2].adat[1] =sor.azonos;
                           PDFReport.r[2].adat[2] = sor.tetelsorszam;
                           PDFReport.r[2].adat[3] = sor.elszamolas.ToString(prgvar.dateformat);
                           PDFReport.r[2].adat[4] = sor.tetelcimleiras;
                           PDFReport.r[2].adat[5] = sor.tevk;
                           PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, sor.fi);
                           PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, sor.kf);
                           PDFReport.r[2].adat[8] = sor.bizonylatkelte.ToString(prgvar.dateformat); 
                           PDFReport.r[2].adat[9] = sor.bizonylatcela;                           
                           PDFReport.TablazatSorRajzol(2, b2);
                           b2 = false;
                        }
                     }
                  }
               }                                                
            }, new ProgressDialog.ProgressDialogSettings(true, true, false));
            // Finalizes and saves once the dialog has returned, with the rows drawn so far, even
            // after a cancel.
            if (par.output == 0)
            {
               PDFReport.Vonalrajzol(0, 100);               
               PDFReport.Veglegesit();
               PDFReport.kellsave = true;
               byte[] varStreamPtr = new byte[1];
               PDFReport.pdfSave(ref varStreamPtr);
               par.pdffilename = PDFReport.fname;

            }
            return result & !bbreak;
         }
         catch
         {
            return false;
         }
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public string tagikolcsonListasqlosszeallit(Listaparams par)
      {
         // a választott számla (@fszam) napi záró egyenlegeinek összege @datumtol-tól @datumig-ig: minden tétel a könyvelése
         // (vagy @datumtol) napjától @datumig-ig annyi napig áll az egyenlegben; az előjel a számla egyenlege (szamlatukor.egyenleg:
         // 1 tartozik, különben követel) szerinti; egy eset (estevf), a hívó a napok számával osztja
         string ossz = string.Empty;
         // LIKE with @fszam + N'%' matches the account itself and every account whose number
         // starts with it.
         string tart = "case when k.s25 like @fszam + N'%' then k.s60 else 0 end";
         string kov = "case when k.s27 like @fszam + N'%' then k.s60 else 0 end";
         ossz += "select cast(isnull(sum((" + tart + " - " + kov + ")" + Environment.NewLine;
         // Day count per posting: with @datumtol on the 1st and @datumig on the 31st, a posting on
         // the 10th counts 22 days and one dated before @datumtol counts 31. So 1000 on the tart
         // side on the 10th adds 22000.
         ossz += "    * (datediff(day, case when k.s05 < @datumtol then @datumtol else k.s05 end, @datumig) + 1)), 0)" + Environment.NewLine;
         // The sign comes from the szamlatukor row that matches @fszam exactly; when that row is
         // missing or its egyenleg is not 1, the sum is negated. isnull makes the sum 0 when no
         // posting matches.
         ossz += "    * case when (select top 1 sz.egyenleg from szamlatukor sz where sz.idoszak_azonosito = @idoszakazonosito and sz.f01 = @fszam) = 1 then 1 else -1 end as decimal(19, 6)) as forgalom," + Environment.NewLine;
         ossz += "  cast(1 as decimal(19, 6)) as estevf" + Environment.NewLine;
         ossz += "from kontirsav k" + Environment.NewLine;
         ossz += "where k.idoszak_azonosito = @idoszakazonosito and k.s05 <= @datumig and (k.s25 like @fszam + N'%' or k.s27 like @fszam + N'%')" + Environment.NewLine;
         return ossz;
      }

    }

}
