/*
 * Extends kexsor with two string properties, range_type_name and keplet.
 */
namespace kontirdotnet
{
    public class kexsordisplay : kexsor
    {
        public string range_type_name { get; set; }
        public string keplet { get; set; }
    }
}
