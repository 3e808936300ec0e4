/*
 * Letter-document plugin for the 1165034 form, and the base of ON_DOCNPNOPlugin534. performAction
 * puts a confirmation dialog in front of DELETE and, after a successful delete, writes a warning
 * into the history of the related original document; other actions go to the base.
 * getAttOrigFilename maps an attachment's file name to the text of the preceding Cell in the
 * document XML, parsing that XML once and caching it.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_actions;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginCustomForms;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.GUI;

namespace CourierPluginCustomForms.standard_plugins
{
    public class OPDOCNOPlugin534 : UT229LetterDocPlugin534
    {
        /// <summary>
        /// Parsed document XML kept for later getAttOrigFilename calls; this class never resets it,
        /// so changes to the stored XML after the first call are not seen.
        /// </summary>
        protected XmlDocument cachedXmlDocContent = null;
        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1165034";
        }

        public CourierCert chooseCertificate1(string title)
        {
            return base.chooseCertificate(title);
        }


        public override bool performAction(string actionName, string parameter, params object[] targets)
        {
           GenericArmAction action = MelveLin.engine.GenericArmEngine.ActionList.getAction(actionName);
           document.getById(document.Id);
            // Disabled actions return false before any dialog is shown.
            if (!isActionEnabled(actionName))
                return false;

            bool result = false;

            if (actionName.Equals("DELETE"))
            {
                // Declining the dialog returns false and deletes nothing.
                if (!CourierGUI.Instance.showWarningDlg("Категорически нежелательно удалять ответы на требование (опись, представленные документы), так как в этом случае может нарушиться логика обмена с НО.\r\n" +
"В любом случае, Вы должны будете корректно завершить документооборот, во избежание штрафных санкций.\r\n" +
"Вы действительно хотите удалить документ \"" + document.description + "\"?"))
                    return false;
                else
                    result = base.performAction(actionName, parameter, targets);
                if (result && document.relatedOriginalDocId != null)
                {
                    // Only a reply with a related original id is looked up; the null check below
                    // covers the case where no record is found.
                    CourierDocument origDoc = CourierDocument.getById<CourierDocument>(document.relatedOriginalDocId.Value);
                    if (origDoc != null)
                    {
                        origDoc.addDocHistoryItem("WARN", "OTHER", "Был удален сформированный ответ (опись), не забудьте завершить документооборот!");
                    }
                }
                return result;
            }
            else
                return base.performAction(actionName, parameter, targets);       
        }


        public override string getAttOrigFilename(CourierAttachment att)
        {
            string result = att.FileName;

            try
            {
                XmlNodeList nodes;
                if (cachedXmlDocContent == null)
                {
                    string XMLContent = document.getDocContentXML();
                    cachedXmlDocContent = new XmlDocument();
                    cachedXmlDocContent.LoadXml(XMLContent);
                }
                // Cell elements are scanned in document order. The first one whose text equals the
                // file name, ignoring case, and that has a Cell directly before it decides the
                // result.
                nodes = cachedXmlDocContent.GetElementsByTagName("Cell");

                foreach (XmlNode node in nodes)
                {
                    if (node.InnerText.Equals(att.FileName, StringComparison.OrdinalIgnoreCase))
                    {
                        XmlNode prevSibling = node.PreviousSibling;
                        if (prevSibling == null || prevSibling.Name != "Cell")
                        {
                            // A match with no preceding Cell is skipped, so later matching cells
                            // can still be tried.
                            continue;
                        }
                        string innerText = prevSibling != null ? prevSibling.InnerText : null;
                        // An empty preceding Cell ends the search but keeps the attachment's own
                        // file name.
                        if (!string.IsNullOrEmpty(innerText))
                            result = innerText;
                        break;
                    }
                }
            }
            catch { }
            // Any failure while loading or scanning the XML falls back to the attachment's own
            // file name, which is also the result when nothing matches.
            return result;
        }

   }
}
