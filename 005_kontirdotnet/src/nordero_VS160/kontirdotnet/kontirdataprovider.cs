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
                string iklike = Fokonyviszamok2like(par.fokonyviszamtol, par.figyelmeztetess25 ? "9" : "25");
                string s = string.Empty;
                s += ($"with folyo as(");
                s += ($" SELECT DISTINCT targyhonap = FORMAT(targydat, 'yyyyMM')");
                s += ($" FROM bizbizonylatfej where KT >= @datumtol and KT <= @datumig");
                s += @" and left(fokonyvitetel, linelen) + '*' not like " + iklike + "";
                s += ($" and Left(ISNULL((stornos),''),1)!='S'");
                s += ($" and (f_bizosszes > 0 or bi_bizosszes > 0)");
                s += ")";
                s += ($" SELECT top 1 1 from folyo");
                voltsz = ctx.Database.SqlQuery<int>(s,
                    new SqlParameter("datumtol", par.datumtol),
                    new SqlParameter("datumig", par.datumig)).
                        FirstOrDefault() != 0;
            }
            return voltsz;
        }

        /// <summary>
        /// Főkönyv lista
        /// </summary>
        /// <param name="par">Listaparams</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Folyolistasqlmaster(Listaparams par)
        {
            string tetelikl = Fokonyviszamok2like(par.fokonyviszamtol, "9");
            string eiklike = Fokonyviszamok2like(par.fokonyviszamtol, "25");
            string s = string.Empty;

            s += "with folyo as (";
            s += $"SELECT distinct targyhonap = FORMAT(targydat,'yyyyMM'), kelt = KT";
            s += ", ikonyv";
            s += $", fokonyviszam";
            s += $", netto = isnull(Round(f_tetelosszes, 0), 0)";
            s += $", afa = isnull(Round(f_afaossz, 0), 0)";
            s += $", brutto  = isnull(Round(f_bizosszes, 0), 0)";
            s += $", nettoeur = isnull(Round(bi_tetelosszes, 0), 0)";
            s += $", afaeur = isnull(Round(bi_afaossz, 0), 0)";
            s += $", bruttoeur = isnull(Round(bi_bizosszes, 0), 0)";
            s += $", devnem";
            s += ", case when left(fokonyvitetel, linelen) + '*' like " + tetelikl + " then 'ELSŐ' else 'ALATTI' end as n_ikonyv";
            s += ", case when left(fokonyvitetel, linelen) + '*' like " + eiklike + " then 2 else 1 end as sorrend";
            s += $", nagyker";
            s += $", sorszam6";
            s += ", partnerdb = partnerdb.ID"; // itt azért kell, hogy új nav azonosítóval dolgozó ügyfélnél is tudjunk ÁFA források szerint számolni minnden felületen
            s += $", vtszam_   =  vtszam ";
            s += ", case when left(fokonyvitetel, linelen) + '*' like " + tetelikl + " then cast('fej' as varchar(10)) else cast('tetel' as varchar(10)) end as fej";
            s += ", case when left(fokonyvitetel, linelen) + '*' like " + eiklike + " then 1 else 0 end as szallitoecsak";
            s += ", tetel = cast('tetel' as varchar(10))";
            s += $", netto2 = isnull(Round(f_tetelosszes, 0), 0)";
            s += $", brutto2 = isnull(Round(f_bizosszes, 0), 0)";
            s += $" FROM bizbizonylatfej ";
            s += $" LEFT JOIN partnerdb on partnerdb.azon = bizbizonylatfej.azon OR partnerdb.regiazon = bizbizonylatfej.azon";
            s += $" where KT >= @datumtol and KT <= @datumig";
            s += $" and Left(ISNULL((stornos),''),1) != 'S'";
            s += $" and (f_bizosszes > 0 or bi_bizosszes > 0)";
            s += " and (left(fokonyvitetel, linelen) + '*' like " + tetelikl + "";
            s += " or left(fokonyvitetel, linelen) + '*' like " + eiklike + ")";
            s += ") select *";
            if (par.devvevoszallitoe == 2) s += " ,devvevoszallito = 3";
            s += " from folyo";
            s += " left join partnerdb on partnerdb.ID = folyo.partnerdb";
            if (par.partnerek == (int)rkieropar.eltiltottak)
            {
                s += " where partnerdb.adoalanytipus = 9";
            }

            if (par.partnerek == (int)rkieropar.csterb3k)
            {
                s += " where partnerdb.adoalanytipus in (5)";
            }

            if (par.partnerek == (int)rkieropar.ettermek)
            {
                s += " where partnerdb.adoalanytipus = 4";
            }
            s += " order by partnerdb.ID, n_ikonyv desc";

            if (par.devvevoszallitoe == 2)
            {
                if (par.teteltipus == 1) s += " ,sorrend, devvevoszallitoe, partnerdb "; // akkor értékesítéssel kezdjük meg a fej tételek nyomtatását,
                if (par.teteltipus == 2) s += " ,sorrend, devvevoszallitoe, partnerdb "; // akkor értékesítéssel kezdjük meg a fej tételek nyomtatását,
            }
            if (par.devvevoszallitoe == 1)
            {
                if (par.teteltipus == 1) s += " ,sorrend, partnerdb, ikonyv desc ";
                if (par.teteltipus == 2) s += " ,sorrend, partnerdb, ikonyv desc ";
            }

            switch (par.sorrend)
            {
                case (int)rksorrend.elsoalatti:
                    s += ", sorszam ";
                    break;
                case (int)rksorrend.elsoalatti__p__devnem:
                    s += ", sorszam, devnem ";
                    break;
                case (int)rksorrend.alatticsoport:
                    s += ", ikonyv desc ";
                    break;
                case (int)rksorrend.alatticsoport__p__devnem:
                    s += ", ikonyv desc, devnem ";
                    break;
                case (int)rksorrend.alatticsoport6:
                    s += ", sorszam6 ";
                    break;
            }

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
            string tetelikl = Fokonyviszamok2like(par.fokonyviszamtol, "9");
            string eiklike = Fokonyviszamok2like(par.fokonyviszamtol, "25");
            string s = string.Empty;

            if (par.osszevonas)
            {
                s += ($"with fej as (SELECT fokonyviszam");
                s += ($", sorszam");
                s += " from folyomaster)";
            }
            s = s + " -- tet" + Environment.NewLine;
            s += " ";
            if (par.osszevonas) s += ", tet as ("; else s += ";WITH tet as (";
            s += " ";
            s += $"     SELECT targyhonap = FORMAT(targydat,'yyyyMM')";
            s += $"     , kelt = KT";
            s += $"     , ikonyv ";
            s += $"     , fokonyviszam";
            s += $"     , devnem";
            s += " ";
            s += "     , case when left(fokonyvitetel, linelen) + '*' like " + tetelikl + " then 'ELSŐ' else 'ALATTI' end as n_ikonyv";
            s += "     , case when left(fokonyvitetel, linelen) + '*' like " + eiklike + " then 2 else 1 end as sorrend";
            s += $"     , netto = isnull(Round(f_tetelosszes,0),0)";
            s += $"     , afa = isnull(Round(f_afaossz,0),0)";
            s += $"     , brutto = isnull(Round(f_bizosszes,0),0)";
            s += $"     , nettoeur = isnull(Round(bi_tetelosszes, 0), 0.0) ";
            s += $"     , afaeur = isnull(Round(bi_afaossz,0),0)";
            s += $"     , bruttoeur = isnull(Round(bi_bizosszes, 0), 0) ";
            s += $"     , sorszam6";
            s += $"         FROM bizbizonylatfej ";
            s += $"         where KT >= @datumtol and KT <= @datumig";
            s += " and (left(fokonyvitetel, linelen) + '*' like " + tetelikl + " ";
            s += " or left(fokonyvitetel, linelen) + '*' like " + eiklike + ") ";
            s += $"         and Left(ISNULL((stornos),''),1)!='S'";
            s += $"         and (f_bizosszes > 0 or bi_bizosszes > 0)";
            s += " ) select * ";
            if (par.devvevoszallitoe == 2) s += " ,devvevoszallito = 3";
            s = s + " from tet" + Environment.NewLine;
            if (par.osszevonas)
            {
                s += $" union all";
                s += $" select top 0 * from tet";
            }
            s += " order by 1";

            return s;
        }
    }
}
