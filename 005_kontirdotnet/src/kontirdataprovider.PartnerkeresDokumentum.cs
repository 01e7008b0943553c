/*
 * Provides partner lookups and document persistence for the data provider. The tax-number search
 * loads partners whose tax number shares the first eight characters of the input. The similar-name
 * filter takes a caller-supplied partner list and keeps those whose combined name scores at least
 * 80 percent. Both return detached copies in which null text fields become empty strings. Two
 * small helpers fill a settlement text box from a postal code and test whether a tax-number prefix
 * exists. DokumentumNewOrModi opens one transaction on a fresh context and passes that context to
 * DokumentumMuv and DokKatMuv, so the document row and its category link commit or roll back
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Returns every partner whose stored tax number starts with the first eight characters of
        /// adoszam; "12345678-2-41" searches for the prefix "12345678", and a shorter input is used
        /// whole. A null context argument falls back to the provider's wkdc context. Null input
        /// gives an empty list, and any exception returns whatever was copied so far.
        /// </summary>
        public List<partner> PartnerekKeresAdoszam(kontirdataEntities _wkdcx, string adoszam)
        {
            kontirdataEntities _wkdc = _wkdcx ?? wkdc;
            List<partner> partnerek = new List<partner>();
            if (adoszam is null)
            {
                return partnerek;
            }
            try
            {
                var has = adoszam.Substring(0, Math.Min(adoszam.Length, 8));
                // ToList runs the query once, so the loop below works on loaded entities rather
                // than on a live query.
                var pcst = _wkdc.partner.Where(s => s.adoszam.StartsWith(has)).ToList();
                foreach (partner i in pcst)
                {
                    // Each match is copied into a new partner object instead of returning the
                    // loaded entity. Null string fields become String.Empty so callers can use
                    // them without null checks, and all other fields are copied as is.
                    var tempPartner = new partner();
                    tempPartner.partnerid = i.partnerid;
                    tempPartner.pidregi = i.pidregi;
                    tempPartner.nev1 = i.nev1 is null ? String.Empty : i.nev1;
                    tempPartner.nev2 = i.nev2 is null ? String.Empty : i.nev2;
                    tempPartner.orszag = i.orszag is null ? String.Empty : i.orszag;
                    tempPartner.irsz = i.irsz is null ? String.Empty : i.irsz;
                    tempPartner.telepules = i.telepules is null ? String.Empty : i.telepules;
                    tempPartner.utca = i.utca is null ? String.Empty : i.utca;
                    tempPartner.megjegyzes = i.megjegyzes is null ? String.Empty : i.megjegyzes;
                    tempPartner.vevofszam = i.vevofszam is null ? String.Empty : i.vevofszam;
                    tempPartner.szallitofszam = i.szallitofszam is null ? String.Empty : i.szallitofszam;
                    tempPartner.engtermek = i.engtermek;
                    tempPartner.engforg = i.engforg;
                    tempPartner.engpartcsoport = i.engpartcsoport;
                    tempPartner.megjelenik = i.megjelenik;
                    tempPartner.fizmodtip = i.fizmodtip;
                    tempPartner.csodjelzo = i.csodjelzo;
                    tempPartner.csjelzoindok = i.csjelzoindok is null ? String.Empty : i.csjelzoindok;
                    tempPartner.ugyintezo = i.ugyintezo is null ? String.Empty : i.ugyintezo;
                    tempPartner.telefon = i.telefon is null ? String.Empty : i.telefon;
                    tempPartner.fax = i.fax is null ? String.Empty : i.fax;
                    tempPartner.email = i.email is null ? String.Empty : i.email;
                    tempPartner.adoszam = i.adoszam is null ? String.Empty : i.adoszam;
                    tempPartner.euadoszam = i.euadoszam is null ? String.Empty : i.euadoszam;
                    tempPartner.bankszam = i.bankszam is null ? String.Empty : i.bankszam;
                    tempPartner.artipid = i.artipid;
                    tempPartner.atutalasnap = i.atutalasnap;
                    tempPartner.kruserid = i.kruserid;
                    tempPartner.hasznalt = i.hasznalt;
                    tempPartner.kulsoid = i.kulsoid;
                    tempPartner.kozterjell = i.kozterjell is null ? String.Empty : i.kozterjell;
                    tempPartner.hazszam = i.hazszam is null ? String.Empty : i.hazszam;
                    tempPartner.epulet = i.epulet is null ? String.Empty : i.epulet;
                    tempPartner.lepcsohaz = i.lepcsohaz is null ? String.Empty : i.lepcsohaz;
                    tempPartner.emelet = i.emelet is null ? String.Empty : i.emelet;
                    tempPartner.ajto = i.ajto is null ? String.Empty : i.ajto;
                    tempPartner.engi = i.engi;
                    tempPartner.jovengszam = i.jovengszam is null ? String.Empty : i.jovengszam;
                    tempPartner.mukengszam = i.mukengszam is null ? String.Empty : i.mukengszam;
                    tempPartner.idegenid = i.idegenid;
                    tempPartner.param = i.param;
                    partnerek.Add(tempPartner);
                }
                return partnerek;
            }
            catch
            {
                return partnerek;
            }
        }

        /// <summary>
        /// Filters pcst to partners whose nev1+nev2 matches ujadat's nev1+nev2 with a score of at
        /// least 80 percent, returning the same kind of copies as the tax-number search. The
        /// context parameter is not used. A null list, or any exception during matching, returns
        /// the list collected so far.
        /// </summary>
        public List<partner> PartnerekKeresHasonlo(kontirdataEntities _wkdcx, partner ujadat, List<partner> pcst)
        {
            List<partner> partnerek = new List<partner>();
            try
            {
                foreach (partner i in pcst)
                {
                    // Null name parts concatenate as empty strings, so a partner with only nev1 is
                    // compared on nev1 alone.
                    var mm = new WordsMatching.MatchsMaker(i.nev1 + i.nev2, ujadat.nev1 + ujadat.nev2);
                    // The matcher score is scaled to percent: 0.85 becomes 85 and passes the 80
                    // threshold below, while 0.79 becomes 79 and is dropped.
                    float bav = mm.Score * 100;
                    // An exact 100 is lowered to 99.9999 before the threshold check, and it still
                    // passes.
                    if (bav == 100f)
                        bav = 99.9999f;
                    if (bav >= 80f)
                    {
                        var tempPartner = new partner();
                        tempPartner.partnerid = i.partnerid;
                        tempPartner.pidregi = i.pidregi;
                        tempPartner.nev1 = i.nev1 is null ? String.Empty : i.nev1;
                        tempPartner.nev2 = i.nev2 is null ? String.Empty : i.nev2;
                        tempPartner.orszag = i.orszag is null ? String.Empty : i.orszag;
                        tempPartner.irsz = i.irsz is null ? String.Empty : i.irsz;
                        tempPartner.telepules = i.telepules is null ? String.Empty : i.telepules;
                        tempPartner.utca = i.utca is null ? String.Empty : i.utca;
                        tempPartner.megjegyzes = i.megjegyzes is null ? String.Empty : i.megjegyzes;
                        tempPartner.vevofszam = i.vevofszam is null ? String.Empty : i.vevofszam;
                        tempPartner.szallitofszam = i.szallitofszam is null ? String.Empty : i.szallitofszam;
                        tempPartner.engtermek = i.engtermek;
                        tempPartner.engforg = i.engforg;
                        tempPartner.engpartcsoport = i.engpartcsoport;
                        tempPartner.megjelenik = i.megjelenik;
                        tempPartner.fizmodtip = i.fizmodtip;
                        tempPartner.csodjelzo = i.csodjelzo;
                        tempPartner.csjelzoindok = i.csjelzoindok is null ? String.Empty : i.csjelzoindok;
                        tempPartner.ugyintezo = i.ugyintezo is null ? String.Empty : i.ugyintezo;
                        tempPartner.telefon = i.telefon is null ? String.Empty : i.telefon;
                        tempPartner.fax = i.fax is null ? String.Empty : i.fax;
                        tempPartner.email = i.email is null ? String.Empty : i.email;
                        tempPartner.adoszam = i.adoszam is null ? String.Empty : i.adoszam;
                        tempPartner.euadoszam = i.euadoszam is null ? String.Empty : i.euadoszam;
                        tempPartner.bankszam = i.bankszam is null ? String.Empty : i.bankszam;
                        tempPartner.artipid = i.artipid;
                        tempPartner.atutalasnap = i.atutalasnap;
                        tempPartner.kruserid = i.kruserid;
                        tempPartner.hasznalt = i.hasznalt;
                        tempPartner.kulsoid = i.kulsoid;
                        tempPartner.kozterjell = i.kozterjell is null ? String.Empty : i.kozterjell;
                        tempPartner.hazszam = i.hazszam is null ? String.Empty : i.hazszam;
                        tempPartner.epulet = i.epulet is null ? String.Empty : i.epulet;
                        tempPartner.lepcsohaz = i.lepcsohaz is null ? String.Empty : i.lepcsohaz;
                        tempPartner.emelet = i.emelet is null ? String.Empty : i.emelet;
                        tempPartner.ajto = i.ajto is null ? String.Empty : i.ajto;
                        tempPartner.engi = i.engi;
                        tempPartner.jovengszam = i.jovengszam is null ? String.Empty : i.jovengszam;
                        tempPartner.mukengszam = i.mukengszam is null ? String.Empty : i.mukengszam;
                        tempPartner.idegenid = i.idegenid;
                        tempPartner.param = i.param;
                        // Overwrites the csjelzoindok value copied above with the similarity text;
                        // a score of 85 gives "Hasonló név 85.00%", with the decimal separator
                        // taken from the current culture.
                        tempPartner.csjelzoindok = "Hasonló név " + bav.ToString("F2") + "%";
                        partnerek.Add(tempPartner);
                    }
                }

                return partnerek;
            }
            catch
            {
                return partnerek;
            }
        }

        /// <summary>
        /// Returns the euadoszam of the partner with partnerid pid, or an empty string when none
        /// exists; if several rows match, the last one read wins. There is no fallback for a null
        /// context here, and a stored null euadoszam is returned as null.
        /// </summary>
        public string GetEUadoszam(kontirdataEntities _wkdcx, int pid)
        {
            string retVal = string.Empty;
            var pcst0 = _wkdcx.partner.Where(s => s.partnerid == pid).ToList();
            foreach (partner i in pcst0)
            {
                retVal = i.euadoszam;
            }

            return retVal;
        }

        /// <summary>
        /// Fills an empty settlement text box from a postal code, and leaves it unchanged when it
        /// already has text or irsz is blank.
        /// </summary>
        public void Irszamexit(System.Windows.Controls.TextBox telepules, string irsz)
        {
            if (string.IsNullOrEmpty(telepules.Text) && !string.IsNullOrWhiteSpace(irsz))
            {
                // A postal code starting with "9" sets the fixed text "Külföld" without any
                // database lookup.
                if (irsz.SafeSubstring(0, 1) == "9")
                {
                    telepules.Text = "Külföld";
                }
                else
                {
                    // Otherwise the settlement is taken from the first partner on the provider's
                    // wkdc context with exactly this postal code; no match leaves the box empty.
                    var fp = wkdc.partner.Where(x => x.irsz == irsz).FirstOrDefault();
                    if (fp != null)
                        telepules.Text = fp.telepules ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Tells whether any partner's tax number starts with the first eight characters of asz.
        /// Inputs that yield fewer than eight characters return false without a query. It uses its
        /// own short-lived context built from ConnString, which the using block disposes.
        /// </summary>
        public bool Partnerexistadoszamalapjan(string asz)
        {
            asz = asz.SafeSubstring(0, 8);
            if (asz.Length < 8)
                return false;
            using (var wkdcadoexist = new kontirdataEntities(ConnString))
            {
                partner pkereso = wkdcadoexist.partner.Where(x => x.adoszam.StartsWith(asz)).FirstOrDefault();
                return pkereso != null;
            }
        }

        /// <summary>
        /// Adds, updates or deletes a document on the given context and saves at once. newormodi 0
        /// inserts adat, 1 copies its fields onto the stored row with the same dokid, and 2 deletes
        /// that row together with its dockat links. Returns adat.dokid after saving for modes 0 and
        /// 1, 0 for delete, and -1 on any exception; any other mode value only saves pending
        /// changes and returns adat.dokid.
        /// </summary>
        public int DokumentumMuv(kontirdataEntities _wkdc, dokumentumok adat, short newormodi)
        {
            try
            {
                short ret = 0;
                if (newormodi == 0)
                {
                    // An empty remark is stored as null, the same rule the update branch applies.
                    if (string.IsNullOrEmpty(adat.dokmegjegyzes))
                        adat.dokmegjegyzes = null;
                    _wkdc.dokumentumok.Add(adat);
                }

                if (newormodi == 1)
                {
                    var crz = _wkdc.dokumentumok.Where(s => s.dokid == adat.dokid);
                    foreach (var i in crz)
                    {
                        i.biztipid = adat.biztipid;
                        i.bszam = adat.bszam;
                        i.ev = adat.ev;
                        i.dokguid = adat.dokguid;
                        i.dokmegjegyzes = string.IsNullOrEmpty(adat.dokmegjegyzes) ? null : adat.dokmegjegyzes;
                        i.doknev = adat.doknev;
                        i.partnerid = adat.partnerid;
                    }
                }

                if (newormodi == 2)
                {
                    var crz = _wkdc.dokumentumok.Where(s => s.dokid == adat.dokid);
                    foreach (var i in crz)
                    {
                        // Every dockat row for the document is marked for removal along with it,
                        // so both go out in the same SaveChanges.
                        var dokkat = _wkdc.dockat.Where(s => s.dokid == i.dokid);
                        foreach (var i2 in dokkat)
                            _wkdc.dockat.Remove(i2);
                        _wkdc.dokumentumok.Remove(i);
                    }
                }

                // One SaveChanges writes whichever change was made. When called from
                // DokumentumNewOrModi it runs inside that method's open transaction, so a later
                // rollback still undoes it.
                _wkdc.SaveChanges();
                if (newormodi == 2)
                    return ret;
                // For an insert this is the dokid the entity holds after SaveChanges;
                // DokumentumNewOrModi treats only a positive value as a saved document.
                return adat.dokid;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Creates, edits or deletes the document described by dadat in one database transaction on
        /// a new context, using the same 0/1/2 mode codes as DokumentumMuv. Returns the DokKatMuv
        /// result when a category row is written, 0 when none is, and -1 after a rollback. dadat is
        /// passed by ref so a new document's id is written back to the caller.
        /// </summary>
        public int DokumentumNewOrModi(ref dokdisplayseged dadat, short newormodi)
        {
            int dokid = 0;
            kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString);
            DbContextTransaction transaction = null;
            int ret = 0;
            try
            {
                // The connection is opened before BeginTransaction so that both SaveChanges calls,
                // the one inside DokumentumMuv and the final one below, share this connection and
                // transaction.
                _wkdc.Database.Connection.Open();
                transaction = _wkdc.Database.BeginTransaction();
                dokumentumok dad = new dokumentumok();
                dockat dkd = new dockat();
                dad.biztipid = dadat.biztipid;
                dad.bszam = dadat.bszam;
                dad.dokguid = dadat.dokguid;
                dad.dokid = dadat.dokid;
                dad.dokmegjegyzes = dadat.dokmegjegyzes;
                dad.doknev = dadat.doknev;
                dad.ev = dadat.ev;
                dad.partnerid = dadat.partnerid;
                // Only a positive id from DokumentumMuv leads to the category link; its -1 failure
                // value skips the link, and the transaction is still committed.
                if (newormodi == 0) // new
                {
                    dokid = DokumentumMuv(_wkdc, dad, newormodi);
                    if (dokid > 0)
                    {
                        dadat.dokid = dokid;
                        dkd.dokid = dokid;
                        dkd.kategoriaid = dadat.kategoriaid;
                        // DokKatMuv receives the same context, so the link is saved within this
                        // transaction.
                        ret = DokKatMuv(_wkdc, dkd, newormodi);
                    }
                }

                // Editing changes only the name and remark on the stored row, and an empty remark
                // is written as given, not turned into null as DokumentumMuv does.
                if (newormodi == 1)
                {
                    dokid = dadat.dokid;
                    var crz = _wkdc.dokumentumok.Where(s => s.dokid == dokid);
                    foreach (var i in crz)
                    {
                        i.dokmegjegyzes = dadat.dokmegjegyzes;
                        i.doknev = dadat.doknev;
                    }

                    // When the category changed, the link with the old category is deleted and a
                    // new one is added through DokKatMuv in insert mode. An unchanged category
                    // writes no link and leaves the result at 0.
                    if (dadat.kategoriaid_old != dadat.kategoriaid)
                    {
                        int kategoriaid_old = dadat.kategoriaid_old;
                        var crz2 = _wkdc.dockat.Where(s => s.dokid == dokid && s.kategoriaid == kategoriaid_old);
                        foreach (var i2 in crz2)
                            _wkdc.dockat.Remove(i2);
                        dadat.dokid = dadat.dokid;
                        dkd.dokid = dadat.dokid;
                        dkd.kategoriaid = dadat.kategoriaid;
                        ret = DokKatMuv(_wkdc, dkd, 0);
                    }
                }

                // Delete marks the document and every category link for its dokid for removal; the
                // rows are deleted at the SaveChanges below.
                if (newormodi == 2)
                {
                    dokid = dadat.dokid;
                    var crz = _wkdc.dokumentumok.Where(s => s.dokid == dokid);
                    foreach (var i in crz)
                        _wkdc.dokumentumok.Remove(i);
                    var wkatg = _wkdc.dockat.Where(s => s.dokid == dokid);
                    foreach (var i2 in wkatg)
                        _wkdc.dockat.Remove(i2);
                }

                _wkdc.SaveChanges();
                // Commit follows a successful final save. Any exception before it rolls back
                // everything done on this context, including rows DokumentumMuv already saved.
                transaction.Commit();
                return ret;
            }
            catch
            {
                if (transaction != null)
                    transaction.Rollback();
                return -1;
            }
            finally
            {
                // The connection opened above is closed here on both success and failure.
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }
    }
}
