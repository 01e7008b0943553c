using System;
using System.Collections.Generic;

namespace kontirdotnet
{
    public partial class ValtozoKiertekelesehezseged
    {
        // A NAV ellenőrző lista (kontirdataprovider.NAVEllista) soronkénti kiértékelésének értékei (kifertekelesek.Process)
        public int intvszapjaranyossz;
        public List<bool> strpeapjaveglegesites;
        public string azonosito1;
        public string azonosito2;
        public string azonosito3;
        public Nullable<decimal> azonosito4;
        public Nullable<decimal> azonosito5;
    }
}
