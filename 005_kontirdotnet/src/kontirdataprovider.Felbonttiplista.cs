/*
 * Produces an account-statement report as either a PDF or a CSV file, and provides lookup lists of
 * breakdown-type records with a suggested next free code. The report method runs a master SQL
 * query. For each master row it then runs a detail query that unions charge rows (fajta 1) with
 * settlement rows (fajta 2), writes every detail row to the chosen output, and keeps per-partner
 * and overall totals per currency. Progress is reported after each master row, and the loop stops
 * early on cancellation. The code-list methods read the felbonttip table through the shared wkdc
 * context, filter the rows by type and copy them into list items.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;
using System.Windows.Controls;
using kontirdotnet.ProgressDialog;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Windows.Media.Media3D;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        // *****************************************************************************
        // ********   Folyószámla Márka                                         ********
        // *****************************************************************************
        #region Folyószámlák_Márka
        public ObservableCollection<Folyoszamlalistaclass> Listafolyoszamlak_marka(BackgroundWorker _bw, DoWorkEventArgs e, Listaparams par)
        {
            // Builds the report for the master rows selected by par and returns those rows.
            // par.output 0 writes a PDF and 1 writes a CSV; the detail SQL runs once per master
            // row. A separate entity context is created here and disposed before returning.
            ObservableCollection<Folyoszamlalistaclass> observable = new ObservableCollection<Folyoszamlalistaclass>();
            // Row 0 is the title, row 1 the partner header and row 2 the detail row; row 2's cell
            // buffer is reused for every detail and total line.
            TPDFReport PDFReport = new TPDFReport(option);
            PDFReport.BSzerk = TPDFReport.StringtoAlign(prgvar.sor("Honlapcim/Folyóc./Sor4"));
            PDFReport.BSzerkFel = TPDFReport.StringtoAlign(prgvar.sor("Honlapcim/Folyóc./Sor3"));
            PDFReport.BSzerkLe = TPDFReport.StringtoAlign(prgvar.sor("Honlapcim/Folyóc./Sor5"));
            int i, x;
            // partszerint holds the current partner's totals per currency and is cleared at each
            // partner change; mindossz accumulates across the whole report and is never cleared.
            FolyoEgyenlegDevnemenkentLista partszerint = new FolyoEgyenlegDevnemenkentLista();
            FolyoEgyenlegDevnemenkentLista mindossz = new FolyoEgyenlegDevnemenkentLista();
            csvcreate csv = new csvcreate();
            kontirdataEntities _wkdc = new kontirdataEntities();

            // _actmunkaszam must be initialised before the detail SQL is built, because its
            // IdStamp is written into the query text as an upper limit.
            Tokencheck.TokenTableUpdate();
            _actmunkaszam.Init(prgvar.munid);
            // Used in the title, whose period runs from January 1 to this date.
            String dt = Honapvalasztasclass.lastdate().ToString("yyyy.MM.dd");

            PDFReport.Tablazatsor(0);
            PDFReport.AddCell(0, prgvar.sor("Jelentés nyelve/Állandó rész/Folyószámlakart"), "fnev");
            PDFReport.AddCell(0, prgvar.cegnev + " január 1.-" + dt," ");
            PDFReport.OsszeAllit2(100);
            PDFReport.r[0].font[2] = fontpdfok.contenttitlebaseFont;

            // Partner header row; its five cells are filled from a master row whenever the partner
            // changes.
            PDFReport.Tablazatsor(1);
            PDFReport.AddCell(1, prgvar.sor("Jelentés nyelve/Felirat/Név"), "fcim6");
            // Column 0 gets a minimum width of 10, and columns 1 and 2 a maximum width of 10.
            PDFReport.minoszlopszelesseg[0] = 10f;
            PDFReport.AddCell(1, prgvar.sor("Jelentés nyelve/Felirat/Adatok"), "fcim6");
            PDFReport.maxoszlopszelesseg[1] = 10f;
            PDFReport.AddCell(1, prgvar.sor("Jelentés nyelve/Felirat/Adatok"), "fcim6");
            PDFReport.maxoszlopszelesseg[2] = 10f;
            PDFReport.AddCell(1, prgvar.sor("Jelentés nyelve/Felirat/Telepules"), "fcim6");
            PDFReport.AddCell(1, prgvar.sor("Jelentés nyelve/Felirat/Folyo"), "fcim6");
            PDFReport.OsszeAllit(100, false);

            PDFReport.Vonalrajzol(0, 100);
            PDFReport.Tablazatsor(2);
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Vevő"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/SzlevKod"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Sorssz"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/bizszam"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Partneralias2"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Kelte"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Esedatum"), "fcim7");
            // With par.otheusnaphuf off, this caption goes to row 3 instead of the detail header
            // row 2; the caption for par.devizamegjelenjen below works the same way.
            PDFReport.AddCell(par.otheusnaphuf ? 2 : 3, prgvar.sor("Jelentés nyelve/Felirat/Loik"), "fcim7", "Jelentes_Loik_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Huf"), "fcim7");
            PDFReport.AddCell(par.devizamegjelenjen ? 2 : 3, prgvar.sor("Jelentés nyelve/Felirat/Tilebe"), "fcim7", "Jelentes_Tilebe_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Ftilebe"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Tilki"), "fcim7", "Jelentes_Tilki_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Ftilki"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Folyo/Volt"), "fcim7", "Jelentes_Volt_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Folyo/Egyenleg"), "fcim7");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Folyo/Egyenloa"), "fcim7", "Jelentes_Egyenloa_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Ktkivon"), "fcim7", "Jelentes_Ktkivon_tooltip");
            PDFReport.AddCell(2, prgvar.sor("Jelentés nyelve/Felirat/Ktkozm"), "fcim7", "Jelentes_ktkozm_tooltip");
            PDFReport.OsszeAllit(100, false);
            PDFReport.Vonalrajzol(0, 100);
            PDFReport.altalanosfeltetelkiir();

            // Detail query built from two SELECTs joined by UNION, so both must return the same
            // columns in the same order. The first gives charge rows (fajta 1) from folyoszla with
            // s43=1. The second gives rows from folyoelsz joined to the table named by
            // prgvar.folyammegnev (fajta 2), with s05, s05f and s10 negated. Ordering by fajta
            // puts a partner's charges before its settlements within each szlevkod.
            string dsql = "";
            dsql = dsql + "Select 0 as combo, s40 as s40, s43 as konyvtip, '" + prgvar.Jelen_FT + "' as s42, '.' as s44, '.' as s45,s80 as sorszam, bizonylat_egyedi_azonosito, '.' as s81,datum as s05,esedatum as s85,";
            dsql = dsql + "s55, 0 as s55f, s100 as s60, 1 as fajta, dev as devert, valnem as valnem,partner as partnerid, szlevkod as szlevkod ";
            // Passing '000' as @szlevkod turns off the szlevkod filter on folyoszla.
            dsql = dsql + "from folyoszla where partner=@partnerid And Dev=@dev And valnem=@valnem And s43=1 And ((s13=@szlevkod) or (@szlevkod='000')) And " + prgvar.penztarWhereErtek + " And ";
            // When s11f is 'X', s83 is read as a year and turned into the millisecond timestamp of
            // January 1 of that year; otherwise s83 is compared as it is. In both cases it must
            // not exceed the current work number's IdStamp.
            dsql = dsql + "case(upper(" + prgvar.folyammegnev + "u.s11f)) when 'X' then unix_timestamp(concat(Str(folyoszla.s83,4,0),'.01.01')) * 1000 else folyoszla.s83 end <= '" + _actmunkaszam.IdStamp.ToString() + "' And " + prgvar.folyammegnev + "u.s64="+ prgvar.munid + " And ";
            // When @datumtol equals '2017.01.01', the lower bound is replaced by '1970.01.01', so
            // the period also takes in all earlier rows; the same substitution recurs in each date
            // filter below.
            dsql = dsql + "case(s31 uponset21(sz8)=0) when true then 8 else (Case(sz8) when 1 then datum when 2 then esedatum when 3 then 99 when 4 then 88 when 5 then 80 when 6 then 90 when 7 then s05 when 8 then sz80 else 3 end) end And folyoszla.s83 between if(@datumtol='2017.01.01','1970.01.01', @datumtol) And @datumig And ";
            dsql = dsql + "folyoszla.s05 >=if(@datumtol='2017.01.01','1970.01.01', @datumtol) And folyoszla.s05 <= @datumig ";
            dsql = dsql + "Union ";
            dsql = dsql + "Select rowId,'.' as s40, '.' as konyvtip,'.' as s42, '.' as s44,'.' as s45,'.' as sorszam,bizonylat_egyedi_azonosito as bizonylat_egyedi_azonosito,s81 as s81,datum as s05,esedatum as s85, s55 as s55, s55f as s55f, s60 as s60, fajta, dev, valnem, partner as partnerid,szlevkod as szlevkod ";
            dsql = dsql + "from(Select " + prgvar.folyammegnev + "u.ROWID as rowId," + prgvar.folyammegnev + "u.s11f as s11f,folyoelsz.s44 as konyvjel,gtkod as gtkod,datum,folyoelsz.s40 as sorszam, bizonylat_egyedi_azonosito,folyoelsz.s81 as s81,esedatum,cast(0-s05 as NUMERIC) as s55,cast(0-s05f as NUMERIC) as s55f, cast(0-s10 as NUMERIC) as s60,2 as fajta, " + prgvar.folyammegnev + "u.s47 as devert, " + prgvar.folyammegnev + "u.s71 as valnem, " + prgvar.folyammegnev + "u.s64 as partnerid,szlevkod as szlevkod from folyoelsz left outer join " + prgvar.folyammegnev + "u on folyoelsz.S40=" + prgvar.folyammegnev + "u.s40 where " + prgvar.folyammegnev + "u.s64=@partnerid And " + prgvar.folyammegnev + "u.s47=@dev And " + prgvar.folyammegnev + "u.s71=@valnem And case(" + prgvar.folyammegnev + "u.s31 uponset21(" + prgvar.folyammegnev + "u.sz8)=0) when true then 8 else (Case(" + prgvar.folyammegnev + "u.sz8) when 1 then folyoelsz.datum when 2 then esedatum when 3 then 99 when 4 then 88 when 5 then 80 when 6 then 90 when 7 then folyoelsz.s05 when 8 then folyoelsz.sz80 else 3 end) end Between if(@datumtol='2017.01.01','1970.01.01', @datumtol) And @datumig And ";
            // Entries here must be dated strictly after the lower bound, whereas the folyoszla
            // rows above also include the lower bound itself.
            dsql = dsql + "folyoelsz.datum > if(@datumtol='2017.01.01','1970.01.01', @datumtol) And folyoelsz.datum <= @datumig And ";
            // In this branch the non-'X' case multiplies folyoelsz.s83 by 1000 before comparing it
            // with IdStamp.
            dsql = dsql + "case(" + prgvar.folyammegnev + "u.s11f) when 'X' then unix_timestamp(concat(" + prgvar.folyammegnev + "u.s83,'.01.01')) * 1000 else folyoelsz.s83*1000 end <= '" + _actmunkaszam.IdStamp.ToString() + "' And " + prgvar.folyammegnev + "u.s64=" + prgvar.munid + ") V ";
            dsql = dsql + "Order by partnerid,szlevkod, fajta, datum,valnem,sorszam";
            List<Folyoszamlalistadetailclass> adatlista;
            // Master rows from Folyolistasqlmaster. Each supplies the partnerid, dev and s40 that
            // parameterise the detail query, plus the name and address fields used in the partner
            // header.
            observable = new ObservableCollection<Folyoszamlalistaclass>(_wkdc.Database.SqlQuery<Folyoszamlalistaclass>(Folyolistasqlmaster(par),
                new SqlParameter("@DevisoID", par.devvevoszallitoe), new SqlParameter("@PrcspId", par.pcsopid), new SqlParameter("@KrUserid", prgvar.Aktuseradat.kruserid),
                new SqlParameter("@ListaKod", par.listakod), new SqlParameter("@mettol", par.datumtol), new SqlParameter("@medig", par.datumig)));
            // jx is the divisor for the progress percentage and, at the end, decides whether a PDF
            // is written at all.
            int jx = observable.Count;
            int rekord = 0;
            int jj = 0;
            // ehe is -1 and flips the sign of settlement (fajta 2) amounts in their column and in
            // the credit totals, while the running balance uses them unflipped. For an amount of
            // -500 with elojel 1, the cell shows 500, the credit total grows by 500 and the
            // balance drops by 500.
            int ehe = -1;
            // bpart stays true until the first partner header is printed. It suppresses the
            // subtotal before the first partner and decides which totals are printed at the end.
            bool bpart = true;
            // b1 is true only for the very first detail line drawn in the whole report.
            bool b1 = true;
            // Set when the user cancels, so that the PDF totals and the save are skipped.
            bool bbreak=false;
            foreach (var item in observable)
            {
                if (par.output == 0)
                {
                    // Partner headers and subtotals are used only when par.sorrend is below 2;
                    // otherwise rows are not grouped and the partner name goes into each detail
                    // line.
                    if (par.sorrend < 2)
                    {
                        // A change of partnerid closes the previous partner's block. Because jj
                        // starts at 0, a first master row with a nonzero partnerid always opens a
                        // block.
                        if (jj != item.partnerid)
                        {

                            // Skipped for the first partner, since no partner block has been
                            // printed yet.
                            if (!bpart)
                            {
                                PDFReport.Vonalrajzol(0, 100);
                                // Clears the shared row 2 buffer so values of the previous line
                                // don't carry into the total line.
                                for (x = 0; x < PDFReport.r[2].oszlopokszama; x++) PDFReport.r[2].adat[x] = string.Empty;
                                PDFReport.r[2].fontstyle = 2;
                                PDFReport.r[2].adat[4] = TPDFReport.StringtoAlign(prgvar.sor("Jelentés nyelve/Összesen/osszesen"));
                                // Prints one total line for each currency code collected for this
                                // partner.
                                foreach (var itemp in partszerint.lista)
                                {
                                    // The currency name goes to column 9 when currency columns are
                                    // shown, otherwise to column 10.
                                    PDFReport.r[2].adat[(par.devizamegjelenjen ? 9 : 10)] = itemp.devrovnev;
                                    PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, itemp.sumeloir);
                                    PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, itemp.sumkiegy);
                                    PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, itemp.sumegyenleg);
                                    PDFReport.TablazatSorRajzol(2, false);
                                }
                                PDFReport.r[2].fontstyle = 0;
                                PDFReport.Soremeles(2);
                                PDFReport.Vonalrajzol(0, 100);
                                // Resets the per-partner totals; mindossz keeps its running sums.
                                partszerint.Init();

                                // Each partner starts on a new page unless par.folyamatos asks for
                                // continuous output.
                                if (!par.folyamatos)
                                {
                                    PDFReport.Ujoldal();
                                    PDFReport.Soremeles(2);
                                }
                            }

                            PDFReport.r[1].adat[0] = item.nev;
                            PDFReport.r[1].adat[1] = item.adoszam;
                            PDFReport.r[1].adat[2] = item.euadoszam;
                            PDFReport.r[1].adat[3] = item.cim;
                            PDFReport.r[1].adat[4] = item.bankszam;
                            PDFReport.TablazatSorRajzol(1, false);
                            PDFReport.Vonalrajzol(0, 100);
                            // Remembers the partner, so later master rows of the same partner add
                            // no new header.
                            jj = item.partnerid;
                            bpart = false;
                        }
                    }

                    // @dev is 1 for customers (par.vevok) and -1 otherwise; a null s40 is sent as
                    // an empty string.
                    adatlista = _wkdc.Database.SqlQuery<Folyoszamlalistadetailclass>
                                (dsql,
                                new SqlParameter("@dev", (par.vevok ? 1 : -1)),
                                new SqlParameter("@valnem", item.dev), 
                                new SqlParameter("@partnerid", item.partnerid),
                                new SqlParameter("@szlevkod", (item.s40 == null ? string.Empty : item.s40)),
                                new SqlParameter("@datumtol", par.datumtol),
                                new SqlParameter("@datumig", par.datumig)).ToList();
                    // Running balance of this master row's detail rows, printed only on its last
                    // line.
                    decimal sumosszesen;
                    sumosszesen = 0;
                    foreach (var x1 in adatlista)
                    {
                        for (x = 0; x < PDFReport.r[2].oszlopokszama; x++) PDFReport.r[2].adat[x] = string.Empty;
                        // Compares by reference with the list's first element, so only the first
                        // detail line shows s40, currency name, sequence number and document
                        // identifier; later lines leave these blank.
                        if (x1 == adatlista.First())
                        {
                            PDFReport.r[2].adat[0] = x1.s40;
                            PDFReport.r[2].adat[1] = x1.devrovnev;
                            PDFReport.r[2].adat[2] = x1.sorszam;
                            PDFReport.r[2].adat[3] = x1.bizonylat_egyedi_azonosito;
                        }
                        // Column 4 shows s45 when a partner header is present (sorrend below 2),
                        // otherwise the partner name from the master row.
                        PDFReport.r[2].adat[4] = (par.sorrend < 2) ? x1.s45 : item.nev;
                        if (x1.fajta == 1)
                        {
                            PDFReport.r[2].adat[5] = Convert.ToDateTime(x1.s05).ToString(prgsys.EUformatDatum);
                            PDFReport.r[2].adat[6] = Convert.ToDateTime(x1.s85).ToString(prgsys.EUformatDatum);

                            // The s55 amount goes to column 7 only when par.osszevonas is off.
                            if (!par.osszevonas)
                                PDFReport.r[2].adat[7] = string.Format(prgvar.numformat, x1.s55);

                            // With devvevoszallitoe 1 the amount comes from s60, otherwise from
                            // devertek; either value is multiplied by elojel.
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, ((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * x1.elojel);
                            if (par.devizamegjelenjen)
                                PDFReport.r[2].adat[9] = string.Format(prgvar.numformat, (x1.devertek * x1.elojel)) + x1.devrovnev;
                            // Totals are keyed by prgvar.EUR when devvevoszallitoe is 1, otherwise
                            // by the row's currency name, and a null product counts as 0. Charges
                            // go in as the second argument of Add, settlements below as the third.
                            string akcod = (par.devvevoszallitoe == 1) ? prgvar.EUR : x1.devrovnev;

                            partszerint.Add(akcod, (((akcod == prgvar.EUR) ? x1.s60 : x1.devertek) * x1.elojel) ?? 0, 0);
                            mindossz.Add(akcod, (((akcod == prgvar.EUR) ? x1.s60 : x1.devertek) * x1.elojel) ?? 0, 0);
                        }
                        if (x1.fajta == 2)
                        {
                            PDFReport.r[2].adat[10] = Convert.ToDateTime(x1.s05).ToString(prgsys.EUformatDatum);
                            // Book type 1 shows as E, 2 as K, and anything else as blank.
                            PDFReport.r[2].adat[11] = x1.konyvtip == 1 ? "E" : (x1.konyvtip == 2) ? "K" : string.Empty;
                            PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, (((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * ehe) * x1.elojel);
                            if (par.devizamegjelenjen)
                                PDFReport.r[2].adat[13] = string.Format(prgvar.numformat, x1.devertek) + x1.devrovnev;
                            string akcod = (par.devvevoszallitoe == 1) ? prgvar.EUR : x1.devrovnev;
                            partszerint.Add(akcod, 0, ((((akcod == prgvar.EUR) ? x1.s60 : x1.devertek) * ehe) * x1.elojel) ?? 0);
                            mindossz.Add(akcod, 0, ((((akcod == prgvar.EUR) ? x1.s60 : x1.devertek) * ehe) * x1.elojel) ?? 0);
                        }
                        // Adds the signed amount without ehe. For example, charges of 1000 and 200
                        // followed by a settlement of -300 leave 900 on the last line.
                        sumosszesen += Convert.ToDecimal((((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * (x1.elojel)));
                        if (x1 == adatlista.Last())
                            PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, sumosszesen);

                        // The first argument selects the row buffer; b1 is true only for the first
                        // line drawn.
                        PDFReport.TablazatSorRajzol(2, b1);
                        b1 = false;
                    };
                }
                // CSV output writes one record per detail row, following the same column logic.
                // Absent values are padded with empty text cells so that columns stay aligned
                // across records.
                if (par.output == 1)
                {
                    // Unlike the PDF branch, s40 is passed here as it is.
                    adatlista = _wkdc.Database.SqlQuery<Folyoszamlalistadetailclass>
                                (dsql,
                                new SqlParameter("@dev", (par.vevok ? 1 : -1)),
                                new SqlParameter("@valnem", item.dev),
                                new SqlParameter("@partnerid", item.partnerid),
                                new SqlParameter("@szlevkod", item.s40),
                                new SqlParameter("@datumtol", par.datumtol),
                                new SqlParameter("@datumig", par.datumig)).ToList();

                    decimal sumosszesen;
                    sumosszesen = 0;
                    foreach (var x1 in adatlista)
                    {
                        // The cell index restarts at 1 for every record, and each optional column
                        // shifts the cells after it.
                        i = 1;
                        csv.Cellamodi(i++, par.datumtol);
                        csv.Cellamodi(i++, par.datumig);
                        csv.Cellamodi(i++, x1.s40, csvCellState.texString);
                        csv.Cellamodi(i++, x1.devrovnev, csvCellState.texString);
                        if (par.sorszamis)
                            csv.Cellamodi(i++, x1.sorszam, csvCellState.texString);
                        if (par.bizkodis)
                            csv.Cellamodi(i++, x1.bizonylat_egyedi_azonosito, csvCellState.texString);
                        csv.Cellamodi(i++, item.nev, csvCellState.texString);
                        csv.Cellamodi(i++, x1.s45, csvCellState.texString);

                        if (x1.fajta == 1)
                        {
                            // A null date is written as DateTime.MinValue.
                            csv.Cellamodi(i++, x1.s05 ?? DateTime.MinValue);
                            csv.Cellamodi(i++, x1.s85 ?? DateTime.MinValue);

                            if (par.osszevonas)
                                csv.Cellamodi(i++, x1.s55 ?? 0);

                            csv.Cellamodi(i++, Convert.ToDecimal(((par.devvevoszallitoe == 1 ? x1.s60 : x1.devertek) * x1.elojel) ?? 0));

                            if (par.devizamegjelenjen)
                            {
                                csv.Cellamodi(i++, Convert.ToDecimal((x1.devertek ?? 0) * x1.elojel));
                                csv.Cellamodi(i++, x1.devrovnev, csvCellState.texString);
                            }
                        }
                        else
                        {
                            // Writes as many blank cells as the fajta 1 branch would fill: two
                            // dates, the optional s55, the amount and the two optional currency
                            // cells.
                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            if (par.osszevonas)
                                csv.Cellamodi(i++, string.Empty, csvCellState.texString);

                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);

                            if (par.devizamegjelenjen)
                            {
                                csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            }
                        }
                        if (x1.fajta == 2)
                        {
                            csv.Cellamodi(i++, x1.s05 ?? DateTime.MinValue);
                            csv.Cellamodi(i++, x1.konyvtip == 1 ? "E" : (x1.konyvtip == 2) ? "K" : string.Empty, csvCellState.texString);

                            csv.Cellamodi(i++, Convert.ToDecimal((((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * ehe * x1.elojel) ?? 0));

                            if (par.devizamegjelenjen)
                            {
                                // The currency amount is negated here, matching the sign flip that
                                // ehe applies to the main amount.
                                csv.Cellamodi(i++, Convert.ToDecimal(-1 * (x1.devertek ?? 0) * x1.elojel));
                                csv.Cellamodi(i++, x1.devrovnev, csvCellState.texString);
                            }
                        }
                        else
                        {
                            // Three blanks for date, book type and amount, plus two more when
                            // currency columns are shown.
                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            csv.Cellamodi(i++, string.Empty, csvCellState.texString);

                            if (par.devizamegjelenjen)
                            {
                                csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                                csv.Cellamodi(i++, string.Empty, csvCellState.texString);
                            }
                        }
                        sumosszesen += Convert.ToDecimal((((par.devvevoszallitoe == 1) ? x1.s60 : x1.devertek) * x1.elojel));
                        // Only the last record of a master row gets the running balance as an
                        // extra cell.
                        if (x1 == adatlista.Last())
                            csv.Cellamodi(i++, sumosszesen);
                        
                        csv.Write(true);
                    };
                }

                // Progress is reported once per master row; after 3 of 8 rows, for example, the
                // percentage is 100*3/8 = 37 by integer division. A true return means the user
                // cancelled, which ends the loop.
                rekord++;
                if (ProgressDialog.ProgressDialog.ReportWithCancellationCheck(_bw, e, Convert.ToInt32(100 * rekord / jx), "Ax,x rekord feldolgozva", rekord, jx))
                {
                    bbreak = true;
                    break;

                }
            };
            if (par.output == 0)
            {
                // No PDF is written when there were no master rows or when the run was cancelled.
                if (jx > 0 && !bbreak)
                {
                    // Without partner headers only the grand total is printed. Otherwise the last
                    // partner's subtotal comes first, since the loop prints a subtotal only when
                    // the partner changes.
                    foreach (var osszlista in (bpart ? new[] { mindossz } : new[] { partszerint, mindossz }))
                    {
                        PDFReport.Vonalrajzol(0, 100);
                        for (x = 0; x < PDFReport.r[2].oszlopokszama; x++) PDFReport.r[2].adat[x] = string.Empty;
                        PDFReport.r[2].fontstyle = 2;
                        PDFReport.r[2].adat[4] = TPDFReport.StringtoAlign(prgvar.sor("Jelentés nyelve/Összesen/osszesen"));
                        foreach (var itemp in osszlista.lista)
                        {
                            PDFReport.r[2].adat[(par.devizamegjelenjen ? 9 : 10)] = itemp.devrovnev;
                            PDFReport.r[2].adat[8] = string.Format(prgvar.numformat, itemp.sumeloir);
                            PDFReport.r[2].adat[12] = string.Format(prgvar.numformat, itemp.sumkiegy);
                            PDFReport.r[2].adat[14] = string.Format(prgvar.numformat, itemp.sumegyenleg);
                            PDFReport.TablazatSorRajzol(2, false);
                        }
                        PDFReport.r[2].fontstyle = 0;
                        PDFReport.Soremeles(2);
                    }
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.OsszeAllit2(100);
                    // After assembly, the report title is prepended to the second title cell.
                    PDFReport.r[0].adat[1] = prgvar.sor("Jelentés nyelve/Állandó rész/Folyószámlakart") + prgvar.uresstr + PDFReport.r[0].adat[1];

                    PDFReport.Elavultlablec2("Folyószámlák ");
                    PDFReport.Save(prgvar.aktualpath + "\\Folyoszamlak.pdf");
                }
            }
            if (par.output == 1)
            {
                // The CSV is saved even after a cancellation, holding the records written so far.
                csv.Save(prgvar.aktualpath + @"\" + "Folyószámlák");
            }
            // Disposes the local context; the returned master rows are already materialised in the
            // collection.
            _wkdc.Dispose();
            return observable;
        }
        #endregion Folyószámlák_Márka

        #region FelbontoTipusok
        /// <summary>
        /// Opens the list view for a breakdown-type list, using the Felbonttipus table when Tipus
        /// is 0 and Felbontohasznalo otherwise. A negative listakod first opens a popup to create a
        /// list, and the view opens only if the popup returns a positive code.
        /// </summary>
        public void Felbonttipuslista(int listakod, short Tipus)
        {

            bool edited = false;
            if (listakod < 0)
            {
                listakod = _newinputboxes.Add_felbontipusfelbontotipellatoihasznpopup(this, 0, -1);
                edited = edited || (listakod > 0);
                if (listakod > 0)
                {
                    Listanezetek.Listanezet vwmod = new Listanezetek.Listanezet(listakod,( Tipus==0? Listanezetek.Tablak.Felbonttipus: Listanezetek.Tablak.Felbontohasznalo));
                    vwmod.Nyomtates();
                }
            }
            else
            {
                Listanezetek.Listanezet vwmod = new Listanezetek.Listanezet(listakod, (Tipus == 0 ? Listanezetek.Tablak.Felbonttipus : Listanezetek.Tablak.Felbontohasznalo));
                vwmod.Nyomtates();
            }
        }
        #endregion FelbontoTipusok

        #region FelbontoTipus
        /// <summary>
        /// Returns the felbonttip rows of type 1 and 2 whose felbont_id has a matching field type
        /// under the "Pénzforgalmi nyilvántartások" type code, together with a suggested next free
        /// id in kovkod.
        /// </summary>
        public felbonttipkhp Felbonttipkodlistat()
        {
            felbonttipkhp retV = new felbonttipkhp();

            felbonttipkhp item;
            short celk, celh;
            string mtip;
            bool lehet;

            int maxKod = 0, mkod;

            // ToList runs the query once, in id order, before the per-row type lookups below.
            var q = (from ss in wkdc.felbonttip where ss.felbonttip1 == 1 || ss.felbonttip1 == 2 orderby ss.felbonttipid select ss).ToList();
            // Type codes looked up by name: celk is used to check each row's felbont_id, celh its
            // felbont_tag.
            celk = (short)Tipuskiboviteseclass.Combotipuskod("Pénzforgalmi nyilvántartások");
            celh = (short)Tipuskiboviteseclass.Combotipuskod("Homlok");

            foreach (var x in q)
            {
                mtip = Tipuskiboviteseclass.Combomezotipusok(celk, x.felbont_id);
                lehet = false;
                // A row is kept only when field type "14" pairs with felbonttip1 1, or field type
                // "12" pairs with felbonttip1 2.
                if ((mtip == "14") && (x.felbonttip1 == 1))
                    lehet = true;
                if ((mtip == "12") && (x.felbonttip1 == 2))
                    lehet = true;
                if (lehet)
                {
                    item = new felbonttipkhp();
                    item.felbonttipid = x.felbonttipid;
                    item.felbont_tag = x.felbont_tag;
                    // homlok is set when the felbont_tag's field type under celh is "1".
                    mtip = Tipuskiboviteseclass.Combomezotipusok(celh, x.felbont_tag);
                    if (mtip == "1")
                        item.homlok = true;
                    // Null currency flags become false.
                    item.forint = x.forint ?? false;
                    item.euro = x.euro ?? false;
                    item.Datumkezd = x.Datumkezd;
                    item.Datumveg = x.Datumveg;
                    item.Kieg = x.Kieg;
                    item.Elkod = x.elkod;
                    item.felbont_id = x.felbont_id;
                    item.felbonttip1 = x.felbonttip1;
                    item.felbonttipid = x.felbonttipid;
                    item.Logolink = x.Logolink;
                    item.Logolink2 = x.Logolink2;
                    item.Mezo3 = x.Mezo3;
                    item.Szallitolevel = x.Szallitolevel;
                    item.Szelelremarg = x.Szelelremarg;
                    item.t1 = x.t1;
                    item.t2 = x.t2;
                    item.t3 = x.t3;
                    item.Telelk = x.Telelk;
                    item.Felb_A = x.Felb_A;
                    item.Felb_B = x.Felb_B;
                    item.Felb_C = x.Felb_C;
                    item.Felb_D = x.Felb_D;
                    item.Felb_E = x.Felb_E;
                    item.Felb_F = x.Felb_F;
                    item.Felb_G = x.Felb_G;
                    item.Felb_H = x.Felb_H;
                    item.Felb_J = x.Felb_J;
                    item.Felb_K = x.Felb_K;
                    item.Felb_L = x.Felb_L;
                    item.Felb_M = x.Felb_M;
                    item.Felb_N = x.Felb_N;
                    item.Felb_P = x.Felb_P;
                    item.Felb_Q = x.Felb_Q;
                    item.Felb_R = x.Felb_R;
                    item.Felb_S = x.Felb_S;
                    item.Felb_T = x.Felb_T;
                    retV.lista.Add(item);
                    // The maximum is taken over kept rows only, so ids of filtered-out rows don't
                    // raise it.
                    if (x.felbonttipid > maxKod)
                        maxKod = x.felbonttipid;
                }
            }
            // Every kept id is at most maxKod, so the search stops at maxKod+1 unless that value
            // reaches 100000. For example, kept ids 3, 7 and 12 give kovkod 13, and an empty list
            // gives 1.
            mkod = maxKod + 1;
            for (; mkod < 100000; mkod++)
                if ((from cd in retV.lista where cd.felbonttipid == mkod select cd).FirstOrDefault() == null)
                {
                    retV.kovkod = mkod;
                    break;
                }
            // A kovkod still at 0 becomes -100, marking that no free code below 100000 was found.
            if (retV.kovkod == 0)
                retV.kovkod = -100;
            return retV;
        }
        #endregion FelbontoTipus

        #region FelbontoTipls

        /// <summary>
        /// Parameterless form; az 0 means no filter on felbont_id.
        /// </summary>
        public felbonttiplhp Felbonttiplkodlistat() { return Felbonttiplkodlistat(0); }

        /// <summary>
        /// Returns felbonttip rows of type 0, limited to felbont_id equal to az unless az is 0. The
        /// next free id in kovkod is computed the same way as in Felbonttipkodlistat.
        /// </summary>
        public felbonttiplhp Felbonttiplkodlistat(int az)
        {
            felbonttiplhp retV = new felbonttiplhp();
            felbonttiplhp item;
            short celk, celh;
            int maxKod = 0, mkod;

            // Unlike Felbonttipkodlistat, rows here are not checked against field types.
            var q = (from ss in wkdc.felbonttip where ss.felbonttip1 == 0 orderby ss.felbonttipid select ss).ToList();
            celk = (short)Tipuskiboviteseclass.Combotipuskod("Pénzforgalmi nyilvántartások");
            celh = (short)Tipuskiboviteseclass.Combotipuskod("Homlok");

            foreach (var x in q)
            {
                if (x.felbont_id == az || az == 0)
                {
                    item = new felbonttiplhp();
                    item.felbonttipid = x.felbonttipid;
                    item.felbont_tag = x.felbont_tag;
                    item.forint = x.forint ?? false;
                    item.euro = x.euro ?? false;
                    item.Datumkezd = x.Datumkezd;
                    item.Datumveg = x.Datumveg;
                    item.Kieg = x.Kieg;
                    item.Elkod = x.elkod;
                    item.felbont_id = x.felbont_id;
                    item.felbonttip1 = x.felbonttip1;
                    item.felbonttipid = x.felbonttipid;
                    item.Logolink = x.Logolink;
                    item.Logolink2 = x.Logolink2;
                    item.Mezo3 = x.Mezo3;
                    item.Szallitolevel = x.Szallitolevel;
                    item.Szelelremarg = x.Szelelremarg;
                    item.t1 = x.t1;
                    item.t2 = x.t2;
                    item.t3 = x.t3;
                    item.Telelk = x.Telelk;
                    item.Felb_A = x.Felb_A;
                    item.Felb_B = x.Felb_B;
                    item.Felb_C = x.Felb_C;
                    item.Felb_D = x.Felb_D;
                    item.Felb_E = x.Felb_E;
                    item.Felb_F = x.Felb_F;
                    item.Felb_G = x.Felb_G;
                    item.Felb_H = x.Felb_H;
                    item.Felb_J = x.Felb_J;
                    item.Felb_K = x.Felb_K;
                    item.Felb_L = x.Felb_L;
                    item.Felb_M = x.Felb_M;
                    item.Felb_N = x.Felb_N;
                    item.Felb_P = x.Felb_P;
                    item.Felb_Q = x.Felb_Q;
                    item.Felb_R = x.Felb_R;
                    item.Felb_S = x.Felb_S;
                    item.Felb_T = x.Felb_T;
                    retV.lista.Add(item);
                    if (x.felbonttipid > maxKod)
                        maxKod = x.felbonttipid;
                }
            }
            mkod = maxKod + 1;
            for (; mkod < 100000; mkod++)
                if ((from cd in retV.lista where cd.felbonttipid == mkod select cd).FirstOrDefault() == null)
                {
                    retV.kovkod = mkod;
                    break;
                }
            if (retV.kovkod == 0)
                retV.kovkod = -100;
            return retV;
        }
        #endregion FelbontoTipusok

    }
}
