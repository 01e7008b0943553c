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

            // a partner utolsó fél év könyvelt (kontirsav) és rögzített (kontirsavr) sorai ugyanazzal az ÁFA kulccsal (s55): a leggyakoribb
            // tip 0 ellenszámla (s25), tip 1 szöveg (s45) és tip 2 ÁFA gyűjtő (afagyujt) az s25 ellenszámlán
            string mezo = tip == 0 ? "s25" : tip == 1 ? "s45" : "afagyujt";
            sql += "SELECT TOP 1 k.n, COUNT(1) AS c FROM (SELECT " + mezo + " AS n, s25, s55, s05, partnerid FROM dbo.kontirsav UNION ALL SELECT " + mezo + " AS n, s25, s55, s05, partnerid FROM dbo.kontirsavr) k" + Environment.NewLine;
            sql += "WHERE k.partnerid = @partnerid AND k.s55 = @afakulcs AND k.s05 >= DATEADD(m, -6, GETDATE()) AND ISNULL(k.n, N'') <> N''" + (tip == 0 ? "" : " AND k.s25 = @s25") + Environment.NewLine;
            sql += "GROUP BY k.n ORDER BY 2 DESC" + Environment.NewLine;

            var o = ent.Database.SqlQuery<ellenszlautolso>(sql,
                new SqlParameter("afakulcs", afakulcs),
                new SqlParameter("partnerid", partnerid),
                new SqlParameter("s25", s25 ?? string.Empty)).FirstOrDefault();

            if (o != null)
                res = o.n;

            return res;
        }
    }
}
