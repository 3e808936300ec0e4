/*
 * Builds a transport container from one document and reads it back. The document is signed on its
 * plain content, then compressed, then encrypted for the certificate, and the container itself is
 * signed with the same certificate. Reading it back undoes these steps in reverse order, and the
 * detached signature must still verify against the recovered content and fail once one bit
 * changes. A separate test checks that the file-name parser takes the three codes from the name's
 * last parts.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MelveLin.transport;
using MelveLin.util;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace MelveLin.Tests
{
    public class TransportContainerTests
    {
        /// <summary>Самоподписанный RSA-сертификат с закрытым ключом</summary>
        internal static X509Certificate2 makeCert(string subject)
        {
            var gen = new RsaKeyPairGenerator();
            // A fresh 2048-bit RSA key pair is made on every call, so no key is kept between
            // tests.
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair kp = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            var dn = new X509Name(subject);
            // Using the current tick count as the serial number gives each generated certificate a
            // different serial.
            cg.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            cg.SetIssuerDN(dn);
            cg.SetSubjectDN(dn);
            // The certificate is valid from one day ago to thirty days ahead in UTC, so it is
            // valid whenever the test runs.
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(30));
            cg.SetPublicKey(kp.Public);
            var bc = cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", kp.Private));
            // The certificate goes through a password-protected PKCS#12 blob so that the
            // X509Certificate2 carries its private key. Signing and decrypting need that key.
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("k", new AsymmetricKeyEntry(kp.Private), new[] { new X509CertificateEntry(bc) });
            var ms = new MemoryStream();
            store.Save(ms, "pw".ToCharArray(), new SecureRandom());
            return new X509Certificate2(ms.ToArray(), "pw", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public void ContainerWrittenAndReadBackWithSignatureChecked()
        {
            X509Certificate2 cert = makeCert("CN=Иванов Иван,O=Ромашка");
            byte[] text = Encoding.GetEncoding(1251).GetBytes("<Файл ИдФайл=\"1\"/>");

            var doc = new UniFormDocument() { DocFileName = "a1.bin", OriginalDocFileName = "ON_1.xml", UseOriginalFileName = true, DocType = "приглашение", DocGUID = "g1", DocContent = text };
            // The content type is set from the original .xml name, not from the stored name
            // a1.bin.
            doc.setDocContentTypeByFilename(doc.OriginalDocFileName);
            // The signature is made over the plain content before compression and encryption. That
            // is why it is checked only after both are undone.
            doc.appendSignature(CryptUtils.signFile(new MemoryStream(text), cert), "абонент");
            doc.compress();
            doc.encrypt(new X509Certificate2Collection(cert));
            var container = new UniFormatContainer(new UniFormatAbonent("s1", "абонент"), new UniFormatAbonent("r1", "абонент"), "ex1", "СверкаСКонтрагентом", "ПриглашениеИС");
            container.addDocument(doc);
            byte[] zip = container.createContainer(cert);

            // The codes 51, 01 and 01 are read from this file name when the container is parsed
            // back.
            var back = new UniFormatContainer("SVERKA_s1_r1_ex1_51_01_01.zip", zip);
            Assert.Equal("ex1", back.ExchangeId);
            Assert.Equal("r1", back.Recipient.subjectIdentifier);
            var got = back.Docs.Single();
            Assert.True(got.Crypted && got.Compressed);
            // Decrypting comes before decompressing because compression was applied first when
            // writing.
            got.decrypt(new X509Certificate2Collection(cert));
            got.decompress();
            Assert.Equal(text, got.DocContent);
            Assert.Equal("ON_1.xml", got.guessOriginalFileName());
            Assert.True(CryptUtils.checkDetachedSignStream(new MemoryStream(got.DocContent), got.SignList[0].SignData));
            Assert.Equal("Иванов Иван", ASN1Parser.getName(ASN1Parser.parse(cert.Subject)));

            // Flipping the lowest bit of the first byte must make signature verification throw.
            got.DocContent[0] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => CryptUtils.checkDetachedSignStream(new MemoryStream(got.DocContent), got.SignList[0].SignData));
        }

        [Fact]
        public void FilenameParserTakesCodesFromTheName()
        {
            var p = new Filename534Parser();
            // The exchange, transaction and document type codes are the last three
            // underscore-separated parts before .zip.
            p.parse("SVERKA_s1_r1_ex1_51_01_07.zip");
            Assert.Equal("51", p.ExchangeTypeCode);
            Assert.Equal("01", p.TransactionTypeCode);
            Assert.Equal("07", p.DocTypeCode);
            // A name without those parts must make parse throw.
            Assert.ThrowsAny<Exception>(() => p.parse("bad.zip"));
        }
    }
}
