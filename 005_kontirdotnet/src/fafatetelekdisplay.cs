/*
 * Extends fafaadatok with one extra string property, vtsznev.
 */
namespace kontirdotnet
{
    public class fafatetelekdisplay : fafaadatok
    {
        public string vtsznev { get; set; }
    }
}
