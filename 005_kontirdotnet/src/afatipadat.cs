/*
 * Bundles an afatip, an afatipusok and two strings; the constructor fills all four, so none of
 * them starts null.
 */
namespace kontirdotnet
{
    public class afatipadat
    {
       public  afatip afatipdat;
       public afatipusok afatipusadat;
       public string idegentetnev;
       public string idegennev;

       public afatipadat()
       {
           afatipdat = new afatip();
           afatipusadat = new afatipusok();
           idegentetnev = string.Empty;
           idegennev = string.Empty;
       }
    }
}
