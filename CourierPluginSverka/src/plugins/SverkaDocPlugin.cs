/*
 * Provides shared behaviour for documents of type "Сверка". init sets the document type and flags,
 * and fills a static table that ranks state strings. compareExtracts runs VypiskaComparer on two
 * extracts. When it finds differences, it builds a result XML through generateSverkaResultXml and
 * shows it. createSverkaResult repeats that comparison, asks for optional comments, and passes the
 * generated result to the create-document plugin for the result code. runWizard offers to sign and
 * prepare a new document. saveGeneratedFile stores generated XML as a service document linked to
 * the current one. deleteImportantDocument deletes the current document and then reverts the state
 * of the original invitation.
 */
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;
using System;

using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;

using MelveLin.engine;
using MelveLin.GUI;

using CourierPluginStandard.standard_plugins;
using MelveLin.util;

using CourierPluginSverka.documents;
using CourierPluginSverka.util;

using MelveLin.mns;
using System.Windows.Forms;
using Courier.NET;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.GUI;

namespace CourierPluginSverka.plugins
{
    [CourierDocPlugin]
    public class SverkaDocPlugin : DefaultDocumentPlugin
    {
        public const string SVERKA_DOC_TYPE = "Сверка";
        public const string SVERKA_KNIGA_POKUPOK_CODE = "КнигаПокупок";
        public const string SVERKA_KNIGA_PRODAZH_CODE = "КнигаПродаж";
        public const string SVERKA_KNIGA_CODE = "Книга";
        public const string SVERKA_KNIGA_IMPORT_PROTOCOL_CODE = "КнигаПротоколИмпорта";
        public const string SVERKA_KNIGA_DIFF_PROTOCOL_CODE = "КнигаПротоколСравнения";
        public const string SVERKA_INVITATION_DOC_CODE = "Приглашение";
        public const string SVERKA_AGREEMENT_DOC_CODE = "Согласие";
        public const string SVERKA_DENIAL_DOC_CODE = "Отказ";
        public const string SVERKA_RESULT_DOC_CODE = "Результат";
        public const string SVERKA_VYPISKA_DOC_CODE = "Выписка";
        public const string SVERKA_IZV_DOC_CODE = "Извещение";
        public const string SVERKA_PDO_DOC_CODE = "ПДО";
        public const string SVERKA_ERROR_DOC_CODE = "Ошибка";

        public const string CURRENT_INVITATION_VERSION = "1.0";

        /// <summary>
        /// Static and shared by every instance. It is filled once by the first init call, so
        /// getStatePriority depends on init having run at least once before it is used.
        /// </summary>
        protected static Dictionary<string, int> statePriorities = null;

        protected override void init()
        {
            docType = SVERKA_DOC_TYPE;
            this.permittedSignFlags = 1;
            this.isEditApplicable = false;
            this.isFormatCheckApplicable = false;

            // The null check keeps later plugin instances from re-adding keys to the dictionary
            // that is already filled.
            if (statePriorities == null)
            {
                statePriorities = new Dictionary<string, int>();
                statePriorities.Add("", 0);
                statePriorities.Add("CONFIRMED", 1);
                statePriorities.Add("DELIVERED", 2);
                statePriorities.Add("REJECTED", 3);
                // REJECTED and ACCEPTED share priority 3, so neither ranks above the other.
                statePriorities.Add("ACCEPTED", 3);
                statePriorities.Add("VYPISKA_RCVD", 4);
                statePriorities.Add("CANCELLED", 5);
                statePriorities.Add("EOD_UU", 6);
                statePriorities.Add("EOD_OK", 7);
            }
        }

        /// <summary>
        /// Any state missing from the table gets -1, which ranks below the empty state (0). For
        /// example, "VYPISKA_RCVD" gives 4 and "UNKNOWN" gives -1.
        /// </summary>
        public static int getStatePriority(string state)
        {
            if (!statePriorities.ContainsKey(state))
                return -1;
            return statePriorities[state];
        }

        /// <summary>
        /// Returns the comparer's error list in every case. With no differences it only shows a
        /// message. Otherwise it shows the generated result XML, addressed to rcpt, or to the local
        /// organization when rcpt is null.
        /// </summary>
        protected List<string> compareExtracts(VypiskaXmlDocument vyp1, VypiskaXmlDocument vyp2, CourierAbonent rcpt = null)
        {
            VypiskaComparer comparer = new VypiskaComparer();
            List<string> errs = comparer.compare(vyp1, vyp2);
            if (errs.Count == 0)
            {
                CourierGUI.Instance.showMessage("Расхождений не обнаружено!");
            }
            else
            {
                SverkaResultXmlDocument xmlResult = generateSverkaResultXml(vyp1, vyp2, errs, rcpt == null ? CourierEngine.Instance.LocalOrganization : rcpt);
                byte[] bcontent = xmlResult.getXmlContent();
                MNSFileViewerUtil.viewFile(xmlResult.idFile + ".xml", bcontent, true);
            }
            return errs;
        }

        protected int? createSverkaResult(CourierDocument document, VypiskaXmlDocument vyp1, VypiskaXmlDocument vyp2, out List<string> errs)
        {
            // rcpt is not passed here, so the preview built inside compareExtracts is addressed to
            // the local organization, while the saved result below is addressed to the partner.
            errs = this.compareExtracts(vyp1, vyp2);            
            // For an incoming document the partner is its sender; for an outgoing one, its
            // recipient.
            CourierAbonent partner = document.isIncoming ? document.sender : document.recipient;
            // The user is asked for comments only when differences exist; with no differences the
            // comment is empty.
            string comments = errs.Count > 0 ? GenericArmGUI.getSimpleMultilineTextInputFromUser("Комментарии по расхождениям (опционально)") : "";
            SverkaResultXmlDocument resultXml = generateSverkaResultXml(vyp1, vyp2, errs, partner, comments);
            // The create plugin is looked up by document type, result code and
            // CURRENT_INVITATION_VERSION. It receives the recipient, the source document and the
            // ready XML before createDoc is called.
            CreateSverkaResultDocPlugin createSverkarResultPlugin =
                engine.PluginsManager.getCreateDocPlugin(SVERKA_DOC_TYPE, SVERKA_RESULT_DOC_CODE, CURRENT_INVITATION_VERSION) as CreateSverkaResultDocPlugin;
            createSverkarResultPlugin.Recipient = partner;
            createSverkarResultPlugin.originalDocument = document;
            createSverkarResultPlugin.sverkaResult = resultXml;

            return createSverkarResultPlugin.createDoc();
        }

        /// <summary>
        /// The buyer and vendor book-file fields are chosen by vyp1.Role. If vyp1 is the buyer's
        /// extract, the buyer fields come from vyp1 and the vendor fields from vyp2; otherwise the
        /// two are swapped. Buyer, Vendor, period and operation codes are always taken from vyp1.
        /// generateXml runs last, after every property has been set.
        /// </summary>
        public static SverkaResultXmlDocument generateSverkaResultXml(VypiskaXmlDocument vyp1, VypiskaXmlDocument vyp2, List<string> errs, CourierAbonent rcpt, string comments = "")
        {
            SverkaResultXmlDocument xmlResult = new SverkaResultXmlDocument();
            bool isBuyer = vyp1.Role == "Покупатель";
            xmlResult.Buyer = vyp1.Buyer;
            xmlResult.Vendor = vyp1.Vendor;
            xmlResult.Sender = CourierEngine.Instance.LocalOrganization.getAbonentInfo();
            xmlResult.Recipient = rcpt.getAbonentInfo();
            xmlResult.BookFileDateBuyer = isBuyer ? vyp1.BookFileDate : vyp2.BookFileDate;
            xmlResult.BookFileNameBuyer = isBuyer ? vyp1.BookFileName : vyp2.BookFileName;
            xmlResult.BookFileDateVendor = isBuyer ? vyp2.BookFileDate : vyp1.BookFileDate;
            xmlResult.BookFileNameVendor = isBuyer ? vyp2.BookFileName : vyp1.BookFileName;
            xmlResult.periodStart = vyp1.periodStart;
            xmlResult.periodEnd = vyp1.periodEnd;
            xmlResult.OperationCodes = vyp1.OperationCodes;
            xmlResult.errors = errs;
            xmlResult.Comment = comments;
            xmlResult.generateXml();
            return xmlResult;
        }

        protected void RunWizardForSverkaResult(CourierDocument doc, bool withWarning)
        {
            string msg = "Подписать и подготовить к отправке вновь созданный документ \"" + doc.description + "\"?";
            // The extra text tells the user how to redo the comparison: cancel, then delete the
            // generated result, and the invitation state reverts automatically.
            if (withWarning)
                msg += "\r\nЕсли Вы вначале желаете устранить найденные расхождения и повторить сверку на откорректированной книге, нажмите \"Отмена\", а затем удалите сгенерированный результат сверки. Статус приглашения вернется к исходному автоматически.";
            this.runWizard(doc,msg);
        }

        protected void runWizard(CourierDocument doc, string confirmMsg = null)
        {
            // The wizard is skipped silently when the GUI/WizardMode setting is not "true"
            // (compared case-insensitively, default "true"), when there is no document, or while
            // an auto-script is running.
            if (!this.engine.getSetting("GUI", "WizardMode", "true").Equals("true", StringComparison.OrdinalIgnoreCase)
                || doc == null || AutoScripterSettings.IsAutoScriptRunning)
                return;
            if (!engine.getGUI().showConfirmDlg(String.IsNullOrEmpty(confirmMsg) ? "Подписать и подготовить к отправке вновь созданный документ \"" + doc.description + "\"?" : confirmMsg))
                return;
            CourierDocWizard wizard = new CourierDocWizard(doc);
            // The wizard's own start prompt and success message are turned off because the user
            // has already confirmed above.
            wizard.askForStart = false;
            wizard.showSuccessMsg = false;
            // The folder counters and document list are refreshed only when the wizard reports
            // success.
            if (wizard.Run())
            {
                engine.getGUI().MainFoldersTree.refreshHotCount(new string[] { });
                engine.getGUI().refreshDocList1();
            }
        }

        /// <summary>
        /// Creates a STORED service document whose sender and recipient are both the local
        /// organization. It is named from prot.idFile with ".xml" appended and linked to the
        /// current document and to its original.
        /// </summary>
        protected void saveGeneratedFile(Document534Base prot, byte[] content, string docCode, string description)
        {
            CourierDocument doc = null;
            doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init(docType, docCode, "", prot.idFile + ".xml", description, engine.LocalOrganization.Id, engine.LocalOrganization.Id, "STORED");
            doc.GUID = TextUtils.getGUIDNoDashes();
            doc.isServiceMessage = true;
            doc.relatedDocId = this.document.Id;
            doc.relatedOriginalDocId = this.document.relatedOriginalDocId;
            // The record is inserted before the file is written because the file store keys the
            // content by doc.Id, which is available only after the insert.
            doc.insert();
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            fileStore.writeFile(doc.Id, doc.filename, content);
        }

        /// <summary>
        /// Returns false when the user cancels the warning, or when no original invitation is found
        /// (null or Id 0); in that second case nothing is deleted. An exception during deletion or
        /// the state change is shown to the user, and the method still returns true.
        /// </summary>
        protected bool deleteImportantDocument(string warningMsg, Func<CourierDocument> getOrigInvitation, Func<CourierDocument,string> getRevertedInvitationExtState)
        {
            if (!CourierGUI.Instance.showWarningDlg(warningMsg))
                return false;
            // This flag is cleared before the original invitation is looked up, so it stays
            // cleared even on the path that returns false.
            this.document.isServiceMessage = false;
            try
            {
                CourierDocument origDocument = getOrigInvitation.Invoke();
                if (origDocument != null && origDocument.Id != 0)
                {
                    // The order is delete, then purge, then revert the invitation's extended state
                    // to the value computed from that invitation.
                    base.performDelete("");
                    this.performAction("PURGE", "");
                    origDocument.updateDocExtState(getRevertedInvitationExtState.Invoke(origDocument));
                }
                else
                {
                    CourierGUI.Instance.showWarningMessage("Не удалось найти исходное приглашение, чтобы изменить его статус.\r\nНаиболее вероятно, что уже были созданы другие связанные документы, изменившие его статус (например, выписка после согласия) - они должны быть удалены первыми.");
                    return false;
                }
                CourierGUI.Instance.MainFoldersTree.refreshHotCount("*");
            }
            catch (Exception ex)
            {
                CourierGUI.Instance.showErrorMessage("Не удалось изменить статус исходного приглашения", ex);
            }
            return true;
        }


    }

}
