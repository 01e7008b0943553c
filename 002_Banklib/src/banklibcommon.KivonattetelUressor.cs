/*
 * Adds coding lines for a single statement item. kivonattetelkontirozuressor stores a line without
 * a partner, with amounts that follow the header currency, and marks the item processed.
 * Egysorhozkeres reloads an item by id and passes it to Egysorkontiroz on a new context.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using kontirdotnet;
using System.Data.SqlClient;
using System.Data.Entity.Validation;

namespace banklib
{
    public partial class banklibcommon
    {
        /// <summary>
        /// Writes one coding line with partnerid 0 for item akt under header kf. The item's tipus
        /// is set only while it has no coding line yet, and statusz becomes 2 either way. Amounts
        /// and currency come from akt and kf, while the status change goes to the item re-read from
        /// this context. Any exception returns false.
        /// </summary>
        public bool kivonattetelkontirozuressor(kontirdotnet.kivonatfej kf, kontirdotnet.kivonattetel akt, Int16 tipus, kontirdotnet.kontirdataprovider dbclient)
        {
            int tetszoleges = 1;

            try
            {
                // Decimal places for the converted amount: 0 when FORINTBANKKES is set, else 2.
                ushort fdpont = (kontirdotnet.strproc.FindBooleanParam(kontirdotnet.prgvar.Aktidoszak.hpparam, "FORINTBANKKES", false) == true ? (ushort)0 : (ushort)2);


                // Period id for the rate lookup, read from ORGTTID with 1 as the default argument.
                int tetelosszeg = kontirdotnet.strproc.FindIntegerParam(kontirdotnet.prgvar.Aktidoszak.hpparam, "ORGTTID", 1);
                kontirdotnet.arfolyam penzmen = new kontirdotnet.arfolyam();

                using (kontirdotnet.kontirdataEntities entities = new kontirdotnet.kontirdataEntities(ConnString))
                {
                    kontirdotnet.kivonattetel k = entities.kivonattetel.FirstOrDefault(p => p.kivonattetelid == akt.kivonattetelid);

                    kontirdotnet.kivonattetelkontiroz itk = entities.kivonattetelkontiroz.FirstOrDefault(p => p.kivonattetelid == akt.kivonattetelid);

                    // Checked before the new line is added below, so only the first line for an
                    // item sets tipus.
                    if (itk == null)
                        k.tipus = tipus;

                    k.statusz = 2; //aktualizadtuk
                    entities.Entry(k).State = System.Data.Entity.EntityState.Modified;

                    kontirdotnet.kivonattetelkontiroz utk = new kontirdotnet.kivonattetelkontiroz();

                    utk.kivonattetelid = akt.kivonattetelid;
                    utk.s20 = akt.creditdebit == 0 ? kontirdotnet.prgvar.s_szamla_ar : kontirdotnet.prgvar.f_szamla_kr;
                    // Foreign header: the rate for kf.dnem on the value date, or today if it is
                    // null. The home amount is ertek times rate, rounded with fdpont: 200 at 390
                    // gives 78000. It is 0, along with the rate, when creditdebit is 0 or s20 is
                    // s_szamla_ar.
                    if (kf.dnem != kontirdotnet.prgvar.Penznemhaza)
                    {
                        dbclient.GetAktualisArfolyam(entities, tetelosszeg, kf.dnem, akt.erteknap ?? DateTime.Today, ref penzmen);
                        utk.s60 = akt.creditdebit == 0 ? 0 : kontirdotnet.strproc.mker(akt.ertek * penzmen.devertk, fdpont);
                        utk.devertek = akt.ertek;
                        utk.arfolyam = akt.creditdebit == 0 ? 0 : penzmen.devertk;

                        if (utk.s20 == kontirdotnet.prgvar.s_szamla_ar)
                        {
                            utk.s60 = 0;
                            utk.arfolyam = 0;
                        }
                    }
                    else
                    {
                        // Home-currency header: the item value is the home amount and no foreign
                        // part is kept.
                        utk.s60 = akt.ertek;
                        utk.devertek = 0;
                        utk.arfolyam = 0;
                    }

                    utk.partnerid = 0;
                    utk.kereszt = tetszoleges;
                    utk.devizanem = kf.dnem;
                    entities.kivonattetelkontiroz.Add(utk);

                    // One save writes both the item update and the new line.
                    entities.SaveChanges();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Does nothing when no item has that id.
        /// </summary>
        public void Egysorhozkeres(int kovonattetelid, kontirdotnet.kontirdataprovider dbclient)
        {
            using (kontirdotnet.kontirdataEntities entities = new kontirdotnet.kontirdataEntities(ConnString))
            {
                kontirdotnet.kivonattetel itt = entities.kivonattetel.FirstOrDefault(p => p.kivonattetelid == kovonattetelid);

                if (itt != null)
                {

                    Egysorkontiroz(entities, itt, dbclient);
                }
                
            }
        
        }
    }
}
