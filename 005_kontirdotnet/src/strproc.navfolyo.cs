namespace kontirdotnet
{
    public partial class strproc
    {
        /// <summary>
        /// A főkönyvi számok listáinak elválasztója (Fokonyviszamok2like ezzel bont)
        /// </summary>
        public const string cellasepar = ",";

        // A NAV folyószámla-lista (Navfolyolista) paraméterei: az időszak paramétereiből a bank- és pénztárszámlák,
        // a lista (128) paramétereiből a navfolyowind oszlopai: a_ és b_ + adónemkód a számlák, a_0 és b_0 a mindösszesen sor
        public const string par_sajtkivonattelephelynev = "kt_bank_fkszamok";
        public const string par_sajtkivonattelephelykod = "kt_penz_fkszamok";
        public const string par_sajtkilistaadonemek = "a_0";
        public const string par_sajtlistaadonemek = "b_0";
        public const string par_tbbiadonem = "a_";
        public const string par_tbbiadonemalap = "b_";
    }
}
