namespace CourierPluginSverka
{
    partial class SverkaServerForm
    {
        private System.Windows.Forms.LinkLabel PortalLinkLabel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.PortalLinkLabel = new System.Windows.Forms.LinkLabel();
            this.tabPageMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.certs.SuspendLayout();
            this.tabPageUsers.SuspendLayout();
            this.tabPageSubAbonents.SuspendLayout();
            this.panelSubAbn.SuspendLayout();
            this.tabPageExtra.SuspendLayout();
            this.panelUsers.SuspendLayout();
            this.AdditionalTabControl.SuspendLayout();
            this.panelCerts.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.PortalLinkLabel);
            this.tabPageMain.Controls.SetChildIndex(this.AbnNameLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.CodeLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.subjIdLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.nameTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.codeTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.identifierTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.emailTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.EmailLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.typeLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.typeComboBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.nameErrorLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.codeErrorLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.emailErrorLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.blockedCheckBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardTextEdit, 0);
            this.tabPageMain.Controls.SetChildIndex(this.PortalLinkLabel, 0);
            // 
            // typeComboBox
            // 
            this.typeComboBox.Visible = false;
            // 
            // typeLabel
            // 
            this.typeLabel.Visible = false;
            // 
            // EmailLabel
            // 
            this.EmailLabel.Enabled = false;
            this.EmailLabel.Visible = false;
            // 
            // emailTextBox
            // 
            this.emailTextBox.Enabled = false;
            this.emailTextBox.Visible = false;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            // 
            // PortalLinkLabel
            // 
            this.PortalLinkLabel.AutoSize = true;
            this.PortalLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PortalLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(20, 100);
            this.PortalLinkLabel.Location = new System.Drawing.Point(8, 121);
            this.PortalLinkLabel.Name = "PortalLinkLabel";
            this.PortalLinkLabel.Size = new System.Drawing.Size(171, 17);
            this.PortalLinkLabel.TabIndex = 54;
            this.PortalLinkLabel.TabStop = true;
            this.PortalLinkLabel.Text = "Обмен через портал: (ссылка)";
            this.PortalLinkLabel.UseCompatibleTextRendering = true;
            this.PortalLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.PortalLinkLabel_LinkClicked);
            // 
            // SverkaServerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 399);
            this.Name = "SverkaServerForm";
            this.Text = "Сервер Сверки Платежей";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.certs.ResumeLayout(false);
            this.certs.PerformLayout();
            this.tabPageUsers.ResumeLayout(false);
            this.tabPageSubAbonents.ResumeLayout(false);
            this.panelSubAbn.ResumeLayout(false);
            this.tabPageExtra.ResumeLayout(false);
            this.panelUsers.ResumeLayout(false);
            this.AdditionalTabControl.ResumeLayout(false);
            this.panelCerts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
