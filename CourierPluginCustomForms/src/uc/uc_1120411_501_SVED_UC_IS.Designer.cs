namespace CourierPluginCustomForms.uc
{
    partial class uc_1120411_501_SVED_UC_IS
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
            this.engage = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.ucState = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ucStateLat = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ctrlDocName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.voznikUcDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.osnUc = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.ucEndDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.osnUcUc = new Courier.NET.VisualComponents.CourierCheckBox();
            this.osnUcLico = new Courier.NET.VisualComponents.CourierCheckBox();
            this.opisOsnOsyshCtrl = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.partOfEngage = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.partOfEngage);
            this.courierGroupBox1.Controls.Add(this.opisOsnOsyshCtrl);
            this.courierGroupBox1.Controls.Add(this.osnUcLico);
            this.courierGroupBox1.Controls.Add(this.osnUcUc);
            this.courierGroupBox1.Controls.Add(this.ucEndDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel3);
            this.courierGroupBox1.Controls.Add(this.osnUc);
            this.courierGroupBox1.Controls.Add(this.voznikUcDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel2);
            this.courierGroupBox1.Controls.Add(this.ctrlDocName);
            this.courierGroupBox1.Controls.Add(this.ucStateLat);
            this.courierGroupBox1.Controls.Add(this.ucState);
            this.courierGroupBox1.Controls.Add(this.engage);
            this.courierGroupBox1.Controls.Add(this.courierLabel1);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СведУчИС";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(577, 256);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения об участнике иностранной структуры без образования юридического лица";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // engage
            // 
            this.engage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.engage.BackColor = System.Drawing.Color.White;
            this.engage.CheckPattern = null;
            this.engage.Description = "Участие в иностранной структуре";
            this.engage.DontCheckEmpty = false;
            this.engage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.engage.ExternalXMLField = "УчастИС";
            this.engage.ExternalXMLWriteEmpty = false;
            this.engage.form = null;
            this.engage.FormattingEnabled = true;
            this.engage.IsDocHeader = false;
            this.engage.IsExternalXMLAttr = true;
            this.engage.Items.AddRange(new object[] {
            "1|прямое",
            "2|косвенное",
            "3|смешанное"});
            this.engage.ItemTextFormat = null;
            this.engage.Location = new System.Drawing.Point(200, 20);
            this.engage.Name = "engage";
            this.engage.Reference = null;
            this.engage.Required = true;
            this.engage.Size = new System.Drawing.Size(371, 21);
            this.engage.TabIndex = 5;
            this.engage.ToolTipText = "Участие в иностранной структуре";
            this.engage.XmlTagName = "engage_Участие";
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
            this.courierLabel1.Location = new System.Drawing.Point(6, 21);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(179, 13);
            this.courierLabel1.TabIndex = 4;
            this.courierLabel1.Text = "Участие в иностранной структуре";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // ucState
            // 
            this.ucState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.ucState.CheckPattern = null;
            this.ucState.Description = "Статус участника в соответствии с личным законом и (или) документом об учреждени" +
                "и иностранной структуры (в русской транскрипции)";
            this.ucState.DontCheckEmpty = false;
            this.ucState.ExternalXMLField = "СтатУчаст";
            this.ucState.ExternalXMLWriteEmpty = false;
            this.ucState.form = null;
            this.ucState.IsDocHeader = false;
            this.ucState.IsExternalXMLAttr = true;
            this.ucState.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ucState.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ucState.LabelText = "Статус участника(транслит)";
            this.ucState.Location = new System.Drawing.Point(15, 47);
            this.ucState.MaxTextLength = 1000;
            this.ucState.Name = "ucState";
            this.ucState.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.ucState.ReadOnly = false;
            this.ucState.Required = true;
            this.ucState.Size = new System.Drawing.Size(560, 23);
            this.ucState.TabIndex = 6;
            this.ucState.ToolTipText = "Статус участника в соответствии с личным законом и (или) документом об учреждени" +
                "и иностранной структуры (в русской транскрипции)";
            this.ucState.TrimTextValue = false;
            this.ucState.XmlTagName = "ucState";
            // 
            // ucStateLat
            // 
            this.ucStateLat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.ucStateLat.CheckPattern = null;
            this.ucStateLat.Description = "Статус участника в соответствии с личным законом и (или) документом об учреждени" +
                "и иностранной структуры (в латинской транскрипции)";
            this.ucStateLat.DontCheckEmpty = false;
            this.ucStateLat.ExternalXMLField = "СтатУчастЛат";
            this.ucStateLat.ExternalXMLWriteEmpty = false;
            this.ucStateLat.form = null;
            this.ucStateLat.IsDocHeader = false;
            this.ucStateLat.IsExternalXMLAttr = true;
            this.ucStateLat.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ucStateLat.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ucStateLat.LabelText = "Статус участника(транслит)";
            this.ucStateLat.Location = new System.Drawing.Point(18, 76);
            this.ucStateLat.MaxTextLength = 1000;
            this.ucStateLat.Name = "ucStateLat";
            this.ucStateLat.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.ucStateLat.ReadOnly = false;
            this.ucStateLat.Required = false;
            this.ucStateLat.Size = new System.Drawing.Size(557, 23);
            this.ucStateLat.TabIndex = 7;
            this.ucStateLat.ToolTipText = "Статус участника в соответствии с личным законом и (или) документом об учреждени" +
                "и иностранной структуры (в латинской транскрипции)";
            this.ucStateLat.TrimTextValue = false;
            this.ucStateLat.XmlTagName = "ucStateLat";
            // 
            // ctrlDocName
            // 
            this.ctrlDocName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.ctrlDocName.CheckPattern = null;
            this.ctrlDocName.Description = "Наименование и реквизиты документа, являющегося основанием для осуществления кон" +
                "троля над иностранной структурой и (или)";
            this.ctrlDocName.DontCheckEmpty = false;
            this.ctrlDocName.ExternalXMLField = "ДокОснКонтр";
            this.ctrlDocName.ExternalXMLWriteEmpty = false;
            this.ctrlDocName.form = null;
            this.ctrlDocName.IsDocHeader = false;
            this.ctrlDocName.IsExternalXMLAttr = true;
            this.ctrlDocName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ctrlDocName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ctrlDocName.LabelText = "Документ контроля";
            this.ctrlDocName.Location = new System.Drawing.Point(18, 105);
            this.ctrlDocName.MaxTextLength = 1000;
            this.ctrlDocName.Name = "ctrlDocName";
            this.ctrlDocName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.ctrlDocName.ReadOnly = false;
            this.ctrlDocName.Required = false;
            this.ctrlDocName.Size = new System.Drawing.Size(558, 23);
            this.ctrlDocName.TabIndex = 8;
            this.ctrlDocName.ToolTipText = "Наименование и реквизиты документа, являющегося основанием для осуществления кон" +
                "троля над иностранной структурой и (или)";
            this.ctrlDocName.TrimTextValue = false;
            this.ctrlDocName.XmlTagName = "ctrlDocName";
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
            this.courierLabel2.Location = new System.Drawing.Point(9, 133);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(156, 13);
            this.courierLabel2.TabIndex = 9;
            this.courierLabel2.Text = "Дата возникновения участия";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // voznikUcDate
            // 
            this.voznikUcDate.BackColor = System.Drawing.Color.White;
            this.voznikUcDate.CheckPattern = null;
            this.voznikUcDate.Description = "Дата возникновения участия";
            this.voznikUcDate.DontCheckEmpty = false;
            this.voznikUcDate.ExternalXMLField = "ДатаВознУчаст";
            this.voznikUcDate.ExternalXMLWriteEmpty = false;
            this.voznikUcDate.form = null;
            this.voznikUcDate.IsDocHeader = false;
            this.voznikUcDate.IsExternalXMLAttr = true;
            this.voznikUcDate.Location = new System.Drawing.Point(171, 129);
            this.voznikUcDate.Name = "voznikUcDate";
            this.voznikUcDate.Required = true;
            this.voznikUcDate.Size = new System.Drawing.Size(122, 20);
            this.voznikUcDate.TabIndex = 10;
            this.voznikUcDate.TitleLabel = null;
            this.voznikUcDate.ToolTipText = "Дата возникновения участия";
            this.voznikUcDate.XmlTagName = "voznikUcDate_ДатаВознУчаст";
            // 
            // osnUc
            // 
            this.osnUc.AutoSize = true;
            this.osnUc.CheckPattern = null;
            this.osnUc.Description = "Основание участия в иностранной структуре - Лицо, имеющее фактическое право на д" +
                "оход";
            this.osnUc.DontCheckEmpty = false;
            this.osnUc.ExternalXMLField = "ОснПравДоход";
            this.osnUc.ExternalXMLWriteEmpty = false;
            this.osnUc.form = null;
            this.osnUc.IsDocHeader = false;
            this.osnUc.IsExternalXMLAttr = true;
            this.osnUc.Location = new System.Drawing.Point(12, 158);
            this.osnUc.Name = "osnUc";
            this.osnUc.Required = true;
            this.osnUc.Size = new System.Drawing.Size(124, 17);
            this.osnUc.TabIndex = 11;
            this.osnUc.Text = "Основание участия";
            this.osnUc.ToolTipText = "Основание участия в иностранной структуре - Лицо, имеющее фактическое право на д" +
                "оход";
            this.osnUc.UseVisualStyleBackColor = true;
            this.osnUc.XmlTagName = "osnUc_ОснПравДоход";
            this.osnUc.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.osnUc_GenerateExternalXml);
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
            this.courierLabel3.Location = new System.Drawing.Point(299, 132);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(131, 13);
            this.courierLabel3.TabIndex = 12;
            this.courierLabel3.Text = "Дата окончания участия";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // ucEndDate
            // 
            this.ucEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucEndDate.CheckPattern = null;
            this.ucEndDate.Description = "Дата окончания участия";
            this.ucEndDate.DontCheckEmpty = false;
            this.ucEndDate.ExternalXMLField = "ДатаКонУчаст";
            this.ucEndDate.ExternalXMLWriteEmpty = false;
            this.ucEndDate.form = null;
            this.ucEndDate.IsDocHeader = false;
            this.ucEndDate.IsExternalXMLAttr = true;
            this.ucEndDate.Location = new System.Drawing.Point(445, 129);
            this.ucEndDate.Name = "ucEndDate";
            this.ucEndDate.Required = false;
            this.ucEndDate.Size = new System.Drawing.Size(126, 20);
            this.ucEndDate.TabIndex = 13;
            this.ucEndDate.TitleLabel = null;
            this.ucEndDate.ToolTipText = "Дата окончания участия";
            this.ucEndDate.XmlTagName = "ucEndDate";
            // 
            // osnUcUc
            // 
            this.osnUcUc.AutoSize = true;
            this.osnUcUc.CheckPattern = null;
            this.osnUcUc.Description = "Основание участия в иностранной структуре - Учредитель";
            this.osnUcUc.DontCheckEmpty = false;
            this.osnUcUc.ExternalXMLField = "ОснПравДоход";
            this.osnUcUc.ExternalXMLWriteEmpty = false;
            this.osnUcUc.form = null;
            this.osnUcUc.IsDocHeader = false;
            this.osnUcUc.IsExternalXMLAttr = true;
            this.osnUcUc.Location = new System.Drawing.Point(142, 158);
            this.osnUcUc.Name = "osnUcUc";
            this.osnUcUc.Required = true;
            this.osnUcUc.Size = new System.Drawing.Size(187, 17);
            this.osnUcUc.TabIndex = 14;
            this.osnUcUc.Text = "Основание участия(учредитель)";
            this.osnUcUc.ToolTipText = "Основание участия в иностранной структуре - Учредитель";
            this.osnUcUc.UseVisualStyleBackColor = true;
            this.osnUcUc.XmlTagName = "osnUcUc_ОснПравДоход";
            this.osnUcUc.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.osnUcUc_GenerateExternalXml);
            // 
            // osnUcLico
            // 
            this.osnUcLico.AutoSize = true;
            this.osnUcLico.CheckPattern = null;
            this.osnUcLico.Description = "Основание участия в иностранной структуре - Лицо, осуществляющее контроль в отно" +
                "шении иностранной структуры";
            this.osnUcLico.DontCheckEmpty = false;
            this.osnUcLico.ExternalXMLField = "ОснОсущКонтр";
            this.osnUcLico.ExternalXMLWriteEmpty = false;
            this.osnUcLico.form = null;
            this.osnUcLico.IsDocHeader = false;
            this.osnUcLico.IsExternalXMLAttr = true;
            this.osnUcLico.Location = new System.Drawing.Point(336, 158);
            this.osnUcLico.Name = "osnUcLico";
            this.osnUcLico.Required = true;
            this.osnUcLico.Size = new System.Drawing.Size(154, 17);
            this.osnUcLico.TabIndex = 15;
            this.osnUcLico.Text = "Основание участия(лицо)";
            this.osnUcLico.ToolTipText = "Основание участия в иностранной структуре - Лицо, осуществляющее контроль в отно" +
                "шении иностранной структуры";
            this.osnUcLico.UseVisualStyleBackColor = true;
            this.osnUcLico.XmlTagName = "osnUcLico_ОснОсущКонтр";
            this.osnUcLico.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.osnUcLico_GenerateExternalXml);
            // 
            // opisOsnOsyshCtrl
            // 
            this.opisOsnOsyshCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.opisOsnOsyshCtrl.CheckPattern = null;
            this.opisOsnOsyshCtrl.Description = "Описание оснований для осуществления контроля над иностранной структурой и (или)" +
                " фактического права на доход";
            this.opisOsnOsyshCtrl.DontCheckEmpty = false;
            this.opisOsnOsyshCtrl.ExternalXMLField = "ОписОснКонтр";
            this.opisOsnOsyshCtrl.ExternalXMLWriteEmpty = false;
            this.opisOsnOsyshCtrl.form = null;
            this.opisOsnOsyshCtrl.IsDocHeader = false;
            this.opisOsnOsyshCtrl.IsExternalXMLAttr = true;
            this.opisOsnOsyshCtrl.LabelColor = System.Drawing.SystemColors.WindowText;
            this.opisOsnOsyshCtrl.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.opisOsnOsyshCtrl.LabelText = "Описание оснований для осуществления контроля";
            this.opisOsnOsyshCtrl.Location = new System.Drawing.Point(21, 184);
            this.opisOsnOsyshCtrl.MaxTextLength = 1000;
            this.opisOsnOsyshCtrl.Name = "opisOsnOsyshCtrl";
            this.opisOsnOsyshCtrl.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.opisOsnOsyshCtrl.ReadOnly = false;
            this.opisOsnOsyshCtrl.Required = false;
            this.opisOsnOsyshCtrl.Size = new System.Drawing.Size(550, 23);
            this.opisOsnOsyshCtrl.TabIndex = 16;
            this.opisOsnOsyshCtrl.ToolTipText = "Описание оснований для осуществления контроля над иностранной структурой и (или)" +
                " фактического права на доход";
            this.opisOsnOsyshCtrl.TrimTextValue = false;
            this.opisOsnOsyshCtrl.XmlTagName = "opisOsnOsyshCtrl";
            // 
            // partOfEngage
            // 
            this.partOfEngage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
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
            this.partOfEngage.Location = new System.Drawing.Point(21, 213);
            this.partOfEngage.MaxTextLength = 9;
            this.partOfEngage.Name = "partOfEngage";
            this.partOfEngage.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.partOfEngage.ReadOnly = false;
            this.partOfEngage.Required = true;
            this.partOfEngage.Size = new System.Drawing.Size(252, 23);
            this.partOfEngage.TabIndex = 17;
            this.partOfEngage.ToolTipText = "Доля участия, %";
            this.partOfEngage.TrimTextValue = false;
            this.partOfEngage.XmlTagName = "partOfEngage";
            // 
            // uc_1120411_501_SVED_UC_IS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1120411_501_SVED_UC_IS";
            this.Size = new System.Drawing.Size(577, 256);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierComboBox engage;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private Courier.NET.VisualComponents.CourierLabeledEdit ucState;
        private Courier.NET.VisualComponents.CourierLabeledEdit ucStateLat;
        private Courier.NET.VisualComponents.CourierLabeledEdit ctrlDocName;
        private Courier.NET.VisualComponents.CourierCheckBox osnUc;
        private Courier.NET.VisualComponents.CourierDatePicker voznikUcDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.CourierDatePicker ucEndDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel3;
        private Courier.NET.VisualComponents.CourierCheckBox osnUcUc;
        private Courier.NET.VisualComponents.CourierCheckBox osnUcLico;
        private Courier.NET.VisualComponents.CourierLabeledEdit opisOsnOsyshCtrl;
        private Courier.NET.VisualComponents.CourierLabeledEdit partOfEngage;
    }
}
