/*
 * Finds and reads the license file that applies to a subscriber on a given date. findLicense scans
 * matching files in the Licenses folder beside the program and reverses the byte masking with
 * transform. It then decodes and checks the CMS signature, requires the first certificate's
 * thumbprint to be in KNOWN_SIGNERS, and parses the signed content through the byte-array
 * constructor. Among the files whose subscriber code and period fit, the one ending latest wins.
 * Any file that fails to decode, verify or parse is logged and skipped, and showLicenseInfo
 * presents the result in a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Windows.Forms;
using System.Xml;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Лицензия АРМ: файл Licenses/KO_{тип абонента}_{ИНН}_*.lic - подписанное сообщение CMS
    /// (в преобразованном виде, см. transform) с XML-описанием периода, продукта и абонента.
    /// Тот же формат читают Licenzer csv_parser_lib (его LicenseInfo построен на этом) и LorveTecLib.
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Lower-case certificate thumbprints accepted as license signers; findLicense lowers the
        /// certificate's thumbprint before looking it up here.
        /// </summary>
        private static readonly List<string> KNOWN_SIGNERS = new List<string>() { "7e377fe47b64cb65e487da14032131d91e4ff3c5", "a64c595786e7170df742894ab30a151e35efadad" };

        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string Product { get; set; }
        public string Edition { get; set; }
        public string ExtraInfo { get; set; }
        public string AbnCode { get; set; }
        public string AbnName { get; set; }
        public string AbnSubjIdentifier { get; set; }
        public string AbnType { get; set; }
        public string SerialNumber { get; set; }
        public string FileName { get; set; }

        public LicenseInfo() { }

        public LicenseInfo(byte[] content)
        {
            // A fixed culture keeps dd.MM.yyyy parsing independent of the machine's regional
            // settings.
            var culture = CultureInfo.GetCultureInfo("En-US");
            var doc = new XmlDocument();
            doc.Load(new MemoryStream(content));
            // The first Period element supplies both dates. ParseExact throws on a value not in
            // dd.MM.yyyy form, and findLicense then skips the file.
            var firstNode = doc.GetElementsByTagName("Period")[0];
            From = DateTime.ParseExact(XmlUtil.getAttrValue(firstNode, "From"), "dd.MM.yyyy", culture);
            To = DateTime.ParseExact(XmlUtil.getAttrValue(firstNode, "To"), "dd.MM.yyyy", culture);
            Product = text(doc, "Product");
            XmlNode product = doc.GetElementsByTagName("Product")[0];
            // Edition comes from an attribute of the first Product element and stays null when
            // there is no such element.
            if (product != null) Edition = XmlUtil.getAttrValue(product, "Edition");
            AbnSubjIdentifier = text(doc, "AbnSubjIdentifier");
            ExtraInfo = text(doc, "ExtraInfo");
            AbnCode = text(doc, "AbnCode");
            AbnType = text(doc, "AbnType");
            AbnName = text(doc, "AbnName");
            SerialNumber = text(doc, "SerialNumber");
        }

        private static string text(XmlDocument doc, string tag)
        {
            XmlNodeList l = doc.GetElementsByTagName(tag);
            // A missing element gives an empty string, so these properties are never null after
            // parsing.
            return l.Count > 0 ? l[0].InnerText : "";
        }

        public static byte[] transform(byte[] buffer)
        {
            // The same seed sequence is regenerated on every call, so running transform twice over
            // a buffer restores the original bytes.
            long SEED = 300172;
            for (int i = 0; i < buffer.Length; i++)
            {
                // Each step derives the next value from the previous one and XORs its low byte
                // into the current buffer byte. The buffer is changed in place and also returned.
                SEED = SEED * 257 % 99991;
                buffer[i] = (byte)(buffer[i] ^ (SEED & 0xFF));
            }
            return buffer;
        }

        /// <summary>
        /// Действующая на дату лицензия абонента с самым поздним сроком, подписанная известным издателем; null - нет.
        /// </summary>
        public static LicenseInfo findLicense(string abnType, string abnCode, DateTime onDate)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Licenses");
            // No folder or no subscriber code means no license.
            if (!Directory.Exists(folder) || string.IsNullOrEmpty(abnCode)) return null;
            LicenseInfo best = null;
            // Only files named for this subscriber type and code are examined.
            foreach (string file in Directory.GetFiles(folder, "KO_" + abnType + "_" + abnCode + "_*.lic"))
            {
                try
                {
                    SignedCms cms = new SignedCms();
                    cms.Decode(transform(File.ReadAllBytes(file)));
                    // Passing true verifies the signature only, without building the certificate
                    // chain. A bad signature throws, and the catch skips the file.
                    cms.CheckSignature(true);
                    // Only the first certificate carried in the message is checked against the
                    // list.
                    if (!KNOWN_SIGNERS.Contains(cms.Certificates[0].Thumbprint.ToLower()))
                    {
                        RennefenLogger.warn("Лицензия " + file + ": издатель " + cms.Certificates[0].Thumbprint + " не найден в списке доверенных");
                        continue;
                    }
                    LicenseInfo li = new LicenseInfo(cms.ContentInfo.Content);
                    // The code inside the signed content must match the requested one, not just
                    // the file name. The period test accepts onDate when From.Date < onDate <
                    // To.Date plus one day, so a To of day D accepts any moment of D up to the
                    // following midnight.
                    if (li.AbnCode != abnCode || li.From.Date >= onDate || li.To.Date.AddDays(1) <= onDate) continue;
                    li.FileName = file;
                    // Among valid files, the one with the latest To wins; on a tie, the first one
                    // found is kept.
                    if (best == null || li.To > best.To) best = li;
                }
                catch (Exception ex)
                {
                    // Decoding, signature and parsing errors all end up here.
                    RennefenLogger.warn("Ошибка проверки лицензии " + file + ": " + ex.Message);
                }
            }
            return best;
        }

        public void showLicenseInfo()
        {
            var str = "";
            // The license counts as expired when To is before today; it is still shown.
            if (To.CompareTo(DateTime.Now.Date) < 0) str = "\r\nЛицензия просрочена!";
            MessageBox.Show("ЛИЦЕНЗИЯ\r\nПродукт: " + Product + " " + Edition
                + "\r\nСрок действия: с " + From.ToString("dd.MM.yyyy") + " по " + To.ToString("dd.MM.yyyy")
                + "\r\nАбонент: " + AbnCode + " " + AbnSubjIdentifier + " " + AbnType + " " + AbnName + str, "Лицензия");
        }
    }
}
