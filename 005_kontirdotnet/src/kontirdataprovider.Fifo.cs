/*
 * Matches foreign-currency amounts on one account in first-in order. AdatokArfolyamnyeresegListaba
 * loads the account's rows sorted by s05 and kulcs. Fifoz then walks that list once, letting each
 * "T" row use up the remaining devertek of earlier "K" rows and, when devbanke is set, of later
 * ones. Fifoz sets arfolyam, kell and programkod on the rows it prices and appends a line to err
 * for each shortfall it cannot cover. KiadasArfolyam copies a rate from another row of the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns every row of period iid where szamla appears in s25 or s27 and whose s05 date is
        /// on or before zdatum. The order by s05 then kulcs is what gives Fifoz its first-in
        /// sequence.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FifoAdat> AdatokArfolyamnyeresegListaba(kontirdataEntities _wkdc, int iid, string szamla, DateTime zdatum)
        {
            string strsql = FifoAdatsql + " where (s25 = @p0 or s27 = @p0) and cast(s05 as date) <= @p1 and idoszak_azonosito = @p2 order by s05, kulcs";
            List<FifoAdat> fifotl = _wkdc.Database.SqlQuery<FifoAdat>(strsql, szamla, zdatum, iid).ToList();


            return fifotl;
        }

        /// <summary>
        /// Returns the arfolyam of the first row whose kulcs matches, or 0 when no row matches or
        /// the matching rate is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal KiadasArfolyam ( List<FifoAdat> tl, int kulcs )
        {
            foreach (FifoAdat lin in tl)
                if (lin.kulcs == kulcs) return (lin.arfolyam ?? 0);

            return 0;
        }

        /// <summary>
        /// Changes the rows of tl in place; problems are appended to err, each line starting with
        /// fokonyviszam.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Fifoz(kontirdataEntities _wkdc, ref List<FifoAdat> tl, bool devbanke, string devrovnev, ref string err, string fokonyviszam, int bankid)
        {
            // atsz holds the part of the current "T" amount still to be covered, darabold keeps
            // its full amount, and atszerto adds up each covered part times the rate of the "K"
            // row it came from.
            decimal atsz = 0; decimal darabold = 0; decimal atszerto = 0;
            FifoAdat f01 = new FifoAdat();
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int darab = 0; darab < tl.Count(); darab++)
            {
                // An index loop is needed because the inner loops use darab as a bound: rows 0
                // through darab are used first, then the rows after it.
                FifoAdat f02 = tl[darab];
                // A "K" row with programkod 501 and no rate copies its rate from the row whose
                // kulcs equals its sorazonosito; the rate is 0 when sorazonosito is null or no row
                // matches.
                if (f02.s20 == "K" && f02.programkod == 501 && f02.arfolyam == 0)
                {
                    f02.arfolyam = KiadasArfolyam(tl, f02.sorazonosito ?? 0);
                    f02.kell = true;
                }
                // Handles "T" rows that already have a price (programkod 500 or a positive rate):
                // balances are used up but no rate is set. This branch and the pricing branch
                // below are exclusive, and a null arfolyam with programkod other than 500 enters
                // neither.
                if (f02.s20 == "T" && (f02.programkod == 500 || f02.arfolyam > 0))
                {
                    atsz = f02.devertek ?? 0;
                    for (int darab2 = 0; darab2 <= darab; darab2++)
                    {
                        f01 = tl[darab2];
                        if ((f01.s20 == "K") && (f01.devertek != 0) && (atsz != 0))
                        {
                            if (f01.devertek >= atsz)
                            {
                                f01.devertek = f01.devertek - atsz;
                                atsz = 0;
                            }
                            if (f01.devertek < atsz)
                            {
                                atsz = atsz - (f01.devertek ?? 0);
                                f01.devertek = 0;
                            }
                        }
                    }
                    // a számlához nem kapcsolódó devizás nyereség
                    if (atsz > 0)
                    {
                        // Without devbanke the shortfall stays unconsumed and is logged with the
                        // row's s05.
                        if (devbanke == true)
                        {
                            for (int darab2 = darab + 1; darab2 < tl.Count(); darab2++)
                            {
                                f01 = tl[darab2];
                                if ((f01.s20 == "K") && (f01.devertek != 0) && (atsz != 0))
                                {
                                    if (f01.devertek >= atsz)
                                    {
                                        f01.devertek = f01.devertek - atsz;
                                        atsz = 0;
                                    }
                                    if (f01.devertek < atsz)
                                    {
                                        atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                        f01.devertek = 0;
                                    }
                                }
                            }
                        }
                        else err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma :" + f02.s05.ToString() + "\n";
                    }
                }

                // Prices an unpriced "T" row at the weighted average of the "K" rates it consumes.
                // Example: devertek 150 against earlier balances of 100 at 380 and 80 at 390 gives
                // 100*380 + 50*390 = 57500. The second balance drops to 30, and the rate is
                // 57500/150, passed to strproc.mker with 4, about 383.3333.
                if (f02.s20 == "T" && f02.programkod != 500 && f02.arfolyam == 0)
                {
                    atsz = f02.devertek ?? 0;
                    darabold = f02.devertek ?? 0;
                    atszerto = 0;
                    for (int darab2 = 0; darab2 <= darab; darab2++)
                    {
                        f01 = tl[darab2];
                        if ((f01.s20 == "K") && (f01.devertek != 0) && (atsz != 0))
                        {
                            if (f01.devertek >= atsz)
                            {
                                atszerto = atszerto + (atsz * (f01.arfolyam ?? 0));
                                f01.devertek = f01.devertek - atsz;
                                atsz = 0;
                            }
                            if (f01.devertek < atsz)
                            {
                                atszerto = atszerto + ((f01.devertek ?? 0) * (f01.arfolyam ?? 0));
                                atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                f01.devertek = 0;
                            }
                        }
                    }
                    // a számlához nem kapcsolódó devizás nyereség
                    if (atsz > 0)
                    {
                        if (devbanke == true)
                        {
                            arfolyam kulc = new arfolyam();
                            kulc.bankid = bankid;
                            kulc.devrovnev = devrovnev;
                            kulc.devdat = f02.s05 ?? DateTime.MinValue;
                            // When earlier "K" rows run short, the rest is priced at the rate
                            // GetAktualisArfolyam writes into kulc for bankid, devrovnev and the
                            // row's s05 date. DateTime.MinValue is used when the date is null.
                            GetAktualisArfolyam(_wkdc, bankid, devrovnev, f02.s05 ?? DateTime.MinValue, ref kulc);
                            decimal arerf = System.Convert.ToDecimal(kulc.devertk);
                            // A zero rate leaves the row unpriced, consumes no later rows and logs
                            // devrovnev with the date.
                            if (arerf == 0)
                                err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma : " + devrovnev + " nincs beállítva árfolyam :" + f02.s05.ToString() + "\n";
                            else
                            {
                                atszerto = atszerto + (atsz * arerf);
                                f02.arfolyam = strproc.mker(atszerto / darabold, 4);
                                f02.kell = true;
                                f02.programkod = 500;
                                for (int darab2 = darab + 1; darab2 < tl.Count(); darab2++)
                                {
                                    f01 = tl[darab2];
                                    if ((f01.s20 == "K") && (f01.devertek != 0) && (atsz != 0))
                                    {
                                        if (f01.devertek >= atsz)
                                        {
                                            f01.devertek = f01.devertek - atsz;
                                            atsz = 0;
                                        }
                                        if (f01.devertek < atsz)
                                        {
                                            atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                            f01.devertek = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma :" + f02.s05.ToString() + "\n";
                    }
                    else
                    {
                        // When the amount is fully covered, the guard skips the average for a zero
                        // amount, but programkod 500 and kell are still set, so the row counts as
                        // priced.
                        if (darabold != 0)
                            f02.arfolyam = strproc.mker(atszerto / darabold, 4);
                        f02.programkod = 500;
                        f02.kell = true;
                    }
                }
            }
        }
    }
}
