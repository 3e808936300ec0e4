/*
 * Plugins for UT229 documents: viewing with an optional clone addressed to another tax authority,
 * creation, editing, import of ready XML, and a warrant prompt for representatives. The create and
 * edit plugins set themselves as the form's docPlugin. The form's generator
 * (UT229TransportFile.generate) builds the transport XML, and UT229TransportFile.write stores it
 * under the document's file name, removing the old file when the name changed. Header XML is
 * stored apart from the transport file and carries the TaxAgency header. After create or edit,
 * CreateFNSDocPlugin.addWarrantIfNeed may ask a representative to attach a warrant file.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.util;
using Rennefen.DocGetterNalog.IFNS.ImportXmlDialogs;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.ut229
{
    /// <summary>
    /// Плагин документов "УТ" (тип UT229) формата 5.34: просмотр, подпись, отправка - от DefaultDocumentPlugin;
    /// для части документов - клон, адресованный МРИ (CLONE_FOR_MRI).
    /// </summary>
    [CourierDocPlugin]
    public class UT229LetterDocPlugin534 : DefaultDocumentPlugin
    {
        /// <summary>
        /// Handled entirely in this class: isActionEnabled and performAction never pass this name
        /// on to the base plugin.
        /// </summary>
        public const string ACTION_CLONE_FOR_MRI = "CLONE_FOR_MRI";

        /// <summary>Документ можно переадресовать (клонировать) в межрайонную инспекцию.</summary>
        protected bool isCloneForMRIEnabled = false;

        protected override void init()
        {
            base.init();
            docType = "UT229";
        }

        public override bool isActionEnabled(string actionName)
        {
            // False unless a subclass sets isCloneForMRIEnabled.
            if (actionName == ACTION_CLONE_FOR_MRI) return isCloneForMRIEnabled;
            return base.isActionEnabled(actionName);
        }

        public override bool performAction(string actionName, string parameter, params object[] targets)
        {
            if (actionName == ACTION_CLONE_FOR_MRI)
            {
                if (!isCloneForMRIEnabled) return false;
                performCloneForMRI();
                return true;
            }
            return base.performAction(actionName, parameter, targets);
        }

        /// <summary>Копия документа (черновик) с другим кодом НО получателя.</summary>
        protected virtual void performCloneForMRI()
        {
            string taxcode = GenericArmGUI.getSimpleTextInputFromUser("Код налогового органа (МРИ), которому адресуется копия документа:");
            // A cancelled or empty input does nothing.
            if (string.IsNullOrEmpty(taxcode)) return;
            taxcode = taxcode.Trim();
            // The trimmed code must match the code of an abonent of type НО exactly.
            CourierAbonent rcpt = AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1", taxcode);
            if (rcpt == null)
            {
                GenericArmGUI.getInstance().showWarningMessage("Налоговый орган " + taxcode + " не найден в адресной книге!");
                return;
            }
            // The transport file bytes are copied unchanged; only the clone's header XML gets the
            // new recipient code.
            byte[] file = document.getDocContent();
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(document.getDocContentXML());
            // The clone is inserted as a draft before its headers and file are written, since both
            // are stored under clone.Id.
            CourierDocument clone = document.Clone();
            clone.receiverAbnId = rcpt.Id;
            clone.state = "DRAFT";
            clone.insert();
            // The header XML was parsed from the original; it is changed and stored only for the
            // clone, so the original's stored headers stay as they were.
            XmlNode docnode = clone.getDocumentXmlNode(xml);
            fixDocContentXML(clone, docnode, taxcode);
            clone.insertDocContentXML(xml);
            engine.getFileStore().writeFile(clone.Id, clone.filename, file);
            // The history entry links back to the source document's Id.
            clone.addDocHistoryItem("INFO", "CREATE", "Копия документа для НО " + taxcode, document.Id);
        }

        protected virtual void fixDocContentXML(CourierDocument clone, XmlNode docnode, String taxcode)
        {
            // Overridable; this class only sets ИдПол to the entered code.
            clone.addXmlDocHeader(docnode, "ИдПол", taxcode, true);
        }

        /// <summary>Исходное имя файла вложения (для показа пользователю).</summary>
        public virtual string getAttOrigFilename(CourierAttachment att)
        {
            return att.FileName;
        }
    }

    /// <summary>Общие действия формирования документов "УТ": генерация транспортного файла формой документа.</summary>
    static class UT229TransportFile
    {
        /// <summary>XML для транспорта: генератор формы (createGenerator).</summary>
        public static XmlDocument generate(CourierDocumentBaseForm form)
        {
            CourierExtDocForm f = form as CourierExtDocForm;
            // Forms that are not a CourierExtDocForm produce no XML.
            if (f == null) return null;
            return f.createGenerator().generateXMLForTransport();
        }

        /// <summary>Транспортный файл (windows-1251) записывается в хранилище под именем документа.</summary>
        public static void write(CourierEngine engine, CourierDocument document, CourierExtDocForm form, string oldFilename)
        {
            byte[] content = form.generateXMLForTransport();
            // With no content nothing is written, and the old file is not deleted.
            if (content == null) return;
            // Deletes only when an old name is given and differs; the create path passes null.
            if (oldFilename != null && oldFilename != document.filename)
                engine.getFileStore().deleteFile(document.Id, oldFilename);
            engine.getFileStore().writeFile(document.Id, document.filename, content);
        }
    }

    /// <summary>
    /// Создание документа "УТ": форма документа, получатель - НО из формы, транспортный XML по генератору формы.
    /// </summary>
    [CourierDocPlugin]
    public class CreateUT229DocPlugin : DefaultCreateDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = "UT229";
        }

        public virtual bool isOneWindowMode()
        {
            return CourierEngine.isOneWindowMode();
        }

        public virtual void addWarrantIfNeed(String TaxCode1, String TaxCode2)
        {
            CreateFNSDocPlugin.addWarrantIfNeed(document, false, TaxCode1, TaxCode2, null);
        }

        /// <summary>Форма документа знает свой плагин создания (им она формирует транспортный XML) - и у наследников, чей beforeDocumentEdit не зовет базовый.</summary>
        protected override CourierDocumentBaseForm loadDocEditForm(string doctype, string code, string version)
        {
            CourierDocumentBaseForm form = base.loadDocEditForm(doctype, code, version);
            // Ensures the form builds its transport XML through this plugin's
            // generateXMLForTransport.
            if (form is CourierExtDocForm) (form as CourierExtDocForm).docPlugin = this;
            return form;
        }

        public override XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            return UT229TransportFile.generate(form);
        }

        protected override int getRecipientId(CourierDocumentBaseForm form)
        {
            CourierExtDocForm f = form as CourierExtDocForm;
            // The recipient is the НО abonent whose code is in the form's taxAgency field; if none
            // is found, the base rule decides.
            CourierAbonent no = f == null ? null : AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1", f.taxAgency.getValue());
            return no != null ? no.Id : base.getRecipientId(form);
        }

        protected override void afterDocumentInserted(CourierDocumentBaseForm form)
        {
            base.afterDocumentInserted(form);
            CourierExtDocForm f = form as CourierExtDocForm;
            if (f == null) return;
            // The generator sets document.filename to ИдФайл plus .xml, so a change from this name
            // means the record and headers must be saved again.
            string oldName = document.filename;
            UT229TransportFile.write(engine, document, f, null);
            if (oldName != document.filename)
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(document.getDocContentXML());
                XmlNode docnode = document.getDocumentXmlNode(xml);
                document.addXmlDocHeader(docnode, "TaxAgency", f.taxAgency.getValue(), true);
                // update stores the new file name on the record; updateDocContentXML stores the
                // headers with TaxAgency.
                document.update();
                document.updateDocContentXML(xml);
            }
            string taxCode = f.taxAgency.getValue();
            // The same code is passed twice, so the warrant prompt shows it once.
            addWarrantIfNeed(taxCode, taxCode);
        }
    }

    /// <summary>
    /// Редактирование документа "УТ": форма документа, затем заголовки, вложения и новый транспортный XML.
    /// </summary>
    [CourierDocPlugin]
    public class EditUT229Plugin534 : DefaultEditDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = "UT229";
        }

        public virtual bool isOneWindowMode()
        {
            return CourierEngine.isOneWindowMode();
        }

        public override bool edit()
        {
            // The form plugin is chosen by document type, code and version; the explicit cast
            // throws InvalidCastException if the plugin is not a CourierDocumentBaseForm.
            CourierDocumentBaseForm f = (CourierDocumentBaseForm)engine.PluginsManager.getDocFormPlugin(document.docType, document.Code, document.version);
            if (f == null)
            {
                GenericArmGUI.getInstance().showErrorMessage("Не удалось найти форму редактирования для документа " + document.docType + " " + document.Code + " " + document.version);
                return false;
            }
            f.init(engine);
            f.Document = document;
            f.EditMode = CourierDocumentBaseForm.FormEditMode.EDIT;
            // docPlugin must be set before f.edit so the form generates XML through this plugin.
            beforeEdit(f);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(document.getDocContentXML());
            XmlNode docnode = document.getDocumentXmlNode(xml);
            // On cancel nothing is saved and no history is added.
            if (!f.edit(docnode)) return false;
            document.description = f.Description;
            document.lastEditedDate = DateTime.Now;
            // A form with errors sends the document back to draft.
            document.state = f.HasErrors ? "DRAFT" : "CHECKED";
            // afterEdit writes the new transport file and puts the header changes into the same
            // XmlDocument; only then do update and updateDocContentXML save the possibly renamed
            // file name and the headers.
            afterEdit(f, docnode);
            document.update();
            document.updateDocContentXML(xml);
            document.updateDocStateWithDate(document.state, "DOC_LAST_EDITED_DATE");
            document.addDocHistoryItem("INFO", "EDIT", "Документ отредактирован");
            return true;
        }

        protected virtual void beforeEdit(CourierDocumentBaseForm form)
        {
            if (form is CourierExtDocForm) (form as CourierExtDocForm).docPlugin = this;
        }

        public override XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            return UT229TransportFile.generate(form);
        }

        protected override void afterEdit(CourierDocumentBaseForm form, XmlNode docnode)
        {
            base.afterEdit(form, docnode);
            CourierExtDocForm f = form as CourierExtDocForm;
            if (f == null) return;
            string oldName = document.filename;
            // Passes the old name so a renamed transport file replaces the previous one in the
            // store.
            UT229TransportFile.write(engine, document, f, oldName);
            // Header changes go into the XmlDocument that edit stores afterwards.
            updateXMLHeaders(f, docnode.OwnerDocument);
            // Hook that is empty in this class.
            updateAttachments(f);
            string taxCode = f.taxAgency.getValue();
            addWarrantIfNeeded(taxCode, taxCode);
        }

        /// <summary>Заголовки документа по форме (НО получателя).</summary>
        protected virtual XmlNode updateXMLHeaders(CourierExtDocForm form, XmlDocument xml)
        {
            XmlNode docnode = document.getDocumentXmlNode(xml);
            document.addXmlDocHeader(docnode, "TaxAgency", form.taxAgency.getValue(), true);
            return docnode;
        }

        /// <summary>Вложения документа по форме (описи и т.п.).</summary>
        protected virtual void updateAttachments(CourierExtDocForm form)
        {
        }

        protected virtual void addWarrantIfNeeded(String TaxCode2, String TaxCode1)
        {
            // isEdit is true here, unlike the create path.
            CreateFNSDocPlugin.addWarrantIfNeed(document, true, TaxCode1, TaxCode2, null);
        }
    }

    /// <summary>
    /// Импорт готового XML документа "УТ" (из сторонней программы): имя файла по маске, получатель - НО из Документ/@КодНО.
    /// </summary>
    [CourierDocPlugin]
    public class ImportUT229Plugin534 : DefaultImportDocPlugin
    {
        /// <summary>Регулярное выражение имени импортируемого файла.</summary>
        protected string filemask;

        protected override void init()
        {
            base.init();
            docType = "UT229";
        }

        public virtual bool isOneWindowMode()
        {
            return CourierEngine.isOneWindowMode();
        }

        /// <summary>Условие на получателей в режиме "одного окна".</summary>
        protected virtual string getAbnFilterForOneWindowMode()
        {
            // An empty string means no extra filter.
            return "";
        }

        protected override string getTargetAbonentsQuery()
        {
            string q = base.getTargetAbonentsQuery();
            string f = isOneWindowMode() ? getAbnFilterForOneWindowMode() : "";
            // The filter is appended with AND only when it is non-empty.
            return string.IsNullOrEmpty(f) ? q : q + " AND " + f;
        }

        public override bool import(string filename)
        {
            string name = Path.GetFileName(filename);
            // With no mask, any file name is accepted; the match ignores case.
            if (!string.IsNullOrEmpty(filemask) && !Regex.IsMatch(name, filemask, RegexOptions.IgnoreCase))
            {
                engine.getGUI().showErrorMessage("Имя файла " + name + " не соответствует формату документа!");
                return false;
            }
            content = File.ReadAllBytes(filename);
            XmlDocument xml = new XmlDocument();
            // Malformed XML throws here, before any document is inserted.
            xml.Load(new MemoryStream(content));
            XmlNode docNode = xml.SelectSingleNode("/Файл/Документ");
            // The root must be Файл with a Документ child; an empty code accepts any КНД.
            if (docNode == null || (code != "" && XmlUtil.getAttrValue(docNode, "КНД") != code))
            {
                engine.getGUI().showErrorMessage("Файл " + name + " не является документом КНД " + code + "!");
                return false;
            }
            string taxCode = XmlUtil.getAttrValue(docNode, "КодНО");
            // The recipient is taken from the file itself, not chosen by the user.
            recipient = AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1", taxCode);
            if (recipient == null)
            {
                engine.getGUI().showErrorMessage("Налоговый орган " + taxCode + " не найден в адресной книге!");
                return false;
            }
            // Version comes from the root's ВерсФорм; when it is empty, the plugin's version is
            // used.
            string ver = XmlUtil.getAttrValue(xml.DocumentElement, "ВерсФорм");
            internalName = name;
            document = new CourierDocument(engine.getDBConnection(), engine);
            // The imported file keeps its own name as the internal name and starts as CHECKED.
            document.init(docType, code, ver != "" ? ver : version, internalName, "Импорт: " + name, engine.LocalOrganization.Id, recipient.Id, "CHECKED");
            // Inserted first to get the Id under which the file and headers are stored.
            document.insert();
            engine.getFileStore().writeFile(document.Id, internalName, content);
            XmlDocument headers = generateXmlContent();
            XmlNode hdr = document.getDocumentXmlNode(headers);
            // Источник marks the headers as coming from an import.
            XmlUtil.setAttrValue(hdr, "Источник", "IMPORTED");
            document.addXmlDocHeader(hdr, "TaxAgency", taxCode, true);
            document.insertDocContentXML(headers);
            document.addDocHistoryItem("INFO", "IMPORT", "Документ импортирован из файла " + filename);
            // Collected in importedDocs for the caller.
            importedDocs.Add(document);
            return true;
        }
    }

    /// <summary>Редактирование документа с вложениями (описи и т.п.): как документ "УТ"; основа плагинов с кодом документа.</summary>
    public abstract class EditFNSDocWithAttachesPlugin : EditUT229Plugin534
    {
    }
}

namespace Rennefen.DocGetterNalog.IFNS.ImportXmlDialogs
{
    /// <summary>Доверенность представителя к документам ФНС.</summary>
    public class CreateFNSDocPlugin
    {
        /// <summary>
        /// Представитель (РежимУП) прикладывает к документу доверенность (вложение типа "доверенность"),
        /// если ее еще нет: файл выбирает пользователь.
        /// </summary>
        public static void addWarrantIfNeed(CourierDocument doc, bool isEdit, string TaxCode1, string TaxCode2, DefaultImportDocPlugin importPlugin)
        {
            // Only a local organization that is a representative is asked about a warrant.
            if (!CourierAbonentNP.isAccRepresantative(CourierEngine.Instance.LocalOrganization)) return;
            // An existing "доверенность" attachment means no prompt.
            if (doc.getAttachments("доверенность").Count > 0) return;
            // The second code is shown only when it differs from the first.
            if (!GenericArmGUI.getInstance().showConfirmDlg("Документ подается представителем (НО " + TaxCode1 +
                (TaxCode2 != TaxCode1 ? ", " + TaxCode2 : "") + "). Приложить доверенность?")) return;
            string file = GenericArmGUI.showOpenFileDlg("Файл доверенности", "Все файлы|*.*");
            // A cancelled file dialog attaches nothing.
            if (string.IsNullOrEmpty(file)) return;
            doc.attachFile(file, "доверенность");
        }
    }
}
