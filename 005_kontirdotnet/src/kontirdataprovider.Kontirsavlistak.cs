/*
 * Reads and writes ledger posting rows in kontirdataEntities. Provisional rows live in kontirsavr,
 * with felbontasr splits and fafaadatokr items; final rows live in kontirsav, felbontas_kont and
 * fafaadatok. Rows are filtered by book type, branch, period and an optional account number, then
 * turned into display objects by copying properties by name and running per-row partner and lookup
 * queries. Write methods either use the caller's context and leave saving to it, or open their own
 * context with an open connection and one transaction, so several SaveChanges calls commit or roll
 * back together. The remaining members build the document tree from the shared wkdc context and
 * the DokDirCeg folder, write journal rows to PDF and CSV, and support XML and online invoice
 * import with partner matching and cancellable progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace kontirdotnet
{
    // A kontirdataprovider tagjai, amelyeket a darabok és az ablakok hívnak, de egyik darab sem tartalmazott.
    public partial class kontirdataprovider
    {
        // KatMuv művelet kódjai (0 új, 1 módosítás, 2 törlés)
        public static class UjModiDel
        {
            /// <summary>
            /// These values match the newormodi codes tested in felbontasUjModi: 0 creates a row, 2
            /// deletes it, and any other value updates it.
            /// </summary>
            public const short Uj = 0;
            public const short Modi = 1;
            public const short Del = 2;
        }

        // a dokumentumfa (dokTreeAdat.tipus) csomópontjainak fajtái
        public static class rendszer
        {
            /// <summary>
            /// The tree builders below set tipus to Dokumentum for file leaves and to Partner for
            /// partner nodes; the other values are not assigned in this part of the class.
            /// </summary>
            public const int Csoport = 0;
            public const int Kategoria = 1;
            public const int Ev = 2;
            public const int Dokumentum = 3;
            public const int Partner = 4;
        }

        // kontirsav vagy kontirsavr sor -> kontirsavdisplay (a közös mezők név szerint)
        private static kontirsavdisplay Kontirsav2display(object k, string pnev, short srsz)
        {
            // Loops over kontirsav's properties and reads a property of the same name from k, so k
            // can be a kontirsav or a kontirsavr row. Properties that k lacks, or that cannot be
            // written, are skipped.
            kontirsavdisplay d = new kontirsavdisplay();
            foreach (var p in typeof(kontirsav).GetProperties())
            {
                var f = k.GetType().GetProperty(p.Name);
                // The PropertyInfo comes from kontirsav but is applied to the display object d, so
                // d has to accept kontirsav's properties.
                if (f != null && p.CanWrite) p.SetValue(d, f.GetValue(k));
            }
            d.pnev = pnev;
            d.srsz = srsz;
            // Forint rows (devrovnev "HUF" or empty) show the forint net s65; other currencies
            // show devnetto; a null becomes 0. Example: devrovnev "EUR", devnetto 100, s65 39000
            // gives netto 100.
            d.netto = d.devrovnev == "HUF" || string.IsNullOrEmpty(d.devrovnev) ? d.s65 ?? 0 : d.devnetto ?? 0;
            // Same currency rule for the gross amount: s60 for forint rows, devertek otherwise.
            d.brutto = d.devrovnev == "HUF" || string.IsNullOrEmpty(d.devrovnev) ? d.s60 ?? 0 : d.devertek ?? 0;
            return d;
        }

        /// <summary>
        /// Builds the display list for an already loaded row list, keeping the caller's order, and
        /// runs one partner query per row. When fvankell is set, it also runs one split-count query
        /// per row.
        /// </summary>
        private List<kontirsavdisplay> Kontirsavdisplaylista(kontirdataEntities _wkdc, IEnumerable<object> sorok, bool fvankell, bool tools)
        {
            List<kontirsavdisplay> lista = new List<kontirsavdisplay>();
            // Running sequence number: the first row gets 1, the next 2, and so on, in the order
            // of sorso.
            short srsz = 1;
            foreach (object k in sorok)
            {
                // partnerid is read by reflection, so every element of sorok must expose a
                // partnerid property of type int?; a null id means no partner lookup and an empty
                // name.
                int? pid = (int?)k.GetType().GetProperty("partnerid").GetValue(k);
                partner p = pid == null ? null : _wkdc.partner.FirstOrDefault(x => x.partnerid == pid);
                // The partner name is nev1 and nev2 joined by a space and trimmed, so a missing
                // nev2 leaves no trailing space.
                kontirsavdisplay d = Kontirsav2display(k, p == null ? string.Empty : string.Concat(p.nev1, " ", p.nev2).Trim(), srsz++);
                if (p != null) d.euadoszam = p.euadoszam;
                if (fvankell)
                {
                    // In tools mode, splits are counted in felbontas_kont by key. Otherwise only
                    // felbontasr rows with kulcstype 0 are counted, which is the same kind that
                    // veglegesitfiok carries over to the final table.
                    d.fc = tools ? _wkdc.felbontas_kont.Count(x => x.kulcs == d.kulcs) : _wkdc.felbontasr.Count(x => x.kulcstype == 0 && x.kulcs == d.kulcs);
                    // fvan is "*" when the row has at least one split and empty otherwise; fc
                    // keeps the exact count.
                    d.fvan = d.fc > 0 ? "*" : string.Empty;
                }
                lista.Add(d);
            }
            return lista;
        }

        // a rögzítés alatti (kontirsavr) sorai egy bizonylatnak a könyvben (konyvtip, fiók, pénztár/bank főkönyvi szám, időszak)
        public List<kontirsavdisplay> GetAllKontirsavrbizonylathoz(int bizonylatid, short konyvtip, short fiok, string fsz, int iid, bool fvankell)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // An empty or null fsz turns off the account filter. Otherwise a row matches when
                // fsz is in either s25 or s27. Results are sorted by kulcs, so rows keep their
                // insertion order by key.
                var sorok = _wkdc.kontirsavr.Where(x => x.bizonylatid == bizonylatid && x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                    && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).OrderBy(x => x.kulcs).ToList();
                return Kontirsavdisplaylista(_wkdc, sorok, fvankell, false);
            }
        }

        // ugyanez a végleges (kontirsav) sorokra, a tools módhoz
        public List<kontirsavdisplay> GetAllKontirsavbizonylathoz(int bizonylatid, short konyvtip, short fiok, string fsz, int iid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                var sorok = _wkdc.kontirsav.Where(x => x.bizonylatid == bizonylatid && x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                    && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).OrderBy(x => x.kulcs).ToList();
                // Final rows always get a split count, taken from felbontas_kont because tools is
                // passed as true.
                return Kontirsavdisplaylista(_wkdc, sorok, true, true);
            }
        }

        // a könyv összes rögzítés alatti sora
        public List<kontirsavdisplay> GetAllKontirsavr(short konyvtip, short fiok, string fsz, int iid, bool fvankell)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Sorted by document and then by key, so the rows of one document stay together.
                var sorok = _wkdc.kontirsavr.Where(x => x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                    && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).OrderBy(x => x.bizonylatid).ThenBy(x => x.kulcs).ToList();
                return Kontirsavdisplaylista(_wkdc, sorok, fvankell, false);
            }
        }

        /// <summary>
        /// Loads every document whose id is in the list, using a single Contains query. It sorts
        /// them by document date and then id, and copies each into a display object. Ids with no
        /// document row are left out.
        /// </summary>
        private List<bizonylatdisplay> Bizonylatdisplaylista(kontirdataEntities _wkdc, List<int> bizonylatidk)
        {
            List<bizonylatdisplay> lista = new List<bizonylatdisplay>();
            foreach (bizonylat b in _wkdc.bizonylat.Where(x => bizonylatidk.Contains(x.bizonylatid)).OrderBy(x => x.bizonylat_datuma).ThenBy(x => x.bizonylatid).ToList())
            {
                bizonylatdisplay d = new bizonylatdisplay();
                // Every writable bizonylat property is copied by name into the display object, so
                // new columns are copied without extra code.
                foreach (var p in typeof(bizonylat).GetProperties())
                    if (p.CanWrite) p.SetValue(d, p.GetValue(b));
                partner pa = b.partnerid == null ? null : _wkdc.partner.FirstOrDefault(x => x.partnerid == b.partnerid);
                d.pnev = pa == null ? string.Empty : string.Concat(pa.nev1, " ", pa.nev2).Trim();
                // Same forint-or-currency rule as for posting rows: forint documents use
                // bizonylat_netto and bizonylat_brutto, others use deviza_netto and deviza_brutto,
                // and null becomes 0.
                d.netto = (b.devrovnev == "HUF" || string.IsNullOrEmpty(b.devrovnev) ? b.bizonylat_netto : b.deviza_netto) ?? 0;
                d.brutto = (b.devrovnev == "HUF" || string.IsNullOrEmpty(b.devrovnev) ? b.bizonylat_brutto : b.deviza_brutto) ?? 0;
                // vannav is true when at least one navonlineszla row points to this document; this
                // is one extra query per document.
                d.vannav = _wkdc.navonlineszla.Any(x => x.bizonylatid == b.bizonylatid);
                lista.Add(d);
            }
            return lista;
        }

        // a könyv rögzítés alatti bizonylatai
        public List<bizonylatdisplay> GetAllBizonylatRogziteshez(short konyvtip, short fiok, string fsz, int iid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Collects distinct document ids from the provisional rows with the same book,
                // branch, period and account filter as GetAllKontirsavr, so this list and that row
                // list cover the same documents.
                List<int> idk = _wkdc.kontirsavr.Where(x => x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                    && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).Select(x => x.bizonylatid).Distinct().ToList();
                return Bizonylatdisplaylista(_wkdc, idk);
            }
        }

        // a könyv végleges bizonylatai (tools mód)
        public List<bizonylatdisplay> GetAllBizonylatToolshoz(short konyvtip, short fiok, string fsz, int iid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Same as above, but over the final kontirsav rows.
                List<int> idk = _wkdc.kontirsav.Where(x => x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                    && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).Select(x => x.bizonylatid).Distinct().ToList();
                return Bizonylatdisplaylista(_wkdc, idk);
            }
        }

        // egy kontírsor felbontásai: tools a végleges felbontas_kont, különben a rögzítés alatti felbontasr (kulcstype szerint)
        public List<felbontasdisplay> GetAllFelbontas(int kulcs, bool tools, int kulcstype)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Opens and disposes its own context; the overload below uses the caller's context
                // and leaves it open.
                return GetAllFelbontas(_wkdc, kulcs, tools, kulcstype);
            }
        }

        public List<felbontasdisplay> GetAllFelbontas(kontirdataEntities _wkdc, int kulcs, bool tools, int kulcstype)
        {
            // Both branches project into anonymous types with the same property names and order,
            // so the conditional has one result type. In tools mode kulcstype is ignored, because
            // felbontas_kont is filtered by key only.
            var sorok = tools
                ? _wkdc.felbontas_kont.Where(x => x.kulcs == kulcs).Select(x => new { x.f_id, x.kulcs, x.kh_kod, x.kv_kod, x.m01, x.f_szazalek, x.f_ertek, x.f_ertekvaluta }).ToList()
                : _wkdc.felbontasr.Where(x => x.kulcs == kulcs && x.kulcstype == kulcstype).Select(x => new { x.f_id, x.kulcs, x.kh_kod, x.kv_kod, x.m01, x.f_szazalek, x.f_ertek, x.f_ertekvaluta }).ToList();
            List<felbontasdisplay> lista = new List<felbontasdisplay>();
            // Sorted by f_id in memory after loading, so splits appear in creation order.
            foreach (var s in sorok.OrderBy(x => x.f_id))
            {
                // Each code is looked up in felbonttipkhp with its own fbonttip: 0 for m01, 1 for
                // kh_kod, 2 for kv_kod. A missing code leaves its name and description null.
                felbonttipkhp m = _wkdc.felbonttipkhp.FirstOrDefault(x => x.fbonttip == 0 && x.felbonttipid == s.m01);
                felbonttipkhp kh = _wkdc.felbonttipkhp.FirstOrDefault(x => x.fbonttip == 1 && x.felbonttipid == s.kh_kod);
                felbonttipkhp kv = _wkdc.felbonttipkhp.FirstOrDefault(x => x.fbonttip == 2 && x.felbonttipid == s.kv_kod);
                // brutto takes f_ertek, then f_ertekvaluta if f_ertek is null, then 0. Example:
                // f_ertek null and f_ertekvaluta 12.5 gives 12.5.
                lista.Add(new felbontasdisplay
                {
                    f_id = s.f_id,
                    kulcs = s.kulcs,
                    kh_kod = s.kh_kod,
                    kv_kod = s.kv_kod,
                    m01 = s.m01,
                    f_szazalek = s.f_szazalek,
                    f_ertek = s.f_ertek,
                    f_ertekvaluta = s.f_ertekvaluta,
                    mname = m?.fbontnev,
                    mleiras = m?.fbontleiras,
                    khname = kh?.fbontnev,
                    khleiras = kh?.fbontleiras,
                    kvname = kv?.fbontnev,
                    kvleiras = kv?.fbontleiras,
                    brutto = Convert.ToDouble(s.f_ertek ?? s.f_ertekvaluta ?? 0)
                });
            }
            return lista;
        }

        // felbontássor új (0), módosítás (1), törlés (2); tools a végleges felbontas_kont, különben felbontasr
        public bool felbontasUjModi(kontirdataEntities _wkdc, felbontasdisplay adat, short newormodi, bool tools, int kulcstype)
        {
            // With no context passed in, a private one is created here and disposed in the finally
            // block. A context passed in stays open, and its SaveChanges also saves any other
            // changes already pending on it.
            kontirdataEntities _wkdc2 = _wkdc ?? new kontirdataEntities(ConnString);
            try
            {
                if (tools)
                {
                    // For modify and delete, the row is found by adat.f_id; if it is not found,
                    // false is returned and nothing is saved.
                    felbontas_kont f = newormodi == 0 ? new felbontas_kont() : _wkdc2.felbontas_kont.FirstOrDefault(x => x.f_id == adat.f_id);
                    if (f == null) return false;
                    if (newormodi == 2) _wkdc2.felbontas_kont.Remove(f);
                    else
                    {
                        f.kulcs = adat.kulcs; f.kh_kod = adat.kh_kod; f.kv_kod = adat.kv_kod; f.m01 = adat.m01;
                        // Only the final table gets bizonylatid here; the provisional branch
                        // writes kulcstype instead.
                        f.f_szazalek = adat.f_szazalek; f.f_ertek = adat.f_ertek; f.f_ertekvaluta = adat.f_ertekvaluta; f.bizonylatid = adat.bizonylatid;
                        if (newormodi == 0) _wkdc2.felbontas_kont.Add(f);
                    }
                    _wkdc2.SaveChanges();
                    // After SaveChanges, the database-assigned f_id of a new row is copied back
                    // into adat, so the caller can later modify or delete that same row.
                    if (newormodi == 0) adat.f_id = f.f_id;
                }
                else
                {
                    felbontasr f = newormodi == 0 ? new felbontasr() : _wkdc2.felbontasr.FirstOrDefault(x => x.f_id == adat.f_id);
                    if (f == null) return false;
                    if (newormodi == 2) _wkdc2.felbontasr.Remove(f);
                    else
                    {
                        f.kulcs = adat.kulcs; f.kh_kod = adat.kh_kod; f.kv_kod = adat.kv_kod; f.m01 = adat.m01;
                        f.f_szazalek = adat.f_szazalek; f.f_ertek = adat.f_ertek; f.f_ertekvaluta = adat.f_ertekvaluta; f.kulcstype = kulcstype;
                        if (newormodi == 0) _wkdc2.felbontasr.Add(f);
                    }
                    _wkdc2.SaveChanges();
                    if (newormodi == 0) adat.f_id = f.f_id;
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (_wkdc == null) _wkdc2.Dispose();
            }
        }

        // egy kontírsor eddig felbontott összege: tip 0 munkaszám (m01), 1 kísérő (kh_kod), 2 közvetített (kv_kod); az f_id sor kivételével
        public double EddigFelbontott(kontirdataEntities _wkdc, int kulcs, short tip, int f_id, string devrovnev, bool tools, int kulcstype = 0)
        {
            // The currency decides which amount is summed: f_ertek for forint rows, f_ertekvaluta
            // for others.
            bool ft = devrovnev == "HUF" || string.IsNullOrEmpty(devrovnev);
            // When _wkdc is null a new context is created for the query. Excluding f_id leaves out
            // the split being edited, so its old amount is not counted against its new one.
            // Example: splits 5 (m01 3, 1000), 6 (m01 4, 500) and 7 (only kh_kod, 200), with tip 0
            // and f_id 6, give 1000.
            decimal ossz = GetAllFelbontas(_wkdc ?? new kontirdataEntities(ConnString), kulcs, tools, kulcstype)
                .Where(x => x.f_id != f_id && (tip == 0 ? (x.m01 ?? 0) != 0 : tip == 1 ? (x.kh_kod ?? 0) != 0 : (x.kv_kod ?? 0) != 0))
                .Sum(x => (ft ? x.f_ertek : x.f_ertekvaluta) ?? 0);
            return Convert.ToDouble(ossz);
        }

        // egy végleges kontírsor törlése a felbontásaival és FA tételeivel együtt
        public void EgykontirsavTorol(kontirdataEntities _wkdc, int kulcs)
        {
            // Dependent rows are removed first, then the posting row. Nothing is saved here, so
            // the caller must call SaveChanges and decides the transaction.
            KontirsavTorolFelbontas(_wkdc, kulcs);
            KontirsavTorolVamhatarozat(_wkdc, kulcs);
            _wkdc.fafaadatok.RemoveRange(_wkdc.fafaadatok.Where(x => x.kulcs == kulcs));
            _wkdc.kontirsav.RemoveRange(_wkdc.kontirsav.Where(x => x.kulcs == kulcs));
        }

        // rögzítés alatti sor törlése: datfor 0 a sor (és a rá hivatkozó sorok), 3 a fiók (könyv, fiók, időszak, pénztár/bank főkönyvi szám) összes sora,
        // különben a bizonylat összes sora a könyvben; majd a bizonylat(ok), ha már semmi sem hivatkozik rá
        public bool KontirsavrTorol(kontirsavdisplay kadat, short datfor, ref string err)
        {
            // Opening the connection before BeginTransaction keeps one connection for the whole
            // context, so both SaveChanges calls fall under the single transaction.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction transaction = null;
            try
            {
                _wkdc.Database.Connection.Open();
                transaction = _wkdc.Database.BeginTransaction();
                // For book types 1 and 2 the account filter comes from the row's s27. For other
                // book types fsz is null, so when datfor is 3 the account filter is off.
                string fsz = kadat.konyvtip == 1 || kadat.konyvtip == 2 ? kadat.s27 : null;
                // datfor 0 selects the single row by key. datfor 3 selects every row of the book,
                // branch and period. Any other value selects every row of the document in this
                // book and branch, whatever the period.
                List<kontirsavr> sorok = datfor == 0
                    ? _wkdc.kontirsavr.Where(x => x.kulcs == kadat.kulcs).ToList()
                    : datfor == 3
                    ? _wkdc.kontirsavr.Where(x => x.konyvtip == kadat.konyvtip && x.fiokkod == kadat.fiokkod && x.idoszak_azonosito == kadat.idoszak_azonosito
                        && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).ToList()
                    : _wkdc.kontirsavr.Where(x => x.bizonylatid == kadat.bizonylatid && x.konyvtip == kadat.konyvtip && x.fiokkod == kadat.fiokkod).ToList();
                foreach (int kulcs in sorok.Select(x => x.kulcs))
                {
                    KontirsavrTorolHivatkozott(_wkdc, kulcs);
                    KontirsavrTorolHivatkozo(_wkdc, kulcs);
                }
                // Saving here first lets the Any checks below see in the database that the rows
                // are already gone, before deciding whether to delete a document.
                _wkdc.SaveChanges();
                // With datfor 0 no document is ever deleted. Otherwise each affected document is
                // deleted only when no provisional or final row still refers to it.
                foreach (int bizonylatid in datfor == 0 ? new List<int>() : sorok.Select(x => x.bizonylatid).Distinct().ToList())
                    if (!_wkdc.kontirsavr.Any(x => x.bizonylatid == bizonylatid) && !_wkdc.kontirsav.Any(x => x.bizonylatid == bizonylatid))
                        Bizonylattorol(_wkdc, bizonylatid);
                _wkdc.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // A failure at any step undoes both saves; err gets the exception message and the
                // method returns false.
                if (transaction != null) transaction.Rollback();
                err = ex.Message;
                return false;
            }
            finally
            {
                _wkdc.Dispose();
            }
        }

        // egy bizonylat (év, bizonylattípus, szám) dokumentumai; partnerid != 0 esetén csak a partneréi
        public List<dokdisplayseged> GetDokumentumok(short ev, int biztipid, int bszam, int partnerid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // Both joins are left joins, so a document with no category still appears, with
                // kategoriaid 0. A document in several categories appears once per category. A
                // partnerid of 0 turns off the partner filter.
                var q = from d in _wkdc.dokumentumok
                        join dk in _wkdc.dockat on d.dokid equals dk.dokid into dks
                        from dk in dks.DefaultIfEmpty()
                        join k in _wkdc.kategoria on dk.kategoriaid equals k.kategoriaid into ks
                        from k in ks.DefaultIfEmpty()
                        where d.ev == ev && d.biztipid == biztipid && d.bszam == bszam && (partnerid == 0 || d.partnerid == partnerid)
                        orderby d.doknev
                        select new { d, kategoriaid = (int?)dk.kategoriaid, k.kategorianev, kategoria_szulo = k.kategoria_szulo };
                List<dokdisplayseged> lista = new List<dokdisplayseged>();
                foreach (var i in q.ToList())
                {
                    lista.Add(new dokdisplayseged
                    {
                        dokid = i.d.dokid,
                        ev = i.d.ev ?? 0,
                        biztipid = i.d.biztipid ?? 0,
                        bszam = i.d.bszam ?? 0,
                        partnerid = i.d.partnerid,
                        doknev = i.d.doknev,
                        dokmegjegyzes = i.d.dokmegjegyzes,
                        dokguid = i.d.dokguid ?? Guid.Empty,
                        kategoriaid = i.kategoriaid ?? 0,
                        kategoriaid_old = i.kategoriaid ?? 0,
                        kategorianev = i.kategorianev,
                        kategoria_szulo = i.kategoria_szulo ?? 0
                    });
                }
                return lista;
            }
        }

        /// <summary>
        /// Uses the shared instance context wkdc rather than a new one. It keeps only documents not
        /// tied to a year (ev null or 0) and appends them to adat.Children, creating that list if
        /// needed, without clearing existing children.
        /// </summary>
        private void GetTreeAdatDokumentumokKategoriaban(dokTreeAdat adat, bool csakpartnernelkul)
        {
            var query = from d in wkdc.dokumentumok
                        from dk in wkdc.dockat
                        where d.dokid == dk.dokid && dk.kategoriaid == adat.id && (d.ev == null || d.ev == 0)
                              && (!csakpartnernelkul || d.partnerid == 0)
                        orderby d.doknev
                        select new { d.dokid, d.dokguid, d.doknev, d.partnerid };
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            foreach (var item in query)
            {
                dokTreeAdat entry = new dokTreeAdat();
                entry.foid = adat.foid;
                entry.id = adat.id;
                entry.partnerid = item.partnerid;
                entry.dokguid = item.dokguid ?? Guid.Empty;
                entry.dokid = item.dokid;
                entry.Name = item.doknev;
                // The document's file is found in DokDirCeg by the name pattern guid.*. The
                // extension of the last match is used in lower case and picks the icon; with no
                // file, the extension is empty.
                string ext = Directory.GetFiles(prgvar.DokDirCeg, entry.dokguid.ToString() + ".*").Select(x => Path.GetExtension(x).ToLower()).LastOrDefault() ?? string.Empty;
                entry.imgsource = GetMainIcon(100, ext);
                entry.tipus = rendszer.Dokumentum;
                adat.Children.Add(entry);
            }
        }

        // a kategória évhez (bizonylathoz) nem kötött dokumentumai
        public void GetTreeAdatDokumentumokCsakalkategoria(dokTreeAdat adat)
        {
            GetTreeAdatDokumentumokKategoriaban(adat, false);
        }

        // ugyanez, partnerhez sem kötve
        public void GetTreeAdatDokumentumokCsakalkategoriaNoPartner(dokTreeAdat adat)
        {
            GetTreeAdatDokumentumokKategoriaban(adat, true);
        }

        // a kategóriában dokumentummal bíró partnerek, alattuk a dokumentumaik
        public void GetTreeAdatPartner(dokTreeAdat adat)
        {
            // Lists each partner that has at least one document in this category, once per
            // partner, sorted by nev1. Unlike the category lists, there is no year filter here.
            var query = (from d in wkdc.dokumentumok
                         from dk in wkdc.dockat
                         from p in wkdc.partner
                         where d.dokid == dk.dokid && dk.kategoriaid == adat.id && d.partnerid != 0 && p.partnerid == d.partnerid
                         select new { p.partnerid, p.nev1, p.nev2 }).Distinct().OrderBy(x => x.nev1).ToList();
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            foreach (var item in query)
            {
                dokTreeAdat entry = new dokTreeAdat();
                entry.foid = adat.foid;
                entry.id = adat.id;
                entry.partnerid = item.partnerid;
                entry.Name = string.Concat(item.nev1, " ", item.nev2).Trim();
                entry.imgsource = GetMainIcon(5);
                entry.tipus = rendszer.Partner;
                entry.Children = new List<dokTreeAdat>();
                // For each partner, a second query loads that partner's documents in this
                // category, so the partner node comes with its leaves already filled in.
                foreach (var d in wkdc.dokumentumok.Where(x => x.partnerid == item.partnerid && wkdc.dockat.Any(k => k.dokid == x.dokid && k.kategoriaid == adat.id)).OrderBy(x => x.doknev))
                {
                    Guid g = d.dokguid ?? Guid.Empty;
                    string ext = Directory.GetFiles(prgvar.DokDirCeg, g.ToString() + ".*").Select(x => Path.GetExtension(x).ToLower()).LastOrDefault() ?? string.Empty;
                    entry.Children.Add(new dokTreeAdat { foid = adat.foid, id = adat.id, partnerid = item.partnerid, dokid = d.dokid, dokguid = g, Name = d.doknev, imgsource = GetMainIcon(100, ext), tipus = rendszer.Dokumentum });
                }
                adat.Children.Add(entry);
            }
        }

        // a partner telephelyei, külső azonosítói, csoportjai (b = tagja-e) és levelezési címe
        public PartnerEgyebDisplay GetAllPartnerEgyebDisplay(int partnerid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                PartnerEgyebDisplay adat = new PartnerEgyebDisplay();
                adat.t = _wkdc.telephely.Where(x => x.partnerid == partnerid).ToList();
                adat.pk = _wkdc.partnerkulsoid.Where(x => x.partnerid == partnerid).ToList();
                adat.levcim = _wkdc.pkontakt.FirstOrDefault(x => x.partnerid == partnerid);
                var tagsag = _wkdc.pcsop.Where(x => x.partnerid == partnerid).ToList();
                // Every group type is listed, sorted by name, not only the partner's groups.
                // ToList loads the group types first, so the in-memory membership list can be used
                // in the projection.
                adat.pcs = _wkdc.pcsoptip.OrderBy(x => x.pcsnev).ToList().Select(x => new PartnerCsoportDisplay
                {
                    pcstipid = x.pcstipid,
                    pcsnev = x.pcsnev,
                    b = tagsag.Any(c => c.pcstipid == x.pcstipid) ? 1 : 0,
                    prim = tagsag.Where(c => c.pcstipid == x.pcstipid).Select(c => (int)c.prim).FirstOrDefault()
                }).ToList();
                return adat;
            }
        }
        // a szövegtábla, ahogy a Betoltom (XML bizonylatbetöltés) hívja
        private static string KIFEJEZ(int id)
        {
            return fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(id);
        }

        // az elem adott nevű gyermekének szövege; null, ha nincs ilyen vagy üres
        private static string IsNullElement(XElement e, string nev)
        {
            XElement x = e.Element(nev);
            // A missing element and one that holds only whitespace both give null; any other value
            // is returned trimmed.
            return x == null || string.IsNullOrWhiteSpace(x.Value) ? null : x.Value.Trim();
        }

        // tizedesvesszős (vagy pontos) szám az XML-ből; null marad null
        private static decimal? XmlToDecimalHu(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            // Spaces are removed and a decimal comma becomes a point before parsing with the
            // invariant culture. Example: "1 234,50" becomes "1234.50", which gives 1234.50. Text
            // that is not a number makes decimal.Parse throw.
            return decimal.Parse(s.Replace(" ", string.Empty).Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
        }

        // a partner elem (partner mezőnevű gyermekekkel) a cél partnerbe; a meglévő partnert adószám, ennek híján név szerint keresi, különben felveszi
        private void Element2partneradat(kontirdataEntities _wkdc, XElement pa, partner cel)
        {
            // nev1 gets an empty string instead of null, because the name match below compares
            // nev1 directly.
            cel.nev1 = IsNullElement(pa, "nev1") ?? string.Empty;
            cel.nev2 = IsNullElement(pa, "nev2");
            cel.orszag = IsNullElement(pa, "orszag");
            cel.irsz = IsNullElement(pa, "irsz");
            cel.telepules = IsNullElement(pa, "telepules");
            cel.utca = IsNullElement(pa, "utca");
            cel.adoszam = IsNullElement(pa, "adoszam");
            cel.euadoszam = IsNullElement(pa, "euadoszam");
            cel.bankszam = IsNullElement(pa, "bankszam");
            // An existing partner is matched by tax number when cel has one; otherwise it is
            // matched by nev1 and nev2 together.
            partner van = !string.IsNullOrEmpty(cel.adoszam)
                ? _wkdc.partner.FirstOrDefault(x => x.adoszam == cel.adoszam)
                : _wkdc.partner.FirstOrDefault(x => x.nev1 == cel.nev1 && x.nev2 == cel.nev2);
            // On a match, only the found partnerid is copied into cel and cel is not added, so the
            // existing record's other fields stay unchanged.
            if (van != null)
            {
                cel.partnerid = van.partnerid;
                return;
            }
            _wkdc.partner.Add(cel);
            // The new partner is saved at once, so it exists in the database before the caller
            // goes on to use cel.
            _wkdc.SaveChanges();
        }
        // a naplolista egy sora a PDF-be (az r[1] fejléc oszlopai: dok.szám, bizonylat dátuma, teljesítés dátuma, főkönyv, bizonylat kód, szöveg, deviza, összeg)
        private void naplolistasorkiir(ref TPDFReport PDFReport, kontirsavdisplay rw, Listaparams par, ref bool b1, int szamlallo)
        {
            // Column 0 shows the row's own sorszam when par.sorszamis is set, and the caller's
            // running counter otherwise.
            PDFReport.r[1].adat[0] = par.sorszamis ? rw.sorszam : szamlallo.ToString();
            PDFReport.r[1].adat[1] = rw.s05.HasValue ? rw.s05.Value.ToShortDateString() : string.Empty;
            PDFReport.r[1].adat[2] = rw.afadat.HasValue ? rw.afadat.Value.ToShortDateString() : string.Empty;
            // The account column shows s25 alone, or "s25 / s27" when there is a second account.
            PDFReport.r[1].adat[3] = string.IsNullOrEmpty(rw.s27) ? rw.s25 : rw.s25 + " / " + rw.s27;
            // The document code column shows s35, or "s35/s40" when par.bizkodis is set and s40 is
            // not empty.
            PDFReport.r[1].adat[4] = par.bizkodis && !string.IsNullOrEmpty(rw.s40) ? rw.s35 + "/" + rw.s40 : rw.s35;
            PDFReport.r[1].adat[5] = rw.s45;
            PDFReport.r[1].adat[6] = rw.devrovnev;
            PDFReport.r[1].adat[7] = string.Format(prgvar.numformat, rw.s60);
            PDFReport.TablazatSorRajzol(1, b1);
            // After one row is drawn the flag is cleared, so the caller's true value reaches
            // TablazatSorRajzol for only one row until the caller sets it again.
            b1 = false;
        }

        // a naplolista egy sora a CSV-be, a fejléc sorrendjében
        private void naplolistacsvirsir(csvcreate csv, kontirsavdisplay rw, Listaparams par, int szamlallo)
        {
            // The column index goes up only for cells that are written. Optional sorszam and s40
            // cells shift every later column, so the header must use the same flags. Example: with
            // both flags off, s05 is in column 4; with both on, it is in column 6.
            short j = 1;
            csv.Cellamodi(j++, rw.bizonylatid.ToString(), csvCellState.texString);
            csv.Cellamodi(j++, rw.kulcs.ToString(), csvCellState.texString);
            csv.Cellamodi(j++, szamlallo.ToString(), csvCellState.texString);
            if (par.sorszamis) csv.Cellamodi(j++, rw.sorszam, csvCellState.texString);
            if (par.bizkodis) csv.Cellamodi(j++, rw.s40, csvCellState.texString);
            csv.Cellamodi(j++, rw.s05);
            csv.Cellamodi(j++, rw.afadat);
            csv.Cellamodi(j++, rw.s25, csvCellState.texString);
            csv.Cellamodi(j++, rw.devrovnev, csvCellState.texString);
            csv.Cellamodi(j++, rw.s20, csvCellState.texString);
            csv.Cellamodi(j++, rw.fdat);
            csv.Cellamodi(j++, rw.s27, csvCellState.texString);
            csv.Cellamodi(j++, rw.s35, csvCellState.texString);
            csv.Cellamodi(j++, rw.s45, csvCellState.texString);
            csv.Cellamodi(j++, rw.s60);
            csv.Cellamodi(j++, rw.s85);
            csv.Cellamodi(j++, rw.s90, csvCellState.texString);
            // Write(true) runs once, after all cells of the row are set.
            csv.Write(true);
        }
        // a Betoltom új partnerei: az adószám szerint és a hasonló nevű meglévő partnerek a hasonlo listába (mint a nn.cst munka); van-e új partner
        private bool UjpartnerokkeresAdoszammal(kontirdataEntities _wkdc, List<xmlpartnerek> ujpartnerek, System.ComponentModel.BackgroundWorker bw)
        {
            bool vanujpartner = false;
            // All partners are loaded once and given to each similarity search, so the search does
            // not query the table again for every imported partner.
            List<partner> pcst = _wkdc.partner.ToList();
            int a = 0;
            foreach (xmlpartnerek partdata in ujpartnerek)
            {
                // On cancellation the loop stops early, so the result covers only the partners
                // handled so far.
                if (bw.CancellationPending) break;
                // Only imported partners not yet linked (partnerid 0) are searched. Matches are
                // added to their hasonlo list, and tax-number matches are marked in csjelzoindok.
                if (partdata.partnerid == 0)
                {
                    vanujpartner = true;
                    foreach (partner x in PartnerekKeresAdoszam(_wkdc, partdata.adoszam))
                    {
                        x.csjelzoindok = "Adoszám";
                        partdata.hasonlo.Add(x);
                    }
                    foreach (partner x in PartnerekKeresHasonlo(_wkdc, partdata, pcst))
                        partdata.hasonlo.Add(x);
                }
                a++;
                // Progress is integer percent. Example: after 3 of 7 items it reports 42. The loop
                // body runs only when the list is not empty, so Count is never 0 here.
                bw.ReportProgress(100 * a / ujpartnerek.Count);
            }
            return vanujpartner;
        }

        // egy új partner felvétele az XML adataiból (mint a nn.csu munka); az új partnerid az up-ba kerül
        private int UjPartnerLetrehozas(kontirdataEntities _wkdc, xmlpartnerek up, List<partner> pcst)
        {
            PartnerModiAdat pa = new PartnerModiAdat();
            pa.p = new partner();
            // Blank optional fields are stored as null; nev1 and utca are copied as they are.
            pa.p.adoszam = string.IsNullOrWhiteSpace(up.adoszam) ? null : up.adoszam;
            pa.p.ajto = string.IsNullOrWhiteSpace(up.ajto) ? null : up.ajto;
            pa.p.bankszam = string.IsNullOrWhiteSpace(up.bankszam) ? null : up.bankszam;
            pa.p.email = string.IsNullOrWhiteSpace(up.email) ? null : up.email;
            pa.p.emelet = string.IsNullOrWhiteSpace(up.emelet) ? null : up.emelet;
            pa.p.epulet = string.IsNullOrWhiteSpace(up.epulet) ? null : up.epulet;
            pa.p.euadoszam = string.IsNullOrWhiteSpace(up.euadoszam) ? null : up.euadoszam;
            pa.p.fax = string.IsNullOrWhiteSpace(up.fax) ? null : up.fax;
            pa.p.hazszam = string.IsNullOrWhiteSpace(up.hazszam) ? null : up.hazszam;
            pa.p.idegenid = string.IsNullOrWhiteSpace(up.idegenid) ? null : up.idegenid;
            pa.p.irsz = string.IsNullOrWhiteSpace(up.irsz) ? null : up.irsz;
            pa.p.kozterjell = string.IsNullOrWhiteSpace(up.kozterjell) ? null : up.kozterjell;
            // The record is tagged with the current user and gets fixed default flags and zero
            // codes before it is saved.
            pa.p.kruserid = prgvar.Aktuseradat.kruserid;
            pa.p.lepcsohaz = string.IsNullOrWhiteSpace(up.lepcsohaz) ? null : up.lepcsohaz;
            pa.p.megjegyzes = string.IsNullOrWhiteSpace(up.megjegyzes) ? null : up.megjegyzes;
            pa.p.nev1 = up.nev1;
            pa.p.nev2 = string.IsNullOrWhiteSpace(up.nev2) ? null : up.nev2;
            pa.p.orszag = string.IsNullOrWhiteSpace(up.orszag) ? null : up.orszag;
            pa.p.telefon = string.IsNullOrWhiteSpace(up.telefon) ? null : up.telefon;
            pa.p.telepules = string.IsNullOrWhiteSpace(up.telepules) ? null : up.telepules;
            pa.p.ugyintezo = string.IsNullOrWhiteSpace(up.ugyintezo) ? null : up.ugyintezo;
            pa.p.utca = up.utca;
            pa.p.pidregi = 0;
            pa.p.engtermek = 1;
            pa.p.engforg = 1;
            pa.p.engpartcsoport = 1;
            pa.p.megjelenik = 1;
            pa.p.fizmodtip = 0;
            pa.p.csodjelzo = 0;
            pa.p.artipid = 0;
            pa.p.atutalasnap = 0;
            pa.p.hasznalt = 0;
            pa.p.engi = 0;
            pa.p.modidate = DateTime.Now;
            // Only a positive id from PartnerMuv is written back into up; the value is returned
            // either way, so the caller can tell success by the sign.
            int ujpartnerid = PartnerMuv(_wkdc, pa, 0);
            if (ujpartnerid > 0) up.partnerid = ujpartnerid;
            return ujpartnerid;
        }
        // a NavonlineDigest egy lekért oldala: a kivonat minden számlája az EgyNavInvFeldolgoz-on át, megszakíthatóan
        private void DigestFeldolgozas(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs we, kontirdataEntities ent, navonline.onlineinvoice on, ref bool bbreak, string param, bool cashis, int jx, ref string errx, bool csakervenyes)
        {
            int a = 0;
            // A failed invoice does not stop the loop: its number and error are added as one line
            // to errx, and processing continues.
            foreach (var d in on.digest.invoiceDigestResult.invoiceDigest)
            {
                string err = string.Empty;
                if (!EgyNavInvFeldolgoz(ent, on, d.invoiceNumber, d.supplierTaxNumber, d.transactionId, param, ref err, cashis, csakervenyes))
                    errx += d.invoiceNumber + ": " + err + Environment.NewLine;
                a++;
                // Progress is a as a percentage of jx, or 100 when jx is 0. Example: a 10 of jx 40
                // gives 25. When the helper reports cancellation, bbreak is set so that later
                // pages are skipped as well.
                if (kontirdotnet.ProgressDialog.ProgressDialog.ReportWithCancellationCheck(bw, we, jx == 0 ? 100 : Convert.ToInt32(100 * a / jx), "{0}/{1}", a, jx))
                {
                    bbreak = true;
                    break;
                }
            }
        }

        // a további oldalak ugyanígy
        private void DigestOldalFeldolgozas(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs we, kontirdataEntities ent, navonline.onlineinvoice on, ref bool bbreak, string param, bool cashis, int jx, ref string errx, bool csakervenyes)
        {
            // Once bbreak is set, later pages are not processed at all.
            if (!bbreak) DigestFeldolgozas(bw, we, ent, on, ref bbreak, param, cashis, jx, ref errx, csakervenyes);
        }
        // két összetartozó vegyes sor (pl. EU-s beszerzés fordított áfája) egy tranzakcióban a rögzítés alatti kontírsávba; a kulcsok visszakerülnek
        public bool VegyesketsortKontirsavba(kontirsavdisplay k1, kontirsavdisplay k2, ref string hiba)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                System.Data.Entity.DbContextTransaction transaction = null;
                try
                {
                    _wkdc.Database.Connection.Open();
                    transaction = _wkdc.Database.BeginTransaction();
                    // The second row is saved only if the first one succeeds. If either fails, the
                    // rollback removes both, so the pair is never left half written.
                    if (KontirsavrUjmodi(_wkdc, k1, 0) && KontirsavrUjmodi(_wkdc, k2, 0))
                    {
                        transaction.Commit();
                        return true;
                    }
                    transaction.Rollback();
                    hiba = "A kontírsorok mentése nem sikerült.";
                    return false;
                }
                catch (Exception ex)
                {
                    if (transaction != null) transaction.Rollback();
                    hiba = ex.Message;
                    return false;
                }
            }
        }

        // a könyv (konyvtip, fiók, pénztár/bank főkönyvi szám, időszak) rögzítés alatti sorainak végleges mentése:
        // kontirsavr -> kontirsav (vegleges = 1), a felbontasr -> felbontas_kont és a fafaadatokr -> fafaadatok az új kulcsokkal, a hivatkozások (sorazonosito) átírva
        public bool veglegesitfiok(short konyvtip, short fiok, string fsz, ref string err, int iid)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                System.Data.Entity.DbContextTransaction transaction = null;
                try
                {
                    _wkdc.Database.Connection.Open();
                    transaction = _wkdc.Database.BeginTransaction();
                    // Rows are processed in key order. The same book, branch, period and account
                    // filter as GetAllKontirsavr decides which rows are made final.
                    List<kontirsavr> sorok = _wkdc.kontirsavr.Where(x => x.konyvtip == konyvtip && x.fiokkod == fiok && x.idoszak_azonosito == iid
                        && (string.IsNullOrEmpty(fsz) || x.s25 == fsz || x.s27 == fsz)).OrderBy(x => x.kulcs).ToList();
                    Dictionary<int, kontirsav> ujak = new Dictionary<int, kontirsav>();
                    foreach (kontirsavr r in sorok)
                    {
                        kontirsav k = new kontirsav();
                        foreach (var p in typeof(kontirsav).GetProperties())
                        {
                            var f = typeof(kontirsavr).GetProperty(p.Name);
                            // Every matching writable property is copied except kulcs, so each new
                            // final row gets its own key from the database.
                            if (f != null && p.CanWrite && p.Name != "kulcs") p.SetValue(k, f.GetValue(r));
                        }
                        k.vegleges = 1;
                        _wkdc.kontirsav.Add(k);
                        // The map goes from old provisional key to new final row and is used later
                        // to move dependent rows and references.
                        ujak.Add(r.kulcs, k);
                    }
                    // This first save assigns the new kulcs values, which the second pass needs
                    // for splits, items and references.
                    _wkdc.SaveChanges();
                    foreach (kontirsavr r in sorok)
                    {
                        kontirsav k = ujak[r.kulcs];
                        // A reference to another row in the same batch is moved to that row's new
                        // key. Example: old row 10 refers to old row 8; if 8 became 1520, the
                        // reference becomes 1520. References to rows outside the batch stay as
                        // they are.
                        if (k.sorazonosito.HasValue && ujak.ContainsKey(k.sorazonosito.Value)) k.sorazonosito = ujak[k.sorazonosito.Value].kulcs;
                        // Only splits with kulcstype 0 are carried over, each with the new key and
                        // the document id.
                        foreach (felbontasr f in _wkdc.felbontasr.Where(x => x.kulcstype == 0 && x.kulcs == r.kulcs).ToList())
                        {
                            _wkdc.felbontas_kont.Add(new felbontas_kont { kulcs = k.kulcs, kh_kod = f.kh_kod, kv_kod = f.kv_kod, m01 = f.m01, f_szazalek = f.f_szazalek, f_ertek = f.f_ertek, f_ertekvaluta = f.f_ertekvaluta, bizonylatid = k.bizonylatid });
                        }
                        foreach (fafaadatokr f in _wkdc.fafaadatokr.Where(x => x.kulcs == r.kulcs).ToList())
                        {
                            _wkdc.fafaadatok.Add(new fafaadatok { kulcs = k.kulcs, vtsz = f.vtsz, mennyiseg = f.mennyiseg, osszeg = f.osszeg });
                        }
                        apeh_ias ias = GetVamhatarozatrogzitobol(_wkdc, r.kulcs);
                        // A kulcs of 0 means the row has no customs record; otherwise the record
                        // is stored again under the new key.
                        if (ias.kulcs != 0)
                        {
                            ias.kulcs = k.kulcs;
                            VamhatarozatrInsertModi(_wkdc, ias);
                        }
                        // The provisional dependents and the row itself are removed after being
                        // copied, so the book's provisional view becomes empty for these rows.
                        KontirsavrTorolFAtetelek(_wkdc, r.kulcs);
                        KontirsavrTorolFelbontas(_wkdc, r.kulcs);
                        KontirsavrTorolVamhatarozat(_wkdc, r.kulcs);
                        _wkdc.kontirsavr.Remove(r);
                    }
                    _wkdc.SaveChanges();
                    transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure rolls back both saves, so the book stays entirely provisional.
                    if (transaction != null) transaction.Rollback();
                    err = ex.Message;
                    return false;
                }
            }
        }

        // a valutavisszavételre váró tételek: a visszavételi partner főkönyvi számán (fsz) álló devizás sorok, amelyekre még nem hivatkozik visszavétel
        public List<ValutaVisszavetelDisplay> GetAllVisszaveendo(string fsz, string penztar)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(ConnString))
            {
                // A row qualifies when fsz and penztar each appear in s25 or s27, and its currency
                // is neither "FT" nor "HUF". It must also not be referred to by the sorazonosito
                // of any final or provisional row. Rows are sorted by s05.
                var sorok = (from k in _wkdc.kontirsav
                             where (k.s25 == fsz || k.s27 == fsz) && (k.s25 == penztar || k.s27 == penztar) && k.devrovnev != "FT" && k.devrovnev != "HUF"
                                   && !_wkdc.kontirsav.Any(v => v.sorazonosito == k.kulcs) && !_wkdc.kontirsavr.Any(v => v.sorazonosito == k.kulcs)
                             join p in _wkdc.partner on k.partnerid equals p.partnerid into ps
                             from p in ps.DefaultIfEmpty()
                             orderby k.s05
                             select new { k.kulcs, k.s05, k.s25, k.partnerid, p.nev1, p.nev2, k.devertek, k.devrovnev }).ToList();
                List<ValutaVisszavetelDisplay> lista = new List<ValutaVisszavetelDisplay>();
                foreach (var s in sorok)
                    lista.Add(new ValutaVisszavetelDisplay { kulcs = s.kulcs, s05 = s.s05 ?? DateTime.MinValue, s25 = s.s25, partnerid = s.partnerid ?? 0, nev = string.Concat(s.nev1, " ", s.nev2).Trim(), devertek = s.devertek ?? 0, devrovnev = s.devrovnev });
                return lista;
            }
        }
    }
}
