using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.Entity.Core.Objects;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace kontirdotnet
{
    using DM = System.Windows.DependencyObject;
    using rekord = System.Object;
    using leker = System.Collections.Generic.List<System.Collections.Hashtable>;
    using kszk = System.Collections.Generic.KeyValuePair<string, string>;

    public partial class kontirdataprovider
    {

        // függvények kezdője ***********************************************************************

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Nyitas(SzamNyitAdat nyadat, idoszakwidthparams iadat, idoszakwidthparams eiadat,
         bool cbap, bool cbab, List<helyettesitofokonyviszam> hfszamok)
        {
            kontirdataEntities _wkdc = new kontirdataEntities(ConnString);
            System.Data.Entity.DbContextTransaction dbContextTransaction = null;
            bool ok = true;
            decimal brutto = 0M;
            try
            {
                _wkdc.Database.Connection.Open();
                dbContextTransaction = _wkdc.Database.BeginTransaction();
                bool eisz = strproc.FindIntegerParam(eiadat.hpparam, "eisz", 0) == 0;
                bool isz = strproc.FindIntegerParam(iadat.hpparam, "eisz", 0) == 0;
                bizonylat nybiz = new bizonylat
                {
                    partnerid = 0,
                    bizonylat_szama = "Nyitó" + iadat.idoszak_kezdete.ToShortDateString(),
                    kruserid = prgvar.Aktuseradat.kruserid,
                    bizonylat_datuma = iadat.idoszak_kezdete,
                    devrovnev = "HUF",
                    rogzdat = DateTime.Now
                };
                ok &= Vanilyenbizonylat(_wkdc, 0, nybiz.bizonylat_szama, nybiz);
                if (ok)
                {
                    kontirsav ks = new kontirsav();
                    ks.idoszak_azonosito = nyadat.idoszak_azonosito;
                    ks.s35 = nybiz.bizonylat_szama;
                    ks.s05 = nybiz.bizonylat_datuma;
                    ks.s50 = nyadat.megn;
                    ks.valos = 1;
                    ks.konyvtip = 5;
                    ks.fiokkod = 1;
                    ks.hivjell = "INZ";
                    ks.bizonylatid = nybiz.bizonylatid;
                    ks.kruserid = prgvar.Aktuseradat.kruserid;
                    ks.afabais = "n";
                    ks.s20 = "";
                    string szamla = "";
                    string fszamlahiba = "";
                    bool cbaok = false;
                    foreach (kontirsav lsav in _wkdc.kontirsav.Where(x => x.idoszak_azonosito == eiadat.idoszak_azonosito && x.hivjell == "INT" && (x.s25 == nyadat.zmsz || x.s27 == nyadat.zmsz)))
                    {
                        if (lsav.s25 == nyadat.zmsz)
                        {
                            szamla = lsav.s27;
                            helyettesitofokonyviszam cs = hfszamok.FirstOrDefault(c => c.eredeti == szamla);
                            if (cs != null) szamla = cs.uj;
                            if (!FokonyviszamExistesnemosszesito(_wkdc, iadat.idoszak_azonosito, szamla))
                            {
                                fszamlahiba += szamla + "\r\r";
                                ok = false;
                            }
                            ks.s25 = szamla;
                            ks.s27 = nyadat.nymsz;
                            ks.s60 = lsav.s60;
                        }
                        if (lsav.s27 == nyadat.zmsz)
                        {
                            szamla = lsav.s25;
                            helyettesitofokonyviszam cs = hfszamok.FirstOrDefault(c => c.eredeti == szamla);
                            if (cs != null) szamla = cs.uj;
                            if (!FokonyviszamExistesnemosszesito(_wkdc, iadat.idoszak_azonosito, szamla))
                            {
                                fszamlahiba += szamla + "\r\r";
                                ok = false;
                            }
                            ks.s25 = nyadat.nymsz;
                            ks.s27 = szamla;
                            ks.s60 = lsav.s60;
                        }
                        if (strproc.Penztarvagybank_e(szamla, "", iadat.idoszak_azonosito, ""))
                        {
                            cbaok = false;
                            if (strproc.Penztarvagybank_e(szamla, "devizapenztar", iadat.idoszak_azonosito, ""))
                            {
                                if (eisz && isz && !cbap)
                                    cbaok = true;
                            }
                            if (strproc.Penztarvagybank_e(szamla, "devizabank", iadat.idoszak_azonosito, ""))
                            {
                                if (eisz && isz && !cbab)
                                    cbaok = true;
                            }
                            ok &= NyitFifo(_wkdc, ks, cbaok, szamla, ks.s60.GetValueOrDefault(), iadat, eiadat);
                        }
                        else
                        {
                            ok &= KontirsavUjmodi(_wkdc, ks, 0);
                        }
                    }

                    foreach (bizonylat b in _wkdc.bizonylat.Where(c => c.bizonylatid == nybiz.bizonylatid))
                    {
                        b.bizonylat_brutto = brutto;
                    }

                    if (ok)
                    {
                        _wkdc.SaveChanges();
                        dbContextTransaction.Commit();
                    }
                    else
                    {
                        dbContextTransaction.Rollback();
                    }
                    if (!string.IsNullOrWhiteSpace(fszamlahiba))
                    {
                        MessageBox.Show("A(z) " + fszamlahiba + " főkönyvi számok nem léteznek az előleíró-beolvasás szerinti években.");
                    }
                }
                else
                {
                    throw new System.ArgumentException();
                }
                return ok;
            }
            catch
            {
                if (dbContextTransaction != null) dbContextTransaction.Rollback();
                return false;
            }
            finally
            {
                if (_wkdc.Database.Connection.State == ConnectionState.Open)
                    _wkdc.Database.Connection.Close();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<SzamlasszamKijelol> GetDevizaBankPenztarSzamlaszamok(int iid)
        {
            List<SzamlasszamKijelol> vis = new List<SzamlasszamKijelol>();
            var ssp = DevizaPenztarBankszamlaszamok(iid, true);
            foreach (szamlatukor sp in ssp)
            {
                SzamlasszamKijelol skij = new SzamlasszamKijelol();
                skij.f01 = sp.f01;
                skij.nev = sp.f02;
                skij.van = true;
                vis.Add(skij);
            }

            var ssb = DevizaPenztarBankszamlaszamok(iid, false);
            foreach (szamlatukor sb in ssb)
            {
                SzamlasszamKijelol skij = new SzamlasszamKijelol();
                skij.f01 = sb.f01;
                skij.nev = sb.f02;
                skij.van = true;
                vis.Add(skij);
            }
            return vis;
        }
        #region privát que adatok

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FifoAdat> AdatokFifoadatListaba(kontirdataEntities _wkdc, int iid, string szamla, DateTime zdatum)
        {
            string lekerdez = "";
            lekerdez += " select top (1) kontirsav2.idoszak_azonosito as idoszak_azonosito, kontirsav2.s25 as szamla, kontirsav2.s35 as bizono, bizonylat.bizonylat_brutto as fbrutto, kontirsav2.s05 as konyvdatum, 0 as kell, kontirsav2.s20 as jelleg, ";
            lekerdez += @" left(kontirsav1.s20,2) = 'dc' or left(kontirsav1.s20,2) = 'DC' as devcsat, bizonylat.devrovnev as deviza, 0 as kiegy, kontirsav2.s27 as szamlaellenszamla, ";
            lekerdez += @" kontirsav2.s50 as megnevezes, kontirsav2.s60 as s60, 0 as devertek, 0 as deverteks, sof.s80 as sof80 ";
            lekerdez += @" from kontirsav kontirsav1";
            lekerdez += @" inner join  kontirsav kontirsav2 on  kontirsav1.bizonylatid = kontirsav2.bizonylatid and (SIGN(kontirsav1.s60) <> SIGN(kontirsav2.s60) or left(kontirsav1.s20,2) = 'bc' or left(kontirsav1.s20,2) = 'BC')";
            lekerdez += @" left outer join bizonylat on kontirsav2.bizonylatid = bizonylat.bizonylatid";
            lekerdez += @" left outer join soflag sof on sof.azon = kontirsav2.kontirsavid and sof.konyvtip = @p2";
            lekerdez += @" where kontirsav1.sorsz_fej = kontirsav2.sorsz_fej and kontirsav1.s25 = @p0 and cast(kontirsav1.s05 as date) <= @p1";
            lekerdez += @" UNION ALL ";
            lekerdez += @" select top (1) kontirsav2.idoszak_azonosito as idoszak_azonosito, kontirsav2.s27 as szamla, kontirsav2.s35 as bizono, bizonylat.bizonylat_brutto as fbrutto, kontirsav2.s05 as konyvdatum, 0 as kell, kontirsav2.s20 as jelleg, ";
            lekerdez += @" left(kontirsav1.s20,2) = 'dc' or left(kontirsav1.s20,2) = 'DC' as devcsat, bizonylat.devrovnev as deviza, 0 as kiegy, kontirsav2.s25 as szamlaellenszamla, ";
            lekerdez += @" kontirsav2.s50 as megnevezes, kontirsav2.s60 as s60, 0 as devertek, 0 as deverteks, sof.s80 as sof80 ";
            lekerdez += @" from kontirsav kontirsav1";
            lekerdez += @" inner join  kontirsav kontirsav2 on  kontirsav1.bizonylatid = kontirsav2.bizonylatid and (SIGN(kontirsav1.s60) <> SIGN(kontirsav2.s60) or left(kontirsav1.s20,2) = 'bc' or left(kontirsav1.s20,2) = 'BC')";
            lekerdez += @" left outer join bizonylat on kontirsav2.bizonylatid = bizonylat.bizonylatid";
            lekerdez += @" left outer join soflag sof on sof.azon = kontirsav2.kontirsavid and sof.konyvtip = @p2 ";
            lekerdez += @" where kontirsav1.sorsz_fej = kontirsav2.sorsz_fej and kontirsav1.s27 = @p0 and cast(kontirsav1.s05 as date) <= @p1";
            lekerdez += @" UNION ALL";
            lekerdez += @" select k.idoszak_azonosito as idoszak_azonosito, k.s25 as szamla, k.s35 as bizono, bizonylat.bizonylat_brutto as fbrutto,  k.s05 as konyvdatum, 1 as kell, k.s20 as jelleg,";
            lekerdez += @" left(k.s20,2) = 'dc' or left(k.s20,2) = 'DC' as devcsat, bizonylat.devrovnev as deviza, 0 as kiegy, k.s27 as szamlaellenszamla, k.s50 as megnevezes, k.s60 as s60,";
            lekerdez += @" case when left(k.s20,2) = 'dc' or left(k.s20,2) = 'DC' then devfiz.s60 - devfiz.s65 when left(k.s20,2) = 'bc' or left(k.s20,2) = 'BC' then k.s60 - k.s65 else 0 end as devertek,";
            lekerdez += @" 0 as deverteks, 0 as sof80 ";
            lekerdez += @" from kontirsav k";
            lekerdez += @" cross apply (select top(1) dev.s60, dev.s65 from kontirsav dev where dev.sorsz_fej=k.sorsz_fej and(dev.s25 = @p0 or dev.s27=@p0) and left(dev.s20, 1) = '6') as devfiz";
            lekerdez += @"  left outer join bizonylat on k.bizonylatid = bizonylat.bizonylatid";
            lekerdez += @" where k.s25 = @p0 and cast(k.s05 as date) <= @p1 and left(k.s20,1) <> '6' and left(k.s20,2) <> 'QO' and left(k.s20,2) <> 'QQ'";
            lekerdez += @" UNION ALL";
            lekerdez += @" select k.idoszak_azonosito as idoszak_azonosito, k.s27 as szamla, k.s35 as bizono, bizonylat.bizonylat_brutto as fbrutto,  k.s05 as konyvdatum, 1 as kell, k.s20 as jelleg,";
            lekerdez += @" left(k.s20,2) = 'dc' or left(k.s20,2) = 'DC' as devcsat, bizonylat.devrovnev as deviza, 0 as kiegy, k.s25 as szamlaellenszamla, k.s50 as megnevezes, k.s60 as s60,";
            lekerdez += @" case when left(k.s20,2) = 'dc' or left(k.s20,2) = 'DC' then devfiz.s60 - devfiz.s65 when left(k.s20,2) = 'bc' or left(k.s20,2) = 'BC' then k.s60 - k.s65 else 0 end as devertek,";
            lekerdez += @" 0 as deverteks, 0 as sof80 ";
            lekerdez += @" from kontirsav k";
            lekerdez += @" cross apply (select top(1) dev.s60, dev.s65 from kontirsav dev where dev.sorsz_fej=k.sorsz_fej and(dev.s25 = @p0 or dev.s27 =@p0) and left(dev.s20, 1) = '6') as devfiz";
            lekerdez += @"  left outer join bizonylat on k.bizonylatid = bizonylat.bizonylatid";
            lekerdez += @" where k.s27 = @p0 and cast(k.s05 as date) <= @p1 and left(k.s20, 1) <> '6'  and left(k.s20, 2) <> 'QO' and left(k.s20, 2) <> 'QQ'";
            lekerdez += @" order by idoszak_azonosito, konyvdatum, bizono";
            List<FifoAdat> vissza = _wkdc.Database.SqlQuery<FifoAdat>(lekerdez, szamla, zdatum, iid).ToList();
            foreach (FifoAdat sor in vissza)
            {
                sor.kiegy = 0;
                sor.kell = false;
                sor.deverteks = sor.devertek.GetValueOrDefault();
                sor.s60nullae = sor.s60.GetValueOrDefault() == 0;
                sor.s60 = 0;
                sor.s65 = 0;
                sor.s70 = 0;
                sor.s20 = sor.jelleg;
            }
            return vissza;
        }

        #endregion privát que adatok
        // függvények vége *************************************************************************
    }

}
