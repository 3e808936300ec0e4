/*
 * Edits a correspondent of type "ЦЗН" by adding a password box to the base edit form, stored under
 * the XML tag "ПарольПортал". It also hides the base identifier and e-mail fields. The constructor
 * does nothing while plugins load; otherwise it builds the controls and shows the password only
 * for local types.
 */
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginCZN
{
    /// <summary>
    /// Edit form for correspondents of type "ЦЗН"; it adds only a portal password field.
    /// </summary>
    public class CZNForm : Courier.NET.EditAbonentForm
    {
        /// <summary>
        /// Stays null unless designer code creates it; Dispose checks for that before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label cznPwdLabel;
        public Courier.NET.VisualComponents.CourierTextBox passwordBox;
        
        public CZNForm()
        {
            // No controls exist while plugins are loading, so the constructor stops before
            // building them.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();

            bool local = CourierAbonent.isAbnTypeLocal(AbnType);
            // The password is shown and editable only for local correspondent types.
            cznPwdLabel.Visible = passwordBox.Visible = passwordBox.Enabled = local;
        }

        /// <summary>
        /// The setter forwards to the base, but reads here always return "ЦЗН", never the assigned
        /// value.
        /// </summary>
        public override string AbnType
        {
            get { return "ЦЗН"; }
            set { base.AbnType = value; }
        }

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
            this.cznPwdLabel = new System.Windows.Forms.Label();
            this.passwordBox = new Courier.NET.VisualComponents.CourierTextBox();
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
            this.tabPageMain.Controls.Add(this.cznPwdLabel);
            this.tabPageMain.Controls.Add(this.passwordBox);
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
            this.tabPageMain.Controls.SetChildIndex(this.passwordBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.cznPwdLabel, 0);
            // 
            // EmailLabel
            // 
            this.EmailLabel.Visible = false;
            // 
            // emailTextBox
            // 
            this.emailTextBox.Visible = false;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            // 
            // identifierTextBox
            // 
            this.identifierTextBox.Visible = false;
            // 
            // subjIdLabel
            // 
            this.subjIdLabel.Visible = false;
            // 
            // cznPwdLabel
            // 
            this.cznPwdLabel.AutoSize = true;
            this.cznPwdLabel.Location = new System.Drawing.Point(54, 127);
            this.cznPwdLabel.Name = "cznPwdLabel";
            this.cznPwdLabel.Size = new System.Drawing.Size(108, 13);
            this.cznPwdLabel.TabIndex = 65;
            this.cznPwdLabel.Text = "Пароль на сервере:";
            // 
            // passwordBox
            // 
            this.passwordBox.BackColor = System.Drawing.Color.White;
            this.passwordBox.CheckPattern = null;
            this.passwordBox.DefaultProperty = null;
            this.passwordBox.Description = "Пароль на портале для сдачи отчетности в Росстат";
            this.passwordBox.DontCheckEmpty = false;
            this.passwordBox.ExternalXMLField = null;
            this.passwordBox.ExternalXMLWriteEmpty = false;
            this.passwordBox.ForeColor = System.Drawing.Color.Black;
            this.passwordBox.form = null;
            this.passwordBox.IsDocHeader = false;
            this.passwordBox.IsExternalXMLAttr = false;
            this.passwordBox.Location = new System.Drawing.Point(168, 124);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Required = true;
            this.passwordBox.Size = new System.Drawing.Size(112, 20);
            this.passwordBox.TabIndex = 64;
            this.passwordBox.ToolTipText = "Пароль на сервере обмена";
            this.passwordBox.TrimTextValue = false;
            this.passwordBox.XmlTagName = "ПарольПортал";
            // 
            // CZNForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 399);
            this.Name = "CZNForm";
            this.Text = "BankRossiiForm";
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
    }
}
