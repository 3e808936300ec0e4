/*
 * Defines a Courier document form for code 1111050, version 5.04, whose controls map to XML fields
 * through their ExternalXMLField settings. The reason combo box drives the rest of the form: its
 * choice decides whether the termination date is required and whether the group of cloned activity
 * tabs can be edited. The organization combo box has no XML field of its own. Instead,
 * createGenerator passes its index to the generator, and customCheck uses it to decide whether the
 * abonent's OGRN must pass before the base checks run.
 */
using Courier.NET.engine;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CourierPluginCustomForms.UT_ENVD
{
    /// <summary>
    /// Заявление о снятии с ЕНВД ред 5.00
    /// </summary>
    public class envd3_1111050_504 : Courier.NET.VisualComponents.CourierExtDocForm
    {
        private Courier.NET.VisualComponents.CourierDatePicker ДатаПрекрЕНВД;
        private Courier.NET.VisualComponents.CourierComboBox courierComboBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private Courier.NET.VisualComponents.CourierComboBox cbPrOrg;
        private System.Windows.Forms.Label label6;
        private Courier.NET.VisualComponents.CourierMultitabControls courierMultitabControls1;
        private System.Windows.Forms.GroupBox groupBox2;
        private Label label8;
        private Courier.NET.VisualComponents.CourierCloneTabControl СвПредДеят;
        private TabPage tabPage1;
        private uc.envd3_addr envd3_addr2;
        private System.ComponentModel.IContainer components = null;

        public envd3_1111050_504()
        {
            this.FileNamePrefix = "UT_ENVD3_";
            this.DocType = "UT229";
            this.DocCode = "1111050";
            this.DocVersion = "5.04";

            // While plugins are still loading, only the document metadata above is set and
            // InitializeComponent is skipped, so the control fields stay null.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;
            InitializeComponent();
        }

        public override Courier.NET.engine.IFormatXMLGenerator createGenerator()
        {
            XmlGeneratorEnvd1 generator = new XmlGeneratorEnvd1(this, docPlugin.getDocument() as Courier.NET.DB.CourierDocument);
            // Index 0 gives "1" and index 1 gives "2"; with no selection, -1 gives "0".
            generator.PrOrg = (cbPrOrg.SelectedIndex + 1).ToString();
            return generator;
        }

        private void courierComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 is the third reason item. Required and Enabled are switched together, so the
            // date is never required while it is disabled.
            if (courierComboBox1.SelectedIndex == 2)
            {
                ДатаПрекрЕНВД.Required = false;
                ДатаПрекрЕНВД.Enabled = false;
            }
            else
            {
                ДатаПрекрЕНВД.Required = true;
                ДатаПрекрЕНВД.Enabled = true;
            }

            // Only the fourth reason item enables the group that holds the activity tabs.
            if (courierComboBox1.SelectedIndex == 3)
            {
                groupBox2.Enabled = true;
            }
            else
            {
                groupBox2.Enabled = false;
            }
        }

        public override void init(CourierEngine engine)
        {
            base.init(engine);
            // Comes after base.init, so the base initialization has already run when the cloned
            // tab control gets its page.
            СвПредДеят.addClonedPage();
        }

        private void envd3_addr2_Load(object sender, EventArgs e)
        {

        }

        protected override bool customCheck()
        {
            // With index 0 (the first organization item), a failing OGRN check returns false at
            // once and base.customCheck is not run.
            if (cbPrOrg.SelectedIndex == 0 && !Utils.checkOgrn(getNPAbonent())) return false;
            return base.customCheck();
        }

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

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ДатаПрекрЕНВД = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierComboBox1 = new Courier.NET.VisualComponents.CourierComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbPrOrg = new Courier.NET.VisualComponents.CourierComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.СвПредДеят = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.envd3_addr2 = new CourierPluginCustomForms.uc.envd3_addr();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.СвПредДеят.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(52, 22);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 49);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbPrOrg);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(838, 76);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label6, 0);
            this.groupBox1.Controls.SetChildIndex(this.cbPrOrg, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.groupBox2);
            this.documentPanel.Controls.Add(this.ДатаПрекрЕНВД);
            this.documentPanel.Controls.Add(this.courierComboBox1);
            this.documentPanel.Controls.Add(this.label5);
            this.documentPanel.Controls.Add(this.label4);
            this.documentPanel.ExternalXMLField = "ЕНВД3";
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(838, 343);
            this.documentPanel.Text = "Заявление о снятии с учета организации в качестве налогоплательщика единого налог" +
                "а на вмененный доход для отдельных видов деятельности ";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 481);
            this.panel1.Size = new System.Drawing.Size(838, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // ДатаПрекрЕНВД
            // 
            this.ДатаПрекрЕНВД.BackColor = System.Drawing.Color.White;
            this.ДатаПрекрЕНВД.CheckPattern = null;
            this.ДатаПрекрЕНВД.Description = null;
            this.ДатаПрекрЕНВД.DontCheckEmpty = false;
            this.ДатаПрекрЕНВД.ExternalXMLDateFormat = null;
            this.ДатаПрекрЕНВД.ExternalXMLField = "ДатаПрекрЕНВД";
            this.ДатаПрекрЕНВД.ExternalXMLWriteEmpty = false;
            this.ДатаПрекрЕНВД.form = null;
            this.ДатаПрекрЕНВД.IsDocHeader = false;
            this.ДатаПрекрЕНВД.IsExternalXMLAttr = true;
            this.ДатаПрекрЕНВД.Location = new System.Drawing.Point(593, 58);
            this.ДатаПрекрЕНВД.Name = "ДатаПрекрЕНВД";
            this.ДатаПрекрЕНВД.Required = true;
            this.ДатаПрекрЕНВД.Size = new System.Drawing.Size(135, 20);
            this.ДатаПрекрЕНВД.TabIndex = 11;
            this.ДатаПрекрЕНВД.TitleLabel = null;
            this.ДатаПрекрЕНВД.ToolTipText = null;
            this.ДатаПрекрЕНВД.XmlTagName = "ДатаПрекрЕНВД_ДатаПрекрЕНВД";
            // 
            // courierComboBox1
            // 
            this.courierComboBox1.BackColor = System.Drawing.Color.White;
            this.courierComboBox1.CheckPattern = null;
            this.courierComboBox1.Description = null;
            this.courierComboBox1.DontCheckEmpty = false;
            this.courierComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierComboBox1.ExternalXMLField = "ПричЗаяв";
            this.courierComboBox1.ExternalXMLWriteEmpty = false;
            this.courierComboBox1.form = null;
            this.courierComboBox1.FormattingEnabled = true;
            this.courierComboBox1.IsDocHeader = false;
            this.courierComboBox1.IsExternalXMLAttr = true;
            this.courierComboBox1.Items.AddRange(new object[] {
            "в связи с прекращением предпринимательской деятельности|1",
            "в связи с переходом на иной режим налогообложения|2",
            "в связи с нарушением требований, установленных подпунктами 1 и 2 пункта 2.2 стат" +
                "ьи 346.26 НК РФ|3",
            "иное|4"});
            this.courierComboBox1.ItemTextFormat = null;
            this.courierComboBox1.Location = new System.Drawing.Point(160, 33);
            this.courierComboBox1.Name = "courierComboBox1";
            this.courierComboBox1.Reference = null;
            this.courierComboBox1.Required = true;
            this.courierComboBox1.ShowItemsToolTip = false;
            this.courierComboBox1.Size = new System.Drawing.Size(568, 21);
            this.courierComboBox1.TabIndex = 10;
            this.courierComboBox1.ToolTipText = null;
            this.courierComboBox1.XmlTagName = "courierComboBox1_ПричЗаяв";
            this.courierComboBox1.SelectedIndexChanged += new System.EventHandler(this.courierComboBox1_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(566, 26);
            this.label5.TabIndex = 9;
            this.label5.Text = "Дата прекращения применения системы налогообложения в виде ЕНВД для отдельных вид" +
                "ов деятельности\r\n\r\n";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(145, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Причина подачи заявления";
            // 
            // cbPrOrg
            // 
            this.cbPrOrg.BackColor = System.Drawing.Color.White;
            this.cbPrOrg.CheckPattern = null;
            this.cbPrOrg.Description = null;
            this.cbPrOrg.DontCheckEmpty = false;
            this.cbPrOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrOrg.ExternalXMLField = null;
            this.cbPrOrg.ExternalXMLWriteEmpty = false;
            this.cbPrOrg.form = null;
            this.cbPrOrg.FormattingEnabled = true;
            this.cbPrOrg.IsDocHeader = false;
            this.cbPrOrg.IsExternalXMLAttr = true;
            this.cbPrOrg.Items.AddRange(new object[] {
            "Российская|1",
            "Иностранная|2"});
            this.cbPrOrg.ItemTextFormat = null;
            this.cbPrOrg.Location = new System.Drawing.Point(625, 18);
            this.cbPrOrg.Name = "cbPrOrg";
            this.cbPrOrg.Reference = null;
            this.cbPrOrg.Required = true;
            this.cbPrOrg.ShowItemsToolTip = false;
            this.cbPrOrg.Size = new System.Drawing.Size(132, 21);
            this.cbPrOrg.TabIndex = 12;
            this.cbPrOrg.ToolTipText = null;
            this.cbPrOrg.XmlTagName = "courierComboBox1_";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(545, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Организация";
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.СвПредДеят;
            this.courierMultitabControls1.EmptyLabel = null;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 8);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(817, 29);
            this.courierMultitabControls1.TabIndex = 13;
            this.courierMultitabControls1.TabTitleCtrlName = "";
            // 
            // СвПредДеят
            // 
            this.СвПредДеят.CheckPattern = null;
            this.СвПредДеят.Controls.Add(this.tabPage1);
            this.СвПредДеят.Description = null;
            this.СвПредДеят.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.СвПредДеят.DontCheckEmpty = false;
            this.СвПредДеят.DynamicTabs = false;
            this.СвПредДеят.ExternalXMLField = "СвПредДеят";
            this.СвПредДеят.form = null;
            this.СвПредДеят.IsDocHeader = false;
            this.СвПредДеят.Location = new System.Drawing.Point(3, 58);
            this.СвПредДеят.ManuallyNamedTabs = false;
            this.СвПредДеят.MultiTabControls = this.courierMultitabControls1;
            this.СвПредДеят.Name = "СвПредДеят";
            this.СвПредДеят.Required = true;
            this.СвПредДеят.SelectedIndex = 0;
            this.СвПредДеят.Size = new System.Drawing.Size(826, 195);
            this.СвПредДеят.TabIndex = 12;
            this.СвПредДеят.TabNumPrefix = "ПД";
            this.СвПредДеят.ToolTipText = "";
            this.СвПредДеят.TotalNumField = null;
            this.СвПредДеят.XmlTagName = "courierCloneTabControl1_СвПредДеят";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.envd3_addr2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(818, 169);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // envd3_addr2
            // 
            this.envd3_addr2.Description = null;
            this.envd3_addr2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.envd3_addr2.ExternalXMLField = "СвПредДеят";
            this.envd3_addr2.Location = new System.Drawing.Point(3, 3);
            this.envd3_addr2.Name = "envd3_addr2";
            this.envd3_addr2.Size = new System.Drawing.Size(812, 163);
            this.envd3_addr2.TabIndex = 0;
            this.envd3_addr2.ToolTipText = null;
            this.envd3_addr2.XmlTagName = null;
            this.envd3_addr2.Load += new System.EventHandler(this.envd3_addr2_Load);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.courierMultitabControls1);
            this.groupBox2.Controls.Add(this.СвПредДеят);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox2.Location = new System.Drawing.Point(3, 84);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(832, 256);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.ForeColor = System.Drawing.Color.Green;
            this.label8.Location = new System.Drawing.Point(3, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(578, 15);
            this.label8.TabIndex = 18;
            this.label8.Text = "кнопками (+) и (-) добавляйте/удаляйте \"Виды предпринимательской деятельности\"";
            // 
            // envd3_1111050_504
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 528);
            this.Name = "envd3_1111050_504";
            this.Text = "Заявление о снятии с учета организации в качестве НП ЕНВД (КНД 1111050)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.documentPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.СвПредДеят.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
