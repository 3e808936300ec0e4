/*
 * Extension and static helpers over System.Xml and XmlSerializer. They read attributes and element
 * text with fallbacks, build, rename and copy elements across documents, serialize to bytes or
 * strings, check against a schema and detect encodings. Most writers go through an XmlWriter over
 * a MemoryStream and default to the Windows-1251 code page. Lookups come in two families: by
 * qualified Name (prefix included) and by LocalName (prefix and namespace ignored).
 * removeXmlNamespace chains loadNoNamespace, CopyNode and saveIn1251, and getXmlAsString relies on
 * getXmlEncodingFast, showing a message box when detection fails.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Xml.Serialization;
using MelveLin.util;
namespace MelveLin.util
{
    public static class XmlUtil
    {
        /// <summary>
        /// A null node or a missing attribute gives an empty string. Any exception while reading
        /// the attribute collection gives null instead; for example, a text node has no Attributes
        /// and indexing it fails.
        /// </summary>
        public static string getAttrValue(this XmlNode node, string attrName)
        {
            if (node == null)
                return "";
            try
            {
                XmlAttribute attr = node.Attributes[attrName];
                return attr == null ? "" : attr.Value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// defaultValue is used only for a missing attribute; a null node returns an empty string.
        /// </summary>
        public static string getAttrValue(XmlNode node, string attrName, string defaultValue)
        {
            if (node == null)
                return "";
            XmlAttribute attr = node.Attributes[attrName];
            return attr == null ? defaultValue : attr.Value;
        }

        /// <summary>
        /// Any failure to read or parse leaves defaultValue. That covers a missing attribute (the
        /// indexer yields null and .Value throws) and text like "12a"; "42" gives 42.
        /// </summary>
        public static int getIntAttrValue(XmlNode node, string attrName, int defaultValue)
        {
            if (node == null)
                return defaultValue;
            XmlAttribute attr = node.Attributes[attrName];
            int def = defaultValue;
            try
            {
                def = int.Parse(node.Attributes[attrName].Value);
            }
            catch (Exception) { }
            return def;
        }

        /// <summary>
        /// Creates the attribute in the owning document and appends it.
        /// XmlAttributeCollection.Append replaces an existing attribute with the same name rather
        /// than adding a second one. An XmlDocument itself has no OwnerDocument, so node must be an
        /// element inside a document.
        /// </summary>
        public static void setAttrValue(this XmlNode node, string attrName, string attrValue)
        {
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// Only a non-empty attrValue is written. Null or empty leaves the node as it is, including
        /// any attribute it already has; a non-empty value replaces an existing one just as
        /// setAttrValue does.
        /// </summary>
        public static void setAttrValueIfNull(this XmlNode node, string attrName, string attrValue)
        {
            if (String.IsNullOrEmpty(attrValue)) return;
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// Adds a slash only when path2 lacks a leading one, so ("a", "b") and ("a", "/b") both
        /// give "a/b". path2 must be non-empty, since its first character is read.
        /// </summary>
        public static string combineXPath(string path1, string path2)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(path1);
            if (path2[0] != '/')
                sb.Append("/");
            sb.Append(path2);
            return sb.ToString();
        }

        /// <summary>
        /// Splits on both / and \ and skips empty pieces, so "/a//b" and "a\b" both mean a then b.
        /// Each step reuses the first child whose Name matches exactly, or appends a new element
        /// through AppendNode. Example: on &lt;r&gt;&lt;a/&gt;&lt;/r&gt;, "a/b" reuses a and
        /// creates b inside it. Steps are plain element names, not XPath expressions.
        /// </summary>
        public static XmlNode forceXPath(XmlNode parent, string xpath)
        {
            string[] fragments = xpath.Split("/\\".ToCharArray());
            XmlNode curNode = parent;
            foreach (string fragment in fragments)
            {
                if (fragment == "")
                {
                    continue;
                }
                XmlNode findedNode = getFirstSubnodeByTag(curNode, fragment);
                if (findedNode != null)
                {
                    curNode = findedNode;
                }
                else
                {
                    curNode = AppendNode(curNode, fragment);
                }
            }
            return curNode;
        }

        /// <summary>
        /// Unindented form of the three-argument overload.
        /// </summary>
        public static string getXmlString(XmlDocument xml, Encoding encoding)
        {
            return getXmlString(xml, encoding, false);
        }

        /// <summary>
        /// A null encoding means the Windows-1251 code page. The returned array is the whole
        /// content written to the MemoryStream, whatever its position.
        /// </summary>
        public static byte[] getXmlByteArray(XmlDocument xml, Encoding encoding = null, bool makeIndents = false, string indentChars = " ")
        {
            if (encoding == null)
                encoding = Encoding.GetEncoding(1251);

            MemoryStream stm = new MemoryStream();
            XmlWriterSettings xmlws = new XmlWriterSettings();
            xmlws.Encoding = encoding;
            if (makeIndents)
            {
                xmlws.Indent = true;
                xmlws.IndentChars = indentChars;
            }

            XmlWriter xw = XmlWriter.Create(stm, xmlws);
            xml.WriteTo(xw);
            xw.Flush();
            stm.Position = 0;
            return stm.ToArray();
        }

        /// <summary>
        /// Writes through the writer, then decodes the bytes with the same encoding, so the string
        /// matches what would be saved. When indenting, this overload always uses one space.
        /// </summary>
        public static string getXmlString(XmlDocument xml, Encoding encoding, bool makeIndents)
        {
            MemoryStream stm = new MemoryStream();
            XmlWriterSettings xmlws = new XmlWriterSettings();
            xmlws.Encoding = encoding;
            if (makeIndents)
            {
                xmlws.Indent = true;
                xmlws.IndentChars = " ";
            }

            XmlWriter xw = XmlWriter.Create(stm, xmlws);
            xml.WriteTo(xw);
            xw.Flush();
            stm.Position = 0;
            StreamReader sr = new StreamReader(stm, encoding);
            return sr.ReadToEnd();
        }

        /// <summary>
        /// Inside a document the new element takes the parent's namespace URI, so under a default
        /// namespace it joins that namespace instead of being written with xmlns="". On an
        /// XmlDocument it is created with no namespace. A non-null value is set as InnerText, which
        /// escapes markup characters; null leaves the element empty.
        /// </summary>
        public static XmlElement AppendNode(this XmlNode node, string nodeName, string value = null)
        {
            XmlElement xelem = null;
            if (node is XmlDocument)
                xelem = (node as XmlDocument).CreateElement(nodeName);
            else
                xelem = node.OwnerDocument.CreateElement(nodeName, node.NamespaceURI);
            node.AppendChild(xelem);
            if (value != null)
                xelem.InnerText = value;
            return xelem;
        }

        /// <summary>
        /// Looks at direct children only and compares the qualified Name with exact case, so
        /// "p:item" does not match "item". Returns null when nothing matches.
        /// </summary>
        public static XmlNode getFirstSubnodeByTag(XmlNode node, string nodeName)
        {
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn.Name == nodeName)
                    return xn;
            }
            return null;
        }

        /// <summary>
        /// Same match as getFirstSubnodeByTag, but collects every matching direct child; the list
        /// is empty when none match.
        /// </summary>
        public static List<XmlNode> getSubnodesByTag(XmlNode node, string nodeName)
        {
            List<XmlNode> list = new List<XmlNode>();
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn.Name == nodeName)
                    list.Add(xn);
            }
            return list;
        }

        /// <summary>
        /// Skips text, whitespace and comment nodes and returns the first child element, or null if
        /// there is none.
        /// </summary>
        public static XmlNode getFirstSubnode(XmlNode node)
        {
            foreach (XmlNode snode in node.ChildNodes)
            {
                if (snode.NodeType == XmlNodeType.Element)
                    return snode;
            }
            return null;
        }

        /// <summary>
        /// Writes indented Windows-1251 bytes with the declaration kept. removeXmlNamespace uses it
        /// as its output step.
        /// </summary>
        public static byte[] saveIn1251(this XmlDocument xmlDoc)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = false;
            settings.Encoding = Encoding.GetEncoding(1251);
            MemoryStream ms = new MemoryStream();
            XmlWriter xw = XmlWriter.Create(ms, settings);
            xmlDoc.WriteTo(xw);
            xw.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Clearing XmlResolver stops the loader from fetching external DTDs or entities the
        /// document refers to. The encoding is read from the bytes themselves.
        /// </summary>
        public static XmlDocument loadFromBytes(byte[] bytes)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(new MemoryStream(bytes));
            return xmldoc;
        }

        /// <summary>
        /// The serializer is built for the runtime type of obj, so a derived object is written with
        /// its own members. A null obj throws at GetType.
        /// </summary>
        public static byte[] serialize(Object obj)
        {
            XmlSerializer xser = new XmlSerializer(obj.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.GetEncoding(1251);
            settings.OmitXmlDeclaration = false;
            settings.Indent = true;
            
            MemoryStream ms = new MemoryStream();
            XmlWriter xw = XmlWriter.Create(ms, settings);
            xser.Serialize(xw, obj);
            xw.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Same writer settings as serialize, then the Windows-1251 bytes are decoded back into a
        /// string.
        /// </summary>
        public static string serializeToXmlString(Object obj)
        {
            XmlSerializer xser = new XmlSerializer(obj.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.GetEncoding(1251);
            settings.OmitXmlDeclaration = false;

            settings.Indent = true;

            MemoryStream ms = new MemoryStream();
            XmlWriter xw = XmlWriter.Create(ms, settings);
            xser.Serialize(xw, obj);
            xw.Flush();
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms, Encoding.GetEncoding(1251));
            return sr.ReadToEnd();
        }

        /// <summary>
        /// XmlSerializer detects the encoding from the bytes. Data whose root does not match T
        /// throws InvalidOperationException.
        /// </summary>
        public static T deserialize<T>(byte[] data)
        {
            XmlSerializer xser = new XmlSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(data);
            return (T)xser.Deserialize(ms);
        }

        /// <summary>
        /// True only when the data is at least three bytes long and its first two bytes are
        /// "&lt;?". A leading BOM, leading whitespace or a document without a declaration therefore
        /// gives false.
        /// </summary>
        public static bool isXml(byte[] data)
        {
            return (data.Length > 2) && (data[0] == '<') && (data[1] == '?');
        }

        /// <summary>
        /// The ampersand is replaced first, so the entities added by later replacements are not
        /// escaped again: "a&lt;b" becomes "a&amp;lt;b", not "a&amp;amp;lt;b".
        /// </summary>
        public static string escapeXml(string s)
        {
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>То же с пространством имен нового элемента ("" - без пространства имен).</summary>
        public static XmlNode RenameNode(this XmlNode node, string newName, string namespaceURI)
        {
            if (node.NodeType != XmlNodeType.Element)
                return null;
            XmlElement oldElement = (XmlElement)node;
            XmlElement newElement = node.OwnerDocument.CreateElement(newName, namespaceURI);
            // Children are copied by re-parsing InnerXml, so the new element holds copies, not the
            // original child nodes.
            newElement.InnerXml = oldElement.InnerXml;
            // RemoveAttributeNode detaches the first attribute each time, so index 0 always points
            // at the next one. The loop ends when the old element has none left.
            while (oldElement.HasAttributes)
                newElement.SetAttributeNode(oldElement.RemoveAttributeNode(oldElement.Attributes[0]));
            // A node with no parent is not inserted anywhere; the caller gets the new element
            // unattached.
            if (oldElement.ParentNode != null)
                oldElement.ParentNode.ReplaceChild(newElement, oldElement);
            return newElement;
        }

        /// <summary>
        /// Variant without a namespace: the new element is created with no namespace URI, and
        /// non-elements return null.
        /// </summary>
        public static XmlNode RenameNode(XmlNode node, string newName)
        {
            if (node.NodeType == XmlNodeType.Element)
            {
                XmlElement oldElement=(XmlElement)node;
                
                XmlElement newElement = node.OwnerDocument.CreateElement(newName);
                newElement.InnerXml = oldElement.InnerXml;
                while (oldElement.HasAttributes)
                {
                    newElement.SetAttributeNode(oldElement.RemoveAttributeNode(oldElement.Attributes[0]));
                }
                if (oldElement.ParentNode != null)
                {
                    oldElement.ParentNode.ReplaceChild(newElement, oldElement);
                }
                return newElement;
            }
            else
            {
                return null;
            }
        }

        public static XmlNode CopyNode(XmlNode node1, XmlNode parentNode)
        {
            return CopyNode(node1, node1.Name, parentNode);
        }

        /// <summary>
        /// ImportNode makes a deep copy owned by the target document, so nodes from another
        /// XmlDocument can be appended. A rename happens only when newNodeName differs; since the
        /// copy has no parent yet, RenameNode just returns the new element, which is then appended.
        /// </summary>
        public static XmlNode CopyNode(XmlNode node1, string newNodeName, XmlNode parentNode)
        {
            XmlDocument doc1 = node1.OwnerDocument;
            XmlDocument doc2 = (parentNode is XmlDocument) ? parentNode as XmlDocument : parentNode.OwnerDocument;

            XmlNode copyNode = doc2.ImportNode(node1, true);
            if (newNodeName != copyNode.Name) copyNode = RenameNode(copyNode, newNodeName);
            parentNode.AppendChild(copyNode);
            return copyNode;
        }

        /// <summary>
        /// Searches the whole document in document order by qualified Name. Returns the text of the
        /// first match, or an empty string.
        /// </summary>
        public static string getNodeInnerText(XmlDocument xml, string nodeName)
        {
            XmlNodeList nodeList = xml.GetElementsByTagName(nodeName);
            if ((nodeList == null) || (nodeList.Count == 0) || (nodeList[0].InnerText == null))
                return "";
            return nodeList[0].InnerText;
        }

        /// <summary>
        /// Текст первого во всем документе элемента с локальным именем nodeName в пространстве имен namespaceURI
        /// ("*" - в любом), либо defaultValue, если такого элемента нет
        /// </summary>
        public static string getNodeInnerText(XmlDocument xml, string nodeName, string namespaceURI, string defaultValue = "")
        {
            XmlNodeList nodeList = xml.GetElementsByTagName(nodeName, namespaceURI);
            if (nodeList.Count == 0)
                return defaultValue;
            return nodeList[0].InnerText;
        }

        /// <summary>
        /// Первый вложенный элемент с локальным именем localName (без учета префикса и пространства имен):
        /// сначала среди дочерних, затем глубже (поиск в ширину); null - если такого нет
        /// </summary>
        public static XmlNode getFirstSubnodeByTagLocalName(XmlNode node, string localName)
        {
            // The starting node itself is never tested. All element children of a dequeued node
            // are checked before any grandchildren, so under <r><x><a/></x><a/></r> the a that is
            // a direct child of r is found first.
            if (node == null) return null;
            Queue<XmlNode> queue = new Queue<XmlNode>();
            queue.Enqueue(node);
            while (queue.Count > 0)
            {
                foreach (XmlNode child in queue.Dequeue().ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element) continue;
                    if (child.LocalName == localName) return child;
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        /// <summary>
        /// Дочерние элементы с локальным именем localName
        /// </summary>
        public static List<XmlNode> getSubnodesByLocalName(XmlNode node, string localName)
        {
            List<XmlNode> list = new List<XmlNode>();
            foreach (XmlNode xn in node.ChildNodes)
            {
                // The prefix is ignored, so p:Item and Item both match "Item"; only direct
                // children are examined.
                if (xn.NodeType == XmlNodeType.Element && xn.LocalName == localName)
                    list.Add(xn);
            }
            return list;
        }

        /// <summary>
        /// Текст вложенного элемента с локальным именем localName, либо defaultValue, если его нет
        /// </summary>
        public static string getSubNodeText(XmlNode node, string localName, string defaultValue)
        {
            // The search reaches any depth, breadth first, so the shallowest matching descendant
            // wins.
            XmlNode sub = getFirstSubnodeByTagLocalName(node, localName);
            return sub == null ? defaultValue : sub.InnerText;
        }

        /// <summary>
        /// Номер строки, на которой стоит XmlReader (0, если читатель не знает строк)
        /// </summary>
        public static int getCurrentLineNum(XmlReader reader)
        {
            IXmlLineInfo info = reader as IXmlLineInfo;
            return info != null && info.HasLineInfo() ? info.LineNumber : 0;
        }

        public static List<string> xsdCheck(byte[] xml, string xsdFileName)
        {
            return xsdCheck(new MemoryStream(xml), xsdFileName);
        }

        /// <summary>
        /// Проверка XML по схеме xsdFileName; возвращает список ошибок ("строка N, позиция M: текст"), пустой - если ошибок нет
        /// </summary>
        public static List<string> xsdCheck(Stream xml, string xsdFileName)
        {
            List<string> errors = new List<string>();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // DOCTYPE declarations are skipped instead of rejected.
            settings.DtdProcessing = DtdProcessing.Ignore;
            // The schema is loaded here, outside the try, so a missing or invalid schema file
            // throws to the caller instead of being listed. A null target namespace means it is
            // taken from the schema itself.
            settings.Schemas.Add(null, xsdFileName);
            // Validation errors are collected and reading continues, so one pass can report
            // several problems.
            settings.ValidationEventHandler += (sender, e) =>
                errors.Add("строка " + e.Exception.LineNumber + ", позиция " + e.Exception.LinePosition + ": " + e.Message);
            try
            {
                using (XmlReader reader = XmlReader.Create(xml, settings))
                {
                    // Reading to the end is what drives validation; the loop body has nothing to
                    // do.
                    while (reader.Read()) { }
                }
            }
            catch (XmlException e)
            {
                // A well-formedness error stops reading. It is added after any validation errors
                // already collected, in the same line and position format.
                errors.Add("строка " + e.LineNumber + ", позиция " + e.LinePosition + ": " + e.Message);
            }
            return errors;
        }

        /// <summary>
        /// Same lookup as getNodeInnerText. "42" gives 42, while "4.2", empty text or a missing
        /// element give defaultValue.
        /// </summary>
        public static int getNodeInnerInt(XmlDocument xml, string nodeName, int defaultValue = 0)
        {
            XmlNodeList nodeList = xml.GetElementsByTagName(nodeName);
            if ((nodeList == null) || (nodeList.Count == 0) || (nodeList[0].InnerText == null))
                return defaultValue;
            try
            {
                return int.Parse(nodeList[0].InnerText);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static bool isNodeExist(XmlDocument xml, string nodeName)
        {
            XmlNodeList nodeList = xml.GetElementsByTagName(nodeName);
            return ((nodeList != null) && (nodeList.Count > 0));
        }

        /// <summary>
        /// Only form feeds change, each into CR LF; nothing else is escaped.
        /// </summary>
        public static string escapeSpecialChars(string s)
        {
            return s.Replace("\f", "\r\n");
        }

        /// <summary>
        /// Opens the file read-only and closes it once the document is loaded.
        /// </summary>
        public static XmlDocument loadNoNamespace(string filename)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                return loadNoNamespace(fs);
            }
        }

        public static XmlDocument loadNoNamespace(Stream stream)
        {
            XmlDocument xml = new XmlDocument();
            using (XmlTextReader r = new XmlTextReader(stream))
            {
                r.XmlResolver = null;
                // With namespace handling off, prefixes and xmlns declarations are read as plain
                // parts of names and ordinary attributes. Documents with undeclared prefixes
                // therefore still load.
                r.Namespaces = false;
                xml.Load(r);
            }
            return xml;
        }

        /// <summary>
        /// Loads the bytes without namespace processing and copies the root into a new document
        /// under the root's LocalName. The result is written as indented Windows-1251.
        /// </summary>
        public static byte[] removeXmlNamespace(byte[] content)
        {
            using (MemoryStream ms = new MemoryStream(content))
            {
                XmlDocument xml1 = XmlUtil.loadNoNamespace(ms);
                XmlDocument xml2 = new XmlDocument();
                CopyNode(xml1.DocumentElement, xml1.DocumentElement.LocalName, xml2); 
                return saveIn1251(xml2);
            }
        }

        /******************************************************************
        * Если по указанному пути есть аттрибут - удаляет его (по любому вернет без аттрибута)
        *******************************************************************/
        public static void removeAttr(this XmlNode node, string attrName)
        {
            // Does nothing when the attribute is absent, so repeated calls are harmless.
            if (node.Attributes[attrName] != null)
                node.Attributes.Remove(node.Attributes[attrName]);
        }

        /// <summary>
        /// MoveToContent reads past the declaration to the first element, so the encoding is known
        /// without parsing the rest. Input that is not XML makes the reader throw.
        /// </summary>
        public static Encoding getXmlEncodingFast(byte[] content)
        {
            using (MemoryStream ms = new MemoryStream(content))
            using (XmlTextReader reader = new XmlTextReader(ms))
            {
                reader.XmlResolver = null;
                reader.MoveToContent();
                return reader.Encoding;
            }
        }

        public static string getXmlAsString(byte[] content, System.Text.Encoding defaultEnc = null)
        {
            // enc starts as defaultEnc, or UTF-8 when none is given, and is kept only if detection
            // fails. A detected encoding always wins over defaultEnc.
            Encoding enc = defaultEnc;
            if (defaultEnc == null) enc = System.Text.Encoding.UTF8;
            try
            {
                enc = getXmlEncodingFast(content);
            }
            catch (Exception ex)
            {
                // The message box blocks until it is dismissed; decoding then continues with the
                // fallback encoding.
                MessageBox.Show("Не можем определить кодировку xml: " + ex.Message, "Предупреждение",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return enc.GetString(content);
        }

    }
}
