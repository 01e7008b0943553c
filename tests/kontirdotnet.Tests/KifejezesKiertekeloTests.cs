using System.Collections.Generic;
using System.Windows.Forms;
using KifejezesKiertekeloLib;
using Xunit;

namespace kontirdotnet.Tests
{
    public class KifejezesKiertekeloTests
    {
        // A hívó saját neve (mint a kontirdotnet KontirNevToken / KulsoKontirNevErtelmezo párosa).
        class EvToken : Token
        {
            public EvToken(string Szoveg, int Pozicio) { m_TokenTipusa = 3; m_Szoveg = Szoveg; m_KezdoPozicio = Pozicio; }
            public override Ertek Erteke => NodeFeliratCsere(Ertek.UjEgeszErtek(2024));
        }
        class EvErtelmezo : NevAlapuTokenErtelmezo
        {
            public override int Prioritas => 5;
            public override Token NevErtekeles(string Nev, int Kezdopozicio) => Nev.ToUpper() == "EVTOL" ? new EvToken(Nev, Kezdopozicio) : null;
        }
        class GyujtoDebugger : IDebugger
        {
            public List<string> Sorok = new List<string>();
            public void Soremeles() { }
            public void Uzenet(string Szoveg) { Sorok.Add(Szoveg); }
        }

        static Ertek Kiertekel(KifejezesKiertekelo k, string kif)
        {
            k.Kifejezes = kif;
            Assert.True(k.SzintaktikaEllenorzes(), k.Hibauzenet);
            Ertek e = k.Kiertekeles();
            Assert.True(e != null, k.Hibauzenet);
            return e;
        }

        // egész eredménynél a Kiertekeles a LebegopontosErtek-et is kitölti
        static object Ertekbol(Ertek e) => e.ErtekTipus == Ertek.ERTEK_TIPUS_STRING ? e.SzovegErtek
            : e.ErtekTipus == Ertek.ERTEK_TIPUS_LOGIKAI ? (object)e.LogikaiErtek : System.Math.Round(e.LebegopontosErtek, 9);

        [Fact]
        public void ZarojelesKifejezesEsKiegyensulyozatlanZarojel()
        {
            var k = new KifejezesKiertekelo();
            Ertek e = Kiertekel(k, "(2+3)*4-1");
            Assert.Equal(Ertek.ERTEK_TIPUS_EGESZ, e.ErtekTipus);
            Assert.Equal(19, e.EgeszErtek);
            k.Kifejezes = "(2+3))*4";
            Assert.False(k.SzintaktikaEllenorzes());
            Assert.Null(k.Kiertekeles());
            Assert.Equal("Nincs nyito zarojel. 6. pozíció: ).", k.Hibauzenet);
        }

        [Theory]
        [InlineData("2+3*4", 14.0, Ertek.ERTEK_TIPUS_EGESZ)]
        [InlineData("10-2-3", 5.0, Ertek.ERTEK_TIPUS_EGESZ)]
        [InlineData("-(2+3)*2", -10.0, Ertek.ERTEK_TIPUS_EGESZ)]
        [InlineData("17 % 5 + 1", 3.0, Ertek.ERTEK_TIPUS_EGESZ)]
        [InlineData("7/2", 3.5, Ertek.ERTEK_TIPUS_LEBEGOPONTOS)]
        [InlineData("12/3*2", 8.0, Ertek.ERTEK_TIPUS_LEBEGOPONTOS)]
        [InlineData("1,5*2 - 0.25", 2.75, Ertek.ERTEK_TIPUS_LEBEGOPONTOS)]
        public void Aritmetika(string kif, double vart, int tipus)
        {
            Ertek e = Kiertekel(new KifejezesKiertekelo(), kif);
            Assert.Equal(tipus, e.ErtekTipus);
            Assert.Equal(vart, Ertekbol(e));
        }

        [Theory]
        [InlineData("1 < 2", true)]
        [InlineData("2 <= 1,5", false)]
        [InlineData("3 > 2", true)]
        [InlineData("2 >= 2.5", false)]
        [InlineData("1 = 1.0", true)]
        [InlineData("1 <> 1", false)]
        [InlineData("IGAZ ÉS HAMIS", false)]
        [InlineData("1 > 2 VAGY true", true)]
        [InlineData("IGAZ KIZÁRÓ Igaz", false)]
        [InlineData("NEM (HAMIS VAGY FALSE)", true)]
        public void OsszehasonlitasEsLogika(string kif, bool vart)
        {
            Assert.Equal(vart, Ertekbol(Kiertekel(new KifejezesKiertekelo(), kif)));
        }

        [Theory]
        [InlineData("'ab' + \"cd\"", "abcd")]
        [InlineData("'abc' < 'abd'", true)]
        [InlineData("'a' = \"b\"", false)]
        public void Szovegek(string kif, object vart)
        {
            Assert.Equal(vart, Ertekbol(Kiertekel(new KifejezesKiertekelo(), kif)));
        }

        [Theory]
        [InlineData("HA(1 < 2; 'igen'; 'nem')", "igen")]
        [InlineData("MIN(3; 1,5; 2)", 1.5)]
        [InlineData("MAX(3; 7; 2)", 7.0)]
        [InlineData("összeg(1; 2; 3,5)", 6.5)]
        [InlineData("KEREK(3.14159; 2)", 3.14)]
        [InlineData("KEREK(1234; -2)", 1200.0)]
        [InlineData("ABS(-4)", 4.0)]
        [InlineData("CHR(65)", "A")]
        [InlineData("ÜRESHEZ('')", true)]
        public void Fuggvenyek(string kif, object vart)
        {
            Assert.Equal(vart, Ertekbol(Kiertekel(new KifejezesKiertekelo(), kif)));
        }

        [Fact]
        public void SajatNevesTokenRegisztralva()
        {
            var k = new KifejezesKiertekelo();
            k.ErtelmezoRegisztralas(new EvErtelmezo());
            Assert.Equal(24.0, Ertekbol(Kiertekel(k, "HA(EVTOL > 2000; evtol - 2000; 0)")));
        }

        [Theory]
        [InlineData("EVTOL + 1", true, "Hibás a kifejezés 1. karakterétől.")]
        [InlineData("1 +", true, "Nincs elég operandus! 3. pozíció: +.")]
        [InlineData("ABS(1; 2)", true, "túl sok paraméter van megadva. 1. pozíció: ABS.")]
        [InlineData("KEREK(1)", true, "túl kevés paraméter van megadva. 1. pozíció: KEREK.")]
        [InlineData("ABS('a')", false, "paramétere hibás érték tipusú (nem lehetséges). 1. pozíció: ABS.")]
        [InlineData("HA(1; 2; 3)", false, "az első paraméter hibás értéktípusú. 1. pozíció: HA.")]
        [InlineData("5 / (2-2)", false, "Nullával osztás nem értelmezhető! 3. pozíció: /.")]
        public void Hibak(string kif, bool szintaktikai, string uzenet)
        {
            var k = new KifejezesKiertekelo { Kifejezes = kif };
            Assert.Equal(!szintaktikai, k.SzintaktikaEllenorzes());
            Assert.Null(k.Kiertekeles());
            Assert.Equal(uzenet, k.Hibauzenet);
        }

        [Fact]
        public void DebuggerEsKifejezesfa()
        {
            var d = new GyujtoDebugger();
            var k = new KifejezesKiertekelo { Kifejezes = "(2+3)*4-1", Debugger = d };
            Assert.True(k.SzintaktikaEllenorzes());
            Assert.Equal(10, d.Sorok.Count);
            Assert.Equal("Token meghatarozva! Pozicio: 5, Forma: *, Tipus: Operátor", d.Sorok[6]);
            var gyoker = new TreeNode();
            k.KifejezesfaGyokere.TreeViewFeltoltes(gyoker);
            Assert.Equal("-", gyoker.Text);
            Assert.Equal("Kivonandó:*", gyoker.Nodes[0].Text);
            Assert.Equal("Egyik tényező:Kiértékelés", gyoker.Nodes[0].Nodes[0].Text);
            Assert.Equal("+", gyoker.Nodes[0].Nodes[0].Nodes[0].Text);
            k.Kiertekeles();
            Assert.Equal("-: 19 [Egész", gyoker.Text);
            Assert.Equal("Kivonás:1: 1 [Egész", gyoker.Nodes[1].Text);
        }
    }
}
