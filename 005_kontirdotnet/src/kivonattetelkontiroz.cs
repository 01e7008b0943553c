/*
 * Entity row tied to one statement item through kivonattetelid, with text columns s20 to s50, an
 * optional amount s60 and an optional partnerid. It also carries optional currency data: devertek,
 * arfolyam, kereszt and devizanem, any of which may be empty.
 */
namespace kontirdotnet
{
    // a bankkivonat tételének kontírozási sorai (002 banklib)
    public partial class kivonattetelkontiroz
    {
        public int kivonattetelkontirozid { get; set; }
        public int kivonattetelid { get; set; }
        public string s20 { get; set; }
        public string s25 { get; set; }
        public string s30 { get; set; }
        public string s40 { get; set; }
        public string s45 { get; set; }
        public string s50 { get; set; }
        public System.Nullable<decimal> s60 { get; set; }
        public System.Nullable<int> partnerid { get; set; }
        public System.Nullable<decimal> devertek { get; set; }
        public System.Nullable<decimal> arfolyam { get; set; }
        public System.Nullable<decimal> kereszt { get; set; }
        public string devizanem { get; set; }
    }
}
