namespace CourierPluginCustomForms
{
    partial class Form1165034_503
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.courierTabControl1.Size = new System.Drawing.Size(973, 546);
            this.uc1165034_502_nfd1.Size = new System.Drawing.Size(939, 408);
            this.nfmCloneTab.Size = new System.Drawing.Size(953, 440);
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(985, 677);
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(985, 862);
            this.Name = "Form1165034_503";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
