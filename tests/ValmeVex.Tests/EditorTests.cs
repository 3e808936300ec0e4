/*
 * Tests the form designer's schema walk and template header without WPF. Each schema test writes
 * XSD text to a fresh temporary folder through schemas, loads the first file into a ShemaManager
 * and compares the paths of its listAtribs. Paths use "/" between element names and "@" before
 * attribute names. The last test writes an RsHelper header inside a root element, reparses the
 * text and reads the title back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.shema;
using Xunit;

namespace ValmeVex.Tests
{
    /// <summary>
    /// The form designer's logic that runs without WPF: the schema walk (EditorPanel2018's ShemaManager) and the header
    /// of a form template (RsHelper, as EditorPanel2018 saves and opens it).
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// The schema tag is left open so each test can append namespace attributes or a plain
        /// "&gt;".
        /// </summary>
        const string XS = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' ";

        /// <summary>
        /// Takes name and text pairs, e.g. ("a.xsd", A, "b.xsd", B), writes each pair and returns
        /// the path of the first file; an odd count throws at nameAndText[i + 1].
        /// </summary>
        static string schemas(params string[] nameAndText)
        {
            // A new GUID folder keeps tests apart and lets the relative schemaLocation values
            // resolve between sibling files.
            string dir = Path.Combine(Path.GetTempPath(), "valmevex-xsd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            for (int i = 0; i < nameAndText.Length; i += 2)
                File.WriteAllText(Path.Combine(dir, nameAndText[i]), nameAndText[i + 1]);
            return Path.Combine(dir, nameAndText[0]);
        }

        static List<string> paths(ShemaManager m)
        {
            return m.listAtribs.Select(a => a.path).ToList();
        }

        [Fact]
        public void SchemasThatImportEachOtherLoad()
        {
            // a.xsd and b.xsd import each other; loading must finish and still put b's attribute
            // under a's element.
            string a = schemas("a.xsd", XS + "xmlns:b='urn:b' xmlns:a='urn:a' targetNamespace='urn:a'>" +
                "<xs:import namespace='urn:b' schemaLocation='b.xsd'/>" +
                "<xs:element name='Файл'><xs:complexType><xs:sequence><xs:element name='Адрес' type='b:Адрес'/></xs:sequence></xs:complexType></xs:element></xs:schema>",
                "b.xsd", XS + "xmlns:a='urn:a' xmlns:b='urn:b' targetNamespace='urn:b'>" +
                "<xs:import namespace='urn:a' schemaLocation='a.xsd'/>" +
                "<xs:complexType name='Адрес'><xs:attribute name='Индекс' type='xs:string'/></xs:complexType></xs:schema>");
            Assert.Contains("Файл/Адрес/@Индекс", paths(new ShemaManager(a, null)));
        }

        [Fact]
        public void ATypeThatHoldsAnElementOfItsOwnTypeLoads()
        {
            // Узел holds an optional Узел, so the walk has to stop on the repeated type rather
            // than recurse without end.
            string a = schemas("a.xsd", XS + "><xs:element name='Файл' type='Узел'/>" +
                "<xs:complexType name='Узел'><xs:sequence><xs:element name='Имя' type='xs:string'/>" +
                "<xs:element name='Узел' type='Узел' minOccurs='0'/></xs:sequence></xs:complexType></xs:schema>");
            Assert.Contains("Файл/Имя", paths(new ShemaManager(a, null)));
        }

        [Fact]
        public void ElementsOfCommonBuiltInTypesAreLeaves()
        {
            string a = schemas("a.xsd", XS + "><xs:element name='Файл'><xs:complexType><xs:sequence>" +
                "<xs:element name='Сумма' type='xs:decimal'/><xs:element name='Кол' type='xs:int'/><xs:element name='Время' type='xs:time'/>" +
                "</xs:sequence></xs:complexType></xs:element></xs:schema>");
            // The exact sequence also checks document order and that the decimal, int and time
            // elements get no child paths.
            Assert.Equal(new[] { "Файл/Сумма", "Файл/Кол", "Файл/Время" }, paths(new ShemaManager(a, null)));
        }

        [Fact]
        public void TheTitleOfASavedTemplateHeaderComesBack()
        {
            var sw = new StringWriter();
            // Disposing the writer flushes it before sw is read.
            using (var w = new XmlTextWriter(sw))
            {
                // The wrapper element gives writeAll's output a single root, so it loads as a
                // document.
                w.WriteStartElement("root117");
                new RsHelper { okud = "0601009", title = "Сведения о численности" }.writeAll(w);
                w.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            // Only the title is checked; okud is written but not compared.
            Assert.Equal("Сведения о численности", new RsHelper(doc).title);
        }
    }
}
