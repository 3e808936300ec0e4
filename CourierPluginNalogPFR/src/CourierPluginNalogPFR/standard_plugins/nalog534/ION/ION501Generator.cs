using System.Xml;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.ION
{
    /// <summary>
    /// Общие узлы документов ФНС (ИОН 5.01 и др.): ФИО (Фамилия, Имя, Отчество).
    /// </summary>
    public class ION501Generator
    {
        /// <summary>ФИО руководителя абонента (ExtInfo/LastName1, FirstName1, MiddleName1).</summary>
        public static XmlNode GetFIONode(XmlDocument xml, CourierAbonent abn, string tagName)
        {
            return fio(xml, tagName, abn.getExtProperty("ExtInfo/LastName1"), abn.getExtProperty("ExtInfo/FirstName1"), abn.getExtProperty("ExtInfo/MiddleName1"));
        }

        /// <summary>ФИО физлица из справочника "Физлица" (фамилия, имя, отчество).</summary>
        public static XmlNode GetFIONode(XmlDocument xml, CourierRefEntry entry, string tagName)
        {
            return fio(xml, tagName, entry.Value, entry.Val2, entry.Val3);
        }

        private static XmlNode fio(XmlDocument xml, string tagName, string last, string first, string middle)
        {
            XmlNode node = xml.CreateElement(tagName);
            XmlUtil.setAttrValue(node, "Фамилия", (last ?? "").Trim());
            XmlUtil.setAttrValue(node, "Имя", (first ?? "").Trim());
            if (!string.IsNullOrEmpty(middle) && middle.Trim() != "")
                XmlUtil.setAttrValue(node, "Отчество", middle.Trim());
            return node;
        }
    }
}
