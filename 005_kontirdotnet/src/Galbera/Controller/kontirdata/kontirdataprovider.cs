using KifejezesKiertekeloLib;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<kontirsavdisplay> Hibakeres()
        {
            string hpaaram = prgvar.Aktidoszak.hpparam;
            string fokonyvszukites = strproc.FindStringParam(hpaaram, "G0014:", "") + ";" +
                                     strproc.FindStringParam(hpaaram, "G0015:", "") + ";" +
                                     strproc.FindStringParam(hpaaram, "G0016:", "") + ";" +
                                     strproc.FindStringParam(hpaaram, "G0017:", "");
            string ffokonyvszukites = strproc.FindStringParam(hpaaram, "K0506:", "") + ";" +
                                      strproc.FindStringParam(hpaaram, "K0510:", "") + ";" +
                                      strproc.FindStringParam(hpaaram, "G0017:", "");
            string bfok = strproc.FindStringParam(hpaaram, "F0507:", "") + ";" +
                          strproc.FindStringParam(hpaaram, "F0509:", "") + ";" +
                          strproc.FindStringParam(hpaaram, "F0511:", "");
            string kiv1 = Fokonyviszamok2like(fokonyvszukites, "120");
            string kiv2 = Fokonyviszamok2like(fokonyvszukites, "210");
            string beff1 = Fokonyviszamok2like(ffokonyvszukites + ";" + bfok, "120");
            string beff2 = Fokonyviszamok2like(ffokonyvszukites + ";" + bfok, "210");
            string bftu = Fokonyviszamok2like(ffokonyvszukites, "120");
            string bftu2 = Fokonyviszamok2like(ffokonyvszukites, "210");
            string beftu = Fokonyviszamok2like(bfok, "120");
            string beftu2 = Fokonyviszamok2like(bfok, "210");

            string hbeval = "";
            hbeval += @"
                WITH bftu as(
                SELECT *
                  FROM [dbfejlec]
                  where vegleges <> 0 and
                  programkod in (batchid,batchid2) and pbiz like 'BANKFORG%'
                  and idoszak_azonosito in (select idoszak_azonosito from dbidoszak where archiv=0))
                  ,
                tetelbeffel as(
            	SELECT dbbevkiv.*,afakulcsok.*, afatipus.afakod as afatip
            	FROM [dbbevkiv] 
            	inner join afakulcsok on (afakod = (dbbevkiv.s95+dbbevkiv.s90+dbbevkiv.s85+dbbevkiv.s80+dbbevkiv.s70+dbbevkiv.s65+dbbevkiv.s60+
            	dbbevkiv.s55+dbbevkiv.s50+dbbevkiv.s45+dbbevkiv.s40+dbbevkiv.s35+dbbevkiv.s30+dbbevkiv.s27+dbbevkiv.s25+dbbevkiv.s20+dbbevkiv.s18+
            	dbbevkiv.s17+dbbevkiv.s15+dbbevkiv.s12+dbbevkiv.s10+dbbevkiv.s05)) 
            	left join afatipus on afatipus.id = dbbevkiv.afatipid
            	where dbbevkiv.kulcs in (select bftu.kulcs from bftu)
                  )
                  ";
            hbeval += @"
                , tetelsavalii as(
                select *
                from dbkiegesz
                where dbkiegesz.kulcs in (select bftu.kulcs from bftu)
                  )
                ,
                praszam as(
                  SELECT
                  *
                  FROM afakulcsok
            
                  )
                  ,
                batchek as
                  (
                  SELECT   
                      tetelsavalii.n1,bftu.[kipontoz]
            		  ,bftu.[sorszam]
                        ,bftu.kruserid
                        ,tetelbeffel.hivjell
                        ,tetelbeffel.afabais
                        ,bftu.[pbiz]
                        ,tetelbeffel.fdat
                        ,case
                        when bftu.devnem <> 'HUF' and tetelbeffel.devarf = 0 then cast(bftu.megjegyzes as decimal)
                        else tetelbeffel.devarf
                        end as devarf
                        ,case
                        when bftu.devnem <> 'HUF' and tetelbeffel.devarf = 0 then cast(bftu.megjegyzes as decimal)
                        else tetelbeffel.devarf
                        end  as arfolyam
                        ,tetelbeffel.afadat
                        ,tetelbeffel.afatip as afatip
                        ,case
                        when bftu.devnem ='HUF' then 0
                        else CONVERT(INT, tetelbeffel.kerekit)
                        end as kerekit
                        ,tetelbeffel.s95,tetelbeffel.s90,tetelbeffel.s85,tetelbeffel.s80,tetelbeffel.s70,tetelbeffel.s65,tetelbeffel.s60
                        ,tetelbeffel.s55,tetelbeffel.s50,tetelbeffel.s45,tetelbeffel.s40,tetelbeffel.s35,tetelbeffel.s30
                        ,tetelbeffel.s27,tetelbeffel.s25,tetelbeffel.s20,tetelbeffel.s18,tetelbeffel.s17,tetelbeffel.s15,tetelbeffel.s12
                        ,tetelbeffel.s10,tetelbeffel.s05
                        ,case
                        when bftu.devnem <> 'HUF' or tetelbeffel.devarf <> 1 then tetelbeffel.devnetto
                        else cast(round(tetelbeffel.s95+tetelbeffel.s90+tetelbeffel.s85+tetelbeffel.s80+tetelbeffel.s70+tetelbeffel.s65+tetelbeffel.s60+
                     tetelbeffel.s55+tetelbeffel.s50+tetelbeffel.s45+tetelbeffel.s40+tetelbeffel.s35+tetelbeffel.s30+tetelbeffel.s27+tetelbeffel.s25+tetelbeffel.s20+
                     tetelbeffel.s18+tetelbeffel.s17+tetelbeffel.s15+tetelbeffel.s12+tetelbeffel.s10+tetelbeffel.s05,0) as decimal)
                        end as devnetto
                        ,case
                        when bftu.devnem <> 'HUF' or tetelbeffel.devarf <> 1 then tetelbeffel.devafa
                        else cast(round(tetelbeffel.devafa,0) as decimal)
                        end as devafa
                        ,case
                        when bftu.devnem <> 'HUF' or tetelbeffel.devarf <> 1 then tetelbeffel.devertek
                        else cast(round(tetelbeffel.devertek,0) as decimal)
                        end as devertek
                  
                  
                        ,bftu.[programkod]
                        ,bftu.[fiokkod]
                        ,bftu.[konyvtip]
                        ,bftu.[kulcs]
            			,mysqltetel.idoszak_azonosito
            	FROM bftu
            	inner join tetelbeffel on bftu.kulcs = tetelbeffel.kulcs
            	inner join praszam on tetelbeffel.afakod = praszam.afakod
            	inner join tetelsavalii on bftu.kulcs = tetelsavalii.kulcs
                  WHERE bftu.vegleges<>0 and not exists (
                                                SELECT *
                                                    FROM dbfejlec as egyben
                                                    WHERE
                                                        egyben.pbiz =
            												case
            												when bftu.pbiz like '%WEB-%' then LEFT(bftu.pbiz,CHARINDEX('-',bftu.pbiz)-2)
            												when bftu.pbiz like '%wf-%' then LEFT(bftu.pbiz,CHARINDEX('-',bftu.pbiz)-1)
            												else bftu.pbiz
            												end  and 
                                                         egyben.bizonylatid = case 
            						                            when bftu.programkod = 11 and bftu.konyvtip in (10,43,41,42) then 
            								                        (select web.hivid from dbfejlec as web where web.bizonylatid = bftu.bizonylatid)
            						                        else bftu.bizonylatid
            						                        end  and
                                                        egyben.pbiz like '%WEB-%' and egyben.pbiz =
            												(select 
            												case
            												when bftu.pbiz like '%WEB-%' then LEFT(egyben.pbiz,CHARINDEX('-',bftu.pbiz)-2)
            												when bftu.pbiz like '%wf-%' then LEFT(bftu.pbiz,CHARINDEX('-',bftu.pbiz)-1)
            												else bftu.pbiz
            												end  from dbfejlec as pbizdoll where pbizdoll.pbiz = egyben.pbiz and egyben.kulcs = pbizdoll.kulcs) and 
                                                        egyben.konyvtip = 
            						                        case 
            						                        when bftu.konyvtip = 10 then 9
            						                        when bftu.konyvtip = 43 then 9
            						                        when bftu.konyvtip = 41 then 3
            						                        when bftu.konyvtip = 42 then 4
            						                        else bftu.konyvtip
            						                        end and
            						                        egyben.programkod = 
            						                        case 
            							                        when bftu.programkod = 11 and bftu.konyvtip = 10 then 5
            							                        when bftu.programkod = 11 and bftu.konyvtip = 43 then 5
            							                        when bftu.programkod = 11 and bftu.konyvtip = 42 then 4
            							                        when bftu.programkod = 11 and bftu.konyvtip = 41 then 3
            							                        else bftu.programkod
            							                        end 
                                                UNION
                                                select bank.kulcs,bank.konyvtip,bank.programkod,bank.bizonylatid,bank.pbiz,tetel.s05,tetel.s18
            						                ,(tetel.s95+tetel.s90+tetel.s85+tetel.s80+tetel.s70+tetel.s65+tetel.s60+
            						                tetel.s55+tetel.s50+tetel.s45+tetel.s40+tetel.s35+tetel.s30+tetel.s27+tetel.s25+tetel.s20+
            						                tetel.s18+tetel.s17+tetel.s15+tetel.s12+tetel.s10+tetel.s05) as netto
                                                from (
                                                select bftu.kulcs,bftu.konyvtip,bftu.programkod,bftu.bizonylatid,bftu.pbiz
                                                from bftu
                                                where not (bftu.kulcs in (select tetelbeffel.kulcs from tetelbeffel))
                                                and bftu.konyvtip in (40,42,41) and bftu.programkod in(batchid,batchid2)
                                                and (
            						                    exists(select egyben.* from dbfejlec as egyben where 
                                                        egyben.pbiz = bftu.pbiz and 
                                                        egyben.kulcs in (select tetel.kulcs from dbkiegesz as tetel where 
            						                    tetel.kulcs = egyben.kulcs and tetel.n1 = bftu.bizonylatid) and
            						                    egyben.programkod = case
            												when bftu.konyvtip = 40 then 5
            												when bftu.konyvtip = 42 then 4
            												when bftu.konyvtip = 41 then 3
            									  else 
            									  bftu.programkod end
            									  and egyben.konyvtip = case
            												when bftu.konyvtip in (40,42) and bftu.devnem <> 'HUF' then 9
            									  else bftu.konyvtip end)
            								  or exists(select egyben.* from dbfejlec as egyben where 
                                                        egyben.bizonylatid = bftu.bizonylatid and
            						                    egyben.programkod = bftu.programkod and 
            						                    egyben.konyvtip = bftu.konyvtip and
            						                    egyben.pbiz = case 
            						                    when bftu.pbiz like '%WEB-%' then LEFT(bftu.pbiz,CHARINDEX('-',bftu.pbiz)-2)
            									  else bftu.pbiz end)))
                                                as bank 
                                                inner join dbkiegesz as tetel on bank.kulcs = tetel.kulcs
            													 
                  ), afabais as
                  (
                  SELECT  vanatt8
                  FROM [dbtizo]
                  where programkod in (batchid,batchid2)
                  and vannev like 'AFABAIS'
                  )
                  ,
                              afabdata as
                              (
                              SELECT  
                        nullif(str2date(vanatt5),curdate()) as afadat
                              FROM [dbtizo]
                              where programkod in (batchid,batchid2)
                              and vannev like 'AFADAT'
                              )
            				  ,
                    kormeres as 
                    (
                    SELECT 'EUR' as devnumrev
                    ,'' as devrovnev
                    ,ifnull(batches.bankid,null) as bankid
                    ,rogzdat
                    ,batches.programkod as programkod
                    ,batches.fiokkod
                    ,batches.konyvtip
                    ,vegleges
                    ,batches.bizonylatid
                    ,batches.kipontoz
                    ,batches.sorszam
                    ,batches.kruserid
                    ,batches.hivjell
                    ,(select afabais.vanatt8 from afabais) as afabais
                    ,batches.pbiz
                    ,batches.fdat
                            ,case
                            when batches.devnem <> 'HUF' or batches.arfolyam <> 1 then batches.arfolyam
                            else 0
                    end as devarf
                    ,case
                            when batches.devnem <> 'HUF' or batches.arfolyam <> 1 then batches.arfolyam
                            else 1
                    end as arfolyam
                    ,(select nullif(str2date(vanatt5),curdate()) from [dbtizo]
                             where vannev like 'AFADAT' and programkod = batches.programkod) as afadat
                    ,kerekit
                    ,0 as merleg
                    ,kulcs
                    ,CONVERT(decimal(18, 2), (s95+s92+s90+s85+s80+s70+s65+s60+
                     s55+s50+s45+s40+s35+s30+s27+s25+s20+
                     s17+s15+s12+s10+s08+s06+s05+s04+s02)) as devnetto
                    ,CONVERT(decimal(18, 2), devafa) as devafa
                    ,CONVERT(decimal(18, 2), devertek) as devertek
                    ,null as s95
                    ,null as s90
                    ,null as s85
                    ,CONVERT(decimal(18, 2), s95+s92+s90+s85+s80+s70+s65+s60+
                     s55+s50+s45+s40+s35+s30+s27+s25+s20
                     +s17+s15+s12+s10) as s70
                    ,null as s65
                    ,null as s60
                    ,null as s55
                    ,null as s50
                    ,null as s45
                    ,null as s40
                    ,null as s35
                    ,null as s30
                    ,null as s27
                    ,null as s25
                    ,null as s20
                    ,CONVERT(decimal(18, 2), s08+s06+s05+s04+s02
                     +s17+s15+s12+s10) as s05
                    ,null as s17
                    ,null as s15
                    ,null as s12
                    ,null as s10
                    ,batches.n1
                    ,batches.idoszak_azonosito
                    from batches
                    where  (s95+s92+s90+s85+s80+s70+s65+s60+
                     s55+s50+s45+s40+s35+s30+s27+s25+s20+
                     s17+s15+s12+s10+s08+s06+s05+s04+s02) <> 0 
                    )
                    ,
                              results AS(
            				  SELECT
                                  [fiokkod]
                                  ,'HUF' as devrovnev
                                        ,[bankid]
                                  ,case
                                  when temp1.rogzdat is null then
            						case CHARINDEX('-', temp1.pbiz)
            						WHEN 0 THEN SUBSTRING(temp1.pbiz, 5,8)
            						else SUBSTRING(temp1.pbiz, 5,CHARINDEX('-', temp1.pbiz)-5)
            						end
                                    else temp1.rogzdat
                                  end as rogzdat
                                  ,
                            CASE
                                 WHEN temp1.vegleges <>0 THEN CAST(1 AS BIT)
                                  ELSE CAST(0 AS BIT) 
                            END AS vegleges
                                  ,[programkod]
                                        ,[konyvtip]
                                        ,[bizonylatid]
                                  ,[kipontoz]
                                        ,[sorszam]
                                  ,[kruserid]
                      ,[hivjell]
                      ,(select vanatt8 from afabais) as afabais
                      ,case
                      when temp1.pbiz like 'BANKFORG%' and (konyvtip = 40 or konyvtip = 42) then 
            			    SUBSTRING(temp1.pbiz, CHARINDEX('@', temp1.pbiz) + 1, LEN(LTRIM(RTRIM(temp1.pbiz))))
                      else temp1.pbiz
                      end as pbiz
                                  ,[fdat]
                                        ,[devarf]
            							,[arfolyam]
                                        ,(select str2date(vanatt5) from [dbtizo]
                                        where vannev like 'AFADAT' and programkod = temp1.programkod) as afadat
                                        ,[kerekit]
                                        ,temp1.s95
                      ,temp1.s90
                      ,temp1.s85
                                        ,temp1.s80
                      ,temp1.s70
                      ,temp1.s65
                      ,temp1.s60
                      ,temp1.s55
                      ,temp1.s50
                                        ,temp1.s45
                      ,temp1.s40
                      ,temp1.s35
                      ,temp1.s30
                      ,temp1.s27
                                        ,temp1.s25
                      ,temp1.s20
                      ,temp1.s05
                                        ,[devnetto]
                                  ,[devafa]
                                  ,[devertek]
                      ,temp1.n1
                      ,temp1.idoszak_azonosito
            		  FROM batches as temp1 where(s95 is not null or s90 is not null or s85 is not null or s80 is not null or s70 is not null or s65 is not null or s60 is not null or s55 is not null or s50 is not null or s45 is not null or s40 is not null or s35 is not null or s30 is not null or s27 is not null or s25 is not null or s20 is not null or s05 is not null) 
            			  union all
            			  SELECT
                                  [fiokkod]
            						,'HUF' as devrovnev
                                        ,[bankid]
                                  ,case
                                  when temp1.rogzdat is null then
            						case CHARINDEX('-', temp1.pbiz)
            						WHEN 0 THEN SUBSTRING(temp1.pbiz, 5,8)
            						else SUBSTRING(temp1.pbiz, 5,CHARINDEX('-', temp1.pbiz)-5)
            						end
                                    else temp1.rogzdat
                                  end as rogzdat
                                  ,
                            CASE
                                 WHEN temp1.vegleges <>0 THEN CAST(1 AS BIT)
                                  ELSE CAST(0 AS BIT) 
                            END AS vegleges
                                  ,[programkod]
                                        ,[konyvtip]
                                        ,[bizonylatid]
                                  ,[kipontoz]
                                        ,[sorszam]
                                  ,[kruserid]
                      ,[hivjell]
                      ,(select vanatt8 from afabais) as afabais
                      ,case
                      when temp1.pbiz like 'BANKFORG%' and (konyvtip = 40 or konyvtip = 42) then 
            			    SUBSTRING(temp1.pbiz, CHARINDEX('@', temp1.pbiz) + 1, LEN(LTRIM(RTRIM(temp1.pbiz))))
                      else temp1.pbiz
                      end as pbiz
                                  ,[fdat]
                                        ,[devarf]
            							,[arfolyam]
                                        ,(select str2date(vanatt5) from [dbtizo]
                                        where vannev like 'AFADAT' and programkod = temp1.programkod) as afadat
                                        ,[kerekit]
                            ,null as s95
                            ,null as s90
                            ,null as s85
                            ,null as s80
                            ,CONVERT(decimal(18, 2), s70+s65+s60+s55+s50+s45+s40+s35+s30+s27+s25+s20+s18+s17+s15+s12+s10) as s70
                            ,null as s65
                            ,null as s60
                            ,null as s55
                            ,null as s50
                            ,null as s45
                            ,null as s40
                            ,null as s35
                            ,null as s30
                            ,null as s27
                            ,null as s25
                            ,null as s20
                            ,CONVERT(decimal(18, 2), s08+s06+s05+s04+s02) as s05
                            ,null as s17
                            ,null as s15
                            ,null as s12
                            ,null as s10
                                   ,[devnetto]
                                  ,[devafa]
                                  ,[devertek]
                      ,temp1.n1
                      ,temp1.idoszak_azonosito
            		  FROM batches as temp1 where s70 is not null or s05 is not null
            		  
            		  union all
            		  
                    SELECT
                                  [fiokkod]
                                        ,devrovnev
                                  ,bankid
                                  ,rogzdat
                                  ,vegleges
                                  ,[programkod]
                                        ,[konyvtip]
                                  ,[bizonylatid]
                                  ,[kipontoz]
                                        ,[sorszam]
                                  ,[kruserid]
                      ,[hivjell]
                            ,afabais
                      ,pbiz
                      ,[fdat]
                            ,devarf
                            ,arfolyam
                                        ,[afadat]
                                        ,[kerekit]
                                        ,s95
                      ,s90
                      ,s85
                                        ,s80
                      ,s70
                      ,s65
                      ,s60
                      ,s55
                      ,s50
                                        ,s45
                      ,s40
                      ,s35
                      ,s30
                      ,s27
                                        ,s25
                      ,s20
                      ,s05
                                        ,[devnetto]
                                  ,[devafa]
                                  ,[devertek]
                      ,n1
                      ,idoszak_azonosito
                    from [kormeres]
                  )
                  select [fiokkod],[bankid],[devnumrev],[devrovnev],[rogzdat],[vegleges],[programkod],[konyvtip],
                  [bizonylatid],[kipontoz],[sorszam],
                  [kruserid],[hivjell],[afabais],[pbiz],[fdat],[devarf],[arfolyam],results.[afadat],[kerekit],
                  ((select sum(s95) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s95,
                  ((select sum(s90) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s90,
                  ((select sum(s85) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s85,
                  ((select sum(s80) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s80,
                  ((select sum(s70) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s70,
                  ((select sum(s65) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s65,
                  ((select sum(s60) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s60,
                  ((select sum(s55) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s55,
                  ((select sum(s50) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s50,
                  ((select sum(s45) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s45,
                  ((select sum(s40) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s40,
                  ((select sum(s35) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s35,
                  ((select sum(s30) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s30,
                  ((select sum(s27) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s27,
                  ((select sum(s25) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s25,
                  ((select sum(s20) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s20,
                  ((select sum(s05) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as s05,
                  ((select sum(devnetto) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as devnetto,
                  ((select sum(devafa) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as devafa,
                  ((select sum(devertek) from [kormeres] where bizonylatid = results.bizonylatid and konyvtip = results.konyvtip and pbiz = results.pbiz and n1 = results.n1 and sorszam = results.sorszam and kipontoz = results.kipontoz and idoszak_azonosito = results.idoszak_azonosito)) as devertek
                  ,((select partnerid from dbpartner where nev like (select results.n1 from results) limit 1)) as partnerid
            	  ,idoszak_azonosito
                  from results
                  group by [fiokkod],[bankid],[rogzdat],[vegleges],
                  [programkod],[konyvtip],[bizonylatid],[kipontoz],[sorszam],[kruserid],[hivjell],
                  [pbiz],[fdat],[devarf],[afadat],[kerekit]";
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                var results = kontext.Database
                    .SqlQuery<kontirsavdisplay>(hbeval).ToList();
                List<kontirsavdisplay> kd = new List<kontirsavdisplay>();
                foreach (kontirsavdisplay item in results)
                {
                    kontirsavdisplay kds = new kontirsavdisplay();
                    kds.afagyujt = item.afagyujt;
                    kds.afatipid = item.afatipid;
                    kds.devrovnev = item.devrovnev;
                    kds.bankid = item.bankid;
                    kds.rogzdat = item.rogzdat;
                    kds.vegleges = item.vegleges;
                    kds.bizonylatid = item.bizonylatid;
                    kds.kipontoz = item.kipontoz;
                    kds.sorszam = item.sorszam;
                    kds.kruserid = item.kruserid;
                    kds.valos = item.valos;
                    kds.hivjell = item.hivjell;
                    kds.afabais = item.afabais;
                    kds.pbiz = item.pbiz;
                    kds.fdat = item.fdat;
                    kds.devarf = item.devarf;
                    kds.arfolyam = item.arfolyam;
                    kds.afadat = item.afadat;
                    kds.kerekit = item.kerekit;
                    kds.devnetto = item.devnetto;
                    kds.devafa = item.devafa;
                    kds.devertek = item.devertek;
                    kds.s95 = item.s95;
                    kds.s90 = item.s90;
                    kds.s85 = item.s85;
                    kds.partnerid = item.partnerid;
                    kds.s70 = item.s70;
                    kds.s65 = item.s65;
                    kds.s60 = item.s60;
                    kds.s55 = item.s55;
                    kds.s50 = item.s50;
                    kds.s45 = item.s45;
                    kds.s40 = item.s40?.Trim() ?? string.Empty;
                    kds.s35 = item.s35?.Trim() ?? string.Empty;
                    kds.s30 = item.s30;
                    kds.s27 = item.s27;
                    kds.s25 = item.s25;
                    kds.s20 = item.s20;
                    kds.s05 = item.s05;
                    kds.sorazonosito = item.sorazonosito;
                    kds.programkod = item.programkod;
                    kds.fiokkod = item.fiokkod;
                    kds.konyvtip = item.konyvtip;
                    kds.kulcs = item.kulcs;
                    kds.idoszak_azonosito = item.idoszak_azonosito;
                    kds.pnev = item.partnerid != 0 ? item.pnev : item.s50;
                    kds.netto = item.devrovnev == "EUR" ? Convert.ToDecimal(item.s65) : Convert.ToDecimal(item.devnetto);
                    kds.brutto = item.devrovnev == "EUR" ? Convert.ToDecimal(item.s60) : Convert.ToDecimal(item.devertek);
                    kds.konyvtipdispl = strproc.KonyvtipToString(item.konyvtip.GetValueOrDefault());
                    kds.tart = item.tart;
                    kds.kov = item.kov;
                    kds.jelleg = item.jelleg;
                    kds.fvan = (item.fc == 0 ? "Nem elérhető" : "Elérhető");
                    kds.euadoszam = item.euadoszam;
                    kd.Add(kds);
                }

                kontext.Database.ExecuteSqlCommand("delete FROM dbfejlec where bankid not in (select dbbank.bankid from dbbank where dbbank.bankid = dbfejlec.bankid) and not bankid is null", Array.Empty<object>());
                kontext.Database.ExecuteSqlCommand("delete FROM dbfejlec where bizonylatid like '%null%'", Array.Empty<object>());
                kontext.Database.ExecuteSqlCommand("UPDATE dbfejlec SET rogzdat = NULL where rogzdat like '0000-00-00'", Array.Empty<object>());
                kontext.Database.ExecuteSqlCommand("UPDATE dbkiegesz SET sorszam = REPLACE(sorszam , '_mod', '_vb')where sorszam like '%_mod%'", Array.Empty<object>());
                return kd;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public List<fafavamtarifa> GetAllVtsz()
        {
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                return kontext.fafavamtarifa.OrderBy(x => x.vtsz).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<fafatetelekdisplay> GetAllfafareszletezo(int kulcs, bool archiv)
        {
            using (kontirdataEntities kontext = new kontirdataEntities(ConnString))
            {
                return GetAllfafareszletezo(kontext, kulcs, archiv);
            }
        }

        // a kontírsor (kulcs) FAFA tételei: archiv (a tools mód) a végleges fafaadatok, különben a rögzítés alatti fafaadatokr
        public List<fafatetelekdisplay> GetAllfafareszletezo(kontirdataEntities kontext, int kulcs, bool archiv)
        {
            var tetelek = archiv
                ? kontext.fafaadatok.Where(x => x.kulcs == kulcs).Select(x => new { x.fafaadatokid, x.kulcs, x.vtsz, x.mennyiseg, x.osszeg }).ToList()
                : kontext.fafaadatokr.Where(x => x.kulcs == kulcs).Select(x => new { x.fafaadatokid, x.kulcs, x.vtsz, x.mennyiseg, x.osszeg }).ToList();
            return tetelek.Select(x => new fafatetelekdisplay
            {
                fafaadatokid = x.fafaadatokid,
                kulcs = x.kulcs,
                vtsz = x.vtsz,
                mennyiseg = x.mennyiseg,
                osszeg = x.osszeg,
                vtsznev = kontext.fafavamtarifa.Where(v => v.vtsz == x.vtsz).Select(v => v.cikknev).FirstOrDefault()
            }).ToList();
        }
    }
}
