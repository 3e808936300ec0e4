/*
 * Builds and reads the common envelope of a 5.34 document. generateXml creates a fresh XmlDocument
 * with a windows-1251 declaration and calls fillRootNode. It then adds Документ with КНД and
 * ДатаДок and hands that element to fillDocumentNode. parse reads the same attributes back and
 * passes Документ to parseDocNode. xml acts as a cache: getXmlDocument and getXmlContent generate
 * only when none exists. Field changes made after the first generation therefore show up only
 * after calling generateXml again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.Documents
{
    /// <summary>
    /// Документ формата 5.34: корень Файл (ИдФайл, ВерсПрог, ВерсФорм) с узлом Документ (КНД, ДатаДок), тело которого
    /// пишут и читают наследники (fillDocumentNode / parseDocNode). Файл - в кодировке windows-1251.
    /// </summary>
    public class Document534Base
    {
        public string knd = "";
        public string formatVersion = "";
        public string softwareVersion = "";
        public string idFile = "";
        public DateTime DocDate = DateTime.Now;
        public XmlDocument xml;

        /// <summary>
        /// The same culture is used for formatting and parsing ДатаДок, so both sides use one fixed
        /// "dd.MM.yyyy" layout.
        /// </summary>
        private static readonly CultureInfo ci = CultureInfo.GetCultureInfo("en-US");

        public XmlDocument generateXml()
        {
            xml = new XmlDocument();
            // The declaration goes in first. An overriding fillRootNode must still create the root
            // element, because DocumentElement is used right after.
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "windows-1251", null));
            fillRootNode();
            XmlElement docNode = xml.DocumentElement.AppendNode("Документ");
            XmlUtil.setAttrValue(docNode, "КНД", knd);
            // Day 5 of month 3 gives "05.03" followed by the four-digit year.
            XmlUtil.setAttrValue(docNode, "ДатаДок", DocDate.ToString("dd.MM.yyyy", ci));
            fillDocumentNode(docNode);
            return xml;
        }

        protected virtual void fillRootNode()
        {
            XmlElement root = xml.CreateElement("Файл");
            xml.AppendChild(root);
            XmlUtil.setAttrValue(root, "ИдФайл", idFile);
            XmlUtil.setAttrValue(root, "ВерсПрог", softwareVersion);
            XmlUtil.setAttrValue(root, "ВерсФорм", formatVersion);
        }

        protected virtual void fillDocumentNode(XmlElement docNode) { }

        protected virtual void parseDocNode(XmlNode docNode) { }

        public XmlDocument getXmlDocument()
        {
            // Generation happens only once. Later calls return the same document, including one
            // loaded by parse.
            if (xml == null) generateXml();
            return xml;
        }

        public byte[] getXmlContent()
        {
            // Code page 1251 matches the encoding named in the declaration.
            return XmlUtil.getXmlByteArray(getXmlDocument(), Encoding.GetEncoding(1251), false);
        }

        public void parse(string fileName)
        {
            parse(File.ReadAllBytes(fileName));
        }

        public void parse(byte[] content)
        {
            parse(XmlUtil.loadFromBytes(content));
        }

        public void parse(XmlDocument doc)
        {
            // The loaded document replaces the cache, so getXmlContent afterwards returns it
            // rather than a regenerated one.
            xml = doc;
            XmlNode root = doc.DocumentElement;
            idFile = XmlUtil.getAttrValue(root, "ИдФайл");
            softwareVersion = XmlUtil.getAttrValue(root, "ВерсПрог");
            formatVersion = XmlUtil.getAttrValue(root, "ВерсФорм");
            XmlNode docNode = XmlUtil.getFirstSubnodeByTag(root, "Документ");
            // The file id read just above is put into the message to identify the bad file.
            if (docNode == null) throw new Exception("В файле " + idFile + " отсутствует узел Документ");
            knd = XmlUtil.getAttrValue(docNode, "КНД");
            DateTime date;
            // An absent or malformed date is ignored, and DocDate keeps its previous value, which
            // is the creation time on a new object.
            if (DateTime.TryParseExact(XmlUtil.getAttrValue(docNode, "ДатаДок"), "dd.MM.yyyy", ci, DateTimeStyles.None, out date))
                DocDate = date;
            // Runs last, so the subclass sees the base fields already filled.
            parseDocNode(docNode);
        }
    }
}
