/*
 * Books low-value asset amortisation and computes amounts for retiring assets.
 * AmortizacioKisosszegu uses its own context and transaction. For each selected asset it gets an
 * amount from EgyAmortizacioKisosszegu, passes a kontirsav line to KontirsavrUjmodi, and adds a
 * split record through AmortizacioFelbontasadd; it commits only when every step succeeded and err
 * is still empty. Kivezetesfszam picks one of an asset's account fields by type, and
 * Kivezetesosszeg sums an asset's opening values and matching postings into one of four amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cbar;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// bizid receives the first document id that got a posting, but only if the caller passed
        /// 0; err must arrive empty, because any text in it at the end causes a rollback.
        /// </summary>
        public bool AmortizacioKisosszegu(DateTime zdatum, ref string err, Int16 fiok, ref int bizid, bool aktiv)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction tran = null;
            bool ok = true;
            try
            {
                int bizonylatid = 0;

                _wkdc.Database.Connection.Open();
                tran = _wkdc.Database.BeginTransaction();

                idoszakwidthparams idszak = GetIdoszak(zdatum);
                // These three flags from the period's parameters decide which split dimensions
                // AmortizacioFelbontasadd fills; each defaults to false.
                bool mkell = strproc.FindBooleanParam(idszak.hpparam, "kt_mkell", false);
                bool khkell = strproc.FindBooleanParam(idszak.hpparam, "kt_khkell", false);
                bool kvkell = strproc.FindBooleanParam(idszak.hpparam, "kt_kvkell", false);

                // With aktiv set, only assets in state 1 are taken; in every case eszkecsmod must
                // be 0 and eszkecskezd must not be after zdatum.
                var eitems = _wkdc.eszkoz.Where(k => (aktiv ? k.eszkallapot == 1 : true) && k.eszkecsmod == 0 && k.eszkecskezd <= zdatum);
                // bizonylatid is passed by ref and is not reset between assets, so each call sees
                // the value the previous one left.
                bizonylatid = 0;
                foreach (var eitem in eitems)
                {
                    decimal s11_20 = EgyAmortizacioKisosszegu(_wkdc, eitem, ref bizonylatid);
                    // A zero amount books nothing. The sign only picks s95, while s60 stores the
                    // absolute value, e.g. -250 gives s95 130030,18; and s60 250.
                    if (s11_20 != 0)
                    {
                        if (bizid == 0)
                            bizid = bizonylatid;

                        kontirsav ksav = new kontirsav();

                        var mb = _wkdc.bizonylat.FirstOrDefault(k => k.bizonylatid == bizonylatid);
                        // If the document row is not found, nothing is posted for this asset and
                        // ok is left as it was.
                        if (mb != null)
                        {
                            ksav.idoszak_azonosito = idszak.idoszak_azonosito;
                            ksav.s35 = mb.bizonylat_szama;
                            ksav.s05 = mb.bizonylat_datuma;
                            ksav.valos = 1;
                            ksav.konyvtip = 6;
                            ksav.fiokkod = fiok;
                            ksav.bizonylatid = bizonylatid;
                            ksav.kruserid = prgvar.Aktuseradat.kruserid;
                            ksav.s20 = "";
                            ksav.s25 = eitem.eszkecsfkolt;
                            ksav.s27 = eitem.eszkecs;
                            ksav.s90 = eitem.eszkkod;
                            ksav.s95 = s11_20 > 0 ? "130024,18;" : "130030,18;";
                            ksav.s60 = Math.Abs(s11_20);
                            ksav.programkod = 600;
                            ksav.s50 = "Amortizáció kisöszegű eszközportról";

                            // ok is combined with &=, so processing goes on after a failure, but
                            // one false is enough to block the commit; ksav.kulcs is read only
                            // after this call.
                            ok &= KontirsavrUjmodi(_wkdc, ksav, 0);

                            ok &= AmortizacioFelbontasadd(_wkdc, eitem, mkell, khkell, kvkell, ksav.kulcs, s11_20, bizonylatid);
                        }
                    }
                }

                // A failed step overwrites err with a fixed message, which then forces the
                // rollback below.
                if (!ok)
                {
                    err = "Hiba történt a kovetelés könyvelése során.";
                }

                if (string.IsNullOrEmpty(err))
                {
                    _wkdc.SaveChanges();
                    tran.Commit();
                    return true;
                }
                else
                {
                    tran.Rollback();
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception text is appended to err rather than replacing it, and the
                // transaction is rolled back if it was started.
                err += e.Message + Environment.NewLine + (e.InnerException != null ? e.InnerException.Message : string.Empty);
                if (tran != null)
                    tran.Rollback();

                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == System.Data.ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Creates a 100 percent split of s60 under kulcs only when an enabled dimension has a
        /// non-zero code on the asset; &amp;&amp; binds tighter than ||, so each flag pairs with
        /// its own code. Example: mkell true with eszkmszam 0, and khkell true with eszkkh 5, gives
        /// kh_kod 5, m01 0 and kv_kod 0. When nothing applies, nothing is written and true is
        /// returned.
        /// </summary>
        public bool AmortizacioFelbontasadd(kontirdataEntities _wkdc, eszkoz eitem, bool mkell, bool khkell, bool kvkell, int kulcs, decimal s60, int bizonylatid)
        {
            decimal f_szazalek = 100;

            if ((eitem.eszkmszam != 0 && mkell || khkell && eitem.eszkkh != 0 || kvkell && eitem.eszkkv != 0))
            {
                felbontasdisplay f = new felbontasdisplay();

                f.bizonylatid = bizonylatid;
                f.f_ertek = s60;
                f.f_szazalek = f_szazalek;
                f.kh_kod = khkell ? eitem.eszkkh : 0;
                f.kv_kod = kvkell ? eitem.eszkkv : 0;
                f.m01 = mkell ? eitem.eszkmszam : 0;
                f.kulcs = kulcs;

                return felbontasUjModi(_wkdc, f, 0, false, 0);
            }

            return true;
        }

        /// <summary>
        /// tipus 0 returns the caller's nullas, 1 to 5 each return one account field of the asset,
        /// and any other value returns an empty string.
        /// </summary>
        public string Kivezetesfszam(short tipus, eszkoz eitem, string nullas)
        {
            string afel = string.Empty;

            switch (tipus)
            {
                case 0:
                    afel = nullas;
                    break;
                case 1:
                    afel = eitem.eszkecs;
                    break;
                case 2:
                    afel = eitem.eszkfoksz;
                    break;
                case 3:
                    afel = eitem.eszkecsfkolt;
                    break;
                case 4:
                    afel = eitem.eszktecsf;
                    break;
                case 5:
                    afel = eitem.eszktecsfkolt;
                    break;
            }

            return afel;
        }

        /// <summary>
        /// Starts from the asset's opening values and walks its postings (s90 equal to eszkkod),
        /// adding or subtracting s60 by exact s95 code; null amounts count as 0. tip 2 starts from
        /// 0, tip 3 equals tip 0 minus tip 1 minus tip 2, and any other tip returns 0.
        /// </summary>
        public decimal Kivezetesosszeg(kontirdataEntities _wkdc, eszkoz adat, short tip)
        {
            var kinyitosor = _wkdc.kontirsav.Where(k => k.s90 == adat.eszkkod).OrderBy(k => k.s05).ThenBy(k => k.kulcs);
            decimal ossz = 0;

            if (tip == 0)//Bruttó érték
                ossz += adat.eszknyitobrutto.GetValueOrDefault();

            if (tip == 1)//Ecslesford nyilvántartási érték
                ossz += adat.eszknyitoecsszt.GetValueOrDefault();

            // Example: opening gross 1000, opening 200, plus a 100001,18; posting of 300 and a
            // 130024,18; posting of 50. tip 0 gives 1300, tip 1 gives 250, tip 2 gives 0, and tip
            // 3 gives 800 + 300 - 50 = 1050.
            if (tip == 3)//Könyvszerinti érték
                ossz += adat.eszknyitobrutto.GetValueOrDefault() - adat.eszknyitoecsszt.GetValueOrDefault();


            foreach (var s in kinyitosor)
            {
                if (tip == 0)
                {
                    if (s.s95 == "100001,18;") ossz += s.s60.GetValueOrDefault();
                    if (s.s95 == "130000,18;") ossz -= s.s60.GetValueOrDefault();
                }

                if (tip == 1)
                {
                    if (s.s95 == "130024,18;") ossz += s.s60.GetValueOrDefault();
                    if (s.s95 == "130030,18;") ossz -= s.s60.GetValueOrDefault();
                }

                if (tip == 2)
                {
                    if (s.s95 == "150722,18;") ossz += s.s60.GetValueOrDefault();
                    if (s.s95 == "150728,18;") ossz -= s.s60.GetValueOrDefault();
                }

                if (tip == 3)
                {
                    if (s.s95 == "100001,18;" || s.s95 == "130030,18;" || s.s95 == "150728,18;") ossz += s.s60.GetValueOrDefault();
                    if (s.s95 == "130000,18;" || s.s95 == "130024,18;" || s.s95 == "150722,18;") ossz -= s.s60.GetValueOrDefault();
                }
            }

            return ossz;
        }
    }
}
