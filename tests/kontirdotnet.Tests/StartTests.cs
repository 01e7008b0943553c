using System.Runtime.Serialization;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 start: a new company has no period, so MainWindow opens treeparam at T004 (idoszakok); the first period
    // (idoszakpopup offers no template for it) reaches kontirdataprovider.IdoszakMuv with new sablon()
    public class StartTests
    {
        // IdoszakMuv runs IdoszakParamFeldolgoz inside its transaction: without a template it must neither read a file
        // nor run SQL, or the new period is rolled back
        [Fact]
        public void Elso_idoszak_sablon_nelkul_nem_olvas_fajlt()
        {
            var provider = (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            provider.IdoszakParamFeldolgoz(null, new sablon(), 1, 0);
        }
    }
}
