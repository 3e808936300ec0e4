using System;
using System.IO;
using System.Linq;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.fz229
{
    /// <summary>Документы ФЗ-229 (требования и ответы на них): опись в ответ на требование, исходная декларация НДС.</summary>
    public static class FZ229DocPlugin534
    {
        /// <summary>Опись, которой отвечают на требование: КНД 1184002 текущей версии формата 5.02.</summary>
        public const string OPIS_KND = "1184002";
        public const string OPIS_VERSION = "5.02";

        /// <summary>Плагин создания описи в ответ на требование trebDoc; curFormatVer - версия формата описи.</summary>
        public static ICreateDocPlugin getCreateOpisPlugin(CourierDocument trebDoc, out string curFormatVer)
        {
            curFormatVer = OPIS_VERSION;
            return CourierEngine.Instance.PluginsManager.getCreateDocPlugin("UT229", OPIS_KND, curFormatVer);
        }

        /// <summary>
        /// Имя файла исходной декларации НДС, к которой относится требование trebFileName (вложение документа doc):
        /// первое значение атрибута требования, начинающееся с NO_NDS (идентификатор файла декларации); null - не найдено.
        /// </summary>
        public static string findOrigNDSDoc(CourierDocument doc, string trebFileName)
        {
            CourierAttachment att = doc.getAttachments().FirstOrDefault(a => a.FileName == trebFileName);
            if (att == null || !trebFileName.ToUpper().EndsWith(".XML")) return null;
            XmlDocument xml = new XmlDocument();
            using (Stream s = new MemoryStream(att.getFile())) xml.Load(s);
            XmlAttribute id = xml.SelectNodes("//@*").Cast<XmlAttribute>().FirstOrDefault(a => a.Value.StartsWith("NO_NDS", StringComparison.OrdinalIgnoreCase));
            if (id == null) return null;
            return Path.GetExtension(id.Value) == "" ? id.Value + ".xml" : id.Value;
        }
    }
}
