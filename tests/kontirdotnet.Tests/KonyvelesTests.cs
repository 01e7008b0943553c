using kontirdotnet;
using Xunit;

namespace kontirdotnet.Tests
{
    // A könyvelő ablak (konyveles.konyvel) ablakon kívüli szabályai
    [Collection("KontirNevToken")]
    public class KonyvelesTests
    {

        // képletmezők: a kontír környezeti változói (KontirNevToken) a 003 kiértékelőjében
        [Fact]
        public void Kontir_kepletmezo_kornyezeti_valtozokkal()
        {
            var k = new KontirKiertekelo(null) { Evtol = 2024, Evig = 2025, Eha = 0.5 };
            Assert.True(k.Kiertekeles("(EVIG-EVTOL)*100+EHA"), k.KifErr);
            Assert.Equal(100.5, k.doubleretek, 6);

            Assert.False(k.Kiertekeles("EVTOL+"));
            Assert.NotEqual(string.Empty, k.KifErr);
        }
    }
}
