/*
 * Edits a "КлиентЦЗН" correspondent and keeps the derived identifier and e-mail in step with the
 * tax code and KPP boxes as the user types. Each change to either box recolours it by the
 * TaxHelper check and calls updateIdentifier, which rebuilds both derived fields from the current
 * texts. On save, validateForm runs the base checks first and then gathers all tax-number errors
 * into one message. Once the base form calls afterAbonentUpdated, the registration XML goes to the
 * portal through the shared client field. Only if the portal accepts it is the abonent flagged and
 * stored again.
 */
using System;
using System.Xml;
using System.IO;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin.network;
using MelveLin.util;
using MelveLin.engine;
using CourierPluginCZN.actions;
using MelveLin.GUI;

namespace CourierPluginCZN
{
    /// <summary>
    /// Edit form for correspondents of type "КлиентЦЗН"; after a successful save it sends
    /// registration data to the exchange portal and then blocks further editing.
    /// </summary>
    public class CZNClientForm : Courier.NET.EditAbonentForm
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label cznPwdLabel;
        public Courier.NET.VisualComponents.CourierTextBox PasswordTextBox;
        public Courier.NET.VisualComponents.CourierTextBox KPPEditBox;
        public System.Windows.Forms.Label label8;
        public System.Windows.Forms.Button GeneratePwdBtn;

        /// <summary>
        /// A single client serves every portal update from this form; its Url is set from the
        /// settings before each call.
        /// </summary>
        private MelveLin.network.SOEDHttpPortalClient client = new MelveLin.network.SOEDHttpPortalClient();
        public CZNClientForm()
        {
            // While plugins are being loaded the form is created without controls, so nothing
            // below may run then.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
            bool local = CourierAbonent.isAbnTypeLocal(AbnType);
            // The portal password is shown and editable only for local correspondent types.
            cznPwdLabel.Visible = PasswordTextBox.Visible = PasswordTextBox.Enabled = local;
        }

        /// <summary>
        /// The setter forwards to the base, but the getter in this class always returns
        /// "КлиентЦЗН", whatever was assigned.
        /// </summary>
        public override string AbnType
        {
            get { return "КлиентЦЗН"; }
            set { base.AbnType = value; }
        }

        private void codeTextBox_TextChanged(object sender, EventArgs e)
        {
            // The all-zero code is accepted without the tax number check and shown in black.
            if (codeTextBox.Text == "000000000000")
                codeTextBox.ForeColor = System.Drawing.Color.Black;
            else
                codeTextBox.ForeColor = String.IsNullOrEmpty(TaxHelper.checkINN(codeTextBox.Text)) ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            // A KPP is required only for codes of ten characters or fewer; longer codes need none.
            KPPEditBox.Required = codeTextBox.Text.Length <= 10;
            // Rebuilt on every keystroke, so the identifier and e-mail never lag behind the code.
            updateIdentifier();
        }

        /// <summary>
        /// Reads both boxes as they stand, which is why both TextChanged handlers call it. The
        /// e-mail box is hidden on this form but is still filled.
        /// </summary>
        private void updateIdentifier()
        {
            // Example: code "1234567890" with KPP "123401001" gives "1234567890-123401001"; a
            // 12-character code is used alone.
            identifierTextBox.Text = codeTextBox.Text.Length > 10 ? codeTextBox.Text : codeTextBox.Text + "-" + KPPEditBox.Text;
            // The domain comes from CZNHttpPortalExchangeAction, so the e-mail changes whenever
            // the identifier does.
            emailTextBox.Text = identifierTextBox.Text + "@" + CZNHttpPortalExchangeAction.getPostServerDomain();
        }

        private void KPPEditBox_TextChanged(object sender, EventArgs e)
        {
            // Here checkKPP always gets true, while validateForm passes whether the code is longer
            // than ten characters. The red colour only signals a problem and does not block
            // saving.
            KPPEditBox.ForeColor =
                String.IsNullOrEmpty(TaxHelper.checkKPP(KPPEditBox.Text, true))
                ? System.Drawing.Color.Black
                : System.Drawing.Color.Red;
            updateIdentifier();
        }

        /// <summary>
        /// Функция - валидатор.
        /// </summary>
        protected override bool validateForm()
        {
            // If the base checks fail, their messages stand and none of the tax checks below run.
            bool isValid = base.validateForm();
            if (!isValid)
                return false;
            
            String INN = codeTextBox.Text;
            String errors = "";

            // Errors are collected so that all of them appear in a single message instead of
            // stopping at the first.
            String innError = TaxHelper.checkINN(INN);
            if (!String.IsNullOrEmpty(innError))
                errors += "Ошибка в ИНН: " + innError + "\r\n";

            String KPP = KPPEditBox.Text;
            // The second argument is true for codes longer than ten characters, for example a
            // 12-digit code.
            String kppError = TaxHelper.checkKPP(KPP, INN.Length > 10);
            if (!String.IsNullOrEmpty(kppError))
                errors += "Ошибка в КПП: " + kppError + "\r\n";

            // A 12-character code must come with an empty KPP, on top of the checkKPP result.
            if (KPP.Length > 0 && INN.Length == 12) // индивидуальный предприниматель
                errors += "КПП должен быть пуст для ИЧП\r\n";

            CourierGUI gui = CourierEngine.Instance.getGUI();
            if (!String.IsNullOrEmpty(errors))
            {
                gui.showErrorMessage("Устраните следующие ошибки:\r\n" + errors);
                return false;
            }

            return true;
        }

        private void GeneratePwdBtn_Click(object sender, EventArgs e)
        {
            // Overwrites whatever is in the password box with a new eight-character value from
            // TextUtils.
            PasswordTextBox.Text = TextUtils.generatePassword(8);
        }

        protected override void afterAbonentUpdated()
        {
            // The check guards against a subclass overriding AbnType with another type.
            if (AbnType == "КлиентЦЗН") // именно клиент ЦЗН?
                updateRegDataOnPortal();
        }

        private void updateRegDataOnPortal()
        {
            // The XML is built from the Abonent object, not read from the form's boxes.
            XmlDocument doc = Abonent.getXmlRegInfo();
            // The registration XML is also written to the tmp folder under the startup path as
            // reginfo_<Id>.xml.
            System.IO.File.WriteAllBytes(System.Windows.Forms.Application.StartupPath + "/tmp/" + "reginfo_" + Abonent.Id + ".xml", XmlUtil.getXmlByteArray(doc, null, false));

            // The URL is read again on every update; Trim drops surrounding whitespace from the
            // setting value.
            String URL = CourierEngine.Instance.getSetting("CZNParams", "SOEDHTTPPortalURL").Trim();

            client.Url = URL;

            String status;
            // On failure the abonent is left unchanged, so editing stays open and the next save
            // retries.
            bool oper = Abonent.addOrUpdateAbonentOnServer(client, out status);
            if (!oper)
            {
                CourierGUI.Instance.showErrorMessage("Не удалось обновить данные на портале.\r\nЭто может быть связано, кроме прочего, с отсутствием выхода в Интернет, работами на сервере, проблемами с клиентским сертификатом и т.д.");
                return;
            }
            // Set only after the portal accepted the data; the second update stores the flag.
            Abonent.setExtInfoProperty("БлокироватьРедактирование", "true", true);
            Abonent.update();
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
            this.PasswordTextBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.KPPEditBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.GeneratePwdBtn = new System.Windows.Forms.Button();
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
            this.tabPageMain.Controls.Add(this.GeneratePwdBtn);
            this.tabPageMain.Controls.Add(this.KPPEditBox);
            this.tabPageMain.Controls.Add(this.label8);
            this.tabPageMain.Controls.Add(this.cznPwdLabel);
            this.tabPageMain.Controls.Add(this.PasswordTextBox);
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
            this.tabPageMain.Controls.SetChildIndex(this.PasswordTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.cznPwdLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label8, 0);
            this.tabPageMain.Controls.SetChildIndex(this.KPPEditBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.GeneratePwdBtn, 0);
            // 
            // blockedCheckBox
            // 
            this.blockedCheckBox.Location = new System.Drawing.Point(82, 129);
            // 
            // emailErrorLabel
            // 
            this.emailErrorLabel.Location = new System.Drawing.Point(174, 185);
            // 
            // typeComboBox
            // 
            this.typeComboBox.Location = new System.Drawing.Point(337, 125);
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new System.Drawing.Point(305, 128);
            // 
            // EmailLabel
            // 
            this.EmailLabel.Location = new System.Drawing.Point(79, 192);
            this.EmailLabel.Visible = false;
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new System.Drawing.Point(195, 187);
            this.emailTextBox.Visible = false;
            // 
            // codeTextBox
            // 
            this.codeTextBox.TextChanged += new System.EventHandler(this.codeTextBox_TextChanged);
            // 
            // CodeLabel
            // 
            this.CodeLabel.Size = new System.Drawing.Size(34, 13);
            this.CodeLabel.Text = "ИНН:";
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
            this.identifierTextBox.Location = new System.Drawing.Point(167, 71);
            this.identifierTextBox.ReadOnly = true;
            this.identifierTextBox.Size = new System.Drawing.Size(248, 20);
            // 
            // subjIdLabel
            // 
            this.subjIdLabel.Location = new System.Drawing.Point(81, 74);
            // 
            // cznPwdLabel
            // 
            this.cznPwdLabel.AutoSize = true;
            this.cznPwdLabel.Location = new System.Drawing.Point(53, 100);
            this.cznPwdLabel.Name = "cznPwdLabel";
            this.cznPwdLabel.Size = new System.Drawing.Size(108, 13);
            this.cznPwdLabel.TabIndex = 63;
            this.cznPwdLabel.Text = "Пароль на сервере:";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.BackColor = System.Drawing.Color.White;
            this.PasswordTextBox.CheckPattern = null;
            this.PasswordTextBox.DefaultProperty = null;
            this.PasswordTextBox.Description = "Пароль на портале для сдачи отчетности в Росстат";
            this.PasswordTextBox.DontCheckEmpty = false;
            this.PasswordTextBox.ExternalXMLField = null;
            this.PasswordTextBox.ExternalXMLWriteEmpty = false;
            this.PasswordTextBox.ForeColor = System.Drawing.Color.Black;
            this.PasswordTextBox.form = null;
            this.PasswordTextBox.IsDocHeader = false;
            this.PasswordTextBox.IsExternalXMLAttr = false;
            this.PasswordTextBox.Location = new System.Drawing.Point(167, 97);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Required = true;
            this.PasswordTextBox.Size = new System.Drawing.Size(112, 20);
            this.PasswordTextBox.TabIndex = 62;
            this.PasswordTextBox.ToolTipText = "Пароль на сервере обмена";
            this.PasswordTextBox.TrimTextValue = false;
            this.PasswordTextBox.XmlTagName = "Пароль";
            // 
            // KPPEditBox
            // 
            this.KPPEditBox.BackColor = System.Drawing.Color.AntiqueWhite;
            this.KPPEditBox.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.KPPEditBox.DefaultProperty = null;
            this.KPPEditBox.Description = "КПП";
            this.KPPEditBox.DontCheckEmpty = false;
            this.KPPEditBox.ExternalXMLField = null;
            this.KPPEditBox.ExternalXMLWriteEmpty = false;
            this.KPPEditBox.ForeColor = System.Drawing.Color.Black;
            this.KPPEditBox.form = null;
            this.KPPEditBox.IsDocHeader = false;
            this.KPPEditBox.IsExternalXMLAttr = false;
            this.KPPEditBox.Location = new System.Drawing.Point(337, 45);
            this.KPPEditBox.MaxLength = 9;
            this.KPPEditBox.Name = "KPPEditBox";
            this.KPPEditBox.Required = false;
            this.KPPEditBox.Size = new System.Drawing.Size(78, 20);
            this.KPPEditBox.TabIndex = 64;
            this.KPPEditBox.ToolTipText = null;
            this.KPPEditBox.TrimTextValue = false;
            this.KPPEditBox.XmlTagName = "КПП";
            this.KPPEditBox.TextChanged += new System.EventHandler(this.KPPEditBox_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(298, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 65;
            this.label8.Text = "КПП:";
            // 
            // GeneratePwdBtn
            // 
            this.GeneratePwdBtn.Location = new System.Drawing.Point(285, 97);
            this.GeneratePwdBtn.Name = "GeneratePwdBtn";
            this.GeneratePwdBtn.Size = new System.Drawing.Size(98, 21);
            this.GeneratePwdBtn.TabIndex = 67;
            this.GeneratePwdBtn.Text = "Сгенерировать";
            this.GeneratePwdBtn.UseVisualStyleBackColor = true;
            this.GeneratePwdBtn.Click += new System.EventHandler(this.GeneratePwdBtn_Click);
            // 
            // CZNClientForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 399);
            this.Name = "CZNClientForm";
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
