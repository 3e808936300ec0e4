/*
 * Builds a frame of nine labelled fields for an address, each bound to an XML attribute named
 * after its first FIELDS entry. The fields sit four to a row inside one GroupBox. Title sets the
 * frame caption, and init gives every field an internal name prefixed with this control's Name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Адрес в Российской Федерации (АдрРФ формата ФНС): индекс, код региона, район, город, населенный пункт,
    /// улица, дом, корпус, квартира - атрибуты узла ExternalXMLField.
    /// </summary>
    public class Address : CourierUserControl
    {
        /// <summary>
        /// Each entry holds the attribute name (also used in the field's control name), the label
        /// text and a check pattern. The index must be exactly six digits and the region code
        /// exactly two.
        /// </summary>
        private static readonly string[][] FIELDS =
        {
            new[] { "Индекс", "Индекс", "^\\d{6}$" }, new[] { "КодРегион", "Код региона", "^\\d{2}$" },
            new[] { "Район", "Район", "" }, new[] { "Город", "Город", "" }, new[] { "НаселПункт", "Населенный пункт", "" },
            new[] { "Улица", "Улица", "" }, new[] { "Дом", "Дом", "" }, new[] { "Корпус", "Корпус", "" }, new[] { "Кварт", "Квартира", "" },
        };

        private readonly GroupBox box = new GroupBox { Dock = DockStyle.Fill };

        public Address()
        {
            Controls.Add(box);
            // Each field takes 156 pixels of width, so x runs 6, 162, 318, 474; the next step,
            // 630, passes 600 and wraps. The nine fields fill rows at y 16, 54 and 92 (4, 4 and 1
            // fields).
            int x = 6, y = 16;
            foreach (string[] f in FIELDS)
            {
                // Only КодРегион is required and is checked even when empty; every other field
                // skips the check when empty.
                CourierLabeledEdit e = new CourierLabeledEdit
                {
                    Name = "adr" + f[0], LabelText = f[1], ExternalXMLField = f[0], IsExternalXMLAttr = true, TrimTextValue = true,
                    CheckPattern = f[2], DontCheckEmpty = f[0] != "КодРегион", Required = f[0] == "КодРегион",
                    Orientation = CourierLabeledEdit.ControlsOrientation.Vertical, Location = new Point(x, y), Size = new Size(150, 36)
                };
                box.Controls.Add(e);
                x += 156;
                if (x > 600) { x = 6; y += 38; }
            }
        }

        public Address(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>Заголовок рамки адреса.</summary>
        public string Title
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public override void init(ICourierDocumentBaseForm form)
        {
            // Внутреннее имя полей уникально в пределах формы: по имени элемента адреса.
            foreach (Control c in box.Controls)
                if (c is CourierLabeledEdit) (c as CourierLabeledEdit).XmlTagName = Name + "_" + c.Name;
            base.init(form);
        }
    }
}
