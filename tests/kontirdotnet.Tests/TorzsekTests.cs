using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Törzsek: the rules behind the master-data windows of treetorzsek that run without WPF
    public class TorzsekTests
    {
        [Fact]
        public void Leiras_szerinti_kereses_minden_szot_megkovetel_az_ureseket_kihagyja()
        {
            // felbonttipwind / eszkozwind, cb_order "Leírás"/"Megnevezés": save.Where(x => (x.nev ?? "").ToUpper().ContainsAnyAnd(tb_src.Text.ToUpper().Split(' ')))
            string nev = "Központi raktár targonca".ToUpper();
            Assert.True(nev.ContainsAnyAnd("targ raktár  közp".ToUpper().Split(' ')));
            Assert.False(nev.ContainsAnyAnd("targ iroda".ToUpper().Split(' ')));
            Assert.True("".ContainsAnyAnd("".Split(' ')));
            Assert.False("".ContainsAnyAnd("X".Split(' ')));
        }
    }
}
