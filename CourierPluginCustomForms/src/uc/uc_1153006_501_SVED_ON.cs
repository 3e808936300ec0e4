/*
 * Binds the real-estate object section to external XML under the "СведОН" element set in the
 * designer. The address sub-edit gets its XML from the shared address form's generator. The
 * document-kind combo box moves the lower group box and its description box to a different element
 * and attribute for each choice, then puts the chosen text in the group's caption.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using Courier;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    public partial class uc_1153006_501_SVED_ON : CourierUserControl
    {
        public uc_1153006_501_SVED_ON()
        {
            InitializeComponent();
        }

        private XmlNode AddrMNON_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the address fields into the given parent node and returns that same node.
            CourierPluginNalogPFR.AddressEditForm.GenerateExternalXML(this.AddrMNON.getValue(), parent);
            return parent;
        }

        private void courierComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cases follow the order of the five designer Items, so reordering those Items
            // changes the XML names used. With no selection (-1), the default case blanks both
            // names.
            switch ((sender as ComboBox).SelectedIndex)
            {
                case 0:
                    this.courierGroupBox1.ExternalXMLField = "СвГосРегПрав";
                    this.docDescription.ExternalXMLField = "НаимФайлГРП";
                    break;
                case 1:
                    this.courierGroupBox1.ExternalXMLField = "СвПравСоб";
                    this.docDescription.ExternalXMLField = "НаимФайлСПС";
                    break;
                case 2:
                    this.courierGroupBox1.ExternalXMLField = "СвПравНасл";
                    this.docDescription.ExternalXMLField = "НаимФайлСПН";
                    break;
                case 3:
                    this.courierGroupBox1.ExternalXMLField = "АктМестСУ";
                    this.docDescription.ExternalXMLField = "НаимФайлАМСУ";
                    break;
                case 4:
                    this.courierGroupBox1.ExternalXMLField = "ПравДокИнВид";
                    this.docDescription.ExternalXMLField = "НаимФайлПДИВ";
                    break;
                default:
                    this.courierGroupBox1.ExternalXMLField = "";
                    this.docDescription.ExternalXMLField = "";
                    break;
            }

            // Replaces the designer's placeholder caption with the selected item's text.
            this.courierGroupBox1.Text = (sender as ComboBox).Text;
        }
    }
}
