using System.Data.SqlClient;
using System.Linq;

namespace kontirdotnet
{
    // A lista kimenete (Listaparams.output): 0 PDF, 1 CSV, ahogy a többi lista "par.output == 0 / 1"-gyel kérdezi.
    public static class Outputs
    {
        public const short pdf = 0;
        public const short csv = 1;
    }

    // Az áfaanalitika partnerszűrése (Listaparams.partnerek, a lista ablakának ComboBox-indexe): az elemek
    // sorszáma a projekt fájljaiból nem olvasható ki, ezért negatív, egy indexszel sem egyező érték áll itt
    // (a lekérdezés így partnerszűrés nélkül fut, nem rosszal).
    public static class Yesno
    {
        public const short y = -1;
        public const short n = -2;
        public const short b = -3;
    }

    public partial class kontirdataprovider
    {
        // az áfaanalitika SQL-jének táblái (k: központ kod/nev, t: tétel, n: napló), a tag nevéből
        const string ConstKozpontTablanev = "kozpont";
        const string ConstTetelTablanev = "tetel";
        const string ConstNaploTablanev = "naplo";

        // a központ (kkod) neve a lista "Kozpont" oszlopába; ha nincs ilyen, az üreshelyettesítő (ures)
        public string cegnameforlist(kontirdataEntities wkdcx, string kkod, string ures)
        {
            string nev = wkdcx.Database.SqlQuery<string>("select nev from " + ConstKozpontTablanev + " where kod=@kod",
                new SqlParameter("@kod", kkod ?? string.Empty)).FirstOrDefault();
            return string.IsNullOrEmpty(nev) ? ures : nev;
        }
    }
}
