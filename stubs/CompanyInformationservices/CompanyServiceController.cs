// Stand-in for CompanyInformationservices.CompanyServiceController: the maker's company information
// service is for registered users and cannot be reached here, so the query always comes back refused
// (nothing to hand on to the caller's window, no fee request).
namespace CompanyInformationservices
{
    public static class CompanyServiceController
    {
        public static void GetCeginfoWind(Ceginfo c)
        {
            c.Atad = false;
            c.Dijbekerokell = false;
            c.Message = "A céginformációs szolgáltatás nem érhető el.";
        }
    }
}
