/*
 * Turns one manual allocation of a bank statement item into a stored coding line, and removes such
 * lines again. Folyokoniroz reads the item and its header, then sets the home-currency amount,
 * foreign amount and exchange rate according to the header currency and the allocation currency.
 * It also records the counterpart account against the partner when that pair is new and marks the
 * item processed, all in one context; any exception yields false. Kontirtorol deletes one coding
 * line together with its breakdown rows, and resets the item status once no coding line is left
 * for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using kontirdotnet;

namespace banklib
{
    public partial class banklibcommon
    {




        /// <summary>
        /// akt carries the allocation: account text fksz, account string bszamstr, partnerid,
        /// currency devrovnev and amount osszeg. dbclient supplies the exchange rate in the two
        /// foreign-header cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Folyokoniroz(FolyoTetelSeged akt, int kivonattetelid,kontirdataprovider dbclient)
        {
            // devizanem, esetleges parametervagy lsitatbol ame  folyoszamla


            try
            {
                // Period id read from the period parameters, with 1 as the default argument. It is
                // passed to the rate lookups below.
                int Aktidoszak = strproc.FindIntegerParam(prgvar.Aktidoszak.hpparam, "AKTIDOSZAK", 1);
                int hazaieurohelyettesites=1;
                arfolyam mydevize = new arfolyam();
              
                // Decimal places for the converted home amount: 0 when ARFELKEREKITJUK is set,
                // else 2. Used as the second argument to strproc.mker.
                ushort arDecimal = (strproc.FindBooleanParam(prgvar.Aktidoszak.hpparam, "ARFELKEREKITJUK", false)
                == true ? (ushort) 0 : (ushort) 2);
              

                using (kontirdataEntities cntx = new kontirdataEntities(this.ConnString))
                {
                
                    var myadat = cntx.kivonattetel.FirstOrDefault(x => x.kivonattetelid == kivonattetelid);
                    var mykivonatfej = cntx.kivonatfej.FirstOrDefault(x => x.kivonatfejid == myadat.kivonatfejid);
                    if (myadat!=null)
                    {
                        // Reads the same header row as mykivonatfej. Its dnem drives the four
                        // currency cases below.
                        var myparampartner = cntx.kivonatfej.FirstOrDefault(x=>x.kivonatfejid == myadat.kivonatfejid);
                        kivonattetelkontiroz mydata = new kivonattetelkontiroz();
                        mydata.kivonattetelid = myadat.kivonattetelid;  // kulcsfelbontások id-je - akkor kell modosuni, ha tartalom megvaltozik
                        // A creditdebit of 0 picks prgvar.s_szamla_ar and any other value picks
                        // prgvar.f_szamla_kr. Later checks compare s20 against s_szamla_ar.
                        mydata.s20 = (myadat.creditdebit==0 ? prgvar.s_szamla_ar : prgvar.f_szamla_kr); //  '0'-BANKSZAMLA (main devizanemével 
                                                                                                                             //            egyezo bankszamla-kodban)
                                                                                                                             //      '1'-ESITOSZAMLA (main devizanemével 
                                                                                                                             //            egyezo bankszamla-kodban)
                                                                                                                             //      '5'-CLEARINGSZAMLA
                                                                                                                             //      '6'-FUGGOSZAMLA
                                                                                                                             //      '10'-ELTERO HAZAI DEVIZA
                        mydata.s25 = akt.fksz; //kontirozási szöveg
                        mydata.s40 = akt.bszamstr; //"MFB2020LA", läts. fent a 34.
                        mydata.s45 = myadat.kozlemeny.SafeSubstring(0,30); //lathato_megj, // közlemény
                        mydata.s50 = null; // lathatatlan_megj, belső közlemény , nincs
                        mydata.partnerid = akt.partnerid; // bank paertner BAUID  id-ja
                        mydata.kereszt = hazaieurohelyettesites; //feltöltendő
                        mydata.devizanem = akt.devrovnev;

                        // The four conditions split on header currency versus home currency and on
                        // the allocation currency, so exactly one branch runs. This one is home
                        // header with home allocation. The home amount is the smaller of item
                        // value and allocation amount, with nulls counting as 0: ertek 50000 and
                        // osszeg 30000 give 30000. The foreign fields are zeroed.
                        if (myparampartner.dnem == prgvar.Penznemhaza && akt.devrovnev == prgvar.Penznemhaza)
                        {
                            mydata.s60 = Math.Min(myadat.ertek ?? 0, akt.osszeg ?? 0 ) ; // forint összege
                            mydata.devertek = 0; //valuta összege
                            mydata.arfolyam =0; //valuta/forint arfolyam
                            mydata.devizanem = akt.devrovnev;
                            mydata.kereszt = hazaieurohelyettesites; //lathato_megj, devizanéemnél feltöltendő
                        }

                        // Home header with foreign allocation. The rate is derived rather than
                        // looked up: item value divided by allocation amount, passed to
                        // strproc.mker with 4. For example, 40000 / 100 gives 400. When devertek
                        // is 0 the division is skipped and arfolyam is left unset.
                        if (myparampartner.dnem == prgvar.Penznemhaza && akt.devrovnev != prgvar.Penznemhaza)
                        {
                            mydata.s60 = myadat.ertek; // forint összege
                            mydata.devertek = akt.osszeg; //valuta összege
                            
                            if (mydata.devertek != 0)
                                mydata.arfolyam =strproc.mker(mydata.s60 / mydata.devertek,4); //valuta/forint arfolyam
                            mydata.devizanem = akt.devrovnev;
                            mydata.kereszt = hazaieurohelyettesites; //lathato_megj, devizanéemnél feltöltendő
                        }

                        // Foreign header with an allocation in the same currency. mydevize is
                        // filled with the rate for the header currency on the value date, or on
                        // today when erteknap is null. The home amount is foreign amount times
                        // rate, rounded with arDecimal: 100 at 400.5 gives 40050. It is 0 when
                        // creditdebit is 0.
                        if (myparampartner.dnem != prgvar.Penznemhaza && akt.devrovnev == myparampartner.dnem)
                        {
                            dbclient.GetAktualisArfolyam(cntx, Aktidoszak, myparampartner.dnem, myadat.erteknap ?? DateTime.Today, ref mydevize);
                            mydata.devertek = akt.osszeg; //valuta összege
                            mydata.s60 = (myadat.creditdebit == 0 ? 0 : strproc.mker(mydata.devertek*mydevize.devertk,arDecimal)); // forint összege
                                                                                            
                            mydata.arfolyam = mydevize.devertk; //valuta/forint arfolyam
                            mydata.kereszt = hazaieurohelyettesites; //lathato_megj, devizanéemnél feltöltendő
                            mydata.devizanem = akt.devrovnev;
                            // Lines posted to s_szamla_ar carry neither a home amount nor a rate.
                            if (mydata.s20 == prgvar.s_szamla_ar)
                            {
                                mydata.s60 = 0;
                                mydata.arfolyam = 0;
                            }
                            
                         }

                        // Foreign header with an allocation in another currency. The calculation
                        // is the same, but the rate is fetched for akt.devrovnev instead of the
                        // header currency.
                        if (myparampartner.dnem != prgvar.Penznemhaza && akt.devrovnev != myparampartner.dnem)
                        {
                            dbclient.GetAktualisArfolyam(cntx, Aktidoszak, akt.devrovnev, myadat.erteknap ?? DateTime.Today, ref mydevize);
                            mydata.devertek = akt.osszeg; //valuta összege

                            mydata.s60 = (myadat.creditdebit == 0 ? 0 : strproc.mker(mydata.devertek * mydevize.devertk, arDecimal)); // forint összege

                            mydata.arfolyam = mydevize.devertk; //valuta/forint arfolyam
                            mydata.kereszt = hazaieurohelyettesites; //lathato_megj, devizanéemnél feltöltendő
                            mydata.devizanem = akt.devrovnev;
                            if (mydata.s20 == prgvar.s_szamla_ar)
                            {
                                mydata.s60 = 0;
                                mydata.arfolyam = 0;
                            }
                        }

                        // Applied after the branches: on a foreign-currency statement, an item
                        // with creditdebit 0 keeps no rate.
                        if (mykivonatfej.dnem != prgvar.Penznemhaza && myadat.creditdebit == 0)
                          mydata.arfolyam = 0;

                        cntx.kivonattetelkontiroz.Add(mydata);

                        // Remembers the counterpart account for the partner. A bankpartner row is
                        // added only when the pair is not stored yet and the item has a non-blank
                        // ellenszamla. This SaveChanges also writes the coding line added just
                        // above.
                        var mypartner = cntx.bankpartner.FirstOrDefault(x => x.bankszam == myadat.ellenszamla && x.partnerid == akt.partnerid);
                        if (mypartner == null && (!string.IsNullOrWhiteSpace(myadat.ellenszamla)))
                        {
                            kontirdotnet.bankpartner apartner = new bankpartner();
                            apartner.bankszam = myadat.ellenszamla;
                            apartner.partnerid = akt.partnerid;
                            cntx.bankpartner.Add(apartner);
                            cntx.SaveChanges();
                        }

                        // Looks up the same row as myadat. The status and type change is saved
                        // together with any still-pending addition in the final SaveChanges.
                        var myKiv = cntx.kivonattetel.FirstOrDefault(x => x.kivonattetelid == myadat.kivonattetelid);
                        // 3 - foly mback,2 feldolg kivonatok
                        myKiv.statusz = 2;
                        myKiv.tipus = 3;
                        cntx.Entry(myKiv).State = System.Data.Entity.EntityState.Modified;

                        cntx.SaveChanges();

                    }

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }


        }

        /// <summary>
        /// Removes one coding line by kivonattetelkontirozid, after first deleting its felbontasr
        /// rows keyed by that id with kulcstype 1. If the parent item then has no coding line left,
        /// its statusz returns to 0. The two separate SaveChanges calls mean the deletion stays
        /// saved even if the status update then fails. Any exception returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Kontirtorol(int id)
        {

            try
            {
                using (kontirdataEntities cntx = new kontirdataEntities(this.ConnString))
                {
                    var kd = cntx.kivonattetelkontiroz.FirstOrDefault(x => x.kivonattetelkontirozid == id);
                    // The parent id is kept before removal because kd is reused below for the
                    // remaining-lines check.
                    var myid = kd?.kivonattetelid ?? 0;

                    var felb = cntx.felbontasr.Where(x => x.kulcs == kd.kivonattetelkontirozid && x.kulcstype == 1);
                    foreach (var item in felb)
                    {
                        cntx.felbontasr.Remove(item);
                    }
                    cntx.kivonattetelkontiroz.Remove(kd);
                    cntx.SaveChanges();

                    // Queried after SaveChanges so that the result reflects the deletion.
                    kd = cntx.kivonattetelkontiroz.FirstOrDefault(x => x.kivonattetelid == myid);
                    if (kd == null)
                    {
                        var myitem = cntx.kivonattetel.FirstOrDefault(x=>x.kivonattetelid == myid);
                        myitem.statusz = 0;
                        cntx.SaveChanges();
                    }
                    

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
