/*
 * Edits one section of form 1160200. The constructor sets the document type and row template. init
 * lets the parent form's document version disable both KPP fields. The seller and commission-agent
 * INN editors build their own XML through fillOrgSvedNode, adding a KPP only while its field is
 * enabled. The KPP custom checks reject a KPP that comes with a 12-character INN.
 */
using System;
using Courier.NET.VisualComponents;
using System.Xml;
using MelveLin.util;
using System.Windows.Forms;

namespace CourierPluginCustomForms.uc.uc1160200
{
    public partial class uc11 : baseHeader
    {
        public uc11() : base()
        {
            DocType = "UC11SubEdit";
            
            // While plugins are loading, only DocType is set and InitializeComponent is skipped,
            // so the designer fields stay null.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
            toolBar.Visible = false;
            knigaRowTemplate = "1151001-0000110_5.04_Row.xsl";
            this.Text = "Сведения из журнала учета полученных счетов-фактур";
        }

        public override void init(Courier.NET.engine.CourierEngine engine)
        {
            base.init(engine);
            // Runs after base.init and does nothing when the parent edit form is not a
            // Form1160200.
            fixForDocVersion();
        }

        private void fixForDocVersion()
        {
            Form1160200 form = ParentEditForm as Form1160200;
            if (form == null)
                return;

            string DocVersion = form.DocVersion;
            // String comparison: "5.01" sorts below "5.02" and disables both KPP fields, while
            // "5.04" leaves them enabled.
            if (DocVersion.CompareTo("5.02") < 0)
            {
                KPPProdEdit.Enabled = false;
                ComissKPPEdit.Enabled = false;
            }
        }

        protected override void fixTrebNode(XmlNode node)
        {
            base.fixTrebNode(node);
            // base.fixTrebNode runs first, then these attributes are removed from the node.
            XmlUtil.removeAttr(node, "СумНДССчФ");
            XmlUtil.removeAttr(node, "РазСтКСчФУв");
            XmlUtil.removeAttr(node, "РазСтКСчФУм");
            XmlUtil.removeAttr(node, "РазНДСКСчФУв");
            XmlUtil.removeAttr(node, "РазНДСКСчФУм");
        }

        private XmlNode INNProdEdit_GenerateExternalXml(object sender, XmlNode parent)
        {
            // A disabled KPP field passes an empty string, so versions before 5.02 never supply a
            // KPP.
            return fillOrgSvedNode(parent, INNProdEdit.ExternalXMLField, INNProdEdit.getValue(), KPPProdEdit.Enabled ? KPPProdEdit.getValue() : "");
        }

        private XmlNode ComissINNEdit_GenerateExternalXml(object sender, XmlNode parent)
        {
            return fillOrgSvedNode(parent, ComissINNEdit.ExternalXMLField, ComissINNEdit.getValue(), ComissKPPEdit.Enabled ? ComissKPPEdit.getValue() : "");
        }

        private bool ComissKPPEdit_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // An INN such as "123456789012" (12 characters) fails with any KPP, while a
            // 10-character INN may have one.
            if (ComissINNEdit.getValue().Length == 12 && ComissKPPEdit.getValue() != "")
                errorMessage = "Для данного ИНН не должен указываться КПП";
            return errorMessage == "";
        }

        private bool KPPProdEdit_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (INNProdEdit.getValue().Length == 12 && KPPProdEdit.getValue() != "")
                errorMessage = "Для данного ИНН не должен указываться КПП";
            return errorMessage == "";
        }
    }
}
