using System.Windows.Forms;

namespace CourierPluginCustomForms.uc
{
    partial class uc_1110025_501_SvedPredmet
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dealObjectInformation = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierCloneTabControl_SvedPredmet = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.uc_1110025_501_SvedTovar_Inside1 = new CourierPluginCustomForms.uc.uc_1110025_501_SvedTovar_Inside();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.courierMultitabControls1_SvedPredmet = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dealTypeCB = new Courier.NET.VisualComponents.CourierComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dealObjectInformation.SuspendLayout();
            this.courierCloneTabControl_SvedPredmet.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dealObjectInformation
            // 
            this.dealObjectInformation.Controls.Add(this.courierCloneTabControl_SvedPredmet);
            this.dealObjectInformation.Controls.Add(this.courierMultitabControls1_SvedPredmet);
            this.dealObjectInformation.Controls.Add(this.panel1);
            this.dealObjectInformation.Description = "Сведения о предмете сделки (группы однородных сделок) ";
            this.dealObjectInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dealObjectInformation.ExternalXMLField = "";
            this.dealObjectInformation.Location = new System.Drawing.Point(0, 0);
            this.dealObjectInformation.Name = "dealObjectInformation";
            this.dealObjectInformation.Size = new System.Drawing.Size(896, 370);
            this.dealObjectInformation.TabIndex = 0;
            this.dealObjectInformation.TabStop = false;
            this.dealObjectInformation.Text = "Сведения о предмете сделки (группы однородных сделок) ";
            this.dealObjectInformation.ToolTipText = "Сведения о предмете сделки (группы однородных сделок) ";
            // 
            // courierCloneTabControl_SvedPredmet
            // 
            this.courierCloneTabControl_SvedPredmet.CheckPattern = null;
            this.courierCloneTabControl_SvedPredmet.Controls.Add(this.tabPage2);
            this.courierCloneTabControl_SvedPredmet.Controls.Add(this.tabPage1);
            this.courierCloneTabControl_SvedPredmet.Description = null;
            this.courierCloneTabControl_SvedPredmet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl_SvedPredmet.DontCheckEmpty = false;
            this.courierCloneTabControl_SvedPredmet.DynamicTabs = false;
            this.courierCloneTabControl_SvedPredmet.ExternalXMLField = "ПерПредСд";
            this.courierCloneTabControl_SvedPredmet.form = null;
            this.courierCloneTabControl_SvedPredmet.IsDocHeader = false;
            this.courierCloneTabControl_SvedPredmet.Location = new System.Drawing.Point(3, 78);
            this.courierCloneTabControl_SvedPredmet.ManuallyNamedTabs = false;
            this.courierCloneTabControl_SvedPredmet.MultiTabControls = this.courierMultitabControls1_SvedPredmet;
            this.courierCloneTabControl_SvedPredmet.Name = "courierCloneTabControl_SvedPredmet";
            this.courierCloneTabControl_SvedPredmet.Required = false;
            this.courierCloneTabControl_SvedPredmet.SelectedIndex = 0;
            this.courierCloneTabControl_SvedPredmet.Size = new System.Drawing.Size(890, 289);
            this.courierCloneTabControl_SvedPredmet.TabIndex = 1;
            this.courierCloneTabControl_SvedPredmet.TabNumPrefix = null;
            this.courierCloneTabControl_SvedPredmet.ToolTipText = null;
            this.courierCloneTabControl_SvedPredmet.TotalNumField = null;
            this.courierCloneTabControl_SvedPredmet.XmlTagName = "courierCloneTabControl1_";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.uc_1110025_501_SvedTovar_Inside1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(882, 263);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // uc_1110025_501_SvedTovar_Inside1
            // 
            this.uc_1110025_501_SvedTovar_Inside1.Description = null;
            this.uc_1110025_501_SvedTovar_Inside1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1110025_501_SvedTovar_Inside1.ExternalXMLField = "";
            this.uc_1110025_501_SvedTovar_Inside1.Location = new System.Drawing.Point(3, 3);
            this.uc_1110025_501_SvedTovar_Inside1.Name = "uc_1110025_501_SvedTovar_Inside1";
            this.uc_1110025_501_SvedTovar_Inside1.Size = new System.Drawing.Size(876, 257);
            this.uc_1110025_501_SvedTovar_Inside1.TabIndex = 0;
            this.uc_1110025_501_SvedTovar_Inside1.ToolTipText = null;
            this.uc_1110025_501_SvedTovar_Inside1.XmlTagName = null;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(882, 263);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // courierMultitabControls1_SvedPredmet
            // 
            this.courierMultitabControls1_SvedPredmet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1_SvedPredmet.ClonedTabControl = this.courierCloneTabControl_SvedPredmet;
            this.courierMultitabControls1_SvedPredmet.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1_SvedPredmet.EmptyLabel = null;
            this.courierMultitabControls1_SvedPredmet.Location = new System.Drawing.Point(3, 49);
            this.courierMultitabControls1_SvedPredmet.Name = "courierMultitabControls1_SvedPredmet";
            this.courierMultitabControls1_SvedPredmet.Size = new System.Drawing.Size(890, 29);
            this.courierMultitabControls1_SvedPredmet.TabIndex = 2;
            this.courierMultitabControls1_SvedPredmet.TabTitleCtrlName = null;
            this.courierMultitabControls1_SvedPredmet.TabAdded += new System.EventHandler(this.courierMultitabControls1_SvedPredmet_TabAdded);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dealTypeCB);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(890, 33);
            this.panel1.TabIndex = 0;
            // 
            // dealTypeCB
            // 
            this.dealTypeCB.BackColor = System.Drawing.Color.White;
            this.dealTypeCB.CheckPattern = null;
            this.dealTypeCB.Description = "Тип предмета сделки";
            this.dealTypeCB.DontCheckEmpty = false;
            this.dealTypeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dealTypeCB.ExternalXMLField = "ТипПредСд";
            this.dealTypeCB.ExternalXMLWriteEmpty = false;
            this.dealTypeCB.form = null;
            this.dealTypeCB.FormattingEnabled = true;
            this.dealTypeCB.IsDocHeader = false;
            this.dealTypeCB.IsExternalXMLAttr = true;
            this.dealTypeCB.Items.AddRange(new object[] {
            "товар|1",
            "работа, услуга|2",
            "иной объект гражданского права|3"});
            this.dealTypeCB.ItemTextFormat = null;
            this.dealTypeCB.Location = new System.Drawing.Point(126, 8);
            this.dealTypeCB.Name = "dealTypeCB";
            this.dealTypeCB.Reference = null;
            this.dealTypeCB.Required = true;
            this.dealTypeCB.ShowItemsToolTip = false;
            this.dealTypeCB.Size = new System.Drawing.Size(179, 21);
            this.dealTypeCB.TabIndex = 1;
            this.dealTypeCB.ToolTipText = "Тип предмета сделки";
            this.dealTypeCB.XmlTagName = "dealTypeCB";
            this.dealTypeCB.SelectedIndexChanged += new System.EventHandler(this.dealTypeCB_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Тип предмета сделки";
            // 
            // uc_1110025_501_SvedPredmet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.dealObjectInformation);
            this.ExternalXMLField = "";
            this.Name = "uc_1110025_501_SvedPredmet";
            this.Size = new System.Drawing.Size(896, 370);
            this.dealObjectInformation.ResumeLayout(false);
            this.courierCloneTabControl_SvedPredmet.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox dealObjectInformation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.CourierCloneTabControl courierCloneTabControl_SvedPredmet;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage1;
        private Courier.NET.VisualComponents.CourierMultitabControls courierMultitabControls1_SvedPredmet;
        private uc_1110025_501_SvedTovar_Inside uc_1110025_501_SvedTovar_Inside1;
        public Courier.NET.VisualComponents.CourierComboBox dealTypeCB;




    }
}
