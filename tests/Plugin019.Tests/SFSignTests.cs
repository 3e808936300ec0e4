/*
 * Checks the invoice signing plugin in two ways. First, the signature that signFile returns must
 * verify as a detached CMS over the GOST94 hash of the content and carry the given certificate.
 * Second, checkSignaturesSet must report the set complete only after a signature row with flags
 * 1024 is added.
 */
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using Xunit;

namespace Plugin019.Tests
{
    public class SFSignTests
    {
        [Fact]
        public void InvoiceSignatureIsDetachedOverTheGostHashAndOnlyTheInvoiceRightCounts()
        {
            CourierEngine engine = Host.Engine;
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init("СФ", "ON_SFAKT", "", "ON_SFAKT_S1.xml", "", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "CHECKED");
            doc.insert();
            ISignDocPlugin sign = engine.PluginsManager.getSignDocPlugin(doc);

            byte[] content = Encoding.UTF8.GetBytes("<Файл/>");
            X509Certificate2 cert = Host.MakeCert("CN=Подписант");
            // The signature is detached (second argument true), so the content handed to SignedCms
            // is the GOST94 hash of the bytes rather than the bytes themselves. If the plugin
            // signed anything else, CheckSignature would throw.
            var cms = new SignedCms(new ContentInfo(GOST94Hash.CalcGOST94(content)), true);
            cms.Decode((byte[])Host.Call(sign, "signFile", content, cert));
            // True means only the signature math is checked, not the certificate chain, so the
            // test certificate needs no trusted root.
            cms.CheckSignature(true);
            Assert.Equal(cert.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);

            // A row with flags 1 alone must leave the set incomplete. The single-byte file is just
            // filler, because the check looks at the rows and not the signature bytes.
            DBHelper.execute("INSERT INTO DOC_SIGNATURES (DS_DOC_ID, DS_CERT_THUMB, DS_FLAGS, DS_FILE) VALUES (@param1, 'T1', 1, @param2)", doc.Id, new byte[] { 1 });
            Assert.False((bool)Host.Call(sign, "checkSignaturesSet"));
            DBHelper.execute("INSERT INTO DOC_SIGNATURES (DS_DOC_ID, DS_CERT_THUMB, DS_FLAGS, DS_FILE) VALUES (@param1, 'T2', 1024, @param2)", doc.Id, new byte[] { 2 });
            Assert.True((bool)Host.Call(sign, "checkSignaturesSet"));
        }
    }
}
