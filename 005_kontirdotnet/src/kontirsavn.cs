/*
 * Adds a bizonylatid property to the partial kontirsavn class.
 */
namespace kontirdotnet
{
    public partial class kontirsavn
    {
        public int bizonylatid { get; set; }
    }
}
