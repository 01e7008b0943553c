/*
 * Stores and queries accounting documents (bizonylat) and tax decision rows (apeh_ias) through an
 * Entity Framework context. Some methods work on a context the caller passes in and save on it.
 * Others open their own context from ConnString and dispose of it when done. An insert through
 * BizonylatUjModi saves twice: first to get the row's key, then to write a unique identifier built
 * from that key. The second Vanilyenbizonylat overload looks for a duplicate by partner and
 * document number and inserts through BizonylatUjModi only when it finds none.
 */
namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Data.Entity.Infrastructure;
    using System.Runtime.CompilerServices;

    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool VamhatarozatrInsertModi(kontirdataEntities _wkdc, apeh_ias adat)
        {
            // Rows are matched on kulcs. If several rows share the key, each gets the same values.
            // If none match, the passed object itself is added, so the caller's instance becomes
            // tracked by the context.
            var usadtok = from x in _wkdc.apeh_ias where x.kulcs == adat.kulcs select x;
            if (usadtok.Count() > 0)
            {
                foreach (apeh_ias x in usadtok)
                {
                    x.bef_bizszam = adat.bef_bizszam;
                    x.fizetendo_ado = adat.fizetendo_ado;
                    x.fizetett_ado = adat.fizetett_ado;
                    x.hatarozat_datum = adat.hatarozat_datum;
                    x.hatarozat_szam = adat.hatarozat_szam;
                    x.megfiz_dat = adat.megfiz_dat;
                }
            }
            else
            {
                _wkdc.apeh_ias.Add(adat);
            }
            // SaveChanges also commits any other changes pending in the caller's context. The
            // method returns true whenever it gets this far; exceptions propagate to the caller.
            _wkdc.SaveChanges();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<apeh_ias> GetAllVamhatarozatBevallashoz(kontirdataEntities _wkdc, DateTime datumtol, DateTime datumig)
        {
            // Both bounds are inclusive, so a decision dated exactly datumig is returned.
            var lekers = from x in _wkdc.apeh_ias where x.hatarozat_datum >= datumtol && x.hatarozat_datum <= datumig select x;
            return lekers.OrderBy(x => x.hatarozat_datum).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<bizonylatdisplay> GetAllBizonylatKivalasztashoz(int partnerid, string bszam, int bizonylatid)
        {
            List<bizonylatdisplay> result = new List<bizonylatdisplay>();
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // The number match ignores case because both sides are upper-cased in the query.
                // Excluding bizonylatid keeps the document being edited out of its own duplicate
                // list.
                var lekers = from x in _wkdc.bizonylat where x.partnerid == partnerid && x.bizonylat_szama.ToUpper() == bszam.ToUpper() && x.bizonylatid != bizonylatid select x;
                foreach (bizonylat bi in lekers)
                {
                    bizonylatdisplay elem = new bizonylatdisplay();

                    elem.bizonylatid = bi.bizonylatid;
                    elem.kruserid = bi.kruserid;
                    elem.bizonylat_egyedi_azonosito = bi.bizonylat_egyedi_azonosito;
                    elem.bizonylat_szama = bi.bizonylat_szama;
                    elem.bizonylat_datuma = bi.bizonylat_datuma;
                    elem.teljesites_datuma = bi.teljesites_datuma;
                    elem.esedekesseg_kelte = bi.esedekesseg_kelte;
                    elem.bizonylat_netto = bi.bizonylat_netto;
                    elem.bizonylat_brutto = bi.bizonylat_brutto;
                    // These casts unwrap nullable columns, and a null value throws here rather
                    // than becoming zero.
                    elem.partnerid = ((int)(bi.partnerid));
                    elem.devrovnev = bi.devrovnev;
                    elem.deviza_netto = bi.deviza_netto;
                    elem.deviza_brutto = bi.deviza_brutto;
                    elem.vege_k = ((short)(bi.vege_k));
                    elem.vege_p = ((short)(bi.vege_p));
                    elem.vege_e = ((short)(bi.vege_e));
                    elem.rogzdat = bi.rogzdat;
                    elem.biztip = ((short)(bi.biztip));
                    elem.sorszam = bi.sorszam;

                    // When the document's currency equals prgvar.Osdevizanem, the base amounts are
                    // shown; otherwise the foreign-currency amounts are. For example, a document
                    // in another currency with deviza_netto 100 and bizonylat_netto 39000 gets
                    // netto 100. A null amount becomes 0 through Convert.ToDecimal(object).
                    elem.netto = bi.devrovnev == prgvar.Osdevizanem ? Convert.ToDecimal(bi.bizonylat_netto) : Convert.ToDecimal(bi.deviza_netto);
                    elem.brutto = bi.devrovnev == prgvar.Osdevizanem ? Convert.ToDecimal(bi.bizonylat_brutto) : Convert.ToDecimal(bi.deviza_brutto);

                    result.Add(elem);
                }
            }


            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean BizonylatUjModi(kontirdataEntities wkdcx, bizonylat a, short uj)
        {
            bizonylat z = new bizonylat();
            // An empty identifier gets a placeholder so the row has a value. On insert it is
            // overwritten after the first save.
            if (String.IsNullOrEmpty(a.bizonylat_egyedi_azonosito)) a.bizonylat_egyedi_azonosito = "régi";
            // DateTime.MinValue is treated as "no date" and stored as null. The fields are
            // normalised on a itself, so the caller sees the change.
            a.teljesites_datuma = ((a.teljesites_datuma == DateTime.MinValue ? null : a.teljesites_datuma));
            a.esedekesseg_kelte = ((a.esedekesseg_kelte == DateTime.MinValue ? null : a.esedekesseg_kelte));
            // uj 0 inserts a new row and uj 1 updates by key. Any other value only saves whatever
            // is already pending in the context.
            if (uj == 0)
            {
                z.rogzdat = DateTime.Now;
                z.bizonylat_egyedi_azonosito = a.bizonylat_egyedi_azonosito;
                z.bizonylat_szama = a.bizonylat_szama;
                z.bizonylat_datuma = a.bizonylat_datuma;
                z.teljesites_datuma = a.teljesites_datuma;
                z.esedekesseg_kelte = a.esedekesseg_kelte;
                z.bizonylat_netto = a.bizonylat_netto.GetValueOrDefault();
                z.bizonylat_brutto = a.bizonylat_brutto.GetValueOrDefault();
                z.partnerid = a.partnerid.GetValueOrDefault();
                z.devrovnev = a.devrovnev;
                z.deviza_netto = a.deviza_netto.GetValueOrDefault();
                z.deviza_brutto = a.deviza_brutto.GetValueOrDefault();
                z.vege_k = a.vege_k.GetValueOrDefault();
                z.vege_p = a.vege_p.GetValueOrDefault();
                z.vege_e = a.vege_e.GetValueOrDefault();
                // The recording user is always the current user, not the value carried in a.
                z.kruserid = prgvar.Aktuseradat.kruserid;
                z.biztip = a.biztip.GetValueOrDefault();
                z.sorszam = (string.IsNullOrEmpty(a.sorszam) ? null : a.sorszam);
                wkdcx.bizonylat.Add(z);

            }
            if (uj == 1)
            {
                var modositas = from x in wkdcx.bizonylat where x.bizonylatid == a.bizonylatid select x;
                foreach (bizonylat bi in modositas)
                {
                    bi.bizonylat_szama = a.bizonylat_szama;
                    bi.bizonylat_datuma = a.bizonylat_datuma;
                    bi.teljesites_datuma = a.teljesites_datuma;
                    bi.esedekesseg_kelte = a.esedekesseg_kelte;
                    bi.bizonylat_netto = a.bizonylat_netto.GetValueOrDefault();
                    bi.bizonylat_brutto = a.bizonylat_brutto.GetValueOrDefault();
                    bi.partnerid = a.partnerid.GetValueOrDefault();
                    bi.devrovnev = a.devrovnev;
                    bi.deviza_netto = a.deviza_netto.GetValueOrDefault();
                    bi.deviza_brutto = a.deviza_brutto.GetValueOrDefault();
                    bi.vege_k = a.vege_k.GetValueOrDefault();
                    bi.vege_p = a.vege_p.GetValueOrDefault();
                    bi.vege_e = a.vege_e.GetValueOrDefault();
                    bi.kruserid = prgvar.Aktuseradat.kruserid;
                    bi.biztip = a.biztip.GetValueOrDefault();
                    bi.sorszam = string.IsNullOrEmpty(a.sorszam) ? null : a.sorszam;
                }
            }
            // A single save covers both the insert and the update path.
            wkdcx.SaveChanges();

            if (uj == 0)
            {
                // After the save, the key is read back from z and the row is fetched again. For
                // example, key 57 yields the identifier "azon_57", and both the key and the
                // identifier are copied into a so the caller holds them.
                a.bizonylatid = z.bizonylatid;
                var modositas = from x in wkdcx.bizonylat where x.bizonylatid == a.bizonylatid select x;
                foreach (bizonylat bi in modositas)
                {
                    bi.bizonylat_egyedi_azonosito = "azon_" + bi.bizonylatid.ToString();
                    a.bizonylatid = bi.bizonylatid;
                    a.bizonylat_egyedi_azonosito = bi.bizonylat_egyedi_azonosito;
                }
                // The second save persists the identifier built from the key.
                wkdcx.SaveChanges();
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Vanilyenbizonylat(int partnerid, string bszam, int bizonylatid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Uses the same case-insensitive duplicate condition as
                // GetAllBizonylatKivalasztashoz, but only counts the matches.
                var lekers = _wkdc.bizonylat.Where(x => x.partnerid == partnerid && x.bizonylat_szama.ToUpper() == bszam.ToUpper() && x.bizonylatid != bizonylatid).Count();
                return lekers > 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Vanilyenbizonylat(kontirdataEntities _wkdc, int partnerid, string bszam, bizonylat fobiz)
        {
            
            try
            {
                // Each matching row overwrites fobiz.bizonylatid, so after the loop it holds the
                // key of the last match. A non-zero key therefore means an existing document was
                // found.
                var lekers = from x in _wkdc.bizonylat where x.partnerid == partnerid && x.bizonylat_szama.ToUpper() == bszam.ToUpper() && x.bizonylatid!=fobiz.bizonylatid select x;
                foreach (bizonylat bi in lekers)
                {
                    fobiz.bizonylatid = bi.bizonylatid;
                }
                // The key is still zero only when nothing matched and fobiz had no key to begin
                // with. A fobiz that already had a key and no match returns true without saving.
                if (fobiz.bizonylatid == 0)
                {
                    return BizonylatUjModi(_wkdc, fobiz, 0);

                }
                return true;
            }
            catch
            {
                // Any exception, including one from the insert's saves, becomes false. Objects
                // already added to the context stay pending there.
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Vanhozzakonyveles(int bizonylatid, Boolean tools)
        {

            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // With tools false, rows in kontirsav and kontirsavn both count. With tools true,
                // only kontirsavr is checked.
                if (!tools)
                {
                    int kontirsavdb = _wkdc.kontirsav.Where(x => x.bizonylatid == bizonylatid).Count();
                    int kontirsavndb = _wkdc.kontirsavn.Where(x => x.bizonylatid == bizonylatid).Count();
                    return ((kontirsavdb + kontirsavndb) > 0);
                }
                else
                {
                    int kontirsavrdb = _wkdc.kontirsavr.Where(x => x.bizonylatid == bizonylatid).Count();
                    return (kontirsavrdb) > 0;
                }
            }
        }
    }
}
