using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Threading;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// navfolyolistasql
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string Navfolyolistasql(string adonemfksz, string bankesegyeb, bool havi, bool megfizetes)
        {
            string havijelolo = havi ? " case when statusz not in ( 'FELDOLGOZOTT' , 'BESZAMOLT', 'KONYVELVE' ) and batchId is not null then '*' else '' end " : string.Empty;
            string havitabla = havi ? " left outer join kontir.HAVIFOLYO folyois2 on folyois.krid = folyois2.krid left outer join kontir.HAVIBARKOD barkodis2 on barkodis.krid = barkodis2.krid " : string.Empty;
            string kiadasfkosszesfeltetel = Fokonyviszamok2like(adonemfksz, "'kiado'");
            string bevetelfkosszesfeltetel = Fokonyviszamok2like(adonemfksz, "'bevetel'");
            string kormanyzatimuveletfelotelteltipusa = Fokonyviszamok2like(adonemfksz, "'kormanyzatimuveletbelso'");
            string kiadasiszamlaveve = Fokonyviszamok2notlike(adonemfksz, "'belso'");
            string bevetelesiszamlaadta = Fokonyviszamok2notlike(adonemfksz, "'belso'");
            string banki = megfizetes ? Fokonyviszamok2like(bankesegyeb, "'belso'") : Fokonyviszamok2notlike(bankesegyeb, "'belso'");


            string sql = string.Empty;
            sql += " select krid  " + Environment.NewLine;
            sql += " ,(case when barkodis.iv is not null then barkodis.iv else bizonylatikonyv end) ev  " + Environment.NewLine;
            sql += " ,(case when barkodis.sorszam is not null then convert(varchar(20),barkodis.sorszam) + {0} else sorszam end) sorszameredeti  " + Environment.NewLine;
            sql += " ,(case when barkodis.cg is not null then barkodis.cg else partnerinformacio end) partnerinformacio  " + Environment.NewLine;
            sql += " , folyomegnevezes leiras  " + Environment.NewLine;
            sql += " , (isnull(sum(konyvelessor.tetelosszeg),0) ) osszeg  " + Environment.NewLine;
            sql += " , folyotipus ft  " + Environment.NewLine;
            sql += " , folyotipus ft1  " + Environment.NewLine;
            sql += " , folyotipus ft2  " + Environment.NewLine;
            sql += " , folyokonyvtipus fkt  " + Environment.NewLine;
            sql += " , folyokonyvtipus fkt1  " + Environment.NewLine;
            sql += " , folyokonyvtipus fkt2  " + Environment.NewLine;
            sql += " , feletesfkszam  " + Environment.NewLine;
            sql += " , (case when {4} then {4} else partnerfktipus   end) ptip  " + Environment.NewLine;
            sql += " , statusz  " + Environment.NewLine;
            sql += " , batchId " + Environment.NewLine;
            sql += " , preferencialis2 " + Environment.NewLine;
            sql += " , bizonylatfajta " + Environment.NewLine;
            sql += " , folyois.fak " + Environment.NewLine;
            sql += " , folyois.likeklista " + Environment.NewLine;
            sql += " , folyois.notLike1 " + Environment.NewLine;
            sql += " , folyois.notLike2 " + Environment.NewLine;
            sql += " , folyois.notLikeklista " + Environment.NewLine;
            sql += " , case when  ( nettoossz + atirossz )  <> 0 or netto <>  0 then 1 else 0 end netto" + Environment.NewLine;
            sql += " , folyois.seged " + Environment.NewLine;
            sql += " , folyois.seged2 " + Environment.NewLine;
            sql += " , isnull(forrasKod.fokonyv, isnull(folyoAForras.aforrasKod ,folyoQForras.qforrasKod)) QForrasString " + Environment.NewLine;
            sql += " from  " + Environment.NewLine;
            sql += " (select folyo.krid  " + Environment.NewLine;
            sql += " , folyo.iktatottbizonylatikonyv bizonylatikonyv " + Environment.NewLine;
            sql += " , folyo.iktatottbizonylatsorszam sorszam  " + Environment.NewLine;
            sql += " , folyo.bizonylatfajta  " + Environment.NewLine;
            sql += " , folyo.bizonylatfajta+ folyo.preferencialis2 bizonylatfajta2  " + Environment.NewLine;
            sql += " , statusz " + Environment.NewLine;
            sql += " , batchId " + Environment.NewLine;
            sql += " , folyo.preferencialis2 preferencialis2 " + Environment.NewLine;
            sql += " , folyo.bizonylatkelte " + Environment.NewLine;
            sql += " , folyomegnevezes   " + Environment.NewLine;
            sql += " , case when isnull(folyo.valutanem,'HUF')='HUF' then (case when len (isnull(folyo.leiras2,''))>0 then folyo.leiras2 else folyo.leiras end) " + Environment.NewLine;
            sql += "  else (case when len(isnull(folyo.penznem2,''))=3 then 'Árfolyam: '+( CONVERT(VARCHAR(50),(convert(int,case when isnull(folyo.penznem2arf ,0)=0 then folyo.penznem2arf2 else folyo.penznem2arf end )))) +' '+folyo.penznem2 else ' ' end) " + Environment.NewLine;
            sql += " end  folyoleiras " + Environment.NewLine;
            sql += " , case when isnull(folyo.valutanem,'HUF')='HUF' then (case when len (isnull(folyo.leiras2,''))>0 then folyo.leiras2 else folyo.leiras end) " + Environment.NewLine;
            sql += "  else (case when len(isnull(folyo.penznem,''))=3 then 'Árfolyam: '+( CONVERT(VARCHAR(50),(convert(int,case when isnull(folyo.penznemarf ,0)=0 then folyo.penznem2arf2 else folyo.penznemarf end )))) +' '+folyo.penznem else ' ' end) " + Environment.NewLine;
            sql += " end  folyoleiras2 " + Environment.NewLine;
            sql += " , folyotipus " + Environment.NewLine;
            sql += " , folyokonyvtipus " + Environment.NewLine;
            sql += " , feletesfkszam " + Environment.NewLine;
            sql += " , (case when kormanyzatimuvelet.fokonyv is not null then kormanyzatimuvelet.fokonyv else partnerfktipus end) partnerfktipus  " + Environment.NewLine;
            sql += " , isnull(folyo.partnerinfo, partner.nev + ' ' + case when len(isnull(partner.cim,'')) = 0 then ' ' else partner.cim end + ' ' + case when len(isnull(partner.torzsszam,'')) = 0 then ' ' else 'Tsz:' + partner.torzsszam end  + ' ' + case when len(isnull(partner.adoszam,'')) = 0 then ' ' else 'A:' + partner.adoszam end + ' ' + case when len(isnull(partner.kozossegiAdoszam,'')) = 0 then ' ' else 'K:' + partner.kozossegiAdoszam end) partnerinformacio " + Environment.NewLine;

            sql += " from kontir.folyobizonylatfej folyo left outer join kontir.folyopartner partner on folyo.partnerszotarid = partner.torzsszam " + Environment.NewLine;
            sql += " left outer join kontir.folyokormanyzatimuveletesemeny kormanyzatimuvelet on folyo.krid = kormanyzatimuvelet.folyobizonylatfejkrid " + Environment.NewLine;


            sql += " where (folyotipus like 'folyo%' or folyotipus='intezfolyo') " + Environment.NewLine;
            sql += " and ( statusz in ( 'FELDOLGOZOTT' , 'BESZAMOLT', 'KONYVELVE' ) or batchId is not null) " + Environment.NewLine;

            sql += " ) folyobizonylat " + Environment.NewLine;

            sql += " left join kontir.FOLYOTORZSSZTR folyois on  folyois.bizonylatfajta2 = folyobizonylat.bizonylatfajta2 " + Environment.NewLine;
            sql += " left inner join kontir.konyvelessor on konyvelessor.folyobizonylatfejkrid = bizonylatkrid " + Environment.NewLine;
            sql += " left inner join kontir.konyvelesfej on konyvelessor.konyveleskrid = konyvelesfej.krid " + Environment.NewLine;
            sql += "{1}" + Environment.NewLine;
            sql += " left outer join kontir.folyoaforras folyoAForras on folyobizonylat.krid = folyoAForras.folyobizonylatfejkrid   and folyoAForras.batchkrid = konyvelessor.aForraskrid " + Environment.NewLine;
            sql += " left outer join kontir.folyoqforras folyoQForras on folyobizonylat.krid = folyoQForras.folyobizonylatfejkrid   and folyoQForras.batchkrid = konyvelessor.qForraskrid " + Environment.NewLine;
            sql += " left outer join kontir.forrasKod forrasKod on (forrasKod.kod = folyoQForras.qforrasKod  or forrasKod.kod = folyoAForras.aforrasKod)   and forrasKod.allapot = 'A' " + Environment.NewLine;
            sql += @" group by krid
, iv  
, barkodis.iv
 , bizonylatikonyv
 , sorszam 
 , barkodis.sorszam
 , barkodis.cg
 , partnerinformacio
 , folyomegnevezes  
 , folyotipus 
 , folyotipus1  
 , folyotipus2 
 , folyokonyvtipus 
 , folyokonyvtipus1 
 , folyokonyvtipus2
 , feletesfkszam
 , partnerfktipus
 , kormanyzatimuveletfelotelteltipusa
 , statusz
 , batchId
 , preferencialis2 
 , bizonylatfajta 
 , folyois.fak 
 , folyois.likeklista 
 , folyois.notLike1 
 , folyois.notLike2 
 , folyois.notLikeklista 
 , folyois.seged 
 , folyois.seged2 
 , isnull(forrasKod.fokonyv, isnull(folyoAForras.aforrasKod ,folyoQForras.qforrasKod))";

            sql += @"
order by bizonylatikonyv, sorszam ";

            return string.Format(sql,
                havijelolo
                , havitabla
                , kiadasfkosszesfeltetel
                , bevetelfkosszesfeltetel
                , kormanyzatimuveletfelotelteltipusa
                , kiadasiszamlaveve
                , bevetelesiszamlaadta
                , banki
                                );
        }
    }
}
