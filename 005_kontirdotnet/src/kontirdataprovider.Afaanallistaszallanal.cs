/*
 * Builds a PDF analysis of supplier invoices: each supplier gets a header row, then every
 * invoice's VAT rows and settlement rows, a signed subtotal, and at the end a grand total over all
 * suppliers. The main method sets the layout of table 1 (supplier) and table 2 (invoice lines) on
 * the shared PDFReport before any row is drawn. It then runs one query for the invoice list, and
 * one parameterised detail query per invoice built by afaanalListaSzallanalalsqlosszeallit.
 * Amounts are turned into signed values with the elojel column the detail SQL computes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;



namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        // egy szállítói számla (@partnerid, @selbizonylatszama: s40) tételei @datumig: 1 az áfás számlasor (teljesítés, esedékesség, összegek;
        // a követel oldalon +, sztornóként -), 2 a kiegyenlítés (dátum, könyvtípus; a tartozik oldalon +)
        public string afaanalListaSzallanalalsqlosszeallit(Listaparams par)
        {
            // The account-range condition is built twice, once per column, and each result is
            // spliced into the SQL below as a boolean expression; t25 tests s25 and k27 tests s27.
            string t25 = Fokonyviszamok2like(par.fokonyviszamig, "k.s25");
            string k27 = Fokonyviszamok2like(par.fokonyviszamig, "k.s27");
            // fajta is 1 when s30 is non-empty and 2 otherwise, including when s30 is null; for
            // fajta 1 the date column s05 is replaced by afadat, so the printed fulfilment date
            // comes from that column.
            string sqlstr = "select isnull(k.s40, N'') as s40, case when k.s30 <> N'' then 1 else 2 end as fajta, case when k.s30 <> N'' then k.afadat else k.s05 end as s05, k.konyvtip, k.s85," + System.Environment.NewLine;
            // Worked example: a row with non-empty s30 whose s27 matches the range gets +1, but
            // only -1 if it matched through s25; a row with empty s30 gets +1 when s25 matches and
            // -1 when only s27 does.
            sqlstr += "case when (k.s30 <> N'' and " + k27 + ") or (isnull(k.s30, N'') = N'' and " + t25 + ") then 1 else -1 end as elojel, k.s55, k.s60, k.s65, k.s70" + System.Environment.NewLine;
            // Rows are limited to one partner, one document number (null s40 compared as empty)
            // and postings up to @datumig; the account test keeps only rows where s25 or s27 is in
            // the range.
            sqlstr += "from dbo.kontirsav k where k.partnerid = @partnerid and isnull(k.s40, N'') = @selbizonylatszama and k.s05 <= @datumig and (" + t25 + " or " + k27 + ")" + System.Environment.NewLine;
            // Ordering by fajta prints all VAT rows of an invoice before its settlements, each
            // group by date, with kulcs breaking ties.
            sqlstr += "order by fajta, s05, k.kulcs" + System.Environment.NewLine;
            return sqlstr;
        }

        /// <summary>
        /// Draws the whole report into PDFReport from the rows selected by par; nothing is
        /// returned, and totals exist only as printed rows.
        /// </summary>
        public void afaanallistaszallanal(kontirdataEntities _wkdc, TPDFReport PDFReport, Listaparams par)
        {
            // Table 1 holds one row per supplier: four columns whose widths (34+13+13+34) add to
            // 94 of the 100 table width.
            PDFReport.r[1].fejfontsize = 8;
            PDFReport.r[1].fontsize = 10;
            PDFReport.r[1].fejfontstyle = 2;
            PDFReport.r[1].fontstyle = 2;
            PDFReport.r[1].balmargo = 0;
            PDFReport.r[1].tablaszelesseg = 100;
            PDFReport.r[1].oszlopokszama = 4;
            PDFReport.r[1].fejlecadat[0] = "Szállító";
            PDFReport.r[1].szelesseg[0] = 34;
            PDFReport.r[1].fejlecadat[1] = "adószám";
            PDFReport.r[1].szelesseg[1] = 13;
            PDFReport.r[1].fejlecadat[2] = "EU-adószám";
            PDFReport.r[1].szelesseg[2] = 13;
            PDFReport.r[1].fejlecadat[3] = "Szállító címe";
            PDFReport.r[1].szelesseg[3] = 34;
            PDFReport.r[1].igazitas[2] = 0;
            PDFReport.r[1].igazitas[3] = 0;

            // Table 2 holds the invoice lines, and its ten widths add up to exactly 100; cells 1-6
            // are filled for VAT rows and 7-9 for settlement rows, so one printed line never uses
            // both halves.
            PDFReport.r[2].tablaszelesseg = 100;
            PDFReport.r[2].oszlopokszama = 10;
            PDFReport.r[2].fejfontsize = 8;
            PDFReport.r[2].fontsize = 8;
            PDFReport.r[2].fejfontstyle = 0;
            PDFReport.r[2].fontstyle = 0;
            PDFReport.r[2].fejlecadat[0] = "bizonylatszám";
            PDFReport.r[2].fejlecadat[1] = "ÁFA teljesítés";
            PDFReport.r[2].fejlecadat[2] = "telj.dátuma";
            PDFReport.r[2].fejlecadat[3] = "bruttó összeg";
            PDFReport.r[2].fejlecadat[4] = "ÁFA összeg";
            PDFReport.r[2].fejlecadat[5] = "kibe";
            PDFReport.r[2].fejlecadat[6] = "pénznem";
            PDFReport.r[2].fejlecadat[7] = "pénztárelszám. dátuma";
            PDFReport.r[2].fejlecadat[8] = "éfo/bfo";
            PDFReport.r[2].fejlecadat[9] = "ÁFA-adóalap";
            PDFReport.r[2].szelesseg[0] = 17;
            PDFReport.r[2].szelesseg[1] = 9;
            PDFReport.r[2].szelesseg[2] = 9;
            PDFReport.r[2].szelesseg[3] = 12;
            PDFReport.r[2].szelesseg[4] = 12;
            PDFReport.r[2].szelesseg[5] = 6;
            PDFReport.r[2].szelesseg[6] = 12;
            PDFReport.r[2].szelesseg[7] = 9;
            PDFReport.r[2].szelesseg[8] = 2;
            PDFReport.r[2].szelesseg[9] = 12;
            // Alignment 2 is set only on the amount columns 3, 4, 5, 6 and 9.
            PDFReport.r[2].igazitas[3] = 2;
            PDFReport.r[2].igazitas[4] = 2;
            PDFReport.r[2].igazitas[5] = 2;
            PDFReport.r[2].igazitas[6] = 2;
            PDFReport.r[2].igazitas[9] = 2;

            // The title row is drawn with table 1 at font size 10; afterwards the size drops to 8,
            // so supplier rows print smaller than the title.
            PDFReport.Ujoldal();
            PDFReport.r[1].adat[0] = "Szállítók";
            PDFReport.r[1].adat[1] = string.Empty;
            PDFReport.r[1].adat[2] = string.Empty;
            PDFReport.r[1].adat[3] = string.Empty;
            PDFReport.TablazatSorRajzol(1, false);
            PDFReport.r[1].fontsize = 8;
            PDFReport.r[1].fejfontstyle = 2;
            PDFReport.Soremeles(5);
            string fosqlstr = afaanalListaSzallanalfosqlosszeallit(par);
            string alsqlstr = afaanalListaSzallanalalsqlosszeallit(par);

            // The invoice list is fetched once with three date parameters; each element carries a
            // supplier's identity fields plus the partnerid and document number s40 that the
            // detail query needs.
            List<szallitoianalclass> _wfom = _wkdc.Database.SqlQuery<szallitoianalclass>(fosqlstr,
                new SqlParameter("datumszallitoanaltol", par.datumszallitoanaltol),
                new SqlParameter("datumszallitoanalig", par.datumszallitoanalig),
                new SqlParameter("datumig", par.datumig)).ToList();

            // Distinct uses the anonymous type's value equality, so each supplier is listed once,
            // in name order, even though _wfom has one element per invoice.
            var _wszallitok = _wfom.OrderBy(a => a.nev)
                .Select(c => new { c.partnerid, c.nev, c.adoszam, c.euadoszam, c.cim }).Distinct();

            // elsooldelso is true only for the first supplier row of the report; elsodelso is
            // reset for each supplier, so the first line drawn in its block gets true.
            bool elsooldelso = true, elsodelso = true;
            // The grand total is summed from each supplier's subtotal; its fields are zeroed
            // explicitly before summing.
            szallitoianalclass_reszletes _osszesen = new szallitoianalclass_reszletes();
            _osszesen.s60 = 0;
            _osszesen.s65 = 0;
            _osszesen.s70 = 0;
            _osszesen.s55 = 0;
            foreach (var _wkiszallito in _wszallitok)
            {
                PDFReport.r[1].adat[0] = _wkiszallito.nev;
                PDFReport.r[1].adat[1] = _wkiszallito.adoszam;
                PDFReport.r[1].adat[2] = _wkiszallito.euadoszam;
                PDFReport.r[1].adat[3] = _wkiszallito.cim;
                PDFReport.TablazatSorRajzol(1, elsooldelso);
                elsooldelso = false;
                // The current supplier's invoices are those with identical name, tax number, EU
                // tax number and address, filtered again in memory for each supplier.
                var _wbizlist = _wfom.Where(a => a.nev == _wkiszallito.nev
                    && a.adoszam == _wkiszallito.adoszam
                    && a.euadoszam == _wkiszallito.euadoszam
                    && a.cim == _wkiszallito.cim);
                elsodelso = true;
                szallitoianalclass_reszletes _wosszesen = new szallitoianalclass_reszletes();
                _wosszesen.s60 = 0;
                _wosszesen.s65 = 0;
                _wosszesen.s70 = 0;
                _wosszesen.s55 = 0;
                foreach (var _wszallanal in _wbizlist)
                {
                    // One database round trip per invoice: the detail SQL is reused, and only
                    // partnerid and selbizonylatszama change.
                    List<szallitoianalclass_reszletes> _wrszurt = _wkdc.Database.SqlQuery<szallitoianalclass_reszletes>(alsqlstr,
                       new SqlParameter("datumszallitoanaltol", par.datumszallitoanaltol),
                       new SqlParameter("datumszallitoanalig", par.datumszallitoanalig),
                       new SqlParameter("datumig", par.datumig),
                       new SqlParameter("partnerid", _wszallanal.partnerid),
                       new SqlParameter("selbizonylatszama", _wszallanal.s40)).ToList();
                    foreach (szallitoianalclass_reszletes _wrs in _wrszurt)
                    {
                        // All ten cells are blanked first because the cell array is reused between
                        // rows; otherwise a VAT row would still show the previous settlement's
                        // columns.
                        for (int i = 0; i < PDFReport.r[2].oszlopokszama; i++) PDFReport.r[2].adat[i] = string.Empty;
                        PDFReport.r[2].adat[0] = _wrs.s40;

                        if (_wrs.fajta == 1)
                        {
                            PDFReport.r[2].adat[1] = Convert.ToDateTime(_wrs.s05).ToString("yyyy.MM.dd");
                            PDFReport.r[2].adat[2] = Convert.ToDateTime(_wrs.s85).ToString("yyyy.MM.dd");
                            // Example: s60 = 1000 with elojel -1 prints -1000 and lowers the
                            // subtotal by 1000.
                            PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, _wrs.s60 * _wrs.elojel);
                            PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, _wrs.s65 * _wrs.elojel);
                            PDFReport.r[2].adat[5] = string.Format(prgvar.numformat, _wrs.s55 * _wrs.elojel);
                            PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, _wrs.s70 * _wrs.elojel);
                            // A VAT row's s55 is only printed, not summed; the subtotal's s55
                            // field is kept for the settlement sum.
                            _wosszesen.s60 = _wosszesen.s60 + _wrs.s60 * _wrs.elojel;
                            _wosszesen.s65 = _wosszesen.s65 + _wrs.s65 * _wrs.elojel;
                            _wosszesen.s70 = _wosszesen.s70 + _wrs.s70 * _wrs.elojel;
                        }
                        if (_wrs.fajta == 2)
                        {
                            PDFReport.r[2].adat[7] = Convert.ToDateTime(_wrs.s05).ToString("yyyy.MM.dd");
                            // konyvtip 1 prints F, 2 prints B, and any other value leaves the cell
                            // empty.
                            PDFReport.r[2].adat[8] = _wrs.konyvtip == 1 ? "F" : _wrs.konyvtip == 2 ? "B" : string.Empty;
                            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, _wrs.s60 * _wrs.elojel);
                            // A settlement's amount comes from s60 but is totalled into s55, so
                            // the total row shows it in column 9, apart from the invoice gross in
                            // column 3.
                            _wosszesen.s55 = _wosszesen.s55 + _wrs.s60 * _wrs.elojel;
                        }
                        PDFReport.TablazatSorRajzol(2, elsodelso);
                        elsodelso = false;
                    }
                }
                // Subtotal row: the supplier sums go under the same columns as the lines, the date
                // and rate cells are blanked, and fontstyle is 2 only for this row.
                PDFReport.Soremeles(1);
                PDFReport.Vonalrajzol(0, 100);
                PDFReport.r[2].adat[1] = "";
                PDFReport.r[2].adat[2] = "";
                PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, _wosszesen.s60);
                PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, _wosszesen.s65);
                PDFReport.r[2].adat[5] = "";
                PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, _wosszesen.s70);
                PDFReport.r[2].adat[7] = "";
                PDFReport.r[2].adat[8] = string.Empty;
                PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, _wosszesen.s55);
                PDFReport.r[2].fontstyle = 2;
                PDFReport.TablazatSorRajzol(2, elsodelso);
                PDFReport.Soremeles(2);
                PDFReport.r[2].fontstyle = 0;

                // Each supplier subtotal is added into the grand total after it has been printed.
                _osszesen.s60 = _osszesen.s60 + _wosszesen.s60;
                _osszesen.s65 = _osszesen.s65 + _wosszesen.s65;
                _osszesen.s70 = _osszesen.s70 + _wosszesen.s70;
                _osszesen.s55 = _osszesen.s55 + _wosszesen.s55;
            }
            // The grand total row uses the elsodelso value left over from the last supplier.
            PDFReport.Soremeles(1);
            PDFReport.Vonalrajzol(0, 100);
            PDFReport.r[2].adat[1] = "";
            PDFReport.r[2].adat[2] = "";
            PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, _osszesen.s60);
            PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, _osszesen.s65);
            PDFReport.r[2].adat[5] = "";
            PDFReport.r[2].adat[6] = string.Format(prgvar.numformat, _osszesen.s70);
            PDFReport.r[2].adat[7] = "";
            PDFReport.r[2].adat[8] = string.Empty;
            PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, _osszesen.s55);
            PDFReport.r[2].fontstyle = 2;
            PDFReport.TablazatSorRajzol(2, elsodelso);
            PDFReport.Soremeles(2);
            PDFReport.r[2].fontstyle = 0;
        }
    }
}
