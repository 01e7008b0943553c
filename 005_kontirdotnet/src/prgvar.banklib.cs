namespace kontirdotnet
{
    public partial class prgvar
    {
        // a bankkivonat kontírjai (002 banklibcommonbek, prod/banklibcommon): a hazai pénznem (a plug-in oldal is így olvassa), és a
        // jóváírás (creditdebit 1) / terhelés (creditdebit 0) ellenszámlája, ahogy a plug-in oldal is vizsgálja ("KÖZ", "SZÁMLA")
        public static string Penznemhaza = "HUF";
        public static string f_szamla_kr = "KÖZ";
        public static string s_szamla_ar = "SZÁMLA";
    }
}
