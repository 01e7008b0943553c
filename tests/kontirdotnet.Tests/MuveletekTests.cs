using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Műveletek (muvelettree): the rules under the operations that run without a database
    public class MuveletekTests
    {
        static kontirdataprovider Provider()
        {
            // the constructor opens the EF context; these rules don't touch it
            return (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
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

        // T004 Átvezetés: the list takes the cash and bank rows (konyvtip 1, 2) that settle an invoice (s40) on the customer
        // accounts of the period sheet (kt_*_vevo, as altparfokonyviszamok writes them) or, for suppliers, on the kt_*_szall ones;
        // the text is T-SQL once EF puts its parameters in place of {0} and {1}
        [Fact]
        public void Atvezetes_lista_a_partnerszamlak_kiegyenlitesei()
        {
            string alt = "<params><kt_belf_vevo_fkszamok>311</kt_belf_vevo_fkszamok><kt_kulf_vevo_fkszamok>313</kt_kulf_vevo_fkszamok>"
                + "<kt_belf_szall_fkszamok>454</kt_belf_szall_fkszamok></params>";
            MethodInfo m = typeof(kontirdataprovider).GetMethod("AfaAtvezetesSqlOsszeallit", BindingFlags.NonPublic | BindingFlags.Instance);
            string vevo = (string)m.Invoke(Provider(), new object[] { new Listaparams { vevok = true }, alt });
            string szall = (string)m.Invoke(Provider(), new object[] { new Listaparams { vevok = false }, alt });

            Assert.Contains("(k.s25 like '311%' or k.s25 like '313%') or (k.s27 like '311%' or k.s27 like '313%')", vevo);
            Assert.Contains("k.konyvtip in (1, 2)", vevo);
            Assert.DoesNotContain("454", vevo);
            Assert.Contains("(k.s25 like '454%') or (k.s27 like '454%')", szall);
            IList<ParseError> hibak;
            new TSql150Parser(false).Parse(new StringReader(vevo.Replace("{0}", "@p0").Replace("{1}", "@p1")), out hibak);
            Assert.Empty(hibak);
        }
    }
}
