/*
 * Reads and maintains bank statement data through short-lived kontirdataEntities contexts, each
 * opened on ConnString and disposed at the end of its method, so no tracked entity is shared
 * between calls. One method turns the coding lines of a statement item into display rows carrying
 * the partner name and an amount chosen by the header currency, and two others overwrite single
 * fields of a statement header. The rest list, add or update, and delete rows of two lookup
 * tables, fixbankszamla and banktranmegj. Their write operations return false on any exception
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using kontirdotnet;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Builds display rows for the coding lines of one statement item, ordered by s25. The
        /// item's header supplies the currency that decides erteks: when the header dnem is "F" the
        /// row shows s60, otherwise devertek. Partner names are looked up with one query per line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kivonattetelkontirozdisplay> Getkivonattetelkontiroz(int id)
        {

            using var dbContext = new kontirdataEntities(ConnString);
            var kivonattetel = dbContext.kivonattetel.FirstOrDefault(x => x.kivonattetelid == id);
            var kivonatfej = dbContext.kivonatfej.FirstOrDefault(x => x.kivonatfejid == kivonattetel.kivonatfejid); 
            var deviza = kivonatfej.dnem;


            // Materialized with ToList before the loop, so the partner queries below run on the
            // same context after this result has been fully read.
            var deases = (from x in dbContext.kivonattetelkontiroz where x.kivonattetelid == id orderby x.s25 select x).ToList();
            var talan = new List<kivonattetelkontirozdisplay>();
            foreach (var item in deases)
            {
                string partnernev = string.Empty;
                // With a partnerid of 0 no lookup is made and the name stays empty. It also stays
                // empty when no partner row matches.
                if (item.partnerid!=0)
                {
                    var partner = dbContext.partner.FirstOrDefault(x => x.partnerid == item.partnerid);
                    // The name is nev1 and nev2 joined by one space and trimmed. For example, nev1
                    // "Alfa" with nev2 null gives "Alfa".
                    partnernev = partner != null ? (partner.nev1 + " " + partner.nev2).Trim() : string.Empty;
                }
                talan.Add(new kivonattetelkontirozdisplay() {arfolyam = item.arfolyam, devertek = item.devertek, s60 = item.s60, s50 = item.s50, s45 = item.s45, s40 = item.s40, s30 = item.s30, s25 = item.s25, s20 = item.s20, partnerid = item.partnerid, pnev = partnernev, kivonattetelkontirozid = item.kivonattetelkontirozid, kivonattetelid = item.kivonattetelid, kereszt = item.kereszt, devizanem=item.devizanem, erteks= deviza == "F" ? item.s60 : item.devertek});
            }
            return talan;
        }

        /// <summary>
        /// Overwrites the bankfokszam of the header with kivonatfejid id. Nothing is saved when no
        /// header has that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setkivonatfokonyviszam(string bankszam, string fkszam, int id)
        {
            using var dbContext = new kontirdotnet.kontirdataEntities(ConnString);
            var kfej = dbContext.kivonatfej.FirstOrDefault(x => x.kivonatfejid == id);
            if (kfej != null)
            {
                kfej.bankfokszam = fkszam;
                dbContext.SaveChanges();
            }
        }
        /// <summary>
        /// Same pattern for the header's kivbizszam: it is overwritten only when a header with that
        /// id exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setkivonatsorszam(string sorszam, int id)
        {
            using var dbContext = new kontirdotnet.kontirdataEntities(ConnString);
            var kfej = dbContext.kivonatfej.FirstOrDefault(x => x.kivonatfejid == id);
            if (kfej != null)
            {
                kfej.kivbizszam = sorszam;
                dbContext.SaveChanges();
            }
        }
        /// <summary>
        /// Returns every fixbankszamla row ordered by bankszam, loaded fully before the context is
        /// disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kontirdotnet.fixbankszamla> Getfixszamlaszamok()
        {

            using (var dbContext = new kontirdotnet.kontirdataEntities(ConnString))
            {
                var deases = dbContext.fixbankszamla.OrderBy(x => x.bankszam).ToList();
                return deases;
            }
        }

        /// <summary>
        /// When uj is true, fa is inserted as a new row. Otherwise bankszam, displaynev,
        /// ellenszamla, megjegyzes and megnevezes are copied onto the stored row with the same
        /// bankallandoid. If no such row exists nothing changes, yet true is still returned. Any
        /// exception, including one from SaveChanges, gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool fixbankujmodi(kontirdotnet.fixbankszamla fa, bool uj)
        {
            using (var dbContext = new kontirdotnet.kontirdataEntities(ConnString))
            {
                try
                {

                    if (uj)
                    {
                        dbContext.fixbankszamla.Add(fa);
                    }
                    else
                    {
                        // The stored row is edited rather than fa being attached, so only the five
                        // listed fields can change.
                        var darab = dbContext.fixbankszamla.FirstOrDefault(x => x.bankallandoid == fa.bankallandoid);
                        if (darab != null)
                        {
                            darab.bankszam = fa.bankszam;
                            darab.displaynev = fa.displaynev;
                            darab.ellenszamla = fa.ellenszamla;
                            darab.megjegyzes = fa.megjegyzes;
                            darab.megnevezes = fa.megnevezes;
                        }
                    }
                    dbContext.SaveChanges();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes the fixbankszamla row with bankallandoid id. A failure in the lookup, the
        /// removal or the save returns false instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool fixbanktorol(int id)
        {
            try
            {
                using (var dbContext = new kontirdotnet.kontirdataEntities(ConnString))
                {
                    dbContext.fixbankszamla.Remove(dbContext.fixbankszamla.FirstOrDefault(x => x.bankallandoid == id));
                    dbContext.SaveChanges();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns all banktranmegj rows ordered by displaynev.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kontirdotnet.banktranmegj> Getbanknoteszamlaszamok()
        {

            using var dbContext = new kontirdotnet.kontirdataEntities(ConnString);
            var deases = dbContext.banktranmegj.OrderBy(x => x.displaynev).ToList();
            return deases;
        }

        /// <summary>
        /// Same add-or-update scheme as fixbankujmodi, applied to banktranmegj. Rows are matched by
        /// bankmegjid and seven fields are copied on update.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool banknoteujmodi(kontirdotnet.banktranmegj fa, bool uj)
        {
            using (var dbContext = new kontirdotnet.kontirdataEntities(ConnString))
            {
                try
                {

                    if (uj)
                    {
                        dbContext.banktranmegj.Add(fa);
                    }
                    else
                    {
                        var darab = dbContext.banktranmegj.FirstOrDefault(x => x.bankmegjid == fa.bankmegjid);
                        if (darab != null)
                        {
                            darab.displaynev = fa.displaynev;
                            darab.bankkozlemeny = fa.bankkozlemeny;
                            darab.bankmegj = fa.bankmegj;
                            darab.banktrankod = fa.banktrankod;
                            darab.ellenszamla = fa.ellenszamla;
                            darab.megjegyzes = fa.megjegyzes;
                            darab.megnevezes = fa.megnevezes;
                        }
                    }
                    dbContext.SaveChanges();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes the banktranmegj row with bankmegjid id and reports any failure as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool banknotetorol(int id)
        {
            try
            {
                using (var dbContext = new kontirdotnet.kontirdataEntities(ConnString))
                {
                    dbContext.banktranmegj.Remove(dbContext.banktranmegj.FirstOrDefault(x => x.bankmegjid == id));
                    dbContext.SaveChanges();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

}
