/*
 * A designer-built panel for the СведУчПосл group. It holds three required fields, each written as
 * an XML attribute: НомерУч (exactly five digits), ДоляУчКосв and ДоляУчПрям. The two share fields
 * use the pattern digits, one character, digits, so "12.5" passes and "12" does not.
 */
using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc.uc1120411 {
    public class uc1120411_501_SVED_UC_POSL : CourierUserControl {
        private CourierGroupBox svedUcPoslGB;
        private CourierLabeledEdit kosPartUc;
        private CourierLabeledEdit orgNum;
        private CourierLabeledEdit kosUcPartDirect;
        private System.ComponentModel.IContainer components = null;

        public uc1120411_501_SVED_UC_POSL() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, adds them to the group box, and fills the user control with it.
        /// Layout is suspended so the sizes are applied in one pass.
        /// </summary>
        private void InitializeComponent() {
            this.svedUcPoslGB = new Courier.NET.VisualComponents.CourierGroupBox();
            this.kosUcPartDirect = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.kosPartUc = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.orgNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.svedUcPoslGB.SuspendLayout();
            this.SuspendLayout();

            this.svedUcPoslGB.Controls.Add(this.kosUcPartDirect);
            this.svedUcPoslGB.Controls.Add(this.kosPartUc);
            this.svedUcPoslGB.Controls.Add(this.orgNum);
            this.svedUcPoslGB.Description = null;
            this.svedUcPoslGB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.svedUcPoslGB.ExternalXMLField = "СведУчПосл";
            this.svedUcPoslGB.Location = new System.Drawing.Point(0, 0);
            this.svedUcPoslGB.Name = "svedUcPoslGB";
            this.svedUcPoslGB.Size = new System.Drawing.Size(322, 109);
            this.svedUcPoslGB.TabIndex = 0;
            this.svedUcPoslGB.TabStop = false;
            this.svedUcPoslGB.Text = "Сведения об участниках последовательности";
            this.svedUcPoslGB.ToolTipText = null;

            this.kosUcPartDirect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kosUcPartDirect.CheckPattern = "^(\\d+.\\d+)$";
            this.kosUcPartDirect.Description = "Доля прямого участия (%)";
            this.kosUcPartDirect.DontCheckEmpty = false;
            this.kosUcPartDirect.ExternalXMLField = "ДоляУчПрям";
            this.kosUcPartDirect.ExternalXMLWriteEmpty = false;
            this.kosUcPartDirect.form = null;
            this.kosUcPartDirect.IsDocHeader = false;
            this.kosUcPartDirect.IsExternalXMLAttr = true;
            this.kosUcPartDirect.LabelColor = System.Drawing.Color.Black;
            this.kosUcPartDirect.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.kosUcPartDirect.LabelText = "Доля прямого участия (%)";
            this.kosUcPartDirect.Location = new System.Drawing.Point(6, 78);
            this.kosUcPartDirect.MaxTextLength = 32767;
            this.kosUcPartDirect.Name = "kosUcPartDirect";
            this.kosUcPartDirect.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.kosUcPartDirect.ReadOnly = false;
            this.kosUcPartDirect.Required = true;
            this.kosUcPartDirect.Size = new System.Drawing.Size(309, 23);
            this.kosUcPartDirect.TabIndex = 23;
            this.kosUcPartDirect.ToolTipText = "Доля прямого участия (%)";
            this.kosUcPartDirect.TrimTextValue = false;
            this.kosUcPartDirect.XmlTagName = "kosUcPartDirect";

            this.kosPartUc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kosPartUc.CheckPattern = "^(\\d+.\\d+)$";
            this.kosPartUc.Description = "Доля косвенного участия (%)";
            this.kosPartUc.DontCheckEmpty = false;
            this.kosPartUc.ExternalXMLField = "ДоляУчКосв";
            this.kosPartUc.ExternalXMLWriteEmpty = false;
            this.kosPartUc.form = null;
            this.kosPartUc.IsDocHeader = false;
            this.kosPartUc.IsExternalXMLAttr = true;
            this.kosPartUc.LabelColor = System.Drawing.Color.Black;
            this.kosPartUc.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.kosPartUc.LabelText = "Доля косвенного участия (%)";
            this.kosPartUc.Location = new System.Drawing.Point(6, 48);
            this.kosPartUc.MaxTextLength = 32767;
            this.kosPartUc.Name = "kosPartUc";
            this.kosPartUc.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.kosPartUc.ReadOnly = false;
            this.kosPartUc.Required = true;
            this.kosPartUc.Size = new System.Drawing.Size(309, 23);
            this.kosPartUc.TabIndex = 22;
            this.kosPartUc.ToolTipText = "Доля косвенного участия (%)";
            this.kosPartUc.TrimTextValue = false;
            this.kosPartUc.XmlTagName = "kosPartUc";

            this.orgNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.orgNum.CheckPattern = "^(\\d{5})$";
            this.orgNum.Description = "Номер участника";
            this.orgNum.DontCheckEmpty = false;
            this.orgNum.ExternalXMLField = "НомерУч";
            this.orgNum.ExternalXMLWriteEmpty = false;
            this.orgNum.form = null;
            this.orgNum.IsDocHeader = false;
            this.orgNum.IsExternalXMLAttr = true;
            this.orgNum.LabelColor = System.Drawing.Color.Black;
            this.orgNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNum.LabelText = "Номер участника";
            this.orgNum.Location = new System.Drawing.Point(6, 19);
            this.orgNum.MaxTextLength = 5;
            this.orgNum.Name = "orgNum";
            this.orgNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.orgNum.ReadOnly = false;
            this.orgNum.Required = true;
            this.orgNum.Size = new System.Drawing.Size(310, 23);
            this.orgNum.TabIndex = 21;
            this.orgNum.ToolTipText = "Номер участника";
            this.orgNum.TrimTextValue = false;
            this.orgNum.XmlTagName = "orgNum";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.svedUcPoslGB);
            this.Name = "uc1120411_501_SVED_UC_POSL";
            this.Size = new System.Drawing.Size(322, 109);
            this.svedUcPoslGB.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
