namespace CourierPluginCustomForms.uc
{
    partial class uc_1153006_501_SVED_TC
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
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
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tcType = new Courier.NET.VisualComponents.CourierComboBox();
            this.nameTcType = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tcSerNumPassport = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.tcId = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tcModel = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tcRegNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker2 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.courierDatePicker3 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.nomDocRegTc = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker4 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.regDocFilename = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.panel1);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "ТрСред";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(625, 189);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о транспортном средстве";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Вид ТС";
            // 
            // tcType
            // 
            this.tcType.BackColor = System.Drawing.Color.White;
            this.tcType.CheckPattern = null;
            this.tcType.Description = "Вид транспортного средства";
            this.tcType.DontCheckEmpty = false;
            this.tcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tcType.ExternalXMLField = "ВидТС";
            this.tcType.ExternalXMLWriteEmpty = false;
            this.tcType.form = null;
            this.tcType.FormattingEnabled = true;
            this.tcType.IsDocHeader = false;
            this.tcType.IsExternalXMLAttr = true;
            this.tcType.Items.AddRange(new object[] {
            "01",
            "02",
            "03",
            "04",
            "05",
            "06",
            "07",
            "08",
            "09",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16"});
            this.tcType.ItemTextFormat = null;
            this.tcType.Location = new System.Drawing.Point(55, 3);
            this.tcType.Name = "tcType";
            this.tcType.Reference = null;
            this.tcType.Required = true;
            this.tcType.Size = new System.Drawing.Size(52, 21);
            this.tcType.TabIndex = 1;
            this.tcType.ToolTipText = "Вид транспортного средства";
            this.tcType.XmlTagName = "tcType_ВидТС";
            // 
            // nameTcType
            // 
            this.nameTcType.CheckPattern = null;
            this.nameTcType.Description = "Наименование вида транспортного средства";
            this.nameTcType.DontCheckEmpty = false;
            this.nameTcType.ExternalXMLField = "НаимВидТС";
            this.nameTcType.ExternalXMLWriteEmpty = false;
            this.nameTcType.form = null;
            this.nameTcType.IsDocHeader = false;
            this.nameTcType.IsExternalXMLAttr = true;
            this.nameTcType.LabelColor = System.Drawing.SystemColors.WindowText;
            this.nameTcType.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nameTcType.LabelText = "Наименование вида ТС";
            this.nameTcType.Location = new System.Drawing.Point(116, 3);
            this.nameTcType.MaxTextLength = 120;
            this.nameTcType.Name = "nameTcType";
            this.nameTcType.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.nameTcType.ReadOnly = false;
            this.nameTcType.Required = false;
            this.nameTcType.Size = new System.Drawing.Size(294, 20);
            this.nameTcType.TabIndex = 2;
            this.nameTcType.ToolTipText = "Наименование вида транспортного средства";
            this.nameTcType.TrimTextValue = false;
            this.nameTcType.XmlTagName = "nameTcType";
            // 
            // tcSerNumPassport
            // 
            this.tcSerNumPassport.CheckPattern = null;
            this.tcSerNumPassport.Description = "Серия и номер паспорта транспортного средства";
            this.tcSerNumPassport.DontCheckEmpty = false;
            this.tcSerNumPassport.ExternalXMLField = "СерНомПасп";
            this.tcSerNumPassport.ExternalXMLWriteEmpty = false;
            this.tcSerNumPassport.form = null;
            this.tcSerNumPassport.IsDocHeader = false;
            this.tcSerNumPassport.IsExternalXMLAttr = true;
            this.tcSerNumPassport.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tcSerNumPassport.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tcSerNumPassport.LabelText = "Серия и номер паспорта ТС";
            this.tcSerNumPassport.Location = new System.Drawing.Point(116, 29);
            this.tcSerNumPassport.MaxTextLength = 50;
            this.tcSerNumPassport.Name = "tcSerNumPassport";
            this.tcSerNumPassport.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.tcSerNumPassport.ReadOnly = false;
            this.tcSerNumPassport.Required = true;
            this.tcSerNumPassport.Size = new System.Drawing.Size(294, 22);
            this.tcSerNumPassport.TabIndex = 3;
            this.tcSerNumPassport.ToolTipText = "Серия и номер паспорта транспортного средства";
            this.tcSerNumPassport.TrimTextValue = false;
            this.tcSerNumPassport.XmlTagName = "tcSerNumPassport";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(417, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Дата выдачи";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = "Дата выдачи паспорта транспортного средства";
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLField = "ДатаПасп";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(495, 31);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = false;
            this.courierDatePicker1.Size = new System.Drawing.Size(111, 20);
            this.courierDatePicker1.TabIndex = 5;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = "Дата выдачи паспорта транспортного средства";
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаПасп";
            // 
            // tcId
            // 
            this.tcId.CheckPattern = null;
            this.tcId.Description = "Идентификационный номер транспортного средства";
            this.tcId.DontCheckEmpty = false;
            this.tcId.ExternalXMLField = "ИдНомТС";
            this.tcId.ExternalXMLWriteEmpty = false;
            this.tcId.form = null;
            this.tcId.IsDocHeader = false;
            this.tcId.IsExternalXMLAttr = true;
            this.tcId.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tcId.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tcId.LabelText = "ИД ТС";
            this.tcId.Location = new System.Drawing.Point(420, 3);
            this.tcId.MaxTextLength = 20;
            this.tcId.Name = "tcId";
            this.tcId.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.tcId.ReadOnly = false;
            this.tcId.Required = true;
            this.tcId.Size = new System.Drawing.Size(192, 22);
            this.tcId.TabIndex = 6;
            this.tcId.ToolTipText = "Идентификационный номер транспортного средства";
            this.tcId.TrimTextValue = false;
            this.tcId.XmlTagName = "tcId";
            // 
            // tcModel
            // 
            this.tcModel.CheckPattern = null;
            this.tcModel.Description = "Марка (модель) транспортного средства";
            this.tcModel.DontCheckEmpty = false;
            this.tcModel.ExternalXMLField = "МаркаТС";
            this.tcModel.ExternalXMLWriteEmpty = false;
            this.tcModel.form = null;
            this.tcModel.IsDocHeader = false;
            this.tcModel.IsExternalXMLAttr = true;
            this.tcModel.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tcModel.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tcModel.LabelText = "Марка ТС";
            this.tcModel.Location = new System.Drawing.Point(143, 57);
            this.tcModel.MaxTextLength = 120;
            this.tcModel.Name = "tcModel";
            this.tcModel.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.tcModel.ReadOnly = false;
            this.tcModel.Required = false;
            this.tcModel.Size = new System.Drawing.Size(267, 24);
            this.tcModel.TabIndex = 7;
            this.tcModel.ToolTipText = "Марка (модель) транспортного средства";
            this.tcModel.TrimTextValue = false;
            this.tcModel.XmlTagName = "tcModel";
            // 
            // tcRegNum
            // 
            this.tcRegNum.CheckPattern = null;
            this.tcRegNum.Description = "Регистрационный знак транспортного средства";
            this.tcRegNum.DontCheckEmpty = false;
            this.tcRegNum.ExternalXMLField = "РегЗнакТС";
            this.tcRegNum.ExternalXMLWriteEmpty = false;
            this.tcRegNum.form = null;
            this.tcRegNum.IsDocHeader = false;
            this.tcRegNum.IsExternalXMLAttr = true;
            this.tcRegNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tcRegNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tcRegNum.LabelText = "Рег. знак";
            this.tcRegNum.Location = new System.Drawing.Point(420, 57);
            this.tcRegNum.MaxTextLength = 30;
            this.tcRegNum.Name = "tcRegNum";
            this.tcRegNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.tcRegNum.ReadOnly = false;
            this.tcRegNum.Required = true;
            this.tcRegNum.Size = new System.Drawing.Size(192, 24);
            this.tcRegNum.TabIndex = 8;
            this.tcRegNum.ToolTipText = "Регистрационный знак транспортного средства";
            this.tcRegNum.TrimTextValue = false;
            this.tcRegNum.XmlTagName = "tcRegNum";
            // 
            // courierDatePicker2
            // 
            this.courierDatePicker2.BackColor = System.Drawing.Color.White;
            this.courierDatePicker2.CheckPattern = null;
            this.courierDatePicker2.Description = "Дата регистрации транспортного средства";
            this.courierDatePicker2.DontCheckEmpty = false;
            this.courierDatePicker2.ExternalXMLField = "ДатаРегТС";
            this.courierDatePicker2.ExternalXMLWriteEmpty = false;
            this.courierDatePicker2.form = null;
            this.courierDatePicker2.IsDocHeader = false;
            this.courierDatePicker2.IsExternalXMLAttr = true;
            this.courierDatePicker2.Location = new System.Drawing.Point(5, 52);
            this.courierDatePicker2.Name = "courierDatePicker2";
            this.courierDatePicker2.Required = true;
            this.courierDatePicker2.Size = new System.Drawing.Size(111, 20);
            this.courierDatePicker2.TabIndex = 9;
            this.courierDatePicker2.TitleLabel = null;
            this.courierDatePicker2.ToolTipText = "Дата регистрации транспортного средства";
            this.courierDatePicker2.XmlTagName = "courierDatePicker2_ДатаРегТС";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Дата рег. ТС";
            // 
            // courierDatePicker3
            // 
            this.courierDatePicker3.CheckPattern = null;
            this.courierDatePicker3.Description = "Дата снятия с учета транспортного средства";
            this.courierDatePicker3.DontCheckEmpty = false;
            this.courierDatePicker3.ExternalXMLField = "ДатаСнУчетТС";
            this.courierDatePicker3.ExternalXMLWriteEmpty = false;
            this.courierDatePicker3.form = null;
            this.courierDatePicker3.IsDocHeader = false;
            this.courierDatePicker3.IsExternalXMLAttr = true;
            this.courierDatePicker3.Location = new System.Drawing.Point(5, 90);
            this.courierDatePicker3.Name = "courierDatePicker3";
            this.courierDatePicker3.Required = false;
            this.courierDatePicker3.Size = new System.Drawing.Size(116, 20);
            this.courierDatePicker3.TabIndex = 11;
            this.courierDatePicker3.TitleLabel = null;
            this.courierDatePicker3.ToolTipText = "Дата снятия с учета транспортного средства";
            this.courierDatePicker3.XmlTagName = "courierDatePicker3_ДатаСнУчетТС";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(127, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Дата снятия с учета ТС";
            // 
            // nomDocRegTc
            // 
            this.nomDocRegTc.CheckPattern = null;
            this.nomDocRegTc.Description = "Серия и номер документа, подтверждающего регистрацию транспортного средства";
            this.nomDocRegTc.DontCheckEmpty = false;
            this.nomDocRegTc.ExternalXMLField = "НомДокРегТС";
            this.nomDocRegTc.ExternalXMLWriteEmpty = false;
            this.nomDocRegTc.form = null;
            this.nomDocRegTc.IsDocHeader = false;
            this.nomDocRegTc.IsExternalXMLAttr = true;
            this.nomDocRegTc.LabelColor = System.Drawing.SystemColors.WindowText;
            this.nomDocRegTc.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nomDocRegTc.LabelText = "Серия и номер документа ТС";
            this.nomDocRegTc.Location = new System.Drawing.Point(143, 89);
            this.nomDocRegTc.MaxTextLength = 30;
            this.nomDocRegTc.Name = "nomDocRegTc";
            this.nomDocRegTc.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.nomDocRegTc.ReadOnly = false;
            this.nomDocRegTc.Required = true;
            this.nomDocRegTc.Size = new System.Drawing.Size(267, 23);
            this.nomDocRegTc.TabIndex = 13;
            this.nomDocRegTc.ToolTipText = "Серия и номер документа, подтверждающего регистрацию транспортного средства";
            this.nomDocRegTc.TrimTextValue = false;
            this.nomDocRegTc.XmlTagName = "nomDocRegTc";
            // 
            // courierDatePicker4
            // 
            this.courierDatePicker4.BackColor = System.Drawing.Color.White;
            this.courierDatePicker4.CheckPattern = null;
            this.courierDatePicker4.Description = "Дата выдачи документа, подтверждающего регистрацию транспортного средства";
            this.courierDatePicker4.DontCheckEmpty = false;
            this.courierDatePicker4.ExternalXMLField = "ДатаДокРегТС";
            this.courierDatePicker4.ExternalXMLWriteEmpty = false;
            this.courierDatePicker4.form = null;
            this.courierDatePicker4.IsDocHeader = false;
            this.courierDatePicker4.IsExternalXMLAttr = true;
            this.courierDatePicker4.Location = new System.Drawing.Point(495, 89);
            this.courierDatePicker4.Name = "courierDatePicker4";
            this.courierDatePicker4.Required = true;
            this.courierDatePicker4.Size = new System.Drawing.Size(111, 20);
            this.courierDatePicker4.TabIndex = 14;
            this.courierDatePicker4.TitleLabel = null;
            this.courierDatePicker4.ToolTipText = "Дата выдачи документа, подтверждающего регистрацию транспортного средства";
            this.courierDatePicker4.XmlTagName = "courierDatePicker4_ДатаДокРегТС";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(417, 92);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "Дата выдачи";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.nameTcType);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.courierDatePicker4);
            this.panel1.Controls.Add(this.tcType);
            this.panel1.Controls.Add(this.nomDocRegTc);
            this.panel1.Controls.Add(this.tcSerNumPassport);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.courierDatePicker3);
            this.panel1.Controls.Add(this.courierDatePicker1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tcId);
            this.panel1.Controls.Add(this.courierDatePicker2);
            this.panel1.Controls.Add(this.tcModel);
            this.panel1.Controls.Add(this.tcRegNum);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(619, 122);
            this.panel1.TabIndex = 16;
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.regDocFilename);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierGroupBox2.ExternalXMLField = "ДокРегТС";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 138);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(619, 48);
            this.courierGroupBox2.TabIndex = 17;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Документ, подтверждающий регистрацию транспортного средства";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // regDocFilename
            // 
            this.regDocFilename.CheckPattern = null;
            this.regDocFilename.Description = "Имя файла, содержащего данные документа, подтверждающего регистрацию транспортно" +
    "го средства  (с расширением)";
            this.regDocFilename.DontCheckEmpty = false;
            this.regDocFilename.ExternalXMLField = "НаимФайлДРТС";
            this.regDocFilename.ExternalXMLWriteEmpty = false;
            this.regDocFilename.form = null;
            this.regDocFilename.IsDocHeader = false;
            this.regDocFilename.IsExternalXMLAttr = true;
            this.regDocFilename.LabelColor = System.Drawing.SystemColors.WindowText;
            this.regDocFilename.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.regDocFilename.LabelText = "Имя файла";
            this.regDocFilename.Location = new System.Drawing.Point(9, 20);
            this.regDocFilename.MaxTextLength = 150;
            this.regDocFilename.Name = "regDocFilename";
            this.regDocFilename.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.regDocFilename.ReadOnly = false;
            this.regDocFilename.Required = true;
            this.regDocFilename.Size = new System.Drawing.Size(401, 22);
            this.regDocFilename.TabIndex = 0;
            this.regDocFilename.ToolTipText = "Имя файла, содержащего данные документа, подтверждающего регистрацию транспортно" +
    "го средства  (с расширением)";
            this.regDocFilename.TrimTextValue = false;
            this.regDocFilename.XmlTagName = "regDocFilename";
            // 
            // uc_1153006_501_SVED_TC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1153006_501_SVED_TC";
            this.Size = new System.Drawing.Size(625, 189);
            this.courierGroupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.courierGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierComboBox tcType;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.CourierLabeledEdit nameTcType;
        private Courier.NET.VisualComponents.CourierLabeledEdit tcSerNumPassport;
        private System.Windows.Forms.Label label2;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker1;
        private Courier.NET.VisualComponents.CourierLabeledEdit tcId;
        private Courier.NET.VisualComponents.CourierLabeledEdit tcModel;
        private Courier.NET.VisualComponents.CourierLabeledEdit tcRegNum;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker2;
        private System.Windows.Forms.Label label3;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker3;
        private System.Windows.Forms.Label label4;
        private Courier.NET.VisualComponents.CourierLabeledEdit nomDocRegTc;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel1;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
        private Courier.NET.VisualComponents.CourierLabeledEdit regDocFilename;
    }
}
