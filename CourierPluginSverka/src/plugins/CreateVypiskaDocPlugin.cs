/*
 * Creates an extract document ("Сверка"/"Выписка") in reply to invitationDoc. Its headers come
 * from vypiska, plus an "ИмяКниги" header set to bookName. The document is addressed back to the
 * invitation's sender, linked to the invitation and shares its GUID, so both belong to one
 * exchange id. Recipient, vypiska, invitationDoc and bookName must be set beforehand.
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
    public class CreateVypiskaDocPlugin : DefaultCreateDocPlugin
    {
        public CourierAbonent Recipient;
        public VypiskaXmlDocument vypiska;
        public CourierDocument invitationDoc;
        public string bookName;

        protected override void init()
        {
            base.init();
            docType = "Сверка";
            code = "Выписка";
        }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone)
        {
            document = new CourierDocument(engine.getDBConnection(), engine);
            var org = engine.LocalOrganization;


            // init receives Recipient.Id, but receiverAbnId is overwritten below with the
            // invitation's sender.
            document.init(doctype, code, version, vypiska.idFile + ".xml", docDescription,
                            engine.LocalOrganization.Id, Recipient.Id, "CHECKED");
            var xmlDoc = document.generateXmlHeaders();
            var docXmlNode = document.getDocumentXmlNode(xmlDoc);
            XmlUtil.setAttrValue(docXmlNode, "Источник", "CREATED");

            vypiska.addXmlHeaders(document, docXmlNode);
            document.addXmlDocHeader(docXmlNode, "ИмяКниги", bookName, true);

            document.receiverAbnId = invitationDoc.sender.Id;
            // The invitation is both the original and the directly related document, so the
            // exchange plugin resolves the exchange id from it.
            document.relatedOriginalDocId = invitationDoc.Id;
            document.relatedDocId = invitationDoc.Id;
            document.GUID = invitationDoc.GUID;
            // The pair "05"/"09" matches the key "05_09", which maps to "Выписка".
            document.description = document.description = util.SverkaReference.getDescription(util.SverkaConsts.EXCH_SVERKA_CODE, "05", "09");
            document.insert();
            document.insertDocContentXML(xmlDoc);
            engine.Filestore.writeFile(document.Id, document.filename, XmlUtil.getXmlByteArray(vypiska.getXmlDocument(), Encoding.GetEncoding(1251), false));
            return document.Id;

        }
    }
}
