/*
 * Runs exchange sessions with a mail exchange server, either for the current organization or for a
 * loop over the local accounts tied to the user's login, and leaves the transport work to
 * subclasses through virtual hooks that here only return true or do nothing. execute reads the
 * mode from its parameter string and holds a named system-wide mutex around the whole run. For
 * each account it calls exchangeSession, which calls exchange to open a session, send, receive,
 * process the stored incoming documents and sometimes send a second time. Instance fields such as
 * currentAccount, errors, mailform and the subject lists are reset at the start of execute and
 * filled during the run. The static skip set and last login carry over between runs and instances.
 * Progress goes to a MailExchangeForm, or, in mailbox-check mode, into checkMailBoxResultMsg and a
 * tray balloon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MelveLin.DB;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.transport;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.forms;
using Courier.NET.GUI;
using Courier.NET.standard_actions;
using Courier.NET.Utils;
using DotRas;

namespace Courier.NET.standard_actions
{
    /// <summary>
    /// One instance keeps its fields between execute calls, so the answer in
    /// isExchangeForAllConfirmed and the cached certificate list outlive a single run.
    /// </summary>
    [Plugin]
    public class StandardExchangeAction :IActionPlugin
    {

        public static bool IsExchangeActive = false;

        /// <summary>
        /// Keys passed to writeToLog; besides choosing the log row's image, ICON_ERROR adds the
        /// line to errors and ICON_WARN adds it to warnings.
        /// </summary>
        protected const string ICON_INFO = "documentinfo";
        protected const string ICON_WARN = "messagebox_warning";
        protected const string ICON_OK = "ok";
        protected const string ICON_ERROR = "no";

        public const string RCPT_SERIALS_HEADER_NAME = "ЗашифрованДля";
        public const string RECIPIENTS_HEADER_NAME = "Получатели";

        

        protected MailExchangeForm mailform;

        /// <summary>
        /// Filled only inside writeToLog's queued delegate; exchangeSession,
        /// setAutoMailCheckErrorMsg and fillAutocheckResInfo read errors afterwards, and warnings
        /// feed the warning block of ResultMsg.
        /// </summary>
        protected List<string> errors = new List<string>();
        protected List<string> warnings = new List<string>();
        protected List<string> log = new List<string>();

        protected CourierEngine engine;
        public string ExchangeServerName { get; set; }

        protected List<CourierDocument> receivedDocuments = new List<CourierDocument>();

        /// <summary>
        /// Subjects collected during the run; execute replaces both lists at its start, and their
        /// counts decide the result text and which folder updateGUIFolders selects.
        /// </summary>
        public List<string> sentMsgSubjects = new List<string>();
        public List<string> receivedMsgSubjects = new List<string>();

        protected string ExchServerDescription = "";
        /// <summary>
        /// Left empty here for subclasses to fill; an empty RASEntryName or "LAN" makes
        /// openRASConnection dial nothing.
        /// </summary>
        protected string RASEntryName = "";
        protected string proxyType = "";
        protected string proxyHost = "";
        protected int proxyPort = 3128;
        protected string proxyLogin = "";
        protected string proxyPwd = "";

        protected bool showMsgIfNothingTransferred = true;
        public bool isGUIFoldersUpdateNeeded = true;

        /// <summary>
        /// Set in exchange from a count of CRYPTED outgoing documents after incoming processing;
        /// when it is true, a second sendMail runs in the same session.
        /// </summary>
        private bool sendConfirmations = false;

        public XmlDocument checkMailConfigXml;
        public RasConnection ras = null;
        /// <summary>
        /// Set true for the whole multi-account loop, so that closeRASConnection keeps the dial-up
        /// line between accounts and the mail form opens and closes without fading.
        /// </summary>
        public bool dontHangUpModem = false;
        protected bool checkMailboxOnly = false;
        public bool generateConfigOnly = false;
        protected bool isMultiAccountExchange = false;

        /// <summary>
        /// Grows by one block per account in mailbox-check mode, with blocks separated by "\r\n";
        /// after a CHECKMAIL run, execute hands it to showTrayIconInfo.
        /// </summary>
        public string checkMailBoxResultMsg = "";
        public bool ShowMsgBoxForResult = true;
        public string ResultMsg = "";
        public string ExtraNoticeMsg = "";

        protected bool sendConfirmationsInTheSameSession = true;

        protected string currentMsgSource = "";
        /// <summary>
        /// Starts at 1 so UpdateTransferProgress has a nonzero divisor before a subclass sets a
        /// real size.
        /// </summary>
        protected long currentMsgSize = 1L;

        /// <summary>
        /// Null means the "exchange for all" question has not been asked yet; after the first "ALL"
        /// run it holds the answer, and later runs of this instance reuse it without asking again.
        /// </summary>
        public bool? isExchangeForAllConfirmed;

        protected CourierAbonent currentAccount;
        /// <summary>
        /// Ids of received documents that a plugin rejected for access-group reasons;
        /// processIncomingMessages skips them, and execute clears the set when a different login
        /// starts an exchange.
        /// </summary>
        public static HashSet<int> incomingDocsToSkip = new HashSet<int>();

        protected const string FILENAME_SEPARATOR = "_";
        public static string lastUserLoginToExchange = "";

        private List<System.Security.Cryptography.X509Certificates.X509Certificate2> _activeX509Certificates = null;
        /// <summary>
        /// Built on first read from whichever account is current at that moment, then kept for the
        /// life of the object.
        /// </summary>
        protected List<System.Security.Cryptography.X509Certificates.X509Certificate2> ActiveX509Certificates
        {
            get
            {
                if (_activeX509Certificates == null)
                {
                    _activeX509Certificates = getActiveX509Certificates();
                }
                return _activeX509Certificates;
            }
        }

        /// <summary>
        /// IActionPlugin entry point; the engine is cast with "as" and passed to the CourierEngine
        /// overload.
        /// </summary>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Appended verbatim after the sender-id condition in sendMail and in exchange's count
        /// query, so a nonempty value has to start with " AND".
        /// </summary>
        protected virtual string getExtraFilterForOutcomingDocs() { return ""; }
        /// <summary>
        /// Метод вопроизводит вывод сообщения об ошибке в зависимости от режима работы.
        /// Если загрузка происходит в режиме проверки почты или создания тестового скрипта (автопроверки),
        /// то производится логгирование сообщения. В противном случае, выводится диалоговое окно с информацией.
        /// <remarks>Необходимо для обработки специфики логгирования автопроверки, отличной от обработки диалого-обработки в АРМ-е.</remarks>
        /// </summary>
        /// <param name="msg">Текст сообщения</param>
        protected void showErrorMessage(string msg, Exception ex)
        {
            // In mailbox-check or config-generation mode no dialog may appear. Dev mode logs the
            // full exception; otherwise the message and ex.Message go through writeToLog as an
            // error and so also land in errors.
            if (checkMailboxOnly || generateConfigOnly)
            {
                //ЛОГГИРОВАНИЕ
                if (GenericArmEngine.devMode)
                {
                    RennefenLogger.error(msg, ex);
                }
                else
                {
                    writeToLog(msg + ": " + ex.Message, ICON_ERROR);
                }
            }
            else
            {
                //ДИАЛОГ-ОБРАБОТКА
                engine.getGUI().showErrorMessage(msg, ex);
            }

        }

        protected List<X509Certificate2> getActiveX509Certificates()
        {
            // Converts the account's stored certificate bytes to X509Certificate2 objects, in the
            // order getActiveCertificates returns them.
            List<CourierCert> activeCerts = currentAccount.getActiveCertificates();
            List<X509Certificate2> x509Certs = new List<X509Certificate2>();
            foreach (CourierCert crt in activeCerts)
            {
                x509Certs.Add(CryptUtils.getCertFromBytes(crt.CertFile));
            }
            return x509Certs;
        }

        /// <summary>
        /// Unlike the overload with an exception, only checkMailboxOnly diverts this one to the
        /// log; in config-generation mode it still shows a dialog.
        /// </summary>
        protected void showErrorMessage(string msg)
        {
            if (checkMailboxOnly)
            {
                //ЛОГГИРОВАНИЕ
                writeToLog(msg, ICON_ERROR);
            }
            else
            {
                //ДИАЛОГ-ОБРАБОТКА
                engine.getGUI().showErrorMessage(msg);
            }

        }

        /// <summary>
        /// Counts repeats and prints each distinct subject once, one per line. Example:
        /// ["A","B","A"] gives "A (2шт.)" and "B", each followed by "\r\n".
        /// </summary>
        protected string groupSubjects(List<string> subjects)
        {
            string res = "";

            Dictionary<string, int> dict = new Dictionary<string, int>();
            foreach (string subj in subjects)
            {
                int cnt = 0;
                if (dict.TryGetValue(subj, out cnt))
                {
                    cnt++;
                    dict[subj] = cnt;
                }
                else
                {
                    dict.Add(subj, 1);
                }
            }

            foreach (string key in dict.Keys)
            {
                int cnt = dict[key];
                res += key + (cnt > 1 ? " (" + cnt + "шт.)" : "")+"\r\n";
            }

            return res;
        }

        /// <summary>
        /// SQL condition added to the account query in execute; returning an empty string drops the
        /// extra condition entirely.
        /// </summary>
        protected virtual string getAbonentsFilter()
        {
            return "ABN_TYPE = '" + getLocalAbonentType() + "'";
        }

        protected virtual string getLocalAbonentType()
        {
            return CourierEngine.Instance.LocalOrganization.type;
        }

        /// <summary>
        /// Drives a full run. It resets the shared state and picks the mode: "ALL",
        /// "GENERATEAUTOCHECKXML", "CHECKMAIL" and "CHECKMAILBOX" loop over accounts, and any other
        /// parameter uses only the current organization. It then builds the result text, refreshes
        /// the GUI and releases the mutex. Exceptions inside the run are shown and turn the result
        /// to false.
        /// </summary>
        public virtual bool execute(CourierEngine engine, string parameter)
        {

            //Если изменился пользователь - очищаем пропущенные сообщения на обмен
            if (lastUserLoginToExchange != engine.User.login)
            {
                incomingDocsToSkip.Clear();
            }
            lastUserLoginToExchange = engine.User.login;

            generateConfigOnly = parameter.Equals("GENERATEAUTOCHECKXML");

            bool result = true;

            // The named mutex is shared by every process on the machine. If another exchange does
            // not finish within 5 seconds, the user is warned and nothing runs.
            Mutex mutex = new Mutex(false, "Courier.NET.CheckMail");
            if (!mutex.WaitOne(5000, false))
            {
                GenericArmGUI.getInstance().showWarningMessage("В данный момент, уже происходит обмен с сервером (например, автопроверка почты в АРМ либо утититой мониторинга).\r\nПопробуйте повторить попытку еще раз через 10-15 секунд!");
                return false;
            }

            try
            {
                this.engine = engine;
                checkMailBoxResultMsg = "";
                // Cleared here and again at the end, so certificate-expiry choices made by the
                // user apply only within this run.
                engine.expiredCertsIgnoredByUser.Clear();

                currentAccount = engine.LocalOrganization;
                checkMailboxOnly = parameter.Equals("CHECKMAIL") || parameter.Equals("CHECKMAILBOX");

                receivedDocuments.Clear();

                //C2016-16 Очищаем перед каждым обменом
                sentMsgSubjects = new List<string>();
                receivedMsgSubjects = new List<string>();

                log.Clear();
                errors.Clear();
                if (mailform != null) mailform.LogList.Clear();

                // Static flags shared with MailExchangeForm; the loop reads isCancelPressed to
                // stop before the next account.
                MailExchangeForm.isCancelPressed = false;
                MailExchangeForm.isExchangeRunning = true;

                //Сохраняем абонента + пользователя, от имени которого закрыта программа
                CourierAbonent abn = engine.LocalOrganization;
                CourierUser usr = engine.User;
                dontHangUpModem = false;

                //2010-07-20 Иногда эта переменная не правильно инициализируется
                generateConfigOnly = parameter.Equals("GENERATEAUTOCHECKXML");

                // Multi-account mode. Only "ALL" asks for confirmation; mailbox checks and config
                // generation run silently.
                if (parameter.Equals("ALL") || generateConfigOnly || checkMailboxOnly)
                {
                    if (!checkMailboxOnly && !generateConfigOnly)
                    {
                        if (!isExchangeForAllConfirmed.HasValue)
                        {
                            isExchangeForAllConfirmed = engine.getGUI().showConfirmDlg("Произвести обмен для всех абонентов?\r\n(Обмен будет произведен для всех организаций типа " + engine.LocalOrganization.type + ", закрепленным за текущим пользователем)");
                        }

                        if (isExchangeForAllConfirmed == false)
                        {
                            // This early return happens inside the try, so the mutex must be
                            // released here; the release at the end of the method is not reached
                            // on this path.
                            mutex.ReleaseMutex();
                            return false;
                        }
                    }

                    string AbonentsFilter = getAbonentsFilter();
                    if (!string.IsNullOrEmpty(AbonentsFilter))
                    {
                        // The filter is wrapped as " AND (...)" so that an OR inside it cannot
                        // widen the base query.
                        AbonentsFilter = " AND ("+ AbonentsFilter+")";
                    }
                    // Selects accounts that are linked to non-deleted user rows with this login
                    // and are neither deleted nor blocked, narrowed by the type filter.
                    List<CourierAbonent> accountsToCheck = CourierAbonent.select<CourierAbonent>("SELECT * FROM ABONENTS WHERE ABN_ID IN (SELECT USER_ABN_ID FROM USERS WHERE (USER_LOGIN = @param1) AND USER_DELETED=CAST(0 as bit)) AND ABN_DELETED=0 AND ABN_BLOCKED=0 " + AbonentsFilter, usr.login);

                    try
                    {
                        int i = 0;

                        dontHangUpModem = true;
                        isMultiAccountExchange = accountsToCheck.Count > 1;


                        foreach (CourierAbonent accountRow in accountsToCheck)
                        {
                            // Each row is turned into its special abonent object before any check,
                            // so the virtual checks below see the specialised type.
                            CourierAbonent org = CourierAbonent.createSpecialAbonent(accountRow);
                            if (CourierGUI.isShuttingDown && (!generateConfigOnly)) break;

                            // Accounts that are not local, have an empty code or fail
                            // isAbonentSuitable are skipped without counting toward progress.
                            if (!org.isLocal() || string.IsNullOrEmpty(org.code) || !isAbonentSuitable(org)) continue;

                            // An "НП" account is skipped when the GP3/LockSendMail setting is
                            // "true" (case-insensitive) and its email is not a new GP3 account.
                            bool skipGP3 = org.type == "НП" && engine.getSetting("GP3", "LockSendMail", "False").Equals("true", StringComparison.CurrentCultureIgnoreCase) && !GP3MigratorHelper.isNewGP3Account(org.email);
                            bool isMainAccount = !generateConfigOnly && org.Id == abn.Id;
                            // Only the starting organization runs without auto-check being
                            // enabled. Example: the user started in org 5 and loops over orgs 5
                            // and 7 with auto-check off for 7, so only 5 runs; in config
                            // generation neither counts as main.
                            bool skipAccount = (!isMainAccount && (!org.isAutoMailCheck())) || skipGP3;

                            if (skipAccount)
                            {
                                continue;
                            }


                            if (MailExchangeForm.isCancelPressed)
                            {
                                break;
                            }

                            currentAccount = org;

                            if (checkMailboxOnly)
                            {
                                RennefenLogger.infoDevMode("ОТРАБОТКА АВТОПРОВЕРКИ ДЛЯ " + org.type + " " + org.Name + " " + org.code + " плагином " + GetType().Name);
                            }
                            if (generateConfigOnly)
                            {
                                RennefenLogger.infoDevMode("ОТРАБОТКА ГЕНЕРАЦИИ AutoMailCheck.xml ДЛЯ " + org.type + " " + org.Name + " " + org.code + " плагином " + GetType().Name);
                            }
                            CourierUser defaultOrgUser = null;
                            // Only interactive runs switch the engine's user and organization;
                            // background modes leave the GUI session as it is.
                            if (!checkMailboxOnly && !generateConfigOnly)
                            {
                                defaultOrgUser = new CourierUser();
                                defaultOrgUser.getByLogin(usr.login, org.Id);
                                engine.setUserWithoutRelogin(defaultOrgUser);
                                engine.setLocalOrganization(org);
                                // Progress uses i, which counts only accounts that reached
                                // exchangeSession. Example: the third processed account out of 4
                                // rows shows 100*2/4 = 50.
                                GenericArmGUI.showState("Обмен сообщениями от имени " + org.code + " " + org.Name, 100 * i / accountsToCheck.Count);
                            }

                            if (!exchangeSession(engine, parameter))
                            {
                                result = false;
                                //Если произошла ошибка, то спросим делать это для всех или нет


                                if (!checkMailboxOnly && !generateConfigOnly)
                                {
                                    // Interactively, a failed account asks whether to continue;
                                    // answering no stops the loop, and the result stays false
                                    // either way.
                                    if (!engine.getGUI().showErrorDlg("В ходе обмена (уч/зап. [" + org.Name + "][" + org.type + "]) произошла ошибка.\r\nПродолжить для других учетных записей?"))
                                    {
                                        break;
                                    }
                                }
                            }
                            i++;
                        }

                    }
                    catch (Exception ex)
                    {
                        engine.getGUI().showErrorMessage("Ошибка обмена", ex);
                        result = false;
                    }
                    // Restores the saved user and refreshes the organization shown in the GUI
                    // after the loop switched accounts.
                    if (!checkMailboxOnly && !generateConfigOnly)
                    {
                        engine.setUserWithoutRelogin(usr);
                        engine.refreshCurrentOrganizationInGUI();
                    }
                    dontHangUpModem = false;
                }
                else
                {
                    // Single-account mode uses the organization current at the start; if
                    // isAbonentSuitable rejects it, no session runs and the result stays true.
                    isMultiAccountExchange = false;
                    if (isAbonentSuitable(currentAccount))
                    {
                        result &= exchangeSession(engine, parameter);
                    }
                }

                // dontHangUpModem is false again at this point, so closeExchangeSession gets a
                // final chance to release a connection the loop kept open.
                if (ras != null) closeExchangeSession();

                MailExchangeForm.isExchangeRunning = false;
                GenericArmGUI.showState("Обмен завершен");
                
                // Empty when no session set ExchangeServerName; otherwise later lines append the
                // grouped received and sent subjects.
                string res = ExchangeServerName == null ? "" : "Сессия обмена с сервером \"" + this.ExchangeServerName + "\" завершена.";

                if (receivedMsgSubjects.Count > 0)
                {
                    res += "\r\nПолучены сообщения:\r\n";
                    //C2016-16 сообщение: "Обмен завершен. Сообщения как в отчете."
                    res += groupSubjects(receivedMsgSubjects);
                }

                if (sentMsgSubjects.Count > 0)
                {
                    res += "\r\nОтправлены сообщения:\r\n";
                    //C2016-16 сообщение: "Обмен завершен. Сообщения как в отчете."
                    res += groupSubjects(sentMsgSubjects);
                }

                ResultMsg = res;
                // Warnings gathered through writeToLog are listed after the transfer summary.
                if (warnings.Count > 0)
                {
                    string wrn = "\r\nИмеются предупреждения:";
                    foreach (string warning in warnings)
                    {
                        wrn += "\r\n"+warning;
                    }

                    ResultMsg += wrn;
                }

                // With showMsgIfNothingTransferred false, the dialog only appears when something
                // was sent or received; background modes never show it.
                if (this.showMsgIfNothingTransferred || receivedMsgSubjects.Count > 0 || sentMsgSubjects.Count > 0)
                {
                    if (!checkMailboxOnly && !generateConfigOnly && ShowMsgBoxForResult && !string.IsNullOrEmpty(ResultMsg))
                    {
                        engine.getGUI().showMessage(ResultMsg);
                    }
                }

                // The tray balloon is used only for the "CHECKMAIL" parameter; the tray code
                // itself ignores an empty message.
                if (!dontHangUpModem && parameter == "CHECKMAIL")
                {
                    showTrayIconInfo(checkMailBoxResultMsg, !result);
                }

                updateGUIFolders(engine, sentMsgSubjects.Count, receivedMsgSubjects.Count);


                // Disabling and re-enabling a WinForms Timer restarts its interval, so the main
                // form's timer counts again from the end of this exchange.
                System.Windows.Forms.Timer memory_keeper_timer = ((CourierNETMainForm)GenericArmGUI.mainForm).timer1;
                if (!checkMailboxOnly && memory_keeper_timer.Enabled)
                {
                    memory_keeper_timer.Enabled = false;
                    memory_keeper_timer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                GenericArmGUI.getInstance().showErrorMessage("Неожиданная ошибка при обмене с сервером", ex);
                result = false;
            }
            mutex.ReleaseMutex();
            // Shown only after the mutex is released, so the modal message does not hold up other
            // exchanges.
            if (!string.IsNullOrEmpty(ExtraNoticeMsg))
            {
                ((GenericArmGUI)CourierGUI.Instance).showMessage(ExtraNoticeMsg);
            }
            engine.expiredCertsIgnoredByUser.Clear();
            return result;

        }
        /// <summary>
        /// Hook for subclasses to exclude accounts from both the loop and single-account mode; the
        /// base accepts every account.
        /// </summary>
        protected virtual bool isAbonentSuitable(CourierAbonent abn)
        {
            return true;
        }

        /// <summary>
        /// Background modes leave the GUI alone. Incoming mail selects the unread folder; otherwise
        /// sent mail selects SENT; with neither, the folder that was open before is selected again.
        /// </summary>
        protected void updateGUIFolders(Courier.NET.engine.CourierEngine engine, int sentCnt, int rcvCnt)
        {
            if (checkMailboxOnly || generateConfigOnly) return;

            // Read before any selection changes it, so the last branch can return to this folder.
            string currentFolderName = ((GenericArmGUI)CourierGUI.Instance).currentFolder.name;

            if (rcvCnt > 0 || sentCnt>0)
            {
                engine.getGUI().MainFoldersTree.refreshHotCount("UNREAD_MESSAGES", "OUTBOX", "SENT");
            }
            if (rcvCnt > 0)
            {
                engine.getGUI().selectGUIFolder("UNREAD_MESSAGES");
            }
            else if (sentCnt > 0)
            {
                engine.getGUI().selectGUIFolder("SENT");
            }
            else
            {
                RennefenLogger.info("Выбираем последний активный каталог: " + currentFolderName);
                engine.getGUI().selectGUIFolder(currentFolderName);
            }

            // Errors from hiding the tray icon are ignored; the icon may be unavailable.
            try
            {
                ((CourierNETMainForm)GenericArmGUI.mainForm).trayIcon.Visible = false;
            }
            catch 
            {
            }


        }

        protected virtual void initAbonentAuthData()
        {

        }

        /// <summary>
        /// Hook that lets a subclass skip the session for an account; config generation ignores it.
        /// </summary>
        protected virtual bool isExchangeSessionNeeded()
        {
            return true;
        }

        /// <summary>
        /// Runs one account: init, optional early exit for config generation, then the mail form,
        /// exchange and a combined error dialog. A failed init in mailbox-check mode is written to
        /// checkMailBoxResultMsg and reported as success, so the loop goes on.
        /// </summary>
        private bool exchangeSession(CourierEngine engine, string parameter)
        {

            if (!generateConfigOnly && !isExchangeSessionNeeded())
            {
                return true;
            }
            if (!initExchangeEngine())
            {
                if (this.checkMailboxOnly)
                {
                    setAutoMailCheckErrorMsg(false);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // In config-generation mode the work ends after initExchangeEngine; no form is created
            // and nothing is transferred.
            if (generateConfigOnly)
            {
                return true;
            }

            MailExchangeForm.isExchangeRunning = true;

            // A new form is created for each account, even in mailbox-check mode, where
            // showMailForm and closeMailForm leave it hidden.
            mailform = new MailExchangeForm();

            mailform.LogList.Items.Clear();
            mailform.LogList.SmallImageList = engine.getGUI().getSmallIconImageList();

            // Example: "SEND" gives doReceiveMail true and doSendMail false; "CHECKMAIL" gives
            // doReceiveMail false and doSendMail true. The two flags are passed to exchange by
            // position.
            bool doReceiveMail = !parameter.Equals("RECEIVE") && !parameter.Equals("CHECKMAIL") && !parameter.Equals("CHECKMAILBOX");
            bool doSendMail = !parameter.Equals("SEND");

            showMailForm();
            bool result = true;
            
            try
            {
                result &= exchange(engine, doReceiveMail, doSendMail);

                // All errors of the session are joined into one message, one per line after the
                // heading.
                if (errors.Count > 0)
                {
                    string cumulativeErrorsDescription = "";
                    foreach (string s in errors)
                    {
                        cumulativeErrorsDescription += "\r\n" + s;
                    }

                    showErrorMessage(@"В ходе процесса обмена сообщениями произошла ошибка:" + cumulativeErrorsDescription);
                }
            }
            catch (Exception ex)
            {
                showErrorMessage("Ошибка соединения с сервером", ex);
                result = false;
            }

            updateCurrentState("Сессия завершена", 100, 100);

            if (GenericArmEngine.devMode) writeToLog("Сессия завершена");

            MailExchangeForm.isExchangeRunning = false;

            closeMailForm();
            return result;
        }

        /// <summary>
        /// Opens the session, runs send and then receive as the flags allow, processes stored
        /// incoming documents, and may send again. An exception adds the account name and a
        /// 50-character excerpt to checkMailBoxResultMsg. The session is closed afterwards in every
        /// case that reaches that line.
        /// </summary>
        protected virtual bool exchange(CourierEngine engine, bool doSendMail, bool doReceiveMail)
        {
            bool res = true;

            if (!openExchangeSession())
            {
                return false;
            }

            try
            {
                if (doSendMail)
                {
                    res &= sendMail();
                }
                if (doReceiveMail)
                {
                    res &= receiveMail();
                }

                // Processing is skipped in mailbox-check mode and when the
                // Mail/SkipInboxProcessing setting is true; received documents then stay in state
                // RECEIVED.
                if (!this.checkMailboxOnly && !isRecieveWithNoProcessingMode())
                {
                    res &= processIncomingMessages();
                    // Counts outgoing CRYPTED documents of this organization with the same filter
                    // sendMail uses.
                    sendConfirmations = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS WHERE DOC_STATE='CRYPTED' AND DOC_SENDER_ABN_ID=" + engine.LocalOrganization.Id.ToString() + getExtraFilterForOutcomingDocs()) > 0;

                    // The second send happens only if every earlier step of this session
                    // succeeded.
                    if ( sendConfirmationsInTheSameSession && sendConfirmations && doSendMail && res)
                    {
                        res &= sendMail();
                    }
                }
            }
            catch (Exception ex)
            {
                res = false;
                showErrorMessage("Ошибка обмена с сервером " + this.ExchangeServerName, ex);

                if (checkMailBoxResultMsg != "")
                {
                    checkMailBoxResultMsg += "\r\n";
                }
                checkMailBoxResultMsg += currentAccount.Name+"\r\n";
                checkMailBoxResultMsg += TextUtils.truncateWithEllipsis(ex.Message, 50);
            }

            // A failed openExchangeSession returns before this line; everything after opening
            // reaches it.
            closeExchangeSession();
            if (checkMailboxOnly) return res;

            engine.getGUI().MainFoldersTree.refreshHotCount();
            engine.getGUI().refreshDocList1();

            return res;
        }

        protected bool isRecieveWithNoProcessingMode()
        {
            return CourierEngine.Instance.getBoolSetting("Mail", "SkipInboxProcessing", false);
        }

        /// <summary>
        /// Adds the account name and the first error, cut to 50 characters, and returns false; with
        /// no errors it returns res unchanged.
        /// </summary>
        protected bool setAutoMailCheckErrorMsg(bool res)
        {
            if (errors.Count > 0)
            {
                //C2018-03 предусмотреть непустое сообщение об ошибках
                if (checkMailBoxResultMsg != "")
                {
                    checkMailBoxResultMsg += "\r\n";
                }

                // Считаем, что если в общем процессе обмена произошла ошибка, то устанавливаем соответствующий маркер!
                checkMailBoxResultMsg += currentAccount.Name + ":\r\n";
                checkMailBoxResultMsg += TextUtils.truncateWithEllipsis(errors[0], 50);
                res = false;
            }
            return res;
        }



        /// <summary>
        /// Static, so callers can show a balloon without an exchange instance. An empty msg only
        /// clears the tooltip text. Any failure is logged rather than thrown.
        /// </summary>
        public static void showTrayIconInfo(string msg, bool isError)
        {
            try
            {
                CourierGUI gui = GenericArmGUI.getInstance() as CourierGUI;
                System.Windows.Forms.NotifyIcon ni = gui.getTrayIcon();
                    ni.Text = "";
                    if (msg != "")
                    {
                        // Flashing starts through Invoke so it runs on the GUI thread.
                        gui.Invoke((MethodInvoker)delegate
                        {
                            gui.startTryIconFlashing(60);
                        });

                        string infoMsg = msg;
                        // A NotifyIcon tooltip holds at most 63 characters, so longer text becomes
                        // the first 60 plus "...", exactly 63.
                        if (infoMsg.Length > 63) infoMsg = infoMsg.Substring(0, 60) + "...";
                        ni.Text = infoMsg;
                        ni.BalloonTipTitle = isError?"Ошибка проверки почты!" : "Проверьте почтовый ящик!";
                        ni.BalloonTipText = infoMsg;
                        ni.BalloonTipIcon = isError ?  ToolTipIcon.Error : ToolTipIcon.Info;
                        if (isError)
                        {
                            System.Media.SystemSounds.Exclamation.Play();
                        }
                        else
                        {
                            System.Media.SystemSounds.Asterisk.Play();
                        }
                        ni.ShowBalloonTip(10000);
                    }
                
            }
            catch (Exception ex)
            {
                RennefenLogger.error("Ошибка показа иконки в трее: " + ex.Message);
            }
        }

        protected virtual bool receiveMail()
        {
            return true;
        }

        protected virtual bool openExchangeSession()
        {
            return true;
        }

        protected virtual void closeExchangeSession()
        {

        }

        /// <summary>
        /// Processes every RECEIVED document addressed to the current organization. A failure marks
        /// that document PROCESSING_ERROR and moves on, so the method always returns true.
        /// </summary>
        protected bool processIncomingMessages()
        {

            setCurrentState("Обработка принятых сообщений");

            string getDocsStatement = "DOC_RECIPIENT_ABN_ID=@param1 and DOC_STATE=@param2";

            List<CourierDocument> msgs = CourierDocument.getAll<CourierDocument>(getDocsStatement, "", engine.LocalOrganization.Id, "RECEIVED");

            var i = 0;
            foreach (CourierDocument msg in msgs)
            {
                try
                {

                    if (incomingDocsToSkip.Contains(msg.Id))
                    {
                        RennefenLogger.infoDevMode("Пропускаем " + msg.filename);
                        continue;
                    }

                    // i only advances for documents not skipped. Example: with 4 documents and the
                    // first skipped, progress reads 25, 50 and 75.
                    i++;
                    int percent = 100 * i / msgs.Count;
                    updateCurrentState("Обработка сообщения " + msg.filename, percent, percent);

                    writeToLog("Обрабатываем входящее сообщение: ID=" + msg.Id + " " + msg.filename + "...");

                    // The stored body is read as filename + ".zip"; a missing or empty body is an
                    // error for this document only.
                    byte[] msgBody = engine.Filestore.readFile(msg.Id, msg.filename + ".zip");

                    if (msgBody == null || msgBody.Length == 0)
                    {
                        throw new Exception("Полученный файл не найден в хранилище либо имеет нулевую длину!");
                    }

                    processIncomingMessage(msg, msgBody);
                    afterIncomingMsgProcessed(msg);
                    writeToLog("Обработка успешно завершена.");

                }
                catch (Exception ex)
                {
                    // The error line goes through ICON_ERROR, so it also lands in errors and
                    // appears in exchangeSession's combined dialog.
                    msg.updateDocState("PROCESSING_ERROR");
                    writeToLog("Ошибка при обработке сообщения: " + ex.Message, ICON_ERROR);
                    writeToLog(ex.StackTrace);
                    continue;
                }
            }

            return true;
        }

        protected virtual void afterIncomingMsgProcessed(CourierDocument doc)
        {
        }

        protected virtual UniFormatContainer createIncomingContainer(string filename, byte[] containerBytes)
        {
            return new UniFormatContainer(filename, containerBytes);
        }

        /// <summary>
        /// Parses the container, fixes the document's type, type id and GUID, saves them, and
        /// passes the content to the exchange plugin found for this document.
        /// DefaultExchangeDocPlugin receives the parsed container; any other plugin gets the raw
        /// bytes.
        /// </summary>
        protected virtual void processIncomingMessage(CourierDocument doc , byte[] containerBytes)
        {
            UniFormatContainer cont = createIncomingContainer(doc.filename, containerBytes);
            // A document the action typed on receipt (initIncomingDocument) keeps its type; an UNKNOWN one takes its container's.
            if (doc.docType == "UNKNOWN")
            {
                doc.docType = cont.ExchangeType;
                doc.Code = cont.TransactionType;
                doc.version = "";
            }
            // typeId is looked up from the final type, code and version; for a formerly UNKNOWN
            // document the version is empty.
            doc.typeId = doc.getDocType(doc.docType, doc.Code, doc.version);
            doc.GUID = cont.ExchangeId;
            RennefenLogger.info("Определен тип как " + doc.docType + " " + doc.Code + " " + doc.version);

            //Обработка сообщения
            doc.update();
            // The document was saved first, so the plugin lookup sees its final type.
            IExchangeDocPlugin exPlugin = engine.PluginsManager.getExchangeDocPlugin(doc);
            

            RennefenLogger.info("Плагин-обработчик: " + exPlugin.GetType().Name);

            //2010-02-03 
            bool procSuccess = true;
            if (exPlugin is DefaultExchangeDocPlugin)
            {
                procSuccess = (exPlugin as DefaultExchangeDocPlugin).processIncoming(cont);
            }
            else
            {
                procSuccess = exPlugin.processIncoming(containerBytes);
            }

            // The access-group error message is matched verbatim: only that text adds the document
            // to incomingDocsToSkip with a warning, and any other failure is logged as an error.
            if ( !procSuccess)
            {
                //2010-02-03
                if (exPlugin.getErrorMessageForIncoming() != "Не удалось обработать (документ принадлежит другой группе доступа)")
                {
                    writeToLog("Ошибка обработки сообщения " + doc.filename + ": " + exPlugin.getErrorMessageForIncoming(), ICON_ERROR);
                }
                else
                {
                    incomingDocsToSkip.Add(doc.Id);
                    writeToLog("Сообщение "+TextUtils.truncateFileName(doc.filename, 32)+" пропущено (недостаток прав доступа)", ICON_WARN);
                }
            }
        }
        /// <summary>
        /// Base version sets a default server name and calls initAbonentAuthData; subclasses return
        /// false to fail the session.
        /// </summary>
        protected virtual bool initExchangeEngine()
        {
            ExchangeServerName = "Сервер обмена по умолчанию";
            initAbonentAuthData();

            return true;
        }
        protected virtual bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            return true;
        }

        /// <summary>
        /// Loads this organization's CRYPTED documents, oldest DOC_ID first, in one query and hands
        /// them to transferOutcomingDocuments. A query failure is logged and returns false; an
        /// empty list returns true without touching the form.
        /// </summary>
        protected virtual bool sendMail()
        {
            //Считываем документы из БД
            setCurrentState("Получение списка исходящих сообщений");
            List<CourierDocument> msgsToSend = new List<CourierDocument>();

            int total = 0;
            try
            {
                //Производим чтение документов за один запрос!
                CourierDocument dummy = new CourierDocument(engine.getDBConnection(), engine);

                //2018-12-04 Если были зашифрованы конфирмы, предназначенные для отправки в ГП-3, то мы их отправляем только в составе сессии обмена с ГП-3
                string cond = "DOC_STATE='CRYPTED' AND DOC_SENDER_ABN_ID=" + engine.LocalOrganization.Id.ToString() + getExtraFilterForOutcomingDocs() ;

                // The reader is closed after the loop and disposed in finally, so a failing
                // doc.read does not leave it open.
                System.Data.Common.DbDataReader red = dummy.getAll(cond, "DOC_ID ASC");

                try
                {
                    while (red.Read())
                    {
                        CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
                        doc.read(red);

                        msgsToSend.Add(doc);
                    }

                    red.Close();
                }
                finally
                {
                    if (red != null) red.Dispose();
                }
            }
            catch (Exception ex)
            {
                writeToLog("Ошибка получения списка исходящих сообщений: " + ex.Message);
                return false;
            }

            total = msgsToSend.Count;
            if (total == 0) return true;

            // Resets the overall progress bar before the subclass transfer starts filling it.
            mailform.TotalProgressBar.Value = 0;

            return transferOutcomingDocuments(msgsToSend);
        }
        
        /// <summary>
        /// New incoming record with type UNKNOWN, sent by sender to the current account, in state
        /// RECEIVED; processIncomingMessage later replaces the type from the container.
        /// </summary>
        protected virtual CourierDocument initIncomingDocument(CourierAbonent sender, string filename)
        {
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);

            doc.init("UNKNOWN", "", "", filename, "", sender.Id, currentAccount.Id, "RECEIVED");
            doc.isIncoming = true;
            doc.transferDate = doc.createDate;

            return doc;
        }

        /// <summary>
        /// Builds the document's XML with the subject as the "Тема" attribute and the body in a
        /// "Содержимое" element. It writes the XML to memory and reads it back as a string, using
        /// Windows-1251 both ways, then stores that string.
        /// </summary>
        protected void createTextContentFromMsg(CourierDocument doc, string body, string subject)
        {
            //Заполняем xml контент документа
            XmlDocument cont = doc.generateXmlHeaders();
            XmlNode el = doc.getDocumentXmlNode(cont);

            XmlUtil.setAttrValue(el, "Тема", subject);

            XmlNode node = cont.CreateElement("Содержимое");
            node.AppendChild(cont.CreateTextNode(body));

            el.AppendChild(node);


            MemoryStream stm = new MemoryStream();
            XmlWriter writer = new XmlTextWriter(stm, Encoding.GetEncoding("Windows-1251"));
            cont.WriteTo(writer);
            writer.Flush();
            stm.Position = 0;
            var srdr = new StreamReader(stm, Encoding.GetEncoding("Windows-1251"));
            string xmlcont = srdr.ReadToEnd();

            doc.insertDocContentXML(xmlcont);
        }

        /// <summary>
        /// Does nothing in mailbox-check mode. In the multi-account loop the form appears at once;
        /// otherwise it fades in over 10 steps of 50 ms, ending at opacity 0.9.
        /// </summary>
        protected void showMailForm()
        {
            if (checkMailboxOnly)
            {
                return;
            }
            mailform.Owner = GenericArmGUI.mainForm;
            mailform.AllowTransparency = true;
            if (dontHangUpModem)
            {
                mailform.Opacity = 1;
                mailform.Show();
            }
            else
            {

                mailform.Opacity = 0;
                mailform.Show();
                // DoEvents lets the form repaint between opacity steps while this thread sleeps.
                for (int i = 0; i < 10; i++)
                {
                    mailform.Opacity = i * 0.1;
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Mirror of showMailForm: closes at once during the loop; otherwise it steps opacity from
        /// 1.0 down to 0.1 over about half a second and then closes.
        /// </summary>
        protected void closeMailForm()
        {
            if (checkMailboxOnly)
            {
                return;
            }
            if (dontHangUpModem)
            {
                mailform.Close();
            }
            else
            {
                mailform.Opacity = 100;
                for (int i = 0; i < 10; i++)
                {
                    mailform.Opacity = 1.0 - i * 0.1;
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                mailform.Close();
            }
        }

        protected void writeToLog(string msg)
        {
            writeToLog(msg, ICON_INFO);
        }

        /// <summary>
        /// Runs synchronously on the GUI thread through Invoke. It sets the status text, resets the
        /// current progress bar and adds the text to the log; a failure only leaves a warning in
        /// the log file.
        /// </summary>
        protected void setCurrentState(string msg)
        {
            try
            {
                CourierGUI.Instance.Invoke(((MethodInvoker)delegate
                {
                    mailform.StatusLabel.Text = msg;
                    mailform.CurrentProggressBar.Value = 0;
                    writeToLog(msg + "...");
                }));
            }
            catch (Exception ex)
            {
                RennefenLogger.warn("Не удалось вывести текст в лог обмена с сервером: " + ex.Message);
            }
        }

        /// <summary>
        /// Queued asynchronously on the form. Each progress bar is set in its own try, because
        /// ProgressBar rejects values outside its range, and the status text still updates.
        /// </summary>
        protected void updateCurrentState(string msg, int currentProgress, int totalProgress)
        {
            mailform.BeginInvoke((MethodInvoker)delegate
            {
                mailform.StatusLabel.Text = msg;
                try
                {
                    mailform.CurrentProggressBar.Value = currentProgress;
                }
                catch (Exception)
                {

                }
                try
                {
                    mailform.TotalProgressBar.Value = totalProgress;
                }
                catch (Exception)
                {
                    
                }
            });
            Application.DoEvents();
        }

        /// <summary>
        /// Queues the row on the form's thread. The list keeps at most 1000 rows by dropping the
        /// oldest, and errors and warnings are filled inside the delegate, so they change only once
        /// it runs. When mailform is null, nothing is logged at all.
        /// </summary>
        protected void writeToLog(string msg, string icon)
        {
            try
            {
                if (mailform != null)
                {
                    mailform.BeginInvoke((MethodInvoker)delegate
                    {
                        ListViewItem i = mailform.LogList.Items.Add(DateTime.Now.ToShortTimeString());
                        i.SubItems.Add(msg);
                        if (mailform.LogList.Items.Count > 1000)
                        {
                            mailform.LogList.Items[0].Remove();
                        }
                        i.ImageIndex = engine.getGUI().getSmallIconIndex(icon);

                        if (icon.Equals(ICON_ERROR))
                        {
                            errors.Add(msg);
                            RennefenLogger.error(msg);
                        }
                        else if (icon.Equals(ICON_WARN))
                        {
                            warnings.Add(msg);
                            RennefenLogger.warn(msg);
                        }
                        else
                        {
                            RennefenLogger.info(msg);
                        }
                    });
                }
            }
            catch
            {
            }
            // Pumps the message queue so queued log rows and progress updates show during long
            // synchronous work.
            Application.DoEvents();
        }

        /// <summary>
        /// Dials the configured RAS entry and stores the connection in ras. A null connection or a
        /// status error message throws with the dial-up error and log; "LAN" or an empty entry name
        /// skips dialing.
        /// </summary>
        protected bool openRASConnection()
        {
            if (string.IsNullOrEmpty(RASEntryName) || RASEntryName.Equals("LAN"))
            {
                return true;
            }
            setCurrentState("Выход в Online");
            RASUtils rasUtils = new RASUtils();
            setCurrentState("Удаленное соединение [" + this.RASEntryName + "]");
            writeToLog("Подключаем удаленное соединение [" + this.RASEntryName + "]");
            ras = rasUtils.connect(this.RASEntryName);


            if (ras == null || !string.IsNullOrEmpty(ras.GetConnectionStatus().ErrorMessage))
            {
                throw new Exception("Ошибка удаленного соединения " + this.RASEntryName + ": " + rasUtils.getError() + "\r\nЛог соединения: " + rasUtils.getLog());
            }
            else
            {
                writeToLog("Соединились с [" + ras.EntryName + "] " + ras.Device.DeviceType + " " + ras.Device.Name + " " + ras.GetConnectionStatus().PhoneNumber);
            }
            return true;
        }

        /// <summary>
        /// Keeps the line up during the multi-account loop; otherwise it hangs up when connected,
        /// logs the step and clears ras.
        /// </summary>
        protected void closeRASConnection()
        {
            if (dontHangUpModem)
            {
                return;
            }
            if (ras != null)
                ras.HangUp();
            writeToLog("Положили трубку");
            setCurrentState("Переход в Offline");
            ras = null;
        }


        /// <summary>
        /// Appends this account's auto-check line. Example: 3 pending messages with sizeMatters
        /// give "Name(type):" followed by the verbose count and size. With no messages but errors,
        /// the first error, cut to 50 characters, is added and false is returned; with neither,
        /// nothing changes and true is returned.
        /// </summary>
        protected bool fillAutocheckResInfo(long totalSize, int totalCount, bool sizeMatters = true)
        {
            var res = true;
            if (totalCount > 0)
            {
                //Формируем статус для вывода на панели

                if (checkMailBoxResultMsg != "")
                {
                    checkMailBoxResultMsg += "\r\n";
                }

                string resCheckMailBoxResultMsg = "";
                resCheckMailBoxResultMsg += currentAccount.Name + "(" + currentAccount.type + "):\r\n";
                resCheckMailBoxResultMsg += "Неполученная почта: " + TextUtils.verboseMsgNum(totalCount) + (sizeMatters ? ", размер " + TextUtils.verboseFileSize(totalSize) : "");
                RennefenLogger.info("[AUTOMAILCHECK]" + resCheckMailBoxResultMsg);
                checkMailBoxResultMsg += resCheckMailBoxResultMsg;
            }
            else if (errors.Count > 0)
            {
                if (checkMailBoxResultMsg != "")
                {
                    checkMailBoxResultMsg += "\r\n";
                }

                
                string resCheckMailBoxResultMsg = "";
                resCheckMailBoxResultMsg += currentAccount.Name + "(" + currentAccount.type + "):\r\n";
                resCheckMailBoxResultMsg += TextUtils.truncateWithEllipsis(errors[0], 50);
                RennefenLogger.warn("[AUTOMAILCHECK]" + resCheckMailBoxResultMsg);
                checkMailBoxResultMsg += resCheckMailBoxResultMsg;
                res = false;
            }

            return res;
        }



        protected virtual long getCurrentMessageSize()
        {
            return currentMsgSize;
        }

        /// <summary>
        /// Time of the last progress-bar update, used to throttle UpdateTransferProgress.
        /// </summary>
        protected DateTime lastUpdateInfo = DateTime.Now;
        protected void UpdateTransferProgress(long transferredSize)
        {
            DateTime now = DateTime.Now;

            // Updates at most every 200 ms: a call 150 ms after the last update returns at once.
            if ( (lastUpdateInfo.AddMilliseconds(200)).CompareTo(now) > 0 ) return;
            lastUpdateInfo = now;
            try
            {
                if (getCurrentMessageSize() > 0)
                {
                    // Example: 512 of 2048 bytes gives 25. The long product is computed before the
                    // cast, and any exception from an out-of-range value is ignored.
                    mailform.CurrentProggressBar.Value = (int)(100 * transferredSize / getCurrentMessageSize());
                }
            }
            catch (Exception)
            {
                
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Records the attachment name in the document history, as an XML header and as an element
        /// appended to the root. It then sets state SENT with DOC_TRANSFER_DATE and calls the
        /// exchange plugin's afterDocumentSent when one is found.
        /// </summary>
        protected virtual void updateSentDocumentState(CourierDocument doc, string filename)
        {
            RennefenLogger.info("Отправлено сообщение с вложением " + filename);
            doc.addDocHistoryItem("INFO", "MAIL", "Отправлено сообщение с вложением " + filename);

            var cont = new XmlDocument();
            //Загружаем содержимое
            cont.LoadXml(doc.getDocContentXML());
            //Заполняем заголовок
            doc.addXmlDocHeader(doc.getDocumentXmlNode(cont), "MailAttachmentName", filename, true);

            //Заполняем тело
            XmlElement el = cont.CreateElement("MailAttachmentName");
            el.InnerText = filename;
            cont.DocumentElement.AppendChild(el);

            doc.updateDocContentXML(cont);
            doc.updateDocStateWithDate("SENT", "DOC_TRANSFER_DATE");

            IExchangeDocPlugin exPlugin = CourierEngine.Instance.PluginsManager.getExchangeDocPlugin(doc);
            if (exPlugin != null)
            {
                exPlugin.afterDocumentSent();
            }
        }


        /// <summary>
        /// Hook for subclasses to replace sender details; the base returns the sender unchanged.
        /// </summary>
        protected virtual CourierAbonent updateSenderInfo(CourierAbonent sender)
        {
            return sender;
        }

        /// <summary>
        /// Reads the recipients of one encrypted document in the container. It returns their serial
        /// numbers and the abbreviated names of matching active certificates, or two empty strings
        /// when no document is encrypted.
        /// </summary>
        public virtual Tuple<string, string> getRecipientCertInfos(IUniFormatContainer cont)
        {
            // Only one document is examined, the smallest encrypted one, so decoding stays cheap.
            var doc = cont.IDocs.Where(d => d.Crypted).OrderBy(d => d.DocEncryptedContent.Length).FirstOrDefault();
            if (doc != null)
            {
                EnvelopedCms msg = new EnvelopedCms();
                msg.Decode(doc.DocEncryptedContent);

                var rcptSerials = new StringBuilder();
                var rcptFios = new StringBuilder() ;
                var allCrts = ActiveX509Certificates;

                foreach (var k in msg.RecipientInfos)
                {
                    // Each recipient identifier is cast to an issuer-and-serial value to get its
                    // serial number.
                    var xis = (System.Security.Cryptography.Xml.X509IssuerSerial)k.RecipientIdentifier.Value;

                    rcptSerials.Append(xis.SerialNumber + ";");

                    // Names come only from the current account's active certificates; recipients
                    // with other certificates add a serial but no name.
                    var cert = allCrts.Where(crt => crt.SerialNumber == xis.SerialNumber).FirstOrDefault();
                    if (cert != null)
                    {
                        var subj = ASN1Parser.parse(cert.Subject);
                        rcptFios.Append(TextUtils.abbreviateFIO(ASN1Parser.getName(subj))).Append(", ");
                    }
                }
                
                // Trim removes only whitespace, so the separators stay. Example: "01;02;" and
                // "Name1, Name2,".
                return new Tuple<string,string>(rcptSerials.ToString().Trim(), rcptFios.ToString().Trim());
            }
            return new Tuple<string,string>("","");

        }
    }
}
