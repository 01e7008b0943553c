using System.Linq;

namespace kontirdotnet
{
    // A rendszer rutinjainak táblája (sys_esemeny): rutinonként (rutin_azon) az eredmény oszlopneve és a rutin képlete.
    public partial class sys_esemeny
    {
        public int rutin_azon { get; set; }
        public string oszlopnev { get; set; }
        public string keplet { get; set; }

        public static string ColumnNev_rutin_azon(int rutin_azon)
        {
            return Egyrutin(rutin_azon).oszlopnev;
        }

        public static string GetRutinValue(int rutin_azon)
        {
            return Egyrutin(rutin_azon).keplet;
        }

        private static sys_esemeny Egyrutin(int rutin_azon)
        {
            using (kontirdataEntities _wkdc = new kontirdataEntities(prgvar.EFConnectionString))
            {
                return _wkdc.Database.SqlQuery<sys_esemeny>("SELECT rutin_azon, oszlopnev, keplet FROM sys_esemeny WHERE rutin_azon = @p0", rutin_azon).FirstOrDefault() ?? new sys_esemeny();
            }
        }
    }
}
