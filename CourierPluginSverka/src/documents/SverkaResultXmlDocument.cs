/*
 * Reads and writes a reconciliation result: names and dates of the buyer and vendor books, plus a
 * list of error strings. fillSverkaNode writes these as attributes and one "Ошибка" child per
 * error onto the node the base class fills. parseSverkaNode reads them back, and addXmlHeaders
 * turns the errors into a verdict header and a text header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierPluginSverka.documents {
    /// <summary>
    /// Reconciliation result; an empty error list means no discrepancies were found.
    /// </summary>
    public class SverkaResultXmlDocument: SverkaXmlDocBase {
        public string BookFileNameBuyer;
        public string BookFileNameVendor;

        /// <summary>
        /// The DateTime.Now default is written out unchanged if the caller never sets a date.
        /// </summary>
        public DateTime BookFileDateBuyer = DateTime.Now;
        public DateTime BookFileDateVendor = DateTime.Now;

        /// <summary>
        /// Each string becomes one "Ошибка" child, in list order.
        /// </summary>
        public List<String> errors = new List<string>();
        
        public SverkaResultXmlDocument() {            
            this.knd = "9000006";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "РезультатСверки";            
            prefix = "SVERKA_RESULT";
        }
        
        /// <summary>
        /// Book file names and dates are written as attributes and read back on parse.
        /// </summary>
        protected override void fillSverkaNode() {
            base.fillSverkaNode();
            // SetAttribute exists only on XmlElement, so a sverkaNode that is not an element would
            // throw InvalidCastException here.
            XmlElement sverkaElement = (XmlElement)sverkaNode;
            sverkaElement.SetAttribute("ИмяКнигиПокупателя", BookFileNameBuyer);
            // The dd.MM.yyyy format with the same provider matches the ParseExact calls in
            // parseSverkaNode, so 5 March 2024 is written as "05.03.2024" and read back.
            sverkaElement.SetAttribute("ДатаКнигиПокупателя", BookFileDateBuyer.ToString("dd.MM.yyyy", provider));
            sverkaElement.SetAttribute("ИмяКнигиПродавца", BookFileNameVendor);
            sverkaElement.SetAttribute("ДатаКнигиПродавца", BookFileDateVendor.ToString("dd.MM.yyyy", provider));

            foreach(String error in errors) {
                XmlUtil.AppendNode(sverkaNode, "Ошибка", error);
            }
        }

        protected override void parseSverkaNode() {
            base.parseSverkaNode();
            BookFileNameBuyer = XmlUtil.getAttrValue(sverkaNode, "ИмяКнигиПокупателя");
            try {
                // A missing or malformed date is ignored, and the field keeps its DateTime.Now
                // default.
                BookFileDateBuyer = DateTime.ParseExact(XmlUtil.getAttrValue(sverkaNode, "ДатаКнигиПокупателя"), "dd.MM.yyyy", provider);
            } catch { }

            BookFileNameVendor = XmlUtil.getAttrValue(sverkaNode, "ИмяКнигиПродавца");
            try {
                BookFileDateVendor = DateTime.ParseExact(XmlUtil.getAttrValue(sverkaNode, "ДатаКнигиПродавца"), "dd.MM.yyyy", provider);
            } catch { }

            // A fresh list drops any errors set before parsing, so parsing twice does not
            // duplicate them.
            errors = new List<string>();
            List<XmlNode> errorNodes = XmlUtil.getSubnodesByTag(sverkaNode, "Ошибка");
            foreach (XmlNode errorNode in errorNodes) {
                errors.Add(errorNode.InnerText);
            }   
        }

        public override void addXmlHeaders(CourierDocument doc, System.Xml.XmlNode docnode) {
            base.addXmlHeaders(doc, docnode);
            // AppendLine puts a line break after every error, so the errors "a" and "b" become
            // "a", line break, "b", line break.
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();
            foreach (string error in errors) buffer.AppendLine(error);
            // The verdict depends only on the error count: 0 gives "Нет расхождений", any other
            // count gives "Есть расхождения".
            doc.addXmlDocHeader(docnode, "результат", errors.Count == 0 ? "Нет расхождений" : "Есть расхождения", false);
            doc.addXmlDocHeader(docnode, "Ошибки", buffer.ToString(), false);
        }
    }
}
