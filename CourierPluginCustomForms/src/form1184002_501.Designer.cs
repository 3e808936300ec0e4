namespace CourierPluginCustomForms
{
    partial class form1184002_501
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
            this.courierGroupBox2.SuspendLayout();
            this.IdFileOsnPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.uc1165034_502_frm1.ForeColor = System.Drawing.Color.Black;
            this.courierTabControl1.ForeColor = System.Drawing.Color.Black;
            this.courierTabControl1.Size = new System.Drawing.Size(973, 546);
            this.frmCloneTab.ForeColor = System.Drawing.Color.Black;
            this.TrebFileNameEdit.ExternalXMLField = "";
            this.TrebFileNameEdit.TrimTextValue = true;
            this.TrebFileNameEdit.TextChanged += new System.EventHandler(this.TrebFileNameEdit_TextChanged);
            this.uc1165034_502_nfd1.ForeColor = System.Drawing.Color.Black;
            this.trebPoyasnFileName.ExternalXMLField = "";
            this.trebPoyasnFileName.Visible = false;
            this.nfmCloneTab.ForeColor = System.Drawing.Color.Black;
            this.clearTrebFileName.ForeColor = System.Drawing.Color.Black;
            this.clearTrebFileName.Location = new System.Drawing.Point(951, 43);
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Visible = false;
            this.trebSearchButton.Enabled = false;
            this.trebSearchButton.ForeColor = System.Drawing.Color.Black;
            this.trebSearchButton.Visible = false;
            this.ndsSearchButton.ForeColor = System.Drawing.Color.Black;
            this.courierMultitabControls1.ForeColor = System.Drawing.Color.Black;
            this.courierGroupBox2.ExternalXMLField = "ДокПредстНО";
            this.courierGroupBox2.ForeColor = System.Drawing.Color.Black;
            this.courierGroupBox2.Size = new System.Drawing.Size(979, 578);
            this.IdFileOsnPanel.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(985, 677);
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(985, 862);
            this.Name = "form1184002_501";
            this.Text = "Опись документов, направляемых в налоговый орган КНД 1184002 версия 5.01";
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox2.PerformLayout();
            this.IdFileOsnPanel.ResumeLayout(false);
            this.IdFileOsnPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
