using System;
using System.Linq;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrevEllenszla(kontirdataEntities ent, decimal afakulcs, int partnerid, int tip, string def, string s25)
        {
            string res = def;

            string sql = "";

            if (tip == 0)
            {
                sql += "SELECT TOP 1 CASE WHEN a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as n, count(1) as i " + Environment.NewLine;
                sql += "from kimenosor a (nolock) left join kimeno b (nolock)on a.KIMENOID = b.KIMENOID left join KIMENOTIPUS c (nolock) on b.kimenotipusid = c.KIMENOTIPUSID  " + Environment.NewLine;
                sql += "where a.gorogenyaffesz >= DATEADD(m, -6, getdate()) and b.partnerid = @partnerid and c.SPASTORNO = 0 and b.sztorno = 0 and b.stornozott = 0 and ((a.fajtatel = 0 and a.BIZOSLEVELTIPUSID <> 1) OR c.BIZONYLATVITELEM=1) " + Environment.NewLine;
                sql += "group by case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END " + Environment.NewLine;
                sql += "having CAST(case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as decimal(12,2)) = @afakulcs " + Environment.NewLine;
                sql += "order by 2 desc" + Environment.NewLine;
            }

            if (tip == 1)
            {
                sql += "SELECT TOP 1 CASE WHEN a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as n, count(1) as i " + Environment.NewLine;
                sql += "from kimenosor a (nolock) left join kimeno b (nolock)on a.KIMENOID = b.KIMENOID left join KIMENOTIPUS c (nolock) on b.kimenotipusid = c.KIMENOTIPUSID  " + Environment.NewLine;
                sql += "where a.gorogenyaffesz >= DATEADD(m, -6, getdate()) and b.partnerid = @partnerid and b.SZTORNO = 0 and b.STORNOZOTT = 0 and (a.fajtatel = 1 or a.BIZOSLEVELTIPUSID = 1) " + s25 + " " + Environment.NewLine;
                sql += "group by case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END " + Environment.NewLine;
                sql += "having CAST(case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as decimal(12,2)) = @afakulcs " + Environment.NewLine;
                sql += "order by 2 desc" + Environment.NewLine;
            }

            if (tip == 2)
            {
                sql += "SELECT TOP 1 CASE WHEN a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as n, count(1) as i " + Environment.NewLine;
                sql += "from kimenosor a (nolock) left join kimeno b (nolock)on a.KIMENOID = b.KIMENOID left join KIMENOTIPUS c (nolock) on b.kimenotipusid = c.KIMENOTIPUSID  " + Environment.NewLine;
                sql += "where a.gorogenyaffesz >= DATEADD(m, -6, getdate()) and b.partnerid = @partnerid and c.SPASTORNO = 1 and b.sztorno = 0 and b.stornozott = 0 and ((a.fajtatel = 0 and a.BIZOSLEVELTIPUSID <> 1) OR c.BIZONYLATVITELEM=1) " + s25 + " " + Environment.NewLine;
                sql += "group by case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END " + Environment.NewLine;
                sql += "having CAST(case when a.BIZOSLEVELTIPUSID <> 2 THEN a.ENSZLA ELSE 'ISKIVETEL' END as decimal(12,2)) = @afakulcs " + Environment.NewLine;
                sql += "order by 2 desc" + Environment.NewLine;
            }

            var o = ent.Database.SqlQuery<ellenszlautolso>(sql,
                new SqlParameter("afakulcs", afakulcs),
                new SqlParameter("partnerid", partnerid),
                new SqlParameter("alanyimentes", alanyimentes)).FirstOrDefault();

            if (o != null)
                res = o.n;

            return res;
        }
    }
}
