namespace cbar
{
    /// <summary>
    /// A regisztrációs kulcs olvasója. A kulcs formátuma és dekódolása nem része ennek a programnak:
    /// egyetlen kulcsot sem fogad el, így a program DEMO módban marad (prgvar.IsDemo).
    /// </summary>
    public class regread
    {
        public string Reg_ceg = string.Empty;
        public ushort Reg_pkod;
        public int Reg_ver;
        public int Reg_ev;
        public string Reg_dir = string.Empty;
        public bool Berelt;
        public bool Egyceges;

        public bool regread_string(string regkulcs, string regkod)
        {
            Reg_ceg = string.Empty;
            Reg_pkod = 0;
            Reg_ver = 0;
            Reg_ev = 0;
            Berelt = false;
            Reg_dir = "Érvénytelen regisztrációs kulcs.";
            return false;
        }
    }
}
