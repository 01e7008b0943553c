/*
 * Checks strproc's rounding, culture-independent date parameters, document-number stepping and
 * string helpers.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 data layer: strproc's date, number and document-number helpers that the windows and lists use
    // (the parameter-sheet round trip itself is in ParameterekTests)
    public partial class DataLayerTests
    {
        [Fact]
        public void Strproc_mker_kerekit_a_megadott_helyiertekre_felfele_a_felnel()
        {
            // Halves round away from zero (2.5 → 3, −2.5 → −3). Given 0 or 2, it rounds to that
            // many decimals; given 5 or 100, it rounds to the nearest multiple (7.4 → 5, 7.5 → 10,
            // 1250 → 1300). Given 7, 1.23456 comes back unchanged, and a null decimal gives 0.
            Assert.Equal(3, strproc.mker(2.5, 0));
            Assert.Equal(-3, strproc.mker(-2.5, 0));
            Assert.Equal(0.13, strproc.mker(0.125, 2));
            Assert.Equal(5, strproc.mker(7.4, 5));
            Assert.Equal(10, strproc.mker(7.5, 5));
            Assert.Equal(1300, strproc.mker(1250.0, 100));
            Assert.Equal(12.34m, strproc.mker(12.3449m, 2));
            Assert.Equal(0m, strproc.mker((decimal?)null, 2));
            Assert.Equal(1.23456, strproc.mker(1.23456, 7));
        }

        [Fact]
        public void Strproc_datum_parameter_a_magyar_gepen_visszaolvashato_rosszra_alapertek()
        {
            var regi = Thread.CurrentThread.CurrentCulture;
            // Under hu-HU the stored text is still 2024.03.15 10:20:30 and reads back to the same
            // DateTime. Text that is not a date gives the default passed in.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("hu-HU");
            try
            {
                string lap = "<params></params>";
                var d = new DateTime(2024, 3, 15, 10, 20, 30);
                strproc.SetDatumParam(ref lap, "zarasdatum", d);
                Assert.Contains("2024.03.15 10:20:30", lap);
                Assert.Equal(d, strproc.FindDateParam(lap, "zarasdatum", DateTime.MinValue));
                strproc.SetStringParam(ref lap, "zarasdatum", "nincs");
                Assert.Equal(DateTime.MinValue, strproc.FindDateParam(lap, "zarasdatum", DateTime.MinValue));
                Assert.Equal("2024.03.05", strproc.FibDateToStr(new DateTime(2024, 3, 5)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = regi;
            }
        }

        [Fact]
        public void Strproc_bizonylatszam_leptetes_es_szamlaszam_minta()
        {
            // The trailing number is stepped with its width kept (0099 → 0100), and text with no
            // digits comes back unchanged. With true the leading number is stepped, with false the
            // trailing one.
            Assert.Equal("SZ-0100", strproc.IncrementBizAzon("SZ-0099"));
            Assert.Equal("SZ-A", strproc.IncrementBizAzon("SZ-A"));
            Assert.Equal("SZ-123456790", strproc.IncrementBizAzon("SZ-123456789"));
            Assert.Equal("0100/A", strproc.IncrementBizAzon("0099/A", true));
            Assert.Equal("A/010", strproc.IncrementBizAzon("A/009", false));
            Assert.True(strproc.SzamMeglel("38,454", "4541"));
            Assert.False(strproc.SzamMeglel("38,454", "455"));
            // An empty pattern gives false.
            Assert.False(strproc.SzamMeglel("38,454", ""));
            // Columns are one-based: 26 is Z, 27 AA, 28 AB.
            Assert.Equal("AB", strproc.GetStandardExcelColumnName(28));
        }

        // MindStringCsere replaces until none is left; a replacement that holds the searched text is replaced once
        [Fact]
        public void MindStringCsere_a_keresettet_tartalmazo_csereszoveggel_is_vegez()
        {
            // Four spaces shrink to one through repeated passes: four, then two, then one.
            Assert.Equal("a b", "a    b".MindStringCsere("  ", " "));
            // Runs on a task with a 5-second wait, so a replace loop that never ends fails the
            // test instead of hanging it.
            var csere = Task.Run(() => "a\nb".MindStringCsere("\n", "\r\n"));
            Assert.True(csere.Wait(5000));
            Assert.Equal("a\r\nb", csere.Result);
        }
    }
}
