// Stand-in for Spire.Xls.Worksheet and Spire.Xls.CellRange (E-iceblue Spire.XLS, commercial, not served).
// Only the members that the callers use; each works on a ClosedXML sheet or range.
// Range[row, col] and the other indexers address the sheet (1-based); Rows and Cells are 0-based arrays
// over the used range, as the callers index them.
using System;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;

namespace Spire.Xls
{
    public class Worksheet
    {
        internal readonly IXLWorksheet xl;
        internal Worksheet(IXLWorksheet xl) { this.xl = xl; }

        public string Name
        {
            get { return xl.Name; }
            set { xl.Name = value; }
        }

        // The used range (A1 on an empty sheet); its indexers reach any cell of the sheet.
        public CellRange Range => new CellRange(this, (IXLRange)xl.RangeUsed() ?? xl.Range(1, 1, 1, 1));

        public CellRange[] Rows
        {
            get
            {
                var used = xl.RangeUsed(XLCellsUsedOptions.All);
                if (used == null) return new CellRange[0];
                return used.Rows().Select(r => new CellRange(this, r.AsRange())).ToArray();
            }
        }

        public int LastRow => xl.LastRowUsed(XLCellsUsedOptions.All)?.RowNumber() ?? 0;
        public int LastColumn => xl.LastColumnUsed(XLCellsUsedOptions.All)?.ColumnNumber() ?? 0;
        public int LastDataRow => xl.LastRowUsed(XLCellsUsedOptions.AllContents)?.RowNumber() ?? 0;

        public double DefaultColumnWidth
        {
            get { return xl.ColumnWidth; }
            set { xl.ColumnWidth = value; }
        }

        public void AutoFitColumn(int column)
        {
            xl.Column(column).AdjustToContents();
        }

        public void SetColumnWidth(int column, double width)
        {
            xl.Column(column).Width = width;
        }

        // A new empty row at rowIndex; the rows from there on move down.
        public void InsertRow(int rowIndex)
        {
            xl.Row(rowIndex).InsertRowsAbove(1);
        }
    }

    public class CellRange
    {
        internal readonly IXLRange xl;
        private readonly Worksheet ws;

        internal CellRange(Worksheet ws, IXLRange xl)
        {
            this.ws = ws;
            this.xl = xl;
        }

        public Worksheet Worksheet => ws;

        public CellRange this[int row, int column] => new CellRange(ws, ws.xl.Range(row, column, row, column));

        public CellRange this[int row, int column, int lastRow, int lastColumn] => new CellRange(ws, ws.xl.Range(row, column, lastRow, lastColumn));

        // A1 address ("B3", "A1:C5") or a defined name; null where neither is found.
        public CellRange this[string name]
        {
            get
            {
                if (XLHelper.IsValidRangeAddress(name) || XLHelper.IsValidA1Address(name))
                    return new CellRange(ws, ws.xl.Range(name));
                IXLDefinedName dn;
                if (ws.xl.DefinedNames.TryGetValue(name, out dn) || ws.xl.Workbook.DefinedNames.TryGetValue(name, out dn))
                {
                    var r = dn.Ranges.FirstOrDefault();
                    if (r != null) return new CellRange(new Worksheet(r.Worksheet), r);
                }
                return null;
            }
        }

        public CellRange[] Cells => xl.Cells().Select(c => new CellRange(ws, c.AsRange())).ToArray();

        public int Row => xl.RangeAddress.FirstAddress.RowNumber;
        public int Column => xl.RangeAddress.FirstAddress.ColumnNumber;
        public int LastRow => xl.RangeAddress.LastAddress.RowNumber;
        public int LastColumn => xl.RangeAddress.LastAddress.ColumnNumber;

        private IXLCell Cella => xl.FirstCell();

        // The value as text: numbers and dates in the current culture, "" for an empty cell.
        public string Value
        {
            get
            {
                var v = Cella.Value;
                switch (v.Type)
                {
                    case XLDataType.Blank: return string.Empty;
                    case XLDataType.Number: return v.GetNumber().ToString(CultureInfo.CurrentCulture);
                    case XLDataType.DateTime: return v.GetDateTime().ToString(CultureInfo.CurrentCulture);
                    case XLDataType.TimeSpan: return v.GetTimeSpan().ToString();
                    case XLDataType.Boolean: return v.GetBoolean() ? "TRUE" : "FALSE";
                    case XLDataType.Text: return v.GetText();
                    default: return v.ToString();
                }
            }
        }

        // The typed value: double, DateTime, bool, string; "" for an empty cell.
        public object Value2
        {
            get
            {
                var v = Cella.Value;
                switch (v.Type)
                {
                    case XLDataType.Blank: return string.Empty;
                    case XLDataType.Number: return v.GetNumber();
                    case XLDataType.DateTime: return v.GetDateTime();
                    case XLDataType.TimeSpan: return v.GetTimeSpan();
                    case XLDataType.Boolean: return v.GetBoolean();
                    case XLDataType.Text: return v.GetText();
                    default: return v.ToString();
                }
            }
            set
            {
                XLCellValue v;
                if (value == null) v = Blank.Value;
                else if (value is string s) v = s;
                else if (value is DateTime d) v = d;
                else if (value is bool b) v = b;
                else if (value is TimeSpan t) v = t;
                else if (value is IConvertible) v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                else v = value.ToString();
                foreach (var c in xl.Cells(false)) c.SetValue(v);
            }
        }

        // The text shown in the cell; setting it stores text.
        public string Text
        {
            get { return Cella.GetFormattedString(CultureInfo.CurrentCulture); }
            set { Value2 = value ?? string.Empty; }
        }

        public string NumberText => Cella.GetFormattedString(CultureInfo.CurrentCulture);

        public double NumberValue
        {
            get { return Cella.Value.IsNumber ? Cella.Value.GetNumber() : 0; }
            set { Value2 = value; }
        }

        public string NumberFormat
        {
            get
            {
                string f = Cella.Style.NumberFormat.Format;
                return string.IsNullOrEmpty(f) ? "General" : f;
            }
            set { xl.Style.NumberFormat.Format = value; }
        }

        public string Formula
        {
            get { return Cella.HasFormula ? "=" + Cella.FormulaA1 : string.Empty; }
            set { xl.FormulaA1 = value != null && value.StartsWith("=") ? value.Substring(1) : value; }
        }
    }
}
