using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using kontirdotnet.ProgressDialog;
using System.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private string KorositottListasqlosszeallit(Listaparams par)
        {
            string fok1like = Fokonyviszamok2like(par.fokonyviszamtol, "121");
            string fok2like = Fokonyviszamok2like(par.fokonyviszamtol, "123");
            string sql = string.Empty;
            sql += "select " + Environment.NewLine;
            sql += "     KEZDES2.nev " + Environment.NewLine;
            sql += "     ,KEZDES2.bankhitelhelye " + Environment.NewLine;
            sql += "     ,KEZDES2.adoszama" + Environment.NewLine;
            sql += "     ,KEZDES2.pcsopazon" + Environment.NewLine;
            sql += "     ,KEZDES2.partnerkod" + Environment.NewLine;
            sql += "	,CASE WHEN (SELECT nev FROM reftabla WHERE azonosito = KEZDES2.penznem AND ukod = 27) IS NULL THEN ''" + Environment.NewLine;
            sql += "     ELSE (SELECT nev FROM reftabla WHERE azonosito = KEZDES2.penznem AND ukod = 27) END AS partnerpenznem" + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart) AS lejart " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.zart + KEZDES2.tbz + KEZDES2.xbz + KEZDES2.eltlej) AS nondum " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart30) AS lejart30 " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart60) AS lejart60 " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart90) AS lejart90 " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart180) AS lejart180 " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart360) AS lejart360 " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejartreg) AS lejartreg " + Environment.NewLine;
            sql += "	,SUM (KEZDES2.lejart) + SUM (KEZDES2.zart + KEZDES2.tbz  + KEZDES2.xbz + KEZDES2.eltlej) AS osszesen" + Environment.NewLine;
            sql += " FROM" + Environment.NewLine;
            sql += " (SELECT " + Environment.NewLine;
            sql += "     SELECT KEZDES1.nev " + Environment.NewLine;
            sql += "     ,KEZDES1.bankhitelhelye " + Environment.NewLine;
            sql += "     ,KEZDES1.adoszama" + Environment.NewLine;
            sql += "     ,KEZDES1.pcsopazon" + Environment.NewLine;
            sql += "     ,KEZDES1.partnerkod" + Environment.NewLine;
            sql += "	,CASE WHEN (SELECT nev FROM reftabla WHERE azonosito = KEZDES1.penznem AND ukod = 27) IS NULL THEN ''" + Environment.NewLine;
            sql += "     ELSE (SELECT nev FROM reftabla WHERE azonosito = KEZDES1.penznem AND ukod = 27) END AS partnerpenznem" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart is null THEN 0 ELSE KEZDES1.lejart END AS lejart" + Environment.NewLine;
            sql += "	,CASE WHEN (KEZDES1.zart is null OR KEZDES1.zart = 0) THEN 0 else KEZDES1.zart END AS zart" + Environment.NewLine;
            sql += "	,CASE WHEN (KEZDES1.tbz is null OR KEZDES1.tbz = 0)THEN 0 else KEZDES1.tbz END AS tbz" + Environment.NewLine;
            sql += "	,CASE WHEN (KEZDES1.xbz is null OR KEZDES1.xbz = 0 )THEN 0 else KEZDES1.xbz END AS xbz" + Environment.NewLine;
            sql += "	,CASE WHEN (KEZDES1.eltlej is null OR KEZDES1.eltlej = 0)THEN 0 else KEZDES1.eltlej END AS eltlej" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart30 is null THEN 0 ELSE KEZDES1.lejart30 END AS lejart30" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart60 is null THEN 0 ELSE KEZDES1.lejart60 END AS lejart60" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart90 is null THEN 0 ELSE KEZDES1.lejart90 END AS lejart90" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart180 is null THEN 0 ELSE KEZDES1.lejart180 END AS lejart180" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart360 is null THEN 0 ELSE KEZDES1.lejart360 END AS lejart360" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejartreg is null THEN 0 ELSE KEZDES1.lejartreg END AS lejartreg" + Environment.NewLine;
            sql += "	,CASE WHEN KEZDES1.lejart is null THEN 0 ELSE KEZDES1.lejart END + CASE WHEN KEZDES1.zart is null THEN 0 ELSE KEZDES1.zart END AS osszesen" + Environment.NewLine;
            sql += "	  FROM ( " + Environment.NewLine;
            sql += "  SELECT nev" + Environment.NewLine;
            sql += "	,bankhitelhelye" + Environment.NewLine;
            sql += "	,adoszama" + Environment.NewLine;
            sql += "	,pcsopazon" + Environment.NewLine;
            sql += "	,partnerkod" + Environment.NewLine;
            sql += "	,penznem" + Environment.NewLine;
            sql += "	,sum(lejart)  AS lejart" + Environment.NewLine;
            sql += "	,sum(zart) AS zart" + Environment.NewLine;
            sql += "	,sum(tbz) AS tbz" + Environment.NewLine;
            sql += "	,sum(xbz)  AS xbz" + Environment.NewLine;
            sql += "	,sum(eltlej) AS eltlej" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz AND tol > ktgplusz30 THEN lejart ELSE 0 END) AS lejart30" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz30 AND tol > ktgplusz60 THEN lejart ELSE 0 END) AS lejart60" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz60 AND tol > ktgplusz90 THEN lejart ELSE 0 END) AS lejart90" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz90 AND tol > ktgplusz180 THEN lejart ELSE 0 END) AS lejart180" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz180 AND tol > ktgplusz360 THEN lejart ELSE 0 END) AS lejart360" + Environment.NewLine;
            sql += "	,SUM(CASE WHEN tol <= ktgplusz360 THEN lejart ELSE 0 END) AS lejartreg" + Environment.NewLine;
            sql += "	,ROW_NUMBER() OVER (ORDER BY  nev) as sorszam" + Environment.NewLine;
            sql += "  FROM(" + Environment.NewLine;
            sql += "      select " + Environment.NewLine;
            sql += "     KONTIR.nev " + Environment.NewLine;
            sql += "     ,KONTIR.bankhitelhelye " + Environment.NewLine;
            sql += "     ,KONTIR.adoszama" + Environment.NewLine;
            sql += "     ,KONTIR.pcsopazon" + Environment.NewLine;
            sql += "     ,KONTIR.partnerkod" + Environment.NewLine;
            sql += "     ,KONTIR.penznem" + Environment.NewLine;
            sql += "     ,KONTIR.tol" + Environment.NewLine;
            sql += "     ,KONTIR.ig" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz30" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz60" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz90" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz180" + Environment.NewLine;
            sql += "     ,KONTIR.ktgplusz360" + Environment.NewLine;
            sql += "	,CASE WHEN KONTIR.teljkies2db = 2 THEN sum((KONTIR.ertek - (KONTIR.teljkies2 - (KONTIR.lej1 + KONTIR.lej2)) * CASE WHEN penznem=350 THEN 1 ELSE vszfa END))" ;
            sql += "	 ELSE sum((KONTIR.ertek - (KONTIR.lej1 + KONTIR.lej2)) * CASE WHEN penznem=350 THEN 1 ELSE vszfa END) END  AS lejart" + Environment.NewLine;
            sql += "	,0 AS zart" + Environment.NewLine;
            sql += "	,0 AS tbz" + Environment.NewLine;
            sql += "	,0 AS xbz" + Environment.NewLine;
            sql += "	,0 AS eltlej" + Environment.NewLine;
            sql += "	 from (" + Environment.NewLine;
            sql += "       select t.ALEZ as nev" + Environment.NewLine;
            sql += "      ,t.mcyene as bankhitelhelye" + Environment.NewLine;
            sql += "      ,t.mcant as adoszama" + Environment.NewLine;
            sql += "      ,t.mccount as pcsopazon" + Environment.NewLine;
            sql += "      ,t.mcdec as partnerkod" + Environment.NewLine;
            sql += "      ,t.mvsz as vszfa" + Environment.NewLine;
            sql += "       ,t.mvdat as tol" + Environment.NewLine;
            sql += "       ,t.mvha as ig" + Environment.NewLine;
            sql += "       ,t.mvdid3 as ktgplusz" + Environment.NewLine;
            sql += "       ,t.mvdid4 as ktgplusz30" + Environment.NewLine;
            sql += "       ,t.mvdid5 as ktgplusz60" + Environment.NewLine;
            sql += "       ,t.mvdid6 as ktgplusz90" + Environment.NewLine;
            sql += "       ,t.mvdid7 as ktgplusz180" + Environment.NewLine;
            sql += "       ,t.mvdid8 as ktgplusz360" + Environment.NewLine;
            sql += "       ,t.mvert as ertek" + Environment.NewLine;
            sql += "       ,t.mz3 as penznem,"+ Environment.NewLine;
            sql += "       "+Environment.NewLine;
            sql += "	 CASE WHEN"+Environment.NewLine; 
            sql += "       (SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1"+ Environment.NewLine;
            sql += "        INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = t.Azo LIMIT 1)"+ Environment.NewLine;
            sql += "       is NULL " + Environment.NewLine;
            sql += " 		THEN "+ Environment.NewLine;
            sql += "       CASE WHEN mt.mobel not in ( 9,13,17,20) THEN "+Environment.NewLine;
            sql += "       (SELECT (case when SUM(tt1.bert6 + tt1.bert7) is null then 0 ELSE SUM(tt1.bert6 + tt1.bert7) END) as sum FROM bizosabc tt1"+Environment.NewLine;
            sql += "        INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = t.Azo LIMIT 1 )"+Environment.NewLine;
            sql += "       ELSE "+Environment.NewLine;
            sql += "       case  when t.mvtd > 0 then t.mvtd else "+Environment.NewLine;
            sql += "       (-1)* (case  when t.mvtt6 is null THEN case  when t.mvtd > 0 then t.mvtd else 0 end else t.mvtt6 end) END END "+ Environment.NewLine;
            sql += "      ELSE "+ Environment.NewLine;
            sql += "       (SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1"+ Environment.NewLine;
            sql += "        INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = t.Azo LIMIT 1)"+Environment.NewLine;
            sql += "       END AS teljkies2, " + Environment.NewLine;

            sql += "	 CASE WHEN" + Environment.NewLine;
            sql += "       (SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1" + Environment.NewLine;
            sql += "        INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = t.Azo LIMIT 1)" + Environment.NewLine;
            sql += "       is NULL " + Environment.NewLine;
            sql += " 		THEN " + Environment.NewLine;
            sql += "       CASE WHEN mt.mobel in ( 9,13,17,20) THEN 1 ELSE 0 END" + Environment.NewLine;
            sql += "    WHEN ABS((SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1" + Environment.NewLine;
            sql += "         INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel" + Environment.NewLine;
            sql += "        WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = t.Azo LIMIT 1)) >= ABS(mv.mvert) THEN 2 ELSE 1 END AS teljkies2db," + Environment.NewLine;

            sql += "       mt.mybel1 as lej1,"+Environment.NewLine;
            sql += "       mt.mybel2 as lej2 "+Environment.NewLine;
            sql += "from mvlista mv"+Environment.NewLine;
            sql += "INNER JOIN mvtet mt on (mt.magazon = mv.bazon and mt.mvsorsz = mv.mvsorsz)"+Environment.NewLine;
            sql += "INNER JOIN toalzo t "+Environment.NewLine;
            sql += "    ON (mt.mcazon = t.cazon or mt.mcyene = t.cyene)"+Environment.NewLine;
            sql += "INNER JOIN bizosmuv b2 "+Environment.NewLine;
            sql += "    ON mt.mobel = b2.bel "+Environment.NewLine;
            sql += "INNER JOIN (SELECT mbel,SUM(bert6) AS sul,SUM(bert7) AS sa FROM bizosabc b4 WHERE bert1 = 1 GROUP BY mbel) b4 "+Environment.NewLine;
            sql += "    ON (mt.mybel1 = b4.mbel OR mt.mybel1 = b4.sul OR mt.mybel1 = b4.sa) "+ Environment.NewLine;
            sql += "INNER JOIN (SELECT mbel,SUM(bert6) AS sul,SUM(bert7) AS sa FROM bizosabc b5 WHERE bert1 = 1 GROUP BY mbel) b5 "+Environment.NewLine;
            sql += "    ON (mt.mybel2 = b5.mbel OR mt.mybel2 = b5.sul OR mt.mybel2 = b5.sa) "+ Environment.NewLine;
            sql += "WHERE "+Environment.NewLine;
            sql += "mv.mvdid1 in(177,178) " + Environment.NewLine;
            sql += "AND NOT (mt.mybel1 is NULL and mt.mybel2 is NULL) " + Environment.NewLine;
            sql += "	) as KONTIR " + Environment.NewLine;
            sql += "	GROUP BY nev " + Environment.NewLine;
            sql += "     ,bankhitelhelye " + Environment.NewLine;
            sql += "     ,adoszama" + Environment.NewLine;
            sql += "     ,pcsopazon" + Environment.NewLine;
            sql += "     ,partnerkod" + Environment.NewLine;
            sql += "     ,penznem" + Environment.NewLine;
            sql += "     ,tol" + Environment.NewLine;
            sql += "     ,ig" + Environment.NewLine;
            sql += "     ,ktgplusz" + Environment.NewLine;
            sql += "     ,ktgplusz30" + Environment.NewLine;
            sql += "     ,ktgplusz60" + Environment.NewLine;
            sql += "     ,ktgplusz90" + Environment.NewLine;
            sql += "     ,ktgplusz180" + Environment.NewLine;
            sql += "     ,ktgplusz360" + Environment.NewLine;
            sql += "     ,teljkies2db" + Environment.NewLine;
            sql += "     ,teljkies2" + Environment.NewLine;
            sql += "	UNION ALL" + Environment.NewLine;
            sql += "	 SELECT " + Environment.NewLine;
            sql += "     prt.nev" + Environment.NewLine;
            sql += "     ,prt.bankhitelhelye" + Environment.NewLine;
            sql += "     ,prt.adoszama" + Environment.NewLine;
            sql += "     ,prt.pcsopazon" + Environment.NewLine;
            sql += "     ,prt.partnerkod" + Environment.NewLine;
            sql += "     ,implikaltako.penznem" + Environment.NewLine;
            sql += "     ,implikaltako.tol" + Environment.NewLine;
            sql += "     ,implikaltako.ig" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz30" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz60" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz90" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz180" + Environment.NewLine;
            sql += "     ,implikaltako.ktgplusz360" + Environment.NewLine;
            sql += "     ,0 AS lejart" + Environment.NewLine;
            sql += "     ,(implikaltako.zart - (implikaltako.lejart + implikaltako.tbz + implikaltako.xbz)) * implikaltako.vszfa AS zart" + Environment.NewLine;
            sql += "     ,(CASE WHEN (implikaltako.lejart > 0) THEN (implikaltako.lejart) ELSE 0 END) AS tbz" + Environment.NewLine;
            sql += "     ,(implikaltako.xbz) * implikaltako.vszfa AS xbz" + Environment.NewLine;
            sql += "		,  CASE WHEN((implikaltako.tol < @datumtol1 AND ((implikaltako.penznem <> 350 AND implikaltako.ig > implikaltako.vszfa) OR (implikaltako.penznem = 350 AND implikaltako.ig > 1)))" + Environment.NewLine;
            sql += "    AND (Exists(select tt1.azo,tt2.teljesid from  bizosmuv tt1 inner join bizostet tt2 on (tt2.bel=tt1.bel) where tt1.azo=@pcsopid1 and tt1.bel=tt2.bel)" + Environment.NewLine;
            sql += "    OR NOT EXISTS (select tt1.azo,tt2.teljesid from  bizosmuv tt1 inner join bizostet tt2 on (tt2.bel=tt1.bel) where tt1.azo=@pcsopid2 and tt1.bel=tt2.bel)))" + Environment.NewLine;
            sql += "    THEN (CASE WHEN implikaltako.penznem <> 350 THEN " + Environment.NewLine;
            sql += "   	ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),2) " + Environment.NewLine;
            sql += "    ELSE  " + Environment.NewLine;
            sql += "   	ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),0) " + Environment.NewLine;
            sql += "    END) " + Environment.NewLine;
            sql += "    WHEN (implikaltako.tol >= @datumtol1 AND implikaltako.tol <= @datumig1 " + Environment.NewLine;
            sql += "    AND ( implikaltako.penznem <> 350 AND (implikaltako.ig <= @datumig1 OR implikaltako.tbz > 0) OR implikaltako.penznem = 350 AND (implikaltako.ig <= @datumig1 OR implikaltako.tbz > 1)) )" + Environment.NewLine;
            sql += "    THEN (CASE WHEN implikaltako.penznem <> 350 THEN " + Environment.NewLine;
            sql += "   	ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),2) " + Environment.NewLine;
            sql += "    ELSE " + Environment.NewLine;
            sql += "   	ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),0) " + Environment.NewLine;
            sql += "    END)" + Environment.NewLine;
            sql += "	WHEN  implikaltako.penznem <> 350 AND (implikaltako.tol <= @datumtol1 AND implikaltako.ig > implikaltako.vszfa AND implikaltako.ig <= @datumig1) " + Environment.NewLine;
            sql += "    THEN ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),2)" + Environment.NewLine;
            sql += "	WHEN implikaltako.penznem = 350 AND (implikaltako.tol <= @datumtol1 AND implikaltako.ig > 1 AND implikaltako.ig <= @datumig1) " + Environment.NewLine;
            sql += "    THEN ROUND(((implikaltako.ig - implikaltako.tol) * implikaltako.vszfa),0)" + Environment.NewLine;
            sql += "    ELSE (CASE WHEN implikaltako.penznem <> 350 THEN " + Environment.NewLine;
            sql += "   ROUND(((implikaltako.tbz) * implikaltako.vszfa),2) " + Environment.NewLine;
            sql += "    ELSE " + Environment.NewLine;
            sql += "   	ROUND(((implikaltako.tbz) * implikaltako.vszfa),0) " + Environment.NewLine;
            sql += "    END) " + Environment.NewLine;
            sql += "    END + (CASE WHEN implikaltako.penznem <> 350  " + Environment.NewLine;
            sql += "    THEN ROUND(((case when implikaltako.egysar=1 or  implikaltako.egysarg=1 then" + Environment.NewLine;
            sql += "				(case when implikaltako.mindkilep = 1 then doskonto else " + Environment.NewLine;
            sql += "				case when ((implikaltako.zart) - (implikaltako.lejart + implikaltako.tbz + implikaltako.xbz)) = 0 " + Environment.NewLine;
            sql += "        then 0 else implikaltako.dtbz end * (implikaltako.zart - implikaltako.lejart - implikaltako.tbz - implikaltako.xbz) /(implikaltako.zart) end)" + Environment.NewLine;
            sql += "        else " + Environment.NewLine;
            sql += "				CASE WHEN implikaltako.dump is null THEN 0 else (implikaltako.dump * (implikaltako.lejart + implikaltako.tbz + implikaltako.xbz) / implikaltako.zart) END end) " + Environment.NewLine;
            sql += "        ) * implikaltako.vszfa,2) " + Environment.NewLine;
            sql += "    ELSE " + Environment.NewLine;
            sql += "   	ROUND(((case when implikaltako.egysar=1 or  implikaltako.egysarg=1 then" + Environment.NewLine;
            sql += "				(case when implikaltako.mindkilep = 1 then doskonto else  " + Environment.NewLine;
            sql += "				 case when ((implikaltako.zart) - (implikaltako.lejart + implikaltako.tbz + implikaltako.xbz)) = 0 " + Environment.NewLine;
            sql += "       then 0 else implikaltako.dtbz end * (implikaltako.zart - implikaltako.lejart - implikaltako.tbz - implikaltako.xbz) /(implikaltako.zart) end)" + Environment.NewLine;
            sql += "        else " + Environment.NewLine;
            sql += "				CASE WHEN implikaltako.dump is null THEN 0 else (implikaltako.dump * (implikaltako.lejart + implikaltako.tbz + implikaltako.xbz) / implikaltako.zart) END end) " + Environment.NewLine;
            sql += "        ) * implikaltako.vszfa,0) " + Environment.NewLine;
            sql += "    END) AS eltlej" + Environment.NewLine;
            sql += " from (" + Environment.NewLine;
            sql += " select" + Environment.NewLine;
            sql += " 	implikaltas.kont as pcsopid" + Environment.NewLine;
            sql += " ,implikaltas.im as tol" + Environment.NewLine;
            sql += " ,implikaltas.ih as ig" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz as ktgplusz" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz_30 as ktgplusz30" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz_60 as ktgplusz60" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz_90 as ktgplusz90" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz_180 as ktgplusz180" + Environment.NewLine;
            sql += " ,implikaltas.iktg_plusz_360 as ktgplusz360" + Environment.NewLine;
            sql += "     ,implikaltas.dszl/100 AS dump" + Environment.NewLine;
            sql += "     ,TEL.ddat AS teldat" + Environment.NewLine;
            sql += "     ,implikaltas.idsd AS tuldnapsum" + Environment.NewLine;
            sql += "     ,implikaltas.ibv AS tuldatsum" + Environment.NewLine;
            sql += "     ,implikaltas.iert AS ertek" + Environment.NewLine;
            sql += "     ,implikaltas.idk AS doskonto" + Environment.NewLine;
            sql += "     ,implikaltas.ip AS penznem" + Environment.NewLine;
            sql += "     ,implikaltas.iari AS vszfa" + Environment.NewLine;
            sql += "     ,implikaltas.idt AS dtbz" + Environment.NewLine;
            sql += "     ,implikaltas.ivt AS vtbz" + Environment.NewLine;
            sql += "     ,implikaltas.izr AS zart" + Environment.NewLine;
            sql += "     ,TEL.tbzlej AS tbz" + Environment.NewLine;
            sql += "     ,TEL.xtlej AS xbz" + Environment.NewLine;
            sql += "     ,implikaltas.ijart AS lejart" + Environment.NewLine;
            sql += "     ,implikaltas.iisz AS egysar" + Environment.NewLine;
            sql += "     ,implikaltas.iidg AS egysarg" + Environment.NewLine;
            sql += "     	,TEL.NYli AS mindkilep" + Environment.NewLine;
            sql += "     ,implikaltas.in AS nev" + Environment.NewLine;
            sql += "     		,TEL.teljkies2 AS teljkies2" + Environment.NewLine;
            sql += "     		,TEL.teljkies2db AS teljkies2db" + Environment.NewLine;
            sql += " from implikaltas" + Environment.NewLine;
            sql += " INNER JOIN(" + Environment.NewLine;
            sql += "     SELECT dDd/100 as ddat, cTL as tbzlej, NYli, ert - teljkies as teljkies2,xy as xtlej,kazon," + Environment.NewLine;
            sql += "     CASE WHEN ABS(coalesce((SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1 INNER JOIN" + Environment.NewLine;
            sql += "          bizosmuv tt2 ON tt1.bert2 = tt2.bel WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = x.cid),0)) >= ABS(ert) THEN 2 ELSE 1 END as teljkies2db" + Environment.NewLine;
            sql += "      FROM " + Environment.NewLine;
            sql += "      (SELECT dZ, cGyok.nRk AS y, cGyok.cazon AS cid," + Environment.NewLine;
            sql += "        (SELECT COALESCE(SUM(nert), 0) FROM cgyoktet e WHERE e.kazon = cgyok.kazon AND (e.bel =  cgyok.nTETel)) AS cTL" + Environment.NewLine;
            sql += "         , RzSzoveg(nSzl2) as ealtip  , nNok as nnyt, (SELECT SUM(tt1.bert6 + tt1.bert7) FROM bizosabc tt1 INNER JOIN bizosmuv tt2 ON tt1.bert2 = tt2.bel" + Environment.NewLine;
            sql += "         WHERE tt1.bert1 = 2 AND tt2.azo = 3 AND tt1.mbel = cgyok.cId) AS teljkies, kazon,nert as ert" + Environment.NewLine;
            sql += "       FROM cgyok WHERE cid > 0 and particio = @particiod and ki in (177,178) " + Environment.NewLine;
            sql += "      ) x" + Environment.NewLine;
            sql += "      UNION ALL SELECT z.tdd/100 as ddat,0 as tbzlej,'' as NYli,0 as teljkies2,0.0 as xtlej,izo.kazon,1 as teljkies2db FROM implizocon z INNER JOIN implizo izo" + Environment.NewLine;
            sql += "       ON (z.zazon=izo.zazon and z.mkod=izo.mkod and not (z.tt=1 or z.tt=4 or z.tt=6 or z.tt=9) and (z.magazon1 is not null and z.magazon1>0) and true" + Environment.NewLine;
            sql += "          and not exists (select mk.mvsorsz from implimk mk where mk.orazon=z.mvazon and mk.orsor=z.tetsz ))" + Environment.NewLine;
            sql += "      UNION ALL SELECT z.tdd/100 as ddat,0 as tbzlej,'' as NYli,0 as teljkies2,0.0 as xtlej,izo.kazon,1 as teljkies2db FROM implizocon z INNER JOIN implizo izo" + Environment.NewLine;
            sql += "       ON (z.zazon=izo.zazon and z.mkod=izo.mkod and not (z.tt=1 or z.tt=4 or z.tt=6 or z.tt=9) " + Environment.NewLine;
            sql += "        and (z.magazon2 is not null and z.magazon2>0) and true" + Environment.NewLine;
            sql += "         and not exists (select mk.mvsorsz from implimk mk where mk.orazon=z.mvazon and mk.orsor=z.tetsz ))" + Environment.NewLine;
            sql += "      UNION ALL SELECT 0 as ddat,0.0 as tbzlej,'' as NYli,0 as teljkies2,0.0 as xtlej,0 as kazon,1 as teljkies2db" + Environment.NewLine;
            sql += "      )TEL ON (TEL.cid = implikaltas.cazon)" + Environment.NewLine;
            sql += "    LEFT OUTER JOIN partner AS prt ON implikaltas.kont = prt.pcsopazon " + Environment.NewLine;
            sql += "    LEFT OUTER JOIN implimntforgalom implimk ON implimk.bazon = implikaltas.bazon AND implikaltas.sorsz = implimk.sorsz" + Environment.NewLine;
            sql += "    WHERE " + Environment.NewLine;
            sql += "    CASE WHEN prt.pcsopazon IS NULL THEN TEL.kazon = 0 ELSE TEL.kazon = prt.kazon END" + Environment.NewLine;
            sql += " and implikaltas.kont in (select tt3.azo from  cpartner tt3 INNER JOIN pcsoppartner tt4 ON tt3.cazon= tt4.cazon where  tt4.pct=@pct2 and tt4.pazon=@pa)" + Environment.NewLine;
            sql += "    and (case when @pcsopiddb is NULL then true ELSE implikaltas.kont = @pcsopid2 END)" + Environment.NewLine;
            if (par.partnerek == 0) sql += "    and implikaltas.hatad = 0 ";
            if (par.partnerek == 1) sql += "    and implikaltas.hatad = 1 ";
            if (par.partnerek == 2) sql += "    and implikaltas.hatad = 2 ";
            sql += "    and CASE WHEN TEL.ddat IS NULL THEN TEL.kazon = 0 ELSE implikaltas.ih <= TEL.ddat END" + Environment.NewLine;
            sql += "    and (case when TEL.xtlej<>0 or TEL.tbzlej<>0 then implikaltas.il<=@datumig3 else implikaltas.ih<=@datumig3 END)" + Environment.NewLine;
            if (par.folyamatos) sql += "    and case when TEL.xtlej = 0 and TEL.tbzlej=0 then implikaltas.ih else implikaltas.ih END >=@datumtol1" + Environment.NewLine;
            if (!par.mindenfokonyviszam) sql += "    and (implikaltas.fokonyv like '{0}' or implikaltas.fokonyv like '{1}')" + Environment.NewLine;
            sql += "    and implikaltas.ig = 1 and implikaltas.ichsz = 1 and implikaltas.ittipus in (177,178)" + Environment.NewLine;
            sql += "    and not (TEL.tbzlej = 0 and TEL.xtlej=0)" + Environment.NewLine;
            sql += " )as implikaltako" + Environment.NewLine;
            sql += "	 ) as KEZDES1 " + Environment.NewLine;
            sql += "   ) as KEZDES1 " + Environment.NewLine;
            sql += "  GROUP BY nev " + Environment.NewLine;
            sql += "     ,bankhitelhelye" + Environment.NewLine;
            sql += "     ,adoszama" + Environment.NewLine;
            sql += "     ,pcsopazon" + Environment.NewLine;
            sql += "     ,partnerkod" + Environment.NewLine;
            sql += "     ,penznem" + Environment.NewLine;
            sql += " ) AS KEZDES2 " + Environment.NewLine;
            sql += "   GROUP BY  nev " + Environment.NewLine;
            sql += "     ,bankhitelhelye" + Environment.NewLine;
            sql += "     ,adoszama" + Environment.NewLine;
            sql += "     ,pcsopazon" + Environment.NewLine;
            sql += "     ,partnerkod" + Environment.NewLine;
            sql += "     ,penznem, sorszam" + Environment.NewLine;
            sql += "  ORDER BY  nev " + Environment.NewLine;
            string pia = string.Format(sql, fok1like, fok2like);
            return pia;
        }

        /// <summary>
        /// Korosítottlista 
        /// </summary>
        /// <param name="parx">paraméterekek</param>
        public Boolean Korositottlista(ref Listaparams parx)
        {
            try
            {
                Listaparams par;
                par = parx;
                bool bbreak = false;
                kontirdataEntities _wkdc;
                _wkdc = new kontirdataEntities(ConnString);
                int userid;
                userid = Convert.ToInt32(prgvar.Aktuseradat.kruserid);
                bool ret = true;
                string aktidoszako = GetIdoszakParam((int)parx.idoszak_azonosito);
                TPDFReport PDFReport = new TPDFReport(strproc.PdfDllPath(), false);
                int numdec;
                if (par.output == 0)
                {
                    pdflistafejlecekkitolt(_wkdc, ref PDFReport, par, aktidoszako);
                    par.pdffilename = PDFReport.fname;
                    numdec = 0;
                    if (par.pdfoldaltip == 0)
                    {
                        numdec = 8;
                    }
                    else
                    {
                        numdec = 9;
                    }
                    PDFReport.r[1].fontsize = numdec;
                    PDFReport.r[1].fontstyle = 0;
                    PDFReport.r[1].fejfontstyle = 2;
                    PDFReport.r[1].fejfontsize = 8;
                    PDFReport.r[1].fejlecalavonal = true;
                    PDFReport.r[1].oszlopokszama = 10;
                    PDFReport.r[1].tablaszelesseg = 100d;
                    PDFReport.r[1].balmargo = 0d;
                    PDFReport.r[1].fejlecadat[0] = "";
                    PDFReport.r[1].fejlecadat[1] = "Név";
                    PDFReport.r[1].fejlecadat[2] = "Lejárt Eft";
                    PDFReport.r[1].fejlecadat[3] = "Nem Ltl.Eft";
                    PDFReport.r[1].fejlecadat[4] = "30 Eft";
                    PDFReport.r[1].fejlecadat[5] = "60 Eft";
                    PDFReport.r[1].fejlecadat[6] = "90 Eft";
                    PDFReport.r[1].fejlecadat[7] = "180 Eft";
                    PDFReport.r[1].fejlecadat[8] = "360 Eft";
                    PDFReport.r[1].fejlecadat[9] = "Összesen";
                    PDFReport.r[1].szelesseg[0] = 0d;
                    PDFReport.r[1].szelesseg[1] = 20d;
                    PDFReport.r[1].szelesseg[2] = 10d;
                    PDFReport.r[1].szelesseg[3] = 10d;
                    PDFReport.r[1].szelesseg[4] = 10d;
                    PDFReport.r[1].szelesseg[5] = 10d;
                    PDFReport.r[1].szelesseg[6] = 10d;
                    PDFReport.r[1].szelesseg[7] = 10d;
                    PDFReport.r[1].szelesseg[8] = 10d;
                    PDFReport.r[1].szelesseg[9] = 10d;
                    PDFReport.r[1].igazitas[2] = 2;
                    PDFReport.r[1].igazitas[3] = 2;
                    PDFReport.r[1].igazitas[4] = 2;
                    PDFReport.r[1].igazitas[5] = 2;
                    PDFReport.r[1].igazitas[6] = 2;
                    PDFReport.r[1].igazitas[7] = 2;
                    PDFReport.r[1].igazitas[8] = 2;
                    PDFReport.r[1].igazitas[9] = 2;
                }
                csvcreate csv = new csvcreate();
                csv.Listakod = par.listakod;

                int row;
                short col;
                if (par.output == 1)
                {
                    par.pdffilename = csv.filename;
                    col = 1;
                    csv.Cellamodi(col++, "VEVŐ LISTA", csvCellState.texString);
                    csv.Cellamodi(col++, prgvar.Lpu, csvCellState.texString);
                    csv.Cellamodi(col++, "Cég", csvCellState.texString);
                    csv.Cellamodi(col++, strproc.Lstr(par.mikor, par.idsav), csvCellState.texString);

                    csv.Cellamodi(col++, "Név", csvCellState.texString);
                    csv.Cellamodi(col++, "Partnerkód", csvCellState.texString);
                    if (par.reszletes)
                        csv.Cellamodi(col++, "Adószám", csvCellState.texString);
                    csv.Cellamodi(col++, "Lejárt Eft", csvCellState.texString);

                    csv.Cellamodi(col++, "Nem Ltl.Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "30 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "60 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "90 Eft", csvCellState.texString);

                    csv.Cellamodi(col++, "180 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "360 Eft", csvCellState.texString);
                    csv.Cellamodi(col++, "Összesen", csvCellState.texString);

                    if (par.reszletes)
                        csv.Cellamodi(col++, "PK", csvCellState.texString);
                    csv.Write(true);
                }
                string sql;
                sql = KorositottListasqlosszeallit(par);

                List<korosítottlista> korlist;
                List<int> dadat;
                bool b1;
                int jx;
                korosítottlista sossz;
                b1 = true;
                korlist = _wkdc.Database.SqlQuery<korosítottlista>(sql
                        , new SqlParameter("@particiod", par.vevok ? 1 : -1)
                        , new SqlParameter("@pcsopid2", par.pcsopid)
                        , new SqlParameter("@listakod", par.listakod)
                        , new SqlParameter("@cid", prgvar.Aktuseradat.kruserid)
                        , new SqlParameter("@datumtol1", par.datumtol)
                        , new SqlParameter("@datumig1", par.datumig)
                        , new SqlParameter("@datumigv", par.datumviszony)).ToList();
                dadat = korlist.Select(ed => ed.sorszam.Value).Distinct().ToList();

                ObservableCollection<korosítottlista> korlabelesek;
                korlabelesek = new ObservableCollection<korosítottlista>(korlist);

                jx = dadat.Count();

                sossz = new korosítottlista();
                sossz.lejart180 = 0;
                sossz.lejart30 = 0;
                sossz.lejart360 = 0;
                sossz.lejart60 = 0;
                sossz.lejart90 = 0;
                sossz.lejartreg = 0;
                sossz.nemlejart = 0;
                row = 1;
                BackgroundWorker worker = null;
                var result = ProgressDialog.ProgressDialog.Execute(Application.Current.MainWindow, "Műveletvégzés", (bw, we) =>
                {
                    worker = bw;
                    int szazalek = 100;
                    worker.ReportProgress(1);
                    Telities telities = null;
                    foreach (var item in korlabelesek)
                    {
                        telities = new Telities();
                        if (par.lista100sz)
                            szazalek = (int)(row * 100 / jx);
                        worker.ReportProgress(szazalek);
                        telities.szoveg1 = string.Format("{0} %-a feldolgozva", szazalek);
                        telities.jx = jx;
                        telities.row = row;
                        worker.ReportProgress(szazalek, telities);
                        sossz.lejart180 = sossz.lejart180 + item.lejart180;
                        sossz.lejart30 = sossz.lejart30 + item.lejart30;
                        sossz.lejart60 = sossz.lejart60 + item.lejart60;
                        sossz.lejart90 = sossz.lejart90 + item.lejart90;
                        sossz.lejart360 = sossz.lejart360 + item.lejart360;
                        sossz.lejartreg = sossz.lejartreg + item.lejartreg;
                        sossz.nemlejart = sossz.nemlejart + item.nondum;
                        if (par.output == 0)
                        {
                            PDFReport.r[1].fontstyle = 0;
                            PDFReport.r[1].adat[1] = item.nev;
                            PDFReport.r[1].adat[2] = item.nondum != 0 ? string.Format(prgvar.numformat, item.nondum) : string.Empty;
                            PDFReport.r[1].adat[3] = item.lejart30 != 0 ? string.Format(prgvar.numformat, item.lejart30) : string.Empty;
                            PDFReport.r[1].adat[4] = item.lejart60 != 0 ? string.Format(prgvar.numformat, item.lejart60) : string.Empty;
                            PDFReport.r[1].adat[5] = item.lejart90 != 0 ? string.Format(prgvar.numformat, item.lejart90) : string.Empty;
                            PDFReport.r[1].adat[6] = item.lejart180 != 0 ? string.Format(prgvar.numformat, item.lejart180) : string.Empty;
                            PDFReport.r[1].adat[7] = item.lejart360 != 0 ? string.Format(prgvar.numformat, item.lejart360) : string.Empty;
                            PDFReport.r[1].adat[8] = item.lejartreg != 0 ? string.Format(prgvar.numformat, item.lejartreg) : string.Empty;
                            PDFReport.r[1].adat[9] = item.osszesen != 0 ? string.Format(prgvar.numformat, item.osszesen) : string.Empty;
                            PDFReport.TablazatSorRajzol(1, b1);
                        }
                        if (par.output == 1)
                        {
                            short coloszlop = 1;
                            row = FeltoltListaCSV(item, csv, par.vevok, true, row, ref coloszlop, par.reszletes);
                        }
                        row++;
                        b1 = !b1;
                    }
                    worker.ReportProgress(szazalek, telities);
                }, new ProgressDialogSettings(true, true, false));
                // Page last line generate
                if (par.output == 0)
                {
                    PDFReport.Vonalrajzol(0, 100);
                    PDFReport.r[1].fontstyle = 2;
                    PDFReport.r[1].adat[1] = string.Empty;
                    PDFReport.r[1].adat[2] = sossz.nemlejart != 0 ? string.Format(prgvar.numformat, sossz.nemlejart) : string.Empty;
                    PDFReport.r[1].adat[3] = sossz.lejart30 != 0 ? string.Format(prgvar.numformat, sossz.lejart30) : string.Empty;
                    PDFReport.r[1].adat[4] = sossz.lejart60 != 0 ? string.Format(prgvar.numformat, sossz.lejart60) : string.Empty;
                    PDFReport.r[1].adat[5] = sossz.lejart90 != 0 ? string.Format(prgvar.numformat, sossz.lejart90) : string.Empty;
                    PDFReport.r[1].adat[6] = sossz.lejart180 != 0 ? string.Format(prgvar.numformat, sossz.lejart180) : string.Empty;
                    PDFReport.r[1].adat[7] = sossz.lejart360 != 0 ? string.Format(prgvar.numformat, sossz.lejart360) : string.Empty;
                    PDFReport.r[1].adat[8] = sossz.lejartreg != 0 ? string.Format(prgvar.numformat, sossz.lejartreg) : string.Empty;
                    PDFReport.r[1].adat[9] = sossz.osszesen != 0 ? string.Format(prgvar.numformat, sossz.osszesen) : string.Empty;
                    PDFReport.TablazatSorRajzol(1, b1);
                    PDFReport.Veglegesit();
                    PDFReport.kellsave = true;
                    byte[] arrayKdff = new byte[1];
                    PDFReport.pdfSave(ref arrayKdff);
                    par.pdffilename = PDFReport.fname;
                }
                if (par.output == 1)
                {
                    short pos = (short)(par.reszletes ? 8 : 7);
                    row = row + 1;
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);

                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);

                    csv.writesumformula(row, pos, 1, pos, row - 1, pos++);
                    csv.writesumformula(row, pos, 1, pos, row - 1, pos);
                    csv.Save();
                }
                ret = ret && !bbreak;
                return ret;
            }
            catch
            {
                return false;
            }
        }
    }
}
