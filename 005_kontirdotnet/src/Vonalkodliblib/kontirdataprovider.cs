using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.Entity;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<fokonyvitorzsertek> GettAllFokonyvitorzsertekHavibontasbanExcelhez(kontirdataEntities wkdcx, Listaparams par)
        {
            kontirdataEntities wkdc1 = wkdcx ?? wkdc;

            string Query = string.Empty;
            if (par.mkell == false && par.khkell == false && par.kvkell == false)
            {
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss1" + Environment.NewLine;
                Query += " ,(select sum(OsszegDebit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,1 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and ff.FokonyvKod=f.Fokonyvkod  @tipusszures" + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,(select sum(OsszegDebit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,2 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum" + Environment.NewLine;
                Query += " and ff.FokonyvKod=f.Fokonyvkod and  f.Tipus in ('F','X','Y') and (f.Munkaszam between  @munkszamtol and @munkszamig or f.Munkaszam='') " + Environment.NewLine;
                Query += " and (f.Koltseghely between @koltseghelytol and @koltseghelyig  or f.Koltseghely='') and (f.tk between @koltsegviselotol and @koltseghelyig  or f.tk='')  " + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss1" + Environment.NewLine;
                Query += " ,(select sum(OsszegDebit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,1 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and ff.FokonyvKod=f.Fokonyvkod @tipusszures" + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus" + Environment.NewLine;
                Query += " order by 1, 2" + Environment.NewLine;



            }
            else
            {
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss1" + Environment.NewLine;
                Query += " ,(select sum(OsszegDebit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) oss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,1 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and ff.FokonyvKod=f.Fokonyvkod  @tipusszures" + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,(select sum(OsszegDebit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,2 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum" + Environment.NewLine;
                Query += " and ff.FokonyvKod=f.Fokonyvkod and  f.Tipus in ('F','X','Y') and (f.Munkaszam between  @munkszamtol and @munkszamig or f.Munkaszam='')" + Environment.NewLine;
                Query += " and (f.Koltseghely between @koltseghelytol and @koltseghelyig  or f.Koltseghely='') and (f.tk between @koltsegviselotol and @koltseghelyig  or f.tk='') " + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) khosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,11 operator" + Environment.NewLine;
                Query += " ,f.Partnerkod khpartnerkod" + Environment.NewLine;
                Query += " ,p.Nev khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,partner p,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo  and f.Partnerkod=p.Partnerkod and ff.FokonyvKod=f.Fokonyvkod " + Environment.NewLine;
                if (par.khkell && par.khtipus == 1) Query += " and f.Partnerkod  between @khkodtol and @khkodig  and  @tipusszures" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " and f.Partnerkod in " + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Partnerkod from Partner where partnerkod between @khkodtol and @khkodig" + Environment.NewLine;
                }
                if (par.nemaktivkhkell == true)
                {
                    Query += " and p.aktiv=@aktiv " + Environment.NewLine;
                }
                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " @munkaszamszures  @koltseghelysures @koltsegviselosures" + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Partnerkod,p.Nev,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) khosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,14 operator" + Environment.NewLine;
                Query += " ,f.Partnerkod khpartnerkod" + Environment.NewLine;
                Query += " ,p.Nev khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,partner p,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum  and f.Partnerkod=p.Partnerkod and ff.FokonyvKod=f.Fokonyvkod " + Environment.NewLine;
                Query += " and  f.Tipus in ('F','X','Y') @munkaszamszures  @koltseghelysures @koltsegviselosures" + Environment.NewLine;
                if (par.khkell && par.khtipus == 1) Query += " and f.Partnerkod between @khkodtol and @khkodig" + Environment.NewLine;
                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " and f.Partnerkod in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Partnerkod from Partner where partnerkod between @khkodtol and @khkodig" + Environment.NewLine;
                }
                if (par.nemaktivkhkell == true)
                {
                    Query += " and p.aktiv=@aktiv " + Environment.NewLine;
                }

                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Partnerkod,p.Nev,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) khosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,22 operator" + Environment.NewLine;
                Query += " ,f.Partnerkod khpartnerkod" + Environment.NewLine;
                Query += " ,p.Nev khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,partner p,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and f.Partnerkod=p.Partnerkod and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;

                if (par.khkell && par.khtipus == 1) Query += " and f.Partnerkod between @khkodtol and @khkodig and  @tipusszures" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " and f.Partnerkod in " + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Partnerkod from Partner where partnerkod between @khkodtol and @khkodig" + Environment.NewLine;
                }
                if (par.nemaktivkhkell == true)
                {
                    Query += " and p.aktiv=@aktiv " + Environment.NewLine;
                }
                if (par.khkell == true && par.khtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }

                Query += " @munkaszamszures @koltseghelysures @koltsegviselosures" + Environment.NewLine;
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Partnerkod,p.Nev,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) mkosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Munkaszam=f.Munkaszam  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) mkoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Munkaszam=f.Munkaszam  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,12 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,f.Munkaszam mkkod" + Environment.NewLine;
                Query += " ,m.TermekNevSpec mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,munkaszam m,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo  and f.Munkaszam=m.Munkaszam and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' @partnerszures  @koltseghelysures @koltsegviselosures" + Environment.NewLine;
                if (par.mkell && par.mtipus == 1) Query += " and f.Munkaszam  between @mkkodtol and @mkkodig and  @tipusszures" + Environment.NewLine;
                if (par.mkell && par.mtipus == 2)
                {
                    Query += " and f.Munkaszam in " + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Munkaszam from Munkaszam where Munkaszam between @mkkodtol and @mkkodig" + Environment.NewLine;
                }
                if (par.nemaktivmkell == true)
                {
                    Query += " and m.Statusz!=3 " + Environment.NewLine;
                }
                if (par.mkell && par.mtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Munkaszam,m.TermekNevSpec,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) mkosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) mkoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,15 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,f.Munkaszam mkkod" + Environment.NewLine;
                Query += " ,m.TermekNevSpec mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,munkaszam m,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum  and f.Munkaszam=m.Munkaszam and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and  f.Tipus in ('F','X','Y') @partnerszures  @koltseghelysures @koltsegviselosures" + Environment.NewLine;
                if (par.mkell && par.mtipus == 1) Query += " and f.Munkaszam between @mkkodtol and @mkkodig" + Environment.NewLine;
                if (par.mkell == true && par.mtipus == 2)
                {
                    Query += " and f.Munkaszam in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Munkaszam from Munkaszam where Munkaszam between @mkkodtol and @mkkodig" + Environment.NewLine;
                }
                if (par.nemaktivmkell == true)
                {
                    Query += " and m.Statusz!=3 " + Environment.NewLine;
                }

                if (par.mkell && par.mtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Munkaszam,m.TermekNevSpec,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) mkosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) mkosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) mkoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) mkoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) kvoss2" + Environment.NewLine;
                Query += " ,24 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,f.Munkaszam mkkod" + Environment.NewLine;
                Query += " ,m.TermekNevSpec mknev" + Environment.NewLine;
                Query += " ,'' kvkod" + Environment.NewLine;
                Query += " ,'' kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,munkaszam m,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and f.Munkaszam=m.Munkaszam and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' @partnerszures @koltseghelysures @koltsegviselosures " + Environment.NewLine;
                if (par.mkell && par.mtipus == 1) Query += " and f.Munkaszam between @mkkodtol and @mkkodig and  @tipusszures" + Environment.NewLine;
                if (par.mkell == true && par.mtipus == 2)
                {
                    Query += " and f.Munkaszam in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Munkaszam from Munkaszam where Munkaszam between  @mkkodtol and @mkkodig" + Environment.NewLine;
                }
                if (par.nemaktivmkell == true)
                {
                    Query += " and m.Statusz!=3 " + Environment.NewLine;
                }
                if (par.mkell && par.mtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Munkaszam,m.TermekNevSpec,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) kvosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Koltseghely=f.Koltseghely  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) kvoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Koltseghely=f.Koltseghely  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) kvoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,13 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,f.Koltseghely kvkod" + Environment.NewLine;
                Query += " ,kk.Nev kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,koltseghely kk,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and f.Koltseghely=kk.Koltseghely and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' and f.Munkaszam=''" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 1) Query += " and f.Koltseghely between @kvkodtol and @kvkodig and  @tipusszures" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " and f.Koltseghely in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Koltseghely from Koltseghely where Koltseghely between @kvkodtol and @kvkodig" + Environment.NewLine;
                }
                if (par.nemaktivkvkell == true)
                {
                    Query += " and kk.Statusz!=3 " + Environment.NewLine;
                }
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Koltseghely,kk.Nev,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) kvosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) kvosszegd" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Kiegyenlites=f.Kiegyenlites  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@kezdodatum and Idoszak>=@eleje) kvoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Kiegyenlites=f.Kiegyenlites  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@kezdodatum )) kvoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,16 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,f.Koltseghely kvkod" + Environment.NewLine;
                Query += " ,kk.Nev kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,koltseghely kk,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum and f.Koltseghely=kk.Koltseghely and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' and f.Munkaszam=''" + Environment.NewLine;
                Query += " and f.Tipus in ('F','X','Y') " + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 1) Query += " and f.Koltseghely between @kvkodtol and @kvkodig" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " and f.Koltseghely in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Koltseghely from Koltseghely where Koltseghely between @kvkodtol and @kvkodig" + Environment.NewLine;
                }
                if (par.nemaktivkvkell == true)
                {
                    Query += " and kk.Statusz!=3 " + Environment.NewLine;
                }

                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }


                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Koltseghely,kk.Nev,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) kvosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Koltseghely=f.Koltseghely  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) kvoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Koltseghely=f.Koltseghely  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) kvoss2" + Environment.NewLine;
                Query += " ,26 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,f.Koltseghely kvkod" + Environment.NewLine;
                Query += " ,kk.Nev kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,koltseghely kk,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and f.Koltseghely=kk.Koltseghely and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' and f.Munkaszam='' @koltsegviselosures" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 1) Query += " and f.Koltseghely between @kvkodtol and @kvkodig and  @tipusszures" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " and f.Koltseghely in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Koltseghely from Koltseghely where Koltseghely  between @kvkodtol and @kvkodig " + Environment.NewLine;
                }
                if (par.nemaktivkvkell == true)
                {
                    Query += " and kk.Statusz!=3 " + Environment.NewLine;
                }

                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Koltseghely,kk.Nev,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union" + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) kvosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) oss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Koltseghely=f.Koltseghely  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) khoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Koltseghely=f.Koltseghely  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Koltseghely=f.Koltseghely  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) kvoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Koltseghely=f.Koltseghely  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) kvoss2" + Environment.NewLine;
                Query += " ,17 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,f.Koltseghely kvkod" + Environment.NewLine;
                Query += " ,kk.Nev kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,koltseghely kk,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @eleje and @kezdodatum and f.Koltseghely=kk.Koltseghely and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' and f.Munkaszam=''" + Environment.NewLine;
                Query += " and f.Tipus in ('F','X','Y') @tipusszures" + Environment.NewLine;

                if (par.kvkell == true && par.kvtipus == 1) Query += " and f.Koltseghely between @kvkodtol and @kvkodig " + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " and f.Koltseghely in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Koltseghely from Koltseghely where Koltseghely  between @kvkodtol and @kvkodig " + Environment.NewLine;
                }
                if (par.nemaktivkvkell == true)
                {
                    Query += " and kk.Statusz!=3 " + Environment.NewLine;
                }


                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }

                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Koltseghely,kk.Nev,f.Kiegyenlites,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " " + Environment.NewLine;
                Query += " union " + Environment.NewLine;
                Query += " select f.Tipus tipus, ff.FokonyvKod fokonyvkod, ff.FokonyvMegnevezes fokonyvmegnevezes ,sum(f.OsszegCredit) ossszegc, sum(f.OsszegDebit) ossszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegc" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkosszegd" + Environment.NewLine;
                Query += " ,sum(f.OsszegCredit) kvosszegc" + Environment.NewLine;
                Query += " ,sum(f.OsszegDebit) kvosszegd" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) khoss2" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss1" + Environment.NewLine;
                Query += " ,convert(decimal(18,2),0) mkoss2" + Environment.NewLine;
                Query += " ,(select sum(OsszegCredit) from Folyoszamla where Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and Fokonyvkod=ff.FokonyvKod and Koltseghely=f.Koltseghely  and IdoszakEv=f.IdoszakEv and IdoszakHo=f.IdoszakHo and Idoszak<=@indulo and Idoszak>=@eleje) kvoss1" + Environment.NewLine;
                Query += " ,sum((select sum(fn.OsszegDebit) from Folyoszamla fn where fn.Tipus='" + Tipusok.Tipusertek(Tipusok.Nyitany) + "' and fn.Fokonyvkod=ff.FokonyvKod and fn.Koltseghely=f.Koltseghely  and fn.IdoszakEv=f.IdoszakEv and fn.IdoszakHo=f.IdoszakHo and fn.Idoszak>=@eleje and fn.Idoszak<=@indulo )) kvoss2" + Environment.NewLine;
                Query += " ,27 operator" + Environment.NewLine;
                Query += " ,'' khpartnerkod" + Environment.NewLine;
                Query += " ,'' khpartnernev" + Environment.NewLine;
                Query += " ,'' mkkod" + Environment.NewLine;
                Query += " ,'' mknev" + Environment.NewLine;
                Query += " ,f.Koltseghely kvkod" + Environment.NewLine;
                Query += " ,kk.Nev kvnev" + Environment.NewLine;
                if (par.netto) Query += " from Folyoszamla f" + Environment.NewLine;
                if (!par.netto) Query += " from CynFolyoszamla f" + Environment.NewLine;
                Query += " ,koltseghely kk,(select * from fokonyv f where 1=1 @fokonyvszures) ff" + Environment.NewLine;
                Query += " where f.Idoszak between @kezdodatum and @indulo and f.Koltseghely=kk.Koltseghely and ff.FokonyvKod=f.Fokonyvkod" + Environment.NewLine;
                Query += " and f.Partnerkod ='' and f.Munkaszam='' @tipusszures" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 1) Query += " and f.Koltseghely between @kvkodtol and @kvkodig" + Environment.NewLine;
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " and f.Koltseghely in" + Environment.NewLine;
                    Query += " (" + Environment.NewLine;
                    Query += " select Koltseghely from Koltseghely where Koltseghely  between @kvkodtol and @kvkodig " + Environment.NewLine;
                }
                if (par.nemaktivkvkell == true)
                {
                    Query += " and kk.Statusz!=3 " + Environment.NewLine;
                }
                if (par.kvkell == true && par.kvtipus == 2)
                {
                    Query += " )" + Environment.NewLine;
                }
                Query += " group by ff.fokonyvkod,ff.FokonyvMegnevezes,f.Tipus,f.Koltseghely,kk.Nev,f.IdoszakEv,f.IdoszakHo" + Environment.NewLine;
                Query += " order by 1,2,4 desc,6 desc,22,21" + Environment.NewLine;

            }

            DateTime wkv = new DateTime(par.datumtol.AddYears(-1).Year, 1, 1);

            System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> sqlvissza = wkdc1.Database.SqlQuery<fokonyvitorzsertek>(Query,

                new System.Data.SqlClient.SqlParameter("@eleje", wkv),
                new System.Data.SqlClient.SqlParameter("@kezdodatum", par.datumtol),
                new System.Data.SqlClient.SqlParameter("@indulo", par.datumig),
                new System.Data.SqlClient.SqlParameter("@munkszamtol", par.munkszamtol),
                new System.Data.SqlClient.SqlParameter("@munkszamig", par.munkszamig),
                new System.Data.SqlClient.SqlParameter("@koltseghelytol", par.koltseghelytol),
                new System.Data.SqlClient.SqlParameter("@koltseghelyig", par.koltseghelyig),
                new System.Data.SqlClient.SqlParameter("@koltsegviselotol", par.koltsegviselotol),
                new System.Data.SqlClient.SqlParameter("@koltsegviseloig", par.koltsegviseloig),
                new System.Data.SqlClient.SqlParameter("@listakod", par.listakod),
                  new System.Data.SqlClient.SqlParameter("@felhasznaloid", prgvar.Aktuseradat.kruserid));


            return sqlvissza.ToList();

        }

        

    }
}
