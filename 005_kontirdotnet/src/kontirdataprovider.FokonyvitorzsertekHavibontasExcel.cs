/*
 * Builds the same monthly per-account turnover as the single-period query, but over a date range
 * that can span several periods. Each posting is matched to the chart of accounts of its own
 * period. The result is one raw SQL query mapped to fokonyvitorzsertek rows.
 */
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
            // A null context argument falls back to the shared wkdc field.
            kontirdataEntities wkdc1 = wkdcx ?? wkdc;

            string Query = string.Empty;
            // a számlák havi forgalma @eleje és @indulo között; a T003 GettAllFokonyvitorzsertekHavibontasban lekérdezése (kontirsav s25 tartozik, s27 követel, s60, s05;
            // a nyitás (hivjell INZ) a 0., a zárás (INT) a 13. hónapba), időszak helyett dátumtartományra, a sor időszakának számlatükrével
            Query += "with t as (select k.idoszak_azonosito, k.s25 as fksz, isnull(k.s60, 0) as tart, cast(0 as decimal(19, 6)) as kov, k.s05, k.hivjell from dbo.kontirsav k where k.s05 >= @eleje and k.s05 <= @indulo and k.s25 <> N''" + Environment.NewLine;
            // Unlike the single-period query, this one has no s05 is not null filter, but the date
            // range comparison already excludes null dates.
            Query += "union all select k.idoszak_azonosito, k.s27, cast(0 as decimal(19, 6)), isnull(k.s60, 0), k.s05, k.hivjell from dbo.kontirsav k where k.s05 >= @eleje and k.s05 <= @indulo and k.s27 <> N'')," + Environment.NewLine;
            Query += "h as (select t.idoszak_azonosito, t.fksz, t.tart, t.kov, year(t.s05) as ev, case t.hivjell when N'INZ' then 0 when N'INT' then 13 else month(t.s05) end as honap" + Environment.NewLine;
            // The inner join to idoszak drops postings whose period has no idoszak row.
            Query += "from t inner join dbo.idoszak i on i.idoszak_azonosito = t.idoszak_azonosito)" + Environment.NewLine;
            Query += "select h.fksz, sum(h.tart) as tart, sum(h.kov) as kov, case when sz.egyenleg = 1 then sum(h.tart) - sum(h.kov) else sum(h.kov) - sum(h.tart) end as egy," + Environment.NewLine;
            Query += "isnull(sz.egyenleg, cast(0 as smallint)) as egyenleg, h.ev, h.honap, cast(1 as bit) as van, sz.f00, sz.f02" + Environment.NewLine;
            // The account is joined on the posting's own period. An account whose name fields or
            // balance side differ between periods therefore yields separate rows for the same
            // month, because sz.f00, sz.f02 and sz.egyenleg are in the group by.
            Query += "from h left outer join dbo.szamlatukor sz on sz.idoszak_azonosito = h.idoszak_azonosito and sz.f01 = h.fksz" + Environment.NewLine;
            Query += "group by h.fksz, h.ev, h.honap, sz.egyenleg, sz.f00, sz.f02 order by h.fksz, h.ev, h.honap" + Environment.NewLine;

            // The range starts on 1 January of the year before datumtol, so the whole previous
            // year is included. For example, a datumtol in year Y gives @eleje = 1 January of Y-1.
            DateTime wkv = new DateTime(par.datumtol.AddYears(-1).Year, 1, 1);

            // Both bounds are inclusive (>= @eleje, <= @indulo), and @indulo is par.datumig.
            System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> sqlvissza = wkdc1.Database.SqlQuery<fokonyvitorzsertek>(Query,

                new System.Data.SqlClient.SqlParameter("@eleje", wkv),
                new System.Data.SqlClient.SqlParameter("@indulo", par.datumig));
            // The query runs here, when the rows are materialized into a list.
            return sqlvissza.ToList();

        }

        

    }
}
