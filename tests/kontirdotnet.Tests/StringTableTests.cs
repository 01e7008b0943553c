using Xunit;

namespace kontirdotnet.Tests
{
    // 005 string table (fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln) read through StringExtensions
    public class StringTableTests
    {
        [Fact]
        public void Strzero_pads_from_the_left_with_zeros_read_from_the_table()
        {
            Assert.Equal("0000042", " 42".strzero(7));
        }
    }
}
