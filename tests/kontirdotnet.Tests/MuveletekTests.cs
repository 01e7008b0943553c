using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Műveletek (muvelettree): the rules under the operations that run without a database
    [Collection("KontirNevToken")]
    public class MuveletekTests
    {
        static kontirdataprovider Provider()
        {
            // the constructor opens the EF context; these rules don't touch it
            return (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
        }

        // T001 számviteli zárás: Zaras adds the closing amounts onto the entry GetEgyFokonyvitorzsertek hands back,
        // so an account with turnover must come back as the list's own entry, one without as a zero entry
        [Fact]
        public void Zaras_fokonyvi_ertek_a_lista_sajat_sora_vagy_nulla()
        {
            var lista = new List<fokonyvitorzsertek> { new fokonyvitorzsertek { fksz = "4191", tart = 100m, kov = 250m } };
            fokonyvitorzsertek meglevo = Provider().GetEgyFokonyvitorzsertek(lista, "4191");
            meglevo.kov += 50m;
            Assert.Equal(300m, lista[0].kov);

            fokonyvitorzsertek uj = Provider().GetEgyFokonyvitorzsertek(lista, "493");
            Assert.Equal("493", uj.fksz);
            Assert.Equal(0m, uj.tart);
            Assert.Equal(0m, uj.kov);
            Assert.Single(lista);
        }

        // T003 FIFO: an outgoing foreign-currency item (T) takes its rate from the earliest receipts (K) first (jelleg as FifoAdatsql gives it)
        [Fact]
        public void Fifo_kiadas_arfolyama_a_korabbi_bevetelekbol()
        {
            var tl = new List<FifoAdat>
            {
                new FifoAdat { s20 = "K", devertek = 100m, arfolyam = 300m, programkod = 0 },
                new FifoAdat { s20 = "K", devertek = 100m, arfolyam = 320m, programkod = 0 },
                new FifoAdat { s20 = "T", devertek = 150m, arfolyam = 0m, programkod = 0 },
                new FifoAdat { s20 = "T", devertek = 80m, arfolyam = 0m, programkod = 0 },
            };
            object[] args = { null, tl, false, "EUR", string.Empty, "3841", 0 };
            typeof(kontirdataprovider).GetMethod("Fifoz", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Provider(), args);

            // 100 * 300 + 50 * 320 over 150
            Assert.Equal(306.6667m, tl[2].arfolyam);
            Assert.True(tl[2].kell);
            Assert.Equal((short)500, tl[2].programkod);
            Assert.Equal(0m, tl[0].devertek);
            // the second outgoing item has only 50 left to cover 80, and the account is no foreign-currency bank
            Assert.Equal(0m, tl[1].devertek);
            Assert.Contains("3841", (string)args[4]);
            Assert.False(tl[3].kell);
        }

        // T003 weighted rate (Sulyoz, the Forintertek path when the period asks no FIFO): a payment (T) takes the average of the receipts (K) before it
        [Fact]
        public void Sulyozott_kiadas_arfolyama_a_bevetelek_atlaga()
        {
            var tl = new List<FifoAdat>
            {
                new FifoAdat { s20 = "K", devertek = 100m, arfolyam = 300m, programkod = 0 },
                new FifoAdat { s20 = "K", devertek = 100m, arfolyam = 320m, programkod = 0 },
                new FifoAdat { s20 = "T", devertek = 50m, arfolyam = 0m, programkod = 0 },
            };
            object[] args = { null, tl, false, "EUR", string.Empty, "3841", 0 };
            typeof(kontirdataprovider).GetMethod("Sulyoz", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Provider(), args);

            Assert.Equal(310m, tl[2].arfolyam);
            Assert.True(tl[2].kell);
            Assert.Equal((short)500, tl[2].programkod);
            Assert.Equal(string.Empty, (string)args[4]);
        }

        // T008 OBR / T0083 Excel változók: the formulas go through the kontír evaluator with its period names
        [Fact]
        public void Obr_keplet_a_kontir_kiertekelovel()
        {
            var kk = new KontirKiertekelo((ValtozoKiertekelesehezseged)FormatterServices.GetUninitializedObject(typeof(ValtozoKiertekelesehezseged)));
            kk.Evtol = 2024;
            kk.Eha = 0.5;
            Assert.True(kk.Kiertekeles("EVTOL*100+12*EHA"), kk.KifErr);
            Assert.Equal(202406.0, kk.doubleretek, 6);

            Assert.False(kk.Szintaktikaiellenorzes("EVTOL+1)"));
            Assert.StartsWith("Nincs nyito zarojel", kk.KifErr);
        }
    }
}
