/*
 * Returns one accounting period's ledger turnover per account, year and month as a single raw SQL
 * query mapped to fokonyvitorzsertek rows, with each account's name fields and balance side taken
 * from that period's chart of accounts.
 */
using System.Collections.Generic;
using System.Linq;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        public List<fokonyvitorzsertek> GettAllFokonyvitorzsertekHavibontasban(kontirdataEntities wkdcx, int iid) 
		{ 
			// A null context argument falls back to the shared wkdc field, so callers can pass
			// null to use it.
			kontirdataEntities kdc = (wkdcx is null) ? wkdc : wkdcx; 
			// a számlák könyvelései havonta (kontirsav: s25 tartozik, s27 követel számla, s60 összeg, s05 dátum); a nyitás (hivjell INZ,
			// ahogy Vanmarnyitas olvassa) a 0., a zárás (INT, ahogy Zaras írja) a 13. hónapba kerül
			string sql = "with t as (select k.s25 as fksz, isnull(k.s60, 0) as tart, cast(0 as decimal(19, 6)) as kov, k.s05, k.hivjell from dbo.kontirsav k where k.idoszak_azonosito = @iid and k.s25 <> N'' and k.s05 is not null\r\n"
				+ "union all select k.s27, cast(0 as decimal(19, 6)), isnull(k.s60, 0), k.s05, k.hivjell from dbo.kontirsav k where k.idoszak_azonosito = @iid and k.s27 <> N'' and k.s05 is not null),\r\n"
				+ "h as (select t.fksz, t.tart, t.kov, year(t.s05) as ev, case t.hivjell when N'INZ' then 0 when N'INT' then 13 else month(t.s05) end as honap from t)\r\n"
				+ "select h.fksz, sum(h.tart) as tart, sum(h.kov) as kov, case when sz.egyenleg = 1 then sum(h.tart) - sum(h.kov) else sum(h.kov) - sum(h.tart) end as egy,\r\n"
				+ "isnull(sz.egyenleg, cast(0 as smallint)) as egyenleg, h.ev, h.honap, cast(1 as bit) as van, sz.f00, sz.f02\r\n"
				+ "from h left outer join dbo.szamlatukor sz on sz.idoszak_azonosito = @iid and sz.f01 = h.fksz\r\n"
				+ "group by h.fksz, h.ev, h.honap, sz.egyenleg, sz.f00, sz.f02 order by h.fksz, h.ev, h.honap";
			// @iid filters the postings and also picks the chart of accounts of the same period.
			// An account missing from szamlatukor gets egyenleg 0, so its egy is credit minus
			// debit, the same as any side other than 1.
			var ret = kdc.Database.SqlQuery<fokonyvitorzsertek>(sql, new System.Data.SqlClient.SqlParameter(@"iid", iid)).ToList(); return ret; 
			
		}
    }
}
