using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;

namespace MelveLin.util
{
    /// <summary>
    /// Сертификаты X.509 и криптосообщения CMS (PKCS#7): подпись, проверка подписи, шифрование для получателей.
    /// Работает через System.Security.Cryptography.Pkcs, то есть с алгоритмами, которые знает платформа (RSA);
    /// для сертификатов ГОСТ нужен криптопровайдер (КриптоПро CSP), без него операции с ними дают CryptographicException.
    /// </summary>
    public static class CryptUtils
    {
        /// <summary>
        /// true - подпись сразу с разрешением окна ввода PIN-кода контейнера; false - сначала без него (silent)
        /// </summary>
        public static bool FixContainerPinPrompt = true;

        /// <summary>
        /// true - при расшифровке использовать только переданные сертификаты, не подбирая ключ из хранилища "Личные"
        /// </summary>
        public static bool ignoreMyStoreOnDecrypt = false;

        public static X509Certificate2 getCertFromBytes(byte[] certData)
        {
            return new X509Certificate2(certData);
        }

        /// <summary>
        /// Сертификат из хранилища по отпечатку (без учета регистра и пробелов), null - если его там нет
        /// </summary>
        public static X509Certificate2 getCertFromStore(string thumbprint, StoreName storeName, StoreLocation storeLocation)
        {
            if (string.IsNullOrEmpty(thumbprint)) return null;
            X509Store store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint.Replace(" ", ""), false);
                return found.Count > 0 ? found[0] : null;
            }
            catch (CryptographicException)
            {
                return null; // хранилища нет
            }
            finally
            {
                store.Close();
            }
        }

        public static void addCertToX509StoreMY(X509Certificate2 cert)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                store.Add(cert);
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Привязка сертификата из хранилища "Личные" к закрытому ключу на носителе. Ключ доступен платформе,
        /// только если он установлен вместе с сертификатом (или его видит криптопровайдер): тогда true, иначе false.
        /// </summary>
        public static bool bindCertToKeyMedia(X509Certificate2 cert)
        {
            X509Certificate2 stored = getCertFromStore(cert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
            if (stored == null)
            {
                RennefenLogger.warn("Сертификат " + cert.Thumbprint + " не установлен в хранилище Личные");
                return false;
            }
            if (!stored.HasPrivateKey)
                RennefenLogger.warn("Для сертификата " + cert.Thumbprint + " не найден закрытый ключ (ключевой носитель не подключен?)");
            return stored.HasPrivateKey;
        }

        /// <summary>
        /// Подпись CMS: detached - открепленная (без содержимого), иначе прикрепленная. Возвращает закодированное сообщение.
        /// </summary>
        public static byte[] sign(byte[] content, X509Certificate2 cert, out SignedCms cms, bool detached)
        {
            if (cert == null) throw new Exception("Не задан сертификат для подписи (возможно, он не установлен в хранилище Личные)");
            cms = new SignedCms(new ContentInfo(content), detached);
            CmsSigner signer = new CmsSigner(cert);
            signer.IncludeOption = X509IncludeOption.EndCertOnly;
            signer.SignedAttributes.Add(new Pkcs9SigningTime(DateTime.Now));
            try
            {
                cms.ComputeSignature(signer, !FixContainerPinPrompt);
            }
            catch (CryptographicException e)
            {
                if (FixContainerPinPrompt) throw;
                // без окна ввода PIN не вышло - пробуем с ним
                RennefenLogger.warn("Ошибка подписи с параметром Silent: " + e.Message + ", пробуем без него...");
                cms.ComputeSignature(signer, false);
            }
            return cms.Encode();
        }

        public static byte[] signFile(string filename, X509Certificate2 cert)
        {
            SignedCms cms;
            return sign(File.ReadAllBytes(filename), cert, out cms, true);
        }

        public static byte[] signFile(Stream stream, X509Certificate2 cert)
        {
            MemoryStream ms = new MemoryStream();
            ZipUtils.copyStream(stream, ms);
            SignedCms cms;
            return sign(ms.ToArray(), cert, out cms, true);
        }

        /// <summary>
        /// Проверка подписи под content (только криптографически, без построения цепочки сертификатов).
        /// Подпись может быть открепленной или прикрепленной; у прикрепленной содержимое должно совпадать с content.
        /// При несовпадении бросает CryptographicException.
        /// </summary>
        public static bool checkSignature(byte[] content, byte[] signature, out SignedCms cms)
        {
            cms = new SignedCms();
            cms.Decode(signature);
            // Mono's SignedCms reports Detached = false after decoding an open signature: no content then means detached
            if (cms.Detached || (cms.ContentInfo.Content.Length == 0 && content != null && content.Length > 0))
                return checkDetachedSignature(content, signature, out cms);
            cms.CheckSignature(true);
            if (content != null && !equals(content, cms.ContentInfo.Content))
                throw new CryptographicException("Подписанное содержимое не совпадает с документом");
            return true;
        }

        /// <summary>
        /// Проверка открепленной подписи над content (документом или его хэшем - тем, что подписывалось)
        /// </summary>
        public static bool checkDetachedSignature(byte[] content, byte[] signature, out SignedCms cms)
        {
            cms = new SignedCms(new ContentInfo(content), true);
            cms.Decode(signature);
            cms.CheckSignature(true);
            return true;
        }

        public static bool checkDetachedSignStream(Stream content, byte[] signature)
        {
            MemoryStream ms = new MemoryStream();
            ZipUtils.copyStream(content, ms);
            SignedCms cms;
            return checkDetachedSignature(ms.ToArray(), signature, out cms);
        }

        /// <summary>
        /// Шифрование content для каждого из получателей (EnvelopedCms, получатели - по издателю и серийному номеру)
        /// </summary>
        public static byte[] encrypt(byte[] content, X509Certificate2Collection recipientCerts)
        {
            EnvelopedCms env = new EnvelopedCms(new ContentInfo(content));
            env.Encrypt(new CmsRecipientCollection(SubjectIdentifierType.IssuerAndSerialNumber, recipientCerts));
            return env.Encode();
        }

        /// <summary>
        /// Расшифровка ключом одного из сертификатов certs (сертификаты должны иметь закрытый ключ)
        /// </summary>
        public static byte[] decrypt(byte[] envelope, X509Certificate2Collection certs)
        {
            EnvelopedCms env = new EnvelopedCms();
            env.Decode(envelope);
            if (!ignoreMyStoreOnDecrypt)
            {
                env.Decrypt(certs);
                return env.ContentInfo.Content;
            }
            foreach (RecipientInfo ri in env.RecipientInfos)
            {
                X509IssuerSerial id = ri.RecipientIdentifier.Value is X509IssuerSerial ? (X509IssuerSerial)ri.RecipientIdentifier.Value : default(X509IssuerSerial);
                foreach (X509Certificate2 c in certs)
                {
                    if (c.HasPrivateKey && string.Equals(c.SerialNumber, id.SerialNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        env.Decrypt(ri, new X509Certificate2Collection(c));
                        return env.ContentInfo.Content;
                    }
                }
            }
            throw new CryptographicException("Сообщение зашифровано не для переданных сертификатов (расшифровка ключами из хранилища Личные отключена)");
        }

        public static string getCommonName(X509Certificate2 cert)
        {
            return cert.GetNameInfo(X509NameType.SimpleName, false);
        }

        /// <summary>
        /// MD5 в виде шестнадцатеричной строки (заглавные буквы)
        /// </summary>
        public static string calcMD5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
            }
        }

        /// <summary>
        /// Показ сертификата: системное окно сертификата в Windows, иначе окно с его реквизитами
        /// </summary>
        public static void showCertInfo(string thumbprint, byte[] certFile)
        {
            X509Certificate2 cert = getCertFromBytes(certFile);
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                X509Certificate2UI.DisplayCertificate(cert);
            else
                MessageBox.Show(cert.ToString(true), "Сертификат " + thumbprint);
        }

        private static bool equals(byte[] a, byte[] b)
        {
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i]) return false;
            return true;
        }
    }
}
