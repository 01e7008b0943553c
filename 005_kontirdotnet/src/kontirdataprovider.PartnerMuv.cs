/*
 * Loads, saves, deletes and bulk-imports partners. GetPartnerModiAdat prepares the edit model: the
 * group list plus a copy of the partner that no context tracks. PartnerMuv dispatches on newormodi
 * to PartnerInsertModi or the partner_torol procedure and can add a primary group membership.
 * PartnerImport reads an .xml or .xlsx file and feeds each row through PartnerInsertModi inside
 * one database transaction. PartnerInsertModi is where empty strings become null and missing flags
 * get their defaults before SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Spire.Xls;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace kontirdotnet
{
    public partial class kontirdataprovider 
    {



        /// <summary>
        /// Builds the model an edit form needs: every partner group plus the partner with id pid,
        /// or a blank partner when pid is 0.
        /// </summary>
        public PartnerModiAdat GetPartnerModiAdat(int pid)
        {
            PartnerModiAdat adat = new PartnerModiAdat();


            // The group list gets an extra first entry with pcstipid 0 and the name "Cég adatok";
            // it exists only in this list, not in the table.
            adat.cs = (from ti in wkdc.pcsoptip orderby ti.pcsnev select ti).ToList();
            pcsoptip adat1 = new pcsoptip();
            adat1.pcsnev = "Cég adatok";
            adat1.pcstipid = 0;
            adat.cs.Insert(0, adat1);

            // pid 0 means a new partner: a blank entity with artipid, fizmodtip and csodjelzo set
            // to 0.
            if (pid==0)
            {
                adat.p = new partner();
                adat.p.artipid = 0;
                adat.p.fizmodtip = 0;
                adat.p.csodjelzo = 0;
            }
            else
            {
                // The stored row is read through a separate context and copied field by field into
                // a new partner that no context tracks, so edits to the model do not change
                // tracked entities. An unknown pid leaves a blank partner with partnerid 0.
                kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
                IQueryable<partner> lekerd = from x in _wkdc.partner where x.partnerid == pid select x;
                partner p = new partner();
                foreach (partner t in lekerd)
                {
                    p.partnerid = t.partnerid;
                    p.pidregi = t.pidregi;
                    p.nev1 = t.nev1;
                    p.nev2 = t.nev2;
                    p.orszag = t.orszag;
                    p.irsz = t.irsz;
                    p.telepules = t.telepules;
                    p.utca = t.utca;
                    p.megjegyzes = t.megjegyzes;
                    p.vevofszam = t.vevofszam;
                    p.szallitofszam = t.szallitofszam;
                    p.engtermek = t.engtermek;
                    p.engforg = t.engforg;
                    p.engpartcsoport = t.engpartcsoport;
                    p.megjelenik = t.megjelenik;
                    p.fizmodtip = t.fizmodtip;
                    p.csodjelzo = t.csodjelzo;
                    p.csjelzoindok = t.csjelzoindok;
                    p.ugyintezo = t.ugyintezo;
                    p.telefon = t.telefon;
                    p.fax = t.fax;
                    p.email = t.email;
                    p.adoszam = t.adoszam;
                    p.euadoszam = t.euadoszam;
                    p.bankszam = t.bankszam;
                    p.artipid = t.artipid;
                    p.atutalasnap = t.atutalasnap;
                    p.kruserid = t.kruserid;
                    p.hasznalt = t.hasznalt;
                    p.kulsoid = t.kulsoid;
                    p.kozterjell = t.kozterjell;
                    p.hazszam = t.hazszam;
                    p.epulet = t.epulet;
                    p.lepcsohaz = t.lepcsohaz;
                    p.emelet = t.emelet;
                    p.ajto = t.ajto;
                    p.engi = t.engi;
                    p.jovengszam = t.jovengszam;
                    p.mukengszam = t.mukengszam;
                    p.idegenid = t.idegenid;
                    p.param = t.param;
                    p.csopadoszam = t.csopadoszam;
                }
                adat.p = p;

            }
               
                return adat;
        }

       /// <summary>
       /// Inserts adat when partnerid is 0, otherwise overwrites the stored row with the same id,
       /// then saves. Returns the partnerid, which after an insert is the value SaveChanges filled
       /// into adat, or 0 when anything throws. An update for an id that does not exist still
       /// returns that id.
       /// </summary>
       private int PartnerInsertModi(kontirdataEntities _wkdc, partner adat)
        {
            try
            {
                if (adat.partnerid == 0)
                {
                    adat.pidregi = adat.pidregi.GetValueOrDefault();
                    // Empty strings are stored as null. Missing flags get defaults: engtermek,
                    // engforg, engpartcsoport and megjelenik become 1, while fizmodtip, csodjelzo,
                    // artipid and atutalasnap become 0.
                    adat.nev1 = string.IsNullOrEmpty(adat.nev1) ? null : adat.nev1;
                    adat.nev2 = string.IsNullOrEmpty(adat.nev2) ? null : adat.nev2;
                    adat.orszag = string.IsNullOrEmpty(adat.orszag) ? null : adat.orszag;
                    adat.irsz = string.IsNullOrEmpty(adat.irsz) ? null : adat.irsz;
                    adat.telepules = string.IsNullOrEmpty(adat.telepules) ? null : adat.telepules;
                    adat.utca = string.IsNullOrEmpty(adat.utca) ? null : adat.utca;
                    adat.megjegyzes = string.IsNullOrEmpty(adat.megjegyzes) ? null : adat.megjegyzes;
                    adat.vevofszam = string.IsNullOrEmpty(adat.vevofszam) ? null : adat.vevofszam;
                    adat.szallitofszam = string.IsNullOrEmpty(adat.szallitofszam) ? null : adat.szallitofszam;
                    adat.engtermek = adat.engtermek ?? 1;
                    adat.engforg = adat.engforg ?? 1;
                    adat.engpartcsoport = adat.engpartcsoport ?? 1;
                    adat.megjelenik = adat.megjelenik ?? 1;
                    adat.fizmodtip = adat.fizmodtip ?? 0;
                    adat.csodjelzo = adat.csodjelzo ?? 0;
                    adat.csjelzoindok = string.IsNullOrEmpty(adat.csjelzoindok) ? null : adat.csjelzoindok;
                    adat.ugyintezo = string.IsNullOrEmpty(adat.ugyintezo) ? null : adat.ugyintezo;
                    adat.telefon = string.IsNullOrEmpty(adat.telefon) ? null : adat.telefon;
                    adat.fax = string.IsNullOrEmpty(adat.fax) ? null : adat.fax;
                    adat.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                    adat.adoszam = string.IsNullOrEmpty(adat.adoszam) ? null : adat.adoszam;
                    adat.euadoszam = string.IsNullOrEmpty(adat.euadoszam) ? null : adat.euadoszam;
                    adat.bankszam = string.IsNullOrEmpty(adat.bankszam) ? null : adat.bankszam;
                    adat.artipid = adat.artipid ?? 0;
                    adat.atutalasnap = adat.atutalasnap ?? 0;
                    adat.hasznalt = adat.hasznalt ?? 0;
                    adat.kulsoid = string.IsNullOrEmpty(adat.kulsoid) ? null : adat.kulsoid;
                    adat.kozterjell = string.IsNullOrEmpty(adat.kozterjell) ? null : adat.kozterjell;
                    adat.hazszam = string.IsNullOrEmpty(adat.hazszam) ? null : adat.hazszam;
                    adat.epulet = string.IsNullOrEmpty(adat.epulet) ? null : adat.epulet;
                    adat.lepcsohaz = string.IsNullOrEmpty(adat.lepcsohaz) ? null : adat.lepcsohaz;
                    adat.emelet = string.IsNullOrEmpty(adat.emelet) ? null : adat.emelet;
                    adat.ajto = string.IsNullOrEmpty(adat.ajto) ? null : adat.ajto;
                    adat.engi = adat.engi.GetValueOrDefault();
                    adat.jovengszam = string.IsNullOrEmpty(adat.jovengszam) ? null : adat.jovengszam;
                    adat.mukengszam = string.IsNullOrEmpty(adat.mukengszam) ? null : adat.mukengszam;
                    adat.idegenid = adat.idegenid;
                    adat.csopadoszam = string.IsNullOrEmpty(adat.csopadoszam) ? null : adat.csopadoszam;
                    // hasznalt is forced to 0 for a new partner, whatever the caller passed.
                    adat.hasznalt = 0;
                    // adat itself is added, so the caller's object becomes tracked by _wkdc and
                    // receives its new id from SaveChanges.
                    _wkdc.partner.Add(adat);
                }
                else
                {
                    IQueryable<partner> lekerd = from x in _wkdc.partner where x.partnerid == adat.partnerid select x;
                    foreach (partner t in lekerd)
                    {
                        // Uses the same normalisation as the insert path, except that hasznalt is
                        // kept (default 0), kruserid is copied, and a whitespace-only csopadoszam
                        // also becomes null.
                        t.partnerid = adat.partnerid;
                        t.pidregi = adat.pidregi.GetValueOrDefault();
                        t.nev1 = string.IsNullOrEmpty(adat.nev1) ? null : adat.nev1;
                        t.nev2 = string.IsNullOrEmpty(adat.nev2) ? null : adat.nev2;
                        t.orszag = string.IsNullOrEmpty(adat.orszag) ? null : adat.orszag;
                        t.irsz = string.IsNullOrEmpty(adat.irsz) ? null : adat.irsz;
                        t.telepules = string.IsNullOrEmpty(adat.telepules) ? null : adat.telepules;
                        t.utca = string.IsNullOrEmpty(adat.utca) ? null : adat.utca;
                        t.megjegyzes = string.IsNullOrEmpty(adat.megjegyzes) ? null : adat.megjegyzes;
                        t.vevofszam = string.IsNullOrEmpty(adat.vevofszam) ? null : adat.vevofszam;
                        t.szallitofszam = string.IsNullOrEmpty(adat.szallitofszam) ? null : adat.szallitofszam;
                        t.engtermek = adat.engtermek ?? 1;
                        t.engforg = adat.engforg ?? 1;
                        t.engpartcsoport = adat.engpartcsoport ?? 1;
                        t.megjelenik = adat.megjelenik ?? 1;
                        t.fizmodtip = adat.fizmodtip ?? 0;
                        t.csodjelzo = adat.csodjelzo ?? 0;
                        t.csjelzoindok = string.IsNullOrEmpty(adat.csjelzoindok) ? null : adat.csjelzoindok;
                        t.ugyintezo = string.IsNullOrEmpty(adat.ugyintezo) ? null : adat.ugyintezo;
                        t.telefon = string.IsNullOrEmpty(adat.telefon) ? null : adat.telefon;
                        t.fax = string.IsNullOrEmpty(adat.fax) ? null : adat.fax;
                        t.email = string.IsNullOrEmpty(adat.email) ? null : adat.email;
                        t.adoszam = string.IsNullOrEmpty(adat.adoszam) ? null : adat.adoszam;
                        t.euadoszam = string.IsNullOrEmpty(adat.euadoszam) ? null : adat.euadoszam;
                        t.bankszam = string.IsNullOrEmpty(adat.bankszam) ? null : adat.bankszam;
                        t.artipid = adat.artipid ?? 0;
                        t.atutalasnap = adat.atutalasnap ?? 0;
                        t.kruserid = adat.kruserid;
                        t.hasznalt = adat.hasznalt ?? 0;
                        t.kulsoid = string.IsNullOrEmpty(adat.kulsoid) ? null : adat.kulsoid;
                        t.kozterjell = string.IsNullOrEmpty(adat.kozterjell) ? null : adat.kozterjell;
                        t.hazszam = string.IsNullOrEmpty(adat.hazszam) ? null : adat.hazszam;
                        t.epulet = string.IsNullOrEmpty(adat.epulet) ? null : adat.epulet;
                        t.lepcsohaz = string.IsNullOrEmpty(adat.lepcsohaz) ? null : adat.lepcsohaz;
                        t.emelet = string.IsNullOrEmpty(adat.emelet) ? null : adat.emelet;
                        t.ajto = string.IsNullOrEmpty(adat.ajto) ? null : adat.ajto;
                        t.engi = adat.engi.GetValueOrDefault();
                        t.jovengszam = string.IsNullOrEmpty(adat.jovengszam) ? null : adat.jovengszam;
                        t.mukengszam = string.IsNullOrEmpty(adat.mukengszam) ? null : adat.mukengszam;
                        t.idegenid = adat.idegenid;
                        t.csopadoszam = string.IsNullOrWhiteSpace(adat.csopadoszam) ? null : adat.csopadoszam;
                    }
                }

                // SaveChanges runs on every call, so inside PartnerImport each row is written at
                // once within the open transaction.
                _wkdc.SaveChanges();
                return adat.partnerid;
            }
            catch 
            {
                return 0;
            }
        }

        /// <summary>
        /// Imports partners from a file, choosing the format by its extension (.xml or .xlsx,
        /// either case); any other extension imports nothing and returns true. Every row goes
        /// through PartnerInsertModi in one transaction. That transaction is committed only when
        /// every row received a nonzero id, and any exception rolls it back and returns false.
        /// </summary>
        public bool PartnerImport(string file)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            DbContextTransaction transaction = null;
            try
            {
                bool sikeres = true;
                // The connection is opened explicitly so the transaction and every SaveChanges in
                // PartnerInsertModi share it.
                _wkdc.Database.Connection.Open();
                transaction = _wkdc.Database.BeginTransaction();
                string kit = Path.GetExtension(file).ToLower();
                int pcsid = 0;
                if (kit == ".xml")
                {
                    // Each ROW element supplies PARTNER_ID as an attribute and the other fields as
                    // child elements; a missing one throws, and the whole import ends with a
                    // rollback.
                    XElement root = XElement.Load(file);
                    IEnumerable<XElement> adatok = from el in root.Elements("ROW") select el;
                    foreach (XElement a in adatok)
                    {
                        partner adat = new partner();
                        adat.partnerid = 0;
                        // PARTNER_ID fills both kulsoid and idegenid.
                        adat.kulsoid = a.Attribute("PARTNER_ID").Value;
                        adat.idegenid = a.Attribute("PARTNER_ID").Value;
                        adat.nev1 = a.Element("CIM_NEV").Value;
                        adat.orszag = a.Element("STAT_KOD").Value;
                        adat.telepules = a.Element("CITY").Value;
                        adat.irsz = a.Element("ZIP").Value;
                        adat.utca = a.Element("CIM_STR").Value;
                        adat.bankszam = a.Element("BANK_ID").Value;
                        adat.adoszam = a.Element("TAXPAGYERNO").Value;
                        adat.megjegyzes = a.Element("NOTE").Value;
                        adat.euadoszam = a.Element("EU_ADOSZAM").Value;
                        adat.email = a.Element("EMAIL1").Value;
                        if (adat.partnerid == 1)
                        {
                            continue;
                        }
                        else
                        {
                            // Fields not in the file get fixed import defaults, and kruserid is
                            // taken from prgvar.Aktuseradat.
                            adat.partnerid = 0;
                            adat.artipid = 0;
                            adat.atutalasnap = 0;
                            adat.csodjelzo = 0;
                            adat.engforg = 1;
                            adat.engi = 0;
                            adat.engpartcsoport = 1;
                            adat.engtermek = 1;
                            adat.fizmodtip = 0;
                            adat.hasznalt = 0;
                            adat.kruserid = prgvar.Aktuseradat.kruserid;
                            adat.megjelenik = 1;
                            adat.pidregi = 0;

                                adat.partnerid = PartnerInsertModi(_wkdc, adat);
                           

                            // A failed row does not stop the loop; it only clears sikeres, so
                            // nothing is committed at the end.
                            sikeres &= adat.partnerid != 0;
                            if (pcsid != 0 && adat.partnerid > 0)
                            {
                                pcsop pp = new pcsop();
                                pp.partnerid = adat.partnerid;
                                pp.pcstipid = pcsid;
                                pp.prim = 1;
                                _wkdc.pcsop.Add(pp);
                            }


                        }
                        
                    }
                }

                if (kit == ".xlsx")
                {
                    int maxellennehossz = 0;
                    int hossz = 0;
                    int vmax = 0;
                    Workbook xlswb = new Workbook();
                    // Only the first worksheet is read. Row 1 is skipped as a header, and data
                    // rows run from 2 to LastRow.
                    xlswb.LoadFromFile(file);
                    Worksheet oSheet = xlswb.Worksheets[0];
                    int row = 1;
                    int col = 1;
                    var tes = oSheet.Range[row, col];
                    string te = tes.Value;
                    int lrow = oSheet.LastRow;
                    for (int i = 2; i <= lrow; i++)
                    {
                        col = 1;
                        partner adat = new partner();
                        adat.partnerid = 0;
                        // Columns follow a fixed order: 1 nev1, 2 nev2, 3 orszag, 4 irsz, 5
                        // telepules, 6 utca, 7 kozterjell, 8–12 the remaining address parts, 13
                        // bankszam, 14 adoszam, 15 euadoszam, 16–19 contact data, 20 atutalasnap
                        // and 21 the external id. Each text is cut to the length given to
                        // SafeSubstring.
                        adat.nev1 = ExcelStringAdatOlvas(oSheet, i, 1).SafeSubstring(0, 40);
                        adat.nev2 = ExcelStringAdatOlvas(oSheet, i, 2).SafeSubstring(0, 40);
                        adat.orszag = ExcelStringAdatOlvas(oSheet, i, 3).SafeSubstring(0, 20);
                        adat.telepules = ExcelStringAdatOlvas(oSheet, i, 5).SafeSubstring(0, 30);
                        adat.irsz = ExcelStringAdatOlvas(oSheet, i, 4).SafeSubstring(0, 8);
                        adat.utca = ExcelStringAdatOlvas(oSheet, i, 6).SafeSubstring(0, 30);
                        adat.kozterjell = ExcelStringAdatOlvas(oSheet, i, 7).SafeSubstring(0, 10);
                        adat.hazszam = ExcelStringAdatOlvas(oSheet, i, 8).SafeSubstring(0, 5);
                        adat.epulet = ExcelStringAdatOlvas(oSheet, i, 9).SafeSubstring(0, 5);
                        adat.lepcsohaz = ExcelStringAdatOlvas(oSheet, i, 10).SafeSubstring(0, 5);
                        adat.emelet = ExcelStringAdatOlvas(oSheet, i, 11).SafeSubstring(0, 5);
                        adat.ajto = ExcelStringAdatOlvas(oSheet, i, 12).SafeSubstring(0, 5);
                        adat.bankszam = ExcelStringAdatOlvas(oSheet, i, 13).SafeSubstring(0, 40);
                        adat.adoszam = ExcelStringAdatOlvas(oSheet, i, 14).SafeSubstring(0, 20);
                        adat.euadoszam = ExcelStringAdatOlvas(oSheet, i, 15).SafeSubstring(0, 20);
                        adat.ugyintezo = ExcelStringAdatOlvas(oSheet, i, 16).SafeSubstring(0, 40);
                        adat.telefon = ExcelStringAdatOlvas(oSheet, i, 17).SafeSubstring(0, 20);
                        adat.fax = ExcelStringAdatOlvas(oSheet, i, 18).SafeSubstring(0, 20);
                        adat.email = ExcelStringAdatOlvas(oSheet, i, 19).SafeSubstring(0, 50);
                        short be = 0;
                        // A column-20 value that does not parse as a short leaves atutalasnap at
                        // 0.
                        short.TryParse(ExcelStringAdatOlvas(oSheet, i, 20), out be);
                        adat.atutalasnap = be;  

                        adat.kulsoid = ExcelStringAdatOlvas(oSheet, i, 21).SafeSubstring(0, 20);
                        adat.idegenid = ExcelStringAdatOlvas(oSheet, i, 21).SafeSubstring(0, 20) ?? string.Empty;
                        // maxellennehossz keeps the largest strzeroreverse result over ids of at
                        // most nine characters; for a longer id, hossz keeps the previous row's
                        // value.
                        if (adat.idegenid.Length <= 9) hossz = adat.idegenid.strzeroreverse();
                        if (hossz > maxellennehossz) maxellennehossz = hossz;

                        if (adat.partnerid == 1)
                        {
                            continue;
                        }
                        else
                        {
                            // Uses the same defaults as the XML path, except that atutalasnap
                            // keeps the value read from column 20.
                            adat.partnerid = 0;
                            adat.artipid = 0;
                            adat.csodjelzo = 0;
                            adat.engforg = 1;
                            adat.engi = 0;
                            adat.engpartcsoport = 1;
                            adat.engtermek = 1;
                            adat.fizmodtip = 0;
                            adat.hasznalt = 0;
                            adat.kruserid = prgvar.Aktuseradat.kruserid;
                            adat.megjelenik = 1;
                            adat.pidregi = 0;

                            adat.partnerid = PartnerInsertModi(_wkdc, adat);
                            // vmax ends up as the id of the last inserted row and is compared with
                            // maxellennehossz after the loop.
                            vmax = adat.partnerid;
                            sikeres &= adat.partnerid != 0;
                            if (pcsid != 0 && adat.partnerid > 0)
                            {
                                pcsop pp = new pcsop();
                                pp.partnerid = adat.partnerid;
                                pp.pcstipid = pcsid;
                                pp.prim = 1;
                                _wkdc.pcsop.Add(pp);
                            }
                        }
                    }
                    // The reseed runs only when the last new id is below maxellennehossz, so the
                    // identity is never set below the last id this import inserted.
                    if (vmax < maxellennehossz)
                    {

                        // a következő partnerazonosító a legnagyobb külső azonosító után (kontir.sql: partner.partnerid IDENTITY)
                        _wkdc.Database.ExecuteSqlCommand("DBCC CHECKIDENT ('partner', RESEED, {0})", maxellennehossz);
                    }
                    xlswb.Dispose();
                }

                // Writes anything still pending on _wkdc before the commit; without success the
                // transaction is not committed and false is returned.
                if (sikeres)
                {
                    _wkdc.SaveChanges();
                    transaction.Commit();
                }

                return sikeres;
            }
            catch
            {
                // transaction is still null only when the failure came before BeginTransaction
                // completed, for example when opening the connection threw.
                if (transaction != null) transaction.Rollback();
                return false;
            }
            finally
            {
                // The connection opened at the start is closed here on every path: success,
                // failure or exception.
                if (_wkdc.Database.Connection.State == ConnectionState.Open) _wkdc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Reads a cell by row and column as text; an empty cell gives an empty string, so callers
        /// never see null.
        /// </summary>
        private string ExcelStringAdatOlvas(Worksheet oSheet,int row,int col)
        {
            var tes = oSheet.Range[row, col];
            string te = (tes.Value == null) ? string.Empty :tes.Value.ToString();
            return te;
        }

        /// <summary>
        /// Converts the cell text with Convert.ToInt32; empty, non-numeric or out-of-range text
        /// gives 0.
        /// </summary>
        private int ExcelIntAdatOlvas(Worksheet oSheet, int row, int col)
        {
            string s = ExcelStringAdatOlvas(oSheet, row, col);
            try
            {
               
                return Convert.ToInt32(s);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the cell's NumberValue, or 0 when reading it throws.
        /// </summary>
        private double ExceldoubleAdatOlvas(Worksheet oSheet, int row, int col)
        {
            try
            {
                var tes = oSheet.Range[row, col];
                double te = tes.NumberValue;
                return te;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// newormodi 0 forces an insert, 1 updates (or inserts when adat.p.partnerid is 0), and 2
        /// deletes through partner_torol; a null _wkdc falls back to wkdc. A nonzero adat.pcstipid
        /// then adds a pcsop row that makes the partner a primary member of that group. Returns the
        /// procedure's output for a delete, otherwise the partner id (0 if PartnerInsertModi
        /// failed), and -1 on any exception.
        /// </summary>
        public int PartnerMuv(kontirdataEntities _wkdc,PartnerModiAdat adat, short newormodi)
        {
            try
            {
                if (_wkdc == null) _wkdc = this.wkdc;
                short? hibaki = 0;
                if (newormodi == 0)
                {
                    adat.p.partnerid = 0;
                    adat.p.partnerid = PartnerInsertModi(_wkdc, adat.p);
                }

                if (newormodi == 1)
                {
                    adat.p.partnerid = PartnerInsertModi(_wkdc, adat.p);
                }

                if (newormodi == 2)
                {
                    // partner_torol reports its outcome through the sikeres output parameter,
                    // which is returned to the caller instead of an id.
                    ObjectParameter hiba = new ObjectParameter("sikeres", 0);
                    hiba.Value = 0;
                    wkdc.partner_torol(adat.p.partnerid, hiba);
                    hibaki = Convert.ToInt16(hiba.Value);
                }
                
                _wkdc.SaveChanges();
                // PartnerInsertModi has already saved, so adat.p.partnerid holds the stored id
                // when the pcsop row is built.
                if (adat.pcstipid != 0)
                {
                    pcsop pcs = new pcsop();
                    pcs.partnerid = adat.p.partnerid;
                    pcs.pcstipid = adat.pcstipid;
                    pcs.prim = 1;
                    _wkdc.pcsop.Add(pcs);
                    _wkdc.SaveChanges();
                }

                if (newormodi == 2) return Convert.ToInt32(hibaki);
                return adat.p.partnerid;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Passes the partner, group, prim and add values to the pcsop_tool stored procedure and
        /// returns true only when its sikeres output equals 1. Exceptions are not caught here.
        /// </summary>
        public bool PartnerCsoportModi(int pid, int pcsid, short prim,short add)
        {
            short hibasz = 0;
            ObjectParameter hiba = new ObjectParameter("sikeres", hibasz);
            wkdc.pcsop_tool(pid, pcsid, prim, add, hiba);
                return Convert.ToInt16(hiba.Value) == 1;
        }
    }

}
