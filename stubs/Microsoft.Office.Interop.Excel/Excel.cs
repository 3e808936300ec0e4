// Stand-in for Microsoft.Office.Interop.Excel (Excel is an outside program that can't be had here).
// Only the members csv_parser (014) and csv_parser_lib (002) call. Opening a workbook reads it with
// ExcelDataReader; SaveAs xlCSV writes the first sheet the way Excel's en-US "CSV (comma delimited)"
// does: comma separated, values as shown (dates M/d/yyyy, decimal point), quoted when needed, in the
// ANSI code page 1251 the callers read it with.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlCSV = 6 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }
    public enum XlDirection { xlUp = -4162 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
            Workbooks.list.Clear();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> list = new List<Workbook>();

        public Workbook this[object index] => list[Convert.ToInt32(index) - 1];

        public Workbook Open(string Filename)
        {
            var wb = new Workbook(Filename);
            list.Add(wb);
            return wb;
        }
    }

    public class Workbook
    {
        readonly DataSet data = new DataSet();

        internal Workbook(string filename)
        {
            using (var fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(fs))
            {
                do
                {
                    var table = data.Tables.Add();
                    while (reader.Read())
                    {
                        while (table.Columns.Count < reader.FieldCount) table.Columns.Add(null, typeof(object));
                        var row = table.NewRow();
                        for (int c = 0; c < reader.FieldCount; c++) row[c] = reader.GetValue(c) ?? DBNull.Value;
                        table.Rows.Add(row);
                    }
                } while (reader.NextResult());
            }
        }

        /// <summary>
        /// Always the first sheet, while Excel gives the sheet that was active when the workbook
        /// was saved.
        /// </summary>
        public Worksheet ActiveSheet => new Worksheet(data.Tables[0]);

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode)
        {
            if (!(FileFormat is XlFileFormat) || (XlFileFormat)FileFormat != XlFileFormat.xlCSV)
                throw new NotSupportedException("only xlCSV is written");
            DataTable t = data.Tables[0];
            using (var sw = new StreamWriter((string)Filename, false, Encoding.GetEncoding(1251)))
            {
                foreach (DataRow r in t.Rows)
                {
                    var cells = new string[t.Columns.Count];
                    for (int c = 0; c < cells.Length; c++) cells[c] = quote(Range.shown(r[c]));
                    sw.Write(string.Join(",", cells) + "\r\n");
                }
            }
        }

        static string quote(string s)
        {
            if (s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0) return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }

    public class Worksheet
    {
        internal readonly DataTable table;
        internal Worksheet(DataTable t) { table = t; }

        public Range Cells => new Range(this, 1, 1);
        public Range Rows => new Range(this, 1, 1);

        /// <summary>Cell address such as "A12".</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            // Cell2 is ignored, so the result is the single cell named by Cell1, where Excel gives
            // the whole block from Cell1 to Cell2.
            string a = ((string)Cell1).ToUpperInvariant();
            int i = 0, col = 0;
            while (i < a.Length && char.IsLetter(a[i])) col = col * 26 + (a[i++] - 'A' + 1);
            return new Range(this, int.Parse(a.Substring(i)), col);
        }
    }

    public class Range
    {
        readonly Worksheet sheet;
        public int Row { get; }
        public int Column { get; }
        internal Range(Worksheet s, int row, int col) { sheet = s; Row = row; Column = col; }

        /// <summary>Rows.Count: the row count of a sheet (Excel 2007+).</summary>
        public int Count => 1048576;

        public object this[object RowIndex, object ColumnIndex] =>
            new Range(sheet, Row + Convert.ToInt32(RowIndex) - 1, Column + Convert.ToInt32(ColumnIndex) - 1);

        public object get_Value(object RangeValueDataType)
        {
            var t = sheet.table;
            if (Row > t.Rows.Count || Column > t.Columns.Count) return null;
            object v = t.Rows[Row - 1][Column - 1];
            return v == DBNull.Value ? null : v;
        }

        /// <summary>xlUp: the last non-empty cell at or above this one in its column (row 1 if none).</summary>
        public Range get_End(XlDirection Direction)
        {
            // Direction is ignored, and a non-empty start cell is returned as it is, where Excel's
            // xlUp from a filled cell moves upward to the top of its filled block or to the next
            // filled cell above.
            int r = Math.Min(Row, sheet.table.Rows.Count);
            while (r > 1 && new Range(sheet, r, Column).get_Value(null) == null) r--;
            return new Range(sheet, r, Column);
        }

        internal static string shown(object v)
        {
            if (v == null || v == DBNull.Value) return "";
            // Dates, numbers and booleans get fixed invariant forms here, while Excel writes each
            // cell as its own number format shows it.
            if (v is DateTime d)
                return d.TimeOfDay == TimeSpan.Zero ? d.ToString("M/d/yyyy", CultureInfo.InvariantCulture)
                                                    : d.ToString("M/d/yyyy H:mm", CultureInfo.InvariantCulture);
            if (v is bool b) return b ? "TRUE" : "FALSE";
            if (v is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }
    }
}
