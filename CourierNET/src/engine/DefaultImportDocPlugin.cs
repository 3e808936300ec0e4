using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Courier.NET.GUI;
using com.rennefen.mns.formatchecker.intf;
using MelveLin.util;															 
using Courier.NET.DB;
using System.Data.Common;
using System.Xml;

namespace Courier.NET.engine
{
    /// <summary>
    /// Дефолтная реализация импорта токового документа из TXT-файла - просто разделяем его на строки, превращаем строки в 
    /// МНС-ные слова и вставляем все в документ-заготовку
    /// </summary>
    public partial class DefaultImportDocPlugin : GenericDocPlugin, IImportDocPlugin
    {
        // Кодировка для записи в файл и создания заголовка (в частности, выяснить ФЛК слов при помощи MNSFLKApi, юзая ее массовые методы
        protected Encoding encoding = Encoding.GetEncoding(1251);

        /// <summary>
        /// Загрузка документа из файла - создаются "слова" по строкам этого файла
        /// </summary>
        /// <param name="filename">полное имя файла</param>
        public virtual bool import(string filename)
        {
            engine.getGUI().showErrorMessage("Для данного типа документов импорт не реализован!");
            return false;
        }

        public virtual String getXmlContent()
        {
            return "";
        }
        
        /// <summary>
        /// Возвращает список документов, которые были успешно импортированы после вызова метода импорта
        /// </summary>
        public virtual List<CourierDocument> getImportedDocs()
        {
            return importedDocs;
        }

        public virtual String getFileDialogFilter()
        {
            return "Любые файлы|*.*";
        }

        /// <summary>
        /// SQL-условие для вытаскивания адресатов.
        /// </summary>
        /// <returns></returns>
        protected virtual string getTargetAbonentsQuery()
        {
            // Only recipients that are neither deleted nor blocked are offered; the boolean
            // literals come from the database adapter so the SQL fits the database in use.
            return "ABN_DELETED=" + engine.dbAdapter.SQLFALSE + " AND ABN_BLOCKED=" + engine.dbAdapter.SQLFALSE;
        }

        /// <summary>
        /// Если выполняется особое условие, возвращает false - вызывающий метод перестает работать дальше. Во всех
        /// прочих случаях - true, что разрешает работу процедуры. 
        /// В этом методе у нас идут архинестандартные вычисления о необходимости спрашивать пользователя о возможности вывода ошибок ФЛК,
        /// так как наблюдается сильная разница в реализации у разных типов документов. 
        /// В этом методе возможен вывод сообщения (по входному условию).         
        /// В дефолтной реализации идет реализация общего случая, т.е. просто спрашиваем
        /// пользователя, игнорировать ошибки ФЛК, или нет             
        /// </summary>
        /// <param name="errors">Код ошибки</param>
        /// <param name="content">Содержимое документа, переработанное плагином в MNS-ные слова</param>
        /// <param name="filename">Имя файла</param>
        /// <returns>true - если надо игнорировать ошибки ФЛК</returns>
        protected virtual bool askToIgnoreErrors(List<IMNSFormatError> errors, byte[] content, string filename = "")
        {
            // In silent mode errors are always ignored with no prompt and no warning is recorded
            // in FLKWarnings.
            if (this.silentMode)
            {
                return true;
            }
            if (String.IsNullOrEmpty(filename)) filename = internalName;
            // Выяснение содержимого документа
            String docstring = "";
            // Large content is cut for display. For example, a 2 MB document shows only its first
            // 1048577 bytes decoded as text.
            if (content.Length > 1048576)
                docstring = this.encoding.GetString(content, 0, 1048577);
            else
                docstring = this.encoding.GetString(content);
            // Выведение формы ошибок ФЛК
            using (CheckResultForm1 checkResF = new CheckResultForm1(docstring, errors))
            {
                checkResF.Text = "Результат проверки " + filename;
                // Closing the error form with anything other than OK refuses the import before the
                // second question is asked.
                if (checkResF.ShowDialog() != DialogResult.OK) return false;
            }

            // Вывод запроса ошибок
            CourierGUI gui = this.engine.getGUI();
            bool showImportingResult = gui.showWarningDlg("Импортировать файл, игнорируя ошибки (не рекомендуется)?");
            if (showImportingResult)
                FLKWarnings += "Ошибки ФЛК игнорированы для " + Path.GetFileName(filename) + "\r\n";
            return showImportingResult;
        }
		
        // По умолчанию, сортировка для адреса делается по коду
        protected virtual string getTargetAbonentsSorting()
        {
            return "ABN_CODE, ABN_NAME";
        }

        /// <summary>
        /// Возвращает лист адресатов, которым можно отправить документ
        /// </summary>
        /// <returns></returns>
        public override List<CourierAbonent> getAvailableRecipients()
        {
            List<CourierAbonent> result = new List<CourierAbonent>();
            CourierAbonent obj = new CourierAbonent(this.engine.getDBConnection());
            // obj here serves only to open the reader; each row is then read into a new
            // CourierAbonent.
            using (DbDataReader rdr = obj.getAll(this.getTargetAbonentsQuery(), this.getTargetAbonentsSorting()))
            {
                try
                {
                    while (rdr.Read())
                    {
                        obj = new CourierAbonent(this.engine.getDBConnection());
                        obj.read(rdr);
                        // When the domain check is on, only recipients whose email domain matches
                        // the local organization's are kept.
                        if (checkRecipientEmailDomain)
                        {
                            if (TextUtils.isEmailDomainMatches(engine.LocalOrganization.email, obj.email))
                            {
                                result.Add(obj);
                            }
                        }
                        else
                        {
                            result.Add(obj);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read error keeps the recipients collected so far, so the list may be
                    // partial.
                    MessageBox.Show("Ошибка получения списка абонентов: " + e.Message);
                }
                rdr.Close();
            }
            return result;
        }

        /// <summary>
        /// Получение наличия доступности документа документа для отправки абоненту.<br>
        /// Этот метод может потребоваться плагину для более детальной проверки для абонентов, например, для валидации кодов
        /// документа и абонента на предмет "подходит для приема"
        /// </summary>
        /// <param name="abn">Ссылка на проверяемого абонента</param>
        /// <returns>Заполнить сообщение об ошибке</returns>
        public virtual bool isAvailableForAbonent(CourierAbonent abn, out String errorMessage)
        {
            errorMessage = "";
            // Only recipients of type "НП" are accepted by default, and errorMessage stays empty
            // even when one is rejected.
            return abn.type.Equals("НП");
        }

        /// <summary>
        /// Заполняет выпадающий список адресатов, и возвращает список объектов для последующей обработки
        /// </summary>
        /// <param name="combo">Заполняемый combobox</param>
        /// <returns>Все адресаты, которым можно послать документ</returns>
        protected override List<CourierAbonent> fillRecipientsList(ComboBox combo)
        {
            List<CourierAbonent> RsRcpRows = getAvailableRecipients();
            foreach (CourierAbonent obj in RsRcpRows)
            {
                String emailStr = String.IsNullOrEmpty(obj.email) ? "" : " <" + obj.email + ">";
                // Entries are added in the same order as the returned list, so a combo index is
                // also an index into that list.
                combo.Items.Add(obj.code + " " + obj.Name + emailStr);
            }
            // Первый получатель по умолчанию 
            if (combo.Items.Count > 0) 
            {
                try
                {
                    // Setting the index can fail on some combos; the failure is ignored, leaving
                    // nothing selected.
                    combo.SelectedIndex = 0;
                }
                catch 
                { 
                    // Если вдруг выпадающий список невидимый, Удалим - для текущей реализации некритично, а в общем не надо. 
                }
            }
            return RsRcpRows;
        }

        /// <summary>
        /// Вычисляет имя файла, под которым он будет храниться в базе данных - БД не допускает дубликатов имен файлов, поэтому
        /// мы в дайлоге работы с файловой системой выясняем имя файла, и если он уже был импортирован, возвращаем его название
        /// в перечеркнутом варианте
        /// в дефолтной реализации просто возвращает имя файла
        /// </summary>
        /// <param name="filename">Предполагаемое имя файла в базе данных.</param>
        /// <returns>Имя файла в БД</returns>
        protected virtual string generateInternalFileName(string filename)
        {
            return filename;
        }
		
        /// <summary>
        /// Проверки на доступность плагина для импорта. Дефолтная реализация кидает исключение,
        /// если не включены импорт (или экспорт - хотя для экспорта он вроде не нужен).
        /// Если есть причины, по которым нельзя импортировать документ - кидается исключение.
        /// </summary>
        protected virtual void checkImportAvailability()
        {
        }
		
        /// <summary>
        /// Выясняет код ФНС из настроек программы, и выбирает в комбо такой адресат. В дефолтной реализации
        /// просто выбирает первого адресата единственным
        /// </summary>
        /// <param name="combo">Список адресатов</param>
        protected virtual void chooseDefaultRecipient(ComboBox combo)
        {
            String myCode = engine.LocalOrganization.getExtProperty("КодНО");
            // rcpts must have been filled in the same order as the combo items, because index i is
            // used for both.
            for (int i = 0; i < rcpts.Count; i++)
            {
                CourierAbonent tmp = (CourierAbonent)rcpts[i];
                // If no code matches, the current selection is left unchanged.
                if (tmp.code == myCode)
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }
        }

        // Содержит список документов, которые будут созданы после нажатия на кнопку импорта (conversionDlgOK)
        public List<CourierDocument> importedDocs = new List<CourierDocument>();
        protected List<IMNSFormatError> errors;
        protected CourierAbonent recipient;
        protected List<CourierAbonent> rcpts;
        public Nullable<Int32> parentDocId = null;
        // Полное имя файла документа во внутренней базе данных 
        public String internalName;
        public Byte[] content;
        protected bool silentMode;
        // Признак отсутствия выведения формы с результатом проверки    
        protected bool noFLKMode;
        // сообщения, которые показываются как раз-таки в форме с результатом проверки
        protected String docstr;
        // Строка, в которую копятся предупреждения про игнорирование ошибок ФЛК
        protected String FLKWarnings = "";
        // Дополнительные параметры, зависящие от плагина - могут использоваться при шаблоном разборе пакетов, входящих
        // в состав основного пакета
        public String ExtraParams = "";

        /// <summary>
        /// Показывать ли форму массового импорта - вернуть false для старых документов - плагинов
        /// </summary>
        /// <returns></returns>
        public virtual bool isMultiFile() { return false; }

        /// <summary>
        /// Вызывается при смене текущего адресата, нужно чтобы плагин узнал об этом
        /// </summary>
        /// <param name="index"></param>
        public virtual void onSelectedRecipientChanged(int index)
        {
        }

        public virtual Type getFileParsingFilterType()
        {
            return null;
        }
		
        /// <summary>
        /// Генерация базового xml-содержимого документа (для форм, работающих через файлы)
        /// </summary>
        /// <returns></returns>
        protected virtual XmlDocument generateXmlContent()
        {
            return document.generateXmlHeaders();
        }
    }
}
