using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Courier.NET;
using Courier.NET.VisualComponents;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.engine;
using MelveLin.util;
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
        public CertificatesTests(CourierStartFixture f) { }

        [Fact]
        public void ExpiringCertificateOfTheOrganisationsUser_Warned()
        {
            CourierEngine engine = CourierEngine.Instance;
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_COMPANY) VALUES (@param1, 'EXPIRING01', 3, 'Иванов И.И.', GETDATE(), @param2, 'ООО Тест')",
                engine.User.Id, System.DateTime.Today.AddDays(3));
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_COMPANY) VALUES (@param1, 'VALID01', 3, 'Петров П.П.', GETDATE(), @param2, 'ООО Тест')",
                engine.User.Id, System.DateTime.Today.AddYears(1));
            RennefenLogger.getUnseenWarnings();
            engine.warnAboutCertsExpiration();
            string warned = RennefenLogger.getUnseenWarnings();
            Assert.Contains("отпечаток: EXPIRING01", warned);
            Assert.DoesNotContain("отпечаток: VALID01", warned);
        }

        // a fixed serial number: a random one may start with a zero byte, which Mono's CMS writer refuses
        private static X509Certificate2 makeCert(string name, int serial, string subject = null)
        {
            string p12 = Path.Combine(Path.GetTempPath(), name + ".p12");
            Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"" + (subject ?? "CN=" + name) + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return new X509Certificate2(p12, "pwd", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public void Document_SignedChecked_TamperingRefused_EncryptedForRecipient()
        {
            X509Certificate2 director = makeCert("courier_test_director", 1001), inspector = makeCert("courier_test_inspector", 1002);
            byte[] doc = File.ReadAllBytes(typeof(CryptUtils).Assembly.Location);
            SignedCms cms;
            byte[] sig = CryptUtils.sign(doc, director, out cms, true);
            Assert.True(CryptUtils.checkSignature(doc, sig, out cms));
            Assert.Equal(director.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            byte[] changed = (byte[])doc.Clone();
            changed[100] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => CryptUtils.checkSignature(changed, sig, out cms));

            byte[] envelope = CryptUtils.encrypt(doc, new X509Certificate2Collection(inspector));
            Assert.Equal(doc, CryptUtils.decrypt(envelope, new X509Certificate2Collection(inspector)));
        }

        [Fact]
        public void CertReissueRequest_MadeForTheChosenCertificate_KeyUtilityMissingReported()
        {
            CourierEngine engine = CourierEngine.Instance;
            X509Certificate2 cert = makeCert("courier_test_reissue", 1003, "CN=Ivanov Ivan, SN=Ivanov, G=Ivan, OID.1.2.643.3.131.1.1=500100732259, O=Test");
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 3, 'Ivanov Ivan', @param3, @param4, @param5)",
                engine.User.Id, cert.Thumbprint, cert.NotBefore, cert.NotAfter, cert.RawData);
            if (Directory.Exists(CertRequestForm.CertRequestDir)) Directory.Delete(CertRequestForm.CertRequestDir, true);
            string[] request = null;
            bool started = false;
            RennefenLogger.LocalWarningsAndErrors = new System.Collections.Generic.List<RennefenLogger.LogEntry>();
            CourierStartFixture.Answer = f =>
            {
                ChooseCertForm choose = f as ChooseCertForm;
                if (choose != null)
                {
                    foreach (ListViewItem i in choose.CertList.Items) i.Selected = i.SubItems[4].Text == cert.Thumbprint;
                    return DialogResult.OK;
                }
                CertRequestForm form = f as CertRequestForm;
                if (form == null) return DialogResult.OK;
                if (started) return request == null ? DialogResult.None : DialogResult.Cancel;
                started = true;
                // the user's steps, from the form's own message loop (the dialogs they open are answered by the next ticks)
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        form.chooseCert.PerformClick();
                        foreach (string[] v in new[] { new[] { "CdFioField", "Иванов Иван" }, new[] { "CdEmail", "ivanov@example.com" }, new[] { "CdPhone", "+7 495 0000000" } })
                            ((CourierLabeledEdit)typeof(CertRequestForm).GetField(v[0], BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).textBox.Text = v[1];
                        ((CheckBox)typeof(CertRequestForm).GetField("AgreementCheckBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Checked = true;
                        ((Button)typeof(CertRequestForm).GetField("addCer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
                        ListView list = (ListView)typeof(CertRequestForm).GetField("listView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        request = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "|" + i.SubItems[2].Text).ToArray();
                    }
                    finally { request = request ?? new string[0]; }
                }));
                return DialogResult.None;
            };
            try
            {
                engine.performWebAction("#cc_request_cert");
            }
            finally { CourierStartFixture.Answer = null; }
            string log = RennefenLogger.getLocalWarningsAndErrorsLog(true);
            // the request for the chosen certificate (its INN and serial), listed as created
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(CertRequestForm.CertRequestDir, "cer_" + cert.Thumbprint + ".xml"));
            Assert.Equal("500100732259", xml.SelectSingleNode("/generateReissueRequest/inn").InnerText);
            Assert.Equal(cert.SerialNumber, xml.SelectSingleNode("/generateReissueRequest/serial").InnerText);
            Assert.Equal(new[] { "Ivanov Ivan|Создан" }, request);
            // the new key and the signed request come from the key carrier's utility, which is not here
            Assert.Contains("Ошибка утилиты генерации сертификата", log);
        }
    }
}