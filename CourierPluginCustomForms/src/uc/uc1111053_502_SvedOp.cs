/*
 * A WinForms user control that collects a separate subdivision's name, KPP, date, change sign and
 * address inside one group box, each field bound to an external XML field or attribute. The
 * reference-filler button copies a chosen reference record into these controls by name. The
 * checkbox turns the address block off, and the change-sign combo decides which text fields are
 * required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms;

namespace CourierPluginCustomForms.uc
{
    public class uc1111053_502_SvedOp : CourierUserControl
    {
        private CourierLabeledEdit tbKpp;
        private CourierLabeledEdit tbNaimOp;
        private CourierDatePicker courierDatePicker1;
        private ReferenceFillerBtn referenceFillerBtn_SvedOP;
        private Label label1;
        private Label label2;
        private CourierCheckBox checkBox1;

        public Label label3;
        protected internal CourierGroupBox courierGroupBox1;
        public CourierValueComboBox cbPrSoobsh;


        public uc1111053_502_SvedOp()
        {
            InitializeComponent();
            // Each pair maps a control name on the left to a reference column path on the right,
            // so picking a record fills the name, KPP and address parts.
            this.referenceFillerBtn_SvedOP.RefColumns = "tbNaimOp=Наименование ОП;tbKpp=КПП;" +
                    "index=Адрес/Index;region=Адрес/RegionCode;district=Адрес/District;districtSuffix=Адрес/DistrictType;cityPicker=Адрес/City;" +
                    "city2=Адрес/Locality;city2Suffix=Адрес/LocalityType;street=Адрес/Street;streetSuffix=Адрес/StreetType;flat=Адрес/Apartment;" +
                    "house=Адрес/House;corps=Адрес/Corp";
            // Runs after the handlers are attached, so the combo starts on its first item instead
            // of empty.
            this.cbPrSoobsh.SelectedIndex = 0;
        }
        
        #region Windows Form Designer generated code

        private Address address1;
        private System.ComponentModel.IContainer components = null;
        private void label1_Click(object sender, EventArgs e)
        { }
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // While checked, the address block is disabled.
            this.address1.Enabled = !this.checkBox1.Checked;
        }

        private void cbPrSoobsh_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both fields are reset first, so switching back to index 0 (value 1) clears the
            // requirement. Indexes 1 and 2 (values 2 and 3) require both fields.
            this.tbNaimOp.Required = false;
            this.tbKpp.Required = false;
            if (this.cbPrSoobsh.SelectedIndex == 1 || this.cbPrSoobsh.SelectedIndex == 2)
            {
                this.tbNaimOp.Required = true;
                this.tbKpp.Required = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.address1 = new Address(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.checkBox1 = new Courier.NET.VisualComponents.CourierCheckBox();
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
            this.courierGroupBox1.Controls.Add(this.checkBox1);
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
            this.courierGroupBox1.Size = new System.Drawing.Size(878, 169);
            this.courierGroupBox1.TabIndex = 2;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения об обособленном подразделении (ОП)";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // address1
            // 
            this.address1.Description = null;
            this.address1.ExternalXMLField = "АдрОП";
            this.address1.Location = new System.Drawing.Point(47, 69);
            this.address1.Name = "address1";
            this.address1.Size = new System.Drawing.Size(755, 92);
            this.address1.TabIndex = 42;
            this.address1.Title = "Адрес";
            this.address1.ToolTipText = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(6, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 41;
            this.label3.Text = "Заполнить из:";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.CheckPattern = null;
            this.checkBox1.Description = null;
            this.checkBox1.DontCheckEmpty = false;
            this.checkBox1.ExternalXMLField = null;
            this.checkBox1.ExternalXMLWriteEmpty = false;
            this.checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBox1.form = null;
            this.checkBox1.IsDocHeader = false;
            this.checkBox1.IsExternalXMLAttr = false;
            this.checkBox1.Location = new System.Drawing.Point(582, 54);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Required = false;
            this.checkBox1.Size = new System.Drawing.Size(129, 17);
            this.checkBox1.TabIndex = 37;
            this.checkBox1.Text = "не выгружать адрес";
            this.checkBox1.ToolTipText = null;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.XmlTagName = "checkBox1_ne_vygr_adres";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // cbPrSoobsh
            // 
            this.cbPrSoobsh.BackColor = System.Drawing.Color.AntiqueWhite;
            this.cbPrSoobsh.CheckPattern = null;
            this.cbPrSoobsh.Description = "Признак сообщения";
            this.cbPrSoobsh.DontCheckEmpty = false;
            this.cbPrSoobsh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrSoobsh.ExternalXMLField = "ПрИзмен";
            this.cbPrSoobsh.ExternalXMLWriteEmpty = false;
            this.cbPrSoobsh.form = null;
            this.cbPrSoobsh.FormattingEnabled = true;
            this.cbPrSoobsh.IsDocHeader = false;
            this.cbPrSoobsh.IsExternalXMLAttr = true;
            this.cbPrSoobsh.Items.AddRange(new object[] {
            "об изменении местонахождения|1",
            "об изменении наименования|2",
            "об изменении местонахождения и наименования|3"});
            this.cbPrSoobsh.ItemTextFormat = null;
            this.cbPrSoobsh.Location = new System.Drawing.Point(526, 31);
            this.cbPrSoobsh.Name = "cbPrSoobsh";
            this.cbPrSoobsh.Reference = null;
            this.cbPrSoobsh.Required = false;
            this.cbPrSoobsh.ShowItemsToolTip = false;
            this.cbPrSoobsh.Size = new System.Drawing.Size(312, 21);
            this.cbPrSoobsh.TabIndex = 35;
            this.cbPrSoobsh.ToolTipText = "Признак сообщения о прекращении деятельности, закрытии. Обязателен при ПрСообщ=2";
            this.cbPrSoobsh.XmlTagName = "comboBox_PrSoobsh";
            this.cbPrSoobsh.SelectedIndexChanged += new System.EventHandler(this.cbPrSoobsh_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(532, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(164, 13);
            this.label2.TabIndex = 34;
            this.label2.Text = "Признак вносимых изменений";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(330, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(196, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Дата создания/внесения изменений";
            // 
            // referenceFillerBtn_SvedOP
            // 
            this.referenceFillerBtn_SvedOP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.referenceFillerBtn_SvedOP.Location = new System.Drawing.Point(6, 32);
            this.referenceFillerBtn_SvedOP.Name = "referenceFillerBtn_SvedOP";
            this.referenceFillerBtn_SvedOP.RefCategory = "SvedOp";
            this.referenceFillerBtn_SvedOP.RefColumns = null;
            this.referenceFillerBtn_SvedOP.Size = new System.Drawing.Size(102, 23);
            this.referenceFillerBtn_SvedOP.TabIndex = 12;
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = "Дата Создания или внесения изменений";
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаОП";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(354, 32);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(137, 20);
            this.courierDatePicker1.TabIndex = 11;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = "Дата создания или внесения изменений";
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_1";
            // 
            // tbNaimOp
            // 
            this.tbNaimOp.CheckPattern = null;
            this.tbNaimOp.Description = "Наименование";
            this.tbNaimOp.DontCheckEmpty = false;
            this.tbNaimOp.ExternalXMLField = "НаимОП";
            this.tbNaimOp.ExternalXMLWriteEmpty = false;
            this.tbNaimOp.form = null;
            this.tbNaimOp.IsDocHeader = false;
            this.tbNaimOp.IsExternalXMLAttr = true;
            this.tbNaimOp.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tbNaimOp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbNaimOp.LabelText = "Наименование";
            this.tbNaimOp.Location = new System.Drawing.Point(117, 18);
            this.tbNaimOp.MaxTextLength = 1000;
            this.tbNaimOp.Name = "tbNaimOp";
            this.tbNaimOp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.tbNaimOp.ReadOnly = false;
            this.tbNaimOp.Required = false;
            this.tbNaimOp.Size = new System.Drawing.Size(131, 46);
            this.tbNaimOp.TabIndex = 6;
            this.tbNaimOp.Tag = "";
            this.tbNaimOp.ToolTipText = "Наименование обособленного подразделения. Обязателен при ПрИзмен=2 или 3";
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
            this.tbKpp.form = null;
            this.tbKpp.IsDocHeader = false;
            this.tbKpp.IsExternalXMLAttr = true;
            this.tbKpp.LabelColor = System.Drawing.SystemColors.WindowText;
            this.tbKpp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbKpp.LabelText = "КПП";
            this.tbKpp.Location = new System.Drawing.Point(254, 18);
            this.tbKpp.MaxTextLength = 9;
            this.tbKpp.Name = "tbKpp";
            this.tbKpp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.tbKpp.ReadOnly = false;
            this.tbKpp.Required = false;
            this.tbKpp.Size = new System.Drawing.Size(81, 46);
            this.tbKpp.TabIndex = 5;
            this.tbKpp.ToolTipText = "КПП Обособленного Подразделения. Обязателен при ПрСообщ=2";
            this.tbKpp.TrimTextValue = false;
            this.tbKpp.XmlTagName = "labelEdit_2";
            // 
            // uc1111053_502_SvedOp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc1111053_502_SvedOp";
            this.Size = new System.Drawing.Size(878, 169);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
