/*
 * Exports the local organization's documents created on or after a given date into a directory.
 * Each document's file and attachments go into a subdirectory named by its id, and one timestamped
 * XML manifest describes every exported document with its attributes, counterparty, headers and
 * signatures. exportDocs queries the documents in id order and calls exportDocument for each one.
 * exportDocument calls the add* helpers, which build child elements and write files. The manifest
 * is saved at the end, and messages go both to the logger and to a static StringBuilder shared by
 * all calls.
 */
using MelveLin.util;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using MelveLin.GUI;

namespace CourierPluginMaintaince.Util
{
    /// <summary>
    /// Класс для выгрузки документов из системы
    /// </summary>
    static class DocsExporter
    {
        /// <summary>
        /// Static, so it keeps every message passed to addToLog across successive exports in the
        /// same process.
        /// </summary>
        static StringBuilder log = new StringBuilder();

        /// <summary>
        /// Заголовки документов, которые не нужно переносить (связано с проблемами в сервере)
        /// </summary>
        static readonly HashSet<String> headersToIgnore = new HashSet<String> { "КНД", "Версия", "ТипИнфо", "НаимФОтч", "Источник" };

        /// <summary>
        /// Осуществить выгрузку документов в каталог
        /// </summary>
        /// <param name="dir">каталог</param>
        /// <param name="fromDate">дата начала выгрузки</param>
        public static void exportDocs(String dir, DateTime fromDate, ProgressBar progressBar = null)
        {
            CourierEngine engine = CourierEngine.Instance;

            // CreateDirectory does nothing if the folder exists, so an export can target an
            // earlier export's folder; files with the same document ids are then overwritten by
            // WriteAllBytes.
            Directory.CreateDirectory(dir);

            CourierAbonent org = CourierEngine.Instance.LocalOrganization;


            // Selects documents where the organization is sender or recipient and that are not
            // purged, archived or deleted. Ordering by DOC_ID means documents with smaller ids are
            // processed first, and the related-document checks below depend on that order.
            var docs = CourierDocument.select<CourierDocument>(
@"SELECT DOC.*, DT.* FROM DOCS AS DOC LEFT OUTER JOIN
DOC_TYPES AS DT ON DOC.DOC_TYPE_ID = DT.DT_ID
WHERE 
(DOC_SENDER_ABN_ID=@param1 OR DOC_RECIPIENT_ABN_ID=@param1) AND DOC_CREATE_DATE>=@param2 
AND DOC_PURGED=0 AND DOC_ARCHIVED=0 AND DOC_STATE<>'DELETED' ORDER BY DOC_ID", org.Id, fromDate);

            var totalDocsCount = docs.Count();
            // Holds the documents handled so far, keyed by id; a document whose export throws is
            // removed again, so later checks see only successful ones.
            Dictionary<int, CourierDocument> exportedDocs = new Dictionary<int, CourierDocument>();

            addToLog("Всего документов отобрано: " + totalDocsCount + ", идет проверка целостности...");

            // заголовочный документ

            XmlDocument xdoc = new XmlDocument();

            XmlElement root = xdoc.AppendNode("ImportAbnDocuments");

            root.setAttrValue("AbnName", org.Name);
            root.setAttrValue("AbnCode", org.code);
            root.setAttrValue("AbnType", org.type);
            root.setAttrValue("AbnSubjId", org.subjectIdentifier);

            Int32 i = 0;

            foreach (var doc in docs)
            {
                i++;

                // Progress refreshes every tenth document. With 200 documents, at i = 50 the bar
                // shows 100 * 50 / 200 = 25. The long multiplication keeps 100 * i within range.
                // DoEvents lets the form repaint during the loop.
                if (i % 10 == 0)
                {
                    if (progressBar != null) progressBar.Value = (Int32)(100L * i / totalDocsCount);
                    Application.DoEvents();
                }

                var guid = doc.GUID.ToLower();

                // Registered before the checks, so a document whose related id is its own id
                // counts as found.
                exportedDocs[doc.Id] = doc;

                // проверяем связанный и исходный документ - нет ли их в базе?
                if (doc.relatedDocId.HasValue && !exportedDocs.ContainsKey(doc.relatedDocId.Value))
                {
                    addToLog(String.Format("Не обнаружен связанный документ id={0} для {1}, пропускаем!", doc.relatedDocId, doc.filename));
                }

                if (doc.relatedOriginalDocId.HasValue && !exportedDocs.ContainsKey(doc.relatedOriginalDocId.Value))
                {
                    addToLog(String.Format("Не обнаружен исходный документ id={0} для {1}, пропускаем!", doc.relatedOriginalDocId, doc.filename));
                }

                // перенос файла 
                try
                {
                    // A failure in one document is logged as a warning and the loop goes on; files
                    // already written into that document's subdirectory remain on disk.
                    root.AppendChild(exportDocument(xdoc, doc, dir));
                }
                catch (Exception ex)
                {
                    addToLog("Ошибка переноса документа " + doc.filename + ": " + ex.Message, true);
                    exportedDocs.Remove(doc.Id);
                }
            }

            // The name combines the subject identifier with local time to the second, so repeated
            // exports into one directory get separate manifests unless two finish within the same
            // second.
            xdoc.Save(Path.Combine(dir, "ExportDocs_" + org.subjectIdentifier + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".xml"));
        }

        /// <summary>
        /// Создать XML-файл и XML-элемента для документа 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dir"></param>
        public static XmlNode exportDocument(XmlDocument xml, CourierDocument doc, String dir)
        {
            // элемент
            XmlElement docEl = xml.CreateElement("Document");

            // атрибуты документа
            docEl.setAttrValue("Filename", doc.filename);
            docEl.setAttrValue("DocType", doc.docType);
            // DocCode and DocVersion appear only when non-empty, while State, Desc and ExtState
            // are always set.
            if (!String.IsNullOrEmpty(doc.Code))
                docEl.setAttrValue("DocCode", doc.Code);
            if (!String.IsNullOrEmpty(doc.version))
                docEl.setAttrValue("DocVersion", doc.version);
            docEl.setAttrValue("State", doc.state);
            docEl.setAttrValue("Desc", doc.description);
            docEl.setAttrValue("ExtState", doc.extState);
            // bool.ToString gives "True" or "False"; IsServiceMessage, by contrast, is written
            // only when set, as lowercase "true".
            docEl.setAttrValue("IsIncoming", doc.isIncoming.ToString());
            if (doc.isServiceMessage) docEl.setAttrValue("IsServiceMessage", "true");

            docEl.setAttrValue("DocId", doc.Id.ToString());

            // A related id equal to the document's own id is left out of the manifest.
            if (doc.relatedDocId.HasValue && doc.relatedDocId != doc.Id)
                docEl.setAttrValue("RelatedDocId", doc.relatedDocId == null ? null : doc.relatedDocId.ToString());

            if (doc.relatedOriginalDocId.HasValue && doc.relatedOriginalDocId != doc.Id)
                docEl.setAttrValue("RelatedOrigDocId", doc.relatedOriginalDocId.ToString());

            docEl.setAttrValue("ExchangeId", doc.GUID); // важно, не перепутать GUID с ExchangeId!
            // Dates use day-first order with 24-hour time. createDate is read through .Value, so a
            // missing creation date throws, and exportDocs records the document as failed;
            // transfer and confirm dates are optional.
            docEl.setAttrValue("CreateDate", doc.createDate.Value.ToString("dd.MM.yyyy HH:mm:ss"));
            if (doc.transferDate.HasValue)
                docEl.setAttrValue("TransferDate", doc.transferDate.Value.ToString("dd.MM.yyyy HH:mm:ss"));
            if (doc.confirmDate.HasValue)
                docEl.setAttrValue("ConfirmDate", doc.confirmDate.Value.ToString("dd.MM.yyyy HH:mm:ss"));

            // создать поддиректорию для этого документа
            var docDir = Path.Combine(dir, doc.Id.ToString());
            // The folder name is the database id, which the DocId attribute repeats, linking each
            // manifest element to its folder; the main file is always named "file".
            Directory.CreateDirectory(docDir);

            // сохранить файл документа
            File.WriteAllBytes(Path.Combine(docDir, "file"), doc.getFile());

            // контрагент

            addContragentNode(doc, docEl);

            // заголовки

            addDocHeaders(doc, docEl);

            // подписи 

            addDocSignatures(doc, docEl);

            // вложения документа

            if (doc.hasAttachments)
                addDocAttachments(doc, docEl, docDir);

            // The element is returned unattached, and exportDocs appends it to the root only after
            // every step here has succeeded. A document that fails therefore leaves no element in
            // the manifest.
            return docEl;

        }

        /// <summary>
        /// Добавить к узлу документа подписи
        /// </summary>
        private static XmlElement addDocSignatures(CourierDocument doc, XmlElement docNode)
        {
            // подписи
            var root = docNode.AppendNode("Signatures");

            // no request sigs, уже находятся в документах для перенаправления
            // XML sigs - ни к чему - подписи документов лежат в исходном и исправленных!

            foreach (var sig in doc.getSignatures(true, false))
            {
                // Document signatures with no content are dropped entirely, whereas attachment
                // signatures without content are kept with empty text.
                if (sig.File == null)
                {
                    continue;
                }

                // The binary signature becomes the Base64 text of its Signature element.
                var binsig = Convert.ToBase64String(sig.File);

                var signode = root.AppendNode("Signature", binsig);
                signode.setAttrValue("FIO", sig.FIO);
                signode.setAttrValue("Flags", sig.Flags.ToString());
                signode.setAttrValue("Thumbprint", sig.CertThumbprint);

                if (sig.RelatedDocId != null)
                {
                    signode.setAttrValue("RelatedDocId", sig.RelatedDocId.ToString());
                }
            }

            return root;
        }


        
        /// <summary>
        /// Добавить к XML элементу документа элементы, описывающие его вложения
        /// </summary>
        /// <param name="docNode"></param>
        private static XmlElement addDocAttachments(CourierDocument doc, XmlElement docNode, String docDir)
        {
            var attsList = doc.getAttachments();

            // With no attachments, no Attachments element is created and null is returned; the
            // caller does not use the return value.
            if (attsList.Count == 0)
                return null;

            var attsNode = docNode.AppendNode("Attachments");

            // Attachment files are named att1, att2 and so on by a pre-incremented counter. An
            // attachment that throws before its file is written does not use up a number, so the
            // numbers follow successful writes rather than list positions.
            Int32 i = 0;

            foreach (var att in attsList)
            {
                // Each attachment is guarded on its own. A failure is logged and the next
                // attachment is tried, but the Attachment element, appended first, stays in the
                // manifest.
                try {

                    var attNode = attsNode.AppendNode("Attachment");
                    attNode.setAttrValue("Filename", att.FileName);
                    attNode.setAttrValue("AttType", att.attDocType); // AttType
                    attNode.setAttrValue("GUID", att.GUID);

                    // signatures
                    addAttSignatures(att, attNode);

                    // перенести вложение в поддиректорию
                    File.WriteAllBytes(Path.Combine(docDir, String.Format("att{0}", ++i)), att.getFile());

                }
                catch (Exception ex)
                {
                    addToLog("Ошибка переноса вложения " + att.FileName+" документа "+doc.filename+": " + ex.Message, true);
                }
            }

            return attsNode;
        }

        /// <summary>
        /// Добавить к XML элементу вложения его подписи
        /// </summary>
        /// <param name="docNode"></param>
        private static XmlElement addAttSignatures(CourierAttachment att, XmlElement attNode)
        {
            // подписи
            var root = attNode.AppendNode("Signatures");

            foreach (var sig in att.getSignatures())
            {
                // A signature without content still gets a Signature element, with empty text.
                var binsig = sig.File==null ? "" : Convert.ToBase64String(sig.File);

                var signode = root.AppendNode("Signature", binsig);
                signode.setAttrValue("FIO", sig.FIO);
                signode.setAttrValue("Flags", sig.Flags.ToString());// Flags
                signode.setAttrValue("Thumbprint", sig.CertThumbprint);

                if (sig.RelatedDocId != null)
                {
                    signode.setAttrValue("RelatedDocId", sig.RelatedDocId.ToString());
                }
            }

            return root;
        }

        /// <summary>
        /// Добавить к узлу документа его заголовки
        /// </summary>
        private static XmlElement addDocHeaders(CourierDocument doc, XmlElement docNode)
        {
            // Headers are fetched by document id, sorted by HEADER_NAME.
            var headers = CourierDocHeaders.getAll<CourierDocHeaders>("HEADER_DOC_ID=@param1", "HEADER_NAME", doc.Id);

            // создать 
            var headersNode = docNode.AppendNode("Headers");

            foreach (var header in headers)
            {
                // Ignored names and empty values are skipped, so a document with only such headers
                // gets an empty Headers element.
                if (headersToIgnore.Contains(header.headerName) )
                    continue;

                // конвертация значения заголовка
                var value = header.headerValue;

                if (String.IsNullOrEmpty(value))
                {
                    continue;
                }

                var hnode = headersNode.AppendNode("Header", value);
                hnode.setAttrValue("Name", header.headerName);
            }

            return headersNode;
        }

        /// <summary>
        /// Формирование узла контрагента в XML-файле документа
        /// </summary>
        /// <param name="doc">документ</param>
        private static XmlElement addContragentNode(CourierDocument doc, XmlElement docNode)
        {
            // An incoming document's counterparty is its sender and an outgoing one's is its
            // recipient. Only code, type and subject id are written, whereas the root element also
            // carries AbnName.
            CourierAbonent contragent = doc.isIncoming ? doc.getSender() : doc.getRecipient();

            var cont = docNode.AppendNode("Contragent"); // свойства контрагента
            cont.setAttrValue("AbnCode", contragent.code);
            cont.setAttrValue("AbnType", contragent.type);
            cont.setAttrValue("AbnSubjId", contragent.subjectIdentifier);

            return cont;
        }

        public static void addToLog(String msg, bool isWarning=false)
        {
            // The message is logged at warning or info level, and in both cases it is also
            // appended to the static log.
            if (isWarning)
            {
                RennefenLogger.warn(msg);
            }
            else
            {
                RennefenLogger.info(msg);
            }
            log.AppendLine(msg);

        }


    }
}
