/*
 * Signs an invitation that carries an extract through the host's SIGN action, using a certificate
 * made for the run. StoreCert generates that certificate with makecert and persists its private
 * key in a key container named after the certificate's hash. It installs the certificate in the
 * current user's My and Root stores, and Dispose removes both. The test registers the certificate
 * for the engine's user in CERTIFICATES and creates the invitation through
 * CreateInvitationDocPlugin. It then picks the certificate in ChooseCertForm and checks the state
 * and the signatures.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.documents;
using CourierPluginSverka.plugins;
using CourierPluginSverka.util;
using MelveLin.DB;
using MelveLin.util;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>"Sign" of a Sverka document by the host's SIGN tag, with an RSA certificate made for the run (makecert)</summary>
    [Collection("host")]
    public class SignTests
    {
        [Fact]
        public void Sign_SignsTheInvitationAndItsExtract_WithTheUsersCertificateFromTheStore()
        {
            CourierEngine engine = Host.Engine;
            using (StoreCert installed = new StoreCert(1701, "plugin017 signer"))
            {
                X509Certificate2 cert = installed.Cert;
                // The row links the certificate to the engine's current user. The thumbprint goes
                // into CERT_SIGN_STAMP and the DER bytes into CERT_FILE.
                DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 3, 'Подписант', @param3, @param4, @param5)",
                    engine.User.Id, cert.Thumbprint, cert.NotBefore, cert.NotAfter, cert.RawData);
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Подписываемый", type = "СверкаКонтрагент", code = "7706000041", email = "", subjectIdentifier = "SV7706000041770601001", extendedInfo = "<extInfo/>" };
                partner.insert();
                VypiskaXmlDocument extract = ((KnigaSaxParser)RuleTests.Parse(new System.Collections.Generic.HashSet<string> { "7706000041_770601001" }, "7706000041_770601001;1;10.04.2026;100.00;18.00")).vypiski["7706000041_770601001"];
                extract.generateXml();
                var create = (CreateInvitationDocPlugin)engine.PluginsManager.getCreateDocPlugin("Сверка", "Приглашение", "1.0");
                InvitationXmlDocument invitation = new InvitationXmlDocument { Sender = engine.LocalOrganization.getAbonentInfo(), Recipient = partner.getAbonentInfo(),
                    Buyer = engine.LocalOrganization.getAbonentInfo(), Vendor = partner.getAbonentInfo(), periodEnd = extract.periodEnd, Role = "Покупатель" };
                invitation.generateXml();
                create.Recipient = create.Contragent = partner;
                create.Taxpayer = engine.LocalOrganization;
                create.invitation = invitation;
                create.vypiska = extract;
                CourierDocument inv = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", create.createDoc());

                // "Да" answers any confirmation. On ChooseCertForm, the act selects only the row
                // whose fifth column holds this certificate's thumbprint and deselects every other
                // row.
                using (new User("Да", "ChooseCertForm", f =>
                {
                    foreach (ListViewItem i in ((ChooseCertForm)f).CertList.Items) i.Selected = i.SubItems[4].Text == cert.Thumbprint;
                    f.DialogResult = DialogResult.OK;
                }))
                    Assert.True(engine.PluginsManager.getDocPlugin(inv).performAction("SIGN", ""));
                // The document must become SIGNED. Two signatures with this thumbprint are
                // expected: one with no AttId, on the document, and one with an AttId, on the
                // attached extract. Each must verify back to the same thumbprint.
                Assert.Equal("SIGNED", AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", inv.Id).state);
                var signatures = inv.getSignatures(false, true).Where(s => s.CertThumbprint == cert.Thumbprint).ToList();
                Assert.Equal(new[] { false, true }, signatures.Select(s => s.AttId != null).OrderBy(a => a));
                Assert.All(signatures, s => Assert.Equal(cert.Thumbprint, s.check(false).Thumbprint));
            }
        }

        /// <summary>
        /// An RSA certificate made for the run (makecert, a fixed serial number: a random one may start with a zero byte, which
        /// Mono's CMS writer refuses), installed in the user's store with its key as Mono's store keeps one (the key pair under
        /// the certificate's name in the store), and trusted as its own root, until disposed
        /// </summary>
        internal sealed class StoreCert : IDisposable
        {
            public readonly X509Certificate2 Cert;
            private readonly RSACryptoServiceProvider key;

            /// <summary>
            /// The serial number is also part of the temporary file name, so two instances with the
            /// same serial would share files.
            /// </summary>
            public StoreCert(int serial, string name)
            {
                string p12 = Path.Combine(Path.GetTempPath(), "plugin017_" + serial + ".p12");
                // The makecert arguments are: -# for the fixed serial, -r for self-signed, and
                // -sky exchange for the key type. The key and certificate are written to a .p12
                // protected by pwd, with a .cer beside it.
                Process p = Process.Start(new ProcessStartInfo("makecert", "-# " + serial + " -r -n \"CN=" + name + "\" -sky exchange -p12 \"" + p12 + "\" pwd \"" + p12 + ".cer\"") { UseShellExecute = false, RedirectStandardOutput = true });
                // Standard output is read to the end before WaitForExit, so a full output pipe
                // cannot stall the child process.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // The Exportable flag is needed here because the private key parameters are
                // exported two lines below.
                Cert = new X509Certificate2(p12, "pwd", X509KeyStorageFlags.Exportable);
                // The container name is the hex form of the certificate hash as computed by Mono's
                // X509Certificate. Setting PersistKeyInCsp keeps the imported key pair in that
                // container after this object is done.
                key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(new Mono.Security.X509.X509Certificate(Cert.RawData).Hash) });
                key.ImportParameters(((RSA)Cert.PrivateKey).ExportParameters(true));
                key.PersistKeyInCsp = true;
                foreach (StoreName where in new[] { StoreName.My, StoreName.Root })
                    using (X509Store store = new X509Store(where, StoreLocation.CurrentUser))
                    {
                        store.Open(OpenFlags.ReadWrite);
                        // Removing before adding means an entry left by an earlier run of the same
                        // certificate is replaced rather than kept.
                        store.Remove(new X509Certificate2(Cert.RawData)); // Mono's store names a file by the certificate's name: one left by a stopped run would stay
                        store.Add(new X509Certificate2(Cert.RawData));
                    }
            }

            /// <summary>
            /// The certificate is removed from both stores first. Then PersistKeyInCsp is set to
            /// false before Clear, so clearing also deletes the key container rather than leaving
            /// it behind.
            /// </summary>
            public void Dispose()
            {
                foreach (StoreName where in new[] { StoreName.My, StoreName.Root })
                    using (X509Store store = new X509Store(where, StoreLocation.CurrentUser))
                    {
                        store.Open(OpenFlags.ReadWrite);
                        store.Remove(new X509Certificate2(Cert.RawData));
                    }
                key.PersistKeyInCsp = false;
                key.Clear();
            }
        }
    }
}
