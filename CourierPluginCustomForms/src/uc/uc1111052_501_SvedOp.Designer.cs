namespace CourierPluginCustomForms.uc
{
    partial class uc1111052_501_SvedOp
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
            this.components = new System.ComponentModel.Container();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.address1 = new Address(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.cbPrSoobsh = new Courier.NET.VisualComponents.CourierValueComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.referenceFillerBtn_SvedOP = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.tbNaimOp = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tbKpp = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.address1);
            this.courierGroupBox1.Controls.Add(this.label3);
            this.courierGroupBox1.Controls.Add(this.cbPrSoobsh);
            this.courierGroupBox1.Controls.Add(this.label2);
            this.courierGroupBox1.Controls.Add(this.label1);
            this.courierGroupBox1.Controls.Add(this.referenceFillerBtn_SvedOP);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox1.Controls.Add(this.tbNaimOp);
            this.courierGroupBox1.Controls.Add(this.tbKpp);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "";
            this.courierGroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(788, 170);
            this.courierGroupBox1.TabIndex = 2;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения об обособленном подразделении (ОП)";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // address1
            // 
            this.address1.Description = "";
            this.address1.ExternalXMLField = "АдрОП";
            this.address1.Location = new System.Drawing.Point(13, 63);
            this.address1.Name = "address1";
            this.address1.Size = new System.Drawing.Size(755, 94);
            this.address1.TabIndex = 37;
            this.address1.Title = "Адрес";
            this.address1.ToolTipText = "";
            this.address1.Load += new System.EventHandler(this.address1_Load);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(15, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 36;
            this.label3.Text = "Заполнить из:";
            // 
            // cbPrSoobsh
            // 
            this.cbPrSoobsh.BackColor = System.Drawing.Color.White;
            this.cbPrSoobsh.CheckPattern = null;
            this.cbPrSoobsh.Description = "Признак сообщения";
            this.cbPrSoobsh.DontCheckEmpty = false;
            this.cbPrSoobsh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrSoobsh.ExternalXMLField = "ПрСообщ";
            this.cbPrSoobsh.ExternalXMLWriteEmpty = false;
            this.cbPrSoobsh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbPrSoobsh.form = null;
            this.cbPrSoobsh.FormattingEnabled = true;
            this.cbPrSoobsh.IsDocHeader = false;
            this.cbPrSoobsh.IsExternalXMLAttr = true;
            this.cbPrSoobsh.Items.AddRange(new object[] {
            "филиал|1",
            "представительство|2",
            "иное обособленное подразделение|3"});
            this.cbPrSoobsh.ItemTextFormat = null;
            this.cbPrSoobsh.Location = new System.Drawing.Point(519, 36);
            this.cbPrSoobsh.Name = "cbPrSoobsh";
            this.cbPrSoobsh.Reference = null;
            this.cbPrSoobsh.Required = true;
            this.cbPrSoobsh.ShowItemsToolTip = false;
            this.cbPrSoobsh.Size = new System.Drawing.Size(240, 21);
            this.cbPrSoobsh.TabIndex = 35;
            this.cbPrSoobsh.ToolTipText = "Признак сообщения о прекращении деятельности, закрытии";
            this.cbPrSoobsh.XmlTagName = "comboBox_PrSoobsh";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(516, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 13);
            this.label2.TabIndex = 34;
            this.label2.Text = "Признак сообщения о закрытии";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(366, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Дата закрытия";
            // 
            // referenceFillerBtn_SvedOP
            // 
            this.referenceFillerBtn_SvedOP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.referenceFillerBtn_SvedOP.Location = new System.Drawing.Point(13, 38);
            this.referenceFillerBtn_SvedOP.Name = "referenceFillerBtn_SvedOP";
            this.referenceFillerBtn_SvedOP.RefCategory = "SvedOp";
            this.referenceFillerBtn_SvedOP.RefColumns = null;
            this.referenceFillerBtn_SvedOP.Size = new System.Drawing.Size(116, 25);
            this.referenceFillerBtn_SvedOP.TabIndex = 12;
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = "Дата Закрытия";
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаЗакр";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(366, 37);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = false;
            this.courierDatePicker1.ShowCheckBox = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(137, 20);
            this.courierDatePicker1.TabIndex = 11;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = "Дата принятия решения (прекращения деятельности)";
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_1";
            // 
            // tbNaimOp
            // 
            this.tbNaimOp.CheckPattern = null;
            this.tbNaimOp.Description = "Наименование ОП";
            this.tbNaimOp.DontCheckEmpty = false;
            this.tbNaimOp.ExternalXMLField = "НаимОП";
            this.tbNaimOp.ExternalXMLWriteEmpty = false;
            this.tbNaimOp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbNaimOp.form = null;
            this.tbNaimOp.IsDocHeader = false;
            this.tbNaimOp.IsExternalXMLAttr = true;
            this.tbNaimOp.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tbNaimOp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbNaimOp.LabelText = "Наименование";
            this.tbNaimOp.Location = new System.Drawing.Point(142, 23);
            this.tbNaimOp.MaxTextLength = 1000;
            this.tbNaimOp.Name = "tbNaimOp";
            this.tbNaimOp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.tbNaimOp.ReadOnly = false;
            this.tbNaimOp.Required = false;
            this.tbNaimOp.Size = new System.Drawing.Size(131, 46);
            this.tbNaimOp.TabIndex = 6;
            this.tbNaimOp.ToolTipText = "Наименование обособленного подразделения";
            this.tbNaimOp.TrimTextValue = false;
            this.tbNaimOp.XmlTagName = "labelEdit_1";
            // 
            // tbKpp
            // 
            this.tbKpp.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.tbKpp.Description = "КПП ОП";
            this.tbKpp.DontCheckEmpty = false;
            this.tbKpp.ExternalXMLField = "КПП";
            this.tbKpp.ExternalXMLWriteEmpty = false;
            this.tbKpp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbKpp.form = null;
            this.tbKpp.IsDocHeader = false;
            this.tbKpp.IsExternalXMLAttr = true;
            this.tbKpp.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tbKpp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbKpp.LabelText = "КПП";
            this.tbKpp.Location = new System.Drawing.Point(279, 23);
            this.tbKpp.MaxTextLength = 9;
            this.tbKpp.Name = "tbKpp";
            this.tbKpp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.tbKpp.ReadOnly = false;
            this.tbKpp.Required = true;
            this.tbKpp.Size = new System.Drawing.Size(81, 46);
            this.tbKpp.TabIndex = 5;
            this.tbKpp.ToolTipText = "КПП Обособленного Подразделения";
            this.tbKpp.TrimTextValue = false;
            this.tbKpp.XmlTagName = "labelEdit_2";
            // 
            // uc1111052_501_SvedOp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc1111052_501_SvedOp";
            this.Size = new System.Drawing.Size(788, 170);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierLabeledEdit tbKpp;
        private Courier.NET.VisualComponents.CourierLabeledEdit tbNaimOp;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker1;
        private Courier.NET.VisualComponents.ReferenceFillerBtn referenceFillerBtn_SvedOP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Courier.NET.VisualComponents.CourierValueComboBox cbPrSoobsh;
        private System.Windows.Forms.Label label3;
        private Address address1;
    }
}
