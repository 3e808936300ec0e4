using System;
using System.Xml;
using Courier.NET.DB;
using CourierPluginBank.forms;
using MelveLin.util;

namespace CourierPluginBank.util
{
    /// <summary>
    /// Транспортный XML уведомления о банковской гарантии: корень БанкГарантия в пространстве имен версии
    /// (mainDocNamespace), атрибуты ИдДок (GUID документа), ДатаФорм, ВерсФорм, и поля формы по вкладкам.
    /// </summary>
    public class BankGarantXmlGenerator
    {
        public const string ROOT = "БанкГарантия";

        protected FTSBGForm form;
        protected CourierDocument document;
        protected string mainDocNamespace;

        public BankGarantXmlGenerator(FTSBGForm form, CourierDocument document)
        {
            this.form = form;
            this.document = document;
        }

        public XmlDocument generateXMLForTransport()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = XmlUtil.AppendNode(doc, ROOT, null);
            XmlUtil.setAttrValue(root, "ИдДок", document == null || string.IsNullOrEmpty(document.GUID) ? "" : document.GUID);
            XmlUtil.setAttrValue(root, "ДатаФорм", DateTime.Now.ToString("yyyy-MM-dd"));
            XmlUtil.setAttrValue(root, "ВерсФорм", form.DocVersion);
            form.writeFields(root);
            // все элементы - в пространстве имен формата версии
            XmlDocument res = new XmlDocument();
            res.LoadXml(root.OuterXml.Replace("<" + ROOT + " ", "<" + ROOT + " xmlns=\"" + mainDocNamespace + "\" "));
            return res;
        }
    }
}
