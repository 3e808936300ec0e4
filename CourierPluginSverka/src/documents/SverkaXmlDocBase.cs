/*
 * Shared base that writes and reads the party sections, an optional period with its quarter,
 * sorted operation codes and a comment inside one type-specific node named by sverkaNodeName.
 * Subclasses set knd, formatVersion, sverkaNodeName, prefix and isPeriodNeeded in their
 * constructors and extend fillSverkaNode and parseSverkaNode. When writing, fillDocumentNode
 * creates sverkaNode before calling fillSverkaNode. When reading, parseDocNode locates sverkaNode
 * before calling parseSverkaNode. addXmlHeaders exposes the same values as document headers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Courier.NET.DB;
using MelveLin.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;

namespace CourierPluginSverka.documents {
    public class SverkaXmlDocBase : Document534Base {
        public AbonentInfo Sender;
        public AbonentInfo Recipient;
        public AbonentInfo Buyer;
        public AbonentInfo Vendor;
        /// <summary>
        /// When null, no "НачалоПериода" attribute or "Начало" header is written, and parsing
        /// resets it to null if that attribute is absent or empty.
        /// </summary>
        public DateTime? periodStart = null;
        public DateTime periodEnd = DateTime.Now;

        public List<String> OperationCodes = new List<string>();
        /// <summary>
        /// Only parsing sets this field; writing recomputes the quarter from periodEnd instead.
        /// </summary>
        public String quater;

        protected String prefix = "SVERKA";
        /// <summary>
        /// A fixed culture makes numbers and dates parse and format the same on any machine, so
        /// decimals always use a dot.
        /// </summary>
        protected System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        protected bool isPeriodNeeded = true;
        
        protected String sverkaNodeName;
        public XmlNode sverkaNode;

        public String Comment;
        
        protected override void fillDocumentNode(XmlElement docNode) {
            XmlElement senderNode = XmlUtil.AppendNode(docNode, "СведОтпр");
            // Sender and Recipient are dereferenced without checks, so both must be set before
            // filling, while the buyer and vendor sections are optional.
            Sender.appendAbonentInfoXML(senderNode, "ЮЛ", "ФЛ");
            
            if (Buyer != null) {
                senderNode = XmlUtil.AppendNode(docNode, "СведПокуп");
                Buyer.appendAbonentInfoXML(senderNode, "ЮЛ", "ФЛ");
            }
            
            if (Vendor != null) {
                senderNode = XmlUtil.AppendNode(docNode, "СведПрод");
                Vendor.appendAbonentInfoXML(senderNode, "ЮЛ", "ФЛ");
            }

            senderNode = XmlUtil.AppendNode(docNode, "СведПолуч");
            Recipient.appendAbonentInfoXML(senderNode, "ЮЛ", "ФЛ");

            // Sections are written in the order sender, buyer, vendor, recipient, then the
            // type-specific node, which must exist before fillSverkaNode runs.
            sverkaNode = XmlUtil.AppendNode(docNode, sverkaNodeName);
            XmlUtil.setAttrValue(docNode, "ДатаДок", DocDate.ToString("dd.MM.yyyy"));

            fillSverkaNode();
        }

        public XmlNode getSverkaNode() {
            return sverkaNode;
        }

        protected virtual void fillSverkaNode() {
            if (isPeriodNeeded) {
                if (periodStart.HasValue) 
                    XmlUtil.setAttrValue(sverkaNode, "НачалоПериода", periodStart.Value.Date.ToString("dd.MM.yyyy"));
               
                XmlUtil.setAttrValue(sverkaNode, "КонецПериода", periodEnd.Date.ToString("dd.MM.yyyy"));
                XmlUtil.setAttrValue(sverkaNode, "Квартал", util.VypiskaComparer.getQuater(periodEnd.Date));
            }

            if (OperationCodes != null && OperationCodes.Count > 0) {
                XmlElement opCodesNode = XmlUtil.AppendNode(sverkaNode, "КодыОпераций");
                // Sorts the caller's list in place, so the codes come out sorted however they were
                // added.
                OperationCodes.Sort();
                foreach (String opcode in OperationCodes) {
                    XmlUtil.AppendNode(opCodesNode, "Код", opcode);
                }
            }
            if (!String.IsNullOrEmpty(Comment))
                XmlUtil.AppendNode(sverkaNode, "Примечание", Comment);
        }

        protected override void fillRootNode() {
            // Joins prefix, sender INN+KPP, recipient INN+KPP, today as yyyyMMdd and a dashless
            // GUID with underscores. An empty KPP simply drops out, giving for example
            // "SVERKA_ACCEPT_<INN><KPP>_<INN>_<yyyyMMdd>_<guid>".
            idFile = prefix + "_" + Sender.inn + Sender.kpp + "_" + Recipient.inn + Recipient.kpp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + TextUtils.getGUIDNoDashes();
            base.fillRootNode();
        }

        protected override void parseDocNode(XmlNode docNode) {
            Sender = new AbonentInfo();
            // Only the first child of each party section is parsed, whichever legal-entity or
            // individual element it is.
            Sender.parse(XmlUtil.getFirstSubnodeByTag(docNode, "СведОтпр").ChildNodes[0]);

            Recipient = new AbonentInfo();
            Recipient.parse(XmlUtil.getFirstSubnodeByTag(docNode, "СведПолуч").ChildNodes[0]);
            
            // After parsing, Buyer and Vendor are always non-null even when their section is
            // absent, so the null checks on them in addXmlHeaders pass.
            Buyer = new AbonentInfo();
            XmlNode buyerNode = XmlUtil.getFirstSubnodeByTag(docNode, "СведПокуп");
            if (buyerNode != null) Buyer.parse(buyerNode.ChildNodes[0]);

            Vendor = new AbonentInfo();
            XmlNode vendorNode = XmlUtil.getFirstSubnodeByTag(docNode, "СведПрод");
            if (vendorNode != null) Vendor.parse(vendorNode.ChildNodes[0]);

            // Takes the first element with this name anywhere in the loaded xml, not only under
            // docNode.
            sverkaNode = xml.GetElementsByTagName(sverkaNodeName)[0];
            parseSverkaNode();            
        }
        
        protected virtual void parseSverkaNode() {
            if (isPeriodNeeded) {
                String periodStartStr = XmlUtil.getAttrValue(sverkaNode, "НачалоПериода");
                // ParseExact with "dd.MM.yyyy" throws on any other shape, so the end date must be
                // present and exact, while the start date may be missing.
                periodStart = (!String.IsNullOrEmpty(periodStartStr)) ? (DateTime?) DateTime.ParseExact(periodStartStr, "dd.MM.yyyy", provider) : null;
                periodEnd = DateTime.ParseExact(XmlUtil.getAttrValue(sverkaNode, "КонецПериода"), "dd.MM.yyyy", provider);
                quater = XmlUtil.getAttrValue(sverkaNode, "Квартал");
            }

            OperationCodes = new List<string>();
            XmlNode opCodesNode = XmlUtil.getFirstSubnodeByTag(sverkaNode, "КодыОпераций");
            if (opCodesNode != null) {
                List<XmlNode> codeNodes = XmlUtil.getSubnodesByTag(opCodesNode, "Код");
                // Sorting after reading gives the same order as writing.
                foreach (XmlNode codenode in codeNodes) OperationCodes.Add(codenode.InnerText);
                OperationCodes.Sort();
            }

            XmlNode commentNode = XmlUtil.getFirstSubnodeByTag(sverkaNode, "Примечание");
            // A missing note yields an empty string rather than null.
            Comment = commentNode == null ? "" : commentNode.InnerText;
        }

        /// <summary>
        /// Mirrors fillSverkaNode. KPP headers are skipped when empty and period headers are added
        /// only when isPeriodNeeded. Codes go into one comma-separated value, and the comment comes
        /// last.
        /// </summary>
        public virtual void addXmlHeaders(CourierDocument doc, System.Xml.XmlNode docnode) {
            if (Vendor != null) {
                doc.addXmlDocHeader(docnode, "ИННПрод", Vendor.inn, true);
                doc.addXmlDocHeader(docnode, "НаимПрод", Vendor.name, true);
                if (!string.IsNullOrEmpty(Vendor.kpp)) doc.addXmlDocHeader(docnode, "КПППрод", Vendor.kpp, true);
            }
            if (Buyer != null) {
                doc.addXmlDocHeader(docnode, "ИННПокуп", Buyer.inn, true);
                doc.addXmlDocHeader(docnode, "НаимПокуп", Buyer.name, true);
                if (!string.IsNullOrEmpty(Buyer.kpp)) doc.addXmlDocHeader(docnode, "КПППокуп", Buyer.kpp, true);
            }

            if (isPeriodNeeded) {
                if (periodStart.HasValue) doc.addXmlDocHeader(docnode, "Начало", periodStart.Value.Date.ToString("dd.MM.yyyy"), true);
                doc.addXmlDocHeader(docnode, "Конец", periodEnd.Date.ToString("dd.MM.yyyy"), true);
                doc.addXmlDocHeader(docnode, "Квартал", util.VypiskaComparer.getQuater(periodEnd.Date), true);
            }
            if (OperationCodes != null && OperationCodes.Count > 0) {
                doc.addXmlDocHeader(docnode, "КодыОпераций", TextUtils.getCommaSeparatedList(OperationCodes, false, ","), true);
            }
            if (!String.IsNullOrEmpty(Comment)) doc.addXmlDocHeader(docnode, "Примечание", Comment, false);            
        }

        
    }
}
