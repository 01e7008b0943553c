using System;

namespace kontirdotnet.konyveles
{
    public partial class konyvel
    {
        /// <summary>
        /// Az Alapadatokfelkinal munkaadatai: a képernyőről kiolvasott bizonylatfej és kontírsor,
        /// és az ÁFA kulcsok szűrése a tétel dátumára (a nem csak érvényes kulcsok listájához)
        /// </summary>
        private class AlapadatMunkaadat
        {
            public bizonylatdisplay badat;
            public kontirsavdisplay kadat;

            // pénztár: a teljesítés napján már élő kulcsok
            public bool ErvenyesPenztarban(afatip a) => a.ervkezd <= (badat.teljesites_datuma ?? DateTime.Today);
            // bank: a terhelés/jóváírás napján
            public bool ErvenyesBankban(afatip a) => a.ervkezd <= (kadat.s05 ?? DateTime.Today);
            // szállító, vevő, nyitó
            public bool ErvenyesVevoSzallitoban(afatip a) => a.ervkezd <= (kadat.s05 ?? DateTime.Today);
            // vegyes
            public bool ErvenyesVegyesben(afatip a) => a.ervkezd <= (kadat.s05 ?? DateTime.Today);
        }
    }
}
