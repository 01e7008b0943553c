/*
 * Reads and writes the kontirsav and kontirsavr entity sets through an Entity Framework context
 * for the kontirdataprovider partial class. Methods that take a wkdcx context do their work inside
 * the caller's context and call SaveChanges on it, so any other pending changes in that context
 * are saved at the same time. Methods without a context open a short-lived kontirdataEntities from
 * ConnString and turn the results into lists before it is disposed. The central path is
 * KontirsavUjmodi, which inserts or updates a kontirsav row from a caller-supplied object and
 * normalises empty or null values on the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Forms;
using System.Data.Entity;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Moves every kontirsavr row from the bizonylatid held in a to bizonylatid_new, using the
        /// caller's context. It returns true when the loop and save finish. Errors are not caught
        /// and reach the caller. If no rows match, SaveChanges still runs and saves any other
        /// pending changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Kontirsavrmodibizonylatid(kontirdataEntities wkdcx, kontirsav a, Int32 bizonylatid_new)
        {
            // The filter reads a.bizonylatid, the old id, so a itself is not updated here. A
            // caller that also needs the new id on a must set it separately.
            IQueryable<kontirsavr> kdz = wkdcx.kontirsavr.Where(x => x.bizonylatid == a.bizonylatid);
            foreach (kontirsavr k in kdz)
            {
                k.bizonylatid = bizonylatid_new;
            }
            wkdcx.SaveChanges();
            return true;

        }
        /// <summary>
        /// This is the same reassignment as above, applied to the kontirsav set. Calling both moves
        /// the rows in both sets from the old bizonylatid to the new one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Kontirsavmodibizonylatid(kontirdataEntities wkdcx, kontirsav a, Int32 bizonylatid_new)
        {
            IQueryable<kontirsav> kdz = wkdcx.kontirsav.Where(x => x.bizonylatid == a.bizonylatid);
            foreach (kontirsav k in kdz)
            {
                k.bizonylatid = bizonylatid_new;
            }
            wkdcx.SaveChanges();
            return true;

        }
        /// <summary>
        /// Sets s40 on the kontirsavr rows of one bizonylatid and konyvtip that belong to the
        /// current user, prgvar.Aktuseradat.kruserid. Every exception is swallowed and reported
        /// only as false. This includes a null s40 when at least one row matches, because Trim
        /// fails on null. When no row matches, the method returns true without touching s40.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Kontirsavrmodis40(Int32 bizonylatid, Int16 konyvtip, string s40)
        {
            try
            {
                using (var DataContext = new kontirdataEntities(ConnString))
                {
                    IQueryable<kontirsavr> kdz = DataContext.kontirsavr.Where(x => x.bizonylatid == bizonylatid && x.konyvtip == konyvtip && x.kruserid == prgvar.Aktuseradat.kruserid);
                    foreach (kontirsavr k in kdz)
                    {
                        k.s40 = s40.Trim();
                    }
                    DataContext.SaveChanges();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns a new, untracked kontirsav that holds the field values of the row with the given
        /// kulcs. If no row matches, the object keeps its default values, for example kulcs stays
        /// 0. This lets callers edit the copy and send it back through KontirsavUjmodi with uj==1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public kontirsav Egykontirsavkiolvas(kontirdataEntities wkdcx, Int32 kulcs)
        {
            kontirsav a = new kontirsav();
            IQueryable<kontirsav> kdz = wkdcx.kontirsav.Where(x => x.kulcs == kulcs);

            foreach (kontirsav k in kdz)
            {

                a.kulcs = k.kulcs;
                a.idoszak_azonosito = k.idoszak_azonosito;
                a.konyvtip = k.konyvtip;
                a.fiokkod = k.fiokkod;
                a.programkod = k.programkod;
                a.sorazonosito = k.sorazonosito;
                a.s05 = k.s05;
                a.s20 = k.s20;
                a.s25 = k.s25;
                a.s27 = k.s27;
                a.s30 = k.s30;
                a.s35 = k.s35;
                a.s40 = k.s40;
                a.s45 = k.s45;
                a.s50 = k.s50;
                a.s55 = k.s55;
                a.afatipid = k.afatipid;
                a.s60 = k.s60;
                a.s65 = k.s65;
                a.s70 = k.s70;
                a.partnerid = k.partnerid;
                a.s85 = k.s85;
                a.s90 = k.s90;
                a.s95 = k.s95;
                a.devertek = k.devertek;
                a.devrovnev = k.devrovnev;
                a.kerekit = k.kerekit;
                a.afadat = k.afadat;
                a.arfolyam = k.arfolyam;
                a.devarf = k.devarf;
                a.bankid = k.bankid;
                a.fdat = k.fdat;
                a.pbiz = k.pbiz;
                a.afabais = k.afabais;
                a.hivjell = k.hivjell;
                a.valos = k.valos;
                a.kruserid = k.kruserid;
                a.sorszam = k.sorszam;
                a.kipontoz = k.kipontoz;
                a.bizonylatid = k.bizonylatid;
                a.vegleges = k.vegleges;
                a.rogzdat = k.rogzdat;
                a.afagyujt = k.afagyujt;
                a.devafa = k.devafa;
                a.devnetto = k.devnetto;
                a.kereszt = k.kereszt;
            }
            return a;
        }
        /// <summary>
        /// Reads from kontirsavr but returns a kontirsav built by copying each field. The result
        /// can therefore go through the kontirsav-typed methods such as KontirsavUjmodi. When the
        /// kulcs is not found, it returns a default object, as Egykontirsavkiolvas does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public kontirsav Egykontirsavrkiolvas(kontirdataEntities wkdcx, Int32 kulcs)
        {
            kontirsav a = new kontirsav();
            IQueryable<kontirsavr> kdz = wkdcx.kontirsavr.Where(x => x.kulcs == kulcs);

            foreach (kontirsavr k in kdz)
            {

                a.kulcs = k.kulcs;
                a.idoszak_azonosito = k.idoszak_azonosito;
                a.konyvtip = k.konyvtip;
                a.fiokkod = k.fiokkod;
                a.programkod = k.programkod;
                a.sorazonosito = k.sorazonosito;
                a.s05 = k.s05;
                a.s20 = k.s20;
                a.s25 = k.s25;
                a.s27 = k.s27;
                a.s30 = k.s30;
                a.s35 = k.s35;
                a.s40 = k.s40;
                a.s45 = k.s45;
                a.s50 = k.s50;
                a.s55 = k.s55;
                a.afatipid = k.afatipid;
                a.s60 = k.s60;
                a.s65 = k.s65;
                a.s70 = k.s70;
                a.partnerid = k.partnerid;
                a.s85 = k.s85;
                a.s90 = k.s90;
                a.s95 = k.s95;
                a.devertek = k.devertek;
                a.devrovnev = k.devrovnev;
                a.kerekit = k.kerekit;
                a.afadat = k.afadat;
                a.arfolyam = k.arfolyam;
                a.devarf = k.devarf;
                a.bankid = k.bankid;
                a.fdat = k.fdat;
                a.pbiz = k.pbiz;
                a.afabais = k.afabais;
                a.hivjell = k.hivjell;
                a.valos = k.valos;
                a.kruserid = k.kruserid;
                a.sorszam = k.sorszam;
                a.kipontoz = k.kipontoz;
                a.bizonylatid = k.bizonylatid;
                a.vegleges = k.vegleges;
                a.rogzdat = k.rogzdat;
                a.afagyujt = k.afagyujt;
                a.devafa = k.devafa;
                a.devnetto = k.devnetto;
                a.kereszt = k.kereszt;
            }
            return a;
        }
        // uj==0 ha új bizonylat, használható rekordon, de új rekordként rögzít ! 
        // uj==1 ha javítani kell, módosításbeállítja
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool KontirsavUjmodi(kontirdataEntities wkdcx, kontirsav a, Int16 uj)
        {
            // ad is used only when uj==0. The update branch changes the tracked rows directly.
            kontirsav ad = new kontirsav();

            // When inserting, nullable numeric fields are stored as 0 instead of null. s30, s45,
            // s50, s90, s95, pbiz and afagyujt become null when empty. s35 and s40 become trimmed,
            // non-null strings, so "  abc " is stored as "abc" and null as "".
            if (uj == 0)
            {
                ad.idoszak_azonosito = a.idoszak_azonosito;
                ad.konyvtip = a.konyvtip;
                ad.fiokkod = a.fiokkod;
                ad.programkod = (a.programkod ?? 0);
                ad.sorazonosito = (a.sorazonosito ?? 0);
                ad.s05 = a.s05;
                ad.s20 = a.s20;
                ad.s25 = a.s25;
                ad.s27 = a.s27;
                ad.s30 = (string.IsNullOrEmpty(a.s30) ? null : a.s30);
                ad.s35 = (a.s35 != null ? a.s35 : string.Empty).Trim();
                ad.s40 = (a.s40 != null ? a.s40 : string.Empty).Trim();
                ad.s45 = (string.IsNullOrEmpty(a.s45) ? null : a.s45);
                ad.s50 = (string.IsNullOrEmpty(a.s50) ? null : a.s50);
                ad.s55 = (a.s55 ?? 0);
                ad.afatipid = (a.afatipid ?? 0);
                ad.s60 = (a.s60 ?? 0);
                ad.s65 = (a.s65 ?? 0);
                ad.s70 = (a.s70 ?? 0);
                ad.partnerid = (a.partnerid ?? 0);
                ad.s85 = a.s85;
                ad.s90 = (string.IsNullOrEmpty(a.s90) ? null : a.s90);
                ad.s95 = (string.IsNullOrEmpty(a.s95) ? null : a.s95);
                ad.devertek = (a.devertek ?? 0);
                // A missing currency name defaults to "HUF". An empty string is kept as it is,
                // because only null is tested.
                ad.devrovnev = (a.devrovnev == null ? "HUF" : a.devrovnev);
                ad.kerekit = (a.kerekit ?? 0);
                ad.afadat = a.afadat;
                ad.arfolyam = (a.arfolyam ?? 0);
                ad.devarf = a.devarf;
                ad.bankid = (a.bankid ?? 0);
                ad.fdat = a.fdat;
                ad.pbiz = (string.IsNullOrEmpty(a.pbiz) ? null : a.pbiz);
                ad.afabais = a.afabais;
                ad.hivjell = a.hivjell;
                ad.valos = a.valos;
                ad.kruserid = a.kruserid;
                ad.sorszam = a.sorszam;
                ad.kipontoz = (a.kipontoz ?? 0);
                ad.bizonylatid = a.bizonylatid;
                ad.vegleges = (a.vegleges ?? 0);
                // rogzdat is always the time of insertion, whatever a.rogzdat holds. The update
                // branch never changes it.
                ad.rogzdat = DateTime.Now;
                ad.afagyujt = (string.IsNullOrEmpty(a.afagyujt) ? null : a.afagyujt);
                ad.devafa = (a.devafa ?? 0);
                ad.devnetto = (a.devnetto ?? 0);
                // kereszt 0 is stored as 1, and any other value is kept. For example, 0 becomes 1
                // and 2 stays 2.
                ad.kereszt = (a.kereszt == 0 ? 1 : a.kereszt);

                wkdcx.kontirsav.Add(ad);
            }
            // Only the kontirsav row whose kulcs matches a.kulcs is overwritten. Unlike the
            // insert, programkod, s55, afatipid, s60–s70, kerekit, arfolyam, bankid, kipontoz and
            // vegleges are copied without null-to-0 defaults. kruserid and rogzdat are left as
            // they were.
            if (uj == 1)
            {
                IQueryable<kontirsav> kdz = wkdcx.kontirsav.Where(x => x.kulcs == a.kulcs);
                foreach (kontirsav k in kdz)
                {
                    k.idoszak_azonosito = a.idoszak_azonosito;
                    k.konyvtip = a.konyvtip;
                    k.fiokkod = a.fiokkod;
                    k.programkod = a.programkod;
                    k.sorazonosito = (a.sorazonosito ?? 0);
                    k.s05 = a.s05;
                    k.s20 = a.s20;
                    k.s25 = a.s25;
                    k.s27 = a.s27;
                    k.s30 = (string.IsNullOrEmpty(a.s30) ? null : a.s30);
                    k.s35 = (a.s35 != null ? a.s35 : string.Empty).Trim();
                    k.s40 = (a.s40 != null ? a.s40 : string.Empty).Trim();
                    k.s45 = (string.IsNullOrEmpty(a.s45) ? null : a.s45);
                    k.s50 = (string.IsNullOrEmpty(a.s50) ? null : a.s50);
                    k.s55 = a.s55;
                    k.afatipid = a.afatipid;
                    k.s60 = a.s60;
                    k.s65 = a.s65;
                    k.s70 = a.s70;
                    k.partnerid = (a.partnerid ?? 0);
                    k.s85 = a.s85;
                    k.s90 = (string.IsNullOrEmpty(a.s90) ? null : a.s90);
                    k.s95 = (string.IsNullOrEmpty(a.s95) ? null : a.s95);
                    k.devertek = (a.devertek ?? 0);
                    k.devrovnev = (a.devrovnev == null ? "HUF" : a.devrovnev);
                    k.kerekit = a.kerekit;
                    k.afadat = a.afadat;
                    k.arfolyam = a.arfolyam;
                    k.devarf = a.devarf;
                    k.bankid = a.bankid;
                    k.fdat = a.fdat;
                    k.pbiz = (string.IsNullOrEmpty(a.pbiz) ? null : a.pbiz);
                    k.afabais = a.afabais;
                    k.hivjell = a.hivjell;
                    k.valos = a.valos;
                    k.sorszam = a.sorszam;
                    k.kipontoz = a.kipontoz;
                    k.bizonylatid = a.bizonylatid;
                    k.vegleges = a.vegleges;
                    k.afagyujt = (string.IsNullOrEmpty(a.afagyujt) ? null : a.afagyujt);
                    k.devafa = (a.devafa ?? 0);
                    k.devnetto = (a.devnetto ?? 0);
                    k.kereszt = (a.kereszt == 0 ? 1 : a.kereszt);

                }
            }
            // With any uj other than 0 or 1, nothing is added or changed here. The call only saves
            // what is already pending in wkdcx.
            wkdcx.SaveChanges();
            // This copies the key that ad holds after the save back into the caller's a, so the
            // caller can refer to the inserted row.
            if (uj == 0) a.kulcs = ad.kulcs;
            return true;
        }
        /// <summary>
        /// Returns all kontirsav rows of one idoszak_azonosito, ordered by kulcs, or an empty list
        /// if there are none. ToList runs inside the using block, so the entities are loaded before
        /// the context is disposed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kontirsav> GetAllKontirsav(Int32 iid)
        {
            List<kontirsav> conts = new List<kontirsav>();
            using (var DataContext = new kontirdataEntities(ConnString))
            {
                conts = DataContext.kontirsav.Where(x => x.idoszak_azonosito == iid).OrderBy(k => k.kulcs).ToList();
            }
            return conts;

        }
        /// <summary>
        /// Returns the kontirsavr rows with the given sorazonosito whose programkod is 503 or 504,
        /// ordered by kulcs. The list is built before the context is disposed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kontirsavr> GetAllKontirsavr503or504(int sorazonosito)
        {
            List<kontirsavr> conts = new List<kontirsavr>();
            using (var DataContext = new kontirdataEntities(ConnString))
            {
                conts = DataContext.kontirsavr.Where(x => x.sorazonosito == sorazonosito && (x.programkod == 503 || x.programkod == 504)).OrderBy(k => k.kulcs).ToList();
            }
            return conts;

        }

        /// <summary>
        /// Returns true when at least one kontirsavr row has programkod 502. The OrderBy has no
        /// effect on the count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetExistsKontirsavr502()
        {
            bool szam = false;
            using (var DataContext = new kontirdataEntities(ConnString))
            {
                szam = DataContext.kontirsavr.Where(x => x.programkod == 502).OrderBy(k => k.kulcs).Count() > 0;
            }
            return szam;

        }

        /// <summary>
        /// Blocks changing or deleting a row whose hivjell is "M" or "T". In that case it returns
        /// false and puts the user message into err, which says the opening or closing posting
        /// cannot be modified and the user should leave the list. For any other hivjell, including
        /// null, it returns true and leaves err unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool ModiTorolNyito(kontirsavdisplay kadat, ref string err)
        {
            if (kadat.hivjell == "M" || kadat.hivjell == "T")
            {
                err = "A nyitó/zárókonyvelés nem módosítható, görgetőből lépjen ki! ";
                return false;
            }
            return true;
        }
    }
}
