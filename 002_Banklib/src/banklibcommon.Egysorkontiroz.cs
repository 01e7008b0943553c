/*
 * Proposes ledger postings (kivonattetelkontiroz rows) for a single bank statement line
 * (kivonattetel) and tries four matching strategies in a fixed order. The strategies are a web
 * reference, a fixed counter-account, a bank-note rule, and finally the partners' open ledger
 * items from the class-level lists vevofolyo and szallitofolyo. One flag is shared by all
 * strategies, and a strategy runs only while no earlier one has succeeded, so at most one strategy
 * marks the line as processed. Every proposal row is built the same way: posting account by
 * direction, amount split across items, and a foreign-currency conversion when the statement
 * header's dnem is not "HUF". A successful strategy sets statusz 2 and a tipus code on the tracked
 * statement line and saves the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using kontirdotnet;


namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Kivonattétel automatikus kontírozása: webes hivatkozás, fix bankszámla, banki megjegyzés, majd a partnerek folyószámla tételei alapján.
        /// </summary>
        /// <param name="ent"></param>
        /// <param name="adat"></param>
        /// <param name="dbclient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Egysorkontiroz(kontirdataEntities ent, kontirdotnet.kivonattetel adat, kontirdataprovider dbclient)
        {
            // Every proposal row created in this method gets this same kereszt value of 1.
            int defaultkereszt = 1;
            // Set to true by whichever strategy first saves a result; each later step checks it
            // and is skipped once it is true.
            bool createdkivonattetelkontiroz = false;
            // Year argument for GetAktualisArfolyam, read from the current period's hpparam string
            // with a default of 1 when the parameter is absent.
            int datumeve = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "<datumeve-param>", 1);
            // Rounding argument for strproc.mker: 0 when the boolean parameter is set, otherwise
            // 2.
            ushort kerekites = strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "<kerekites-param>", false) ? (ushort)0 : (ushort)2;
            // One rate object is reused for the whole call; GetAktualisArfolyam overwrites it
            // through ref before each foreign-currency row, so a row never sees a rate from an
            // earlier lookup with different inputs.
            var arf = new kontirdotnet.arfolyam();
            // Statement header of this line; its dnem decides the currency branch of every row,
            // and step 2 also requires it to be non-null.
            var kf = ent.kivonatfej.FirstOrDefault(a => a.kivonatfejid == adat.kivonatfejid);

            // 1. Webes hivatkozás
            var webHivatkozaskeres = WebHivatkozaskeres(adat.kozlemeny, adat.ertek ?? default(decimal), ent);
            if (!string.IsNullOrWhiteSpace(webHivatkozaskeres))
            {
                var partnerfols = new List<FolyoTetelSeged>();

                // The reference is matched against bszamstr in the ledger list for the line's own
                // direction: customer items when creditdebit is 1, supplier items otherwise.
                var kiromni = (adat.creditdebit == 1) ? vevofolyo.Where(a => a.bszamstr == webHivatkozaskeres).ToList() : szallitofolyo.Where(a => a.bszamstr == webHivatkozaskeres).ToList();
                foreach (var item in kiromni)
                {
                    partnerfols.Add(item);
                }
                // Negative-amount items from the opposite ledger that carry the same reference are
                // added as well, so offsetting items of the other side can take part in the split.
                if (adat.creditdebit == 1)
                {
                    foreach (var item in szallitofolyo.Where(a => a.bszamstr == webHivatkozaskeres).ToList())
                        if (item.osszeg < 0) partnerfols.Add(item);
                }
                else
                {
                    foreach (var item in vevofolyo.Where(a => a.bszamstr == webHivatkozaskeres).ToList())
                        if (item.osszeg < 0) partnerfols.Add(item);
                }

                // Items without nev or bszamstr are dropped, and the rest are ordered by due date
                // ascending and then by larger amount first, so the oldest and biggest items are
                // filled first.
                var sorted = partnerfols.Where(item => item.nev != null && item.bszamstr != null).OrderBy(p => p.esedat).ThenByDescending(p => p.osszeg).ToList();
                // Remaining amount to distribute; a null statement value counts as 0, and then no
                // row is created and the later zero test passes at once.
                decimal adatErtek = adat.ertek ?? 0;
                var hozzaadott = new List<kivonattetelkontiroz>();

                foreach (var item in sorted)
                {
                    #region CuMul
                    // Once the remaining amount reaches 0 or less, the other items are skipped and
                    // only the check after the loop matters.
                    if (adatErtek > 0)
                    {
                        // The earlier filter lets an empty bszamstr through because it only
                        // removes nulls; this test skips empty references.
                        if (!string.IsNullOrEmpty(item.bszamstr))
                        {
                            var k = new kivonattetelkontiroz();
                            k.kivonattetelid = adat.kivonattetelid;
                            // Posting account depends only on direction: s_szamla_ar for
                            // creditdebit 0, f_szamla_kr for any other value.
                            k.s20 = adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr;
                            k.s25 = item.fksz;
                            k.s40 = item.bszamstr;
                            k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                            k.s50 = null;
                            k.partnerid = item.partnerid;
                            k.kereszt = defaultkereszt;
                            k.devizanem = kf.dnem;
                            // Foreign-currency branch: the split amount goes to devertek and the
                            // converted value to s60; for "HUF" the amount goes straight into s60.
                            if (kf.dnem != "HUF")
                            {
                                // The rate is fetched for the value date, or for today when
                                // erteknap is null, and it is fetched again for every row.
                                dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                k.devertek = Math.Min(adatErtek, item.osszeg ?? 0);
                                // On creditdebit 0 the converted value is 0; otherwise it is
                                // devertek times devertk rounded by mker. For example, 100 at a
                                // rate of 390.5 gives 39050 before rounding.
                                var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                k.s60 = ellszDev;
                                k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                // s60 and arfolyam are zeroed whenever s20 holds s_szamla_ar,
                                // which includes every creditdebit 0 line.
                                if (k.s20 == prgvar.s_szamla_ar)
                                {
                                    k.s60 = 0; //0-ra
                                    k.arfolyam = 0; //0-ra
                                }
                            }
                            else
                            {
                                // Each item takes the smaller of what is left and its own amount
                                // (null counts as 0), so the last item used can be covered only in
                                // part.
                                k.s60 = Math.Min(adatErtek, item.osszeg ?? 0);
                                k.devertek = 0;
                                k.arfolyam = 0;

                            }
                            // Worked split: a value of 1000 against items 600, 300 and 500 gives
                            // rows of 600, 300 and 100 and leaves 0. A -200 item gives
                            // Math.Min(1000, -200) = -200, which raises the remainder to 1200.
                            adatErtek -= Math.Min(adatErtek, item.osszeg ?? 0);
                            ent.kivonattetelkontiroz.Add(k);
                            hozzaadott.Add(k);
                        }
                    }
                    #endregion
                }
                // The split is all-or-nothing: the line is marked (statusz 2, tipus 3) and saved
                // only when the items used up the value exactly.
                if (adatErtek == 0)
                {
                    // The statement line is loaded again from the context by id, so the status
                    // change is applied to the tracked entity and not to the object passed in.
                    var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                    kv.statusz = 2;
                    kv.tipus = 3;
                    ent.Entry(kv).State = EntityState.Modified;
                    ent.SaveChanges();
                    createdkivonattetelkontiroz = true;
                }
                else
                {
                    // A partial cover keeps no rows: the rows added to the context in this step
                    // are taken out before any later SaveChanges can store them.
                    ent.kivonattetelkontiroz.RemoveRange(hozzaadott);
                }
            }

            // 2. Fix bankszámlaszám
            if (createdkivonattetelkontiroz == false)
            {
                // Step 2 needs a counter-account on the line; a blank ellenszamla goes straight on
                // to step 3.
                if (!string.IsNullOrWhiteSpace(adat.ellenszamla))
                {
                    // Only exact equality of bankszam with the line's counter-account counts; when
                    // several entries match, the first one returned is used.
                    var fixb = ent.fixbankszamla.FirstOrDefault(x => x.bankszam == adat.ellenszamla);
                    // A proposal is made only when the header kf was found as well, because its
                    // dnem is read below.
                    if (fixb != null && kf != null)
                    {
                        var k = new kivonattetelkontiroz();
                        k.kivonattetelid = adat.kivonattetelid;
                        k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                        k.s25 = fixb.ellenszamla;
                        // The fixed entry's own note is preferred; otherwise the first 30
                        // characters of the statement's kozlemeny are used.
                        k.s45 = (!string.IsNullOrWhiteSpace(fixb.megjegyzes)) ? fixb.megjegyzes : adat.kozlemeny.SafeSubstring(0, 30);
                        // The fixed entry's own name is preferred; otherwise the first 40
                        // characters of the statement's partner name pnev are used.
                        k.s50 = (!string.IsNullOrWhiteSpace(fixb.megnevezes)) ? fixb.megnevezes : adat.pnev.SafeSubstring(0, 40);
                        k.partnerid = 0;      //ha a bankszamlahoz nem tartozik partner akkor 0, ebben az esetben nem ajanlunk fel partnereket a kontiroz felugro ablakban
                        k.kereszt = defaultkereszt;
                        k.devizanem = kf.dnem;
                        if (kf.dnem != "HUF")
                        {
                            dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                            // The whole statement value is posted as one row, with no split across
                            // items, so devertek is the full ertek.
                            var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(adat.ertek * arf.devertk, kerekites));
                            k.s60 = ellszDev;
                            k.devertek = adat.ertek;
                            k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                            if (k.s20 == prgvar.s_szamla_ar)
                            {
                                k.s60 = 0; //0-ra
                                k.arfolyam = 0; //0-ra
                            }
                        }
                        else
                        {
                            // In "HUF" the full value goes into s60 unchanged, and devertek and
                            // arfolyam stay 0.
                            k.s60 = adat.ertek;
                            k.devertek = 0;
                            k.arfolyam = 0;

                        }
                        ent.kivonattetelkontiroz.Add(k);
                        var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                        kv.statusz = 2;
                        // tipus 2 marks a line settled by the fixed counter-account entry, as
                        // opposed to 1 for a bank-note rule and 3 for ledger items.
                        kv.tipus = 2;
                        ent.Entry(kv).State = EntityState.Modified;
                        ent.SaveChanges();
                        createdkivonattetelkontiroz = true;
                    }
                }
            }

            // 3. Banki megjegyzés felismerése
            if (createdkivonattetelkontiroz == false)
            {
                banktranmegj mymarodek = null;
                // A rule matches when each of its three fields is either blank or fits the line:
                // the transaction code must be equal, and the note and remittance text must be
                // contained case-insensitively after trimming.
                var vizsgalando = (from m in ent.banktranmegj
                                   where ((m.banktrankod == null || m.banktrankod.Trim() == string.Empty) || (m.banktrankod ?? string.Empty) == (adat.banktrankod ?? string.Empty))
                                      && ((m.bankmegj == null || m.bankmegj == string.Empty) || (adat.bankmegj ?? string.Empty).Trim().ToUpper().Contains((m.bankmegj ?? string.Empty).Trim().ToUpper()))
                                      && ((m.bankkozlemeny == null || m.bankkozlemeny == string.Empty) || (adat.kozlemeny ?? string.Empty).Trim().ToUpper().Contains((m.bankkozlemeny ?? string.Empty).Trim().ToUpper()))
                                      && !((m.banktrankod == null || m.banktrankod.Trim() == string.Empty) && (m.bankmegj == null || m.bankmegj == string.Empty) && (m.bankkozlemeny == null || m.bankkozlemeny == string.Empty))
                                   select m).ToList();
                // When several rules match, the first one in the order the query returns is used,
                // and any others are ignored.
                if (!(vizsgalando.Count() < 1))
                {
                    mymarodek = vizsgalando.FirstOrDefault();
                }
                if (mymarodek != null)
                {
                    var k = new kivonattetelkontiroz();
                    k.kivonattetelid = adat.kivonattetelid;
                    k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                    // The rule supplies the counter-account, and its own note and name take
                    // precedence over the statement text, just as in step 2.
                    k.s25 = mymarodek.ellenszamla;
                    k.s45 = (!string.IsNullOrWhiteSpace(mymarodek.megjegyzes)) ? mymarodek.megjegyzes : adat.kozlemeny.SafeSubstring(0, 30);
                    k.s50 = (!string.IsNullOrWhiteSpace(mymarodek.megnevezes)) ? mymarodek.megnevezes : adat.pnev.SafeSubstring(0, 40);
                    k.partnerid = 0;
                    k.kereszt = defaultkereszt;
                    k.devizanem = kf.dnem;
                    if (kf.dnem != "HUF")
                    {
                        dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                        var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(adat.ertek * arf.devertk, kerekites));
                        k.s60 = ellszDev;
                        k.devertek = adat.ertek;
                        k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                        if (k.s20 == prgvar.s_szamla_ar)
                        {
                            k.s60 = 0; //0-ra
                            k.arfolyam = 0; //0-ra
                        }
                    }
                    else
                    {
                        k.s60 = adat.ertek;
                        k.devertek = 0;
                        k.arfolyam = 0;
                    }
                    ent.kivonattetelkontiroz.Add(k);
                    var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                    kv.statusz = 2;
                    // tipus 1 marks a line settled by a bank-note rule.
                    kv.tipus = 1;
                    ent.Entry(kv).State = EntityState.Modified;
                    ent.SaveChanges();
                    createdkivonattetelkontiroz = true;
                }
            }

            // 4. Partnerek folyószámla tételei
            if (createdkivonattetelkontiroz == false)
            {
                var folyoTetelSegedsList = new List<FolyoTetelSeged>();
                // Candidate items are built as in step 1 but without a reference filter: every
                // item of the line's own direction plus the negative items of the opposite ledger.
                var vagy = (adat.creditdebit == 1) ? vevofolyo : szallitofolyo;
                foreach (var item in vagy)
                {
                    folyoTetelSegedsList.Add(item);
                }
                if (adat.creditdebit == 1)
                {
                    foreach (var item in szallitofolyo)
                        if (item.osszeg < 0) folyoTetelSegedsList.Add(item);
                }
                else
                {
                    foreach (var item in vevofolyo)
                        if (item.osszeg < 0) folyoTetelSegedsList.Add(item);
                }
                // qwe keeps the first item for each id. Only the name-similarity branch walks qwe,
                // and it still draws the actual items from the full list.
                var qwe = new List<FolyoTetelSeged>();
                foreach (var item in folyoTetelSegedsList)
                {
                    var mel = qwe.FirstOrDefault(a => a.id == item.id);
                    if (mel == null)
                        qwe.Add(item);
                }

                if (!string.IsNullOrWhiteSpace(adat.ellenszamla))
                {
                    // Partners already linked to this counter-account decide the path: if any
                    // exist, only their items are tried, otherwise partners are searched by name.
                    var vizsgalandopartner = ent.bankpartner.Where(x => x.bankszam == adat.ellenszamla);

                    if (vizsgalandopartner.Count() > 0)
                    {
                        // The linked partner ids are copied into an array sized by a second count
                        // query; an entry with a null partnerid throws at .Value.
                        int[] arrayOfpid = new int[vizsgalandopartner.Count()];
                        var temp = 0;
                        foreach (var item2 in vizsgalandopartner)
                        {
                            arrayOfpid[temp] = item2.partnerid.Value;
                            temp++;
                        }

                        // Candidate items of the linked partners only, in the same oldest-first,
                        // larger-first order used in step 1.
                        var orderedmypartnerek = folyoTetelSegedsList.Where(a => arrayOfpid.Any(a2 => a2 == a.partnerid)).OrderBy(a => a.esedat).ThenByDescending(a => a.osszeg).ToList();

                        #region FiFO
                        // With the class-level fifo switch on, the value is spread over the linked
                        // partners' items in due-date order without looking at the remittance
                        // text.
                        if (fifo)
                        {
                            decimal adatErtek = adat.ertek ?? default(decimal);
                            var hozzaadott = new List<kivonattetelkontiroz>();
                            foreach (var item in orderedmypartnerek)
                            {
                                if (adatErtek > 0)
                                {
                                    var k = new kivonattetelkontiroz();
                                    k.kivonattetelid = adat.kivonattetelid;
                                    k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                    k.s25 = item.fksz;
                                    k.s40 = item.bszamstr;
                                    k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                    k.s50 = null;
                                    k.partnerid = item.partnerid;
                                    k.kereszt = defaultkereszt;
                                    k.devizanem = kf.dnem;
                                    if (kf.dnem != "HUF")
                                    {
                                        dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                        k.devertek = Math.Min(adatErtek, item.osszeg ?? 0);
                                        var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                        k.s60 = ellszDev;
                                        k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                        if (k.s20 == prgvar.s_szamla_ar)
                                        {
                                            k.s60 = 0; //0-ra
                                            k.arfolyam = 0; //0-ra
                                        }
                                    }
                                    else
                                    {
                                        k.s60 = Math.Min(adatErtek, item.osszeg ?? 0);
                                        k.devertek = 0;
                                        k.arfolyam = 0;
                                    }
                                    // Same remaining-amount arithmetic as in step 1, for example
                                    // 500 against items 200 and 400 gives 200 and 300.
                                    adatErtek -= Math.Min(adatErtek, item.osszeg ?? 0);
                                    ent.kivonattetelkontiroz.Add(k);
                                    hozzaadott.Add(k);
                                }
                            }
                            // As in step 1, a partial cover is discarded and the next sub-strategy
                            // gets a chance.
                            if (adatErtek == 0)
                            {
                                var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                                kv.statusz = 2;
                                kv.tipus = 3;
                                ent.Entry(kv).State = EntityState.Modified;
                                ent.SaveChanges();
                                createdkivonattetelkontiroz = true;
                            }
                            else
                            {
                                ent.kivonattetelkontiroz.RemoveRange(hozzaadott);
                            }
                        }
                        #endregion

                        #region ParterCuMul
                        // Runs when fifo is off or when the FIFO split failed; each sub-strategy
                        // starts again from the full statement value.
                        if (createdkivonattetelkontiroz == false)
                        {
                            decimal adatErtek = adat.ertek ?? default(decimal);
                            var hozzaadott = new List<kivonattetelkontiroz>();

                            foreach (var item in orderedmypartnerek)
                            {
                                if (adatErtek > 0)
                                {
                                    // Only items whose reference appears somewhere in the
                                    // remittance text, ignoring case, take part in this split.
                                    if (!string.IsNullOrEmpty(item.bszamstr) && (adat.kozlemeny ?? string.Empty).ToUpper().Contains((item.bszamstr ?? string.Empty).ToUpper()))
                                    {
                                        var k = new kivonattetelkontiroz();
                                        k.kivonattetelid = adat.kivonattetelid;
                                        k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                        k.s25 = item.fksz;
                                        k.s40 = item.bszamstr;
                                        k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                        k.s50 = null;
                                        k.partnerid = item.partnerid;
                                        k.kereszt = defaultkereszt;
                                        k.devizanem = kf.dnem;
                                        if (kf.dnem != "HUF")
                                        {
                                            dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                            k.devertek = Math.Min(adatErtek, item.osszeg ?? 0);
                                            var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                            k.s60 = ellszDev;
                                            k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                            if (k.s20 == prgvar.s_szamla_ar)
                                            {
                                                k.s60 = 0; //0-ra
                                                k.arfolyam = 0; //0-ra
                                            }
                                        }
                                        else
                                        {
                                            k.s60 = Math.Min(adatErtek, item.osszeg ?? 0);
                                            k.devertek = 0;
                                            k.arfolyam = 0;
                                        }
                                        adatErtek -= Math.Min(adatErtek, item.osszeg ?? 0);
                                        ent.kivonattetelkontiroz.Add(k);
                                        hozzaadott.Add(k);
                                    }
                                }
                            }
                            if (adatErtek == 0)
                            {
                                var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                                kv.statusz = 2;
                                kv.tipus = 3;
                                ent.Entry(kv).State = EntityState.Modified;
                                ent.SaveChanges();
                                createdkivonattetelkontiroz = true;
                            }
                            else
                            {
                                // A partial cover is dropped again, so the exact-amount test below
                                // starts with no pending rows from this step.
                                ent.kivonattetelkontiroz.RemoveRange(hozzaadott);
                            }
                        }
                        #endregion

                        #region Partner ertekre
                        if (createdkivonattetelkontiroz == false)
                        {
                            FolyoTetelSeged item2 = null;
                            int mennyi = 0;
                            foreach (var item in orderedmypartnerek)
                            {
                                // Looks for items whose amount equals the statement value exactly;
                                // two nulls also compare as equal here.
                                if (adat.ertek == item.osszeg)
                                {
                                    mennyi++;
                                    item2 = item;
                                }
                            }
                            // A match is used only when it is unique; with two or more equal
                            // amounts the line is left unprocessed.
                            if (mennyi == 1)
                            {
                                var k = new kivonattetelkontiroz();
                                k.kivonattetelid = adat.kivonattetelid;
                                k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                k.s25 = item2.fksz;
                                k.s40 = item2.bszamstr;
                                k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                k.s50 = null;
                                k.partnerid = item2.partnerid;
                                k.kereszt = defaultkereszt;
                                k.devizanem = kf.dnem;
                                if (kf.dnem != "HUF")
                                {
                                    dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                    // The single matched item takes the whole statement value as
                                    // one row.
                                    k.devertek = adat.ertek;
                                    var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                    k.s60 = ellszDev;
                                    k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                    if (k.s20 == prgvar.s_szamla_ar)
                                    {
                                        k.s60 = 0; //0-ra
                                        k.arfolyam = 0; //0-ra
                                    }
                                }
                                else
                                {
                                    k.s60 = adat.ertek;
                                    k.devertek = 0;
                                    k.arfolyam = 0;
                                }
                                ent.kivonattetelkontiroz.Add(k);

                                var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                                kv.statusz = 2;
                                kv.tipus = 3;
                                ent.Entry(kv).State = EntityState.Modified;
                                ent.SaveChanges();
                                createdkivonattetelkontiroz = true;
                            }
                        }
                        #endregion
                    }
                    // Nincs partner a bankszámlához: partnernév hasonlóság alapján keresünk
                    else
                    {
                        var nevszerinti = new List<FolyoTetelSeged>();
                        // Both the line's partner name and each ledger name go through Pnevcsere
                        // before comparison, so the two sides are in the same form.
                        string pnev = kontirdotnetplugin.pnevcsere.Pnevcsere(adat.pnev);
                        foreach (var item in qwe)
                        {
                            var matcher = new WordsMatching.MatchsMaker(kontirdotnetplugin.pnevcsere.Pnevcsere(item.nev), pnev);
                            // The matcher score is scaled by 100; a partner counts when it reaches
                            // at least 80.
                            float score = matcher.Score * 100f;
                            if (score >= 80f)
                            {
                                // For a partner that matches by name, all of its items are
                                // collected once each by id, so a partner with several items in
                                // qwe adds them only once.
                                foreach (var tetel in folyoTetelSegedsList.Where(a => a.partnerid == item.partnerid))
                                {
                                    if (!nevszerinti.Any(a => a.id == tetel.id)) nevszerinti.Add(tetel);
                                }
                            }
                        }

                        decimal adatErtek = adat.ertek ?? default(decimal);
                        foreach (var item in nevszerinti)
                        {
                            if (adatErtek > 0)
                            {
                                // Besides the reference appearing in the remittance text, the
                                // item's currency devrovnev must equal the header's dnem.
                                if (!string.IsNullOrEmpty(item.bszamstr) && (adat.kozlemeny ?? string.Empty).ToUpper().Contains(item.bszamstr.ToUpper()) && item.devrovnev == kf.dnem)
                                {
                                    var k = new kivonattetelkontiroz();
                                    k.kivonattetelid = adat.kivonattetelid;
                                    k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                    k.s25 = item.fksz;
                                    k.s40 = item.bszamstr;
                                    k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                    k.s50 = null;
                                    k.partnerid = item.partnerid;
                                    k.kereszt = defaultkereszt;
                                    k.devizanem = kf.dnem;
                                    if (kf.dnem != "HUF")
                                    {
                                        dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                        k.devertek = Math.Min(adatErtek, item.osszeg ?? 0);
                                        var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                        k.s60 = ellszDev;
                                        k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                        if (k.s20 == prgvar.s_szamla_ar)
                                        {
                                            k.s60 = 0; //0-ra
                                            k.arfolyam = 0; //0-ra
                                        }
                                    }
                                    else
                                    {
                                        k.s60 = Math.Min(adatErtek, item.osszeg ?? 0);
                                        k.devertek = 0;
                                        k.arfolyam = 0;
                                    }
                                    adatErtek -= Math.Min(adatErtek, item.osszeg ?? 0);
                                    ent.kivonattetelkontiroz.Add(k);
                                    // Javaslat lista: új partner beszúrása
                                    var glbPtnr = ent.bankpartner.FirstOrDefault(x => (x.bankszam == adat.ellenszamla) && (x.partnerid == item.partnerid));
                                    if (glbPtnr == null)
                                    {
                                        var idBankAttribs = new bankpartner();
                                        idBankAttribs.bankszam = adat.ellenszamla;
                                        idBankAttribs.partnerid = item.partnerid;
                                        ent.bankpartner.Add(idBankAttribs);
                                        // The link is saved at once, inside the loop, and not
                                        // together with the statement status.
                                        ent.SaveChanges();
                                    }
                                }
                            }
                        }
                        // Marks the line only on exact cover; the unique-amount test below runs
                        // only when the flag is still false.
                        if (adatErtek == 0)
                        {
                            var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                            kv.statusz = 2;
                            kv.tipus = 3;
                            ent.Entry(kv).State = EntityState.Modified;
                            ent.SaveChanges();
                            createdkivonattetelkontiroz = true;
                        }

                        if (createdkivonattetelkontiroz == false)
                        {
                            FolyoTetelSeged item2 = null;
                            int mennyi = 0;
                            foreach (var item in nevszerinti)
                            {
                                // An exact-amount match here also needs the item's currency to
                                // equal the header's dnem, and a single match is required as
                                // before.
                                if (adat.ertek == item.osszeg && item.devrovnev == kf.dnem)
                                {
                                    mennyi++;
                                    item2 = item;
                                }
                            }
                            if (mennyi == 1)
                            {
                                var k = new kivonattetelkontiroz();
                                k.kivonattetelid = adat.kivonattetelid;
                                k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                k.s25 = item2.fksz;
                                k.s40 = item2.bszamstr;
                                k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                k.s50 = null;
                                k.partnerid = item2.partnerid;
                                k.kereszt = defaultkereszt;
                                k.devizanem = kf.dnem;
                                if (kf.dnem != "HUF")
                                {
                                    dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                    k.devertek = adat.ertek;
                                    var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                    k.s60 = ellszDev;
                                    k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                    if (k.s20 == prgvar.s_szamla_ar)
                                    {
                                        k.s60 = 0; //0-ra
                                        k.arfolyam = 0; //0-ra
                                    }
                                }
                                else
                                {
                                    k.s60 = adat.ertek;
                                    k.devertek = 0;
                                    k.arfolyam = 0;
                                }
                                ent.kivonattetelkontiroz.Add(k);
                                // Javaslat lista: új partner beszúrása
                                var glbPtnr = ent.bankpartner.FirstOrDefault(x => (x.bankszam == adat.ellenszamla) && (x.partnerid == item2.partnerid));
                                if (glbPtnr == null)
                                {
                                    var idBankAttribs = new bankpartner();
                                    idBankAttribs.bankszam = adat.ellenszamla;
                                    idBankAttribs.partnerid = item2.partnerid;
                                    ent.bankpartner.Add(idBankAttribs);
                                    ent.SaveChanges();
                                }

                                var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                                kv.statusz = 2;
                                kv.tipus = 3;
                                ent.Entry(kv).State = EntityState.Modified;
                                ent.SaveChanges();
                                createdkivonattetelkontiroz = true;
                            }
                        }
                    }
                }
                // Nincs ellenszámla: a közlemény és a bizonylatszám pontos egyezése alapján
                else
                {
                    // With no counter-account on the line, every candidate with a name and a
                    // reference is tried in oldest-first, larger-first order.
                    var sortedpartnerek = folyoTetelSegedsList.Where(item => item.nev != null && item.bszamstr != null).OrderBy(p => p.esedat).ThenByDescending(p => p.osszeg).ToList();
                    decimal adatErtek = adat.ertek ?? default(decimal);
                    foreach (var item in sortedpartnerek)
                    {
                        if (adatErtek > 0)
                        {
                            // The trimmed remittance text must equal the item reference exactly,
                            // ignoring case; containment is not enough in this branch.
                            if (!string.IsNullOrEmpty(item.bszamstr) && (adat.kozlemeny ?? string.Empty).ToUpper().Trim() == (item.bszamstr ?? string.Empty).ToUpper().Trim())
                            {
                                var k = new kivonattetelkontiroz();
                                k.kivonattetelid = adat.kivonattetelid;
                                k.s20 = (adat.creditdebit == 0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr);
                                k.s25 = item.fksz;
                                k.s40 = item.bszamstr;
                                k.s45 = adat.kozlemeny.SafeSubstring(0, 30);
                                k.s50 = null;
                                k.partnerid = item.partnerid;
                                k.kereszt = defaultkereszt;
                                k.devizanem = kf.dnem;
                                if (kf.dnem != "HUF")
                                {
                                    dbclient.GetAktualisArfolyam(ent, datumeve, kf.dnem, adat.erteknap ?? DateTime.Today, ref arf);
                                    k.devertek = Math.Min(adatErtek, item.osszeg ?? 0);
                                    var ellszDev = (adat.creditdebit == 0 ? 0 : strproc.mker(k.devertek * arf.devertk, kerekites));
                                    k.s60 = ellszDev;
                                    k.arfolyam = (adat.creditdebit == 0 ? 0 : arf.devertk);
                                    if (k.s20 == prgvar.s_szamla_ar)
                                    {
                                        k.s60 = 0; //0-ra
                                        k.arfolyam = 0; //0-ra
                                    }
                                }
                                else
                                {
                                    k.s60 = Math.Min(adatErtek, item.osszeg ?? 0);
                                    k.devertek = 0;
                                    k.arfolyam = 0;
                                }
                                adatErtek -= Math.Min(adatErtek, item.osszeg ?? 0);
                                ent.kivonattetelkontiroz.Add(k);
                            }
                        }
                    }
                    // The line is marked processed (statusz 2, tipus 3) only when the matching
                    // items used up the value exactly.
                    if (adatErtek == 0)
                    {
                        var kv = ent.kivonattetel.FirstOrDefault(a => a.kivonattetelid == adat.kivonattetelid);
                        kv.statusz = 2;
                        kv.tipus = 3;
                        ent.Entry(kv).State = EntityState.Modified;
                        ent.SaveChanges();
                        createdkivonattetelkontiroz = true;
                    }
                }
            }
        }
    }
}
