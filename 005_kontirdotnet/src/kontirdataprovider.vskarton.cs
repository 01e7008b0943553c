using System;
using System.Windows;

namespace kontirdotnet
{
    // a vs. karton (kontirdataprovider.VskartonNaplo.cs) szövegei
    public static class strv
    {
        public const string ts101 = ", ";          // az SQL IN-lista elválasztója (a végéről 2 karaktert vág le)
        public const string ts117 = "Feldolgozás";
        public const string ts130 = "Összesen";
        public const string ts157 = "Vs. karton";
        public const string tsp12 = "hiba a lista készítésekor";
    }

    public static class SzallRendeles
    {
        // A szállítói rendelésfej nyilvántartási típusa: a projekt fájljaiból nem olvasható ki (sem tábla, sem
        // lekérdezés nincs rá), ezért olyan érték, amely egy típussal sem egyezik.
        public static int CSZFej_nyilv_tipus(int elsamsarzon, int tipus)
        {
            return -1;
        }
    }

    public static class BizIdStr
    {
        public enum BizStrType { BizSzam }

        // a bizonylat azonosítójának listára írt alakja
        public static string BizStr(BizStrType tipus, string bizonylatszam)
        {
            return (bizonylatszam ?? string.Empty).Trim();
        }
    }

    public static class ExceptionForm
    {
        public static void Show(string szoveg, string kod, Exception ex, bool kilep, Window owner)
        {
            MessageBox.Show(szoveg + " (" + kod + ")" + Environment.NewLine + ex.Message, "Hiba", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    public partial class kontirdataprovider
    {
        // a vs. karton csoportjának fejsora (NAV számlaszám, partner) az összesítő sor előtt
        private void hejlistavsKartonpdfkitolt(kontirdataEntities wkdcx, ref TPDFReport PDFReport, Listaparams par, vsKartonclass fejrow)
        {
            for (int k = 0; k < PDFReport.r[1].oszlopokszama; k++) PDFReport.r[1].adat[k] = string.Empty;
            PDFReport.r[1].adat[0] = fejrow.nfokonyvszam + " " + fejrow.partnerneve;
            PDFReport.TablazatSorRajzol(1);
        }
    }
}
