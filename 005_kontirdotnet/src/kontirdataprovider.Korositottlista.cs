/*
 * Builds a per-partner list of open items, split by how many days past their due date they are,
 * and writes it either as a PDF table or as a CSV sheet. Korositottlista resolves the account
 * numbers, then prepares the PDF columns for output 0 or the CSV header for output 1. It takes the
 * SQL text from KorositottListasqlosszeallit and runs it with values taken from the Listaparams.
 * Inside a progress dialog it writes one line per result row while summing the day bands, then
 * writes a totals line or CSV sum formulas and saves the file. Any exception makes it return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using kontirdotnet.ProgressDialog;
using System.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns SQL text only; dates, sign, group and list filters are left as parameters for
        /// Korositottlista to fill in. The inner query nets each s40 reference of a partner and
        /// currency to one amount, and the outer query spreads those amounts over day bands per
        /// partner and currency.
        /// </summary>
        private string KorositottListasqlosszeallit(Listaparams par)
        {
            // "Minden főkönyvi szám": a hívó az időszak összes vevő (szállító) számláját adja (a tétel előjele ezek oldalán dől el)
            string fsz = par.fokonyviszamtol;
            // Fokonyviszamok2like builds fok1like and fok2like from the same number list, and they
            // are used below as SQL conditions on s25 and s27. Both are pasted into the text
            // rather than passed as parameters.
            string fok1like = Fokonyviszamok2like(fsz, "k.s25");
            string fok2like = Fokonyviszamok2like(fsz, "k.s27");
            string sql = string.Empty;
            // a nyitott folyószámla tételek (s40 hivatkozás) partnerenként, devizanemenként, a lejárat (s85) óta @datumigv-ig eltelt napok szerint sávokra bontva
            sql += "select cast(row_number() over (order by max(p.nev1), t.partnerid, t.dev) as int) as sorszam, t.partnerid, max(p.nev1) as nev, cast(null as nvarchar(max)) as bizsz," + Environment.NewLine;
            // The bands split napok as 1-30, 31-60, 61-90, 91-180, 181-360 and over 360
            // (lejartreg), and lejart holds every item with napok above 0. For example, napok 30
            // falls in lejart30 and napok 31 falls in lejart60.
            sql += "  cast(0 as decimal(19, 6)) as nemlejart, sum(case when t.napok > 0 and t.napok <= 30 then t.egy else 0 end) as lejart30," + Environment.NewLine;
            sql += "  sum(case when t.napok > 30 and t.napok <= 60 then t.egy else 0 end) as lejart60, sum(case when t.napok > 60 and t.napok <= 90 then t.egy else 0 end) as lejart90," + Environment.NewLine;
            sql += "  sum(case when t.napok > 90 and t.napok <= 180 then t.egy else 0 end) as lejart180, sum(case when t.napok > 180 and t.napok <= 360 then t.egy else 0 end) as lejart360," + Environment.NewLine;
            sql += "  sum(case when t.napok > 360 then t.egy else 0 end) as lejartreg, sum(case when t.napok > 0 then t.egy else 0 end) as lejart," + Environment.NewLine;
            // nondum collects items with napok of 0 or less, and also items whose napok is null
            // because no s85 was found. nemlejart is returned as a constant 0.
            sql += "  sum(case when isnull(t.napok, 0) <= 0 then t.egy else 0 end) as nondum, cast(t.partnerid as nvarchar(20)) as partnerkod, max(p.adoszam) as adoszama," + Environment.NewLine;
            sql += "  t.dev as partnerpenznem, min(t.fizhat) as eskelt" + Environment.NewLine;
            // A missing or empty devrovnev counts as HUF. Each s60 is signed +1 when the row meets
            // the s25 condition and -1 otherwise, and the sum is multiplied by @particiod. For
            // example, with @particiod -1, a row of 100 matched only on s27 and a row of 40
            // matched on s25 give (40 - 100) * -1 = 60.
            sql += "from (select k.partnerid, isnull(nullif(k.devrovnev, ''), 'HUF') as dev, @particiod * sum(case when " + fok1like + " then 1 else -1 end * k.s60) as egy," + Environment.NewLine;
            // The due date is the s85 of the row whose s35 equals the group's s40 when such a row
            // exists, otherwise the latest s85 in the group. napok counts the days from that date
            // to @datumigv and is positive once the date has passed.
            sql += "    isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)) as fizhat," + Environment.NewLine;
            sql += "    datediff(day, isnull(max(case when k.s35 = k.s40 then k.s85 end), max(k.s85)), @datumigv) as napok" + Environment.NewLine;
            sql += "  from kontirsav k" + Environment.NewLine;
            // The period is the one whose start and end enclose @datumig1; top 1 is taken without
            // an order by.
            sql += "  where k.idoszak_azonosito = (select top 1 i.idoszak_azonosito from idoszak i where @datumig1 between i.idoszak_kezdete and i.idoszak_vege)" + Environment.NewLine;
            sql += "    and k.s05 >= @datumtol1 and k.s05 <= @datumig1 and k.partnerid is not null and (" + fok1like + " or " + fok2like + ")" + Environment.NewLine;
            // partnerek 2 keeps partners in group @pcsopid2, and partnerek 1 keeps those on the
            // current user's kivpartner list for @listakod. Any other value applies no partner
            // filter.
            if (par.partnerek == 2) sql += "    and exists (select 1 from pcsop pc where pc.partnerid = k.partnerid and pc.pcstipid = @pcsopid2)" + Environment.NewLine;
            if (par.partnerek == 1) sql += "    and exists (select 1 from kivpartner kp where kp.listakod = @listakod and kp.kruserid = @cid and kp.partnerid = k.partnerid)" + Environment.NewLine;
            sql += "  group by k.partnerid, k.s40, isnull(nullif(k.devrovnev, ''), 'HUF')" + Environment.NewLine;
            // References that net to zero are dropped, so they appear in no band.
            sql += "  having sum(case when " + fok1like + " then 1 else -1 end * k.s60) <> 0) t" + Environment.NewLine;
            // The inner join drops items whose partnerid has no partner row. sorszam is numbered
            // by partner name, then partnerid, then currency, so a partner with two currencies
            // gets two lines.
            sql += "inner join partner p on p.partnerid = t.partnerid" + Environment.NewLine;
            sql += "group by t.partnerid, t.dev order by max(p.nev1)" + Environment.NewLine;
            return sql;
        }

        /// <summary>
        /// Korosítottlista 
        /// </summary>
        /// <param name="parx">paraméterekek</param>
        public Boolean Korositottlista(ref Listaparams parx)
        {
            // The whole body is inside one try; any failure, including the query or saving the
            // file, returns false and the exception is not rethrown.
            try
            {
                Listaparams par;
                par = parx;
                bool bbreak = false;
                kontirdataEntities _wkdc;
                _wkdc = new kontirdataEntities(ConnString);
                int userid;
                userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool ret = true;
                string aktidoszako = GetIdoszakParam((int)parx.idoszak_azonosito);
                // With mindenfokonyviszam set, the account list is replaced by three period
                // parameters joined with commas. The vevo names are used when par.vevok is set,
                // and the szall names otherwise.
                if (par.mindenfokonyviszam)
                    par.fokonyviszamtol = string.Join(",", (par.vevok ? new[] { "kt_belf_vevo_fkszamok", "kt_eu_vevo_fkszamok", "kt_kulf_vevo_fkszamok" } : new[] { "kt_belf_szall_fkszamok", "kt_eu_szall_fkszamok", "kt_kulf_szall_fkszamok" }).Select(x => strproc.FindStringParam(aktidoszako, x, "")));
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                int numdec;
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, aktidoszako);
                    par.pdffilename = PDFReport.fname;
                    numdec = 0;
                    // The body font is 8 for pdfoldaltip 0 and 9 for any other page type.
                    if (par.pdfoldaltip == 0)
                    {
                        numdec = 8;
                    }
                    else
                    {
                        numdec = 9;
                    }
                    PDFReport.r[1].fontsize = numdec;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 10;
                    PDFReport.r[1].tablaszelesseg = 100d;
                    PDFReport.r[1].balmargo = 0d;
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].fejlecadat[1] = "Név";
                    PDFReport.r[1].fejlecadat[2] = "Lejárt Eft";
                    PDFReport.r[1].fejlecadat[3] = "Nem Ltl.Eft";
                    PDFReport.r[1].fejlecadat[4] = "30 Eft";
                    PDFReport.r[1].fejlecadat[5] = "60 Eft";
                    PDFReport.r[1].fejlecadat[6] = "90 Eft";
                    PDFReport.r[1].fejlecadat[7] = "180 Eft";
                    PDFReport.r[1].fejlecadat[8] = "360 Eft";
                    PDFReport.r[1].fejlecadat[9] = "Összesen";
                    // The ten widths add up to the table width of 100: 0 + 20 + 8 × 10. Column 0
                    // has no width and no heading.
                    PDFReport.r[1].szelesseg[0] = 0d;
                    PDFReport.r[1].szelesseg[1] = 20d;
                    PDFReport.r[1].szelesseg[2] = 10d;
                    PDFReport.r[1].szelesseg[3] = 10d;
                    PDFReport.r[1].szelesseg[4] = 10d;
                    PDFReport.r[1].szelesseg[5] = 10d;
                    PDFReport.r[1].szelesseg[6] = 10d;
                    PDFReport.r[1].szelesseg[7] = 10d;
                    PDFReport.r[1].szelesseg[8] = 10d;
                    PDFReport.r[1].szelesseg[9] = 10d;
                    // Alignment code 2 is set on the eight amount columns 2-9, while the name
                    // column keeps its default.
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                    PDFReport.r[1].igazitas[9] = 2;
                }
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                int row;
                short col;
                // In the CSV header a running col counter puts the title cells and the column
                // names into one row. reszletes inserts Adószám after Partnerkód and adds PK at
                // the end, which moves the amount columns one place right.
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    col = 1;
                    csv.Cellamodi(col++, "VEVŐ LISTA", csvCellState.texString);
                    csv.Cellamodi(col++, prgvar.Lpu, csvCellState.texString);
                    csv.Cellamodi(col++, "Cég", csvCellState.texString);
                    csv.Cellamodi(col++, strproc.Lstr(par.mikor, par.idsav), csvCellState.texString);

                    csv.Cellamodi(col++, "Név", csvCellState.texString);
                    csv.Cellamodi(col++, "Partnerkód", csvCellState.texString);
                    if (par.reszletes)
                        csv.Cellamodi(col++, "Adószám", csvCellState.texString);
                    csv.Cellamodi(col++, "Lejárt Eft", csvCellState.texString);

                    csv.Cellamodi(col++, "Nem Ltl.Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "30 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "60 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "90 Eft", csvCellState.texString);

                    csv.Cellamodi(col++, "180 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "360 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "Összesen", csvCellState.texString);

                    if (par.reszletes)
                        csv.Cellamodi(col++, "PK", csvCellState.texString);
                    csv.Write(true);
                }
                string sql;
                sql = KorositottListasqlosszeallit(par);

                List<korosítottlista> korlist;
                List<int> dadat;
                bool b1;
                int jx;
                korosítottlista sossz;
                b1 = true;
                // All parameters are always passed, even when the partnerek setting leaves
                // @pcsopid2 or @listakod out of the SQL text.
                korlist = _wkdc.Database.SqlQuery<korosítottlista>(sql
                        , new SqlParameter("@particiod", par.vevok ? 1 : -1)
                        , new SqlParameter("@pcsopid2", par.pcsopid)
                        , new SqlParameter("@listakod", par.listakod)
                        , new SqlParameter("@cid", prgvar.Aktuseradat.kruserid)
                        , new SqlParameter("@datumtol1", par.datumtol)
                        , new SqlParameter("@datumig1", par.datumig)
                        , new SqlParameter("@datumigv", par.datumviszony)).ToList();
                // sorszam comes from row_number, so it is unique and never null, which makes jx
                // equal to the number of rows.
                dadat = korlist.Select(ed => ed.sorszam.Value).Distinct().ToList();

                ObservableCollection<korosítottlista> korlabelesek;
                korlabelesek = new ObservableCollection<korosítottlista>(korlist);

                jx = dadat.Count();

                // sossz starts every band at 0 and collects the column totals for the closing
                // line.
                sossz = new korosítottlista();
                sossz.lejart180 = 0;
                sossz.lejart30 = 0;
                sossz.lejart360 = 0;
                sossz.lejart60 = 0;
                sossz.lejart90 = 0;
                sossz.lejartreg = 0;
                sossz.nemlejart = 0;
                sossz.lejart = 0;
                row = 1;
                BackgroundWorker worker = null;
                // row, b1 and sossz are captured by the lambda and read again after Execute, for
                // the totals line and the CSV sums.
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Műveletvégzés", (bw, we) =>
                {
                    worker = bw;
                    int szazalek = 100;
                    worker.ReportProgress(1);
                    Telities telities = null;
                    foreach (var item in korlabelesek)
                    {
                        telities = new Telities();
                        // With lista100sz the percentage is row * 100 / jx, e.g. row 3 of 12 gives
                        // 25; otherwise it stays 100. jx is 0 only when there are no rows, and
                        // then the loop body never runs, so the division is never reached.
                        if (par.lista100sz)
                            szazalek = row * 100 / jx;
                        worker.ReportProgress(szazalek);
                        telities.szoveg1 = string.Format("{0} %-a feldolgozva", szazalek);
                        telities.jx = jx;
                        telities.row = row;
                        worker.ReportProgress(szazalek, telities);
                        sossz.lejart180 = sossz.lejart180 + item.lejart180;
                        sossz.lejart30 = sossz.lejart30 + item.lejart30;
                        sossz.lejart60 = sossz.lejart60 + item.lejart60;
                        sossz.lejart90 = sossz.lejart90 + item.lejart90;
                        sossz.lejart360 = sossz.lejart360 + item.lejart360;
                        sossz.lejartreg = sossz.lejartreg + item.lejartreg;
                        // The not-yet-due total is built from nondum because the query returns
                        // nemlejart as 0.
                        sossz.nemlejart = sossz.nemlejart + item.nondum;
                        sossz.lejart = sossz.lejart + item.lejart;
                        if (par.output == 0)
                        {
                            PDFReport.r[1].fontstyle = 0;
                            PDFReport.r[1].adat[1] = item.nev;
                            // Zero amounts are printed as empty cells rather than 0.
                            PDFReport.r[1].adat[2] = item.lejart != 0 ? string.Format(prgvar.numformat, item.lejart) : string.Empty;
                            PDFReport.r[1].adat[3] = item.nondum != 0 ? string.Format(prgvar.numformat, item.nondum) : string.Empty;
                            PDFReport.r[1].adat[4] = item.lejart30 != 0 ? string.Format(prgvar.numformat, item.lejart30) : string.Empty;
                            PDFReport.r[1].adat[5] = item.lejart60 != 0 ? string.Format(prgvar.numformat, item.lejart60) : string.Empty;
                            PDFReport.r[1].adat[6] = item.lejart90 != 0 ? string.Format(prgvar.numformat, item.lejart90) : string.Empty;
                            PDFReport.r[1].adat[7] = item.lejart180 != 0 ? string.Format(prgvar.numformat, item.lejart180) : string.Empty;
                            PDFReport.r[1].adat[8] = item.lejart360 != 0 ? string.Format(prgvar.numformat, item.lejart360) : string.Empty;
                            PDFReport.r[1].adat[9] = item.osszesen != 0 ? string.Format(prgvar.numformat, item.osszesen) : string.Empty;
                            // b1 flips after every row and is passed to TablazatSorRajzol, so
                            // consecutive rows get alternating values.
                            PDFReport.TablazatSorRajzol(1, b1);
                        }
                        if (par.output == 1)
                        {
                            short coloszlop = 1;
                            // In CSV mode row is replaced by the value FeltoltListaCSV returns
                            // before the increment below. Both the progress figure and the later
                            // sum range therefore follow that count.
                            row = FeltoltListaCSV(item, csv, par.vevok, true, row, ref coloszlop, par.reszletes);
                        }
                        row++;
                        b1 = !b1;
                    }
                    // telities is still null here when the list was empty.
                    worker.ReportProgress(szazalek, telities);
                }, new ProgressDialogSettings(true, true, false));
                // Page last line generate
                if (par.output == 0)
                {
                    // The totals line is drawn under a rule across the full width of 100, in
                    // fontstyle 2. It uses the same empty-for-zero formatting as the rows, and the
                    // same b1 alternation continues.
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = sossz.lejart != 0 ? string.Format(prgvar.numformat, sossz.lejart) : string.Empty;
                    PDFReport.r[1].adat[3] = sossz.nemlejart != 0 ? string.Format(prgvar.numformat, sossz.nemlejart) : string.Empty;
                    PDFReport.r[1].adat[4] = sossz.lejart30 != 0 ? string.Format(prgvar.numformat, sossz.lejart30) : string.Empty;
                    PDFReport.r[1].adat[5] = sossz.lejart60 != 0 ? string.Format(prgvar.numformat, sossz.lejart60) : string.Empty;
                    PDFReport.r[1].adat[6] = sossz.lejart90 != 0 ? string.Format(prgvar.numformat, sossz.lejart90) : string.Empty;
                    PDFReport.r[1].adat[7] = sossz.lejart180 != 0 ? string.Format(prgvar.numformat, sossz.lejart180) : string.Empty;
                    PDFReport.r[1].adat[8] = sossz.lejart360 != 0 ? string.Format(prgvar.numformat, sossz.lejart360) : string.Empty;
                    PDFReport.r[1].adat[9] = sossz.osszesen != 0 ? string.Format(prgvar.numformat, sossz.osszesen) : string.Empty;
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] arrayKdff = new byte[1];
                    PDFReport.pdfSave(ref arrayKdff);
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    // pos starts at the column the header gives to Lejárt Eft, which is 7, or 8
                    // when Adószám is present. The eight calls with pos++ run through Összesen,
                    // covering columns 7-14 or 8-15.
                    short pos = (short)(par.reszletes ? 8 : 7);
                    // row is advanced once more so the sum line sits below the rows the loop used,
                    // and row - 1 is passed as the end of the summed range.
                    row = row + 1;
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);

                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);

                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos);
                    csv.Save();
                }
                ret = ret && !bbreak;
                return ret;
            }
            catch
            {
                return false;
            }
        }
    }
}
