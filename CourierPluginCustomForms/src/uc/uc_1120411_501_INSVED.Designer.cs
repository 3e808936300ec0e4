namespace CourierPluginCustomForms.uc
{
    partial class uc_1120411_501_INSVED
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.orgNameLat = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.engage = new Courier.NET.VisualComponents.CourierComboBox();
            this.regNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.partOfEngage = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.startEngageDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.address = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.npCode = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.orgNameRus = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.orgNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.endEngageDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabel7 = new Courier.NET.VisualComponents.CourierLabel();
            this.countryCode = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // orgNameLat
            // 
            this.orgNameLat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.orgNameLat.CheckPattern = null;
            this.orgNameLat.Description = "Полное наименование (в латинской транскрипции)";
            this.orgNameLat.DontCheckEmpty = false;
            this.orgNameLat.ExternalXMLField = "НаимОргЛат";
            this.orgNameLat.ExternalXMLWriteEmpty = false;
            this.orgNameLat.form = null;
            this.orgNameLat.IsDocHeader = false;
            this.orgNameLat.IsExternalXMLAttr = true;
            this.orgNameLat.LabelColor = System.Drawing.SystemColors.WindowText;
            this.orgNameLat.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNameLat.LabelText = "Полное наименование (в латинской транскрипции)";
            this.orgNameLat.Location = new System.Drawing.Point(6, 50);
            this.orgNameLat.MaxTextLength = 1000;
            this.orgNameLat.Name = "orgNameLat";
            this.orgNameLat.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.orgNameLat.ReadOnly = false;
            this.orgNameLat.Required = true;
            this.orgNameLat.Size = new System.Drawing.Size(554, 26);
            this.orgNameLat.TabIndex = 1;
            this.orgNameLat.ToolTipText = "Полное наименование (в латинской транскрипции)";
            this.orgNameLat.TrimTextValue = false;
            this.orgNameLat.XmlTagName = "orgNameLat";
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
            this.courierLabel1.Location = new System.Drawing.Point(6, 207);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(49, 13);
            this.courierLabel1.TabIndex = 2;
            this.courierLabel1.Text = "Участие";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // engage
            // 
            this.engage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.engage.BackColor = System.Drawing.Color.White;
            this.engage.CheckPattern = null;
            this.engage.Description = "Участие";
            this.engage.DontCheckEmpty = false;
            this.engage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.engage.ExternalXMLField = "Участие";
            this.engage.ExternalXMLWriteEmpty = false;
            this.engage.form = null;
            this.engage.FormattingEnabled = true;
            this.engage.IsDocHeader = false;
            this.engage.IsExternalXMLAttr = true;
            this.engage.Items.AddRange(new object[] {
            "прямое|1",
            "косвенное|2",
            "смешанное|3"});
            this.engage.ItemTextFormat = null;
            this.engage.Location = new System.Drawing.Point(82, 204);
            this.engage.Name = "engage";
            this.engage.Reference = null;
            this.engage.Required = true;
            this.engage.ShowItemsToolTip = false;
            this.engage.Size = new System.Drawing.Size(157, 21);
            this.engage.TabIndex = 3;
            this.engage.ToolTipText = null;
            this.engage.XmlTagName = "engage_Участие";
            // 
            // regNumber
            // 
            this.regNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.regNumber.CheckPattern = null;
            this.regNumber.Description = "Регистрационный номер в стране регистрации (инкорпорации)";
            this.regNumber.DontCheckEmpty = false;
            this.regNumber.ExternalXMLField = "РегНомер";
            this.regNumber.ExternalXMLWriteEmpty = false;
            this.regNumber.form = null;
            this.regNumber.IsDocHeader = false;
            this.regNumber.IsExternalXMLAttr = true;
            this.regNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.regNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.regNumber.LabelText = "Регистрационный номер в стране регистрации (инкорпорации)";
            this.regNumber.Location = new System.Drawing.Point(6, 83);
            this.regNumber.MaxTextLength = 100;
            this.regNumber.Name = "regNumber";
            this.regNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.regNumber.ReadOnly = false;
            this.regNumber.Required = true;
            this.regNumber.Size = new System.Drawing.Size(554, 21);
            this.regNumber.TabIndex = 4;
            this.regNumber.ToolTipText = "Регистрационный номер в стране регистрации (инкорпорации)";
            this.regNumber.TrimTextValue = false;
            this.regNumber.XmlTagName = "regNum";
            // 
            // partOfEngage
            // 
            this.partOfEngage.CheckPattern = "^(\\d{1,5}(\\.\\d{1,3})?)$";
            this.partOfEngage.Description = "Доля участия, %";
            this.partOfEngage.DontCheckEmpty = false;
            this.partOfEngage.ExternalXMLField = "ДоляУч";
            this.partOfEngage.ExternalXMLWriteEmpty = false;
            this.partOfEngage.form = null;
            this.partOfEngage.IsDocHeader = false;
            this.partOfEngage.IsExternalXMLAttr = true;
            this.partOfEngage.LabelColor = System.Drawing.Color.Black;
            this.partOfEngage.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.partOfEngage.LabelText = "Доля участия, %";
            this.partOfEngage.Location = new System.Drawing.Point(6, 237);
            this.partOfEngage.MaxTextLength = 9;
            this.partOfEngage.Name = "partOfEngage";
            this.partOfEngage.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.partOfEngage.ReadOnly = false;
            this.partOfEngage.Required = true;
            this.partOfEngage.Size = new System.Drawing.Size(239, 23);
            this.partOfEngage.TabIndex = 5;
            this.partOfEngage.ToolTipText = "Доля участия, %";
            this.partOfEngage.TrimTextValue = false;
            this.partOfEngage.XmlTagName = "partOfEngage";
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
            this.courierLabel2.Location = new System.Drawing.Point(257, 204);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(156, 13);
            this.courierLabel2.TabIndex = 6;
            this.courierLabel2.Text = "Дата возникновения участия";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // startEngageDate
            // 
            this.startEngageDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.startEngageDate.BackColor = System.Drawing.Color.White;
            this.startEngageDate.CheckPattern = null;
            this.startEngageDate.Description = "Дата возникновения участия";
            this.startEngageDate.DontCheckEmpty = false;
            this.startEngageDate.ExternalXMLDateFormat = null;
            this.startEngageDate.ExternalXMLField = "ДатаВознУч";
            this.startEngageDate.ExternalXMLWriteEmpty = false;
            this.startEngageDate.form = null;
            this.startEngageDate.IsDocHeader = false;
            this.startEngageDate.IsExternalXMLAttr = true;
            this.startEngageDate.Location = new System.Drawing.Point(419, 204);
            this.startEngageDate.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.startEngageDate.Name = "startEngageDate";
            this.startEngageDate.Required = true;
            this.startEngageDate.Size = new System.Drawing.Size(136, 20);
            this.startEngageDate.TabIndex = 7;
            this.startEngageDate.TitleLabel = null;
            this.startEngageDate.ToolTipText = "Дата возникновения участия";
            this.startEngageDate.XmlTagName = "startEngageDate_ДатаВознУч";
            // 
            // address
            // 
            this.address.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.address.CheckPattern = null;
            this.address.Description = "Адрес в стране регистрации (инкорпорации)";
            this.address.DontCheckEmpty = false;
            this.address.ExternalXMLField = "АдрСтрРег";
            this.address.ExternalXMLWriteEmpty = false;
            this.address.form = null;
            this.address.IsDocHeader = false;
            this.address.IsExternalXMLAttr = true;
            this.address.LabelColor = System.Drawing.SystemColors.WindowText;
            this.address.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.address.LabelText = "Адрес в стране регистрации (инкорпорации)";
            this.address.Location = new System.Drawing.Point(6, 143);
            this.address.MaxTextLength = 255;
            this.address.Name = "address";
            this.address.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.address.ReadOnly = false;
            this.address.Required = true;
            this.address.Size = new System.Drawing.Size(554, 24);
            this.address.TabIndex = 8;
            this.address.ToolTipText = "Адрес в стране регистрации (инкорпорации)";
            this.address.TrimTextValue = false;
            this.address.XmlTagName = "address";
            // 
            // npCode
            // 
            this.npCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.npCode.CheckPattern = null;
            this.npCode.Description = "Код налогоплательщика в стране регистрации (инкорпорации) или аналог";
            this.npCode.DontCheckEmpty = false;
            this.npCode.ExternalXMLField = "КодНПРег";
            this.npCode.ExternalXMLWriteEmpty = false;
            this.npCode.form = null;
            this.npCode.IsDocHeader = false;
            this.npCode.IsExternalXMLAttr = true;
            this.npCode.LabelColor = System.Drawing.SystemColors.WindowText;
            this.npCode.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.npCode.LabelText = "Код налогоплательщика в стране регистрации (инкорпорации) или аналог";
            this.npCode.Location = new System.Drawing.Point(6, 174);
            this.npCode.MaxTextLength = 100;
            this.npCode.Name = "npCode";
            this.npCode.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.npCode.ReadOnly = false;
            this.npCode.Required = false;
            this.npCode.Size = new System.Drawing.Size(555, 24);
            this.npCode.TabIndex = 9;
            this.npCode.ToolTipText = "Код налогоплательщика в стране регистрации (инкорпорации) или аналог";
            this.npCode.TrimTextValue = false;
            this.npCode.XmlTagName = "npCode";
            // 
            // orgNameRus
            // 
            this.orgNameRus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.orgNameRus.CheckPattern = null;
            this.orgNameRus.Description = "Полное наименование";
            this.orgNameRus.DontCheckEmpty = false;
            this.orgNameRus.ExternalXMLField = "НаимОрг";
            this.orgNameRus.ExternalXMLWriteEmpty = false;
            this.orgNameRus.form = null;
            this.orgNameRus.IsDocHeader = false;
            this.orgNameRus.IsExternalXMLAttr = true;
            this.orgNameRus.LabelColor = System.Drawing.SystemColors.WindowText;
            this.orgNameRus.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNameRus.LabelText = "Полное наименование";
            this.orgNameRus.Location = new System.Drawing.Point(6, 111);
            this.orgNameRus.MaxTextLength = 1000;
            this.orgNameRus.Name = "orgNameRus";
            this.orgNameRus.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.orgNameRus.ReadOnly = false;
            this.orgNameRus.Required = true;
            this.orgNameRus.Size = new System.Drawing.Size(554, 26);
            this.orgNameRus.TabIndex = 10;
            this.orgNameRus.ToolTipText = "Полное наименование";
            this.orgNameRus.TrimTextValue = false;
            this.orgNameRus.XmlTagName = "orgNameRus";
            // 
            // orgNum
            // 
            this.orgNum.CheckPattern = "^(ИО-\\d{5})$";
            this.orgNum.Description = "Номер иностранной организации";
            this.orgNum.DontCheckEmpty = false;
            this.orgNum.ExternalXMLField = "НомерИО";
            this.orgNum.ExternalXMLWriteEmpty = false;
            this.orgNum.form = null;
            this.orgNum.IsDocHeader = false;
            this.orgNum.IsExternalXMLAttr = true;
            this.orgNum.LabelColor = System.Drawing.Color.Black;
            this.orgNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNum.LabelText = "Номер иностранной организации";
            this.orgNum.Location = new System.Drawing.Point(6, 23);
            this.orgNum.MaxTextLength = 8;
            this.orgNum.Name = "orgNum";
            this.orgNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.orgNum.ReadOnly = false;
            this.orgNum.Required = true;
            this.orgNum.Size = new System.Drawing.Size(260, 23);
            this.orgNum.TabIndex = 11;
            this.orgNum.ToolTipText = "Номер иностранной организации";
            this.orgNum.TrimTextValue = false;
            this.orgNum.XmlTagName = "orgNum";
            // 
            // courierLabel3
            // 
            this.courierLabel3.AutoSize = true;
            this.courierLabel3.CheckPattern = null;
            this.courierLabel3.DefaultProperty = null;
            this.courierLabel3.Description = null;
            this.courierLabel3.DontCheckEmpty = false;
            this.courierLabel3.ExternalXMLField = null;
            this.courierLabel3.ExternalXMLWriteEmpty = false;
            this.courierLabel3.form = null;
            this.courierLabel3.IsDocHeader = false;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(282, 240);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(131, 13);
            this.courierLabel3.TabIndex = 12;
            this.courierLabel3.Text = "Дата окончания участия";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // endEngageDate
            // 
            this.endEngageDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.endEngageDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.endEngageDate.CheckPattern = null;
            this.endEngageDate.Description = "Дата окончания участия";
            this.endEngageDate.DontCheckEmpty = false;
            this.endEngageDate.ExternalXMLDateFormat = null;
            this.endEngageDate.ExternalXMLField = "ДатаКонУч";
            this.endEngageDate.ExternalXMLWriteEmpty = false;
            this.endEngageDate.form = null;
            this.endEngageDate.IsDocHeader = false;
            this.endEngageDate.IsExternalXMLAttr = true;
            this.endEngageDate.Location = new System.Drawing.Point(420, 237);
            this.endEngageDate.Name = "endEngageDate";
            this.endEngageDate.Required = false;
            this.endEngageDate.ShowCheckBox = true;
            this.endEngageDate.Size = new System.Drawing.Size(134, 20);
            this.endEngageDate.TabIndex = 13;
            this.endEngageDate.TitleLabel = null;
            this.endEngageDate.ToolTipText = "Дата окончания участия";
            this.endEngageDate.XmlTagName = "endEngageDate_ДатаКонУч";
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierLabel7);
            this.courierGroupBox1.Controls.Add(this.countryCode);
            this.courierGroupBox1.Controls.Add(this.endEngageDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel3);
            this.courierGroupBox1.Controls.Add(this.orgNum);
            this.courierGroupBox1.Controls.Add(this.orgNameRus);
            this.courierGroupBox1.Controls.Add(this.npCode);
            this.courierGroupBox1.Controls.Add(this.address);
            this.courierGroupBox1.Controls.Add(this.startEngageDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel2);
            this.courierGroupBox1.Controls.Add(this.partOfEngage);
            this.courierGroupBox1.Controls.Add(this.regNumber);
            this.courierGroupBox1.Controls.Add(this.engage);
            this.courierGroupBox1.Controls.Add(this.courierLabel1);
            this.courierGroupBox1.Controls.Add(this.orgNameLat);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СведИО";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(576, 275);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения об иностранной организации";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierLabel7
            // 
            this.courierLabel7.AutoSize = true;
            this.courierLabel7.CheckPattern = null;
            this.courierLabel7.DefaultProperty = null;
            this.courierLabel7.Description = null;
            this.courierLabel7.DontCheckEmpty = false;
            this.courierLabel7.ExternalXMLField = null;
            this.courierLabel7.ExternalXMLWriteEmpty = false;
            this.courierLabel7.form = null;
            this.courierLabel7.IsDocHeader = false;
            this.courierLabel7.IsExternalXMLAttr = false;
            this.courierLabel7.Location = new System.Drawing.Point(281, 25);
            this.courierLabel7.Name = "courierLabel7";
            this.courierLabel7.Required = false;
            this.courierLabel7.Size = new System.Drawing.Size(133, 13);
            this.courierLabel7.TabIndex = 22;
            this.courierLabel7.Text = "Код страны регистрации";
            this.courierLabel7.ToolTipText = null;
            this.courierLabel7.TrimTextValue = false;
            this.courierLabel7.XmlTagName = "courierLabel7_";
            // 
            // countryCode
            // 
            this.countryCode.AllowCustomValue = false;
            this.countryCode.CheckPattern = null;
            this.countryCode.Description = "Код страны регистрации (инкорпорации)";
            this.countryCode.DontCheckEmpty = false;
            this.countryCode.ExternalXMLField = "СтрРег";
            this.countryCode.ExternalXMLWriteEmpty = true;
            this.countryCode.form = null;
            this.countryCode.IsDocHeader = false;
            this.countryCode.IsExternalXMLAttr = true;
            this.countryCode.Location = new System.Drawing.Point(435, 20);
            this.countryCode.Name = "countryCode";
            this.countryCode.ReferenceCategory = "Гражданство";
            this.countryCode.Required = true;
            this.countryCode.SelectCriteria = "";
            this.countryCode.Size = new System.Drawing.Size(124, 26);
            this.countryCode.TabIndex = 21;
            this.countryCode.TextTemplate = null;
            this.countryCode.ToolTipText = "Код страны регистрации (инкорпорации)";
            this.countryCode.UseKeyAsValueText = true;
            this.countryCode.XmlTagName = "countryCode";
            // 
            // uc_1120411_501_INSVED
            // 
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1120411_501_INSVED";
            this.Size = new System.Drawing.Size(576, 275);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierLabeledEdit orgNameLat;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private Courier.NET.VisualComponents.CourierComboBox engage;
        private Courier.NET.VisualComponents.CourierLabeledEdit regNumber;
        private Courier.NET.VisualComponents.CourierLabeledEdit partOfEngage;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.CourierDatePicker startEngageDate;
        private Courier.NET.VisualComponents.CourierLabeledEdit address;
        private Courier.NET.VisualComponents.CourierLabeledEdit npCode;
        private Courier.NET.VisualComponents.CourierLabeledEdit orgNameRus;
        private Courier.NET.VisualComponents.CourierLabeledEdit orgNum;
        private Courier.NET.VisualComponents.CourierLabel courierLabel3;
        private Courier.NET.VisualComponents.CourierDatePicker endEngageDate;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierLabel courierLabel7;
        public Courier.NET.VisualComponents.ReferencePicker countryCode;



    }
}
