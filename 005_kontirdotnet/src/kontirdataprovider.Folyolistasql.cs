using System;
using kif = KifejezesKiertekeloLib;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// Mégvan e bizonylat
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FolyoszamlalistaVaneNincsSzamolt(Listaparams par)
        {
            bool voltsz = false;
            using (kontirdataEntities ctx = new kontirdataEntities(prgvar.EFConnectionString))
            {
                // nem véglegesített (vegleges 0) könyvelés a lista számláin (tartozik s25 vagy követel s27 oldalon) a dátumtartományban
                string s = "select top 1 1 from dbo.kontirsav k where k.s05 >= @datumtol and k.s05 <= @datumig and isnull(k.vegleges, 0) = 0"
                    + " and (" + Fokonyviszamok2like(par.fokonyviszamtol, "k.s25") + " or " + Fokonyviszamok2like(par.fokonyviszamtol, "k.s27") + ")";
                voltsz = ctx.Database.SqlQuery<int>(s,
                    new SqlParameter("datumtol", par.datumtol),
                    new SqlParameter("datumig", par.datumig)).
                        FirstOrDefault() != 0;
            }
            return voltsz;
        }

        // a folyószámla tételei (kontirsav): a partner könyvelései a lista számláin; a számla oldala (vevőnél tartozik s25, szállítónál
        // követel s27) az előírás (fajta 1, előjel +1), a másik oldal a kiegyenlítés (fajta 2, előjel -1); s40 a számla hivatkozása
        private string Folyolistaoldal(Listaparams par)
        {
            return Fokonyviszamok2like(par.fokonyviszamtol, par.vevok ? "k.s25" : "k.s27");
        }

        /// <summary>
        /// Főkönyv lista
        /// </summary>
        /// <param name="par">Listaparams</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Folyolistasqlmaster(Listaparams par)
        {
            // partnerenként és számlánként (s40) devizanemmel: egyenleg forintban és devizában, a partner adatai;
            // @DevisoID 2: csak a devizás tételek; partnerek 1: a listához kijelöltek (kivpartner), 2: a partnercsoport (pcsop)
            string s = "with f as (select k.partnerid, isnull(k.s40, N'') as s40, isnull(k.devrovnev, N'HUF') as dev, k.s05, k.s85,"
                + " case when " + Folyolistaoldal(par) + " then 1 else -1 end as elojel, isnull(k.s60, 0) as s60, isnull(k.devertek, 0) as devertek"
                + " from dbo.kontirsav k where k.partnerid > 0 and k.s05 >= @mettol and k.s05 <= @medig"
                + " and (" + Fokonyviszamok2like(par.fokonyviszamtol, "k.s25") + " or " + Fokonyviszamok2like(par.fokonyviszamtol, "k.s27") + "))" + Environment.NewLine;
            s += "select max(ltrim(rtrim(isnull(p.nev1, N'') + N' ' + isnull(p.nev2, N'')))) as nev, f.partnerid, f.s40, min(f.s05) as konyvdat, max(f.s85) as eskelt, f.dev,"
                + " sum(f.s60 * f.elojel) as egyenleghuf, sum(f.devertek * f.elojel) as egyenlegdev, max(p.adoszam) as adoszam, max(p.euadoszam) as euadoszam,"
                + " max(ltrim(rtrim(isnull(p.irsz, N'') + N' ' + isnull(p.telepules, N'') + N' ' + isnull(p.utca, N'') + N' ' + isnull(p.hazszam, N'')))) as cim,"
                + " f.dev as devrovnev, max(p.bankszam) as bankszam" + Environment.NewLine;
            s += "from f inner join dbo.partner p on p.partnerid = f.partnerid where (@DevisoID <> 2 or f.dev <> N'HUF')" + Environment.NewLine;
            if (par.partnerek == 1) s += " and f.partnerid in (select kp.partnerid from dbo.kivpartner kp where kp.listakod = @ListaKod and kp.kruserid = @KrUserid)" + Environment.NewLine;
            if (par.partnerek == 2) s += " and f.partnerid in (select pc.partnerid from dbo.pcsop pc where pc.pcstipid = @PrcspId)" + Environment.NewLine;
            s += "group by f.partnerid, f.s40, f.dev" + Environment.NewLine;
            // tételek: 1 a nyitott (nem nulla egyenlegű), 2 a rendezett számlák
            if (par.teteltipus == 1) s += "having case when @DevisoID = 2 then sum(f.devertek * f.elojel) else sum(f.s60 * f.elojel) end <> 0" + Environment.NewLine;
            if (par.teteltipus == 2) s += "having case when @DevisoID = 2 then sum(f.devertek * f.elojel) else sum(f.s60 * f.elojel) end = 0" + Environment.NewLine;
            // sorrend: 0 partner és kelte, 1 partner és számla, 2 kelte, 3 esedékesség (a 0 és 1 partnerenként összesít)
            if (par.sorrend == 0) s += "order by nev, f.partnerid, konyvdat, f.s40";
            else if (par.sorrend == 1) s += "order by nev, f.partnerid, f.s40";
            else if (par.sorrend == 2) s += "order by konyvdat, nev, f.s40";
            else s += "order by eskelt, nev, f.s40";
            return s;
        }

        /// <summary>
        /// Főkönyv lista
        /// </summary>
        /// <param name="par">Listaparams</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Folyolistasqldetail(Listaparams par)
        {
            // egy számla (@szlevkod) tételei a partnernél (@partnerid) a devizanemben (@dev): előbb az előírás, aztán a kiegyenlítések
            string s = "select isnull(k.konyvtip, cast(0 as smallint)) as konyvtip, k.s40, k.s05, k.afadat, k.s85, k.s45,"
                + " case when " + Folyolistaoldal(par) + " then 1 else 2 end as fajta, case when " + Folyolistaoldal(par) + " then 1 else -1 end as elojel,"
                + " k.s60, k.s55, k.devertek, k.sorszam, b.bizonylat_egyedi_azonosito, isnull(k.devrovnev, N'HUF') as devrovnev" + Environment.NewLine;
            s += "from dbo.kontirsav k left outer join dbo.bizonylat b on b.bizonylatid = k.bizonylatid" + Environment.NewLine;
            s += "where k.partnerid = @partnerid and isnull(k.s40, N'') = @szlevkod and isnull(k.devrovnev, N'HUF') = @dev and k.s05 >= @datumtol and k.s05 <= @datumig"
                + " and (" + Fokonyviszamok2like(par.fokonyviszamtol, "k.s25") + " or " + Fokonyviszamok2like(par.fokonyviszamtol, "k.s27") + ")" + Environment.NewLine;
            s += "order by fajta, k.s05, k.kulcs";
            return s;
        }
    }
}
