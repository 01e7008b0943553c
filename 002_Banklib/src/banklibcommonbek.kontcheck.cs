/*
 * Checks the account assignments (kontír rows) of imported statement items and collects the error
 * text for the page to show. KontCheckegysor loads one row with its item and header in a context
 * of its own, and puts the item's serial number in front of the row's errors. KontCheckmind walks
 * every header and item of a statement, checking each item's total before its rows, and returns
 * false at the first step that fails.
 */
using System;
using System.Linq;
using kontirdotnet;

namespace banklib
{
    // a plug-in oldal ellenőrzései (kontch, buttonkonttarol, buttoncheck, buttontarol): a banklibcommonbek
    // EgySorFelbontasaCheck (egy kontírsor felbontásai) és TetelCheckegysor (egy tétel kontírjainak összege) köré,
    // ahogy a konyvel ablak FelbontasokCheck-je (kiadasnyugtLib.cs) a sor felbontásait sorra veszi
    public partial class banklibcommon
    {
        /// <summary>
        /// Runs EgySorFelbontasaCheck on every breakdown stored for the row (kulcstype 1, keyed by
        /// the row id) and appends the message of each failing one to err. Returns false if any
        /// fails, and true when there are none.
        /// </summary>
        public bool kivonattetelkontirozCheck(kivonattetelkontiroz kadat, kivonatfej kfej, kontirdataEntities ent, ref string err)
        {
            bool result = true;
            foreach (felbontasr felb in ent.felbontasr.Where(x => x.kulcs == kadat.kivonattetelkontirozid && x.kulcstype == 1).ToList())
            {
                string felbsor = string.Empty;
                if (!EgySorFelbontasaCheck(ent, kadat, kfej, felb, ref felbsor))
                {
                    err += felbsor;
                    result = false;
                }
            }
            return result;
        }

        public bool KontCheckegysor(int id, ref string err)
        {
            try
            {
                using (kontirdataEntities ent = new kontirdataEntities(ConnString))
                {
                    // First throws when an id is missing; the catch turns that into false, the
                    // same as any database error.
                    kivonattetelkontiroz k = ent.kivonattetelkontiroz.First(x => x.kivonattetelkontirozid == id);
                    kivonattetel t = ent.kivonattetel.First(x => x.kivonattetelid == k.kivonattetelid);
                    kivonatfej f = ent.kivonatfej.First(x => x.kivonatfejid == t.kivonatfejid);
                    string sorhiba = string.Empty;
                    // The return value is not used; only the collected text matters, so a row with
                    // errors still yields true.
                    kivonattetelkontirozCheck(k, f, ent, ref sorhiba);
                    // For example, item 12 with error text x adds "12: x".
                    if (!string.IsNullOrEmpty(sorhiba)) err += t.sorszam + ": " + sorhiba;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool KontCheckmind(int kivonatid, ref string err)
        {
            try
            {
                using (kontirdataEntities ent = new kontirdataEntities(ConnString))
                {
                    foreach (kivonatfej f in ent.kivonatfej.Where(x => x.kivonatid == kivonatid).ToList())
                    {
                        foreach (kivonattetel t in ent.kivonattetel.Where(x => x.kivonatfejid == f.kivonatfejid).ToList())
                        {
                            // A false from the item check or from a row check returns at once, and
                            // the text already added to err stays for the caller.
                            if (!TetelCheckegysor(t.kivonattetelid, ent, ref err, f)) return false;
                            foreach (int kid in ent.kivonattetelkontiroz.Where(x => x.kivonattetelid == t.kivonattetelid).Select(x => x.kivonattetelkontirozid).ToList())
                            {
                                // Each row is read again in the new context that KontCheckegysor
                                // opens.
                                if (!KontCheckegysor(kid, ref err)) return false;
                            }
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
    }
}
