/*
 * Builds the journal list report as a PDF or a CSV file, and assembles the SQL text for two VAT
 * analysis queries. naplolista sets up the PDF table layouts or the CSV header, runs the journal
 * query, then walks the rows inside a cancellable progress dialog. Along the way it keeps a
 * subtotal for each run of consecutive rows sharing s35 and a grand total of s60. Finally it
 * writes the totals and saves the file. The VAT methods only return query strings; afaanaloldal
 * and afaanalpartnernev supply the shared SQL pieces they embed.
 */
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
        /// <summary>
        /// Returns true when the list was produced to the end and false when the user cancelled or
        /// any step threw. parx.output selects the format: 0 is PDF and 1 is CSV. On success the
        /// resulting file name is written back into parx.pdffilename.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool naplolista(ref Listaparams parx)
        {
            // Any exception is swallowed and turned into false, so a partly written PDF or CSV may
            // be left behind without any message.
            try
            {

                #region Locals
                // The progress lambda below cannot capture the ref parameter parx (C# forbids ref
                // parameters inside lambdas), so it reads its settings through this local instead.
                Listaparams par = parx;
                // Cleared only by cancellation inside the progress loop and combined into the
                // return value at the end.
                bool siker = true;
                bool b1 = false;
                bool b2 = false;
                int szamlallo = 0;
                // reszosszeg holds the s60 subtotal of the current s35 group, and vegosszeg holds
                // the s60 total over all rows.
                decimal reszosszeg = (decimal)0.0;
                decimal vegosszeg = (decimal)0.0;
                var _wkdc = new kontirdataEntities(ConnString);
                int kruserid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool b = true;
                // The period text is built from idoszak_azonosito and is only handed to the PDF
                // header filler.
                string idostr = GetIdoszakParam((int)parx.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                ObservableCollection<kontirsavdisplay> observable;
                int jx = 0;
                string vizsgalt = string.Empty;
                #endregion

                #region Fejlécek

                // PDF layout: table r[1] describes the main row of each record, and table r[2]
                // describes an indented second row for the optional dates.
                if (parx.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, parx, idostr);

                    parx.pdffilename = PDFReport.fname;
                    int _fs = 0;
                    // pdfoldaltip 0 uses body font size 8; any other value uses 9.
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
                    // The first column header depends on sorszamis, showing either "#" or
                    // "Dok.szám".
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


                    // The eight widths add up to 8+9+9+12+15+29+8+10 = 100, matching
                    // tablaszelesseg.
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
                    // The second table starts 10 in from the left and has seven columns whose
                    // widths add up to 10+20+10+20+10+20+10 = 100. Each pair of columns is blanked
                    // when its mkell, khkell or kvkell flag is off.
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

                // The CSV object is created in both modes so that the row loop can reference it,
                // but it is only filled and saved when output is 1.
                csvcreate csv = new csvcreate();
                csv.Listakod = parx.listakod;
                if (parx.output == 1)
                {
                    parx.pdffilename = csv.filename;
                    // Column positions are numbered from 1 and only advance for columns actually
                    // added. Without sorszamis and bizkodis there are 15 columns; with both there
                    // are 17, and every later column shifts right.
                    short j = 1;
                    csv.Cellamodi(j++, "Dok.gyökér", csvCellState.texString);
                    csv.Cellamodi(j++, "Split azon", csvCellState.texString);
                    csv.Cellamodi(j++, "Dok.szám", csvCellState.texString);
                    if (parx.sorszamis)
                        csv.Cellamodi(j++, "Dok.szám", csvCellState.texString);
                    if (parx.bizkodis)
                        csv.Cellamodi(j++, "Vizsgálat szám", csvCellState.texString);
                    csv.Cellamodi(j++, "Bizonylat dátuma", csvCellState.texString);
                    csv.Cellamodi(j++, "Teljesítés dátuma", csvCellState.texString);
                    csv.Cellamodi(j++, "Főkönyv", csvCellState.texString);
                    csv.Cellamodi(j++, "Deviza", csvCellState.texString);
                    csv.Cellamodi(j++, "Telj.k", csvCellState.texString);
                    csv.Cellamodi(j++, "Számla bizonylat dátuma", csvCellState.texString);
                    csv.Cellamodi(j++, "Fiz.h", csvCellState.texString);
                    csv.Cellamodi(j++, "Bizonylat kód", csvCellState.texString);
                    csv.Cellamodi(j++, "Szöveg", csvCellState.texString);
                    csv.Cellamodi(j++, "Jelfej", csvCellState.texString);
                    csv.Cellamodi(j++, "Szla ese dátuma", csvCellState.texString);
                    csv.Cellamodi(j++, "Sz fiz", csvCellState.texString);

                    // The header row is written before the query runs.
                    csv.Write(true);
                }
                string vlstr = NaploListasqlosszeallit(parx);
                b1 = true;
                b2 = true;
                // The query text is filled with three positional parameters in this order:
                // datumtol, datumig, datumviszony.
                var wkdcx = _wkdc.Database.SqlQuery<kontirsavdisplay>(vlstr, parx.datumtol, parx.datumig, parx.datumviszony);
                observable = new ObservableCollection<kontirsavdisplay>(wkdcx);
                jx = observable.Count();
                // Starting vizsgalt at the first row's s35 stops the first row from being treated
                // as a group change. An empty result leaves it empty.
                vizsgalt = (jx > 0) ? observable.First().s35 : string.Empty;
                reszosszeg = (decimal)0.0;
                vegosszeg = (decimal)0.0;
                szamlallo = 0;
                ProgressDialog.ProgressDialogResult rslt = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Nyomtatás/Export", (bw, eventws) =>
               {

                   // Worked example with rows of s35/s60 A/10, A/5, B/7. Rows 1 and 2 build
                   // subtotal 15. Row 3 changes group, so the A subtotal of 15 is written and the
                   // subtotal restarts at 7. B's 7 is written after the loop, and the grand total
                   // is 22.
                   foreach (kontirsavdisplay rw in observable)
                   {
                       // On cancel the loop stops, but the code after the dialog still finalizes
                       // and saves whatever rows were already written.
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
                               // The subtotal of the previous group is written before the row that
                               // opens the new group. Only the PDF output gets subtotal lines; the
                               // CSV receives detail rows only.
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

                       // The row counter is passed to the row writers, which may use it when
                       // sorszamis asks for sequence numbers.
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
                    // This writes the last group's subtotal. With zero or one row no subtotal
                    // appears, only the grand total.
                    if (szamlallo > 1)
                        naplolistabizosszir(PDFReport, vizsgalt, reszosszeg, ref b1);
                    naplolistavegosszir(PDFReport, vegosszeg, ref b1);
                    PDFReport.Vonalrajzol(0, 100);
                    // Lines are closed off and the document is finalized before pdfSave. pdfSave
                    // runs with kellsave set, and the file name is read back afterwards.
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

                // b is never changed, so the result follows siker alone.
                return (b && siker);
            }
            catch
            {
                return false;
            }



        }
        #endregion
        #region Afaanal

        // az áfás tételek (kontirsav, s30 az áfa számla; s60 bruttó, s65 nettó alap, s70 áfa, s55 kulcs) a teljesítés (afadat) szerint
        // @date1-@date2 között a lista számláin: vevőnél a tartozik (s25), szállítónál a követel (s27) oldal +, a másik oldal (sztornó) -
        private string afaanaloldal(Listaparams par, bool szamlaoldal)
        {
            // The column is chosen by comparing vevok with szamlaoldal. With vevok true,
            // szamlaoldal true gives k.s25 and false gives k.s27. With vevok false the two are
            // swapped, so calling once with each flag covers both sides.
            return Fokonyviszamok2like(par.fokonyviszamtol, (par.vevok == szamlaoldal) ? "k.s25" : "k.s27");
        }

        /// <summary>
        /// The SQL expression gives the trimmed partner name when partnerid is positive, otherwise
        /// s50. The trim drops the joining space when nev2 is null, so nev1 "X" alone yields "X".
        /// </summary>
        private const string afaanalpartnernev = "case when k.partnerid > 0 then ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N''))) else k.s50 end";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string afaanalListasqlosszeallit(Listaparams par)
        {
            // The query reads dates from the named parameters @date1 and @date2. convert style 23
            // renders the dates as yyyy-mm-dd text.
            string listasor = "select cast(isnull(k.fiokkod, 0) as nvarchar(10)) as kkod, " + afaanalpartnernev + " as nev, p.fizmodtip as fizmod, isnull(k.konyvtip, cast(0 as smallint)) as konyvtip," + Environment.NewLine;
            listasor += "k.s05, convert(nvarchar(10), b.bizonylat_datuma, 23) as s10, convert(nvarchar(10), k.s85, 23) as s30, k.s35, k.s30 as s36, k.s45, isnull(k.s55, 0) as s55, isnull(k.s70, 0) as s70," + Environment.NewLine;
            // The CASE tests the own side first, so a row whose debit and credit both match gets
            // +1. valap is always returned as 0.
            listasor += "0 as valap, isnull(k.devrovnev, N'HUF') as valtip, k.afadat, case when " + afaanaloldal(par, true) + " then 1 else -1 end as elojel, isnull(k.s65, 0) as alap, k.sorszam," + Environment.NewLine;
            listasor += "b.bizonylat_egyedi_azonosito, k.s20 as bizonylat_tipus_kod, p.adoszam as adosz, k.afatipid, k.afagyujt, k.rogzdat, k.s25 as tartozik, k.s27 as kovetel" + Environment.NewLine;
            listasor += "from dbo.kontirsav k left outer join dbo.partner p on p.partnerid = k.partnerid left outer join dbo.bizonylat b on b.bizonylatid = k.bizonylatid" + Environment.NewLine;
            // Only rows that have a VAT account (s30 non-empty) and sit on either side of the
            // configured accounts are kept.
            listasor += "where k.afadat >= @date1 and k.afadat <= @date2 and k.s30 <> N'' and (" + afaanaloldal(par, true) + " or " + afaanaloldal(par, false) + ")" + Environment.NewLine;
            // sorrend values other than 0 or 1 add no ORDER BY, leaving the row order to the
            // database.
            if (par.sorrend == 0) listasor += "order by k.afadat, k.s35, k.kulcs" + Environment.NewLine;
            if (par.sorrend == 1) listasor += "order by nev, k.afadat, k.s35, k.kulcs" + Environment.NewLine;
            return listasor;
        }

        // szállításban összesítés: a szállítók (számláik: fokonyviszamig) áfás számlái, teljesítésük (afadat) a szállítási időszakban, könyvelésük @datumig
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string afaanalListaSzallanalfosqlosszeallit(Listaparams par)
        {
            // DISTINCT applies to the whole selected row including s40, so one partner with
            // several s40 values yields several rows. The inner join drops rows that have no
            // matching partner.
            string listasor = "select distinct k.partnerid, ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N''))) as nev, p.adoszam, p.euadoszam," + Environment.NewLine;
            listasor += "ltrim(rtrim(isnull(p.irsz, N'') + N' ' + isnull(p.telepules, N'') + N' ' + isnull(p.utca, N'') + N' ' + isnull(p.hazszam, N''))) as cim, isnull(k.s40, N'') as s40" + Environment.NewLine;
            listasor += "from dbo.kontirsav k inner join dbo.partner p on p.partnerid = k.partnerid" + Environment.NewLine;
            // Unlike the list query, this one checks only the credit column s27 against
            // fokonyviszamig. It expects @datumszallitoanaltol, @datumszallitoanalig and @datumig
            // to be supplied.
            listasor += "where k.afadat >= @datumszallitoanaltol and k.afadat <= @datumszallitoanalig and k.s05 <= @datumig and k.s30 <> N'' and " + Fokonyviszamok2like(par.fokonyviszamig, "k.s27") + Environment.NewLine;
            return listasor;
        }
        #endregion
    }
    #endregion
}
