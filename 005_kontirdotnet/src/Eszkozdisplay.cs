/*
 * Adds a partner name and a boolean flag to eszkoz; eszkozmin is a separate class holding just two
 * strings.
 */
namespace kontirdotnet
{
    public class eszkozdisplay : eszkoz
    {
        public string partnernev { get; set; } = default;
        public bool van { get; set; } = default;
    }

    public class eszkozmin
    {
        public string eszkkod { get; set; } = default;
        public string eszknev { get; set; } = default;

    }
}
