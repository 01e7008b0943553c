/*
 * Checks one breakdown row against its posting row, and removes child records of posting rows from
 * an Entity Framework context. EgySorFelbontasaCheck works out the amount that may be broken down
 * from the posting row and the period's hpparam flags. It then compares that amount with the
 * totals EddigFelbontott returns for each enabled dimension, and checks that each code on the row
 * exists in felbonttipkhp. The deletion methods only mark entities as removed in the context the
 * caller passes in, so saving is up to the caller. The two cascade methods remove a row's children
 * before the row itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        #region Konteringsérték felbontás
        /// <summary>
        /// Runs every check instead of stopping at the first failure. Each failure appends a
        /// message ending in a newline to err and sets the result to false, so the caller gets the
        /// whole list. err is cleared on entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EgySorFelbontasaCheck(kontirsav kadat, felbontasdisplay fadat, ref string err, bool tools)
        {
            bool hr = true;
            err = string.Empty;

            // This context serves only the FelbonttipLetezik lookups near the end and is disposed
            // when the block exits.
            using (kontirdataEntities cmd = new kontirdataEntities(ConnString))
            {
                int iid = kadat.idoszak_azonosito;
                // A period id of 0 on the posting row means the active period. That period must be
                // present in prgvar.idoszakok, because iret.hpparam is read directly.
                if (iid == 0) iid = prgvar.Aktidoszak_id;
                var iret = prgvar.idoszakok.Find(x => x.idoszak_azonosito == iid);
                bool ki = strproc.FindBooleanParam(iret.hpparam, "kt_kvkell", false);
                bool kh = strproc.FindBooleanParam(iret.hpparam, "kt_khkell", false);
                bool ksz = strproc.FindBooleanParam(iret.hpparam, "kt_mkell", false);
                // lteltdev is true when LTELTHET is 0 or absent, since the default is 0.
                bool lteltdev = strproc.FindIntegerParam(iret.hpparam, "LTELTHET", 0) == 0;

                // kerteke is the limit each dimension's total is checked against. konyvtip values
                // outside 1 to 7 leave it at 0.
                double kerteke = 0;
                switch (kadat.konyvtip)
                {
                    case 1:
                        // For konyvtip 1 and 2, devnetto or devertek is used when
                        // Penztarvagybank_e accepts s27; otherwise s65 or s60 is used. A non-empty
                        // s30 picks devnetto or s65 only while lteltdev is true; every other case
                        // takes devertek or s60. Example: lteltdev true, s30 non-empty and s27
                        // rejected gives kerteke = s65.
                        if (strproc.Penztarvagybank_e(kadat.s27, "1", iid))
                        {
                            if (lteltdev && !string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.devnetto);
                            if (lteltdev && string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.devertek);
                            if (!lteltdev) kerteke = Convert.ToDouble(kadat.devertek);
                        }
                        else
                        {
                            if (lteltdev && !string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s65);
                            if (lteltdev && string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s60);
                            if (!lteltdev) kerteke = Convert.ToDouble(kadat.s60);
                        }
                        break;
                    case 2:
                        if (strproc.Penztarvagybank_e(kadat.s27, "2", iid))
                        {
                            if (lteltdev && !string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.devnetto);
                            if (lteltdev && string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.devertek);
                            if (!lteltdev) kerteke = Convert.ToDouble(kadat.devertek);
                        }
                        else
                        {
                            if (lteltdev && !string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s65);
                            if (lteltdev && string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s60);
                            if (!lteltdev) kerteke = Convert.ToDouble(kadat.s60);
                        }
                        break;
                    // konyvtip 3 to 7 skip the Penztarvagybank_e test and make the same s65/s60
                    // choice.
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        if (lteltdev && !string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s65);
                        if (lteltdev && string.IsNullOrEmpty(kadat.s30)) kerteke = Convert.ToDouble(kadat.s60);
                        if (!lteltdev) kerteke = Convert.ToDouble(kadat.s60);
                        break;
                }

                // tuksor is true when at least one dimension is enabled for the period and also
                // has a non-zero code on the row. The row is rejected if none qualifies or if
                // f_ertek + f_ertekvaluta is 0. For example, 0 and 250 pass, while 0 and 0 fail.
                var tuksor = false;
                tuksor |= ksz && 0 != fadat.m01;
                tuksor |= kh && 0 != fadat.kh_kod;
                tuksor |= ki && 0 != fadat.kv_kod;
                if (!tuksor || (fadat.f_ertek + fadat.f_ertekvaluta) == 0)
                {
                    hr = false;
                    err += "A mezőtartalom 0 érték!" + Environment.NewLine;
                }

                if (ksz && 0 != fadat.m01)
                {
                    // Dimension type 0 goes with m01, 1 with kh_kod and 2 with kv_kod, the same
                    // fbonttip values FelbonttipLetezik tests below. Absolute values are compared,
                    // so sign does not matter: with kerteke -100 and a total of 120 the check
                    // fails, and the message quotes -100 with devrovnev.
                    double sz = EddigFelbontott(null, fadat.kulcs, 0, 0, kadat.devrovnev, tools);
                    if (Math.Abs(sz) > Math.Abs(kerteke))
                    {
                        err += "A tételre szállítási költség felbontásként " + string.Format(prgvar.numformat, kerteke) + " " + kadat.devrovnev + " elszámolható!" + Environment.NewLine;
                        hr = false;
                    }
                }
                if (kh && 0 != fadat.kh_kod)
                {
                    double kh2 = EddigFelbontott(null, fadat.kulcs, 1, 0, kadat.devrovnev, tools);
                    if (Math.Abs(kh2) > Math.Abs(kerteke))
                    {
                        err += "A tételre kísérő bizonylat költség felbontásként " + string.Format(prgvar.numformat, kerteke) + " " + kadat.devrovnev + " elszámolható!" + Environment.NewLine;
                        hr = false;
                    }

                }
                if (ki && 0 != fadat.kv_kod)
                {
                    double ki2 = EddigFelbontott(null, fadat.kulcs, 2, 0, kadat.devrovnev, tools);
                    if (Math.Abs(ki2) > Math.Abs(kerteke))
                    {
                        err += "A tételre közvetített szolgáltatás költség felbontásként " + string.Format(prgvar.numformat, kerteke) + " " + kadat.devrovnev + " elszámolható!" + Environment.NewLine;
                        hr = false;
                    }

                }

                // A code set on the row must exist in felbonttipkhp under its own dimension type.
                // It must also be enabled by the period flag read above. Both rules are checked
                // even when earlier checks failed.
                if (fadat.m01 != 0 && !FelbonttipLetezik(cmd, 0, fadat.m01.GetValueOrDefault())) { err += "A Szállítási költség felbontás nem létezik!" + Environment.NewLine; hr = false; }
                if (fadat.kh_kod != 0 && !FelbonttipLetezik(cmd, 1, fadat.kh_kod.GetValueOrDefault())) { err += "A kísérő bizonylat felbontás nem létezik!" + Environment.NewLine; hr = false; }
                if (fadat.kv_kod != 0 && !FelbonttipLetezik(cmd, 2, fadat.kv_kod.GetValueOrDefault())) { err += "A Közvetített szolgáltatások felbontás nem létezik!" + Environment.NewLine; hr = false; }
                if (!ksz && 0 != fadat.m01) { err += "A Szállítási költség felbontás nem engedélyezett!" + Environment.NewLine; hr = false; }
                if (!kh && 0 != fadat.kh_kod) { err += "A kísérő bizonylat felbontás nem engedélyezett!" + Environment.NewLine; hr = false; }
                if (!ki && 0 != fadat.kv_kod) { err += "A Közvetített szolgáltatás felbontás nem engedélyezett!" + Environment.NewLine; hr = false; }

            }
            return hr;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavrTorolHivatkozott(kontirdataEntities _wkdc, int kulcs)
        {
            // Every kontirsavr whose sorazonosito equals kulcs loses its fafaadatokr, felbontasr
            // and apeh_iasr children, matched by that row's own kulcs, before the row is removed.
            var rs = _wkdc.kontirsavr.Where(x => x.sorazonosito == kulcs);
            foreach (kontirsavr r in rs)
            {
                KontirsavrTorolFAtetelek(_wkdc, r.kulcs);
                KontirsavrTorolFelbontas(_wkdc, r.kulcs);
                KontirsavrTorolVamhatarozat(_wkdc, r.kulcs);
                _wkdc.kontirsavr.Remove(r);

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavrTorolHivatkozo(kontirdataEntities _wkdc, int sorazonosito)
        {
            // Same cascade as KontirsavrTorolHivatkozott, but it picks the row whose own kulcs
            // equals the value given, not the rows that point to it through sorazonosito.
            var rs = _wkdc.kontirsavr.Where(x => x.kulcs == sorazonosito);
            foreach (kontirsavr r in rs)
            {
                KontirsavrTorolFAtetelek(_wkdc, r.kulcs);
                KontirsavrTorolFelbontas(_wkdc, r.kulcs);
                KontirsavrTorolVamhatarozat(_wkdc, r.kulcs);
                _wkdc.kontirsavr.Remove(r);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavrTorolFelbontas(kontirdataEntities _wkdc, int kulcs)
        {
            // Only felbontasr rows with kulcstype 0 are removed; rows of another kulcstype with
            // the same kulcs stay.
            var rs = _wkdc.felbontasr.Where(x => x.kulcstype == 0 && x.kulcs == kulcs);
            foreach (felbontasr r in rs)
            {
                _wkdc.felbontasr.Remove(r);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavTorolFelbontas(kontirdataEntities _wkdc, int kulcs)
        {
            // The Kontirsav variants work on felbontas_kont, apeh_ias and fafaadatok, and the
            // Kontirsavr variants on the matching r tables. Each removes every row whose kulcs
            // matches.
            var rs = _wkdc.felbontas_kont.Where(x => x.kulcs == kulcs);
            foreach (felbontas_kont r in rs)
            {
                _wkdc.felbontas_kont.Remove(r);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavrTorolVamhatarozat(kontirdataEntities _wkdc, int kulcs)
        {
            var rs = _wkdc.apeh_iasr.Where(x => x.kulcs == kulcs);
            foreach (apeh_iasr r in rs)
            {
                _wkdc.apeh_iasr.Remove(r);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavTorolVamhatarozat(kontirdataEntities _wkdc, int kulcs)
        {
            var rs = _wkdc.apeh_ias.Where(x => x.kulcs == kulcs);
            foreach (apeh_ias r in rs)
            {
                _wkdc.apeh_ias.Remove(r);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavrTorolFAtetelek(kontirdataEntities _wkdc, int kulcs)
        {
            var rs = _wkdc.fafaadatokr.Where(x => x.kulcs == kulcs);
            foreach (fafaadatokr r in rs)
            {
                _wkdc.fafaadatokr.Remove(r);
            }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KontirsavTorolFAtetelek(kontirdataEntities _wkdc, int kulcs)
        {
            var rs = _wkdc.fafaadatok.Where(x => x.kulcs == kulcs);
            foreach (fafaadatok r in rs)
            {
                _wkdc.fafaadatok.Remove(r);
            }


        }

        #endregion


    }

}
