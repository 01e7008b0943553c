/*
 * Reads and writes the period parameter text and the company profile text, lists the ledger
 * accounts of a period, and builds SQL condition fragments from comma-separated account lists.
 * Several methods come in two forms. The save methods on the class's shared wkdc context call
 * SaveChanges themselves, while those given a caller's kontirdataEntities only change tracked
 * entities. GetIdoszakParam and GetCegadatok return the value of the last row their query yields,
 * falling back to a fixed string. GetAlldevizaszamlaszamdisplay appends the Fokonyviszamok2like
 * fragment to a raw SQL query and reads each account's chosen currency from the hpparam text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // Idoszakok adatok lekérdezése - Számvitel
        public string GetIdoszakParam(kontirdataEntities _wkdc, DateTime d0)
        {
            // Returned unchanged when no period covers d0.
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);

            // A period with no end date counts as open-ended through DateTime.MaxValue. Each
            // matching row overwrites retval, so with overlapping periods the last one yielded
            // wins, in the database's order since there is no orderby. d0 is compared with its
            // time part here, whereas GetIdoszak truncates it first.
            foreach (string il in
                from il in _wkdc.idoszak
                where (il.idoszak_kezdete <= d0 && d0 <= (il.idoszak_vege ?? DateTime.MaxValue))
                select il.hpparam)
            {
                retval = il;
            }

            return retval;
        }

        public bool SaveParam(int idoszak_id, string hpparam)
        {
            try
            {

                // Every row with this id gets the new text; if none matches, nothing changes and
                // the method still returns true.
                foreach (var nparam in
                    from nparam in wkdc.idoszak
                    where (nparam.idoszak_azonosito == idoszak_id)
                    select nparam)
                {
                    nparam.hpparam = hpparam;
                }
                // Saving through the shared context also writes any other changes it is tracking.
                wkdc.SaveChanges();

                return true;
            }
            catch
            {

            }
            // Reached only when the query, the update or the save threw; the exception itself is
            // discarded.
            return false;

        }

        public bool SaveParam(kontirdataEntities _wkdc, int idoszak_id, string hpparam)
        {
            try
            {

                // Only entities tracked by _wkdc are modified and nothing is written until the
                // caller saves that context, so true means the update was staged, not stored.
                foreach (var nparam in
                    from nparam in _wkdc.idoszak
                    where (nparam.idoszak_azonosito == idoszak_id)
                    select nparam)
                {
                    nparam.hpparam = hpparam;
                }

                return true;
            }
            catch
            {

            }
            return false;

        }




        public idoszakwidthparams GetIdoszak(DateTime d0)
        {
            // Drops the time of day, so when idoszak_vege holds a midnight date, a time on that
            // last day still matches.
            d0 = d0.Date;
            // Searches the in-memory prgvar.idoszakok list rather than the database; List.Find
            // returns the first covering period.
            idoszakwidthparams retval = prgvar.idoszakok.Find(delegate(idoszakwidthparams bk) { return (bk.idoszak_kezdete <= d0 && d0 <= (bk.idoszak_vege)); });

            // Callers always get an object, an empty idoszakwidthparams when no period matches, so
            // no null check is needed.
            if (retval == null) retval = new idoszakwidthparams();
            return retval;
        }




        // Cégadatok paramétereinek lekérdezése
        public string GetCegadatok()
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);

            // Keeps the profile of the last krceg row yielded; an empty table leaves the default
            // in place.
            foreach (var pc in
                from pc in wkdc.krceg
                select pc.profile)
            {
                retval = pc;
            }
            // A null, empty or whitespace-only stored profile is treated like a missing one and
            // replaced with the same default.
            if (string.IsNullOrWhiteSpace(retval))
                retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);
            return retval;
        }

        /// <summary>
        /// Same steps as the parameterless form, but it reads through the caller's context.
        /// </summary>
        public string GetCegadatok(kontirdataEntities _wkdc)
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);

            foreach (var pc in
                from pc in _wkdc.krceg
                select pc.profile)
            {
                retval = pc;
            }
            if (string.IsNullOrWhiteSpace(retval))
                retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(75016);
            return retval;
        }

        public bool SaveCegParam(string profile)
        {
            try
            {

                // Overwrites the profile on every krceg row, so all rows end up with the same
                // text.
                foreach (var nparam in
                    from nparam in wkdc.krceg
                    select nparam)
                {
                    nparam.profile = profile;
                }
                wkdc.SaveChanges();

                return true;
            }
            catch
            {

            }
            return false;

        }

        public bool SaveCegParam(kontirdataEntities _wkdc, string profile)
        {
            try
            {

                // The change stays tracked in _wkdc until the caller saves it.
                foreach (var nparam in
                    from nparam in _wkdc.krceg
                    select nparam)
                {
                    nparam.profile = profile;
                }
                return true;
            }
            catch
            {

            }
            return false;

        }

        // Egy üzleti évhez tartozó 01 számlák lekérdezése
        public List<szamlatukor> GetAllSzamlatukor(int iid, bool osszesitois = true)
        {
            // With osszesitois true every account of the period is returned; otherwise only those
            // whose f00 equals a fixed value. Both lists are sorted by f01.
            if (osszesitois)
                return (from t in wkdc.szamlatukor
                        where t.idoszak_azonosito == iid
                        orderby t.f01
                        select t).ToList();
            else
            {
                string f00 = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(52822);
                return (from t in wkdc.szamlatukor
                        where t.idoszak_azonosito == iid && t.f00 == f00
                        orderby t.f01
                        select t).ToList();
            }
        }

        // Egy üzleti évhez tartozó 01 számlák lekérdezése
        public List<fokonyvitorzsdisplay> GetAllSzamlatukorDisplay(int iid)
        {
            // Builds its own context from ConnString instead of the shared wkdc, so pending
            // changes in wkdc do not affect what is read.
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            List<fokonyvitorzsdisplay> retval = new List<fokonyvitorzsdisplay>();
            foreach (szamlatukor t in
                from t in _wkdc.szamlatukor
                where t.idoszak_azonosito == iid
                orderby t.f01
                select t)
            {
                // egyenlegdispl gets one fixed text when egyenleg is 1 and another for any other
                // value, 0 included.
                retval.Add(new fokonyvitorzsdisplay { egyenleg = t.egyenleg, f00 = t.f00, f01 = t.f01, f02 = t.f02, hasznalt = t.hasznalt, idegen = t.idegen, idoszak_azonosito = t.idoszak_azonosito, 
                    egyenlegdispl = t.egyenleg == 1 ? fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76648) : fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76638) });
            }
            return retval;
        }

        public string Fokonyviszamok2like(string szamlak)
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56988);
            // Example: "12,,34,12" splits into "12", "", "34", "12"; the filter drops the empty
            // entry and Distinct leaves "12", "34", so two conditions are emitted.
            string[] speciszamlak = szamlak.Split(',');
            var uniquespeciszamlak = speciszamlak.Where(k => !String.IsNullOrEmpty(k)).Distinct();
            foreach (string specszam in uniquespeciszamlak)
            {
                // Because Distinct leaves each value once, only the final element equals Last()
                // and gets the closing text, while the others get the joining text. Last() re-runs
                // the query on each pass.
                if (specszam != uniquespeciszamlak.Last())
                    retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76658) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76682);
                else
                    retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76658) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76698);
            }
            retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6412);
            // The assembled text is compared with a fixed value and swapped for a fallback on a
            // match. With no non-empty entries the loop adds nothing, leaving only the opening and
            // closing texts.
            if (retval == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76706)) retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76714);
            return retval;
        }
        /// <summary>
        /// Follows the one-argument form, but each condition is prefixed with attr so the caller
        /// picks the column or expression; the fallback also starts with attr.
        /// </summary>
        public string Fokonyviszamok2like(string szamlak, string attr)
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56988);
            string[] speciszamlak = szamlak.Split(',');
            var uniquespeciszamlak = speciszamlak.Where(k => !String.IsNullOrEmpty(k)).Distinct();
            foreach (string specszam in uniquespeciszamlak)
            {
                if (specszam != uniquespeciszamlak.Last())
                    retval += attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76732) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76682);
                else
                    retval += attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76732) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76698);
            }
            retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6412);
            if (retval == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76706)) retval = attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76750);
            return retval;
        }
        public string Fokonyviszamok2notlike(string szamlak, string attr)
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56988);
            string[] speciszamlak = szamlak.Split(',');
            var uniquespeciszamlak = speciszamlak.Where(k => !String.IsNullOrEmpty(k)).Distinct();
            foreach (string specszam in uniquespeciszamlak)
            {
                // Items are joined by a different text than in the like forms, while the last item
                // takes the same closing text.
                if (specszam != uniquespeciszamlak.Last())
                    retval += attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76762) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76788);
                else
                    retval += attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76762) + specszam.Replace("'", "''") + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76698);
            }
            retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6412);
            if (retval == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76706)) retval = attr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76750);
            return retval;
        }
        public string Fokonyviszamok2likeS27S27(string szamlak)
        {
            string retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(56988);
            string[] speciszamlak = szamlak.Split(',');
            var uniquespeciszamlak = speciszamlak.Where(k => !String.IsNullOrEmpty(k)).Distinct();
            foreach (string specszam in uniquespeciszamlak)
            {
                // Each quote becomes four, that is, doubled twice, and the escaped value is
                // inserted twice in every condition.
                string nestedszam = specszam.Replace("'", "''''");
                if (specszam != uniquespeciszamlak.Last())
                    retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76806) + nestedszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76830) + nestedszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76682);
                else
                    retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76806) + nestedszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76830) + nestedszam + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76698);
            }
            retval += fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6412);
            if (retval == fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76706)) retval = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76866);
            return retval;
        }

        public List<devizaszamlaszamdisplay> GetAlldevizaszamlaszamdisplay(int iid, string szamlak, string hpparam)
        {
            List<devizaszamlaszamdisplay> retval = new List<devizaszamlaszamdisplay>();
            // The fragment is concatenated into the query text, while iid is passed as a separate
            // query parameter.
            string orderby = Fokonyviszamok2like(szamlak);

            foreach (szamlatukor il in wkdc.Database.SqlQuery<szamlatukor>(fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(76884) + orderby, iid))
            {
                devizaszamlaszamdisplay dd = new devizaszamlaszamdisplay();
                dd.f01 = il.f01;
                dd.f02 = il.f02;
                dd.devizak = GetAllDevizatipII();
                // A blank entry with empty devrovnev is inserted at position 0, so each account's
                // currency list starts with an empty choice.
                devizatipdispl ures = new devizatipdispl();
                ures.displ = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77028);
                ures.dt.devrovnev = "";
                ures.devrovnev = "";
                dd.devizak.Insert(0, ures);
                // The key is a fixed prefix plus the account number f01, so each account has its
                // own entry in hpparam; an empty string is passed as the last argument.
                dd.selecteddeviza = strproc.FindStringParam(hpparam, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(77038) + il.f01, "");
                retval.Add(dd);
            }

            return retval;
        }
    }
}
