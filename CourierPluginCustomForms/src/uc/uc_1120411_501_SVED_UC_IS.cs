/*
 * Builds a form section about a participant in a foreign structure. Its fields map to XML
 * attributes through their designer settings. The three basis checkboxes hook GenerateExternalXml,
 * handled here, so each one writes its checked state as "1" or "0" into the attribute named by its
 * ExternalXMLField on the parent node.
 */
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using System.Xml;
using MelveLin.util;

namespace CourierPluginCustomForms.uc
{
    public partial class uc_1120411_501_SVED_UC_IS : CourierUserControl
    {
        public uc_1120411_501_SVED_UC_IS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes a value even when the box is unchecked, then returns the same parent node.
        /// osnUcUc names the same attribute, so the value that stays is the one from whichever
        /// handler runs later.
        /// </summary>
        private System.Xml.XmlNode osnUc_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            XmlUtil.setAttrValue(parent, (sender as CourierCheckBox).ExternalXMLField,
                (sender as CheckBox).Checked ? "1" : "0");
            return parent;
        }

        private System.Xml.XmlNode osnUcUc_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            XmlUtil.setAttrValue(parent, (sender as CourierCheckBox).ExternalXMLField,
                (sender as CheckBox).Checked ? "1" : "0");
            return parent;
        }

        private System.Xml.XmlNode osnUcLico_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            XmlUtil.setAttrValue(parent, (sender as CourierCheckBox).ExternalXMLField,
                (sender as CheckBox).Checked ? "1" : "0");
            return parent;
        }
    }
}
