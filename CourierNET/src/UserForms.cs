/*
 * Defines three dialogs built on CourierDialogBase, whose okButton each of them wires up.
 * CreateAbonentForm checks the required fields and inserts a new abonent through Engine's
 * connection. EditUserForm fills its fields from User on Load and writes them back when OK is
 * clicked. ChooseOrgLoginForm lists the users that are not deleted, with their organizations, and
 * returns the chosen login and abonent id. Two static helpers sit alongside: one ORs default sign
 * rights into a certificate, the other queries the organizations of one type for a given login.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET
{
    /// <summary>
    /// Новый абонент: тип (из заданного списка или всех типов справочника подписей), код, наименование, e-mail.
    /// </summary>
    public class CreateAbonentForm : CourierDialogBase
    {
        /// <summary>Идентификатор участника ЭДО клиента сервиса счетов-фактур: "2", код оператора и до 43 символов.</summary>
        public static readonly Regex SFClientPattern = new Regex(@"^2[0-9A-Z]{2}[-0-9A-Za-z]{1,43}$");

        /// <summary>
        /// Must be set before OK is clicked, since okButton_Click opens its DB connection through
        /// it.
        /// </summary>
        public CourierEngine Engine { get; set; }
        public CourierAbonent createdAbonent { get; private set; }
        /// <summary>
        /// DropDown style allows free text, so the type need not be one of the listed items.
        /// </summary>
        private ComboBox typeBox = new ComboBox { Location = new Point(150, 12), Width = 290, DropDownStyle = ComboBoxStyle.DropDown };
        private TextBox codeBox = new TextBox { Location = new Point(150, 44), Width = 290 };
        private TextBox nameBox = new TextBox { Location = new Point(150, 76), Width = 290 };
        private TextBox emailBox = new TextBox { Location = new Point(150, 108), Width = 290 };

        /// <summary>
        /// With no list, the type box starts empty until setSelectedAbnType or typing fills it.
        /// </summary>
        public CreateAbonentForm() : this(null) { }

        public CreateAbonentForm(List<string> types)
        {
            Text = "Новый абонент";
            ClientSize = new Size(460, 190);
            Controls.AddRange(new Control[] {
                new Label { Text = "Тип", AutoSize = true, Location = new Point(12, 15) }, typeBox,
                new Label { Text = "Код (ИНН)", AutoSize = true, Location = new Point(12, 47) }, codeBox,
                new Label { Text = "Наименование", AutoSize = true, Location = new Point(12, 79) }, nameBox,
                new Label { Text = "E-mail", AutoSize = true, Location = new Point(12, 111) }, emailBox });
            if (types != null) typeBox.Items.AddRange(types.Cast<object>().ToArray());
            // With None, OK no longer closes the form by itself. The handler closes it only after
            // the checks pass and the insert succeeds.
            okButton.DialogResult = DialogResult.None;
            okButton.Click += okButton_Click;
        }

        /// <summary>
        /// Adds the type to the list if it is missing, so SelectedItem can always be set.
        /// </summary>
        public void setSelectedAbnType(string type)
        {
            if (!typeBox.Items.Contains(type)) typeBox.Items.Add(type);
            typeBox.SelectedItem = type;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Type, code and name must be non-blank after trimming, while e-mail may stay empty.
            // On failure the form stays open.
            if (typeBox.Text.Trim() == "" || codeBox.Text.Trim() == "" || nameBox.Text.Trim() == "")
            {
                GenericArmGUI.getInstance().showWarningMessage("Заполните тип, код и наименование абонента!");
                return;
            }
            CourierAbonent abn = new CourierAbonent(Engine.getDBConnection());
            abn.type = typeBox.Text.Trim();
            abn.code = codeBox.Text.Trim();
            abn.Name = nameBox.Text.Trim();
            abn.email = emailBox.Text.Trim();
            abn.subjectIdentifier = "";
            // The card id is set equal to the code, and subjectIdentifier is left empty.
            abn.CardId = abn.code;
            // If insert throws, createdAbonent keeps its old value and the form stays open.
            abn.insert();
            createdAbonent = abn;
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    /// <summary>
    /// Пользователь: имя, должность, роль, сертификаты и их права подписи.
    /// </summary>
    public class EditUserForm : CourierDialogBase
    {
        public CourierEngine Engine { get; set; }
        /// <summary>
        /// Both Engine and User must be set before showing, because fill reads them on Load.
        /// </summary>
        public CourierUser User { get; set; }
        private TextBox nameBox = new TextBox { Location = new Point(150, 12), Width = 290 };
        private TextBox positionBox = new TextBox { Location = new Point(150, 44), Width = 290 };
        private ComboBox roleBox = new ComboBox { Location = new Point(150, 76), Width = 290, DropDownStyle = ComboBoxStyle.DropDownList };
        private TextBox phoneBox = new TextBox { Location = new Point(150, 108), Width = 290 };
        private ListView certList = new ListView { View = View.Details, Location = new Point(12, 142), Size = new Size(430, 100), FullRowSelect = true };

        public EditUserForm()
        {
            Text = "Пользователь";
            ClientSize = new Size(460, 302);
            certList.Columns.Add("Сертификат", 200);
            certList.Columns.Add("Права", 220);
            Controls.AddRange(new Control[] {
                new Label { Text = "Имя", AutoSize = true, Location = new Point(12, 15) }, nameBox,
                new Label { Text = "Должность", AutoSize = true, Location = new Point(12, 47) }, positionBox,
                new Label { Text = "Роль", AutoSize = true, Location = new Point(12, 79) }, roleBox,
                new Label { Text = "Телефон", AutoSize = true, Location = new Point(12, 111) }, phoneBox, certList });
            Load += (s, e) => fill();
            // save runs on OK. This class does not change okButton's DialogResult.
            okButton.Click += (s, e) => save();
        }

        private void fill()
        {
            Text = "Пользователь " + User.login;
            nameBox.Text = User.name;
            positionBox.Text = User.position;
            phoneBox.Text = User.phone;
            // Only an admin can change the role. For anyone else the box is disabled, but it still
            // shows the current role, so save writes the same id back.
            bool admin = Engine.User != null && Engine.User.isAdmin();
            roleBox.Enabled = admin;
            foreach (CourierUserRole r in AGenericDBRecord.getAll<CourierUserRole>("", "ROLE_NAME"))
            {
                roleBox.Items.Add(new TextAndValueItem(r.Name, r.Id.ToString()));
                // Selects the user's current role. If no role id matches, nothing is selected and
                // save leaves userRoleId unchanged.
                if (r.Id == User.userRoleId) roleBox.SelectedIndex = roleBox.Items.Count - 1;
            }
            foreach (CourierCert c in AGenericDBRecord.getAll<CourierCert>("CERT_USER_ID=@param1", "CERT_ID", User.Id))
                certList.Items.Add(new ListViewItem(new[] { c.OwnerFIO + " (" + c.EndDate?.ToString("dd.MM.yyyy") + ")", Engine.SignRights.getSignRightsString(c.SignRights) }));
        }

        private void save()
        {
            User.name = nameBox.Text.Trim();
            User.position = positionBox.Text.Trim();
            User.phone = phoneBox.Text.Trim();
            TextAndValueItem role = roleBox.SelectedItem as TextAndValueItem;
            // Parses the value back from the r.Id.ToString() string that fill stored in the item.
            if (role != null) User.userRoleId = int.Parse(role.value);
            User.update();
        }

        /// <summary>Права по умолчанию для нового сертификата: все права, отмеченные "по умолчанию" и подходящие типу абонента.</summary>
        public static void addDefaultCertFlags(CourierCert cert, CourierAbonent abn)
        {
            foreach (CourierSignRight right in CourierEngine.Instance.SignRights.SignRights)
                if (right.IsSetByDefault && right.isSuitableForAbnType(abn.type))
                    cert.SignRights |= right.Flag;
        }
    }

    /// <summary>
    /// Выбор логина и организации существующего пользователя (для клонирования пользователя).
    /// </summary>
    public class ChooseOrgLoginForm : CourierDialogBase
    {
        /// <summary>
        /// Set only when chooseLogin returns a login. On cancel it keeps its previous value.
        /// </summary>
        public int choosenAbnId { get; private set; }
        private ListView list = new ListView { View = View.Details, Location = new Point(12, 12), Size = new Size(430, 150), FullRowSelect = true, MultiSelect = false };

        public ChooseOrgLoginForm()
        {
            Text = "Выбор пользователя";
            list.Columns.Add("Логин", 120);
            list.Columns.Add("Организация", 300);
            Controls.Add(list);
        }

        /// <summary>Организации заданного типа, в которых есть пользователь с данным логином: строки ABONENTS с USER_LOGIN.</summary>
        public static List<Dictionary<string, object>> getLocalOrganizationsList(string login, string abnType)
        {
            // Leaves out deleted users and deleted abonents, matches login to @param1 and the
            // abonent type to @param2, and sorts by organization name.
            return DBHelper.executeQuery("SELECT ABONENTS.*, USER_LOGIN FROM ABONENTS JOIN USERS ON USER_ABN_ID=ABN_ID WHERE USER_LOGIN=@param1 AND USER_DELETED=0 AND ABN_DELETED=0 AND ABN_TYPE=@param2 ORDER BY ABN_NAME", login, abnType);
        }

        /// <summary>Выбор: логин или null, если выбор отменен.</summary>
        public string chooseLogin()
        {
            foreach (Dictionary<string, object> r in DBHelper.executeQuery("SELECT USER_LOGIN, USER_ABN_ID, ABN_NAME FROM USERS JOIN ABONENTS ON USER_ABN_ID=ABN_ID WHERE USER_DELETED=0 AND ABN_DELETED=0 ORDER BY USER_LOGIN"))
                list.Items.Add(new ListViewItem(new[] { (string)r["USER_LOGIN"], (string)r["ABN_NAME"] }) { Tag = r["USER_ABN_ID"] });
            // Returns null on cancel, and also when OK is pressed with no row selected.
            if (ShowDialog() != DialogResult.OK || list.SelectedItems.Count == 0) return null;
            // Convert.ToInt32 accepts whatever integer type the query returned for USER_ABN_ID.
            choosenAbnId = Convert.ToInt32(list.SelectedItems[0].Tag);
            return list.SelectedItems[0].Text;
        }
    }
}
