/*
 * Reads a whole dBASE table into memory in one pass. The 32-byte header gives the record count,
 * the header length and the record length. The 32-byte field descriptors after it give each
 * column's name, type letter, width and decimal count. Each fixed-width record is then cut up by
 * those widths, and convert turns each piece of text into a typed value or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CommonLib
{
    /// <summary>
    /// Чтение таблицы dBASE (.dbf) целиком: строка - словарь имя поля (как в файле) - значение.
    /// Символьные поля декодируются как cp866, без хвостовых пробелов; пустое поле - null; N - decimal, D - DateTime, L - bool.
    /// </summary>
    public class DbfReader
    {
        string fileName;

        public DbfReader(string fileName)
        {
            this.fileName = fileName;
        }

        public List<Dictionary<string, object>> load()
        {
            var res = new List<Dictionary<string, object>>();
            Encoding enc = Encoding.GetEncoding(866);
            using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
            {
                byte[] h = r.ReadBytes(32);
                int count = BitConverter.ToInt32(h, 4);
                int headerLen = BitConverter.ToInt16(h, 8);
                int recordLen = BitConverter.ToInt16(h, 10);
                var names = new List<string>();
                var types = new List<char>();
                var lens = new List<int>();
                var decs = new List<int>();
                while (true)
                {
                    byte[] f = r.ReadBytes(32);
                    // A short read or the 0x0D byte ends the descriptor list. Data reading starts
                    // at headerLen afterwards, not where this loop stops.
                    if (f.Length < 32 || f[0] == 0x0D) break;
                    // A name takes up to 11 bytes and is cut at the first zero byte; when there is
                    // no zero byte, all 11 are used.
                    int z = Array.IndexOf(f, (byte)0, 0, 11);
                    names.Add(Encoding.ASCII.GetString(f, 0, z < 0 ? 11 : z));
                    types.Add((char)f[11]);
                    lens.Add(f[16]);
                    decs.Add(f[17]);
                }
                r.BaseStream.Seek(headerLen, SeekOrigin.Begin);
                for (int i = 0; i < count; i++)
                {
                    byte[] rec = r.ReadBytes(recordLen);
                    if (rec.Length < recordLen) break;
                    // Records flagged '*' are deleted rows. They are skipped but still count
                    // toward count.
                    if (rec[0] == '*') continue;
                    var row = new Dictionary<string, object>();
                    // Byte 0 is the deletion flag, so field data starts at offset 1 and follows in
                    // descriptor order.
                    int pos = 1;
                    for (int k = 0; k < names.Count; k++)
                    {
                        string s = enc.GetString(rec, pos, lens[k]).Trim();
                        pos += lens[k];
                        // If a field name repeats, only the later column's value is kept.
                        row[names[k]] = convert(s, types[k]);
                    }
                    res.Add(row);
                }
            }
            return res;
        }

        /// <summary>
        /// Example: an 'N' field holding "  12.50" arrives trimmed as "12.50" and comes back as
        /// 12.50m. Text that fails to parse gives null, not an error.
        /// </summary>
        static object convert(string s, char type)
        {
            if (s.Length == 0) return null;
            switch (type)
            {
                case 'N':
                case 'F':
                    decimal d;
                    return decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : null;
                case 'L':
                    // Only Y, y, T or t as the first character gives true; any other non-blank
                    // value gives false.
                    return "YyTt".IndexOf(s[0]) >= 0;
                case 'D':
                    DateTime dt;
                    return DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? (object)dt : null;
                default:
                    return s;
            }
        }
    }
}
