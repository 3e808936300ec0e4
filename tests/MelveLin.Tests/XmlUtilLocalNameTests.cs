/*
 * Checks XmlUtil lookups that match elements by local name whatever their namespace prefix, and
 * its XSD check, which returns one entry per schema error.
 */
using System.Xml;
using MelveLin.util;
using Xunit;

namespace MelveLin.Tests
{
    public class XmlUtilLocalNameTests
    {
        [Fact]
        public void FindsNamespacedNodesAndChecksSchema()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<d:powerOfAttorney xmlns:d='urn:x'><d:generalInfo><d:uuid>42</d:uuid></d:generalInfo>"
                + "<d:authorities><d:authority><d:mnemonic>A1</d:mnemonic></d:authority><d:authority/></d:authorities></d:powerOfAttorney>");
            // uuid is found under its d: prefix, deep below the root.
            Assert.Equal("42", XmlUtil.getSubNodeText(doc.DocumentElement, "uuid", ""));
            // When no such element exists, the given default is returned.
            Assert.Equal("нет", XmlUtil.getSubNodeText(doc.DocumentElement, "endDate", "нет"));
            // Both authority elements count, including the empty one.
            Assert.Equal(2, XmlUtil.getSubnodesByLocalName(doc.GetElementsByTagName("authorities", "*")[0], "authority").Count);
            // "*" as the namespace matches uuid in any namespace.
            Assert.Equal("42", XmlUtil.getNodeInnerText(doc, "uuid", "*", ""));

            string xsd = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(xsd, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a' type='xs:int'/></xs:schema>");
            // A valid document gives an empty list, and a non-integer value for the int element
            // gives exactly one error.
            Assert.Empty(XmlUtil.xsdCheck(System.Text.Encoding.UTF8.GetBytes("<a>5</a>"), xsd));
            Assert.Single(XmlUtil.xsdCheck(System.Text.Encoding.UTF8.GetBytes("<a>x</a>"), xsd));
        }
    }
}
