/*
 * Wraps a three-column grid of specification details in a user control and turns its rows into
 * XML. When the grid raises GenerateExternalXml, each row with at least one non-blank cell becomes
 * one СвСпециф element, which is appended to the given parent node. The grid's validation events
 * are relayed through this control's own CellValidating event, and finishing an edit clears the
 * row's error text. getGrid and GridInnerXmlTagName expose the inner grid to the hosting form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    public partial class uc1110017_Specification : UserControl
    {
        /// <summary>
        /// Raised for each grid cell validation with the grid as sender; setting Cancel on the
        /// shared args affects the grid itself.
        /// </summary>
        public event CellValidatingEventHandler CellValidating;

        [Category("Курьер")]
        [Description("Имя для внутренней сериализации грида")]
        public string GridInnerXmlTagName
        {
            get { return courierGridViewSpecification1.XmlTagName; }
            set { courierGridViewSpecification1.XmlTagName = value; }
        }

        public uc1110017_Specification()
        {
            InitializeComponent();
        }

        public CourierGridView getGrid()
        {
            return courierGridViewSpecification1;
        }

        private void courierGridViewSpecification1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            (sender as CourierGridView).Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private XmlNode courierGridViewSpecification1_GenerateExternalXml(object sender, XmlNode parent)
        {
            foreach (DataGridViewRow row in courierGridViewSpecification1.Rows)
            {
                // Cells are read by position in the column order Column3, Column2, Column1, so
                // index 0 is the ordinal, 1 the number and 2 the date.
                string date = getCell(row, 2);
                string number = getCell(row, 1);
                string ordinal = getCell(row, 0);

                bool hasDate = date != null && !string.IsNullOrWhiteSpace(date);
                bool hasNumber = number != null && !string.IsNullOrWhiteSpace(number);
                bool hasOrdinal = ordinal != null && !string.IsNullOrWhiteSpace(ordinal);
                // For example, date "", number "5" and ordinal "" still yields an element, while a
                // row of three blank or null cells is skipped.
                if (!hasDate && !hasNumber && !hasOrdinal)
                    continue;

                XmlNode node = parent.OwnerDocument.CreateElement("СвСпециф");
                MelveLin.util.XmlUtil.setAttrValueIfNull(node, "ДатаСпециф", date);
                MelveLin.util.XmlUtil.setAttrValueIfNull(node, "НомСпециф", number);
                MelveLin.util.XmlUtil.setAttrValueIfNull(node, "НомПСпециф", ordinal);
                parent.AppendChild(node);
            }
            return parent;
        }

        private string getCell(DataGridViewRow row, int index)
        {
            object value = row.Cells[index].Value;
            // A cell that was never filled holds null, and returning "" keeps callers free of null
            // handling.
            if (value == null)
                return "";
            return value.ToString().Trim();
        }

        private void courierGridViewSpecification1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (CellValidating != null)
                CellValidating(sender, e);
        }
    }
}
