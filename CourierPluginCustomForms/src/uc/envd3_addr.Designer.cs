namespace CourierPluginCustomForms.uc
{
    partial class envd3_addr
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
            this.components = new System.ComponentModel.Container();
            this.СвПредДеят = new Courier.NET.VisualComponents.CourierGroupBox();
            this.address1 = new Address(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.referencePicker1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.СвПредДеят.SuspendLayout();
            this.SuspendLayout();
            // 
            // СвПредДеят
            // 
            this.СвПредДеят.Controls.Add(this.address1);
            this.СвПредДеят.Controls.Add(this.label7);
            this.СвПредДеят.Controls.Add(this.referencePicker1);
            this.СвПредДеят.Description = null;
            this.СвПредДеят.Dock = System.Windows.Forms.DockStyle.Fill;
            this.СвПредДеят.ExternalXMLField = "";
            this.СвПредДеят.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.СвПредДеят.Location = new System.Drawing.Point(0, 0);
            this.СвПредДеят.Name = "СвПредДеят";
            this.СвПредДеят.Size = new System.Drawing.Size(775, 150);
            this.СвПредДеят.TabIndex = 13;
            this.СвПредДеят.TabStop = false;
            this.СвПредДеят.Text = "Вид предпринимательской деятельности (ПД)";
            this.СвПредДеят.ToolTipText = null;
            // 
            // address1
            // 
            this.address1.Description = "";
            this.address1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.address1.ExternalXMLField = "АдрПредДеят";
            this.address1.Location = new System.Drawing.Point(3, 52);
            this.address1.Name = "address1";
            this.address1.Size = new System.Drawing.Size(769, 95);
            this.address1.TabIndex = 10;
            this.address1.Title = "Адрес места осуществления";
            this.address1.ToolTipText = "";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(6, 26);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(26, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Код";
            // 
            // referencePicker1
            // 
            this.referencePicker1.AllowCustomValue = false;
            this.referencePicker1.CheckPattern = null;
            this.referencePicker1.Description = null;
            this.referencePicker1.DontCheckEmpty = false;
            this.referencePicker1.ExternalXMLField = "КодВД";
            this.referencePicker1.ExternalXMLWriteEmpty = false;
            this.referencePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.referencePicker1.form = null;
            this.referencePicker1.IsDocHeader = false;
            this.referencePicker1.IsExternalXMLAttr = true;
            this.referencePicker1.Location = new System.Drawing.Point(38, 19);
            this.referencePicker1.Name = "referencePicker1";
            this.referencePicker1.ReferenceCategory = "КодВД";
            this.referencePicker1.Required = true;
            this.referencePicker1.SelectCriteria = null;
            this.referencePicker1.Size = new System.Drawing.Size(110, 26);
            this.referencePicker1.TabIndex = 0;
            this.referencePicker1.TextTemplate = null;
            this.referencePicker1.ToolTipText = null;
            this.referencePicker1.UseKeyAsValueText = true;
            this.referencePicker1.XmlTagName = "ReferencePicker_КодВД";
            // 
            // envd3_addr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.СвПредДеят);
            this.Name = "envd3_addr";
            this.Size = new System.Drawing.Size(775, 150);
            this.СвПредДеят.ResumeLayout(false);
            this.СвПредДеят.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox СвПредДеят;
        private System.Windows.Forms.Label label7;
        private Courier.NET.VisualComponents.ReferencePicker referencePicker1;
        private Address address1;



    }
}
