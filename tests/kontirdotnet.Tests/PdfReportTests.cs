/*
 * Writes a list PDF through TPDFReport in the order its calls need: set the file name, page type
 * and font type; print the main header with FoFejlecPrint; configure table section r[1]; fill
 * cells with Celloszlopmodi and commit each row with Kiir; close with Veglegesit; then save with
 * pdfSave. Each file is read back with PdfPig to check page breaks, repeated headers and page
 * labels. Every test writes to its own GUID-named temporary file and deletes it in finally.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace kontirdotnet.Tests
{
    // 005 TPDFReport: a list as Akkpblista writes it (main header, table rows by Celloszlopmodi/Kiir, closing), read back from the PDF file
    public class PdfReportTests
    {
        [Fact]
        public void List_runs_over_two_pages_with_header_repeated_and_page_numbers()
        {
            // The GUID in the name keeps tests that run at the same time from writing to the same
            // file.
            var fname = Path.Combine(Path.GetTempPath(), "kontir_pdfreport_" + System.Guid.NewGuid().ToString("N") + ".pdf");
            var R = new TPDFReport("DebenuPDFLibraryDLL1014.dll", false);
            R.fname = fname;
            R.cegnev = "Próba Kft.";
            R.FoFejlec.tablak = "AKKPB";
            R.FoFejlec.listanev = "Analitikák listája";
            R.Oldaltipus = 0;
            R.Fonttipus = 1;
            R.FoFejlecPrint();
            // Column widths 20 + 20 + 60 add up to the tablaszelesseg of 100 set below.
            var s = R.r[1];
            s.fontsize = 8;
            s.oszlopokszama = 3;
            s.tablaszelesseg = 100;
            // With fejlecujoldalon true, the column header is repeated on each new page; the page
            // 2 assertion checks this.
            s.fejlecujoldalon = true;
            s.fejlecadat[0] = "Analitika kód"; s.szelesseg[0] = 20;
            s.fejlecadat[1] = "Főkönyvi szám"; s.szelesseg[1] = 20;
            s.fejlecadat[2] = "Megnevezés"; s.szelesseg[2] = 60;
            // Eighty rows at this font size overflow one page but fit in two, which the page count
            // assertion relies on.
            for (int i = 0; i < 80; i++)
            {
                R.Celloszlopmodi(0, "A" + i);
                R.Celloszlopmodi(1, "4" + i);
                R.Celloszlopmodi(2, "Árvíztűrő tükörfúrógép " + i);
                // Only the first row passes true, so the column header is printed once above it;
                // later rows pass false.
                R.Kiir(i == 0);
            }
            R.Veglegesit();
            R.kellsave = true;
            var b = new byte[1];
            try
            {
                // kellsave must be set before pdfSave, which writes the file and returns true on
                // success; b is passed by ref and its contents are not checked.
                Assert.True(R.pdfSave(ref b));
                using (var d = UglyToad.PdfPig.PdfDocument.Open(fname))
                {
                    Assert.Equal(2, d.NumberOfPages);
                    var p1 = string.Join(" ", d.GetPage(1).GetWords().Select(w => w.Text));
                    var p2 = string.Join(" ", d.GetPage(2).GetWords().Select(w => w.Text));
                    // The label "1/2 oldal" shows the page total is already final on page 1.
                    Assert.Contains("1/2 oldal", p1);
                    Assert.Contains("Analitikák listája", p1);
                    Assert.Contains("Cég:Próba Kft.", p1);
                    Assert.Contains("A0 40 Árvíztűrő tükörfúrógép 0", p1);
                    Assert.Contains("2/2 oldal Analitika kód Főkönyvi szám Megnevezés", p2);
                    Assert.Contains("A79 479 Árvíztűrő tükörfúrógép 79", p2);
                    // The last row must not also appear on page 1.
                    Assert.DoesNotContain("tükörfúrógép 79", p1);
                }
            }
            finally { File.Delete(fname); }
        }

        [Fact]
        public void Header_of_a_table_starting_at_the_page_bottom_goes_onto_the_new_page()
        {
            var fname = Path.Combine(Path.GetTempPath(), "kontir_pdfreport_" + System.Guid.NewGuid().ToString("N") + ".pdf");
            var R = new TPDFReport("DebenuPDFLibraryDLL1014.dll", false);
            R.fname = fname;
            R.Oldaltipus = 0;
            R.Fonttipus = 1;
            R.FoFejlecPrint();
            var s = R.r[1];
            s.oszlopokszama = 2;
            s.fejlecujoldalon = false;
            s.fejlecadat[0] = "Kód"; s.szelesseg[0] = 30;
            s.fejlecadat[1] = "Megnevezés"; s.szelesseg[1] = 70;
            // no room left on page 1: the first row (with its header, fejlecujoldalon false) starts page 2
            R.Alsomargo = R.PDF.PageHeight() - R.Felsomargo;
            R.Celloszlopmodi(0, "A1");
            R.Celloszlopmodi(1, "Első sor");
            R.Kiir(true);
            R.Veglegesit();
            R.kellsave = true;
            var b = new byte[1];
            try
            {
                Assert.True(R.pdfSave(ref b));
                using (var d = UglyToad.PdfPig.PdfDocument.Open(fname))
                {
                    // Page 1 keeps only the main header, so the single row forces exactly one more
                    // page.
                    Assert.Equal(2, d.NumberOfPages);
                    var p2 = string.Join(" ", d.GetPage(2).GetWords().Select(w => w.Text));
                    // The header moves with the row even though fejlecujoldalon is false, because
                    // Kiir(true) asked for it with that row.
                    Assert.Contains("Kód Megnevezés", p2);
                    Assert.Contains("A1 Első sor", p2);
                }
            }
            finally { File.Delete(fname); }
        }
    }
}
