/*
 * Builds the SQL texts for the exchange-rate gain/loss list and computes the result for one
 * invoice. The master query returns one row per partner, foreign-currency invoice and ledger
 * account. The detail query returns that invoice's settlement items (ft 3) and earlier rate
 * postings (ft 2) in date order, and the felbontas query returns its cost split ratios. All three
 * texts use named parameters that the caller must bind. arfolyamnyeresegveszteseglistaSzamolok
 * takes one master row with its detail rows, sums the rate differences, can revalue the unsettled
 * remainder and, when print is set, fills PDF rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

      
        // a lista időszaka: az, amelybe @datumig esik
        private const string arfidoszak = "(select top 1 ip.idoszak_azonosito from idoszak ip where @datumig between ip.idoszak_kezdete and ip.idoszak_vege)";

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_master(Listaparams par)
        {
            // a vevő (szállító) számlákon (fokonyviszamtol) könyvelt devizás számlák (a számla saját sora: s35 = s40, devrovnev nem HUF)
            // partnerenként és számlánként (s40): kelte, árfolyama, devizanem, devizás és forint összege; dbreloirft a számla hivatkozású
            // tételek forint egyenlege a partner számláján @elojel szerint (vevőnél tartozik - követel), a korábbi árfolyam könyvelések
            // (programkod 502, arfolyamnyeresegveszteseglistaTarol) nélkül
            string t = Fokonyviszamok2like(par.fokonyviszamtol, "k.s25");
            string k = Fokonyviszamok2like(par.fokonyviszamtol, "k.s27");
            // t and k are SQL conditions built from par.fokonyviszamtol for columns s25 and s27. A
            // row qualifies when either one matches, and fksz takes s25 when t matches, otherwise
            // s27.
            string text = string.Empty;
            // Because fksz is also grouped on, an invoice booked to two matching accounts yields
            // two rows. The earliest s05 becomes dat and the largest arfolyam becomes arf.
            text = text + "select i.partnerid, max(p.nev1) as nev, i.s40 as bsz, i.fksz, i.devrovnev as devnev, min(i.s05) as dat, max(i.arfolyam) as arf," + Environment.NewLine;
            text = text + "  sum(isnull(i.devertek, 0)) as dbreloir," + Environment.NewLine;
            // dbreloirft is the forint balance up to @datumig of all rows referencing the invoice,
            // leaving out programkod 502, multiplied by @elojel. For example, a t-side sum of 1000
            // and a k-side sum of 400 give 600 with @elojel 1 and -600 with -1.
            text = text + "  (select @elojel * isnull(sum(case when " + t + " then k.s60 else 0 end) - sum(case when " + k + " then k.s60 else 0 end), 0)" + Environment.NewLine;
            text = text + "     from kontirsav k where k.idoszak_azonosito = i.idoszak_azonosito and k.partnerid = i.partnerid and k.s40 = i.s40" + Environment.NewLine;
            text = text + "       and isnull(k.programkod, 0) <> 502 and k.s05 <= @datumig) as dbreloirft," + Environment.NewLine;
            text = text + "  sum(isnull(i.s65, 0)) as netto, sum(isnull(i.s60, 0)) as br" + Environment.NewLine;
            text = text + "from (select k.idoszak_azonosito, k.partnerid, k.s40, case when " + t + " then k.s25 else k.s27 end as fksz, k.devrovnev, k.s05, k.arfolyam, k.devertek, k.s65, k.s60" + Environment.NewLine;
            text = text + "    from kontirsav k" + Environment.NewLine;
            // If no period contains @datumig, the arfidoszak subquery yields NULL, the equality
            // never holds and the list comes back empty.
            text = text + "    where k.idoszak_azonosito = " + arfidoszak + Environment.NewLine;
            // A NULL devrovnev counts as HUF and is excluded, as are rows with no partner.
            text = text + "      and k.s35 = k.s40 and isnull(k.devrovnev, N'HUF') <> N'HUF' and k.partnerid is not null" + Environment.NewLine;
            text = text + "      and k.s05 >= @datumtol and k.s05 <= @datumig and (" + t + " or " + k + ")) i" + Environment.NewLine;
            text = text + "inner join partner p on p.partnerid = i.partnerid" + Environment.NewLine;
            text = text + "group by i.idoszak_azonosito, i.partnerid, i.s40, i.fksz, i.devrovnev" + Environment.NewLine;
            text = text + "order by max(p.nev1), i.s40" + Environment.NewLine;
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_detail(Listaparams par)
        {
            // a számla (@partnerid, @bsz) kiegyenlítő tételei (ft 3: s35 <> s40, a partner számláján, a devizás összeg @vevok szerint: vevőnél
            // a követel oldal csökkenti a nyitott devizát) és a korábbi árfolyam könyvelései (ft 2: programkod 502, forintban)
            string t = Fokonyviszamok2like(par.fokonyviszamtol, "k.s25");
            string k = Fokonyviszamok2like(par.fokonyviszamtol, "k.s27");
            // Both branches share hol, so settlements and earlier postings are limited to the same
            // period, partner, invoice, date limit and account condition.
            string hol = "from kontirsav k where k.idoszak_azonosito = " + arfidoszak + " and k.partnerid = @partnerid and k.s40 = @bsz and k.s05 <= @datumig and (" + t + " or " + k + ")";
            string text = string.Empty;
            // kiegydev is signed by side and by @vevok. With @vevok 1, a 300-unit row on the k
            // side gives 300 and one on the t side gives -300; @vevok -1 flips both signs.
            text = text + "select 3 as ft, k.s05 as dat, k.arfolyam as arf, @vevok * case when " + k + " then isnull(k.devertek, 0) else -isnull(k.devertek, 0) end as kiegydev, cast(null as decimal(19, 6)) as kiegyhuf" + Environment.NewLine;
            text = text + hol + Environment.NewLine;
            text = text + "  and k.s35 <> k.s40 and isnull(k.programkod, 0) <> 502 and isnull(k.hivjell, N'') <> N'INZ'" + Environment.NewLine;
            text = text + "union all" + Environment.NewLine;
            // This branch takes the forint amount s60 with the same sign rule and leaves kiegydev
            // NULL. The casts keep the column types of both branches aligned for UNION ALL.
            text = text + "select 2 as ft, k.s05 as dat, k.arfolyam as arf, cast(null as decimal(19, 6)) as kiegydev, @vevok * case when " + k + " then k.s60 else -k.s60 end as kiegyhuf" + Environment.NewLine;
            text = text + hol + Environment.NewLine;
            text = text + "  and k.programkod = 502" + Environment.NewLine;
            text = text + "order by dat" + Environment.NewLine;
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_felbontas()
        {
            // a számla (@partnerid, @bszam) felbontásai (felbontas_kont a számla soraihoz) munkaszám/költséghely/költségviselő szerint,
            // arányuk a számla alapjához (@br: nettó vagy bruttó)
            string text = string.Empty;
            // arany is each group's split total divided by @br. NULLIF turns a zero @br into NULL,
            // so the division yields NULL and ISNULL makes it 0. For example, 250 and 750 over @br
            // 1000 give 0.25 and 0.75.
            text = text + "select cast(isnull(sum(f.f_ertek) / nullif(@br, 0), 0) as decimal(19, 6)) as arany, isnull(f.m01, 0) as m01, isnull(f.kh_kod, 0) as kh_kod, isnull(f.kv_kod, 0) as kv_kod" + Environment.NewLine;
            text = text + "from felbontas_kont f inner join kontirsav k on k.kulcs = f.kulcs" + Environment.NewLine;
            // Only the invoice's own rows (s35 = s40) are split, and NULL m01, kh_kod and kv_kod
            // are grouped as 0. Note that this query takes @bszam, not @bsz.
            text = text + "where k.partnerid = @partnerid and k.s40 = @bszam and k.s35 = k.s40" + Environment.NewLine;
            text = text + "group by isnull(f.m01, 0), isnull(f.kh_kod, 0), isnull(f.kv_kod, 0)" + Environment.NewLine;
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public decimal arfolyamnyeresegveszteseglistaSzamolok(kontirdataEntities _wkdc, arfifej item, List<arfitetel> alsorok, Listaparams par, bool print, TPDFReport PDFReport, ref bool b1)

        {
            bool stat = false;
            // Only ft 3 settlement rows enter the per-row rate difference; ft 2 rows are handled
            // after this loop.
            List<arfitetel> tetelek = alsorok.FindAll(x => x.ft == 3);
            // Columns 0 to 5 hold the invoice header. Once stat is true, later rows are cleared
            // first, so the header appears only on the invoice's first printed line.
            if (print)
            {
                PDFReport.r[1].adat[0] = item.nev;
                PDFReport.r[1].adat[1] = item.bsz;
                PDFReport.r[1].adat[2] = item.devnev;
                PDFReport.r[1].adat[3] = Convert.ToDateTime(item.dat).ToString("yyyy.MM.dd");
                PDFReport.r[1].adat[4] = String.Format(prgvar.numformat, item.dbreloir);
                PDFReport.r[1].adat[5] = String.Format(prgvar.numformat4, item.arf);
            }


            decimal stotrend = 0;
            decimal nyereseg = 0;
            decimal devvaltott = 0;

            decimal osszeskiegyenlitendo = item.dbreloir.GetValueOrDefault();
            decimal nyereforint;
            foreach (arfitetel row in tetelek)
            {
                if (print & stat)
                {
                    for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
                }
                // Each settlement's difference is (invoice rate - settlement rate) * settled
                // currency, rounded by strproc.mker to par.devkerekit. For example, (400 - 390) *
                // 100 = 1000. The settled amount also reduces the open currency, so 150 - 100
                // leaves 50.
                nyereforint =
                      strproc.mker((item.arf - row.arf
                          ) * row.kiegydev
                        , par.devkerekit);
                osszeskiegyenlitendo = osszeskiegyenlitendo - row.kiegydev.GetValueOrDefault();
                stotrend = stotrend + nyereforint;
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(row.dat).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, row.kiegydev);
                    PDFReport.r[1].adat[8] = String.Format(prgvar.numformat4, row.arf);
                    // For customers the label is reversed: with vevok false a positive amount
                    // reads Nyereség, with vevok true it reads Veszteség. Zero falls into the
                    // other branch.
                    PDFReport.r[1].adat[9] = !par.vevok ? nyereforint > 0 ? "Nyereség" : "Veszteség" : nyereforint > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(nyereforint));

                    // b1 is passed by reference and reset after every draw, so it is true only for
                    // the first table row drawn in the whole run.
                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }
            }


            // With par.rendezetlen set, any open amount is revalued at the rate
            // GetAktualisArfolyam returns for par.bankid, the currency and par.datumig. For
            // example, an open 50 at invoice rate 400 and current rate 410 gives (400 - 410) * 50
            // = -500, and devvaltott = 410 * 50 = 20500.
            if (par.rendezetlen && osszeskiegyenlitendo != 0)
            {
                arfolyam arf = new arfolyam();
                GetAktualisArfolyam(_wkdc, par.bankid, item.devnev, par.datumig, ref arf);
                decimal rendeletlenreg = strproc.mker((item.arf - arf.devertk) * osszeskiegyenlitendo
                    , par.devkerekit);
                stotrend = stotrend + rendeletlenreg;
                devvaltott = strproc.mker(arf.devertk * osszeskiegyenlitendo, 2);
                if (print & stat)
                {
                    for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
                }
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(par.datumig).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, osszeskiegyenlitendo);
                    PDFReport.r[1].adat[8] = String.Format(prgvar.numformat4, arf.devertk);
                    PDFReport.r[1].adat[9] = !par.vevok ? rendeletlenreg > 0 ? "Nyereség" : "Veszteség" : rendeletlenreg > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(rendeletlenreg));

                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }

            }

            // ft 2 rows are earlier rate postings for the invoice. Their forint amounts are
            // subtracted from the running total so that only the part not yet posted remains.
            List<arfitetel> redtabla = alsorok.FindAll(x => x.ft == 2);
            if (print)
            {
                for (int a = 0; a < PDFReport.r[3].oszlopokszama; a++) { PDFReport.r[3].adat[a] = String.Empty; }
            }
            if (print && redtabla.Count > 0)
            {
                PDFReport.r[3].adat[7] = "Részteljesítések";
                PDFReport.TablazatSorRajzol(3);
            }

            if (print)
            {
                for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
            }

            foreach (arfitetel row in redtabla)
            {
                stotrend = stotrend - row.kiegyhuf.GetValueOrDefault();
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(row.dat).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[9] = !par.vevok ? row.kiegyhuf > 0 ? "Nyereség" : "Veszteség" : row.kiegyhuf > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(row.kiegyhuf.GetValueOrDefault()));

                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }

            }
            // A fully settled invoice instead takes dbreloirft minus the earlier postings, for
            // example 1200 - 200 = 1000. devvaltott is still 0 here, because revaluation runs only
            // on a non-zero open amount. Otherwise the running total is used.
            if (osszeskiegyenlitendo == 0)
            {
                nyereseg = item.dbreloirft.GetValueOrDefault() - alsorok.Sum(x => x.ft == 2 ? x.kiegyhuf : 0).GetValueOrDefault() - devvaltott;
            }
            else
            {
                nyereseg = stotrend;
            }
            if (print)
            {
                for (int a = 0; a < PDFReport.r[3].oszlopokszama; a++) { PDFReport.r[3].adat[a] = String.Empty; }
            }
            // The summary row is printed only for a non-zero result.
            if (nyereseg != 0 & print)
            {
                PDFReport.r[3].adat[7] = "Árfolyamveszteség/ árfolyamnyereség";
                PDFReport.r[3].adat[8] = !par.vevok ? nyereseg > 0 ? "Nyereség" : "Veszteség" : nyereseg > 0 ? "Veszteség" : "Nyereség";
                PDFReport.r[3].adat[9] = String.Format(prgvar.numformat, Math.Abs(nyereseg));

                PDFReport.TablazatSorRajzol(3);
                PDFReport.Soremeles(3);
            }


            return nyereseg;
        }


}
}
