/*
 * Creates a result document ("Сверка"/"Результат") that answers originalDocument. It copies the
 * headers from sverkaResult, links the new document to the one it answers and keeps that
 * document's GUID. It then inserts the document and writes the result XML in code page 1251.
 * Recipient, sverkaResult and originalDocument must all be set before createDoc is called.
 */
using System.Text;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginSverka.documents;
using MelveLin.util;

namespace CourierPluginSverka.plugins
{
    [CourierPlugin()]
    public class CreateSverkaResultDocPlugin : DefaultCreateDocPlugin
    {
        public CourierAbonent Recipient;
        public SverkaResultXmlDocument sverkaResult;

        protected override void init()
        {
            base.init();
            docType = "Сверка";
            code = "Результат";
        }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone)
        {
            document = new CourierDocument(engine.getDBConnection(), engine);
            var org = engine.LocalOrganization;

            
            document.init(doctype, code, version, sverkaResult.idFile + ".xml", docDescription,
                            engine.LocalOrganization.Id, Recipient.Id, "CHECKED");
            var xmlDoc = document.generateXmlHeaders();
            var docXmlNode = document.getDocumentXmlNode(xmlDoc);
            XmlUtil.setAttrValue(docXmlNode, "Источник", "CREATED");

            sverkaResult.addXmlHeaders(document, document.getDocumentXmlNode(xmlDoc));

            document.receiverAbnId = Recipient.Id;
            // relatedOriginalDocId is carried over from the answered document, so it keeps
            // pointing at the start of the exchange, while relatedDocId points at the answered
            // document itself.
            document.relatedOriginalDocId = originalDocument.relatedOriginalDocId;
            document.relatedDocId = originalDocument.Id;
            document.GUID = originalDocument.GUID;
            // The code pair "06"/"08" matches the key "06_08", which SverkaExchangeDocPlugin maps
            // to "Результат".
            document.description = util.SverkaReference.getDescription(util.SverkaConsts.EXCH_SVERKA_CODE, "06", "08");
            document.insert();
            document.insertDocContentXML(xmlDoc);
            engine.Filestore.writeFile(document.Id, document.filename, XmlUtil.getXmlByteArray(sverkaResult.getXmlDocument(), Encoding.GetEncoding(1251), false));
            return document.Id;

        }
    }
}
