/*
 * Holds an int bizonylatid property.
 */
namespace kontirdotnet
{
    public partial class penztartetel
    {
        public int bizonylatid { get; set; }
    }
}
