using System;

namespace kontirdotnet
{
    // A NAV ellenőrző lista (kontirdataprovider.NAVEllista) árfolyam-paraméter sorainak oszlopai (ARFOLYAMOK), nem a modell tagjai.
    public partial class apeh_ael
    {
        public string ADOAZ { get; set; }
        public string NEV { get; set; }
        public string PARAMNEV { get; set; }
        public Nullable<decimal> ARFOLYAM { get; set; }
        public Nullable<decimal> KULARFOLYAM { get; set; }
    }
}
