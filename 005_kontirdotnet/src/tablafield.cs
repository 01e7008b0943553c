/*
 * Plain record of two settable strings, name and strtype.
 */
namespace kontirdotnet
{
    public class tablafield
    {
        public string name { get; set; }
        public string strtype { get; set; }
    }
}
