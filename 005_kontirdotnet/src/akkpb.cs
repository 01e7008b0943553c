/*
 * Holds one record as settable properties. Only the two short fields are non-nullable, so they
 * default to zero when unset, while every string stays null until assigned.
 */
namespace kontirdotnet
{
    public partial class akkpb
    {
        public short idoszak_azonosito { get; set; }
        public short tipus { get; set; }
        public string akkpbid { get; set; }
        public string akkfksz { get; set; }
        public string akkpbell { get; set; }
        public string akkpbafa { get; set; }
        public string akkpbmegj { get; set; }
        public string akkpbmegnevezes { get; set; }
        public string akkpbkjell { get; set; }
        public string gyujto_kod { get; set; }
    }
}
