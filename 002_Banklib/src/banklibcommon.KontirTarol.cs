/*
 * Turns one bank statement's staged rows into posting lines and then stores them.
 * kivonat2kontirsavseged reads the statement's headers and items and fills the shared kseged list
 * with one kontirseged per item, and also fills the shared listarafokszamok text. KontirCheck
 * passes every line in kseged to dbclient.EgySorCheck and gathers the messages. KontirTarol writes
 * kseged to the database in one transaction, then deletes the staging rows and marks the headers.
 * kseged is the only link between these steps, so it must be filled before the other two run.
 */
using kontirdotnet;
using System;
using System.Collections.Generic;
using System.Linq;


namespace banklib
{
    public partial class banklibcommon
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bizonylat kivonatfej2bizonylat(kivonatfej a)
        {

            // The amounts go either to the HUF fields or to the foreign-currency fields, chosen by
            // an exact, case-sensitive match of dnem with "HUF", and the other pair is set to
            // zero. For example, dnem "EUR" with terheles 100 and jovairas 250 gives
            // bizonylat_netto 0, bizonylat_brutto 0, deviza_netto 100 and deviza_brutto 250. The
            // performance date equals the statement date, and partnerid and biztip are both 0.
            bizonylat insbiz = new bizonylat()
            {
                kruserid = prgvar.Aktuseradat.kruserid,
                bizonylat_szama = a.kivbizszam,
                bizonylat_datuma = a.kivdatum,
                teljesites_datuma = a.kivdatum,
                bizonylat_netto = a.dnem == "HUF" ? a.terheles : 0.00M,
                bizonylat_brutto = a.dnem == "HUF" ? a.jovairas : 0.00M,
                partnerid = 0,
                deviza_netto = a.dnem != "HUF" ? a.terheles : 0.00M,
                deviza_brutto = a.dnem != "HUF" ? a.jovairas : 0.00M,
                biztip = 0,
                devrovnev = a.dnem,
                sorszam = string.Empty,
                bizonylat_egyedi_azonosito = string.Empty
            };

            return insbiz;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool kivonat2kontirsavseged(int kivid, kontirdataprovider dbclient)
        {
            try
            {
                // Both shared fields are reset first, so a second call replaces the earlier
                // statement instead of adding to it. If a later step throws, they stay partly
                // filled and the method returns false.
                kseged.Clear();
                listarafokszamok = string.Empty;

                using (kontirdataEntities dbk = new kontirdataEntities(ConnString))
                {
                    foreach (kivonatfej item in dbk.kivonatfej.Where(x => x.kivonatid == kivid).ToList())
                    {

                        // Each header adds its bankfokszam followed by a space, and the trailing
                        // space is cut off after the loops.
                        listarafokszamok += item.bankfokszam + " ";
                        foreach (kivonattetel itemt in dbk.kivonattetel.Where(x => x.kivonatfejid == item.kivonatfejid).ToList())
                        {
                            kontirseged actkonts = new kontirseged();
                            actkonts.kiv = itemt;
                            // Each item gets its own bizonylat built from its header, so the items
                            // of one header carry equal but separate objects. KontirTarol saves
                            // only the first of them for each header.
                            actkonts.biz = kivonatfej2bizonylat(item);
                            actkonts.fszam = item.bankfokszam;

                            // The period is looked up from the item's value date, or from today's
                            // date when the item has none.
                            short actidoszak = dbclient.GetIdoszak(itemt.erteknap.GetValueOrDefault(DateTime.Today).Date).idoszak_azonosito;

                            // Every kontir row of the item becomes one kontirsav tied to the
                            // item's bizonylat, to the period and to the header's bankfokszam.
                            foreach (kivonattetelkontiroz by in dbk.kivonattetelkontiroz.Where(x => x.kivonattetelid == itemt.kivonattetelid))
                            {
                                kontirsav kont = kivonattetelkontiroz2kontirsav(by, itemt, actkonts.biz, actidoszak, item.bankfokszam);
                                actkonts.konts.Add(kont);
                            }
                            kseged.Add(actkonts);
                        }
                    }
                }
                // Drops the last character, the trailing space; for example "3841 3842 " becomes
                // "3841 3842".
                listarafokszamok = listarafokszamok.SafeSubstring(0, listarafokszamok.Length - 1);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool KontirCheck(kontirdataprovider dbclient, ref string err)
        {
            try
            {
                // KontirCheck returns true even when EgySorCheck reports problems, so the caller
                // has to inspect err. It returns false only when an exception escapes.
                foreach (kontirseged itt in kseged)
                {
                    foreach (kontirsav konti in itt.konts)
                    {
                        string uzenet = string.Empty;
                        dbclient.EgySorCheck(konti, ref uzenet, itt.biz);
                        if (!string.IsNullOrWhiteSpace(uzenet))
                        {
                            // Each problem appends the item's sorszam on one line and the message
                            // on the next. Text already in err is kept.
                            err += itt.kiv.sorszam + Environment.NewLine + uzenet + Environment.NewLine;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool KontirTarol(kontirdataprovider dbclient, ref string err, int id)
        {
            try
            {
                using (kontirdataEntities dbk = new kontirdataEntities(ConnString))
                using (var tran = dbk.Database.BeginTransaction())
                {
                    // actualbizonylat starts with id 0 and is replaced by a clone of the bizonylat
                    // saved for each new header.
                    bizonylat actualbizonylat = new bizonylat();
                    actualbizonylat.bizonylatid = 0;
                    int actkivid = 0;
                    // Sorting by header id makes the items of one header consecutive, so the
                    // change test below saves exactly one bizonylat per header. For example, items
                    // with header ids 7, 5, 7 become 5, 7, 7, and two bizonylat rows are written.
                    kseged = kseged.OrderBy(x => x.kiv.kivonatfejid).ToList();
                    foreach (kontirseged kon in kseged)
                    {
                        if (actkivid != kon.kiv.kivonatfejid)
                        {
                            dbclient.BizonylatUjModi(dbk, kon.biz, 0);
                            // The clone is taken after BizonylatUjModi, so it holds whatever
                            // bizonylatid that call left in kon.biz. Every line of the header then
                            // gets that id.
                            actualbizonylat = strproc.CloneObject(kon.biz) as bizonylat;
                            actkivid = kon.kiv.kivonatfejid;
                        }
                        foreach (kontirsav itkon in kon.konts)
                        {
                            itkon.bizonylatid = actualbizonylat.bizonylatid;
                            // The staged key is saved in kulcs before sorazonosito is zeroed for
                            // the insert. It is used to find the felbontasr rows with kulcstype 1
                            // that must be copied.
                            int kulcs = itkon.sorazonosito.GetValueOrDefault();
                            itkon.sorazonosito = 0;
                            dbk.kontirsav.Add(itkon);
                            // Saving before the copy loop means any value the store writes back
                            // into itkon is already there when felk.kulcs reads itkon.kulcs.
                            dbk.SaveChanges();

                            foreach (felbontasr felb in dbk.felbontasr.Where(x => x.kulcs == kulcs && x.kulcstype == 1))
                            {
                                felbontas_kont felk = new felbontas_kont
                                {
                                    f_ertek = felb.f_ertek.GetValueOrDefault(),
                                    f_ertekvaluta = felb.f_ertekvaluta.GetValueOrDefault(),
                                    f_id = felb.f_id,
                                    f_szazalek = felb.f_szazalek.GetValueOrDefault(),
                                    kh_kod = felb.kh_kod.GetValueOrDefault(),
                                    kulcs = itkon.kulcs,
                                    kv_kod = felb.kv_kod.GetValueOrDefault(),
                                    m01 = felb.m01.GetValueOrDefault(),
                                    bizonylatid = 0
                                };

                                dbk.felbontas_kont.Add(felk);
                            }
                            dbk.SaveChanges();
                        }
                    }

                    // The second phase needs id to be the same statement that was passed to
                    // kivonat2kontirsavseged, and nothing here checks this. Split rows, kontir
                    // rows and items are removed from the bottom up, matching felbontasr by
                    // kivonattetelkontirozid with kulcstype 1.
                    foreach (kivonatfej kivfej in dbk.kivonatfej.Where(x => x.kivonatid == id).ToList())
                    {
                        foreach (kivonattetel kivtet in dbk.kivonattetel.Where(x => x.kivonatfejid == kivfej.kivonatfejid).ToList())
                        {
                            foreach (kivonattetelkontiroz kivkonti in dbk.kivonattetelkontiroz.Where(x => x.kivonattetelid == kivtet.kivonattetelid).ToList())
                            {
                                foreach (felbontasr felbr in dbk.felbontasr.Where(x => x.kulcs == kivkonti.kivonattetelkontirozid && x.kulcstype == 1))
                                {
                                    dbk.felbontasr.Remove(felbr);
                                }

                                dbk.kivonattetelkontiroz.Remove(kivkonti);
                            }
                            dbk.kivonattetel.Remove(kivtet);
                        }
                        // The headers themselves are kept and only marked with statusz 1.
                        kivfej.statusz = 1;
                    }
                    dbk.SaveChanges();
                    // Every SaveChanges above runs inside this transaction. If any step throws,
                    // Commit is never reached, disposing the transaction rolls back all the
                    // inserts and deletes, and err gets the exception message.
                    tran.Commit();

                }
                return true;
            }
            catch (Exception ex)
            {
                err += ex.Message + Environment.NewLine;
                return false;
            }
        }

    }
}
