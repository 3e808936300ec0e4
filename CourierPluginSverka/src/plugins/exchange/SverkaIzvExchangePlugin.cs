/*
 * Handles an incoming notice of receipt for a reconciliation exchange. Only a unified document of
 * type "извещениеОПолучении" is processed as the main one. Processing finds the file the notice
 * names, among documents with the same original related id. It records a history entry on that
 * file, moves its `extState` toward "DELIVERED" through the priority function and stores the
 * receipt date. The notice's headers are then written into this document.
 */
#region

using MelveLin.transport;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.GUI;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;

#endregion

namespace CourierPluginSverka.plugins.exchange
{
    [CourierDocPlugin]
	public class SverkaIzvExchangePlugin : SverkaExchangeIncomingDocPlugin
	{
		protected override void init()
		{
			base.init();
			code = "Извещение";
			isServiceMsg = true;
			transactionType = "ИзвещениеПриглашениеУС";
			transactionTypeCode = "03";
			mainDocTypeCode = "07";
		}

		protected override bool isMainDoc(UniFormDocument uniDoc)
		{
			return uniDoc.DocType == "извещениеОПолучении";
		}

		protected override string generateConfirmationDescription()
		{
			return SverkaReference.getDescription(SverkaConsts.EXCH_SVERKA_CODE,"03","07");
		}

		/// <summary>
		/// For a notice, a critical error only writes a log line; no answer is generated.
		/// </summary>
		protected override void createCriticalErrorAnswer(string errorMsg, string extraMsg, string ErrCode)
		{
			ComitaLogger.info("Для извещения сообщение о критической ошибке НЕ ГЕНЕРИРУЕМ!");
		}

		protected override void processMainDoc(UniFormDocument uniDoc)
		{
			base.processMainDoc(uniDoc);
			ComitaLogger.info("Обрабатываем извещение о получении...");
			var izv = new SverkaIzvXmlDocument();
			izv.parse(uniDoc.DocContent);

			// Only the first file name in the notice is looked up.
			string fname = izv.ReceivedFileNames[0];

			var relDoc = CourierDocument.get<CourierDocument>("DOC_ORIG_REL_DOC_ID=@param1 AND DOC_FILENAME=@param2",
					document.relatedOriginalDocId, fname);

			// A missing file only triggers a warning; the notice headers are still saved below.
			if (relDoc == null)
			{
				((GenericArmGUI) engine.getGUI()).showWarningMessage("Не удалось найти исходный файл с именем " + fname +
				                                                     " для извещения по документообороту " + incomingContainer.ExchangeId);
			}
			else
			{
				relDoc.addDocHistoryItem("INFO", "MAIL", "Получено извещение, дата " + izv.receiveDate.ToString("dd.MM.yyyy HH:mm:ss"));
				relDoc.updateExtStateByPriority("DELIVERED", SverkaDocPlugin.getStatePriority, true);
				relDoc.updateColumnValue("DOC_CONFIRM_DATE", izv.receiveDate);
			}
			var docXmlNode = document.getDocumentXmlNode();

			izv.addXmlHeaders(document, docXmlNode);
			document.updateDocContentXML(docXmlNode.OwnerDocument);
		}
	}
}
