namespace kontirdotnet
{
    // Közös állandók
    public static class kozos
    {
        // kontirsav.s20 jelölése: a tétel követel oldali (a pénztári bevétel/kiadás listában a két főkönyvi szám helyet cserél)
        public const string gk = "K";
    }
}
