/*
 * Builds, without running it, the SQL text that lists one account's bookings in a period up to a
 * closing date, ordered by date and then by key. The caller must bind @fokonyviszamtol,
 * @idoszakazon and @datumig.
 */
using System;
using System.Runtime.CompilerServices;

namespace kontirdotnet {
    public partial class kontirdataprovider {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string devpbanalListasqlosszeallit(Listaparams par) {
            string sqlstr = string.Empty;
            // a devizás bank/pénztár számla (@fokonyviszamtol) sorai az időszakban a záró napig: tartozik = bevétel, követel = kiadás, devizában (devertek) és forintban (s60)
            sqlstr += "select 0 as rowstateFlag, k.kulcs as kontirkezid," + Environment.NewLine;
            // Each side is filled only when its own account matches. A row booked with the account
            // on both sides therefore shows the amount as both receipt and payment. Null amounts
            // become 0.
            sqlstr += "  case when k.s25 = @fokonyviszamtol then isnull(k.devertek, 0) else 0 end as fokonyvteteldevbevdevmezo," + Environment.NewLine;
            sqlstr += "  case when k.s27 = @fokonyviszamtol then isnull(k.devertek, 0) else 0 end as fokonyvteteldevkiaddevmezo," + Environment.NewLine;
            sqlstr += "  case when k.s25 = @fokonyviszamtol then isnull(k.s60, 0) else 0 end as fokonyvteteldevbevhukmezo," + Environment.NewLine;
            sqlstr += "  case when k.s27 = @fokonyviszamtol then isnull(k.s60, 0) else 0 end as fokonyvteteldevkiadhukmezo" + Environment.NewLine;
            sqlstr += "from kontirsav k where k.idoszak_azonosito = @idoszakazon and k.s05 <= @datumig" + Environment.NewLine;
            sqlstr += "  and (k.s25 = @fokonyviszamtol or k.s27 = @fokonyviszamtol) order by k.s05, k.kulcs" + Environment.NewLine;
            return sqlstr;
        }
    }
}
