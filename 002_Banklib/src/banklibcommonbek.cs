/*
 * Validates and converts bank-statement item allocations against the current period's parameters
 * and the stored breakdown and allocation rows. EgySorFelbontasaCheck checks one breakdown row by
 * calling EddigFelbontott for per-dimension running totals and FelbonttipLetezik for code
 * existence. TetelCheckegysor checks that an item's allocation rows add up to its value.
 * kivonattetelkontiroz2kontirsav builds a new kontirsav entity from one allocation row. Each
 * method reads prgvar state (active period, home currency, accounts) and takes the entity context
 * from the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using kontirdotnet;

namespace banklib
{
    public partial class banklibcommon
    {




        /// <summary>
        /// Runs every check rather than stopping at the first failure, so err ends up holding one
        /// line per problem and the result is false if any check failed. err is cleared first, so
        /// messages from earlier calls are discarded. The three flags come from the active period's
        /// hpparam and decide which breakdown dimensions (m01, kh_kod, kv_kod) may be used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EgySorFelbontasaCheck(kontirdotnet.kontirdataEntities ent, kontirdotnet.kivonattetelkontiroz kadat, kontirdotnet.kivonatfej kfej, kontirdotnet.felbontasr fadat, ref string err)
        {
            int iid = kontirdotnet.prgvar.Aktidoszak_id;
            kontirdotnet.idoszakwidthparams idoszaka = kontirdotnet.prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
            bool VEKezelese = kontirdotnet.strproc.FindBooleanParam(idoszaka.hpparam, "kt_kvkell", false);
            bool HHKezelese = kontirdotnet.strproc.FindBooleanParam(idoszaka.hpparam, "kt_khkell", false);
            bool HKezelese = kontirdotnet.strproc.FindBooleanParam(idoszaka.hpparam, "kt_mkell", false);
            bool Forintszamla = kontirdotnet.strproc.FindIntegerParam(idoszaka.hpparam, "fve", 0) == 0;
            bool result = true;
            err = string.Empty;
            double tetelossz = 0;
            // The item total is taken in the statement header's currency: s60 for a home-currency
            // statement, otherwise devertek. The breakdown totals below are summed in the same
            // currency, so the two can be compared.
            if (kfej.dnem == kontirdotnet.prgvar.Penznemhaza)
            {
                tetelossz = Convert.ToDouble(kadat.s60);
            }
            else
            {
                tetelossz = Convert.ToDouble(kadat.devertek);
            }

            // A row counts as a breakdown only if at least one enabled dimension has a non-zero
            // code. A code set on a disabled dimension does not count here; it is reported
            // separately further down.
            bool vanFelbontas = false;
            vanFelbontas = vanFelbontas | (HKezelese && (fadat.m01 != 0));
            vanFelbontas = vanFelbontas | (HHKezelese && (fadat.kh_kod != 0));
            vanFelbontas = vanFelbontas | (VEKezelese && (fadat.kv_kod != 0));

            // The row also needs a non-zero amount. Home and foreign amounts are added together,
            // so either one alone is enough.
            if ((!vanFelbontas) || ((fadat.f_ertek + fadat.f_ertekvaluta) == 0))
            {

                result = false;
                err = err + "Költséghely, hozzárendelési szám vagy forint + devizaösszeg megadása szükséges mindegyik felbontási érték esetén!" + Environment.NewLine;
            }


            if ((HKezelese) && (fadat.m01 != 0))
            {
                // With f_id 0, EddigFelbontott sums every stored row for this key that has a
                // cost-centre code. Comparing absolute values lets negative item totals pass when
                // their breakdown stays within the same magnitude, e.g. a total of -500 with 300
                // already broken down.
                double e2 = EddigFelbontott(ent, fadat.kulcs, 0, 0, kfej.dnem);
                if (Math.Abs(e2) > Math.Abs(tetelossz))
                {
                    err = err + "Költséghelyek felbontás összege több, mint a tétel összege!" + string.Format(kontirdotnet.prgvar.numformat, tetelossz) + ":" + kfej.dnem + "," + Environment.NewLine;
                    result = false;
                }
            }

            if ((HHKezelese) && (fadat.kh_kod != 0))
            {
                double e2 = EddigFelbontott(ent, fadat.kulcs, 1, 0, kfej.dnem);
                if (Math.Abs(e2) > Math.Abs(tetelossz))
                {
                    err = err + "Hozzárendelési szám felbontás összege több, mint a tétel összege!" + string.Format(kontirdotnet.prgvar.numformat, tetelossz) + ":" + kfej.dnem + "," + Environment.NewLine;
                    result = false;
                }
            }


            if ((VEKezelese) && (fadat.kv_kod != 0))
            {
                double e2 = EddigFelbontott(ent, fadat.kulcs, 2, 0, kfej.dnem);
                if (Math.Abs(e2) > Math.Abs(tetelossz))
                {
                    err = err + "Vállalási esemény felbontás összege több, mint a tétel összege!" + string.Format(kontirdotnet.prgvar.numformat, tetelossz) + ":" + kfej.dnem + "," + Environment.NewLine;
                    result = false;
                }
            }

            // Type codes 0, 1 and 2 passed to FelbonttipLetezik match the m01, kh_kod and kv_kod
            // dimensions, as in the EddigFelbontott calls above.
            if ((fadat.m01 != 0) && (FelbonttipLetezik(ent, 0, fadat.m01.GetValueOrDefault()) == false))
            {
                err = err + "Nem létező költséghely azonosító!" + Environment.NewLine;
                result = false;
            }
            if ((fadat.kh_kod != 0) && (FelbonttipLetezik(ent, 1, fadat.kh_kod.GetValueOrDefault()) == false))
            {
                err = err + "Nem létező hozzárendelési szám azonosító!" + Environment.NewLine;
                result = false;
            }
            if ((fadat.kv_kod != 0) && (FelbonttipLetezik(ent, 2, fadat.kv_kod.GetValueOrDefault()) == false))
            {
                err = err + "Nem létező vállalási esemény azonosító!" + Environment.NewLine;
                result = false;
            }

            if ((!HKezelese) && (fadat.m01 != 0))
            {
                err = err + "A főkönyv szerinti költséghelyek kezelése nincs engedélyezve az aktuális üzleti évben!" + Environment.NewLine;
                result = false;
            }

            if ((!HHKezelese) && (fadat.kh_kod != 0))
            {
                err = err + "A hozzárendelési számok kezelése nincs engedélyezve az aktuális üzleti évben!" + Environment.NewLine;
                result = false;
            }

            if ((!VEKezelese) && (fadat.kv_kod != 0))
            {
                err = err + "A vállalási események kezelése nincs engedélyezve az aktuális üzleti évben!" + Environment.NewLine;
                result = false;
            }

            return result;

        }




        /// <summary>
        /// Returns the sum of breakdown rows with kulcstype 1 for the given key where the dimension
        /// selected by tip has a non-zero code. tip 0 selects m01, 1 selects kh_kod, and any other
        /// value selects kv_kod. The row whose f_id equals f_id is excluded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double EddigFelbontott(kontirdotnet.kontirdataEntities _wkdc, int kulcs, short tip, int f_id, String devrovnev)
        {
            double result = 0;
            foreach (var f in from felbontasr in _wkdc.felbontasr
                              where felbontasr.kulcs == kulcs && felbontasr.kulcstype == 1
                              && (tip == 0 ? felbontasr.m01 != 0 : (tip == 1 ? felbontasr.kh_kod != 0 : felbontasr.kv_kod != 0))
                              && felbontasr.f_id != f_id
                              select felbontasr)
            {
                // The home-currency amount is used when devrovnev is the home currency, and the
                // foreign amount otherwise. For example, two matching rows with f_ertek 100 and 50
                // on a home-currency statement give 150.
                result += Convert.ToDouble(devrovnev == prgvar.Penznemhaza ? f.f_ertek : f.f_ertekvaluta);

            }
            return result;
        }


        /// <summary>
        /// True when at least one felbonttipkhp record has the given type and id; duplicates do not
        /// change the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FelbonttipLetezik(kontirdotnet.kontirdataEntities wkdcx, short tipus, int id)
        {
            int result;
            result = (from felbonttipkhp in wkdcx.felbonttipkhp where (felbonttipkhp.fbonttip == (int)tipus && felbonttipkhp.felbonttipid == id) select felbonttipkhp).Count();
            return result > 0;
        }

        /// <summary>
        /// Returns false only when an exception is thrown, for example when no item exists with
        /// this id. A value mismatch still returns true and only appends to err, so callers must
        /// inspect err to detect it. The header is loaded from the item itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TetelCheckegysor(int id, kontirdotnet.kontirdataEntities ent, ref string err, kontirdotnet.kivonatfej kf)
        {
            try
            {


                kontirdotnet.kivonattetel t = ent.kivonattetel.FirstOrDefault(x => x.kivonattetelid == id);
                kontirdotnet.kivonatfej f = ent.kivonatfej.FirstOrDefault(x => x.kivonatfejid == t.kivonatfejid);

                IQueryable<kontirdotnet.kivonattetelkontiroz> kontirek = from kivonattetelkontiroz in ent.kivonattetelkontiroz
                                                                         where kivonattetelkontiroz.kivonattetelid == id
                                                                         select kivonattetelkontiroz;
                decimal ertekossz = 0;

                foreach (var kiro in kontirek)
                {
                    // Each allocation row is added when it sits on the side matching the item's
                    // direction. That means f_szamla_kr for creditdebit 1 and s_szamla_ar for
                    // creditdebit 0; every other row is subtracted. Example: a credit item with
                    // rows of 100 on f_szamla_kr and 30 on another account gives 70, which must
                    // equal t.ertek. Null amounts count as 0.
                    if (f.dnem == kontirdotnet.prgvar.Penznemhaza)
                    {
                        if ((t.creditdebit == 1 && kiro.s20 == prgvar.f_szamla_kr) || (t.creditdebit == 0 && kiro.s20 == prgvar.s_szamla_ar))
                        {
                            ertekossz += kiro.s60 ?? 0;
                        }
                        else
                        {
                            ertekossz -= kiro.s60 ?? 0;
                        }
                    }
                    else
                    {
                        if ((t.creditdebit == 1 && kiro.s20 == prgvar.f_szamla_kr) || (t.creditdebit == 0 && kiro.s20 == prgvar.s_szamla_ar))
                        {
                            ertekossz += kiro.devertek ?? 0;
                        }
                        else
                        {
                            ertekossz -= kiro.devertek ?? 0;
                        }
                    }


                }
                if (ertekossz != t.ertek)
                {
                    err = err + t.sorszam + "-es tétel tételösszege és az érték nem egyezik!" + Environment.NewLine;

                }
                return true;
            }
            catch (Exception exc)
            {
                return false;
            }



        }




        /// <summary>
        /// Creates a new kontirsav from one allocation row without attaching it to any context.
        /// Fields are filled from the allocation row (a), its statement item (t) and the document
        /// (b). iid and fsz are copied as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public kontirdotnet.kontirsav kivonattetelkontiroz2kontirsav(kontirdotnet.kivonattetelkontiroz a, kontirdotnet.kivonattetel t, kontirdotnet.bizonylat b, short iid, string fsz)

        {
            kontirdotnet.kontirsav sav = new kontirdotnet.kontirsav();
            sav.idoszak_azonosito = iid;
            sav.konyvtip = 2;
            sav.fiokkod = 5;
            sav.programkod = 0;
            // sorazonosito holds the allocation row's id, which ties the generated line back to
            // its source row.
            sav.sorazonosito = a.kivonattetelkontirozid;
            sav.s05 = t.erteknap;
            sav.s20 = a.s20;
            sav.s25 = a.s25;
            sav.s27 = fsz;
            sav.s35 = b.bizonylat_szama;
            sav.s40 = a.s40;
            sav.s45 = a.s45;
            sav.s50 = a.s50;
            sav.s55 = 0;
            sav.afatipid = 0;
            sav.s60 = a.s60;
            sav.s65 = 0;
            sav.s70 = 0;
            sav.partnerid = a.partnerid;
            sav.devertek = a.devertek;
            sav.devafa = 0;
            sav.devnetto = 0;
            sav.devrovnev = a.devizanem;
            sav.kerekit = 0;
            sav.arfolyam = a.arfolyam;
            sav.devarf = kontirdotnet.prgvar.Penznemhaza;
            // For a foreign-currency allocation, bankid is taken from the active period's "fdb"
            // parameter (1 when that parameter is not found). A home-currency allocation gets 0.
            int kid = kontirdotnet.strproc.FindIntegerParam(kontirdotnet.prgvar.Aktidoszak.hpparam, "fdb", 1);
            sav.bankid = a.devizanem != kontirdotnet.prgvar.Penznemhaza ? kid : 0;
            sav.valos = 1;
            sav.kruserid = b.kruserid;
            sav.sorszam = string.Empty;
            sav.kipontoz = 0;
            sav.bizonylatid = b.bizonylatid;
            sav.vegleges = 0;
            sav.rogzdat = DateTime.Now;
            // A null kereszt on the allocation row becomes 1.
            sav.kereszt = a.kereszt ?? 1;
            return sav;
        }




    }
}
