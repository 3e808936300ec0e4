/*
 * Central engine of the workstation: the constructor registers the instance in the static
 * Instance, through which the static accessors reach actions, folders, list views and mode flags.
 * Settings come from an XML document in which a value is a child element or an attribute of a
 * section element. authorizeUser creates the database adapter from the provider name, takes a
 * cached password or asks for one, and reopens the connection with the new credentials.
 * performAction splits a tag string, looks up the action and refuses it when its mode check fails,
 * while calcActionState sets visibility and enablement from grants, mode and the plugins of the
 * selected documents. Further members check file integrity, the licence and certificates, and
 * start external programs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.DB;
using MelveLin.GUI;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Движок АРМ: настройки (config/settings.xml), соединение с БД, вход пользователя, действия,
    /// папки, описания списков, плагины, проверка целостности файлов и лицензии.
    /// </summary>
    public abstract class GenericArmEngine
    {
        public const string FOLDER_DRAFT = "DRAFT";
        public const string FOLDER_EDITING = "EDITING";
        public const string FOLDER_SIGNING = "SIGNING";
        public const string FOLDER_SIGNED = "SIGNED";
        public const string FOLDER_CRYPTED = "CRYPTED";

        /// <summary>
        /// Set by the constructor, so the most recently constructed engine is the one used; the
        /// static accessors return null or false while it is unset.
        /// </summary>
        public static GenericArmEngine Instance { get; set; }

        /// <summary>Режим разработчика: ключ командной строки -dev.</summary>
        public static bool devMode = Environment.GetCommandLineArgs().Any(a => a.Equals("-dev", StringComparison.OrdinalIgnoreCase));
        public static bool isMono = Type.GetType("Mono.Runtime") != null;
        public static bool isSharedInstallMode = false;
        /// <summary>
        /// Reads the settings on every access; false when no engine exists yet.
        /// </summary>
        public static bool CorporateMode { get { return Instance != null && Instance.getBoolSetting("Debug", "CorporateMode", false); } }
        public static bool IXRIVOMode { get { return Instance != null && Instance.getBoolSetting("Debug", "IXRIVOMode", false); } }
        public static bool FolderWasChanged;
        public static string ProductName = "";
        public static string ProductVersion = "";
        public static string SupportFAQ = "";
        public static string SupportForum = "";
        public static string DBName = "";
        /// <summary>
        /// Russian culture used by getDateSetting, so a day.month.year string is read day first.
        /// </summary>
        public static IFormatProvider providerDMY = new CultureInfo("ru-RU");

        public static string TempPath
        {
            get
            {
                string p = Path.Combine(getUserDataFolder(), "tmp");
                // The folder is created on any access where it is missing.
                if (!Directory.Exists(p)) Directory.CreateDirectory(p);
                return p;
            }
        }

        public static GenericArmActions ActionList { get { return Instance == null ? null : Instance.actionList; } }
        public static GenericArmFolders Folders { get { return Instance == null ? null : Instance.folders; } }
        public static GenericArmDocListViews ListViews { get { return Instance == null ? null : Instance.listViews; } }

        public string SETTINGS_PATH = GUIUtils.SETTINGS_PATH;
        public XmlDocument settings;
        public XmlDocument Settings { get { return settings; } }
        public string dbProv;
        public string connectionString;
        public ICourierDBAdapter dbAdapter;
        public DbConnection conn;
        public GenericPluginsManager pluginsManager;
        public GenericArmActions actionList;
        public GenericArmFolders folders;
        public GenericArmDocListViews listViews;
        public bool IsSimpleMode { get; set; }
        public string SupportEmail;
        public bool checkCertChain = true;
        public bool CheckCRL = true;
        public bool CheckCRLOnline = false;
        public short warnCertExpirationPeriod = 14;
        public string backupDirectory = "backup";
        public bool useDBFileStore = true;
        public string XsdFolderPath = "./XSD";
        /// <summary>
        /// Thumbprints of expired certificates the user agreed to use; the list lives as long as
        /// the engine and is never cleared here.
        /// </summary>
        public List<string> expiredCertsIgnoredByUser = new List<string>();
        /// <summary>
        /// Passwords keyed by login; authorizeUser falls back to them when it is called without a
        /// password.
        /// </summary>
        public Dictionary<string, string> cachedLoginPwds = new Dictionary<string, string>();
        /// <summary>Логин последнего входа в БД (authorizeUser).</summary>
        public string UserLogin { get; protected set; }
        /// <summary>
        /// Maps a thumbprint to the time it was last recorded by checkIfCertInExpiringCache.
        /// </summary>
        protected Dictionary<string, DateTime> expiringCertsCache = new Dictionary<string, DateTime>();

        /// <summary>Лицензия, найденная последней проверкой (null - лицензии нет).</summary>
        public LicenseInfo currentLicense;

        protected GenericArmEngine()
        {
            Instance = this;
        }

        #region Каталоги

        public static string getUserDataFolder()
        {
            // In shared-install mode data goes to a roaming per-user folder named after
            // ProductName, or after a default name when ProductName is empty; otherwise to the
            // program's own folder.
            if (isSharedInstallMode)
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductName == "" ? "Courier.NET" : ProductName);
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public string getAppDataPath()
        {
            // Always the local, non-roaming application data folder, whatever the install mode.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Courier.NET");
        }

        #endregion

        #region Настройки

        /// <summary>
        /// Значение настройки: дочерний элемент section/key, иначе атрибут key элемента section.
        /// </summary>
        public string getSetting(string section, string key)
        {
            // A missing section or key yields the empty string.
            return getSetting(section, key, "");
        }

        public string getSetting(string section, string key, string defaultValue)
        {
            if (settings == null) return defaultValue;
            // section is joined into an XPath under /Settings, so it must be a plain element name;
            // the key is tried first as a child element, whose InnerText wins over an attribute
            // with the same name.
            XmlNode sect = settings.SelectSingleNode("/Settings/" + section);
            if (sect == null) return defaultValue;
            XmlNode n = sect.SelectSingleNode(key);
            if (n != null) return n.InnerText;
            XmlAttribute a = sect.Attributes[key];
            return a != null ? a.Value : defaultValue;
        }

        public bool getBoolSetting(string section, string key, bool defaultValue)
        {
            // Asking with a null default tells a missing value apart from an empty one; trimmed
            // text must parse as a bool (case ignored), so " True " gives true and "1" gives
            // defaultValue.
            string s = getSetting(section, key, null);
            bool b;
            return (s != null && bool.TryParse(s.Trim(), out b)) ? b : defaultValue;
        }

        public int getIntSetting(string section, string key, int defaultValue)
        {
            string s = getSetting(section, key, null);
            int i;
            // Text that does not parse as an int, e.g. "abc", gives defaultValue.
            return (s != null && int.TryParse(s.Trim(), out i)) ? i : defaultValue;
        }

        public DateTime getDateSetting(string section, string key, DateTime defaultValue)
        {
            string s = getSetting(section, key, null);
            DateTime d;
            return (s != null && DateTime.TryParse(s.Trim(), providerDMY, DateTimeStyles.None, out d)) ? d : defaultValue;
        }

        public void setSetting(string section, string key, string value)
        {
            setSetting(settings, section, key, value);
        }

        public static void setSetting(XmlDocument doc, string section, string key, string value)
        {
            XmlElement root = doc.DocumentElement;
            // The section is looked up among the root's children and appended to the root if
            // absent.
            XmlElement sect = root.SelectSingleNode(section) as XmlElement;
            if (sect == null) sect = (XmlElement)root.AppendChild(doc.CreateElement(section));
            // An existing attribute is updated in place only when no child element of that name
            // exists; otherwise the value goes to a child element, created if needed, which
            // matches getSetting reading the element first.
            if (sect.Attributes[key] != null && sect.SelectSingleNode(key) == null)
            {
                sect.SetAttribute(key, value);
                return;
            }
            XmlNode n = sect.SelectSingleNode(key);
            if (n == null) n = sect.AppendChild(doc.CreateElement(key));
            n.InnerText = value;
        }

        public XmlDocument getSettingsXmlDoc()
        {
            return settings;
        }

        public void saveSettings()
        {
            // Overwrites the settings file at SETTINGS_PATH with the in-memory document.
            settings.Save(SETTINGS_PATH);
        }

        /// <summary>
        /// Накатывает настройки из файла обновления (те же секции/ключи) и удаляет его.
        /// </summary>
        public void updateSettings(string updateFile)
        {
            try
            {
                XmlDocument upd = new XmlDocument();
                upd.Load(updateFile);
                // Every element child is a section whose attributes and element children become
                // keys; setSetting picks attribute or element form from what the current settings
                // already hold, and non-element nodes such as comments are skipped.
                foreach (XmlNode sect in upd.DocumentElement.ChildNodes)
                {
                    if (!(sect is XmlElement)) continue;
                    foreach (XmlAttribute a in sect.Attributes) setSetting(sect.Name, a.Name, a.Value);
                    foreach (XmlNode k in sect.ChildNodes)
                        if (k is XmlElement) setSetting(sect.Name, k.Name, k.InnerText);
                }
                // Saving and deleting run only after every key has been applied; any exception is
                // logged and swallowed, and if it happens before the delete the update file stays
                // in place.
                saveSettings();
                File.Delete(updateFile);
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка обновления настроек из " + updateFile, e);
            }
        }

        /// <summary>Дополнительный параметр пользователя (секция ExtraParams настроек).</summary>
        public string getExtraParam(string key, string defaultValue)
        {
            return getSetting("ExtraParams", key, defaultValue);
        }

        public void setExtraParam(string key, string value)
        {
            setSetting("ExtraParams", key, value);
            // Unlike setSetting, this saves the settings file at once.
            saveSettings();
        }

        #endregion

        #region БД и вход пользователя

        protected virtual ICourierDBAdapter createDBAdapter()
        {
            // The provider name SQLCE, in any letter case, picks CourierSQLCEDBAdapter; every
            // other value, null included, picks CourierMSSQLDBAdapter.
            if (dbProv != null && dbProv.Equals("SQLCE", StringComparison.OrdinalIgnoreCase))
                return new CourierSQLCEDBAdapter(connectionString);
            return new CourierMSSQLDBAdapter(connectionString);
        }

        /// <summary>
        /// Открытое соединение с БД текущего пользователя (создается заново, если было закрыто).
        /// </summary>
        public DbConnection getDBConnection()
        {
            // An open connection is reused; a missing, Closed or Broken connection, or one with an
            // empty connection string, is replaced by a new one from dbAdapter, which must already
            // exist (authorizeUser creates it).
            if (conn == null || conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken || conn.ConnectionString == "")
            {
                conn = dbAdapter.getDBConnection();
                conn.Open();
                // A failure to read the database name is ignored, and DBName keeps its previous
                // value.
                try { DBName = conn.Database; } catch { }
            }
            return conn;
        }

        /// <summary>
        /// Запрашивает логин/пароль (если пароля нет в кэше) и проверяет их соединением с БД.
        /// Исключение с текстом "Отмена авторизации пользователем" - пользователь отказался от входа.
        /// </summary>
        public void authorizeUser(ref string userLogin, ref string userPassword, bool hintUserLogin)
        {
            if (dbAdapter == null) dbAdapter = createDBAdapter();
            // A null password is filled from the cache when the login has an entry there; a
            // password passed in is used as given.
            if (userPassword == null && cachedLoginPwds.ContainsKey(userLogin)) userPassword = cachedLoginPwds[userLogin];
            if (userPassword == null)
            {
                // The splash is hidden so it does not cover the login dialog, and is shown again
                // afterwards unless it has been disposed.
                if (GenericArmGUI.splash != null) GenericArmGUI.splash.Visible = false;
                using (GenericLoginForm dlg = new GenericLoginForm("Вход в " + ProductName))
                {
                    dlg.LoginBox.Text = userLogin;
                    // Focus goes to the password box when hinted or when a login is already filled
                    // in.
                    if (hintUserLogin || !string.IsNullOrEmpty(userLogin)) dlg.ActiveControl = dlg.PwdBox;
                    // Any result other than OK, closing the dialog included, ends the method with
                    // this exception.
                    if (dlg.ShowDialog() != DialogResult.OK) throw new Exception("Отмена авторизации пользователем");
                    userLogin = dlg.LoginBox.Text.Trim();
                    userPassword = dlg.PwdBox.Text;
                }
                if (GenericArmGUI.splash != null && !GenericArmGUI.splash.IsDisposed) GenericArmGUI.splash.Visible = true;
            }
            try
            {
                // The old connection is closed and dropped so getDBConnection builds a new one
                // with the new credentials; an error while closing is ignored.
                if (conn != null) conn.Close();
            }
            catch { }
            conn = null;
            dbAdapter.updateConnStringForUser(userLogin, userPassword);
            // Wrong credentials surface as an exception from Open here, in which case UserLogin
            // keeps its old value; the password is not added to the cache.
            getDBConnection();
            UserLogin = userLogin;
        }

        public void setCachedPasswordForLogin(string login, string pwd)
        {
            if (login == null) return;
            cachedLoginPwds[login] = pwd;
        }

        public virtual void clearCachedUserPasswords()
        {
            cachedLoginPwds.Clear();
        }

        #endregion

        #region Действия

        /// <summary>
        /// Выполняет действие по тегу вида "ТЕГ [параметр]".
        /// </summary>
        public bool performAction(string actionTag)
        {
            // A null or empty tag, or an engine with no action list, returns false without
            // logging.
            if (string.IsNullOrEmpty(actionTag) || actionList == null) return false;
            string tag = actionTag.Trim();
            string param = "";
            // The text is split at the first space: "SEND 12 A" gives tag SEND and parameter "12
            // A"; a tag with no space gets an empty parameter.
            int sp = tag.IndexOf(' ');
            if (sp > 0)
            {
                param = tag.Substring(sp + 1);
                tag = tag.Substring(0, sp);
            }
            // getAction always returns an action, a fallback one for unknown tags, so action is
            // not null here.
            GenericArmAction action = actionList.getAction(tag);
            // what the menu greys (isAvailableInCurrentMode: a licence, the organisation's type) is refused on every route:
            // page links, folder pages, calls from code; as quietly as the greyed item (the mail timer runs MAIL every few minutes)
            if (action.getPlugin() != null && !action.isAvailableInCurrentMode())
            {
                RennefenLogger.info("Действие " + tag + " недоступно в текущем режиме");
                GenericArmGUI.showState("Данное действие недоступно в текущем режиме работы (лицензия, тип организации)");
                return false;
            }
            RennefenLogger.info("Выполнение действия " + tag + (param == "" ? "" : " (" + param + ")"));
            try
            {
                // The action's own result is returned; any exception is logged, shown with the
                // action's title and turned into false.
                return action.execute(param);
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка выполнения действия " + tag, e);
                GenericArmGUI.getInstance().showErrorMessage("Ошибка выполнения действия " + action.ActionTitle, e);
                return false;
            }
        }

        /// <summary>
        /// Доступность действия: по типу абонента, роли пользователя (ADMIN - все действия) и выбранным документам.
        /// </summary>
        public virtual void calcActionState(GenericArmAction action, List<IGenericArmDocument> selectedDocs)
        {
            calcActionState(action, null, selectedDocs);
        }

        protected void calcActionState(GenericArmAction action, Dictionary<string, string> grantedActions, List<IGenericArmDocument> selectedDocs)
        {
            // A null grant map means everything is granted, which is what the public overload
            // passes; the ADMIN key, the action's own tag or a public action also grant it.
            bool granted = grantedActions == null || grantedActions.ContainsKey("ADMIN")
                || grantedActions.ContainsKey(action.ActionTagName) || action.isPubliclyAvailable;
            bool available = granted && action.isAvailableInCurrentMode();
            // Visibility depends only on grants, so a granted action that fails the mode check
            // stays visible but disabled.
            action.ActionVisible = granted;
            if (available && action.isDocOriented())
            {
                // A document action needs at least one selected document, and the plugin of every
                // selected one must enable its tag; with three documents where the second has no
                // plugin or refuses the tag, the action is disabled.
                available = selectedDocs != null && selectedDocs.Count > 0;
                if (available)
                {
                    foreach (IGenericArmDocument doc in selectedDocs)
                    {
                        IGenericArmDocumentPlugin plugin = pluginsManager.getDocPlugin(doc);
                        if (plugin == null || !plugin.isActionEnabled(action.ActionTagName))
                        {
                            available = false;
                            break;
                        }
                    }
                }
            }
            action.ActionEnabled = available;
        }

        #endregion

        #region Проверки

        /// <summary>
        /// Сверка файлов установки со списком checklist.xml (MD5). При ошибках показывает их список.
        /// </summary>
        public bool checkFileVersions()
        {
            return checkFileVersions(false);
        }

        public bool checkFileVersions(bool onStartup)
        {
            FileVersionChecker checker = new FileVersionChecker();
            bool ok;
            try
            {
                ok = checker.checkFileVersions();
            }
            catch (Exception e)
            {
                // A checker that throws is reported as a failed check with the exception's message
                // among its errors.
                checker.errors.Add("Контрольный список checklist.xml не прочитан: " + e.Message);
                ok = false;
            }
            if (!ok)
            {
                // The message lists at most the first 20 errors.
                string msg = "Обнаружены изменения в файлах программы:\r\n" + string.Join("\r\n", checker.errors.Take(20));
                RennefenLogger.warn(msg);
                if (GenericArmGUI.getInstance() != null)
                    GenericArmGUI.getInstance().addGenericWarning("Нарушена целостность файлов программы. Запустите CourierDoctor для проверки.");
                // At startup with a GUI present only the warning banner appears; in every other
                // case a message box is shown as well.
                if (!onStartup || GenericArmGUI.getInstance() == null) GUIUtils.showWarningMessage(msg);
            }
            return ok;
        }

        /// <summary>
        /// Проверка лицензии на текущую организацию: файлы Licenses/KO_{тип}_{ИНН}_*.lic. Без сообщений
        /// (вызывается и при расчете доступности действий); отказ показывает вызывающий.
        /// </summary>
        public virtual bool checkCurrentLicense()
        {
            // The licence is looked up for the current time on every call; in the base engine the
            // organisation type and code are both empty strings.
            currentLicense = LicenseInfo.findLicense(getLicenseAbnType(), getLicenseAbnCode(), DateTime.Now);
            string org = getLicenseAbnType() + " " + getLicenseAbnCode();
            if (currentLicense == null)
            {
                // Logged only when the unlicensed organisation differs from the last one, so
                // repeated calls from action-state calculation do not fill the log.
                if (org != lastUnlicensedOrg) RennefenLogger.info("Не найдена действующая лицензия для организации " + org);
                lastUnlicensedOrg = org;
                return false;
            }
            // Reset on success so a later loss of the licence for the same organisation is logged
            // again.
            lastUnlicensedOrg = null;
            return true;
        }

        private string lastUnlicensedOrg;

        protected virtual string getLicenseAbnType() { return ""; }
        protected virtual string getLicenseAbnCode() { return ""; }

        /// <summary>Групповой режим пользователей доступен только по лицензии редакции "Корпоративная".</summary>
        public bool isUserGroupModeAllowed()
        {
            // The edition only has to contain the given word, in any letter case.
            return currentLicense != null && currentLicense.Edition != null
                && currentLicense.Edition.IndexOf("Корпоратив", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Проверка сертификата: срок действия и (по настройкам Cryptography) цепочка и отзыв.
        /// Просроченный сертификат пользователь может разрешить (askToIgnoreExpiration) - тогда false;
        /// иначе недействительный сертификат - исключение.
        /// </summary>
        public bool checkCertificate(X509Certificate2 cert, bool askToIgnoreExpiration)
        {
            if (cert == null) throw new Exception("Сертификат не задан");
            if (DateTime.Now > cert.NotAfter || DateTime.Now < cert.NotBefore)
            {
                string msg = "Срок действия сертификата " + cert.Subject + " (" + cert.NotBefore.ToString("dd.MM.yyyy") + " - " + cert.NotAfter.ToString("dd.MM.yyyy") + ") истек или не наступил";
                // A certificate the user already accepted returns false without asking again.
                if (expiredCertsIgnoredByUser.Contains(cert.Thumbprint)) return false;
                // The user is asked only when askToIgnoreExpiration is set and a GUI exists; a
                // refusal, or no GUI, leads to the exception below.
                if (askToIgnoreExpiration && GenericArmGUI.getInstance() != null && GenericArmGUI.getInstance().showWarningDlg(msg + ".\r\nПродолжить, несмотря на это?"))
                {
                    expiredCertsIgnoredByUser.Add(cert.Thumbprint);
                    return false;
                }
                throw new Exception(msg);
            }
            if (checkCertChain)
            {
                using (X509Chain chain = new X509Chain())
                {
                    // With CheckCRL off no revocation check is made; with it on, CheckCRLOnline
                    // chooses between online and offline lists.
                    chain.ChainPolicy.RevocationMode = !CheckCRL ? X509RevocationMode.NoCheck : (CheckCRLOnline ? X509RevocationMode.Online : X509RevocationMode.Offline);
                    if (!chain.Build(cert))
                    {
                        // The status texts of all chain problems are joined with "; " into the
                        // exception message.
                        string status = string.Join("; ", chain.ChainStatus.Select(s => s.StatusInformation.Trim()));
                        throw new Exception("Сертификат " + cert.Subject + " не прошел проверку: " + status);
                    }
                }
            }
            return true;
        }

        public bool checkIfCertInExpiringCache(string thumbprint, int timeoutMs)
        {
            DateTime t;
            // Returns true only when the thumbprint was recorded less than timeoutMs ago;
            // otherwise it records the current time and returns false. With timeoutMs 5000 and
            // calls at 0 s, 3 s and 6 s the results are false, true, false, because a true result
            // does not refresh the time.
            if (expiringCertsCache.TryGetValue(thumbprint, out t) && (DateTime.Now - t).TotalMilliseconds < timeoutMs) return true;
            expiringCertsCache[thumbprint] = DateTime.Now;
            return false;
        }

        #endregion

        #region Внешние программы

        public static void viewInShell(string path)
        {
            // Opens the path with no arguments.
            viewInShell(path, "");
        }

        /// <summary>Открывает path; при wait - ждет закрытия открывшей его программы.</summary>
        public static void viewInShell(string path, bool wait)
        {
            try
            {
                // Shell execution opens documents in their associated program; Process.Start can
                // return null when no new process is started, and then there is nothing to wait
                // for.
                Process p = Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                if (wait && p != null) p.WaitForExit();
            }
            catch (Exception e)
            {
                RennefenLogger.error("Не удалось открыть " + path, e);
                GUIUtils.showErrorMessage("Не удалось открыть " + path, e);
            }
        }

        /// <summary>Сохраняет content во временной папке под именем fileName и открывает файл.</summary>
        public static void viewInShell(string fileName, byte[] content)
        {
            // GetFileName strips any directory part, so the file always lands in the temp folder
            // and overwrites a file of the same name there.
            string path = Path.Combine(TempPath, Path.GetFileName(fileName));
            File.WriteAllBytes(path, content);
            viewInShell(path);
        }

        public static void viewInShell(string path, string args)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path, args) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                RennefenLogger.error("Не удалось открыть " + path, e);
                GUIUtils.showErrorMessage("Не удалось открыть " + path, e);
            }
        }

        /// <summary>Запуск утилиты из секции Util настроек по имени.</summary>
        public bool runUtil(string name, bool wait)
        {
            // Searches Util elements anywhere in the settings and uses the first one whose name
            // attribute matches; settings must be loaded.
            foreach (XmlNode n in settings.GetElementsByTagName("Util"))
            {
                if (XmlUtil.getAttrValue(n, "name") != name) continue;
                string exe = XmlUtil.getAttrValue(n, "exe");
                try
                {
                    Process p = Process.Start(new ProcessStartInfo(exe, XmlUtil.getAttrValue(n, "params")) { UseShellExecute = true });
                    if (wait && p != null) p.WaitForExit();
                    return true;
                }
                catch (Exception e)
                {
                    GenericArmGUI.getInstance().showErrorMessage("Ошибка запуска утилиты " + exe, e);
                    return false;
                }
            }
            // Reached only when no Util element has the given name.
            GenericArmGUI.getInstance().showWarningMessage("Утилита " + name + " не настроена (секция Util настроек).");
            return false;
        }

        #endregion

        #region Обновление

        /// <summary>Подменяет файлы утилиты обновления, скачанные под именем *.ex_.</summary>
        public static void updateUpdaterFilesStatic()
        {
            const string upd = "CourierUpdater";
            // Relative names resolve against the current working directory.
            if (!File.Exists(upd + ".ex_")) return;
            // The old file is deleted first because File.Move fails when the target already
            // exists.
            if (File.Exists(upd + ".exe")) File.Delete(upd + ".exe");
            File.Move(upd + ".ex_", upd + ".exe");
        }

        protected virtual void updateUpdaterFiles()
        {
            updateUpdaterFilesStatic();
        }

        /// <summary>
        /// The base engine ignores the required version.
        /// </summary>
        public virtual void setRequiredAppVersion(string reqVersion) { }

        #endregion

        #region Поддержка

        /// <summary>
        /// The base engine handles no web action and returns false.
        /// </summary>
        public virtual bool performWebAction(string link) { return false; }

        public virtual bool sendLetterToSupport(string htmlErrorFile, string screenshotFileName) { return false; }

        /// <summary>
        /// The base engine identifies the user by the machine name.
        /// </summary>
        public virtual string getUserSupportIdentifier() { return Environment.MachineName; }

        #endregion
    }
}
