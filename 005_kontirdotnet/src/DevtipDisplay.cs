/*
 * Holds a display text and a value as two independent strings.
 */
namespace kontirdotnet
{
    public class DevtipDisplay
    {
        public string displ { get; set; } = default;
        public string ertek { get; set; } = default;
    }
}
