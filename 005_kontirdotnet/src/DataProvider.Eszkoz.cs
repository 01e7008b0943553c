/*
 * Retires fixed assets into the ledger and maintains the apeh_nyt and apeh_nyo tables through
 * Entity Framework. Kivezetes works in its own context, built from ConnString, and its own
 * transaction. It creates one document header, then posts a depreciation line and a set of closing
 * lines for each matching asset record. It commits only if every helper call succeeded and at
 * least one line was posted. The apeh helpers instead work on a context passed in by the caller
 * and never call SaveChanges, so the caller decides when their adds, edits and removals reach the
 * database.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.Entity;
using System.Collections.Generic;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        
        
        /// <summary>
        /// Returns true after committing, or false with err filled after rolling back. bizid
        /// receives the new document id once the first asset record is processed. err must come in
        /// null or empty, because any text already in it makes the final check roll back even a
        /// fully successful run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Kivezetes(DateTime zdatum, ref string err, short fiok, ref int bizid, string eszkkod, int akkeszkozkod, string akkeszkoznev)
        {
            try
            {
                var parameters = new { eszkkod = eszkkod, akkeszkozkod = akkeszkozkod };
                kontirdataEntities dataAccess = new kontirdataEntities(ConnString);
                DbContextTransaction dbContextTransaction = null;
                bool sikeres = true;
                try
                {
                    bizonylat fa = null;

                    // The connection is opened explicitly so that the transaction and every query
                    // and helper call sharing dataAccess run on one connection; the finally block
                    // closes it again.
                    dataAccess.Database.Connection.Open();
                    dbContextTransaction = dataAccess.Database.BeginTransaction();

                    int r = 0;
                    idoszakwidthparams ip = GetIdoszak(zdatum);
                    bool volttetel = false;

                    // AmortizacioFelbontasadd(..., mkell, khkell, kvkell, ...) paraméterei: az altparegyeb lap kt_mkell, kt_khkell, kt_kvkell jelölői
                    bool nemvolteloido = strproc.FindBooleanParam(ip.hpparam, "kt_kvkell", false);
                    bool tevekenyseg = strproc.FindBooleanParam(ip.hpparam, "kt_khkell", false);
                    bool tevekenyseg2 = strproc.FindBooleanParam(ip.hpparam, "kt_mkell", false);


                    // Only asset records with this code and an eszkecsmod of at most 2 take part.
                    var eszkoz = dataAccess.eszkoz.Where(_wkdc => _wkdc.eszkkod == parameters.eszkkod && (_wkdc.eszkecsmod <= 2));
                    fa = new bizonylat();
                    decimal k_osszeg = 0;
                    decimal k_anyag = 0;
                    foreach (eszkoz _wk in eszkoz)
                    {
                        // Records with eszkecsmod 0 get no depreciation; the others get it from
                        // EgyAmortizacio for zdatum. This amount feeds the depreciation line and
                        // is also added to or subtracted from several closing amounts below.
                        decimal m_Amort = _wk.eszkecsmod == 0 ? (decimal)0 : EgyAmortizacio(dataAccess, zdatum, _wk);
                        // The header is created only for the first record, while r is still 0. Its
                        // id, read back from fa after Vanilyenbizonylat, becomes r and is stamped
                        // on every line. Example: eszkkod "ab12" gives the document number
                        // "AB12-KIV", cut to 30 characters before it is upper-cased.
                        if (r == 0)
                        {
                            fa.partnerid = 0;
                            fa.bizonylat_szama = parameters.eszkkod + "-KIV";
                            fa.bizonylat_szama = fa.bizonylat_szama.Substring(0, Math.Min(30, fa.bizonylat_szama.Length)).ToUpper();
                            fa.kruserid = prgvar.Aktuseradat.kruserid;
                            fa.partnerid = 0;
                            fa.bizonylat_datuma = zdatum;
                            fa.devrovnev = "HUF";
                            fa.rogzdat = System.DateTime.Now;
                            // This gross amount is provisional; after the loop it is replaced by
                            // the total depreciation of all records.
                            fa.bizonylat_brutto = m_Amort;
                            sikeres &= Vanilyenbizonylat(dataAccess, 0, fa.bizonylat_szama, fa);
                            r = fa.bizonylatid;
                            bizid = r;
                        }
                        k_osszeg = k_osszeg + m_Amort;
                        // One kontirsav object is filled per asset record and reused for each of
                        // that record's postings. Fields not reassigned below, such as document
                        // number, date, period, account and document id, carry into every closing
                        // line.
                        kontirsav kt = new kontirsav();
                        kt.idoszak_azonosito = ip.idoszak_azonosito;
                        kt.s35 = fa.bizonylat_szama;
                        kt.s05 = fa.bizonylat_datuma;
                        kt.valos = 1;
                        kt.konyvtip = 6;
                        kt.fiokkod = fiok;
                        kt.bizonylatid = r;
                        kt.kruserid = prgvar.Aktuseradat.kruserid;
                        kt.s20 = "KIV";
                        kt.s25 = _wk.eszkecsfkolt;
                        kt.s27 = _wk.eszkecs;
                        kt.s90 = _wk.eszkkod;
                        // The sign is kept in s95 while s60 stores the magnitude. Example: -120
                        // gives s95 "0" and s60 120.
                        kt.s95 = m_Amort > 0 ? "1" : "0";
                        k_anyag = m_Amort;
                        kt.s60 = Math.Abs(m_Amort);
                        kt.programkod = (short)parameters.akkeszkozkod;
                        kt.s50 = "ESZKÖZ KIVÉTEL";
                        kt.s45 = akkeszkoznev.Substring(0, Math.Min(30, akkeszkoznev.Length));

                        // A zero depreciation, which includes every eszkecsmod 0 record, posts no
                        // depreciation line. AmortizacioFelbontasadd receives kt.kulcs as it
                        // stands after KontirsavrUjmodi.
                        if (m_Amort != 0)
                        {
                            sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                            sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, m_Amort, r);
                            volttetel = true;
                        }

                        // These are the closing rules for the chosen code, leaving out any rule
                        // whose akkk or akkt is 6. Ordering by akkeszkozsorrend makes seq 1 run
                        // before seq 3, which the 604 and 607-610 branches rely on when they add
                        // zaroosszeg.
                        var akkeszkoz = dataAccess.akkeszkoz.Where(_wkdc => _wkdc.akkeszkozkod == parameters.akkeszkozkod && (_wkdc.akkk != 6) && (_wkdc.akkt != 6)).OrderBy(_wkdc => _wkdc.akkeszkozsorrend);
                        decimal osszeg = 0;
                        // Declared per asset record, so a seq 1 closing amount never leaks into
                        // another record's seq 3 line.
                        decimal zaroosszeg = 0;
                        foreach (akkeszkoz _wkr in akkeszkoz)
                        {
                            // Reset for each rule, so a rule whose akkeszkozsorrend is not 1, 2 or
                            // 3 posts nothing.
                            osszeg = 0;
                            // Accounts come from Kivezetesfszam, using the rule's type codes (a
                            // null type counts as 0) and the rule's own account fields.
                            kt.s25 = Kivezetesfszam(_wkr.akkt ?? (short)0, _wk, _wkr.akkfkszt);
                            kt.s27 = Kivezetesfszam(_wkr.akkk ?? (short)0, _wk, _wkr.akkfkszk);
                            kt.s50 = _wkr.akkeszkmegj.Substring(0, Math.Min(_wkr.akkeszkmegj.Length, 40));
                            kt.s45 = akkeszkoznev.Substring(0, Math.Min(30, akkeszkoznev.Length));
                            // Codes 602, 605 and 606 take the same amounts. Seq 1 is
                            // Kivezetesosszeg type 0, seq 2 is type 1 plus this period's
                            // depreciation, and seq 3 is type 2.
                            if (parameters.akkeszkozkod == 602)
                            {
                                if (_wkr.akkeszkozsorrend == 1)
                                {
                                    kt.s95 = "1";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 0);
                                }
                                if (_wkr.akkeszkozsorrend == 2)
                                {
                                    kt.s95 = "0";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 1) + m_Amort;
                                }
                                if (_wkr.akkeszkozsorrend == 3)
                                {
                                    kt.s95 = "KIVÉTEL";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 2);
                                }
                                // Only nonzero amounts are posted. Unlike the depreciation line,
                                // s60 here keeps the sign of osszeg.
                                if (osszeg != 0)
                                {
                                    kt.s60 = osszeg;
                                    sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                                    sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, osszeg, r);
                                    volttetel = true;
                                }
                            }
                            // Code 604 uses the ZÁRÓ-2/NYITÓ scheme. Seq 1 is type 3 minus the
                            // depreciation and is remembered, and seq 3 adds it to type 2.
                            // Example: type 3 gives 500 and the depreciation is 50, so seq 1 posts
                            // 450; with type 2 at 100, seq 3 posts 550.
                            if (parameters.akkeszkozkod == 604)
                            {
                                if (_wkr.akkeszkozsorrend == 1)
                                {
                                    kt.s95 = "ZÁRÓ-2";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 3) - m_Amort;
                                    zaroosszeg = osszeg;

                                }
                                if (_wkr.akkeszkozsorrend == 2)
                                {
                                    kt.s95 = "NYITÓ";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 1) + m_Amort;
                                }
                                if (_wkr.akkeszkozsorrend == 3)
                                {
                                    kt.s95 = "NYITÓ";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 2) + zaroosszeg;
                                }
                                if (osszeg != 0)
                                {
                                    kt.s60 = osszeg;
                                    sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                                    sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, osszeg, r);
                                    volttetel = true;
                                }
                            }
                            // Same amounts as code 602.
                            if (parameters.akkeszkozkod == 605)
                            {
                                if (_wkr.akkeszkozsorrend == 1)
                                {
                                    kt.s95 = "1";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 0);
                                }
                                if (_wkr.akkeszkozsorrend == 2)
                                {
                                    kt.s95 = "0";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 1) + m_Amort;
                                }
                                if (_wkr.akkeszkozsorrend == 3)
                                {
                                    kt.s95 = "KIVÉTEL";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 2);
                                }
                                if (osszeg != 0)
                                {
                                    kt.s60 = osszeg;
                                    sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                                    sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, osszeg, r);
                                    volttetel = true;
                                }
                            }
                            // Same amounts as code 602.
                            if (parameters.akkeszkozkod == 606)
                            {
                                if (_wkr.akkeszkozsorrend == 1)
                                {
                                    kt.s95 = "1";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 0);
                                }
                                if (_wkr.akkeszkozsorrend == 2)
                                {
                                    kt.s95 = "0";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 1) + m_Amort;
                                }
                                if (_wkr.akkeszkozsorrend == 3)
                                {
                                    kt.s95 = "KIVÉTEL";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 2);
                                }
                                if (osszeg != 0)
                                {
                                    kt.s60 = osszeg;
                                    sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                                    sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, osszeg, r);
                                    volttetel = true;
                                }
                            }
                            // Codes 607 to 610 follow the same scheme as 604.
                            if (strproc.Eleme_e(parameters.akkeszkozkod, new int[] { 607, 608, 609, 610 }))
                            {
                                if (_wkr.akkeszkozsorrend == 1)
                                {
                                    kt.s95 = "ZÁRÓ-2";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 3) - m_Amort;
                                    zaroosszeg = osszeg;

                                }
                                if (_wkr.akkeszkozsorrend == 2)
                                {
                                    kt.s95 = "NYITÓ";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 1) + m_Amort;
                                }
                                if (_wkr.akkeszkozsorrend == 3)
                                {
                                    kt.s95 = "NYITÓ";
                                    osszeg = Kivezetesosszeg(dataAccess, _wk, 2) + zaroosszeg;
                                }
                                if (osszeg != 0)
                                {
                                    kt.s60 = osszeg;
                                    sikeres &= KontirsavrUjmodi(dataAccess, kt, 0);
                                    sikeres &= AmortizacioFelbontasadd(dataAccess, _wk, tevekenyseg2, tevekenyseg, nemvolteloido, kt.kulcs, osszeg, r);
                                    volttetel = true;
                                }
                            }
                        }
                    }

                    // If any helper returned false, the run is marked as failed and the header
                    // keeps its provisional gross amount.
                    if (!sikeres) err = "#SERR KIVÉTEL 1";
                    else
                    {
                        // The header is fetched again from the context and given the sum of all
                        // records' depreciation; closing-line amounts are not part of this total.
                        var bizonylatok = dataAccess.bizonylat.Where(_wkdc => _wkdc.bizonylatid == fa.bizonylatid);
                        foreach (bizonylat biz in bizonylatok)
                        {
                            biz.bizonylat_brutto = k_osszeg;
                        }
                    }

                    // A run that posted no line at all is treated as an error and rolls back, for
                    // example when no asset record matches eszkkod or every amount is zero.
                    if (!volttetel)
                    {
                        err = "#SERR KIVÉTEL 2";
                    }

                    // SaveChanges runs inside the open transaction, so Commit makes the header and
                    // all lines permanent together.
                    if (string.IsNullOrEmpty(err))
                    {
                        dataAccess.SaveChanges();
                        dbContextTransaction.Commit();
                        return true;
                    }

                    dbContextTransaction.Rollback();
                    return false;
                }
                catch (Exception ex)
                {
                    // The exception text, plus the inner exception's text when there is one, is
                    // appended to whatever err already holds.
                    err = err + ex.Message + System.Environment.NewLine + (ex.InnerException != null ? ex.InnerException.Message : string.Empty);
                    if (dbContextTransaction != null) dbContextTransaction.Rollback();
                    return false;
                }
                finally
                {
                    // Closes the connection opened above, whether the method returned normally or
                    // failed.
                    if (dataAccess.Database.Connection.State == ConnectionState.Open) dataAccess.Database.Connection.Close();
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Looks up the apeh_nyt row with the given nyomtip_azon in the caller's context. Returns
        /// null when there is none and one of the matches when there are several.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public apeh_nyt Egyapeh_nytadatkiolvas(kontirdataEntities _wkdc, string nyomtip_azon)
        {
            try
            {
                var parameters = new { nyomtip_azon = nyomtip_azon };

                var apeh_nyt = _wkdc.apeh_nyt.Where(_wkx => _wkx.nyomtip_azon == parameters.nyomtip_azon).FirstOrDefault();
                return apeh_nyt;
            }
            catch { throw; }
        }
        
        
        /// <summary>
        /// Upserts by nyomtip_azon: every existing row with that key gets the incoming values, and
        /// if there is none, adat itself is added to the context. Nothing is saved here; the
        /// caller's SaveChanges does that. Any exception yields false instead of propagating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_nytadatujmodi(kontirdataEntities _wkdc, apeh_nyt adat)
        {
            try
            {
                var parameters = new { adat = adat };

                var apeh_nyt = _wkdc.apeh_nyt.Where(_wkx => _wkx.nyomtip_azon == parameters.adat.nyomtip_azon);
                // Count() and the foreach each run the query, so the rows are first counted and
                // then read again for updating.
                if (apeh_nyt.Count() > 0)
                {
                    foreach (apeh_nyt _wk in apeh_nyt)
                    {
                        _wk.hasznalt = parameters.adat.hasznalt;
                        _wk.megnev = parameters.adat.megnev;
                        _wk.nyomtip_azon = parameters.adat.nyomtip_azon;
                        _wk.nyomtip_friss = parameters.adat.nyomtip_friss;
                        _wk.tablazat = parameters.adat.tablazat;
                    }
                }
                else
                {
                    _wkdc.apeh_nyt.Add(parameters.adat);
                }
                return true;
            }
            catch { return false; }
        }
        
        
        /// <summary>
        /// Marks every apeh_nyo row of this form type for deletion in the caller's context; the
        /// rows go only when the caller saves. Returns true even when there were no rows, and false
        /// if enumeration or removal throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_nyomindtorol(kontirdataEntities _wkdc, string nyomtip_azon)
        {
            try
            {
                var parameters = new { nyomtip_azon = nyomtip_azon };
                var apeh_nyo = _wkdc.apeh_nyo.Where(_wkx => _wkx.nyomtip_azon == parameters.nyomtip_azon);
                foreach (apeh_nyo _wk in apeh_nyo)
                {
                    _wkdc.apeh_nyo.Remove(_wk);
                }
                return true;
            }
            catch { return false; }
        }
        
        
        /// <summary>
        /// With uj true, adat is added as a new row. Otherwise every row matching both nyomtip_azon
        /// and kod is overwritten field by field; if nothing matches, nothing changes, yet the
        /// method still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_nyoadatujmodi(kontirdataEntities _wkdc, apeh_nyo adat, bool uj)
        {
            try
            {
                var parameters = new { adat = adat };
                if (!uj)
                {
                    var apeh_nyo = _wkdc.apeh_nyo.Where(_wkx => _wkx.nyomtip_azon == parameters.adat.nyomtip_azon && _wkx.kod == parameters.adat.kod);
                    foreach (apeh_nyo _wk in apeh_nyo)
                    {
                        _wk.adattip = parameters.adat.adattip;
                        _wk.adoazon = parameters.adat.adoazon;
                        _wk.dinamikus = parameters.adat.dinamikus;
                        _wk.eazon = parameters.adat.eazon;
                        _wk.feltetel = parameters.adat.feltetel;
                        _wk.ig = parameters.adat.ig;
                        _wk.kellnullas = parameters.adat.kellnullas;
                        _wk.keplet = parameters.adat.keplet;
                        _wk.kod = parameters.adat.kod;
                        _wk.lap = parameters.adat.lap;
                        _wk.max_hossz = parameters.adat.max_hossz;
                        _wk.nemhaszn1 = parameters.adat.nemhaszn1;
                        _wk.nemhaszn2 = parameters.adat.nemhaszn2;
                        _wk.nemhaszn3 = parameters.adat.nemhaszn3;
                        _wk.nemhaszn4 = parameters.adat.nemhaszn4;
                        _wk.nemhaszn5 = parameters.adat.nemhaszn5;
                        _wk.nemhaszn6 = parameters.adat.nemhaszn6;
                        _wk.nyomtip_azon = parameters.adat.nyomtip_azon;
                        _wk.oszlop = parameters.adat.oszlop;
                        _wk.sor = parameters.adat.sor;
                        _wk.tol = parameters.adat.tol;
                    }
                }
                else
                {
                    _wkdc.apeh_nyo.Add(parameters.adat);
                }
                return true;
            }
            catch { return false; }
        }
        
        
        /// <summary>
        /// Returns a new, detached apeh_nyo copied from the row matching nyomtip_azon and kod. With
        /// no match every field keeps its default, and with several matches the last one enumerated
        /// wins. Unlike the other helpers, exceptions here are not caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public apeh_nyo Apeh_nyoEgysorkiolvas(kontirdataEntities _wkdc, string nyomtip_azon, string kod)
        {
            var parameters = new { nyomtip_azon = nyomtip_azon, kod = kod };
            var apeh_nyo = _wkdc.apeh_nyo.Where(_wkx => _wkx.nyomtip_azon == parameters.nyomtip_azon && _wkx.kod == parameters.kod);
            apeh_nyo eredmeny = new apeh_nyo();
            foreach (apeh_nyo _wk in apeh_nyo)
            {
                eredmeny.adattip = _wk.adattip;
                eredmeny.adoazon = _wk.adoazon;
                eredmeny.dinamikus = _wk.dinamikus;
                eredmeny.eazon = _wk.eazon;
                eredmeny.feltetel = _wk.feltetel;
                eredmeny.ig = _wk.ig;
                eredmeny.kellnullas = _wk.kellnullas;
                eredmeny.keplet = _wk.keplet;
                eredmeny.kod = _wk.kod;
                eredmeny.lap = _wk.lap;
                eredmeny.max_hossz = _wk.max_hossz;
                eredmeny.nemhaszn1 = _wk.nemhaszn1;
                eredmeny.nemhaszn2 = _wk.nemhaszn2;
                eredmeny.nemhaszn3 = _wk.nemhaszn3;
                eredmeny.nemhaszn4 = _wk.nemhaszn4;
                eredmeny.nemhaszn5 = _wk.nemhaszn5;
                eredmeny.nemhaszn6 = _wk.nemhaszn6;
                eredmeny.nyomtip_azon = _wk.nyomtip_azon;
                eredmeny.oszlop = _wk.oszlop;
                eredmeny.sor = _wk.sor;
                eredmeny.tol = _wk.tol;
            }

            return eredmeny;
        }
    }
}
