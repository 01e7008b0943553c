using kontirdotnet;
using Xunit;

namespace kontirdotnet.Tests
{
    // A könyvelő ablak (konyveles.konyvel) ablakon kívüli szabályai
    [Collection("KontirNevToken")]
    public class KonyvelesTests
    {
        // Alapadatokfelkinal: a bruttóból az ÁFA = kerekít(bruttó * kulcs / (100 + kulcs)), forintban 0, devizában 2 tizedesre; a nettó a maradék
        [Theory]
        [InlineData(12700.0, 27.0, (ushort)0, 2700.0, 10000.0)]
        [InlineData(100.0, 27.0, (ushort)2, 21.26, 78.74)]
        [InlineData(1005.0, 5.0, (ushort)0, 48.0, 957.0)]
        public void Bruttobol_afa_es_netto(double brutto, double kulcs, ushort tizedes, double afa, double netto)
        {
            double a = strproc.mker(brutto * (kulcs / (100 + kulcs)), tizedes);
            Assert.Equal(afa, a, 6);
            Assert.Equal(netto, brutto - a, 6);
        }

        // F3 a bizonylatszám elején, F4 a végén lépteti a számot, a nullás kitöltést megtartva
        [Fact]
        public void Bizonylatszam_leptetes_F3_F4()
        {
            Assert.Equal("0100/2024", strproc.IncrementBizAzon("0099/2024", true));
            Assert.Equal("SZ-2024-0010", strproc.IncrementBizAzon("SZ-2024-0009", false));
            Assert.Equal("0", strproc.IncrementBizAzon("", false));
        }
    }
}
