/*
 * Removes a period's opening entries and builds opening foreign-currency entries for an account.
 * NyitasTorles uses its own context and transaction. NyitFifo and GetAllFifoAdatZarashoz use the
 * context passed in, so the caller decides when their changes are saved. NyitFifo takes the
 * opening amounts either from the previous period's receipts in FIFO order or from an average
 * rate.
 */
namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class kontirdataprovider
    {
        /// <summary>
        /// Deletes the period's kontirsav rows with hivjell "INZ", and the bizonylat tied to them,
        /// in one transaction. On any exception it rolls back and returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NyitasTorles(idoszakwidthparams iadat)
        {
            kontirdataEntities _wwkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction _wwbrt = null;
            try
            {
                // The connection is opened explicitly so the transaction and the queries run on
                // it. The finally block closes it only if it is still open.
                _wwkdc.Database.Connection.Open();
                        int bizid = 0;
                        _wwbrt = _wwkdc.Database.BeginTransaction();

                        foreach (var kitem in from x in _wwkdc.kontirsav where x.idoszak_azonosito == iadat.idoszak_azonosito && x.hivjell == "INZ" select x)
                        {
                            // bizid ends up holding the bizonylatid of the last row enumerated.
                            // With no matching rows it stays 0.
                            bizid = kitem.bizonylatid;
                            _wwkdc.kontirsav.Remove(kitem);
                        }


                        foreach (var bitem in from x in _wwkdc.bizonylat where x.bizonylatid == bizid select x )
                        {
                            _wwkdc.bizonylat.Remove(bitem);
                        }    

                        // Deletions are saved first and only then committed. An exception in
                        // either step reaches the catch and triggers the rollback.
                        _wwkdc.SaveChanges();
                        _wwbrt.Commit();

                        return true;
            }
            catch
            {
                _wwbrt?.Rollback();
                return false;
            }
            finally
            {
                if (_wwkdc.Database.Connection.State == System.Data.ConnectionState.Open) _wwkdc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// Returns the given period's entries debited to the account, newest first by date and then
        /// kulcs, built on the FifoAdatsql base query.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FifoAdat> GetAllFifoAdatZarashoz(kontirdataEntities _wwkdc, string szamla, short iid)
        {
            // az időszak bevételei (K) a legújabbtól: a FIFO szerint ezekből áll a maradék egyenleg
            string sqlstr = FifoAdatsql + " where s25 = @p0 and idoszak_azonosito = @p1 order by s05 desc, kulcs desc";
            return _wwkdc.Database.SqlQuery<FifoAdat>(sqlstr, szamla, iid).ToList();
        }

        /// <summary>
        /// Books the opening of account szamla for template row sax, copying header fields from sax
        /// and reading the currency balance from period eiadat. Returns false if any
        /// KontirsavUjmodi call fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool NyitFifo(kontirdataEntities _wwkdc, kontirsav sax, bool muv, string szamla, decimal ertek, idoszakwidthparams iadat, idoszakwidthparams eiadat)
        {
            bool result = true;
            kontirsav newsx = new kontirsav();

            newsx.idoszak_azonosito = sax.idoszak_azonosito;
            newsx.s35 = sax.s35;
            newsx.s05 = sax.s05;
            newsx.s50 = sax.s50;
            newsx.valos = sax.valos;
            newsx.konyvtip = sax.konyvtip;
            newsx.fiokkod = sax.fiokkod;
            newsx.hivjell = sax.hivjell;
            newsx.bizonylatid = sax.bizonylatid;
            newsx.kruserid = sax.kruserid;
            newsx.afabais = sax.afabais;
            newsx.s20 = sax.s20;
            newsx.s25 = sax.s25;
            newsx.s27 = sax.s27;

            // a számla deviza egyenlege az előző időszakban
            string sqlstr = "select isnull(sum(case when s25 = @p0 then devertek else -devertek end), 0) from kontirsav where idoszak_azonosito = @p1 and (s25 = @p0 or s27 = @p0)";
            // Debits count plus and credits minus, so maramegy becomes the currency balance. It is
            // 0 when there are no rows.
            var dt = _wwkdc.Database.SqlQuery<decimal>(sqlstr, szamla, eiadat.idoszak_azonosito);

            decimal maramegy = 0;
            foreach (decimal ltr in dt) maramegy += ltr;

            decimal osszeg = sax.s60 ?? 0;

            // FIFO mode walks receipts newest first. Whole receipts are used up while the balance
            // exceeds them. The receipt where the rest fits is booked partially at its own rate,
            // then every newer receipt in full. Example: devertek 100, 50, 30 and balance 120
            // leave 20 after the first receipt; the second is booked with 20 at its rate, s
            // becomes 0, then the first is booked in full. If the balance exceeds all receipts,
            // nothing is booked.
            if (muv)
            {
                List<FifoAdat> sr = GetAllFifoAdatZarashoz(_wwkdc, szamla, eiadat.idoszak_azonosito);

                int s = -2;
                for (int i = 0; i < sr.Count; i++)
                {
                    var r = sr[i];
                    if (s == -2)
                    {
                        if (maramegy > r.devertek)
                        {
                            maramegy -= (r.devertek ?? 0);
                        }
                        else
                        {
                            s = i - 1;
                            osszeg = osszeg - Convert.ToDecimal(strproc.mker(Convert.ToDouble(r.arfolyam * maramegy), (ushort)0));
                            // osszeg tracks what remains of sax.s60. When the partial receipt is
                            // the newest (i == 0), that booking takes the whole remainder, and s
                            // becomes -1, so the second loop is skipped.
                            if (i == 0)
                            {
                                newsx.s60 = (Convert.ToDecimal(strproc.mker(Convert.ToDouble(r.arfolyam * maramegy), (ushort)0)) + osszeg);
                            }
                            else
                            {
                                newsx.s60 = (Convert.ToDecimal(strproc.mker(Convert.ToDouble(r.arfolyam * maramegy), (ushort)0)));
                            }
                            newsx.devertek = maramegy;
                            newsx.arfolyam = r.arfolyam;
                            newsx.devrovnev = strproc.FindStringParam(iadat.hpparam, "dev_raszam_" + szamla, "");
                            result &= KontirsavUjmodi(_wwkdc, newsx, 0);
                        }
                    }
                }
                if (s >= 0)
                {
                    for (int i = s; i >= 0; i--)
                    {
                        var r = sr[i];
                        osszeg = osszeg - (r.s60 ?? 0);
                        // The newest receipt absorbs the difference, so the booked s60 amounts add
                        // up to sax.s60.
                        if (i == 0)
                        {
                            newsx.s60 = (r.s60 + osszeg);
                        }
                        else
                        {
                            newsx.s60 = r.s60;
                        }
                        newsx.devertek = r.devertek;
                        newsx.arfolyam = r.arfolyam;
                        newsx.devrovnev = strproc.FindStringParam(iadat.hpparam,
                        "dev_raszam_" + szamla, "");
                        result &= KontirsavUjmodi(_wwkdc, newsx, 0);
                    }
                }
            }
            else
            {
                // Average mode books the whole s60 against the balance. For accounts flagged by
                // strproc.Penztarvagybank_e, the currency amount and rate are made positive. For
                // example, 40000 against a balance of 100 gives a rate from 400, and a zero
                // balance sets the rate to 0 instead of dividing.
                newsx.s60 = osszeg;
                bool vb = strproc.Penztarvagybank_e(szamla, "w", newsx.idoszak_azonosito,
                "");

                newsx.devertek = vb ? Math.Abs(maramegy) : maramegy;
                if (maramegy != 0)
                    newsx.arfolyam = vb ? Math.Abs(Convert.ToDecimal(strproc.mker(Convert.ToDouble(osszeg / maramegy), (ushort)4))) :
                    Convert.ToDecimal(strproc.mker(Convert.ToDouble(osszeg / maramegy), (ushort)4));
                else newsx.arfolyam = 0;
                // The currency name comes from the same "dev_raszam_" parameter that
                // getvalutapenztar matches against.
                newsx.devrovnev = strproc.FindStringParam(iadat.hpparam,
                "dev_raszam_" + szamla, "");
                result &= KontirsavUjmodi(_wwkdc, newsx, 0);
            }

            return result;
        }
    }
}
