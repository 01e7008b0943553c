/*
 * Plain data holder: an integer identifier, two DateTime values and four decimal amounts, with
 * decimal keeping those amounts exact in base ten.
 */
namespace kontirdotnet
{
    public class szjatabla
    {
        public int szjatablaid { get; set; }
        public System.DateTime evkezd { get; set; }
        public System.DateTime ervveg { get; set; }
        public decimal ossztol { get; set; }
        public decimal osszig { get; set; }
        public decimal szazalek { get; set; }
        public decimal szjaossz { get; set; }
    }
}
