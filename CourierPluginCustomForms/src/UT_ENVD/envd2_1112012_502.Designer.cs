namespace CourierPluginCustomForms.UT_ENVD
{
    partial class envd2_1112012_502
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.СБСОЗД.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbNaimForm
            // 
            this.tbNaimForm.Text = "123";
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.Size = new System.Drawing.Size(826, 156);
            // 
            // СБСОЗД
            // 
            this.СБСОЗД.ExternalXMLField = "ЕНВД2";
            this.СБСОЗД.Size = new System.Drawing.Size(832, 285);
            this.СБСОЗД.Text = "ЕНВД2";
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.TabTitleCtrlName = "";
            // 
            // cbPrOrg
            // 
            this.cbPrOrg.Enabled = false;
            this.cbPrOrg.Visible = false;
            // 
            // label5
            // 
            this.label5.Enabled = false;
            this.label5.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(0, 89);
            this.groupBox1.Size = new System.Drawing.Size(838, 76);
            // 
            // documentPanel
            // 
            this.documentPanel.Location = new System.Drawing.Point(0, 165);
            this.documentPanel.Size = new System.Drawing.Size(838, 304);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 469);
            this.panel1.Size = new System.Drawing.Size(838, 47);
            // 
            // envd2_1112012_502
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(838, 516);
            this.Name = "envd2_1112012_502";
            this.Text = "Заявление о постановке на учет ИП в качестве НП ЕНВД по отдельным видам деятельности (КНД 1112012)";
            this.СБСОЗД.ResumeLayout(false);
            this.СБСОЗД.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
