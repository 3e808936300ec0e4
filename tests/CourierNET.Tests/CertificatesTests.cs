using System.Diagnostics;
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
        private static X509Certificate2 makeCert(string name, int serial)
        {
            string p12 = Path.Combine(Path.GetTempPath(), name + ".p12");
            Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"CN=" + name + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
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
    }
}
