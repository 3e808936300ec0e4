/*
 * Builds an XML document with Cyrillic names, saves it in Windows-1251, and reads it back from the
 * bytes.
 */
using System.Text;
using System.Xml;
using MelveLin.util;
using Xunit;

namespace MelveLin.Tests
{
    public class XmlUtilTests
    {
        [Fact]
        public void WritesAndReadsBackXmlIn1251()
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<Файл/>");
            // forceXPath creates the missing Документ and СвНП elements and returns the innermost
            // one.
            XmlNode node = XmlUtil.forceXPath(xml.DocumentElement, "Документ/СвНП");
            XmlUtil.setAttrValue(node, "ИНН", "7707083893");

            byte[] bytes = XmlUtil.saveIn1251(xml);
            // The encoding is taken from the saved bytes' XML declaration.
            Assert.Equal("windows-1251", XmlUtil.getXmlEncodingFast(bytes).WebName);
            XmlDocument back = XmlUtil.loadFromBytes(bytes);
            Assert.Equal("7707083893", XmlUtil.getAttrValue(back.SelectSingleNode("/Файл/Документ/СвНП"), "ИНН"));
            // An attribute that is absent yields the supplied default.
            Assert.Equal("нет", XmlUtil.getAttrValue(back.DocumentElement, "КПП", "нет"));
        }
    }
}
