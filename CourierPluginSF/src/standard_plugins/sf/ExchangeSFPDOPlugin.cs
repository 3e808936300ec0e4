/*
 * Handles incoming service messages that confirm a sending date. Each one gets a receipt notice
 * with code DP_IZVPOL_DP_PDOTPR. makeExtraActions links the message to the sent document whose
 * file name it quotes, copies that document's chain id and adds history entries on both sides.
 */
using System;
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.DB;
using System.Xml;
using MelveLin.util;
using MelveLin.transport;

namespace CourierPluginSF.standard_plugins.sf
{
    [CourierDocPlugin]
    public class ExchangeSFPDOPlugin : ExchangeSFDocPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "DP_PDOTPR";
            this.confirmationTypeCode = "DP_IZVPOL_DP_PDOTPR";
        }

        protected override bool isServiceMessage(UniFormatContainer container)
        {
            return true;
        }

        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            return true;
        }

        protected override void makeExtraActions(byte[] docContent)
        {
            RennefenLogger.info("Поступило " + DocDesc + " " + document.filename);
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(new System.IO.MemoryStream(docContent));
            // The ИмяПостФайла attribute of the first СведОтпрФайл element names the referenced
            // file; only documents with that file name still in state SENT are matched.
            String origfile = XmlUtil.getAttrValue(xdoc.GetElementsByTagName("СведОтпрФайл")[0], "ИмяПостФайла");
            RennefenLogger.info("Исходный документ: "+ origfile);
            CourierDocument orig = CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1 AND DOC_STATE='SENT'", origfile);
            // Without a match, the message stays unlinked and processing continues normally.
            if (orig == null)
            {
                document.addDocHistoryItem("WARN", "PROCESS", "Не удалось найти исходный документ для привязки: " + origfile);
                return;
            }
            document.addDocHistoryItem("INFO", "PROCESS", "Исходный документ: "+ origfile, orig.Id);
            orig.addDocHistoryItem("INFO", "PROCESS", "Поступило "+DocDesc+" "+ document.filename, document.Id);
            document.relatedDocId = orig.Id;
            document.relatedOriginalDocId = orig.relatedOriginalDocId;
            document.update();
        }
    }
}
