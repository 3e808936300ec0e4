/*
 * Wraps a file for the ФСС service and unwraps its reply, using CryptUtils and the current user's
 * certificate stores. prepareContainer signs the content with the organisation's certificate, then
 * encrypts the signed data for two recipients: the ФСС certificate and the sender itself.
 * receiveAnswer reverses this. It decrypts with the own certificate, verifies the CMS signature,
 * compares the signer with the configured ФСС thumbprint and unzips the signed content.
 * sendMultipartHTTPPost posts the prepared bytes as the form's file part through FNSPortalUtil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using MelveLin.network;
using MelveLin.util;

namespace MelveLin.transport
{
    /// <summary>
    /// Обмен с ФСС: файл подписывается (прикрепленная подпись) и шифруется для ФСС и для себя (.ef4);
    /// ответ ФСС расшифровывается своим ключом, подпись ФСС проверяется, содержимое (zip) распаковывается.
    /// </summary>
    public static class FSSUtils
    {
        private static X509Certificate2 findCert(string thumbprint)
        {
            // The ФСС certificate is looked up in Other People (AddressBook) first and in Personal
            // (My) second.
            X509Certificate2 cert = CryptUtils.getCertFromStore(thumbprint, StoreName.AddressBook, StoreLocation.CurrentUser)
                ?? CryptUtils.getCertFromStore(thumbprint, StoreName.My, StoreLocation.CurrentUser);
            if (cert == null) throw new Exception("Не найден сертификат ФСС с отпечатком " + thumbprint + " (хранилища \"Другие пользователи\" и \"Личные\")");
            return cert;
        }

        public static byte[] prepareContainer(byte[] content, X509Certificate2 cert, string fssCertThumbprint)
        {
            if (cert == null) throw new Exception("Не найден сертификат организации в хранилище Личные");
            SignedCms cms;
            byte[] signed = CryptUtils.sign(content, cert, out cms, false);
            X509Certificate2Collection rcpts = new X509Certificate2Collection();
            rcpts.Add(findCert(fssCertThumbprint));
            // Adding the sender's own certificate as a recipient lets the sender decrypt its own
            // copy later.
            rcpts.Add(cert);
            return CryptUtils.encrypt(signed, rcpts);
        }

        public static List<MemoryFile> receiveAnswer(byte[] content, string myThumbprint, string fssCertThumbprint)
        {
            X509Certificate2 myCert = CryptUtils.getCertFromStore(myThumbprint, StoreName.My, StoreLocation.CurrentUser);
            if (myCert == null) throw new Exception("Не найден сертификат " + myThumbprint + " в хранилище Личные");
            byte[] signed = CryptUtils.decrypt(content, new X509Certificate2Collection(myCert));
            SignedCms cms = new SignedCms();
            cms.Decode(signed);
            // true checks only the signature value, not the certificate chain; the signer's
            // identity is checked by thumbprint below.
            cms.CheckSignature(true);
            // Only the first signer is compared.
            string signer = cms.SignerInfos[0].Certificate.Thumbprint;
            // Spaces in the configured thumbprint are removed and case is ignored, so "AB 12 CD"
            // matches "ab12cd"; an empty configured thumbprint skips the comparison.
            if (!string.IsNullOrEmpty(fssCertThumbprint) && !signer.Equals(fssCertThumbprint.Replace(" ", ""), StringComparison.OrdinalIgnoreCase))
                throw new CryptographicException("Ответ подписан сертификатом " + signer + ", а не сертификатом ФСС " + fssCertThumbprint);
            // The signed content is unzipped in memory.
            return ZipUtils.unzipToMemory(new MemoryStream(cms.ContentInfo.Content));
        }

        public static WebResponse sendMultipartHTTPPost(string filename, string url, byte[] content)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            // Only the file-name part of filename goes into the form, so a local directory path is
            // not sent.
            return FNSPortalUtil.sendMultipartHTTPPost(req, Path.GetFileName(filename), content, null);
        }
    }
}
