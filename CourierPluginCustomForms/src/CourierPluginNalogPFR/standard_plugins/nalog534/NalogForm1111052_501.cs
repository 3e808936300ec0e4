/*
 * Builds and handles a tax-office form for the message about closing separate subdivisions, on top
 * of CourierExtDocForm. The constructor sets the file prefix, document type, code and version.
 * While plugins are still loading, it stops there and creates no controls. Each subdivision is one
 * cloned tab page holding the SvedOp user control. Before the XML is built, the number of tabs is
 * copied into a hidden count field, and createGenerator passes the document and the trimmed e-mail
 * to Gen1111052.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;

using Courier.NET.VisualComponents;
using Courier.NET.DB;
using Courier.NET;
using Courier.NET.engine;

using CourierPluginCustomForms.generators;



namespace CourierPluginNalogPFR.standard_plugins.nalog534 {
    /// <summary>
    /// Сообщение о закрытии обособленных подразделений российской организации (КНД 1111052)
    /// </summary>
    public class NalogForm1111052_501 : CourierExtDocForm
     {
        private CourierGroupBox courierGroupBox1;
        private CourierCloneTabControl courierCloneTabControl1;
        private TabPage tabPage1;
        private CourierMultitabControls courierMultitabControls1;
        private Label label4;
        public CourierTextBox tbOP_Count;
        public CourierTextBox NaimForm;
        private Label label5;
        private CourierTextBox tbEmail;
        private CourierPluginCustomForms.uc.uc1111052_501_SvedOp uc1111052_501_SvedOp1;
        private System.ComponentModel.IContainer components = null;

        public NalogForm1111052_501() : base() {
            FileNamePrefix = "UT_SBZAKR_";
            DocType = "UT229";
            DocCode = "1111052";
            DocVersion = "5.01";

            // When plugins are loading, only the metadata above is set, so NaimForm and the other
            // control fields stay null.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
            NaimForm.Text = "Сообщение об обособленных подразделениях российской организации на территории Российской Федерации, через которые прекращается деятельность организации (которые закрываются организацией)";
        }

        protected override bool customCheck() {
            // Validation stops at a failed OGRN check on the abonent, and the base checks run only
            // after it passes.
            if (!CourierPluginCustomForms.Utils.checkOgrn(getNPAbonent())) return false;
            return base.customCheck();
        }

        public override byte[] generateXMLForTransport(bool makeIndents=false)
        {
            // The hidden КолОП attribute is refreshed from the live tab count before the base call
            // serializes it, so three pages write 3.
            tbOP_Count.Text = courierCloneTabControl1.TabCount.ToString();
            return base.generateXMLForTransport(makeIndents);
        }

        public override void init(CourierEngine engine) {
            base.init(engine);
            // A cloned subdivision page is added only after the base init has run.
            courierCloneTabControl1.addClonedPage();
        }

        public override IFormatXMLGenerator createGenerator()
        {
            Gen1111052 gen = new Gen1111052(this, docPlugin.getDocument() as CourierDocument);
            // The e-mail reaches the XML only through the generator, because tbEmail has no
            // ExternalXMLField.
            gen.Email = tbEmail.Text.Trim();
            return gen;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.tbOP_Count = new Courier.NET.VisualComponents.CourierTextBox();
            this.NaimForm = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierCloneTabControl1 = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.uc1111052_501_SvedOp1 = new CourierPluginCustomForms.uc.uc1111052_501_SvedOp();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbEmail = new Courier.NET.VisualComponents.CourierTextBox();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierCloneTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbEmail);
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(820, 76);
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            this.groupBox1.Controls.SetChildIndex(this.tbEmail, 0);
            this.groupBox1.Controls.SetChildIndex(this.label5, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.courierGroupBox1);
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(820, 265);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 403);
            this.panel1.Size = new System.Drawing.Size(820, 47);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.tbOP_Count);
            this.courierGroupBox1.Controls.Add(this.NaimForm);
            this.courierGroupBox1.Controls.Add(this.courierCloneTabControl1);
            this.courierGroupBox1.Controls.Add(this.label4);
            this.courierGroupBox1.Controls.Add(this.courierMultitabControls1);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СБЗАКР";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 16);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(814, 246);
            this.courierGroupBox1.TabIndex = 2;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сообщение о закрытии на территории Российской Федерации обособленных подразделен" +
                "ий (ОП)";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // tbOP_Count
            // 
            this.tbOP_Count.BackColor = System.Drawing.Color.AntiqueWhite;
            this.tbOP_Count.CheckPattern = "";
            this.tbOP_Count.DefaultProperty = null;
            this.tbOP_Count.Description = "";
            this.tbOP_Count.DontCheckEmpty = false;
            this.tbOP_Count.ExternalXMLField = "КолОП";
            this.tbOP_Count.ExternalXMLWriteEmpty = false;
            this.tbOP_Count.IsDocHeader = false;
            this.tbOP_Count.IsExternalXMLAttr = true;
            this.tbOP_Count.Location = new System.Drawing.Point(739, 32);
            this.tbOP_Count.MaxLength = 6;
            this.tbOP_Count.Name = "tbOP_Count";
            this.tbOP_Count.Required = false;
            this.tbOP_Count.Size = new System.Drawing.Size(18, 20);
            this.tbOP_Count.TabIndex = 24;
            this.tbOP_Count.ToolTipText = "Почтовый индекс";
            this.tbOP_Count.TrimTextValue = true;
            this.tbOP_Count.Visible = false;
            this.tbOP_Count.XmlTagName = "_КолОП";
            // 
            // NaimForm
            // 
            this.NaimForm.BackColor = System.Drawing.Color.AntiqueWhite;
            this.NaimForm.CheckPattern = "";
            this.NaimForm.DefaultProperty = null;
            this.NaimForm.Description = "";
            this.NaimForm.DontCheckEmpty = false;
            this.NaimForm.ExternalXMLField = "НаимФорм";
            this.NaimForm.ExternalXMLWriteEmpty = false;
            this.NaimForm.IsDocHeader = false;
            this.NaimForm.IsExternalXMLAttr = true;
            this.NaimForm.Location = new System.Drawing.Point(676, 32);
            this.NaimForm.MaxLength = 6;
            this.NaimForm.Name = "NaimForm";
            this.NaimForm.Required = false;
            this.NaimForm.Size = new System.Drawing.Size(18, 20);
            this.NaimForm.TabIndex = 24;
            this.NaimForm.ToolTipText = "НаимФорм";
            this.NaimForm.TrimTextValue = true;
            this.NaimForm.Visible = false;
            this.NaimForm.XmlTagName = "__НаимФорм";
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.CheckPattern = null;
            this.courierCloneTabControl1.Controls.Add(this.tabPage1);
            this.courierCloneTabControl1.Description = "Список подразделений";
            this.courierCloneTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl1.DontCheckEmpty = false;
            this.courierCloneTabControl1.ExternalXMLField = "СведОП";
            this.courierCloneTabControl1.IsDocHeader = false;
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 61);
            this.courierCloneTabControl1.MultiTabControls = this.courierMultitabControls1;
            this.courierCloneTabControl1.Name = "courierCloneTabControl1";
            this.courierCloneTabControl1.Required = true;
            this.courierCloneTabControl1.SelectedIndex = 0;
            this.courierCloneTabControl1.Size = new System.Drawing.Size(808, 182);
            this.courierCloneTabControl1.TabIndex = 16;
            this.courierCloneTabControl1.TabNumPrefix = "ОП ";
            this.courierCloneTabControl1.ToolTipText = null;
            this.courierCloneTabControl1.TotalNumField = null;
            this.courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_СведОП";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.uc1111052_501_SvedOp1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(800, 156);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // uc1111052_501_SvedOp1
            // 
            this.uc1111052_501_SvedOp1.Description = null;
            this.uc1111052_501_SvedOp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc1111052_501_SvedOp1.ExternalXMLField = null;
            this.uc1111052_501_SvedOp1.Location = new System.Drawing.Point(3, 3);
            this.uc1111052_501_SvedOp1.Name = "uc1111052_501_SvedOp1";
            this.uc1111052_501_SvedOp1.Size = new System.Drawing.Size(794, 150);
            this.uc1111052_501_SvedOp1.TabIndex = 0;
            this.uc1111052_501_SvedOp1.ToolTipText = null;
            this.uc1111052_501_SvedOp1.XmlTagName = null;
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.courierCloneTabControl1;
            this.courierMultitabControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 16);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(808, 32);
            this.courierMultitabControls1.TabIndex = 15;
            this.courierMultitabControls1.TabTitleCtrlName = "tbNaimOp";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.ForeColor = System.Drawing.Color.Green;
            this.label4.Location = new System.Drawing.Point(3, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(444, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Кнопками (+) и (-) добавляйте/удаляйте \"Обособленные подразделения\"";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(538, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "E-mail:";
            // 
            // tbEmail
            // 
            this.tbEmail.BackColor = System.Drawing.Color.AntiqueWhite;
            this.tbEmail.CheckPattern = "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{" +
                "1,3})(\\]?)$";
            this.tbEmail.DefaultProperty = null;
            this.tbEmail.Description = "E-mail";
            this.tbEmail.DontCheckEmpty = false;
            this.tbEmail.ExternalXMLField = null;
            this.tbEmail.ExternalXMLWriteEmpty = false;
            this.tbEmail.IsDocHeader = false;
            this.tbEmail.IsExternalXMLAttr = false;
            this.tbEmail.Location = new System.Drawing.Point(541, 46);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Required = false;
            this.tbEmail.Size = new System.Drawing.Size(113, 20);
            this.tbEmail.TabIndex = 17;
            this.tbEmail.ToolTipText = "E-mail";
            this.tbEmail.TrimTextValue = false;
            this.tbEmail.XmlTagName = "tbEmail_";
            // 
            // NalogForm1111052_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 450);
            this.Name = "NalogForm1111052_501";
            this.Text = "Сообщение о закрытии обособленных подразделений российской организации (КНД 1111" +
                "052)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.courierCloneTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
