/*
 * Prints one book or invoice list as a PDF through TPDFReport, using three table styles: r[1] for
 * each document, r[2] for its entry lines and r[3] for each entry's breakdown rows. konyvtip
 * selects the title, the file name and the column layouts of r[1] and r[2]. parx supplies the
 * account, the period, the sort order, the breakdown columns to show and the currency-book flags.
 * Documents come from GetAllBizonylatRogziteshez, entries from GetAllKontirsavrbizonylathoz and
 * breakdowns from GetAllFelbontas. A grand total row closes the report before it is saved under a
 * name built from tip. Any exception makes the method return false, with no message.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Common;
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Linq;
using System.Runtime.CompilerServices;


using cbar;

using Ionic.Zip;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // Fióklapok nyomtatása
        public bool Fioklista(Int16 konyvtip, Int16 fiok, Int16 tip, ref Listaparams parx)
        {
            // Result becomes true only after pdfSave returns; any exception thrown on the way,
            // including one from the data calls, leaves it false.
            bool Result = false;

            try
            {
                // TPDFReport is built with the path from strproc.PdfDllPath and false, and its
                // header fields are filled from the global prgvar settings.
                TPDFReport PrP = new TPDFReport(strproc.PdfDllPath(), false);

                PrP.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
                PrP.regfelh = prgvar.Regisztracio.Reg_ceg;

                PrP.PRGNEV = prgvar.programnev;
                PrP.PRGVER = prgvar.prgver;


                PrP.FoFejlec.tablak = "0;0;0;0;0;0;0;4";
                PrP.Oldaltipus = 0;
                PrP.Fonttipus = 0;

                // r[1] holds one row per document: ten columns whose widths
                // 8+9+20+10+13+10+8+7+10+4 add up to 99 of the table's 100.
                PrP.r[1].fontsize = 8;
                PrP.r[1].fontstyle = 2;
                PrP.r[1].fejfontstyle = 2;
                PrP.r[1].fejfontsize = 8;
                PrP.r[1].fejlecalavonal = true;
                PrP.r[1].tablaszelesseg = 100;
                PrP.r[1].balmargo = 0;
                PrP.r[1].oszlopokszama = 10;
                PrP.r[1].szelesseg[0] = 8;
                PrP.r[1].szelesseg[1] = 9;
                PrP.r[1].szelesseg[2] = 20;
                PrP.r[1].szelesseg[3] = 10;
                PrP.r[1].szelesseg[4] = 13;
                PrP.r[1].szelesseg[5] = 10;
                PrP.r[1].szelesseg[6] = 8;
                PrP.r[1].szelesseg[7] = 7;
                PrP.r[1].szelesseg[8] = 10;
                PrP.r[1].szelesseg[9] = 4;
                // Bank books (konyvtip 2) label the first column and columns 5 to 8 differently,
                // but the data written into those cells later is the same for every book type.
                if (konyvtip != 2) PrP.r[1].fejlecadat[0] = "Bizonyl.dátum"; else PrP.r[1].fejlecadat[0] = "Kivét dátum";
                PrP.r[1].fejlecadat[1] = "Bizonylatszám";
                PrP.r[1].fejlecadat[2] = "Partner neve";
                PrP.r[1].fejlecadat[3] = "Telj.dátum";
                PrP.r[1].fejlecadat[4] = "Esed.dátum";
                if (konyvtip != 2)
                {
                    PrP.r[1].fejlecadat[5] = "Nettó forint";
                    PrP.r[1].fejlecadat[6] = "ÁFA";
                    PrP.r[1].fejlecadat[7] = "Deviza nettó";
                    PrP.r[1].fejlecadat[8] = "Devizanem";
                }
                else
                {
                    PrP.r[1].fejlecadat[5] = "Bruttó forint";
                    PrP.r[1].fejlecadat[6] = "Deviza bruttó";
                    PrP.r[1].fejlecadat[7] = "Előleg";
                    PrP.r[1].fejlecadat[8] = "Devizanem";
                }
                PrP.r[1].fejlecadat[9] = "";

                // Columns 5 to 8, the amount columns, get igazitas 2.
                PrP.r[1].igazitas[5] = 2;
                PrP.r[1].igazitas[6] = 2;
                PrP.r[1].igazitas[7] = 2;
                PrP.r[1].igazitas[8] = 2;

                string cimsor = string.Empty;
                string filenev = string.Empty;

                // Each book case hides columns by adding their width to a neighbour and setting
                // their own width to 0, so the row width stays the same. For konyvtip 1, column 4
                // (13) moves into column 2 (20), giving 33. A konyvtip without a case leaves
                // cimsor and filenev empty.
                switch (konyvtip)
                {
                    case 1:
                        cimsor = "Pénztárkönyv " + parx.fokonyviszamtol + ". főkönyvi számla";
                        filenev = "Penztarkonyv";
                        PrP.r[1].szelesseg[2] = PrP.r[1].szelesseg[2] + PrP.r[1].szelesseg[4];
                        PrP.r[1].szelesseg[4] = 0;
                        break;

                    case 2:
                        cimsor = "Bankkönyv, " + parx.fokonyviszamtol + ". főkönyvi számla";
                        filenev = "Bankkonyv";
                        // konyvtip 2 folds columns 2, 3 and 4 into column 1: 9+20+10+13 = 52.
                        PrP.r[1].szelesseg[1] = PrP.r[1].szelesseg[1] + PrP.r[1].szelesseg[2] + PrP.r[1].szelesseg[3] + PrP.r[1].szelesseg[4];
                        PrP.r[1].szelesseg[2] = 0;
                        PrP.r[1].szelesseg[3] = 0;
                        PrP.r[1].szelesseg[4] = 0;
                        break;

                    case 3:
                        cimsor = "Kimenő számlák listája";
                        filenev = "Kimeno";
                        break;

                    case 4:
                        cimsor = "Beérkező számlák listája";
                        filenev = "Bejovo";
                        break;

                    case 5:
                        cimsor = "ÁFA könyv " + parx.fokonyviszamtol + ". főkönyvi számla";
                        filenev = "AFAkonyv";
                        PrP.r[1].szelesseg[2] = PrP.r[1].szelesseg[2] + PrP.r[1].szelesseg[4];
                        PrP.r[1].szelesseg[4] = 0;
                        break;

                    case 6:
                        cimsor = "Házipénztárkönyv " + parx.fokonyviszamtol + ". főkönyvi számla";
                        filenev = "Hazipenztarkonyv";
                        PrP.r[1].szelesseg[2] = PrP.r[1].szelesseg[2] + PrP.r[1].szelesseg[4];
                        PrP.r[1].szelesseg[4] = 0;
                        break;

                    case 7:
                        cimsor = "Beérkező számlák szállítói összesítővel";
                        filenev = "BejovoOsGy";
                        break;
                }
                // tip 0 gives a plain title and any other value adds " PDF ". The main heading is
                // printed here, before any table rows are drawn.
                PrP.FoFejlec.listanev = cimsor + (tip == 0 ? " " : " PDF ");
                PrP.FoFejlecPrint();

                int ii;
                // The igazitas of r[2] columns 0 to 10 is reset to 0 before the per-book values
                // below are applied.
                for (ii = 0; ii < 11; ii++)
                    PrP.r[2].igazitas[ii] = 0;
                PrP.r[2].fontsize = 8;
                PrP.r[2].fejfontstyle = 0;
                PrP.r[2].fejfontsize = 8;
                PrP.r[2].fejlecalavonal = true;
                PrP.r[2].tablaszelesseg = 100;
                PrP.r[2].balmargo = 0;
                // r[2] holds one row per entry: twelve columns whose widths
                // 8+4+8+8+10+12+9+8+7+10+10+6 add up to 100. The book cases below rework this
                // layout.
                PrP.r[2].oszlopokszama = 12;
                PrP.r[2].szelesseg[0] = 8;
                PrP.r[2].szelesseg[1] = 4;
                PrP.r[2].szelesseg[2] = 8;
                PrP.r[2].szelesseg[3] = 8;
                PrP.r[2].szelesseg[4] = 10;
                PrP.r[2].szelesseg[5] = 12;
                PrP.r[2].szelesseg[6] = 9;
                PrP.r[2].szelesseg[7] = 8;
                PrP.r[2].szelesseg[8] = 7;
                PrP.r[2].szelesseg[9] = 10;
                PrP.r[2].szelesseg[10] = 10;
                PrP.r[2].szelesseg[11] = 6;
                if (konyvtip != 2)
                {
                    PrP.r[2].fejlecadat[0] = "Bizonyl.dátum";
                }
                else
                {
                    PrP.r[2].fejlecadat[0] = "Bank. nap";
                }
                PrP.r[2].fejlecadat[1] = "Kiiro";
                PrP.r[2].fejlecadat[2] = "Bizonylatszám";
                PrP.r[2].fejlecadat[3] = "Szöveg";
                PrP.r[2].fejlecadat[4] = "Partner neve";
                PrP.r[2].fejlecadat[5] = "Mellékkönyv";
                PrP.r[2].fejlecadat[6] = "Nettó forint";
                PrP.r[2].fejlecadat[7] = "ÁFA";
                PrP.r[2].fejlecadat[8] = "Bruttó forint";
                PrP.r[2].fejlecadat[9] = "Deviza nettó";
                PrP.r[2].fejlecadat[10] = "Deviza áfa";
                PrP.r[2].fejlecadat[11] = "Devanem";
                PrP.r[2].igazitas[7] = 2;
                PrP.r[2].igazitas[8] = 2;
                PrP.r[2].igazitas[9] = 2;
                PrP.r[2].igazitas[10] = 2;
                PrP.r[2].igazitas[11] = 2;
                switch (konyvtip)
                {
                    case 1: // pénztár könyv ( jele=0 )
                        // konyvtip 1 folds column 0 (8) into column 5 (12), making 20, and
                        // konyvtip 2 does the same with column 3. The hidden cells still receive
                        // data below but have no width.
                        PrP.r[2].szelesseg[5] = PrP.r[2].szelesseg[5] + PrP.r[2].szelesseg[0];
                        PrP.r[2].szelesseg[0] = 0;
                        break;
                    case 2: // bank könyv ( jele=0 )
                        PrP.r[2].szelesseg[5] = PrP.r[2].szelesseg[5] + PrP.r[2].szelesseg[3];
                        PrP.r[2].szelesseg[3] = 0;
                        break;
                    case 3:
                    case 4:
                    case 7:  // KIMENŐ ÉS BEJÖVŐ SZÁMLÁK LISTÁJA
                        {
                            // Invoice lists use nine columns whose widths 13+13+13+21+8+13+13+6+0
                            // add up to 100. Column 8 has width 0 and receives no data below.
                            PrP.r[2].oszlopokszama = 9;
                            PrP.r[2].tablaszelesseg = 100;
                            PrP.r[2].balmargo = 0;
                            PrP.r[2].szelesseg[0] = 13;
                            PrP.r[2].szelesseg[1] = 13;
                            PrP.r[2].szelesseg[2] = 13;
                            PrP.r[2].szelesseg[3] = 21;
                            PrP.r[2].szelesseg[4] = 8;
                            PrP.r[2].szelesseg[5] = 13;
                            PrP.r[2].szelesseg[6] = 13;
                            PrP.r[2].szelesseg[7] = 6;
                            PrP.r[2].szelesseg[8] = 0;
                            PrP.r[2].fejlecadat[0] = "Szj kelte";
                            PrP.r[2].fejlecadat[1] = "Teljesitve";
                            PrP.r[2].fejlecadat[2] = "Deviza áfa";
                            PrP.r[2].fejlecadat[3] = "ÁFA";
                            PrP.r[2].fejlecadat[4] = "Bruttó forint";
                            PrP.r[2].fejlecadat[5] = "Deviza nettó";
                            PrP.r[2].fejlecadat[6] = "Deviza áfa";
                            PrP.r[2].fejlecadat[7] = "Száml";
                            PrP.r[2].igazitas[3] = 2;
                            PrP.r[2].igazitas[4] = 2;
                            PrP.r[2].igazitas[5] = 2;
                            PrP.r[2].igazitas[6] = 2;
                            PrP.r[2].igazitas[7] = 2;
                            PrP.r[2].igazitas[8] = 2;
                            break;
                        }
                    case 5: // ÁFA KÖNYV ( jele=1 )
                        {
                            // ppbpl shifts every column after the leading one by one place, so
                            // fejlecadat[1 + ppbpl] is column 2, while columns 7 and 8 are set by
                            // plain index. The nine widths 6+11+12+15+18+12+12+8+6 add up to 100.
                            short ppbpl = 1;
                            PrP.r[2].oszlopokszama = 8 + ppbpl;
                            PrP.r[2].tablaszelesseg = 100;
                            PrP.r[2].balmargo = 0;
                            PrP.r[2].szelesseg[0] = 6;
                            PrP.r[2].szelesseg[ppbpl] = 11;
                            PrP.r[2].szelesseg[1 + ppbpl] = 12;
                            PrP.r[2].szelesseg[2 + ppbpl] = 15;
                            PrP.r[2].szelesseg[3 + ppbpl] = 18;
                            PrP.r[2].szelesseg[4 + ppbpl] = 12;
                            PrP.r[2].szelesseg[5 + ppbpl] = 12;
                            PrP.r[2].szelesseg[7] = 8;
                            PrP.r[2].szelesseg[8] = 6;
                            PrP.r[2].fejlecadat[0] = "Bank. n";
                            PrP.r[2].fejlecadat[ppbpl] = "Szj kelte";
                            PrP.r[2].fejlecadat[1 + ppbpl] = "Teljesitve";
                            PrP.r[2].fejlecadat[2 + ppbpl] = "Partner neve";
                            PrP.r[2].fejlecadat[3 + ppbpl] = "Mellékkönyv";
                            PrP.r[2].fejlecadat[4 + ppbpl] = "Nettó forint";
                            PrP.r[2].fejlecadat[5 + ppbpl] = "ÁFA";
                            PrP.r[2].fejlecadat[7] = "Termék/Szolg";
                            PrP.r[2].fejlecadat[8] = "Száml";
                            PrP.r[2].igazitas[5 + ppbpl] = 2;
                            PrP.r[2].igazitas[7] = 2;
                            PrP.r[2].igazitas[8] = 2;
                            break;
                        }
                    case 6: // HÁZIPÉNZTÁR KÖNYV ( jele=0 )
                        // konyvtip 6 uses seven columns whose widths 10+10+15+6+25+19+15 add up to
                        // 100.
                        PrP.r[2].oszlopokszama = 7;
                        PrP.r[2].tablaszelesseg = 100;
                        PrP.r[2].balmargo = 0;
                        PrP.r[2].szelesseg[0] = 10;
                        PrP.r[2].szelesseg[1] = 10;
                        PrP.r[2].szelesseg[2] = 15;
                        PrP.r[2].szelesseg[3] = 6;
                        PrP.r[2].szelesseg[4] = 25;
                        PrP.r[2].szelesseg[5] = 19;
                        PrP.r[2].szelesseg[6] = 15;
                        PrP.r[2].fejlecadat[0] = "Szj kelte";
                        PrP.r[2].fejlecadat[1] = "Teljesitve";
                        PrP.r[2].fejlecadat[2] = "Bizonylatszám";
                        PrP.r[2].fejlecadat[3] = "Szöveg";
                        PrP.r[2].fejlecadat[4] = "Mellékkönyv";
                        PrP.r[2].fejlecadat[5] = "Nettó forint";
                        PrP.r[2].fejlecadat[6] = "ÁFA";
                        PrP.r[2].igazitas[6] = 2;
                        break;

                }

                // mkk, hkk and vkk record which r[3] column each optional breakdown field landed
                // in, because those columns are added only when asked for.
                int mkk = 0, hkk = 0, vkk = 0;

                PrP.r[3].fontsize = 8;
                PrP.r[3].fejfontstyle = 1;
                PrP.r[3].fontstyle = 1;
                PrP.r[3].fejfontsize = 8;
                PrP.r[3].fejlecalavonal = true;
                PrP.r[3].tablaszelesseg = 100;
                // r[3] holds the breakdown rows, indented by balmargo 48.
                PrP.r[3].balmargo = 48;

                int aa = 0;
                // Columns are packed from the left in the order mkell, khkell, kvkell. For
                // example, with only khkell and kvkell set, hkk is 0, vkk is 1 and aa ends at 2.
                if (parx.mkell)
                {
                    PrP.r[3].fejlecadat[aa] = "Művelet azonosító";
                    mkk = aa;
                    aa++;
                }
                if (parx.khkell)
                {
                    PrP.r[3].fejlecadat[aa] = "Költséghelyek";
                    hkk = aa;
                    aa++;
                }
                if (parx.kvkell)
                {
                    PrP.r[3].fejlecadat[aa] = "Költségviselők";
                    vkk = aa;
                    aa++;
                }

                // The value column always follows the optional ones, at index aa. Each optional
                // column gets 80/aa with integer division, so three columns get 26 each, plus 20
                // for the value column, 98 in all. With none selected the loop does not run, so
                // there is no division by zero and the table has only the 20-wide Forintérték
                // column.
                PrP.r[3].oszlopokszama = aa + 1;
                for (int ii1 = 0; ii1 < aa; ii1++)
                {
                    PrP.r[3].szelesseg[ii1] = 80 / aa;
                }
                PrP.r[3].szelesseg[aa] = 20;
                PrP.r[3].igazitas[aa] = 2;
                PrP.r[3].fejlecadat[aa] = "Forintérték";

                // jelkk ends up as the first non-zero entry kulcs seen and goes into the file
                // name; vf sums the entry amounts for the closing total.
                int jelkk = 0;
                double vf = 0;

                kontirdataEntities _kontirdataEntities = new kontirdataEntities(ConnString);
                using (_kontirdataEntities)
                {
                    bool elsosor = true;
                    // Documents are fetched for the book type, fiok, the starting account and the
                    // period, then reordered in memory by the column named in sorrendoszlop. An
                    // unknown name keeps the fetched order.
                    var bizonylatlistak = GetAllBizonylatRogziteshez(konyvtip, fiok, parx.fokonyviszamtol, parx.idoszak_azonosito);
                    switch (parx.sorrendoszlop)
                    {
                        // Each case replaces the list with a newly sorted copy. OrderBy is stable,
                        // so documents with equal keys keep their fetched order.
                        case "bizonylatszam":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.bizonylat_szama).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.bizonylat_szama).ToList();
                            break;
                        case "partnerneve":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.pnev).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.pnev).ToList();
                            break;
                        case "bizonylatkelte":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.bizonylat_datuma).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.bizonylat_datuma).ToList();
                            break;
                        case "teljesitesdatum":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.teljesites_datuma).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.teljesites_datuma).ToList();
                            break;
                        case "esedkelte":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.esedekesseg_kelte).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.esedekesseg_kelte).ToList();
                            break;
                        case "netto":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.bizonylat_netto).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.bizonylat_netto).ToList();
                            break;
                        case "brutto":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.bizonylat_brutto).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.bizonylat_brutto).ToList();
                            break;
                        case "nettodev":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.deviza_netto).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.deviza_netto).ToList();
                            break;
                        case "bruttodev":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.deviza_brutto).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.deviza_brutto).ToList();
                            break;
                        case "devnem":
                            if (parx.asc)
                                bizonylatlistak = bizonylatlistak.OrderBy(_ => _.devrovnev).ToList();
                            else
                                bizonylatlistak = bizonylatlistak.OrderByDescending(_ => _.devrovnev).ToList();
                            break;
                        default:
                            break;
                    }

                    foreach (bizonylatdisplay sb in bizonylatlistak)
                    {
                        PrP.r[1].adat[0] = Convert.ToDateTime(sb.bizonylat_datuma).ToString("yyyy.MM.dd");
                        PrP.r[1].adat[1] = sb.bizonylat_szama;

                        PrP.r[1].adat[2] = sb.pnev;

                        // The completion and due dates are checked for a value and print blank
                        // when they have none.
                        PrP.r[1].adat[3] = !sb.teljesites_datuma.HasValue ? string.Empty : Convert.ToDateTime(sb.teljesites_datuma).ToString("yyyy.MM.dd");
                        PrP.r[1].adat[4] = !sb.esedekesseg_kelte.HasValue ? string.Empty : Convert.ToDateTime(sb.esedekesseg_kelte).ToString("yyyy.MM.dd");

                        PrP.r[1].adat[5] = string.Format(prgvar.numformat, sb.bizonylat_netto);
                        PrP.r[1].adat[6] = string.Format(prgvar.numformat, sb.bizonylat_brutto);
                        PrP.r[1].adat[7] = string.Format(prgvar.numformat, sb.deviza_netto);
                        PrP.r[1].adat[8] = string.Format(prgvar.numformat, sb.deviza_brutto);
                        PrP.r[1].adat[9] = sb.devrovnev;

                        // The second argument is true only for the first document row of the
                        // report. It is cleared straight after, so even the first document's
                        // sorszam row gets false.
                        PrP.TablazatSorRajzol(1, elsosor);
                        elsosor = false;

                        // With sorszamis set and a non-blank sorszam, an extra r[1] row is drawn
                        // with every cell cleared except column 1. The next document refills all
                        // ten cells, so the clearing does not carry over.
                        if (parx.sorszamis && !string.IsNullOrWhiteSpace(sb.sorszam))
                        {
                            for (int i = 0; i < PrP.r[1].oszlopokszama; i++)
                                PrP.r[1].adat[i] = string.Empty;

                            PrP.r[1].adat[1] = sb.sorszam;
                            PrP.TablazatSorRajzol(1, elsosor);
                        }

                        // Entries of each document are fetched with the same book, fiok, account
                        // and period filters as the documents, with false as the last argument.
                        var ks = GetAllKontirsavrbizonylathoz(sb.bizonylatid, konyvtip, fiok, parx.fokonyviszamtol, parx.idoszak_azonosito, false);

                        // elsosor1 and elsosor2 are reset to true for every document and every
                        // entry, so only the first row of each nested table gets the flag.
                        bool elsosor1 = true;
                        foreach (kontirsavdisplay sa in ks)
                        {
                            if (jelkk == 0) jelkk = sa.kulcs;
                            switch (konyvtip)
                            {
                                case 1:
                                case 2:
                                    {
                                        PrP.r[2].adat[0] = Convert.ToDateTime(sa.s05).ToString("yyyy.MM.dd");
                                        PrP.r[2].adat[1] = sa.s20;
                                        PrP.r[2].adat[2] = sa.s25;
                                        PrP.r[2].adat[3] = sa.s30;
                                        PrP.r[2].adat[4] = sa.s40;
                                        PrP.r[2].adat[5] = (sa.pnev + "-" + sa.s50).Trim();
                                        PrP.r[2].adat[6] = sa.s45;
                                        // konyvtip 1 with devpenztare, or konyvtip 2 with
                                        // devbanke, prints devertek, devnetto and devafa;
                                        // otherwise it prints s60, s65 and s70. s55 goes into cell
                                        // 8 in both cases.
                                        if ((konyvtip == 1 && parx.devpenztare) || (konyvtip == 2 && parx.devbanke))
                                        {
                                            PrP.r[2].adat[7] = string.Format(prgvar.numformat, sa.devertek);
                                            PrP.r[2].adat[8] = string.Format(prgvar.numformat, sa.s55);
                                            PrP.r[2].adat[9] = string.Format(prgvar.numformat, sa.devnetto);
                                            PrP.r[2].adat[10] = string.Format(prgvar.numformat, sa.devafa);
                                        }
                                        else
                                        {
                                            PrP.r[2].adat[7] = string.Format(prgvar.numformat, sa.s60);
                                            PrP.r[2].adat[8] = string.Format(prgvar.numformat, sa.s55);
                                            PrP.r[2].adat[9] = string.Format(prgvar.numformat, sa.s65);
                                            PrP.r[2].adat[10] = string.Format(prgvar.numformat, sa.s70);
                                        }
                                        PrP.r[2].adat[11] = sa.afagyujt;
                                        break;
                                    }
                                case 3:
                                case 4:
                                case 7: // KIMENŐ ÉS BEJÖVŐ SZÁMLÁK
                                    {
                                        PrP.r[2].adat[0] = sa.s25;
                                        PrP.r[2].adat[1] = sa.s27;
                                        PrP.r[2].adat[2] = sa.s30;
                                        PrP.r[2].adat[3] = string.Format(prgvar.numformat, sa.s60);
                                        PrP.r[2].adat[4] = string.Format(prgvar.numformat, sa.s55);
                                        PrP.r[2].adat[5] = string.Format(prgvar.numformat, sa.s65);
                                        PrP.r[2].adat[6] = string.Format(prgvar.numformat, sa.s70);
                                        PrP.r[2].adat[7] = sa.afagyujt;
                                        break;
                                    }
                                case 5: // ÁFA KÖNYV 
                                    {
                                        // An hivjell of "FIZETÉS" prints as blank; any other value
                                        // is shown as it is.
                                        if (sa.hivjell != "FIZETÉS") PrP.r[2].adat[0] = sa.hivjell; else PrP.r[2].adat[0] = string.Empty;
                                        PrP.r[2].adat[1] = sa.s25;
                                        PrP.r[2].adat[2] = sa.s27;
                                        PrP.r[2].adat[3] = sa.s40;
                                        PrP.r[2].adat[4] = (sa.pnev + "-" + sa.s50).Trim();
                                        PrP.r[2].adat[5] = sa.s45;
                                        PrP.r[2].adat[6] = string.Format(prgvar.numformat, sa.s60);
                                        // A hash code of 0, which a null nullable date gives,
                                        // leaves the cell blank instead of a formatted date.
                                        // DateTime.MinValue also hashes to 0, so it is blanked
                                        // too.
                                        if (sa.afadat.GetHashCode() != 0) PrP.r[2].adat[7] = Convert.ToDateTime(sa.afadat).ToString("yyyy.MM.dd"); else PrP.r[2].adat[7] = string.Empty;
                                        PrP.r[2].adat[8] = sa.afagyujt;
                                        break;
                                    }
                                case 6: // HÁZIPÉNZTÁR KÖNYV ( jele=0 )
                                    {
                                        PrP.r[2].adat[0] = sa.s25;
                                        PrP.r[2].adat[1] = sa.s27;
                                        PrP.r[2].adat[2] = sa.s90;
                                        PrP.r[2].adat[3] = sa.s95;
                                        PrP.r[2].adat[4] = (sa.pnev + "-" + sa.s50).Trim();
                                        PrP.r[2].adat[5] = sa.s45;
                                        PrP.r[2].adat[6] = string.Format(prgvar.numformat, sa.s60);
                                        break;
                                    }
                            }

                            PrP.TablazatSorRajzol(2, elsosor1);
                            elsosor1 = false;


                            // The total adds devertek in currency mode and s60 otherwise, across
                            // every entry of every document, converted to double.
                            if ((konyvtip == 1 && parx.devpenztare) || (konyvtip == 2 && parx.devbanke)) vf += Convert.ToDouble(sa.devertek);
                            else vf += Convert.ToDouble(sa.s60);

                            // Breakdown rows are fetched by the entry's kulcs. Each row fills only
                            // the columns chosen through parx, and the value always goes into
                            // index oszlopokszama - 1, which equals aa.
                            var fels = GetAllFelbontas(sa.kulcs, false, 0);
                            bool elsosor2 = true;
                            foreach (felbontasdisplay dz in fels)
                            {
                                if (parx.mkell) PrP.r[3].adat[mkk] = dz.mname;
                                if (parx.khkell) PrP.r[3].adat[hkk] = dz.khname;
                                if (parx.kvkell) PrP.r[3].adat[vkk] = dz.kvname;
                                PrP.r[3].adat[PrP.r[3].oszlopokszama - 1] = string.Format(prgvar.numformat, dz.f_ertek);

                                PrP.TablazatSorRajzol(3, elsosor2);
                                elsosor2 = false;
                            }
                        }
                    }
                }

                // The closing total reuses r[1]: the cells are blanked, column 5's width is set to
                // 0 and column 6's to 18, the sum of their former widths 10 and 8. The total vf
                // therefore gets a wider cell without changing the row width.
                PrP.r[1].adat[0] = "ÖSSZESEN ";
                PrP.r[1].adat[1] = "";
                PrP.r[1].adat[2] = "";
                PrP.r[1].adat[3] = "";
                PrP.r[1].adat[4] = "";
                PrP.r[1].adat[5] = "";

                PrP.r[1].szelesseg[5] = 0;
                PrP.r[1].szelesseg[6] = 18;
                PrP.r[1].adat[6] = string.Format(prgvar.numformat, vf);
                PrP.r[1].adat[7] = "";
                PrP.r[1].adat[8] = "";
                PrP.r[1].adat[9] = "";

                // Lines across the full width, from 0 to 100, frame the total row.
                PrP.Vonalrajzol(0, 100);
                PrP.TablazatSorRajzol(1, false);
                PrP.Vonalrajzol(0, 100);

                PrP.Veglegesit();
                PrP.kellsave = true;
                // The file name includes the user id and jelkk. With tip 1 it also gets today's
                // date and goes into a Pdf subfolder that is created if missing. For other tip
                // values fname is not set here.
                if (tip == 0) PrP.fname = prgvar.PdfListDir + filenev + "_" + prgvar.Aktuseradat.kruserid.ToString() + "_" + jelkk.ToString() + ".pdf";

                if (tip == 1)
                {
                    string sFolder = prgvar.PdfListDir + "Pdf\\";
                    if (!Directory.Exists(sFolder)) Directory.CreateDirectory(sFolder);
                    PrP.fname = sFolder + filenev + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + prgvar.Aktuseradat.kruserid.ToString() + "_" + jelkk.ToString() + ".pdf";
                }

                // pdffilename is written before and again after pdfSave. parx therefore holds
                // fname as it stands once saving has returned, and it already holds a name if the
                // call throws.
                parx.pdffilename = PrP.fname;

                // pdfSave takes a one-byte array by reference; its contents are not used
                // afterwards.
                byte[] k = new byte[1];
                PrP.pdfSave(ref k);

                parx.pdffilename = PrP.fname;

                Result = true;
            }
            catch(Exception)
            {
                // Every exception is swallowed here. Callers see only false, and parx.pdffilename
                // may already be set.
                Result = false;
            }


            return Result;
        }
    }

}
