/*
 * Renders a document's view XML to HTML with an XSLT template chosen by document type and code.
 * transformDocumentToString picks the template and runs the transform. transformDocument writes
 * the result to the view file, optionally opens it in the main window's preview, and turns any
 * error into a logged false. Both paths are relative, so they resolve against the current
 * directory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Courier.NET.DB;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET.GUI
{
    /// <summary>
    /// Печатная форма документа: XML просмотра преобразуется шаблоном html/xslt/{тип}_{код}.xsl
    /// (или {тип}.xsl, или default.xsl) в tmp/view.htm.
    /// </summary>
    public static class XsltDocTransformer
    {
        public const string XSLT_DIR = "html/xslt";
        public const string VIEW_FILE = "tmp/view.htm";

        private static string findTemplate(CourierDocument doc)
        {
            // Most specific first: for type T and code C it tries T_C.xsl, then T.xsl, then
            // default.xsl, and returns null if none of them exists.
            foreach (string name in new[] { doc.docType + "_" + doc.Code, doc.docType, "default" })
            {
                string f = Path.Combine(XSLT_DIR, name + ".xsl");
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static string transformDocumentToString(string xml, CourierDocument doc, bool show)
        {
            string xsl = findTemplate(doc);
            // There is no fallback after default.xsl, so a missing template becomes an exception
            // here.
            if (xsl == null) throw new Exception("Не найден шаблон печатной формы для документа " + doc.docType);
            // The template is loaded and compiled again on every call.
            XslCompiledTransform t = new XslCompiledTransform();
            t.Load(xsl);
            XmlDocument x = new XmlDocument();
            // LoadXml throws on malformed view XML; transformDocument catches that exception.
            x.LoadXml(xml);
            using (StringWriter sw = new StringWriter())
            {
                t.Transform(x, null, sw);
                return sw.ToString();
            }
        }

        /// <summary>Печатная форма в tmp/view.htm; show - показать ее во вкладке просмотра главного окна.</summary>
        public static bool transformDocument(string xml, CourierDocument doc, bool show)
        {
            // Any error, from a missing template to a failed write, is logged and reported as
            // false instead of propagating.
            try
            {
                string html = transformDocumentToString(xml, doc, show);
                // Creates the tmp directory first; this does nothing when it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(VIEW_FILE));
                File.WriteAllText(VIEW_FILE, html, System.Text.Encoding.UTF8);
                if (show)
                {
                    // The preview opens only when the main form is a CourierNETMainForm; otherwise
                    // the file is still written and true is returned.
                    CourierNETMainForm form = GenericArmGUI.mainForm as CourierNETMainForm;
                    if (form != null) GenericArmGUI.navigate(form.PreviewArea, "file://" + Path.GetFullPath(VIEW_FILE));
                }
                return true;
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка формирования печатной формы", e);
                return false;
            }
        }
    }
}
