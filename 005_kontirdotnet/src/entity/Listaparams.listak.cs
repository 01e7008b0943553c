using System;

namespace kontirdotnet
{
    public partial class Listaparams
    {
        // a korosított lista fejléce (mikor, idsav) és a százalékos folyamatjelzés
        public DateTime mikor;
        public string idsav;
        public bool lista100sz;
        // a részletes főkönyvi kivonat számlaszám-kezdet szűrője (üres vagy "zzzzzz": nincs szűrés)
        public string fokonyv_kezdo;
    }
}
