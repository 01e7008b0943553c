/*
 * Prints the detail lines and totals of a tax listing into a shared TPDFReport. The constructor
 * defines seven table layouts once; ReszletesSorPrintPDF then filters the posting rows of one
 * listing line, copies them with partner names and tax numbers, sorts them and prints each through
 * ReszletesSorPrintPDFEgysor. That method also adds signed amounts to running totals, which
 * Osszesenir and POsszesenir print afterwards. ReszletesSorPrintPDF65M prints a separate
 * per-partner report from lists that the vseged helper fills. Row printing must come before the
 * matching total call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace kontirdotnet
{
    /// <summary>
    /// Holds the report, the evaluation helper and the running totals for one listing; the totals
    /// start at zero only when an instance is created.
    /// </summary>
    class NAVellenorzoListaSeged
    {
        ValtozoKiertekelesehezseged vseged;
        Listaparams par;
        /// <summary>
        /// Grand totals (o*) and per-tax-number group totals (po*) of net, tax and gross amounts,
        /// kept in sync by ReszletesSorPrintPDFEgysor.
        /// </summary>
        decimal oalap, oafa, obrutto, poalap, poafa, pobrutto;
        TPDFReport PR;

        /// <summary>
        /// Zeroes the totals and stores the collaborators. The layouts are configured only while
        /// r[2] has no columns, so a report reused by several instances keeps the layout set up by
        /// the first one.
        /// </summary>
        public NAVellenorzoListaSeged(ValtozoKiertekelesehezseged _vseged, Listaparams _par, TPDFReport PDFReport)
        {
            oalap = 0;
            oafa = 0;
            obrutto = 0;
            poalap = 0;
            poafa = 0;
            pobrutto = 0;
            vseged = _vseged;
            par = _par;
            PR = PDFReport;
            if (PR.r[2].oszlopokszama == 0) PDFOszlopokBeallitasa();
        }

        /// <summary>
        /// Defines the table layouts used by the print methods. r[1] is the 11-column detail row,
        /// r[2] a one-column title line, r[3] a 6-column total row, r[4] a two-column partner
        /// header, and r[5] to r[7] the tables of the 65M report. The column widths of each layout
        /// add up to 100.
        /// </summary>
        private void PDFOszlopokBeallitasa()
        {
            PR.r[1].fontsize = 8;
            PR.r[1].fejfontstyle = 2;
            PR.r[1].fejfontsize = 8;
            PR.r[1].fejlecalavonal = true;
            PR.r[1].oszlopokszama = 11;
            PR.r[1].tablaszelesseg = 100;
            PR.r[1].balmargo = 0;
            PR.r[1].fejlecadat[0] = "";
            PR.r[1].fejlecadat[1] = "Dátum";
            PR.r[1].fejlecadat[2] = "Számla";
            PR.r[1].fejlecadat[3] = "Vevő/szállító";
            PR.r[1].fejlecadat[4] = "Vevő/szállító&EU-a.szám";
            PR.r[1].fejlecadat[5] = "Mód";
            PR.r[1].fejlecadat[6] = "Devizanem";
            PR.r[1].fejlecadat[7] = "Árf.";
            PR.r[1].fejlecadat[8] = "Érték nettó";
            PR.r[1].fejlecadat[9] = "Érték áfa";
            PR.r[1].fejlecadat[10] = "Érték bruttó";
            PR.r[1].szelesseg[0] = 4;
            PR.r[1].szelesseg[1] = 8;
            PR.r[1].szelesseg[2] = 12;
            PR.r[1].szelesseg[3] = 12;
            PR.r[1].szelesseg[4] = 12;
            PR.r[1].szelesseg[5] = 2;
            PR.r[1].szelesseg[6] = 13;
            PR.r[1].szelesseg[7] = 6;
            PR.r[1].szelesseg[8] = 13;
            PR.r[1].szelesseg[9] = 13;
            PR.r[1].szelesseg[10] = 5;
            PR.r[1].igazitas[6] = 2;
            PR.r[1].igazitas[7] = 2;
            PR.r[1].igazitas[8] = 2;
            PR.r[1].igazitas[9] = 2;
            PR.r[1].igazitas[10] = 2;

            PR.r[2].fejlecadat[0] = String.Empty;
            PR.r[2].szelesseg[0] = 100;
            PR.r[2].fontstyle = 2;
            PR.r[2].fontsize = 9;
            PR.r[2].fejfontstyle = 2;
            PR.r[2].fejfontsize = 9;
            PR.r[2].fejlecalavonal = false;
            PR.r[2].oszlopokszama = 1;
            PR.r[2].tablaszelesseg = 100;
            PR.r[2].balmargo = 0;

            PR.r[3].fontsize = 8;
            PR.r[3].fontstyle = 2;
            PR.r[3].fejfontstyle = 2;
            PR.r[3].fejfontsize = 8;
            PR.r[3].fejlecalavonal = true;
            PR.r[3].oszlopokszama = 6;
            PR.r[3].tablaszelesseg = 100;
            PR.r[3].balmargo = 0;
            PR.r[3].fejlecadat[0] = "";
            PR.r[3].fejlecadat[1] = "Érték nettó";
            PR.r[3].fejlecadat[2] = "";
            PR.r[3].fejlecadat[3] = "Érték áfa";
            PR.r[3].fejlecadat[4] = "Érték bruttó";
            PR.r[3].fejlecadat[5] = "";
            PR.r[3].szelesseg[0] = 50;
            PR.r[3].szelesseg[1] = 13;
            PR.r[3].szelesseg[2] = 6;
            PR.r[3].szelesseg[3] = 13;
            PR.r[3].szelesseg[4] = 13;
            PR.r[3].szelesseg[5] = 5;
            PR.r[3].igazitas[1] = 2;
            PR.r[3].igazitas[2] = 2;
            PR.r[3].igazitas[3] = 2;
            PR.r[3].igazitas[4] = 2;

            PR.r[4].fejlecadat[0] = "";
            // Overwritten further down, so the final width of column 1 is 30.
            PR.r[4].szelesseg[1] = 100;
            PR.r[4].fontstyle = 2;
            PR.r[4].fontsize = 9;
            PR.r[4].fejfontstyle = 2;
            PR.r[4].fejfontsize = 9;
            PR.r[4].fejlecalavonal = false;
            PR.r[4].oszlopokszama = 2;
            PR.r[4].tablaszelesseg = 100;
            PR.r[4].balmargo = 0;
            PR.r[4].szelesseg[0] = 70;
            PR.r[4].szelesseg[1] = 30;

            PR.r[5].fontsize = 8;
            PR.r[5].fejfontstyle = 2;
            PR.r[5].fejfontsize = 8;
            PR.r[5].fejlecalavonal = true;
            PR.r[5].oszlopokszama = 5;
            PR.r[5].tablaszelesseg = 90;
            PR.r[5].balmargo = 5;
            PR.r[5].fejlecadat[0] = "Dátum";
            PR.r[5].fejlecadat[1] = "Számla";
            PR.r[5].fejlecadat[2] = "Vevő/szállító&EU-a.szám";
            PR.r[5].fejlecadat[3] = "Bizonylatszám";
            PR.r[5].fejlecadat[4] = "Összeg";
            PR.r[5].szelesseg[0] = 11;
            PR.r[5].szelesseg[1] = 32;
            PR.r[5].szelesseg[2] = 25;
            PR.r[5].szelesseg[3] = 25;
            PR.r[5].szelesseg[4] = 7;
            PR.r[5].igazitas[2] = 2;
            PR.r[5].igazitas[3] = 2;
            PR.r[5].igazitas[4] = 1;

            PR.r[6].fontsize = 8;
            PR.r[6].fejfontstyle = 2;
            PR.r[6].fejfontsize = 8;
            PR.r[6].fejlecalavonal = true;
            PR.r[6].oszlopokszama = 7;
            PR.r[6].tablaszelesseg = 90;
            PR.r[6].balmargo = 5;
            PR.r[6].fejlecadat[0] = "Számla";
            PR.r[6].fejlecadat[1] = "Típus";
            PR.r[6].fejlecadat[2] = "Kiegészítő";
            PR.r[6].fejlecadat[3] = "Teljesítés";
            PR.r[6].fejlecadat[4] = "Fizetési";
            PR.r[6].fejlecadat[5] = "Fizetés";
            PR.r[6].fejlecadat[6] = "Készpénz";
            PR.r[6].szelesseg[0] = 19;
            PR.r[6].szelesseg[1] = 6;
            PR.r[6].szelesseg[2] = 19;
            PR.r[6].szelesseg[3] = 11;
            PR.r[6].szelesseg[4] = 11;
            PR.r[6].szelesseg[5] = 17;
            PR.r[6].szelesseg[6] = 17;
            PR.r[6].igazitas[5] = 2;
            PR.r[6].igazitas[6] = 2;

            PR.r[7].fontsize = 8;
            PR.r[7].fejfontstyle = 2;
            PR.r[7].fejfontsize = 8;
            PR.r[7].fejlecalavonal = true;
            PR.r[7].oszlopokszama = 3;
            PR.r[7].tablaszelesseg = 70;
            PR.r[7].balmargo = 5;
            PR.r[7].fejlecadat[0] = "Számla";
            PR.r[7].fejlecadat[1] = "Szlatelj.kezdete";
            PR.r[7].fejlecadat[2] = "Szlatelj.vége";
            PR.r[7].szelesseg[0] = 40;
            PR.r[7].szelesseg[1] = 30;
            PR.r[7].szelesseg[2] = 30;
            PR.r[7].igazitas[1] = 2;
            PR.r[7].igazitas[2] = 1;
        }


        /// <summary>
        /// Prints the listing line's name as a one-column title above its detail rows.
        /// </summary>
        public void Szovegsor(apeh_ael adat)
        {
            PR.r[2].adat[0] = adat.megnevezes;
            PR.TablazatSorRajzol(2, false);
        }

        /// <summary>
        /// With detail rows, the total goes into the same 11-column layout under a rule, and the
        /// bold override on column 8 is reset to -1. Without detail rows, the 6-column r[3] layout
        /// is used with its header, so the total stands alone labelled by the listing line's name.
        /// </summary>
        public void Osszesenir(apeh_ael adat, bool kellreszlet)
        {
            if (kellreszlet)
            {
                PR.r[1].fontstyle = 2;
                PR.Vonalrajzol(0, 100);
                PR.r[1].adat[0] = "";
                PR.r[1].adat[1] = "";
                PR.r[1].adat[2] = "";
                PR.r[1].adat[3] = "Összesen:";
                PR.r[1].adat[4] = "";
                PR.r[1].adat[5] = "";
                PR.r[1].adat[6] = string.Format("{0:N0}", oalap);
                PR.r[1].adat[7] = "";
                PR.r[1].adat[8] = string.Format("{0:N0}", oafa);
                PR.r[1].adat[9] = string.Format("{0:N0}", obrutto);
                PR.r[1].adat[10] = "";
                PR.r[1].cfontsstyle[8] = -1;
                PR.TablazatSorRajzol(1, false);
            }
            else
            {
                PR.r[3].adat[0] = adat.megnevezes;
                PR.r[3].adat[1] = string.Format("{0:N0}", oalap);
                PR.r[3].adat[2] = "";
                PR.r[3].adat[3] = string.Format("{0:N0}", oafa);
                PR.r[3].adat[4] = string.Format("{0:N0}", obrutto);
                PR.r[3].adat[5] = "";
                PR.TablazatSorRajzol(3, true);
            }
        }

        /// <summary>
        /// Prints the running subtotal of one tax-number group under a rule; asz is the tax number
        /// used as the label.
        /// </summary>
        public void POsszesenir(string asz)
        {
            PR.Vonalrajzol(0, 100);
            PR.r[3].adat[0] = asz + " összesen:";
            PR.r[3].adat[1] = string.Format("{0:N0}", poalap);
            PR.r[3].adat[2] = "";
            PR.r[3].adat[3] = string.Format("{0:N0}", poafa);
            PR.r[3].adat[4] = string.Format("{0:N0}", pobrutto);
            PR.r[3].adat[5] = "";
            PR.TablazatSorRajzol(3, true);
        }


        /// <summary>
        /// Prints one row (when kellreszlet) and always accumulates it, so totals are right even
        /// when detail is suppressed. fejlec asks for the table header, which callers set only for
        /// the first row of a block.
        /// </summary>
        private void ReszletesSorPrintPDFEgysor(apeh_ael adat, kontirsavdisplay item, bool kellreszlet,  bool euadoszam, bool fejlec)

        {
            int forint = 100;
            // A null list becomes a single empty entry; because matches are tested with
            // IsNullOrEmpty, a row with an empty collection code is never treated as listed.
            var nemkellafa = (adat.nemkellafa ?? string.Empty).Split(',').ToList();
            PR.r[1].fontstyle = 0;
            // The sign depends on the listing's direction. With ertekesit 0, an s20 of "G"
            // subtracts; with any other value, an s20 of "T" subtracts. All other cases add.
            int elojel = adat.ertekesit == 0 ? ((item.s20 == "G") ? -1 : 1) : (item.s20 == "T" ? -1 : 1);
            decimal s65 = item.s65 ?? 0;
            decimal s60 = item.s60 ?? 0;
            // When the net amount is zero but a rate is present, net is rebuilt from the tax.
            // Example: s70 = 2700 and s55 = 27 give 100 * 2700 / 27 = 10000, passed through
            // strproc.mker with 0, and gross s60 = 12700. A null result of the division falls back
            // to 0.
            if (item.s65 == 0 && item.s55 != 0)
            {
                forint = 100;
                s65 = strproc.mker(((decimal)forint * (item.s70 ?? 0)) / item.s55 ?? 0, 0);
                s60 = s65 + item.s70 ?? 0;
            }
            if (kellreszlet)
            {
                // The marker flags rows whose net amount was rebuilt above; the original item.s65
                // is tested, not the local copy.
                PR.r[1].adat[0] = item.s65 == 0 ? "§ALCS" : string.Empty;
                PR.r[1].adat[1] = Convert.ToDateTime(item.afadat).ToString("yyyy'.'MM'.'dd'.'");
                PR.r[1].adat[2] = item.s35;
                if (item.partnerid != 0)
                {
                    PR.r[1].adat[3] = item.pnev;
                    PR.r[1].adat[4] = item.euadoszam;
                }
                else
                {
                    PR.r[1].adat[3] = item.s50;
                    PR.r[1].adat[4] = string.Empty;
                }
                // The T/G letter comes from the computed sign, not straight from s20, so it
                // follows the ertekesit rule above.
                PR.r[1].adat[5] = elojel == 1 ? "T" : "G";
                PR.r[1].adat[6] = string.Format("{0:N0}", s65);
                PR.r[1].adat[7] = string.Format("{0:N0}", item.s55);
                PR.r[1].adat[8] = string.Format("{0:N0}", item.s70);
                PR.r[1].adat[9] = string.Format("{0:N0}", s60);
                PR.r[1].adat[10] = item.afagyujt;

                // Rows whose collection code is in the nemkellafa list are shown with style 1 on
                // column 8, and their tax is left out of the totals below.
                if (!string.IsNullOrEmpty( nemkellafa.Find(x => x == item.afagyujt) )) { 
                    PR.r[1].cfontsstyle[8] = 1;
                }     
                else
                {
                    PR.r[1].cfontsstyle[8] = 0;
                }
                PR.TablazatSorRajzol(1, fejlec);
            }

            // Net and gross are always added with the sign, while tax is skipped for nemkellafa
            // codes. Because of this, gross totals can differ from net plus tax.
            oalap += (decimal)elojel * s65;
            if (String.IsNullOrEmpty(nemkellafa.Find(x => x == item.afagyujt)))
                oafa += (decimal)elojel * item.s70 ?? 0;
            obrutto += (decimal)elojel * s60;
            // Group totals grow only in the EU tax-number mode; ReszletesSorPrintPDF resets them
            // before each group.
            if (euadoszam)
            {
                poalap += (decimal)elojel * s65;
                if (String.IsNullOrEmpty(nemkellafa.Find(x => x == item.afagyujt)))
                    poafa += (decimal)elojel * item.s70 ?? 0;
                pobrutto += (decimal)elojel * s60;
            }
        }


        /// <summary>
        /// Collects, filters, sorts and prints all posting rows for one listing line. In EU mode,
        /// rows are grouped by partner EU tax number with a subtotal per group. Nothing is printed,
        /// not even the title, when no row passes the filters.
        /// </summary>
        public void ReszletesSorPrintPDF(apeh_ael adat, bool kellreszlet, bool euadoszam)
        {       
            // Multiplier used to flip the sign of every amount on rows with the "AAM" collection
            // code.
            int forint = -1;  
            string fszszuro = string.Empty;
            // The account filter comes from a period parameter chosen by direction; for an
            // ertekesit other than 0 or 1 it stays empty.
            if (adat.ertekesit == 0) fszszuro = strproc.FindStringParam(vseged.aktidoszak.hpparam, "kt_kiad_afa_fkszamok", "");
            if (adat.ertekesit == 1) fszszuro = strproc.FindStringParam(vseged.aktidoszak.hpparam, "kt_bev_afa_fkszamok", "");
            // Keeps rows whose collection code appears in the comma list, then rows whose s30
            // passes strproc.SzamMeglel against the account filter.
            List<string> gyujtokodok = adat.gyujtokodok.Split(',').ToList();
            List <kontirsav> kontirsorok = vseged.afagyujtossorok.Where(x => gyujtokodok.IndexOf(x.afagyujt) > -1).ToList();
            kontirsorok = kontirsorok.Where(x => strproc.SzamMeglel(fszszuro, x.s30)).ToList();
            // An optional rate filter. For "5,27" only rows with s55 of 5 or 27 remain; a null s55
            // counts as 0. A token that does not parse is added as 0, so it lets zero-rate rows
            // through.
            if (!string.IsNullOrEmpty(adat.afakulcsok))
            {
                string[] s = adat.afakulcsok.Split(',');
                var afak = new List<decimal>();
                foreach (string item in s)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        decimal result = 0;
                        decimal.TryParse(item, out result);
                        afak.Add(result);
                    }
                }
                kontirsorok = kontirsorok.Where(x => afak.IndexOf(x.s55 ?? 0) >= 0).ToList();
            }
            if (kontirsorok.Count() > 0)
            {
                // The title line is printed once, before any detail row of this listing line.
                if (kellreszlet) Szovegsor(adat);
                var kontirsorokdisplay = new List<kontirsavdisplay>();
                foreach (kontirsav item in kontirsorok)
                {
                    kontirsavdisplay egysor = new kontirsavdisplay
                    {
                        afagyujt = item.afagyujt,
                        afatipid = item.afatipid,
                        devrovnev = item.devrovnev,
                        bankid = item.bankid,
                        rogzdat = item.rogzdat,
                        vegleges = item.vegleges,
                        bizonylatid = item.bizonylatid,
                        kipontoz = item.kipontoz,
                        sorszam = item.sorszam,
                        kruserid = item.kruserid,
                        valos = item.valos,
                        hivjell = item.hivjell,
                        afabais = item.afabais,
                        pbiz = item.pbiz,
                        fdat = item.fdat,
                        devarf = item.devarf,
                        arfolyam = item.arfolyam,
                        afadat = item.afadat,
                        kerekit = item.kerekit,
                        devnetto = item.devnetto,
                        devafa = item.devafa,
                        devertek = item.devertek,
                        s95 = item.s95,
                        s90 = item.s90,
                        s85 = item.s85,
                        partnerid = item.partnerid
                    };

                    // Copies each row into a display object so that sign flips and trims never
                    // touch the shared source list.
                    if (item.afagyujt == "AAM")
                    {
                        egysor.s70 = forint * item.s70;
                        egysor.s65 = forint * item.s65;
                        egysor.s60 = forint * item.s60;
                    }
                    else
                    {
                        egysor.s70 = item.s70;
                        egysor.s65 = item.s65;
                        egysor.s60 = item.s60;
                    }
                    egysor.s55 = item.s55;
                    egysor.s50 = item.s50;
                    egysor.s45 = item.s45;
                    egysor.s40 = (item.s40 ?? string.Empty).Trim();
                    egysor.s35 = (item.s35 ?? string.Empty).Trim();
                    egysor.s30 = item.s30;
                    egysor.s27 = item.s27;
                    egysor.s25 = item.s25;
                    egysor.s20 = item.s20;
                    egysor.s05 = item.s05;
                    egysor.sorazonosito = item.sorazonosito;
                    egysor.programkod = item.programkod;
                    egysor.fiokkod = item.fiokkod;
                    egysor.konyvtip = item.konyvtip;
                    egysor.kulcs = item.kulcs;
                    egysor.idoszak_azonosito = item.idoszak_azonosito;
                    // One partner read per row; a null partnerid is looked up as 0.
                    partner p = new partner();
                    vseged.dbclient.Egypartnerkiolvas(vseged._wkdc, item.partnerid ?? 0, ref p);
                    egysor.pnev = (p.nev1 + " " + p.nev2).Trim();
                    // The euadoszam field holds the EU tax number in EU mode and the domestic tax
                    // number otherwise, and grouping below relies on it.
                    egysor.euadoszam = euadoszam ? p.euadoszam : p.adoszam;

                    kontirsorokdisplay.Add(egysor);
                }
                
                // Without EU mode, one block is sorted by date and then by document number, with
                // the header on its first row, followed by the grand total and spacing.
                if (!euadoszam)
                {
                    kontirsorokdisplay = kontirsorokdisplay.OrderBy(x => x.afadat).ThenBy(x => x.s35).ToList();
                    foreach (kontirsavdisplay item in kontirsorokdisplay)
                    {
                        // The header test compares references with the first element, so only that
                        // one row gets it.
                        ReszletesSorPrintPDFEgysor(adat, item, kellreszlet, false, item == kontirsorokdisplay.First());
                    }
                    Osszesenir(adat, kellreszlet);
                    PR.Soremeles(4);
                }
                else
                {
                    // Each distinct tax number, in sorted order, forms its own block, and a null
                    // tax number forms a block of its own.
                    List<string> adoszamok = kontirsorokdisplay.OrderBy(x => x.euadoszam).Select(c => c.euadoszam).Distinct().ToList();
                    foreach (string item in adoszamok)
                    {
                        // Group totals are reset here because ReszletesSorPrintPDFEgysor only ever
                        // adds to them.
                        poalap = 0;
                        poafa = 0;
                        pobrutto = 0;
                        List<kontirsavdisplay> item3 = kontirsorokdisplay.Where(c => c.euadoszam == item).ToList();
                        item3 = item3.OrderBy(x => x.afadat).ThenBy(x => x.s35).ToList();
                        foreach (kontirsavdisplay item2 in item3)
                        {
                            ReszletesSorPrintPDFEgysor(adat, item2, kellreszlet, true, item2 == item3.First());
                        }
                        POsszesenir(item);
                        PR.Soremeles(5);
                    }
                    // After all groups, the grand total covers every row of every group, since
                    // oalap, oafa and obrutto are never reset per group.
                    Osszesenir(adat, kellreszlet);
                    PR.Soremeles(4);
                }
            }
        }

        /// <summary>
        /// Prints the 65M report partner by partner. For each partner, the helper lists are
        /// refilled, and a partner is printed only when one of them has data or eha_kiertekelohoz
        /// is non-zero. Then come a name and tax-number header and up to five titled tables.
        /// </summary>
        public void ReszletesSorPrintPDF65M(apeh_ael adat)
        {
            // The code passed to the helper drops the first two characters of nyomtip_azon and is
            // upper-cased, so nyomtip_azon needs at least two characters.
            vseged.alap65mlistfeltoltese(adat.nyomtip_azon.Substring(2).ToUpper());
            bool elso = true;
            foreach (ValtozoKiertekelesehezseged.alappartnerclass item in vseged.alap65mpartnerek)
            {
                // The helper lists are re-initialised and refilled per partner, so each iteration
                // reads only that partner's data.
                vseged.alap65Minit();
                vseged.alap65M02feltoltese(item);
                vseged.alap65M02kfeltoltese(item);
                if ((vseged.alap65M01.Count() > 0) || (vseged.alap65M01k.Count() > 0) || (vseged.alap65M02.Count() > 0) || (vseged.alap65M02k.Count() > 0) || (vseged.eha_kiertekelohoz != 0))
                {
                    // Fills kpnev and kpadosz, which the header row below reads.
                    vseged.Partneradatkitolt(item, false);
                    // A spacer and rule separate partners, but not before the first one printed.
                    if (!elso)
                    {
                        PR.Soremeles(10);
                        PR.Vonalrajzol(0, 100);
                        PR.Soremeles(2);
                    }
                    elso = false;
                    PR.r[4].adat[0] = vseged.kpnev;
                    PR.r[4].adat[1] = "Adószám: "+vseged.kpadosz;
                    PR.TablazatSorRajzol(4, false);

                    if (vseged.alap65M01.Count() > 0)
                    {
                        PR.Soremeles(2);
                        PR.r[2].adat[0] = "A MÁS EU-TAGÁLLAMBA TELJESÍTETT ÉRTÉKESÍTÉSEK FORGALMI ADATAI";
                        PR.TablazatSorRajzol(2, false);
                        foreach (bevallas65Mertekesites item2 in vseged.alap65M01)
                        {
                            PR.r[5].adat[0] = item2.vtdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[5].adat[1] = item2.vbsz;
                            PR.r[5].adat[2] = String.Format("{0:N0}", item2.valap);
                            PR.r[5].adat[3] = string.Format("{0:N0}", item2.vado);
                            // A payment type of "K" prints as "P-K"; any other value prints as
                            // "P-Át".
                            if (item2.penzforgtipus == "K") PR.r[5].adat[4] = "P-K";
                            else PR.r[5].adat[4] = "P-Át";
                            PR.TablazatSorRajzol(5, item2 == vseged.alap65M01.First());

                        }
                    }

                    if (vseged.alap65M01k.Count() > 0)
                    {
                        PR.Soremeles(2);
                        PR.r[2].adat[0] = "A MÁS EU-TAGÁLLAMBA TELJESÍTETT KÉSZLETMOZGÁS FORGALMI ADATAI";
                        PR.TablazatSorRajzol(2, false);
                        foreach (bevallas65MertekesitesK item2 in vseged.alap65M01k)
                        {
                            PR.r[6].adat[0] = item2.kvbsz;
                            PR.r[6].adat[1] = item2.kvsztip;
                            PR.r[6].adat[2] = item2.kvebsz;
                            PR.r[6].adat[3] = item2.kvtdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[6].adat[4] = item2.kvtdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[6].adat[5] = string.Format("{0:N0}", item2.kvalap);
                            PR.r[6].adat[6] = string.Format("{0:N0}", item2.kvado); 
                            PR.TablazatSorRajzol(6, item2 == vseged.alap65M01k.First());
                        }
                    }

                    if (vseged.alap65M02.Count() > 0)
                    {
                        PR.Soremeles(2);
                        PR.r[2].adat[0] = "MÁS EU-TAGÁLLAMBÓL BESZERZÉSEK FORGALMI ADATAI";
                        PR.TablazatSorRajzol(2, false);
                        foreach (bevallas65Mbeszerzes item2 in vseged.alap65M02)
                        {
                            PR.r[5].adat[0] = item2.stdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[5].adat[1] = item2.sbsz;
                            PR.r[5].adat[2] = String.Format("{0:N0}", item2.salap);
                            PR.r[5].adat[3] = string.Format("{0:N0}", item2.sado);
                            if (item2.penzforgtipus == "K") PR.r[5].adat[4] = "P-K";
                            else PR.r[5].adat[4] = "P-Át";
                            PR.TablazatSorRajzol(5, item2 == vseged.alap65M02.First());
                        }
                    }

                    if (vseged.alap65M02k.Count() > 0)
                    {
                        PR.Soremeles(2);
                        PR.r[2].adat[0] = "MÁS EU-TAGÁLLAMBÓL BESZERZETT KÉSZLETMOZGÁSOK FORGALMI ADATAI";
                        PR.TablazatSorRajzol(2, false);
                        foreach (bevallas65MbeszerzesK item2 in vseged.alap65M02k)
                        {
                            PR.r[6].adat[0] = item2.ksbsz;
                            PR.r[6].adat[1] = item2.kssztip;
                            PR.r[6].adat[2] = item2.ksebsz;
                            PR.r[6].adat[3] = item2.kstdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[6].adat[4] = item2.kstdat.ToString("yyyy'.'MM'.'dd'.'");
                            PR.r[6].adat[5] = string.Format("{0:N0}", item2.ksalap);
                            PR.r[6].adat[6] = string.Format("{0:N0}", item2.ksado);
                            PR.TablazatSorRajzol(6, item2 == vseged.alap65M02k.First());
                        }
                    }

                    // alap65M01d is not part of the condition above, so this section appears only
                    // for partners that also pass it.
                    if (vseged.alap65M01d.Count() > 0)
                    {
                        PR.Soremeles(2);
                        PR.r[2].adat[0] = "A KÜLFÖLDI ADÓAZONOSÍTÓ SZÁMMAL RENDELKEZŐ VEVŐN KÍVÜL MÁS ALANYNAK ÉRTÉKESÍTETT TÁRGYAK";
                        PR.TablazatSorRajzol(2, false);
                        decimal tossz = 0;
                        decimal osszk = 0;
                        // tossz sums every row's vado, while osszk sums only rows whose payment
                        // type is literally "P-Át". For example, 1,500,000 "P-Át" plus 800,000 "K"
                        // gives tossz 2,300,000 and osszk 1,500,000.
                        foreach (bevallas65Mertekesites item2 in vseged.alap65M01d)
                        {
                            PR.r[7].adat[0] = item2.vbsz;
                            PR.r[7].adat[1] = string.Format("{0:N0}", item2.vado);
                            PR.r[7].adat[2] = item2.penzforgtipus;
                            PR.TablazatSorRajzol(7, item2 == vseged.alap65M01d.First());
                            tossz += item2.vado;
                            if (item2.penzforgtipus == "P-Át") osszk += item2.vado;
                        }
                        PR.Vonalrajzol(5, 60);
                        PR.r[7].adat[0] = "Összes:";
                        PR.r[7].adat[1] = string.Format("{0:N0}", tossz);
                        PR.r[7].adat[2] = "";
                        PR.TablazatSorRajzol(7, false);

                        PR.r[7].adat[0] = "Elektronikusan (átutalás) fizetett összeg:";
                        // The electronically paid sum is shown only when the total reaches
                        // vseged.osszeghatar; below it, the fixed message is printed instead.
                        if (tossz >= (decimal)vseged.osszeghatar) PR.r[7].adat[1] = string.Format("{0:N0}", osszk);
                        else PR.r[7].adat[1] = "Nem éri el a 2 millió forintot!";
                        PR.r[7].adat[2] = "";
                        PR.TablazatSorRajzol(7, false);
                    }
                }
            }
        }
    }
}
