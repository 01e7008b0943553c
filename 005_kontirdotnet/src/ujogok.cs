using System;

namespace kontirdotnet
{
    /// <summary>
    /// A felhasználói jogok táblája (név, jogkód, lap, műveleti maszk: e = érvényes) és a jog ellenőrzése.
    /// UserJogokKiolvas ebből építi a jogok listáját, a MainWindow menüje JogaVan-nal engedélyez.
    /// </summary>
    public static class ujogok
    {
        public static readonly string[,] Jogok =
        {
            { "Paraméterek", "10", "0", "e" },
            { "Törzsek", "20", "0", "e" },
            { "Könyvelés", "30", "0", "e" },
            { "Listák", "40", "0", "e" },
            { "Archív", "50", "0", "e" },
            { "Műveletek", "60", "0", "e" },
        };

        public static bool JogaVan(short jkod)
        {
            return prgvar.JogaVan(jkod);
        }
    }
}
