using System.Collections.Generic;

namespace kontirdotnet
{
    public partial class prgvar
    {
        // a listák egész számainak (sorszám) formázója: sor.sorszam.ToString(prgvar.intformat)
        public static System.IFormatProvider intformat = System.Globalization.CultureInfo.InvariantCulture;
        // az időszak paraméterei (hpparam), amelyeket a munkaszám- és excel listák olvasnak; a kulcsok az altparegyeb lap mezőnevei
        public static string MIF00200_mkell = "kt_mkell";
        public static string MIF00200_khkell = "kt_khkell";
        public static string MIF00200_kvkell = "kt_kvkell";
        public static string MIF00200_irselnln = "kt_alapra";
        // a listák CSV fejlécében a lista készítője
        public static string Lpu { get { return Aktuseradat == null ? string.Empty : Aktuseradat.krusernev; } }
        public static Dictionary<int, string> paramnevek = new Dictionary<int, string>
        {
            { 80, MIF00200_kvkell },
            { 81, MIF00200_khkell },
            { 82, MIF00200_mkell },
            { 99, MIF00200_irselnln }
        };
    }
}
