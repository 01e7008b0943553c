using System;
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FifoAdat> AdatokArfolyamnyeresegListaba(kontirdataEntities _wkdc, int iid, string szamla, DateTime zdatum)
        {
            string strsql = "";
            strsql = strsql + "SELECT CAST(bizkapcs.ffizn AS integer) AS kulcs,";
            strsql = strsql + "bizkapcs.devert AS devertek,";
            strsql = strsql + "bizkapcs.atvetel AS atvetel,";
            strsql = strsql + "bizkapcs.bankid AS bankid,";
            strsql = strsql + "bizkapcs.zdatum AS s05,";
            strsql = strsql + "CAST(NULL AS DATETIME) AS s05b,";
            strsql = strsql + "CAST(NULL AS CHAR(1)) AS ut7,";
            strsql = strsql + "CAST(NULL AS CHAR(12)) AS aazon2,";
            strsql = strsql + "CAST(NULL AS CHAR(25)) AS ktip,";
            strsql = strsql + "CAST(NULL AS DECIMAL(8,2)) AS grosz,";
            strsql = strsql + "CAST(NULL AS DECIMAL(8,2)) AS rktszam,";
            strsql = strsql + "CAST(NULL AS CHAR(50)) AS rossz,";
            strsql = strsql + "CAST(NULL AS CHAR(1)) AS ar,";
            strsql = strsql + "CAST(NULL AS CHAR(1)) AS atv,";
            strsql = strsql + "CAST(NULL AS CHAR(3)) AS k39,";
            strsql = strsql + "CAST(NULL AS INTEGER) AS karzon,";
            strsql = strsql + "CAST(NULL AS INTEGER) AS bjazon,";
            strsql = strsql + "CAST(NULL AS CHAR(2)) AS nyazon,";
            strsql = strsql + "CAST('BKF' AS CHAR(3)) AS s01,";
            strsql = strsql + "CAST(NULL AS CHAR(2)) AS ffunt,";
            strsql = strsql + "CAST(bizonylat.bfejdat AS DATETIME) AS s13,";
            strsql = strsql + "CAST(NULL AS CHAR(11)) AS s04,";
            strsql = strsql + "bizonylat.databid AS sorazonosito,";
            strsql = strsql + "bizkapcs.bfej AS szazon,";
            strsql = strsql + "CAST(CASE WHEN bizkapcs.ffiz IN ('N','49','M9') OR bizkapcs.ffizn IN ('4',49,55,57,64,68,84,86,2) THEN 1 ELSE 0 END AS BIT) AS cash,";
            strsql = strsql + "CAST(CASE WHEN bizkapcs.ffiz IN ('B','4A','MA') OR bizkapcs.ffizn IN ('6',65,66,69,82,83,96,67) THEN 1 ELSE 0 END AS BIT) AS bank,";
            strsql = strsql + "CAST('N' AS CHAR(1)) AS x ,";
            strsql = strsql + "(SELECT TOP(1) bizonylatid FROM bizonylat WHERE(bizkodszid = 3 OR bizkodszid = 12 OR bizkodszid = 26 OR bizkodszid = 28 OR bizkodszid = 77) AND bizonylatszam = @P3) AS bizonylatid,";
            strsql = strsql + "CAST(0 AS INTEGER) AS rangsorsz,";
            strsql = strsql + "CAST(CASE WHEN bizkapcs.ffiz IN ('N','49','M9') OR bizkapcs.ffizn IN ('4',49,55,57,64,68,84,86,2)  THEN 501 ELSE 700 END AS SMALLINT) AS programkod,";
            strsql = strsql + "bizkapcs.bkod AS devrovnev,";
            strsql = strsql + "bizkapcs.ffiz AS fokonyviszam,";
            strsql = strsql + "CAST(NULL AS DECIMAL(12,2)) AS maradek,";
            strsql = strsql + "CAST(NULL AS CHAR(1)) AS kivalasztott,";
            strsql = strsql + "bizkapcs.bbrutto AS bbrutto,";
            strsql = strsql + "bizkapcs.bkonyv AS bkonyv,";
            strsql = strsql + "bizonylat.bfufo AS bfufo,";
            strsql = strsql + "bizonylat.bkonyvel AS bkonyvel,";
            strsql = strsql + "CAST(0 AS INTEGER) AS daratszam,";
            strsql = strsql + "CAST(NULL AS CHAR(8)) AS szamchar,";
            strsql = strsql + "bizkapcs.ossz1 AS ossz1,";
            strsql = strsql + "CAST(NULL AS CHAR(50)) AS tr1soknev,";
            strsql = strsql + "bizonylat.bfej AS bfej,";
            strsql = strsql + "CAST(NULL AS INTEGER) AS szazon2,";
            strsql = strsql + "CAST(NULL AS CHAR(6)) AS tranzakcioazon,";
            strsql = strsql + "bizkapcs.arfolyam AS arfolyam,";
            strsql = strsql + "CAST(NULL AS DATETIME) AS s05sz,";
            strsql = strsql + "CAST(NULL AS CHAR(300)) AS bellrovid,";
            strsql = strsql + "CAST(NULL AS DATETIME) AS iktdate,";
            strsql = strsql + "CAST(NULL AS CHAR(50)) AS loghely,";
            strsql = strsql + "CAST(NULL AS SMALLINT) AS prognap,";
            strsql = strsql + "CAST(NULL AS CHAR(30)) AS bloszlop";
            strsql = strsql + " FROM [NAV10DB].[dbo].[bizkapcs]";
            strsql = strsql + " INNER JOIN [NAV10DB].[dbo].[bizonylat] ON [NAV10DB].[dbo].[bizonylat].kod = [NAV10DB].[dbo].[bizkapcs].bkod";
            strsql = strsql + " WHERE bizonylat.[fokonyvikod] = @P1";
            strsql = strsql + " AND bizonylat.[kontir] < convert(char(8), @P2, 112)";
            strsql = strsql + " AND bizkapcs.bfajta1 <= 3";
            strsql = strsql + " AND bizkapcs.devert > 0";
            strsql = strsql + " AND bizkapcs.arfolyam <> 0";
            strsql = strsql + " AND bizonylat.bizkodszid = @P4";
            strsql = strsql + " AND (";
            strsql = strsql + " (";
            strsql = strsql + "SELECT COUNT (*)";
            strsql = strsql + " FROM bizkapcs t";
            strsql = strsql + " WHERE bizkapcs.[bkod] = t.[bkod]  AND t.ffiz='B'";
            strsql = strsql + " ) <> 0";
            strsql = strsql + " AND bizkapcs.ffiz IN (N'B', N'4A', N'MA')";
            strsql = strsql + " OR (";
            strsql = strsql + " (";
            strsql = strsql + "SELECT COUNT (*)";
            strsql = strsql + " FROM bizkapcs t";
            strsql = strsql + " WHERE bizkapcs.[bkod] = t.[bkod]  AND t.ffiz='N'";
            strsql = strsql + " ) <> 0";
            strsql = strsql + " AND bizkapcs.ffiz IN (N'N', N'49', N'M9')";
            strsql = strsql + ")";
            strsql = strsql + " )";
            strsql = strsql + " UNION";
            strsql = strsql + " SELECT";
            strsql = strsql + " CAST(bizkapcs.ffizh AS integer) AS kulcs,";
            strsql = strsql + " bizkapcs.devert AS devertek,";
            strsql = strsql + " bizkapcs.atvetel AS atvetel,";
            strsql = strsql + " bizkapcs.bankid AS bankid,";
            strsql = strsql + " bizkapcs.zdatum AS s05,";
            strsql = strsql + " CAST(NULL AS DATETIME) AS s05b,";
            strsql = strsql + " CAST(NULL AS CHAR(1)) AS ut7,";
            strsql = strsql + " CAST(NULL AS CHAR(12)) AS aazon2,";
            strsql = strsql + " CAST(NULL AS CHAR(25)) AS ktip,";
            strsql = strsql + " CAST(NULL AS DECIMAL(8,2)) AS grosz,";
            strsql = strsql + " CAST(NULL AS DECIMAL(8,2)) AS rktszam,";
            strsql = strsql + " CAST(NULL AS CHAR(50)) AS rossz,";
            strsql = strsql + " CAST(NULL AS CHAR(1)) AS ar,";
            strsql = strsql + " CAST(NULL AS CHAR(1)) AS atv,";
            strsql = strsql + " CAST(NULL AS CHAR(3)) AS k39,";
            strsql = strsql + " CAST(NULL AS INTEGER) AS karzon,";
            strsql = strsql + " CAST(NULL AS INTEGER) AS bjazon,";
            strsql = strsql + " CAST(NULL AS CHAR(2)) AS nyazon,";
            strsql = strsql + " CAST('BKF' AS CHAR(3)) AS s01,";
            strsql = strsql + " CAST(NULL AS CHAR(2)) AS ffunt,";
            strsql = strsql + " CAST(bizonylat.bfejdat AS DATETIME) AS s13,";
            strsql = strsql + " CAST(NULL AS CHAR(11)) AS s04,";
            strsql = strsql + " bizonylat.databid AS sorazonosito,";
            strsql = strsql + " bizkapcs.bfej AS szazon,";
            strsql = strsql + " CAST(CASE WHEN bizkapcs.ffiz IN ('N','49','M9') OR bizkapcs.ffizn IN ('4',49,55,57,64,68,84,86,2) THEN 1 ELSE 0 END AS BIT) AS cash,";
            strsql = strsql + " CAST(CASE WHEN bizkapcs.ffiz IN ('B','4A','MA') OR bizkapcs.ffizn IN ('6',65,66,69,82,83,96,67) THEN 1 ELSE 0 END AS BIT) AS bank,";
            strsql = strsql + " CAST('N' AS CHAR(1)) AS x,";
            strsql = strsql + " (SELECT TOP(1) bizonylatid FROM bizonylat WHERE(bizkodszid = 3 OR bizkodszid = 12 OR bizkodszid = 26 OR bizkodszid = 28 OR bizkodszid = 77) AND bizonylatszam = @P3) AS bizonylatid,";
            strsql = strsql + " CAST(0 AS INTEGER) AS rangsorsz,";
            strsql = strsql + " CAST(CASE WHEN bizkapcs.ffiz IN ('N','49','M9') OR bizkapcs.ffizn IN ('4',49,55,57,64,68,84,86,2) THEN 501 ELSE 700 END AS SMALLINT) AS programkod,";
            strsql = strsql + " bizkapcs.bkod AS devrovnev,";
            strsql = strsql + " bizkapcs.ffizh AS fokonyviszam,";
            strsql = strsql + " CAST(NULL AS DECIMAL(12,2)) AS maradek,";
            strsql = strsql + " CAST(NULL AS CHAR(1)) AS kivalasztott,";
            strsql = strsql + " bizkapcs.bbrutto AS bbrutto,";
            strsql = strsql + " bizkapcs.bkonyv AS bkonyv,";
            strsql = strsql + " bizonylat.bfufo AS bfufo,";
            strsql = strsql + " bizonylat.bkonyvel AS bkonyvel,";
            strsql = strsql + " CAST(0 AS INTEGER) AS daratszam,";
            strsql = strsql + " CAST(NULL AS CHAR(8)) AS szamchar,";
            strsql = strsql + " bizkapcs.ossz1 AS ossz1,";
            strsql = strsql + " CAST(NULL AS CHAR(50)) AS tr1soknev,";
            strsql = strsql + " bizonylat.bfej AS bfej,";
            strsql = strsql + " CAST(NULL AS INTEGER) AS szazon2,";
            strsql = strsql + " CAST(NULL AS CHAR(6)) AS tranzakcioazon,";
            strsql = strsql + " bizkapcs.arfolyam AS arfolyam,";
            strsql = strsql + " CAST(NULL AS DATETIME) AS s05sz,";
            strsql = strsql + " CAST(NULL AS CHAR(300)) AS bellrovid,";
            strsql = strsql + " CAST(NULL AS DATETIME) AS iktdate,";
            strsql = strsql + " CAST(NULL AS CHAR(50)) AS loghely,";
            strsql = strsql + " CAST(NULL AS SMALLINT) AS prognap,";
            strsql = strsql + " CAST(NULL AS CHAR(30)) AS bloszlop";
            strsql = strsql + " FROM [NAV10DB].[dbo].[bizkapcs]";
            strsql = strsql + " INNER JOIN [NAV10DB].[dbo].[bizonylat] ON [NAV10DB].[dbo].[bizonylat].kod = [NAV10DB].[dbo].[bizkapcs].bkod";
            strsql = strsql + " WHERE bizonylat.[fokonyvikod] = @P1";
            strsql = strsql + " AND bizonylat.[kontir] < convert(char(8), @P2, 112)";
            strsql = strsql + " AND bizkapcs.ffizh <> ''";
            strsql = strsql + " AND  bizkapcs.enyossz1 <> 0";
            strsql = strsql + " AND bizonylat.bizkodszid = @P4";
            strsql = strsql + " AND bizkapcs.ossz1 = @P5";
            strsql = strsql + " AND (";
            strsql = strsql + " (";
            strsql = strsql + "SELECT COUNT (*)";
            strsql = strsql + " FROM bizkapcs t";
            strsql = strsql + " WHERE bizkapcs.[bkod] = t.[bkod]  AND t.ffizh='B'";
            strsql = strsql + " ) <> 0";
            strsql = strsql + " AND bizkapcs.ffizh IN (N'B', N'4A', N'MA')";
            strsql = strsql + " OR (";
            strsql = strsql + " (";
            strsql = strsql + "SELECT COUNT (*)";
            strsql = strsql + " FROM bizkapcs t";
            strsql = strsql + " WHERE bizkapcs.[bkod] = t.[bkod]  AND t.ffizn='N'";
            strsql = strsql + " ) <> 0";
            strsql = strsql + " AND  bizkapcs.ffiz IN (N'N', N'49', N'M9')";
            strsql = strsql + "  )";
            strsql = strsql + " )";
            List<FifoAdat> fifotl = _wkdc.Database.SqlQuery<FifoAdat>(strsql, szamla, zdatum, iid).ToList();


            return fifotl;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal KiadasArfolyam ( List<FifoAdat> tl, int kulcs )
        {
            foreach (FifoAdat lin in tl)
                if (lin.kulcs == kulcs) return (lin.arfolyam ?? 0);

            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Fifoz(kontirdataEntities _wkdc, ref List<FifoAdat> tl, bool devbanke, string devrovnev, ref string err, string fokonyviszam, int bankid)
        {
            decimal atsz = 0; decimal darabold = 0; decimal atszerto = 0;
            FifoAdat f01 = new FifoAdat();
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int darab = 0; darab < tl.Count(); darab++)
            {
                FifoAdat f02 = tl[darab];
                if (f02.s20 == "BKF" && f02.programkod == 501 && f02.arfolyam == 0)
                {
                    f02.arfolyam = KiadasArfolyam(tl, f02.sorazonosito ?? 0);
                    f02.kell = true;
                }
                if (f02.s20 == "BKB" && (f02.programkod == 500 || f02.arfolyam > 0))
                {
                    atsz = f02.devertek ?? 0;
                    for (int darab2 = 0; darab2 <= darab; darab2++)
                    {
                        f01 = tl[darab2];
                        if ((f01.s20 == "BKF") && (f01.devertek != 0) && (atsz != 0))
                        {
                            if (f01.devertek >= atsz)
                            {
                                f01.devertek = f01.devertek - atsz;
                                atsz = 0;
                            }
                            if (f01.devertek < atsz)
                            {
                                atsz = atsz - (f01.devertek ?? 0);
                                f01.devertek = 0;
                            }
                        }
                    }
                    // a számlához nem kapcsolódó devizás nyereség
                    if (atsz > 0)
                    {
                        if (devbanke == true)
                        {
                            for (int darab2 = darab + 1; darab2 < tl.Count(); darab2++)
                            {
                                f01 = tl[darab2];
                                if ((f01.s20 == "BKF") && (f01.devertek != 0) && (atsz != 0))
                                {
                                    if (f01.devertek >= atsz)
                                    {
                                        f01.devertek = f01.devertek - atsz;
                                        atsz = 0;
                                    }
                                    if (f01.devertek < atsz)
                                    {
                                        atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                        f01.devertek = 0;
                                    }
                                }
                            }
                        }
                        else err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma :" + f02.s05.ToString() + "\n";
                    }
                }

                if (f02.s20 == "BKB" && f02.programkod != 500 && f02.arfolyam == 0)
                {
                    atsz = f02.devertek ?? 0;
                    darabold = f02.devertek ?? 0;
                    atszerto = 0;
                    for (int darab2 = 0; darab2 <= darab; darab2++)
                    {
                        f01 = tl[darab2];
                        if ((f01.s20 == "BKF") && (f01.devertek != 0) && (atsz != 0))
                        {
                            if (f01.devertek >= atsz)
                            {
                                atszerto = atszerto + (atsz * (f01.arfolyam ?? 0));
                                f01.devertek = f01.devertek - atsz;
                                atsz = 0;
                            }
                            if (f01.devertek < atsz)
                            {
                                atszerto = atszerto + ((f01.devertek ?? 0) * (f01.arfolyam ?? 0));
                                atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                f01.devertek = 0;
                            }
                        }
                    }
                    // a számlához nem kapcsolódó devizás nyereség
                    if (atsz > 0)
                    {
                        if (devbanke == true)
                        {
                            arfolyam kulc = new arfolyam();
                            kulc.bankid = bankid;
                            kulc.devrovnev = devrovnev;
                            kulc.devdat = f02.s05 ?? DateTime.MinValue;
                            GetAktualisArfolyam(_wkdc, bankid, devrovnev, f02.s05 ?? DateTime.MinValue, ref kulc);
                            decimal arerf = System.Convert.ToDecimal(kulc.devertk);
                            if (arerf == 0)
                                err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma : " + devrovnev + " nincs beállítva árfolyam :" + f02.s05.ToString() + "\n";
                            else
                            {
                                atszerto = atszerto + (atsz * arerf);
                                f02.arfolyam = strproc.mker(atszerto / darabold, 4);
                                f02.kell = true;
                                f02.programkod = 500;
                                for (int darab2 = darab + 1; darab2 < tl.Count(); darab2++)
                                {
                                    f01 = tl[darab2];
                                    if ((f01.s20 == "BKF") && (f01.devertek != 0) && (atsz != 0))
                                    {
                                        if (f01.devertek >= atsz)
                                        {
                                            f01.devertek = f01.devertek - atsz;
                                            atsz = 0;
                                        }
                                        if (f01.devertek < atsz)
                                        {
                                            atsz = strproc.mker(atsz - (f01.devertek ?? 0), 2);
                                            f01.devertek = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else err = err + fokonyviszam + " * árfolyamnyereség/veszteség forráshelyesség probléma :" + f02.s05.ToString() + "\n";
                    }
                    else
                    {
                        if (darabold != 0)
                            f02.arfolyam = strproc.mker(atszerto / darabold, 4);
                        f02.programkod = 500;
                        f02.kell = true;
                    }
                }
            }
        }
    }
}
