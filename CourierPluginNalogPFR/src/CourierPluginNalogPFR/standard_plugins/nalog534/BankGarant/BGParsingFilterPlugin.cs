/*
 * Decides whether an import file is a bank guarantee notice. The file name must start with
 * VO_FVBG_ in any letter case, and the XML must contain /Файл/Документ with КНД 1114308. For a
 * match, the document's КодНО attribute is stored in headers.
 */
using System.IO;
using System.Xml;
using Courier.NET.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.BankGarant
{
    /// <summary>
    /// Фильтр файлов импорта уведомлений о банковских гарантиях (VO_FVBG_*.xml, КНД 1114308).
    /// </summary>
    public class BGParsingFilterPlugin : DefaultFileParsingFilter
    {
        private bool suitable;

        public override bool parse(string fullpath)
        {
            base.parse(fullpath);
            // The flag is reset after base.parse, so a result from a previously parsed file never
            // carries over.
            suitable = false;
            // parse returns true for every file; whether the file fits is reported only through
            // isContentSuitable.
            if (!Path.GetFileName(fullpath).ToUpper().StartsWith("VO_FVBG_")) return true;
            // A file that cannot be loaded or read as XML is treated as unsuitable instead of
            // failing the import.
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(fullpath);
                XmlNode doc = xml.SelectSingleNode("/Файл/Документ");
                suitable = doc != null && XmlUtil.getAttrValue(doc, "КНД") == "1114308";
                if (suitable) headers["КодНО"] = XmlUtil.getAttrValue(doc, "КодНО");
            }
            catch
            {
            }
            return true;
        }

        public override bool isContentSuitable()
        {
            return suitable;
        }
    }
}
