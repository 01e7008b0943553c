/*
 * Holds a pair of settable strings, valt_nev and valt_label, with no logic of its own.
 */
namespace kontirdotnet
{
    public class Fuggvenyek
    {
        public string valt_nev { get; set; }
        public string valt_label { get; set; }
    }
}
