using System;

namespace kontirdotnet
{
    // EU-ba irányuló értékesítés partnerenként (összesítő nyilatkozat sora)
    public class EUExp
    {
        public int partnerid { get; set; }

        public string expeuorsz { get; set; }

        public string expeuszam { get; set; }

        public decimal expeualap { get; set; }
    }
}
