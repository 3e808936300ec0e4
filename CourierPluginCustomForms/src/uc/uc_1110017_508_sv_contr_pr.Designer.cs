namespace CourierPluginCustomForms.uc
{
    partial class uc_1110017_508_sv_contr_pr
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
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGridViewSpecification = new CourierPluginCustomForms.uc.uc1110017_Specification();
            this.courierLabeledEditdogNum4 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.courierLabeledEditpokTypeP = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierLabel12 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditbyerCountryCode1P = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnByer1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbyerName1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledbyerAddress1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.courierLabel11 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditpokTypeProd = new Courier.NET.VisualComponents.CourierComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.courierLabeledEditsellerCountryCode1P = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnSeller1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsellerFullName1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsellerAddress1P = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditserialNumDocP = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Controls.Add(this.groupBox3);
            this.courierGroupBox1.Controls.Add(this.groupBox2);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditserialNumDocP);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(808, 457);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о договорах";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.courierGridViewSpecification);
            this.courierGroupBox2.Controls.Add(this.courierLabeledEditdogNum4);
            this.courierGroupBox2.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox2.Controls.Add(this.courierLabel1);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox2.ExternalXMLField = "СвКонтрП";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 204);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(802, 250);
            this.courierGroupBox2.TabIndex = 13;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о договорах";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // courierGridViewSpecification
            // 
            this.courierGridViewSpecification.AutoScroll = true;
            this.courierGridViewSpecification.AutoScrollMinSize = new System.Drawing.Size(0, 200);
            this.courierGridViewSpecification.Dock = System.Windows.Forms.DockStyle.Right;
            this.courierGridViewSpecification.GridInnerXmlTagName = "СвСпециф5";
            this.courierGridViewSpecification.Location = new System.Drawing.Point(201, 16);
            this.courierGridViewSpecification.Name = "courierGridViewSpecification";
            this.courierGridViewSpecification.Size = new System.Drawing.Size(598, 231);
            this.courierGridViewSpecification.TabIndex = 3;
            this.courierGridViewSpecification.CellValidating += new CellValidatingEventHandler(this.courierGridViewSpecification_CellValidating);
            // 
            // courierLabeledEditdogNum4
            // 
            this.courierLabeledEditdogNum4.CheckPattern = null;
            this.courierLabeledEditdogNum4.Description = "Номер контракта";
            this.courierLabeledEditdogNum4.DontCheckEmpty = false;
            this.courierLabeledEditdogNum4.ExternalXMLField = "НомКонтр";
            this.courierLabeledEditdogNum4.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditdogNum4.form = null;
            this.courierLabeledEditdogNum4.IsDocHeader = false;
            this.courierLabeledEditdogNum4.IsExternalXMLAttr = true;
            this.courierLabeledEditdogNum4.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditdogNum4.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditdogNum4.LabelText = "Номер";
            this.courierLabeledEditdogNum4.Location = new System.Drawing.Point(7, 48);
            this.courierLabeledEditdogNum4.MaxTextLength = 50;
            this.courierLabeledEditdogNum4.Name = "courierLabeledEditdogNum4";
            this.courierLabeledEditdogNum4.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditdogNum4.ReadOnly = false;
            this.courierLabeledEditdogNum4.Required = true;
            this.courierLabeledEditdogNum4.Size = new System.Drawing.Size(193, 24);
            this.courierLabeledEditdogNum4.TabIndex = 2;
            this.courierLabeledEditdogNum4.ToolTipText = null;
            this.courierLabeledEditdogNum4.TrimTextValue = true;
            this.courierLabeledEditdogNum4.XmlTagName = "dogNum4";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = "Дата контракта";
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаКонтр";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(45, 22);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(150, 20);
            this.courierDatePicker1.TabIndex = 1;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = null;
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаКонтр";
            this.courierDatePicker1.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePicker1_CustomCheck);
            // 
            // courierLabel1
            // 
            this.courierLabel1.AutoSize = true;
            this.courierLabel1.CheckPattern = null;
            this.courierLabel1.DefaultProperty = null;
            this.courierLabel1.Description = null;
            this.courierLabel1.DontCheckEmpty = false;
            this.courierLabel1.ExternalXMLField = null;
            this.courierLabel1.ExternalXMLWriteEmpty = false;
            this.courierLabel1.form = null;
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(6, 28);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(33, 13);
            this.courierLabel1.TabIndex = 0;
            this.courierLabel1.Text = "Дата";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.courierLabeledEditpokTypeP);
            this.groupBox3.Controls.Add(this.courierLabel12);
            this.groupBox3.Controls.Add(this.courierLabel2);
            this.groupBox3.Controls.Add(this.courierLabeledEditbyerCountryCode1P);
            this.groupBox3.Controls.Add(this.courierLabeledEditinnByer1P);
            this.groupBox3.Controls.Add(this.courierLabeledEditbyerName1P);
            this.groupBox3.Controls.Add(this.courierLabeledbyerAddress1P);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(3, 121);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(802, 83);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Данные покупателя";
            // 
            // courierLabeledEditpokTypeP
            // 
            this.courierLabeledEditpokTypeP.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditpokTypeP.CheckPattern = null;
            this.courierLabeledEditpokTypeP.Description = "Тип покупателя";
            this.courierLabeledEditpokTypeP.DontCheckEmpty = false;
            this.courierLabeledEditpokTypeP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierLabeledEditpokTypeP.ExternalXMLField = "ТипПокП";
            this.courierLabeledEditpokTypeP.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditpokTypeP.form = null;
            this.courierLabeledEditpokTypeP.FormattingEnabled = true;
            this.courierLabeledEditpokTypeP.IsDocHeader = false;
            this.courierLabeledEditpokTypeP.IsExternalXMLAttr = true;
            this.courierLabeledEditpokTypeP.Items.AddRange(new object[] {
            "комитент |0",
            "доверитель|1",
            "принципал|2",
            "комиссионер|3",
            "поверенный|4",
            "агент|5",
            "покупатель|7"});
            this.courierLabeledEditpokTypeP.ItemTextFormat = null;
            this.courierLabeledEditpokTypeP.Location = new System.Drawing.Point(645, 54);
            this.courierLabeledEditpokTypeP.Name = "courierLabeledEditpokTypeP";
            this.courierLabeledEditpokTypeP.Reference = null;
            this.courierLabeledEditpokTypeP.Required = true;
            this.courierLabeledEditpokTypeP.ShowItemsToolTip = false;
            this.courierLabeledEditpokTypeP.Size = new System.Drawing.Size(145, 21);
            this.courierLabeledEditpokTypeP.TabIndex = 18;
            this.courierLabeledEditpokTypeP.ToolTipText = null;
            this.courierLabeledEditpokTypeP.XmlTagName = "pokTypeP";
            // 
            // courierLabel12
            // 
            this.courierLabel12.AutoSize = true;
            this.courierLabel12.CheckPattern = null;
            this.courierLabel12.DefaultProperty = null;
            this.courierLabel12.Description = null;
            this.courierLabel12.DontCheckEmpty = false;
            this.courierLabel12.ExternalXMLField = null;
            this.courierLabel12.ExternalXMLWriteEmpty = false;
            this.courierLabel12.form = null;
            this.courierLabel12.IsDocHeader = false;
            this.courierLabel12.IsExternalXMLAttr = false;
            this.courierLabel12.Location = new System.Drawing.Point(613, 58);
            this.courierLabel12.Name = "courierLabel12";
            this.courierLabel12.Required = false;
            this.courierLabel12.Size = new System.Drawing.Size(26, 13);
            this.courierLabel12.TabIndex = 17;
            this.courierLabel12.Text = "Тип";
            this.courierLabel12.ToolTipText = null;
            this.courierLabel12.TrimTextValue = false;
            this.courierLabel12.XmlTagName = "courierLabel12_";
            // 
            // courierLabel2
            // 
            this.courierLabel2.AutoSize = true;
            this.courierLabel2.CheckPattern = null;
            this.courierLabel2.DefaultProperty = null;
            this.courierLabel2.Description = null;
            this.courierLabel2.DontCheckEmpty = false;
            this.courierLabel2.ExternalXMLField = null;
            this.courierLabel2.ExternalXMLWriteEmpty = false;
            this.courierLabel2.form = null;
            this.courierLabel2.IsDocHeader = false;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(493, 24);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(66, 13);
            this.courierLabel2.TabIndex = 16;
            this.courierLabel2.Text = "Код страны";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // courierLabeledEditbyerCountryCode1P
            // 
            this.courierLabeledEditbyerCountryCode1P.AllowCustomValue = false;
            this.courierLabeledEditbyerCountryCode1P.CheckPattern = null;
            this.courierLabeledEditbyerCountryCode1P.Description = "Код страны покупателя";
            this.courierLabeledEditbyerCountryCode1P.DontCheckEmpty = false;
            this.courierLabeledEditbyerCountryCode1P.ExternalXMLField = "КодСтранПокП";
            this.courierLabeledEditbyerCountryCode1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbyerCountryCode1P.form = null;
            this.courierLabeledEditbyerCountryCode1P.IsDocHeader = false;
            this.courierLabeledEditbyerCountryCode1P.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerCountryCode1P.Location = new System.Drawing.Point(565, 16);
            this.courierLabeledEditbyerCountryCode1P.Name = "courierLabeledEditbyerCountryCode1P";
            this.courierLabeledEditbyerCountryCode1P.ReferenceCategory = "Гражданство";
            this.courierLabeledEditbyerCountryCode1P.Required = true;
            this.courierLabeledEditbyerCountryCode1P.SelectCriteria = null;
            this.courierLabeledEditbyerCountryCode1P.Size = new System.Drawing.Size(225, 26);
            this.courierLabeledEditbyerCountryCode1P.TabIndex = 15;
            this.courierLabeledEditbyerCountryCode1P.TextTemplate = null;
            this.courierLabeledEditbyerCountryCode1P.ToolTipText = "Код по классификатору ОКСМ. \r\nРавен 398 при нахождении на Байконуре";
            this.courierLabeledEditbyerCountryCode1P.UseKeyAsValueText = true;
            this.courierLabeledEditbyerCountryCode1P.XmlTagName = "byerCountryCode1P";
            this.courierLabeledEditbyerCountryCode1P.TextChanged += new System.EventHandler(this.courierLabeledEditbyerCountryCode1P_TextChanged);
            // 
            // courierLabeledEditinnByer1P
            // 
            this.courierLabeledEditinnByer1P.CheckPattern = "";
            this.courierLabeledEditinnByer1P.Description = "Идентификационный код (номер) покупателя";
            this.courierLabeledEditinnByer1P.DontCheckEmpty = false;
            this.courierLabeledEditinnByer1P.ExternalXMLField = "ИдНомПокП";
            this.courierLabeledEditinnByer1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditinnByer1P.form = null;
            this.courierLabeledEditinnByer1P.IsDocHeader = false;
            this.courierLabeledEditinnByer1P.IsExternalXMLAttr = true;
            this.courierLabeledEditinnByer1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditinnByer1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditinnByer1P.LabelText = "Идентификационный код";
            this.courierLabeledEditinnByer1P.Location = new System.Drawing.Point(6, 54);
            this.courierLabeledEditinnByer1P.MaxTextLength = 50;
            this.courierLabeledEditinnByer1P.Name = "courierLabeledEditinnByer1P";
            this.courierLabeledEditinnByer1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditinnByer1P.ReadOnly = false;
            this.courierLabeledEditinnByer1P.Required = false;
            this.courierLabeledEditinnByer1P.Size = new System.Drawing.Size(262, 23);
            this.courierLabeledEditinnByer1P.TabIndex = 8;
            this.courierLabeledEditinnByer1P.ToolTipText = "Обязателен, если покупатель из государства-члена ЕАЭС";
            this.courierLabeledEditinnByer1P.TrimTextValue = true;
            this.courierLabeledEditinnByer1P.XmlTagName = "innByer1P";
            this.courierLabeledEditinnByer1P.TextChanged += new System.EventHandler(this.courierLabeledEditinnByer1P_TextChanged);
            // 
            // courierLabeledEditbyerName1P
            // 
            this.courierLabeledEditbyerName1P.CheckPattern = null;
            this.courierLabeledEditbyerName1P.Description = "Полное наименование (ФИО) покупателя";
            this.courierLabeledEditbyerName1P.DontCheckEmpty = false;
            this.courierLabeledEditbyerName1P.ExternalXMLField = "НаимПокП";
            this.courierLabeledEditbyerName1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbyerName1P.form = null;
            this.courierLabeledEditbyerName1P.IsDocHeader = false;
            this.courierLabeledEditbyerName1P.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerName1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditbyerName1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditbyerName1P.LabelText = "Наименование";
            this.courierLabeledEditbyerName1P.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditbyerName1P.MaxTextLength = 400;
            this.courierLabeledEditbyerName1P.Name = "courierLabeledEditbyerName1P";
            this.courierLabeledEditbyerName1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditbyerName1P.ReadOnly = false;
            this.courierLabeledEditbyerName1P.Required = true;
            this.courierLabeledEditbyerName1P.Size = new System.Drawing.Size(252, 23);
            this.courierLabeledEditbyerName1P.TabIndex = 2;
            this.courierLabeledEditbyerName1P.ToolTipText = null;
            this.courierLabeledEditbyerName1P.TrimTextValue = true;
            this.courierLabeledEditbyerName1P.XmlTagName = "byerName1P";
            // 
            // courierLabeledbyerAddress1P
            // 
            this.courierLabeledbyerAddress1P.CheckPattern = null;
            this.courierLabeledbyerAddress1P.Description = "Адрес местонахождения (жительства) покупателя";
            this.courierLabeledbyerAddress1P.DontCheckEmpty = false;
            this.courierLabeledbyerAddress1P.ExternalXMLField = "АдресПокП";
            this.courierLabeledbyerAddress1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledbyerAddress1P.form = null;
            this.courierLabeledbyerAddress1P.IsDocHeader = false;
            this.courierLabeledbyerAddress1P.IsExternalXMLAttr = true;
            this.courierLabeledbyerAddress1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledbyerAddress1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledbyerAddress1P.LabelText = "Адрес";
            this.courierLabeledbyerAddress1P.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledbyerAddress1P.MaxTextLength = 200;
            this.courierLabeledbyerAddress1P.Name = "courierLabeledbyerAddress1P";
            this.courierLabeledbyerAddress1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledbyerAddress1P.ReadOnly = false;
            this.courierLabeledbyerAddress1P.Required = true;
            this.courierLabeledbyerAddress1P.Size = new System.Drawing.Size(222, 23);
            this.courierLabeledbyerAddress1P.TabIndex = 5;
            this.courierLabeledbyerAddress1P.ToolTipText = null;
            this.courierLabeledbyerAddress1P.TrimTextValue = true;
            this.courierLabeledbyerAddress1P.XmlTagName = "byerAddress1P";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.courierLabel11);
            this.groupBox2.Controls.Add(this.courierLabeledEditpokTypeProd);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.courierLabeledEditsellerCountryCode1P);
            this.groupBox2.Controls.Add(this.courierLabeledEditinnSeller1P);
            this.groupBox2.Controls.Add(this.courierLabeledEditsellerFullName1P);
            this.groupBox2.Controls.Add(this.courierLabeledEditsellerAddress1P);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(3, 40);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(802, 81);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Данные продавца";
            // 
            // courierLabel11
            // 
            this.courierLabel11.AutoSize = true;
            this.courierLabel11.CheckPattern = null;
            this.courierLabel11.DefaultProperty = null;
            this.courierLabel11.Description = null;
            this.courierLabel11.DontCheckEmpty = false;
            this.courierLabel11.ExternalXMLField = null;
            this.courierLabel11.ExternalXMLWriteEmpty = false;
            this.courierLabel11.form = null;
            this.courierLabel11.IsDocHeader = false;
            this.courierLabel11.IsExternalXMLAttr = false;
            this.courierLabel11.Location = new System.Drawing.Point(613, 54);
            this.courierLabel11.Name = "courierLabel11";
            this.courierLabel11.Required = false;
            this.courierLabel11.Size = new System.Drawing.Size(26, 13);
            this.courierLabel11.TabIndex = 19;
            this.courierLabel11.Text = "Тип";
            this.courierLabel11.ToolTipText = null;
            this.courierLabel11.TrimTextValue = false;
            this.courierLabel11.XmlTagName = "courierLabel11_";
            // 
            // courierLabeledEditpokTypeProd
            // 
            this.courierLabeledEditpokTypeProd.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditpokTypeProd.CheckPattern = null;
            this.courierLabeledEditpokTypeProd.Description = "Тип продавца";
            this.courierLabeledEditpokTypeProd.DontCheckEmpty = false;
            this.courierLabeledEditpokTypeProd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierLabeledEditpokTypeProd.ExternalXMLField = "ТипПродП";
            this.courierLabeledEditpokTypeProd.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditpokTypeProd.form = null;
            this.courierLabeledEditpokTypeProd.FormattingEnabled = true;
            this.courierLabeledEditpokTypeProd.IsDocHeader = false;
            this.courierLabeledEditpokTypeProd.IsExternalXMLAttr = true;
            this.courierLabeledEditpokTypeProd.Items.AddRange(new object[] {
            "комитент |0",
            "доверитель|1",
            "принципал|2",
            "комиссионер|3",
            "поверенный|4",
            "агент|5",
            "продавец|6"});
            this.courierLabeledEditpokTypeProd.ItemTextFormat = null;
            this.courierLabeledEditpokTypeProd.Location = new System.Drawing.Point(645, 49);
            this.courierLabeledEditpokTypeProd.Name = "courierLabeledEditpokTypeProd";
            this.courierLabeledEditpokTypeProd.Reference = null;
            this.courierLabeledEditpokTypeProd.Required = true;
            this.courierLabeledEditpokTypeProd.ShowItemsToolTip = false;
            this.courierLabeledEditpokTypeProd.Size = new System.Drawing.Size(148, 21);
            this.courierLabeledEditpokTypeProd.TabIndex = 18;
            this.courierLabeledEditpokTypeProd.ToolTipText = null;
            this.courierLabeledEditpokTypeProd.XmlTagName = "pokTypeProd";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(494, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Код страны";
            // 
            // courierLabeledEditsellerCountryCode1P
            // 
            this.courierLabeledEditsellerCountryCode1P.AllowCustomValue = false;
            this.courierLabeledEditsellerCountryCode1P.CheckPattern = null;
            this.courierLabeledEditsellerCountryCode1P.Description = "Код страны продавца";
            this.courierLabeledEditsellerCountryCode1P.DontCheckEmpty = false;
            this.courierLabeledEditsellerCountryCode1P.ExternalXMLField = "КодСтранПродП";
            this.courierLabeledEditsellerCountryCode1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditsellerCountryCode1P.form = null;
            this.courierLabeledEditsellerCountryCode1P.IsDocHeader = false;
            this.courierLabeledEditsellerCountryCode1P.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerCountryCode1P.Location = new System.Drawing.Point(565, 17);
            this.courierLabeledEditsellerCountryCode1P.Name = "courierLabeledEditsellerCountryCode1P";
            this.courierLabeledEditsellerCountryCode1P.ReferenceCategory = "Гражданство";
            this.courierLabeledEditsellerCountryCode1P.Required = true;
            this.courierLabeledEditsellerCountryCode1P.SelectCriteria = null;
            this.courierLabeledEditsellerCountryCode1P.Size = new System.Drawing.Size(225, 26);
            this.courierLabeledEditsellerCountryCode1P.TabIndex = 16;
            this.courierLabeledEditsellerCountryCode1P.TextTemplate = null;
            this.courierLabeledEditsellerCountryCode1P.ToolTipText = "Равен 398 при нахождении на Байконуре";
            this.courierLabeledEditsellerCountryCode1P.UseKeyAsValueText = true;
            this.courierLabeledEditsellerCountryCode1P.XmlTagName = "sellerCountryCode1P";
            this.courierLabeledEditsellerCountryCode1P.TextChanged += new System.EventHandler(this.courierLabeledEditsellerCountryCode1P_TextChanged);
            // 
            // courierLabeledEditinnSeller1P
            // 
            this.courierLabeledEditinnSeller1P.CheckPattern = "";
            this.courierLabeledEditinnSeller1P.Description = "Идентификационный код (номер) продавца";
            this.courierLabeledEditinnSeller1P.DontCheckEmpty = false;
            this.courierLabeledEditinnSeller1P.ExternalXMLField = "ИдНомПродП";
            this.courierLabeledEditinnSeller1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditinnSeller1P.form = null;
            this.courierLabeledEditinnSeller1P.IsDocHeader = false;
            this.courierLabeledEditinnSeller1P.IsExternalXMLAttr = true;
            this.courierLabeledEditinnSeller1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditinnSeller1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditinnSeller1P.LabelText = "Идентификационный код";
            this.courierLabeledEditinnSeller1P.Location = new System.Drawing.Point(6, 49);
            this.courierLabeledEditinnSeller1P.MaxTextLength = 50;
            this.courierLabeledEditinnSeller1P.Name = "courierLabeledEditinnSeller1P";
            this.courierLabeledEditinnSeller1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditinnSeller1P.ReadOnly = false;
            this.courierLabeledEditinnSeller1P.Required = false;
            this.courierLabeledEditinnSeller1P.Size = new System.Drawing.Size(265, 21);
            this.courierLabeledEditinnSeller1P.TabIndex = 7;
            this.courierLabeledEditinnSeller1P.ToolTipText = "Обязателен, если продавец из государства-члена ЕАЭС";
            this.courierLabeledEditinnSeller1P.TrimTextValue = true;
            this.courierLabeledEditinnSeller1P.XmlTagName = "innSeller1P";
            this.courierLabeledEditinnSeller1P.TextChanged += new System.EventHandler(this.courierLabeledEditinnSeller1P_TextChanged);
            // 
            // courierLabeledEditsellerFullName1P
            // 
            this.courierLabeledEditsellerFullName1P.CheckPattern = null;
            this.courierLabeledEditsellerFullName1P.Description = "Полное наименование (ФИО) продавца";
            this.courierLabeledEditsellerFullName1P.DontCheckEmpty = false;
            this.courierLabeledEditsellerFullName1P.ExternalXMLField = "НаимПродП";
            this.courierLabeledEditsellerFullName1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditsellerFullName1P.form = null;
            this.courierLabeledEditsellerFullName1P.IsDocHeader = false;
            this.courierLabeledEditsellerFullName1P.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerFullName1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditsellerFullName1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditsellerFullName1P.LabelText = "Наименование";
            this.courierLabeledEditsellerFullName1P.Location = new System.Drawing.Point(3, 19);
            this.courierLabeledEditsellerFullName1P.MaxTextLength = 400;
            this.courierLabeledEditsellerFullName1P.Name = "courierLabeledEditsellerFullName1P";
            this.courierLabeledEditsellerFullName1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditsellerFullName1P.ReadOnly = false;
            this.courierLabeledEditsellerFullName1P.Required = true;
            this.courierLabeledEditsellerFullName1P.Size = new System.Drawing.Size(252, 24);
            this.courierLabeledEditsellerFullName1P.TabIndex = 0;
            this.courierLabeledEditsellerFullName1P.ToolTipText = null;
            this.courierLabeledEditsellerFullName1P.TrimTextValue = true;
            this.courierLabeledEditsellerFullName1P.XmlTagName = "sellerFullName1P";
            // 
            // courierLabeledEditsellerAddress1P
            // 
            this.courierLabeledEditsellerAddress1P.CheckPattern = null;
            this.courierLabeledEditsellerAddress1P.Description = "Адрес местонахождения (жительства) продавца";
            this.courierLabeledEditsellerAddress1P.DontCheckEmpty = false;
            this.courierLabeledEditsellerAddress1P.ExternalXMLField = "АдресПродП";
            this.courierLabeledEditsellerAddress1P.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditsellerAddress1P.form = null;
            this.courierLabeledEditsellerAddress1P.IsDocHeader = false;
            this.courierLabeledEditsellerAddress1P.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerAddress1P.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditsellerAddress1P.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditsellerAddress1P.LabelText = "Адрес";
            this.courierLabeledEditsellerAddress1P.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledEditsellerAddress1P.MaxTextLength = 200;
            this.courierLabeledEditsellerAddress1P.Name = "courierLabeledEditsellerAddress1P";
            this.courierLabeledEditsellerAddress1P.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditsellerAddress1P.ReadOnly = false;
            this.courierLabeledEditsellerAddress1P.Required = true;
            this.courierLabeledEditsellerAddress1P.Size = new System.Drawing.Size(222, 24);
            this.courierLabeledEditsellerAddress1P.TabIndex = 1;
            this.courierLabeledEditsellerAddress1P.ToolTipText = null;
            this.courierLabeledEditsellerAddress1P.TrimTextValue = true;
            this.courierLabeledEditsellerAddress1P.XmlTagName = "sellerAddress1P";
            // 
            // courierLabeledEditserialNumDocP
            // 
            this.courierLabeledEditserialNumDocP.CheckPattern = "^[\\d+]{1,4}$";
            this.courierLabeledEditserialNumDocP.Description = "Нумерация по порядку, начиная с номера 1";
            this.courierLabeledEditserialNumDocP.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierLabeledEditserialNumDocP.DontCheckEmpty = false;
            this.courierLabeledEditserialNumDocP.ExternalXMLField = "НомКонтрПП";
            this.courierLabeledEditserialNumDocP.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditserialNumDocP.form = null;
            this.courierLabeledEditserialNumDocP.IsDocHeader = false;
            this.courierLabeledEditserialNumDocP.IsExternalXMLAttr = true;
            this.courierLabeledEditserialNumDocP.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditserialNumDocP.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditserialNumDocP.LabelText = "Номер по порядку";
            this.courierLabeledEditserialNumDocP.Location = new System.Drawing.Point(3, 16);
            this.courierLabeledEditserialNumDocP.MaxTextLength = 4;
            this.courierLabeledEditserialNumDocP.Name = "courierLabeledEditserialNumDocP";
            this.courierLabeledEditserialNumDocP.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditserialNumDocP.ReadOnly = false;
            this.courierLabeledEditserialNumDocP.Required = true;
            this.courierLabeledEditserialNumDocP.Size = new System.Drawing.Size(802, 24);
            this.courierLabeledEditserialNumDocP.TabIndex = 12;
            this.courierLabeledEditserialNumDocP.ToolTipText = null;
            this.courierLabeledEditserialNumDocP.TrimTextValue = true;
            this.courierLabeledEditserialNumDocP.XmlTagName = "serialNumDocP";
            // 
            // uc_1110017_508_sv_contr_pr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1110017_508_sv_contr_pr";
            this.Size = new System.Drawing.Size(808, 457);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditserialNumDocP;
        private System.Windows.Forms.GroupBox groupBox3;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditinnByer1P;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditbyerName1P;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledbyerAddress1P;
        private System.Windows.Forms.GroupBox groupBox2;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditinnSeller1P;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditsellerFullName1P;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditsellerAddress1P;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditdogNum4;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePicker1;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.ReferencePicker courierLabeledEditsellerCountryCode1P;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.ReferencePicker courierLabeledEditbyerCountryCode1P;
        private Courier.NET.VisualComponents.CourierLabel courierLabel11;
        private Courier.NET.VisualComponents.CourierComboBox courierLabeledEditpokTypeProd;
        private Courier.NET.VisualComponents.CourierComboBox courierLabeledEditpokTypeP;
        private Courier.NET.VisualComponents.CourierLabel courierLabel12;
        private uc1110017_Specification courierGridViewSpecification;
    }
}
