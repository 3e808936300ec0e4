using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace CommonLib
{
    /// <summary>
    /// Чтение атрибутов и построение XML-текста.
    /// </summary>
    public static class XmlUtils
    {
        /// <summary>
        /// Значение атрибута; нет узла или атрибута - пустая строка.
        /// </summary>
        public static string ReadAttr(XmlNode node, string attrName)
        {
            return ReadAttr(node, attrName, false);
        }

        /// <summary>
        /// Нет узла или атрибута: null при nullIfEmpty, иначе "". Пустой атрибут дает "".
        /// </summary>
        public static string ReadAttr(XmlNode node, string attrName, bool nullIfEmpty)
        {
            if (node == null || node.Attributes == null || node.Attributes[attrName] == null)
                return nullIfEmpty ? null : "";
            return node.Attributes[attrName].Value;
        }

        public static string ReadAttr(XmlNode node, string attrName, string defa)
        {
            var res = ReadAttr(node, attrName, true);
            if (res == null) return defa;
            return res;
        }

        /// <summary>
        /// "1" и "true" (без учета регистра) - истина, все прочее - ложь.
        /// </summary>
        public static bool ReadAttrBool(XmlNode node, string attrName)
        {
            string s = ReadAttr(node, attrName).Trim();
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Разбирает фрагмент xml и импортирует его в doc (в документ не добавляет).
        /// </summary>
        public static XmlNode getNodeFromText(XmlDocument doc, string xml)
        {
            XmlDocument d = new XmlDocument();
            d.XmlResolver = null;
            d.LoadXml(xml);
            return doc.ImportNode(d.DocumentElement, true);
        }

        public static string procXml(string root, Action<XmlTextWriter> act)
        {
            return procXml(root, false, Encoding.UTF8, act);
        }

        public static string procXml(string root, bool indent, Action<XmlTextWriter> act)
        {
            return procXml(root, indent, Encoding.UTF8, act);
        }

        /// <summary>
        /// Пишет xml в память: корневой элемент root (без корня, если null), внутри - act. Возвращает текст.
        /// </summary>
        public static string procXml(string root, bool indent, Encoding enc, Action<XmlTextWriter> act)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter w = new XmlTextWriter(ms, enc);
                if (indent) setStandardIndents(w);
                if (root != null)
                {
                    w.WriteStartDocument();
                    w.WriteStartElement(root);
                }
                act(w);
                if (root != null)
                {
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
                w.Flush();
                byte[] b = ms.ToArray();
                int skip = 0;
                byte[] pre = enc.GetPreamble();
                if (pre.Length > 0 && b.Length >= pre.Length)
                {
                    skip = pre.Length;
                    for (int i = 0; i < pre.Length; i++) if (b[i] != pre[i]) { skip = 0; break; }
                }
                return enc.GetString(b, skip, b.Length - skip);
            }
        }

        public static void setStandardIndents(XmlTextWriter w)
        {
            w.Formatting = Formatting.Indented;
            w.Indentation = 1;
            w.IndentChar = '\t';
        }

        /// <summary>
        /// Предки от самого внешнего до самого узла, без узла #document.
        /// </summary>
        public static List<XmlNode> GetFullParentPath1(XmlNode child)
        {
            var lst = new List<XmlNode>();
            for (XmlNode node = child; node != null; node = node.ParentNode) lst.Add(node);
            lst.Reverse();
            if (lst.Count > 0 && lst[0] is XmlDocument) lst.RemoveAt(0);
            return lst;
        }

        /// <summary>
        /// Добавляет в parent элемент name с атрибутами из пар имя, значение.
        /// </summary>
        public static XmlElement AddElementWithAttributes(XmlDocument doc, XmlNode parent, string name, string[] nameValuePairs)
        {
            XmlElement e = doc.CreateElement(name);
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                e.SetAttribute(nameValuePairs[i], nameValuePairs[i + 1]);
            parent.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Задает значение атрибута; отсутствующий атрибут создается только при createIfMissing.
        /// </summary>
        public static void SetAttr(XmlElement e, string name, string value, bool createIfMissing)
        {
            if (e.HasAttribute(name) || createIfMissing) e.SetAttribute(name, value);
        }
    }
}
