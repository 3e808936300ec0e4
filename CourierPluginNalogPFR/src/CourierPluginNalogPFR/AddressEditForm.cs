using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR
{
    /// <summary>
    /// Форма ввода адреса в РФ (подформа полей CourierSubEdit с SubEditForm="Address"): значение поля -
    /// узлы Индекс, КодРегион, Район, Город, НаселПункт, Улица, Дом, Корпус, Кварт; в транспортный XML
    /// они пишутся атрибутами узла адреса (GenerateExternalXML).
    /// </summary>
    [CourierDocForm]
    public class AddressEditForm : CourierDocumentBaseForm
    {
        public static readonly string[] FIELDS = { "Индекс", "КодРегион", "Район", "Город", "НаселПункт", "Улица", "Дом", "Корпус", "Кварт" };
        private static readonly string[] LABELS = { "Индекс", "Код региона", "Район", "Город", "Населенный пункт", "Улица", "Дом", "Корпус", "Квартира" };
        private static readonly string[] PATTERNS = { "^\\d{6}$", "^\\d{2}$", "", "", "", "", "", "", "" };

        public AddressEditForm()
        {
            DocType = "Address";
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            Text = "Адрес";
            ClientSize = new Size(420, 60 + FIELDS.Length * 40);
            for (int i = 0; i < FIELDS.Length; i++)
            {
                Controls.Add(new CourierLabeledEdit
                {
                    Name = FIELDS[i], XmlTagName = FIELDS[i], LabelText = LABELS[i], CheckPattern = PATTERNS[i],
                    Required = FIELDS[i] == "КодРегион", DontCheckEmpty = FIELDS[i] != "КодРегион", TrimTextValue = true,
                    Location = new Point(10, 8 + i * 40), Size = new Size(400, 36)
                });
            }
        }

        /// <summary>Адрес (значение поля) - атрибутами узла parent; пустые части не пишутся.</summary>
        public static void GenerateExternalXML(string value, XmlNode parent)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Адрес>" + (value ?? "") + "</Адрес>");
            foreach (string f in FIELDS)
            {
                XmlNode n = doc.DocumentElement.SelectSingleNode(f);
                if (n != null && n.InnerText.Trim() != "")
                    XmlUtil.setAttrValue(parent, f, n.InnerText.Trim());
            }
        }
    }
}
