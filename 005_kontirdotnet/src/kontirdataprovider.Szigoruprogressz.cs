/*
 * For each displayed row, finds its counter account and sums the partner's ledger rows on that
 * account into a signed total, plus the earlier cash or bank movements against it. Where the total
 * keeps its sign after those movements, it writes a summary row and proportional detail rows into
 * the PDF report. When par.konyvelpost and b allow it, each detail row is also saved as a new
 * kontirsav record through KontirsavrUjmodi, unless kontirsavrsave already links a row to the
 * item. The ref flags b1, b2 and b carry state across items and back to the caller. Progress is
 * reported after each item so the run can be cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Szigorú főkönyv
        /// </summary>
        public bool szigoruprogressz(
            System.ComponentModel.BackgroundWorker bw
            , System.ComponentModel.DoWorkEventArgs we
            , System.Collections.ObjectModel.ObservableCollection<kontirsavdisplay> observable 
            , idoszakwidthparams aktidoszak
            , TPDFReport PDFReport
            , ref bool b1
            , ref bool b2
            , Listaparams par
            , ref bool b
            , List<kontirsavr> kontirsavrsave
            , int kruserid
            , kontirdataEntities _wkdc
            )
        {
            // i counts processed items and jx is the total, so the reported percentage reaches 100
            // on the last item.
            int i = 0;
            int jx = observable.Count;
            // Set only when the progress check asks to stop, and returned at the end.
            bool bbreak = false;
            foreach (var item in observable)
            {

                // The counter account is the side of the item that is not a cash or bank account;
                // if both sides qualify, the later check wins and s25 is used.
                var ellenszamla = "";
                if (strproc.Penztarvagybank_e(item.s25, kifejezeseksor871.Table["10000125"], aktidoszak.idoszak_azonosito))
                    ellenszamla = item.s27;
                if (strproc.Penztarvagybank_e(item.s27, kifejezeseksor871.Table["10000125"], aktidoszak.idoszak_azonosito))
                    ellenszamla = item.s25;
                string nev = item.devrovnev;
                // vevoertesit picks the sign convention for all sums of this item, and usd makes
                // every amount below come from devertek instead of s60.
                bool vevoertesit = strproc.Vevovagyszallito_e(ellenszamla, kifejezeseksor871.Table["10000012"], aktidoszak.idoszak_azonosito);
                bool usd = strproc.Vevovagyszallito_e(ellenszamla, kifejezeseksor871.Table["10000296"], aktidoszak.idoszak_azonosito);

                // devfttodar is the signed total of type 3, 4 and 7 rows on the counter account,
                // and attodar adds the earlier cash or bank rows of type 1 or 2. ertek, oszt and
                // maradek are filled only when a summary row is produced.
                decimal devfttodar = 0;
                decimal attodar = 0;
                decimal ertek = 0;
                decimal maradek = 0;
                decimal oszt = 0;
                // Rows of the same partner and s40 on the counter account, ordered by s05 then
                // kulcs. The before-the-item test below relies on this order, and the same list is
                // walked again for the detail rows.
                var sorok = _wkdc.kontirsav.Where(s => s.partnerid == item.partnerid
                && s.s40 == item.s40
                && (s.s25 == ellenszamla || s.s27 == ellenszamla)).OrderBy(s => s.s05).ThenBy(s => s.kulcs).ToList();
                foreach (var s in sorok)
                {
                    // Type 7 counts in both directions, type 3 only when vevoertesit is true, and
                    // type 4 only when it is false. The sign depends on which side holds the
                    // counter account. Example with vevoertesit: a type 3 row of 500 with s25 on
                    // it adds 500, and a type 7 row of 200 with s27 on it subtracts 200, giving
                    // 300.
                    if (strproc.Eleme_e(s.konyvtip.GetValueOrDefault(), new int[] { 3, 4, 7 }))
                    {
                        // Eladásnál =>
                        if (vevoertesit && strproc.Eleme_e(s.konyvtip.GetValueOrDefault(), new int[] { 3, 7 }))
                        {
                            if (s.s25 == ellenszamla)
                                devfttodar += usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                            if (s.s27 == ellenszamla)
                                devfttodar -= usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                        }
                        // Beszerzésnél pont fordítva
                        if (!vevoertesit && strproc.Eleme_e(s.konyvtip.GetValueOrDefault(), new int[] { 4, 7 }))
                        {
                            if (s.s25 == ellenszamla)
                                devfttodar -= usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                            if (s.s27 == ellenszamla)
                                devfttodar += usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                        }
                    }
                    // Only rows dated before the item, or dated the same with a smaller kulcs,
                    // count here; the item itself and later rows are left out.
                    if (item.s05 > s.s05 ||
                        (item.s05 == s.s05 && item.kulcs > s.kulcs))
                        if (strproc.Penztarvagybank_e(s.s25, kifejezeseksor871.Table["10000125"], aktidoszak.idoszak_azonosito) || strproc.Penztarvagybank_e(s.s27, kifejezeseksor871.Table["10000125"], aktidoszak.idoszak_azonosito))
                        {
                            // With vevoertesit, T adds and K subtracts; without it the signs are
                            // reversed, matching the reversal used for devfttodar.
                            if (strproc.Eleme_e(s.konyvtip.GetValueOrDefault(), new int[] { 1, 2 }))
                            {
                                if (vevoertesit)
                                {
                                    if (s.s20 == "T")
                                    {
                                        attodar += usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                                    }
                                    if (s.s20 == "K")
                                    {
                                        attodar -= usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                                    }
                                }
                                else
                                {
                                    if (s.s20 == "T")
                                    {
                                        attodar -= usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                                    }
                                    if (s.s20 == "K")
                                    {
                                        attodar += usd ? (s.devertek ?? default(decimal)) : (s.s60 ?? default(decimal));
                                    }
                                }
                            }
                        }
                }
                // Continues only when devfttodar is nonzero and adding attodar keeps its sign. For
                // example, 1000 with -400 gives 600 and passes, while 1000 with -1200 gives -200
                // and is skipped. This also keeps the divisions by devfttodar below off zero.
                if ((devfttodar > 0 && (devfttodar + attodar) > 0)
                    || (devfttodar < 0 && (devfttodar + attodar) < 0))
                {
                    // eredeti érték, hogy a devizás értékek gondját oldjuk
                    ertek = usd ? (item.devertek ?? default(decimal)) : (item.s60 ?? default(decimal));
                    // tartozás amit levon
                    oszt = devfttodar + attodar;
                    // Szabadkezes rendezés miatt helyes az irány, ezt az esetleges előjel terheli
                    if (vevoertesit && item.s20 == "T") ertek = (-1) * ertek;
                    if (!vevoertesit && item.s20 == "K") ertek = (-1) * ertek;
                    // a rendezéséhez szükséges számitás a maradek
                    maradek = ertek;
                    // Előrejegyzéseknél lehet olyan hogy 0 lesz az eredmény, annyi számít
                    if ((devfttodar < 0 && oszt < 0) && (oszt - ertek) > 0) maradek = oszt;
                    // maradek is ertek capped at oszt. With devfttodar 1000, oszt 600 and ertek
                    // 800, oszt - ertek is -200, so maradek becomes 600; with ertek 500 it stays
                    // 500. The negative case mirrors this.
                    if ((devfttodar > 0 && oszt > 0) && (oszt - ertek) < 0) maradek = oszt;

                    // Summary row in report row 1: partner name, s40, the total, the remaining
                    // total, the date, s35, the item amount in the currency chosen by usd, and
                    // devrovnev.
                    PDFReport.r[1].adat[0] = item.pnev;
                    PDFReport.r[1].adat[1] = item.s40;
                    PDFReport.r[1].adat[2] = string.Format(prgvar.numformat, devfttodar);
                    PDFReport.r[1].adat[3] = string.Format(prgvar.numformat, oszt);
                    // A null date prints as the short date of DateTime.MinValue.
                    PDFReport.r[1].adat[4] = (item.s05 ?? DateTime.MinValue).ToShortDateString();
                    PDFReport.r[1].adat[5] = item.s35;
                    if (!usd) PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, item.s60);
                    else PDFReport.r[1].adat[6] = string.Format(prgvar.numformat, item.devertek);
                    PDFReport.r[1].adat[7] = nev;
                    // b1 is the flag for the first summary row drawn. It is cleared after drawing
                    // and, being ref, stays cleared for later items and for the caller. b2 is
                    // reset so the first detail row under each summary row gets the flag.
                    PDFReport.TablazatSorRajzol(1, b1);
                    b1 = false;
                    PDFReport.Soremeles(2.0);
                    b2 = true;
                    foreach (var s in sorok)
                    {
                        // Detail rows are type 3, 4 or 7 ledger rows with a nonzero s70 whose s30
                        // passes SzamMeglel against par.fokonyviszamtol.
                        if (strproc.Eleme_e(s.konyvtip.GetValueOrDefault(), new int[] { 3, 4, 7 }) && s.s70 != 0 && strproc.SzamMeglel(par.fokonyviszamtol, s.s30))
                        {
                            string s1, s2, gyujt;
                            if (!vevoertesit)
                            {
                                // The generated account is par.fokonyviszamig followed by the part
                                // of s30 longer than it, so "466" with s30 "46712" gives "46612";
                                // if s30 is not longer, it is fokonyviszamig alone. It goes to s1
                                // here and to s2 when vevoertesit, and gyujt always holds it.
                                s1 = par.fokonyviszamig + ((s.s30.Length > par.fokonyviszamig.Length) ? s.s30.Substring(par.fokonyviszamig.Length) : String.Empty);
                                s2 = s.s30;
                                gyujt = s1;
                            }
                            else
                            {
                                s2 = par.fokonyviszamig + ((s.s30.Length > par.fokonyviszamig.Length) ? s.s30.Substring(par.fokonyviszamig.Length) : String.Empty);
                                s1 = s.s30;
                                gyujt = s2;
                            }
                            PDFReport.r[2].adat[0] = s1;
                            PDFReport.r[2].adat[1] = s2;
                            PDFReport.r[2].adat[2] = string.Format(prgvar.numformat, s.s55);
                            PDFReport.r[2].adat[3] = string.Format(prgvar.numformat, s.s70);
                            // Share of s70 scaled by maradek / devfttodar and passed through
                            // strproc.mker. For example, maradek 600, devfttodar 1000 and s70 250
                            // give 150. The same expression sets s60 and s70 of the posted row.
                            PDFReport.r[2].adat[4] = string.Format(prgvar.numformat, strproc.mker(maradek / devfttodar * (s.s70 ?? default(decimal))));
                            PDFReport.r[2].adat[5] = s.afagyujt;
                            PDFReport.TablazatSorRajzol(2, b2);
                            b2 = false;
                            // Posting runs only while par.konyvelpost is set and b is still true.
                            if (par.konyvelpost & b)
                            {
                                // An item already linked in kontirsavrsave through sorazonosito
                                // blocks posting. The message goes into par.err, and b is cleared
                                // only when par.err is still blank.
                                if (kontirsavrsave.Where(c => c.sorazonosito == item.kulcs).Count() > 0)
                                {
                                    if (string.IsNullOrWhiteSpace(par.err))
                                    {
                                        par.err += "A javasolt rendezési tétel(ek) (legalább egy) könyvektün a javaslat kelte óta rögzített a főkönyv számlákon,"
                                            + Environment.NewLine + "nem lehet elvégeztni, töröld le a javaslatban a végén látható linkelést kifejezés alapján."
                                            + Environment.NewLine + "- Nagyban segíthet bizonyítya okozni, hogy ne alkomáz egyetlen filtert sem:";
                                        b = false;
                                    }
                                }
                                else
                                {
                                    // New row of type 5 with programkod 700, dated by the item and
                                    // linked back through sorazonosito to the item's kulcs.
                                    // Accounts come from s1, s2 and gyujt, both amounts from the
                                    // proportional share, and the rest from the ledger row.
                                    kontirsav ks = new kontirsav
                                    {
                                        konyvtip = (short)5,
                                        fiokkod = par.fiok,
                                        valos = 1,
                                        kruserid = kruserid,
                                        idoszak_azonosito = prgvar.Aktidoszak.idoszak_azonosito,
                                        s05 = item.s05,
                                        afadat = item.s05,
                                        s35 = s.s35,
                                        s60 = strproc.mker(maradek / devfttodar * (s.s70 ?? default(decimal))),
                                        s70 = strproc.mker(maradek / devfttodar * (s.s70 ?? default(decimal))),
                                        s55 = s.s55,
                                        partnerid = s.partnerid ?? default(int),
                                        afatipid = s.afatipid,
                                        afagyujt = s.afagyujt,
                                        s25 = s1,
                                        s27 = s2,
                                        afabais = "N",
                                        s20 = s.s20,
                                        s30 = gyujt,
                                        sorszam = s.sorszam,
                                        programkod = 700,
                                        sorazonosito = item.kulcs,
                                        bizonylatid = s.bizonylatid
                                    };
                                    // With b &=, one failed save leaves b false, which stops
                                    // posting for the remaining rows and items of this call.
                                    b &= KontirsavrUjmodi(_wkdc, ks, 0);
                                }
                            }
                        }
                    }

                }
                i++;
                // The percentage uses integer division, so item 3 of 8 reports 37. The doubled
                // braces keep {0} and {1} as placeholders for i and jx.
                if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(
                            bw, we
                            , Convert.ToInt32(100 * i / jx)
                            , $"{{0}}. sor feldolgozva a {{1}} sorból..."
                            , new object[] { i, jx }
                            ))
                {
                    // A true result stops the loop, and items not yet reached produce no report
                    // rows.
                    bbreak = true;
                    break;
                }
            }
            // True means the progress check stopped the run; false means every item was processed.
            return bbreak;
        }
    }
}
