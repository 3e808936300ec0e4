/*
 * Handles the reconciliation error document, registered with doc type Сверка and code Ошибка. It
 * shows the document through the engine GUI. It builds its preview from the base class preview,
 * and when that preview has no ошибка element, it copies the error text and error code into it
 * from the document headers.
 */
using System;
using System.Xml;

using MelveLin.util;
using MelveLin.engine;
using MelveLin.GUI;

using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.plugins;

using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginNalogPFR;
using System.Windows.Forms;


namespace CourierPluginSverka
{
    [CourierDocPlugin]
    public class SverkaEditErrorDocPlugin : SverkaEditDocPlugin
    {
        #region IGenericDocPlugin Members

        protected override void init()
        {
            docType = "Сверка";
            code = "Ошибка";
        }

        public override void view()
        {
            engine.getGUI().showDocument(document);
        }

        protected override XmlDocument getPreviewDocXMLContent()
        {
            XmlDocument ret = base.getPreviewDocXMLContent();

            // проверим, содержит ли документ сведения об ошибке, и достраиваем, если нужно!
            XmlNodeList nodes = ret.GetElementsByTagName("ошибка");

            // Only ошибка is checked here. If that element is present anywhere in the preview,
            // кодОшибки is not added, even when it is absent.
            if (nodes != null && nodes.Count > 0)
                return ret; // всё ок!

            // достраиваем!
            try
            {
                XmlNode rootNode = document.getDocumentXmlNode(ret);
                XmlUtil.AppendNode(rootNode, "ошибка", document.getHeader("ошибка"));
                XmlUtil.AppendNode(rootNode, "кодОшибки", document.getHeader("кодОшибки"));
            }
            catch (Exception e)
            {
                // A failure here is only logged, so the preview is still returned, just without
                // the error details.
                RennefenLogger.warn("Ошибка добавления текста/кода ошибки в предпросмотр: " + e.Message);
            }
            return ret;
        }
        #endregion
    }
}
