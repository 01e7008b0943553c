/*
 * Grand-total block of the statement table: three label-and-amount rows, filled by XmlSerializer
 * under their property names.
 */
namespace kontirdotnet
{
    public class fszlaKivonatV0_16TablazatMindOsszesen
    {
        public fszlaKivonatV0_16Osszeg tartozas { get; set; }
        public fszlaKivonatV0_16Osszeg tobblet { get; set; }
        public fszlaKivonatV0_16Osszeg egyenleg { get; set; }
    }
}
