namespace CourierPluginCustomForms.uc
{
    partial class uc1110017_Specification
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
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.courierGridViewSpecification1 = new Courier.NET.VisualComponents.CourierGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSpecification1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.courierGridViewSpecification1);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox8.Location = new System.Drawing.Point( 0, 0 );
            this.groupBox8.MinimumSize = new System.Drawing.Size(0, 200);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size( 581, 349 );
            this.groupBox8.TabIndex = 7;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Сведения спецификаций";
            // 
            // courierGridViewSpecification1
            // 
            this.courierGridViewSpecification1.CheckPattern = null;
            this.courierGridViewSpecification1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column2,
            this.Column1});
            this.courierGridViewSpecification1.Description = null;
            this.courierGridViewSpecification1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGridViewSpecification1.DontCheckEmpty = false;
            this.courierGridViewSpecification1.ExternalColumnAttrs = null;
            this.courierGridViewSpecification1.ExternalXMLField = "СвСпециф";
            this.courierGridViewSpecification1.ExternalXMLWriteEmpty = false;
            this.courierGridViewSpecification1.form = null;
            this.courierGridViewSpecification1.IsDocHeader = false;
            this.courierGridViewSpecification1.Location = new System.Drawing.Point(3, 16);
            this.courierGridViewSpecification1.Name = "courierGridViewSpecification1";
            this.courierGridViewSpecification1.RefCategory = null;
            this.courierGridViewSpecification1.RefColumns = null;
            this.courierGridViewSpecification1.Required = true;
            this.courierGridViewSpecification1.Size = new System.Drawing.Size(575, 330);
            this.courierGridViewSpecification1.TabIndex = 3;
            this.courierGridViewSpecification1.ToolTipText = null;
            this.courierGridViewSpecification1.TotalNumField = null;
            this.courierGridViewSpecification1.XmlTagName = "СвСпециф";
            this.courierGridViewSpecification1.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSpecification1_GenerateExternalXml);
            this.courierGridViewSpecification1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSpecification1_CellEndEdit);
            this.courierGridViewSpecification1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSpecification1_CellValidating);
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "Номер по порядку";
            this.Column3.Name = "Column3";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Номер спецификации";
            this.Column2.Name = "Column2";
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Дата спецификации";
            this.Column1.MinimumWidth = 50;
            this.Column1.Name = "Column1";
            this.Column1.Width = 120;
            // 
            // uc1110017_Specification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox8);
            this.Name = "uc1110017_Specification";
            this.Size = new System.Drawing.Size( 581, 349 );
            this.groupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSpecification1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox8;
        private Courier.NET.VisualComponents.CourierGridView courierGridViewSpecification1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    }
}
