namespace resources
{
    /// <summary>
    /// A futárcégek elszámolásainak olvasói (banklibcommon gls1tocam, mpl1tocam, dpd1tocam: bankfileimport/banklib/banklibcommon.cs) szövegtáblája: azonosító -> szöveg.
    /// Egy azonosító egy szöveg: amit mindhárom olvasó ugyanazzal az azonosítóval olvas, ugyanaz az oszlop.
    /// A szövegek a használatukból és a beépített ikerolvasókból (e1tocam, sprint1tocam: ugyanilyen futár-/utánvét-elszámolás csv-ből) valók;
    /// amit egy fájl sem mond meg, az a munkalap utolsó, egy export által sem töltött oszlopa: semmit nem olvas, semmivel sem egyezik.
    /// </summary>
    public static class labels
    {
        // ismeretlen oszlop: a munkalap utolsó oszlopa (XFD), amit egy export sem tölt: üres cellát olvas
        private const string ismeretlen = "XFD";

        public enum id
        {
            rx_datetime_yyyy_mm_dd, rx_slashed_yyyy_mm_dd, yyyymmdd, dummy_number, no_data_under_this_name, mpl1_no_data, dpd1_no_data,
            gls1_currency_cell, gls1_value, gls1_currency, gls1_tulaj, gls1_kozlemeny, gls1_datum_1, gls1_domn_cd, gls1_domn_cd2, gls1_domn_cd3,
            format_mpl1, gbp_code, mpl1_domn_cd, mpl1_tulaj, mpl1_space_valuta, mpl1_valuta,
            dpd1_accdate, dpd1_name, dpd1_merch, dpd1_domn_cd
        }

        public static string resource2text(id azon)
        {
            switch (azon)
            {
                case id.rx_datetime_yyyy_mm_dd: return @"\d{4}\.\d{2}\.\d{2}( \d{2}:\d{2})?"; // gls1 "Betöltés dátuma: 2013.09.09 09:52", dpd1 "2017.12.07": a dátum, ha van, az idővel
                case id.rx_slashed_yyyy_mm_dd: return @"\d{4}/\d{2}/\d{2}"; // ugyanaz perjelekkel
                case id.yyyymmdd: return "yyyyMMdd"; // a kivonat azonosítója a dátumból
                case id.dummy_number: return "1"; // LglSeqNb: e1tocam, sprint1tocam is "1"-et ír
                case id.no_data_under_this_name: // a számlaszám helye: "No data in this filetype"
                case id.mpl1_no_data:
                case id.dpd1_no_data: return "nincs adat";
                case id.gls1_value: return "E"; // gls1: az összeg oszlopa, az összesítő ciklus az 5. oszlopot olvassa ("Összeg(EUR)")
                case id.gls1_kozlemeny: return "C"; // mpl1, dpd1 ebből az oszlopból olvassa az összeget, az összesítőjük a 3. oszlopot ("Biling Amount"); gls1-nél a közlemény
                case id.gls1_datum_1: return "J"; // mpl1: a könyvelés dátuma, az elszámolási dátum, amelyből az időszakot is olvassa (10. oszlop), mint e1tocam
                case id.format_mpl1: return ";"; // a csv elválasztója: e1tocam ugyanígy nyitja
                case id.gbp_code: return "GBP"; // mpl1, dpd1 pénzneme, ahogy a neve mondja
                case id.gls1_domn_cd:
                case id.mpl1_domn_cd:
                case id.dpd1_domn_cd: return "PMNT"; // Domn.Cd: minden olvasóé
                case id.gls1_domn_cd2: return "ICDT"; // Fmly.Cd: sprint1tocam
                case id.gls1_domn_cd3: return "XBCT"; // SubFmlyCd: sprint1tocam
                case id.mpl1_space_valuta: return " valuta "; // a név és a valuta cella között, ahogy a neve mondja
                case id.gls1_currency: // ismeretlen: gls1 tétel pénzneme, dpd1 közleménye (oszlop)
                case id.gls1_tulaj: // ismeretlen: gls1 partnere, mpl1 közleménye (oszlop)
                case id.mpl1_tulaj: // ismeretlen: mpl1 partnere (oszlop)
                case id.mpl1_valuta: // ismeretlen: mpl1 valutája (oszlop)
                case id.dpd1_merch: return ismeretlen; // ismeretlen: dpd1 partnere (oszlop)
                case id.gls1_currency_cell: // ismeretlen: gls1 számlájának pénzneme (cella)
                case id.dpd1_accdate: // ismeretlen: dpd1 elszámolásának dátuma (cella)
                case id.dpd1_name: return ismeretlen + "1"; // ismeretlen: dpd1 címzettje (cella)
                default: return string.Empty;
            }
        }
    }
}
