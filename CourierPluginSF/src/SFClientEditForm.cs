/*
 * Provides the edit form for a social-fund client type on top of the shared client edit form. It
 * adds tax reason code, login and password boxes and colors the identifier, tax number and tax
 * reason code as they are typed, using handlers that InitializeComponent wires up. The fill button
 * logs in to the portal with the entered credentials and reads the local organization's record. It
 * then writes that record into the form's fields and replaces the organization's stored
 * certificates with the ones the portal returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using Courier.NET;
using MelveLin.engine;
using Courier.NET.engine;
using CourierPluginSF.standard_plugins.sf;
using MelveLin.util;
using MelveLin.GUI;

namespace CourierPluginSF {
    /// <summary>
    /// Edit form for a social fund client: adds tax reason code, login and password fields to the
    /// base form and can fill them from the portal.
    /// </summary>
    public class SFClientEditForm : EditAbonentForm {
        public Courier.NET.VisualComponents.CourierTextBox KPPEditBox;
        public CourierTextBox LoginBox;
        public Label label8;
        public Label label5;
        public CourierTextBox PasswordTextBox;
        public Label label7;
        private Label label1;
        private Button button1;
        private System.ComponentModel.IContainer components = null;

        public SFClientEditForm() {
            // While plugins are loading the form is only instantiated and never shown, so controls
            // are not built.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>
        /// The getter always returns the same fixed type name and ignores anything assigned, while
        /// the setter still passes the value to the base form.
        /// </summary>
        public override String AbnType {
            get {
                return "КлиентСФ";
            }

            set {
                base.AbnType = value;
            }
        }

        private void identifierTextBox_TextChanged(object sender, EventArgs e) {
            // Black means the text matches the client identifier pattern shared with the create
            // form, and red means it does not; this runs on every keystroke.
            identifierTextBox.ForeColor = Courier.NET.CreateAbonentForm.SFClientPattern.IsMatch(identifierTextBox.Text) ? Color.Black : Color.Red;
        }

        private void codeTextBox_TextChanged(object sender, EventArgs e) {
            // An all-zero tax number is accepted as valid without running the checksum check.
            if (codeTextBox.Text == "000000000000")
                codeTextBox.ForeColor = Color.Black;
            else
                codeTextBox.ForeColor = String.IsNullOrEmpty(TaxHelper.checkINN(codeTextBox.Text))
                    ? Color.Black : Color.Red;
            // Tax numbers of up to 10 characters make the tax reason code required; a 12-digit
            // number leaves it optional.
            KPPEditBox.Required = codeTextBox.Text.Length <= 10;
        }

        private void KPPEditBox_TextChanged(object sender, EventArgs e) {
             // The check returns a null or empty string for a valid code, so any returned message
             // turns the text red.
             KPPEditBox.ForeColor = String.IsNullOrEmpty(TaxHelper.checkKPP(KPPEditBox.Text, true))
                ? Color.Black : Color.Red;
        }

        private void button1_Click(object sender, EventArgs e) {
            CourierEngine ce = CourierEngine.Instance;
            // A new service client is built on each click and closed in the finally block, so no
            // connection outlives one fill attempt.
            SFServiceUtil sfs = new SFServiceUtil(ce);
            sfs.login = LoginBox.Text.Trim();
            sfs.password = PasswordTextBox.Text.Trim();
            // Both values are trimmed first, so whitespace-only input counts as empty and no
            // connection is attempted.
            if (sfs.login == "" || sfs.password == "") {
                GenericArmGUI.getInstance().showWarningMessage("Введите логин и пароль!");
                return;
            }
            // The progress form is hidden in the finally block, whether the fill succeeds, throws,
            // or the portal returns nothing.
            GenericArmGUI.showProgressForm("Соединение с Порталом и получение настроек....", -1);
            try {
                // The service address is read from settings on every click and inside the try, so
                // a settings failure is reported through the same error message.
                sfs.ServiceURL = ce.getSetting("SF", "ServiceURL");
                string id;
                CourierPluginSF.SFService.orgInfo oi = sfs.getLocalOrgInfo(out id);
                // No field has been written yet at this point, so throwing here leaves the form
                // exactly as the user left it.
                if (oi == null)
                    throw new Exception("Не найдена информация - скорее всего, ошибка в идентификаторе!");
                // The identifier comes from the out parameter, not from the returned record.
                identifierTextBox.Text = id;
                codeTextBox.Text = oi.inn;
                // Without legal info the client is treated as a person: the tax reason code is
                // cleared and the name is built from family, name and second name.
                if (oi.legalInfo != null) {
                    KPPEditBox.Text = oi.legalInfo.kppReg;
                    nameTextBox.Text = oi.legalInfo.name;
                }
                else {
                    KPPEditBox.Text = "";
                    var p = oi.personalInfo;
                    // Trim only strips the outer spaces. For example, family "A", name "B" and an
                    // empty second name give "A B " and then "A B". An empty middle part still
                    // leaves a double space.
                    nameTextBox.Text = (p.family + " " + p.name + " " + p.secondName).Trim();
                }
                // All certificates of the local organization's users are deleted before the
                // portal's are added, even when the portal returns none.
                DBHelper.execute("DELETE FROM CERTIFICATES WHERE CERT_USER_ID in \r\n                (select USER_ID from USERS where USER_ABN_ID = @param1)", new object[] { ce.LocalOrganization.Id });
                if (oi.certificate != null) {
                    // Each certificate is parsed, saved for this client with the signing flag, put
                    // into the user's personal store, and then the list view is reloaded.
                    foreach (byte[] cert in oi.certificate) {
                        var x509cert = CryptUtils.getCertFromBytes(cert);
                        addCertificate(x509cert, true, AttrParam.FLAG_SIGNED1);
                        CryptUtils.addCertToX509StoreMY(x509cert);
                        loadCertListView();
                    }
                }
                GenericArmGUI.getInstance().showMessage("Информация обновлена!\r\nПожалуйста, визуально проверьте корректность заполнения полей.");
            } catch (Exception ex) {
                GenericArmGUI.getInstance().showErrorMessage(
                    "Ошибка получения сведений о локальной организации", ex);
            } finally {
                GenericArmGUI.hideProgressForm();
                // Errors from closing the client are swallowed so they cannot replace the success
                // or error message already shown.
                try {
                    sfs.closeClient();
                } catch {}
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The designer container is released only on an explicit dispose, not from the
            // finalizer; the base form then releases its own controls.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.KPPEditBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.LoginBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.PasswordTextBox = new Courier.NET.VisualComponents.CourierTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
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
            this.tabPageMain.Controls.Add(this.label1);
            this.tabPageMain.Controls.Add(this.button1);
            this.tabPageMain.Controls.Add(this.KPPEditBox);
            this.tabPageMain.Controls.Add(this.LoginBox);
            this.tabPageMain.Controls.Add(this.label8);
            this.tabPageMain.Controls.Add(this.label5);
            this.tabPageMain.Controls.Add(this.PasswordTextBox);
            this.tabPageMain.Controls.Add(this.label7);
            this.tabPageMain.Size = new System.Drawing.Size(501, 275);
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
            this.tabPageMain.Controls.SetChildIndex(this.label7, 0);
            this.tabPageMain.Controls.SetChildIndex(this.PasswordTextBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label5, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label8, 0);
            this.tabPageMain.Controls.SetChildIndex(this.LoginBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.KPPEditBox, 0);
            this.tabPageMain.Controls.SetChildIndex(this.button1, 0);
            this.tabPageMain.Controls.SetChildIndex(this.label1, 0);
            // 
            // tabControl1
            // 
            this.tabControl1.Size = new System.Drawing.Size(509, 301);
            // 
            // typeComboBox
            // 
            this.typeComboBox.Location = new System.Drawing.Point(326, 70);
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new System.Drawing.Point(291, 73);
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
            this.panel1.Location = new System.Drawing.Point(0, 301);
            // 
            // certs
            // 
            this.certs.Size = new System.Drawing.Size(501, 275);
            // 
            // certListView
            // 
            this.certListView.Size = new System.Drawing.Size(501, 230);
            // 
            // identifierTextBox
            // 
            this.identifierTextBox.Location = new System.Drawing.Point(161, 151);
            this.identifierTextBox.Size = new System.Drawing.Size(328, 20);
            this.identifierTextBox.TextChanged += new System.EventHandler(this.identifierTextBox_TextChanged);
            // 
            // subjIdLabel
            // 
            this.subjIdLabel.Location = new System.Drawing.Point(81, 154);
            // 
            // tabPageUsers
            // 
            this.tabPageUsers.Size = new System.Drawing.Size(487, 243);
            // 
            // usersListView
            // 
            this.usersListView.Size = new System.Drawing.Size(481, 205);
            // 
            // tabPageExtra
            // 
            this.tabPageExtra.Size = new System.Drawing.Size(501, 275);
            // 
            // AdditionalTabControl
            // 
            this.AdditionalTabControl.Size = new System.Drawing.Size(495, 269);
            // 
            // KPPEditBox
            // 
            this.KPPEditBox.BackColor = System.Drawing.Color.AntiqueWhite;
            this.KPPEditBox.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.KPPEditBox.DefaultProperty = null;
            this.KPPEditBox.Description = null;
            this.KPPEditBox.DontCheckEmpty = false;
            this.KPPEditBox.ExternalXMLField = null;
            this.KPPEditBox.ExternalXMLWriteEmpty = false;
            this.KPPEditBox.form = null;
            this.KPPEditBox.IsDocHeader = false;
            this.KPPEditBox.IsExternalXMLAttr = false;
            this.KPPEditBox.Location = new System.Drawing.Point(326, 45);
            this.KPPEditBox.MaxLength = 9;
            this.KPPEditBox.Name = "KPPEditBox";
            this.KPPEditBox.Required = false;
            this.KPPEditBox.Size = new System.Drawing.Size(78, 20);
            this.KPPEditBox.TabIndex = 51;
            this.KPPEditBox.ToolTipText = null;
            this.KPPEditBox.TrimTextValue = false;
            this.KPPEditBox.XmlTagName = "КПП";
            this.KPPEditBox.TextChanged += new System.EventHandler(this.KPPEditBox_TextChanged);
            // 
            // LoginBox
            // 
            this.LoginBox.BackColor = System.Drawing.Color.White;
            this.LoginBox.CheckPattern = "";
            this.LoginBox.DefaultProperty = null;
            this.LoginBox.Description = null;
            this.LoginBox.DontCheckEmpty = false;
            this.LoginBox.ExternalXMLField = null;
            this.LoginBox.ExternalXMLWriteEmpty = false;
            this.LoginBox.form = null;
            this.LoginBox.IsDocHeader = false;
            this.LoginBox.IsExternalXMLAttr = false;
            this.LoginBox.Location = new System.Drawing.Point(161, 177);
            this.LoginBox.MaxLength = 32;
            this.LoginBox.Name = "LoginBox";
            this.LoginBox.Required = true;
            this.LoginBox.Size = new System.Drawing.Size(118, 20);
            this.LoginBox.TabIndex = 53;
            this.LoginBox.ToolTipText = null;
            this.LoginBox.TrimTextValue = false;
            this.LoginBox.XmlTagName = "Логин";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(287, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 56;
            this.label8.Text = "КПП:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(81, 180);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 54;
            this.label5.Text = "Логин";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.BackColor = System.Drawing.Color.White;
            this.PasswordTextBox.CheckPattern = null;
            this.PasswordTextBox.DefaultProperty = null;
            this.PasswordTextBox.Description = null;
            this.PasswordTextBox.DontCheckEmpty = false;
            this.PasswordTextBox.ExternalXMLField = null;
            this.PasswordTextBox.ExternalXMLWriteEmpty = false;
            this.PasswordTextBox.form = null;
            this.PasswordTextBox.IsDocHeader = false;
            this.PasswordTextBox.IsExternalXMLAttr = false;
            this.PasswordTextBox.Location = new System.Drawing.Point(161, 203);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Required = true;
            this.PasswordTextBox.Size = new System.Drawing.Size(118, 20);
            this.PasswordTextBox.TabIndex = 52;
            this.PasswordTextBox.ToolTipText = null;
            this.PasswordTextBox.TrimTextValue = false;
            this.PasswordTextBox.XmlTagName = "Пароль";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(80, 206);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 55;
            this.label7.Text = "Пароль:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(285, 175);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(204, 23);
            this.button1.TabIndex = 57;
            this.button1.Text = "Заполнить автоматически!";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Bisque;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(3, 226);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(495, 46);
            this.label1.TabIndex = 58;
            this.label1.Text = "Для автоматического заполнения сведений должны быть введены логин и пароль, требуе" +
                "тся доступ в Интернет. Автоматически заполнятся поля Идентификатор, Наименование" +
                ", ИНН, КПП и текущий сертификат.";
            // 
            // SFClientEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 351);
            this.Name = "SFClientEditForm";
            this.Text = "SFClientEditForm";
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
