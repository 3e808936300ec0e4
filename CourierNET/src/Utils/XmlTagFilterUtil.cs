/*
 * Streams XML through an XmlReader and rebuilds it as an XmlDocument, keeping only the repeating
 * elements a filter plugin accepts. TagsCount counts the filterable elements seen and
 * FilteredTagsCount the ones kept. Once the kept count exceeds maxFilterTags, an ExceptionNds is
 * thrown. With IXMLFilterPlugin each element is built in full and judged when it closes, in
 * closeTag. With IXMLFilterPlugin2 the raw outer XML of a filterable element goes to the plugin,
 * which appends it itself. Given mainDocNode, both paths continue into that node's document
 * instead of a new one.
 */
using System.IO;
using System.Xml;
using MelveLin.util;
using Courier.NET.engine;

namespace Courier.NET.Utils
{
    public class XmlTagFilterUtil
    {
        /// <summary>Общее кол-во тэгов</summary>
        public int TagsCount = 0;

        /// <summary>Кол-во отфильтрованных тэгов</summary>
        public int FilteredTagsCount = 0;

        /// <summary>
        /// Used only for the error message; the byte-array overload does not set it, so that path
        /// reports whatever setFilename or an earlier call left, or an empty name.
        /// </summary>
        private string filename;

        /// <summary>
        /// Upper bound on kept elements; the default comes from settings, and setMaxFilterTags
        /// overrides it per instance.
        /// </summary>
        private int maxFilterTags;

        public XmlTagFilterUtil()
        {
            var tmp = CourierEngine.Instance.getSetting("ндс2015", "maxFilterTags", "200");
            // int.Parse throws FormatException on a non-numeric setting, so construction fails
            // rather than falling back to 200.
            maxFilterTags = int.Parse(tmp);
        }

        public void setMaxFilterTags(int i)
        {
            maxFilterTags = i;
        }

        public void setFilename(string s)
        {
            filename = s;
        }

        public XmlDocument filterXmlTags(string filename, IXMLFilterPlugin filter, XmlNode mainDocNode = null)
        {
            // The counters are reset here, and the file stays open until the whole document has
            // been built and returned.
            this.filename = filename;

            TagsCount = 0;
            FilteredTagsCount = 0;

            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                return filterXmlStream(fs, filter, mainDocNode);
            }
        }

        public XmlDocument filterXmlTags1(string filename, IXMLFilterPlugin2 filter, XmlNode mainDocNode = null)
        {
            this.filename = filename;

            TagsCount = 0;
            FilteredTagsCount = 0;

            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                return filterXmlStream1(fs, filter, filename, mainDocNode);
            }
        }

        /// <summary>
        /// Parses an in-memory copy instead of a file; the counters are reset here too.
        /// </summary>
        public XmlDocument filterXmlTags(byte[] content, IXMLFilterPlugin filter, XmlNode mainDocNode = null)
        {
            TagsCount = 0;
            FilteredTagsCount = 0;

            using (var fs = new MemoryStream(content))
            {
                return filterXmlStream(fs, filter, mainDocNode);
            }
        }

        /// <summary>
        /// Does not reset the counters itself, so direct callers accumulate counts across calls
        /// unless they reset them.
        /// </summary>
        public XmlDocument filterXmlStream(Stream fs, IXMLFilterPlugin filter, XmlNode mainDocNode = null)
        {
            var continueMainDoc = mainDocNode != null;
            // When continuing, new nodes are created in mainDocNode's owner document so they can
            // be appended there.
            var doc = mainDocNode == null ? new XmlDocument() : mainDocNode.OwnerDocument;
            var node = (XmlNode) mainDocNode;

            var readerIn = XmlReader.Create(fs);
            while (readerIn.Read())
            {
                switch (readerIn.NodeType)
                {
                    case XmlNodeType.Element:
                        var tagName = readerIn.Name;
                        if (continueMainDoc)
                        {
                            // An incoming "Файл" element is not copied; the cursor just moves to
                            // the existing root, and the element's attributes are ignored.
                            if (tagName == "Файл")
                            {
                                node = doc.DocumentElement;
                                break;
                            }
                            if (tagName == "Документ")
                            {
                                node = mainDocNode;

                                // Attributes of an incoming "Документ" are merged into mainDocNode
                                // only where it has no non-empty value, so existing values win.
                                while (readerIn.MoveToNextAttribute())
                                {
                                    if (XmlUtil.getAttrValue(node, readerIn.Name, "") == "")
                                    {
                                        XmlUtil.setAttrValue(node, readerIn.Name, readerIn.Value);
                                    }
                                }
                                break;
                            }
                        }
                        // With no current node, the first element becomes the document root.
                        if (node == null)
                        {
                            node = XmlUtil.AppendNode(doc, tagName);
                        }
                        else
                        {
                            node = XmlUtil.AppendNode(node, tagName);
                        }

                        // IsEmptyElement must be read before MoveToNextAttribute moves the reader
                        // onto attribute nodes, where it no longer describes the element.
                        var empty = readerIn.IsEmptyElement;

                        // Attrs
                        while (readerIn.MoveToNextAttribute())
                        {
                            XmlUtil.setAttrValue(node, readerIn.Name, readerIn.Value);
                        }

                        // A self-closing element produces no EndElement, so it is judged and
                        // closed at once, and the cursor returns to its parent.
                        if (empty)
                        {
                            node = closeTag(filter, node);
                        }

                        break;

                    case XmlNodeType.Text:
                        // Text is concatenated onto the current node's InnerText.
                        node.InnerText += readerIn.Value;
                        break;

                    // Declarations, processing instructions, comments and CDATA sections are not
                    // copied into the result.
                    case XmlNodeType.XmlDeclaration:
                    case XmlNodeType.ProcessingInstruction:
                    case XmlNodeType.Comment:
                    case XmlNodeType.CDATA:
                        break;

                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        // SKIP!
                        break;

                    case XmlNodeType.EndElement:
                        node = closeTag(filter, node);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                }
            }
            return doc;
        }

        /// <summary>
        ///     Фильтрация XML-документа. Отбрасывает в сторону тэги не нужные.
        ///     Критерий необходимости проверяем посредством IXMLFilterPlugin2.appendIfTagNeeded
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="filter">Критерий необходимости</param>
        /// <param name="fn">Имя читаемого файла для протоколирования</param>
        /// <param name="mainDocNode">Если задано, то данные дописываются в документ этого узла</param>
        /// <returns></returns>
        public XmlDocument filterXmlStream1(Stream fs, IXMLFilterPlugin2 filter, string fn,
            XmlNode mainDocNode = null)
        {
            ComitaLogger.info("Фильтрация через IXMLFilterPlugin2");

            filename = fn;

            var continueMainDoc = mainDocNode != null;
            var doc = mainDocNode == null ? new XmlDocument() : mainDocNode.OwnerDocument;
            var node = (XmlNode) mainDocNode;

            var readerIn = XmlReader.Create(fs);
            var alreadyRead = false; // после ReadOuterXml читатель уже стоит на следующем узле
            // Skipping Read after ReadOuterXml keeps the node that directly follows a captured
            // element from being lost.
            while (alreadyRead || readerIn.Read())
            {
                alreadyRead = false;
                switch (readerIn.NodeType)
                {
                    case XmlNodeType.Element:
                        var tagName = readerIn.Name;
                        if (continueMainDoc)
                        {
                            if (tagName == "Файл")
                            {
                                node = doc.DocumentElement;
                                break;
                            }
                            if (tagName == "Документ")
                            {
                                node = mainDocNode;

                                while (readerIn.MoveToNextAttribute())
                                {
                                    if (XmlUtil.getAttrValue(node, readerIn.Name, "") == "")
                                    {
                                        XmlUtil.setAttrValue(node, readerIn.Name, readerIn.Value);
                                    }
                                }
                                break;
                            }
                        }

                        // Filterable elements are captured whole only below the root (node not
                        // null); their end tag is consumed by ReadOuterXml, so no EndElement
                        // follows for them.
                        if (filter.isTagFilterable(tagName) && node != null)
                        {
                            var outerXml = readerIn.ReadOuterXml();
                            alreadyRead = true;

                            // если такой тэг нашелся, то мы сразу вытаскиваем OuterXml, иначе как определить кол-во нужных тэгов?
                            ++TagsCount;
                            // A non-null result from the plugin means the element was kept and
                            // appended. The check uses ">", so with a limit of 200 the 201st kept
                            // element throws.
                            if (filter.appendIfTagNeeded(node, outerXml) != null)
                            {
                                // нужный тэг
                                ++FilteredTagsCount;
                                // проверка кол-ва допустимых тэгов
                                if (FilteredTagsCount > maxFilterTags)
                                {
                                    var msg = string.Format(
                                        "Слишком много данных для визуализации в файле приложения <{0}>. " +
                                        "Количество отображаемых повторяющихся элементов в файле не может быть больше {1} (согласно текущим настройкам). " +
                                        "Уменьшите количество отображаемых данных с помощью фильтра.", Path.GetFileName(filename), maxFilterTags);
                                    ComitaLogger.info(msg);
                                    throw new ExceptionNds(msg);
                                }
                            }
                        }
                        else
                        {
                            // если приплыли сюда, то ОБЫЧНЫЙ тэг, вложенный в какой-то другой тэг
                            // стандартный подход
                            var newNode = XmlUtil.AppendNode(node == null ? doc : node, tagName);

                            var empty = readerIn.IsEmptyElement;

                            // Attrs
                            while (readerIn.MoveToNextAttribute())
                            {
                                XmlUtil.setAttrValue(newNode, readerIn.Name, readerIn.Value);
                            }

                            // The cursor descends only into non-empty elements, because a
                            // self-closing element gets no EndElement to climb back out.
                            if (!empty)
                            {
                                node = (XmlElement) newNode;
                            }
                        }
                        break;

                    case XmlNodeType.Text:
                        node.InnerText += readerIn.Value;
                        break;

                    case XmlNodeType.EndElement:
                        // Moves the cursor back to the parent; the null check covers an end tag
                        // reached while no node is current.
                        if (node != null)
                            node = node.ParentNode;
                        break;
                    case XmlNodeType.Attribute:
                        break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Закрытие найденного тэга при фильтрации посредством IXMLFilterPlugin
        /// </summary>
        /// <param name="filter">Фильтр</param>
        /// <param name="currNode">Тэг</param>
        private XmlNode closeTag(IXMLFilterPlugin filter, XmlNode currNode)
        {
            // The parent is captured first because RemoveChild detaches currNode, after which its
            // ParentNode would be null.
            var parentNode = currNode.ParentNode;
            // With a null filter, or an element that is not filterable, nothing is counted and the
            // cursor just climbs to the parent.
            if (filter != null && filter.isTagFilterable(currNode))
            {
                ++TagsCount;
                if (!filter.isTagNeeded(currNode))
                {
                    parentNode.RemoveChild(currNode);
                }
                else
                {
                    ++FilteredTagsCount;
                }

                // The limit is checked after each filterable element, whether it was kept or
                // removed.
                if (FilteredTagsCount > maxFilterTags)
                {
                    var msg = string.Format(
                        "Слишком много данных для визуализации в файле приложения <{0}>. " +
                        "Количество отображаемых повторяющихся элементов в файле не может быть больше {1} (согласно текущим настройкам). " +
                        "Уменьшите количество отображаемых данных с помощью фильтра.", Path.GetFileName(filename),
                        maxFilterTags);

                    ComitaLogger.info(msg);
                    throw new ExceptionNds(msg);
                }
            }
            currNode = parentNode;

            return currNode;
        }
    }
}
