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
        // a vs. áfaanalitika CSV-je: a "Lejelentve_mettol/meddig" oszlop a lekérdezés @mettol/@meddig-je, azaz a lista időszaka
        public DateTime? szures_rogzmettol => datumtol;
        public DateTime? szures_rogzmeddig => datumig;
        // a "Vevo" oszlop: a lista ablaka nem állítja, így üres
        public string vevonev;
        // a vs. karton csoportjának nyilvántartási típusa (SzallRendeles.CSZFej_nyilv_tipus)
        public int vtip;
    }
}
