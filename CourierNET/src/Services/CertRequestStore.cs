/*
 * Keeps a local XML register of certificate reissue requests in cerStorage.xml under the request
 * directory, with one element per certificate under a certList root, keyed by its thumbprint
 * attribute. The file is loaded lazily into one shared static XmlDocument. getCertRequestsXML
 * first writes an empty store if none exists, while other methods here load the file without that
 * step. appendCer adds entries in the CREATED state, and changeCerStatus and appendGiud then
 * update them by thumbprint, each saving the whole document back to disk. Read helpers pull single
 * attributes from a node, and getFileInfoToSend with showThisCert picks the entries pending for
 * the current organization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.Properties;
using Courier.NET.Services;
using MelveLin.network;
using Courier.NET;
using MelveLin;
using MelveLin.GUI;
using System.Security.Cryptography.X509Certificates;

namespace Courier.NET.Services
{
    public class CertRequestStore
    {
        /// <summary>
        /// Values of the state attribute; entries in the ERROR state count as declined in lookups,
        /// and getFileInfoToSend picks only PREPARED or SENT ones.
        /// </summary>
        public const string CREATED = "Создан";
        public const string PREPARED = "Подготовлен";
        public const string SENT = "Отправлен";
        public const string RECEIVED = "Получен";
        public const string INSTALLED = "Установлен";
        public const string ERROR = "Ошибка";

        public static string settingsFileName = CertRequestForm.CertRequestDir + @"\cerStorage.xml";

        /// <summary>
        /// Shared in-memory store; once loaded it is never reloaded here, so every method reads and
        /// edits the same document.
        /// </summary>
        protected static XmlDocument xml = null;

        public static XmlDocument getCertRequestsXML()
        {
            if (xml == null)
            {
                xml = new XmlDocument();

                if (!File.Exists(settingsFileName))
                {
                    // Если файла нет - генерируем пустой
                    createStoreXml();
                }

                xml.Load(settingsFileName);
            }

            return xml;
        }

        /// <summary>
        /// Writes a file holding only an empty certList root, creating the directory first and
        /// overwriting any existing store; it builds its own document and leaves the shared xml
        /// untouched.
        /// </summary>
        public static void createStoreXml()
        {
            XmlDocument xml = new XmlDocument();

            xml = new XmlDocument();
            XmlNode root = xml.CreateElement("certList");
            xml.AppendChild(root);

            Directory.CreateDirectory(CertRequestForm.CertRequestDir);
            xml.Save(settingsFileName);
        }

        /// <summary>
        /// Adds a CREATED entry built from the parsed Subject and saves. orgname falls back to the
        /// person's name when the company part is blank, accountId records the current organization
        /// for showThisCert, and contact details are added only when contactFio is not blank.
        /// </summary>
        public static void appendCer(X509Certificate2 cert, string contactFio = null, string contactEmail = null, string contactPhone = null, string accountType = "Certificate")
        {
            // Loads without creating a missing file, so the store must already exist before this
            // call.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(settingsFileName);
            }

            XmlElement root = xml.DocumentElement;

            // The element name carries the thumbprint, but lookups match on the thumbprint
            // attribute, not the name.
            XmlNode node = xml.CreateElement("CertInfo_" + cert.Thumbprint);

            Dictionary<string, string> map = MelveLin.util.ASN1Parser.parse(cert.Subject);

            XmlUtil.setAttrValue(node, "fio", ASN1Parser.getName(map));
            XmlUtil.setAttrValue(node, "snils", ASN1Parser.getSnils(map));
            XmlUtil.setAttrValue(node, "ogrn", ASN1Parser.getOgrn(map));

            string certOrgName = ASN1Parser.getCompany(map);
            if (string.IsNullOrWhiteSpace(certOrgName))
            {
                certOrgName = ASN1Parser.getName(map);
            }
            XmlUtil.setAttrValue(node, "orgname", certOrgName);

            XmlUtil.setAttrValue(node, "ogrnip", "");

            XmlUtil.setAttrValue(node, "thumbprint", cert.Thumbprint);
            XmlUtil.setAttrValue(node, "serial", cert.GetSerialNumberString());
            XmlUtil.setAttrValue(node, "date", DateTime.Now.ToShortDateString());
            // Unlike date, which follows the current culture, certEndDate is always written as
            // yyyy-MM-dd in invariant culture.
            XmlUtil.setAttrValue(node, "certEndDate", cert.NotAfter.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            XmlUtil.setAttrValue(node, "state", CREATED);
            XmlUtil.setAttrValue(node, "accountType", accountType);
            XmlUtil.setAttrValue(node, "accountId", CourierEngine.Instance.LocalOrganization.Id.ToString());

            if (!String.IsNullOrWhiteSpace(contactFio)) generateContactInfoNode(node, contactFio, contactPhone, contactEmail);

            root.AppendChild(node);

            xml.Save(settingsFileName);
        }

        public static void generateContactInfoNode(XmlNode root, string fio, string phone, string email = null)
        {
            XmlNode node = root.OwnerDocument.CreateElement("ContactInfo");

            XmlUtil.setAttrValue(node, "fio", fio);
            XmlUtil.setAttrValue(node, "phone", phone);

            if (!String.IsNullOrWhiteSpace(email)) XmlUtil.setAttrValue(node, "email", email);

            root.AppendChild(node);
        }

        /// <summary>
        /// Reads param from the entry's first child, the ContactInfo node when one was added;
        /// returns an empty string if the store is not yet loaded, no non-declined entry matches,
        /// or the read throws.
        /// </summary>
        public static string getCerContactInfo(String param, string thumbprint)
        {
            if (xml == null) return "";

            XmlNode node = getCertNode(thumbprint, true);

            if (node == null) return "";

            XmlNode contactNode = node.ChildNodes[0];

            try
            {
                return XmlUtil.getAttrValue(contactNode, param);
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Works only on a non-declined entry, so an entry already in the ERROR state cannot be
        /// changed here and raises an exception instead.
        /// </summary>
        public static void changeCerStatus(string state, string thumbprint)
        {
            XmlNode node = getCertNode(thumbprint, true);
            if (node == null)
            {
                throw new Exception("Не найден тэг с информацией о перевыпуске сертификата по отпечатку " + thumbprint);
            }

            node.Attributes.GetNamedItem("state").Value = state;
            node.OwnerDocument.Save(settingsFileName);
        }


        public static void appendGiud(string guid, string thumbprint)
        {
            XmlNode node = getCertNode(thumbprint, true);
            if (node == null)
            {
                throw new Exception("Не найден тэг с информацией о перевыпуске сертификата по отпечатку " + thumbprint);
            }

            XmlUtil.setAttrValue(node, "guid", guid);
            node.OwnerDocument.Save(settingsFileName);
        }

        /// <summary>
        /// Matches the thumbprint ignoring case. With excludeDeclined true, ERROR entries are
        /// skipped. With false, it first runs the true search so a live entry wins, then returns
        /// the first match in any state; e.g. [A:ERROR, A:SENT] gives the SENT entry either way,
        /// while [A:ERROR] alone gives it only with false. Returns null when nothing matches.
        /// </summary>
        public static XmlNode getCertNode(string thumbprint, bool excludeDeclined = true)
        {
            getCertRequestsXML();

            if (!excludeDeclined)
            {
                XmlNode result = getCertNode(thumbprint, true);
                if (result != null)
                {
                    return result;
                }
            }

            foreach (XmlNode node in xml.DocumentElement.ChildNodes)
            {
                if (node.Attributes.GetNamedItem("thumbprint").Value.Equals(thumbprint, StringComparison.OrdinalIgnoreCase))
                {
                    if (!excludeDeclined || node.Attributes.GetNamedItem("state").Value != CertRequestStore.ERROR)
                    {
                        return node;
                    }
                }
            }

            return null;
        }


        public static string getThumbprint(XmlNode node)
        {
            return node.Attributes.GetNamedItem("thumbprint").Value;
        }


        public static string cerStatus(XmlNode node)
        {
            return node.Attributes.GetNamedItem("state").Value;
        }
        public static string getCerEndDate(XmlNode node)
        {
            return node.Attributes.GetNamedItem("certEndDate").Value;
        }

        /// <summary>
        /// Existence check like getCertNode, except that the thumbprint comparison here is
        /// case-sensitive.
        /// </summary>
        public static bool IsContains(string thumbprint, bool excludeDeclined = true)
        {
            getCertRequestsXML();

            XmlNode result = null;
            foreach (XmlNode node in xml.DocumentElement.ChildNodes)
            {
                if (node.Attributes.GetNamedItem("thumbprint").Value == thumbprint)
                {
                    if (!excludeDeclined || node.Attributes.GetNamedItem("state").Value != CertRequestStore.ERROR)
                    {
                        result = node;
                        break;
                    }
                }
            }
            return (result == null ? false : true);
        }

        /// <summary>
        /// node must be a direct child of the shared document's root, such as one returned by
        /// getCertNode, or RemoveChild throws.
        /// </summary>
        public static void removeCer(XmlNode node)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(settingsFileName);
            }

            xml.DocumentElement.RemoveChild(node);

            xml.Save(settingsFileName);
        }

        /// <summary>
        /// Thumbprints of PREPARED or SENT entries that showThisCert accepts, in file order; empty
        /// when none qualify.
        /// </summary>
        public static List<string> getFileInfoToSend()
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(settingsFileName);
            }

            List<string> resultList = new List<string>();
            XmlNodeList list = xml.SelectSingleNode("/certList").ChildNodes;
            foreach (XmlNode node in list)
            {
                string state = XmlUtil.getAttrValue(node, "state");
                if (state == CertRequestStore.PREPARED || state == CertRequestStore.SENT)
                {
                    if (showThisCert(node)) resultList.Add(XmlUtil.getAttrValue(node, "thumbprint"));
                }
            }

            return resultList;
        }

        /// <summary>
        /// True when accountId equals the local organization id, when it reads as 0 (the default
        /// passed for a missing value), or when the local organization holds a certificate with
        /// this thumbprint; so an entry with accountId 0 is shown to every organization.
        /// </summary>
        public static bool showThisCert(XmlNode node)
        {
            if (CourierEngine.Instance.LocalOrganization.Id == getCertAccountId(node) ||
                getCertAccountId(node) == 0 ||
                CourierEngine.Instance.LocalOrganization.getCertificateByThumbprint(XmlUtil.getAttrValue(node, "thumbprint")) != null)
            {
                return true;
            }

            return false;
        }

        private static int getCertAccountId(XmlNode node)
        {
            checkStorageAccess();
            return XmlUtil.getIntAttrValue(node, "accountId", 0);
        }

        /// <summary>
        /// метод подгружает XML-файл с настройками сертификата
        /// </summary>
        private static void checkStorageAccess()
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(settingsFileName);
            }
        }

        public static string getFioFromStorage(XmlNode node)
        {
            checkStorageAccess();

            return XmlUtil.getAttrValue(node, "fio");
        }

        public static string getGuid(XmlNode node)
        {
            checkStorageAccess();
            return XmlUtil.getAttrValue(node, "guid");
        }

        public static string getAccountTypeInfo(XmlNode node)
        {
            checkStorageAccess();
            return XmlUtil.getAttrValue(node, "accountType");
        }

        public static string getCerOwnerInfo(XmlNode node)
        {
            checkStorageAccess();
            return XmlUtil.getAttrValue(node, "orgname");
        }
    }


}
