using System;
using kontirdotnet.listak;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Listák (listaktree)
    public class ListakTests
    {
        // korosított lista: a sor összesen = nem lejárt + a lejárt sávok (a lekérdezés "lejart" oszlopa a sávok összege, nem adódik újra hozzá)
        [Fact]
        public void Korositott_lista_osszesen_a_savokbol_es_a_nem_lejartbol()
        {
            var sor = new korosítottlista { nondum = 100m, lejart = 60m, lejart30 = 10m, lejart60 = 20m, lejart90 = 30m };
            Assert.Equal(160m, sor.osszesen);
            var tetel = new korosítottlista { nemlejart = 5m, lejart180 = 7m, lejartreg = 1m };
            Assert.Equal(13m, tetel.osszesen);
        }
    }
}
