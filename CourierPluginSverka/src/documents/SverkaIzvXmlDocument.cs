/*
 * Receipt notice that records a receive date and the names of received files, and embeds the
 * prefix of the acknowledged document in its own file name. Its fill and parse replace the base
 * sverka node handling entirely instead of extending it. As a result, period, operation codes and
 * comment are neither written nor read. The receive date is also exported as a header after the
 * base headers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaIzvXmlDocument : SverkaXmlDocBase {
        /// <summary>
        /// Must be set before filling, because it sits between prefix and sender in idFile. For
        /// example, "IZ" with OrigDocPrefix "SVERKA_EXTRACT" gives "IZ_SVERKA_EXTRACT_&lt;sender
        /// INN+KPP&gt;_...".
        /// </summary>
        public string OrigDocPrefix;
        public DateTime receiveDate = DateTime.Now;
        public List<string> ReceivedFileNames = new List<string>();

        public SverkaIzvXmlDocument() {
            this.knd = "9000003";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ИзвещениеОПолучении";            
            prefix = "IZ";
            isPeriodNeeded = false;
        }

        protected override void fillRootNode() {
            idFile = prefix + "_" + OrigDocPrefix + "_" + Sender.inn + Sender.kpp + "_" + Recipient.inn + Recipient.kpp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + TextUtils.getGUIDNoDashes();
            base.fillRootNode();
        }

        protected override void fillSverkaNode() {
            XmlUtil.setAttrValue(sverkaNode, "ДатаВремя", receiveDate.ToString("dd.MM.yyyy HH:mm:ss"));
            foreach (String receivedName in ReceivedFileNames) {
                XmlUtil.AppendNode(sverkaNode, "ИмяФайла", receivedName);
            }

        }

        protected override void parseSverkaNode() {
            receiveDate = DateTime.ParseExact(XmlUtil.getAttrValue(sverkaNode, "ДатаВремя"), "dd.MM.yyyy HH:mm:ss", provider);
            ReceivedFileNames = new List<string>();
            // Every child's text is taken, whatever its element name, and the list is replaced
            // rather than appended to.
            foreach (XmlNode fileNode in sverkaNode.ChildNodes) {
                ReceivedFileNames.Add(fileNode.InnerText);
            }
        }

        public override void addXmlHeaders(CourierDocument doc, System.Xml.XmlNode docnode) {
            base.addXmlHeaders(doc, docnode);
            doc.addXmlDocHeader(docnode, "ДатаВремя", receiveDate.ToString("dd.MM.yyyy HH:mm:ss"), false);
        }
    }
}
