using System;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// Общие действия форм: атрибут XML, ОГРН налогоплательщика, выбранный в форме налогоплательщик, необязательные даты.
    /// </summary>
    public static class Utils
    {
        public static XmlAttribute getAttr(XmlDocument xml, string name, string value)
        {
            XmlAttribute attr = xml.CreateAttribute(name);
            attr.Value = value;
            return attr;
        }

        /// <summary>ОГРН налогоплательщика (ExtInfo/OGRN): 13 цифр у организации, 15 у ИП; иначе предупреждение и false.</summary>
        public static bool checkOgrn(CourierAbonent npAbn)
        {
            string ogrn = npAbn.getExtProperty("ExtInfo/OGRN").Trim();
            int len = npAbn.code.Length == 10 ? 13 : 15;
            if (ogrn.Length == len && System.Linq.Enumerable.All(ogrn, char.IsDigit)) return true;
            GenericArmGUI.getInstance().showWarningMessage("В настройках налогоплательщика " + npAbn.Name + " не заполнен или неверен ОГРН" +
                (len == 13 ? "" : "ИП") + " (" + len + " цифр). Заполните его и повторите.");
            return false;
        }

        /// <summary>Налогоплательщик, выбранный в форме (0 - текущая организация).</summary>
        public static CourierAbonent getNpAbonent(CourierExtDocForm form)
        {
            if (form.npComboBox.SelectedIndex > 0 && form.npComboBox.SelectedItem is TextAndValueItem)
                return AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", Int32.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value));
            return CourierEngine.Instance.LocalOrganization;
        }

        /// <summary>Необязательные даты с флажком изначально не заданы (не попадают в XML, пока их не отметят).</summary>
        public static void uncheckNonRequiredDatePickers(Control root)
        {
            foreach (Control c in root.Controls)
            {
                CourierDatePicker dp = c as CourierDatePicker;
                if (dp != null && dp.ShowCheckBox && !dp.Required) dp.Checked = false;
                uncheckNonRequiredDatePickers(c);
            }
        }
    }
}
