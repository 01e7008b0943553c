using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

      
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_master(Listaparams par)
        {
            string like = LikeLiteral(Fokonyviszamok2like(par.fokonyviszamtol, "27%"));
            string like2 = LikeLiteral(Fokonyviszamok2like(par.fokonyviszamtol, "38%"));
            string text = string.Empty;
            text = text + "DECLARE @NyVeszHuf table (azon int,arf decimal (38,20));" + Environment.NewLine;
            text = text + "insert into @NyVeszHuf" + Environment.NewLine;
            text = text + "exec arfolyamnyeresegveszteselist @ceg,@evtol,@evig" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.dev=@devkod and bf.huf=0" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.dev!=@devkod and bf.huf=0 and not (bf.devkivarfve=0 and bf.afevvardgret=0)" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    (bf.fokszam Like '" + like + "'" + Environment.NewLine;
            text = text + "    and bf.huf=0) or" + Environment.NewLine;
            text = text + "    (bf.fokszam Like '" + like2 + "'" + Environment.NewLine;
            text = text + "    and bf.huf=0)) and bf.megjegyzes like '%; DEVKILOND%'" + Environment.NewLine;
            text = text + "    and bf.dev!=@devkod" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.huf!=0 and bf.dev=@devkod" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.huf!=0 and bf.dev!=@devkod" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.devkivarfve!=0" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select bf.azon from biz as bf where bf.dat>=@datum1 and bf.dat<=@datum2 and (" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    bf.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    and bf.afevvardgret!=0" + Environment.NewLine;
            text = text + "UNION" + Environment.NewLine;
            text = text + "Select" + Environment.NewLine;
            text = text + "bf.azon" + Environment.NewLine;
            text = text + " from" + Environment.NewLine;
            text = text + "    biz as bf" + Environment.NewLine;
            text = text + "    inner join cikk_handler as ci on bf.cikk=ci.kod" + Environment.NewLine;
            text = text + "    inner join arf as af on bf.azon=af.azon and af.datum<=@datum2" + Environment.NewLine;
            text = text + " where" + Environment.NewLine;
            text = text + "    ((bf.dat>=@datum1 and bf.dat<=@datum2 and bf.fokszam Like '" + like + "')" + Environment.NewLine;
            text = text + "    or (bf.dat>=@datum1 and bf.dat<=@datum2 and bf.fokszam Like '" + like2 + "'))" + Environment.NewLine;
            text = text + "and (bf.huf=0 or bf.dev=@devkod)" + Environment.NewLine;
            text = text + "and ci.kveszhu!=0" + Environment.NewLine;
            text = text + "and (af.devert!=bf.arf)" + Environment.NewLine;
            text = text + "and bf.fokszam is not null" + Environment.NewLine;
            if (par.csakazok)
                text = text + "and not (af.devert!=bf.arf and bf.megjegyzes like '%; DEVKILOND%')" + Environment.NewLine;
            text = text + "except" + Environment.NewLine;
            text = text + "Select azon from @NyVeszHuf" + Environment.NewLine;
            if (!par.rendezetlen)
                text = text + "where arf!=0" + Environment.NewLine;
            text = text + "order by azon" + Environment.NewLine;
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_detail(Listaparams par)
        {
            string like = LikeLiteral(Fokonyviszamok2like(par.fokonyviszamtol, "27%"));
            string like2 = LikeLiteral(Fokonyviszamok2like(par.fokonyviszamtol, "38%"));
            string text = string.Empty;
            text = text + "Select (juttet.kapcsalanyszam+'/'+juttet.kapcsszamla+'-('+Convert(Varchar,Convert(Int,biz.kapcsalany))+').'+Convert(Varchar,biz.kapcsafeltetel)) as iktszam," + Environment.NewLine;
            text = text + "    biz.dat as dat," + Environment.NewLine;
            text = text + "    biz.dev as devnev, biz.arf as kifiz, ci.kveszku as deviker, Sum(af.devert*biz.kiegydev) as devvalt" + Environment.NewLine;
            text = text + "from biz as biz inner join cikk_handler as ci on biz.cikk=ci.kod inner join szkcikk_handler as sz on ci.kod=sz.cikk" + Environment.NewLine;
            text = text + "    inner join juttet as juttet on juttet.azon=biz.azon and (biz.fokszam Like '" + like + "'" + Environment.NewLine;
            text = text + "    or biz.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + "    left outer join arf as af on biz.azon=af.azon and af.datum<=@datum2" + Environment.NewLine;
            text = text + "where" + Environment.NewLine;
            text = text + "    biz.dat>=@datum1 and biz.dat<=@datum2" + Environment.NewLine;
            text = text + "    and (" + Environment.NewLine;
            text = text + "    biz.fokszam Like '" + like + "' or" + Environment.NewLine;
            text = text + "    biz.fokszam Like '" + like2 + "')" + Environment.NewLine;
            text = text + " and biz.azon Not IN (" + Environment.NewLine;
            text = text + "Select bf.azon" + Environment.NewLine;
            text = text + " from biz as bf" + Environment.NewLine;
            text = text + "    inner join cikk_handler as ci2 on bf.cikk=ci2.kod" + Environment.NewLine;
            text = text + " where ((bf.fokszam Like '" + like + "')" + Environment.NewLine;
            text = text + "    or (bf.fokszam Like '" + like2 + "'))" + Environment.NewLine;
            text = text + "    and bf.dat>=@datum1 and bf.dat<=@datum2" + Environment.NewLine;
            text = text + "    and ci2.kveszhu!=0" + Environment.NewLine;
            text = text + "    and bf.huf=0" + Environment.NewLine;
            text = text + "group by bf.azon" + Environment.NewLine;
            text = text + "having count(*)>0" + Environment.NewLine;
            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string arfolyamnyeresegveszteseglistasqlosszeallit_felbontas()
        {
            string text = string.Empty;
            text = text + "        ) and sz.szkcsop=8 and ci.kveszhu!=0" + Environment.NewLine;
            text = text + "group by juttet.kapcsalanyszam+'/'+juttet.kapcsszamla+'-('+Convert(Varchar,Convert(Int,biz.kapcsalany))+').'+Convert(Varchar,biz.kapcsafeltetel)," + Environment.NewLine;
            text = text + "     biz.dat, biz.dev," + Environment.NewLine;
            text = text + "     biz.arf," + Environment.NewLine;
            text = text + "     ci.kveszku" + Environment.NewLine;
            text = text + "order by biz.dat" + Environment.NewLine;
            return text;
        }

        private static string LikeLiteral(string pattern)
        {
            return (pattern ?? string.Empty).Replace("'", "''");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public decimal arfolyamnyeresegveszteseglistaSzamolok(kontirdataEntities _wkdc, arfifej item, List<arfitetel> alsorok, Listaparams par, bool print, TPDFReport PDFReport, ref bool b1)

        {
            bool stat = false;
            List<arfitetel> tetelek = alsorok.FindAll(x => x.ft == 3);
            if (print)
            {
                PDFReport.r[1].adat[0] = item.nev;
                PDFReport.r[1].adat[1] = item.bsz;
                PDFReport.r[1].adat[2] = item.devnev;
                PDFReport.r[1].adat[3] = Convert.ToDateTime(item.dat).ToString("yyyy.MM.dd");
                PDFReport.r[1].adat[4] = String.Format(prgvar.numformat, item.dbreloir);
                PDFReport.r[1].adat[5] = String.Format(prgvar.numformat4, item.arf);
            }


            decimal stotrend = 0;
            decimal nyereseg = 0;
            decimal devvaltott = 0;

            decimal osszeskiegyenlitendo = item.dbreloir.GetValueOrDefault();
            decimal nyereforint;
            foreach (arfitetel row in tetelek)
            {
                if (print & stat)
                {
                    for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
                }
                nyereforint =
                      strproc.mker((item.arf - row.arf
                          ) * row.kiegydev
                        , par.devkerekit);
                osszeskiegyenlitendo = osszeskiegyenlitendo - row.kiegydev.GetValueOrDefault();
                stotrend = stotrend + nyereforint;
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(row.dat).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, row.kiegydev);
                    PDFReport.r[1].adat[8] = String.Format(prgvar.numformat4, row.arf);
                    PDFReport.r[1].adat[9] = par.vevok ? nyereforint > 0 ? "Nyereség" : "Veszteség" : nyereforint > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(nyereforint));

                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }
            }


            if (par.rendezetlen && osszeskiegyenlitendo != 0)
            {
                arfolyam arf = new arfolyam();
                GetAktualisArfolyam(_wkdc, par.bankid, item.devnev, par.datumig, ref arf);
                decimal rendeletlenreg = strproc.mker((item.arf - arf.devertk) * osszeskiegyenlitendo
                    , par.devkerekit);
                stotrend = stotrend + rendeletlenreg;
                devvaltott = strproc.mker(arf.devertk * osszeskiegyenlitendo, 2);
                if (print & stat)
                {
                    for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
                }
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(par.datumig).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[7] = String.Format(prgvar.numformat, osszeskiegyenlitendo);
                    PDFReport.r[1].adat[8] = String.Format(prgvar.numformat4, arf.devertk);
                    PDFReport.r[1].adat[9] = par.vevok ? rendeletlenreg > 0 ? "Nyereség" : "Veszteség" : rendeletlenreg > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(rendeletlenreg));

                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }

            }

            List<arfitetel> redtabla = alsorok.FindAll(x => x.ft == 2);
            if (print)
            {
                for (int a = 0; a < PDFReport.r[3].oszlopokszama; a++) { PDFReport.r[3].adat[a] = String.Empty; }
            }
            if (print && redtabla.Count > 0)
            {
                PDFReport.r[3].adat[7] = "Részteljesítések";
                PDFReport.TablazatSorRajzol(3);
            }

            if (print)
            {
                for (int a = 0; a < PDFReport.r[1].oszlopokszama; a++) { PDFReport.r[1].adat[a] = String.Empty; }
            }

            foreach (arfitetel row in redtabla)
            {
                stotrend = stotrend - row.kiegyhuf.GetValueOrDefault();
                if (print)
                {
                    PDFReport.r[1].adat[6] = Convert.ToDateTime(row.dat).ToString("yyyy.MM.dd");
                    PDFReport.r[1].adat[9] = par.vevok ? row.kiegyhuf > 0 ? "Nyereség" : "Veszteség" : row.kiegyhuf > 0 ? "Veszteség" : "Nyereség";
                    PDFReport.r[1].adat[10] = String.Format(prgvar.numformat, Math.Abs(row.kiegyhuf.GetValueOrDefault()));

                    PDFReport.TablazatSorRajzol(1, b1); b1 = false;
                    stat = true;
                }

            }
            if (osszeskiegyenlitendo == 0)
            {
                nyereseg = item.dbreloirft.GetValueOrDefault() - alsorok.Sum(x => x.ft == 2 ? x.kiegyhuf : 0).GetValueOrDefault() - devvaltott;
            }
            else
            {
                nyereseg = stotrend;
            }
            if (print)
            {
                for (int a = 0; a < PDFReport.r[3].oszlopokszama; a++) { PDFReport.r[3].adat[a] = String.Empty; }
            }
            if (nyereseg != 0 & print)
            {
                PDFReport.r[3].adat[7] = "Árfolyamveszteség/ árfolyamnyereség";
                PDFReport.r[3].adat[8] = par.vevok ? nyereseg > 0 ? "Nyereség" : "Veszteség" : nyereseg > 0 ? "Veszteség" : "Nyereség";
                PDFReport.r[3].adat[9] = String.Format(prgvar.numformat, Math.Abs(nyereseg));

                PDFReport.TablazatSorRajzol(3);
                PDFReport.Soremeles(3);
            }


            return nyereseg;
        }


}
}
