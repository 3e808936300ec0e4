using System;
using System.IO;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using MelveLin.util;
using MelveLin.engine;
using System.Xml;
using Courier.NET.GUI;
using System.Windows.Forms;
using Courier.NET.engine;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;

namespace Courier.NET.engine
{
    /**
     * Данный класс является плагином для различных типов документов с возможностью их редактирования,
     * в отличие от GenericDocPlugin который предназначен только для просмотра документов.
    */
    public class DefaultEditDocPlugin: GenericDocPlugin, IEditDocPlugin
    {
        /// <summary>
        /// Full path of the last file written by openFile, set just before the external viewer is
        /// started; it stays null until openFile gets that far.
        /// </summary>
        protected String tmpname;

        /**
         * Запуск окна редактирования документа и его результирующее сохранение.
         * Позволяет отредактировать только xml содержимое документа внутри стандартного зашифрованного контейнера.
        */
        public virtual bool edit()
        {
            //получить нужную форму для показа из энжина
            CourierDocumentBaseForm f = (CourierDocumentBaseForm)engine.PluginsManager.getDocFormPlugin(document.docType, document.Code, document.version);

            if (f == null)
            {
                MessageBox.Show("Не удалось найти форму редактирования для документа " + document.docType + " " + document.Code + " " + document.version);
                return false;
            }

            f.init(engine);

            //поставить документ в форму
            f.Document = document;

            //получить xml
            XmlDocument xml = new XmlDocument();
            String content = document.getDocContentXML();
            xml.LoadXml(content);
            // Only the first "Документ" element is edited. If the content has none, list[0] is
            // null and the form receives a null node.
            XmlNodeList list = xml.DocumentElement.GetElementsByTagName("Документ");
            XmlNode docnode = list[0]; //весь документ до транспортного контейнера, так как теперь все поля перенесены наверх

            //Запуск формы документа завершающийся изменением и сохранением документа
            if (!f.edit(docnode))
            {
                // A cancelled or failed edit returns here, before any field of the descriptor is
                // changed, so nothing is written to the database.
                return false;
            }

            //при проведении редактирования обновить описатель документа в базе данных
            document.description = f.Description;
            document.lastEditedDate = DateTime.Now;
            // A form that reports errors still saves, but the document stays DRAFT and is not
            // CHECKED.
            document.state = f.HasErrors ? "DRAFT" : "CHECKED";

            //выполнить действия после редактирования
            afterEdit(f, docnode);
            // afterEdit runs before update(), so changes an override makes to the descriptor are
            // saved together with the edit. It also runs before the XML is written out, so its
            // changes to docnode go into the stored content.
            document.update();
            
            //После редактирования обновить и само содержимое документа
            MemoryStream mem = new MemoryStream();
            // Writing and reading back both use code page 1251, so the string matches the XML
            // declaration the writer emits. Characters outside 1251 are replaced during encoding.
            XmlWriter w = new XmlTextWriter(mem, System.Text.Encoding.GetEncoding(1251));
            xml.WriteTo(w);
            w.Flush();
            mem.Position = 0;
            var r = new StreamReader(mem, System.Text.Encoding.GetEncoding(1251));
            content = r.ReadToEnd();

            // The content is saved separately from the descriptor. An exception here leaves the
            // description and state already updated by update().
            document.updateDocContentXML(content);

            //обновление в событиях документа даты и статуса внесения изменения в документ

            document.updateDocStateWithDate(document.state, "DOC_LAST_EDITED_DATE");

            document.addDocHistoryItem("INFO", "EDIT", "Документ отредактирован");

            return true;
        }



        /**
         * Метод формирования xml, готового к отправке по транспортному контейнеру (без входного и транспортного контейнера)
         * @return xml-документ с отредактированными данными или null, если отредактировать не удалось 
        */
        public virtual System.Xml.XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            // The base class builds nothing. Callers must treat null as "not available" and rely
            // on overrides to produce the XML.
            return null;
        }

        protected virtual void afterEdit(CourierDocumentBaseForm form, System.Xml.XmlNode docnode) {
        }

        /**
         * Каждый документ визуализуется по своему, по-этому поведение при нажатии
         * кнопки "Просмотреть" определено каждым плагином для того или иного типа документов. 
         * Данное поведение может быть так же переопределено.
         */
        public virtual void view() {
            // Extension checks are case-insensitive and run in order: .txt, then .html/.htm, then
            // .rtf. Anything else is treated as XML and shown with the database fields appended.
            if (document.filename.ToLower().EndsWith(".txt")) {
                viewTextAsHtml();
                return;
            }
            else if (document.filename.ToLower().EndsWith(".html") || document.filename.ToLower().EndsWith(".htm"))
            {
                engine.getGUI().showDocumentAsHtml(document, document.getDocContent());
                return;
            }
            else if (document.filename.ToLower().EndsWith(".rtf"))
            {
                CourierEngine.viewInShell(document);
                return;
            }

            addDBFieldsToDocXMLContent(document.getDocumentXmlNode().OwnerDocument);
            engine.getGUI().showDocument(document);
        }

        /**
         * Запуск отображения текстового документа в виде HTML
         * внутри приложения.
        */
        public void viewTextAsHtml() {
            // The base getContentInWin1251 returns the bytes unchanged, so the text is decoded as
            // 1251 whatever its actual encoding.
            string html = Encoding.GetEncoding(1251).GetString(getContentInWin1251(document.getDocContent()));

            // The charset meta tag has to agree with the 1251 bytes produced below, or the
            // embedded viewer shows garbled Cyrillic.
            html = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=windows-1251\" /><link rel=\"Stylesheet\" type=\"text/css\" href=\"../html/style.css\"/></head><body>" +
                HTMLHelper.filterHTML(html, false, false) + "</body></html>";
            engine.getGUI().showDocumentAsHtml(document, Encoding.GetEncoding(1251).GetBytes(html));
        }

        public virtual void viewAttachment(CourierAttachment attachment)
        {
            var filename = Path.GetFileNameWithoutExtension(attachment.FileName);
            String ext = getExtension(attachment.FileName);
            filename += ext;
            var filenameDest = Path.Combine(Path.GetTempPath(), filename);
            try
            {
                //Вложения до 10 Мб из базы, остальное - сперва из хранилища во временный файл
                if (attachment.Size < 10 * 1024 * 1024)
                {
                    // If a file of the same name exists, a GUID prefix is added instead of
                    // overwriting it, because the existing file may still be open in another
                    // viewer.
                    if (File.Exists(filenameDest)) {
                        filenameDest = Path.Combine(Path.GetTempPath(), TextUtils.getGUIDNoDashes() + "_" + filename);
                    }
                    File.WriteAllBytes(filenameDest, attachment.getFile());
                }
                else
                {
                    filenameDest = attachment.getFileToTmp();
                }
                GenericArmEngine.viewInShell(filenameDest);
            }
            catch (Exception ex)
            {
                engine.getGUI().showErrorMessage("Ошибка просмотра вложения", ex);
            }
        }

        public virtual void viewDocAsText()
        {
            byte[] content = document.getDocContent();

            viewFileAsText(document.filename, getContentInWin1251(content));
        }

        public virtual void viewAttachmentAsText(CourierAttachment attachment)
        {
            byte[] content = attachment.getFile();

            viewFileAsText(attachment.FileName, getContentInWin1251(content));
        }

        /// <summary>
        /// Hook for subclasses that must recode content into windows-1251; the base returns the
        /// same array.
        /// </summary>
        public virtual byte[] getContentInWin1251(byte[] content)
        {
            return content;
        }

        public virtual XmlDocument getViewContent() {

            var xml = XmlUtil.loadFromBytes(document.getFile());

            return xml;
        }

        /**
         * Специальная версия с перекодировкой в windows-1251 (чтобы в IE отобразить кодировку корректно)
         */
        public virtual void viewFileAsText(string filename, byte[] content) {
            // Non-XML files are always written with a .txt extension so the shell opens them in a
            // text viewer. The .xml extension is kept only if the user agrees.
            var extension = ".txt";
            var filenameLow = filename.ToLower();
            if (filenameLow.EndsWith(".xml")) {
                if (engine.getGUI().showConfirmDlg("Данный файл имеет тип XML.\r\nОткрыть его через Internet Explorer в виде форматированного XML (для удобства просмотра)?")) {
                    extension = ".xml";
                }
            } else if (filenameLow.EndsWith(".pdf") || filenameLow.EndsWith(".rtf") || filenameLow.EndsWith(".xls")) {
                // Declining the warning cancels viewing; no file is written.
                if (!engine.getGUI().showWarningDlg("Данный файл имеет двоичный формат.\r\nОткрытие его в виде текста, скорее всего, не даст желаемого результата. Продолжить?")) {
                    return;
                }
            }
            // The file goes to the tmp folder under the startup directory under a fixed name, so
            // viewing the same file again overwrites the earlier copy.
            String fname = Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(filename) + extension;
            File.WriteAllBytes(fname, content);
            GenericArmEngine.viewInShell(fname);
        }

        /// <summary>
        /// Формирует XML-представление документа для предпросмотра, включая расширенные данные из БД.
        /// Может быть переопределён в плагинах для настройки представления документа. 
        /// </summary>
        /// <returns>XmlDocument, готовый для преобразования в HTML</returns>
        protected virtual XmlDocument getPreviewDocXMLContent()
        {
            var doc = new XmlDocument();
            var text = document.getDocContentXML();
            // Null content gives an empty XmlDocument, which has no DocumentElement. The
            // enrichment step is skipped for it.
            if (text != null)
            {
                doc.LoadXml(text);
                // Enrichment failures are only logged, so the preview still shows the document
                // without the DB block, the ids or the journal.
                try
                {
                    addDBFieldsToDocXMLContent(doc);
                    addExtraFieldsToPreviewXml(doc);
                } catch (Exception ex) 
                {
                    RennefenLogger.warn("Ошибка добавления id отправителя/получателя в xml-предпросмотр: " + ex.Message);
                }
            }
            return doc;
        }

        protected virtual void addExtraFieldsToPreviewXml(XmlDocument doc)
        {
            // These lines throw if the document has no "Отправитель" or "Получатель" element. The
            // exception is caught and logged in getPreviewDocXMLContent.
            XmlUtil.setAttrValue(doc.GetElementsByTagName("Отправитель")[0], "Id", document.senderAbnId.ToString());
            XmlUtil.setAttrValue(doc.GetElementsByTagName("Получатель")[0], "Id", document.receiverAbnId.ToString());

            this.addJournalToPreviewXml(doc);
        }
        /// <summary>
        /// Метод добавляет в XML журнал событий MAIL из DOC_HISTORY
        /// </summary>
        /// <param name="doc"></param>
        protected virtual void addJournalToPreviewXml(XmlDocument doc)
        {
            System.Xml.XmlNode mainNode = doc.CreateElement("Журнал");
            doc.DocumentElement.AppendChild(mainNode);
            List<CourierDocHistory> historyDocs = document.getDocHistory();

            XmlElement itemNode;
            String style;
            foreach (CourierDocHistory histItem in historyDocs) {
                // Only MAIL history entries appear in the journal; other types are skipped.
                if (histItem.type != "MAIL") {
                    continue;
                }
                itemNode = XmlUtil.AppendNode(mainNode, "Запись", null);
                XmlUtil.setAttrValue(itemNode, "Дата", histItem.date.ToString("dd.MM.yyyy HH:mm:ss"));

                XmlUtil.setAttrValue(itemNode, "Комментарий", histItem.comment);
                // A related id of 0 counts the same as no related document.
                if (histItem.relDocId.HasValue && histItem.relDocId != 0) {
                    XmlUtil.setAttrValue(itemNode, "Связанный", "" + histItem.relDocId);
                }
                // Blue is the default; only the ERROR and WARN alert levels change the colour.
                style = "color:blue";
                if (histItem.alertLevel == "ERROR") {
                    style = "color:red";
                } else if  (histItem.alertLevel == "WARN") {
                    style = "color:brown";
                }
                XmlUtil.setAttrValue(itemNode, "Стиль", style);
            }
        }

        /**
         * Добавление к xml-содержимому документа полей из базы данных по формату 1 в 1, что и поля в базе данных
         * (они будут доступны для XSL трансформации)
        */
        protected virtual void addDBFieldsToDocXMLContent(XmlDocument doc) {
            // The element names under "БД" are the raw dbFields keys. A key that is not a valid
            // XML name makes AppendNode fail.
            System.Xml.XmlNode mainNode = doc.CreateElement("БД");
            doc.DocumentElement.AppendChild(mainNode);
            string key;
            object val;
            foreach (string keyraw in document.dbFields.Keys) {
                key = keyraw;
            	val = document.dbFields[key];
            	// Null and DBNull values are omitted completely, so the XSL has to handle a
            	// missing element. Dates are formatted like 05.03.2024 14:07:09.
            	if ((val != null) && !(val is System.DBNull)) {
                    if (val is DateTime) {
                        val = ((DateTime)val).ToString("dd.MM.yyyy HH:mm:ss");
                    }
            		XmlUtil.AppendNode(mainNode, key, val.ToString());
            	}
            }
            // добавить поле "Статус" для отображения расширенного статуса SENT/CONFIRMED и т.д. 

            {
                // This assumes the document's plugin is a GenericDocPlugin. Any other type gives
                // null from "as", and the call throws.
                string ext_status = (document.getDocPlugin() as GenericDocPlugin).verboseDocState();
                XmlUtil.AppendNode(mainNode, "Статус", ext_status);
            }
        }
        
        /// <summary>
        /// XML содержимое документа преобразуется в html с помощью xml-трансформации и отображается
        /// внутри приложения во вкладке "Просмотр"
        /// </summary>
        public virtual void previewDocument() {
            var xmlContent = getPreviewDocXMLContent().OuterXml;
            XsltDocTransformer.transformDocument(xmlContent, document, true);
        }
        
        public virtual string previewDocumentToStr()
        {
            var xmlContent = getPreviewDocXMLContent().OuterXml;

            return XsltDocTransformer.transformDocumentToString(xmlContent, document, true);
        }

        public virtual bool nativePreview(out string filename)
        {
            filename = "";
            return false;
        }

        #region Иные вспомогательные методы

        /// <summary>
        /// Метод проверяет, является ли расширение файла комментариями, .info или desc,
        /// после чего заменяет на расширение просмотра .txt
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        protected virtual String getExtension(String filename)
        {
            String ext = Path.GetExtension(filename).ToLower();
            // ".desc", ".pdesc" and ".info" all map to .txt. EndsWith without a dot matches any
            // extension ending in "desc".
            if (ext.EndsWith("desc") || ext.EndsWith(".info"))
                ext = ".txt";
            return ext;
        }

        protected virtual String getExtension()
        {
            return ".txt";
        }

        protected virtual void openFile(string extension)
        {
            ICourierFilestore store = CourierEngine.Instance.getFileStore();
            byte[] content = null;
            try
            {
                content = store.readFile(document.Id, document.filename, false);
                if (content == null)
                {
                    throw new Exception("Не удалось прочесть файл из хранилища (возможно, он отсутствует или поврежден)! Подробности приведены в логе.");
                }
                content = getContentInWin1251(content);
            }
            catch (Exception e)
            {
                engine.getGUI().showErrorMessage("Ошибка открытия файла", e);
                return;
            }

            // The extension is appended after the full original name, for example "a.xml" becomes
            // "a.xml.txt".
            tmpname = Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + Path.GetFileName(document.filename) + extension;
            System.IO.File.WriteAllBytes(tmpname, content);

            Process process = new Process();
            process.StartInfo = new System.Diagnostics.ProcessStartInfo()
            {
                UseShellExecute = true,
                FileName = tmpname
            };
            process.Start();
            try
            {
                // The loop keeps the UI responsive while waiting for the viewer to close.
                // HasExited throws if the shell passed the file to an already running process;
                // that exception ends the wait silently.
                while (!process.HasExited)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception)
            { 
            }
        }

        public virtual String getContentAsHtml(byte[] content) {
            var content1251 = getContentInWin1251(content);
            // For HTML files, html is decoded from the raw content; the converted bytes are used
            // only in the plain-text branch.
            String html = Encoding.GetEncoding(1251).GetString(content);
            var filename = document.filename.ToLower();
            bool isHTML = filename.EndsWith(".html") || filename.EndsWith(".htm");
            if (!isHTML) {
                html = "<html><head><link rel=\"Stylesheet\" type=\"text/css\" href=\"../html/style.css\"/></head><body>" +
                    HTMLHelper.filterHTML(Encoding.GetEncoding(1251).GetString(content1251)) + "</body></html>";
            }
            return html;
        }
        #endregion 
    }
}
