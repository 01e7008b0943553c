// Stand-in for Spire.Xls.Workbook (E-iceblue Spire.XLS, commercial, not served).
// Only the members that kontirdotnet, its plug-ins and banklib call. The spreadsheet work is handed on to ClosedXML:
// workbooks are read and written as Office Open XML (.xlsx/.xlsm); CSV is read and written here.
// FileFormat.PDF writes each sheet's used range as text on A4 pages through PDFsharp 6.2.4 (cells as shown, columns as wide as
// in the sheet; no borders, colours or merged cells).
// Not done by this stand-in: Excel 97-2003 binary (.xls) and encrypted files are not read (NotSupportedException),
// ExcelVersion.Version97to2003 is written as Office Open XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Spire.Xls
{
    public enum ExcelVersion
    {
        Version97to2003,
        Version2007,
        Version2010
    }

    public enum FileFormat
    {
        CSV,
        Xlsm,
        PDF
    }

    public class Workbook : IDisposable
    {
        internal XLWorkbook xl;

        // A new workbook holds three empty sheets, so Worksheets[0..2] are there before anything is added.
        public Workbook()
        {
            xl = new XLWorkbook();
            for (int i = 1; i <= 3; i++) xl.AddWorksheet("Sheet" + i);
            Version = ExcelVersion.Version2010;
        }

        public ExcelVersion Version { get; set; }
        public string OpenPassword { get; set; }

        public WorksheetsCollection Worksheets => new WorksheetsCollection(this);

        public Worksheet ActiveSheet
        {
            get
            {
                var ws = xl.Worksheets.FirstOrDefault(w => w.TabActive) ?? xl.Worksheets.First();
                return new Worksheet(ws);
            }
        }

        public NameRangeCollection NameRanges => new NameRangeCollection(this);

        // .csv: comma-separated text; anything else: an Office Open XML workbook.
        public void LoadFromFile(string fileName)
        {
            if (string.Equals(Path.GetExtension(fileName), ".csv", StringComparison.OrdinalIgnoreCase))
                LoadFromFile(fileName, ",");
            else
                Betolt(fileName);
        }

        public void LoadFromFile(string fileName, ExcelVersion version)
        {
            Betolt(fileName);
        }

        public void LoadFromFile(string fileName, string separator)
        {
            LoadFromFile(fileName, separator, 1, 1, ExcelVersion.Version2007, Encoding.Default);
        }

        // CSV: every field is kept as the text that stands in the file, from (row, column) on, in the first sheet.
        public void LoadFromFile(string fileName, string separator, int row, int column, ExcelVersion version, Encoding encoding)
        {
            string szoveg;
            using (var sr = new StreamReader(fileName, encoding, true))
                szoveg = sr.ReadToEnd();
            var uj = new XLWorkbook();
            var ws = uj.AddWorksheet("Sheet1");
            int r = row;
            foreach (var mezok in CsvSorok(szoveg, separator))
            {
                for (int i = 0; i < mezok.Count; i++)
                    if (mezok[i].Length > 0) ws.Cell(r, column + i).SetValue(mezok[i]);
                r++;
            }
            Csere(uj);
        }

        public void UnProtect()
        {
            if (xl.IsProtected)
            {
                if (xl.IsPasswordProtected) xl.Unprotect(OpenPassword ?? string.Empty);
                else xl.Unprotect();
            }
        }

        public void CalculateAllValue()
        {
            xl.RecalculateAllFormulas();
        }

        public void SaveToFile(string fileName)
        {
            if (string.Equals(Path.GetExtension(fileName), ".csv", StringComparison.OrdinalIgnoreCase))
                SaveToFile(fileName, FileFormat.CSV);
            else
                OpenXmlMent(fileName, false);
        }

        public void SaveToFile(string fileName, ExcelVersion version)
        {
            OpenXmlMent(fileName, false);
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            switch (fileFormat)
            {
                case FileFormat.CSV:
                    CsvMent(fileName);
                    break;
                case FileFormat.Xlsm:
                    OpenXmlMent(fileName, true);
                    break;
                case FileFormat.PDF:
                    PdfMent(fileName);
                    break;
                default:
                    throw new NotSupportedException("A Spire.Xls helyettesítő nem készít " + fileFormat + " fájlt.");
            }
        }

        public void Dispose()
        {
            xl?.Dispose();
            xl = null;
        }

        private void Betolt(string fileName)
        {
            byte[] tartalom = File.ReadAllBytes(fileName);
            if (tartalom.Length < 4 || tartalom[0] != (byte)'P' || tartalom[1] != (byte)'K')
                throw new NotSupportedException("Csak Office Open XML (.xlsx) munkafüzet olvasható: " + fileName);
            Csere(new XLWorkbook(new MemoryStream(tartalom)));
        }

        private void Csere(XLWorkbook uj)
        {
            xl?.Dispose();
            xl = uj;
        }

        private void OpenXmlMent(string fileName, bool makros)
        {
            // ClosedXML keeps the stream it last saved to, so it is not disposed here.
            var ms = new MemoryStream();
            xl.SaveAs(ms);
            byte[] tartalom = ms.ToArray();
            if (makros)
            {
                // .xlsm: the same package with the macro-enabled workbook content type
                var ms2 = new MemoryStream();
                ms2.Write(tartalom, 0, tartalom.Length);
                using (var doc = SpreadsheetDocument.Open(ms2, true))
                    doc.ChangeDocumentType(SpreadsheetDocumentType.MacroEnabledWorkbook);
                tartalom = ms2.ToArray();
            }
            File.WriteAllBytes(fileName, tartalom);
        }

        // The active sheet as text, fields as they are shown, separated by the list separator of the current culture.
        private void CsvMent(string fileName)
        {
            string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            var ws = ActiveSheet.xl;
            var sb = new StringBuilder();
            var used = ws.RangeUsed();
            if (used != null)
            {
                int c0 = used.RangeAddress.FirstAddress.ColumnNumber, c1 = used.RangeAddress.LastAddress.ColumnNumber;
                for (int r = used.RangeAddress.FirstAddress.RowNumber; r <= used.RangeAddress.LastAddress.RowNumber; r++)
                {
                    for (int c = c0; c <= c1; c++)
                    {
                        if (c > c0) sb.Append(sep);
                        string mezo = ws.Cell(r, c).GetFormattedString(CultureInfo.CurrentCulture);
                        if (mezo.Contains(sep) || mezo.Contains("\"") || mezo.Contains("\n") || mezo.Contains("\r"))
                            mezo = "\"" + mezo.Replace("\"", "\"\"") + "\"";
                        sb.Append(mezo);
                    }
                    sb.Append("\r\n");
                }
            }
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }

        // Every sheet that holds anything, row by row from its first used row and column: the text as the cell shows it,
        // at the column's left edge (Excel's width in characters: 7 px a character and 5 px padding, at 96 dpi), rows as high as
        // in the sheet; a row that does not fit goes on a new A4 page.
        private void PdfMent(string fileName)
        {
            const double margo = 40;
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            var font = new XFont("Arial", 10);
            using (var doc = new PdfDocument())
            {
                foreach (var ws in xl.Worksheets)
                {
                    var used = ws.RangeUsed();
                    if (used == null) continue;
                    int r0 = used.RangeAddress.FirstAddress.RowNumber, r1 = used.RangeAddress.LastAddress.RowNumber;
                    int c0 = used.RangeAddress.FirstAddress.ColumnNumber, c1 = used.RangeAddress.LastAddress.ColumnNumber;
                    PdfPage lap = null;
                    XGraphics gfx = null;
                    double y = 0;
                    for (int r = r0; r <= r1; r++)
                    {
                        double h = ws.Row(r).Height;
                        if (gfx == null || y + h > lap.Height.Point - margo)
                        {
                            gfx?.Dispose();
                            lap = doc.AddPage();
                            lap.Size = PageSize.A4;
                            gfx = XGraphics.FromPdfPage(lap);
                            y = margo;
                        }
                        double x = margo;
                        for (int c = c0; c <= c1; c++)
                        {
                            string szoveg = ws.Cell(r, c).GetFormattedString(CultureInfo.CurrentCulture);
                            if (szoveg.Length > 0) gfx.DrawString(szoveg, font, XBrushes.Black, x + 2, y + h - 3);
                            x += (ws.Column(c).Width * 7 + 5) * 0.75;
                        }
                        y += h;
                    }
                    gfx?.Dispose();
                }
                if (doc.PageCount == 0) doc.AddPage().Size = PageSize.A4;
                doc.Save(fileName);
            }
        }

        internal static IEnumerable<List<string>> CsvSorok(string szoveg, string separator)
        {
            var mezok = new List<string>();
            var mezo = new StringBuilder();
            bool idezet = false;
            int i = 0;
            while (i < szoveg.Length)
            {
                char ch = szoveg[i];
                if (idezet)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < szoveg.Length && szoveg[i + 1] == '"') { mezo.Append('"'); i += 2; continue; }
                        idezet = false; i++; continue;
                    }
                    mezo.Append(ch); i++; continue;
                }
                if (ch == '"' && mezo.Length == 0) { idezet = true; i++; continue; }
                if (string.CompareOrdinal(szoveg, i, separator, 0, separator.Length) == 0)
                {
                    mezok.Add(mezo.ToString()); mezo.Clear(); i += separator.Length; continue;
                }
                if (ch == '\r' || ch == '\n')
                {
                    mezok.Add(mezo.ToString()); mezo.Clear();
                    yield return mezok;
                    mezok = new List<string>();
                    if (ch == '\r' && i + 1 < szoveg.Length && szoveg[i + 1] == '\n') i++;
                    i++; continue;
                }
                mezo.Append(ch); i++;
            }
            if (mezo.Length > 0 || mezok.Count > 0)
            {
                mezok.Add(mezo.ToString());
                yield return mezok;
            }
        }
    }

    public class WorksheetsCollection
    {
        private readonly Workbook wb;
        internal WorksheetsCollection(Workbook wb) { this.wb = wb; }

        public Worksheet this[int index] => new Worksheet(wb.xl.Worksheet(index + 1));
        public int Count => wb.xl.Worksheets.Count;
        public Worksheet Add(string name) => new Worksheet(wb.xl.AddWorksheet(name));
    }

    public class NameRangeCollection
    {
        private readonly Workbook wb;
        internal NameRangeCollection(Workbook wb) { this.wb = wb; }

        private List<IXLDefinedName> Nevek => wb.xl.DefinedNames.ToList();

        public int Count => Nevek.Count;
        public NameRange this[int index] => new NameRange(wb, Nevek[index]);

        public NameRange GetByName(string name)
        {
            var dn = Nevek.FirstOrDefault(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
            return dn == null ? null : new NameRange(wb, dn);
        }
    }

    public class NameRange
    {
        private readonly Workbook wb;
        private IXLDefinedName dn;
        internal NameRange(Workbook wb, IXLDefinedName dn) { this.wb = wb; this.dn = dn; }

        public string Name => dn.Name;

        public CellRange RefersToRange
        {
            get
            {
                var r = dn.Ranges.FirstOrDefault();
                return r == null ? null : new CellRange(new Worksheet(r.Worksheet), r);
            }
            set
            {
                string nev = dn.Name;
                wb.xl.DefinedNames.Delete(nev);
                dn = wb.xl.DefinedNames.Add(nev, value.xl);
            }
        }
    }
}
