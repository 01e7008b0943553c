/*
 * Reads and writes three tables through Entity Framework: kkamat rate rows, atvezetes transfer
 * rows and akkeszkoz entries. The write methods take a newormodi code. Code 0 adds the passed
 * entity, 1 copies fields onto matching rows, and 2 (kkamat and atvezetes only) removes matching
 * rows. Each write then saves through the shared wkdc context and returns true, or returns false
 * on any exception. Most read methods open a new kontirdataEntities context on ConnString for each
 * call. GetAkkeszkoztipusok instead reads wkdc, and the akkeszkoz readers wrap rows in
 * akkeszkozdisplay objects whose label text is chosen by switching on stored codes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using KifejezesKiertekeloLib;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity.Infrastructure;
using System.Windows;
using System.Linq.Expressions;
using System.Data.Entity.Migrations;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Rows are matched on ervkezd alone, so an update or delete affects every row sharing that
        /// start value. A newormodi other than 0, 1 or 2 changes nothing here but still calls
        /// SaveChanges, which commits whatever else is pending on wkdc.
        /// </summary>
        public bool KkamatMuv(kkamat adat, short newormodi)
        {
        try
        {
            if (newormodi == 0) wkdc.kkamat.Add(adat);
            if (newormodi == 1)
                {
                    var kkamats = from c in wkdc.kkamat
                                  where c.ervkezd == adat.ervkezd
                                  select c;
                    foreach (var kkamat in kkamats)
                    {
                        kkamat.keskamat = adat.keskamat;
                    }
                }

            if (newormodi == 2)
                {
                    var kkamats = from c in wkdc.kkamat
                                  where c.ervkezd == adat.ervkezd
                                  select c;
                    foreach (var kkamat in kkamats)
                    {
                        wkdc.kkamat.Remove(kkamat);
                    }
                }

            // A single SaveChanges commits the add, update or delete. Any exception from the query
            // or the save lands in the catch, so callers only see false.
            wkdc.SaveChanges();
            return true;
        }
        catch
        {
            return false;
        }
        }

        /// <summary>
        /// Returns all rows of period iid, sorted by at01 only. An empty list means the period has
        /// no transfers.
        /// </summary>
        public List<atvezetes> GetAllAtvezetes(short iid)
        {
            kontirdataEntities ctx = new kontirdataEntities(ConnString);
            List<atvezetes> ret =
              (from Sample in ctx.atvezetes
               where Sample.idoszak_azonosito == iid
               orderby Sample.at01
               select Sample)
              .ToList();
            return ret;
        }

        /// <summary>
        /// The period plus at01, at02 and at03 form the lookup key. FirstOrDefault returns null
        /// when no row matches.
        /// </summary>
        public atvezetes EgyAtvezetesKiolvas(short iid, string at01, string at02, string at03)
        {
            kontirdataEntities ctx = new kontirdataEntities(ConnString);
            atvezetes ret =
                        (from Sample in ctx.atvezetes
                         where Sample.idoszak_azonosito == iid && Sample.at01 == at01 && Sample.at02 == at02 && Sample.at03 == at03
                         select Sample)
                        .FirstOrDefault();
            return ret;
        }

        public bool AtvezetesbMuv(atvezetes adat, short newormodi)
        {
            try
            {
                // An empty note is turned into null, so an empty and a missing note are stored the
                // same way. Mode 1 will then also write null into the matched rows.
                adat.megn = string.IsNullOrEmpty(adat.megn) ? null : adat.megn;
                if (newormodi == 0) wkdc.atvezetes.Add(adat);
                if (newormodi == 1)
                {
                    // The match uses the same four-field key as EgyAtvezetesKiolvas. Only megn is
                    // copied, so the key fields of existing rows never change here.
                    var atvezetess = from c in wkdc.atvezetes
                                     where c.idoszak_azonosito == adat.idoszak_azonosito && c.at01 == adat.at01 && c.at02 == adat.at02 && c.at03 == adat.at03
                                     select c;
                    foreach (var atvezetes in atvezetess)
                    {
                        atvezetes.megn= adat.megn;
                    }
                }

                if (newormodi == 2)
                {
                    var atvezetess = from c in wkdc.atvezetes
                                     where c.idoszak_azonosito == adat.idoszak_azonosito && c.at01 == adat.at01 && c.at02 == adat.at02 && c.at03 == adat.at03
                                     select c;
                    foreach (var atvez in atvezetess)
                    {
                        wkdc.atvezetes.Remove(atvez);
                    }
                }


                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public List<akkeszkozdisplay> GetAkkeszkoztipusok()
        {
            var lstret = new List<akkeszkozdisplay>();

            // Takes each distinct akkeszkozkod present in wkdc.akkeszkoz, producing one display
            // entry per code rather than per row.
            var jos = wkdc.akkeszkoz.OrderBy(x => x.akkeszkozkod).Select(y => y.akkeszkozkod).Distinct();
            foreach (int joo in jos)
            {
                akkeszkozdisplay newadat = new akkeszkozdisplay();
                newadat.akkeszkozkod=joo;
                // Codes 602 and 604 to 610 get a fixed label. Any other code, 603 included, leaves
                // koddispl at its default but is still added to the list.
                switch (joo)
                {
                    case 602:
                        newadat.koddispl = "059 -> Vagyon ( 0-defi./+többlet)";
                        break;
                    case 604:
                        newadat.koddispl = "060 -> Vagyon (+ defi./ 0-hiány)";
                        break;
                    case 605:
                        newadat.koddispl = "061 -> Eredm. J./Ért. Elsz. J.+/Adók";
                        break;
                    case 606:
                        newadat.koddispl = "062 -> Terv szerinti éves amortizáció";
                        break;
                    case 607:
                        newadat.koddispl = "063 -> Megjelenítendő K számla";
                        break;
                    case 608:
                        newadat.koddispl = "064 -> Megjelenítendő T számla";
                        break;
                    case 609:
                        newadat.koddispl = "065 -> Tárgyévi écs. - mérlegtétel";
                        break;
                    case 610:
                        newadat.koddispl = "066 -> Tárgyévi écs. - bevétel";
                        break;
                }
                lstret.Add(newadat);
            }
            return lstret;
        }

        /// <summary>
        /// Loads the rows of one code in akkeszkozsorrend order into a separate context. Each row's
        /// fields are copied into a new akkeszkozdisplay.
        /// </summary>
        public List<akkeszkozdisplay> GetAllAkkeszkozkodszerint(int akkeszkozkod)
        {
            kontirdataEntities ctx = new kontirdataEntities(ConnString);
            var lstret = new List<akkeszkozdisplay>();
            List<akkeszkoz> ret =
              (from Sample in ctx.akkeszkoz
               where Sample.akkeszkozkod== akkeszkozkod
               orderby Sample.akkeszkozsorrend
               select Sample)
              .ToList();
            foreach (akkeszkoz joo in ret)
            {
                akkeszkozdisplay newadat = new akkeszkozdisplay();
                newadat.akkeszkozkod = joo.akkeszkozkod;
                newadat.akkeszkmegj = joo.akkeszkmegj;
                newadat.akkeszkozsorrend = joo.akkeszkozsorrend;
                newadat.akkfkszk = joo.akkfkszk;
                newadat.akkfkszt = joo.akkfkszt;
                newadat.akkk = joo.akkk;
                newadat.akkt = joo.akkt;

                // akkk 0 shows the K account number itself, taken from akkfkszk. Values 1 to 6
                // show a category label, with 4 and 5 sharing the same text. Any other value
                // leaves kdispl unset.
                switch (joo.akkk)
                {
                    case 0:
                        newadat.kdispl = joo.akkfkszk;
                        break;
                    case 1:
                        newadat.kdispl = "Eredmény";
                        break;
                    case 2:
                        newadat.kdispl = "Költség";
                        break;
                    case 3:
                        newadat.kdispl = "Ráfordítás";
                        break;
                    case 4:
                        newadat.kdispl = "Eszköz (Aktív) összesítő mérleg sor válasz";
                        break;
                    case 5:
                        newadat.kdispl = "Eszköz (Aktív) összesítő mérleg sor válasz";
                        break;
                    case 6:
                        newadat.kdispl = "Forrás (Passzív) összes.mérl. sor válasz";
                        break;
                }

                // Mirrors the K-side switch for the T side. akkt 0 shows the akkfkszt account
                // number, and values 1 to 6 show the same category labels.
                switch (joo.akkt)
                {
                    case 0:
                        newadat.tdispl = joo.akkfkszt;
                        break;
                    case 1:
                        newadat.tdispl = "Eredmény";
                        break;
                    case 2:
                        newadat.tdispl = "Költség";
                        break;
                    case 3:
                        newadat.tdispl = "Ráfordítás";
                        break;
                    case 4:
                        newadat.tdispl = "Eszköz (Aktív) összesítő mérleg sor válasz";
                        break;
                    case 5:
                        newadat.tdispl = "Eszköz (Aktív) összesítő mérleg sor válasz";
                        break;
                    case 6:
                        newadat.tdispl = "Forrás (Passzív) összes.mérl. sor válasz";
                        break;
                }

                lstret.Add(newadat);
            }
        return lstret;
        }

        /// <summary>
        /// Only add (0) and update (1) are handled. Any other code just saves pending wkdc changes
        /// and returns true unless that save fails.
        /// </summary>
        public bool AkkEszkozMuv(akkeszkoz adat, short newormodi)
        {
            try
            {
                if (newormodi == 0) wkdc.akkeszkoz.Add(adat);
                if (newormodi == 1)
                {
                    // A row is identified by its code together with its sort position
                    // akkeszkozsorrend.
                    var akkess = from c in wkdc.akkeszkoz
                                     where c.akkeszkozkod == adat.akkeszkozkod && c.akkeszkozsorrend == adat.akkeszkozsorrend
                                 select c;
                    foreach (var akkes in akkess)
                    {
                        // Which account is copied depends on the stored row's akkt, not the
                        // incoming one. For example, a stored row with akkt 0 takes adat.akkfkszt,
                        // while a stored row with akkt 3 takes adat.akkfkszk instead.
                        if (akkes.akkt == 0) akkes.akkfkszt = adat.akkfkszt; else akkes.akkfkszk = adat.akkfkszk;
                    }
                }


                // The update is committed here. If the save throws, the method returns false.
                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
