using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Courier.NET.GUI;
using System.Xml;
using System.Collections;
using MelveLin.util;
using Courier.NET.DB;

namespace Courier.NET.engine
{
    /// <summary>
    /// Дефолтный фильтр файлов, используемый в импорте - токовый пакеты
    /// </summary>
    public class DefaultFileParsingFilter : IFileParsingFilter,IComparer
    {
		// полное имя файла
		protected string fullPath;
		// "болванка" шрифта для отображения в списке файлов
		protected Font defaultFont;
		// серия шрифтов для отображения в зависимости от флагов (уже загружены, или просрочены)
		static protected Font italicFont = null;	
		/// <summary>
		/// The italic and strikeout fonts are static and are built once from the first prototype
		/// passed in, so later prototypes do not change them.
		/// </summary>
		static protected Font strikeoutFont = null;
		// заголовки, которые автоматически заполняются и будут отображаться в превью
		protected Dictionary<string/*ключ*/, string/*значение*/> headers = new Dictionary<string, string>();

        public virtual string getFileDialogTitle()
        {
            return "Выберите файл:";
        }

        public virtual string getOnlineHelpPage()
        {
            return "import.htm";
        }

		public virtual bool parse(string fullpath)
		{
			this.fullPath = fullpath;
			return true;
		}

		public virtual bool isContentSuitable()
		{
			return true;
		}

		/// <summary>
		/// Задает "болванку" шрифта для отображения в списке файлов
		/// </summary>
		public virtual void setItemFontPrototype(Font prototype)
		{
			defaultFont = prototype;
			// Only the first call creates these fonts; a later call with a different size or
			// family still shares the fonts made from the first prototype.
			if (italicFont == null) 
			{
				italicFont = new Font(prototype, FontStyle.Italic);
			}
			if (strikeoutFont == null)
			{
				strikeoutFont = new Font(prototype, FontStyle.Strikeout);
			}
		}

        /// <summary>
        /// Возвращает цвет элемента списка
        /// </summary>
        /// <returns></returns>
        public virtual Color getItemForeColor()
        {
            return Color.Black;
        }

        /// <summary>
        /// Возвращает имя иконки файла. Если null, будет использоваться дефолтная иконка по расширению файла.
        /// </summary>
        /// <returns></returns>
        public virtual string getItemIconName()
        {
            return null;
        }

		/// <summary>
		/// Возвращает конкретный объект Font, который нужно использовать для данного файла
		/// </summary>
		/// <returns></returns>
		public virtual Font getItemFont()
		{
            // With strikeout turned off no database query is made, and null means the list keeps
            // its default font.
            if (!strikeoutAlreadyImported) return null; // если выключен флаг перечеркнутости, то и перечеркивать нечего
            // The name is upper-cased before lookup, so the file name is matched in upper case
            // against DOC_FILENAME.
            string fname = Path.GetFileName(fullPath).ToUpper();
            // Only documents that are not purged and were sent by the local organization count, so
            // a file imported by another organization is not struck out.
            int count =  DBHelper.executeScalar<int>("select count(*) from DOCS where DOC_FILENAME=@param1 and DOC_PURGED=0 AND DOC_SENDER_ABN_ID=@param2",
                    new Object[]{fname, CourierEngine.Instance.LocalOrganization.Id});
            if (count!=0) return strikeoutFont;
			return null;
		}

		/// <summary>
		/// Возврат списка заголовков
		/// </summary>
		public virtual Dictionary<string, string> getHeaders()
		{
			return headers;
		}

		public string getFullPath()
		{
			return fullPath;
		}

		/// <summary>
		/// Признак необходимости перечеркнуть имя уже импортированных файлов в списке файлов 
		/// </summary>
		public bool strikeoutAlreadyImported
		{
			set;get;
		}

        /// <summary>
        /// Вывод 32 килобайт содержимого файла для предварительного просмотра
        /// </summary>
        /// <returns></returns>
        public virtual string getFilePreview()
        {
            Encoding enc = Encoding.GetEncoding(1251);/*используем это как дефолт*/
            // Попытаемся узнать, не является ли файл xml - тогда у него могут быть свои параметры
            // форматирования
            try
            {
                // Only files ending in .xml are checked for a declared encoding; every other file
                // is previewed as Windows-1251.
                if (fullPath.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (XmlTextReader xtr = new XmlTextReader(fs))
                        {
                            // With no resolver, reading to the content does not fetch external
                            // DTDs or entities.
                            xtr.XmlResolver = null;
                            // Encoding is reliable only after the reader has read the declaration,
                            // which is why MoveToContent comes before it.
                            xtr.MoveToContent();
                            enc = xtr.Encoding;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CourierGUI.Instance.showWarningMessage("При попытке выяснить кодировку xml-файла произошла ошибка:\r\n" + ex.Message
                    + "\r\nСкорее всего, заголовок файла сформирован неправильно и файл некорректен. Для предпросмотра он будет открыт в кодировке, определенной эмпирически (может содержать нечитаемые символы)");
                try
                {
                    // As a fallback, only the first 2048 bytes are searched for the text "utf8",
                    // so a declaration written as "utf-8" is not matched here.
                    String fstring = readTextWithLimit(fullPath, enc, 2048).ToLower();
                    if (fstring.Contains("utf8"))
                        enc = Encoding.UTF8;
                }
                catch
                {
                }
                RennefenLogger.error("Ошибка разбора файла для извлечения кодировки на предпросмотре", ex);
            }

            // At most 32768 bytes are decoded, so a multibyte character cut at the end of that
            // range may show as a broken symbol.
            return readTextWithLimit(fullPath, enc, 32768);
        }

        protected String readTextWithLimit(string filename, Encoding enc, int maxLength)
        {
            byte[] content = readFirst(filename, maxLength);
            return enc.GetString(content);
        }

        protected byte[] readFirst(string filename, int maxLength)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                long flen = fs.Length;
                // Files shorter than the limit are read whole; longer ones are cut to maxLength
                // bytes.
                if (flen > maxLength)
                    flen = maxLength;
                byte[] bytea = new byte[flen];

                int c = 0;
                // Read may return fewer bytes than requested, so the loop keeps reading until the
                // buffer is full.
                while (c < flen)
                {
                    c += fs.Read(bytea, c, (int)flen - c);
                }
                return bytea;
            }
                
        }
		/// <summary>
		/// Возвращает список названий дополнительных колонок, которые будут выведены в виде таблицы при просмотре 
		/// файлов перед импортом. В дефолтной реализации "Описание";
		/// </summary>
		public virtual string[] getExtraColumnNames()
		{
            string names = "Описание";
			// The names are kept as one comma-separated string, so a subclass can add columns by
			// adding names to it.
			return names.Split(new Char[]{','});
		}

		/// <summary>
		/// Вернуть true, если во время импорта отображается чекбокс "Перечеркивать имена уже перемещенных в Черновики файлов"
		/// В дефолтной реализации возвращает true
		/// </summary>
		/// <returns></returns>
		public virtual bool showCbStrikeoutAlreadyImported()
		{
			return true;
		}

        // ---------- Реализация интерфейса IComparer (потребуется при сортировке списка файлов) ------------
        public Int32 SortColumnIndex { get; set; }        // по какой колонке выполняем сортировку
        public Boolean SortAscending { get; set; }  // true - по возрастанию, false - по убыванию

        public int Compare(object item1, object item2)
        {
            int result = 0;
            try
            {
                ListViewItem listItem1 = (ListViewItem)item1;
                ListViewItem listItem2 = (ListViewItem)item2;
                // Массовку игнорируем
                if (listItem1.Index == 0) return -1;
                if (listItem2.Index == 0) return 1;

                /* Каталоги всегда впереди */
                if ((listItem1.Tag is DirectoryInfo)
                    && !(listItem2.Tag is DirectoryInfo))
                    return -1;
                // Directories always come before files, and this is not reversed by SortAscending.
                if ((listItem2.Tag is DirectoryInfo)
                && !(listItem1.Tag is DirectoryInfo))
                    return 1;

                /* Каталоги сравниваем по Text (там имя) */
                if ((listItem1.Tag is DirectoryInfo)
                    && (listItem2.Tag is DirectoryInfo))
                {
                    result = listItem1.Text.CompareTo(listItem2.Text);
                    // Directories are always compared by name in ascending order, ignoring the
                    // chosen column and direction.
                    return result;
                }

                /* Для файлов сравниваются SubItem-ы колонки
                   сортировки (первый символ выделяем в отдельную колонку и
                   сортируем но не отображаем!) */
                if ((listItem1.SubItems.Count <= SortColumnIndex) || (listItem2.SubItems.Count <= this.SortColumnIndex))
                    return 0;

                /* Если у нас задан tag - то создкем стринг по нему, иначе по тексту ячейки */
                if (listItem1.SubItems[SortColumnIndex].Tag !=null && listItem2.SubItems[SortColumnIndex].Tag!=null)
                {
                    // Tags are used only when both items have them, so numbers or dates compare by
                    // value and not as text.
                    Object itTag1 = listItem1.SubItems[SortColumnIndex].Tag;
                    Object itTag2 = listItem2.SubItems[SortColumnIndex].Tag;
                    /* Сравнение */
                    result = ((IComparable)itTag1).CompareTo(itTag2);
                }
                else
                {
                    string str1 = listItem1.SubItems[SortColumnIndex].Text;
                    string str2 = listItem2.SubItems[SortColumnIndex].Text;
                    result = str1.CompareTo(str2);
                }
                /* Учитываем порядок сортировки */
                if (!SortAscending)
                    result = -result;
            }
            catch (Exception)
            {
                // Any failure, such as a tag that is not IComparable or tags of different types,
                // makes the two items count as equal, so sorting does not stop.
                return 0;
            }
            return result;
        }
        // ---------- Конец реализации интерфейса IComparer ------------
	
        /// <summary>
        /// Получить отчетный год (для футера файла)
        /// </summary>
        /// <returns></returns>
        public virtual int getReportYear()
        {
            return 0;
        }
	}
}
