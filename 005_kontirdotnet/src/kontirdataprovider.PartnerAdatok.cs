/*
 * Reads and writes partner master data through the shared wkdc context: partner groups in
 * pcsoptip, a partner's pkontakt row with tipus 0, vevő-kártya rows in partnerkulsoid, and single
 * partner and telephely rows. The write methods take a newormodi code: 0 inserts, 1 updates and 2
 * deletes. Each write method calls SaveChanges once at the end and turns any exception into a
 * sentinel result (-1 or an empty string). The read helpers fill an object the caller passes by
 * ref. They first reset its key fields, so a key of 0 or empty means nothing was found, and they
 * return false only when an exception occurs.
 */
namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns every pcsoptip row sorted by pcsnev as a new list; an empty table gives an empty
        /// list, not null.
        /// </summary>
        public List<pcsoptip> GetAllPartnercsoport()
        {
            var retvalue = new List<pcsoptip>();

            retvalue = wkdc.pcsoptip.OrderBy(a => a.pcsnev).ToList();

            return retvalue;
        }


        /// <summary>
        /// newormodi selects the action: 0 adds adat, 1 copies its fields onto the stored rows with
        /// the same pcstipid, and 2 deletes through the pcsoptip_torol stored procedure; any other
        /// value only runs SaveChanges. The result is the procedure's output flag for a delete,
        /// otherwise adat.pcstipid, and -1 when anything throws.
        /// </summary>
        public int PartnerCsoportMuv(pcsoptip adat, short newormodi)
        {

            try
            {
                // Missing flags get defaults before anything is stored: engi becomes 0, and
                // engforg, engpartner and engtermek become 1; values already set are kept.
                adat.engi = adat.engi == null ? 0 : adat.engi;
                adat.engforg = adat.engforg == null ? 1 : adat.engforg;
                adat.engpartner = adat.engpartner == null ? 1 : adat.engpartner;
                adat.engtermek = adat.engtermek == null ? 1 : adat.engtermek;

                short retortek = 0;

                if (newormodi == 0)
                {
                    // The returned pcstipid is read only after SaveChanges, so a key the store
                    // generates on insert is already filled in by then.
                    wkdc.pcsoptip.Add(adat);
                }

                if (newormodi == 1)
                {
                    // The update matches on pcstipid only; if no row matches, nothing changes and
                    // the id is still returned.
                    var kelmenjenek = (from a in wkdc.pcsoptip
                                       where (a.pcstipid == adat.pcstipid)
                                       select a);
                    // Each matching row gets the four flags and the name from adat; its pcstipid
                    // is left as it is.
                    foreach (pcsoptip olvas in kelmenjenek)
                    {
                        olvas.engforg = adat.engforg;
                        olvas.engi = adat.engi;
                        olvas.engpartner = adat.engpartner;
                        olvas.engtermek = adat.engtermek;
                        olvas.pcsnev = adat.pcsnev;
                    }
                }

                if (newormodi == 2)
                {
                    // pcsoptip_torol writes its result into the output parameter named sikeres,
                    // which is read back as a short and returned in place of the id.
                    var retortekk = new System.Data.Entity.Core.Objects.ObjectParameter("sikeres", 0);
                    retortekk.Value = 0; var retvalue = wkdc.pcsoptip_torol(adat.pcstipid, retortekk);
                    retortek = Convert.ToInt16(retortekk.Value);
                }

                // SaveChanges on the shared wkdc also writes any other changes that context is
                // tracking, not only the ones made in this call.
                wkdc.SaveChanges();

                return newormodi == 2 ? Convert.ToInt32(retortek) : adat.pcstipid;
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// Returns the partner's first pkontakt row with tipus 0, or a new empty pkontakt when
        /// there is none, so callers never receive null.
        /// </summary>
        public pkontakt GetLevCim(int partnerid)
        {
            pkontakt retvalue = wkdc.pkontakt.Where(a => a.partnerid == partnerid && a.tipus == 0).FirstOrDefault();
            if (retvalue == null) retvalue = new pkontakt();
            return retvalue;
        }

        public bool SetLevCim(pkontakt levcim)
        {
            var retortekk = new System.Data.Entity.Core.Objects.ObjectParameter("RETORTEK", 0);
            retortekk.Value = 0;
            return Convert.ToInt16(retortekk.Value) == 1;
        }


        /// <summary>
        ///     Vevő kártya adat létrehozás, módosítás, törlés. A módosítás, illetve a törlés a partnerid/kulsoid kulcsa 
        ///     alapján keres.
        /// </summary>
        /// <param name="adat">A módosítás/rögzítés által feldolgozott adat</param>
        /// <param name="newormodi">
        ///     0: új adat rögzítése
        ///     1: a vevő kártya adatainak módosítása
        ///     2: vevő kártya törlése
        /// </param>

        public string VevokartyaMuv(partnerkulsoid adat, short newormodi)
        {
            try
            {
                // Empty contact strings are stored as null, so an empty field and a missing one
                // look the same in the table.
                adat.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                adat.faxszam = string.IsNullOrEmpty(adat.faxszam) ? null : adat.faxszam;
                adat.szemely = string.IsNullOrEmpty(adat.szemely) ? null : adat.szemely;
                adat.telfonszam = string.IsNullOrEmpty(adat.telfonszam) ? null : adat.telfonszam;
                // Every occurrence of BUtility.vkkopitulgyfelid is removed from kulsoid before any
                // lookup, so inserts, matches and the returned key all use the stripped value; a
                // null kulsoid throws here and the method returns an empty string.
                adat.kulsoid = adat.kulsoid.Replace(BUtility.vkkopitulgyfelid, string.Empty);

                if (newormodi == 0)
                {
                    var olvas = (from a in wkdc.partnerkulsoid
                                 where (a.kulsoid == adat.kulsoid)
                                 select (a));
                    // kulsoid must be unique across all partners for an insert: if any row already
                    // has it, nothing is added and kulsoid is blanked, so the method returns an
                    // empty string.
                    if (olvas.Count() == 0)
                    {
                        wkdc.partnerkulsoid.Add(adat);
                    }
                    else
                    {
                        adat.kulsoid = string.Empty;
                    }
                }

                if (newormodi == 1)
                {
                    // Update and delete need both partnerid and the stripped kulsoid to match;
                    // only the four contact fields are overwritten.
                    var olvas = (from a in wkdc.partnerkulsoid
                                 where (a.partnerid == adat.partnerid) && (a.kulsoid == adat.kulsoid)
                                 select (a));
                    foreach (partnerkulsoid olvasas in olvas)
                    {
                        olvasas.email = adat.email;
                        olvasas.faxszam = adat.faxszam;
                        olvasas.szemely = adat.szemely;
                        olvasas.telfonszam = adat.telfonszam;
                    }
                }

                if (newormodi == 2)
                {
                    var olvas = (from a in wkdc.partnerkulsoid
                                 where (a.partnerid == adat.partnerid) && (a.kulsoid == adat.kulsoid)
                                 select (a));
                    foreach (partnerkulsoid olvasas in olvas)
                    {
                        // Every row matching the pair is removed; finding none is not an error and
                        // the kulsoid is still returned.
                        wkdc.partnerkulsoid.Remove(olvasas);
                    }
                }

                wkdc.SaveChanges();

                // On success the caller gets the stripped kulsoid, which is empty after a
                // duplicate insert; any exception also gives an empty string.
                return adat.kulsoid;
            }
            catch
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Egy partner adatainak kiolvasása
        /// </summary> 
        /// <param name="_wkdcx">
        /// A használtata adatforrass kontextus 
        /// </param>
        /// <param name="partnerid">
        /// A kiolvasandó keresés kuicsa 
        /// </param>
        /// <param name="adat">
        /// A gépben használt partner tábla adatszemélyisége. A kiolvasott adatokat ebbe a referenciába 
        /// másoskjuk bellé.
        /// </param>

        public bool Egypartnerkiolvas(kontirdataEntities _wkdcx, int partnerid, ref partner adat)
        {
            try
            {
                // A null context falls back to the shared wkdc.
                kontirdataEntities wkdcx = _wkdcx ?? this.wkdc;
                adat.partnerid = 0;
                var olvas = (from a in wkdcx.partner where (a.partnerid == partnerid) select a);
                // All fields are cleared before reading, so an unknown partnerid leaves adat blank
                // with partnerid 0 while the method still returns true; false only means an
                // exception occurred, which includes a null adat.
                adat.partnerid = 0;
                adat.pidregi = 0;
                adat.nev1 = string.Empty;
                adat.nev2 = string.Empty;
                adat.orszag = string.Empty;
                adat.irsz = string.Empty;
                adat.telepules = string.Empty;
                adat.utca = string.Empty;
                adat.megjegyzes = string.Empty;
                adat.vevofszam = string.Empty;
                adat.szallitofszam = string.Empty;
                adat.engtermek = 0;
                adat.engforg = 0;
                adat.engpartcsoport = 0;
                adat.megjelenik = 0;
                adat.fizmodtip = 0;
                adat.csodjelzo = 0;
                adat.csjelzoindok = string.Empty;
                adat.ugyintezo = string.Empty;
                adat.telefon = string.Empty;
                adat.fax = string.Empty;
                adat.email = string.Empty;
                adat.adoszam = string.Empty;
                adat.euadoszam = string.Empty;
                adat.bankszam = string.Empty;
                adat.artipid = 0;
                adat.atutalasnap = 0;
                adat.kruserid = 0;
                adat.hasznalt = 0;
                adat.kulsoid = string.Empty;
                adat.kozterjell = string.Empty;
                adat.hazszam = string.Empty;
                adat.epulet = string.Empty;
                adat.lepcsohaz = string.Empty;
                adat.emelet = string.Empty;
                adat.ajto = string.Empty;
                adat.engi = 0;
                adat.jovengszam = string.Empty;
                adat.mukengszam = string.Empty;
                adat.idegenid = string.Empty;
                adat.param = "";
                adat.csopadoszam = string.Empty;
                // If several rows match, the values of the last one read are the ones left in
                // adat.
                foreach (var i in olvas)
                {
                    adat.partnerid = i.partnerid;
                    adat.pidregi = i.pidregi;
                    // Most text fields turn null into an empty string, but kulsoid, idegenid,
                    // param and csopadoszam are copied as stored and can be null.
                    adat.nev1 = (i.nev1 == null) ? String.Empty : i.nev1;
                    adat.nev2 = (i.nev2 == null) ? String.Empty : i.nev2;
                    adat.orszag = (i.orszag == null) ? String.Empty : i.orszag;
                    adat.irsz = (i.irsz == null) ? String.Empty : i.irsz;
                    adat.telepules = (i.telepules == null) ? String.Empty : i.telepules;
                    adat.utca = (i.utca == null) ? String.Empty : i.utca;
                    adat.megjegyzes = (i.megjegyzes == null) ? String.Empty : i.megjegyzes;
                    adat.vevofszam = (i.vevofszam == null) ? String.Empty : i.vevofszam;
                    adat.szallitofszam = (i.szallitofszam == null) ? String.Empty : i.szallitofszam;
                    adat.engtermek = i.engtermek;
                    adat.engforg = i.engforg;
                    adat.engpartcsoport = i.engpartcsoport;
                    adat.megjelenik = i.megjelenik;
                    adat.fizmodtip = i.fizmodtip;
                    adat.csodjelzo = i.csodjelzo;
                    adat.csjelzoindok = (i.csjelzoindok == null) ? String.Empty : i.csjelzoindok;
                    adat.ugyintezo = (i.ugyintezo == null) ? String.Empty : i.ugyintezo;
                    adat.telefon = (i.telefon == null) ? String.Empty : i.telefon;
                    adat.fax = (i.fax == null) ? String.Empty : i.fax;
                    adat.email = (i.email == null) ? String.Empty : i.email;
                    adat.adoszam = (i.adoszam == null) ? String.Empty : i.adoszam;
                    adat.euadoszam = (i.euadoszam == null) ? String.Empty : i.euadoszam;
                    adat.bankszam = (i.bankszam == null) ? String.Empty : i.bankszam;
                    adat.artipid = i.artipid;
                    adat.atutalasnap = i.atutalasnap;
                    adat.kruserid = i.kruserid;
                    adat.hasznalt = i.hasznalt;
                    adat.kulsoid = i.kulsoid;
                    adat.kozterjell = (i.kozterjell == null) ? String.Empty : i.kozterjell;
                    adat.hazszam = (i.hazszam == null) ? String.Empty : i.hazszam;
                    adat.epulet = (i.epulet == null) ? String.Empty : i.epulet;
                    adat.lepcsohaz = (i.lepcsohaz == null) ? String.Empty : i.lepcsohaz;
                    adat.emelet = (i.emelet == null) ? String.Empty : i.emelet;
                    adat.ajto = (i.ajto == null) ? String.Empty : i.ajto;
                    adat.engi = i.engi;
                    adat.jovengszam = (i.jovengszam == null) ? String.Empty : i.jovengszam;
                    adat.mukengszam = (i.mukengszam == null) ? String.Empty : i.mukengszam;
                    adat.idegenid = i.idegenid;
                    adat.param = i.param;
                    adat.csopadoszam = i.csopadoszam;
                }
                return true;
            }

            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Copies the telephely row with telephelyid into adat. Only partnerid and telephelyid are
        /// reset beforehand, so after a miss the other fields keep whatever adat held, and
        /// telephelyid 0 marks the miss. Strings are copied as stored, nulls included. There is no
        /// fallback context, so a null wkdcx makes the method return false.
        /// </summary>
        private bool EgyTelephelykiolvas(kontirdataEntities wkdcx, int telephelyid, ref telephely adat)
        {

            try
            {
                adat.partnerid = 0;
                adat.telephelyid = 0;
                var olvas = (from a in wkdcx.telephely where (a.telephelyid == telephelyid) select a);
                foreach (var i in olvas)
                {
                    adat.partnerid = i.partnerid;
                    adat.telephelyid = i.telephelyid;
                    adat.orszag = i.orszag;
                    adat.irsz = i.irsz;
                    adat.telepules = i.telepules;
                    adat.utca = i.utca;
                    adat.ugyintezo = i.ugyintezo;
                    adat.telefon = i.telefon;
                    adat.fax = i.fax;
                    adat.email = i.email;
                    adat.kozterjell = i.kozterjell;
                    adat.hazszam = i.hazszam;
                    adat.epulet = i.epulet;
                    adat.lepcsohaz = i.lepcsohaz;
                    adat.emelet = i.emelet;
                    adat.ajto = i.ajto;
                }
                return true;
            }

            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Egy Vevő kártya adatainak kiolvasása
        /// </summary> 
        /// <param name="wkdcx">
        /// A használtata adatforrass kontextus 
        /// </param>
        /// <param name="partnerid">
        /// A kiolvasandó adat kereséi kulcsa 
        /// </param>
        /// <param name="kulsoid">
        /// A kiolvasandó adat kereséi kulcsa kiegészítése
        /// </param>
        /// <param name="adat">
        /// A gépben használt vevő kártya adattípusa. A kiolvasott adatokat ebbe a referenciába 
        /// másoskjuk bellé.
        /// </param>
        private bool EgyVevokartyaadatkiolvas(kontirdataEntities wkdcx, int partnerid, string kulsoid, ref partnerkulsoid adat)
        {

            try
            {
                // Only kulsoid and partnerid are reset, so after a miss the contact fields still
                // hold adat's earlier values; an empty kulsoid and partnerid 0 mark the miss.
                adat.kulsoid = string.Empty;
                adat.partnerid = 0;
                var olvas = (from a in wkdcx.partnerkulsoid where (a.partnerid == partnerid && a.kulsoid == kulsoid) select a);
                foreach (var i in olvas)
                {
                    adat.partnerid = i.partnerid;
                    adat.faxszam = i.faxszam;
                    adat.kulsoid = i.kulsoid;
                    adat.szemely = i.szemely;
                    adat.telfonszam = i.telfonszam;
                    adat.email = i.email;
                }
                return true;
            }

            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Works like the overload above but matches on kulsoid alone; if several partners share
        /// that kulsoid, the last row read is the one left in adat.
        /// </summary>
        private bool EgyVevokartyaadatkiolvas(kontirdataEntities wkdcx, string kulsoid, ref partnerkulsoid adat)
        {

            try
            {
                adat.kulsoid = string.Empty;
                adat.partnerid = 0;
                var olvas = (from a in wkdcx.partnerkulsoid where (a.kulsoid == kulsoid) select a);
                foreach (var i in olvas)
                {
                    adat.partnerid = i.partnerid;
                    adat.faxszam = i.faxszam;
                    adat.kulsoid = i.kulsoid;
                    adat.szemely = i.szemely;
                    adat.telfonszam = i.telfonszam;
                    adat.email = i.email;
                }
                return true;
            }

            catch
            {
                return false;
            }
        }
    }
}
