using System;
using System.IO;
using ClosedXML.Excel;
using kontirdotnet.listak;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 Listák (listaktree)
    public class ListakTests
    {
        // korosított lista: a sor összesen = nem lejárt + a lejárt sávok (a lekérdezés "lejart" oszlopa a sávok összege, nem adódik újra hozzá)
        [Fact]
        public void Korositott_lista_osszesen_a_savokbol_es_a_nem_lejartbol()
        {
            var sor = new korosítottlista { nondum = 100m, lejart = 60m, lejart30 = 10m, lejart60 = 20m, lejart90 = 30m };
            Assert.Equal(160m, sor.osszesen);
            var tetel = new korosítottlista { nemlejart = 5m, lejart180 = 7m, lejartreg = 1m };
            Assert.Equal(13m, tetel.osszesen);
        }

        // Excel kimenet: a lista sorai a Spire helyettesítőn át .xlsx-be, szám, szöveg, dátum és összegképlet; CSV módban ';' a szövegben nem vág oszlopot
        [Fact]
        public void Lista_sorai_xlsx_be_es_csv_be()
        {
            string fn = Path.Combine(Path.GetTempPath(), "listak_" + Guid.NewGuid().ToString("N") + ".xlsx");
            var csv = new csvcreate();
            csv.filename = fn;
            csv.Cellamodi(1, "Minta Kft", csvCellState.texString);
            csv.Cellamodi(2, 1234.5m);
            csv.Cellamodi(3, new DateTime(2024, 3, 31));
            csv.Write(true);
            csv.Cellamodi(1, "Példa Bt", csvCellState.texString);
            csv.Cellamodi(2, (decimal?)null);
            csv.Cellamodi(3, (DateTime?)null);
            csv.Write(true);
            csv.writesumformula(3, 2, 1, 2, 2, 2);
            csv.Save();
            using (var wb = new XLWorkbook(fn))
            {
                var ws = wb.Worksheet(1);
                Assert.Equal("Minta Kft", ws.Cell(1, 1).GetString());
                Assert.Equal(1234.5, ws.Cell(1, 2).GetDouble());
                Assert.Equal("2024.03.31", ws.Cell(1, 3).GetString());
                Assert.Equal(0d, ws.Cell(2, 2).GetDouble());
                Assert.Equal("SUM(B1:B2)", ws.Cell(3, 2).FormulaA1);
            }
            File.Delete(fn);

            var txt = new csvcreate();
            txt.csv = true;
            txt.filename = Path.ChangeExtension(fn, ".csv");
            txt.Cellamodi(1, "Nagy; és Társa", csvCellState.texString);
            txt.Cellamodi(2, 2m);
            txt.Write(true);
            txt.Save();
            string[] sorok = File.ReadAllLines(txt.filename);
            Assert.Equal("Nagy  és Társa;" + string.Format(prgvar.numformat, 2m), sorok[0].TrimStart('\uFEFF'));
            File.Delete(txt.filename);
        }

        // a munkaszám- és excel lista, a folyószámla lista azt a kulcsot olvassa, amelyen a paraméterlap (mezőnévvel) és az egyenlegközlő írja
        [Fact]
        public void Listak_a_parameterlap_kulcsait_olvassak()
        {
            string hp = "<parameterek/>";
            strproc.SetBooleanParam(ref hp, "kt_mkell", true);
            strproc.SetBooleanParam(ref hp, "kt_khkell", false);
            strproc.SetBooleanParam(ref hp, "kt_kvkell", true);
            strproc.SetStringParam(ref hp, "szamlaszamk2", "454");
            Assert.True(strproc.FindBooleanParam(hp, prgvar.MIF00200_mkell, false));
            Assert.False(strproc.FindBooleanParam(hp, prgvar.paramnevek[81], true));
            Assert.True(strproc.FindBooleanParam(hp, prgvar.paramnevek[80], false));
            Assert.Equal("454", hp.FindStringParam("5f90f550-1a94-463f-bd8f-908e2f0da320"));
            Assert.Equal(string.Empty, hp.FindStringParam("0212070a-43b8-4f05-a065-0fc9b70b286c"));
        }
    }
}
