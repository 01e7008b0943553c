/*
 * Adds, updates and deletes document categories, categories, VAT types and VAT rates, and provides
 * the read queries that list them. Each write method takes a newormodi code (0 add, 1 modify, 2
 * delete), applies the change to an Entity Framework context and calls SaveChanges once. Any
 * exception is reported as -1. DokKatMuv and KatMuv work on a context supplied by the caller. The
 * VAT methods and the reads use the wkdc context, except GetAllAfatipErvenyes, which opens and
 * disposes its own.
 */
namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns 0 on success and -1 on any exception. Code 1 changes nothing here but still
        /// calls SaveChanges, which saves any other pending change in the supplied context.
        /// </summary>
        public int DokKatMuv(kontirdataEntities _wkdc, dockat adat, short newormodi)
        {
            try
            {
                short ret = 0;
                if (newormodi == 0)
                {
                    _wkdc.dockat.Add(adat);
                }
                if (newormodi == 2)
                {
                    // Removes every link with this kategoriaid and dokid pair, so duplicate links
                    // are removed together.
                    var dokkatok = from a in _wkdc.dockat
                                   where a.kategoriaid == adat.kategoriaid && a.dokid == adat.dokid
                                   select a;
                    foreach (var da in dokkatok)
                    {
                        _wkdc.dockat.Remove(da);
                    }
                }
                _wkdc.SaveChanges();
                return ret;
            } catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns the category id after an add or a rename, 0 after a delete, -2 when the delete
        /// is refused, and -1 on an exception.
        /// </summary>
        public int KatMuv(kontirdataEntities _wkdc, kategoria adat, short newormodi)
        {
            try
            {
                int ret = 0;
                if (newormodi == 0)
                {
                    _wkdc.kategoria.Add(adat);
                }
                if (newormodi == 1)
                {
                    // The rename goes through a query by id, so adat itself does not need to be
                    // tracked by the context.
                    var kat = from a in _wkdc.kategoria
                              where a.kategoriaid == adat.kategoriaid
                              select a;
                    foreach(var kate in kat)
                    {
                        kate.kategorianev = adat.kategorianev;
                    }
                }
                if (newormodi == 2)
                {
                    // A category is deleted only if no dockat row references it and no category
                    // has it as kategoria_szulo; Take(1).Count() only tests whether such a row
                    // exists.
                    var child = from d in _wkdc.dockat where d.kategoriaid == adat.kategoriaid select d;
                    var child2 = from d in _wkdc.kategoria where d.kategoria_szulo == adat.kategoriaid select d;
                    if (child.Take(1).Count() == 0 && child2.Take(1).Count() == 0 )
                    {
                        var kat = from a in _wkdc.kategoria
                                  where a.kategoriaid == adat.kategoriaid
                                  select a;
                        foreach (var kate in kat)
                        {
                            _wkdc.kategoria.Remove(kate);
                        }
                    }
                    else
                    {
                        // When the delete is refused nothing is removed, but the SaveChanges below
                        // still runs for any other pending change.
                        ret = -2;
                    }
                }
                _wkdc.SaveChanges();
                if (newormodi < 2)
                    ret = adat.kategoriaid;
                return ret;
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// Returns the direct children of owner, sorted by name; the default 0 returns the rows
        /// whose kategoria_szulo is 0.
        /// </summary>
        public List<kategoria> KategoriakRead(int owner = 0)
        {
            var kategoriak = (from kat in wkdc.kategoria 
                              where kat.kategoria_szulo == owner
                              orderby kat.kategorianev
                              select kat).ToList();
            return kategoriak;
        }

        public List<afatipusok> GetAllAfatipus() {
            List<afatipusok> AI = new List<afatipusok>();
            AI = (from afatip in wkdc.afatipusok orderby afatip.afatipusid select afatip).ToList();
            return AI;
        }
        public int AfatipusokMuv(afatipusok adat, short newormodi)
        {
            try
            {
                if (newormodi == 0)
                {
                    // A new VAT type always starts with hasznalt set to 0, whatever the caller
                    // supplied.
                    adat.hasznalt = 0;
                    wkdc.afatipusok.Add(adat);
                }
                if (newormodi == 1)
                {
                    var adatok = from afatip in wkdc.afatipusok
                                 where afatip.afatipusid == adat.afatipusid
                                 select afatip;
                    foreach (afatipusok afatip in adatok)
                    {
                        afatip.afatipus_nev = adat.afatipus_nev;
                    }
                }
                if (newormodi == 2)
                {
                    var adatok = from afatip in wkdc.afatipusok
                                 where afatip.afatipusid == adat.afatipusid
                                 select afatip;
                    foreach (afatipusok afatip in adatok)
                    {
                        wkdc.afatipusok.Remove(afatip);
                    }
                }
                wkdc.SaveChanges();
                // Returns the caller's afatipusid for all three codes, and -1 only on an
                // exception.
                return adat.afatipusid;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// All rates of one VAT type, with the latest validity start first.
        /// </summary>
        public List<afatip> GetAllAfatipusAfaja(int afatipusid)
        {
            List<afatip> AI = new List<afatip>();
            AI = (from afatip in wkdc.afatip
                  where afatip.afatipusid == afatipusid
                  orderby afatip.ervkezd descending
                  select afatip).ToList();
            return AI;
        }
        /// <summary>
        /// Every rate whose validity started on or before ma, highest rate first; a type can appear
        /// with both its current rate and its older rates.
        /// </summary>
        public List<afatip> GetAllAfatip(DateTime ma)
        {
            List<afatip> AI = new List<afatip>();
            AI = (from afatip in wkdc.afatip
                  where afatip.ervkezd <= ma
                  orderby afatip.afa descending
                  select afatip).ToList();
            return AI;
        }
        /// <summary>
        /// Picks at most one rate per VAT type as of ma, then sorts the result by rate, highest
        /// first.
        /// </summary>
        public List<afatip> GetAllAfatipErvenyes(DateTime ma)
        {
            List<afatip> res = new List<afatip>();
            // This local context hides the wkdc field, so both lookups in the loop read through
            // it, and it is disposed when the loop ends.
            using (var wkdc = new kontirdataEntities(ConnString)) {
                foreach (var item in wkdc.afatipusok)
                {
                    // An id of 0 means the type has no rate for ma, and the type is skipped.
                    int id = ervenyes_afakulcs_afatipidje(wkdc, item.afatipusid, ma);
                    if (id != 0) res.Add(wkdc.afatip.FirstOrDefault(i => i.afatipid == id));
                }   
            }



            res = res.OrderByDescending(afatip => afatip.afa).ToList();
            return res;
        }

        public List<afatip> GetAllAfakulcs()
        {
            List<afatip> AI = new List<afatip>();
            AI = (from afatip in wkdc.afatip orderby afatip.afa select afatip).ToList();
            return AI;
        }

        /// <summary>
        /// Code 1 copies all five editable fields onto the stored row. Returns the caller's
        /// afatipid, or -1 on an exception.
        /// </summary>
        public int AfaMuv(afatip adat, short newormodi)
        {
            try
            {
                if (newormodi == 0)
                {
                    wkdc.afatip.Add(adat);
                }
                if (newormodi == 1)
                {
                    var adatok = from afatip in wkdc.afatip
                                 where afatip.afatipid == adat.afatipid
                                 select afatip;
                    foreach (afatip afatip in adatok)
                    {
                        afatip.afa = adat.afa;
                        afatip.afabiznev = adat.afabiznev;
                        afatip.afatetnev = adat.afatetnev;
                        afatip.afatipusid = adat.afatipusid;
                        afatip.ervkezd = adat.ervkezd;
                    }
                }
                if (newormodi == 2)
                {
                    var adatok = from afatip in wkdc.afatip
                                 where afatip.afatipid == adat.afatipid
                                 select afatip;
                    foreach (afatip afatip in adatok)
                    {
                        wkdc.afatip.Remove(afatip);
                    }
                }
                wkdc.SaveChanges();
                return adat.afatipid;
            }
            catch
            {
                return -1;
            }
        }
    }
}
