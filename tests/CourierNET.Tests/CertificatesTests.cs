/*
 * Tests certificate handling against the running engine shared by the "start" collection. The
 * expiry warning is driven by rows inserted into CERTIFICATES, and CryptUtils signs, checks and
 * encrypts with RSA certificates that makeCert gets from makecert. A contragent's certificate is
 * installed from a local portal server, and the reissue dialog is driven through
 * CourierStartFixture.Answer against a local reissue server. The tests share the database, the
 * engine settings and the temp directory, so each one deletes its rows, restores its settings or
 * empties its directories. Private form fields are reached through the field helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.Services;
using Courier.NET.VisualComponents;
using ReissueCertService;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.engine;
using MelveLin.network;
using MelveLin.util;
using SOEDHttpPortal;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>
    /// Подпись, проверка и шифрование документов (CryptUtils, X.509/CMS) сертификатом RSA, выпущенным для теста
    /// (makecert из mono); ГОСТ-криптопровайдера здесь нет. Предупреждение об истекающих сертификатах.
    /// </summary>
    [Collection("start")]
    public class CertificatesTests
    {
        /// <summary>
        /// Taking the fixture as a parameter makes xUnit create the collection's shared fixture,
        /// and so start the engine, before these tests run.
        /// </summary>
        public CertificatesTests(CourierStartFixture f) { }

        [Fact]
        public void ExpiringCertificateOfTheOrganisationsUser_Warned()
        {
            CourierEngine engine = CourierEngine.Instance;
            // An end date three days ahead is expected to raise the warning; the second row,
            // ending a year ahead, must not be named in it.
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_COMPANY) VALUES (@param1, 'EXPIRING01', 3, 'Иванов И.И.', GETDATE(), @param2, 'ООО Тест')",
                engine.User.Id, System.DateTime.Today.AddDays(3));
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_COMPANY) VALUES (@param1, 'VALID01', 3, 'Петров П.П.', GETDATE(), @param2, 'ООО Тест')",
                engine.User.Id, System.DateTime.Today.AddYears(1));
            // This first read drains warnings left by earlier tests, so the read after
            // warnAboutCertsExpiration holds only what that call produced.
            RennefenLogger.getUnseenWarnings();
            engine.warnAboutCertsExpiration();
            string warned = RennefenLogger.getUnseenWarnings();
            // rows without the certificate itself, which other jobs (the choice of a certificate) read
            DBHelper.execute("DELETE FROM CERTIFICATES WHERE CERT_SIGN_STAMP IN ('EXPIRING01', 'VALID01')");
            // The rows are deleted before the assertions, so a failing assertion does not leave
            // them behind for other tests.
            Assert.Contains("отпечаток: EXPIRING01", warned);
            Assert.DoesNotContain("отпечаток: VALID01", warned);
        }

        // a fixed serial number: a random one may start with a zero byte, which Mono's CMS writer refuses
        private static X509Certificate2 makeCert(string name, int serial, string subject = null)
        {
            // Writes a self-signed (-r) certificate with an exchange key and the given serial into
            // NAME.p12 in the temp folder, protected by the password "pwd", plus a .cer copy. The
            // subject defaults to CN=NAME.
            string p12 = Path.Combine(Path.GetTempPath(), name + ".p12");
            Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"" + (subject ?? "CN=" + name) + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The redirected output is read to its end before waiting, so makecert cannot block on
            // a full pipe.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Exportable lets the caller export the private key parameters later.
            return new X509Certificate2(p12, "pwd", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public void Document_SignedChecked_TamperingRefused_EncryptedForRecipient()
        {
            X509Certificate2 director = makeCert("courier_test_director", 1001), inspector = makeCert("courier_test_inspector", 1002);
            // The document is the assembly file that holds CryptUtils, so it always exists and is
            // longer than 100 bytes, which the tampering step needs.
            byte[] doc = File.ReadAllBytes(typeof(CryptUtils).Assembly.Location);
            SignedCms cms;
            byte[] sig = CryptUtils.sign(doc, director, out cms, true);
            Assert.True(CryptUtils.checkSignature(doc, sig, out cms));
            // The SignedCms that the check fills must name the signing certificate as its first
            // signer.
            Assert.Equal(director.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            byte[] changed = (byte[])doc.Clone();
            // Flipping the low bit of one byte must make the check against the same signature
            // throw a CryptographicException rather than return false.
            changed[100] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => CryptUtils.checkSignature(changed, sig, out cms));

            // The envelope is made for the inspector alone, and decrypting it with the inspector's
            // certificate must give back exactly the original bytes.
            byte[] envelope = CryptUtils.encrypt(doc, new X509Certificate2Collection(inspector));
            Assert.Equal(doc, CryptUtils.decrypt(envelope, new X509Certificate2Collection(inspector)));
        }

        [Fact]
        public void Contragent_FoundOnThePortal_ItsCertificateInstalled()
        {
            X509Certificate2 cert = makeCert("courier_test_contragent", 1005);
            // Binding to port 0 lets the system pick a free port, and stopping the listener right
            // away leaves that port for the portal server.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string root = Path.Combine(Path.GetTempPath(), "courier_test_contragent_portal");
            // The portal's root is recreated empty, so files from an earlier run cannot answer.
            // The reginfo file, named after the subject identifier in lower case, lists one
            // certificate with its thumbprint, ASG_CRYPT_FLAG="1" and its DER body in base64.
            if (Directory.Exists(root)) Directory.Delete(root, true);
            Directory.CreateDirectory(Path.Combine(root, "reginfo"));
            File.WriteAllText(Path.Combine(root, "reginfo", "sv7709000041.xml"), "<REGINFO ABN_CODE=\"7709000041\" ABN_NAME=\"ООО Контрагент\" ABN_SUBJECT_IDENTIFIER=\"SV7709000041\" ABN_MAIL=\"\" ABN_KPP=\"770901001\"><CERTIFICATES>"
                + "<CERTIFICATE ASG_SIGN_STAMP=\"" + cert.Thumbprint + "\" ASG_SIGN_TYPE=\"1\" ASG_CRYPT_FLAG=\"1\">" + Convert.ToBase64String(cert.RawData) + "</CERTIFICATE></CERTIFICATES></REGINFO>");
            CourierAbonent contragent;
            bool fatal;
            // the directory's first answer carries the certificates' thumbprints only, the second one their bodies
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, port, new Dictionary<string, string>()))
                contragent = CourierAbonent.addOrUpdateContragent(new SOEDHttpPortalClient { Url = portal.Url }, "7709000041", "770901001", "УчастникСверки", "СверкаКонтрагент", out fatal);
            // The certificate is looked up by the thumbprint the portal gave, and the crypt flag
            // of 1 must show up as IsForEncryption.
            CourierCert installed = contragent.getCertificateByThumbprint(cert.Thumbprint);
            Assert.NotNull(installed);
            Assert.True(installed.IsForEncryption);
        }

        [Fact]
        public void CertReissue_RequestMadeForTheChosenCertificate_SentToTheCentre_IssuedCertificateReceived()
        {
            CourierEngine engine = CourierEngine.Instance;
            // The cert and issued certificates share this subject. The value of its OID attribute
            // must come back as the inn element of the request.
            const string subject = "CN=Ivanov Ivan, SN=Ivanov, G=Ivan, OID.1.2.643.3.131.1.1=500100732259, O=Test";
            X509Certificate2 cert = makeCert("courier_test_reissue", 1003, subject), issued = makeCert("courier_test_reissued", 1004, subject);
            // The row carries the certificate's DER in CERT_FILE and its thumbprint as the stamp,
            // which is what the choice dialog's handler matches on.
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 3, 'Ivanov Ivan', @param3, @param4, @param5)",
                engine.User.Id, cert.Thumbprint, cert.NotBefore, cert.NotAfter, cert.RawData);
            // Both directories are cleared, so the cer_, answer_ and request files that the
            // assertions read come from this run. The requests folder holding exactly one file
            // rests on this clearing.
            if (Directory.Exists(CertRequestForm.CertRequestDir)) Directory.Delete(CertRequestForm.CertRequestDir, true);
            string centre = Path.Combine(Path.GetTempPath(), "courier_test_ca");
            if (Directory.Exists(centre)) Directory.Delete(centre, true);
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // states gets the list's status text after each step. started makes the handler
            // schedule the steps only once, and done switches its answer for the form from None to
            // Cancel.
            List<string> states = new List<string>();
            bool started = false, done = false;
            // A fresh list here means the log read at the end holds only this run's warnings and
            // errors.
            RennefenLogger.LocalWarningsAndErrors = new List<RennefenLogger.LogEntry>();
            // The handler selects the test certificate in any ChooseCertForm and answers OK to
            // other non-request dialogs. On the first CertRequestForm it schedules the user's
            // steps and answers None.
            CourierStartFixture.Answer = f =>
            {
                ChooseCertForm choose = f as ChooseCertForm;
                if (choose != null)
                {
                    // Only the row whose fifth column equals the test certificate's thumbprint
                    // stays selected.
                    foreach (ListViewItem i in choose.CertList.Items) i.Selected = i.SubItems[4].Text == cert.Thumbprint;
                    return DialogResult.OK;
                }
                CertRequestForm form = f as CertRequestForm;
                if (form == null) return DialogResult.OK;
                // Later calls for the request form answer None while the steps run and Cancel once
                // done is set.
                if (started) return done ? DialogResult.Cancel : DialogResult.None;
                started = true;
                // the user's steps, from the form's own message loop (the dialogs they open are answered by the next ticks)
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    // done is set in finally, so the handler moves on to Cancel even when a step
                    // throws.
                    try
                    {
                        // The click opens the certificate choice dialog, which this same handler
                        // answers.
                        form.chooseCert.PerformClick();
                        // The contact fields are private CourierLabeledEdit fields, so their text
                        // boxes are filled through the field helper.
                        foreach (string[] v in new[] { new[] { "CdFioField", "Иванов Иван" }, new[] { "CdEmail", "ivanov@example.com" }, new[] { "CdPhone", "+7 495 0000000" } })
                            ((CourierLabeledEdit)field(form, v[0])).textBox.Text = v[1];
                        ((CheckBox)field(form, "AgreementCheckBox")).Checked = true;
                        ((Button)field(form, "addCer")).PerformClick();
                        // In the first row, column 0 holds the name and column 2 the status; the
                        // first state recorded is expected to end in "|Создан".
                        ListView list = (ListView)field(form, "listView1");
                        states.Add(list.Items[0].SubItems[0].Text + "|" + list.Items[0].SubItems[2].Text);
                        // what the key carrier's utility (not here) leaves: the new key's container and the signed request; the host then marks the request prepared
                        File.WriteAllText(CertRequestForm.CertRequestDir + "/request_" + cert.Thumbprint + ".xml", "<reissueRequest><name>courier_test</name><extName>courier_test_ext</extName><signedRequest>"
                            + Convert.ToBase64String(issued.GetPublicKey()) + "</signedRequest></reissueRequest>");
                        // Marking the request PREPARED makes the next exchange send it.
                        CertRequestStore.changeCerStatus(CertRequestStore.PREPARED, cert.Thumbprint);
                        Button exchange = (Button)field(form, "exhangeButton");
                        // The first exchange sends the request (Отправлен). The second finds no
                        // issued certificate yet and keeps Отправлен. The third runs after the
                        // issued .cer is written into the centre's issued folder and turns the
                        // status to Получен.
                        exchange.PerformClick();
                        states.Add(list.Items[0].SubItems[2].Text);
                        exchange.PerformClick();
                        states.Add(list.Items[0].SubItems[2].Text);
                        File.WriteAllBytes(Path.Combine(centre, "issued", cert.Thumbprint + ".cer"), issued.RawData);
                        exchange.PerformClick();
                        states.Add(list.Items[0].SubItems[2].Text);
                    }
                    finally { done = true; }
                }));
                // Answering None on the first call leaves the form with the steps just scheduled
                // on its message loop.
                return DialogResult.None;
            };
            // The old URL is kept so that the finally block can restore it.
            string oldUrl = engine.getSetting("OnlineService", "ReissueCertServiceURL");
            using (ReissueCertServer server = new ReissueCertServer(centre, port))
                try
                {
                    engine.setSetting("OnlineService", "ReissueCertServiceURL", server.Url);
                    // The web action opens the request form. All further interaction comes from
                    // the Answer handler set above.
                    engine.performWebAction("#cc_request_cert");
                }
                finally
                {
                    // Both resets run even if the action throws, so later tests neither get this
                    // handler nor the stopped server's URL.
                    CourierStartFixture.Answer = null;
                    engine.setSetting("OnlineService", "ReissueCertServiceURL", oldUrl);
                }
            string log = RennefenLogger.getLocalWarningsAndErrorsLog(true);
            // the request for the chosen certificate (its INN and serial); the new key comes from the key carrier's utility, which is not here
            XmlDocument xml = new XmlDocument();
            xml.Load(CertRequestForm.CertRequestDir + "/cer_" + cert.Thumbprint + ".xml");
            // The generated request must carry the INN taken from the certificate's subject and
            // the certificate's serial number.
            Assert.Equal("500100732259", xml.SelectSingleNode("/generateReissueRequest/inn").InnerText);
            Assert.Equal(cert.SerialNumber, xml.SelectSingleNode("/generateReissueRequest/serial").InnerText);
            Assert.Contains("Ошибка утилиты генерации сертификата", log);
            // sent (the centre keeps it with the contacts), in processing, then the issued certificate received
            Assert.Equal(new[] { "Ivanov Ivan|Создан", "Отправлен", "Отправлен", "Получен" }, states);
            // Single passes only because the centre's requests folder was deleted at the start and
            // this run sent one request.
            xml.Load(Directory.GetFiles(Path.Combine(centre, "requests")).Single());
            Assert.Equal("Иванов Иван", xml.SelectSingleNode("/certificateReissueRequest/contactFio").InnerText);
            // The answer file must hold exactly the DER bytes the centre served for this
            // thumbprint.
            Assert.Equal(issued.RawData, File.ReadAllBytes(CertRequestForm.CertRequestDir + "/answer_" + cert.Thumbprint + ".cer"));
            // binding it to the new key is the utility's work again
            Assert.Contains("Ошибка утилиты установки сертификата", log);
        }

        [Fact]
        public void CertReissuePriceList_ServiceAccountTakenFromTheSettings()
        {
            CourierEngine engine = CourierEngine.Instance;
            // The two service account settings must end up in the helper's private issue object
            // after the call.
            engine.setSetting("OnlineService", "ReissueCertLogin", "courier_test_login");
            engine.setSetting("OnlineService", "ReissueCertPassword", "courier_test_password");
            FZ63CertHandleHelper helper = new FZ63CertHandleHelper();
            double summ;
            try
            {
                // With a null list and false, the formatted HTML must be empty.
                Assert.Equal("", helper.htmlListFormat(null, false, out summ, "ООО Тест"));
            }
            finally
            {
                // The nodes are removed straight from the Settings XML in finally, so later tests
                // see no account even when the assertion fails.
                XmlNode online = engine.Settings.SelectSingleNode("Settings/OnlineService");
                online.RemoveChild(online.SelectSingleNode("ReissueCertLogin"));
                online.RemoveChild(online.SelectSingleNode("ReissueCertPassword"));
            }
            ReissueCertServiceUtil issue = (ReissueCertServiceUtil)field(helper, "issue");
            Assert.Equal("courier_test_login", issue.login);
            Assert.Equal("courier_test_password", issue.password);
        }

        private static object field(object form, string name)
        {
            // Reads a private instance field by name through reflection. A wrong name makes
            // GetField return null, and the GetValue call then throws.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
