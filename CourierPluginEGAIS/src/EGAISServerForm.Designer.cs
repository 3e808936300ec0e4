using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin;
using MelveLin.util;

using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.engine;

namespace CourierPluginEGAIS
{
    partial class EGAISServerForm
    {
		private Courier.NET.VisualComponents.CourierTextBox UrlBox;
		private System.Windows.Forms.Label label2;

		private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region InitializeComponent

		private void InitializeComponent()
        {
			this.UrlBox = new Courier.NET.VisualComponents.CourierTextBox();
			this.label2 = new System.Windows.Forms.Label();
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
			this.tabPageMain.Controls.Add(this.UrlBox);
			this.tabPageMain.Controls.Add(this.label2);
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
			this.tabPageMain.Controls.SetChildIndex(this.label2, 0);
			this.tabPageMain.Controls.SetChildIndex(this.UrlBox, 0);
			this.emailErrorLabel.Location = new System.Drawing.Point(121, 136);
			this.codeErrorLabel.Location = new System.Drawing.Point(146, 140);
			this.EmailLabel.Enabled = false;
			this.EmailLabel.Location = new System.Drawing.Point(81, 165);
			this.EmailLabel.Visible = false;
			this.emailTextBox.Enabled = false;
			this.emailTextBox.Location = new System.Drawing.Point(197, 160);
			this.emailTextBox.Visible = false;
			this.codeTextBox.Location = new System.Drawing.Point(167, 136);
			this.codeTextBox.Visible = false;
			this.CodeLabel.Location = new System.Drawing.Point(81, 136);
			this.CodeLabel.Visible = false;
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
			// identifierTextBox
			// 
			this.identifierTextBox.Enabled = false;
			this.identifierTextBox.Location = new System.Drawing.Point(338, 136);
			this.identifierTextBox.Visible = false;
			// 
			// subjIdLabel
			// 
			this.subjIdLabel.Enabled = false;
			this.subjIdLabel.Location = new System.Drawing.Point(285, 139);
			this.subjIdLabel.Visible = false;
			// 
			// UrlBox
			this.UrlBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) )));
			this.UrlBox.BackColor = System.Drawing.Color.White;
			this.UrlBox.CheckPattern = null;
			this.UrlBox.DefaultProperty = null;
			this.UrlBox.Description = "URL портала РосАлкогольРегулирования";
			this.UrlBox.DontCheckEmpty = false;
			this.UrlBox.ExternalXMLField = null;
			this.UrlBox.ExternalXMLWriteEmpty = false;
			this.UrlBox.ForeColor = System.Drawing.Color.Black;
			this.UrlBox.form = null;
			this.UrlBox.IsDocHeader = false;
			this.UrlBox.IsExternalXMLAttr = false;
			this.UrlBox.Location = new System.Drawing.Point(167, 45);
			this.UrlBox.MaxLength = 64;
			this.UrlBox.Name = "UrlBox";
			this.UrlBox.Required = true;
			this.UrlBox.Size = new System.Drawing.Size(321, 20);
			this.UrlBox.TabIndex = 53;
			this.UrlBox.ToolTipText = "URL портала РосАлкогольРегулирования";
			this.UrlBox.TrimTextValue = false;
			this.UrlBox.XmlTagName = "Url";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(72, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(89, 13);
			this.label2.TabIndex = 52;
			this.label2.Text = "Портал ФСРАР:";
			// 
			// EGAISServerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(509, 399);
			this.Name = "EGAISServerForm";
			this.Text = "Портал РосАлкогольРегулирования";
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
