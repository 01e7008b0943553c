using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Security.Policy;
using System.Windows.Controls;
using Ionic.Zip;
using cbar;
using System.Runtime.CompilerServices;
using Application = System.Windows.Application;
using FocusManager = System.Windows.Input.FocusManager;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Keyboard = System.Windows.Input.Keyboard;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using MessageBox = System.Windows.MessageBox;
using TabControl = System.Windows.Controls.TabControl;
using UserControl = System.Windows.Controls.UserControl;

namespace kontirdotnet
{
    #region kontirdataprovider


    public partial class kontirdataprovider
    {
        #region Listpdf
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool naplolista(ref Listaparams parx)
        {
            try
            {

                #region Locals
                Listaparams par = parx;
                bool siker = true;
                bool b1 = false;
                bool b2 = false;
                int szamlallo = 0;
                decimal reszosszeg = (decimal)0.0;
                decimal vegosszeg = (decimal)0.0;
                var _wkdc = new kontirdataEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool b = true;
                string idostr = GetIdoszakParam((int)parx.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                ObservableCollection<kontirsavdisplay> observable;
                int jx = 0;
                string vizsgalt = string.Empty;
                #endregion

                #region Fejlécek

                if (parx.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, parx, idostr);

                    parx.pdffilename = PDFReport.fname;
                    int _fs = 0;
                    if (parx.pdfoldaltip == 0)
                    {
                        _fs = 8;
                    }
                    else
                    {
                        _fs = 9;
                    }


                    PDFReport.r[1].fontsize = _fs;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 8;
                    PDFReport.r[1].tablaszelesseg = 100;
                    PDFReport.r[1].balmargo = 0;
                    if (parx.sorszamis)
                        PDFReport.r[1].fejlecadat[0] = "#";
                    else
                        PDFReport.r[1].fejlecadat[0] = "Dok.szám";
                    PDFReport.r[1].fejlecadat[1] = "Bizonylat dátuma";
                    PDFReport.r[1].fejlecadat[2] = "Teljesítés dátuma";
                    PDFReport.r[1].fejlecadat[3] = "Főkönyv";
                    if (parx.bizkodis)
                        PDFReport.r[1].fejlecadat[4] = "Bizonylat kód/Vizsgáltszám";
                    else
                        PDFReport.r[1].fejlecadat[4] = "Bizonylat kód";
                    PDFReport.r[1].fejlecadat[5] = "Szöveg";
                    PDFReport.r[1].fejlecadat[6] = "Deviza";
                    PDFReport.r[1].fejlecadat[7] = "Jelfej";


                    PDFReport.r[1].szelesseg[0] = 8;
                    PDFReport.r[1].szelesseg[1] = 9;
                    PDFReport.r[1].szelesseg[2] = 9;
                    PDFReport.r[1].szelesseg[3] = 12;
                    PDFReport.r[1].szelesseg[4] = 15;
                    PDFReport.r[1].szelesseg[5] = 29;
                    PDFReport.r[1].szelesseg[6] = 8;
                    PDFReport.r[1].szelesseg[7] = 10;
                    PDFReport.r[1].igazitas[7] = 2;


                    PDFReport.r[2].fontsize = _fs;
                    PDFReport.r[2].fejfontstyle = 3;
                    PDFReport.r[2].fejfontsize = _fs;
                    PDFReport.r[2].fejlecalavonal = true;
                    PDFReport.r[2].oszlopokszama = 7;
                    PDFReport.r[2].tablaszelesseg = 100;
                    PDFReport.r[2].balmargo = 10;
                    PDFReport.r[2].fontstyle = 1;
                    if (parx.mkell)
                    {
                        PDFReport.r[2].fejlecadat[0] = "Telj.k";
                        PDFReport.r[2].fejlecadat[1] = "Számla bizonylat dátuma";
                    }
                    else
                    {
                        PDFReport.r[2].fejlecadat[0] = "";
                        PDFReport.r[2].fejlecadat[1] = "";
                    }
                    if (parx.khkell)
                    {
                        PDFReport.r[2].fejlecadat[2] = "Fiz.h";
                        PDFReport.r[2].fejlecadat[3] = "Számla esedékesség dátuma";
                    }
                    else
                    {
                        PDFReport.r[2].fejlecadat[2] = "";
                        PDFReport.r[2].fejlecadat[3] = "";
                    }
                    if (parx.kvkell)
                    {
                        PDFReport.r[2].fejlecadat[4] = "Sz.fiz";
                        PDFReport.r[2].fejlecadat[5] = "Számla fiz.dátum";
                    }
                    else
                    {
                        PDFReport.r[2].fejlecadat[4] = "";
                        PDFReport.r[2].fejlecadat[5] = "";
                    }
                    PDFReport.r[2].fejlecadat[6] = "Jelfej";

                    PDFReport.r[2].szelesseg[0] = 10;
                    PDFReport.r[2].szelesseg[1] = 20;
                    PDFReport.r[2].szelesseg[2] = 10;
                    PDFReport.r[2].szelesseg[3] = 20;
                    PDFReport.r[2].szelesseg[4] = 10;
                    PDFReport.r[2].szelesseg[5] = 20;
                    PDFReport.r[2].szelesseg[6] = 10;
                    PDFReport.r[2].igazitas[6] = 2;

                }

                #endregion
                #region Adattartalom esetén

                csvcreate csv = new csvcreate();
                csv.Listakod = parx.listakod;
                if (parx.output == 1)
                {
                    parx.pdffilename = csv.filename;
                    short j = 1;
                    csv.Cellamodi((short)(j++), "Dok.gyökér", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Split azon", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Dok.szám", csvCellState.texString);
                    if (parx.sorszamis)
                        csv.Cellamodi((short)(j++), "Dok.szám", csvCellState.texString);
                    if (parx.bizkodis)
                        csv.Cellamodi((short)(j++), "Vizsgálat szám", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Bizonylat dátuma", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Teljesítés dátuma", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Főkönyv", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Deviza", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Telj.k", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Számla bizonylat dátuma", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Fiz.h", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Bizonylat kód", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Szöveg", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Jelfej", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Szla ese dátuma", csvCellState.texString);
                    csv.Cellamodi((short)(j++), "Sz fiz", csvCellState.texString);

                    csv.Write(true);
                }
                string vlstr = NaploListasqlosszeallit(parx);
                b1 = true;
                b2 = true;
                var wkdcx = _wkdc.Database.SqlQuery<kontirsavdisplay>(vlstr, parx.datumtol, parx.datumig, parx.datumviszony);
                observable = new ObservableCollection<kontirsavdisplay>(wkdcx);
                jx = observable.Count();
                vizsgalt = (jx > 0) ? observable.First().s35 : string.Empty;
                reszosszeg = (decimal)0.0;
                vegosszeg = (decimal)0.0;
                szamlallo = 0;
                ProgressDialog.ProgressDialogResult rslt = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Nyomtatás/Export", (bw, eventws) =>
               {

                   foreach (kontirsavdisplay rw in observable)
                   {
                       if (bw.CancellationPending)
                       {
                           siker = false;
                           break;
                       }
                       szamlallo++;
                       if (!vizsgalt.Equals(rw.s35))
                       {
                           //összesítő sor kiiratasa
                           if (szamlallo > 1)
                           {
                               if (par.output == 0)
                                   naplolistabizosszir(PDFReport, vizsgalt, reszosszeg, ref b1);
                           }

                           vizsgalt = rw.s35;
                           reszosszeg = rw.s60.GetValueOrDefault();


                       }
                       else
                       {
                           reszosszeg += rw.s60.GetValueOrDefault();
                       }
                       vegosszeg += rw.s60.GetValueOrDefault();

                       if (par.output == 0)
                           naplolistasorkiir(ref PDFReport, rw, par, ref b1, szamlallo);
                       if (par.output == 1)
                       {

                           naplolistacsvirsir(csv, rw, par, szamlallo);

                       }




                   }
                   bw.ReportProgress(0, "1");
                   if (b2)
                   {

                       b2 = false;
                   }
               }, new ProgressDialog.ProgressDialogSettings(true, true, false)
    );
                if (parx.output == 0)
                {
                    if (szamlallo > 1)
                        naplolistabizosszir(PDFReport, vizsgalt, reszosszeg, ref b1);
                    naplolistavegosszir(PDFReport, vegosszeg, ref b1);
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] testData = new byte[1];
                    PDFReport.pdfSave(ref testData);
                    parx.pdffilename = PDFReport.fname;
                }
                if (parx.output == 1)
                {
                    csv.Save();
                }
                #endregion

                return (b && siker);
            }
            catch
            {
                return false;
            }



        }
        #endregion
        #region Afaanal

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string afaanalListasqlosszeallit(Listaparams par)
        {
            string f1 = Sqlszovegliteral(Fokonyviszamok2like(par.fokonyviszamtol, "akt"));

            string listasor = string.Empty;
            listasor = listasor + "SELECT " + Environment.NewLine;
            listasor = listasor + "kontir.bizszam, " + Environment.NewLine;
            listasor = listasor + "kontir.afaalap1, " + Environment.NewLine;
            listasor = listasor + "kontir.afaalap2, " + Environment.NewLine;
            listasor = listasor + "kontir.afaalap3, " + Environment.NewLine;
            listasor = listasor + "kontir.devalaptotal, " + Environment.NewLine;
            listasor = listasor + "kontir.forintalap, " + Environment.NewLine;
            listasor = listasor + "kontir.afakod1, " + Environment.NewLine;
            listasor = listasor + "kontir.afakod2, " + Environment.NewLine;
            listasor = listasor + "kontir.afakod3, " + Environment.NewLine;
            listasor = listasor + "kontir.afaertek1, " + Environment.NewLine;
            listasor = listasor + "kontir.afaertek2, " + Environment.NewLine;
            listasor = listasor + "kontir.afaertek3, " + Environment.NewLine;
            listasor = listasor + "kontir.konyvsz, " + Environment.NewLine;
            listasor = listasor + "kontir.teldat, " + Environment.NewLine;
            listasor = listasor + "kontir.bizdat, " + Environment.NewLine;
            listasor = listasor + "kontir.penznem, " + Environment.NewLine;
            listasor = listasor + "kontir.belszov," + Environment.NewLine;
            listasor = listasor + "kontir.mko," + Environment.NewLine;
            listasor = listasor + "kontir.konto," + Environment.NewLine;
            listasor = listasor + "kontir.dbkredit," + Environment.NewLine;
            listasor = listasor + "kontir.devosszeg, " + Environment.NewLine;
            listasor = listasor + "kontir.azonosito," + Environment.NewLine;
            listasor = listasor + "kontir.devizanem," + Environment.NewLine;
            listasor = listasor + "kontir.foko, " + Environment.NewLine;
            listasor = listasor + "kontir.Fokonyv.fmegnev, " + Environment.NewLine;
            listasor = listasor + "kontir.Fokonyv.jelfej, " + Environment.NewLine;
            listasor = listasor + "kontir.vizsgalatszam + '/' + kontir.divizon AS Expr1 " + Environment.NewLine;
            listasor = listasor + "FROM kontir INNER JOIN " + Environment.NewLine;
            listasor = listasor + "kontir.Fokonyv ON kontir.foko = kontir.Fokonyv.fokonyvszam AND kontir.foko LIKE '" + f1 + "' " + Environment.NewLine;
            listasor = listasor + "WHERE (tellato.dbo.kontir.teldat >= @teldatumtol)" + Environment.NewLine;
            if (!par.beszerzes) listasor = listasor + "  AND vizsgalatszam <> '(bevételeimhez + beszerzéseimhez)'" + Environment.NewLine;
            listasor = listasor + "  AND (tellato.dbo.kontir.teldat <= @teldatumig)" + Environment.NewLine;
            listasor = listasor + "  AND (tellato.dbo.kontir.afakod1 in ('ANK','ARK','NKF','RKF','NFN','RFN','TMN','TMR'))" + Environment.NewLine;
            if (par.teteltipus == 0)
            {
                listasor = listasor + "  AND (tellato.dbo.fokonyv.tetel = 'K') " + Environment.NewLine;
            }
            if (par.teteltipus == 1)
            {
                listasor = listasor + "  AND (tellato.dbo.fokonyv.tetel = 'T') " + Environment.NewLine;
            }
            if (par.sorrend == 0) listasor = listasor + "ORDER BY teldat,bizszam " + Environment.NewLine;
            if (par.sorrend == 1) listasor = listasor + "ORDER BY bizszam " + Environment.NewLine;
            if (par.sorrend == 2) listasor = listasor + "ORDER BY vizsgalatszam ASC,teldat ASC,fokonyv.listasorrend,konyvsz ASC" + Environment.NewLine;
            return listasor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string afaanalListaSzallanalfosqlosszeallit(Listaparams par)
        {
            string f1 = Sqlszovegliteral(Fokonyviszamok2like(par.fokonyviszamig, "321"));
            string f2 = Sqlszovegliteral(Fokonyviszamok2like(par.fokonyviszamig, "324"));

            string listasor = string.Empty;


            listasor = listasor + "SELECT " + Environment.NewLine;
            listasor = listasor + "kontir.bizszam, " + Environment.NewLine;
            listasor = listasor + "kontir.teldat, " + Environment.NewLine;
            listasor = listasor + "kontir.bizdat, " + Environment.NewLine;
            listasor = listasor + "kontir.konyvsz, " + Environment.NewLine;
            listasor = listasor + "kontir.foko, " + Environment.NewLine;
            listasor = listasor + "kontir.Fokonyv.fmegnev, " + Environment.NewLine;
            listasor = listasor + "kontir.vizsgalatszam," + Environment.NewLine;
            listasor = listasor + "kontir.divizon AS vizszam " + Environment.NewLine;
            listasor = listasor + "FROM kontir INNER JOIN kontir.Fokonyv ON kontir.foko = kontir.Fokonyv.fokonyvszam WHERE (" + Environment.NewLine;
            listasor = listasor + "tellato.dbo.kontir.foko LIKE '" + f1 + "' OR " + Environment.NewLine;
            listasor = listasor + "tellato.dbo.kontir.foko LIKE '" + f2 + "') " + Environment.NewLine;
            listasor = listasor + "AND (kontir.divizon <> 'ALL') " + Environment.NewLine;
            listasor = listasor + "AND (tellato.dbo.kontir.bizdat >= @bizdatumtol) " + Environment.NewLine;
            listasor = listasor + "AND (tellato.dbo.kontir.bizdat <= @bizdatumig) " + Environment.NewLine;
            listasor = listasor + "UNION ALL " + Environment.NewLine;
            listasor = listasor + "SELECT " + Environment.NewLine;
            listasor = listasor + "kontir.bizszam, " + Environment.NewLine;
            listasor = listasor + "kontir.teldat, " + Environment.NewLine;
            listasor = listasor + "kontir.bizdat, " + Environment.NewLine;
            listasor = listasor + "kontir.konyvsz, " + Environment.NewLine;
            listasor = listasor + "kontir.foko, " + Environment.NewLine;
            listasor = listasor + "kontir.Fokonyv.fmegnev, kontir.vizsgalatszam, kontir.divizon AS vizszam FROM kontir INNER JOIN kontir.Fokonyv ON kontir.foko = kontir.Fokonyv.fokonyvszam " + Environment.NewLine;
            listasor = listasor + "WHERE (tellato.dbo.kontir.foko LIKE '" + f1 + "' " + Environment.NewLine;
            listasor = listasor + "OR tellato.dbo.kontir.foko LIKE '" + f2 + "') " + Environment.NewLine;
            listasor = listasor + "AND (kontir.divizon = 'ALL') " + Environment.NewLine;
            listasor = listasor + "AND (tellato.dbo.kontir.bizdat >= @bizdatumtol) " + Environment.NewLine;
            listasor = listasor + "AND (tellato.dbo.kontir.bizdat <= @bizdatumig) " + Environment.NewLine;
            listasor = listasor + "ORDER BY vizsgalatszam ASC," + Environment.NewLine;
            listasor = listasor + "teldat," + Environment.NewLine;
            listasor = listasor + "bizdat," + Environment.NewLine;
            listasor = listasor + "konyvsz " + Environment.NewLine;

            return listasor;
        }

        private static string Sqlszovegliteral(string ertek)
        {
            if (ertek == null)
                return null;
            return ertek.Replace("'", "''");
        }
        #endregion
    }
    #endregion
}
