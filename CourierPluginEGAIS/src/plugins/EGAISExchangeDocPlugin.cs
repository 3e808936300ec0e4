/*
 * Prepares a "ФСРАР" document for sending as a nested container. The single signature is wrapped
 * in base64 "BEGIN/END CMS" lines and zipped as one entry. That zip is CMS-enveloped for every
 * recipient certificate, wrapped in base64 the same way, and stored in the file store under the
 * name the exchange action exports.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin;
using MelveLin.util;

namespace CourierPluginEGAIS.plugins
{
    [CourierDocPluginAttribute]
    public class EGAISExchangeDocPlugin : DefaultExchangeDocPlugin
    {
        protected override void init()
        {
            docType = EGAISDocPlugin.ALCO_DOC_TYPE;
        }

        public override bool prepareToSend(X509Certificate2Collection rcptCerts)
        {
            // Both checks throw rather than returning false. A document with no signature, or with
            // two or more signatures, is refused.
            if (rcptCerts.Count == 0)
                throw new System.Exception("Не найдено ни одного действующего сертификата шифрования для получателя!");
            if (document.getSignatures().Count != 1)
                throw new System.Exception("Под документом должна быть ровно одна подпись!");

            var fileStore = CourierEngine.Instance.getFileStore();

            // Only the signature file is packed; the document's own content is not added
            // separately here.
            var sig = document.getSignatures()[0].File;

            // convert to RFC-1421 format
            string buf = "-----BEGIN CMS-----\r\n" + System.Convert.ToBase64String(sig, System.Base64FormattingOptions.InsertLineBreaks) + "\r\n-----END CMS-----\r\n";

            // The inner file keeps the original case of the file name with ".sig" appended, while
            // the stored container name is upper-cased.
            var f = new MelveLin.util.MemoryFile(document.filename + ".sig", System.Text.Encoding.ASCII.GetBytes(buf));
            // Writes a copy under "tmp/", relative to the working directory. The directory must
            // already exist, or File.WriteAllBytes throws.
            System.IO.File.WriteAllBytes("tmp/" + f.FileName, f.Content);

            // zip
            var files = new System.Collections.Generic.List<MelveLin.util.MemoryFile> { f };
            // Compression level 9 is used for a single-entry archive.
            var zip = ZipUtils.zipToMemory(files, 9);
            System.IO.File.WriteAllBytes("tmp/" + f.FileName + ".zip", zip);

            // encrypt
            var enc = encrypt(zip, rcptCerts);

            // convert to RFC-1421 format
            var enc1421 = "-----BEGIN CMS-----\r\n" + System.Convert.ToBase64String(enc) + "\r\n-----END CMS-----\r\n";

            // The outer armour has no line breaks in its base64, unlike the inner signature.
            fileStore.writeFile(document.Id, document.filename.ToUpper() + ".sig.zip.enc", System.Text.Encoding.ASCII.GetBytes(enc1421));

            document.addDocHistoryItem("INFO", "CRYPT", "Документ подготовлен к отправке");

            return true;
        }

        /// <summary>
        /// Each certificate becomes a recipient identified by issuer and serial number. Encode
        /// returns the DER-encoded EnvelopedCms.
        /// </summary>
        public static byte[] encrypt(byte[] signed, X509Certificate2Collection rcptCerts)
        {
            var contentInfo = new ContentInfo(signed);
            var eData = new EnvelopedCms(contentInfo);

            var recipientCollection = new CmsRecipientCollection(SubjectIdentifierType.IssuerAndSerialNumber, rcptCerts);
            eData.Encrypt(recipientCollection);

            return eData.Encode();
        }
    }
}
