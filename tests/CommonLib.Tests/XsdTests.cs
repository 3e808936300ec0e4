/*
 * Tests CommonLib.XSD on a small windows-1251 schema with Cyrillic names. Parser collects the
 * schema's attributes by name, and XsdNodeInfo wraps one with its required flag, restriction and
 * facets. checkViaFacets returns null for a valid value and an error text otherwise. A theory then
 * runs each custom facet type alone against valid and invalid Russian registration codes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Schema;
using CommonLib.XSD;
using Xunit;

namespace CommonLib.Tests
{
    public class XsdTests
    {
        const string Xsd = @"<?xml version='1.0' encoding='windows-1251'?>
<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
  <xs:simpleType name='ИННЮЛТип'><xs:restriction base='xs:string'><xs:length value='10'/><xs:pattern value='[0-9]{10}'/></xs:restriction></xs:simpleType>
  <xs:element name='Файл'><xs:complexType><xs:sequence>
    <xs:element name='СвНП'><xs:complexType>
      <xs:attribute name='ИННЮЛ' type='ИННЮЛТип' use='required'/>
      <xs:attribute name='Сумма'><xs:simpleType><xs:restriction base='xs:decimal'><xs:totalDigits value='5'/><xs:fractionDigits value='2'/></xs:restriction></xs:simpleType></xs:attribute>
    </xs:complexType></xs:element>
  </xs:sequence></xs:complexType></xs:element>
</xs:schema>";

        [Fact]
        public void ReadsAttributesWithTheirRestrictionsFromTheSchema()
        {
            // The text is encoded as 1251 to match its XML declaration, so the Cyrillic names read
            // back intact.
            var p = new Parser(new MemoryStream(Encoding.GetEncoding(1251).GetBytes(Xsd)));
            var map = p.getMapAtribs();
            // ИННЮЛ has a named type, so its restriction comes from ИННЮЛТип: a string of length
            // 10 matching ten digits.
            var inn = new XsdNodeInfo(map["ИННЮЛ"], p);
            Assert.True(inn.IsRequired);
            Assert.Equal("string", inn.Restriction.BaseTypeName.Name);
            // The arguments are the value, the facets, the required flag, the base type name and
            // an optional message. Ten digits pass, and eight digits break the length facet.
            Assert.Null(XsdNodeInfo.checkViaFacets("7707083893", inn.getFacetsList(), true, "string", null));
            Assert.NotNull(XsdNodeInfo.checkViaFacets("77070838", inn.getFacetsList(), true, "string", null));
            // This value has 10 characters, so only the pattern fails, and the message passed in
            // comes back in place of the built-in text.
            Assert.Equal("только цифры", XsdNodeInfo.checkViaFacets("77070838ab", inn.getFacetsList(), true, "string", "только цифры"));
            // An empty value for a required attribute gives the REQUIRED constant.
            Assert.Equal(XsdNodeInfo.REQUIRED, XsdNodeInfo.checkViaFacets("", inn.getFacetsList(), true, "string", null));

            var sum = new XsdNodeInfo(map["Сумма"], p);
            Assert.False(sum.IsRequired);
            // Decimals are written with a comma. 123,45 fits totalDigits 5 and fractionDigits 2,
            // while 1,234 has three fraction digits.
            Assert.Null(XsdNodeInfo.checkViaFacets("123,45", sum.getFacetsList(), false, "decimal", null));
            Assert.NotNull(XsdNodeInfo.checkViaFacets("1,234", sum.getFacetsList(), false, "decimal", null));
            // Non-numeric text fails the decimal base type.
            Assert.NotNull(XsdNodeInfo.checkViaFacets("abc", sum.getFacetsList(), false, "decimal", null));
        }

        /// <summary>
        /// 7707083894 differs from the valid 7707083893 only in its last digit and must fail.
        /// 500100732259 passes Inn but fails InnUL.
        /// </summary>
        [Theory]
        [InlineData("XmlSchemaFacetInn", "7707083893", true)]
        [InlineData("XmlSchemaFacetInn", "500100732259", true)]
        [InlineData("XmlSchemaFacetInn", "7707083894", false)]
        [InlineData("XmlSchemaFacetInnUL", "500100732259", false)]
        [InlineData("XmlSchemaFacetInnFL", "500100732258", false)]
        [InlineData("XmlSchemaFacetInnFLZero", "000000000000", true)]
        [InlineData("XmlSchemaFacetKpp", "7736AB001", true)]
        [InlineData("XmlSchemaFacetKpp", "77360100", false)]
        [InlineData("XmlSchemaFacetKpp50", "773650001", true)]
        [InlineData("XmlSchemaFacetKpp50", "773601001", false)]
        [InlineData("XmlSchemaFacetSnils", "112-233-445 95", true)]
        [InlineData("XmlSchemaFacetSnils", "11223344596", false)]
        [InlineData("XmlSchemaFacetOkpo", "00032537", true)]
        [InlineData("XmlSchemaFacetOkpo", "00032538", false)]
        [InlineData("XmlSchemaFacetOgrn", "1027700132195", true)]
        [InlineData("XmlSchemaFacetOgrn", "304500116000157", true)]
        [InlineData("XmlSchemaFacetOgrn", "1027700132194", false)]
        public void CustomFacetsCheckRussianCodes(string facet, string value, bool valid)
        {
            // The facet class is found by name among the types getCustomFacetsTypes returns. It is
            // created by reflection with Value "1" and checked alone on a required string.
            var type = XsdNodeInfo.getCustomFacetsTypes().Find(t => t.Name == facet);
            var f = (XmlSchemaFacet)System.Activator.CreateInstance(type);
            f.Value = "1";
            string err = XsdNodeInfo.checkViaFacets(value, new List<XmlSchemaFacet> { f }, true, "string", null);
            // A null error means the value passed the facet's check.
            Assert.Equal(valid, err == null);
        }
    }
}
