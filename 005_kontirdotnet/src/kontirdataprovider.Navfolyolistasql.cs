/*
 * Builds the T-SQL text that lists tax postings from kontirsav between @datumtol and @datumig,
 * either one row per posting or summed per month. The caller supplies the two date parameters.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Threading;
using System.Windows;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// navfolyolistasql
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string Navfolyolistasql(string adonemfksz, string bankesegyeb, bool havi, bool megfizetes)
        {
            // az adónem számláinak tételei a kontirsavban: megfizetés = ellenszámla a bank/egyéb számlák között (terhelés +), különben előírás (jóváírás +)
            bool vanbank = bankesegyeb.Replace(strproc.cellasepar, "").Trim() != "";
            // ado25 and ado27 match the tax accounts on the debit side (s25) or the credit side
            // (s27). ell27 and ell25 limit the opposite side to the bank and other accounts when
            // listing payments, and to any account outside that list otherwise. With no bank list,
            // "1 = 0" leaves a payment listing empty and "1 = 1" admits every counter account.
            string ado25 = Fokonyviszamok2like(adonemfksz, "s25");
            string ado27 = Fokonyviszamok2like(adonemfksz, "s27");
            string ell27 = megfizetes ? (vanbank ? Fokonyviszamok2like(bankesegyeb, "s27") : "1 = 0") : (vanbank ? Fokonyviszamok2notlike(bankesegyeb, "s27") : "1 = 1");
            string ell25 = megfizetes ? (vanbank ? Fokonyviszamok2like(bankesegyeb, "s25") : "1 = 0") : (vanbank ? Fokonyviszamok2notlike(bankesegyeb, "s25") : "1 = 1");
            // Sign rule: when listing payments, a tax account on s25 counts +s60 and on s27 counts
            // −s60. When listing assessments the signs swap.
            string sql = "select year(s05) * 100 + month(s05) evho, s05, s45, case when " + ado25 + " then " + (megfizetes ? "s60" : "-s60") + " else " + (megfizetes ? "-s60" : "s60") + " end ertek" + Environment.NewLine;
            sql += "from kontirsav where s05 >= @datumtol and s05 <= @datumig and ((" + ado25 + " and " + ell27 + ") or (" + ado27 + " and " + ell25 + "))" + Environment.NewLine;
            // Monthly mode groups by evho = year*100 + month, so month 3 of year Y gives Y*100+3.
            // It keeps the latest date per month, sums ertek and returns s45 as null.
            if (havi)
                return "select evho, max(s05) s05, cast(null as nvarchar(max)) s45, sum(ertek) ertek from (" + sql + ") t group by evho order by evho";
            return sql + "order by s05";
        }
    }
}
