/*
 * Drives the taxpayer's letter from creation to sending. Timers tick inside the modal loop of
 * createDoc or of an action, fill the LetterForm, press its private OK button and answer other
 * dialogs, so each call returns only after the forms close. taxpayer rewrites the local
 * organisation before each test, and the tests add tax office abonents through ExchangeTests. The
 * send test adds a local portal server, a temporary inspector user and certificates, and removes
 * the user and the certificates again in finally. Stored letters are read back from the file store
 * as windows-1251 text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.util;
using SOEDHttpPortal;
using Xunit;

namespace Plugin018.Tests
{
    /// <summary>The taxpayer's letter to the tax office (NALOGLetter, "Письмо налогоплательщика"), written in LetterForm.</summary>
    [Collection("host")]
    public class NalogLetterTests
    {
        /// <summary>The letter form, when it shows, is filled and (once ready says so, at most 10 s) its OK pressed; other dialogs are answered OK.</summary>
        private static void withLetterForm(Action<LetterForm> fill, Func<LetterForm, bool> ready, Action run)
        {
            // Every 150 ms tick presses OK on any other visible modal form. The first visible
            // LetterForm is filled and starts the stopwatch. A later tick presses OK once ready
            // returns true or 10 s have passed, and stopping the stopwatch ensures OK is pressed
            // only once. run blocks in the modal loop whose messages drive this timer.
            LetterForm form = null;
            Stopwatch shown = new Stopwatch();
            using (Timer t = new Timer { Interval = 150 })
            {
                t.Tick += delegate
                {
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !(f is LetterForm)).ToList())
                        other.DialogResult = DialogResult.OK;
                    // The assignment inside the condition catches the form on the first tick it is
                    // visible, so fill runs once.
                    if (form == null && (form = Application.OpenForms.OfType<LetterForm>().FirstOrDefault(f => f.Visible)) != null)
                    {
                        fill(form);
                        shown.Start();
                    }
                    else if (form != null && shown.IsRunning && (ready(form) || shown.ElapsedMilliseconds > 10000))
                    {
                        shown.Stop();
                        // OKBtn is private and is read by reflection. BeginInvoke runs the click
                        // after the tick handler returns, outside the timer callback.
                        form.BeginInvoke((Action)((Button)typeof(LetterForm).GetField("OKBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick);
                    }
                };
                t.Start();
                run();
            }
        }

        /// <summary>
        /// Returns the id that createDoc yields; the closure carries it out, since run itself
        /// returns nothing.
        /// </summary>
        private static int? create(Action<LetterForm> fill, Func<LetterForm, bool> ready)
        {
            int? id = null;
            withLetterForm(fill, ready, () => id = Host.Engine.PluginsManager.getCreateDocPlugin("NALOGLetter", "", "").createDoc("NALOGLetter", "", ""));
            return id;
        }

        /// <summary>The local organisation a taxpayer (organisation) with its address, account on the portal and tax office 7701.</summary>
        private static void taxpayer(CourierEngine engine)
        {
            // The email and the password "pwd" in extendedInfo match the taxpayer entry of the
            // portal's users in the send test. The KPP and the region code are what the letter's
            // file name and address use. update persists the changes.
            CourierAbonent org = engine.LocalOrganization;
            org.type = "НП";
            org.code = org.subjectIdentifier = "7701000001";
            org.email = "np@letter.test";
            org.extendedInfo = "<extInfo><Пароль>pwd</Пароль><КПП>770101001</КПП><ExtInfo><Address><RegionCode>77</RegionCode></Address></ExtInfo></extInfo>";
            org.update();
        }

        private static CourierDocument get(int id)
        {
            return AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", id);
        }

        [Fact]
        public void Letter_CreatedEditedCheckedSignedAndSentThroughThePortal()
        {
            CourierEngine engine = Host.Engine;
            // A fresh temporary folder per run serves as the portal's storage root.
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin018-tests", Guid.NewGuid().ToString("N"))).FullName;
            var users = new Dictionary<string, string> { { "np@letter.test", "pwd" }, { "ifns@letter.test", "x" } };
            // Both certificates are disposed after the portal, which takes them out of the user's
            // stores and drops their keys.
            using (StoreCert signer = new StoreCert(1801, "plugin018 letter signer"), inspector = new StoreCert(1802, "plugin018 letter inspector"))
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, ExchangeTests.freePort(), users))
            {
                // The portal URL must be set before MAIL SEND so that sending goes to this local
                // server.
                engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                taxpayer(engine);
                ExchangeTests.abonent(engine, "СОЭД", "000", "postserver@letter.test");
                CourierAbonent office = ExchangeTests.abonent(engine, "НО", "7701", "ifns@letter.test");
                // the office's encryption certificate, the user's signing and encryption one
                DBHelper.execute("INSERT INTO USERS (USER_LOGIN, USER_NAME, USER_POSITION, USER_ABN_ID, USER_ROLE_ID) VALUES ('inspector7701', 'Инспектор', '', @param1, 2)", office.Id);
                // The first row belongs to the inspector just inserted (the highest USER_ID) with
                // sign rights 0. The second belongs to the logged-in user with sign rights 1.
                foreach (var c in new[] { new { user = DBHelper.executeScalar<int>("SELECT MAX(USER_ID) FROM USERS"), cert = inspector.Cert, rights = 0 }, new { user = engine.User.Id, cert = signer.Cert, rights = 1 } })
                    DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_CRYPT_FLAG, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 1, @param3, 'Руководитель', @param4, @param5, @param6)",
                        c.user, c.cert.Thumbprint, c.rights, c.cert.NotBefore, c.cert.NotAfter, c.cert.RawData);
                try
                {
                    // Picks the recipient entry whose tag is the office abonent. FindIndex yields
                    // -1 if that entry is missing.
                    Action<LetterForm> toOffice = f => f.RcptBox.SelectedIndex = f.RcptBox.Items.Cast<TextAndTagItem>().ToList().FindIndex(i => ((CourierAbonent)i.tag).Id == office.Id);

                    // ready returns true at once, so OK is pressed on the tick after filling.
                    int id = create(f => { toOffice(f); f.SubjectBox.Text = "Сверка"; f.MsgTextBox.Text = "Прошу провести сверку"; }, f => true).Value;
                    // EDIT reopens the same form, and only the message text is replaced. The saved
                    // letter must carry the new text.
                    withLetterForm(f => f.MsgTextBox.Text = "Прошу провести сверку расчетов", f => true,
                        () => Assert.True(engine.PluginsManager.getDocPlugin(get(id)).performAction("EDIT", "")));
                    CourierDocument doc = get(id);
                    // The subject is stored as the description and the office as the receiver,
                    // joined so one assertion checks both.
                    Assert.Equal("Сверка|" + office.Id, doc.description + "|" + doc.receiverAbnId);
                    // The name carries the office code 7701 and the taxpayer's code followed by
                    // its KPP.
                    Assert.StartsWith("IU_OBRNP_7701_7701_7701000001770101001_", doc.filename);
                    string letter = Encoding.GetEncoding(1251).GetString(engine.getFileStore().readFile(id, doc.filename, false));
                    Assert.Contains("<ТекстОбр>Прошу провести сверку расчетов</ТекстОбр>", letter);

                    using (User user = new User())
                    {
                        // The actions run in order CHECK, SIGN, CRYPT, with a fresh document each
                        // time. Each failure message includes the texts that User collected.
                        foreach (string action in new[] { "CHECK", "SIGN", "CRYPT" })
                            Assert.True(engine.PluginsManager.getDocPlugin(get(id)).performAction(action, ""), action + ": " + user.All);
                        Assert.True(engine.performAction("MAIL SEND"), user.All);
                    }
                    // Exactly one signature must exist, and its check must name the signer
                    // certificate.
                    Assert.Equal(signer.Cert.Thumbprint, get(id).getSignatures().Single().check(false).Thumbprint);
                    Assert.Equal("SENT", get(id).state);
                    // One folder under the office's mailbox on the portal root shows the letter
                    // arrived.
                    Assert.Single(Directory.GetDirectories(Path.Combine(root, "ifns@letter.test")));
                }
                finally
                {
                    // the office's user would come first in the list of the user switch (RELOGIN), the certificates in the user's choice
                    DBHelper.execute("UPDATE USERS SET USER_DELETED=1 WHERE USER_LOGIN='inspector7701'");
                    // Both certificate rows are removed by thumbprint.
                    DBHelper.execute("DELETE FROM CERTIFICATES WHERE CERT_SIGN_STAMP IN (@param1, @param2)", signer.Cert.Thumbprint, inspector.Cert.Thumbprint);
                }
            }
        }

        [Fact]
        public void SpellCheck_MarksTheMisspeltWordOfTheLetter()
        {
            Dictionary<int, int> marked = null;
            taxpayer(Host.Engine);
            ExchangeTests.abonent(Host.Engine, "НО", "7702", "");
            // ready waits for the underlining to appear and also captures it. "Прошу " is 6
            // characters, so the misspelt word starts at 6, and it is 8 characters long.
            create(f => f.MsgTextBox.Text = "Прошу прастить задержку", f => (marked = f.MsgTextBox.UnderlinedSections).Count > 0);
            Assert.Equal(new Dictionary<int, int> { { 6, 8 } }, marked);
        }

        [Fact]
        public void Letter_ListsAnAttachmentUnderTheNameItIsStoredUnder()
        {
            taxpayer(Host.Engine);
            CourierAbonent office = ExchangeTests.abonent(Host.Engine, "НО", "7704", "");
            // The comma in the name is expected to become an underscore in both the stored
            // attachment and the letter's ИмяФайла attribute.
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin018-tests", Guid.NewGuid().ToString("N"))).FullName, "акт,сверки.txt");
            File.WriteAllText(file, "акт");
            int id = create(f =>
            {
                f.RcptBox.SelectedIndex = f.RcptBox.Items.Cast<TextAndTagItem>().ToList().FindIndex(i => ((CourierAbonent)i.tag).Id == office.Id);
                f.MsgTextBox.Text = "Прошу принять акт";
                f.attachFiles(new[] { file });
            }, f => true).Value;
            Assert.Equal("акт_сверки.txt", get(id).getAttachments().Single().FileName);
            string letter = Encoding.GetEncoding(1251).GetString(Host.Engine.getFileStore().readFile(id, get(id).filename, false));
            Assert.Contains("ИмяФайла=\"акт_сверки.txt\"", letter);
        }

        [Fact]
        public void Letter_WithoutTheAddress_OpensTheCardOnItsExtraTab_WhoseEntriesTheSavedLetterCarries()
        {
            CourierEngine engine = Host.Engine;
            taxpayer(engine);
            // Only the KPP is left, so the address that the letter needs is missing and saving
            // must open the organisation card.
            engine.LocalOrganization.extendedInfo = "<extInfo><КПП>770101001</КПП></extInfo>";
            engine.LocalOrganization.update();
            CourierAbonent office = ExchangeTests.abonent(engine, "НО", "7703", "");
            // Keys are the XmlTagName values of the card's text boxes, and values are what the
            // user types.
            var typed = new Dictionary<string, string> { { "ExtInfo/Address/RegionCode", "77" }, { "ExtInfo/Address/StreetType", "ул" }, { "ExtInfo/Address/Street", "Тверская" },
                { "ExtInfo/LastName1", "Петров" }, { "ExtInfo/FirstName1", "Петр" }, { "ExtInfo/MiddleName1", "Петрович" } };
            string tab = null;
            bool reachable = false;
            int step = 0;
            int? id = null;
            using (Timer t = new Timer { Interval = 150 })
            {
                // the letter's OK, the question answered OK, the card filled and saved, then the letter's OK again
                t.Tick += delegate
                {
                    // Every message box is answered with its first button.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null).ToList())
                        box.Controls.OfType<Button>().First().PerformClick();
                    LetterForm letter = Application.OpenForms.OfType<LetterForm>().FirstOrDefault(f => f.Visible);
                    EditAbonentForm card = Application.OpenForms.OfType<EditAbonentForm>().FirstOrDefault(f => f.Visible);
                    Button ok = letter == null ? null : (Button)typeof(LetterForm).GetField("OKBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(letter);
                    // step advances once per stage. Each branch also checks which forms are open,
                    // so a tick that arrives before the next form shows does nothing.
                    if (step == 0 && letter != null)
                    {
                        step = 1;
                        letter.RcptBox.SelectedIndex = letter.RcptBox.Items.Cast<TextAndTagItem>().ToList().FindIndex(i => ((CourierAbonent)i.tag).Id == office.Id);
                        letter.MsgTextBox.Text = "Прошу провести сверку";
                        letter.BeginInvoke((Action)ok.PerformClick);
                    }
                    else if (step == 1 && card != null)
                    {
                        step = 2;
                        // Records the tab the card opened on; it is expected to be the extra tab.
                        tab = card.AdditionalTabControl.SelectedTab.Text;
                        foreach (CourierTextBox b in card.tabPageExtra.Controls.OfType<CourierTextBox>().Where(b => typed.ContainsKey(b.XmlTagName)))
                            b.Text = typed[b.XmlTagName];
                        card.AdditionalTabControl.SelectedTab = card.tabPageUsers;
                        // Each button's screen rectangle, mapped back to card coordinates, must
                        // lie inside the card's client area.
                        reachable = new Control[] { card.okButton, card.cancelButton, card.addUserButton }
                            .All(b => card.ClientRectangle.Contains(card.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))));
                        card.BeginInvoke((Action)card.okButton.PerformClick);
                    }
                    else if (step == 2 && card == null && letter != null)
                    {
                        step = 3;
                        // The second OK saves the letter with the entries just stored in the card.
                        letter.BeginInvoke((Action)ok.PerformClick);
                    }
                    else if (step == 3 && card != null)
                    {
                        // asked once more: the card saved nothing; the card and the letter are closed
                        step = 4;
                        // If the card opens a second time, the entries were not kept, and
                        // cancelling ends the run so the assertions below fail.
                        card.DialogResult = DialogResult.Cancel;
                    }
                    else if (step == 4 && card == null && letter != null)
                        letter.BeginInvoke((Action)(() => letter.DialogResult = DialogResult.Cancel));
                };
                t.Start();
                // createDoc blocks until the letter closes and returns its id.
                id = engine.PluginsManager.getCreateDocPlugin("NALOGLetter", "", "").createDoc("NALOGLetter", "", "");
            }
            Assert.Equal("Дополнительно", tab);
            Assert.True(reachable);
            // The abonent is reloaded from the database, proving the card saved the region code.
            Assert.Equal("77", AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", engine.LocalOrganization.Id).getExtProperty("ExtInfo/Address/RegionCode"));
            string text = Encoding.GetEncoding(1251).GetString(engine.getFileStore().readFile(id.Value, get(id.Value).filename, false));
            Assert.Contains("КодРегион=\"77\"", text);
            // Street type and street are joined with a space in the Улица attribute.
            Assert.Contains("Улица=\"ул Тверская\"", text);
            Assert.Contains("<ФИО Фамилия=\"Петров\" Имя=\"Петр\" Отчество=\"Петрович\"", text);
        }

        /// <summary>
        /// An RSA certificate made for the run (makecert; a fixed serial: Mono's CMS writer refuses one starting with a zero byte),
        /// in the user's store with its key where Mono keeps it, and trusted as its own root, until disposed.
        /// </summary>
        private sealed class StoreCert : IDisposable
        {
            public readonly X509Certificate2 Cert;
            /// <summary>
            /// The key is kept so that Dispose can stop persisting it and clear it.
            /// </summary>
            private readonly RSACryptoServiceProvider key;

            public StoreCert(int serial, string name)
            {
                string p12 = Path.Combine(Path.GetTempPath(), "plugin018_" + serial + ".p12");
                // -# sets the serial, -r makes the certificate self-signed, -sky exchange gives an
                // exchange key, and -p12 writes a PKCS#12 file protected by "pwd".
                Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"CN=" + name + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // Reading the output to its end before waiting keeps makecert from blocking on a
                // full pipe.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Cert = new X509Certificate2(p12, "pwd", X509KeyStorageFlags.Exportable);
                // The key container is named by the hex of the certificate's hash. The private key
                // is copied into it and persisted.
                key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(new Mono.Security.X509.X509Certificate(Cert.RawData).Hash) });
                key.ImportParameters(((RSA)Cert.PrivateKey).ExportParameters(true));
                key.PersistKeyInCsp = true;
                // Removing first replaces any copy left in the stores by an earlier run.
                store((s, c) => { s.Remove(c); s.Add(c); });
            }

            /// <summary>
            /// Applies the change to both the personal and the root store of the current user.
            /// </summary>
            private void store(Action<X509Store, X509Certificate2> change)
            {
                foreach (StoreName where in new[] { StoreName.My, StoreName.Root })
                    using (X509Store s = new X509Store(where, StoreLocation.CurrentUser))
                    {
                        s.Open(OpenFlags.ReadWrite);
                        // Each store gets a copy built from the raw data alone, without the
                        // private key.
                        change(s, new X509Certificate2(Cert.RawData));
                    }
            }

            public void Dispose()
            {
                // Removes both store entries, then deletes the persisted key.
                store((s, c) => s.Remove(c));
                key.PersistKeyInCsp = false;
                key.Clear();
            }
        }
    }
}
