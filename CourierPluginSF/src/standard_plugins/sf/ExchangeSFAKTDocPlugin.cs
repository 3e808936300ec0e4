/*
 * Handles an incoming invoice. The received XML is parsed as an SFAKTDocument, and its sender and
 * invoice identifiers are written as attributes onto the stored document's XML content. A receipt
 * notice is always generated in reply, carrying the invoice numbers and dates copied from the
 * parsed document.
 */
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSF.standard_plugins.sf.doc;
using System.Xml;
using MelveLin.util;

namespace CourierPluginSF.standard_plugins.sf
{
    [CourierDocPlugin]
    public class ExchangeSFAKTDocPlugin : ExchangeSFDocPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "ON_SFAKT";
            this.DocDesc = "Счет-фактура";
        }

        protected override Document534Base getXMLDocumentParser()
        {
            return new SFAKTDocument();
        }

        protected override bool isConfirmNeeded(MelveLin.transport.UniFormatContainer container)
        {
            return true;
        }

        protected override void fillExtraIvzInfo(SFIzvPolDocument izv)
        {
            // DocumentXML is set by processIncoming before the notice is built, and only when the
            // received file name ends in .xml; this cast reads that parsed invoice.
            SFAKTDocument akt = DocumentXML as SFAKTDocument;
            izv.SFNum=akt.SFNum;
            izv.SFDate=akt.SFDate;
            izv.SFNumCorr=akt.SFNumCorr;
            izv.SFDateCorr=akt.SFDateCorr;
        }

        protected override void fillXMLDocHeaders(SFAKTDocument sfakt)
        {
            XmlNode doc = document.getDocumentXmlNode();

            XmlUtil.setAttrValue(doc, "ИНННП", sfakt.Sender.inn);
            XmlUtil.setAttrValue(doc, "КПП", sfakt.Sender.kpp);
            XmlUtil.setAttrValue(doc, "КНД", sfakt.knd);

            XmlUtil.setAttrValue(doc, "НомерСчФ", sfakt.SFNum);
            XmlUtil.setAttrValue(doc, "НомерКСчФ", sfakt.KSFNum);
            XmlUtil.setAttrValue(doc, "ДатаСчФ", sfakt.SFDate);
            XmlUtil.setAttrValue(doc, "ДатаКСчФ", sfakt.KSFDate);

            document.updateDocContentXML(doc.OwnerDocument);
        }
    }
}
