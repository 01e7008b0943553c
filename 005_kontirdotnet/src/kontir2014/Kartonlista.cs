using System;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Data.Common;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
public string KartonlistaDetailsql(Listaparams par,string fszam)
        {
            string teteltip = string.Empty;
            if (par.teteltipus == 0)
                teteltip = "_A TÉTELT NYITÓ BİVÉTEL, keresési feltételek figyelembevételével LETÖRTÉNT ÖSSZEKÖTÉS CSAK A TÉTELT ÉRINTİ KÖNYVELÉSI TÉTELEKRE VONATKOZIK!_ \r\n";
            if (par.teteltipus == 2)
                teteltip = "_LETÖRTÉNT ÖSSZEKÖTÉS CSAK A TÉTELT ÉRINTİ KÖNYVELÉSI TÉTELEKRE VONATKOZIK! _\r\n";
            if (par.teteltipus == 3)
                teteltip = "_TÉTELT ÉRINTİ KÖZELÉDİ TÉTELEK_ \r\n";
            string str = string.Empty;
            str += "use master \r\n";
            str += "IF OBJECT_ID('tempdb..#kozeledok') IS NOT NULL DROP TABLE #kozeledok\r\n";
            str += "IF OBJECT_ID('tempdb..#kozeledpotlok') IS NOT NULL DROP TABLE #kozeledpotlok \r\n";
            str += "IF OBJECT_ID('tempdb..#potlok') IS NOT NULL DROP TABLE #potlok \r\n";
            str += "create table #kozeledok(\r\n";
            str += "kozeledteteltip varchar(30) COLLATE Hungarian_CS_AS NULL DEFAULT NULL , \r\n";
            str += "kozeledbizonylatszam nvarchar(20) COLLATE Hungarian_CS_AS NULL DEFAULT NULL, \r\n";
            str += "kozeledbizonylatstatus  varchar(5) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledpostakonyvelve  tinyint NULL DEFAULT NULL,\r\n";
            str += "kozeledhonapmunkaszam  int NULL DEFAULT NULL\r\n";
            str += ")\r\n";
            str += "create table #kozeledpotlok(\r\n";
            str += "kozeledteteltip varchar(30) COLLATE Hungarian_CS_AS NULL DEFAULT NULL , \r\n";
            str += "kozeledbizonylatszam nvarchar(20) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledfokonyv nvarchar(10) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledfokonyvnev nvarchar(35) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledalszam nvarchar(10) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledalszamnev nvarchar(35) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledtetelkod nvarchar(21) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledtetelkodnev nvarchar(80) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelesibizonylatszam nvarchar(20) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledpartnerkod nvarchar(30) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledpartnernev nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledcikkekod nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledcikkeknev nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelttartozik numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelttartozikHUF numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyveltkovetel numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyveltkovetelHUF numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledpostakonyvelve  tinyint NULL DEFAULT NULL,\r\n";
            str += "kozeledhonapmunkaszam  int NULL DEFAULT NULL\r\n";
            str += ")\r\n";
            str += "create table #potlok(\r\n";
            str += "kozeledteteltip varchar(30) COLLATE Hungarian_CS_AS NULL DEFAULT NULL , \r\n";
            str += "kozeledbizonylatszam nvarchar(20) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledfokonyv nvarchar(10) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledfokonyvnev nvarchar(35) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledalszam nvarchar(10) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledalszamnev nvarchar(35) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledtetelkod nvarchar(21) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledtetelkodnev nvarchar(80) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelesibizonylatszam nvarchar(20) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledpartnerkod nvarchar(30) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledpartnernev nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledcikkekod nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledcikkeknev nvarchar(200) COLLATE Hungarian_CS_AS NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelttartozik numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyvelttartozikHUF numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyveltkovetel numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledkonyveltkovetelHUF numeric(30, 10) NULL DEFAULT NULL,\r\n";
            str += "kozeledpostakonyvelve  tinyint NULL DEFAULT NULL,\r\n";
            str += "kozeledhonapmunkaszam  int NULL DEFAULT NULL,\r\n";
            str += "azonosito  int IDENTITY(1,1) NOT NULL\r\n";
            str += ")\r\n";
            str += "declare @fszam nvarchar(50)\r\n";
            str += "declare @report nvarchar(2000)\r\n";
            str += "insert into #potlok(kozeledteteltip,kozeledbizonylatszam,kozeledfokonyv,kozeledfokonyvnev,kozeledalszam,kozeledalszamnev,     \r\n";
            str += "kozeledtetelkod,kozeledtetelkodnev,kozeledkonyvelesibizonylatszam,kozeledpartnerkod,kozeledpartnernev,kozeledcikkekod,kozeledcikkeknev,kozeledkonyvelttartozik,\r\n";
            str += "kozeledkonyvelttartozikHUF,kozeledkonyveltkovetel, kozeledkonyveltkovetelHUF,kozeledpostakonyvelve,kozeledhonapmunkaszam)\r\n";
            str += "select N'Potléktörlés(jövıbeli)' as teteltip, b.szamlaszam as bizonylatszam,t.fokonyvi_szam,ttw.fnev as fn,t.alszamlaszam as az ,aszw.fnev as an,t.tetelkod as tk,\r\n";
            str += "tt.fnev as tkn,k.konyvelesi_bizonylatszam as kbz,pt.partnerkod as pk,pt.fnev as pn,t.cikkszam as csz,cstw.fnev as cn,sum(t.tartozik) as tar,sum(t.tartozikhuf) as tarhuf,\r\n";
            str += "sum(t.kovetel),sum(t.kovetelhuf), k.postakonyvelve, t.honapmunkaszam\r\n";
            str += "from\r\n";
            str += "[TETELFEJ] b inner join[TETELTETEL] t on(b.folyoszamla = t.folyoszama)\r\n";
            str += "left outer join[tetelkod] tt on(t.tetelkod = tt.tetelkod and t.folyoszamla = tt.folyoszamla)\r\n";
            str += "inner join[ALSZAM] aszw on(t.alszamlaszam = aszw.alszamlaszam and t.folyoszamla = aszw.folyoszamla)\r\n";
            str += "inner join[TARTOSSZ] k on(t.azonosito = k.tetelaz and t.folyoszama = k.folyo_id)\r\n";
            str += "inner join[FOKONYVI] ttw on(t.fokonyvi_szam = ttw.fokonyvi_szam and t.folyoszamla = ttw.folyoszamla)\r\n";
            str += "left outer join[PARTNER] pt on(k.partnerkodk = pt.partnerkod and k.folyo_id = pt.folyoszamla)\r\n";
            str += "left outer join[CIKKTORZS] cs on(cs.cikkszam = t.cikkszam and t.folyoszamla = cs.folyoszamla)\r\n";
            str += "left outer join[CIKKTORZSW] cstw on(cs.cikkszam = cstw.cikkszam and t.folyoszamla = cstw.folyoszamla)\r\n";
            str += "where {0}\r\n";
            str += "group by b.szamlaszam,t.fokonyvi_szam,t.alszamlaszam,t.tetelkod,k.konyvelesi_bizonylatszam,pt.partnerkod,t.cikkszam,\r\n";
            str += "tt.fnev,k.honapmunkaszam,t.honapmunkaszam ,ttw.fnev,tt.fnev,aszw.fnev,pt.fnev,cs.cikkszam,cstw.fnev,k.postakonyvelve \r\n";
            str += teteltip + "\r\n";
            str += "select N'Potlás(régebbi tétel)' as teteltip, b.szamlaszam as bizonylatszam,t.fokonyvi_szam,ttw.fnev as fn,t.alszamlaszam as az ,aszw.fnev as an,\r\n";
            str += "t.tetelkod as tk,case when tt.fnev is null then t.tetelkod else tt.fnev end as tkn,\r\n";
            str += "k.konyvelesi_bizonylatszam as kbz,pt.partnerkod as pk,pt.fnev as pn,t.cikkszam as csz,cstw.fnev as cn,\r\n";
            str += "sum(t.tartozik) as tar,sum(t.tartozikhuf) as tarhuf, sum(t.kovetel) as kov,sum(t.kovetelhuf) as kovhuf, k.postakonyvelve,k.honapmunkaszam\r\n";
            str += "from\r\n";
            str += "[TETELFEJ] b inner join[TETELTETEL] t on(b.folyoszamla = t.folyoszama)\r\n";
            str += "left outer join[tetelkod] tt on(t.tetelkod = tt.tetelkod and t.folyoszamla = tt.folyoszamla)\r\n";
            str += "inner join[ALSZAM] aszw on(t.alszamlaszam = aszw.alszamlaszam and t.folyoszamla = aszw.folyoszamla)\r\n";
            str += "inner join[TARTOSSZ] k on(t.azonosito = k.tetelaz and t.folyoszama = k.folyo_id)\r\n";
            str += "inner join[FOKONYVI] ttw on(t.fokonyvi_szam = ttw.fokonyvi_szam and t.folyoszamla = ttw.folyoszamla)\r\n";
            str += "left outer join[PARTNER] pt on(k.partnerkodk = pt.partnerkod and k.folyo_id = pt.folyoszamla)\r\n";
            str += "left outer join[CIKKTORZS] cs on(cs.cikkszam = t.cikkszam and t.folyoszamla = cs.folyoszamla)\r\n";
            str += "left outer join[CIKKTORZSW] cstw on(cs.cikkszam = cstw.cikkszam and t.folyoszamla = cstw.folyoszamla)\r\n";
            str += "where {1} and \r\n";
            str += "k.tetelaz in (select me.azonosito from TETELTETEL me where {2} and me.kovetkezo <> N'0' )  and t.tetelkod <> N'_KONYVONLY'\r\n";
            str += "and b.rogzitveflag = 1\r\n";
            str += "group by b.szamlaszam,t.fokonyvi_szam,t.alszamlaszam,t.tetelkod,k.konyvelesi_bizonylatszam,pt.partnerkod,t.cikkszam,\r\n";
            str += "tt.fnev,k.honapmunkaszam,t.honapmunkaszam ,ttw.fnev,tt.fnev,aszw.fnev,pt.fnev,cs.cikkszam,cstw.fnev,k.postakonyvelve\r\n";
            str += teteltip + "\r\n";
            str += "insert into #kozeledpotlok select * from #potlok order by \r\n";
            if (par.sorrend == 0)
                str += "kozeledbizonylatszam,kozeledfokonyv,kozeledalszam,kozeledtetelkod\r\n ";
            if (par.sorrend == 1)
                str += "kozeledalszam,kozeledbizonylatszam,kozeledfokonyv,kozeledtetelkod\r\n ";
            if (par.sorrend == 2)
                str += "kozeledbizonylatszam,kozeledfokonyv,kozeledalszam,kozeledtetelkod\r\n ";
            if (par.tipus == 0)
            {
                string fszamsql = (fszam ?? string.Empty).Replace("'", "''");
                str = string.Format(str, "(t.fokonyvi_szam = N'" + fszamsql + "')",
                    "(t.fokonyvi_szam = N'" + fszamsql + "')",
                    "(me.fokonyvi_szam = N'" + fszamsql + "')");
            }
            if (par.tipus == 1)
            {
                str = string.Format(str,
                    Fokonyviszamok2like(par.fokonyviszamtol, "t.fokonyvi_szam"),
                    Fokonyviszamok2like(par.fokonyviszamtol, "t.fokonyvi_szam"),
                    Fokonyviszamok2like(par.fokonyviszamtol, "me.fokonyvi_szam"));
            }
            return str;
        }
                [MethodImpl(MethodImplOptions.NoInlining)]
private void TartKovEgyenlegir(TPDFReport PDFReport,Kartonclass adat)
        {            
            PDFReport.r[2].adat[10] = string.Empty;
            PDFReport.r[2].adat[11] = string.Empty;
            if(adat.tartozik >= adat.kovetel)
            {
                PDFReport.r[2].adat[10] = string.Format(prgvar.numformat, adat.tartozik-adat.kovetel);
                PDFReport.r[2].adat[11] = string.Empty;
            }
            if (adat.kovetel > adat.tartozik)
            {
                PDFReport.r[2].adat[10] = string.Empty;
                PDFReport.r[2].adat[11] =string.Format( prgvar.numformat, adat.kovetel - adat.tartozik);
            }
        }
    }
}
