using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Listák: T016 excellista. KontirNevToken's period is static: the tests that set it share one collection.
    [Collection("KontirNevToken")]
    public class KartonListaTests
    {
        static kexsor Sor(short lap, string oszlop, int sor, short tipus, string keplet)
        {
            return new kexsor { munkafuzet_id = lap, range_col1 = oszlop, range_row1 = sor, range_type = tipus, range_keplet = keplet };
        }

        // the evaluator writes each kexsor formula into the template: a row or column month by month, a cell over the whole
        // period, a text insertion into the template's own text; a bad formula goes to par.err and leaves its cell empty
        [Fact]
        public void Excellista_kepletek_a_sablon_celláiba()
        {
            // csvcreate's constructors name prgvar's Excel folder; the template is set up here as excellistakieretekel loads it
            var exc = (csvcreate)FormatterServices.GetUninitializedObject(typeof(csvcreate));
            exc.oWB = new Spire.Xls.Workbook();
            exc.oSheet = exc.oWB.Worksheets[0];
            exc.oWB.Worksheets[1].Range["A1"].Text = "Év: {0}";
            exc.filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

            var sorok = new ObservableCollection<kexsor>
            {
                Sor(0, "B", 2, 0, "=EVTOL"),
                Sor(0, "A", 5, 1, "=EVIG*10"),
                Sor(0, "F", 1, 2, "=EVIG-EVTOL"),
                Sor(1, "A", 1, 3, "=EVTOL"),
                Sor(0, "H", 1, 2, "Bevétel"),
                Sor(0, "H", 2, 2, "=EVTOL+1)"),
            };
            var par = new Listaparams { datumtol = new DateTime(2024, 11, 15), datumig = new DateTime(2025, 1, 10) };
            var kiertekelo = new KontirKiertekelo((ValtozoKiertekelesehezseged)FormatterServices.GetUninitializedObject(typeof(ValtozoKiertekelesehezseged)))
            {
                Evtol = 2024, Evig = 2025, Hotol = 11, Hoig = 1
            };
            var provider = (kontirdataprovider)FormatterServices.GetUninitializedObject(typeof(kontirdataprovider));
            provider.Print_ListaLista_churn(new BackgroundWorker { WorkerReportsProgress = true }, sorok, 122, par.datumtol, par.datumig, false,
                null, null, null, exc, null, kiertekelo, par);
            exc.Saveas();

            var wb = new Spire.Xls.Workbook();
            wb.LoadFromFile(exc.filename);
            File.Delete(exc.filename);
            var lap = wb.Worksheets[0];
            // November, December 2024, January 2025
            Assert.Equal(new[] { 2024.0, 2024.0, 2025.0 }, new[] { lap.Range["B2"].NumberValue, lap.Range["C2"].NumberValue, lap.Range["D2"].NumberValue });
            Assert.Equal(new[] { 20240.0, 20240.0, 20250.0 }, new[] { lap.Range["A5"].NumberValue, lap.Range["A6"].NumberValue, lap.Range["A7"].NumberValue });
            Assert.Equal(string.Empty, lap.Range["E2"].Value);
            Assert.Equal(1.0, lap.Range["F1"].NumberValue);
            Assert.Equal("Év: 2024", wb.Worksheets[1].Range["A1"].Value);
            Assert.Equal("Bevétel", lap.Range["H1"].Value);
            Assert.Equal(string.Empty, lap.Range["H2"].Value);
            Assert.StartsWith("=EVTOL+1) hiba: ", par.err);
        }
    }
}
