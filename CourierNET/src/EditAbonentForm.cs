/*
 * Edits one abonent in a modal card. edit stores the abonent, fillForm copies its fields, extended
 * info, certificates, sub-abonents and users into the controls, and ShowDialog waits for the user.
 * On save, okButton_Click runs validateForm, writes the trimmed texts back, calls Abonent.update,
 * then updateAbonentSettings and afterAbonentUpdated, and closes with OK. Plugin cards override
 * the virtual checks and hooks, so they rely on this order. The Engine and Abonent properties are
 * the state that all methods share, and Abonent must be set before fillForm or any save.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET
{
    /// <summary>
    /// Карточка абонента (организации): тип, код (ИНН), наименование, идентификатор, e-mail, номер карточки,
    /// блокировка; на вкладках - сертификаты, подчиненные абоненты и пользователи. Основа карточек плагинов
    /// ([CourierAbnForm]), которые добавляют поля на вкладку tabPageMain и переопределяют проверки.
    /// </summary>
    [CourierAbnForm]
    public class EditAbonentForm : Form, ICourierAbnBaseForm
    {
        public TabControl tabControl1;
        public TabPage tabPageMain;
        public TabControl AdditionalTabControl;
        public TabPage certs;
        public TabPage tabPageSubAbonents;
        public TabPage tabPageUsers;
        public TabPage tabPageExtra;
        public Panel panelCerts;
        public Panel panelSubAbn;
        public Panel panelUsers;
        public Panel panel1;
        public Label typeLabel;
        public ComboBox typeComboBox;
        public Label CodeLabel;
        public TextBox codeTextBox;
        public Label codeErrorLabel;
        public Label AbnNameLabel;
        public TextBox nameTextBox;
        public Label nameErrorLabel;
        public Label subjIdLabel;
        public TextBox identifierTextBox;
        public Label EmailLabel;
        public TextBox emailTextBox;
        public Label emailErrorLabel;
        public Label AbnCardLabel;
        public TextBox AbnCardTextEdit;
        public CheckBox blockedCheckBox;
        public ListView certListView;
        public ListView abonentsListView;
        public ListView usersListView;
        public Button addUserButton;
        public Button okButton;
        public Button cancelButton;

        /// <summary>
        /// Accepts exactly one '@' with at least one non-space, non-'@' character on each side:
        /// "a@b" passes, while "a b@c" and "a@b@c" fail.
        /// </summary>
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+$");

        public CourierEngine Engine { get; set; }
        public CourierAbonent Abonent { get; set; }

        /// <summary>Карточка открывается на вкладке дополнительных сведений (письмо НП - при незаполненном адресе).</summary>
        public bool ExtOrgInfoShow
        {
            // True only while the extra-info tab is selected.
            get { return AdditionalTabControl.SelectedTab == tabPageExtra; }
            // Setting false always switches to the certificates tab, even if the users or
            // sub-abonents tab was open.
            set { AdditionalTabControl.SelectedTab = value ? tabPageExtra : certs; }
        }

        /// <summary>Тип абонентов, которые редактирует карточка ("" - любой).</summary>
        public virtual string AbnType { get; set; } = "";

        public EditAbonentForm()
        {
            // While plugins are being loaded, the constructor returns before building the
            // controls, so every control field of such an instance stays null and no method that
            // touches the controls can be used on it.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>
        /// Rows advance y by 30, and the name row by 42 to fit its error label underneath, so the
        /// type row sits at 12, the rows after it at 42, 72, 114, 144, 174 and 204, and the sub tab
        /// control at 234. The label lambda reads y when called, so each label lines up with its
        /// row. The extra tab gets 22 label/field pairs: the first 12 go in a column at x 6 and the
        /// rest at x 296, each 26 pixels lower than the last, so pair 13 lands at (296, 6).
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Text = "Карточка абонента";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 520);
            tabControl1 = new TabControl { Dock = DockStyle.Fill };
            // the main page and the button panel have their size in the card before their anchored controls are added: an anchored
            // control keeps the distances to the edges its parent has when it is added (default sizes pushed them out of the card)
            tabPageMain = new TabPage("Основные сведения") { Size = new Size(632, 447) };
            tabControl1.TabPages.Add(tabPageMain);
            panel1 = new Panel { Dock = DockStyle.Bottom, Size = new Size(640, 47) };
            okButton = new Button { Text = "Сохранить", Size = new Size(100, 28), Location = new Point(420, 9), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Size = new Size(100, 28), Location = new Point(528, 9), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            panel1.Controls.Add(okButton);
            panel1.Controls.Add(cancelButton);

            int y = 12;
            Func<string, Label> lbl = t => { Label l = new Label { Text = t, AutoSize = true, Location = new Point(12, y + 3) }; return l; };
            typeLabel = lbl("Тип"); typeComboBox = new ComboBox { Location = new Point(170, y), Width = 250, DropDownStyle = ComboBoxStyle.DropDownList }; y += 30;
            CodeLabel = lbl("Код (ИНН)"); codeTextBox = new TextBox { Location = new Point(170, y), Width = 250 }; codeErrorLabel = new Label { Location = new Point(430, y + 3), AutoSize = true, ForeColor = Color.Red }; y += 30;
            AbnNameLabel = lbl("Наименование"); nameTextBox = new TextBox { Location = new Point(170, y), Width = 440 }; nameErrorLabel = new Label { Location = new Point(170, y + 22), AutoSize = true, ForeColor = Color.Red }; y += 42;
            subjIdLabel = lbl("Идентификатор"); identifierTextBox = new TextBox { Location = new Point(170, y), Width = 250 }; y += 30;
            EmailLabel = lbl("E-mail"); emailTextBox = new TextBox { Location = new Point(170, y), Width = 250 }; emailErrorLabel = new Label { Location = new Point(430, y + 3), AutoSize = true, ForeColor = Color.Red }; y += 30;
            AbnCardLabel = lbl("Номер карточки"); AbnCardTextEdit = new TextBox { Location = new Point(170, y), Width = 250 }; y += 30;
            blockedCheckBox = new CheckBox { Text = "Заблокирован", AutoSize = true, Location = new Point(170, y) }; y += 30;
            tabPageMain.Controls.AddRange(new Control[] { typeLabel, typeComboBox, CodeLabel, codeTextBox, codeErrorLabel, AbnNameLabel, nameTextBox, nameErrorLabel,
                subjIdLabel, identifierTextBox, EmailLabel, emailTextBox, emailErrorLabel, AbnCardLabel, AbnCardTextEdit, blockedCheckBox });

            AdditionalTabControl = new TabControl { Location = new Point(12, y), Size = new Size(600, 200), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom };
            certs = new TabPage("Сертификаты");
            tabPageSubAbonents = new TabPage("Подчиненные абоненты");
            tabPageUsers = new TabPage("Пользователи");
            tabPageExtra = new TabPage("Дополнительно");
            panelCerts = new Panel { Dock = DockStyle.Fill };
            panelSubAbn = new Panel { Dock = DockStyle.Fill };
            panelUsers = new Panel { Dock = DockStyle.Fill };
            certListView = newList("Владелец", "Действует до", "Отпечаток");
            abonentsListView = newList("Тип", "Код", "Наименование");
            usersListView = newList("Логин", "Имя", "Должность");
            panelCerts.Controls.Add(certListView);
            panelSubAbn.Controls.Add(abonentsListView);
            addUserButton = new Button { Text = "Добавить пользователя...", Dock = DockStyle.Bottom, Height = 28 };
            addUserButton.Click += (s, e) => addUser();
            panelUsers.Controls.Add(usersListView);
            panelUsers.Controls.Add(addUserButton);
            certs.Controls.Add(panelCerts);
            tabPageSubAbonents.Controls.Add(panelSubAbn);
            tabPageUsers.Controls.Add(panelUsers);
            // дополнительные сведения организации - в ExtInfo абонента, где их читают письмо НП и генераторы форматов
            string[] extra = { "Индекс", "Address/Index", "Код региона", "Address/RegionCode", "Тип района", "Address/DistrictType", "Район", "Address/District",
                "Город", "Address/City", "Тип нас. пункта", "Address/LocalityType", "Населенный пункт", "Address/Locality", "Тип улицы", "Address/StreetType",
                "Улица", "Address/Street", "Дом", "Address/House", "Корпус", "Address/Corp", "Квартира", "Address/Apartment",
                "Фамилия руководителя", "LastName1", "Имя руководителя", "FirstName1", "Отчество руководителя", "MiddleName1",
                "Фамилия гл. бухгалтера", "LastNameBuh", "Имя гл. бухгалтера", "FirstNameBuh", "Отчество гл. бухгалтера", "MiddleNameBuh",
                "ОГРН", "OGRN", "ОКПО", "OKPO", "Телефон", "PhoneNumber", "Доп. e-mail", "additionalEmail" };
            tabPageExtra.AutoScroll = true;
            for (int i = 0; i < extra.Length / 2; i++)
            {
                Point p = new Point(i < 12 ? 6 : 296, i % 12 * 26 + 6);
                // the city is a key of the Cities reference
                Control field = extra[2 * i + 1] == "Address/City" ? (Control)new ReferencePicker { ReferenceCategory = "Cities", UseKeyAsValueText = true } : new CourierTextBox();
                ((ICourierVisualComponent)field).XmlTagName = "ExtInfo/" + extra[2 * i + 1];
                field.Location = new Point(p.X + 150, p.Y);
                field.Width = 130;
                if (field is ReferencePicker) ((ReferencePicker)field).init(null);
                tabPageExtra.Controls.Add(new Label { Text = extra[2 * i], AutoSize = true, Location = new Point(p.X, p.Y + 3) });
                tabPageExtra.Controls.Add(field);
            }
            AdditionalTabControl.TabPages.AddRange(new[] { certs, tabPageSubAbonents, tabPageUsers, tabPageExtra });
            tabPageMain.Controls.Add(AdditionalTabControl);

            Controls.Add(tabControl1);
            Controls.Add(panel1);
            CancelButton = cancelButton;
            okButton.Click += okButton_Click;
            ResumeLayout(false);
        }

        /// <summary>
        /// Makes a details-view list that fills its parent, with one 180-pixel column per header
        /// given.
        /// </summary>
        private static ListView newList(params string[] columns)
        {
            ListView l = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };
            foreach (string c in columns) l.Columns.Add(c, 180);
            return l;
        }

        /// <summary>
        /// Only stores the engine; edit falls back to CourierEngine.Instance when this was not
        /// called.
        /// </summary>
        public virtual void init(CourierEngine engine)
        {
            Engine = engine;
        }

        /// <summary>Редактирование абонента: true - изменения сохранены.</summary>
        public virtual bool edit(CourierAbonent abn)
        {
            Abonent = abn;
            if (Engine == null) Engine = CourierEngine.Instance;
            fillForm();
            // Returns true only when okButton_Click has saved and set DialogResult to OK; the
            // Cancel button or Escape give Cancel and false.
            return ShowDialog() == DialogResult.OK;
        }

        protected virtual void fillForm()
        {
            // The list holds only the abonent's own type, with null shown as empty, so the
            // drop-down cannot change it, and saving does not write the type back.
            typeComboBox.Items.Clear();
            typeComboBox.Items.Add(Abonent.type ?? "");
            typeComboBox.SelectedIndex = 0;
            codeTextBox.Text = Abonent.code;
            nameTextBox.Text = Abonent.Name;
            identifierTextBox.Text = Abonent.subjectIdentifier;
            emailTextBox.Text = Abonent.email;
            AbnCardTextEdit.Text = Abonent.CardId;
            blockedCheckBox.Checked = Abonent.isBlocked;
            // the card's own fields (the plugin cards' Courier controls) are kept in the abonent's extended info under their tag names
            foreach (ICourierVisualComponent c in VisualComponentUtils.getAllDatafieldControls(this))
                c.setValue(Abonent.getExtProperty(c.XmlTagName));
            loadCertListView();
            abonentsListView.Items.Clear();
            // Sub-abonents are the non-deleted abonents whose parent is this one, sorted by name;
            // each item's Tag keeps the record.
            foreach (CourierAbonent a in AGenericDBRecord.getAll<CourierAbonent>("ABN_PARENT_ABN_ID=@param1 AND ABN_DELETED=0", "ABN_NAME", Abonent.Id))
                abonentsListView.Items.Add(new ListViewItem(new[] { a.type, a.code, a.Name }) { Tag = a });
            loadUsersListView();
        }

        /// <summary>Пользователи абонента - в список пользователей.</summary>
        protected void loadUsersListView()
        {
            usersListView.Items.Clear();
            // Lists the abonent's non-deleted users ordered by login; clearing first keeps
            // repeated calls after addUser from duplicating rows.
            foreach (CourierUser u in AGenericDBRecord.getAll<CourierUser>("USER_ABN_ID=@param1 AND USER_DELETED=0", "USER_LOGIN", Abonent.Id))
                usersListView.Items.Add(new ListViewItem(new[] { u.login, u.name, u.position }) { Tag = u });
        }

        /// <summary>Новый пользователь абонента (логин, имя, должность, роль), затем его карточка.</summary>
        protected void addUser()
        {
            using (CreateUserForm f = new CreateUserForm { Engine = Engine, Abonent = Abonent })
                f.showCreateDialog();
            // The list is reloaded whether or not a user was created, because the dialog result is
            // not checked.
            loadUsersListView();
        }

        /// <summary>Действующие сертификаты абонента - в список сертификатов.</summary>
        protected void loadCertListView()
        {
            certListView.Items.Clear();
            // A certificate without an end date shows an empty cell; other dates are formatted as
            // dd.MM.yyyy.
            foreach (CourierCert c in Abonent.getActiveCertificates())
                certListView.Items.Add(new ListViewItem(new[] { c.OwnerFIO, c.EndDate?.ToString("dd.MM.yyyy"), c.Thumbprint }) { Tag = c });
        }

        /// <summary>Проверка кода абонента (наследники: ИНН и т.п.).</summary>
        protected virtual bool checkAbnCode(string val)
        {
            // Under the base rule any non-blank code passes; the caller has already trimmed it.
            return !string.IsNullOrWhiteSpace(val);
        }

        /// <summary>Проверка полей карточки; ошибки показываются рядом с полями.</summary>
        protected virtual bool validateForm()
        {
            // All three labels are recomputed on every call without short-circuiting, so each
            // failing field shows its message at once and errors fixed since the last try are
            // cleared.
            codeErrorLabel.Text = checkAbnCode(codeTextBox.Text.Trim()) ? "" : "Неверный код";
            nameErrorLabel.Text = string.IsNullOrWhiteSpace(nameTextBox.Text) ? "Не задано наименование" : "";
            // A hidden or empty e-mail field is not checked, so an abonent may be saved without an
            // e-mail.
            emailErrorLabel.Text = (!emailTextBox.Visible || emailTextBox.Text.Trim() == "" || EmailPattern.IsMatch(emailTextBox.Text.Trim())) ? "" : "Неверный e-mail";
            // The form is valid only when all three error labels are empty.
            return codeErrorLabel.Text == "" && nameErrorLabel.Text == "" && emailErrorLabel.Text == "";
        }

        /// <summary>Дополнительные настройки абонента после сохранения: поля карточки - в доп. сведения абонента (наследники дополняют).</summary>
        protected virtual void updateAbonentSettings()
        {
            // Stores each data-field control's value in the extended info under its XmlTagName,
            // the same key fillForm reads it by, and then saves the abonent again.
            foreach (ICourierVisualComponent c in VisualComponentUtils.getAllDatafieldControls(this))
                Abonent.setExtInfoProperty(c.XmlTagName, c.getValue(), true);
            Abonent.update();
        }

        /// <summary>Действия после сохранения абонента (наследники).</summary>
        protected virtual void afterAbonentUpdated() { }

        /// <summary>Заполнение абонента из XML регистрационных сведений (наследники добавляют свои поля).</summary>
        protected virtual void setAbonentParams(XmlElement docElem, CourierAbonent abonent)
        {
            // The current value is passed as the fallback, so an attribute missing from the
            // registration XML leaves that field as it was.
            abonent.code = XmlUtil.getAttrValue(docElem, CourierAbonent.ABN_CODE, abonent.code);
            abonent.Name = XmlUtil.getAttrValue(docElem, CourierAbonent.ABN_NAME, abonent.Name);
            abonent.email = XmlUtil.getAttrValue(docElem, CourierAbonent.ABN_EMAIL, abonent.email);
        }

        /// <summary>Регистрация сертификата за абонентом (права подписи, признак шифрования).</summary>
        public CourierCert addCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, bool forCrypt, int signRights)
        {
            // Delegates to the abonent, so Abonent must already be set.
            return Abonent.appendNewCert(cert, forCrypt, signRights);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // When validation fails, the dialog stays open with the error labels shown and nothing
            // is written.
            if (!validateForm()) return;
            Abonent.code = codeTextBox.Text.Trim();
            Abonent.Name = nameTextBox.Text.Trim();
            Abonent.subjectIdentifier = identifierTextBox.Text.Trim();
            Abonent.email = emailTextBox.Text.Trim();
            Abonent.CardId = AbnCardTextEdit.Text.Trim();
            Abonent.isBlocked = blockedCheckBox.Checked;
            // The core fields go through update before updateAbonentSettings, so the extended-info
            // save and plugin afterAbonentUpdated hooks run after this call.
            Abonent.update();
            updateAbonentSettings();
            afterAbonentUpdated();
            // Setting OK here is what makes edit return true.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
