/*
 * Runs document commands (CHECK, UNSIGN, PURGE, WIZARD) through engine.performAction on a document
 * that newSelectedDocument inserts into DOCS, writes to the file store and selects in the main
 * form's list. Assertions then read DOCS, DOC_SIGNATURES and DOC_HISTORY, the file store and the
 * list. Other tests call the form's private preview and fast-search handlers by reflection, or
 * check which documents a folder lists. Dialogs that a command opens are answered through
 * CourierStartFixture.Answer, which each test sets to null again in finally. The wizard test also
 * adds keys and certificates to the current user's stores and removes them afterwards.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.util;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Команды над документом через плагины хоста по умолчанию (DefaultDocumentPlugin и др.), на документе, выбранном в списке.</summary>
    [Collection("start")]
    public class HostDocumentsTests
    {
        /// <summary>
        /// The shared fixture; its Form is the main window, whose DocList and PreviewArea the tests
        /// drive.
        /// </summary>
        private CourierStartFixture f;
        private CourierEngine engine { get { return CourierEngine.Instance; } }

        public HostDocumentsTests(CourierStartFixture f) { this.f = f; }

        /// <summary>Исходящий документ типа без своих плагинов, с файлом в хранилище, выбранный в списке "Все исходящие".</summary>
        private CourierDocument newSelectedDocument(string name, string state, int recipientId, string folder = "DRAFT_ALL")
        {
            // The HOSTDOC type, with empty code and version, is inserted only if missing.
            // Documents take MAX(DT_ID) of that type, so extra rows of it would still give one id.
            if (DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOC_TYPES WHERE DT_TYPE='HOSTDOC'") == 0)
                DBHelper.execute("INSERT INTO DOC_TYPES (DT_TYPE, DT_CODE, DT_VERSION) VALUES ('HOSTDOC', '', '')");
            // @param1 serves as both the file name and the GUID, and the sender is always the
            // local organisation.
            DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_DESCRIPTION, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_GUID, DOC_TYPE_ID) "
                + "VALUES (@param1, 'Документ', GETDATE(), @param2, @param3, @param4, @param1, (SELECT MAX(DT_ID) FROM DOC_TYPES WHERE DT_TYPE='HOSTDOC'))", name, engine.LocalOrganization.Id, recipientId, state);
            // The new document's id is taken as the highest DOC_ID, which holds while ids only
            // grow.
            int id = DBHelper.executeScalar<int>("SELECT MAX(DOC_ID) FROM DOCS");
            // The bytes are encoded in code page 1251 to match the XML declaration, and the name
            // goes into the Текст attribute.
            engine.Filestore.writeFile(id, name, Encoding.GetEncoding(1251).GetBytes("<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ Текст=\"" + name + "\"/></Файл>"));
            // Choosing the folder reloads the list. Clearing the selection first leaves the new
            // document as the only selected one, and Single throws unless it is listed exactly
            // once.
            CourierGUI.Instance.selectFolder(folder);
            f.Form.DocList.SelectedItems.Clear();
            ListViewItem item = f.Form.DocList.Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == id);
            item.Selected = true;
            // The list item's own CourierDocument is returned, so tests work on the object the
            // commands see.
            return (CourierDocument)item.Tag;
        }

        private static string state(int id)
        {
            return DBHelper.executeScalar<string>("SELECT DOC_STATE FROM DOCS WHERE DOC_ID=@param1", id);
        }

        [Fact]
        public void Check_WithoutFormatCheck_MarksTheDraftChecked()
        {
            CourierDocument doc = newSelectedDocument("check.xml", "DRAFT", engine.LocalOrganization.Id);
            // A draft of a type without its own plugins goes through the host's CHECK and must
            // come out CHECKED.
            Assert.True(engine.performAction("CHECK"));
            Assert.Equal("CHECKED", state(doc.Id));
        }

        [Fact]
        public void Unsign_RemovesTheSignatures_ReasonInHistory()
        {
            CourierDocument doc = newSelectedDocument("unsign.xml", "SIGNED", engine.LocalOrganization.Id, "SIGNED");
            // One signature row with DS_FLAGS 1 and a one-byte body gives UNSIGN something to
            // remove.
            DBHelper.execute("INSERT INTO DOC_SIGNATURES (DS_DOC_ID, DS_CERT_THUMB, DS_FIO, DS_FLAGS, DS_FILE) VALUES (@param1, 'AA', 'Руководитель', 1, @param2)", doc.Id, new byte[] { 1 });
            // The handler types the reason into the first TextBox of the dialog and answers OK;
            // forms without a text box get null.
            CourierStartFixture.Answer = form =>
            {
                TextBox reason = form.Controls.OfType<TextBox>().FirstOrDefault();
                if (reason == null) return null;
                reason.Text = "Ошибка в реквизитах";
                return DialogResult.OK;
            };
            try
            {
                Assert.True(engine.performAction("UNSIGN"));
            }
            finally { CourierStartFixture.Answer = null; }
            Assert.Equal("DRAFT", state(doc.Id));
            Assert.Empty(doc.getSignatures());
            // The history row of type UNSIGN must join the fixed prefix and the reason typed
            // above.
            Assert.Equal("Отзыв ЭП. Причина: Ошибка в реквизитах", DBHelper.executeScalar<string>("SELECT DH_COMMENT FROM DOC_HISTORY WHERE DH_DOC_ID=@param1 AND DH_TYPE='UNSIGN'", doc.Id));
        }

        [Fact]
        public void Attachments_RemovedFromTheList_PowerOfAttorneyKept_PurgeRemovesFileAndAttachments()
        {
            CourierDocument doc = newSelectedDocument("attach.xml", "DELETED", engine.LocalOrganization.Id, "DELETED");
            int note = doc.attachFile("note.txt", Encoding.ASCII.GetBytes("note"));
            // The third argument marks the second file as a power of attorney, the one attachment
            // that deleting must keep.
            int warrant = doc.attachFile("warrant.xml", Encoding.ASCII.GetBytes("<warrant/>"), "доверенность");
            DBHelper.execute("UPDATE DOCS SET DOC_STATE='DRAFT' WHERE DOC_ID=@param1", doc.Id);
            // the attachments list's "Удалить" (CourierGUI.attachmentsMenu_ItemClicked)
            var plugin = engine.PluginsManager.getDocPlugin(doc);
            // Both deletions report success, yet afterwards only the power of attorney is still
            // attached.
            Assert.True(plugin.performAction("DELETE_ATTACHMENT", note.ToString()));
            Assert.True(plugin.performAction("DELETE_ATTACHMENT", warrant.ToString()));
            Assert.Equal(new[] { "warrant.xml" }, doc.getAttachments().Select(a => a.FileName));

            // The document goes back to DELETED and is reselected in that folder, where PURGE is
            // run.
            DBHelper.execute("UPDATE DOCS SET DOC_STATE='DELETED' WHERE DOC_ID=@param1", doc.Id);
            CourierGUI.Instance.selectFolder("DELETED");
            f.Form.DocList.SelectedItems.Clear();
            f.Form.DocList.Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == doc.Id).Selected = true;
            Assert.True(engine.performAction("PURGE"));
            // Purging sets DOC_PURGED, removes the file from the store and drops the attachments
            // and the list item.
            Assert.True(DBHelper.executeScalar<bool>("SELECT DOC_PURGED FROM DOCS WHERE DOC_ID=@param1", doc.Id));
            Assert.Null(engine.Filestore.readFile(doc.Id, "attach.xml", false));
            Assert.Empty(doc.getAttachments());
            Assert.DoesNotContain(f.Form.DocList.Items.Cast<ListViewItem>(), i => ((CourierDocument)i.Tag).Id == doc.Id);
        }

        [Fact]
        public void DocumentList_ShowsTheCurrentOrganisationsOutgoingDocumentsOnly()
        {
            // A second organisation is needed so that documents can run both ways between it and
            // the local one.
            CourierAbonent other = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Другая", type = "НП", code = "7705000001", email = "", subjectIdentifier = "", extendedInfo = "<extInfo/>" };
            other.insert();
            CourierDocument sent = newSelectedDocument("to_other.xml", "DRAFT", other.Id);
            // The copy keeps the document type but is sent from the other organisation to the
            // local one; the DRAFT folder must list the local organisation's outgoing draft and
            // leave this one out.
            DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_TYPE_ID) SELECT 'others.xml', GETDATE(), @param1, @param2, 'DRAFT', DOC_TYPE_ID FROM DOCS WHERE DOC_ID=@param3",
                other.Id, engine.LocalOrganization.Id, sent.Id);
            CourierGUI.Instance.selectFolder("DRAFT");
            string[] listed = f.Form.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).filename).ToArray();
            Assert.Contains("to_other.xml", listed);
            Assert.DoesNotContain("others.xml", listed);
        }

        [Fact]
        public void Preview_SeveralSelected_TheirNamesListedAsText()
        {
            CourierDocument first = newSelectedDocument("multi_first.xml", "DRAFT", engine.LocalOrganization.Id);
            // The ampersand in the new name must come out as &amp; in the preview page.
            DBHelper.execute("UPDATE DOCS SET DOC_FILENAME='R&D report.xml' WHERE DOC_ID=@param1", first.Id);
            newSelectedDocument("multi_second.xml", "DRAFT", engine.LocalOrganization.Id);
            // newSelectedDocument clears the selection, so the first document is selected again to
            // get two selected items.
            f.Form.DocList.Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == first.Id).Selected = true;
            // The multi-selection page is read from tmp/multi.htm in code page 1251 and must list
            // both names as bold paragraphs.
            string page = File.ReadAllText(Path.Combine(Application.StartupPath, "tmp/multi.htm"), Encoding.GetEncoding(1251));
            Assert.Contains("<p class=\"boldlink12\">R&amp;D report.xml</p>", page);
            Assert.Contains("<p class=\"boldlink12\">multi_second.xml</p>", page);
        }

        [Fact]
        public void Preview_FirstNavigationOfThePreview_LetThrough()
        {
            // The preview must not have navigated yet, so this call is its first navigation, which
            // the private handler must not cancel.
            Assert.Null(f.Form.PreviewArea.Url);
            WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new System.Uri("file://" + Application.StartupPath + "/html/empty.htm"), "");
            f.Form.GetType().GetMethod("PreviewArea_Navigating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f.Form, new object[] { f.Form.PreviewArea, e });
            Assert.False(e.Cancel);
        }

        [Fact]
        public void FastSearchBox_EditingKeysLeftToTheBox_ReturnSearches()
        {
            System.Reflection.MethodInfo keyDown = f.Form.GetType().GetMethod("fastSearchEdit_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Delete, Left, Home and End must stay unhandled so the box edits its text; the key
            // name is the assertion's message.
            foreach (Keys key in new[] { Keys.Delete, Keys.Left, Keys.Home, Keys.End })
            {
                KeyEventArgs e = new KeyEventArgs(key);
                keyDown.Invoke(f.Form, new object[] { null, e });
                Assert.False(e.Handled, key.ToString());
            }
            KeyEventArgs enter = new KeyEventArgs(Keys.Return);
            // Return, unlike the editing keys, must be marked handled.
            keyDown.Invoke(f.Form, new object[] { null, enter });
            Assert.True(enter.Handled);
        }

        // a fixed serial number: a random one may start with a zero byte, which Mono's CMS writer refuses
        private static X509Certificate2 makeCert(string name, int serial)
        {
            string p12 = Path.Combine(Path.GetTempPath(), name + ".p12");
            // Same as the certificate helper used for CMS tests: a self-signed exchange key with a
            // fixed serial in NAME.p12 under the password "pwd".
            Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"CN=" + name + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return new X509Certificate2(p12, "pwd", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public void Wizard_SignsAndEncryptsAnExistingDocument_SignatureChecked()
        {
            X509Certificate2 signer = makeCert("courier_test_wizard_signer", 1011), inspector = makeCert("courier_test_wizard_inspector", 1012);
            // the signer's key where Mono's store looks for it: the key pair under the certificate's name in the store
            var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(new Mono.Security.X509.X509Certificate(signer.RawData).Hash) });
            key.ImportParameters(((RSA)signer.PrivateKey).ExportParameters(true));
            key.PersistKeyInCsp = true;
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            // a run stopped midway leaves its certificate, kept under the same name (subject, serial)
            store.RemoveRange(store.Certificates.Find(X509FindType.FindBySubjectName, "courier_test_wizard_signer", false));
            // Only the DER is added to the store, so the private key has to come from the
            // container above.
            store.Add(new X509Certificate2(signer.RawData));
            // the recipient's certificate is trusted (its chain is checked before encrypting)
            X509Store root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            root.Open(OpenFlags.ReadWrite);
            // Earlier copies under the inspector's name are removed before the certificate is
            // added to the root store.
            root.RemoveRange(root.Certificates.Find(X509FindType.FindBySubjectName, "courier_test_wizard_inspector", false));
            root.Add(new X509Certificate2(inspector.RawData));
            // the recipient (the tax office) with its encryption certificate
            CourierAbonent office = new CourierAbonent(engine.getDBConnection()) { Name = "ИФНС Тест", type = "НО", code = "7701", email = "", subjectIdentifier = "7701", extendedInfo = "<extInfo/>" };
            office.insert();
            // The tax office gets a user with role 2 and an encryption certificate
            // (CERT_CRYPT_FLAG 1, CERT_SIGN_RIGHTS 0). The current user's signer certificate has
            // signing rights 1.
            DBHelper.execute("INSERT INTO USERS (USER_LOGIN, USER_NAME, USER_POSITION, USER_ABN_ID, USER_ROLE_ID) VALUES ('inspector', 'Инспектор', '', @param1, 2)", office.Id);
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_CRYPT_FLAG, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES ((SELECT MAX(USER_ID) FROM USERS), @param1, 1, 0, 'Инспектор', @param2, @param3, @param4)",
                inspector.Thumbprint, inspector.NotBefore, inspector.NotAfter, inspector.RawData);
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_CRYPT_FLAG, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 1, 1, 'Руководитель', @param3, @param4, @param5)",
                engine.User.Id, signer.Thumbprint, signer.NotBefore, signer.NotAfter, signer.RawData);
            // the organisation's exchange server, found by the domain of its e-mail
            new CourierAbonent(engine.getDBConnection()) { Name = "Сервер обмена", type = "СОЭД", code = "2AE", email = "postserver@courier.test", subjectIdentifier = "2AE", extendedInfo = "<extInfo/>" }.insert();
            string oldEmail = engine.LocalOrganization.email;
            // The local organisation's e-mail is moved to the exchange server's domain for the run
            // and restored in finally.
            engine.LocalOrganization.email = "org@courier.test";
            CourierDocument doc = newSelectedDocument("wizard.xml", "CHECKED", office.Id);
            CourierStartFixture.Answer = form =>
            {
                ChooseCertForm choose = form as ChooseCertForm;
                if (choose == null) return null;
                // The choice dialog must pick the signer, whose thumbprint is in the list's fifth
                // column.
                foreach (ListViewItem i in choose.CertList.Items) i.Selected = i.SubItems[4].Text == signer.Thumbprint;
                return DialogResult.OK;
            };
            try
            {
                Assert.True(engine.performAction("WIZARD"));
            }
            finally
            {
                CourierStartFixture.Answer = null;
                engine.LocalOrganization.email = oldEmail;
                // Removing the certificates and then setting PersistKeyInCsp to false before Clear
                // deletes the key container as well, so the next run starts from empty stores.
                store.Remove(new X509Certificate2(signer.RawData));
                store.Close();
                root.Remove(new X509Certificate2(inspector.RawData));
                root.Close();
                key.PersistKeyInCsp = false;
                key.Clear();
            }
            // signed by the chosen certificate, the container for sending encrypted for the recipient; sending declined
            Assert.Equal("CRYPTED", state(doc.Id));
            CourierSignature signature = doc.getSignatures().Single();
            Assert.Equal(signer.Thumbprint, signature.check(false).Thumbprint);
            Assert.NotNull(engine.Filestore.readFile(doc.Id, "wizard.xml.zip", false));
        }
    }
}
