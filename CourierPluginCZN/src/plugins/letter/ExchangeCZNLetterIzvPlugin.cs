/*
 * Handles incoming CZN notices of receipt with the inherited letter exchange logic, changing only
 * the init values. The main document type becomes the notice type, and the transaction type and
 * code become the notice ones, which also end the generated attachment names. The plugin stays a
 * service message, uses its own description for incoming items, and registers docType followed by
 * _IN as its alias.
 */
using MelveLin.transport;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.rosstat.Documents;
using System.Collections.Generic;

namespace CourierPluginCZN.plugins.letter
{
    /// <summary>
    /// Плагин для входящих изв-ий ЦЗН
    /// </summary>
    [CourierDocPlugin()]
    public class ExchangeCZNLetterIzvPlugin : ExchangeCZNDocPlugin
    {

        protected override void init()
        {
            docType = CZNDocPlugin.CZN_TYPE_PREFIX + "_письмо";
            code = "извещение";
            mainDocType = "извещениеОПолучении";
            mainDocContentType = "xml";
            exchangeType = "письмо";
            exchangeTypeCode = "1";
            transactionType = "извещение";
            transactionTypeCode = "2";
            isServiceMsg = true; // чтобы не создавать конфирмы - входящие ДП в составе одного контейнера со исходящими док-ми
        }


        protected override string generateDescriptionForIncoming(UniFormatContainer container)
        {
            return "Извещение о получении письма";
        }

        public override List<string> getPluginAliasTypes()
        {
            List<string> ret = new List<string>();
            ret.Add(docType + "_IN");
            return ret;
        }
    }
}
