/*
 * Handles incoming operator confirmations of a send date. After the main document is deployed, it
 * reads the first датаВремяОтправки value and stores it as the original document's confirmDate,
 * then saves it and writes history. Missing tags or unparsable dates fall back to the current time
 * and are logged as an error in the original's history. The state update moves the original to
 * CONFIRMED only from an empty or ERROR state.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.GUI;
using MelveLin.util;
using System.Xml;
using MelveLin.transport;

namespace CourierPluginCZN.plugins
{
    /// <summary>
    /// Плагин класса Подтверждение Оператора.
    /// </summary>
    [CourierDocPlugin]
    public class CZNExchangeSOSConfPlugin : ExchangeCZNDocPlugin
    {

        /// <summary>
        /// Инициализирует общие параметры плагина.
        /// </summary>
        protected override void init()
        {
            // base.init runs first, so the assignments below override whatever the exchange base
            // sets.
            base.init();

            mainDocType = @"подтверждениеОператора";
            this.docType = CZNDocPlugin.CZN_TYPE_PREFIX + @"_ПДО_IN";
            this.code = @"подтверждениеДатыОтправки";
            // Confirmations must carry the operator signature flag rather than the default signing
            // rights.
            requiredSignFlags = CZNSignDocPlugin.REQUIRED_OPERATOR_SIGN_FLAGS;
            isServiceMsg = true;
        }

        protected override void processMainDoc(UniFormDocument uniDoc)
        {
            deployMainDocument(uniDoc);

            // обработать подтверждение оператора...
            DateTime dt = DateTime.Now;
            if (this.originalDocument == null)
                return;
            try
            {
                XmlDocument xdoc = XmlUtil.loadFromBytes(uniDoc.DocContent);
                XmlNodeList nl = xdoc.GetElementsByTagName("датаВремяОтправки");
                if (nl.Count == 0)
                    throw new Exception("Не найдено ни одного тэга датаВремяПолучения!");
                String date = nl[0].InnerText;
                // Format "s" is the sortable pattern (date, letter T, time to seconds) and is
                // matched exactly, so a value with a zone offset fails and falls back.
                dt = DateTime.ParseExact(date, "s", MelveLin.engine.GenericArmEngine.providerDMY);
            }
            catch (Exception ee)
            {
                String ms = "Не удалось произвести парсинг даты из подтверждения Оператора, будет проставлено по текущей: " + ee.Message;
                originalDocument.addDocHistoryItem("ERROR", "MAIL", ms, this.document.Id);
				MelveLin.util.ComitaLogger.warn(ms);
            }

            originalDocument.confirmDate = dt; //по любому проставим дату
            originalDocument.update(); //сохраняем дату
            originalDocument.addDocHistoryItem("INFO", "MAIL", @"Получено подтверждение даты отправки от Оператора: " + dt.ToString("dd.MM.yyyy HH:mm:ss"), this.document.Id);
		}

        protected override void updateOriginalDocState()
        {
            if (this.originalDocument == null)
                return;
            String prevState = originalDocument.extState;
            // Any other non-empty state of the original is left as it is.
            if ( String.IsNullOrEmpty(prevState) || (prevState == "ERROR") )
            {
                originalDocument.updateDocExtState("CONFIRMED");
            }
        }

        protected override String generateDescriptionForIncoming(UniFormatContainer container)
        {
			return @"Подтверждение оператора";
        }

    }
}
