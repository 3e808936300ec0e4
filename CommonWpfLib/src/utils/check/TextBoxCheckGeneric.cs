using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Schema;
using CommonLib.util.check;
using CommonLib.XSD;

namespace CommonWpfLib.utils.check
{
    /// <summary>
    /// Поле ввода с ограничениями (фасетами xsd): при вводе неверное значение краснеет, подсказка - текст ошибки.
    /// </summary>
    public class TextBoxCheckGeneric : TextBox, ICheckPlugin
    {
        List<XmlSchemaFacet> facets;
        string baseType, descr;

        public TextBoxCheckGeneric()
        {
            TextChanged += (s, e) => checkRun();
        }

        public void setRestricts(List<XmlSchemaFacet> list, string baseType, string descr)
        {
            facets = list;
            this.baseType = baseType;
            this.descr = descr;
            checkRun();
        }

        /// <summary>
        /// Текст ошибки или null; пустое поле не проверяется.
        /// </summary>
        public string getError()
        {
            if (facets == null) return null;
            return XsdNodeInfo.checkViaFacets(Text.Trim(), facets, false, baseType, descr);
        }

        /// <summary>
        /// Проверяет и подсвечивает; true - значение верно.
        /// </summary>
        public bool checkRun()
        {
            string err = getError();
            Foreground = err == null ? SystemColors.WindowTextBrush : Brushes.Red;
            ToolTip = err;
            return err == null;
        }

        public void setValue(string s)
        {
            Text = s ?? "";
        }

        public string getValue()
        {
            return Text;
        }

        /// <summary>
        /// Проверка поля; неверное поле возвращается (и подсвечено), верное или не TextBoxCheckGeneric - null.
        /// </summary>
        public static TextBoxCheckGeneric checkRunRed(FrameworkElement fe)
        {
            TextBoxCheckGeneric t = fe as TextBoxCheckGeneric;
            if (t == null || t.checkRun()) return null;
            return t;
        }

        public static TextBoxCheckGeneric checkRunRed(ICheckPlugin p)
        {
            return checkRunRed(p as FrameworkElement);
        }
    }

    /// <summary>
    /// Флажок, хранящий значение строкой "1"/"0".
    /// </summary>
    public class CheckBoxCheck : CheckBox, ICheckPlugin
    {
        public void setValue(string s)
        {
            IsChecked = s == "1" || string.Equals(s, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        public string getValue()
        {
            return IsChecked == true ? "1" : "0";
        }
    }

    /// <summary>
    /// Переключатель, хранящий значение строкой "1"/"0".
    /// </summary>
    public class RadioButtonCheck : RadioButton, ICheckPlugin
    {
        public void setValue(string s)
        {
            IsChecked = s == "1" || string.Equals(s, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        public string getValue()
        {
            return IsChecked == true ? "1" : "0";
        }
    }
}
