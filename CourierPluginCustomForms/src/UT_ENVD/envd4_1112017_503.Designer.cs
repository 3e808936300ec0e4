namespace CourierPluginCustomForms.UT_ENVD {
    partial class envd4_1112017_503 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.ЕНВД4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.СвПредДеят = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.envd3_addr1 = new CourierPluginCustomForms.uc.envd3_addr();
            this.label5 = new System.Windows.Forms.Label();
            this.courierComboBox1 = new Courier.NET.VisualComponents.CourierComboBox();
            this.ДатаПрекрЕНВД = new Courier.NET.VisualComponents.CourierDatePicker();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.ЕНВД4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.СвПредДеят.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(853, 76);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.ЕНВД4);
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(853, 314);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 452);
            this.panel1.Size = new System.Drawing.Size(853, 47);
            // 
            // ЕНВД4
            // 
            this.ЕНВД4.Controls.Add(this.label4);
            this.ЕНВД4.Controls.Add(this.groupBox2);
            this.ЕНВД4.Controls.Add(this.label5);
            this.ЕНВД4.Controls.Add(this.courierComboBox1);
            this.ЕНВД4.Controls.Add(this.ДатаПрекрЕНВД);
            this.ЕНВД4.Description = "ЕНВД4";
            this.ЕНВД4.ExternalXMLField = "ЕНВД4";
            this.ЕНВД4.Location = new System.Drawing.Point(12, 19);
            this.ЕНВД4.Name = "ЕНВД4";
            this.ЕНВД4.Size = new System.Drawing.Size(829, 297);
            this.ЕНВД4.TabIndex = 0;
            this.ЕНВД4.TabStop = false;
            this.ЕНВД4.Text = "Заявление о снятии с учета ИП в качестве НП ЕНВД для отдельных видов деятельности";
            this.ЕНВД4.ToolTipText = null;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(566, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Дата прекращения применения системы налогообложения в виде ЕНВД для отдельных ви" +
                "дов деятельности";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.courierMultitabControls1);
            this.groupBox2.Controls.Add(this.СвПредДеят);
            this.groupBox2.Location = new System.Drawing.Point(2, 58);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(827, 233);
            this.groupBox2.TabIndex = 15;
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
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.СвПредДеят;
            this.courierMultitabControls1.EmptyLabel = null;
            this.courierMultitabControls1.Location = new System.Drawing.Point(4, 8);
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
            this.СвПредДеят.DontCheckEmpty = false;
            this.СвПредДеят.DynamicTabs = false;
            this.СвПредДеят.ExternalXMLField = "СвПредДеят";
            this.СвПредДеят.form = null;
            this.СвПредДеят.IsDocHeader = false;
            this.СвПредДеят.Location = new System.Drawing.Point(6, 58);
            this.СвПредДеят.ManuallyNamedTabs = false;
            this.СвПредДеят.MultiTabControls = this.courierMultitabControls1;
            this.СвПредДеят.Name = "СвПредДеят";
            this.СвПредДеят.Required = true;
            this.СвПредДеят.SelectedIndex = 0;
            this.СвПредДеят.Size = new System.Drawing.Size(814, 174);
            this.СвПредДеят.TabIndex = 12;
            this.СвПредДеят.TabNumPrefix = "ПД";
            this.СвПредДеят.ToolTipText = "";
            this.СвПредДеят.TotalNumField = null;
            this.СвПредДеят.XmlTagName = "courierCloneTabControl1_СвПредДеят";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.envd3_addr1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(806, 148);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // envd3_addr1
            // 
            this.envd3_addr1.Description = null;
            this.envd3_addr1.ExternalXMLField = null;
            this.envd3_addr1.Location = new System.Drawing.Point(3, 4);
            this.envd3_addr1.Name = "envd3_addr1";
            this.envd3_addr1.Size = new System.Drawing.Size(775, 138);
            this.envd3_addr1.TabIndex = 0;
            this.envd3_addr1.ToolTipText = null;
            this.envd3_addr1.XmlTagName = null;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(192, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Признак причины подачи заявления";
            // 
            // courierComboBox1
            // 
            this.courierComboBox1.BackColor = System.Drawing.Color.White;
            this.courierComboBox1.CheckPattern = null;
            this.courierComboBox1.Description = "ПричЗаяв";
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
            "в связи переходом на иной режим налогообложения|2",
            "в связи с нарушением требований, установленных подпунктами 1 и 2 пункта 2.2 статьи" +
                " 346.26 НК РФ|3",
            "иное|4"});
            this.courierComboBox1.ItemTextFormat = null;
            this.courierComboBox1.Location = new System.Drawing.Point(211, 17);
            this.courierComboBox1.Name = "courierComboBox1";
            this.courierComboBox1.Reference = null;
            this.courierComboBox1.Required = true;
            this.courierComboBox1.Size = new System.Drawing.Size(579, 21);
            this.courierComboBox1.TabIndex = 2;
            this.courierComboBox1.ToolTipText = null;
            this.courierComboBox1.XmlTagName = "courierComboBox1_ПричЗаяв";
            this.courierComboBox1.SelectedIndexChanged += new System.EventHandler(this.courierComboBox1_SelectedIndexChanged);
            // 
            // ДатаПрекрЕНВД
            // 
            this.ДатаПрекрЕНВД.BackColor = System.Drawing.Color.AntiqueWhite;
            this.ДатаПрекрЕНВД.CheckPattern = null;
            this.ДатаПрекрЕНВД.Description = "ДатаПрекрЕНВД";
            this.ДатаПрекрЕНВД.DontCheckEmpty = false;
            this.ДатаПрекрЕНВД.ExternalXMLField = "ДатаПрекрЕНВД";
            this.ДатаПрекрЕНВД.ExternalXMLWriteEmpty = false;
            this.ДатаПрекрЕНВД.form = null;
            this.ДатаПрекрЕНВД.IsDocHeader = false;
            this.ДатаПрекрЕНВД.IsExternalXMLAttr = true;
            this.ДатаПрекрЕНВД.Location = new System.Drawing.Point(590, 37);
            this.ДатаПрекрЕНВД.Name = "ДатаПрекрЕНВД";
            this.ДатаПрекрЕНВД.Required = false;
            this.ДатаПрекрЕНВД.Size = new System.Drawing.Size(200, 20);
            this.ДатаПрекрЕНВД.TabIndex = 0;
            this.ДатаПрекрЕНВД.TitleLabel = null;
            this.ДатаПрекрЕНВД.ToolTipText = "Обязателен при ПричЗаяв=1|2";
            this.ДатаПрекрЕНВД.XmlTagName = "courierDatePicker1_ДатаПрекрЕНВД";
            // 
            // envd4_1112017_503
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(853, 499);
            this.IsOnlyForFL = true;
            this.Name = "envd4_1112017_503";
            this.Text = "Заявление о снятии с учета ИП в качестве НП ЕНВД для отдельных видов деятельност" +
                "и (КНД 1112017)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.ЕНВД4.ResumeLayout(false);
            this.ЕНВД4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.СвПредДеят.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox ЕНВД4;
        private System.Windows.Forms.Label label5;
        private Courier.NET.VisualComponents.CourierComboBox courierComboBox1;
        private Courier.NET.VisualComponents.CourierDatePicker ДатаПрекрЕНВД;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label8;
        private Courier.NET.VisualComponents.CourierMultitabControls courierMultitabControls1;
        private Courier.NET.VisualComponents.CourierCloneTabControl СвПредДеят;
        private System.Windows.Forms.TabPage tabPage1;
        private CourierPluginCustomForms.uc.envd3_addr envd3_addr1;
        private System.Windows.Forms.Label label4;
    }
}
