/*
 * Reads the kontír period and FAFA data. Hibakeres runs the same row and split checks as posting
 * on every row of the current period and returns only the failing rows, with their messages.
 * GetAllVtsz and GetAllfafareszletezo list tariff codes and a row's FAFA items. Each public
 * parameterless entry opens and disposes its own context; the overload taking a context lets a
 * caller reuse one that is already open.
 */
using KifejezesKiertekeloLib;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // Archív hibakeresés: az aktuális időszak végleges sorai, amelyek a könyvelés sorellenőrzésén (EgySorCheck, és felbontásonként
        // EgySorFelbontasaCheck, mint az Osszescheck) nem mennek át; a hibaüzenet az s45-be kerül (a hibakeresés rács "Hiba" oszlopa)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kontirsavdisplay> Hibakeres()
        {
            int iid = prgvar.Aktidoszak_id;
            List<kontirsavdisplay> kd = new List<kontirsavdisplay>();
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                // The failing rows come back in this order: book type, account, document, then
                // key.
                var sorok = kontext.kontirsav.Where(x => x.idoszak_azonosito == iid).OrderBy(x => x.konyvtip).ThenBy(x => x.fiokkod).ThenBy(x => x.bizonylatid).ThenBy(x => x.kulcs).ToList();
                foreach (kontirsavdisplay kds in Kontirsavdisplaylista(kontext, sorok, true, true))
                {
                    string err = string.Empty;
                    // The matching document, or null when there is none, is queried separately for
                    // each row.
                    bool jo = EgySorCheck(kds, ref err, kontext.bizonylat.FirstOrDefault(x => x.bizonylatid == kds.bizonylatid));
                    // Every split is checked even after the row has already failed, so all
                    // messages are gathered into err.
                    foreach (felbontasdisplay felb in GetAllFelbontas(kontext, kds.kulcs, true, 0))
                    {
                        string felbsor = string.Empty;
                        if (!EgySorFelbontasaCheck(kds, felb, ref felbsor, true))
                        {
                            jo = false;
                            err += felbsor;
                        }
                    }
                    if (!jo)
                    {
                        kds.s45 = err.Trim();
                        kds.konyvtipdispl = strproc.KonyvtipToString(kds.konyvtip.GetValueOrDefault());
                        kd.Add(kds);
                    }
                }
            }
            return kd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public List<fafavamtarifa> GetAllVtsz()
        {
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                // ToList runs the query before the context is disposed at the end of the using
                // block.
                return kontext.fafavamtarifa.OrderBy(x => x.vtsz).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<fafatetelekdisplay> GetAllfafareszletezo(int kulcs, bool archiv)
        {
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                return GetAllfafareszletezo(kontext, kulcs, archiv);
            }
        }

        // a kontírsor (kulcs) FAFA tételei: archiv (a tools mód) a végleges fafaadatok, különben a rögzítés alatti fafaadatokr
        public List<fafatetelekdisplay> GetAllfafareszletezo(kontirdataEntities kontext, int kulcs, bool archiv)
        {
            // Both tables are projected to the same anonymous shape, so one mapping below serves
            // both sources.
            var tetelek = archiv
                ? kontext.fafaadatok.Where(x => x.kulcs == kulcs).Select(x => new { x.fafaadatokid, x.kulcs, x.vtsz, x.mennyiseg, x.osszeg }).ToList()
                : kontext.fafaadatokr.Where(x => x.kulcs == kulcs).Select(x => new { x.fafaadatokid, x.kulcs, x.vtsz, x.mennyiseg, x.osszeg }).ToList();
            // vtsznev is looked up by one query per item and stays null when the tariff table has
            // no matching code. The outer ToList runs while kontext is still open.
            return tetelek.Select(x => new fafatetelekdisplay
            {
                fafaadatokid = x.fafaadatokid,
                kulcs = x.kulcs,
                vtsz = x.vtsz,
                mennyiseg = x.mennyiseg,
                osszeg = x.osszeg,
                vtsznev = kontext.fafavamtarifa.Where(v => v.vtsz == x.vtsz).Select(v => v.cikknev).FirstOrDefault()
            }).ToList();
        }
    }
}
