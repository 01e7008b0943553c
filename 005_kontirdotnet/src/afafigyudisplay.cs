/*
 * Plain record pairing a short fiok with nev and naplo strings.
 */
namespace kontirdotnet
{
    public class afafigyudisplay
    {
        public short fiok { get; set; }
        public string nev { get; set; }
        public string naplo { get; set; }
    }
}
