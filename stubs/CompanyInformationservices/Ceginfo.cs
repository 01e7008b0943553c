// Stand-in for CompanyInformationservices.Ceginfo: the query (tax number, registration) and the answer
// (company name and address) of the company information service; only the members kontirdotnet uses.
namespace CompanyInformationservices
{
    public class Ceginfo
    {
        public string Adoszam { get; set; }
        public bool Atadkell { get; set; }
        public string Regkod { get; set; }
        public int Licenszkod { get; set; }
        public int Prgkod { get; set; }

        public bool Atad { get; set; }
        public bool Dijbekerokell { get; set; }
        public string Message { get; set; }
        public string Rnev { get; set; }
        public string Irsz { get; set; }
        public string Telepules { get; set; }
        public string Utca { get; set; }
        public string Kozterjell { get; set; }
        public string Hazszam { get; set; }
        public string Epulet { get; set; }
        public string Lepcsohaz { get; set; }
        public string Emelet { get; set; }
        public string Ajto { get; set; }
        public string Email { get; set; }
    }
}
