/*
 * Reads period turnover per account with one raw SQL query and offers a lookup that never returns
 * null. The debit and credit sides of each booking are unioned into one list and optionally
 * filtered by finalised state. They are then grouped per account and joined to the chart of
 * accounts for the name and balance direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<fokonyvitorzsertek> GettAllFokonyvitorzsertek(kontirdataEntities wkdcx, Listaparams par)
		{
			// A null context falls back to the provider's own wkdc.
			kontirdataEntities wkdx = wkdcx ?? wkdc;
			// a számlák forgalma a @datumtol-@datumig tartományban (kontirsav: s25 tartozik, s27 követel számla, s60 összeg, s05 dátum);
			// teteltipus (a cbtetelek indexe): 0 összes, 1 könyvelt (vegleges), 2 nem könyvelt tételek
			string s = "with t as (select k.s25 as fksz, isnull(k.s60, 0) as tart, cast(0 as decimal(19, 6)) as kov, k.vegleges from dbo.kontirsav k\r\n"
				+ "where k.idoszak_azonosito = @idoszak_azonosito and k.s05 between @datumtol and @datumig and k.s25 <> N''\r\n"
				+ "union all select k.s27, cast(0 as decimal(19, 6)), isnull(k.s60, 0), k.vegleges from dbo.kontirsav k\r\n"
				+ "where k.idoszak_azonosito = @idoszak_azonosito and k.s05 between @datumtol and @datumig and k.s27 <> N'')\r\n"
				+ "select t.fksz, sum(t.tart) as tart, sum(t.kov) as kov, case when sz.egyenleg = 1 then sum(t.tart) - sum(t.kov) else sum(t.kov) - sum(t.tart) end as egy,\r\n"
				+ "isnull(sz.egyenleg, cast(0 as smallint)) as egyenleg, 0 as ev, 0 as honap, cast(1 as bit) as van, sz.f00, sz.f02\r\n"
				+ "from t left outer join dbo.szamlatukor sz on sz.idoszak_azonosito = @idoszak_azonosito and sz.f01 = t.fksz\r\n"
				+ (par.teteltipus == 1 ? "where isnull(t.vegleges, 0) <> 0\r\n" : par.teteltipus == 2 ? "where isnull(t.vegleges, 0) = 0\r\n" : string.Empty)
				+ "group by t.fksz, sz.egyenleg, sz.f00, sz.f02 order by t.fksz";

			// egy is debit minus credit when the account's egyenleg is 1, and credit minus debit
			// otherwise. This includes accounts missing from szamlatukor, whose egyenleg is
			// reported as 0. Example: debit 500 and credit 200 give 300 with egyenleg 1, and -300
			// in every other case.
			System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> wkb = wkdx.Database.SqlQuery<fokonyvitorzsertek>(s, new object[]
			{
				new SqlParameter("idoszak_azonosito", par.idoszak_azonosito),
				new SqlParameter("datumtol", par.datumtol),
				new SqlParameter("datumig", par.datumig)
			});
			return wkb.ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public fokonyvitorzsertek GetEgyFokonyvitorzsertek(List<fokonyvitorzsertek> fertekek, string f01)
		{
			// A missing account yields a fresh zero-turnover entry that is not added to fertekek,
			// so repeated misses return separate objects.
			fokonyvitorzsertek wkb = fertekek.Find(ha => ha.fksz == f01);
			fokonyvitorzsertek wka;
			if (wkb != null)
			{
				wka = wkb;
			}
			else
			{
				wka = new fokonyvitorzsertek()
				{
					fksz = f01,
					kov = decimal.Zero,
					tart = decimal.Zero
				};
			}
			return wka;
		}
	}
}
