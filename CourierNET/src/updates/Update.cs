/*
 * Describes the available updates read from an update list XML document and checks downloaded
 * files against their MD5 hash. UpdateList.fromXml turns each /UpdateList/Update element into an
 * Update through Update.fromXml. CheckFileVersion compares a file's computed hash with the stored
 * MD5 attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using MelveLin.util;
using System.Security.Cryptography;

namespace Courier.NET.updates
{
    public class Update
    {
        public string Type { get; set; }

        public string Version { get; set; }

        public int Size { get; set; }

        public string MD5 { get; set; }

        public DateTime Date { get; set; }

        public string MinVersion { get; set; }

        public string MaxVersion { get; set; }

        public string FileName { get; set; }

        public string DescFile { get; set; }

        public string Description { get; set; }


        /// <summary>
        /// A Date not in dd.MM.yyyy form is logged and replaced by the current time instead of
        /// failing, while a non-numeric Size makes Int32.Parse throw. Description is the element
        /// text with CRLF pairs removed and outer whitespace trimmed.
        /// </summary>
        public static Update fromXml(XmlNode node)
        {
            IFormatProvider format = new CultureInfo("ru-RU", true);

            Update update = new Update();

            // Обработка ошибочной даты для совместимости
            try
            {
                update.Date = DateTime.ParseExact(XmlUtil.getAttrValue(node, "Date"), "dd.MM.yyyy", format);
            }
            catch (Exception ex)
            {
                MelveLin.util.RennefenLogger.warn("Ошибка парсинга даты [" + XmlUtil.getAttrValue(node, "Date") + "] в файле обновления: " + ex.Message);
                update.Date = DateTime.Now;
            }

            update.DescFile = XmlUtil.getAttrValue(node, "descfile");
            update.Description = node.InnerText.Replace("\r\n", "").Trim();
            update.FileName = XmlUtil.getAttrValue(node, "Filename");
            update.MD5 = XmlUtil.getAttrValue(node, "MD5");
            update.MinVersion = XmlUtil.getAttrValue(node, "MinVersion");
            update.MaxVersion = XmlUtil.getAttrValue(node, "MaxVersion");
            update.Size = Int32.Parse(XmlUtil.getAttrValue(node, "Size"));
            update.Type = XmlUtil.getAttrValue(node, "Type");

            update.Version = XmlUtil.getAttrValue(node, "Version");

            return update;
        }

        /// <summary>
        /// Returns the hash as uppercase hex without separators: BitConverter gives e.g. "0A-1F",
        /// and removing the dashes leaves "0A1F". The file stays open only while hashing.
        /// </summary>
        public static string CreateMD5(string file)
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            string result = "";

            using (FileStream fs = System.IO.File.OpenRead(file))
            {
                result = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
            }

            return result;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive equality, so the MD5 attribute must be uppercase hex to
        /// match; a missing file makes OpenRead throw rather than return false.
        /// </summary>
        public bool CheckFileVersion(string file)
        {
            if (CreateMD5(file) != MD5)
            {
                return false;
            }
            return true;
        }
    }

    public class UpdateList : List<Update>
    {
        public static UpdateList fromXml(XmlDocument document)
        {
            UpdateList list = new UpdateList();
            // Updates keep document order; an element that fails in Update.fromXml aborts the
            // whole list.
            foreach (XmlNode node in document.SelectNodes("/UpdateList/Update"))
            {
                list.Add(Update.fromXml(node));
            }
            return list;
        }
    }
}
