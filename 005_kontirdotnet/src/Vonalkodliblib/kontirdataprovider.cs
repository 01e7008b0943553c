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
            // a főkönyvi számlák havi tartozik/követel forgalma (kontirsav s25/s27, s60) @eleje és @indulo között, a számlatükör egyenleg oldalával
            Query += "select t.fksz, isnull(sum(t.tart), 0) as tart, isnull(sum(t.kov), 0) as kov," + Environment.NewLine;
            Query += "  case when isnull(max(sz.egyenleg), 1) = 1 then isnull(sum(t.tart), 0) - isnull(sum(t.kov), 0) else isnull(sum(t.kov), 0) - isnull(sum(t.tart), 0) end as egy," + Environment.NewLine;
            Query += "  cast(isnull(max(sz.egyenleg), 1) as smallint) as egyenleg, t.ev, t.honap, cast(1 as bit) as van, max(sz.f00) as f00, max(sz.f02) as f02" + Environment.NewLine;
            Query += "from (select k.idoszak_azonosito, k.s25 as fksz, k.s60 as tart, cast(0 as decimal(19, 6)) as kov, year(k.s05) as ev, month(k.s05) as honap from kontirsav k where k.s05 >= @eleje and k.s05 <= @indulo and isnull(k.s25, '') <> ''" + Environment.NewLine;
            Query += "  union all select k.idoszak_azonosito, k.s27, cast(0 as decimal(19, 6)), k.s60, year(k.s05), month(k.s05) from kontirsav k where k.s05 >= @eleje and k.s05 <= @indulo and isnull(k.s27, '') <> '') t" + Environment.NewLine;
            Query += "left outer join szamlatukor sz on sz.idoszak_azonosito = t.idoszak_azonosito and sz.f01 = t.fksz" + Environment.NewLine;
            Query += "group by t.fksz, t.ev, t.honap order by t.fksz, t.ev, t.honap" + Environment.NewLine;

            DateTime wkv = new DateTime(par.datumtol.AddYears(-1).Year, 1, 1);

            System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> sqlvissza = wkdc1.Database.SqlQuery<fokonyvitorzsertek>(Query,

                new System.Data.SqlClient.SqlParameter("@eleje", wkv),
                new System.Data.SqlClient.SqlParameter("@indulo", par.datumig));
            return sqlvissza.ToList();

        }

        

    }
}
