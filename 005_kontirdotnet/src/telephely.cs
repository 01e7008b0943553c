/*
 * Plain data holder: two integer identifiers followed by fourteen string properties, all
 * auto-implemented with public setters and no validation, so any string may be null or empty.
 */
namespace kontirdotnet
{
    public class telephely
    {
        public int telephelyid { get; set; }
        public int partnerid { get; set; }
        public string orszag { get; set; }
        public string telepules { get; set; }
        public string irsz { get; set; }
        public string utca { get; set; }
        public string ugyintezo { get; set; }
        public string telefon { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public string kozterjell { get; set; }
        public string hazszam { get; set; }
        public string epulet { get; set; }
        public string lepcsohaz { get; set; }
        public string emelet { get; set; }
        public string ajto { get; set; }
    }
}
