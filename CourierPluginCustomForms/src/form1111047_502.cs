/*
 * Builds the data-entry form for a message about an organization's reorganization or liquidation.
 * The constructor sets the document identifiers and then lays out controls whose ExternalXMLField
 * values name the output fields. Choosing a decision in ПрРеш turns the reorganization-form list
 * on or off. Validation checks the abonent's OGRN before the base checks, and createGenerator
 * passes the entered e-mail to the generator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.generators;
using Courier.NET.DB;
using MelveLin.engine;

namespace CourierPluginCustomForms
{
    public class form1111047_502 : CourierExtDocForm
    {
        private CourierGroupBox courierGroupBox1;
        private CourierDatePicker courierDatePicker1;
        private CourierValueComboBox ПрФРеорг;
        private CourierValueComboBox ПрРеш;
        private Label label6;
        private Label label5;
        private Label label4;
        private CourierTextBox courierTextBox1;
        private Label label8;
        private CourierTextBox tbEmail;
        /// <summary>
        /// Необходимая деклорация
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public form1111047_502()
        {
            FileNamePrefix = "UT_SBROR_";
            DocType = "UT229";
            DocCode = "1111047";
            DocVersion = "5.02";
            // While plugins are still loading, the constructor stops here, so only the identifiers
            // above are set and no controls are created.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        public override Courier.NET.engine.IFormatXMLGenerator createGenerator()
        {
            // The generator receives this form, the plugin's document cast with "as" (null if it
            // is not a CourierDocument), and the trimmed e-mail text.
            return new Generator_SBUOR(this, this.docPlugin.getDocument() as Courier.NET.DB.CourierDocument) { Email = tbEmail.Text.Trim() }; ;
        }

        private void form1111047_502_Load(object sender, EventArgs e)
        {

        }

        private void courierValueComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is "О реорганизации|1": the reorganization form then becomes required and
            // editable. Any other choice only disables it and leaves Required as it was.
            if (ПрРеш.SelectedIndex == 0)
            {
                ПрФРеорг.Required = true;
                ПрФРеорг.Enabled = true;
            }
            else {
                ПрФРеорг.Enabled = false;
            }
        }

        protected override bool customCheck()
        {
            // A failed OGRN check of the selected abonent returns false at once, skipping the base
            // checks.
            if (!Utils.checkOgrn(getNPAbonent())) return false;
            return base.customCheck();
        }

        /// <summary>
        /// Используемые ресурсы.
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

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Метод поддержки конструктора. Не удаляйте, изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            courierGroupBox1 = new CourierGroupBox();
            courierTextBox1 = new CourierTextBox();
            label6 = new Label();
            label5 = new Label();
            label4 = new Label();
            ПрФРеорг = new CourierValueComboBox();
            ПрРеш = new CourierValueComboBox();
            courierDatePicker1 = new CourierDatePicker();
            label8 = new Label();
            tbEmail = new CourierTextBox();
            groupBox1.SuspendLayout();
            documentPanel.SuspendLayout();
            courierGroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(tbEmail);
            groupBox1.Location = new Point(0, 62);
            groupBox1.Size = new Size(669, 76);
            groupBox1.Controls.SetChildIndex(npComboBox, 0);
            groupBox1.Controls.SetChildIndex(signerComboBox, 0);
            groupBox1.Controls.SetChildIndex(label1, 0);
            groupBox1.Controls.SetChildIndex(label2, 0);
            groupBox1.Controls.SetChildIndex(kppTextBox, 0);
            groupBox1.Controls.SetChildIndex(label3, 0);
            groupBox1.Controls.SetChildIndex(label22, 0);
            groupBox1.Controls.SetChildIndex(taxAgency, 0);
            groupBox1.Controls.SetChildIndex(EditNPButton, 0);
            groupBox1.Controls.SetChildIndex(tbEmail, 0);
            groupBox1.Controls.SetChildIndex(label8, 0);
            // 
            // documentPanel
            // 
            documentPanel.Controls.Add(courierGroupBox1);
            documentPanel.Location = new Point(0, 138);
            documentPanel.Size = new Size(669, 121);
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.SystemColors.Control;
            panel1.Location = new System.Drawing.Point(0, 259);
            panel1.Size = new Size(669, 47);
            // 
            // courierGroupBox1
            // 
            courierGroupBox1.Controls.Add(courierTextBox1);
            courierGroupBox1.Controls.Add(label6);
            courierGroupBox1.Controls.Add(label5);
            courierGroupBox1.Controls.Add(label4);
            courierGroupBox1.Controls.Add(ПрФРеорг);
            courierGroupBox1.Controls.Add(ПрРеш);
            courierGroupBox1.Controls.Add(courierDatePicker1);
            courierGroupBox1.Description = null;
            courierGroupBox1.ExternalXMLField = "СБРОР";
            courierGroupBox1.Location = new Point(6, 19);
            courierGroupBox1.Name = "courierGroupBox1";
            courierGroupBox1.Size = new Size(657, 98);
            courierGroupBox1.TabIndex = 0;
            courierGroupBox1.TabStop = false;
            courierGroupBox1.Text = "Сообщение о реорганизации или ликвидации организации";
            courierGroupBox1.ToolTipText = null;
            // 
            // courierTextBox1
            // 
            courierTextBox1.BackColor = Color.White;
            courierTextBox1.CheckPattern = null;
            courierTextBox1.DefaultProperty = null;
            courierTextBox1.Description = "НаимФорм";
            courierTextBox1.DontCheckEmpty = false;
            courierTextBox1.ExternalXMLField = "НаимФорм";
            courierTextBox1.ExternalXMLWriteEmpty = false;
            courierTextBox1.IsDocHeader = false;
            courierTextBox1.IsExternalXMLAttr = true;
            courierTextBox1.Location = new Point(541, 18);
            courierTextBox1.Name = "courierTextBox1";
            courierTextBox1.Required = true;
            courierTextBox1.Size = new Size(100, 20);
            courierTextBox1.TabIndex = 8;
            courierTextBox1.Text = "Сообщение о реорганизации или ликвидации организации";
            courierTextBox1.ToolTipText = null;
            courierTextBox1.TrimTextValue = false;
            courierTextBox1.Visible = false;
            courierTextBox1.XmlTagName = "courierTextBox1_НаимФорм";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(13, 63);
            label6.Name = "label6";
            label6.Size = new Size(124, 13);
            label6.TabIndex = 7;
            label6.Text = "Форма реорганизации";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(252, 22);
            label5.Name = "label5";
            label5.Size = new Size(80, 13);
            label5.TabIndex = 6;
            label5.Text = "Дата решения";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(13, 25);
            label4.Name = "label4";
            label4.Size = new Size(52, 13);
            label4.TabIndex = 5;
            label4.Text = "Решение\r\n";
            // 
            // ПрФРеорг
            // 
            ПрФРеорг.BackColor = Color.AntiqueWhite;
            ПрФРеорг.CheckPattern = null;
            ПрФРеорг.Description = null;
            ПрФРеорг.DontCheckEmpty = false;
            ПрФРеорг.ExternalXMLField = "ПрФРеорг";
            ПрФРеорг.ExternalXMLWriteEmpty = false;
            ПрФРеорг.FormattingEnabled = true;
            ПрФРеорг.IsDocHeader = false;
            ПрФРеорг.IsExternalXMLAttr = true;
            ПрФРеорг.Items.AddRange(new object[] {
            "Преобразование|1",
            "Слияние|2",
            "Разделение|3",
            "Выделение|4",
            "Присоединение|5",
            "Разделение с одновременным присоединением|6",
            "Выделение с одновременным присоединением|7"});
            ПрФРеорг.ItemTextFormat = null;
            ПрФРеорг.Location = new Point(143, 59);
            ПрФРеорг.Name = "ПрФРеорг";
            ПрФРеорг.Reference = null;
            ПрФРеорг.Required = false;
            ПрФРеорг.Size = new Size(382, 21);
            ПрФРеорг.TabIndex = 4;
            ПрФРеорг.ToolTipText = null;
            ПрФРеорг.XmlTagName = "courierValueComboBox2_ПрФРеорг";
            // 
            // ПрРеш
            // 
            ПрРеш.BackColor = Color.White;
            ПрРеш.CheckPattern = null;
            ПрРеш.Description = null;
            ПрРеш.DontCheckEmpty = false;
            ПрРеш.ExternalXMLField = "ПрРеш";
            ПрРеш.ExternalXMLWriteEmpty = false;
            ПрРеш.FormattingEnabled = true;
            ПрРеш.IsDocHeader = false;
            ПрРеш.IsExternalXMLAttr = true;
            ПрРеш.Items.AddRange(new object[] {
            "О реорганизации|1",
            "О ликвидации|2"});
            ПрРеш.ItemTextFormat = null;
            ПрРеш.Location = new Point(71, 19);
            ПрРеш.Name = "ПрРеш";
            ПрРеш.Reference = null;
            ПрРеш.Required = true;
            ПрРеш.Size = new Size(152, 21);
            ПрРеш.TabIndex = 3;
            ПрРеш.ToolTipText = null;
            ПрРеш.XmlTagName = "courierValueComboBox1_ПрРеш";
            ПрРеш.SelectedIndexChanged += new EventHandler(courierValueComboBox1_SelectedIndexChanged);
            // 
            // courierDatePicker1
            // 
            courierDatePicker1.BackColor = Color.White;
            courierDatePicker1.CheckPattern = null;
            courierDatePicker1.Description = null;
            courierDatePicker1.DontCheckEmpty = false;
            courierDatePicker1.ExternalXMLField = "ДатаРеш";
            courierDatePicker1.ExternalXMLWriteEmpty = false;
            courierDatePicker1.IsDocHeader = false;
            courierDatePicker1.IsExternalXMLAttr = true;
            courierDatePicker1.Location = new Point(338, 18);
            courierDatePicker1.Name = "courierDatePicker1";
            courierDatePicker1.Required = true;
            courierDatePicker1.Size = new Size(158, 20);
            courierDatePicker1.TabIndex = 2;
            courierDatePicker1.ToolTipText = null;
            courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаРеш";
            // 
            // label8
            //
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label8.Location = new System.Drawing.Point(531, 21);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(45, 13);
            label8.TabIndex = 18;
            label8.Text = "E-mail:";
            // 
            // tbEmail
            // 
            tbEmail.BackColor = System.Drawing.Color.AntiqueWhite;
            tbEmail.CheckPattern = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            tbEmail.DefaultProperty = null;
            tbEmail.Description = "E-mail";
            tbEmail.DontCheckEmpty = false;
            tbEmail.ExternalXMLField = null;
            tbEmail.ExternalXMLWriteEmpty = false;
            tbEmail.IsDocHeader = false;
            tbEmail.IsExternalXMLAttr = false;
            tbEmail.Location = new System.Drawing.Point(534, 41);
            tbEmail.Name = "tbEmail";
            tbEmail.Required = false;
            tbEmail.Size = new System.Drawing.Size(113, 20);
            tbEmail.TabIndex = 19;
            tbEmail.ToolTipText = "E-mail";
            tbEmail.TrimTextValue = false;
            tbEmail.XmlTagName = "tbEmail_";
            // 
            // form1111047_502
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(669, 306);
            Name = "form1111047_502";
            Text = "Сообщение о реорганизации или ликвидации организации (КНД 1111047)";
            Load += new EventHandler(form1111047_502_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            documentPanel.ResumeLayout(false);
            courierGroupBox1.ResumeLayout(false);
            courierGroupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
