/*
 * Holds a short depth value and two strings, with no logic.
 */
namespace kontirdotnet
{
    public class munkaszamlistacsoportositas
    {
        public short melyseg { get; set; }
        public string display { get; set; }
        public string orderbyteljes { get; set; }
    }
}
