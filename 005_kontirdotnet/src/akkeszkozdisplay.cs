/*
 * Adds three string properties to akkeszkoz; none is set or derived here.
 */
namespace kontirdotnet
{
    public class akkeszkozdisplay : akkeszkoz
    {
        public string koddispl { get; set; } = default;
        public string tdispl { get; set; } = default;
        public string kdispl { get; set; } = default;
    }
}
