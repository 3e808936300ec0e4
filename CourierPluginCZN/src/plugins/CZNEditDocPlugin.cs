/*
 * Shows CZN letter documents. XML content is rendered through an XSL form chosen by the document
 * code, while non-XML content and unknown codes go to the base viewer. Before the transformation
 * the XML may be re-serialized, with a package-name element added for confirmations. For code 1_1,
 * file names from the related original's attachments are written into the XML. The chosen XSL name
 * also steers amendXmlContent, so view must pick the form before either helper runs.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.GUI;
using MelveLin.util;
using System.Xml;
using System.IO;
using CourierPluginCZN.util;


namespace CourierPluginCZN.plugins
{
    /// <summary>
    /// Плагин редактирования документа "запрос".
    /// </summary>
    [CourierDocPlugin]
    public class CZNEditDocPlugin : DefaultEditDocPlugin
    {

        /// <summary>
        /// Инициализирует общие параметры плагина.
        /// </summary>
        protected override void init()
        {
            this.docType = CZNDocPlugin.CZN_TYPE_PREFIX + @"_письмо";
        }


        /// <summary>
        /// Code branches work like this: code "4_3" with a description containing "Уведомление о
        /// приеме" gets protocolOk.xsl, and any other "4_3" gets protocolError.xsl. Both force the
        /// re-save. The transport-receipt check is a separate if, evaluated after the chain.
        /// </summary>
        public override void view()
        {
            if (!isXmlContent())
            {
                base.view();
                return;
            }

            String xslName = null;
            // This setting only gives the default for re-saving; codes 4_1, 1_1 and 4_3 turn it on
            // whatever the setting says.
            bool convert = engine.getBoolSetting("RSParams", "ConvertTo1251", false);
            if (document.Code == @"письмо")
                xslName = @"opispismo.xsl";
            else if (document.Code == @"2_1" || document.Code == @"1_2" || document.Code == @"4_2"
                || document.Code == @"4_4" || document.Code == @"2_3")
                xslName = @"ansver.xsl";
            else if (document.Code == @"4_1" || document.Code == @"1_1")
            {
                xslName = @"confirmation.xsl";
                convert = true;
            }
            else if (document.Code == @"5_1")
            {
                xslName = @"errorDoc.xsl";
            }
            else if (document.Code == @"4_3")
            {
                if (document.description.Contains(@"Уведомление о приеме"))
                    xslName = @"protocolOk.xsl";
                else 
                    xslName = @"protocolError.xsl";
                convert = true;
            }
            if (document.Code == @"транспортнаяКвитанция")
            {
                //документ созданный системой при приёме что бы подтвердить транспортному РС что мы приняли отчет...
                xslName = @"sos_transportreceipt.xsl";
            }
            if (!String.IsNullOrEmpty(xslName))
            {
                //"старые" форматы без плагинов--> обрабатываем...  
                byte[] bb = document.getFile();

                //показываем с помощью сакса
                byte[] xslFile = System.IO.File.ReadAllBytes(Application.StartupPath + "/forms/rs/" + xslName);

                if (convert)
                {
                    bb = amendXmlContent(bb, xslName);
                }
                // For code 1_1 attachments come from the related original document; if that record
                // is missing, none are added.
                if (document.Code == @"1_1")
                {
                    //необходимо добавить к документу аттачменты из предыдущего документа
                    CourierDocument clearedDocument = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", document.relatedOriginalDocId);
                    if (clearedDocument != null && clearedDocument.hasAttachments)
                    {
                        bb = pdoPismoExtraArrtGen(bb, clearedDocument);
                    }
                }

                // In dev mode, the final XML handed to the transformation is also written to
                // tmp/tmp.xml.
                if (MelveLin.engine.GenericArmEngine.devMode)
                    File.WriteAllBytes(Application.StartupPath + "/tmp/tmp.xml", bb);

                MelveLin.GUI.GenericArmGUI.getInstance().showWithSaxon(document, bb, xslFile, false);
            }
            else
                base.view();
        }
// можно использовать для универсального вывода
        private bool isXmlContent()
        {
            // A .txt file counts as XML only if its content parses. A .xml file is accepted by its
            // extension alone, without parsing. Any other extension is treated as non-XML.
            String fileName = document.filename.ToLower();
            if (fileName.EndsWith(".txt"))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(new System.IO.MemoryStream(document.getDocContent()));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return fileName.EndsWith(".xml");
        }
        //подготовка передачи приложений
        private byte[] pdoPismoExtraArrtGen(byte[] bb, CourierDocument parentDocument)
        {
            // Renames every документ element typed приложениеПисьма to приложение. It then passes
            // that element's файл attribute and the file name of the parent attachment whose GUID
            // equals the element's идентификаторДокумента to setAttrValueIfNull. The result is
            // saved in Windows-1251 encoding.
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(new System.IO.MemoryStream(bb));
            //получаем доку-родитель исходный
            CourierDocument origDoc = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", document.relatedOriginalDocId);
            foreach (XmlElement n in xdoc.GetElementsByTagName("документ"))
            {
                if (n.HasAttribute("типДокумента"))
                {
                    if (n.Attributes.GetNamedItem("типДокумента").InnerXml == @"приложениеПисьма")
                    {//указываем прилагаемые 5_2 как приложения 1_1 - пришлось так сделать... по другом не работает....
                        n.Attributes.GetNamedItem("типДокумента").InnerXml = @"приложение";
                        foreach (CourierAttachment att in parentDocument.getAttachments())
                        {
                            if (att.GUID == n.Attributes.GetNamedItem("идентификаторДокумента").InnerXml)
                                XmlUtil.setAttrValueIfNull(n, @"файл", att.FileName);
                        }
                    }
                }
            }
            bb = XmlUtil.saveIn1251(xdoc);
            return bb;
        }

        /// <summary>
        /// Always loads and re-serializes the XML, so the bytes change form even when nothing is
        /// added. Only for confirmation.xsl does it append an имяПакета child to the first
        /// подтверждениеОператора element.
        /// </summary>
        protected byte[] amendXmlContent(byte[] bb, String xslName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(bb));

            if (xslName == @"confirmation.xsl") //если эта XSL  передается устаревшее содержимое второго тэга
            {
                XmlNode parent = doc.GetElementsByTagName(@"подтверждениеОператора")[0];//3.2.3.3	подтверждениеОператора
                XmlNode node = doc.CreateElement(@"имяПакета");
                //находим документ, от которого ждали подтверждение
                CourierDocument parentDoc = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", document.relatedDocId);
                if (parentDoc != null)
                {
                    node.InnerText = parentDoc.getXmlDocHeader(parentDoc.getDocumentXmlNode(), @"MailAttachmentName");
                }
                else
                {
                    node.InnerText = @"[Не удалось найти исходный пакет]";
                }

                parent.AppendChild(node);
            }
            MemoryStream ow = new MemoryStream();
            doc.Save(ow);
            bb = ow.ToArray();

            return bb;
        }


        /// <summary>
        /// Lets incoming letters, type plus "_IN", open with this edit plugin too.
        /// </summary>
        public override List<string> getPluginAliasTypes()
        {
            List<string> ss = new List<string>();
            ss.Add(this.docType + "_IN");

            return ss;
        }
    }
}
