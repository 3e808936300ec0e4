/*
 * Letter-document plugin for the 1160200 form that cannot itself be signed or encrypted. Instead
 * it offers a CREATE_OPIS_FOR_OTTRNDS action once the document is CHECKED. That action runs the
 * static performCreateOpis, which UT229BankGarantPlugin also calls with NDS mode off.
 * performCreateOpis wraps the current document as a pre-form attachment, creates a new UT229
 * 1184002 version 5.02 document through CreateDOCNPNOPlugin, and then offers to move the source
 * document to the trash.
 */
using System;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.standard_actions;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using MelveLin.GUI;

namespace CourierPluginCustomForms.standard_plugins
{
    public class OTTRNDSDocPlugin : UT229LetterDocPlugin534
    {
        protected override void init()
        {
            base.init();
            docType = "UT229";
            code = "1160200";


        }

        public override bool isActionEnabled(string actionName)
        {
            // SIGN and ENCTRYPT are disabled and hidden whatever the document state.
            if (actionName == "SIGN" || actionName == "ENCTRYPT")
                return false;
            else if (actionName == "CREATE_OPIS_FOR_OTTRNDS")
            {
                // The inventory can be created only in state CHECKED; isActionAdvertised applies
                // the same test, so the action is shown exactly when it is enabled.
                return ((document.state == "CHECKED"));
            }
            else
                return base.isActionEnabled(actionName);

        }
        public override bool isActionAdvertised(string actionName)
        {
            if (actionName == "SIGN" || actionName == "ENCTRYPT")
                return false;
            else if (actionName == "CREATE_OPIS_FOR_OTTRNDS")
            {
                return (document.state == "CHECKED");
            }
            else
                return base.isActionAdvertised(actionName);
        }

       

        public override bool performAction(string actionName, string parameter, params object[] targets)
        {
            // The custom action is handled entirely here and never reaches the base performAction.
            if (actionName == "CREATE_OPIS_FOR_OTTRNDS")
                return performCreateOpis(document);
            else
                return base.performAction(actionName, parameter, targets);
        }

        public static bool performCreateOpis(CourierDocument document, bool isNDSMode = true)
        {
            CourierEngine courier = CourierEngine.Instance;
            bool result = false;
            CourierGUI gui = CourierGUI.Instance;
            string message = "Создать опись с приложением данного документа?\r\n(Создавайте опись лишь тогда, когда документ уже полностью сформирован и не будет далее редактироваться. В случае, если все-таки возникнет необходимость отредактировать приложенный документ, пересоздайте опись с новой редакцией).";
            // Declining the confirmation returns false before anything is created.
            if (!gui.showConfirmDlg(message))
                return false;
            CreateDOCNPNOPlugin document_plugin = new CreateDOCNPNOPlugin();
            document_plugin.setEngine(courier);
            document_plugin.isUtochnenie = isNDSMode;
            // The document is refreshed before its file name and content are read, so the
            // attachment carries the stored content.
            document.refresh();
            document_plugin.beforeFrmAtts.Add(
                       new MelveLin.util.MemoryFile(document.filename, document.getDocContent())
                       );

            CourierDocument origDoc = null;
            // Only NDS mode looks up the original document and the ФайлНДС header; with isNDSMode
            // false, origDoc stays null and origNDSFileName is not set here.
            if (isNDSMode)
            {
                // The original document is looked up only when relatedOriginalDocId is set.
                if (document.relatedOriginalDocId.HasValue)
                    origDoc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", document.relatedOriginalDocId.Value);
                if (origDoc != null)
                    MelveLin.util.ComitaLogger.info("Файл инф. сообщения: " + origDoc.filename);
                // Reads the ФайлНДС header written by EditOTTRNDSPlugin.afterEdit; an empty value
                // is still passed on but is not logged.
                document_plugin.origNDSFileName = document.getXmlDocHeader(document.getDocumentXmlNode(), "ФайлНДС");
                if (!String.IsNullOrEmpty(document_plugin.origNDSFileName))
                    MelveLin.util.ComitaLogger.info("Имя файла НДС: " + document_plugin.origNDSFileName);
            }

            result = new StandardCreateDocAction().createDocument(courier, "UT229",
                                                           "1184002",
                                                          "5.02",
                                                          document_plugin,
                                                          null, origDoc, null);
            // The trash prompt appears only after a successful creation; on failure the source
            // document is left as it is and false is returned.
            if (result)
            {
                if(CourierGUI.Instance.showConfirmDlg("Отправить данный документ в корзину?"))
                {
                    // Deletion goes through the document's own plugin with an empty parameter,
                    // after which the current folder and the hot counters are refreshed.
                    document.getDocPlugin().performAction("DELETE", "");
                    courier.getGUI().selectFolder(courier.getGUI().currentFolder.name);
                    courier.getGUI().MainFoldersTree.refreshHotCount();
                    CourierGUI.Instance.showMessage("В случае, если Вы не отправите сформированный документ в составе описи или он будет отклонен в НО, не забудьте восстановить из корзины документ либо сформировать новый!");
                    }
            }
            return result;
        }
    }
}
