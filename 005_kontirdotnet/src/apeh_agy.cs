/*
 * Pairs two string values as settable properties, both null until assigned.
 */
namespace kontirdotnet
{
    public partial class apeh_agy
    {
        public string gyujto_kod { get; set; }
        public string megnevezes { get; set; }
    }
}
