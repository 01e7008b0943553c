using System;

namespace kontirdotnet
{
    // EU-ból származó beszerzés partnerenként (összesítő nyilatkozat sora)
    public class EUImp
    {
        public int partnerid { get; set; }

        public string impeuorsz { get; set; }

        public string impeuszam { get; set; }

        public decimal impeualap { get; set; }
    }
}
