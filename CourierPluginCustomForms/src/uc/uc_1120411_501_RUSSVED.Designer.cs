namespace CourierPluginCustomForms.uc
{
    partial class uc_1120411_501_RUSSVED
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
            this.orgRuNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.orgName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.kpp = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.innUl = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ogrn = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.orgRuNum);
            this.courierGroupBox1.Controls.Add(this.orgName);
            this.courierGroupBox1.Controls.Add(this.kpp);
            this.courierGroupBox1.Controls.Add(this.innUl);
            this.courierGroupBox1.Controls.Add(this.ogrn);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СведРос";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(486, 112);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о российской организации";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // orgRuNum
            // 
            this.orgRuNum.CheckPattern = "^(РО-\\d{5})$";
            this.orgRuNum.Description = "Номер российской организации";
            this.orgRuNum.DontCheckEmpty = false;
            this.orgRuNum.ExternalXMLField = "НомерРО";
            this.orgRuNum.ExternalXMLWriteEmpty = false;
            this.orgRuNum.form = null;
            this.orgRuNum.IsDocHeader = false;
            this.orgRuNum.IsExternalXMLAttr = true;
            this.orgRuNum.LabelColor = System.Drawing.Color.Black;
            this.orgRuNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgRuNum.LabelText = "Номер российской организации";
            this.orgRuNum.Location = new System.Drawing.Point(6, 20);
            this.orgRuNum.MaxTextLength = 8;
            this.orgRuNum.Name = "orgRuNum";
            this.orgRuNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.orgRuNum.ReadOnly = false;
            this.orgRuNum.Required = true;
            this.orgRuNum.Size = new System.Drawing.Size(270, 24);
            this.orgRuNum.TabIndex = 4;
            this.orgRuNum.ToolTipText = "Номер российской организации";
            this.orgRuNum.TrimTextValue = false;
            this.orgRuNum.XmlTagName = "orgRuNum";
            // 
            // orgName
            // 
            this.orgName.CheckPattern = null;
            this.orgName.Description = "Полное наименование";
            this.orgName.DontCheckEmpty = false;
            this.orgName.ExternalXMLField = "НаимОрг";
            this.orgName.ExternalXMLWriteEmpty = false;
            this.orgName.form = null;
            this.orgName.IsDocHeader = false;
            this.orgName.IsExternalXMLAttr = true;
            this.orgName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.orgName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgName.LabelText = "Полное наименование";
            this.orgName.Location = new System.Drawing.Point(6, 81);
            this.orgName.MaxTextLength = 1000;
            this.orgName.Name = "orgName";
            this.orgName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.orgName.ReadOnly = false;
            this.orgName.Required = true;
            this.orgName.Size = new System.Drawing.Size(475, 24);
            this.orgName.TabIndex = 3;
            this.orgName.ToolTipText = "Полное наименование";
            this.orgName.TrimTextValue = false;
            this.orgName.XmlTagName = "orgName";
            // 
            // kpp
            // 
            this.kpp.CheckPattern = "^(\\d{9})$";
            this.kpp.Description = "КПП";
            this.kpp.DontCheckEmpty = false;
            this.kpp.ExternalXMLField = "КПП";
            this.kpp.ExternalXMLWriteEmpty = false;
            this.kpp.form = null;
            this.kpp.IsDocHeader = false;
            this.kpp.IsExternalXMLAttr = true;
            this.kpp.LabelColor = System.Drawing.Color.Black;
            this.kpp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.kpp.LabelText = "КПП";
            this.kpp.Location = new System.Drawing.Point(282, 51);
            this.kpp.MaxTextLength = 9;
            this.kpp.Name = "kpp";
            this.kpp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.kpp.ReadOnly = false;
            this.kpp.Required = true;
            this.kpp.Size = new System.Drawing.Size(199, 25);
            this.kpp.TabIndex = 2;
            this.kpp.ToolTipText = "КПП";
            this.kpp.TrimTextValue = false;
            this.kpp.XmlTagName = "kpp";
            // 
            // innUl
            // 
            this.innUl.CheckPattern = "^(\\d{10})$";
            this.innUl.Description = "ИННЮЛ";
            this.innUl.DontCheckEmpty = false;
            this.innUl.ExternalXMLField = "ИННЮЛ";
            this.innUl.ExternalXMLWriteEmpty = false;
            this.innUl.form = null;
            this.innUl.IsDocHeader = false;
            this.innUl.IsExternalXMLAttr = true;
            this.innUl.LabelColor = System.Drawing.Color.Black;
            this.innUl.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.innUl.LabelText = "ИННЮЛ";
            this.innUl.Location = new System.Drawing.Point(6, 50);
            this.innUl.MaxTextLength = 10;
            this.innUl.Name = "innUl";
            this.innUl.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.innUl.ReadOnly = false;
            this.innUl.Required = true;
            this.innUl.Size = new System.Drawing.Size(270, 25);
            this.innUl.TabIndex = 1;
            this.innUl.ToolTipText = "ИННЮЛ";
            this.innUl.TrimTextValue = false;
            this.innUl.XmlTagName = "innUl";
            // 
            // ogrn
            // 
            this.ogrn.CheckPattern = "^(\\d{13})$";
            this.ogrn.Description = "ОГРН";
            this.ogrn.DontCheckEmpty = false;
            this.ogrn.ExternalXMLField = "ОГРН";
            this.ogrn.ExternalXMLWriteEmpty = false;
            this.ogrn.form = null;
            this.ogrn.IsDocHeader = false;
            this.ogrn.IsExternalXMLAttr = true;
            this.ogrn.LabelColor = System.Drawing.Color.Black;
            this.ogrn.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ogrn.LabelText = "ОГРН";
            this.ogrn.Location = new System.Drawing.Point(282, 20);
            this.ogrn.MaxTextLength = 13;
            this.ogrn.Name = "ogrn";
            this.ogrn.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.ogrn.ReadOnly = false;
            this.ogrn.Required = true;
            this.ogrn.Size = new System.Drawing.Size(199, 25);
            this.ogrn.TabIndex = 0;
            this.ogrn.ToolTipText = "ОГРН";
            this.ogrn.TrimTextValue = false;
            this.ogrn.XmlTagName = "ogrn";
            // 
            // uc_1120411_501_RUSSVED
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1120411_501_RUSSVED";
            this.Size = new System.Drawing.Size(486, 112);
            this.courierGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierLabeledEdit orgRuNum;
        private Courier.NET.VisualComponents.CourierLabeledEdit orgName;
        private Courier.NET.VisualComponents.CourierLabeledEdit kpp;
        private Courier.NET.VisualComponents.CourierLabeledEdit innUl;
        private Courier.NET.VisualComponents.CourierLabeledEdit ogrn;
    }
}
