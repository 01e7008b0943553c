/*
 * Lists, saves and renumbers apeh_ael rows of one nyomtip_azon, with the decimal sorrend value as
 * the ordering key. Listing adds text labels derived from sorfajta and ertekesit. Inserting places
 * a new row after a chosen row by averaging its sorrend with the next one, which can leave
 * fractional values. Renumbering rewrites them as 10, 20, 30 inside a transaction, which restores
 * the gaps that inserts use up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<apeh_ael_display> GetAllApeh_ael(String nyomtnev)
        {
            using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // The projection is translated into the query. sorfajta 0 to 5 each get a label,
                // and any other value gives null. ertvagybesz is "BESZ" or "ÉRTÉK" by ertekesit
                // only for sorfajta 0, 1 and 4, and an empty string for 2, 3 and 5.
                var list = context.apeh_ael.Where(item => item.nyomtip_azon == nyomtnev).OrderBy(item => item.sorrend).Select(
                    d => new apeh_ael_display
                    {
                        afakulcsok = d.afakulcsok,
                        azon = d.azon,
                        ertekesit = d.ertekesit,
                        gyujtokodok = d.gyujtokodok,
                        megnevezes = d.megnevezes,
                        nemkellafa = d.nemkellafa,
                        nyomtip_azon = d.nyomtip_azon,
                        sorfajta = d.sorfajta,
                        sorrend = d.sorrend,
                        sortipus = d.sorfajta == 0 ? "ÁTADÁS" : d.sorfajta == 1 ? "MEGRENDELÉS" : d.sorfajta == 2 ? "BEVÉTELEZÉS" :
                            d.sorfajta == 3 ? "KIZÁRÓ MEGRENDELÉS" : d.sorfajta == 4 ? "KIZÁRÓ BEVÉTELEZÉS" : d.sorfajta == 5 ? "GYŰJTŐKÓD" : null,
                        ertvagybesz = d.sorfajta == 0 && d.ertekesit == 0 ? "BESZ" :
                            d.sorfajta == 0 && d.ertekesit == 1 ? "ÉRTÉK" :
                            d.sorfajta == 1 && d.ertekesit == 0 ? "BESZ" :
                            d.sorfajta == 1 && d.ertekesit == 1 ? "ÉRTÉK" :
                            d.sorfajta == 2 ? "" :
                            d.sorfajta == 3 ? "" :
                            d.sorfajta == 4 && d.ertekesit == 0 ? "BESZ" :
                            d.sorfajta == 4 && d.ertekesit == 1 ? "ÉRTÉK" :
                            d.sorfajta == 5 ? "" : null
                    }
                );
                // ToList runs the query while the context is still open, so the caller gets loaded
                // objects rather than a query over a disposed context.
                return list.ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_ael_ujmodi(apeh_ael adat, int inserthezid)
        {
            // This sorrend is used for a new row when no anchor row is given.
            int alapsorrend = 10;
            try
            {
                using (kontirdataEntities context = new kontirdataEntities(prgvar.EFConnectionString))
                {
                    // An azon of 0 marks a new row, and any other value updates the row with that
                    // key.
                    if (adat.azon == 0)
                    {
                        if (inserthezid != 0)
                        {
                            // If no row has this azon, FirstOrDefault yields 0, so sorrend1
                            // becomes 0.
                            decimal sorrend1 = Convert.ToDecimal(context.apeh_ael.Where(item => item.azon == inserthezid).Select(d => d.sorrend).FirstOrDefault());
                            // This finds the smallest sorrend above the anchor in the same
                            // nyomtip_azon, or 0 when the anchor is last.
                            decimal sorrend2 = Convert.ToDecimal(context.apeh_ael.Where(item => item.sorrend > sorrend1 && item.nyomtip_azon == adat.nyomtip_azon).OrderBy(item => item.sorrend).Select(d => d.sorrend).FirstOrDefault());
                            // Example: with an anchor at 20 and the next row at 30, the new row
                            // gets 25. With the anchor last at 40, it gets 50. Repeated inserts
                            // after 20 give 25, then 22.5, and so on.
                            adat.sorrend = sorrend2 != 0 ? (sorrend1 + sorrend2) / 2 : sorrend1 + 10;
                        }
                        else
                            adat.sorrend = alapsorrend;
                        context.apeh_ael.Add(adat);
                    }
                    else
                    {
                        // nyomtip_azon is not copied, so an update never moves a row to another
                        // form. If no row matches, nothing changes and the method still returns
                        // true.
                        foreach (apeh_ael adat1 in context.apeh_ael.Where(item => item.azon == adat.azon).ToList())
                        {
                            adat1.afakulcsok = adat.afakulcsok;
                            adat1.ertekesit = adat.ertekesit;
                            adat1.gyujtokodok = adat.gyujtokodok;
                            adat1.megnevezes = adat.megnevezes;
                            adat1.nemkellafa = adat.nemkellafa;
                            adat1.sorfajta = adat.sorfajta;
                            adat1.sorrend = adat.sorrend;
                        }
                    }
                    context.SaveChanges();
                }
                return true;
            }
            catch
            {
                // Every exception is turned into false, so the caller gets no detail.
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Apeh_ael_atsorszamoz(String nynev)
        {
            kontirdataEntities ori_context = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction transaction = null;
            try
            {
                // The connection is opened explicitly so the transaction and SaveChanges share it.
                ori_context.Database.Connection.Open();
                transaction = ori_context.Database.BeginTransaction();
                decimal x = 10;
                // Rows are read in their current sorrend, so their order is kept. Example: 10,
                // 22.5, 25, 30 becomes 10, 20, 30, 40.
                foreach (apeh_ael adat in ori_context.apeh_ael.Where(item => item.nyomtip_azon == nynev).OrderBy(item => item.sorrend).ToList())
                {
                    adat.sorrend = x;
                    x += 10;
                }
                ori_context.SaveChanges();
                transaction.Commit();
                return true;
            }
            catch
            {
                // transaction is null if the failure happened before BeginTransaction returned.
                if(transaction!=null) transaction.Rollback();
                return false;
            }
            finally
            {
                // This runs on success and on failure, closing the explicitly opened connection.
                if (ori_context.Database.Connection.State == System.Data.ConnectionState.Open) ori_context.Database.Connection.Close();
            }
        }
    }
}
