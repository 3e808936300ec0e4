/*
 * Builds disposable input books for the importer tests. Rows lays out header, data and totals
 * rows, and Csv or Xlsx writes them into a fresh folder from Dir; Load reads exported XML back.
 * Rows asks the importer for its operation-code and currency columns by reflection on private
 * methods, so the layout follows each importer's own positions. Xlsx packs a one-sheet workbook by
 * hand, using colName for cell references and add for each zip entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CsvParser.Tests
{
    /// <summary>
    /// Books made for the run: rows of the importer's own column count, in csv (';' and decimal
    /// comma, cp1251, as the user saves them) or in a minimal xlsx.
    /// </summary>
    static class Books
    {
        public static string Dir()
        {
            // A new GUID per call gives each test its own folder, apart from earlier runs.
            string d = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "books", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        static int call(object importer, string method)
        {
            // Invokes a private parameterless instance method by name and unboxes its int. If the
            // method is absent, GetMethod returns null and the call throws.
            return (int)importer.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(importer, null);
        }

        /// <summary>
        /// Header lines, <paramref name="count"/> data rows (number, operation code 01, currency 643,
        /// all else 100,50) and a totals row starting with "Итого".
        /// </summary>
        public static List<string[]> Rows(object importer, int colCount, int count, string kod = "01")
        {
            int kodInd = call(importer, "getKodVidOperIndex");
            int curInd = call(importer, "getCurrencyIndex");
            var rows = new List<string[]> { new[] { "Книга для теста" }, new[] { "Номер", "Код" } };
            for (int r = 0; r <= count; r++)
            {
                string[] cells = new string[colCount];
                for (int c = 0; c < colCount; c++) cells[c] = "100,50";
                cells[0] = r < count ? (r + 1).ToString() : "Итого";
                cells[kodInd] = r < count ? kod : "";
                // A negative index means the importer has no currency column, so the cell keeps
                // 100,50.
                if (curInd >= 0) cells[curInd] = "643";
                rows.Add(cells);
            }
            return rows;
        }

        public static string Csv(string dir, string name, List<string[]> rows)
        {
            string fn = Path.Combine(dir, name + ".csv");
            var lines = new List<string>();
            foreach (string[] r in rows) lines.Add(string.Join(";", r));
            File.WriteAllLines(fn, lines, Encoding.GetEncoding(1251));
            return fn;
        }

        /// <summary>
        /// One sheet; numbers as numeric cells (100,50 becomes 100.5), the rest as inline strings.
        /// </summary>
        public static string Xlsx(string dir, string name, List<string[]> rows)
        {
            string fn = Path.Combine(dir, name + ".xlsx");
            var sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Count; r++)
            {
                sheet.AppendFormat("<row r=\"{0}\">", r + 1);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    string v = rows[r][c];
                    string cell = colName(c) + (r + 1);
                    // A value becomes a numeric cell only if it parses with its comma read as a
                    // decimal point and is neither two characters long nor "643". So "100,50"
                    // gives 100.5. The code "01", "643", "01.02.2021" and "1 180,00" stay strings;
                    // the last one fails because NumberStyles.Float allows no space.
                    if (v.Length > 0 && v.Length != 2 && v != "643" && double.TryParse(v.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d))
                        sheet.AppendFormat("<c r=\"{0}\"><v>{1}</v></c>", cell, d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    else
                        sheet.AppendFormat("<c r=\"{0}\" t=\"inlineStr\"><is><t>{1}</t></is></c>", cell, System.Security.SecurityElement.Escape(v));
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            using (var zip = ZipFile.Open(fn, ZipArchiveMode.Create))
            {
                // The five parts are content types, the root relationship to the workbook, the
                // workbook listing one sheet, its relationship to sheet1.xml, and the sheet
                // itself.
                add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                add(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                add(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Лист1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                add(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                add(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
            return fn;
        }

        static string colName(int c)
        {
            string s = "";
            // Converts a 0-based index to base-26 column letters. 0 gives "A" and 25 gives "Z". 26
            // becomes c = 27, giving 'A', then c = 1 gives another 'A', so "AA".
            for (c++; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        static void add(ZipArchive zip, string name, string content)
        {
            // Writes UTF-8 without a byte-order mark; disposing the writer flushes and closes the
            // entry stream.
            using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(content);
        }

        public static XmlDocument Load(string fn)
        {
            var doc = new XmlDocument();
            doc.Load(fn);
            return doc;
        }
    }
}
