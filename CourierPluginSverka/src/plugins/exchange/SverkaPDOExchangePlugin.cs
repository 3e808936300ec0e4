/*
 * Handles the incoming "ПДО" service message, transaction code "02", which confirms the send date
 * of an invitation. The main document is recognised by its DocType "подтверждениеДатыОтправки"
 * instead of by a mainDocType value. Processing it moves the original invitation's external state
 * toward CONFIRMED by priority. Critical-error answers are never generated for this message; the
 * override only logs.
 */
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using MelveLin.mns;
using MelveLin.transport;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierNETLib;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;

namespace CourierPluginSverka.plugins.exchange
{
    [CourierDocPlugin]
    public class SverkaPDOExchangePlugin : SverkaExchangeIncomingDocPlugin
    {
        protected override void init()
        {
            base.init();

            code = "ПДО";
            // Marks the exchange as a service message, unlike the consent plugin.
            isServiceMsg = true;
            transactionType = "ПодтверждениеПриглашениеСОС";
			transactionTypeCode = "02";

            mainDocTypeCode = "04";
        }

        protected override bool isMainDoc(UniFormDocument uniDoc)
        {
            // Matches on the document type string, because no mainDocType is assigned in init.
            return uniDoc.DocType == "подтверждениеДатыОтправки";
        }

        /// <summary>Оригинальным документом является Приглашение от контрагента</summary>
        protected override void updateOriginalDocState()
        {
            originalDocument.updateExtStateByPriority("CONFIRMED", SverkaDocPlugin.getStatePriority, true);
        }

        protected override void processMainDoc(UniFormDocument uniDoc)
        {
            base.processMainDoc(uniDoc);

            ComitaLogger.info("Обрабатываем подтверждение даты отправки...");
        }

        /// <summary>
        /// Suppresses the inherited critical-error answer, leaving only a log entry.
        /// </summary>
        protected override void createCriticalErrorAnswer(string errorMsg, string extraMsg, string ErrCode)
        {
            ComitaLogger.info("Для извещения сообщение о критической ошибке НЕ ГЕНЕРИРУЕМ!");
        }
    }
}
