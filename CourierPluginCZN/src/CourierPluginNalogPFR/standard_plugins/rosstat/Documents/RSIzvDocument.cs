/*
 * Builds the XML receipt notice for a received transport container: which exchange and file, which
 * transaction type, who sent it and when it arrived. The constructor refuses a null container,
 * while the sender abonent may be null. getXml reads the container's identifiers and the stored
 * ReceiveDate.
 */
using System;
using System.Xml;
using Courier.NET.DB;
using MelveLin.transport;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.rosstat.Documents
{
    /// <summary>
    /// Извещение о получении транспортного контейнера (формат ПФР/Росстата): какой пакет, от кого и когда получен.
    /// Пишется ExchangeCZNDocPlugin в ответ на входящее письмо.
    /// </summary>
    public class RSIzvDocument
    {
        private readonly RSUniContainer container;
        private readonly CourierAbonent sender;
        /// <summary>
        /// Defaults to construction time. It is public so a caller can set the actual receive time
        /// before calling getXml.
        /// </summary>
        public DateTime ReceiveDate = DateTime.Now;

        public RSIzvDocument(RSUniContainer container, CourierAbonent sender)
        {
            if (container == null)
                throw new Exception("Извещение о получении формируется только для контейнера Росстата/ЦЗН");
            this.container = container;
            this.sender = sender;
        }

        public XmlDocument getXml()
        {
            XmlDocument xml = new XmlDocument();
            // The declaration names windows-1251. What encoding the bytes actually use depends on
            // how the caller saves the document.
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "windows-1251", null));
            XmlNode root = XmlUtil.AppendNode(xml, "извещениеОПолучении", null);
            XmlUtil.AppendNode(root, "идентификаторДокументооборота", container.ExchangeId);
            XmlUtil.AppendNode(root, "имяФайла", container.FileName);
            XmlUtil.AppendNode(root, "типДокументооборота", container.ExchangeType);
            XmlUtil.AppendNode(root, "типТранзакции", container.TransactionType);
            XmlNode from = XmlUtil.AppendNode(root, "отправитель", null);
            // The subject identifier comes from the container's own sender data, while the name
            // comes from the abonent passed in. With no abonent, the name is empty.
            XmlUtil.setAttrValue(from, "идентификаторСубъекта", container.Sender.subjectIdentifier);
            XmlUtil.setAttrValue(from, "наименование", sender == null ? "" : sender.Name);
            // Written as a local time to the second, with no fraction and no time zone.
            XmlUtil.AppendNode(root, "датаВремяПолучения", ReceiveDate.ToString("yyyy-MM-ddTHH:mm:ss"));
            return xml;
        }
    }
}
