using System;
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
    partial class EGAISClientForm
    {
		private Courier.NET.VisualComponents.CourierLabeledEdit alcoExportDir;
        private System.Windows.Forms.Button button1;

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
			this.alcoExportDir = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.button1 = new System.Windows.Forms.Button();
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
            this.tabPageMain.Controls.Add(this.button1);
            this.tabPageMain.Controls.Add(this.alcoExportDir);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardTextEdit, 0);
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
            this.tabPageMain.Controls.SetChildIndex(this.alcoExportDir, 0);
            this.tabPageMain.Controls.SetChildIndex(this.button1, 0);
            this.EmailLabel.Enabled = false;
            this.EmailLabel.Visible = false;
            this.emailTextBox.Enabled = false;
            this.emailTextBox.Visible = false;
            this.codeTextBox.TextChanged += new System.EventHandler(this.codeTextBox_TextChanged);
            this.CodeLabel.Size = new System.Drawing.Size(34, 13);
            this.CodeLabel.Text = "ИНН:";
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
            this.identifierTextBox.Visible = false;
            // 
            // subjIdLabel
            // 
            this.subjIdLabel.Enabled = false;
            this.subjIdLabel.Visible = false;
            // 
            // alcoExportDir
            // 
            this.alcoExportDir.CheckPattern = null;
            this.alcoExportDir.Description = null;
            this.alcoExportDir.DontCheckEmpty = false;
            this.alcoExportDir.ExternalXMLField = null;
            this.alcoExportDir.ExternalXMLWriteEmpty = false;
            this.alcoExportDir.form = null;
            this.alcoExportDir.IsDocHeader = false;
            this.alcoExportDir.IsExternalXMLAttr = false;
            this.alcoExportDir.LabelColor = System.Drawing.SystemColors.WindowText;
            this.alcoExportDir.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.alcoExportDir.LabelText = "Каталог экспорта ";
            this.alcoExportDir.Location = new System.Drawing.Point(83, 124);
            this.alcoExportDir.MaxTextLength = 32767;
            this.alcoExportDir.Name = "alcoExportDir";
            this.alcoExportDir.Orientation = CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.alcoExportDir.ReadOnly = false;
            this.alcoExportDir.Required = false;
            this.alcoExportDir.Size = new System.Drawing.Size(329, 24);
            this.alcoExportDir.TabIndex = 44;
            this.alcoExportDir.ToolTipText = null;
            this.alcoExportDir.TrimTextValue = false;
            this.alcoExportDir.XmlTagName = "alcoExportDir";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(419, 124);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(70, 23);
            this.button1.TabIndex = 45;
            this.button1.Text = "Выбрать";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // EGAISClientForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 399);
            this.Name = "EGAISClientForm";
            this.Text = "Клиент РосАлкогольРегулирования";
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
