using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace kontirdotnet.Tests
{
    public class BanklibTests : IDisposable
    {
        readonly string mappa = Path.Combine(Path.GetTempPath(), "banklibteszt_" + Guid.NewGuid().ToString("N"));

        public BanklibTests() { Directory.CreateDirectory(mappa); }
        public void Dispose() { Directory.Delete(mappa, true); }

        string Fajl(string nev, params string[] sorok)
        {
            string f = Path.Combine(mappa, nev);
            File.WriteAllLines(f, sorok, Encoding.ASCII);
            return f;
        }

        [Fact]
        public void Sberbank_MT940_ket_tetel()
        {
            var m = new kontirdotnetplugin.mt940.Sberbank.MT940(Fajl("sber.txt",
                ":20:S1", ":25:40702810000000012345", ":28C:7/1", ":60F:C240101RUB1000,00",
                ":61:C/A/B/240105/500,00", ":NS::32:ACME OOO", ":NS::38:40702810999", ":NS::21:szamla 12",
                ":61:D/A/B/240106/200,50", ":NS::32:BETA OOO", ":NS::34:jutalek",
                ":62F:C240131RUB1299,50"), Encoding.ASCII);
            Assert.Equal("40702810000000012345", m.id);
            Assert.Equal(1000m, m.openingBalance.amount);
            Assert.Equal(new DateTime(2024, 1, 31), m.closingBalance.date);
            Assert.Equal("RUB", m.closingBalance.currencyCode);
            Assert.Equal(500m, m.jovairas);
            Assert.Equal(200.5m, m.terheles);
            Assert.Equal(2, m.ls.Count);
            Assert.Equal(new object[] { 500m, "ACME OOO", "40702810999", "szamla 12", new DateTime(2024, 1, 5) },
                new object[] { m.ls[0].amount, m.ls[0].partnernev, m.ls[0].bankszam, m.ls[0].kozlemeny, m.ls[0].erteknap });
            Assert.Equal(new object[] { -200.5m, "BETA OOO", "jutalek" }, new object[] { m.ls[1].amount, m.ls[1].partnernev, m.ls[1].megjegyzes });
            // hibás összeg: a decimal.Parse kivétele jut ki
            Assert.Throws<FormatException>(() => new kontirdotnetplugin.mt940.Sberbank.MT940(Fajl("rossz.txt", ":60F:C240101RUB1000,00", ":61:C/A/B/240105/otszaz"), Encoding.ASCII));
        }

        [Fact]
        public void Obmeto_MT940_ket_tetel()
        {
            var m = new kontirdotnetplugin.mt940.Obmeto.MT940(Fajl("obmeto.sta",
                ":20:STARTUMS", ":25:10918001/00000012345678", ":28C:00012/001", ":60F:D240101HUF1000,00",
                ":61:2401050105CR500,00NTRFNONREF", ":86:Jovairas", "/ORDP/ACME KFT", "/BENM/11773016-11111111", "/EREF/SZLA-12",
                ":61:2401060106DR200,50NTRFNONREF", ":86:Terheles", "/ORDP/BETA BT",
                ":61:2413991399DR1,00NTRF", ":86:rossz datum",
                ":62F:D240131HUF1299,50"), Encoding.UTF8);
            Assert.Equal("10918001/00000012345678", m.id);
            Assert.Equal(1000m, m.openingBalance.amount);
            Assert.Equal(1299.5m, m.closingBalance.amount);
            Assert.Equal(500m, m.terheles);
            Assert.Equal(201.5m, m.jovairas);
            // a tételek fordított sorrendben; a hibás dátumú tétel értéknapja a mai nap
            Assert.Equal(3, m.ls.Count);
            Assert.Equal(DateTime.Today, m.ls[0].erteknap);
            Assert.Equal(new object[] { 200.5m, "BETA BT", "Terheles", new DateTime(2024, 1, 6) },
                new object[] { m.ls[1].amount, m.ls[1].partnernev, m.ls[1].megjegyzes, m.ls[1].erteknap });
            Assert.Equal(new object[] { -500m, "ACME KFT", "11773016-11111111", "SZLA-12" },
                new object[] { m.ls[2].amount, m.ls[2].partnernev, m.ls[2].bankszam, m.ls[2].kozlemeny });
        }

        [Fact]
        public void Cibkiv_MT940_ket_tetel()
        {
            var m = new kontirdotnetplugin.mt940.Cibkiv.MT940(Fajl("cib.sta",
                ":20:CIB", ":25:10700024-12345678-51100005", ":28C:3/1", ":60F:C240101HUF1000,00",
                ":61:2401050105D500,00NTRFNONREF", ":86:ATUTALAS/BAHU12/BB34/BXACME /BYKFT/CNSZLA-12",
                ":61:240106C200,50NTRF", ":86:DIJ/OLszamlavezetesi dij",
                ":62F:C240131HUF1299,50"), Encoding.ASCII);
            Assert.Equal(new[] { "10700024-12345678-51100005", "10700024-12345678-51100005", "3/1" }, new[] { m.id, m.authorisation, m.messageIndexTotal });
            Assert.Equal(-1000m, m.openingBalance.amount);
            Assert.Equal(200.5m, m.terheles);
            Assert.Equal(500m, m.jovairas);
            Assert.Equal(2, m.ls.Count);
            Assert.Equal(new object[] { 500m, "ATUTALAS", "HU1234", "ACME KFT", "SZLA-12" },
                new object[] { m.ls[0].amount, m.ls[0].jellegstr, m.ls[0].bankszam, m.ls[0].partnernev, m.ls[0].kozlemeny });
            Assert.Equal(new object[] { -200.5m, "szamlavezetesi dij", new DateTime(2024, 1, 6) }, new object[] { m.ls[1].amount, m.ls[1].megjegyzes, m.ls[1].erteknap });
        }

        [Fact]
        public void MKB_MT940_ket_tetel()
        {
            var m = new kontirdotnetplugin.mt940.MKB.MT940(Fajl("mkb.sta",
                ":20:OPERATIVE", ":GMC01:10300002-10111111-49020011 HU", ":28C:00005", ":60F:C240101HUF1000.00",
                ":61:2401050105CK500.00NTRF", "11773016-11111111\\ACME KFT", ":86:Atutalas", "SZLA-12",
                ":61:2401060106DK200.50NTRF", "\\BETA BT", ":86:Kartyadij",
                ":62F:C240131HUF1299.50"), Encoding.ASCII);
            var s = m.stmts.Single();
            Assert.Equal(new object[] { "10300002-10111111-49020011", "00005", 1000m, 1299.5m, new DateTime(2024, 1, 31) },
                new object[] { s.authorisation, s.messageIndexTotal, s.openingBalance.amount, s.closingBalance.amount, s.closingBalance.date });
            Assert.Equal(500m, s.jovairas);
            Assert.Equal(-200.5m, s.terheles);
            Assert.Equal(new object[] { 500m, "11773016-11111111", "ACME KFT", "SZLA-12\\", "Atutalas" },
                new object[] { s.ls[0].amount, s.ls[0].bankszam, s.ls[0].partnernev, s.ls[0].kozlemeny, s.ls[0].megjegyzes });
            Assert.Equal(new object[] { -200.5m, "BETA BT", new DateTime(2024, 1, 6) }, new object[] { s.ls[1].amount, s.ls[1].partnernev, s.ls[1].erteknap });
            // záró egyenleg nélkül nincs kivonat
            Assert.Empty(new kontirdotnetplugin.mt940.MKB.MT940(Fajl("csonka.sta", ":20:OPERATIVE", ":61:2401050105CK500.00NTRF"), Encoding.ASCII).stmts);
        }
    }
}
