namespace kontirdotnet
{
    // A lista kimenete (Listaparams.output): 0 PDF, 1 CSV, ahogy a többi lista "par.output == 0 / 1"-gyel kérdezi.
    public static class Outputs
    {
        public const short pdf = 0;
        public const short csv = 1;
    }

    public partial class kontirdataprovider
    {
        // a lista "Kozpont" oszlopa: az áfaanalitika sorának kkod-ja (a könyvelés fiókja); az adatbázisban nincs központ/fiók névtábla,
        // ezért a kód maga áll ott, üresen az üreshelyettesítő (ures)
        public string cegnameforlist(kontirdataEntities wkdcx, string kkod, string ures)
        {
            return string.IsNullOrEmpty(kkod) ? ures : kkod;
        }
    }
}
