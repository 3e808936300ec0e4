/*
 * Handles switching the main form between simple and standard mode, the FSS container workflow,
 * and a few helpers for the preview pane. Every mode change goes through setSimpleMode, which
 * updates the menu check, the saved setting, the engine flag and the status labels, and can also
 * reload the GUI. Each FSS handler picks a file through a dialog and reads the FSS settings
 * RegNum, Cert and FSSSite from the engine. Preparing writes a .ef4 file next to the source XML,
 * and the send handler then looks for that file with the same RegNum-based mask. Both clipboard
 * handlers share getSelectionText, which reads the selection in the preview browser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using Courier.NET.Properties;

namespace Courier.NET
{
    /// <summary>
    /// Главная форма приложения КУРЬЕР.NET - собственно, весь рабочий процесс
    /// </summary>
    public partial class CourierNETMainForm : Form, IGenericArmMainForm
    {
        private void упрощенныйИнтерфейсдляНачинающихToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the menu check first and then passes the new state on, so the menu item itself
            // holds the toggle state.
            simpleModeItem.Checked = !simpleModeItem.Checked;
            setSimpleMode(simpleModeItem.Checked);
        }

        /// <summary>
        /// Shortcut that always reloads the GUI after changing the mode.
        /// </summary>
        protected void setSimpleMode(bool simpleMode)
        {
            setSimpleMode(simpleMode, true);
        }
        /// <summary>
        /// Callers can pass reloadGUI as false to set the mode without calling engine.reloadGUI,
        /// for example when the GUI is about to be built anyway.
        /// </summary>
        public void setSimpleMode(bool simpleMode, bool reloadGUI)
        {
            // Sets the check again because callers other than the menu item reach this method, and
            // the menu must match the mode it is given.
            simpleModeItem.Checked = simpleMode;
            // Stores the mode in the application settings, so the setting follows the current
            // mode.
            Settings.Default.SimpleMode = simpleMode;
            // Takes the engine from the singleton before writing to it, so the flag is set even if
            // the engine field was not yet assigned.
            engine = CourierEngine.Instance;
            engine.IsSimpleMode = simpleMode;
            if (simpleMode)
            {
                simpleModeLabel.Text = "Упрощенный режим";
                simpleModeLinkLabel.Text = "Переключиться в стандартный";
            }
            else
            {
                simpleModeLabel.Text = "Стандартный режим";
                simpleModeLinkLabel.Text = "Переключиться в упрощенный";
            }
            if (reloadGUI)
            {
                engine.reloadGUI();
            }
        }

        private void simpleModeLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reads the current mode from the engine rather than from the label or menu, then sets
            // the opposite mode with a GUI reload.
            setSimpleMode(!engine.IsSimpleMode);
        }
        /// <summary>
        /// Обработка документов для ФСС
        /// поиск rest-файла ФСС в соответствии с паттерном, затем
        /// шифрование ответа и подпись его ЭЦП
        /// </summary>
        private void подготовитьКонтейнерToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // проверить, что есть XML-файл
            string fileTemplate = engine.getSetting("FSS", "RegNum");
            // The mask only shows files named with the configured RegNum, then an underscore, four
            // characters, an underscore, one character and .xml. For example, RegNum 1234567890
            // matches 1234567890_2023_1.xml.
            string filename = GenericArmGUI.showOpenFileDlg("Выберите файл ФСС", "Файлы ФСС|" + fileTemplate + "_????_?.xml");
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }
            // The whole XML file is read into memory and handed to prepareContainer together with
            // the local certificate and the FSS Cert setting.
            byte[] xmlBlob = System.IO.File.ReadAllBytes(filename);
            // шифруем в ходе подготовки, сразу же
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = MelveLin.util.CryptUtils.getCertFromStore(
                engine.LocalOrganization.getCertificatesForCrypting()[0].Thumbprint,      // отпечаток сертификата
                System.Security.Cryptography.X509Certificates.StoreName.My,               // в хранилище My
                System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser   // текущего пользователя
                );

            // The result is written next to the source file under the same name with the extension
            // .ef4. This is the file the send handler's mask looks for.
            byte[] cryptedBlob = MelveLin.transport.FSSUtils.prepareContainer(xmlBlob, cert, engine.getSetting("FSS", "Cert"));
            // одновременно сохраняем в короткоименном файле
            System.IO.File.WriteAllBytes(
                System.IO.Path.GetDirectoryName(filename) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filename) + ".ef4",
                cryptedBlob
                );
            gui.showMessage("Файл сохранен в подкаталог crypted!");
        }
        /// <summary>
        /// Отправляем подготовленный файл-контейнер на сервер ФСС
        /// </summary>
        private void отправитьКонтейнерToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileTemplate = engine.getSetting("FSS", "RegNum");
            string filename = GenericArmGUI.showOpenFileDlg("Выберите шифрованный контейнер ФСС", "Файлы ФСС|" + fileTemplate + "_????_?.ef4");
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }
            // ищем сайт
            string targetUrl = engine.getSetting("FSS", "FSSSite") + "/uploadfile";
            // выводим блок ожидания
            GenericArmGUI.showProgressForm("Отправка файла на сайт ФСС", -1);
            // собственно, загрузка
            byte[] fileContent = System.IO.File.ReadAllBytes(filename);
            try
            {
                // Sends the file content as a multipart HTTP POST to the uploadfile address under
                // the FSSSite setting. Any exception from the upload or the reading below is
                // caught and shown as a load error.
                System.Net.WebResponse response = MelveLin.transport.FSSUtils.sendMultipartHTTPPost(filename, targetUrl, fileContent);
                // Shows the progress form again with a new caption while the reply is being read.
                GenericArmGUI.showProgressForm("Получение ответа ФСС", -1);
                System.IO.Stream resStream = response.GetResponseStream();

                string answer = "";
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    // Copies the response stream one byte at a time until ReadByte returns -1,
                    // then decodes the collected bytes as UTF-8.
                    while (true)
                    {
                        int b = resStream.ReadByte();
                        if (b == -1)
                        {
                            break;
                        }
                        ms.WriteByte((byte)b);
                    }
                    answer = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }
                // Looks for a file identifier made of digit groups joined by hyphens. The first
                // two groups have 2 to 8 digits each, and any further groups have up to 12, so a
                // reply containing 1234-567890-11 yields that string.
                var regex = new System.Text.RegularExpressions.Regex(@"\d{2,8}-\d{2,8}(-\d{2,12})*");
                System.Text.RegularExpressions.Match m = regex.Match(answer);
                // Keeps the longest capture of the match. If nothing matches, answer stays empty.
                int max = 0;
                answer = "";
                foreach (System.Text.RegularExpressions.Capture c in m.Captures)
                {
                    if (c.Value.Length > max)
                    {
                        answer = c.Value;
                        max = answer.Length;
                    }
                }
                GenericArmGUI.hideProgressForm();
                gui.showMessage("Файл, наверное, отправлен:) Идентификатор, вытащенный из страницы - " + answer);
                // Opens the status report page for service 3 with the extracted identifier.
                gui.openUrl(engine.getSetting("FSS", "FSSSite") + "/fss/statusreport?service=3&id=" + answer);
            }
            catch (Exception ex)
            {
                // Hides the progress form before showing the error, so the wait block does not
                // stay on screen.
                GenericArmGUI.hideProgressForm();
                gui.showErrorMessage("Ошибка загрузки: " + ex.Message);
            }
        }
        /// <summary>
        /// Заходим в статус-отчет по ФСС
        /// </summary>
        private void посмотретьРезультатыToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Whatever the user enters is appended to the status report URL as the id parameter.
            string id = GenericArmGUI.getSimpleTextInputFromUser("Введите идентификатор файла");
            gui.openUrl(engine.getSetting("FSS", "FSSSite") + "/fss/statusreport?service=3&id=" + id);
        }
        /// <summary>
        /// Принимаем ответ ФСС, отправленный на адрес - контейнер
        /// расшифровываем его по ключу и проверяем ЭЦП
        /// чтобы все было правильно, используем открывающий сертификат - тот, чей отпечаток
        /// находится в настойках приложения
        /// </summary>
        private void обработатьОтветToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filename = GenericArmGUI.showOpenFileDlg("Выберите ответ ФСС", "Файлы ФСС|*.*");
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }
            byte[] answerFileContent = System.IO.File.ReadAllBytes(filename);
            // Passes the thumbprint of the organization's first crypting certificate and the FSS
            // Cert setting to receiveAnswer, which returns the contained files in memory.
            List<MelveLin.util.MemoryFile> files = MelveLin.transport.FSSUtils.receiveAnswer(answerFileContent,
                engine.LocalOrganization.getCertificatesForCrypting()[0].Thumbprint,
                engine.getSetting("FSS", "Cert"));
            // Results go into an unzipped folder beside the chosen file. CreateDirectory does
            // nothing if the folder already exists.
            string unzippedFolder = System.IO.Path.GetDirectoryName(filename) + @"\unzipped\";
            System.IO.Directory.CreateDirectory(unzippedFolder);
            foreach (MelveLin.util.MemoryFile f in files)
            {
                // Only the file name part of each entry is kept, so every file lands directly in
                // the unzipped folder. A file with the same name is overwritten.
                System.IO.File.WriteAllBytes(unzippedFolder + System.IO.Path.GetFileName(f.FileName), f.Content);
            }
            gui.showMessage("Контейнер расшифрован, ЭЦП проверена. Файлы сохранены в подкаталог unzipped!");
        }

        private void показатьЗначенияПолейБДToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless the selected item is a CourierDocument.
            CourierDocument doc = gui.getSelectedDocument() as CourierDocument;
            if (doc == null)
            {
                return;
            }
            // One text file per document id is written under tmp in the startup folder, so viewing
            // the same document again overwrites its file.
            string filename = Application.StartupPath + "/tmp/headers" + doc.Id + ".txt";
            string tmpVal = "";
            foreach (KeyValuePair<string, object> kvp in doc.dbFields)
            {
                // Each database field becomes a key=value line ending in CRLF.
                tmpVal += kvp.Key + "=" + kvp.Value + "\r\n";
            }
            // The text is written in code page 1251 (Windows Cyrillic) and then opened through
            // gui.openUrl.
            System.IO.File.WriteAllText(filename, tmpVal, System.Text.Encoding.GetEncoding(1251));
            gui.openUrl(filename);
        }

        private void toolStripMenuItem35_Click(object sender, EventArgs e)
        {
            // Copies the selection as plain text rather than HTML.
            string str = getSelectionText(false);
            // Clipboard.SetText throws on an empty string, so nothing is copied when nothing is
            // selected.
            if (String.IsNullOrEmpty(str))
            {
                return;
            }
            System.Windows.Forms.Clipboard.SetText(str);
        }

        /// <summary>
        /// Reads the selection from the preview browser's MSHTML document. It returns the selected
        /// HTML source when htmlFormat is true, otherwise the plain text, and an empty string when
        /// there is no selection or text range.
        /// </summary>
        private string getSelectionText(bool htmlFormat)
        {
            mshtml.IHTMLDocument2 document = this.PreviewArea.Document.DomDocument as mshtml.IHTMLDocument2;
            mshtml.IHTMLSelectionObject selection = document.selection;

            if (selection != null)
            {
                mshtml.IHTMLTxtRange range = selection.createRange() as mshtml.IHTMLTxtRange;

                if (range != null)
                {
                    if (htmlFormat)
                    {
                        return ((mshtml.IHTMLTxtRange)selection.createRange()).htmlText;
                    }
                    else
                    {
                        return ((mshtml.IHTMLTxtRange)selection.createRange()).text;
                    }
                }
            }
            return "";
        }

        private void копироватьHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as plain copy, but puts the selection's HTML source on the clipboard as text.
            // An empty selection is skipped.
            string str = getSelectionText(true);
            if (String.IsNullOrEmpty(str))
            {
                return;
            }
            System.Windows.Forms.Clipboard.SetText(str);
        }

        #region Обработка почты - баяны, классика, экзотика
        /// <summary>
        /// Открытие штатной папки с почтой
        /// </summary>
        private void HomeBtn_Click(object sender, EventArgs e)
        {
            // Selects the standard mail folder by its key DOCMAIN.
            gui.selectFolder("DOCMAIN");
        }
        /// <summary>
        /// Метод для просмотра форума поддержки на панели с превью
        /// </summary>
        private void ForumBtn_Click(object sender, EventArgs e)
        {
            gui.openUrl(GenericArmEngine.SupportForum);
        }
        /// <summary>
        /// Метод для просмотра FAQ на панели с превью
        /// </summary>
        private void FAQBtn_Click(object sender, EventArgs e)
        {
            gui.openUrl(GenericArmEngine.SupportFAQ);
        }
        /// <summary>
        /// Открывает выбранный url в браузере по умолчанию
        /// </summary>
        private void openInExtBrowserBtn_Click(object sender, EventArgs e)
        {
            // Only acts when the URL label starts with http, compared case-insensitively. The
            // address opened is the one currently loaded in the preview area.
            if (!URLLabel.Text.ToLower().StartsWith("http"))
            {
                return;
            }
            MelveLin.engine.GenericArmEngine.viewInShell(PreviewArea.Url.AbsoluteUri);
        }
        #endregion
    }
}
