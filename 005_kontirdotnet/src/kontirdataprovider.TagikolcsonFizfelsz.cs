/*
 * Computes a summary figure over database rows and writes it to a PDF or CSV report, and finds XML
 * templates whose type attribute matches a requested value. It also adds, updates or deletes
 * fizfelsz rows through a caller's context. Two queries on kontirsav joined to partner return open
 * items as FelszolitoTetelSeged rows, grouped by partner, k.s40 and currency. The first query
 * takes a closing date and a sign. The second uses today's date and keeps only positive balances
 * that are overdue by a given number of days and have no fizfelsz row within another given number
 * of days. Those fizfelsz rows are the ones FizfelszMuv inserts when a reminder document is
 * produced in TemplateFeldolgoz, so the two features read and write the same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using System.ComponentModel;
using kontirdotnet.ProgressDialog;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using kontirdotnet;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns true only if no exception occurs and the progress dialog was not cancelled.
        /// lp.output 0 produces a PDF and 1 produces a CSV; any other value builds neither file but
        /// still runs the query. The output file name is passed back in lp.pdffilename.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool tagikolcsonlista(ref Listaparams parx)
        {
            bool Result = true;
            string idoszak, msql;
            List<tagilistaclass> sorok;
            decimal elsoatlag;
            int mx, kx, jx;
            ProgressDialogResult result;

            bool bbreak = false;
            try
            {
                kontirdataEntities context = new kontirdataEntities(ConnString);
                Listaparams lp = parx;

                int user1 = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                decimal nov = 0;
                decimal csok = 0;

                // The period text taken from the period id is passed to the PDF header filler
                // below.
                idoszak =
                    GetIdoszakParam((int)parx.idoszak_azonosito);


                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                // The six-column header is set up only for PDF output. The font is 8 for page type
                // 0 and 9 otherwise, with 2 added, giving 10 or 11 points. The column widths
                // 10+20+20+20+20+10 sum to 100, matching tablaszelesseg 100. Columns 2 to 5 get
                // alignment 2.
                if (lp.output == 0)
                {
                    pdflistafejlecekkitolt(context, ref PDFReport, lp, idoszak);
                    lp.pdffilename = PDFReport.fname;
                    mx = 0;
                    if (lp.pdfoldaltip == 0) mx = 8; else mx = 9;
                    PDFReport.r[1].fontsize = mx + 2;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = mx + 2;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 6;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    PDFReport.r[1].fejlecadat[0] = 213398.ForditasGetString();
                    PDFReport.r[1].fejlecadat[1] = 52228.ForditasGetString();
                    PDFReport.r[1].fejlecadat[2] = 213432.ForditasGetString();
                    PDFReport.r[1].fejlecadat[3] = 213454.ForditasGetString();
                    PDFReport.r[1].fejlecadat[4] = 78236.ForditasGetString();
                    PDFReport.r[1].fejlecadat[5] = 213476.ForditasGetString();
                    PDFReport.r[1].szelesseg[0] = 10;
                    PDFReport.r[1].szelesseg[1] = 20;
                    PDFReport.r[1].szelesseg[2] = 20;
                    PDFReport.r[1].szelesseg[3] = 20;
                    PDFReport.r[1].szelesseg[4] = 20;
                    PDFReport.r[1].szelesseg[5] = 10;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                }

                // The SQL text comes from tagikolcsonListasqlosszeallit. The four parameters
                // supply the two dates, the period id and the account number. A null account
                // number is replaced by an empty string, so that parameter always carries a value.
                msql = tagikolcsonListasqlosszeallit(lp);

                bool b1 = true;
                sorok = context.Database.SqlQuery<tagilistaclass>(msql,
                    new SqlParameter(48264.ForditasGetString(), lp.datumig), new SqlParameter(213490.ForditasGetString(), lp.idoszak_azonosito), new SqlParameter(213526.ForditasGetString(), lp.fokonyviszamtol ?? string.Empty),
                    new SqlParameter(48244.ForditasGetString(), lp.datumtol)).ToList();

                var sorskontrol = sorok.GroupBy(o => 1).Select(i => new { atlag = (decimal?)i.Select(j => j.estevf == 0 ? 0 : j.forgalom / j.estevf).Average() }).ToList();

                elsoatlag = sorskontrol.Select(s => s.atlag).FirstOrDefault() ?? 0;

                // Counts calendar days inclusively by stepping one day from datumtol to datumig;
                // for example, the 1st through the 5th gives 5. If datumig is before datumtol the
                // count stays 0, which is why the divisions below check kx != 0.
                jx = 0;
                for (DateTime date = lp.datumtol; date <= lp.datumig; date += TimeSpan.FromDays(1.0))
                {
                    jx = jx + 1;
                }

                // The worker does no work beyond checking for cancellation. A cancel sets bbreak,
                // which makes the method return false, but the report below is still written.
                result = ProgressDialog.ProgressDialog.Execute(App.Current.MainWindow, 78256.ForditasGetString(),
                      (BackgroundWorker bw, DoWorkEventArgs we) =>
                      {
                          if (bw.CancellationPending)
                          {
                              we.Cancel = true;
                              bbreak = true;
                          }
                      }
                        , new ProgressDialogSettings(true, true, false)
                  );
                // The PDF ends with one full-width row: a label plus elsoatlag divided by the day
                // count, formatted with prgvar.numformat. For example, 12.5 over 5 days prints
                // 2.5.
                if (lp.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    kx = jx;
                    PDFReport.r[1].oszlopokszama = 1;
                    PDFReport.r[1].szelesseg[0] = 100;
                    PDFReport.r[1].fontstyle = 2;

                    PDFReport.r[1].adat[0] = 213540.ForditasGetString() + String.Format(prgvar.numformat, kx != 0 ? elsoatlag / kx : 0);

                    PDFReport.TablazatSorRajzol(1,  b1);
                    b1 = false;
                    // The report is finalized before saving. After pdfSave the report's fname is
                    // read back, so the caller gets the name of the file that was actually
                    // written.
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    var arr = new byte[1];
                    PDFReport.pdfSave(ref arr);
                    lp.pdffilename = PDFReport.fname;

                }
                // The CSV file name is taken from the csv object before writing. Cell 1 holds the
                // label and cell 2 holds the same per-day value as the PDF row.
                if (lp.output == 1)
                {
                    csvcreate csv = new csvcreate();
                    csv.Listakod = lp.listakod;
                    lp.pdffilename = csv.filename;
                    kx = jx;
                    csv.Cellamodi(1, 213540.ForditasGetString(), csvCellState.texString);
                    csv.Cellamodi(2, kx != 0 ? elsoatlag / kx : 0);
                    csv.Write(true);
                    csv.Save();
                }
                return Result && !bbreak;
            }
            catch
            {
                // Any failure, including in the query, the PDF or the CSV, is reported only as
                // false.
                Result = false;
                return Result;
            }

        }

        /// <summary>
        /// Searches prgvar.TemplatePath() and all its subfolders with the file pattern and loads
        /// each file as XML. A file is listed only if its root has the display-name attribute and
        /// its type attribute equals tipus exactly (a case-sensitive comparison). Files that fail
        /// to load are skipped by the empty catch. A missing folder throws, because
        /// Directory.GetFiles is outside the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<sablon> GetAllSablon(string tipus)
        {
            List<sablon> Result = new List<sablon>();

            string[] xsablonok = Directory.GetFiles(prgvar.TemplatePath(), 108992.ForditasGetString(), SearchOption.AllDirectories);
            foreach (string item in xsablonok)
            {
                try
                {
                    XElement load = XElement.Load(item);
                    if (load.Attribute(213646.ForditasGetString()) != null
                    && load.Attribute(112622.ForditasGetString()) != null && load.Attribute(112622.ForditasGetString()).Value == tipus)
                    {
                        Result.Add(new sablon()
                        {
                            displnev = load.Attribute(213646.ForditasGetString()).Value,
                            filenev = item,

                        });

                    }
                }
                catch { }
            }
            return Result;
        }


        /// <summary>
        /// newormodi 0 adds adat, 1 copies biztipid, bszam, ev and fizfelsz_dat onto every row with
        /// the same fizfelszid, and 2 removes those rows. Any other value only saves. SaveChanges
        /// runs on the caller's context, so it also flushes the caller's other pending changes
        /// within any transaction the caller opened. After a delete the result is 0; otherwise it
        /// is adat.fizfelszid read after saving. Any exception gives -1, and TemplateFeldolgoz
        /// treats only values above 0 as success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FizfelszMuv(kontirdataEntities _wkdc, fizfelsz adat, short newormodi)
        {
            try
            {
                short Result = 0;
                if (newormodi == 0) _wkdc.fizfelsz.Add(adat);
                if (newormodi == 1)
                {
                    var field = from c in _wkdc.fizfelsz where c.fizfelszid == adat.fizfelszid select c;
                    foreach (fizfelsz c1 in field)
                    {
                        c1.biztipid = adat.biztipid;
                        c1.bszam = adat.bszam;
                        c1.ev = adat.ev;
                        c1.fizfelsz_dat = adat.fizfelsz_dat;
                    }
                }
                if (newormodi == 2)
                {
                    var field = from c in _wkdc.fizfelsz where c.fizfelszid == adat.fizfelszid select c;
                    foreach (fizfelsz c1 in field)
                    {
                        _wkdc.fizfelsz.Remove(c1);
                    }
                }
                
                _wkdc.SaveChanges();
                
                if (newormodi == 2) return Result;
                return adat.fizfelszid;
            }
            catch
            {
                return -1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FelszolitoTetelSeged> Getallegyenlegkozlo(string fszamok, bool vevok, DateTime zarodat)
        {
            #region kerdezolap

            string ffkk_be;
            string ffkk_ki;
            string msql = string.Empty;

            // Both predicates are built from the same fszamok list, one over k.s25 and one over
            // k.s27. A row matching the k.s25 predicate counts +1 and any other row counts -1 in
            // every sum below.
            ffkk_be = Fokonyviszamok2like(fszamok, "k.s25");
            ffkk_ki = Fokonyviszamok2like(fszamok, "k.s27");
            // a folyószámla tételei (s40 hivatkozás) partnerenként, devizanemenként a záró napig; nyitott tételek
            msql += "select k.partnerid as partnerid, max(p.nev1) as nev, min(k.s05) as bizkelt, k.s40 as bszamstr," + Environment.NewLine;
            // The due date and the bizonylatid come from the row whose k.s35 equals the group's
            // k.s40 when one exists; otherwise the group maximum is used.
            msql += "  isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) as fizhat," + Environment.NewLine;
            // HUF, FT or blank currency rows add k.s60 and other currencies add devertek. @elojel
            // then flips the sign.
            msql += "  @elojel * sum(case when " + ffkk_be + " then 1 else -1 end * case when isnull(k.devrovnev, '') in ('', 'HUF', 'FT') then k.s60 else k.devertek end) as osszeg," + Environment.NewLine;
            msql += "  isnull(nullif(k.devrovnev, ''), 'HUF') as devrovnev, k.s40 as bszam, isnull(max(case when k.s35 = k.s40 then k.bizonylatid end), max(k.bizonylatid)) as bizid," + Environment.NewLine;
            msql += "  0 as fejszulId, k.s40 as fejszulszam, min(k.s05) as fejszul_bizonylatdatum, isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) as fejszul_esedekesseg," + Environment.NewLine;
            msql += "  cast(null as decimal(19, 6)) as tetelnettoosszeg, cast(null as decimal(19, 6)) as tetelphetjaosszeg, max(k.arfolyam) as tetelearfolyam, min(k.kulcs) as tetelid," + Environment.NewLine;
            msql += "  cast(null as nvarchar(max)) as meno, isnull(nullif(k.devrovnev, ''), 'HUF') as valuta, sum(case when " + ffkk_be + " then 1 else -1 end * k.devertek) as teteldevadosszeg" + Environment.NewLine;
            msql += "from kontirsav k inner join partner p on p.partnerid = k.partnerid" + Environment.NewLine;
            // Only the period containing @datumig is read. If several periods contain it, top 1
            // picks one without an order.
            msql += "where k.idoszak_azonosito = (select top 1 i.idoszak_azonosito from idoszak i where @datumig between i.idoszak_kezdete and i.idoszak_vege)" + Environment.NewLine;
            msql += "  and k.s05 <= @datumig and (" + ffkk_be + " or " + ffkk_ki + ")" + Environment.NewLine;
            msql += "group by k.partnerid, k.s40, isnull(nullif(k.devrovnev, ''), 'HUF')" + Environment.NewLine;
            // Groups whose signed k.s60 net is exactly 0 are dropped; both positive and negative
            // balances remain.
            msql += "having sum(case when " + ffkk_be + " then 1 else -1 end * k.s60) <> 0" + Environment.NewLine;
            #endregion kerdezolap

            // The two parameters supply the sign (1 when vevok is true, otherwise -1) and the
            // closing date zarodat. ToList runs the query before the using block disposes the
            // context.
            using (kontirdataEntities k1 = new kontirdataEntities(ConnString))
                return k1.Database.SqlQuery<FelszolitoTetelSeged>(msql,
                      new SqlParameter(134438.ForditasGetString(), vevok ? 1 : -1),
                      new SqlParameter(48264.ForditasGetString(), zarodat)).ToList();
        }

        /// <summary>
        /// Uses the same select as Getallegyenlegkozlo but is always signed +1 and dated to today
        /// on the server. It adds overdue and recent-reminder filters driven by napok and napontul.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<FelszolitoTetelSeged> Getallfizfelsz(string fszamok,  int napok , int napontul)
        {
            #region kerdezolap

            string ffkk_be;
            string ffkk_ki;
            string msql = string.Empty;

            ffkk_be = Fokonyviszamok2like(fszamok, "k.s25");
            ffkk_ki = Fokonyviszamok2like(fszamok, "k.s27");
            // a ma nyitott vevő tételek (s40 hivatkozás), amelyek legalább @napok napja lejártak, és @napontul napon belül nem kaptak felszólítást (fizfelsz)
            msql += "declare @datumig datetime2 = cast(getdate() as date);" + Environment.NewLine;
            msql += "select k.partnerid as partnerid, max(p.nev1) as nev, min(k.s05) as bizkelt, k.s40 as bszamstr," + Environment.NewLine;
            msql += "  isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) as fizhat," + Environment.NewLine;
            msql += "  @elojel * sum(case when " + ffkk_be + " then 1 else -1 end * case when isnull(k.devrovnev, '') in ('', 'HUF', 'FT') then k.s60 else k.devertek end) as osszeg," + Environment.NewLine;
            msql += "  isnull(nullif(k.devrovnev, ''), 'HUF') as devrovnev, k.s40 as bszam, isnull(max(case when k.s35 = k.s40 then k.bizonylatid end), max(k.bizonylatid)) as bizid," + Environment.NewLine;
            msql += "  0 as fejszulId, k.s40 as fejszulszam, min(k.s05) as fejszul_bizonylatdatum, isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) as fejszul_esedekesseg," + Environment.NewLine;
            msql += "  cast(null as decimal(19, 6)) as tetelnettoosszeg, cast(null as decimal(19, 6)) as tetelphetjaosszeg, max(k.arfolyam) as tetelearfolyam, min(k.kulcs) as tetelid," + Environment.NewLine;
            msql += "  cast(null as nvarchar(max)) as meno, isnull(nullif(k.devrovnev, ''), 'HUF') as valuta, sum(case when " + ffkk_be + " then 1 else -1 end * k.devertek) as teteldevadosszeg" + Environment.NewLine;
            msql += "from kontirsav k inner join partner p on p.partnerid = k.partnerid" + Environment.NewLine;
            msql += "where k.idoszak_azonosito = (select top 1 i.idoszak_azonosito from idoszak i where @datumig between i.idoszak_kezdete and i.idoszak_vege)" + Environment.NewLine;
            msql += "  and k.s05 <= @datumig and (" + ffkk_be + " or " + ffkk_ki + ")" + Environment.NewLine;
            msql += "group by k.partnerid, k.s40, isnull(nullif(k.devrovnev, ''), 'HUF')" + Environment.NewLine;
            // Unlike the balance-statement query, only a positive net balance qualifies.
            msql += "having sum(case when " + ffkk_be + " then 1 else -1 end * k.s60) > 0" + Environment.NewLine;
            // With napok = 15, an item qualifies only if its due date is on or before the day 15
            // days before today; napok = 0 keeps anything due today or earlier.
            msql += "  and isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) <= dateadd(day, -@napok, @datumig)" + Environment.NewLine;
            // Reads the rows TemplateFeldolgoz writes, where bszam holds the group's bizid. With
            // napontul = 30, an item reminded within the last 30 days is left out.
            msql += "  and not exists (select 1 from fizfelsz f where f.bszam = isnull(max(case when k.s35 = k.s40 then k.bizonylatid end), max(k.bizonylatid)) and f.fizfelsz_dat > dateadd(day, -@napontul, @datumig))" + Environment.NewLine;
            #endregion kerdezolap

            // Besides the sign fixed at 1, the parameters carry napok and napontul; the query
            // declares @datumig itself.
            using (kontirdataEntities k1 = new kontirdataEntities(ConnString))
                return k1.Database.SqlQuery<FelszolitoTetelSeged>(msql,
                      new SqlParameter(134438.ForditasGetString(), 1),
                      new SqlParameter(217638.ForditasGetString(), napok),  new SqlParameter(217662.ForditasGetString(), napontul)).ToList();
        }
    }
}
