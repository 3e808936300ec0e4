/*
 * Walks one document through signing, encryption and sending, in that order, while a progress form
 * shows the current stage. The signing and encryption stages repeat the plugin action until
 * doc.state reaches the target state. The user may stop the wizard at any stage. Every exit
 * refreshes the hot counters and selects the GUI folder that matches how far the document got. It
 * returns true when the document was sent, or when it was encrypted and the user chose not to send
 * it now.
 */
using System;
using System.Linq;
using Courier.NET.DB;
using MelveLin.engine;
using Courier.NET.GUI;
using System.Windows.Forms;
using MelveLin.GUI;

namespace Courier.NET.engine
{
    /// <summary>
    /// Класс, отвечающий за полный или частичный пошаг прохождения мастера подписания/отправки
    /// для документа любого типа.<br>
    /// Для запуска мастера выполнения действий с документом наследнику такого класса нужно
    /// перегрузить методы getTargetDocType(), getTargetDocState()
    /// </summary>
    public class CourierDocWizard
    {
        // Плагин документа, с которым работает мастер
        IDocumentPlugin plugin;
        // Документ, с которым работает мастер
        CourierDocument doc;
        // Графический интерфейс
        CourierGUI gui = (CourierGUI)GenericArmGUI.getInstance();
        CourierEngine engine = CourierEngine.Instance;
        /// <summary>
        /// Задает, спрашивать ли "уверены ли вы, что хотите запустить мастер (подписание-шифрование-отправка)?".
        /// По умолчанию - спрашивать
        /// </summary>
        public bool askForStart = true;
        /// <summary>
        /// Задает, выводить ли в конце работы сообщение об успешном выполнении
        /// По умолчанию - выводить
        /// </summary>
        public bool showSuccessMsg = true;

        public CourierDocWizard(CourierDocument doc)
        {
            // Run replaces this plugin after each resetDocPlugin call, so the value taken here
            // lasts only until the wizard starts.
            plugin = doc.getDocPlugin();
            this.doc = doc;
        }

        /// <summary>
        /// Запрашивает у пользователя подтверждение на досрочное прекращение работы мастера
        /// </summary>
        /// <returns></returns>
        protected bool warnOnAbort()
        {
            // Returns true when the user agrees to stop. Callers exit only when their action
            // failed and this returns true; otherwise the stage loop tries again.
            return gui.showWarningDlg("Прекратить работу Помощника (дальнейшие операции Вам придется выполнить вручную)?");
        }

        /// <summary>
        /// Запускает процесс подписания и прочего
        /// </summary>
        public bool Run()
        {
            // Stays null when the WIZARD action lookup fails, and null is then passed to
            // refreshHotCount as it is.
            string[] HotFolders = null;  // Папки, в которых обновляются счетчики
            try {
                    // Any exception from the lookup is swallowed on purpose, so a missing action
                    // does not stop the wizard.
                    HotFolders = GenericArmGUI.ActionList.getAction("WIZARD").UpdateHotCountFolders.ToArray();
            }
            catch { }
            try
            {
            // Заходим в форму прогресса
                using (DocWizardForm dwForm = new DocWizardForm())
                {
                    // Ties the progress form to the first form the application has open.
                    dwForm.Owner = Application.OpenForms[0];
                    dwForm.Show();


                    // ГОТОВИМ ПРИСКОРБНО-ДЛИННУЮ СМЕСЬ ИЗ НАЧУДО ПОДХОДЯЩИХ ДЛЯ КАЖДОГО ОТДЕЛЬНОГО ЭТАПА НАДПИСЕЙ
                    // Подготовка
                    dwForm.setState("Запуск Мастера", "Пожалуйста, убедитесь, что необходимые для подписи/шифрования ключевые носители вставлены в дисковод/USB-разъем, " +
                        "а отправляемые файлы не содержат ошибок.", "ktip.png", 64);
                    // Lets the progress form paint before the modal confirmation dialog takes over
                    // the message loop.
                    Application.DoEvents();
                    // With askForStart false the question is skipped and the wizard goes straight
                    // to signing.
                    if (askForStart && !gui.showConfirmDlg("Запустить Мастер упрощенной отправки документа (подпись/шифрование/отправка)?"))
                    {
                        gui.showMessage("Если Вы не хотите больше видеть предложение запуска Мастера, Вы можете отключить эту опцию в Настройках");
                        gui.selectGUIFolder("DRAFT");
                        gui.MainFoldersTree.refreshHotCount(HotFolders);
                        return false;
                    }
                    // The plugin is obtained again before each stage, so every stage uses the
                    // plugin the document gives for its current state.
                    doc.resetDocPlugin();
                    plugin = doc.getDocPlugin();
                    // Подписание
                    while (doc.state != "SIGNED" && doc.state != "CRYPTED") // если CRYPTED, то подписываем дальше
                    {
                        dwForm.setState("Подпись документа", "Различные типы документов требуют разного набора полномочий ЭП. Если имеющихся в распоряжении"
                            + " текущего пользователя актуальных сертификатов недостаточно, работа Помощника будет прервана.", "signature.png");

                        // Used after the SIGN action: if the signature count did not grow, no new
                        // signature was made.
                        int prevSignCount = doc.getSignatures().Count;
                        // Cleared before every SIGN attempt, but only when the plugin has this
                        // context.
                        if (plugin.multiDocContext!=null)
                            plugin.multiDocContext.Clear();
                        // If SIGN succeeds but the state is still not SIGNED or CRYPTED, the loop
                        // asks for another signature. For example, a document that needs two
                        // signatures goes round twice.
                        if (!plugin.performAction("SIGN") && warnOnAbort())
                        {
                            gui.MainFoldersTree.refreshHotCount(HotFolders);
                            gui.selectGUIFolder("DRAFT");
                            return false;
                        }
                        // Истек срок действия сертификата/аннулирован - видимо, 0 подпись последовала.
                        if (prevSignCount == doc.getSignatures().Count
                            && gui.showWarningDlg("Скорее всего, Вы пытаетесь подписать документ одним и тем же сертификатом, либо полномочий Ваших личных сертификатов недостаточно для создания полного набора ЭП."
                            + "\r\nПрекратить работу Помощника (дальнейшие операции Вам придется выполнить вручную)?"))
                        {
                            gui.MainFoldersTree.refreshHotCount(HotFolders);
                            // Leaves the document in the SIGNING folder, because some signatures
                            // may already exist.
                            gui.selectGUIFolder("SIGNING");
                            return false;
                        }
                    }
                    doc.resetDocPlugin();
                    plugin = doc.getDocPlugin();
                    // Шифрование
                    while (doc.state != "CRYPTED")
                    {
                        dwForm.setState("Подготовка к отправке", "На этом этапе документ упаковывается и шифруется, после чего формируется контейнер"
                            + " для отправки. Сертификаты контрагента должны быть актуальными (по сроку действия, статусу отзыва и т.д.)",
                            "encrypted.png");
                        // Uses the same retry rule as signing. A failed CRYPT that the user does
                        // not abort repeats the stage.
                        if (!plugin.performAction("CRYPT") && warnOnAbort())
                        {
                            gui.MainFoldersTree.refreshHotCount(HotFolders);
                            gui.selectGUIFolder("SIGNED");
                            return false;
                        }
                    }
                    doc.resetDocPlugin();
                    plugin = doc.getDocPlugin();
                    // Отправка
                    if (!gui.showConfirmDlg("Документ подписан и подготовлен к отправке.\r\nОтправить его прямо сейчас (будет установлено соединение с Сервером Обмена)?"))
                    {
                        gui.MainFoldersTree.refreshHotCount(HotFolders);
                        gui.selectGUIFolder("CRYPTED");
                        // Returns true even though nothing was sent. The document stays CRYPTED,
                        // ready to be sent by hand.
                        return true;
                    }
                    dwForm.setState("Прием и отправка сообщений", "На данном этапе клиентское приложение соединяется с Сервером Обмена для приема/передачи сообщений.",
                        "mail.png");
                    // MAIL runs an exchange through the engine, not through this document's
                    // plugin. doc.refresh then reloads the state to learn whether this document
                    // was sent.
                    engine.performAction("MAIL");
                    doc.refresh();
                    // Any state other than SENT after the exchange counts as failure, and the
                    // document stays in the CRYPTED folder.
                    if (doc.state != "SENT")
                    {
                        gui.MainFoldersTree.refreshHotCount(HotFolders);
                        gui.selectGUIFolder("CRYPTED");
                        return false;
                    }
                    // showSuccessMsg only hides the message. The folder switch and counter refresh
                    // still happen.
                    if (showSuccessMsg)
                    {
                        String message = "Ваше сообщение успешно отправлено! Для получения ответных квитанций выполните обмен с сервером спустя некоторое время.";
                        gui.showMessage(message);
                    }
                    gui.selectGUIFolder("SENT");
                    gui.MainFoldersTree.refreshHotCount(HotFolders);
                    return true;
                }
            }
            catch (Exception e)
            {
                // Catches any exception from every stage, including building the progress form.
                // The user is told to finish the remaining steps by hand.
                engine.getGUI().showErrorMessage("Во время работы помощника произошла ошибка, дальнейшие действия над документом производите вручную.", e);
                // Called without the HotFolders list, unlike every other exit.
                gui.MainFoldersTree.refreshHotCount();
                gui.selectGUIFolder("DRAFT");
                return false;
            }
        }

    }
}
