/*
 * Imports an external file as a draft document for a recipient of the matching type. import checks
 * the recipients and the file, shows a preview dialog where the user can pick the recipient and
 * internal name, and asks before repeating an earlier import. It then inserts the document, stores
 * the file bytes under the new id and writes the XML header. Subclasses plug in through
 * parseAndCheck, which runs before docstr and docChecked are read, and through
 * generateDescription, getFormTitle, initDocument and addExtraHeaders. The order insert, file
 * store, XML header matters because the last two need the database id.
 */
using Courier.NET.engine;
using System.IO;
using System.Xml;
using System;
using Courier.NET.DB;
using MelveLin.util;
using Courier.NET.standard_plugins;
using System.Windows.Forms;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using MelveLin.engine;
using MelveLin.GUI;
using System.Linq;
using CourierNETLib.Utils;

namespace CourierPluginStandard.standard_plugins {
    /// <summary>
    /// Расширяемый фоллбек-плагин для стандартного импорта документов 
    /// </summary>
    public class StandardImportDocPlugin : DefaultImportDocPlugin {

        /// <summary>
        /// When false, the preview link on the import form is disabled.
        /// </summary>
        protected bool isPreviewDocEnabled = true;

        /// <summary>
        /// Read after the dialog. When false, the user must confirm, a CHECK warning goes into
        /// history and the document stays in plain DRAFT state.
        /// </summary>
        protected bool docChecked;

        /// <summary>
        /// Имя импортируемого внешнего файла
        /// </summary>
        protected string originalFileName;

        public override bool import(string filename) {
            checkRecipientEmailDomain = false; //не проверять адрес и домен - это уже делает Client-Manager
            originalFileName = filename;
            using (DefaultImportDocForm f = new DefaultImportDocForm()) {
                f.checkWithTesterLink.Visible = false;

                if ( !isPreviewDocEnabled)
                    f.previewDocLabel.Enabled = false;

                f.EditFileNameBtn.Enabled = false;

                f.plugin = this;
                // Reset so text from an earlier import is not reused; parseAndCheck may fill it.
                docstr = null;

                f.MsgTextBox.BackColor = System.Drawing.Color.BlanchedAlmond;


                f.Text = getFormTitle();
                rcpts = fillRecipientsList(f.RcptBox);

                // With no recipient for this message type, the import stops before the file is
                // read.
                if ( rcpts.Count == 0 ) {
                    engine.getGUI().showErrorMessage("Не найдено абонентов для такого типа сообщений (скорее всего, не заведен абонент - СФР (ранее ФСС))!");
                    return false;
                }

                content = File.ReadAllBytes(filename);
                if ( content.Length == 0 ) {
                    engine.getGUI().showErrorMessage("Файл не может быть нулевой длины!");
                    return false;
                }

                if ( !parseAndCheck(filename) ) return false;

                string soi = Path.GetFileName(filename);

                // Selecting index 0 fires the form's selection handler. Any exception is
                // swallowed, and onSelectedRecipientChanged is then called directly with whatever
                // index is selected.
                try {
                    f.RcptBox.SelectedIndex = 0; //триггерим событие выбора получателя
                } catch {
                }

                onSelectedRecipientChanged(f.RcptBox.SelectedIndex);
                internalName = generateInternalFileName(soi);

                //проверим, не мигрировали ли его ранее - не хочу, чтобы все разом оказалось в листе ожидания, 
                //даже если загрузить один и тот же документ 2 раза
                int cnt = DBHelper.executeScalar<int>("select count(*) from DOCS where DOC_FILENAME=@param1 and DOC_PURGED=CAST(0 as bit) AND DOC_SENDER_ABN_ID=@param2", internalName, engine.LocalOrganization.Id);
                // Only non-purged documents from this sender with the same internal name count,
                // and the user can still confirm a repeat import.
                if ( cnt > 0 ) {
                    if ( !engine.getGUI().showWarningDlg("Документ с таким именем уже импортировался - импортировать повторно?") ) {
                        return false;
                    }
                }

                // Falls back to decoding the raw bytes with the plugin's encoding when
                // parseAndCheck supplied no text.
                if ( docstr == null ) {
                    docstr = encoding.GetString(content);
                }


                // If the bytes parse as XML, the preview shows the reserialized OuterXml instead;
                // a parse error keeps the earlier text.
                try {
                    XmlDocument xdd = new XmlDocument();
                    xdd.Load(new MemoryStream(content));
                    docstr = xdd.OuterXml;
                } catch {
                }
                // Only the first 4096 characters are previewed; a 10000-character file shows 4096
                // characters plus a note.
                f.MsgTextBox.Text += docstr.Length > 4096 ? docstr.Substring(0, 4096) + "\r\n[Выведены первые 4кб файла]" : docstr;
                f.SubjectBox.Text = generateDescription();

                f.FileInfoPanel.Text = "Файл: " + soi;

                f.FileNameBox.Text = internalName;

                bool shouldAllowUserToEditData = true;
                // The dialog is skipped in silent mode or while an auto-script runs, so the
                // prefilled values are used. The loop ends once checkImportAvailability passes; if
                // it throws, the error is shown and the import is aborted.
                while ( shouldAllowUserToEditData ) {
                    if ( !silentMode && !AutoScripterSettings.IsAutoScriptRunning ) {
                        if ( f.ShowDialog() != DialogResult.OK ) {
                            f.Dispose();
                            return false;
                        }
                    }
                    if ( !docChecked ) {
                        if ( !engine.getGUI().showWarningDlg("В документе обнаружены ошибки. Все равно продолжить импорт (не рекомендуется) ?") )
                            return false;
                    }

                    // Recipient and internal name are read from the form after the dialog, so the
                    // user's edits take effect.
                    recipient = rcpts[f.RcptBox.SelectedIndex];
                    internalName = f.FileNameBox.Text;

                    try {
                        checkImportAvailability();
                        shouldAllowUserToEditData = false;
                    } catch ( Exception e ) {
                        engine.getGUI().showErrorMessage("Файл не может быть импортирован", e);
                        f.Dispose();
                        return false;
                    }

                }

                document = new CourierDocument(engine.getDBConnection(), engine);

                initDocument(internalName, docChecked);

                // insert assigns document.Id, which the file store write and the XML content below
                // depend on.
                document.insert();

                //write file and document header
                ICourierFilestore fs = CourierEngine.Instance.getFileStore();
                fs.writeFile(document.Id, internalName, content);

                //generateXmlContent должен вызываться после того, как документ уже сохранен в базе, и его id определен
                XmlDocument xmlDoc = generateXmlContent();

                if ( !document.insertDocContentXML(xmlDoc) ) return false;

                document.addDocHistoryItem("INFO", "IMPORT", "Документ импортирован из файла " + filename);
                if ( !docChecked ) {
                    document.addDocHistoryItem("WARN", "CHECK", "Импортированный документ не прошел форматно-логический контроль!");
                }

                // Refreshes the draft folder counters and makes the new document the selected one.
                engine.getGUI().MainFoldersTree.refreshHotCount(new string[] { "DRAFT", "DRAFT_ALL" });
                engine.getGUI().lastSelectedDocId = document.Id;
            }
            return true;
        }

        protected virtual String getFormTitle() {
            return "Импорт файла";
        }

        /// <summary>
        /// Creates the document in DRAFT state from this organization to the chosen recipient. A
        /// checked document then takes the state its document plugin reports for checked documents.
        /// </summary>
        protected virtual void initDocument(string fname, bool docChecked) {
            string descr = generateDescription();
            document.init(docType, code, version, fname, descr,
                    engine.LocalOrganization.Id, recipient.Id,
                    "DRAFT" );

            if ( docChecked )
                document.state = (document.getDocPlugin() as DefaultDocumentPlugin).getCheckedDocState();

            document.description = descr;
        }

        protected virtual string generateDescription() {
            //общая реализация, вероятно, будет не нужна, т.к. будет переопределяться во всех
            //имплементациях.
            return "";
        }

        protected virtual bool parseAndCheck(string filename) {
            return true;
        }


        /// <summary>
        /// Marks the header with Источник=IMPORTED before subclasses add their own attributes
        /// through addExtraHeaders.
        /// </summary>
        protected override XmlDocument generateXmlContent() {
            XmlDocument xmlDoc = document.generateXmlHeaders();
            XmlNode docnode = document.getDocumentXmlNode(xmlDoc);
            docnode.setAttrValue("Источник", "IMPORTED");
            addExtraHeaders(docnode);
            return xmlDoc;
        }

        protected virtual void addExtraHeaders(XmlNode docnode) {

        }


    }
}
