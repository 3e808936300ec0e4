/*
 * Wraps CryptUtils encryption, decryption, signing and signature checks so that callers pass
 * certificate thumbprints instead of certificates. Each thumbprint is resolved through findCert
 * against the current user's certificate stores. Each successful encrypt, decrypt or sign call
 * also writes its result into workDir under a fixed file name, and that write replaces any earlier
 * file of the same name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace MelveLin.util
{
    /// <summary>
    /// Прежний интерфейс криптографии: сертификаты задаются отпечатками, результаты каждой операции
    /// дополнительно сохраняются файлами в рабочем каталоге (crypted.p7m, decrypted.bin, sign.p7s).
    /// Сами операции выполняет CryptUtils.
    /// </summary>
    public class CryptUtilsLegacy
    {
        private string signThumbprint;
        private string cryptThumbprint;
        private string workDir;

        public CryptUtilsLegacy(string signThumbprint, string cryptThumbprint, string workDir)
        {
            this.signThumbprint = signThumbprint;
            this.cryptThumbprint = cryptThumbprint;
            this.workDir = workDir;
        }

        /// <summary>
        /// Searches the current user's personal store first and then the address book. If neither
        /// store holds the thumbprint it throws CryptographicException, so callers never get null
        /// back.
        /// </summary>
        private static X509Certificate2 findCert(string thumbprint)
        {
            X509Certificate2 cert = CryptUtils.getCertFromStore(thumbprint, StoreName.My, StoreLocation.CurrentUser)
                ?? CryptUtils.getCertFromStore(thumbprint, StoreName.AddressBook, StoreLocation.CurrentUser);
            if (cert == null) throw new CryptographicException("Не найден сертификат с отпечатком " + thumbprint);
            return cert;
        }

        /// <summary>
        /// Шифрует для получателя и для себя (чтобы отправитель мог прочитать отправленное)
        /// </summary>
        public byte[] cryptFile(byte[] data, string senderThumbprint, string recipientThumbprint)
        {
            X509Certificate2Collection rcpts = new X509Certificate2Collection();
            rcpts.Add(findCert(recipientThumbprint));
            // The sender is skipped when its thumbprint equals the recipient's, ignoring case, so
            // the same certificate is not added twice. A failed lookup of either certificate
            // aborts the call before any encryption.
            if (!string.Equals(senderThumbprint, recipientThumbprint, StringComparison.OrdinalIgnoreCase))
                rcpts.Add(findCert(senderThumbprint));
            byte[] res = CryptUtils.encrypt(data, rcpts);
            // This write runs only after encryption succeeds, so a failed call leaves any existing
            // crypted.p7m as it was.
            File.WriteAllBytes(Path.Combine(workDir, "crypted.p7m"), res);
            return res;
        }

        /// <summary>
        /// Расшифровывает своим сертификатом шифрования; thumbprint (если не пуст) задает другой сертификат
        /// </summary>
        public byte[] decryptFile(byte[] data, string thumbprint)
        {
            // A null or empty thumbprint falls back to the cryptThumbprint given to the
            // constructor.
            X509Certificate2 cert = findCert(string.IsNullOrEmpty(thumbprint) ? cryptThumbprint : thumbprint);
            byte[] res = CryptUtils.decrypt(data, new X509Certificate2Collection(cert));
            File.WriteAllBytes(Path.Combine(workDir, "decrypted.bin"), res);
            return res;
        }

        public byte[] signFile(byte[] data, string thumbprint)
        {
            SignedCms cms;
            // The same fallback applies here, to signThumbprint. The SignedCms produced by
            // CryptUtils.sign is discarded, and only the returned bytes are kept and saved.
            byte[] res = CryptUtils.sign(data, findCert(string.IsNullOrEmpty(thumbprint) ? signThumbprint : thumbprint), out cms, true);
            File.WriteAllBytes(Path.Combine(workDir, "sign.p7s"), res);
            return res;
        }

        public bool verifySignature(byte[] data, byte[] signature)
        {
            SignedCms cms;
            // Uses no instance state. The result comes straight from CryptUtils.checkSignature,
            // and its SignedCms output is dropped.
            return CryptUtils.checkSignature(data, signature, out cms);
        }
    }
}
