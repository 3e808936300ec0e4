/*
 * Shows a contragent in the client form with the code, name, KPP and INN UP boxes read-only and
 * the password, generator and mail options hidden. The inherited identifier logic therefore stops
 * at its read-only check, and the preset password text prevents generation on first show.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using Courier.NET.VisualComponents;
using System.Data.SqlClient;
using Courier.NET.DB;
using MelveLin.GUI;
using Courier.NET.engine;
using MelveLin.network;
using Courier.NET;
using System.Drawing;
using MelveLin.util;
using MelveLin.engine;

namespace CourierPluginSverka
{
    public class SverkaContragentForm : SverkaClientForm
    {
        private System.ComponentModel.IContainer components = null;

        public SverkaContragentForm()
        {
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>
        /// A type other than СверкаКлиент turns off the base form's portal upload and its KPP
        /// warning.
        /// </summary>
        public override string AbnType { get { return "СверкаКонтрагент"; } set { } }


        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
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
            // label7
            // 
            this.label7.Enabled = false;
            this.label7.Visible = false;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Enabled = false;
            this.PasswordTextBox.Text = "iaeex1um";
            this.PasswordTextBox.Visible = false;
            // 
            // AccountRepresentativeBox
            // 
            this.AccountRepresentativeBox.Enabled = false;
            // 
            // KPPEditBox
            // 
            this.KPPEditBox.ReadOnly = true;
            // 
            // INNUPTextBox
            // 
            this.INNUPTextBox.ReadOnly = true;
            // 
            // KPPWarningLabel
            // 
            this.KPPWarningLabel.Location = new System.Drawing.Point(3, 341);
            // 
            // AutocheckMailBox
            // 
            this.AutocheckMailBox.Enabled = false;
            this.AutocheckMailBox.Visible = false;
            // 
            // GeneratePwdBtn
            // 
            this.GeneratePwdBtn.Enabled = false;
            this.GeneratePwdBtn.Visible = false;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Size = new System.Drawing.Size(501, 374);
            // 
            // tabControl1
            // 
            this.tabControl1.Size = new System.Drawing.Size(509, 400);
            // 
            // typeComboBox
            // 
            this.typeComboBox.Location = new System.Drawing.Point(390, 97);
            this.typeComboBox.Size = new System.Drawing.Size(99, 21);
            // 
            // codeTextBox
            // 
            this.codeTextBox.ReadOnly = true;
            // 
            // nameTextBox
            // 
            this.nameTextBox.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 400);
            // 
            // certs
            // 
            this.certs.Size = new System.Drawing.Size(501, 399);
            // 
            // certListView
            // 
            this.certListView.Size = new System.Drawing.Size(501, 354);
            // 
            // identifierTextBox
            // 
            this.identifierTextBox.Location = new System.Drawing.Point(326, 69);
            this.identifierTextBox.Size = new System.Drawing.Size(163, 20);
            // 
            // tabPageUsers
            // 
            this.tabPageUsers.Size = new System.Drawing.Size(487, 367);
            // 
            // usersListView
            // 
            this.usersListView.Size = new System.Drawing.Size(481, 329);
            // 
            // tabPageSubAbonents
            // 
            this.tabPageSubAbonents.Size = new System.Drawing.Size(487, 367);
            // 
            // abonentsListView
            // 
            this.abonentsListView.Size = new System.Drawing.Size(481, 300);
            // 
            // tabPageExtra
            // 
            this.tabPageExtra.Size = new System.Drawing.Size(501, 399);
            // 
            // AdditionalTabControl
            // 
            this.AdditionalTabControl.Size = new System.Drawing.Size(495, 393);
            // 
            // SverkaContragentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 450);
            this.Name = "SverkaContragentForm";
            this.Text = "Контрагент Сверки Платежей";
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
