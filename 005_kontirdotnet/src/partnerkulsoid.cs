/*
 * A partner's external id together with a contact person, phone and fax numbers and an e-mail
 * address, keyed by partnerid.
 */
namespace kontirdotnet
{
    public partial class partnerkulsoid
    {
        public int partnerid { get; set; }
        public string kulsoid { get; set; }
        public string szemely { get; set; }
        public string telfonszam { get; set; }
        public string faxszam { get; set; }
        public string email { get; set; }
    }
}
