/*
 * Handles the reconciliation extract document and adds two actions to the inherited ones. One
 * compares this extract with a file chosen by the user, but only in dev mode. The other processes
 * an incoming extract: it parses this document, loads the related original invitation and parses
 * that invitation's first extract attachment. createSverkaResult then builds a result document,
 * the invitation's external state becomes EOD_OK or EOD_UU, and a wizard is run on the result.
 * Deleting the extract hands the invitation back its earlier state.
 */
using System;
using System.Collections.Generic;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins
{
    [CourierDocPlugin]
    public class SverkaVypiskaDocPlugin : SverkaDocPlugin
    {
        protected override void init()
        {
            // base.init runs first, so docType and code set here override whatever it assigns.
            base.init();
            docType = SVERKA_DOC_TYPE;
			code = SVERKA_VYPISKA_DOC_CODE;
		}

        /// <summary>
        /// Processing is enabled only for incoming extracts in state "PROCESSED", while
        /// isActionAdvertised shows it for every incoming extract.
        /// </summary>
        public override bool isActionEnabled(string actionName)
        {
            if (actionName == "SVERKA_COMPARE_EXTRACTS")
            {
                return GenericArmEngine.devMode;
            }
            else if (actionName == "SVERKA_PROCESS")
            {
                return 
                    document.isIncoming
                    && document.state == "PROCESSED";
            }
            else return base.isActionEnabled(actionName);
        }

		public override bool isActionAdvertised(string actionName)
		{
			if (actionName == "SVERKA_COMPARE_EXTRACTS")
			{
				return GenericArmEngine.devMode;
			}
			else if (actionName == "SVERKA_PROCESS")
			{
				return document.isIncoming;
			}
			else return base.isActionAdvertised(actionName);
		}

		/// <summary>
		/// Dispatches the two extract actions by name and leaves every other action to the base
		/// plugin.
		/// </summary>
		public override bool performAction(string actionName, string parameter, params object[] targets)
        {
            if (actionName == "SVERKA_COMPARE_EXTRACTS")
            {
                return performCompareExtracts(parameter);
            }
            else if (actionName == "SVERKA_PROCESS")
            {
                return performProcessVypiska(parameter);
            }
            else return base.performAction(actionName, parameter, targets);

        }

		protected override bool performDelete(string parameter)
		{
			// The finder locates the related invitation, and the lambda supplies "ACCEPTED" as the
			// state handed back to it when this extract is deleted.
			return deleteImportantDocument(
				"Удаляйте сформированную выписку только в крайнем случае, если хотите создать скорректированную.\r\n"
				+ "Для сохранения логики документооборота, исходному приглашению будет возвращен предыдущий статус, а данная выписка будет удалена БЕЗВОЗВРАТНО.\r\n"
				+ "Продолжить?", 
				findScreeningProposalDoc, 
				p => "ACCEPTED");
		}

		private bool performProcessVypiska(string parameter)
		{
			GenericArmGUI gui = GenericArmGUI.getInstance();
			if (!gui.showConfirmDlg("Обработать пришедшую выписку?"))
				return false;

			VypiskaXmlDocument thisVypiska = new VypiskaXmlDocument();
			thisVypiska.parse(document.getDocContent());

			// The invitation is found through relatedOriginalDocId, not through relatedDocId as in
			// findScreeningProposalDoc.
			CourierDocument sverkaDoc = AGenericDBRecord.get<CourierDocument>(
				"DOC_ID=@param1",
				document.relatedOriginalDocId);

			List<CourierAttachment> atts = sverkaDoc.getAttachments(SVERKA_VYPISKA_DOC_CODE);
			if (atts.Count == 0)
			{
				gui.showWarningMessage("В исходном документе-приглашении не обнаружено выписки для сличения!");
				return false;
			}

			VypiskaXmlDocument initialVypiska = new VypiskaXmlDocument();
			// Only the first extract attachment of the invitation is compared, even if there are
			// several.
			initialVypiska.parse(atts[0].getFile());

			List<string> details;
			// A null id means no result document was created; the invitation's state is then left
			// unchanged and the action returns false.
			int? sverkaResultDocId = createSverkaResult(document, thisVypiska, initialVypiska, out details);
			if (sverkaResultDocId.HasValue)
			{
				// An empty details list gives EOD_OK, while any detail, for example one
				// discrepancy, gives EOD_UU and also tells the wizard that discrepancies exist.
				sverkaDoc.updateDocExtState(
					details.Count == 0 ? "EOD_OK" : "EOD_UU");

				CourierDocument sverkaResultDoc = AGenericDBRecord.get<CourierDocument>(
					"DOC_ID=@param1",
					sverkaResultDocId);
				RunWizardForSverkaResult(sverkaResultDoc, details.Count > 0);
			}

			return sverkaResultDocId.HasValue;
		}

        /// <summary>
        /// Returns false only when the file dialog is cancelled; otherwise compareExtracts runs
        /// with a null third argument and the action returns true.
        /// </summary>
        private bool performCompareExtracts(object parameters)
        {
            string file = GenericArmGUI.showOpenFileDlg("Выберите выписку для сравнения", "Выписки|SVERKA_EXTRACT_*.xml");
            if (String.IsNullOrEmpty(file))
                return false;

            VypiskaXmlDocument thisVypiska = new VypiskaXmlDocument();
            thisVypiska.parse(document.getDocContent());

            VypiskaXmlDocument otherVypiska = new VypiskaXmlDocument();
            otherVypiska.parse(file);

			compareExtracts(thisVypiska, otherVypiska, null);

			return true;
        }

		/// <summary>
		/// Returns the related document only while its external state is "ANSWER"; otherwise
		/// nothing matches.
		/// </summary>
		private CourierDocument findScreeningProposalDoc()
		{
			return AGenericDBRecord.get<CourierDocument>(
				"DOC_ID=@param1 AND DOC_EXT_STATE=@param2",
				document.relatedDocId,
				"ANSWER");
		}
    }
}
