/*
 * Creates an invitation document of kind "Сверка"/"Приглашение". Without a vypiska, createDoc
 * hands the work to CreateInvitationsAction and loads whatever document it produced. Otherwise the
 * caller must first fill Recipient, invitation and vypiska. The plugin then builds a new document
 * with headers from both XML documents and stores it. The invitation XML becomes the main file and
 * the extract is attached as "выписка". The plugin is offered only to abonents of type
 * "СверкаКлиент".
 */
using System;
using System.Text;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginSverka.documents;
using MelveLin.util;


namespace CourierPluginSverka.plugins
{
    [CourierPlugin()]
    public class CreateInvitationDocPlugin : DefaultCreateDocPlugin
    {
        public CourierAbonent Recipient;
        public CourierAbonent Contragent;
        public CourierAbonent Taxpayer;
        public InvitationXmlDocument invitation;
        public VypiskaXmlDocument vypiska;


        protected override void init()
        {
            base.init();
            docType = "Сверка";
            code = "Приглашение";
        }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone)
        {
            if (vypiska == null)
            {
                // The action decides what to create; createDoc returns its id, which is null when
                // nothing was made.
                var action = new actions.CreateInvitationsAction();
                action.execute(CourierEngine.Instance, "");
                if (action.InvitationDocId.HasValue)
                    document = CourierDocument.getById<CourierDocument>(action.InvitationDocId.Value);
                return action.InvitationDocId;
            }
            document = new CourierDocument(engine.getDBConnection(), engine);
            var org = engine.LocalOrganization;

            // The main file name comes from the invitation's idFile, the sender is the local
            // organization and the receiver is Recipient.
            document.init(doctype, code, version, invitation.idFile + ".xml", docDescription, 
                            engine.LocalOrganization.Id, Recipient.Id, "CHECKED");
            var xmlDoc = document.generateXmlHeaders();
            var docXmlNode = document.getDocumentXmlNode(xmlDoc);
            XmlUtil.setAttrValue(docXmlNode, "Источник", "CREATED");

            invitation.addXmlHeaders(document, docXmlNode);
            if (vypiska != null)
            {
                vypiska.addXmlHeaders(document, docXmlNode);
            }
            document.description = util.SverkaReference.getDescription(util.SverkaConsts.EXCH_SVERKA_CODE, "01", "01");

            // The row is inserted first; the content, the file store entry and the attachment
            // below are all keyed by document.Id.
            document.insert();
            document.insertDocContentXML(xmlDoc);
            // Both XML files are serialized in code page 1251.
            engine.Filestore.writeFile(document.Id, document.filename, XmlUtil.getXmlByteArray(invitation.getXmlDocument(), Encoding.GetEncoding(1251), false));
            document.attachFile(vypiska.idFile + ".xml", XmlUtil.getXmlByteArray(vypiska.getXmlDocument(), Encoding.GetEncoding(1251), false), "выписка", true);
            return document.Id;

        }

        public override bool isAvailableForAbonent(CourierAbonent abn)
        {
            // Exact, case-sensitive comparison of the abonent type.
            return abn.type.Equals("СверкаКлиент");
        }
    }
}
