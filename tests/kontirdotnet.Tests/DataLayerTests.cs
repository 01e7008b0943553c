using Xunit;

namespace kontirdotnet.Tests
{
    // 005 data layer
    public partial class DataLayerTests
    {
        [Fact]
        public void Regread_refuses_a_key_program_stays_demo()
        {
            var rr = new cbar.regread();
            Assert.False(rr.regread_string("ABCD-EFGH-IJKL-MNOP-QRST", "REGKOD_PLACEHOLDER_1"));
            Assert.Equal(0, rr.Reg_pkod);
            Assert.False(rr.Berelt);
            Assert.Equal(string.Empty, rr.Reg_ceg);
        }
    }
}
