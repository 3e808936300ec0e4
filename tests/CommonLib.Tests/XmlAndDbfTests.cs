/*
 * Tests the XmlUtils helpers and DbfReader. XmlUtils writes an XML document through a writer
 * callback and reads attributes with several kinds of default. DbfReader reads a small dBASE III
 * file that the test builds byte by byte in the temp folder.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;

namespace CommonLib.Tests
{
    public class XmlAndDbfTests
    {
        [Fact]
        public void BuildsXmlAndReadsAttributes()
        {
            // procXml returns the document as a string, with root as the outer element and the
            // callback's item inside, as the /root/item lookup shows.
            string s = XmlUtils.procXml("root", true, w => { w.WriteStartElement("item"); w.WriteAttributeString("Required", "1"); w.WriteEndElement(); });
            var doc = new XmlDocument();
            doc.LoadXml(s);
            XmlNode item = doc.SelectSingleNode("/root/item");
            Assert.True(XmlUtils.ReadAttrBool(item, "Required"));
            // A missing attribute reads as an empty string by default, as null when true is
            // passed, and as the given string when one is passed.
            Assert.Equal("", XmlUtils.ReadAttr(item, "Id"));
            Assert.Null(XmlUtils.ReadAttr(item, "Id", true));
            Assert.Equal("x", XmlUtils.ReadAttr(item, "Id", "x"));

            // The parsed fragment is owned by doc, so it can be inserted into that document.
            XmlNode imported = XmlUtils.getNodeFromText(doc, "<ref code='01'/>");
            Assert.Same(doc, imported.OwnerDocument);
            Assert.Equal("01", XmlUtils.ReadAttr(imported, "code"));
            // The path runs from the top down and ends with the node itself; the document node is
            // not in the list.
            Assert.Equal(new[] { "root", "item" }, XmlUtils.GetFullParentPath1(item).ConvertAll(n => n.Name).ToArray());
        }

        /// <summary>dBASE III: поля COD (N 3) и NAME (C 10), две записи, вторая с пустым NAME.</summary>
        static string writeDbf()
        {
            string fn = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dbf");
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // Header bytes: version 3, then three date bytes.
            w.Write((byte)3); w.Write(new byte[] { 120, 1, 1 });
            // Record count 2. Header length is 32 + 2 fields × 32 + 1 terminator = 97. Record
            // length is 1 deletion flag + 3 + 10 = 14. Then come 20 reserved bytes.
            w.Write(2); w.Write((short)(32 + 2 * 32 + 1)); w.Write((short)(1 + 3 + 10)); w.Write(new byte[20]);
            foreach (var f in new[] { Tuple.Create("COD", 'N', 3), Tuple.Create("NAME", 'C', 10) })
            {
                var name = new byte[11];
                Encoding.ASCII.GetBytes(f.Item1).CopyTo(name, 0);
                // Each 32-byte field descriptor holds an 11-byte zero-padded name, the type
                // character, 4 unused bytes, the length, and 15 zero bytes (11+1+4+1+15).
                w.Write(name); w.Write((byte)f.Item2); w.Write(new byte[4]); w.Write((byte)f.Item3); w.Write(new byte[15]);
            }
            // 0x0D ends the field descriptors, and the records follow.
            w.Write((byte)0x0D);
            var enc = Encoding.GetEncoding(866);
            // Each record is 14 characters in code page 866: a blank deletion flag, COD
            // right-aligned in 3, and NAME padded to 10.
            w.Write(enc.GetBytes("  12Пенсия    "));
            w.Write(enc.GetBytes("   7          "));
            // 0x1A marks the end of the file.
            w.Write((byte)0x1A);
            File.WriteAllBytes(fn, ms.ToArray());
            return fn;
        }

        [Fact]
        public void ReadsDbfRows()
        {
            var rows = new DbfReader(writeDbf()).load();
            Assert.Equal(2, rows.Count);
            // The N field comes back as a decimal, the C field is trimmed, and an all-blank C
            // field reads as null.
            Assert.Equal(12m, rows[0]["COD"]);
            Assert.Equal("Пенсия", rows[0]["NAME"]);
            Assert.Equal("7", rows[1]["COD"].ToString());
            Assert.Null(rows[1]["NAME"]);
        }
    }
}
