/*
 * Edits the data on one participant organization, with each field bound to the XML attribute named
 * in its ExternalXMLField. The combo box picks a Russian or a foreign organization, and its
 * SelectedIndexChanged handler decides which group of fields is enabled and required. For a
 * foreign organization, the text-changed handlers of the registration number and the taxpayer code
 * re-run one rule that keeps at least one of the two required until either is filled.
 */
namespace CourierPluginCustomForms.uc
{
    using Courier.NET.VisualComponents;
    using System;
    using System.Windows.Forms;

    public class uc_1110025_501_ULInfo : CourierUserControl
    {
        private CourierGroupBox courierGroupBox1;
        private CourierComboBox organizationParameter;
        private Label label1;
        private CourierLabeledEdit foreignCompanyNumber;
        private CourierLabeledEdit innUL;
        private CourierLabeledEdit contractParticipiantSerialNumber;
        private Label label2;
        private CourierLabeledEdit kpp;
        private CourierLabeledEdit foreignCompanyAddress;
        private CourierLabeledEdit foreignTaxpayerCode;
        private CourierLabeledEdit companyName;
        private ReferencePicker OKSM;
        private System.ComponentModel.IContainer components = null;

        public uc_1110025_501_ULInfo()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Index 0 is the Russian entry: the foreign fields are disabled and made optional, while
        /// INN and KPP become required. Any other index enables the foreign fields, makes INN and
        /// KPP optional, and leaves the number/code choice to foreignTaxpayerFieldsActivate.
        /// </summary>
        private void organizationParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (organizationParameter.SelectedIndex == 0)
            {
                this.foreignCompanyAddress.Enabled = false;
                this.foreignCompanyNumber.Enabled = false;
                this.foreignTaxpayerCode.Enabled = false;

                this.foreignCompanyNumber.Required = false;
                this.foreignTaxpayerCode.Required = false;

                this.innUL.Required = true;
                this.kpp.Required = true;
            }

            else
            {
                this.foreignCompanyAddress.Enabled = true;
                this.foreignTaxpayerFieldsActivate();
                this.foreignTaxpayerCode.Enabled = true;
                this.foreignCompanyNumber.Enabled = true;

                this.innUL.Required = false;
                this.kpp.Required = false;
            }


        }


        /// <summary>
        /// Each foreign identifier is required only while the other is blank or whitespace. For
        /// example, number "123" with an empty code leaves the number required and the code
        /// optional. The rule runs only for index 1.
        /// </summary>
        private void foreignTaxpayerFieldsActivate()
        {
            if (organizationParameter.SelectedIndex == 1)
            {
                if (string.IsNullOrWhiteSpace(this.foreignCompanyNumber.textBox.Text))
                    foreignTaxpayerCode.Required = true;
                else
                    foreignTaxpayerCode.Required = false;

                if (string.IsNullOrWhiteSpace(this.foreignTaxpayerCode.textBox.Text))
                    foreignCompanyNumber.Required = true;
                else
                    foreignCompanyNumber.Required = false;
            }
        }

        /// <summary>
        /// Typing in either field updates whether the other is required.
        /// </summary>
        private void foreignTaxpayerCode_TextChanged(object sender, EventArgs e)
        {
            foreignTaxpayerFieldsActivate();
        }

        private void foreignCompanyNumber_TextChanged(object sender, EventArgs e)
        {
            foreignTaxpayerFieldsActivate();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Foreign fields start disabled, and the combo box and both foreign edits are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.OKSM = new Courier.NET.VisualComponents.ReferencePicker();
            this.companyName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.foreignTaxpayerCode = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.foreignCompanyAddress = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.kpp = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.contractParticipiantSerialNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.innUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.foreignCompanyNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.organizationParameter = new Courier.NET.VisualComponents.CourierComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.OKSM);
            this.courierGroupBox1.Controls.Add(this.companyName);
            this.courierGroupBox1.Controls.Add(this.foreignTaxpayerCode);
            this.courierGroupBox1.Controls.Add(this.foreignCompanyAddress);
            this.courierGroupBox1.Controls.Add(this.kpp);
            this.courierGroupBox1.Controls.Add(this.label2);
            this.courierGroupBox1.Controls.Add(this.contractParticipiantSerialNumber);
            this.courierGroupBox1.Controls.Add(this.innUL);
            this.courierGroupBox1.Controls.Add(this.foreignCompanyNumber);
            this.courierGroupBox1.Controls.Add(this.organizationParameter);
            this.courierGroupBox1.Controls.Add(this.label1);
            this.courierGroupBox1.Description = "Сведения об организации - участнике";
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(545, 198);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения об организации - участнике";
            this.courierGroupBox1.ToolTipText = "Сведения об организации - участнике";
            // 
            // OKSM
            // 
            this.OKSM.AllowCustomValue = false;
            this.OKSM.CheckPattern = null;
            this.OKSM.Description = "Код страны по классификатору ОКСМ (цифровой)";
            this.OKSM.DontCheckEmpty = false;
            this.OKSM.ExternalXMLField = "ОКСМ";
            this.OKSM.ExternalXMLWriteEmpty = false;
            this.OKSM.form = null;
            this.OKSM.IsDocHeader = false;
            this.OKSM.IsExternalXMLAttr = true;
            this.OKSM.Location = new System.Drawing.Point(304, 46);
            this.OKSM.Name = "OKSM";
            this.OKSM.ReferenceCategory = "Гражданство";
            this.OKSM.Required = true;
            this.OKSM.SelectCriteria = null;
            this.OKSM.Size = new System.Drawing.Size(225, 26);
            this.OKSM.TabIndex = 11;
            this.OKSM.TextTemplate = null;
            this.OKSM.ToolTipText = "Код страны по классификатору ОКСМ (цифровой)";
            this.OKSM.UseKeyAsValueText = true;
            this.OKSM.XmlTagName = "ReferencePicker_ОКСМ";
            // 
            // companyName
            // 
            this.companyName.CheckPattern = null;
            this.companyName.Description = "Наименование организации";
            this.companyName.DontCheckEmpty = false;
            this.companyName.ExternalXMLField = "НаимОрг";
            this.companyName.ExternalXMLWriteEmpty = false;
            this.companyName.form = null;
            this.companyName.IsDocHeader = false;
            this.companyName.IsExternalXMLAttr = true;
            this.companyName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.companyName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.companyName.LabelText = "Наименование организации";
            this.companyName.Location = new System.Drawing.Point(9, 112);
            this.companyName.MaxTextLength = 1000;
            this.companyName.Name = "companyName";
            this.companyName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.companyName.ReadOnly = false;
            this.companyName.Required = true;
            this.companyName.Size = new System.Drawing.Size(520, 25);
            this.companyName.TabIndex = 10;
            this.companyName.ToolTipText = "Наименование организации";
            this.companyName.TrimTextValue = false;
            this.companyName.XmlTagName = "companyName";
            // 
            // foreignTaxpayerCode
            // 
            this.foreignTaxpayerCode.CheckPattern = null;
            this.foreignTaxpayerCode.Description = "Код налогоплательщика в стране регистрации (инкорпорации) или его аналог. Элемен" +
                "т обязателен при <ПрОрг> = 2 и отсутствии элемента <КодНПРег>";
            this.foreignTaxpayerCode.DontCheckEmpty = false;
            this.foreignTaxpayerCode.Enabled = false;
            this.foreignTaxpayerCode.ExternalXMLField = "КодНПРег";
            this.foreignTaxpayerCode.ExternalXMLWriteEmpty = false;
            this.foreignTaxpayerCode.form = null;
            this.foreignTaxpayerCode.IsDocHeader = false;
            this.foreignTaxpayerCode.IsExternalXMLAttr = true;
            this.foreignTaxpayerCode.LabelColor = System.Drawing.SystemColors.WindowText;
            this.foreignTaxpayerCode.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.foreignTaxpayerCode.LabelText = "Код налогоплательщика в стране регистрации ";
            this.foreignTaxpayerCode.Location = new System.Drawing.Point(9, 173);
            this.foreignTaxpayerCode.MaxTextLength = 50;
            this.foreignTaxpayerCode.Name = "foreignTaxpayerCode";
            this.foreignTaxpayerCode.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.foreignTaxpayerCode.ReadOnly = false;
            this.foreignTaxpayerCode.Required = false;
            this.foreignTaxpayerCode.Size = new System.Drawing.Size(521, 21);
            this.foreignTaxpayerCode.TabIndex = 9;
            this.foreignTaxpayerCode.ToolTipText = "Код налогоплательщика в стране регистрации (инкорпорации) или его аналог. Элемен" +
                "т обязателен при <ПрОрг> = 2 и отсутствии элемента <КодНПРег>";
            this.foreignTaxpayerCode.TrimTextValue = false;
            this.foreignTaxpayerCode.XmlTagName = "foreignTaxpayerCode";
            this.foreignTaxpayerCode.TextChanged += new System.EventHandler(this.foreignTaxpayerCode_TextChanged);
            // 
            // foreignCompanyAddress
            // 
            this.foreignCompanyAddress.CheckPattern = null;
            this.foreignCompanyAddress.Description = "Адрес (для иностранных организаций)";
            this.foreignCompanyAddress.DontCheckEmpty = false;
            this.foreignCompanyAddress.Enabled = false;
            this.foreignCompanyAddress.ExternalXMLField = "АдрИнТекст";
            this.foreignCompanyAddress.ExternalXMLWriteEmpty = false;
            this.foreignCompanyAddress.form = null;
            this.foreignCompanyAddress.IsDocHeader = false;
            this.foreignCompanyAddress.IsExternalXMLAttr = true;
            this.foreignCompanyAddress.LabelColor = System.Drawing.SystemColors.WindowText;
            this.foreignCompanyAddress.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.foreignCompanyAddress.LabelText = "Адрес иностранной организации";
            this.foreignCompanyAddress.Location = new System.Drawing.Point(9, 143);
            this.foreignCompanyAddress.MaxTextLength = 255;
            this.foreignCompanyAddress.Name = "foreignCompanyAddress";
            this.foreignCompanyAddress.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.foreignCompanyAddress.ReadOnly = false;
            this.foreignCompanyAddress.Required = false;
            this.foreignCompanyAddress.Size = new System.Drawing.Size(521, 24);
            this.foreignCompanyAddress.TabIndex = 8;
            this.foreignCompanyAddress.ToolTipText = "Адрес (для иностранных организаций)";
            this.foreignCompanyAddress.TrimTextValue = false;
            this.foreignCompanyAddress.XmlTagName = "foreignCompanyAddress";
            // 
            // kpp
            // 
            this.kpp.CheckPattern = "^\\d{9}$";
            this.kpp.Description = "КПП";
            this.kpp.DontCheckEmpty = false;
            this.kpp.ExternalXMLField = "КПП";
            this.kpp.ExternalXMLWriteEmpty = false;
            this.kpp.form = null;
            this.kpp.IsDocHeader = false;
            this.kpp.IsExternalXMLAttr = true;
            this.kpp.LabelColor = System.Drawing.SystemColors.WindowText;
            this.kpp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.kpp.LabelText = "КПП";
            this.kpp.Location = new System.Drawing.Point(258, 80);
            this.kpp.MaxTextLength = 9;
            this.kpp.Name = "kpp";
            this.kpp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.kpp.ReadOnly = false;
            this.kpp.Required = false;
            this.kpp.Size = new System.Drawing.Size(272, 24);
            this.kpp.TabIndex = 7;
            this.kpp.ToolTipText = "КПП";
            this.kpp.TrimTextValue = false;
            this.kpp.XmlTagName = "kpp";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(260, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "ОКСМ";
            // 
            // contractParticipiantSerialNumber
            // 
            this.contractParticipiantSerialNumber.CheckPattern = "^\\d{4}$";
            this.contractParticipiantSerialNumber.Description = "Порядковый номер сделки по уведомлению";
            this.contractParticipiantSerialNumber.DontCheckEmpty = false;
            this.contractParticipiantSerialNumber.ExternalXMLField = "НомПорСд";
            this.contractParticipiantSerialNumber.ExternalXMLWriteEmpty = false;
            this.contractParticipiantSerialNumber.form = null;
            this.contractParticipiantSerialNumber.IsDocHeader = false;
            this.contractParticipiantSerialNumber.IsExternalXMLAttr = true;
            this.contractParticipiantSerialNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.contractParticipiantSerialNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.contractParticipiantSerialNumber.LabelText = "Порядковый номер участника сделки ";
            this.contractParticipiantSerialNumber.Location = new System.Drawing.Point(258, 23);
            this.contractParticipiantSerialNumber.MaxTextLength = 4;
            this.contractParticipiantSerialNumber.Name = "contractParticipiantSerialNumber";
            this.contractParticipiantSerialNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.contractParticipiantSerialNumber.ReadOnly = false;
            this.contractParticipiantSerialNumber.Required = true;
            this.contractParticipiantSerialNumber.Size = new System.Drawing.Size(271, 25);
            this.contractParticipiantSerialNumber.TabIndex = 4;
            this.contractParticipiantSerialNumber.ToolTipText = "Порядковый номер участника сделки ";
            this.contractParticipiantSerialNumber.TrimTextValue = false;
            this.contractParticipiantSerialNumber.XmlTagName = "contractParticipiantSerialNumber";
            // 
            // innUL
            // 
            this.innUL.CheckPattern = "^(\\d{10})$";
            this.innUL.Description = "ИНН организации";
            this.innUL.DontCheckEmpty = false;
            this.innUL.ExternalXMLField = "ИННЮЛ";
            this.innUL.ExternalXMLWriteEmpty = false;
            this.innUL.form = null;
            this.innUL.IsDocHeader = false;
            this.innUL.IsExternalXMLAttr = true;
            this.innUL.LabelColor = System.Drawing.SystemColors.WindowText;
            this.innUL.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.innUL.LabelText = "ИНН";
            this.innUL.Location = new System.Drawing.Point(9, 81);
            this.innUL.MaxTextLength = 10;
            this.innUL.Name = "innUL";
            this.innUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.innUL.ReadOnly = false;
            this.innUL.Required = false;
            this.innUL.Size = new System.Drawing.Size(248, 24);
            this.innUL.TabIndex = 3;
            this.innUL.ToolTipText = "ИНН организации";
            this.innUL.TrimTextValue = false;
            this.innUL.XmlTagName = "innUL";
            // 
            // foreignCompanyNumber
            // 
            this.foreignCompanyNumber.CheckPattern = null;
            this.foreignCompanyNumber.Description = "Регистрационный номер организации в стране ее инкорпорации. Элемент обязателен " +
                "при <ПрОрг> = 2 и отсутствии элемента <КодНПРег>";
            this.foreignCompanyNumber.DontCheckEmpty = false;
            this.foreignCompanyNumber.Enabled = false;
            this.foreignCompanyNumber.ExternalXMLField = "РегНомИн";
            this.foreignCompanyNumber.ExternalXMLWriteEmpty = false;
            this.foreignCompanyNumber.form = null;
            this.foreignCompanyNumber.IsDocHeader = false;
            this.foreignCompanyNumber.IsExternalXMLAttr = true;
            this.foreignCompanyNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.foreignCompanyNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.foreignCompanyNumber.LabelText = "Рег. номер (ИН) организации ";
            this.foreignCompanyNumber.Location = new System.Drawing.Point(6, 50);
            this.foreignCompanyNumber.MaxTextLength = 50;
            this.foreignCompanyNumber.Name = "foreignCompanyNumber";
            this.foreignCompanyNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.foreignCompanyNumber.ReadOnly = false;
            this.foreignCompanyNumber.Required = false;
            this.foreignCompanyNumber.Size = new System.Drawing.Size(251, 24);
            this.foreignCompanyNumber.TabIndex = 2;
            this.foreignCompanyNumber.ToolTipText = "Регистрационный номер организации в стране ее инкорпорации. Элемент обязателен " +
                "при <ПрОрг> = 2 и отсутствии элемента <КодНПРег>";
            this.foreignCompanyNumber.TrimTextValue = false;
            this.foreignCompanyNumber.XmlTagName = "foreignCompanyNumber";
            this.foreignCompanyNumber.TextChanged += new System.EventHandler(this.foreignCompanyNumber_TextChanged);
            // 
            // organizationParameter
            // 
            this.organizationParameter.BackColor = System.Drawing.Color.White;
            this.organizationParameter.CheckPattern = null;
            this.organizationParameter.Description = "Признак организации";
            this.organizationParameter.DontCheckEmpty = false;
            this.organizationParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.organizationParameter.DropDownWidth = 200;
            this.organizationParameter.ExternalXMLField = "ПрОрг";
            this.organizationParameter.ExternalXMLWriteEmpty = false;
            this.organizationParameter.form = null;
            this.organizationParameter.FormattingEnabled = true;
            this.organizationParameter.IsDocHeader = false;
            this.organizationParameter.IsExternalXMLAttr = true;
            this.organizationParameter.Items.AddRange(new object[] {
            "Pоссийская организация|1",
            "Иностранная организация|2"});
            this.organizationParameter.ItemTextFormat = null;
            this.organizationParameter.Location = new System.Drawing.Point(131, 23);
            this.organizationParameter.Name = "organizationParameter";
            this.organizationParameter.Reference = null;
            this.organizationParameter.Required = true;
            this.organizationParameter.ShowItemsToolTip = false;
            this.organizationParameter.Size = new System.Drawing.Size(121, 21);
            this.organizationParameter.TabIndex = 1;
            this.organizationParameter.ToolTipText = "Признак организации";
            this.organizationParameter.XmlTagName = "organizationParameter";
            this.organizationParameter.SelectedIndexChanged += new System.EventHandler(this.organizationParameter_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Признак организации";
            // 
            // uc_1110025_501_ULInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.ExternalXMLField = "";
            this.Name = "uc_1110025_501_ULInfo";
            this.Size = new System.Drawing.Size(545, 198);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }



    }
}
