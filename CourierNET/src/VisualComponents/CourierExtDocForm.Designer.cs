namespace Courier.NET.VisualComponents {
    partial class CourierExtDocForm {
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.EditNPButton = new System.Windows.Forms.Button();
            this.taxAgency = new Courier.NET.VisualComponents.ReferencePickerWithDropdown();
            this.label22 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.kppTextBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.signerComboBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.npComboBox = new Courier.NET.VisualComponents.CourierDBListComboBox();
            this.documentPanel = new Courier.NET.VisualComponents.CourierGroupBox();
            this.MakeAsPrintBtn = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.MakeAsPrintBtn);
            this.panel1.Size = new System.Drawing.Size(740, 47);
            this.panel1.Controls.SetChildIndex(this.MakeAsPrintBtn, 0);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EditNPButton);
            this.groupBox1.Controls.Add(this.taxAgency);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.kppTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.signerComboBox);
            this.groupBox1.Controls.Add(this.npComboBox);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(740, 76);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Общие сведения";
            // 
            // EditNPButton
            // 
            this.EditNPButton.Location = new System.Drawing.Point(344, 17);
            this.EditNPButton.Name = "EditNPButton";
            this.EditNPButton.Size = new System.Drawing.Size(23, 23);
            this.EditNPButton.TabIndex = 8;
            this.EditNPButton.UseVisualStyleBackColor = true;
            this.EditNPButton.Click += new System.EventHandler(this.EditNPButton_Click);
            // 
            // taxAgency
            // 
            this.taxAgency.CheckPattern = "\\d{4}";
            this.taxAgency.Description = "Налоговый орган";
            this.taxAgency.DontCheckEmpty = false;
            this.taxAgency.ExternalXMLField = null;
            this.taxAgency.ExternalXMLWriteEmpty = false;
            this.taxAgency.form = null;
            this.taxAgency.IsDocHeader = false;
            this.taxAgency.IsExternalXMLAttr = false;
            this.taxAgency.Location = new System.Drawing.Point(412, 41);
            this.taxAgency.Name = "taxAgency";
            this.taxAgency.ReferenceCategory = "AGENCIES";
            this.taxAgency.Required = true;
            this.taxAgency.SelectCriteria = "";
            this.taxAgency.Size = new System.Drawing.Size(126, 26);
            this.taxAgency.TabIndex = 6;
            this.taxAgency.ToolTipText = null;
            this.taxAgency.UseKeyAsValueText = true;
            this.taxAgency.XmlTagName = "TaxAgency";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label22.Location = new System.Drawing.Point(377, 49);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(29, 13);
            this.label22.TabIndex = 7;
            this.label22.Text = "НО:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(373, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "КПП";
            // 
            // kppTextBox
            // 
            this.kppTextBox.BackColor = System.Drawing.Color.White;
            this.kppTextBox.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.kppTextBox.Description = "КПП";
            this.kppTextBox.DontCheckEmpty = true;
            this.kppTextBox.ExternalXMLField = null;
            this.kppTextBox.ExternalXMLWriteEmpty = false;
            this.kppTextBox.form = null;
            this.kppTextBox.IsDocHeader = false;
            this.kppTextBox.IsExternalXMLAttr = false;
            this.kppTextBox.ItemTextFormat = null;
            this.kppTextBox.Location = new System.Drawing.Point(412, 19);
            this.kppTextBox.MaxLength = 9;
            this.kppTextBox.Name = "kppTextBox";
            this.kppTextBox.Reference = null;
            this.kppTextBox.Required = true;
            this.kppTextBox.Size = new System.Drawing.Size(90, 21);
            this.kppTextBox.TabIndex = 4;
            this.kppTextBox.ToolTipText = "КПП, по которому запрашивается услуга.\r\nОбязателен для НП ЮЛ, должен быть пустым " +
                "для ФЛ и при запросе в целом по организации!";
            this.kppTextBox.XmlTagName = "KPP";
            this.kppTextBox.DropDown += new System.EventHandler(this.kppTextBox_DropDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(46, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "НП";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(0, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Подписант";
            // 
            // signerComboBox
            // 
            this.signerComboBox.BackColor = System.Drawing.Color.White;
            this.signerComboBox.CheckPattern = null;
            this.signerComboBox.Description = "Подписант (ответственное лицо)";
            this.signerComboBox.DontCheckEmpty = false;
            this.signerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.signerComboBox.ExternalXMLField = null;
            this.signerComboBox.ExternalXMLWriteEmpty = false;
            this.signerComboBox.form = null;
            this.signerComboBox.FormattingEnabled = true;
            this.signerComboBox.IsDocHeader = false;
            this.signerComboBox.IsExternalXMLAttr = false;
            this.signerComboBox.Items.AddRange(new object[] {
            "[Руководитель текущей организации]"});
            this.signerComboBox.ItemTextFormat = "${Val1} ${Val2} ${Val3}";
            this.signerComboBox.Location = new System.Drawing.Point(77, 46);
            this.signerComboBox.Name = "signerComboBox";
            this.signerComboBox.Reference = "Физлица";
            this.signerComboBox.Required = true;
            this.signerComboBox.Size = new System.Drawing.Size(290, 21);
            this.signerComboBox.TabIndex = 1;
            this.signerComboBox.ToolTipText = "Если список подписантов пуст - значит, Вы не заполнили справочник Физлиц (закрой" +
                "те эту форму и заполните справочник)";
            this.signerComboBox.XmlTagName = "Podpisant";
            // 
            // npComboBox
            // 
            this.npComboBox.BackColor = System.Drawing.Color.White;
            this.npComboBox.CheckPattern = null;
            this.npComboBox.Description = "Налогоплательщик";
            this.npComboBox.DontCheckEmpty = false;
            this.npComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.npComboBox.ExternalXMLField = null;
            this.npComboBox.ExternalXMLWriteEmpty = false;
            this.npComboBox.form = null;
            this.npComboBox.FormattingEnabled = true;
            this.npComboBox.IsDocHeader = false;
            this.npComboBox.IsExternalXMLAttr = false;
            this.npComboBox.Items.AddRange(new object[] {
            "[Текущая организация]"});
            this.npComboBox.ItemTextFormat = "${ABN_CODE} ${ABN_NAME}";
            this.npComboBox.KeyField = "ABN_ID";
            this.npComboBox.Location = new System.Drawing.Point(77, 19);
            this.npComboBox.Name = "npComboBox";
            this.npComboBox.Reference = null;
            this.npComboBox.Required = true;
            this.npComboBox.Size = new System.Drawing.Size(261, 21);
            this.npComboBox.SQLQuery = "SELECT * FROM ABONENTS WHERE ABN_DELETED=0 AND ABN_BLOCKED=0 AND ABN_TYPE =\'Пред" +
                "стЛицо\' ORDER BY ABN_CODE";
            this.npComboBox.TabIndex = 0;
            this.npComboBox.ToolTipText = "Организация или ИЧП, от имени которого делается запрос";
            this.npComboBox.XmlTagName = "NP";
            this.npComboBox.SelectedIndexChanged += new System.EventHandler(this.npComboBox_SelectedIndexChanged);
            // 
            // documentPanel
            // 
            this.documentPanel.Description = null;
            this.documentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentPanel.ExternalXMLField = null;
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Name = "documentPanel";
            this.documentPanel.Size = new System.Drawing.Size(740, 213);
            this.documentPanel.TabIndex = 9;
            this.documentPanel.TabStop = false;
            this.documentPanel.Text = "Содержимое документа";
            this.documentPanel.ToolTipText = null;
            // 
            // MakeAsPrintBtn
            // 
            this.MakeAsPrintBtn.Location = new System.Drawing.Point(20, 11);
            this.MakeAsPrintBtn.Name = "MakeAsPrintBtn";
            this.MakeAsPrintBtn.Size = new System.Drawing.Size(148, 23);
            this.MakeAsPrintBtn.TabIndex = 3;
            this.MakeAsPrintBtn.Text = "Как печатная форма";
            this.MakeAsPrintBtn.UseVisualStyleBackColor = true;
            this.MakeAsPrintBtn.Visible = false;
            this.MakeAsPrintBtn.Click += new System.EventHandler(this.MakeAsPrintBtn_Click);
            // 
            // CourierExtDocForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(740, 398);
            this.Controls.Add(this.documentPanel);
            this.Controls.Add(this.groupBox1);
            this.Name = "CourierExtDocForm";
            this.Text = "Заполнение формы";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.documentPanel, 0);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label22;
        public Courier.NET.VisualComponents.CourierComboBox kppTextBox;
        public Courier.NET.VisualComponents.CourierComboBox signerComboBox;
        public Courier.NET.VisualComponents.CourierDBListComboBox npComboBox;
        public VisualComponents.ReferencePickerWithDropdown taxAgency;
        public System.Windows.Forms.GroupBox groupBox1;
        public Courier.NET.VisualComponents.CourierGroupBox documentPanel;
        protected System.Windows.Forms.Button EditNPButton;
        private System.Windows.Forms.Button MakeAsPrintBtn;

        /// <summary>
        /// Current NP director FIO as string
        /// </summary>
        protected string currentOrgDirectorFIO = "";
        


    }
}
