/*
 * Checks the expression evaluator KifejezesKiertekelo on arithmetic, comparison and logic words,
 * strings, built-in functions and exact error texts, then KontirKiertekelo with the kontir period
 * variables and ledger functions over lists filled in memory. Plain cases go through Kiertekel,
 * which sets Kifejezes, runs SzintaktikaEllenorzes and only then Kiertekeles. Ertekbol turns the
 * typed Ertek into one comparable object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using KifejezesKiertekeloLib;
using Xunit;

namespace kontirdotnet.Tests
{
    public class KifejezesKiertekeloTests
    {
        /// <summary>
        /// Both steps must succeed; Hibauzenet is the assertion message, so a failing case shows
        /// the evaluator's own error text.
        /// </summary>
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

        /// <summary>
        /// The cases fix precedence and typing: 10-2-3 is 5, so subtraction runs left to right. Any
        /// division gives a floating result even when exact, as 12/3*2 = 8 shows. Comma and dot
        /// both work as the decimal separator, so 1,5*2 - 0.25 = 2.75.
        /// </summary>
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

        /// <summary>
        /// Integers compare with floats (1 = 1.0 is true), and IGAZ/HAMIS and true/false are read
        /// in any letter case. KIZÁRÓ is exclusive or, so two trues give false, and a comparison
        /// binds tighter than VAGY.
        /// </summary>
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

        /// <summary>
        /// A doubled quote inside a literal of the same kind stands for one quote character, so
        /// 'O''Neil' becomes O'Neil.
        /// </summary>
        [Theory]
        [InlineData("'ab' + \"cd\"", "abcd")]
        [InlineData("'abc' < 'abd'", true)]
        [InlineData("'a' = \"b\"", false)]
        [InlineData("'O''Neil' + \"\"\"x\"\"\"", "O'Neil\"x\"")]
        public void Szovegek(string kif, object vart)
        {
            Assert.Equal(vart, Ertekbol(Kiertekel(new KifejezesKiertekelo(), kif)));
        }

        /// <summary>
        /// Arguments are separated by ';' and function names match in any letter case (összeg). A
        /// negative digit count makes KEREK round left of the point, so 1234 gives 1200.
        /// </summary>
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

        /// <summary>
        /// szintaktikai tells which step fails. True means SzintaktikaEllenorzes already rejects
        /// the text; false means only Kiertekeles does, as for a wrong argument type or division by
        /// zero. Positions count characters from 1, so the + in "1 +" is at 3.
        /// </summary>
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
            // Kiertekeles still returns null after a failed syntax check, and the message stays in
            // Hibauzenet.
            Assert.Null(k.Kiertekeles());
            Assert.Equal(uzenet, k.Hibauzenet);
        }
    }

    // 005 képletek (Excel listák, NAV és OBR bevallások): a kontír változói és függvényei a KontirKiertekelo-n át,
    // ahogy a program összeköti; KontirNevToken időszaka statikus, ezért a közös gyűjteményben fut
    [Collection("KontirNevToken")]
    public class KontirKepletTests
    {
        [Fact]
        public void Kontir_valtozok_es_fuggvenyek()
        {
            // GetUninitializedObject skips the constructor, so only the fields that the kontir
            // functions read here are filled.
            var vseged = (ValtozoKiertekelesehezseged)FormatterServices.GetUninitializedObject(typeof(ValtozoKiertekelesehezseged));
            // Under the period set below, FKT('381') adds tart of the accounts starting with 381
            // within it: 100 + 50 = 150, and the row after the last month is left out.
            // fkk('381,454') adds kov instead: 30 + 5 + 9 = 44, and + EHA gives 44.5.
            vseged.fokonyvitorzsertekek = new List<fokonyvitorzsertek>
            {
                new fokonyvitorzsertek { fksz = "3811", ev = 2024, honap = 11, tart = 100, kov = 30, egyenleg = 1 },
                new fokonyvitorzsertek { fksz = "3812", ev = 2025, honap = 1, tart = 50, kov = 5, egyenleg = 1 },
                new fokonyvitorzsertek { fksz = "3811", ev = 2025, honap = 2, tart = 1000, kov = 1000, egyenleg = 1 },
                new fokonyvitorzsertek { fksz = "454", ev = 2024, honap = 12, tart = 7, kov = 9, egyenleg = 2 },
            };
            // az ÁFA számla (s30) szűrője az időszak lapjának kt_bev_afa / kt_kiad_afa listája (altparfokonyviszamok írja)
            vseged.hpparam = "<params><kt_bev_afa_fkszamok>467</kt_bev_afa_fkszamok><kt_kiad_afa_fkszamok>466</kt_kiad_afa_fkszamok></params>";
            // With no period, AEA('01';'27') adds s65 of the group 01 rows at rate 27, both inside
            // and after the period: 1000 + 500 = 1500. It leaves out the T row on 4661, which only
            // ABA takes (400). With '01,02', an empty rate and the period, AEA gives 1000 + 80 =
            // 1080. AEF adds s70 instead, giving 270.
            vseged.afagyujtossorok = new List<kontirsav>
            {
                new kontirsav { afagyujt = "01", s20 = "K", s30 = "4671", s55 = 27, s65 = 1000, s70 = 270, s05 = new DateTime(2024, 11, 5) },
                new kontirsav { afagyujt = "01", s20 = "K", s30 = "4671", s55 = 27, s65 = 500, s70 = 135, s05 = new DateTime(2025, 3, 1) },
                new kontirsav { afagyujt = "01", s20 = "T", s30 = "4661", s55 = 27, s65 = 400, s70 = 108, s05 = new DateTime(2024, 12, 1) },
                new kontirsav { afagyujt = "02", s20 = "K", s30 = "4671", s55 = 5, s65 = 80, s70 = 4, s05 = new DateTime(2024, 12, 1) },
            };
            // EVTOL, HTO, EVIG, HI and EHA read these properties. Kiertekeles returns whether it
            // succeeded, leaving the number in doubleretek and the message in KifErr.
            var k = new KontirKiertekelo(vseged) { Evtol = 2024, Hotol = 11, Evig = 2025, Hoig = 1, Eha = 0.5 };

            Assert.True(k.Kiertekeles("FKT('381'; EVTOL; HTO; EVIG; HI)"), k.KifErr);
            Assert.Equal(150.0, k.doubleretek, 6);
            Assert.True(k.Kiertekeles("fkk('381,454'; EVTOL; HTO; EVIG; HI) + EHA"), k.KifErr);
            Assert.Equal(44.5, k.doubleretek, 6);

            Assert.True(k.Kiertekeles("AEA('01'; '27')"), k.KifErr);
            Assert.Equal(1500.0, k.doubleretek, 6);
            Assert.True(k.Kiertekeles("AEA('01,02'; ''; EVTOL; HTO; EVIG; HI)"), k.KifErr);
            Assert.Equal(1080.0, k.doubleretek, 6);
            Assert.True(k.Kiertekeles("AEF('01'; '27'; 2024; 11; 2024; 12)"), k.KifErr);
            Assert.Equal(270.0, k.doubleretek, 6);
            Assert.True(k.Kiertekeles("ABA('01'; '27')"), k.KifErr);
            Assert.Equal(400.0, k.doubleretek, 6);

            Assert.False(k.Kiertekeles("FKT('381'; 1999; HTO; EVIG; HI)"));
            Assert.Contains("Hibás évtől érték!", k.KifErr);
        }
    }
}
