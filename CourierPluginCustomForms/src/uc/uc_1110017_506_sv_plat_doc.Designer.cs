namespace CourierPluginCustomForms.uc
{
    partial class uc_1110017_506_sv_plat_doc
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
            this.courierGroupBox7 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.courierLabeledEditppType = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierGridViewSvedZach = new Courier.NET.VisualComponents.CourierGridView();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.courierGridViewSummViplat = new Courier.NET.VisualComponents.CourierGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.courierLabeledEditSnumDoc = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbikBank = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbankName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSvedZach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSummViplat)).BeginInit();
            this.SuspendLayout();
            // 
            // courierGroupBox7
            // 
            this.courierGroupBox7.Controls.Add(this.label3);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditppType);
            this.courierGroupBox7.Controls.Add(this.courierGridViewSvedZach);
            this.courierGroupBox7.Controls.Add(this.label2);
            this.courierGroupBox7.Controls.Add(this.label1);
            this.courierGroupBox7.Controls.Add(this.courierGridViewSummViplat);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditSnumDoc);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditbikBank);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditbankName);
            this.courierGroupBox7.Description = null;
            this.courierGroupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox7.ExternalXMLField = "СвПлДок";
            this.courierGroupBox7.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox7.Name = "courierGroupBox7";
            this.courierGroupBox7.Size = new System.Drawing.Size(765, 399);
            this.courierGroupBox7.TabIndex = 1;
            this.courierGroupBox7.TabStop = false;
            this.courierGroupBox7.Text = "Сведения о платежных документах";
            this.courierGroupBox7.ToolTipText = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(445, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(146, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Тип платежного документа";
            // 
            // courierLabeledEditppType
            // 
            this.courierLabeledEditppType.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditppType.CheckPattern = null;
            this.courierLabeledEditppType.Description = "ТипПлат";
            this.courierLabeledEditppType.DontCheckEmpty = false;
            this.courierLabeledEditppType.ExternalXMLField = "ТипПлат";
            this.courierLabeledEditppType.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditppType.FormattingEnabled = true;
            this.courierLabeledEditppType.IsDocHeader = false;
            this.courierLabeledEditppType.IsExternalXMLAttr = true;
            this.courierLabeledEditppType.Items.AddRange(new object[] {
            "1 – плат. поручение",
            "2 – плат. извещение",
            "3 – решение о зачете"});
            this.courierLabeledEditppType.ItemTextFormat = null;
            this.courierLabeledEditppType.Location = new System.Drawing.Point(597, 46);
            this.courierLabeledEditppType.Name = "courierLabeledEditppType";
            this.courierLabeledEditppType.Reference = null;
            this.courierLabeledEditppType.Required = true;
            this.courierLabeledEditppType.Size = new System.Drawing.Size(162, 21);
            this.courierLabeledEditppType.TabIndex = 10;
            this.courierLabeledEditppType.ToolTipText = null;
            this.courierLabeledEditppType.XmlTagName = "ppType";
            this.courierLabeledEditppType.GenerateExternalXml += new Courier.NET.VisualComponents.CourierComboBox.GenerateXMLEventHandler(this.courierLabeledEditppType_GenerateExternalXml);
            this.courierLabeledEditppType.SelectedIndexChanged += new System.EventHandler(this.courierLabeledEditppType_SelectedIndexChanged);
            // 
            // courierGridViewSvedZach
            // 
            this.courierGridViewSvedZach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.courierGridViewSvedZach.CheckPattern = null;
            this.courierGridViewSvedZach.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.courierGridViewSvedZach.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column5,
            this.Column6,
            this.Column7});
            this.courierGridViewSvedZach.Description = null;
            this.courierGridViewSvedZach.DontCheckEmpty = false;
            this.courierGridViewSvedZach.ExternalColumnAttrs = null;
            this.courierGridViewSvedZach.ExternalXMLField = null;
            this.courierGridViewSvedZach.ExternalXMLWriteEmpty = false;
            this.courierGridViewSvedZach.IsDocHeader = false;
            this.courierGridViewSvedZach.Location = new System.Drawing.Point(7, 251);
            this.courierGridViewSvedZach.Name = "courierGridViewSvedZach";
            this.courierGridViewSvedZach.RefCategory = null;
            this.courierGridViewSvedZach.RefColumns = null;
            this.courierGridViewSvedZach.Required = false;
            this.courierGridViewSvedZach.Size = new System.Drawing.Size(752, 133);
            this.courierGridViewSvedZach.TabIndex = 9;
            this.courierGridViewSvedZach.ToolTipText = null;
            this.courierGridViewSvedZach.TotalNumField = null;
            this.courierGridViewSvedZach.XmlTagName = "courierGridViewSvedZach_";
            this.courierGridViewSvedZach.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSvedZach_GenerateExternalXml);
            this.courierGridViewSvedZach.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierGridViewSvedZach_CustomCheck);
            this.courierGridViewSvedZach.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSvedZach_CellEndEdit);
            this.courierGridViewSvedZach.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSvedZach_CellValidating);
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "Номер ПП";
            this.Column5.Name = "Column5";
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column6.HeaderText = "Сумма зачета";
            this.Column6.MaxInputLength = 18;
            this.Column6.Name = "Column6";
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column7.HeaderText = "Дата зачета";
            this.Column7.Name = "Column7";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 235);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Сведения о зачете";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Сведения о выписках банка";
            // 
            // courierGridViewSummViplat
            // 
            this.courierGridViewSummViplat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.courierGridViewSummViplat.CheckPattern = null;
            this.courierGridViewSummViplat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.courierGridViewSummViplat.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.courierGridViewSummViplat.Description = null;
            this.courierGridViewSummViplat.DontCheckEmpty = false;
            this.courierGridViewSummViplat.ExternalColumnAttrs = null;
            this.courierGridViewSummViplat.ExternalXMLField = "СвВыпБанк";
            this.courierGridViewSummViplat.ExternalXMLWriteEmpty = false;
            this.courierGridViewSummViplat.IsDocHeader = false;
            this.courierGridViewSummViplat.Location = new System.Drawing.Point(7, 71);
            this.courierGridViewSummViplat.Name = "courierGridViewSummViplat";
            this.courierGridViewSummViplat.RefCategory = null;
            this.courierGridViewSummViplat.RefColumns = null;
            this.courierGridViewSummViplat.Required = true;
            this.courierGridViewSummViplat.Size = new System.Drawing.Size(752, 150);
            this.courierGridViewSummViplat.TabIndex = 6;
            this.courierGridViewSummViplat.ToolTipText = null;
            this.courierGridViewSummViplat.TotalNumField = null;
            this.courierGridViewSummViplat.XmlTagName = "courierGridViewSummViplat_СвВыпБанк";
            this.courierGridViewSummViplat.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSummViplat_GenerateExternalXml);
            this.courierGridViewSummViplat.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierGridViewSummViplat_CustomCheck);
            this.courierGridViewSummViplat.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSummViplat_CellEndEdit);
            this.courierGridViewSummViplat.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSummViplat_CellValidating);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Сумма выписки банка";
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Номер ПП";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "Дата выписки";
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.HeaderText = "Номер счета";
            this.Column4.Name = "Column4";
            // 
            // courierLabeledEditSnumDoc
            // 
            this.courierLabeledEditSnumDoc.CheckPattern = "^\\d+$";
            this.courierLabeledEditSnumDoc.Description = "НомБПП";
            this.courierLabeledEditSnumDoc.DontCheckEmpty = false;
            this.courierLabeledEditSnumDoc.ExternalXMLField = "НомБПП";
            this.courierLabeledEditSnumDoc.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditSnumDoc.IsDocHeader = false;
            this.courierLabeledEditSnumDoc.IsExternalXMLAttr = true;
            this.courierLabeledEditSnumDoc.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditSnumDoc.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditSnumDoc.LabelText = "Номер";
            this.courierLabeledEditSnumDoc.Location = new System.Drawing.Point(450, 17);
            this.courierLabeledEditSnumDoc.MaxTextLength = 4;
            this.courierLabeledEditSnumDoc.Name = "courierLabeledEditSnumDoc";
            this.courierLabeledEditSnumDoc.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditSnumDoc.ReadOnly = false;
            this.courierLabeledEditSnumDoc.Required = true;
            this.courierLabeledEditSnumDoc.Size = new System.Drawing.Size(314, 23);
            this.courierLabeledEditSnumDoc.TabIndex = 5;
            this.courierLabeledEditSnumDoc.ToolTipText = null;
            this.courierLabeledEditSnumDoc.TrimTextValue = true;
            this.courierLabeledEditSnumDoc.XmlTagName = "sNumDoc";
            // 
            // courierLabeledEditbikBank
            // 
            this.courierLabeledEditbikBank.CheckPattern = "^(\\d{9})$";
            this.courierLabeledEditbikBank.Description = "БИКБ";
            this.courierLabeledEditbikBank.DontCheckEmpty = false;
            this.courierLabeledEditbikBank.ExternalXMLField = "БИКБ";
            this.courierLabeledEditbikBank.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbikBank.IsDocHeader = false;
            this.courierLabeledEditbikBank.IsExternalXMLAttr = true;
            this.courierLabeledEditbikBank.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditbikBank.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditbikBank.LabelText = "БИК банка";
            this.courierLabeledEditbikBank.Location = new System.Drawing.Point(251, 19);
            this.courierLabeledEditbikBank.MaxTextLength = 9;
            this.courierLabeledEditbikBank.Name = "courierLabeledEditbikBank";
            this.courierLabeledEditbikBank.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditbikBank.ReadOnly = false;
            this.courierLabeledEditbikBank.Required = false;
            this.courierLabeledEditbikBank.Size = new System.Drawing.Size(197, 23);
            this.courierLabeledEditbikBank.TabIndex = 3;
            this.courierLabeledEditbikBank.ToolTipText = null;
            this.courierLabeledEditbikBank.TrimTextValue = true;
            this.courierLabeledEditbikBank.XmlTagName = "bikBank";
            // 
            // courierLabeledEditbankName
            // 
            this.courierLabeledEditbankName.CheckPattern = null;
            this.courierLabeledEditbankName.Description = "НаимБ";
            this.courierLabeledEditbankName.DontCheckEmpty = false;
            this.courierLabeledEditbankName.ExternalXMLField = "НаимБ";
            this.courierLabeledEditbankName.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbankName.IsDocHeader = false;
            this.courierLabeledEditbankName.IsExternalXMLAttr = true;
            this.courierLabeledEditbankName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditbankName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditbankName.LabelText = "Наим. банка";
            this.courierLabeledEditbankName.Location = new System.Drawing.Point(7, 19);
            this.courierLabeledEditbankName.MaxTextLength = 32767;
            this.courierLabeledEditbankName.Name = "courierLabeledEditbankName";
            this.courierLabeledEditbankName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditbankName.ReadOnly = false;
            this.courierLabeledEditbankName.Required = false;
            this.courierLabeledEditbankName.Size = new System.Drawing.Size(238, 23);
            this.courierLabeledEditbankName.TabIndex = 2;
            this.courierLabeledEditbankName.ToolTipText = null;
            this.courierLabeledEditbankName.TrimTextValue = true;
            this.courierLabeledEditbankName.XmlTagName = "bankName";
            // 
            // uc_1110017_506_sv_plat_doc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox7);
            this.Name = "uc_1110017_506_sv_plat_doc";
            this.Size = new System.Drawing.Size(765, 399);
            this.courierGroupBox7.ResumeLayout(false);
            this.courierGroupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSvedZach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSummViplat)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox7;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditSnumDoc;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditbikBank;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditbankName;
        private Courier.NET.VisualComponents.CourierGridView courierGridViewSvedZach;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.CourierGridView courierGridViewSummViplat;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.Label label3;
        private Courier.NET.VisualComponents.CourierComboBox courierLabeledEditppType;
    }
}
