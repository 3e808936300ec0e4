using System;
using Courier.NET.VisualComponents;
using MelveLin.util;
using System.Xml;
using Courier.NET.DB;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data.SqlServerCe;
using Courier.NET.Properties;

namespace Courier.NET.engine
{
    /// <summary>
    /// Примерный базовый класс для плагинов, отвечающих за создание документов
    /// По умолчанию работает только для документов, описанных ранее в Адресной Книге. 
    /// </summary>
    [CourierDocPluginAttribute]
    public partial class DefaultCreateDocPlugin : GenericDocPlugin, ICreateDocPlugin
    {

        /// <summary>
        /// Форма редактирования нового документа
        /// </summary>
        protected CourierDocumentBaseForm form = null;
        /// <summary>
        /// Документ для связи 
        /// </summary>
        public CourierDocument originalDocument { get; set; }

        /// <summary>
        /// Описание создаваемого документа
        /// </summary>
        protected string docDescription = "Текстовый файл";

        /// <summary>
        /// Точка входа для создания документа. Подгружает форму DocForm согласно информации из Адресной Книги
        /// </summary>
        /// <returns>ID созданного документа</returns>
        public virtual int? createDoc()
        {
            return createDoc(docType, code, version);    
        }

        /// <summary>
        /// Точка входа для создания документа. Подгружает форму DocForm согласно информации из Адресной Книги
        /// </summary>
        /// <returns>ID созданного документа</returns>
        public virtual int? createDoc(string doctype, string code, string version)
        {
            return createDoc(doctype, code, version, null);
        }

        public static bool isCheckRcptByDomainNeeded()
        {
            // Recipient filtering by domain is on unless the MailServer setting turns it off.
            return CourierEngine.Instance.getBoolSetting("MailServer", "FilterRcptByDomain", true);
        }

        /// <summary>
        /// Точка входа для создания документа. Подгружает форму DocForm согласно информации из Адресной Книги
        /// </summary>
        /// <returns>ID созданного документа</returns>
        public virtual int? createDoc(string doctype, string code, string version, CourierDocument docToClone, System.Collections.Generic.Dictionary<string, object> parameters)
        {
            // Parameters are stored on the plugin before delegating, so setExtraParams and the
            // hooks can see them.
            extraParams = parameters;
            return createDoc(doctype, code, version, docToClone);
        }

        /// <summary>
        /// Точка входа для создания документа. Подгружает форму DocForm согласно информации из Адресной Книги
        /// </summary>
        /// <returns>ID созданного документа</returns>
        public virtual int? createDoc(string doctype, string code, string version, CourierDocument docToClone)
        {
            // Runs before the form is loaded so that subclasses can adjust settings the form
            // depends on.
            setExtraParams();             // Вынесено для возможной перенастройки формы в дочерних классах

            form = loadDocEditForm(doctype, code, version);

            // A missing edit form for the type, code and version is reported to the user and no
            // document is created.
            if (form == null)
            {
                MessageBox.Show("Не удалось найти форму редактирования для документа "+doctype+" "+code+" "+version);
                return null;
            }

            form.init(engine);          // ставим форме ссылку на движок

            document = new CourierDocument(engine.getDBConnection(), engine);

            // The local organization is both sender and receiver until getRecipientId replaces the
            // receiver after editing.
            document.init(doctype, code, version, TextUtils.getGUIDNoDashes() + ".txt", docDescription, engine.LocalOrganization.Id, engine.LocalOrganization.Id, "DRAFT"); // создали каркас пустого документа

            selectGroupForPrimaryDocument(false, isDocGroupAutoSelectable());

            XmlDocument xml = document.generateXmlHeaders(); // создали заготовку xml

            // устанавливаем атрибут Источник
            XmlNode documentNode = document.getDocumentXmlNode(xml);
            
            // Every document built here is marked as created locally rather than received.
            XmlUtil.setAttrValue(documentNode, "Источник", "CREATED");

            if (docToClone != null) 
            { // если документ создается на основании другого документа, то скопируем необходимые поля
                // Fields are copied into the header node before the form opens, so the user sees
                // and can edit the copied values.
                copyDocNodeFromClone(docToClone, documentNode);
            }
            
            form.Document = document;   // установили ссылку на документ в форме

            beforeDocumentEdit(form);

            bool formOk = form.edit(documentNode);

            // Cancelling the form returns null and nothing is written to the database.
            if (!formOk) return null;

            // The recipient is read after the form closes, so overrides can take it from what the
            // user chose.
            document.receiverAbnId = getRecipientId(form);

            beforeDocumentInserted(form);

            document.description = form.Description;

            // A form that still reports errors keeps the document as a draft; only an error-free
            // form marks it as checked.
            document.state = form.HasErrors ? "DRAFT" : "CHECKED";

            // The row is inserted before the content so that the document has an Id for the XML
            // content to attach to.
            document.insert();              // сохранили в БД

            // заполнили текст документа
            MemoryStream memstm = new MemoryStream();
            // The XML is serialized in Windows-1251 and read back with the same encoding, so the
            // stored text round-trips the Cyrillic attribute names and values unchanged; reading
            // with another encoding would corrupt them.
            XmlWriter xmlw = new XmlTextWriter(memstm, Encoding.GetEncoding("Windows-1251"));
            xml.WriteTo(xmlw);
            xmlw.Flush();
            // Rewind the stream after flushing; otherwise the reader starts at the end and returns
            // an empty string.
            memstm.Position = 0;
            StreamReader sr = new StreamReader(memstm, Encoding.GetEncoding("Windows-1251"));
            string text = sr.ReadToEnd();

            document.insertDocContentXML(text);

            afterDocumentInserted(form);

            return document.Id;
        }

        protected virtual void setExtraParams()
        {
            //  ...просто нечего ставить...
        }

        public virtual void addExchangeIdAttribute(CourierDocument doc, XmlDocument xml)
        {
            // The node is located through the current document's helper but the identifier comes
            // from the passed doc, so the two may differ.
            XmlUtil.setAttrValue(document.getDocumentXmlNode(xml), "идентификаторДокументооборота", doc.GUID);
        }

        /// <summary>
        /// Событие наступает перед открытием формы редактирования документа.
        /// </summary>
        /// <param name="form"></param>
        protected virtual void beforeDocumentEdit(CourierDocumentBaseForm form)
        {
        }

        /// <summary>
        /// Возвращает ID получателя документа после закрытия формы.
        /// </summary>
        /// <param name="form"></param>
        protected virtual int getRecipientId(CourierDocumentBaseForm form)
        {
            // By default the receiver is the local organization itself; subclasses override this
            // to take the choice from the form.
            return engine.LocalOrganization.Id;
        }

        /// <summary>
        /// Событие наступает после закрытия и сохранения документа
        /// Здесь можно взять получателя из формы и сделать с ним все, что нужно.
        /// </summary>
        /// <param name="form"></param>
        protected virtual void afterDocumentInserted(CourierDocumentBaseForm form)
        {
        }

        /// <summary>
        /// Событие наступает перед закрытием и сохранения документа
        /// Здесь можно взять получателя из формы и сделать с ним все, что нужно.
        /// </summary>
        /// <param name="form"></param>
        protected virtual void beforeDocumentInserted(CourierDocumentBaseForm form)
        {
        }

        /// <summary>
        /// Точка входа, этой функцией будет вызываться координатор для доставки документа. 
        /// По умолчанию возвращает null, может быть переопределена в дочернем классе
        /// </summary>
        /// <returns>XML документ согласно XSD</returns>
        public virtual XmlDocument generateXMLForTransport(CourierDocumentBaseForm form)
        {
            return null;          
        }

        /// <summary>
        /// Подготавливаем форму редактирования документа
        /// </summary>
        /// <returns>Объект, унаследованный от CourierDocumentBaseForm, или null в случае неудачи</returns>
        protected virtual CourierDocumentBaseForm loadDocEditForm(string doctype, string code, string version)
        {   
             CourierDocumentBaseForm formPlugin = 
                    (CourierDocumentBaseForm)engine.PluginsManager.getDocFormPlugin(doctype, code, version);

             if (formPlugin == null) return null;

             // The form is switched to add mode, as this plugin only creates new documents.
             formPlugin.EditMode = CourierDocumentBaseForm.FormEditMode.ADD;

             return formPlugin;
        }

        protected virtual void chooseDefaultRecipient(List<CourierAbonent> rcpts, ComboBox RcptBox)
        {        
            // The default recipient is the abonent whose code equals the local organization's
            // КодНО property.
            string konoValue = engine.LocalOrganization.getExtProperty("КодНО");
            // The first match wins; if none matches, the combo box selection is left unchanged.
            for (int i = 0; i < rcpts.Count; i++)
            {
               CourierAbonent abn = rcpts[i];
                if (abn.code == konoValue)
                {
                    RcptBox.SelectedIndex = i;
                    return;
                }
            }           
        }

        public virtual bool isAvailableForAbonent(CourierAbonent abn)
        {
            // Only abonents of type НП or КлиентСФ can receive this document; a null type would
            // throw here.
            return abn.type.Equals("НП") || abn.type.Equals("КлиентСФ");
        }
        
    }
}
