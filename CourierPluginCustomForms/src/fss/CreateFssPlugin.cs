/*
 * Creates an outgoing ФСС Форма4 document from a fss4form. Before insertion it builds the file
 * name and captures the form's transport XML. After insertion it writes that file name into the
 * content XML, records a history entry, stores the transport XML in the file store and marks the
 * document CHECKED if its check plugin passes. beforeDocumentInserted must run first because
 * afterDocumentInserted reads what it sets.
 */
using System;
using System.Text;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;
using System.Xml;

namespace CourierPluginCustomForms.fss
{
    [CourierDocPlugin]
    public class CreateFssPlugin : DefaultCreateDocPlugin
    {
        /// <summary>
        /// Set in beforeDocumentInserted and written out in afterDocumentInserted.
        /// </summary>
        private XmlDocument xmlForTransport;

        protected override void init()
        {
            base.init();
            docType = "ФСС";
            code = "Форма4";
        }

        protected override void afterDocumentInserted(CourierDocumentBaseForm form)
        {
            XmlNode content = document.getDocumentXmlNode();
            XmlDocument contentDoc = content.OwnerDocument;
            contentDoc.SelectSingleNode("/Сообщение/Инфо").Attributes["ИмяФайла"].Value = document.filename;
            document.updateDocContentXML(contentDoc);
            document.addDocHistoryItem("INFO", "CREATEDOC", "Документ создан");

            // The transport XML is stored under the same file name, encoded as Windows-1251.
            engine.Filestore.writeFile(document.Id, document.filename, XmlUtil.getXmlByteArray(xmlForTransport, Encoding.GetEncoding(1251)));

            ICheckDocPlugin checker = engine.PluginsManager.getCheckDocPlugin(document);

            // If the check fails, the state is left unchanged.
            if (checker.check())
                document.updateDocState("CHECKED");

        }

        protected override void beforeDocumentInserted(CourierDocumentBaseForm form)
        {
            ComitaLogger.info("Получаем регномер ФСС...");
            string regnum = CourierEngine.Instance.LocalOrganization.getExtProperty("FSSRegNum");
            if (string.IsNullOrWhiteSpace(regnum))
                throw new Exception("Не заполнен регномер страхователя!");
            fss4form fssForm = form as fss4form;
            // A regnum R with period P in year Y gives "R_Y_P.xml".
            this.document.filename = regnum + "_" + (
                DateTime.Now.Year.ToString()) + "_" + fssForm.getPeriod() + ".xml";

            xmlForTransport = fssForm.generateXml();
            form.Description = "Файл " + docType + " " + code;

        }
        protected override int getRecipientId(CourierDocumentBaseForm form)
        {
            string docType = "ФСС";
            // MAX returns a single id when several abonents match, and null when none match.
            int? recipId = DBHelper.executeScalar<int?>(string.Format("SELECT MAX(ABN_ID) FROM ABONENTS WHERE ABN_TYPE='{0}' AND ABN_BLOCKED=0 and ABN_DELETED=0", docType));
            if (!recipId.HasValue)
                throw new Exception("Не найден абонент с типом " + docType);

            return recipId.Value;
        }
    }
}
