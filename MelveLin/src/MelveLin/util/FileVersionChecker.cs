using System;
using System.Collections.Generic;
using MelveLin.util;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using MelveLin;
using System.Windows.Forms;

namespace MelveLin.util
{
    /// <summary>
    /// Утилита проверяет версии файлов приложения, сравнивая их MD5-суммы с суммами из контрольного списка
    /// </summary>
    public class FileVersionChecker
    {
        /// <summary>
        /// Версия контрольного списка контрольных сумм
        /// </summary>
        public string CheckListVersion;

        /// <summary>
        /// Содержит сообщения обо всех ошибках по время проверки
        /// </summary>
        public List<string> errors = new List<string>();

        // флажок для отмены сравнения файлов по требованию пользователя
        private bool isProcessCancelled = false;

        /// <summary>
        /// Через это поле (если оно должным образом инициализировано) можно выводить сообщения
        /// об ошибках в элемент GUI типа TextBox
        /// </summary>
        public TextBox logBox = null;
        

        /// <summary>
        /// Отменяет сравнение файлов
        /// </summary>
        public void cancel()
        {
            isProcessCancelled = true;
        }

        /// <summary>
        /// Сравнивает файлы, указанные в контрольном списке, с их контрольными суммами из этого списка
        /// </summary>
        /// <returns>true - если все сравниваемые файлы оказались одинаковыми </returns>
        public bool checkFileVersions()
        {
            isProcessCancelled = false;
            errors = new List<string>();
            RennefenLogger.info("Сверка версий файлов приложения");

            // One MD5 instance is reused for every file; ComputeHash reads each stream to its end
            // and returns a fresh hash.
            MD5 md5 = MD5.Create();
            string apppath = Path.GetDirectoryName(Application.ExecutablePath);
            
            // The list is read from checklist.xml in the current directory, while listed files are
            // resolved against the executable's folder; the two match only when the tool starts
            // from its own folder.
            CheckList list = downloadCheckList(); //загружаем контрольный список

            // An empty list gives fileCount 0, but the progress division inside the loop is never
            // reached, so the method returns true.
            int fileCount = list.Count;
            int i = 0;
            foreach (FileInfo info in list)
            {
                if (isProcessCancelled)
                {
                    errors.Add("Процесс сверки был прерван по желанию пользователя!");
                    break;
                }

                string fullPath = Path.Combine(apppath, info.fileName);

                if (!File.Exists(fullPath))
                {
                    addErrorToList(info, "Файл не найден");
                    continue;
                }

                using (FileStream fs = System.IO.File.OpenRead(fullPath))
                {
                    // BitConverter yields upper-case hex pairs such as "0A-1B"; removing dashes
                    // gives "0A1B". The comparison is case-sensitive, so checklist sums must also
                    // be upper case.
                    string hash = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
                    if (hash != info.MD5)
                    {
                        addErrorToList(info, "Не сходится MD5");
                    }
                }

                // Progress is computed before i++, so it runs 0..(100*(n-1)/n) and never reaches
                // 100; with 4 files it shows 0, 25, 50, 75. Values of 100 or more would switch the
                // bar to marquee.
                GUIUtils.showProgressForm("Сверка " + info.fileName, 100 * i / fileCount);
                    
                i++;
            }

            GUIUtils.hideProgressForm();

            // A cancelled run counts as failed even when no file mismatched.
            return (errors.Count == 0) && !isProcessCancelled;
        }

        /// <summary>
        /// Сверка по контрольному списку, который должен относиться к версии программы appVersion:
        /// список другой версии дает ошибку (сверять файлы с ним бессмысленно)
        /// </summary>
        public bool checkFileVersions(string appVersion)
        {
            bool ok = checkFileVersions();
            if (CheckListVersion != appVersion)
            {
                addErrorToList(new FileInfo() { fileName = "checklist.xml" },
                    "Контрольный список относится к версии " + CheckListVersion + ", установлена версия " + appVersion);
                return false;
            }
            return ok;
        }

        /// <summary>
        /// Добавляет ошибку с описанием в список ошибок errors
        /// </summary>
        protected virtual void addErrorToList(FileInfo fileInfo, string desc)
        {
            string error = fileInfo.fileName + ": " + desc;
            
            errors.Add(error);

            if (logBox != null)
                logBox.AppendText(error + "\r\n");
            
            // Each error goes to three places: the errors list, the optional text box and the log.
            RennefenLogger.warn(fileInfo.fileName + ": " + desc);
        }

        /// <summary>
        /// Загружает контрольный список из файла checklist.xml
        /// </summary>
        protected virtual CheckList downloadCheckList()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load("checklist.xml");
            CheckList lst = CheckList.fromXml(xml);
            CheckListVersion = lst.version;

            return lst;
        }

        /// <summary>
        /// Элемент списка проверяемых файлов
        /// </summary>
        public class FileInfo
        {
            public string fileName;
            public string MD5;
            public string version; //версия файла (не обязательна!)
            public bool checkOnStartup;
        }

        /// <summary>
        /// Контрольный список проверяемых файлов
        /// </summary>
        public class CheckList : List<FileInfo>
        {
            public DateTime date;
            public string version;

            /// <summary>
            /// Загружает контрольный список из XML документа
            /// </summary>
            public static CheckList fromXml(XmlDocument xml)
            {
                CheckList list = new CheckList();
                // The date must match "dd.MM.yyyy HH:mm:ss" exactly, otherwise parsing throws; a
                // missing Date or Version attribute throws NullReferenceException.
                list.date = DateTime.ParseExact(xml.DocumentElement.Attributes["Date"].Value, "dd.MM.yyyy HH:mm:ss", null);
                list.version = xml.DocumentElement.Attributes["Version"].Value;

                foreach (XmlNode node in xml.SelectNodes("/CheckList/File"))
                {
                    // MD5 and name are required attributes; CheckOnStartup compares
                    // case-insensitively with "true", so "TRUE" also enables it. The version field
                    // is never filled here.
                    list.Add(new FileInfo() { fileName = node.Attributes["name"].Value, MD5 = node.Attributes["MD5"].Value, checkOnStartup = XmlUtil.getAttrValue(node, "CheckOnStartup").Equals("true", StringComparison.OrdinalIgnoreCase) });

                }
                return list;
            }
        }
    }
}
