/*
 * Builds and runs one XSLT check. setPath and setTest supply an XPath and a test expression, and
 * compile substitutes them into a template stylesheet. In that stylesheet the root template
 * applies templates to the path's nodes inside a main element, and each matched node whose test is
 * false emits a tagX element. compile must run before runTest, which throws otherwise. A
 * ShematronExtender is registered in the argument list that is passed to each transform.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;
using System.IO;

namespace WpfFormsLib.classes.nabivalka.shematron
{
    public class ShematronItem
    {
        bool compiled = false;
        XslCompiledTransform proc;
        XsltArgumentList arguments;
        List<object> list = new List<object>();

        public string path;

        string test;
        string pathPanel;

        public void compile()
        {
            proc = new XslCompiledTransform();
            arguments = new XsltArgumentList();

            ShematronExtender se = new ShematronExtender();
            arguments.AddExtensionObject("http://schematron-ext.example/schematron-extensions", se);

            // The path is inserted both as the select and as the match pattern, so it must be
            // valid in both places. The template quotes its attributes with apostrophes, so a path
            // or test that contains an apostrophe breaks the stylesheet and Load fails.
            string fnXsltStr = getXsltText().Replace("###PATH###", path).Replace("###TEST###", test);
            using (StringReader sr = new StringReader(fnXsltStr))
            using (XmlReader reader = XmlReader.Create(sr))
                proc.Load(reader);


            // The flag is set only after Load succeeds, so a failed compile leaves runTest
            // throwing.
            compiled = true;
        }

        private string getXsltTextTest()
        {
            string s = @"<?xml version='1.0' encoding='windows-1251'?>
<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
  xmlns:usch='http://schematron-ext.example/schematron-extensions'    >
  <xsl:output  indent='yes' encoding='windows-1251'  />
  <xsl:template match='/'>
    <main>
      <xsl:apply-templates select='ДанФЛПолуч/taga/zz' ></xsl:apply-templates>
    </main>
    </xsl:template>
  <xsl:template match='ДанФЛПолуч/taga/zz'>
    <xsl:choose>
      <xsl:when test='@ИННФЛ1=100' />
      <xsl:otherwise>
        <tagX>bad</tagX>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>";
            return s;
        }

        private string getXsltText()
        {
            string s = @"<?xml version='1.0' encoding='windows-1251'?>
<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
  xmlns:usch='http://schematron-ext.example/schematron-extensions'    >
  <xsl:output  indent='yes' encoding='windows-1251'  />
  <xsl:template match='/'>
    <main>
      <xsl:apply-templates select='###PATH###' ></xsl:apply-templates>
    </main>
    </xsl:template>
  <xsl:template match='###PATH###'>
    <xsl:choose>
      <xsl:when test='###TEST###' />
      <xsl:otherwise>
        <tagX>bad</tagX>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>";
            return s;
        }

        public void setTest(string s)
        {
            test = s;
        }

        public void addInfoItem(object o)
        {
            list.Add(o);
        }

        public void setPanelPath(string s)
        {
            pathPanel = s;
        }

        public void setPath(string s)
        {
            path = s;
        }

        public void runTest(string fnXml)
        {
            if (!compiled)
                throw new Exception("объект не компилирован");

            using (StringWriter sw = new StringWriter())
            {
                // This Transform overload treats fnXml as a URI and loads the input document
                // itself.
                proc.Transform(fnXml, arguments, sw);
                String result = sw.ToString();
            }
        }
    }
}
