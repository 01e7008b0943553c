/*
 * Builds a PDF list of accounting documents and their entry lines for one of seven list kinds:
 * cash, bank, supplier debts, customer claims, incoming VAT, outgoing VAT, or open-ended debts.
 * The `TPDFReport` object holds three table layouts: `r[1]` for the per-document row, `r[2]` for
 * its entry lines and `r[3]` for totals columns. The layouts are set first and the title is
 * printed. Then the distinct documents in `kseged` are collected and sorted, and each is printed
 * followed by its matching entry lines, with partner names looked up in the database. A grand
 * total row is drawn, the file name is built from the list kind, user and first entry key, and the
 * PDF is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using kontirdotnet;
using System.Windows;
using System.Windows.Controls;

using System.Runtime.CompilerServices;
using System.Data.Entity;

namespace banklib
{
  public partial class banklibcommon
  {
    /// <summary>
    /// Returns true once the PDF is saved and false if any step throws. `konyvtip` picks the list
    /// kind (1–7) and `tip` picks between the forint list (0) and the Excel-export naming and
    /// folder (1). `parx` carries sort, column and currency options, and receives the output file
    /// name.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Fioklista(short konyvtip, short fiok, short tip, ref Listaparams parx, List<kontirseged> kseged)
    {
      try
      {
        // `pr` is filled step by step. The row layouts, the main header and every table row go
        // into it before `Veglegesit` and `pdfSave` at the end.
        TPDFReport pr = new TPDFReport(strproc.PdfDllPath(), false);
        pr.cegnev = prgvar.Cegnyitasbolcegadat.Nev;
        pr.regfelh = prgvar.Regisztracio.Reg_ceg;
        pr.PRGNEV = prgvar.programnev;
        pr.PRGVER = prgvar.prgver;
        pr.FoFejlec.tablak = "2018 február 1-től adminisztratív cégenként.";
        pr.Oldaltipus = 0;
        pr.Fonttipus = 0;


        //fejléc első rész (bl név, analitika)
        pr.r[1].fontsize = 8;
        // The document-row layout keeps these font settings for the whole run. Only its column
        // widths and cell data are changed later, for the list kind and for the total row.
        pr.r[1].fontstyle = 2;
        pr.r[1].fejfontstyle = 2;
        pr.r[1].fejfontsize = 8;
        pr.r[1].fejlecalavonal = true;
        pr.r[1].tablaszelesseg = 100.0;
        pr.r[1].balmargo = 0.0;
        pr.r[1].oszlopokszama = 10;

        // The ten base widths add up to 99. The list-kind switch below moves width between columns
        // instead of adding any.
        pr.r[1].szelesseg[0] = 8.0;
        pr.r[1].szelesseg[1] = 14.0;
        pr.r[1].szelesseg[2] = 15.0;
        pr.r[1].szelesseg[3] = 10.0;
        pr.r[1].szelesseg[4] = 13.0;
        pr.r[1].szelesseg[5] = 10.0;
        pr.r[1].szelesseg[6] = 8.0;
        pr.r[1].szelesseg[7] = 7.0;
        pr.r[1].szelesseg[8] = 10.0;
        pr.r[1].szelesseg[9] = 4.0;

        if (konyvtip != 2) pr.r[1].fejlecadat[0] = "Bizonylatok";
        else pr.r[1].fejlecadat[0] = "Bizonylatszámok";
        pr.r[1].fejlecadat[1] = "Bizonylatszám";
        pr.r[1].fejlecadat[2] = "Számlázó";
        pr.r[1].fejlecadat[3] = "Teljesítés";
        pr.r[1].fejlecadat[4] = "Esedékesség";
        if (konyvtip != 2)
        {
          pr.r[1].fejlecadat[5] = "Netto (HUF)";
          pr.r[1].fejlecadat[6] = "Brutto (HUF)";
          pr.r[1].fejlecadat[7] = "Devizanetto";
          pr.r[1].fejlecadat[8] = "DevizaBrutto";
        }
        else
        {
          pr.r[1].fejlecadat[5] = "Netto (HUF)";
          pr.r[1].fejlecadat[6] = "Brutto (HUF)";
          pr.r[1].fejlecadat[7] = "Devizanetto";
          pr.r[1].fejlecadat[8] = "Devizabrutto";
        }
        pr.r[1].fejlecadat[9] = "";

        // Code 2 is set on the four amount columns (5–8), the same code the other layouts use for
        // their numeric columns.
        pr.r[1].igazitas[5] = 2;
        pr.r[1].igazitas[6] = 2;
        pr.r[1].igazitas[7] = 2;
        pr.r[1].igazitas[8] = 2;

        #region könyvtipustol függő fejléc
        string listanev = string.Empty;
        string listafile = string.Empty;
        switch (konyvtip)
        {
          case 1:
            listanev = "Pénztár főkönyvi szám " + parx.fokonyviszamtol + " tételei ";
            listafile = "PENZTAR";
            // Cash list: the Esedékesség column is hidden by giving its width to Számlázó, 15 + 13
            // = 28. Its cell is still filled later but has zero width.
            pr.r[1].szelesseg[2] = pr.r[1].szelesseg[2] + pr.r[1].szelesseg[4];
            pr.r[1].szelesseg[4] = 0;
            break;
          case 2:
            listanev = "Bank főkönyvi szám " + parx.fokonyviszamtol + " tételei ";
            listafile = "BANK";
            // Bank list: both date columns fold into column 2, 15 + 10 + 13 = 38, and the column
            // is renamed Partner/Bank.
            pr.r[1].szelesseg[2] = pr.r[1].szelesseg[2] + pr.r[1].szelesseg[3] + pr.r[1].szelesseg[4];
            pr.r[1].szelesseg[3] = 0;
            pr.r[1].szelesseg[4] = 0;
            pr.r[1].fejlecadat[2] = "Partner/Bank";
            break;
          case 3:
            listanev = "Szállítói tartozások ";
            listafile = "SZALLITO";
            break;
          case 4:
            listanev = "Vevői követelések ";
            listafile = "VEVO";
            break;
          case 5:
            listanev = "Bejövő ÁFA ";
            listafile = "BEJOVOAFA";
            pr.r[1].szelesseg[2] = pr.r[1].szelesseg[2] + pr.r[1].szelesseg[4];
            pr.r[1].szelesseg[4] = 0;
            break;
          case 6:
            listanev = "Kimenő ÁFA ";
            listafile = "KIMENOAFA";
            pr.r[1].szelesseg[2] = pr.r[1].szelesseg[2] + pr.r[1].szelesseg[4];
            pr.r[1].szelesseg[4] = 0;
            break;
          case 7:
            listanev = "Határozatlan lejáratú tartozások ";
            listafile = "HATTARTOZAS";
            break;
          default: break;
        }
        #endregion

        // The title suffix depends only on `tip`. Any value other than 0 gets the Excel-export
        // suffix. The title must be set before `FoFejlecPrint` prints the main header.
        pr.FoFejlec.listanev = listanev + (tip == 0 ? " forintban kimutatás" : " Excel export");
        pr.FoFejlecPrint();

        #region Tételsorok
        // Resets the alignment codes of the first eleven entry-row columns before the numeric ones
        // are set to 2 below.
        for (int i = 0; i < 11; i++) pr.r[2].igazitas[i] = (short)0;
        pr.r[2].fontsize = 8;
        pr.r[2].fejfontstyle = 0;
        pr.r[2].fejfontsize = 8;
        pr.r[2].fejlecalavonal = true;
        pr.r[2].tablaszelesseg = 100.0;
        pr.r[2].balmargo = 0.0;
        pr.r[2].oszlopokszama = 12;

        // The twelve default entry-row widths add up to exactly 100. The cash and bank lists keep
        // this layout, with one column hidden.
        pr.r[2].szelesseg[0] = 8.0;
        pr.r[2].szelesseg[1] = 4.0;
        pr.r[2].szelesseg[2] = 8.0;
        pr.r[2].szelesseg[3] = 8.0;
        pr.r[2].szelesseg[4] = 10.0;
        pr.r[2].szelesseg[5] = 12.0;
        pr.r[2].szelesseg[6] = 9.0;
        pr.r[2].szelesseg[7] = 8.0;
        pr.r[2].szelesseg[8] = 7.0;
        pr.r[2].szelesseg[9] = 10.0;
        pr.r[2].szelesseg[10] = 10.0;
        pr.r[2].szelesseg[11] = 6.0;

        if (konyvtip != 2) pr.r[2].fejlecadat[0] = "Bizonylatdátum";
        else pr.r[2].fejlecadat[0] = "Könyvelés dátuma";
        pr.r[2].fejlecadat[1] = "Sorsz";
        pr.r[2].fejlecadat[2] = "Bizonylatszám";
        pr.r[2].fejlecadat[3] = "Főkönyvi szám";
        pr.r[2].fejlecadat[4] = "Partnerszám";
        pr.r[2].fejlecadat[5] = "Partnernév";
        pr.r[2].fejlecadat[6] = "Teljesítésdátum";
        pr.r[2].fejlecadat[7] = "Sorsz";
        pr.r[2].fejlecadat[8] = "Megnevezés";
        pr.r[2].fejlecadat[9] = "Devizanem";
        pr.r[2].fejlecadat[10] = "Devizaérték";
        pr.r[2].fejlecadat[11] = " K/T";

        pr.r[2].igazitas[7] = 2;
        pr.r[2].igazitas[8] = 2;
        pr.r[2].igazitas[9] = 2;
        pr.r[2].igazitas[10] = 2;
        pr.r[2].igazitas[11] = 2;

        switch (konyvtip)
        {
          case 1:
            // Cash list hides the document date column by adding its width to Partnernév, 12 + 8 =
            // 20.
            pr.r[2].szelesseg[5] = pr.r[2].szelesseg[5] + pr.r[2].szelesseg[0];
            pr.r[2].szelesseg[0] = 0;
            break;
          case 2:
            // Bank list hides the ledger number column the same way, again giving Partnernév 20.
            pr.r[2].szelesseg[5] = pr.r[2].szelesseg[5] + pr.r[2].szelesseg[3];
            pr.r[2].szelesseg[3] = 0;
            break;
          case 3:
          case 4:
          case 7:
            // Supplier, customer and open-ended debt lists switch to a nine-column layout whose
            // widths sum to 100. The ninth column has zero width, so only eight are visible.
            pr.r[2].oszlopokszama = 9;
            pr.r[2].tablaszelesseg = 100;
            pr.r[2].balmargo = 0;
            pr.r[2].szelesseg[0] = 13.0;
            pr.r[2].szelesseg[1] = 13.0;
            pr.r[2].szelesseg[2] = 13.0;
            pr.r[2].szelesseg[3] = 21.0;
            pr.r[2].szelesseg[4] = 8.0;
            pr.r[2].szelesseg[5] = 13.0;
            pr.r[2].szelesseg[6] = 13.0;
            pr.r[2].szelesseg[7] = 6.0;
            pr.r[2].szelesseg[8] = 0.0;

            pr.r[2].fejlecadat[0] = "Tétel sorsz";
            pr.r[2].fejlecadat[1] = "Főkönyvi szám";
            pr.r[2].fejlecadat[2] = "Partnerszám";
            pr.r[2].fejlecadat[3] = "Partnernév";
            pr.r[2].fejlecadat[4] = "TLML";
            pr.r[2].fejlecadat[5] = "Tartozik";
            pr.r[2].fejlecadat[6] = "Követel";
            pr.r[2].fejlecadat[7] = "Deviza";

            pr.r[2].igazitas[3] = 2;
            pr.r[2].igazitas[4] = 2;
            pr.r[2].igazitas[5] = 2;
            pr.r[2].igazitas[6] = 2;
            pr.r[2].igazitas[7] = 2;
            pr.r[2].igazitas[8] = 2;
            break;
          case 5:
            // `tbias` shifts the original columns one place right to make room for a new first
            // column, "Sorsz.". With `tbias` = 1 the shifted widths land on indices 1–6, and
            // indices 7 and 8 stay literal. The widths add up to 100.
            short tbias = 1; //korabbi elemek szama : beszuras miatt
            pr.r[2].oszlopokszama = 8 + tbias;
            pr.r[2].tablaszelesseg = 100;
            pr.r[2].balmargo = 0;
            pr.r[2].szelesseg[0] = 6.0;
            pr.r[2].szelesseg[0 + tbias] = 11.0; //HIVOSZAM
            pr.r[2].szelesseg[1 + tbias] = 12.0;
            pr.r[2].szelesseg[2 + tbias] = 15.0;
            pr.r[2].szelesseg[3 + tbias] = 18.0;
            pr.r[2].szelesseg[4 + tbias] = 12.0;
            pr.r[2].szelesseg[5 + tbias] = 12.0;
            pr.r[2].szelesseg[7] = 8.0; //Elsz. dat
            pr.r[2].szelesseg[8] = 6.0;


            pr.r[2].fejlecadat[0] = "Sorsz.";
            pr.r[2].fejlecadat[0 + tbias] = "ÁFA Bevall.szám";
            pr.r[2].fejlecadat[1 + tbias] = "ÁFA főkönyvi szám";
            pr.r[2].fejlecadat[2 + tbias] = "Számla főkönyvi szám";
            pr.r[2].fejlecadat[3 + tbias] = "Partnerszám";
            pr.r[2].fejlecadat[4 + tbias] = "Partnernév";
            pr.r[2].fejlecadat[5 + tbias] = "Bizonylatszám";
            pr.r[2].fejlecadat[7] = "Elsz.dátum";
            pr.r[2].fejlecadat[8] = "+/-";

            pr.r[2].igazitas[5 + tbias] = 2;
            pr.r[2].igazitas[7] = 2;
            pr.r[2].igazitas[8] = 2;
            break;
          case 6:
            // Outgoing VAT uses seven columns: 10 + 10 + 15 + 6 + 25 + 19 + 15 = 100.
            pr.r[2].oszlopokszama = 7;
            pr.r[2].tablaszelesseg = 100;
            pr.r[2].balmargo = 0;
            pr.r[2].szelesseg[0] = 10.0;
            pr.r[2].szelesseg[1] = 10.0;
            pr.r[2].szelesseg[2] = 15.0;
            pr.r[2].szelesseg[3] = 6.0;
            pr.r[2].szelesseg[4] = 25.0;
            pr.r[2].szelesseg[5] = 19.0;
            pr.r[2].szelesseg[6] = 15.0;

            pr.r[2].fejlecadat[0] = "Sorsz.";
            pr.r[2].fejlecadat[1] = "Elszdat";
            pr.r[2].fejlecadat[2] = "ÁFA bevall.szám";
            pr.r[2].fejlecadat[3] = "Tétsz";
            pr.r[2].fejlecadat[4] = "Teljesítésdátum";
            pr.r[2].fejlecadat[5] = "Bizonylatszám";
            pr.r[2].fejlecadat[6] = "ÁFA érték";

            pr.r[2].igazitas[6] = 2;
            break;
          default:
            break;
        }
        #endregion

        #region Vegösszegek
        pr.r[3].fontsize = 8;
        pr.r[3].fejfontstyle = 1;
        pr.r[3].fontstyle = 1;
        pr.r[3].fejfontsize = 8;
        pr.r[3].fejlecalavonal = true;
        pr.r[3].tablaszelesseg = 100.0;
        // The totals layout starts 48 units in from the left edge.
        pr.r[3].balmargo = 48.0;

        // These record which totals column each enabled sum landed in. Columns are packed in
        // order, so a disabled sum takes no slot.
        int tart, kov, dev;
        int oszlc = 0;
        tart = 0;
        kov = 0;
        dev = 0;

        if (parx.mkell)
        {
          pr.r[3].fejlecadat[oszlc] = "Tartozik";
          tart = oszlc;
          oszlc += 1;
        }
        if (parx.khkell)
        {
          pr.r[3].fejlecadat[oszlc] = "Követel";
          kov = oszlc;
          oszlc += 1;
        }

        if (parx.kvkell)
        {
          pr.r[3].fejlecadat[oszlc] = "Deviza";
          dev = oszlc;
          oszlc += 1;
        }
        // One extra column is always added after the enabled sums for Adószám. Example: with
        // `mkell` and `kvkell` on and `khkell` off, Tartozik is 0, Deviza is 1, `oszlc` = 2, and
        // there are three columns.
        pr.r[3].oszlopokszama = oszlc + 1;

        for (int i = 0; i < oszlc; i++)
        {
          // Integer division shares 80 among the sums: with 3 sums each gets 26, totalling 78 plus
          // 20 for Adószám. With no sums the loop is skipped, so there is no division by zero.
          pr.r[3].szelesseg[i] = 80 / oszlc;
        }
        pr.r[3].szelesseg[oszlc] = 20.0;

        pr.r[3].igazitas[oszlc] = 2;
        pr.r[3].fejlecadat[oszlc] = "Adószám";

        #endregion


        // `elsoral` becomes the first non-zero entry key met and goes into the file name. It stays
        // 0 when no entry has one. `vserr` is the running grand total printed at the end.
        int elsoral = 0; double vserr = 0;

        using (kontirdotnet.kontirdataEntities KTdb = new kontirdataEntities(ConnString))
        {
          // True only until the first document row is drawn. It is then passed as false for every
          // later row, including serial-number rows.
          bool elsokellj = true;
          List<bizonylatdisplay> kd = new List<bizonylatdisplay>();
          // Collects each document once. A `bizonylatid` of 0 is skipped, and later `kseged` items
          // with an already-seen id are ignored, so the first occurrence supplies `pnev`.
          foreach (kontirseged kh in kseged)
          {
            if (kh.biz.bizonylatid != 0)
            {
              bizonylatdisplay lk = kd.FirstOrDefault(k => k.bizonylatid == kh.biz.bizonylatid);
              if (lk == null)
              {
                bizonylatdisplay newb = new bizonylatdisplay();
                strproc.CloneObject(kh.biz, newb);
                newb.pnev = kh.fszam;
                // Display amounts use the home-currency document figures when the document
                // currency equals the home currency, otherwise the foreign-currency figures.
                newb.netto = newb.devrovnev == prgvar.Penznemhaza ? Convert.ToDecimal(newb.bizonylat_netto) : Convert.ToDecimal(newb.deviza_netto);
                newb.brutto = newb.devrovnev == prgvar.Penznemhaza ? Convert.ToDecimal(newb.bizonylat_brutto) : Convert.ToDecimal(newb.deviza_brutto);
                kd.Add(newb);
              }
            }
          }

          // An unknown sort key leaves the documents in first-appearance order from `kseged`. The
          // three due/expiry keys all sort by the due date.
          switch (parx.sorrendoszlop)
          {
            case "bizonylatdatuma":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.bizonylat_datuma).ToList();
              else kd = kd.OrderByDescending(p => p.bizonylat_datuma).ToList();
              #endregion
              break;
            case "bizonylatszeeszama":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.bizonylat_szama).ToList();
              else kd = kd.OrderByDescending(p => p.bizonylat_szama).ToList();
              #endregion
              break;
            case "sfiokazon":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.sfiokazon_strkonv).ToList();
              else kd = kd.OrderByDescending(p => p.sfiokazon_strkonv).ToList();
              #endregion
              break;
            case "esedekessegkelte":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.esedekesseg_kelte).ToList();
              else kd = kd.OrderByDescending(p => p.esedekesseg_kelte).ToList();
              #endregion
              break;
            case "dlejaratdat":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.esedekesseg_kelte).ToList();
              else kd = kd.OrderByDescending(p => p.esedekesseg_kelte).ToList();
              #endregion
              break;
            case "fllejaratdat":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.esedekesseg_kelte).ToList();
              else kd = kd.OrderByDescending(p => p.esedekesseg_kelte).ToList();
              #endregion
              break;
            case "vfossz":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.bizonylat_brutto).ToList();
              else kd = kd.OrderByDescending(p => p.bizonylat_brutto).ToList();
              #endregion
              break;
            case "mwst1":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.mwst1).ToList();
              else kd = kd.OrderByDescending(p => p.mwst1).ToList();
              #endregion
              break;
            case "szamlakibocsatoja":
              #region sort
              if (parx.asc) kd = kd.OrderBy(p => p.pnev).ToList();
              else kd = kd.OrderByDescending(p => p.pnev).ToList();
              #endregion
              break;
            default: break;
          }

          // Each document prints its header row, an optional serial-number row, then its entry
          // lines.
          foreach (bizonylatdisplay kh in kd)
          {
            #region bl adat kiiras
            pr.r[1].adat[0] = Convert.ToDateTime(kh.bizonylat_datuma).ToString("yyyy.MM.dd");
            pr.r[1].adat[1] = kh.bizonylat_szama;
            pr.r[1].adat[2] = kh.pnev;
            // A null fulfilment or due date prints as an empty cell instead of being converted.
            pr.r[1].adat[3] = kh.teljesites_datuma == null ? string.Empty : Convert.ToDateTime(kh.teljesites_datuma).ToString("yyyy.MM.dd");
            pr.r[1].adat[4] = kh.esedekesseg_kelte == null ? string.Empty : Convert.ToDateTime(kh.esedekesseg_kelte).ToString("yyyy.MM.dd");
            pr.r[1].adat[5] = string.Format(prgvar.numformat, kh.bizonylat_netto);
            pr.r[1].adat[6] = string.Format(prgvar.numformat, kh.bizonylat_brutto);
            pr.r[1].adat[7] = string.Format(prgvar.numformat, kh.deviza_netto);
            pr.r[1].adat[8] = string.Format(prgvar.numformat, kh.deviza_brutto);
            pr.r[1].adat[9] = kh.devrovnev;
            // The second argument is true only for the very first document row of the list.
            pr.TablazatSorRajzol(1, elsokellj);
            elsokellj = false;
            if (parx.sorszamis)
            {
              if (!string.IsNullOrWhiteSpace(kh.sorszam))
              {
                #region sorszam
                // All cells are cleared so that the serial-number row shows only the serial
                // number, in the Bizonylatszám column.
                for (int i = 0; i < pr.r[1].oszlopokszama; i++) pr.r[1].adat[i] = string.Empty;
                pr.r[1].adat[1] = kh.sorszam;
                pr.TablazatSorRajzol(1, elsokellj);
                #endregion
              }
            }
            #endregion

            #region tetel sorokhoz
            // Every `kseged` item's entries are scanned for this document's id, so entries for one
            // document may come from several items. Each match costs one partner query.
            List<kontirsavdisplay> kstem = new List<kontirsavdisplay>();
            foreach (kontirseged ks in kseged)
            {
              foreach (kontirsav kst in ks.konts)
              {
                if (kst.bizonylatid == kh.bizonylatid)
                  {
                    kontirsavdisplay newk = new kontirsavdisplay();
                    strproc.CloneObject(kst, newk);
                    partner par = KTdb.partner.FirstOrDefault(p => p.partnerid == newk.partnerid);
                    // When no partner matches, `pnev` keeps whatever value was copied from the
                    // entry.
                    if (par != null) newk.pnev = (par.nev1 + " " + par.nev2).Trim();
                    kstem.Add(newk);
                  }
              }
            }

            // Reset for each document, so its first entry line is drawn with true.
            bool elsojell = true;
            foreach (kontirsavdisplay ks in kstem)
            {
              if (elsoral == 0) elsoral = ks.kulcs;

              #region tetelsor adat kiiras
              switch (konyvtip)
              {
                case 1:
                case 2://penztar vagy bank
                  pr.r[2].adat[0] = Convert.ToDateTime(ks.s05).ToString("yyyy.MM.dd");
                  pr.r[2].adat[1] = ks.s20;
                  pr.r[2].adat[2] = ks.s25;
                  pr.r[2].adat[3] = ks.s30;
                  pr.r[2].adat[4] = ks.s40;
                  pr.r[2].adat[5] = (ks.pnev + " " + ks.s50).Trim();
                  pr.r[2].adat[6] = ks.s45;
                  // For bank lists this result decides whether the foreign-currency amounts are
                  // shown. Cash lists use `parx.devpenztare` instead.
                  bool Vagyban = strproc.Penztarvagybank_e(ks.s27, ks.penztaradat, (int)ks.idoszak_azonosito, "");
                      if ((konyvtip == 1 && parx.devpenztare) || (konyvtip == 2 && Vagyban))
                  {
                    pr.r[2].adat[7] = string.Format(prgvar.numformat, ks.devertek);
                    pr.r[2].adat[8] = string.Format(prgvar.numformat, ks.s55);
                    pr.r[2].adat[9] = string.Format(prgvar.numformat, ks.devnetto);
                    pr.r[2].adat[10] = string.Format(prgvar.numformat, ks.devafa);
                  }
                  else
                  {
                    // Without foreign-currency display, the columns hold the home-currency values
                    // `s60`, `s55`, `s65` and `s70`. `s55` is shown in column 8 in both branches.
                    pr.r[2].adat[7] = string.Format(prgvar.numformat, ks.s60);
                    pr.r[2].adat[8] = string.Format(prgvar.numformat, ks.s55);
                    pr.r[2].adat[9] = string.Format(prgvar.numformat, ks.s65);
                    pr.r[2].adat[10] = string.Format(prgvar.numformat, ks.s70);
                  }
                  pr.r[2].adat[11] = ks.afagyujt;
                  break;
                case 3:
                case 4:
                case 7:
                  pr.r[2].adat[0] = ks.s25;
                  pr.r[2].adat[1] = ks.s27;
                  pr.r[2].adat[2] = ks.s30;
                  pr.r[2].adat[3] = string.Format(prgvar.numformat, ks.s60);
                  pr.r[2].adat[4] = string.Format(prgvar.numformat, ks.s55);
                  pr.r[2].adat[5] = string.Format(prgvar.numformat, ks.s65);
                  pr.r[2].adat[6] = string.Format(prgvar.numformat, ks.s70);
                  pr.r[2].adat[7] = ks.afagyujt;
                  break;
                case 5:
                  // Entries marked "normal" leave the first column empty; any other marker value
                  // is printed there as is.
                  if (ks.hivjell != "normal")
                  {
                    pr.r[2].adat[0] = ks.hivjell;
                  }
                  else
                  {
                    pr.r[2].adat[0] = string.Empty;
                  }
                  pr.r[2].adat[1] = ks.s25;
                  pr.r[2].adat[2] = ks.s27;
                  pr.r[2].adat[3] = ks.s40;
                  pr.r[2].adat[4] = (ks.pnev + " " + ks.s50).Trim();
                  pr.r[2].adat[5] = ks.s45;
                  pr.r[2].adat[6] = string.Format(prgvar.numformat, ks.s60);
                  // The date is printed only when its hash code is non-zero. A default `DateTime`,
                  // or a null nullable date, hashes to 0 and leaves the cell empty.
                  if (ks.afadat.GetHashCode() != 0)
                    pr.r[2].adat[7] = Convert.ToDateTime(ks.afadat).ToString("yyyy.MM.dd");
                  else pr.r[2].adat[7] = string.Empty;
                  pr.r[2].adat[8] = ks.afagyujt;
                  break;
                case 6:
                  pr.r[2].adat[0] = ks.s25;
                  pr.r[2].adat[1] = ks.s27;
                  pr.r[2].adat[2] = ks.s90;
                  pr.r[2].adat[3] = ks.s95;
                  pr.r[2].adat[4] = (ks.pnev + " " + ks.s50).Trim();
                  pr.r[2].adat[5] = ks.s45;
                  pr.r[2].adat[6] = string.Format(prgvar.numformat, ks.s60);
                  break;
              }
              // Row data must be complete before this call, because the same `adat` array is
              // overwritten for the next entry.
              pr.TablazatSorRajzol(2, elsojell);
              elsojell = false;
              #endregion
              // The grand total adds the foreign-currency value for cash lists with `devpenztare`
              // and bank lists with `devbanke`, and adds `s60` in every other case. The bank
              // condition here uses the `parx` flag, not the per-entry result that chose the
              // displayed columns.
              if ((konyvtip == 1 && parx.devpenztare) || konyvtip == 2 && parx.devbanke)
                vserr += Convert.ToDouble(ks.devertek);
              else vserr += Convert.ToDouble(ks.s60);
            }
            #endregion
          }
        }

        // The total reuses the document-row layout. Its cells are cleared, and column 5's width is
        // moved to column 6 (now 18) so that the sum in column 6 is shown wider.
        for (int i = 0; i < pr.r[1].oszlopokszama; i++) pr.r[1].adat[i] = string.Empty;
        pr.r[1].adat[0] = "ÖSSZESEN ";
        pr.r[1].szelesseg[5] = 0;
        pr.r[1].szelesseg[6] = 18.0;
        pr.r[1].adat[6] = string.Format(prgvar.numformat, vserr);
        // A line is drawn above and below the total row, and only then is the report finalised.
        pr.Vonalrajzol(0, 100);
        pr.TablazatSorRajzol(1, false);
        pr.Vonalrajzol(0, 100);
        pr.Veglegesit();
        pr.kellsave = true;
        // Example: a supplier list (`SZALLITO`) for user 5 with first key 120 gives
        // `SZALLITO_5_120.pdf` in the PDF list folder. For kinds outside 1–7, `listafile` is empty
        // and the name starts with an underscore.
        if (tip == 0) pr.fname = prgvar.PdfListDir + @"\" + listafile + "_" + prgvar.Aktuseradat.kruserid + "_" + elsoral + ".pdf";

        if (tip == 1)
        {
          // The Excel variant goes into an `excel` subfolder, created if missing. Its name also
          // carries today's date as `yyyyMMdd` before the user id.
          string exceldir = prgvar.PdfListDir + @"\excel";
          if (!Directory.Exists(exceldir)) Directory.CreateDirectory(exceldir);
          pr.fname = exceldir + @"\" + listafile + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + prgvar.Aktuseradat.kruserid + "_" + elsoral + ".pdf";
        }

        // With a `tip` other than 0 or 1, `fname` is not set here and keeps whatever value the
        // report already had.
        parx.pdffilename = pr.fname;

        // A one-byte array is passed by reference to `pdfSave`. Its content afterwards is not read
        // here.
        byte[] b = new byte[1];
        pr.pdfSave(ref b);
        // Copied again so that `parx` holds `pr.fname` as it stands after `pdfSave` has run.
        parx.pdffilename = pr.fname;

        return true;
      }
      catch (Exception)
      {
        // Any exception, from layout, database access, folder creation or saving, ends in false
        // with no detail kept. `parx.pdffilename` may already have been set.
        return false;
      }
    }
  }
}
