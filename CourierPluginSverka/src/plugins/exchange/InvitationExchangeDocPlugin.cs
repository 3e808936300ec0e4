/*
 * Handles an incoming приглашение, which requires confirmation. processMainDoc parses the
 * invitation into headers of the internal document, and processIncomingUniDoc does the same for an
 * attached выписка. Each step reloads the document node, writes the headers and saves the XML
 * back. The ПриложитьВыписку header records whether a выписка came in the container, and
 * isAttachmentNeeded reads it back.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.transport;
using CourierPluginSverka.documents;
using MelveLin.util;
using System.Xml;

namespace CourierPluginSverka.plugins.exchange {
    [CourierDocPlugin]
    public class InvitationExchangeDocPlugin : SverkaExchangeIncomingDocPlugin {

        protected override void init() {
            base.init();
            code = "Приглашение";
            isConfirmationNeeded = true;
        }

        /// <summary>
        /// Every attachment other than выписка is needed. A выписка is needed only when the header
        /// equals the exact lower-case string true, as written by processMainDoc.
        /// </summary>
        protected override bool isAttachmentNeeded(CourierAttachment attachment) {
            if (attachment.attDocType != "выписка")
                return true;
            return document.getHeader("ПриложитьВыписку") == "true";
        }

        protected override bool isMainDoc(UniFormDocument uniDoc) {
            return uniDoc.DocType == "приглашение";
        }

        protected override void processMainDoc(UniFormDocument uniDoc) {
            base.processMainDoc(uniDoc);
            ComitaLogger.info("Обрабатываем полученное приглашение...");
            InvitationXmlDocument izv = new InvitationXmlDocument();
            izv.parse(uniDoc.DocContent);
            XmlNode internalDocXmlNode = document.getDocumentXmlNode();
            izv.addXmlHeaders(document, internalDocXmlNode);
            
            // bool.ToString gives True or False, so ToLower produces the true/false form that
            // isAttachmentNeeded compares against.
            document.addXmlDocHeader(internalDocXmlNode, "ПриложитьВыписку", (incomingContainer.getDocByType("выписка") != null).ToString().ToLower(), true);
            document.updateDocContentXML(internalDocXmlNode.OwnerDocument);
        }

        protected override void processIncomingUniDoc(UniFormDocument uniDoc, bool isMainDoc) {
            base.processIncomingUniDoc(uniDoc, isMainDoc);
            if (uniDoc.DocType == "выписка") {
                ComitaLogger.info("Обрабатываем приложенную выписку...");
                VypiskaXmlDocument vyp = new VypiskaXmlDocument();
                vyp.parse(uniDoc.DocContent);
                XmlNode internalDocXmlNode = document.getDocumentXmlNode();
                vyp.addXmlHeaders(document, internalDocXmlNode);
                document.updateDocContentXML(internalDocXmlNode.OwnerDocument);
            }
        }
    }
}
