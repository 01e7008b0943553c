namespace kontirdotnet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class kontirdataprovider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NyitasTorles(idoszakwidthparams iadat)
        {
            kontirdataEntities _wwkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction _wwbrt = null;
            try
            {
                _wwkdc.Database.Connection.Open();
                        int bizid = 0;
                        _wwbrt = _wwkdc.Database.BeginTransaction();

                        foreach (var kitem in from x in _wwkdc.kontirsav where x.idoszak_azonosito == iadat.idoszak_azonosito && x.hivjell == "INZ" select x)
                        {
                            bizid = kitem.bizonylatid;
                            _wwkdc.kontirsav.Remove(kitem);
                        }


                        foreach (var bitem in from x in _wwkdc.bizonylat where x.bizonylatid == bizid select x )
                        {
                            _wwkdc.bizonylat.Remove(bitem);
                        }    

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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FifoAdat> GetAllFifoAdatZarashoz(kontirdataEntities _wwkdc, string szamla, short iid)
        {
            string sqlstr = string.Empty;
            sqlstr +=
            "SELECT O.SZAML AS Szamla, O.KNV_AZON_ " +
            "AS KnvAzon, IIF(O.FIZM_AZON_ = 1, 1, 2) AS MuvStatusz, " +
            "O.DATUM AS Datum, S.S60 AS Ertek, S.DEVRATE AS DevRate, " +
            ",S.BIZONYLATID AS Bizonylatid " +
            "FROM IDOSZAK INNER " +
            "JOIN KONTIRSAV AS S ON S.IDOSZAK_AZONOSITO = IDOSZAK.AZON_ " +
            ",M.IDOSZAK_AZONOSITO FROM IDOSZAK " +
            "INNER JOIN MNYILV M ON M.IDOSZAK_AZONOSITO = IDOSZAK.AZON_ ";
            sqlstr +=
            " INNER " +
            "JOIN OLDALI AS O ON O.KNV_AZON_ = M.KONYVEL_AZONOSITO " +
            "WHERE (SELECT OSZLO_AZON_ FROM IDOSZAK WHERE AZON_ = "
            + ") " + "= (SELECT OSZLO_AZON_ FROM IDOSZAK WHERE AZON_ = (SELECT IDOS_AZON_ " +
            "FROM IDOSZAK WHERE AZON_ = "
            + ") AND BEVKI_ = "
            + "(SELECT BEVKI_ FROM IDOSZAK "
            + "WHERE AZON_ = "; 
            sqlstr +=
            ")) AND O.SZAML = M.SZLASZ"
            + "AND O.SZAML = N'";
            sqlstr +=
            @"' AND M.IDOSZAK_AZONOSITO = (SELECT IDOS_AZON_ FROM IDOSZAK"
            + @" WHERE AZON_ = "
            + @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = "
            + @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = "
            + @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = "
            + @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = ";
            sqlstr +=
            @"(SELECT IIF(TNEV_ = N'EI', "
            + @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = "
            + @"(SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = "
            + ") BETWEEN 1 AND 11, " +
            @"(SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + ", " +
            @"(SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = "
            + ") BETWEEN 1 AND 11, "
            + @"(SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + "))))))))))),S.UZLETAZONOSITO,IDOSZAK.EVTIP_) " +
            "AS IDOSZAK INNER " +
            "JOIN MNYILV ON MNYILV.IDOSZAK_AZONOSITO = "
             + "IDOSZAK.AZON_ ";
            sqlstr +=
            "INNER " +
            "JOIN OLDALI AS O ON O.KNV_AZON_ = MNYILV.KONYVEL_AZONOSITO " + 
            "AND O.SZAML = MNYILV.SZLASZ" +
            @"AND MNYILV.IDOSZAK_AZONOSITO = (SELECT IDOS_AZON_ FROM IDOSZAK" +
            @" WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = ";
            sqlstr +=
            @"(SELECT IIF(TNEV_ = N'EI', " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, " +
            @"(SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + ", " +
            @"(SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, " +
            @"(SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'" +
            "))))))))))),S.UZLETAZONOSITO,IDOSZAK.EVTIP_)" +
            " INNER JOIN " +
            "SZALAMADAT ON SZALAMADAT.KTG9999S05 = " +
            @"S.S05 AND SZALAMADAT.S19 = O.NEW_AZON AND " +
            @"SZALAMADAT.KONYVEL_AZONOSITO = N'";
            sqlstr +=
            @"'  AND MUVELETFECSOAZON = 1 " +
            @"LEFT OUTER JOIN " +
            @"BIZONYLAT AS BIZONYLAT_1 ON BIZONYLAT_1.BIZONYLATID = " +
            @"S.ARUFEJBIZONYLATID WHERE (IDOSZAK.EVTIP_ NOT IN ('05', '06', ''))";
            sqlstr +=
            @" AND (O.FIZM_AZON_ NOT IN (1, 2)) AND O.SZAML = N'" +
            @"' ";
            sqlstr +=
            @"UNION SELECT O.SZAML AS Szamla, O.KNV_AZON_ AS KnvAzon, " +
            @"IIF(O.FIZM_AZON_ = 1, 1, 2) AS MuvStatusz, BIZONYLAT_1.KELTDAT AS Datum, " +
            @"O.DEVIZAERTEK AS Ertek, S.DEVRATE AS DevRate, " +
            @"S.BIZONYLATID AS Bizonylatid FROM IDOSZAK INNER JOIN KONTIRSAV AS S ON " +
            @"S.IDOSZAK_AZONOSITO = IDOSZAK.AZON_ ";
            sqlstr +=
            @"INNER JOIN OLDALI AS O ON O.KNV_AZON_ = S.KONYVELESIHELYAZON " +
            @"AND O.SZAML = S.SZLASZ AND IDOSZAK.AZON_ = (SELECT IDOS_AZON_ FROM IDOSZAK " +
            @"WHERE AZON_ = (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = ";
            sqlstr +=
            @"(SELECT IIF(TNEV_ = N'EI', (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IIF((SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + ", (SELECT IIF((SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "')))))))))))) ";
            sqlstr +=
            @"AND (MUVELETFECSOAZON = 1) LEFT OUTER JOIN BIZONYLAT AS BIZONYLAT_1 " +
            @"ON BIZONYLAT_1.BIZONYLATID = S.ARUFEJBIZONYLATID AND BIZONYLAT_1.ERVENYBONTAST < '3000-01-01' " +
            @"AND O.DEVIZAERTEK >= 0 WHERE (IDOSZAK.EVTIP_ NOT IN ('05', '06', ''))";
            sqlstr +=
            @" AND (O.FIZM_AZON_ NOT IN (1, 2)) AND O.SZAML = N'" +
            @"' ORDER BY Datum, Bizonylatid ";
            return _wwkdc.Database.SqlQuery<FifoAdat>(sqlstr, szamla, iid).ToList();
        }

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

            string sqlstr =
            "SELECT (ISNULL(SUM(ISNULL(-S.DEVERTEK, 0) * (SELECT DEVRATE FROM KONTIRSAV WHERE BIZONYLATID = S.BIZONYLATID AND UZLETAZONOSITO = 'IO')), 0)) AS s " +
            ", IDOSZAK.AZON_ " +
            ", IDOSZAK.NEV_ " +
            ", IDOSZAK.KEZD_, IDOSZAK.VEG_ " +
            ", IDOSZAK.NYITO_ LSX_, IDOSZAK.ZARO_ LSX2_, IDOSZAK.EVTIP_, IDOSZAK.UZLETKOD_ " +
            "FROM IDOSZAK INNER " +
            "JOIN KONTIRSAV AS S ON S.IDOSZAK_AZONOSITO = " +
            "IDOSZAK.AZON_ INNER " +
            "JOIN OLDALI AS O ON O.KNV_AZON_ = S.KONYVELESIHELYAZON " +
            "AND O.SZAML = S.SZLASZ AND IDOSZAK.AZON_ = " +
            "(SELECT IDOS_AZON_ FROM IDOSZAK " +
            "WHERE AZON_ = (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            "(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = ";
            sqlstr +=
            "(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            "(SELECT IIF(TNEV_ = N'EI', (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            "(SELECT IIF((SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + ", (SELECT IIF((SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            ") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "')))))))))))), ";
            sqlstr +=
            "S.UZLETAZONOSITO, IDOSZAK.EVTIP_) " +
            "AS IDOSZAK INNER " +
            "JOIN MNYILV ON MNYILV.IDOSZAK_AZONOSITO = " +
            "IDOSZAK.AZON_ " +
            "INNER JOIN OLDALI AS O ON O.KNV_AZON_ = MNYILV.KONYVEL_AZONOSITO " 
            + "AND O.SZAML = MNYILV.SZLASZ " +
            @"AND MNYILV.IDOSZAK_AZONOSITO = (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = ";
            sqlstr +=
            @"(SELECT IIF(TNEV_ = N'EI', (SELECT IDOS_AZON_ FROM IDOSZAK WHERE AZON_ = " +
            @"(SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            @") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + @", (SELECT IIF( (SELECT BEVKI_ FROM IDOSZAK WHERE AZON_ = " +
            @") BETWEEN 1 AND 11, (SELECT AZON_ FROM IDOSZAK WHERE DATUM_='" + "'"
            + @"))))))))))),S.UZLETAZONOSITO,IDOSZAK.EVTIP_)"; 
            sqlstr +=
            @" INNER JOIN SZALAMADAT ON SZALAMADAT.KTG9999S05 = S.S05 AND SZALAMADAT.S19 = O.NEW_AZON " +
            @"AND SZALAMADAT.KONYVEL_AZONOSITO = N'";
            sqlstr +=
            @" AND MUVELETFECSOAZON = 1 LEFT OUTER JOIN BIZONYLAT AS BIZONYLAT_1 " +
            @"ON BIZONYLAT_1.BIZONYLATID = S.ARUFEJBIZONYLATID WHERE (IDOSZAK.EVTIP_ NOT IN ('05', '06', ''))" +
            @" AND (O.NEV = '" + "') ";
            sqlstr +=
            @" GROUP BY IDOSZAK.AZON_, IDOSZAK.NEV_, IDOSZAK.KEZD_, " +
            @"IDOSZAK.VEG_, IDOSZAK.NYITO_, IDOSZAK.ZARO_, IDOSZAK.EVTIP_, IDOSZAK.UZLETKOD_ ";
            var dt = _wwkdc.Database.SqlQuery<decimal>(sqlstr, szamla, eiadat.idoszak_azonosito);

            decimal maramegy = 0;
            foreach (decimal ltr in dt) maramegy += ltr;

            decimal osszeg = sax.s60 ?? 0;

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
                            newsx.devrovnev = strproc.FindStringParam(iadat.hpparam, "kochedd_" + szamla, "");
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
                        "kochedd_" + szamla, "");
                        result &= KontirsavUjmodi(_wwkdc, newsx, 0);
                    }
                }
            }
            else
            {
                newsx.s60 = osszeg;
                bool vb = strproc.Penztarvagybank_e(szamla, "w", newsx.idoszak_azonosito,
                "");

                newsx.devertek = vb ? Math.Abs(maramegy) : maramegy;
                if (maramegy != 0)
                    newsx.arfolyam = vb ? Math.Abs(Convert.ToDecimal(strproc.mker(Convert.ToDouble(osszeg / maramegy), (ushort)4))) :
                    Convert.ToDecimal(strproc.mker(Convert.ToDouble(osszeg / maramegy), (ushort)4));
                else newsx.arfolyam = 0;
                newsx.devrovnev = strproc.FindStringParam(iadat.hpparam,
                "kochedd_" + szamla, "");
                result &= KontirsavUjmodi(_wwkdc, newsx, 0);
            }

            return result;
        }
    }
}
