/*
 * Buffers one row of up to 50 cell values at a time and writes it either as a semicolon-separated
 * line into a text buffer or into a Spire.Xls worksheet, then saves the result as CSV, Excel or
 * PDF. Callers fill slots with Cellamodi (1-based column numbers), call Write to emit the row and
 * advance the row counter, and call Save at the end. The csv flag picks which path Write and Save
 * take, and it is forced on if the workbook cannot be created or loaded. Other members read or
 * write single cells, switch sheets, and fill a named range of a template from a database reader.
 */
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace kontirdotnet
{

    public partial class csvcreate
    {
        /// <summary>
        /// Fixed pool of maxcell slots, created once in every constructor and reused for each row;
        /// a slot is emitted only while its state is not texNotUsed.
        /// </summary>
        public List<celldata> data;
        private int maxcell = 50;

        /// <summary>
        /// Setting Listakod rebuilds filename from the current csv flag, so csv must be settled
        /// before the property is set; otherwise the extension will not match the format Save
        /// writes.
        /// </summary>
        private int listakod = 0;
        public int Listakod
        {
            get { return listakod; }
            set
            {
                listakod = value;
                if (csv)
                {
                    filename = prgvar.ExcelDir + "Excel" + listakod.ToString() + "_" + prgvar.Aktuseradat.kruserid.ToString() + ".csv";
                }
                else
                {
                    filename = prgvar.ExcelDir + "Excel" + listakod.ToString() + "_" + prgvar.Aktuseradat.kruserid.ToString() + ".xls";
                }
            }
        }

        /// <summary>
        /// Last data row of the loaded sheet, taken from the template by the loading constructors
        /// and Sheetcsere; it stays 0 otherwise.
        /// </summary>
        public int maxsor;
        public int maxcol;
        public bool csv;
        public Workbook oWB;
        public Worksheet oSheet;
        public string oSheetname;
        /// <summary>
        /// 1-based worksheet row that the next Write or WriteII fills; each call increments it in
        /// workbook mode.
        /// </summary>
        public int row;
        /// <summary>
        /// True once a template file was loaded; Write then skips column auto-fit so the template's
        /// own widths are kept.
        /// </summary>
        private bool betolt;
        public string filename;
        public StringBuilder sb;
        public csvcreate()
        {
            data = new List<celldata>();
            maxsor = 0;
            maxcol = 0;
            csv = false;
            row = 1;
            betolt = false;
            filename = prgvar.ExcelDir + "Excel0.xls";
            sb = new StringBuilder();
            for (int i = 0; i < maxcell; i++)
            {
                celldata adat = new celldata();
                data.Add(adat);
            }
            // If creating the workbook throws, the object falls back to CSV mode instead of
            // failing.
            if (csv == false)
            {
                try
                {
                    oWB = new Workbook();
                    oWB.Version = Spire.Xls.ExcelVersion.Version2010;
                    oSheet = oWB.Worksheets[0];
                    oSheet.DefaultColumnWidth = 12;
                }
                catch
                {
                    csv = true;
                }
            }
        }
        /// <summary>
        /// Loads the workbook from xltname if the file exists, otherwise keeps an empty workbook;
        /// in both cases the first sheet becomes the target and its last data row goes into maxsor.
        /// </summary>
        public csvcreate(string xltname)
        {
            data = new List<celldata>();
            maxsor = 0;
            maxcol = 0;
            csv = false;
            row = 1;
            betolt = false;
            filename = prgvar.ExcelDir + "Excel0.xls";
            sb = new StringBuilder();
            for (int i = 0; i < maxcell; i++)
            {
                celldata adat = new celldata();
                data.Add(adat);
            }
            if (csv == false)
            {
                try
                {
                    oWB = new Workbook();
                    if (File.Exists(xltname))
                    {
                        oWB.LoadFromFile(xltname);
                        betolt = true;
                    }
                    oSheet = oWB.Worksheets[0];
                    oSheetname = oSheet.Name;
                    maxsor = oSheet.LastDataRow;
                }
                catch (Exception)
                {
                    csv = true;
                }
            }
        }
        /// <summary>
        /// The csv parameter shadows the field, so the checks below read the argument; the catch
        /// sets the field to switch to CSV mode on a load error.
        /// </summary>
        public csvcreate(string xltname, string separator, bool csv)
        {
            data = new List<celldata>();
            maxsor = 0;
            maxcol = 0;
            this.csv = csv;
            row = 1;
            betolt = false;
            filename = prgvar.ExcelDir + "Excel0.xls";
            sb = new StringBuilder();
            for (int i = 0; i < maxcell; i++)
            {
                celldata adat = new celldata();
                data.Add(adat);
            }
            if (csv == false)
            {
                try
                {
                    oWB = new Workbook();
                    if (File.Exists(xltname))
                    {
                        oWB.LoadFromFile(xltname, separator);
                        betolt = true;
                    }
                    oSheet = oWB.Worksheets[0];
                    oSheetname = oSheet.Name;
                    maxsor = oSheet.LastDataRow;
                }
                catch
                {
                    this.csv = true;
                }
            }
        }
        /// <summary>
        /// The row and col parameters shadow the field and are passed only to LoadFromFile as start
        /// positions for reading the separated file; the write cursor this.row still starts at 1.
        /// </summary>
        public csvcreate(string xltname, string separator, bool csv, int row, int col)
        {
            data = new List<celldata>();
            maxsor = 0;
            maxcol = 0;
            this.csv = csv;
            this.row = 1;
            betolt = false;
            filename = prgvar.ExcelDir + "Excel0.xls";
            sb = new StringBuilder();
            for (int i = 0; i < maxcell; i++)
            {
                celldata adat = new celldata();
                data.Add(adat);
            }
            if (csv == false)
            {
                try
                {
                    oWB = new Workbook();
                    if (File.Exists(xltname))
                    {
                        oWB.LoadFromFile(xltname, separator, row, col, Spire.Xls.ExcelVersion.Version2007, Encoding.UTF8);
                        betolt = true;
                    }
                    oSheet = oWB.Worksheets[0];
                    oSheetname = oSheet.Name;
                    maxsor = oSheet.LastDataRow;
                }
                catch
                {
                    this.csv = true;
                }
            }
        }
        /// <summary>
        /// Opens a password-protected file: OpenPassword must be set before LoadFromFile, and
        /// UnProtect runs after loading; unlike the other loading constructors, oSheetname and
        /// maxsor are not set here.
        /// </summary>
        public csvcreate(string xltname, string p)
        {
            data = new List<celldata>();
            maxsor = 0;
            maxcol = 0;
            csv = false;
            row = 1;
            betolt = false;
            filename = prgvar.ExcelDir + "Excel0.xls";
            sb = new StringBuilder();
            for (int i = 0; i < maxcell; i++)
            {
                celldata adat = new celldata();
                data.Add(adat);
            }
            if (csv == false)
            {
                try
                {
                    oWB = new Workbook();
                    oWB.OpenPassword = p;
                    if (File.Exists(xltname))
                    {
                        oWB.LoadFromFile(xltname);
                        betolt = true;
                    }
                    oWB.UnProtect();
                    oSheet = oWB.Worksheets[0];
                }
                catch
                {
                    csv = true;
                }
            }

        }

        /// <summary>
        /// x is a 1-based column, so x = 1 fills data[0]; a value outside 1..50 throws. In CSV mode
        /// semicolons are replaced by spaces because the semicolon is the field separator in Write.
        /// </summary>
        public void Cellamodi(int x, string adat, csvCellState st = csvCellState.texString)
        {
            if (csv)
            {
                adat = adat.Replace(';', ' ');
                data[x - 1].data = adat;
                data[x - 1].state = st;
            }
            else
            {
                data[x - 1].data = adat;
                data[x - 1].state = st;
            }
        }
        public void Cellamodi(int x, Decimal dadat)
        {
            csvCellState tipus = csvCellState.texFloat;
            data[x - 1].data = String.Format(prgvar.numformat, dadat);
            data[x - 1].state = tipus;
        }
        public void Cellamodi(int x, Decimal? dadat)
        {
            // A null argument becomes 0, because Convert.ToDecimal returns 0 for null.
            Cellamodi(x, Convert.ToDecimal(dadat));
        }
        /// <summary>
        /// Dates are stored as plain strings in year.month.day form, so the worksheet holds text
        /// rather than a date value.
        /// </summary>
        public void Cellamodi(int x, DateTime dadat)
        {
            csvCellState tipus = csvCellState.texString;
            data[x - 1].data = dadat.ToString("yyyy.MM.dd");
            data[x - 1].state = tipus;
        }
        public void Cellamodi(int x, DateTime? dadat)
        {
            csvCellState tipus = csvCellState.texString;
            // A null date leaves the cell empty instead of throwing.
            data[x - 1].data = (dadat == null) ? String.Empty : Convert.ToDateTime(dadat).ToString("yyyy.MM.dd");
            data[x - 1].state = tipus;
        }

        /// <summary>
        /// Builds A1-style addresses for the two corners and writes a SUM formula into (row, col);
        /// the value is computed when Save or Saveas calls CalculateAllValue.
        /// </summary>
        public void writesumformula(int row, int col, int fromrow, int fromcol, int torow, int tocol)
        {
            string from, to;
            from = strproc.GetStandardExcelColumnName(fromcol) + fromrow.ToString();
            to = strproc.GetStandardExcelColumnName(tocol) + torow.ToString();
            var adat = oSheet.Range[row, col];
            adat.Formula = "=SUM(" + from + ":" + to + ")";
        }
        /// <summary>
        /// Emits the used slots in slot order and, by default, resets them for the next row. Unused
        /// slots are skipped without leaving a gap: if slots 1 and 3 are used, they land in columns
        /// 1 and 2 of the sheet, and a CSV line holds only two fields.
        /// </summary>
        public void Write(bool Clearkell = true)
        {
            if (csv)
            {
                string sor = string.Empty;
                foreach (celldata adat in data)
                {
                    if (!(adat.state == csvCellState.texNotUsed))
                    {
                        sor += adat.data + ";";
                    }
                }
                // Drops the trailing separator; a line of length 1 (a single empty field, ";") is
                // not written at all.
                if (sor.Length > 1)
                {
                    sor = sor.Substring(0, sor.Length - 1);
                    sb.Append(sor + "\r\n");
                }


            }
            else
            {
                int col = 1;
                foreach (celldata adat in data)
                {

                    if (!(adat.state == csvCellState.texNotUsed))
                    {
                        if (adat.state == csvCellState.texFloat)
                        {
                            // Float cells get a thousands-separated two-decimal number format, and
                            // an empty value is written as 0 rather than left blank.
                            var cl = oSheet.Range[row, col];
                            cl.NumberFormat = "#,##0.00";
                            if (!String.IsNullOrEmpty(adat.data))
                                cl.Value2 = Convert.ToDouble(adat.data);
                            else
                                cl.Value2 = Convert.ToDouble(0);
                        }
                        else
                        {
                            if (adat.state == csvCellState.texString)
                                oSheet.Range[row, col].Text = adat.data ?? string.Empty;
                            else
                                oSheet.Range[row, col].Value2 = adat.data;
                        }
                        // Auto-fit runs only for the first nine rows and only when no template was
                        // loaded, so later rows do not resize columns.
                        if (betolt == false && row < 10) oSheet.AutoFitColumn(col);
                        col++;
                    }
                }
                row++;
            }
            // Pass false to keep the slot states so the next row can reuse the same values.
            if (Clearkell)
                Clear();
        }
        public void Clear()
        {

            // Only the states are reset; the old text stays in data but is ignored until a
            // Cellamodi call marks the slot used again.
            foreach (celldata adat in data)
            {
                adat.state = csvCellState.texNotUsed;
            }

        }
        /// <summary>
        /// Resets column oszi and everything to its right; for oszi = 3, slots 3 to 50 are cleared
        /// and columns 1 and 2 keep their values for the next row.
        /// </summary>
        public void Clear(int oszi)
        {
            foreach (celldata adat in data)
            {
                if (data.IndexOf(adat) >= (oszi - 1))
                    adat.state = csvCellState.texNotUsed;
            }

        }
        /// <summary>
        /// Same output as Write, except that float cells receive no number format, so they keep the
        /// sheet's existing formatting, as in a loaded template.
        /// </summary>
        public void WriteII(bool Clearkell)
        {
            if (csv)
            {
                string sor = string.Empty;
                foreach (celldata adat in data)
                {
                    if (!(adat.state == csvCellState.texNotUsed))
                    {
                        sor += adat.data + ";";
                    }
                }
                if (sor.Length > 1)
                {
                    sor = sor.Substring(0, sor.Length - 1);
                    sb.Append(sor + "\r\n");
                }


            }
            else
            {
                int col = 1;
                foreach (celldata adat in data)
                {
                    if (!(adat.state == csvCellState.texNotUsed))
                    {
                        if (adat.state == csvCellState.texFloat)
                        {
                            var cl = oSheet.Range[row, col];
                            if (!String.IsNullOrEmpty(adat.data))
                                cl.Value2 = Convert.ToDouble(adat.data);
                            else
                                cl.Value2 = Convert.ToDouble(0);

                        }
                        else
                        {
                            if (adat.state == csvCellState.texString)
                                oSheet.Range[row, col].Text = adat.data ?? string.Empty;
                            else
                                oSheet.Range[row, col].Value2 = adat.data;

                        }
                        if (betolt == false && row < 10) oSheet.AutoFitColumn(col);
                        col++;
                    }
                }
                row++;
            }
            if (Clearkell)
            {
                foreach (celldata adat in data)
                {
                    adat.state = csvCellState.texNotUsed;
                }
            }
        }

        /// <summary>
        /// Reads the raw cell value as a string; the row and column are 1-based, as in Write.
        /// </summary>
        public string ReadCell(int row, int col)
        {
            var cl = oSheet.Range[row, col];

            return Convert.ToString(cl.Value2);
        }

        public string ReadCellText(int row, int col)
        {
            var cl = oSheet.Rows[row].Cells[col];

            // Returns the cell's number rendered as text.
            return cl.NumberText;
        }
        public string ReadCellFormula(int row, int col)
        {
            var cl = oSheet.Rows[row].Cells[col];

            // Returns the cell's number format string, not a formula.
            return cl.NumberFormat;
        }


        public string ReadCell(string r)
        {
            var cl = oSheet.Range[r];

            return Convert.ToString(cl.Value2);
        }

        public void WriteCell(int row, int col, string data, csvCellState state)
        {
            var cl = oSheet.Range[row, col];
            if (state == csvCellState.texFloat)
            {
                cl.Value2 = Convert.ToDouble(data);
            }
            else
            {
                if (state == csvCellState.texString)
                    cl.Text = data ?? string.Empty;
                else
                    cl.Value2 = data;
            }
        }
        /// <summary>
        /// col is a column letter that is joined to the row number, so "B" and 3 address B3; oSheet
        /// falls back to the active sheet if no sheet was chosen yet.
        /// </summary>
        public void WriteCell(int row, string col, string data, csvCellState state)
        {
            if (oSheet == null) oSheet = oWB.ActiveSheet;
            var cl = oSheet.Range[col + row.ToString()];
            if (state == csvCellState.texFloat)
            {
                cl.NumberValue = Convert.ToDouble(data);
            }
            else
            {
                if (state == csvCellState.texString)
                    cl.Text = data ?? string.Empty;
                else
                    cl.Value2 = data;
            }
        }

        /// <summary>
        /// Unlike the other overloads, text is written through Value2 even for texString.
        /// </summary>
        public void WriteCell(string range, string data, csvCellState state)
        {
            if (oSheet == null) oSheet = oWB.ActiveSheet;
            var cl = oSheet.Range[range];
            if (cl != null)
            {
                if (state == csvCellState.texFloat)
                {
                    cl.Value2 = Convert.ToDouble(data);
                }
                else
                {
                    cl.Value2 = data;
                }
            }

        }

        /// <summary>
        /// Clears both state and text in every slot, so no old value can show up again.
        /// </summary>
        public void Writeempty()
        {
            foreach (celldata adat in data)
            {
                adat.state = csvCellState.texNotUsed;
                adat.data = string.Empty;
            }
        }

        /// <summary>
        /// In CSV mode an existing file is deleted first because FileMode.CreateNew fails on an
        /// existing file; the buffer is written as UTF-8, and WriteLine adds one more line break
        /// after the last row. In workbook mode formulas are recalculated before saving.
        /// </summary>
        public void Save()
        {
            if (csv)
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                FileStream file = File.Open(filename, FileMode.CreateNew, FileAccess.Write);
                StreamWriter writer = new StreamWriter(file, Encoding.UTF8);
                writer.WriteLine(sb.ToString());
                writer.Close();

            }
            else
            {
                oWB.CalculateAllValue();
                oWB.SaveToFile(filename, Spire.Xls.ExcelVersion.Version2010);
            }
        }
        /// <summary>
        /// Saves without recalculating formulas and without deleting an existing file first.
        /// </summary>
        public void Save97()
        {
            oWB.SaveToFile(filename, Spire.Xls.ExcelVersion.Version97to2003);
        }
        public void Savecsv()
        {
            oWB.SaveToFile(filename, Spire.Xls.FileFormat.CSV);
        }

        /// <summary>
        /// Deletes any existing file, recalculates, and saves in macro-enabled format under the
        /// current filename, whatever its extension.
        /// </summary>
        public void Saveas()
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            oWB.CalculateAllValue();
            oWB.SaveToFile(filename, Spire.Xls.FileFormat.Xlsm);
        }
        public void Close()
        {
        }

        /// <summary>
        /// Fills the named range adat.range_name with every reader row, starting at the range's
        /// first row. From the second record on, a new sheet row is inserted below the cursor,
        /// which pushes the content under the range down. For example, with the range at row 5 and
        /// 3 records, rows 5, 6 and 7 are filled. With no records, nothing is written and the range
        /// is resized to its first row.
        /// </summary>
        public void Rangewrite(SqlDataReader reader, kexsor adat, List<excelxmlcol> cols)
        {
            var currange = oSheet.Range[adat.range_name];

            if (currange != null)
            {
                int minrow = currange.Row;
                int cursor = minrow;
                int lastcol = currange.LastColumn;
                int startcol = currange.Column;
                int which = 0;

                using (DataTable data = new DataTable())
                {
                    data.Load(reader);
                    int rows = data.Rows.Count;

                    foreach (DataRow row in data.Rows)
                    {
                        // The first record reuses the range's existing row; each later one inserts
                        // a row and moves the cursor onto it.
                        if (which != 0) oSheet.InsertRow(++cursor);
                        foreach (excelxmlcol adatelem in cols)
                        {
                            // swift is the column offset of the field from the range's first
                            // column; the type string decides how the field is converted, and a
                            // null value becomes an empty string or 0.
                            var cl = oSheet.Range[cursor, startcol + adatelem.swift];
                            if (adatelem.type == "string")
                                cl.Value2 = row[adatelem.name].ToString();
                            if (adatelem.type == "date")
                                cl.Value2 = !row.IsNull(adatelem.name) ? Convert.ToDateTime(row[adatelem.name]).ToString("yyyy-MM-dd") : string.Empty;
                            if (adatelem.type == "double")
                                cl.Value2 = !row.IsNull(adatelem.name) ? Convert.ToDouble(row[adatelem.name]) : 0;
                            if (adatelem.type == "int")
                                cl.Value2 = !row.IsNull(adatelem.name) ? Convert.ToInt32(row[adatelem.name]) : 0;

                        }
                        which++;
                    }

                    // If the lookup by name finds nothing, the name collection is searched by
                    // exact name as a fallback.
                    var rg = oWB.NameRanges.GetByName(adat.range_name);
                    if (rg == null)
                    {
                        for (int i = 0; i < oWB.NameRanges.Count; i++)
                        {
                            var rg2 = oWB.NameRanges[i];
                            if (rg == null)
                                if (rg2.Name == adat.range_name)
                                    rg = rg2;
                        }
                    }
                    var rs = rg.RefersToRange;
                    // Resizes the named range to span from its first row down to the last written
                    // row, keeping its original column span.
                    rs = rs.Worksheet.Range[minrow, startcol, cursor, lastcol];
                    rg.RefersToRange = rs;
                }
            }


        }

        /// <summary>
        /// Switches the target sheet (0-based index) and refreshes maxsor from it.
        /// </summary>
        public void Sheetcsere(int id)
        {
            oSheet = oWB.Worksheets[id];
            maxsor = oSheet.LastDataRow;
        }
        /// <summary>
        /// True when a sheet exists at the 0-based index id.
        /// </summary>
        public bool SheetExsit(int id)
        {
            return (oWB.Worksheets.Count > id);
        }
        public void Sheetnamecsere(int id, string name)
        {
            oSheet = oWB.Worksheets[id];
            oSheet.Name = name;

        }
        public void SheetAdd(string name)
        {
            oSheet = oWB.Worksheets.Add(name);

        }
        public void SetColumnwidth(int col, double width)
        {
            oSheet.SetColumnWidth(col, width);
        }

        /// <summary>
        /// Deletes any existing file, recalculates, and exports to PDF; any exception is swallowed
        /// and reported as false.
        /// </summary>
        public bool Savetopdf(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                oWB.CalculateAllValue();
                oWB.SaveToFile(filename, FileFormat.PDF);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void NamedRangeProba()
        {
        }


    }
}
