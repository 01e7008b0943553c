/*
 * Builds a PDF list of assets as of par.datumig, followed by a statement page. Also calls a remote
 * file and info service and copies rows of a caller-supplied query into display objects.
 * eselejtlista gets its SQL from EszkozselejtListasqlosszeallit and reads every asset with its
 * brutto and elszecs values into SelejtListaMunka. A progress dialog then runs
 * SelejtListaMunka.Futtat, which draws one row per asset and sums both values into sumi.
 * Afterwards eselejtlista writes a total row and the statement page, then saves the PDF.
 * FileDownLoadService, FrissitInfoService and FrissitInfoServiceSzolg each send a DownloadRequest
 * and map the response status into their return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Security;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.ServiceModel.Security;
using System.Security.Authentication;
using WPF = System.Windows.Controls;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Carries the state shared by eselejtlista and the background work. eselejtlista fills the
        /// report, rows, count and a zeroed sumi before the dialog runs, Futtat updates sumi, b1
        /// and bbreak, and eselejtlista reads them afterwards.
        /// </summary>
        private sealed class SelejtListaMunka
        {
            public TPDFReport PDFReport;
            /// <summary>
            /// b1 is passed to the first row draw and then set to false; it stays true only when no
            /// asset row was drawn.
            /// </summary>
            public bool b1;
            /// <summary>
            /// bbreak is set when the user cancels and makes eselejtlista return false.
            /// </summary>
            public bool bbreak;
            public int jx;
            public ObservableCollection<eszkozleltar> observable;
            public eszkozleltar sumi;
            // az eselejtlista háttérmunkája: eszközönként egy sor, összesítés a sumi-ba
            internal void Futtat(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs we)
            {
                int a = 0;
                foreach (eszkozleltar c in observable)
                {
                    PDFReport.r[1].adat[0] = c.eszkfoksz;
                    PDFReport.r[1].adat[1] = c.eszkkod;
                    PDFReport.r[1].adat[2] = c.eszknev;
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, c.brutto);
                    // Column 4 shows brutto minus elszecs; for example, brutto 100000 and elszecs
                    // 40000 print 60000.
                    PDFReport.r[1].adat[4] = string.Format(prgvar.numformat, c.brutto - c.elszecs);
                    PDFReport.r[1].adat[5] = c.eszkecskezd.ToShortDateString();
                    PDFReport.TablazatSorRajzol(1, b1);
                    b1 = false;
                    sumi.brutto = sumi.brutto + c.brutto;
                    sumi.elszecs = sumi.elszecs + c.elszecs;
                    a++;
                    // The percentage uses integer division, so 1 of 3 rows reports 33. Returning
                    // true ends the loop with the totals covering only the rows drawn so far.
                    if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, Convert.ToInt32(100 * a / jx), "{0}/{1}", new object[] { a, jx }))
                    {
                        bbreak = true;
                        break;
                    }
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string EszkozselejtListasqlosszeallit(Listaparams par)
        {
            // The outer apply takes the earliest kontirsav row with programkod 602 to 610 on or
            // before @datumig, breaking ties by kulcs, and uses its s05 as end date and s45 as
            // name. For assets without such a row these stay null, so the sums run to @datumig and
            // the filter compares eszkecskezd instead. Assets with eszkallapot 1 are excluded.
            string tss = string.Empty;

            // brutto is the opening gross value plus a signed sum of s60 over kontirsav rows whose
            // s90 equals the asset code and whose s05 is not after the end date. Rows with the
            // first listed s95 code add, rows with the second subtract, and all others add 0.
            // elszecs is built the same way from its own code lists, and isnull turns a missing
            // sum into 0.
            tss += 
            "select eszkoz.*, megszunes.megszunesnev "
            + " , isnull(eszkoz.eszknyitobrutto, 0) + isnull((select sum(case when k.s95 = '100001,18;' then k.s60 when k.s95 = '130000,18;' then -k.s60 else 0 end) "
            + "   from kontirsav k where k.s90 = eszkoz.eszkkod and k.s05 <= isnull(megszunes.datum, @datumig)), 0) as brutto "
            + " , isnull(eszkoz.eszknyitoecsszt, 0) + isnull((select sum(case when k.s95 in ('130024,18;', '150722,18;') then k.s60 when k.s95 in ('130030,18;', '150728,18;') then -k.s60 else 0 end) "
            + "   from kontirsav k where k.s90 = eszkoz.eszkkod and k.s05 <= isnull(megszunes.datum, @datumig)), 0) as elszecs "
            + " from eszkoz "
            + " outer apply (select top 1 k.s05 as datum, k.s45 as megszunesnev from kontirsav k "
            + "   where k.s90 = eszkoz.eszkkod and k.programkod between 602 and 610 and k.s05 <= @datumig order by k.s05, k.kulcs) as megszunes "
            + " where isnull(eszkoz.eszkallapot, 0) <> 1 and isnull(megszunes.datum, eszkoz.eszkecskezd) <= @datumig ";
            // The newline keeps the optional order by clause on its own line.
            tss += System.Environment.NewLine;
            // sorrend 0 orders by group, inventory number and code, 1 by code and 2 by name; any
            // other value leaves the query without an order by.
            if (par.sorrend == 0) tss += "order by eszkoz.eszkfoksz, eszkoz.eszkleltariszam, eszkoz.eszkkod " + System.Environment.NewLine;
            if (par.sorrend == 1) tss += "order by eszkoz.eszkkod " + System.Environment.NewLine;
            if (par.sorrend == 2) tss += "order by eszkoz.eszknev " + System.Environment.NewLine;

            return tss;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool eselejtlista(ref Listaparams parx)
        {
            try
            {
                SelejtListaMunka munka = new SelejtListaMunka();
                int colsize = 0;

            Listaparams par = parx;
                munka.bbreak = false;

                kontirdataEntities ds = new kontirdataEntities(ConnString);

                int userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool ret = true;

                // The period text shown in the report header is resolved from the period id.
                string idoszaktol = GetIdoszakParam((int)parx.idoszak_azonosito);

                munka.PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                pdflistafejlecekkitolt(ds, ref munka.PDFReport, par, idoszaktol);

                // pdffilename is set before drawing and again after saving.
                par.pdffilename = munka.PDFReport.fname;

                // Rows use font size 8 when pdfoldaltip is 0 and 9 otherwise; the same size is
                // reused on the statement page.
                if (par.pdfoldaltip == 0) //álló/fekvő
                {
                    colsize = 8;
                }
                else
                {
                    colsize = 9;
                }

                munka.PDFReport.r[1].fontsize = colsize;                
                munka.PDFReport.r[1].fejfontstyle = 2;
                munka.PDFReport.r[1].fejfontsize = 8;
                munka.PDFReport.r[1].fejlecalavonal = true;
                // Six columns with widths 12+12+30+12+12+22, adding up to the table width of 100;
                // the two value columns use alignment 2.
                munka.PDFReport.r[1].oszlopokszama = 6;
                munka.PDFReport.r[1].tablaszelesseg = 100;
                munka.PDFReport.r[1].balmargo = 0;
                munka.PDFReport.r[1].fejlecadat[0] = "Csoport/Út./Ccs";
                munka.PDFReport.r[1].fejlecadat[1] = "Azonosító";
                munka.PDFReport.r[1].fejlecadat[2] = "Név";
                munka.PDFReport.r[1].fejlecadat[3] = "Brutto";
                munka.PDFReport.r[1].fejlecadat[4] = "Kiadás ÁFA nélkül";
                munka.PDFReport.r[1].fejlecadat[5] = "Bizonylatkelt";
                munka.PDFReport.r[1].szelesseg[0] = 12;
                munka.PDFReport.r[1].szelesseg[1] = 12;
                munka.PDFReport.r[1].szelesseg[2] = 30;
                munka.PDFReport.r[1].szelesseg[3] = 12;
                munka.PDFReport.r[1].szelesseg[4] = 12;
                munka.PDFReport.r[1].szelesseg[5] = 22;
                munka.PDFReport.r[1].igazitas[3] = 2;
                munka.PDFReport.r[1].igazitas[4] = 2;

                string sql = this.EszkozselejtListasqlosszeallit(par);

                munka.b1 = true;

                // Wrapping the query result in the collection reads all rows before the dialog
                // starts, so the count is known for the progress percentage.
                var kimenet = ds.Database.SqlQuery<eszkozleltar>(sql
                    , new SqlParameter("@datumig", par.datumig));
                
                munka.observable = new ObservableCollection<eszkozleltar>(kimenet);
                munka.jx = munka.observable.Count();
                // sumi is a separate accumulator object whose brutto and elszecs start at 0 and
                // are summed by Futtat.
                munka.sumi = new eszkozleltar();
                munka.sumi.brutto = 0;
                munka.sumi.elszecs = 0;


                // The dialog runs Futtat; once it returns, the sums and flags collected in munka
                // are read below.
                kontirdotnet.ProgressDialog.ProgressDialogResult res = kontirdotnet.ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Listázás ...",
                            munka.Futtat,
                        new kontirdotnet.ProgressDialog.ProgressDialogSettings(true, true, false));

                munka.PDFReport.Vonalrajzol(0, 100);
                // All cells of row 1 are blanked so the total row shows only the two sums.
                for (int r = 0; r <= munka.PDFReport.r[1].oszlopokszama; r++)
                {
                    munka.PDFReport.r[1].adat[r] = string.Empty;
                }
                munka.PDFReport.r[1].adat[3] = String.Format(prgvar.numformat, munka.sumi.brutto);
                munka.PDFReport.r[1].adat[4] = String.Format(prgvar.numformat, munka.sumi.brutto - munka.sumi.elszecs);
                munka.PDFReport.r[1].fontstyle = 2;
                // munka.b1 is still true here only when the list had no rows.
                munka.PDFReport.TablazatSorRajzol(1, munka.b1);

                // The statement page starts on a new page and reshapes row 1 into one full-width
                // column.
                munka.PDFReport.Ujoldal();

                munka.PDFReport.r[1].fontsize = colsize;
                munka.PDFReport.r[1].oszlopokszama = 1;
                munka.PDFReport.r[1].tablaszelesseg = 100;
                munka.PDFReport.r[1].balmargo = 0;
                munka.PDFReport.r[1].szelesseg[0] = 100;
                munka.PDFReport.Soremeles(30);
                munka.PDFReport.r[1].igazitas[0] = 1;
                munka.PDFReport.r[1].fontstyle = 2;
                munka.PDFReport.r[1].adat[0] = "ELEINTÉZÉSI KIMUTATÁS";
                munka.PDFReport.TablazatSorRajzol(1, false);
                munka.PDFReport.r[1].adat[0] = "a 4/2016 (VI.30) NGM rendelet a készletgazdálkodási szabályok II.számú mellékletében leírtak alapján";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                // {0} receives the short date form of datumig and {1} the company name from par.
                munka.PDFReport.r[1].adat[0] = String.Format("A ……………………………… Gazdasági Társaság ezúton tájékoztatja a kedves Partnert, hogy a gazdálkodási formájából adódóan időközönként felül kell vizsgáltatni a Vagyontárgyak állapotát, használhatóságát. A {0}-ig elvégzett helyszíni fizikai leltár alapján, könyv szerinti állításunkat ellenőriztük. A leltárral kapcsolatos tapasztalatok alapján arról tájékoztatjuk, hogy a felül nem vizsgált vagyontárgyak selejtezése a Vonatkozó jogszabályoknak và a belső szabályzatnak megfelelő-en {1} során megtörténik. Adóalapot csökkentő bizonylatként első számlánkban érvényesítjük."
                , par.datumig.ToShortDateString(), par.cegnev);
                munka.PDFReport.TablazatSorRajzol(1, false);
                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "(Az adóalapot csökkentő bizonylat a selejtezés forintszámláján jelenik meg.)";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Az a vagyontárgy, amelynek az a√ญ 12 hónapig´ tartó üzembehelyezési adatot nem rögzítjük és nem koordináljuk – és a selejtezésre az engedélyt a csak a 13. hónap végétől kapjuk meg – előzetesen számított értékcsökkenés adt CSOPORT szerint " ;
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                // The elnok, tag1 and tag2 values from par are appended to the end of their lines.
                munka.PDFReport.r[1].adat[0] = "A nem üzembe helyezett vagyontelemet önmagában nem tekintjük mesterige készletnek" + par.elnok;
                munka.PDFReport.TablazatSorRajzol(1, false);                      
                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Az üzembe helyezhetetlen, kiselejtezett vagyontárgy napvégi maradványértéke: " + par.tag1;
                munka.PDFReport.TablazatSorRajzol(1, false);
                    munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Az üzembe helyezhetetlen, kiselejtezett vagyontárgy napvégi maradványértéke: " + par.tag2;
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 2;
                munka.PDFReport.r[1].adat[0] = "Kiselejtezett eszközök teljes listáját melléklet tartalmazza.";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 3;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Elkonyvelt eszkozok";
                munka.PDFReport.TablazatSorRajzol(1, false);
                
                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0]= 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "" + 
                "A Selejtezési eljárásokhoz kapcsolódó okmányok biztonságos tárolásáról a Gazdálkodó szervezet gondoskodik.";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 3;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Ezúton tájékoztatjuk a kedves ügyfelünket, hogy amennyiben nem ért egyet a selejtezési kimutatásunkban szereplő adatokkal, bizonylattal, számlával kapcsolatos adatokkal, vagyontárgyakkal, civil szervezet, oktatási intézmény, képzési intézmény, nevelési intézmény perceptuális véleményéving" +
                    " – Amennyiben nem ért egyet azzal, hogy a selejtezésre váró vagyonelemhez kapcsolódó számlán az egyszerűsített selejtezés szerint önkényesen egy összegű számlaként bekönyveltük, hanem egyenként lebontásban igényli, a benyújtott leltárról a sorszámot felírva, a sorszámhoz tartozó forintértéket, a sorszámhoz tartozó nevesítés, a készletként nem kezelt háztartási állomány névsoron feltüntetve 20-5 munkanapig szíveskedjen velünk kapcsolatba lépni, amennyiben 20 munkanap alatt jelzést nem kap tőlünk, akkor a kibocsátott számla a megosztott forintösszegében is az„egyszerűsített” selejtezési”-kimutatás szerint kerül megjelenítésre. Selejtezhetetlen, kifutó, jó állapotú hadi álláspontján készletek esetében a gyártó által közzétett gyárilag tényleges rögzített – és ez egyben jogi szabályozáshoz kapcsolódó kérdéskör is –maradványértéke a napvégi maradványérték – árhoz tipikusan hosszabb üzemelhetőségi időszak lehetséges.";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "" +
                "A negatív selejtezési tételek összege:";
                munka.PDFReport.TablazatSorRajzol(1, false);
                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                // The statement repeats the totals: this line shows brutto minus elszecs over all
                // listed assets, and a later line shows the brutto total alone.
                munka.PDFReport.r[1].adat[0] = "" +
                "A selejtezési tételek összege: " +
                String.Format(prgvar.numformat, munka.sumi.brutto - munka.sumi.elszecs);
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "" +
                "A kiselejtezésre kerülő vagyontárgyak – eszközök maradványértéke maradványértéke: " +
                string.Format(prgvar.numformat, munka.sumi.brutto);
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(10);
                munka.PDFReport.r[1].igazitas[0] = 0;
                munka.PDFReport.r[1].fontstyle = 2;
                munka.PDFReport.r[1].adat[0] = "" +
                "A kiselejtezési csoportosítási –átvételi listák aljára kerülnek az összesítők.";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(1);
                munka.PDFReport.r[1].igazitas[0] = 3;
                munka.PDFReport.r[1].fontstyle = 0;
                munka.PDFReport.r[1].adat[0] = "Napvégi marading érték nem minášľ készlet maradvány nélkül";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.Soremeles(30);

                // Row 1 becomes three equal columns with alignment 1 for the signature block; the
                // next row draws the dotted signature lines.
                munka.PDFReport.r[1].fontsize = colsize;
                munka.PDFReport.r[1].oszlopokszama = 3;
                munka.PDFReport.r[1].tablaszelesseg = 100;
                munka.PDFReport.r[1].balmargo = 0;
                munka.PDFReport.r[1].szelesseg[0] = 33.33;
                munka.PDFReport.r[1].szelesseg[1] = 33.33;
                munka.PDFReport.r[1].szelesseg[2] = 33.33;
                munka.PDFReport.r[1].igazitas[0] = 1;
                munka.PDFReport.r[1].igazitas[1] = 1;
                munka.PDFReport.r[1].igazitas[2] = 1;
                munka.PDFReport.r[1].adat[0] = "Dr. Minta Péter";
                munka.PDFReport.r[1].adat[1] = "Dr. Minta Péter";
                munka.PDFReport.r[1].adat[2] = "Dr. Minta Péter";
                munka.PDFReport.TablazatSorRajzol(1, false);

                munka.PDFReport.r[1].adat[0] = "...................................";
                munka.PDFReport.r[1].adat[1] = "...................................";
                munka.PDFReport.r[1].adat[2] = "...................................";
                munka.PDFReport.TablazatSorRajzol(1, false);
                
                // Finalizing comes before saving; kellsave is set to true before pdfSave is called
                // with a one-byte buffer passed by ref.
                munka.PDFReport.Veglegesit();
                munka.PDFReport.kellsave = true;
                byte[] upl = new byte[1];
                munka.PDFReport.pdfSave(ref upl);

                par.pdffilename = munka.PDFReport.fname;

                // A cancelled run returns false even though the PDF with the rows drawn so far has
                // already been saved.
                return ret && !(munka.bbreak);

            }
            catch
            {
                return false;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int FileDownLoadService(short tipus,int ev,ref string tpath,DateTime? d2 = null)
        {

            try
            {
                // The client is built from the endpoint configuration named
                // BasicHttpBinding_IFVService.
                kontirdotnet.FVService.IFVService client = new kontirdotnet.FVService.FVServiceClient("BasicHttpBinding_IFVService");

                kontirdotnet.FVService.DownloadRequest dr = new kontirdotnet.FVService.DownloadRequest();
                // The request carries a hash from strproc.Md5AddSecret over a fixed prefix and the
                // company registration value, plus program code, optional date, type, year and the
                // company's license code.
                dr.RegkodMd5 = strproc.Md5AddSecret("RegSTP" + prgvar.Cegnyitasbolcegadat.Reg);
                dr.PrgKod = prgvar.Regkod;
                dr.DateD2 = d2;
                dr.Tipus = tipus;
                dr.Ev = ev;
                dr.Licenszkod= prgvar.Cegnyitasbolcegadat.Licenszkod;

                kontirdotnet.FVService.RemoteFileInfo rf = new kontirdotnet.FVService.RemoteFileInfo();

                // An empty tpath defaults to the TEMP directory as returned by
                // strproc.Teljesutvonal. Folder and file name are joined by plain concatenation,
                // so the folder part must end with a separator.
                if (string.IsNullOrEmpty(tpath)) tpath = strproc.Teljesutvonal(Environment.GetEnvironmentVariable("TEMP"));

                rf = client.DownloadFile(dr);

                // Only the name part of the server's file name is kept, and a name without an
                // extension gets .zip. For example, "x/update" becomes "update.zip", and a null
                // name gives just ".zip".
                string fn = System.IO.Path.GetFileName(rf.FileName ?? string.Empty);

                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(fn))) fn += ".zip";

                // The byte stream is written to disk only when the status is 0.
                if (rf.Status == 0)
                {
                    using (System.IO.FileStream fileStream = System.IO.File.Create(tpath + fn))
                    {
                        rf.FileByteStream.CopyTo(fileStream);
                    }
                }

                // tpath is extended with the file name whatever the status, so callers must check
                // the returned status before using the file.
                tpath = tpath + fn;

                return rf.Status;


            }
            catch
            {

                // Any exception returns -2 and leaves tpath as it was when the exception occurred.
                return -2;
            }

        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DateTime FrissitInfoService(short tipus, int ev, ref string leiras, int lkod=0)
        {
            // DateTime.MinValue is returned when the status is not 0 or the call throws.
            DateTime dt= DateTime.MinValue;

            try
            {
                // Unlike the other two calls, this client uses the parameterless constructor, and
                // Licenszkod comes from the lkod argument rather than the company data.
                kontirdotnet.FVService.IFVService client = new kontirdotnet.FVService.FVServiceClient();

                kontirdotnet.FVService.DownloadRequest dr = new kontirdotnet.FVService.DownloadRequest();
                dr.RegkodMd5 = strproc.Md5AddSecret("RegSTP" + prgvar.Cegnyitasbolcegadat.Reg);
                dr.PrgKod = prgvar.Regkod;
                dr.DateD2 = null;
                dr.Tipus = tipus;
                dr.Ev = ev;
                dr.Licenszkod = lkod;

                kontirdotnet.FVService.FrissitInfoResponse rf = new kontirdotnet.FVService.FrissitInfoResponse();

                rf = client.FrissitInfo(dr);

                // leiras is set from the response whatever the status, but stays unchanged if the
                // call throws.
                leiras = rf.FrissitesSzoveg;

                if (rf.Status == 0)
                {
                    dt = rf.UtolsoFrissitDat;
                }


                return dt;

            }
            catch
            {

                return dt;
            }

        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DateTime FrissitInfoServiceSzolg(short tipus, int ev, ref string leiras, int lkod = 0)
        {
            DateTime dt= DateTime.MinValue;

            try
            {
                // Same request as FrissitInfoService, but sent to SzolgBerlesInfo; on status 0
                // LejaratiDatum is returned, and leiras is never assigned.
                kontirdotnet.FVService.IFVService client = new kontirdotnet.FVService.FVServiceClient("BasicHttpBinding_IFVService");

                kontirdotnet.FVService.DownloadRequest dr = new kontirdotnet.FVService.DownloadRequest();
                dr.RegkodMd5 = strproc.Md5AddSecret("RegSTP" + prgvar.Cegnyitasbolcegadat.Reg);
                dr.PrgKod = prgvar.Regkod;
                dr.DateD2 = null;
                dr.Tipus = tipus;
                dr.Ev = ev;
                dr.Licenszkod =lkod;

                kontirdotnet.FVService.SzolgBerlesInfoResponse rf = client.SzolgBerlesInfo(dr);

                if (rf.Status == 0)
                    dt = rf.LejaratiDatum;


                return dt;

            }
            catch (Exception)
            {

                return dt;
            }

        }


        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kontirsavdisplay> Torlesinaplo(string sql)
        {
            // The query is enumerated inside the using block, so all rows are copied before the
            // context is disposed.
            using (kontirdataEntities ds = new kontirdataEntities(ConnString))
            {
                // The SQL text is executed as given, with no parameters.
                var query = ds.Database.SqlQuery<kontirsavdisplay>(sql, Array.Empty<object>());
                List<kontirsavdisplay> lista = new List<kontirsavdisplay>();
                foreach (var item in query)
                {
                    kontirsavdisplay sor = new kontirsavdisplay();
                    sor.afagyujt = item.afagyujt;
                    sor.afatipid = item.afatipid;
                    sor.devrovnev = item.devrovnev;
                    sor.bankid = item.bankid;
                    sor.rogzdat = item.rogzdat;
                    sor.vegleges = item.vegleges;
                    sor.bizonylatid = item.bizonylatid;
                    sor.kipontoz = item.kipontoz;
                    sor.sorszam = item.sorszam;
                    sor.kruserid = item.kruserid;
                    sor.valos = item.valos;
                    sor.hivjell = item.hivjell;
                    sor.afabais = item.afabais;
                    sor.pbiz = item.pbiz;
                    sor.fdat = item.fdat;
                    sor.devarf = item.devarf;
                    sor.arfolyam = item.arfolyam;
                    sor.afadat = item.afadat;
                    sor.kerekit = item.kerekit;
                    sor.devnetto = item.devnetto;
                    sor.devafa = item.devafa;
                    sor.devertek = item.devertek;
                    sor.s95 = item.s95;
                    sor.s90 = item.s90;
                    sor.s85 = item.s85;
                    sor.partnerid = item.partnerid;
                    sor.s70 = item.s70;
                    sor.s65 = item.s65;
                    sor.s60 = item.s60;
                    sor.s55 = item.s55;
                    sor.s50 = item.s50;
                    sor.s45 = item.s45;
                    // s40 and s35 are trimmed, and null becomes an empty string.
                    sor.s40 = (item.s40 ?? string.Empty).Trim();
                    sor.s35 = (item.s35 ?? string.Empty).Trim();
                    sor.s30 = item.s30;
                    sor.s27 = item.s27;
                    sor.s25 = item.s25;
                    sor.s20 = item.s20;
                    sor.s05 = item.s05;
                    sor.sorazonosito = item.sorazonosito;
                    sor.programkod = item.programkod;
                    sor.fiokkod = item.fiokkod;
                    sor.konyvtip = item.konyvtip;
                    sor.kulcs = item.kulcs;
                    sor.idoszak_azonosito = item.idoszak_azonosito;
                    // pnev falls back to s50 when partnerid is 0.
                    sor.pnev = ((item.partnerid != 0) ? item.pnev : item.s50);
                    // For any currency other than HUF, netto and brutto come from devnetto and
                    // devertek; for HUF they come from s65 and s60.
                    sor.netto = ((!(item.devrovnev == "HUF")) ? Convert.ToDecimal(item.devnetto) : Convert.ToDecimal(item.s65));
                    sor.brutto = ((!(item.devrovnev == "HUF")) ? Convert.ToDecimal(item.devertek) : Convert.ToDecimal(item.s60));
                    // A null konyvtip is displayed as type 0.
                    sor.konyvtipdispl = strproc.KonyvtipToString(item.konyvtip ?? 0);
                    sor.tart = item.tart;
                    sor.kov = item.kov;
                    sor.jelleg = item.jelleg;
                    // fvan is "F" when fc is 0 and "S" for any other value.
                    sor.fvan = ((item.fc == 0) ? "F" : "S");
                    sor.deldat = item.deldat;
                    lista.Add(sor);
                }
                return lista;
            }
        }


    }
}
