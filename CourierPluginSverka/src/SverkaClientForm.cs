/*
 * Edits a client abonent on top of the generic abonent editor, building its identifier and mail
 * address from the INN, KPP and INN UP fields. Each change to those fields goes through
 * updateSubIdentifier, and the save hooks call it again so the stored identifier matches the
 * screen. After a save, the registration data is sent to the configured portal, and on success the
 * account is marked as locked for editing.
 */
using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using Courier.NET.VisualComponents;
using System.Data.SqlClient;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin.GUI;
using Courier.NET.engine;
using MelveLin.network;
using System.IO;
using Courier.NET;
using System.Drawing;
using MelveLin.util;
using MelveLin.engine;

namespace CourierPluginSverka
{
    public class SverkaClientForm : EditAbonentForm
    {
        public System.Windows.Forms.Label label7;
        public CourierTextBox PasswordTextBox;
        public CourierCheckBox AccountRepresentativeBox;
        public CourierTextBox KPPEditBox;
        public System.Windows.Forms.Label label8;
        public CourierTextBox INNUPTextBox;
        public System.Windows.Forms.Label label2;

        /// <summary>
        /// One portal client is kept for the life of the form, and its Url is set again from
        /// settings before each upload.
        /// </summary>
        private SOEDHttpPortalClient client = new SOEDHttpPortalClient();
        public System.Windows.Forms.Label KPPWarningLabel;
        public CourierCheckBox AutocheckMailBox;
        public CourierCheckBox BlockEditCheckbox;
        public System.Windows.Forms.Button GeneratePwdBtn;

        private System.ComponentModel.IContainer components = null;

        public SverkaClientForm()
        {
            // While plugins are loading, the constructor returns before InitializeComponent, so
            // this instance's own controls stay null.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        

        /// <summary>
        /// Red text is taken as the mark of a failed field check. Either red field stops the save
        /// with one combined message, and base validation runs only when neither field is red.
        /// </summary>
        protected override bool validateForm()
        {
            StringBuilder sb = new StringBuilder();
            if (KPPEditBox.ForeColor == Color.Red)
            { sb.AppendLine("Неверное значение КПП!"); }
            if (codeTextBox.ForeColor == Color.Red)
            { sb.AppendLine("Неверное значение ИНН!"); }
            string hdrmsg = sb.ToString();
            if (!String.IsNullOrWhiteSpace(hdrmsg))
            {
                hdrmsg = "Часть полей заполнены неверно:\r\n" + hdrmsg;
                GenericArmGUI.getInstance().showErrorMessage(hdrmsg);
                return false;
            }
            else
                return base.validateForm();
        }

        public override string AbnType { get { return "СверкаКлиент"; } set { } }
               

        private void codeTextBox_TextChanged(object sender, EventArgs e)
        {
            // KPP stays editable only for codes shorter than 12 characters. This runs before the
            // read-only check, so the enabled state follows the code even when editing is blocked.
            KPPEditBox.Enabled = codeTextBox.Text.Length < 12;
            if (codeTextBox.ReadOnly) return;
            if (!KPPEditBox.Enabled) KPPEditBox.Text = "";
            updateSubIdentifier();
        }

        // обновить идентификатор (identifierTextBox) и e-mail (emailTextBox) на форме
        private void updateSubIdentifier()
        {
            if (codeTextBox.ReadOnly) return;
            // A 10-character code with an empty KPP is padded to nine zeros, but not while the KPP
            // box has focus. The assignment re-enters through KPPEditBox_TextChanged, and the KPP
            // is no longer empty then, so the re-entry goes no further.
            if (codeTextBox.Text.Length == 10 && KPPEditBox.Text.Length == 0 && !KPPEditBox.Focused)
                KPPEditBox.Text = "000000000";
            try
            {
                string subidentifier;
                subidentifier = "SV" + codeTextBox.Text.Trim();
                if (codeTextBox.Text.Length == 10)
                {
                    // Example: code 7701234567 with an empty KPP and representative mode on with
                    // INN UP 123456789012 gives SV7701234567000000000-123456789012. A 12-character
                    // code gets no KPP part.
                    subidentifier += (KPPEditBox.Text == "" ? "000000000" : KPPEditBox.Text.Trim());
                }
                if (AccountRepresentativeBox.Checked)
                    subidentifier += "-" + INNUPTextBox.Text.Trim();
                identifierTextBox.Text = subidentifier;
                emailTextBox.Text = subidentifier + "@" + Engine.getSetting("SverkaParams", "PostServerDomain");
            }
            catch
            {
            }
        }
                
        private void AccountRepresentativeBox_CheckedChanged(object sender, EventArgs e)
        {
            INNUPTextBox.Enabled = AccountRepresentativeBox.Checked;
            updateSubIdentifier();
        }

        private bool INNUPTextBox_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = TaxHelper.checkINN(INNUPTextBox.getValue());
            return String.IsNullOrEmpty(errorMessage);
        }

        protected override bool checkAbnCode(string val)
        {
            string err = TaxHelper.checkINN(codeTextBox.Text);
            return string.IsNullOrEmpty(err);
        }

        private void updateRegDataOnPortal()
        {
            XmlDocument xmlDoc = Abonent.getXmlRegInfo();
            // The XML goes to tmp/reginfo_<abonent id>.xml under the start folder. WriteAllBytes
            // overwrites an existing file and throws if tmp does not exist.
            File.WriteAllBytes(Application.StartupPath + "/tmp/reginfo_" + this.Abonent.Id + ".xml", XmlUtil.getXmlByteArray(xmlDoc, null, false));
            string abonentId;
            string surl = CourierEngine.Instance.getSetting("SverkaParams", "SOEDHTTPPortalURL").Trim();
            client.Url = surl;
            bool res = Abonent.addOrUpdateAbonentOnServer(client, out abonentId);
            if (!res)
            {
                CourierGUI.Instance.showErrorMessage("Не удалось обновить данные на портале.\r\n"+
                                                     "Это может быть связано, кроме прочего, с отсутствием выхода в Интернет, работами на сервере, проблемами с клиентским сертификатом и т.д.");
            }
            else
            {
                // The property name matches the XmlTagName of BlockEditCheckbox, and the abonent
                // is saved again. On failure nothing is stored.
                Abonent.setExtInfoProperty("БлокироватьРедактирование", "true");
                Abonent.update();
            }
        }

        protected override void setAbonentParams(XmlElement docElem, CourierAbonent abonent)
        {
            updateSubIdentifier();
            base.setAbonentParams(docElem, abonent);
        }

        protected override void afterAbonentUpdated()
        {
            // SverkaContragentForm overrides AbnType, so saving a contragent skips the portal
            // upload.
            if (AbnType == "СверкаКлиент")
                updateRegDataOnPortal();
        }

        private void KPPEditBox_TextChanged(object sender, EventArgs e)
        {
            updateSubIdentifier();
            if (AbnType == "СверкаКлиент")
            {
                // An empty KPP and nine zeros both count as no KPP. Any other value shows the
                // warning and paints the box yellow.
                bool hasKPP = KPPEditBox.Text != "" && KPPEditBox.Text != "000000000";
                KPPWarningLabel.Visible = hasKPP;
                KPPEditBox.BackColor = hasKPP ? Color.Yellow : CourierTextBox.NOT_REQUIRED_BGCOLOR;
            }
        }

        private void INNUPTextBox_TextChanged(object sender, EventArgs e)
        {
            updateSubIdentifier();
        }

        private void SverkaClientForm_Shown(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(PasswordTextBox.Text))
            {
                // Only an empty password is replaced on first show. The box is read-only, so this
                // handler and the button are the form's only writers.
                PasswordTextBox.Text = TextUtils.generatePassword(8);
            }
        }

        private void GeneratePwdBtn_Click(object sender, EventArgs e)
        {
            PasswordTextBox.Text = TextUtils.generatePassword(8);
        }

        protected override void updateAbonentSettings()
        {
            // Unlike updateSubIdentifier, this pads an empty KPP regardless of focus, so a save
            // made from the KPP box still stores nine zeros.
            if (codeTextBox.Text.Length == 10 && KPPEditBox.Text.Length == 0)
                KPPEditBox.Text = "000000000";
            updateSubIdentifier();
            base.updateAbonentSettings();
        }

        private void BlockEditCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            bool block = BlockEditCheckbox.Checked;
            // A read-only code box makes updateSubIdentifier return at once, so the identifier
            // stays as loaded while editing is blocked.
            codeTextBox.ReadOnly = block;
            KPPEditBox.ReadOnly = block;
            INNUPTextBox.ReadOnly = block;
            AccountRepresentativeBox.Visible = !block;
        }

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
            this.label7 = new System.Windows.Forms.Label();
            this.PasswordTextBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.AccountRepresentativeBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.KPPEditBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.INNUPTextBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.GeneratePwdBtn = new System.Windows.Forms.Button();
            this.BlockEditCheckbox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.KPPWarningLabel = new System.Windows.Forms.Label();
            this.AutocheckMailBox = new Courier.NET.VisualComponents.CourierCheckBox();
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
            this.tabPageMain.Controls.Add(this.AutocheckMailBox);
            this.tabPageMain.Controls.Add(this.KPPWarningLabel);
            this.tabPageMain.Controls.Add(this.BlockEditCheckbox);
            this.tabPageMain.Controls.Add(this.GeneratePwdBtn);
            this.tabPageMain.Controls.Add(this.INNUPTextBox);
            this.tabPageMain.Controls.Add(this.label2);
            this.tabPageMain.Controls.Add(this.KPPEditBox);
            this.tabPageMain.Controls.Add(this.label8);
            this.tabPageMain.Controls.Add(this.AccountRepresentativeBox);
            this.tabPageMain.Controls.Add(this.label7);
            this.tabPageMain.Controls.Add(this.PasswordTextBox);
            this.tabPageMain.Size = new System.Drawing.Size(501, 399);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.AbnCardTextEdit, 0);
            this.tabPageMain.Controls.SetChildIndex(this.PasswordTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label7, 0);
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
            this.tabPageMain.Controls.SetChildIndex(this.AccountRepresentativeBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label8, 0);
            this.tabPageMain.Controls.SetChildIndex(this.KPPEditBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label2, 0);
            this.tabPageMain.Controls.SetChildIndex(this.INNUPTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.GeneratePwdBtn, 0);
            this.tabPageMain.Controls.SetChildIndex(this.BlockEditCheckbox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.KPPWarningLabel, 0);
            this.tabPageMain.Controls.SetChildIndex(this.AutocheckMailBox, 0);
            // 
            // tabControl1
            // 
            this.tabControl1.Size = new System.Drawing.Size(509, 425);
            // 
            // blockedCheckBox
            // 
            this.blockedCheckBox.Location = new System.Drawing.Point(81, 124);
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
            this.panel1.Location = new System.Drawing.Point(0, 425);
            // 
            // identifierTextBox
            // 
            this.identifierTextBox.Location = new System.Drawing.Point(167, 69);
            this.identifierTextBox.ReadOnly = true;
            this.identifierTextBox.Size = new System.Drawing.Size(322, 20);
            // 
            // subjIdLabel
            // 
            this.subjIdLabel.Location = new System.Drawing.Point(114, 72);
            // 
            // AbnCardTextEdit
            // 
            this.AbnCardTextEdit.Location = new System.Drawing.Point(376, 324);
            // 
            // AbnCardLabel
            // 
            this.AbnCardLabel.Location = new System.Drawing.Point(336, 327);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(113, 101);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 57;
            this.label7.Text = "Пароль:";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.BackColor = System.Drawing.Color.White;
            this.PasswordTextBox.CheckPattern = null;
            this.PasswordTextBox.DefaultProperty = null;
            this.PasswordTextBox.Description = "Пароль";
            this.PasswordTextBox.DontCheckEmpty = false;
            this.PasswordTextBox.ExternalXMLField = null;
            this.PasswordTextBox.ExternalXMLWriteEmpty = false;
            this.PasswordTextBox.ForeColor = System.Drawing.Color.Black;
            this.PasswordTextBox.form = null;
            this.PasswordTextBox.IsDocHeader = false;
            this.PasswordTextBox.IsExternalXMLAttr = false;
            this.PasswordTextBox.Location = new System.Drawing.Point(167, 98);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.ReadOnly = true;
            this.PasswordTextBox.Required = true;
            this.PasswordTextBox.Size = new System.Drawing.Size(113, 20);
            this.PasswordTextBox.TabIndex = 55;
            this.PasswordTextBox.ToolTipText = "Пароль";
            this.PasswordTextBox.TrimTextValue = false;
            this.PasswordTextBox.XmlTagName = "Пароль";
            // 
            // AccountRepresentativeBox
            // 
            this.AccountRepresentativeBox.AutoSize = true;
            this.AccountRepresentativeBox.CheckPattern = null;
            this.AccountRepresentativeBox.Description = null;
            this.AccountRepresentativeBox.DontCheckEmpty = false;
            this.AccountRepresentativeBox.ExternalXMLField = "Режим УП";
            this.AccountRepresentativeBox.ExternalXMLWriteEmpty = false;
            this.AccountRepresentativeBox.form = null;
            this.AccountRepresentativeBox.IsDocHeader = false;
            this.AccountRepresentativeBox.IsExternalXMLAttr = false;
            this.AccountRepresentativeBox.Location = new System.Drawing.Point(9, 147);
            this.AccountRepresentativeBox.Name = "AccountRepresentativeBox";
            this.AccountRepresentativeBox.Required = false;
            this.AccountRepresentativeBox.Size = new System.Drawing.Size(237, 17);
            this.AccountRepresentativeBox.TabIndex = 59;
            this.AccountRepresentativeBox.Text = "Режим Уполномоченного Представителя";
            this.AccountRepresentativeBox.ToolTipText = "Режим УП";
            this.AccountRepresentativeBox.UseVisualStyleBackColor = true;
            this.AccountRepresentativeBox.XmlTagName = "РежимУП";
            this.AccountRepresentativeBox.CheckedChanged += new System.EventHandler(this.AccountRepresentativeBox_CheckedChanged);
            // 
            // KPPEditBox
            // 
            this.KPPEditBox.BackColor = System.Drawing.Color.AntiqueWhite;
            this.KPPEditBox.CheckPattern = "^(([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})|([0]{9}))$";
            this.KPPEditBox.DefaultProperty = null;
            this.KPPEditBox.Description = "КПП";
            this.KPPEditBox.DontCheckEmpty = false;
            this.KPPEditBox.ExternalXMLField = null;
            this.KPPEditBox.ExternalXMLWriteEmpty = false;
            this.KPPEditBox.ForeColor = System.Drawing.Color.Black;
            this.KPPEditBox.form = null;
            this.KPPEditBox.IsDocHeader = false;
            this.KPPEditBox.IsExternalXMLAttr = false;
            this.KPPEditBox.Location = new System.Drawing.Point(326, 45);
            this.KPPEditBox.MaxLength = 9;
            this.KPPEditBox.Name = "KPPEditBox";
            this.KPPEditBox.Required = false;
            this.KPPEditBox.Size = new System.Drawing.Size(78, 20);
            this.KPPEditBox.TabIndex = 62;
            this.KPPEditBox.ToolTipText = "КПП";
            this.KPPEditBox.TrimTextValue = false;
            this.KPPEditBox.XmlTagName = "КПП";
            this.KPPEditBox.TextChanged += new System.EventHandler(this.KPPEditBox_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(287, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 63;
            this.label8.Text = "КПП:";
            // 
            // INNUPTextBox
            // 
            this.INNUPTextBox.BackColor = System.Drawing.Color.White;
            this.INNUPTextBox.CheckPattern = "";
            this.INNUPTextBox.DefaultProperty = null;
            this.INNUPTextBox.Description = "ИНН УП";
            this.INNUPTextBox.DontCheckEmpty = false;
            this.INNUPTextBox.Enabled = false;
            this.INNUPTextBox.ExternalXMLField = null;
            this.INNUPTextBox.ExternalXMLWriteEmpty = false;
            this.INNUPTextBox.ForeColor = System.Drawing.Color.Black;
            this.INNUPTextBox.form = null;
            this.INNUPTextBox.IsDocHeader = false;
            this.INNUPTextBox.IsExternalXMLAttr = false;
            this.INNUPTextBox.Location = new System.Drawing.Point(326, 145);
            this.INNUPTextBox.MaxLength = 12;
            this.INNUPTextBox.Name = "INNUPTextBox";
            this.INNUPTextBox.Required = true;
            this.INNUPTextBox.Size = new System.Drawing.Size(113, 20);
            this.INNUPTextBox.TabIndex = 64;
            this.INNUPTextBox.ToolTipText = "ИНН УП";
            this.INNUPTextBox.TrimTextValue = false;
            this.INNUPTextBox.XmlTagName = "ИННУП";
            this.INNUPTextBox.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.INNUPTextBox_CustomCheck);
            this.INNUPTextBox.TextChanged += new System.EventHandler(this.INNUPTextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(267, 148);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 65;
            this.label2.Text = "ИНН УП:";
            // 
            // GeneratePwdBtn
            // 
            this.GeneratePwdBtn.Location = new System.Drawing.Point(286, 97);
            this.GeneratePwdBtn.Name = "GeneratePwdBtn";
            this.GeneratePwdBtn.Size = new System.Drawing.Size(98, 21);
            this.GeneratePwdBtn.TabIndex = 66;
            this.GeneratePwdBtn.Text = "Сгенерировать";
            this.GeneratePwdBtn.UseVisualStyleBackColor = true;
            this.GeneratePwdBtn.Click += new System.EventHandler(this.GeneratePwdBtn_Click);
            // 
            // BlockEditCheckbox
            // 
            this.BlockEditCheckbox.AutoSize = true;
            this.BlockEditCheckbox.CheckPattern = null;
            this.BlockEditCheckbox.Description = null;
            this.BlockEditCheckbox.DontCheckEmpty = false;
            this.BlockEditCheckbox.ExternalXMLField = null;
            this.BlockEditCheckbox.ExternalXMLWriteEmpty = false;
            this.BlockEditCheckbox.form = null;
            this.BlockEditCheckbox.IsDocHeader = false;
            this.BlockEditCheckbox.IsExternalXMLAttr = false;
            this.BlockEditCheckbox.Location = new System.Drawing.Point(9, 193);
            this.BlockEditCheckbox.Name = "BlockEditCheckbox";
            this.BlockEditCheckbox.Required = false;
            this.BlockEditCheckbox.Size = new System.Drawing.Size(191, 17);
            this.BlockEditCheckbox.TabIndex = 67;
            this.BlockEditCheckbox.Text = "Редактирование заблокировано";
            this.BlockEditCheckbox.ToolTipText = null;
            this.BlockEditCheckbox.UseVisualStyleBackColor = true;
            this.BlockEditCheckbox.Visible = false;
            this.BlockEditCheckbox.XmlTagName = "БлокироватьРедактирование";
            this.BlockEditCheckbox.CheckedChanged += new System.EventHandler(this.BlockEditCheckbox_CheckedChanged);
            // 
            // KPPWarningLabel
            // 
            this.KPPWarningLabel.BackColor = System.Drawing.Color.Yellow;
            this.KPPWarningLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.KPPWarningLabel.ForeColor = System.Drawing.Color.Red;
            this.KPPWarningLabel.Location = new System.Drawing.Point(3, 366);
            this.KPPWarningLabel.Name = "KPPWarningLabel";
            this.KPPWarningLabel.Size = new System.Drawing.Size(495, 30);
            this.KPPWarningLabel.TabIndex = 68;
            this.KPPWarningLabel.Text = "Вводите КПП только в случае, если хотите использовать разные учетные записи для " +
    "разных филиалов. Иначе оставьте поле пустым или заполните нулями!";
            this.KPPWarningLabel.Visible = false;
            // 
            // AutocheckMailBox
            // 
            this.AutocheckMailBox.AutoSize = true;
            this.AutocheckMailBox.Checked = true;
            this.AutocheckMailBox.CheckPattern = null;
            this.AutocheckMailBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutocheckMailBox.Description = "Сняв флажок, Вы можете отключить этот аккаунт ри автоматической проверке состоян" +
    "ия почтового ящика либо при выборе опции обмена по всем учетным записям";
            this.AutocheckMailBox.DontCheckEmpty = false;
            this.AutocheckMailBox.ExternalXMLField = null;
            this.AutocheckMailBox.ExternalXMLWriteEmpty = false;
            this.AutocheckMailBox.form = null;
            this.AutocheckMailBox.IsDocHeader = false;
            this.AutocheckMailBox.IsExternalXMLAttr = false;
            this.AutocheckMailBox.Location = new System.Drawing.Point(9, 170);
            this.AutocheckMailBox.Name = "AutocheckMailBox";
            this.AutocheckMailBox.Required = false;
            this.AutocheckMailBox.Size = new System.Drawing.Size(402, 17);
            this.AutocheckMailBox.TabIndex = 69;
            this.AutocheckMailBox.Text = "Этот аккаунт активен при обмене по всем ящикам и автопроверке почты";
            this.AutocheckMailBox.ToolTipText = null;
            this.AutocheckMailBox.UseVisualStyleBackColor = true;
            this.AutocheckMailBox.XmlTagName = "AutoCheckMail";
            // 
            // SverkaClientForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 475);
            this.Name = "SverkaClientForm";
            this.Text = "Клиент Сверки Платежей";
            this.Shown += new System.EventHandler(this.SverkaClientForm_Shown);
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
