/*
 * Provides a panel for an identity document plus birth date and birth place. The edit and date
 * helpers create each control, add it to Controls and bind it to an XML attribute named by field.
 * The two birth fields get an empty field and are read through getters instead. init gives each
 * input control a tag name prefixed with the panel's Name before the base init runs.
 * setPassportDataFromBase copies the same values from the abonent's extended properties.
 */
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.BS
{
    /// <summary>
    /// Документ, удостоверяющий личность физлица (УдЛичнФЛ: КодВидДок, СерНомДок, ДатаДок, ВыдДок),
    /// и дата и место рождения (пишет генератор).
    /// </summary>
    public class PanelUdLichn : CourierUserControl
    {
        private readonly CourierLabeledEdit kodVidDok, serNomDok, vydDok, mestoRozhd;
        private readonly CourierDatePicker dataDok, dataRozhd;

        public PanelUdLichn()
        {
            // The pattern accepts exactly two digits: "21" passes, while "1" and "021" do not.
            kodVidDok = edit("КодВидДок", "Код вида документа", "^\\d{2}$", 3, 100);
            serNomDok = edit("СерНомДок", "Серия и номер", "", 110, 160);
            vydDok = edit("ВыдДок", "Кем выдан", "", 380, 300);
            // Sits in the second row: x=3, width 377, with Top moved to 42. The birth date picker
            // is beside it at x=386.
            mestoRozhd = edit("", "Место рождения", "", 3, 377);
            mestoRozhd.Top = 42;
            dataDok = date("ДатаДок", "Дата выдачи", 276, 2);
            dataRozhd = date("", "Дата рождения", 386, 42);
        }

        private CourierLabeledEdit edit(string field, string label, string pattern, int x, int w)
        {
            // An empty field gives the fixed name "ulМестоРожд" and makes the control optional.
            // Every other edit is required.
            CourierLabeledEdit e = new CourierLabeledEdit
            {
                Name = "ul" + (field == "" ? "МестоРожд" : field), LabelText = label, ExternalXMLField = field, IsExternalXMLAttr = true,
                TrimTextValue = true, CheckPattern = pattern, Required = field != "", Orientation = CourierLabeledEdit.ControlsOrientation.Vertical,
                Location = new Point(x, 2), Size = new Size(w, 36)
            };
            Controls.Add(e);
            return e;
        }

        private CourierDatePicker date(string field, string label, int x, int y)
        {
            // The caption goes at y and the picker 16 pixels below it.
            Controls.Add(new Label { Text = label, Location = new Point(x, y), AutoSize = true });
            CourierDatePicker d = new CourierDatePicker
            {
                Name = "ul" + (field == "" ? "ДатаРожд" : field), ExternalXMLField = field, IsExternalXMLAttr = true,
                Format = DateTimePickerFormat.Short, Location = new Point(x, y + 16), Size = new Size(100, 20)
            };
            Controls.Add(d);
            return d;
        }

        public override void init(ICourierDocumentBaseForm form)
        {
            // This must run before base.init. For example, a panel named "p1" gives its edit
            // "ulКодВидДок" the tag "p1_ulКодВидДок", which keeps tags distinct when the form has
            // several panels. Labels are skipped.
            foreach (Control c in Controls)
                if (c is CourierLabeledEdit) (c as CourierLabeledEdit).XmlTagName = Name + "_" + c.Name;
                else if (c is CourierDatePicker) (c as CourierDatePicker).XmlTagName = Name + "_" + c.Name;
            base.init(form);
        }

        /// <summary>Дата рождения (дд.мм.гггг).</summary>
        public string getBurthDate()
        {
            // The dots are literal in this custom format, so the separator does not depend on
            // culture.
            return dataRozhd.Value.ToString("dd.MM.yyyy");
        }

        public string getBurthPlace()
        {
            return mestoRozhd.Text.Trim();
        }

        /// <summary>Паспортные данные из карточки абонента (ExtInfo/УЛ).</summary>
        public void setPassportDataFromBase(CourierAbonent abn)
        {
            // Document fields come from ExtInfo/УЛ, while birth date and place are read directly
            // under ExtInfo.
            kodVidDok.Text = abn.getExtProperty("ExtInfo/УЛ/КодВидДок");
            serNomDok.Text = abn.getExtProperty("ExtInfo/УЛ/СерНомДок");
            vydDok.Text = abn.getExtProperty("ExtInfo/УЛ/ВыдДок");
            dataDok.setValue(abn.getExtProperty("ExtInfo/УЛ/ДатаДок"));
            dataRozhd.setValue(abn.getExtProperty("ExtInfo/ДатаРожд"));
            mestoRozhd.Text = abn.getExtProperty("ExtInfo/МестоРожд");
        }
    }
}
