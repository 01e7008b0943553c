/*
 * Builds the SQL text for the breakdown list. It selects posting rows joined to their breakdown
 * entries, looks up the names of the three element kinds by fbonttip 0, 1 and 2, and adds the
 * chart entry of the debit account. Dates and period stay as the placeholders @p0 to @p2 for the
 * caller to bind. Every other filter is written into the text from the Listaparams flags. Rows
 * come back sorted by the three element ids, then by date and key.
 */
using System;
using System.Runtime.CompilerServices;
namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        // a könyvelések (kontirsav) felbontásai (felbontas_kont: munkaszám m01, költséghely kh_kod, költségviselő kv_kod a felbonttipkhp
        // 0/1/2 típusú elemei) @p0-@p1 között az időszakban (@p2): t a tartozik (s25), k a követel (s27) számla, ertek a felbontott összeg;
        // szűrők: tól-ig (az elem neve) vagy a listához kijelöltek (kiv_kv_kh), csak az aktívak (felbaktiv 1), partnerek, főkönyvi számok
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Munkaszamlista1Sql(Listaparams par)
        {
            // isnull turns a missing element id into 0, so rows without that breakdown sort
            // together under id 0 in the final order by.
            string s = "select m.fbontnev as mnev, kh.fbontnev as khnev, kv.fbontnev as kvnev, m.fbontleiras as mleiras, kh.fbontleiras as khleiras, kv.fbontleiras as kvleiras,"
                + " isnull(f.m01, 0) as m01, isnull(f.kh_kod, 0) as kh_kod, isnull(f.kv_kod, 0) as kv_kod, isnull(k.konyvtip, cast(0 as smallint)) as konyvtip, k.s05, k.s25 as t, k.s27 as k,"
                + " k.s45, k.s50, isnull(k.partnerid, 0) as partnerid, k.s35 as bsz, f.f_ertek as ertek, k.sorszam, k.afadat, sz.f00, sz.f01, sz.f02" + Environment.NewLine;
            // The element joins are left outer, so a missing element does not drop the row.
            // szamlatukor is matched on the debit account s25 only, so f00 to f02 describe the t
            // side.
            s += "from dbo.kontirsav k inner join dbo.felbontas_kont f on f.kulcs = k.kulcs left outer join dbo.felbonttipkhp m on m.fbonttip = 0 and m.felbonttipid = f.m01"
                + " left outer join dbo.felbonttipkhp kh on kh.fbonttip = 1 and kh.felbonttipid = f.kh_kod left outer join dbo.felbonttipkhp kv on kv.fbonttip = 2 and kv.felbonttipid = f.kv_kod"
                + " left outer join dbo.szamlatukor sz on sz.idoszak_azonosito = k.idoszak_azonosito and sz.f01 = k.s25" + Environment.NewLine;
            // The placeholders are bound by position by the caller: Munkaszamlista2 passes
            // datumtol, datumig and idoszak_azonosito as @p0, @p1 and @p2. Both date bounds are
            // inclusive.
            s += "where k.s05 >= @p0 and k.s05 <= @p1 and k.idoszak_azonosito = @p2" + Environment.NewLine;
            // Index i is the same across all six arrays and equals the fbonttip used in the joins
            // and in kiv_kv_kh: 0 for m, 1 for kh, 2 for kv.
            string[] elem = { "m", "kh", "kv" };
            bool[] kell = { par.mkell, par.khkell, par.kvkell };
            short[] tipus = { par.mtipus, par.khtipus, par.kvtipus };
            bool[] aktiv = { par.nemaktivmkell, par.nemaktivkhkell, par.nemaktivkvkell };
            string[] tol = { par.munkszamtol, par.koltseghelytol, par.koltsegviselotol };
            string[] ig = { par.munkszamig, par.koltseghelyig, par.koltsegviseloig };
            for (int i = 0; i < 3; i++)
            {
                if (!kell[i]) continue;
                // Requiring felbonttipid not null drops rows whose left join found no element of
                // this kind. When the element's nemaktiv flag is set, only rows with felbaktiv = 1
                // remain.
                s += " and " + elem[i] + ".felbonttipid is not null" + (aktiv[i] ? " and " + elem[i] + ".felbaktiv = 1" : string.Empty);
                // Names are compared as an inclusive text range. A null bound becomes empty, and
                // each quote is doubled so the value stays inside the N'' literal, e.g. O'K
                // becomes N'O''K'.
                if (tipus[i] == 1) s += " and " + elem[i] + ".fbontnev >= N'" + (tol[i] ?? string.Empty).Replace("'", "''") + "' and " + elem[i] + ".fbontnev <= N'" + (ig[i] ?? string.Empty).Replace("'", "''") + "'";
                // The selection table is keyed by list code, current user and element kind i, so
                // each user's picks for one list stay apart.
                if (tipus[i] == 2) s += " and " + elem[i] + ".felbonttipid in (select x.felbonttipid from dbo.kiv_kv_kh x where x.listakod = " + par.listakod.ToString() + " and x.kruserid = " + prgvar.Aktuseradat.kruserid.ToString() + " and x.fbonttip = " + i.ToString() + ")";
                s += Environment.NewLine;
            }
            // partnerek 1 keeps the partners picked for this list by this user, and 2 keeps the
            // members of partner group pcsopid. Any other value adds no partner filter.
            if (par.partnerek == 1) s += " and k.partnerid in (select kp.partnerid from dbo.kivpartner kp where kp.listakod = " + par.listakod.ToString() + " and kp.kruserid = " + prgvar.Aktuseradat.kruserid.ToString() + ")" + Environment.NewLine;
            if (par.partnerek == 2) s += " and k.partnerid in (select pc.partnerid from dbo.pcsop pc where pc.pcstipid = " + par.pcsopid.ToString() + ")" + Environment.NewLine;
            if (par.teljes)
            {
                // A row passes if either its debit or its credit account lies in the inclusive
                // range. Quotes are doubled as in the element filters.
                string ftol = (par.fokonyviszamtol ?? string.Empty).Replace("'", "''"), fig = (par.fokonyviszamig ?? string.Empty).Replace("'", "''");
                s += " and ((k.s25 >= N'" + ftol + "' and k.s25 <= N'" + fig + "') or (k.s27 >= N'" + ftol + "' and k.s27 <= N'" + fig + "'))" + Environment.NewLine;
            }
            s += "order by m01, kh_kod, kv_kod, k.s05, k.kulcs";
            return s;
        }
    }
}
