/*
 * Declares a document form, DocType uc10_sub, whose inputs are bound to XML tags: a taxpayer
 * number in a group box, an invoice number and date, a currency chosen from the Currency
 * reference, and a total cost.
 */
using Courier.NET.VisualComponents;
using CourierPluginStandard;

namespace CourierPluginCustomForms.uc.uc1160200
{
    public class uc10_sub : CourierDocumentBaseForm
    {
        private CourierGroupBox courierGroupBox1;
        private CourierLabeledEdit innUl;
        private CourierLabeledEdit sfNumber;
        private CourierDatePicker sfDate;
        private CourierLabel courierLabel1;
        private ReferencePicker OKV;
        private CourierLabel currencyLabel;
        private CourierLabeledEdit summPoSFTotal;
        private System.ComponentModel.IContainer components = null;

        public uc10_sub()
        {
            DocType = "uc10_sub";
            // While plugins are still loading, only DocType is set, so no controls are built and
            // toolBar is left untouched.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
            toolBar.Visible = false;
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
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.innUl = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.sfNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.sfDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.OKV = new Courier.NET.VisualComponents.ReferencePicker();
            this.currencyLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.summPoSFTotal = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel1.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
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
            this.panel1.Location = new System.Drawing.Point(0, 219);
            this.panel1.Size = new System.Drawing.Size(390, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.innUl);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox1.ExternalXMLField = "СвПрод";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 62);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(390, 46);
            this.courierGroupBox1.TabIndex = 5;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о продавце";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // innUl
            // 
            this.innUl.CheckPattern = "{$inn}";
            this.innUl.Description = null;
            this.innUl.DontCheckEmpty = false;
            this.innUl.ExternalXMLField = "СведЮЛ";
            this.innUl.ExternalXMLWriteEmpty = false;
            this.innUl.form = null;
            this.innUl.IsDocHeader = false;
            this.innUl.IsExternalXMLAttr = false;
            this.innUl.LabelColor = System.Drawing.SystemColors.WindowText;
            this.innUl.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.innUl.LabelText = "ИНН";
            this.innUl.Location = new System.Drawing.Point(6, 18);
            this.innUl.MaxTextLength = 12;
            this.innUl.Name = "innUl";
            this.innUl.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.innUl.ReadOnly = false;
            this.innUl.Required = false;
            this.innUl.Size = new System.Drawing.Size(172, 21);
            this.innUl.TabIndex = 0;
            this.innUl.ToolTipText = null;
            this.innUl.TrimTextValue = false;
            this.innUl.XmlTagName = "СведЮЛ";
            // 
            // sfNumber
            // 
            this.sfNumber.CheckPattern = null;
            this.sfNumber.Description = null;
            this.sfNumber.DontCheckEmpty = false;
            this.sfNumber.ExternalXMLField = "НомСчФОтПрод";
            this.sfNumber.ExternalXMLWriteEmpty = false;
            this.sfNumber.form = null;
            this.sfNumber.IsDocHeader = false;
            this.sfNumber.IsExternalXMLAttr = false;
            this.sfNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.sfNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sfNumber.LabelText = "Номер СФ";
            this.sfNumber.Location = new System.Drawing.Point(6, 115);
            this.sfNumber.MaxTextLength = 32767;
            this.sfNumber.Name = "sfNumber";
            this.sfNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.sfNumber.ReadOnly = false;
            this.sfNumber.Required = false;
            this.sfNumber.Size = new System.Drawing.Size(172, 25);
            this.sfNumber.TabIndex = 6;
            this.sfNumber.ToolTipText = null;
            this.sfNumber.TrimTextValue = false;
            this.sfNumber.XmlTagName = "НомСчФОтПрод";
            // 
            // sfDate
            // 
            this.sfDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.sfDate.CheckPattern = null;
            this.sfDate.Description = null;
            this.sfDate.DontCheckEmpty = false;
            this.sfDate.ExternalXMLDateFormat = null;
            this.sfDate.ExternalXMLField = "ДатаСчФОтПрод";
            this.sfDate.ExternalXMLWriteEmpty = false;
            this.sfDate.form = null;
            this.sfDate.IsDocHeader = false;
            this.sfDate.IsExternalXMLAttr = false;
            this.sfDate.Location = new System.Drawing.Point(239, 116);
            this.sfDate.Name = "sfDate";
            this.sfDate.Required = false;
            this.sfDate.ShowCheckBox = true;
            this.sfDate.Size = new System.Drawing.Size(140, 20);
            this.sfDate.TabIndex = 7;
            this.sfDate.TitleLabel = null;
            this.sfDate.ToolTipText = null;
            this.sfDate.XmlTagName = "ДатаСчФОтПрод";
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
            this.courierLabel1.Location = new System.Drawing.Point(202, 119);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(33, 13);
            this.courierLabel1.TabIndex = 8;
            this.courierLabel1.Text = "Дата";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // OKV
            // 
            this.OKV.AllowCustomValue = false;
            this.OKV.CheckPattern = null;
            this.OKV.Description = null;
            this.OKV.DontCheckEmpty = false;
            this.OKV.ExternalXMLField = "ОКВ";
            this.OKV.ExternalXMLWriteEmpty = false;
            this.OKV.form = null;
            this.OKV.IsDocHeader = false;
            this.OKV.IsExternalXMLAttr = false;
            this.OKV.Location = new System.Drawing.Point(65, 142);
            this.OKV.Name = "OKV";
            this.OKV.ReferenceCategory = "Currency";
            this.OKV.Required = false;
            this.OKV.SelectCriteria = null;
            this.OKV.Size = new System.Drawing.Size(319, 26);
            this.OKV.TabIndex = 9;
            this.OKV.TextTemplate = null;
            this.OKV.ToolTipText = null;
            this.OKV.XmlTagName = "ОКВ";
            // 
            // currencyLabel
            // 
            this.currencyLabel.AutoSize = true;
            this.currencyLabel.CheckPattern = null;
            this.currencyLabel.DefaultProperty = null;
            this.currencyLabel.Description = null;
            this.currencyLabel.DontCheckEmpty = false;
            this.currencyLabel.ExternalXMLField = null;
            this.currencyLabel.ExternalXMLWriteEmpty = false;
            this.currencyLabel.form = null;
            this.currencyLabel.IsDocHeader = false;
            this.currencyLabel.IsExternalXMLAttr = false;
            this.currencyLabel.Location = new System.Drawing.Point(7, 148);
            this.currencyLabel.Name = "currencyLabel";
            this.currencyLabel.Required = false;
            this.currencyLabel.Size = new System.Drawing.Size(45, 13);
            this.currencyLabel.TabIndex = 10;
            this.currencyLabel.Text = "Валюта";
            this.currencyLabel.ToolTipText = null;
            this.currencyLabel.TrimTextValue = false;
            this.currencyLabel.XmlTagName = "currencyLabel_";
            // 
            // summPoSFTotal
            // 
            this.summPoSFTotal.CheckPattern = "{$currency}";
            this.summPoSFTotal.Description = null;
            this.summPoSFTotal.DontCheckEmpty = false;
            this.summPoSFTotal.ExternalXMLField = "СтоимТовСчФВс";
            this.summPoSFTotal.ExternalXMLWriteEmpty = false;
            this.summPoSFTotal.form = null;
            this.summPoSFTotal.IsDocHeader = false;
            this.summPoSFTotal.IsExternalXMLAttr = false;
            this.summPoSFTotal.LabelColor = System.Drawing.SystemColors.WindowText;
            this.summPoSFTotal.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.summPoSFTotal.LabelText = "Стоимость товаров по СФ всего";
            this.summPoSFTotal.Location = new System.Drawing.Point(6, 174);
            this.summPoSFTotal.MaxTextLength = 20;
            this.summPoSFTotal.Name = "summPoSFTotal";
            this.summPoSFTotal.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.summPoSFTotal.ReadOnly = false;
            this.summPoSFTotal.Required = false;
            this.summPoSFTotal.Size = new System.Drawing.Size(378, 24);
            this.summPoSFTotal.TabIndex = 11;
            this.summPoSFTotal.ToolTipText = null;
            this.summPoSFTotal.TrimTextValue = false;
            this.summPoSFTotal.XmlTagName = "СтоимТовСчФВс";
            // 
            // uc10_sub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 266);
            this.Controls.Add(this.summPoSFTotal);
            this.Controls.Add(this.currencyLabel);
            this.Controls.Add(this.OKV);
            this.Controls.Add(this.courierLabel1);
            this.Controls.Add(this.sfDate);
            this.Controls.Add(this.sfNumber);
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc10_sub";
            this.Text = "uc10_sub";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.courierGroupBox1, 0);
            this.Controls.SetChildIndex(this.sfNumber, 0);
            this.Controls.SetChildIndex(this.sfDate, 0);
            this.Controls.SetChildIndex(this.courierLabel1, 0);
            this.Controls.SetChildIndex(this.OKV, 0);
            this.Controls.SetChildIndex(this.currencyLabel, 0);
            this.Controls.SetChildIndex(this.summPoSFTotal, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.courierGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
