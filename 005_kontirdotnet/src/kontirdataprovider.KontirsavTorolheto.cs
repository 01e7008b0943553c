/*
 * Decides whether a kontirsav row may be modified or deleted. Each check returns false and sets
 * err to a message when it blocks, or true when an allowing rule decides. Both methods open their
 * own context and run their rules in a fixed order, so an earlier rule can settle the answer
 * before later ones are reached. Any case no rule settles goes to ModiTorolNyito, whose answer
 * becomes the final result.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KontirsavModosithato(kontirsavdisplay kadat, bool Tools, ref string err, bizonylatdisplay badat)
        {
            bool ok = true;
            using (kontirdataEntities kontirdb = new kontirdataEntities(ConnString))
            {
                int hiba = 0;
                // hiba counts the row itself and its dependent rows whose programkod is in the
                // list. A null programkod converts to 0, which is not in the list.
                if (strproc.Eleme_e(Convert.ToInt32(kadat.programkod), new int[] { 501, 502, 503, 504, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 700 })) hiba++;

                // Tools decides which table is searched for dependent rows: kontirsav when true,
                // kontirsavr when false.
                if (Tools)
                {
                    IQueryable<kontirsav> zaros = kontirdb.kontirsav.Where(e => e.sorazonosito == kadat.kulcs);
                    foreach (kontirsav zaro in zaros)
                    {
                        if (strproc.Eleme_e(Convert.ToInt32(zaro.programkod), new int[] { 501, 502, 503, 504, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 700 })) hiba++;
                    }
                }
                else
                {
                    IQueryable<kontirsavr> zaros = kontirdb.kontirsavr.Where(e => e.sorazonosito == kadat.kulcs);
                    foreach (kontirsavr zaro in zaros)
                    {
                        if (strproc.Eleme_e(Convert.ToInt32(zaro.programkod), new int[] { 501, 502, 503, 504, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 700 })) hiba++;
                    }
                }

                // One listed programkod anywhere blocks the change. When Tools is false, passing
                // this check is all that is needed and the method returns ok.
                if (hiba != 0)
                {
                    err = "Rögzített, vagy az elképzelthez hasonlóan alakuló bizonylat";
                    return false;
                }

                if (Tools)
                {
                    string toos_valutanem = string.Empty;
                    // When both s25 and s27 pass the "P" check, s27 wins because it is checked
                    // second.
                    if (strproc.Penztarvagybank_e(kadat.s25, "P", kadat.idoszak_azonosito)) toos_valutanem = kadat.s25;
                    if (strproc.Penztarvagybank_e(kadat.s27, "P", kadat.idoszak_azonosito)) toos_valutanem = kadat.s27;
                    if (!string.IsNullOrEmpty(toos_valutanem))
                    {

                        DateTime forint = ForintositasMaxDatuma(kontirdb,toos_valutanem, kadat.idoszak_azonosito);

                        // The block applies when the returned date is on or after s05. If it is
                        // day 10 and s05 is day 10 the change is blocked, while s05 on day 11
                        // passes.
                        if (forint >= kadat.s05)
                        {
                            err = "Lejárt forintosítási dátum";
                            return false;
                        }
                    }

                    int? konyvtip = kadat.konyvtip;
                    if (konyvtip == 1)
                    {
                        // For konyvtip 1, any penztartetel row for the same document blocks the
                        // change.
                        penztartetel toos_penztartetel = kontirdb.penztartetel.Where(e => e.bizonylatid == kadat.bizonylatid).FirstOrDefault();
                        if (toos_penztartetel != null)
                        {
                            err = "Kontírozott bizonylat";
                            return false;
                        }
                    }

                    konyvtip = kadat.konyvtip;
                    if (konyvtip == 2)
                    {
                        if (strproc.Penztarvagybank_e(kadat.s27, "B", kadat.idoszak_azonosito))
                        {
                            // badat is read only on this path, so it must be non-null whenever a
                            // konyvtip 2 row's s27 passes the "B" check.
                            if (badat.devrovnev != kadat.devrovnev)
                            {
                                err = "Devizanem módosítás";
                                return false;
                            }
                        }
                    }
                    // Once every earlier check has passed, ModiTorolNyito gives the final answer.
                    return ModiTorolNyito(kadat, ref err);
                }
            }
            return ok;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool KontirsavTorolheto(kontirsavdisplay kadat, bool Tools, ref string err)
        {
            using (kontirdataEntities kontirdb = new kontirdataEntities(ConnString))
            {
                int? konyvtip = kadat.konyvtip;
                if (konyvtip == 1)
                {
                    penztartetel toostorlendo = kontirdb.penztartetel.Where(e => e.bizonylatid == kadat.bizonylatid).FirstOrDefault();
                    if (toostorlendo != null)
                    {
                        err = "Kontírozott bizonylat";
                        return false;
                    }
                }
                string kadat_toos_valutanem = string.Empty;
                if (strproc.Penztarvagybank_e(kadat.s25, "P", kadat.idoszak_azonosito)) kadat_toos_valutanem = kadat.s25;
                if (strproc.Penztarvagybank_e(kadat.s27, "P", kadat.idoszak_azonosito)) kadat_toos_valutanem = kadat.s27;
                if (!string.IsNullOrEmpty(kadat_toos_valutanem))
                {

                    DateTime forinttol =  ForintositasMaxDatuma(kontirdb, kadat_toos_valutanem, kadat.idoszak_azonosito);

                    if (forinttol >= kadat.s05)
                    {
                        err = "Lejárt forintosítási dátum";
                        return false;
                    }
                }

                // programkod must be non-null from here on, because .Value is read on it. Each
                // allowing return below skips ModiTorolNyito and clears err.
                konyvtip = kadat.programkod;
                if (strproc.Eleme_e(konyvtip.Value, new int[] { 503 }))
                {
                    err = "";
                    return true;
                }

                // Deletion is also allowed when any dependent row pointing at this one has
                // programkod 503. The 504 checks below follow the same pattern.
                kontirsav vevokontir = kontirdb.kontirsav.Where(e => e.sorazonosito == kadat.kulcs && e.programkod == 503).FirstOrDefault();
                if (vevokontir != null)
                {
                    err = "";
                    return true;
                }

                konyvtip = kadat.programkod;
                if (strproc.Eleme_e(konyvtip.Value, new int[] { 504 }))
                {
                    err = "";
                    return true;
                }

                kontirsav szallitokontir = kontirdb.kontirsav.Where(e => e.sorazonosito == kadat.kulcs && e.programkod == 504).FirstOrDefault();
                if (szallitokontir != null)
                {
                    err = "";
                    return true;
                }

                konyvtip = kadat.programkod;
                if (konyvtip == 600)
                {
                    string[] ecsmozgasok = { EcsekMe.NyitoMozgastipus, EcsekMe.MozgaseszkozNovekedes, EcsekMe.ReszKiegyenlites, EcsekMe.VegsoElszamolas };
                    // A programkod 600 row may be deleted only if no row with the same s90, one of
                    // the four EcsekMe movement types and a strictly later s05 exists. A row on
                    // the same day does not block.
                    kontirsav Kontirsavozgout = kontirdb.kontirsav.Where(e => e.s90 == kadat.s90 && ecsmozgasok.Contains(e.s95) && e.s05 > kadat.s05).FirstOrDefault();
                    if (Kontirsavozgout != null)
                    {
                        err = "Csak az utolsó mozgás törölhető";
                        return false;
                    }
                }
                konyvtip = kadat.programkod;
                // Programkod 602–610 is allowed outright. Every other code falls through to
                // ModiTorolNyito.
                if (strproc.Eleme_e(konyvtip.Value, new int[] { 602, 603, 604, 605, 606, 607, 608, 609, 610 }))
                {
                    err = "";
                    return true;
                }
                return ModiTorolNyito(kadat, ref err);
            }
        }
    }
}
