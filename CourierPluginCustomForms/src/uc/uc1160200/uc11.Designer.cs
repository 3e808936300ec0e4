namespace CourierPluginCustomForms.uc.uc1160200
{
    partial class uc11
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uc11));
            this.INNProdEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ComissINNEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.byingSummVal = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.andSummVich = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.currencyRP = new Courier.NET.VisualComponents.ReferencePicker();
            this.CurrencyLabel = new System.Windows.Forms.Label();
            this.VidSdBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.KPPProdEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ComissKPPEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.CorrectionPanel.SuspendLayout();
            this.CorrStrPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CorrectionPanel
            // 
            this.CorrectionPanel.Controls.Add(this.ComissKPPEdit);
            this.CorrectionPanel.Controls.Add(this.KPPProdEdit);
            this.CorrectionPanel.Controls.Add(this.ComissINNEdit);
            this.CorrectionPanel.Controls.Add(this.INNProdEdit);
            this.CorrectionPanel.Controls.Add(this.label6);
            this.CorrectionPanel.Controls.Add(this.VidSdBox);
            this.CorrectionPanel.Controls.Add(this.CurrencyLabel);
            this.CorrectionPanel.Controls.Add(this.byingSummVal);
            this.CorrectionPanel.Controls.Add(this.andSummVich);
            this.CorrectionPanel.Controls.Add(this.currencyRP);
            this.CorrectionPanel.ExternalXMLField = "ЖУчПСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1082, 199);
            this.CorrectionPanel.Controls.SetChildIndex(this.CorrStrPanel, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.currencyRP, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.andSummVich, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.byingSummVal, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.CurrencyLabel, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.VidSdBox, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.label6, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.INNProdEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.ComissINNEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.KPPProdEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.ComissKPPEdit, 0);
            // 
            // CorrStrPanel
            // 
            this.CorrStrPanel.Size = new System.Drawing.Size(1076, 47);
            // 
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1082, 459);
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Size = new System.Drawing.Size(1082, 220);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Panel1MinSize = 140;
            this.splitContainer1.Size = new System.Drawing.Size(1082, 423);
            this.splitContainer1.SplitterDistance = 199;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 521);
            this.panel1.Size = new System.Drawing.Size(1082, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // INNProdEdit
            // 
            this.INNProdEdit.CheckPattern = "{$inn}";
            this.INNProdEdit.Description = null;
            this.INNProdEdit.DontCheckEmpty = false;
            this.INNProdEdit.ExternalXMLField = "СвПрод";
            this.INNProdEdit.ExternalXMLWriteEmpty = false;
            this.INNProdEdit.form = null;
            this.INNProdEdit.IsDocHeader = false;
            this.INNProdEdit.IsExternalXMLAttr = true;
            this.INNProdEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.INNProdEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.INNProdEdit.LabelText = "ИНН Продавца";
            this.INNProdEdit.Location = new System.Drawing.Point(19, 70);
            this.INNProdEdit.MaxTextLength = 12;
            this.INNProdEdit.Name = "INNProdEdit";
            this.INNProdEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.INNProdEdit.ReadOnly = false;
            this.INNProdEdit.Required = false;
            this.INNProdEdit.Size = new System.Drawing.Size(120, 42);
            this.INNProdEdit.TabIndex = 0;
            this.INNProdEdit.ToolTipText = null;
            this.INNProdEdit.TrimTextValue = false;
            this.INNProdEdit.XmlTagName = "ИННПрод";
            this.INNProdEdit.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(this.INNProdEdit_GenerateExternalXml);
            // 
            // ComissINNEdit
            // 
            this.ComissINNEdit.CheckPattern = "{$inn}";
            this.ComissINNEdit.Description = null;
            this.ComissINNEdit.DontCheckEmpty = false;
            this.ComissINNEdit.ExternalXMLField = "СвКомис";
            this.ComissINNEdit.ExternalXMLWriteEmpty = false;
            this.ComissINNEdit.form = null;
            this.ComissINNEdit.IsDocHeader = false;
            this.ComissINNEdit.IsExternalXMLAttr = true;
            this.ComissINNEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ComissINNEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ComissINNEdit.LabelText = "ИНН Комиссионера";
            this.ComissINNEdit.Location = new System.Drawing.Point(346, 70);
            this.ComissINNEdit.MaxTextLength = 12;
            this.ComissINNEdit.Name = "ComissINNEdit";
            this.ComissINNEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.ComissINNEdit.ReadOnly = false;
            this.ComissINNEdit.Required = false;
            this.ComissINNEdit.Size = new System.Drawing.Size(120, 38);
            this.ComissINNEdit.TabIndex = 0;
            this.ComissINNEdit.ToolTipText = null;
            this.ComissINNEdit.TrimTextValue = false;
            this.ComissINNEdit.XmlTagName = "ИННЮЛКомисс";
            this.ComissINNEdit.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(this.ComissINNEdit_GenerateExternalXml);
            // 
            // byingSummVal
            // 
            this.byingSummVal.CheckPattern = "{$currency}";
            this.byingSummVal.Description = null;
            this.byingSummVal.DontCheckEmpty = false;
            this.byingSummVal.ExternalXMLField = "СтоимТовСчФВс";
            this.byingSummVal.ExternalXMLWriteEmpty = false;
            this.byingSummVal.form = null;
            this.byingSummVal.IsDocHeader = false;
            this.byingSummVal.IsExternalXMLAttr = true;
            this.byingSummVal.LabelColor = System.Drawing.SystemColors.WindowText;
            this.byingSummVal.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.byingSummVal.LabelText = "Стоимость товаров по СФ всего";
            this.byingSummVal.Location = new System.Drawing.Point(18, 111);
            this.byingSummVal.MaxTextLength = 20;
            this.byingSummVal.Name = "byingSummVal";
            this.byingSummVal.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.byingSummVal.ReadOnly = false;
            this.byingSummVal.Required = false;
            this.byingSummVal.Size = new System.Drawing.Size(172, 43);
            this.byingSummVal.TabIndex = 25;
            this.byingSummVal.ToolTipText = null;
            this.byingSummVal.TrimTextValue = false;
            this.byingSummVal.XmlTagName = "СтоимТовСчФВс";
            // 
            // andSummVich
            // 
            this.andSummVich.CheckPattern = "{$currency}";
            this.andSummVich.Description = null;
            this.andSummVich.DontCheckEmpty = false;
            this.andSummVich.Enabled = false;
            this.andSummVich.ExternalXMLField = "СумНДССчФ";
            this.andSummVich.ExternalXMLWriteEmpty = false;
            this.andSummVich.form = null;
            this.andSummVich.IsDocHeader = false;
            this.andSummVich.IsExternalXMLAttr = true;
            this.andSummVich.LabelColor = System.Drawing.SystemColors.WindowText;
            this.andSummVich.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.andSummVich.LabelText = "В том числе сумма НДС";
            this.andSummVich.Location = new System.Drawing.Point(196, 111);
            this.andSummVich.MaxTextLength = 20;
            this.andSummVich.Name = "andSummVich";
            this.andSummVich.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.andSummVich.ReadOnly = false;
            this.andSummVich.Required = false;
            this.andSummVich.Size = new System.Drawing.Size(141, 47);
            this.andSummVich.TabIndex = 26;
            this.andSummVich.ToolTipText = null;
            this.andSummVich.TrimTextValue = false;
            this.andSummVich.Visible = false;
            this.andSummVich.XmlTagName = "СумНДССчФ";
            // 
            // currencyRP
            // 
            this.currencyRP.AllowCustomValue = false;
            this.currencyRP.CheckPattern = null;
            this.currencyRP.Description = null;
            this.currencyRP.DontCheckEmpty = false;
            this.currencyRP.ExternalXMLField = "ОКВ";
            this.currencyRP.ExternalXMLWriteEmpty = false;
            this.currencyRP.form = null;
            this.currencyRP.IsDocHeader = false;
            this.currencyRP.IsExternalXMLAttr = true;
            this.currencyRP.Location = new System.Drawing.Point(343, 123);
            this.currencyRP.Name = "currencyRP";
            this.currencyRP.ReferenceCategory = "Currency";
            this.currencyRP.Required = false;
            this.currencyRP.SelectCriteria = null;
            this.currencyRP.Size = new System.Drawing.Size(132, 26);
            this.currencyRP.TabIndex = 27;
            this.currencyRP.TextTemplate = null;
            this.currencyRP.ToolTipText = null;
            this.currencyRP.UseKeyAsValueText = true;
            this.currencyRP.XmlTagName = "ОКВ";
            // 
            // CurrencyLabel
            // 
            this.CurrencyLabel.AutoSize = true;
            this.CurrencyLabel.Location = new System.Drawing.Point(343, 111);
            this.CurrencyLabel.Name = "CurrencyLabel";
            this.CurrencyLabel.Size = new System.Drawing.Size(45, 13);
            this.CurrencyLabel.TabIndex = 28;
            this.CurrencyLabel.Text = "Валюта";
            // 
            // VidSdBox
            // 
            this.VidSdBox.BackColor = System.Drawing.Color.AntiqueWhite;
            this.VidSdBox.CheckPattern = null;
            this.VidSdBox.Description = "Код вида сделки";
            this.VidSdBox.DontCheckEmpty = false;
            this.VidSdBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VidSdBox.ExternalXMLField = "КодВидСд";
            this.VidSdBox.ExternalXMLWriteEmpty = false;
            this.VidSdBox.form = null;
            this.VidSdBox.FormattingEnabled = true;
            this.VidSdBox.IsDocHeader = false;
            this.VidSdBox.IsExternalXMLAttr = true;
            this.VidSdBox.Items.AddRange(new object[] {
            "1 - Приобретение от своего имени для комитента (принципала) товаров (работ, услуг), имущественных прав|1",
            "2 - Реализация от своего имени товаров (работ, услуг), имущественных прав покупателю|2",
            resources.GetString("VidSdBox.Items"),
            "4 - Возврат продавцу (комитенту, принципалу) налогоплательщиком-покупателем принятых им на учет товаров в случае реализации комиссионером (агентом) от своего имени товаров покупателю|4"});
            this.VidSdBox.ItemTextFormat = null;
            this.VidSdBox.Location = new System.Drawing.Point(83, 160);
            this.VidSdBox.Name = "VidSdBox";
            this.VidSdBox.Reference = null;
            this.VidSdBox.Required = false;
            this.VidSdBox.ShowItemsToolTip = false;
            this.VidSdBox.Size = new System.Drawing.Size(645, 21);
            this.VidSdBox.TabIndex = 29;
            this.VidSdBox.ToolTipText = null;
            this.VidSdBox.XmlTagName = "VidSd";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 30;
            this.label6.Text = "Вид сделки";
            // 
            // KPPProdEdit
            // 
            this.KPPProdEdit.CheckPattern = "{$kpp}";
            this.KPPProdEdit.Description = null;
            this.KPPProdEdit.DontCheckEmpty = false;
            this.KPPProdEdit.ExternalXMLField = "";
            this.KPPProdEdit.ExternalXMLWriteEmpty = false;
            this.KPPProdEdit.form = null;
            this.KPPProdEdit.IsDocHeader = false;
            this.KPPProdEdit.IsExternalXMLAttr = true;
            this.KPPProdEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.KPPProdEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KPPProdEdit.LabelText = "КПП Продавца";
            this.KPPProdEdit.Location = new System.Drawing.Point(145, 70);
            this.KPPProdEdit.MaxTextLength = 9;
            this.KPPProdEdit.Name = "KPPProdEdit";
            this.KPPProdEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.KPPProdEdit.ReadOnly = false;
            this.KPPProdEdit.Required = false;
            this.KPPProdEdit.Size = new System.Drawing.Size(120, 42);
            this.KPPProdEdit.TabIndex = 31;
            this.KPPProdEdit.ToolTipText = null;
            this.KPPProdEdit.TrimTextValue = false;
            this.KPPProdEdit.XmlTagName = "КПППрод";
            this.KPPProdEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.KPPProdEdit_CustomCheck);
            // 
            // ComissKPPEdit
            // 
            this.ComissKPPEdit.CheckPattern = "{$kpp}";
            this.ComissKPPEdit.Description = null;
            this.ComissKPPEdit.DontCheckEmpty = false;
            this.ComissKPPEdit.ExternalXMLField = "";
            this.ComissKPPEdit.ExternalXMLWriteEmpty = false;
            this.ComissKPPEdit.form = null;
            this.ComissKPPEdit.IsDocHeader = false;
            this.ComissKPPEdit.IsExternalXMLAttr = true;
            this.ComissKPPEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ComissKPPEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ComissKPPEdit.LabelText = "КПП Комиссионера";
            this.ComissKPPEdit.Location = new System.Drawing.Point(472, 70);
            this.ComissKPPEdit.MaxTextLength = 9;
            this.ComissKPPEdit.Name = "ComissKPPEdit";
            this.ComissKPPEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.ComissKPPEdit.ReadOnly = false;
            this.ComissKPPEdit.Required = false;
            this.ComissKPPEdit.Size = new System.Drawing.Size(120, 38);
            this.ComissKPPEdit.TabIndex = 32;
            this.ComissKPPEdit.ToolTipText = null;
            this.ComissKPPEdit.TrimTextValue = false;
            this.ComissKPPEdit.XmlTagName = "КППКомисс";
            this.ComissKPPEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.ComissKPPEdit_CustomCheck);
            // 
            // uc11
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1082, 568);
            this.Name = "uc11";
            this.Text = "Раздел 11";
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrectionPanel.PerformLayout();
            this.CorrStrPanel.ResumeLayout(false);
            this.CorrStrPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Courier.NET.VisualComponents.CourierLabeledEdit INNProdEdit;
        private Courier.NET.VisualComponents.CourierLabeledEdit ComissINNEdit;
        public Courier.NET.VisualComponents.CourierLabeledEdit byingSummVal;
        public Courier.NET.VisualComponents.CourierLabeledEdit andSummVich;
        public Courier.NET.VisualComponents.ReferencePicker currencyRP;
        private System.Windows.Forms.Label CurrencyLabel;
        private System.Windows.Forms.Label label6;
        private Courier.NET.VisualComponents.CourierComboBox VidSdBox;
        private Courier.NET.VisualComponents.CourierLabeledEdit ComissKPPEdit;
        private Courier.NET.VisualComponents.CourierLabeledEdit KPPProdEdit;
    }
}
