using System.Collections.Generic;
using System.Linq;
using kontirdotnet;
using Xunit;

namespace kontirdotnet.Tests
{
    // A könyvelő ablak betöltése (btnbetolt -> kontirdataprovider.Betoltom) ablakon és adatbázison kívüli szabálya
    public class KonyvelTests
    {
        // Betoltom: a fájl új partnerei (bizonylatfejben és kontírsorban) név1, név2 és adószám szerint egyszer kerülnek az Ujpartnerlista elé
        [Fact]
        public void Betoltes_uj_partnerei_egyszer()
        {
            List<partner> pc = new List<partner>
            {
                new xmlpartnerek { nev1 = "Alfa Kft", adoszam = "12345678-2-42" },
                new xmlpartnerek { nev1 = "Alfa Kft", adoszam = "12345678-2-42" },
                new xmlpartnerek { nev1 = "Alfa Kft", adoszam = "87654321-2-42" },
                new xmlpartnerek { nev1 = "Alfa Kft", nev2 = "Telephely", adoszam = "12345678-2-42" },
            };
            pc = pc.Distinct(new PartnerComparer()).ToList();
            Assert.Equal(new[] { "12345678-2-42", "87654321-2-42", "12345678-2-42" }, pc.Select(p => p.adoszam));
            Assert.Equal("Telephely", pc[2].nev2);
        }
    }
}
