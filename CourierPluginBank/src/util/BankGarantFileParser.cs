using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace CourierPluginBank.util
{
    /// <summary>
    /// Уведомление о банковской гарантии: проверка схемой версии (XSD/xsdName) и разбор полей
    /// (ключ - "Элемент/Атрибут" для полей вкладок, "Атрибут" для полей корня).
    /// </summary>
    public class BankGarantFileParser
    {
        protected string xsdName;

        /// <summary>Ошибки проверки схемой; пусто - ошибок нет.</summary>
        public List<string> check(byte[] content)
        {
            return MelveLin.util.XmlUtil.xsdCheck(content, Path.Combine(Application.StartupPath, "XSD", xsdName)) ?? new List<string>();
        }

        public Dictionary<string, string> parse(byte[] content)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(content));
            Dictionary<string, string> fields = new Dictionary<string, string>();
            read(doc.DocumentElement, "", fields);
            return fields;
        }

        private static void read(XmlElement node, string prefix, Dictionary<string, string> fields)
        {
            foreach (XmlAttribute a in node.Attributes)
                if (a.Name != "xmlns") fields[prefix + a.Name] = a.Value;
            foreach (XmlNode child in node.ChildNodes)
                if (child is XmlElement) read((XmlElement)child, prefix + child.LocalName + "/", fields);
        }
    }
}
