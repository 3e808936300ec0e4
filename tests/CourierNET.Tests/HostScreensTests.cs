/*
 * Opens host windows through their commands and works them through CourierStartFixture.Answer,
 * which the fixture timer calls for each modal form it finds. Answer reads a form or fills it,
 * then returns the result to set. Null means Cancel, and DialogResult.None leaves the form open.
 * Every test clears Answer in finally, so later dialogs are cancelled again. Private controls are
 * reached by reflection through field<T>. Tests that change shared state, such as column layout or
 * the current user, restore it in finally.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Окна хоста из их команд: справочник, список организаций, карточка пользователя, история организации.</summary>
    [Collection("start")]
    public class HostScreensTests
    {
        private CourierEngine engine { get { return CourierEngine.Instance; } }

        public HostScreensTests(CourierStartFixture f) { }

        [Fact]
        public void Reference_EntryChosenInReferenceForm()
        {
            // Two entries in one category. The dialog must list both.
            DBHelper.execute("INSERT INTO REFERENCE (REF_CATEGORY, REF_KEY, REF_VALUE, REF_VAL2) VALUES ('Физлица', '500100732259', 'Иванов И.И.', 'Директор')");
            DBHelper.execute("INSERT INTO REFERENCE (REF_CATEGORY, REF_KEY, REF_VALUE, REF_VAL2) VALUES ('Физлица', '771234567890', 'Петров П.П.', 'Бухгалтер')");
            int shown = 0;
            bool buttonsInside = false;
            // Records the item count and whether both buttons fit inside the client width. It then
            // selects the entry with the second key and confirms.
            CourierStartFixture.Answer = f =>
            {
                ReferenceForm r = f as ReferenceForm;
                // Any other modal form is cancelled.
                if (r == null) return null;
                shown = r.refListView.Items.Count;
                buttonsInside = r.okButton.Right <= r.ClientSize.Width && r.cancelButton.Right <= r.ClientSize.Width;
                r.refListView.Items.Cast<ListViewItem>().Single(i => ((CourierRefEntry)i.Tag).Key == "771234567890").Selected = true;
                return DialogResult.OK;
            };
            try
            {
                CourierRefEntry e = CourierGUI.Instance.getReferenceEntry("Физлица");
                Assert.Equal(2, shown);
                Assert.True(buttonsInside);
                // The chosen entry's value is read back through its "ФИО" column.
                Assert.Equal("Петров П.П.", e.getColumnValue("ФИО"));
            }
            finally { CourierStartFixture.Answer = null; }
        }

        [Fact]
        public void Organisations_ListedInAbonentsForm_UserCardOpened()
        {
            string[] listed = null;
            string userLogin = null;
            CourierStartFixture.Answer = f =>
            {
                // Controls.Find with true searches nested containers for the named list.
                if (f is AbonentsForm)
                    listed = ((ListView)f.Controls.Find("abonentsListView", true).Single()).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                if (f is EditUserForm) userLogin = ((EditUserForm)f).User.login;
                // Null cancels each window once it has been read, so both calls return.
                return null;
            };
            try
            {
                engine.performWebAction("#cc_edit_abonents");
                engine.editCurrentUser();
            }
            finally { CourierStartFixture.Answer = null; }
            // Asserted after finally, so Answer is already cleared when an assertion fails.
            Assert.Contains(engine.LocalOrganization.Name, listed);
            Assert.Equal("sa", userLogin);
        }

        [Fact]
        public void DocListColumns_WidthAndOrderKeptWhenTheFolderIsShownAgain()
        {
            CourierGUI gui = CourierGUI.Instance;
            ListView list = MelveLin.GUI.GenericArmGUI.DocList;
            gui.selectFolder("DRAFT");
            // The list is shared by every test, so the width is saved here and restored in
            // finally.
            int width = list.Columns[1].Width;
            try
            {
                list.Columns[1].Width = 321;
                // Moving column 4 to display position 1 pushes column 1 from position 1 to 2.
                list.Columns[4].DisplayIndex = 1;
                // Leaving the folder and coming back must keep the width and the order.
                gui.selectFolder("DOCMAIN");
                gui.selectFolder("DRAFT");
                Assert.Equal(321, list.Columns[1].Width);
                Assert.Equal(1, list.Columns[4].DisplayIndex);
                Assert.Equal(2, list.Columns[1].DisplayIndex);
            }
            finally
            {
                list.Columns[1].Width = width;
                list.Columns[4].DisplayIndex = 4;
                gui.selectFolder("DOCMAIN");
            }
        }

        [Fact]
        public void MultiUserHistory_ShowsTheOrganisationsDocumentHistory()
        {
            DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_DESCRIPTION, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_TYPE_ID) "
                + "VALUES ('history.xml', 'История', GETDATE(), @param1, @param1, 'DRAFT', (SELECT MIN(DT_ID) FROM DOC_TYPES))", engine.LocalOrganization.Id);
            // A history row for the document just inserted, written by the current user.
            DBHelper.execute("INSERT INTO DOC_HISTORY (DH_DOC_ID, DH_TYPE, DH_COMMENT, DH_ALERT_LEVEL, DH_USER_ID) VALUES ((SELECT MAX(DOC_ID) FROM DOCS), 'INFO', 'Документ создан', 'INFO', @param1)", engine.User.Id);
            CourierGUI.Instance.showOrgHistoryForm();
            // The form is found after the call returns, so it is shown modelessly and the timer
            // leaves it open.
            Form history = Application.OpenForms.Cast<Form>().OfType<MultiUserHistoryForm>().Single();
            try
            {
                ListView list = (ListView)history.Controls.Find("historyList", true).Single();
                // Sub-item 3 holds the file name and sub-item 2 holds the comment.
                Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[3].Text == "history.xml" && i.SubItems[2].Text == "Документ создан");
            }
            finally { history.Close(); }
        }
    
        [Fact]
        public void ReferencePicker_KeyShownAsItsValue_KeptWhenTheFieldIsLeft()
        {
            DBHelper.execute("INSERT INTO REFERENCE (REF_CATEGORY, REF_KEY, REF_VALUE) VALUES ('Банки', '044525225', 'ПАО Сбербанк')");
            ReferencePickerWithDropdown picker = new ReferencePickerWithDropdown { ReferenceCategory = "Банки", XmlTagName = "Bank" };
            // Setting the key shows the key's value in the text box.
            picker.setValue("044525225");
            Assert.Equal("ПАО Сбербанк", picker.textBox.Text);
            // focus leaves the field
            typeof(ReferencePickerWithDropdown).GetMethod("textBox_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(picker, new object[] { picker.textBox, System.EventArgs.Empty });
            Assert.Equal("044525225", picker.SelectedKey);
        }

        [Fact]
        public void FormState_FieldAfterATaggedGroup_RestoredFromTheSavedXml()
        {
            // A tagged group is placed ahead of a tagged field. Clearing the field and restoring
            // the state must bring "2" back from the XML.
            Panel form = new Panel();
            CourierUserControl group = new CourierUserControl { XmlTagName = "Group" };
            group.Controls.Add(new CourierTextBox { XmlTagName = "Inner", Text = "1" });
            CourierTextBox after = new CourierTextBox { XmlTagName = "After", Text = "2" };
            form.Controls.Add(group);
            form.Controls.Add(after);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Form/>");
            VisualComponentUtils.saveControlsState(form, doc.DocumentElement);
            after.Text = "";
            VisualComponentUtils.restoreControlsState(form, doc.DocumentElement);
            Assert.Equal("2", after.Text);
        }

        [Fact]
        public void ImportDialog_ClosesOnCancelAfterTheDriveListIsShown()
        {
            DialogResult? onCancel = null;
            CourierStartFixture.Answer = f =>
            {
                ExtChooseFileDlg d = f as ExtChooseFileDlg;
                // onCancel being set makes the script run once. Later ticks simply cancel.
                if (d == null || onCancel.HasValue) return null;
                // DialogResult.None keeps the dialog open while a folder is still being read.
                if (field<bool>(d, "isReadingFolder")) return DialogResult.None;
                // the drive list (the up row of a drive root), then Cancel
                typeof(ExtChooseFileDlg).GetMethod("selectDirectory", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(d, new object[] { null });
                field<Button>(d, "cancelBtn").PerformClick();
                // Captures the result set by the Cancel button itself, before the timer overwrites
                // it.
                onCancel = d.DialogResult;
                return null;
            };
            // execute returns false when the dialog is cancelled.
            try { Assert.False(new ExtChooseFileDlg().execute("*.xml", new DefaultFileParsingFilter())); }
            finally { CourierStartFixture.Answer = null; }
            Assert.Equal(DialogResult.Cancel, onCancel);
        }

        /// <summary>Private fields of a form (its text boxes and buttons) set or pressed as the user does.</summary>
        private static T field<T>(Form f, string name)
        {
            // For an unknown name GetField returns null and GetValue throws, so a renamed control
            // fails the test.
            return (T)f.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
        }

        [Fact]
        public void Organisation_CreatedFromItsCommand_UserAddedOnItsCard_ThenSwitchedTo()
        {
            // Flags keep each step to a single run across the timer's repeated ticks.
            bool added = false, filled = false;
            CourierStartFixture.Answer = f =>
            {
                // the new organisation's card: its user list's "add", then closed
                EditAbonentForm card = f as EditAbonentForm;
                if (card != null && !added)
                {
                    added = true;
                    card.AdditionalTabControl.SelectedTab = card.tabPageUsers;
                    // BeginInvoke posts the click so the current tick returns first. The modal
                    // CreateUserForm that the click opens then runs its own loop, and the timer
                    // keeps ticking. None keeps the card open.
                    card.BeginInvoke((System.Action)card.addUserButton.PerformClick);
                    return DialogResult.None;
                }
                // The card stays open while a CreateUserForm is shown, and is cancelled
                // afterwards.
                if (card != null) return Application.OpenForms.OfType<CreateUserForm>().Any() ? DialogResult.None : DialogResult.Cancel;
                if (f is CreateUserForm && !filled)
                {
                    filled = true;
                    foreach (string[] v in new[] { new[] { "loginTextBox", "second" }, new[] { "nameTextBox", "Петров П.П." }, new[] { "positionTextBox", "Бухгалтер" } })
                        field<TextBox>(f, v[0]).Text = v[1];
                    f.BeginInvoke((System.Action)field<Button>(f, "okButton").PerformClick);
                }
                if (f is CreateUserForm) return DialogResult.None;
                // Any other modal window is cancelled.
                if (!(f is CreateAbonentForm)) return null;
                foreach (string[] v in new[] { new[] { "codeBox", "7705556667" }, new[] { "nameBox", "ООО Вторая" } })
                    field<TextBox>(f, v[0]).Text = v[1];
                ((CreateAbonentForm)f).okButton.PerformClick();
                // Returns the result that the OK click set, so the timer does not replace it.
                return f.DialogResult;
            };
            int firstId = engine.LocalOrganization.Id;
            try
            {
                // The command names the type of the organisation it creates.
                engine.performWebAction("#cc_create_abonent_НП");
                int secondId = DBHelper.executeScalar<int>("SELECT ABN_ID FROM ABONENTS WHERE ABN_CODE='7705556667'");
                // The command is "#cc_switch_user_" followed by the login, '_' and the
                // organisation Id.
                engine.performWebAction("#cc_switch_user_second_" + secondId);
                Assert.Equal("second|ООО Вторая", engine.User.login + "|" + engine.LocalOrganization.Name);
            }
            finally
            {
                CourierStartFixture.Answer = null;
                // Switched back in finally, so later tests again see sa and the first
                // organisation.
                engine.performWebAction("#cc_switch_user_sa_" + firstId);
            }
            Assert.Equal(firstId, engine.LocalOrganization.Id);
        }
    }
}
