/*
 * Central application engine, built once by the GUI and then reachable through the static
 * Instance. The constructor reads the XML settings, sets static options for cryptography, parsing
 * and zipping, and loads plugins. It then runs the login loop (authorizeAndSetUser calling
 * setUser), and only after that loads actions, sign rights, references, list views and folders,
 * because several of those file names depend on the logged-in organization's type. Later re-logins
 * go through switchUserAccount, which repeats authorization and then rebuilds the GUI with
 * reloadGUI. Background threads check for news and updates and return to the UI thread with
 * Invoke, and performWebAction turns "#cc_" links from the interface into engine calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Courier.NET.GUI;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.transport;
using MelveLin.engine;
using MelveLin.mns;
using MelveLin.w7;
using Courier.NET.DB;
using System.Threading;
using System.Drawing;
using System.Net;
using Courier.NET.updates;
using Courier.NET.Utils;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.VisualComponents;


namespace Courier.NET.engine
{
    /// <summary>
    /// Главный класс обработки логики АРМ.
    /// </summary>
    public class CourierEngine : GenericArmEngine
    {
        /// <summary>
        /// 10485760 bytes is 10 × 1024 × 1024, which matches the 10 MB in the trailing comment.
        /// </summary>
        public const int STREAMING_FILE_SIZE_LIMIT = 10485760; // 10 Мб

        public CourierPluginsManager PluginsManager 
        { 
            // The cast holds after construction because the constructor assigns a
            // CourierPluginsManager to the base pluginsManager field before anything else reads
            // it.
            get { return (CourierPluginsManager)pluginsManager; }
        }

        /// <summary>
        ///Признак, указывающий на то, что текущий оператор работает с рабочими местами представителей
        ///редакция ЕГРП.
        /// </summary>
        public bool IsAccountRepresentativeMode { get; set; }

        /// <summary>
        /// gui объекта.
        /// </summary>
        protected CourierGUI gui;

        /// <summary>
        /// Пользователь, вошедший в систему и запустивший АРМ.
        /// </summary>
        private CourierUser user;
        /// <summary>
        /// Read-only from outside; setUser first clears the field and then replaces it, and
        /// setUserWithoutRelogin swaps it without reconnecting.
        /// </summary>
        public CourierUser User { get { return user; } }

        /// <summary>
        /// Created and started by checkForUpdates and checkForNews, and stopped by killThreads.
        /// </summary>
        private Thread updatesCheckThread;
        private Thread newsCheckThread;
        /// <summary>
        /// killThreads null-checks this field before aborting it.
        /// </summary>
        public Thread mailCheckThread;

        /// <summary>
        /// ID последней организации, выбранной при входе.
        /// </summary>
        protected int lastOrganizationID;

        /// <summary>
        /// Текущая выбранная абонентом организация
        /// </summary>
        private CourierAbonent localOrganization;

        public CourierAbonent LocalOrganization { get { return localOrganization; } }
        /// <summary>
        /// Returns the same object as LocalOrganization, so changing one changes the other.
        /// </summary>
        public CourierAbonent SelectedAbonent { get { return localOrganization; } } // in some contexts selected abonent is an alias of local organization

        public void setLocalOrganization(CourierAbonent localOrganization)
        {
            // setUser writes the field directly without this caption refresh; only calls through
            // this setter update the main form title.
            this.localOrganization = localOrganization;
            CourierGUI.Instance.updateMainFormCaption();
        }
        
        /// <summary>
        /// Объект свойств АРМ ЭО Courier.
        /// </summary>
        public CourierProperties Properties { get; set; }

        /// <summary>
        /// Статическая ссылка на используемый Engine.
        /// </summary>
        public static CourierEngine Instance{get;set;}

        /// <summary>
        /// Объект работы с базой данных.
        /// </summary>
        public CourierDB Database
        {
            get;
            set;
        }

        /// <summary>
        /// Парсер файлов формата МНС или форматов на его основе.
        /// </summary>
        /// <returns></returns>
        public MNSFileParser getMNSFileParser()
        {
            // Lazily creates one parser and keeps it in a static field, so every engine instance
            // and later call share it.
            if (mfp == null)
            {
                mfp = new MNSFileParser("XDesc"); 
            }
            return mfp;
        }

        /// <summary>
        /// Объект работы с файловым хранилищем.
        /// </summary>
        public ICourierFilestore getFileStore()
        {
            // Each call builds a new store object chosen by the inherited useDBFileStore flag;
            // setUser keeps one of these in the filestore field.
            if (useDBFileStore)
            {
                return new CourierFilestore(this);
            }
            else
            {
                return new CourierSimpleFileStore();
            }
        }

        /// <summary>
        /// Описатели типов документов.
        /// </summary>
        CourierDocTypes docTypes;
        public CourierDocTypes DocTypes {
            get { return docTypes; }
            set { docTypes = value; }
        }

        /// <summary>
        /// Файловое хранилище.
        /// </summary>
        ICourierFilestore filestore;
        public ICourierFilestore Filestore
        {
            get { return filestore; }
            set { filestore = value; }
        }

        /// <summary>
        /// Справочная информация.
        /// </summary>
        CourierReference reference;
        public CourierReference Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        CourierReferenceCategories referenceCategories;
        public CourierReferenceCategories ReferenceCategories {
            get { return referenceCategories; }
            set { referenceCategories = value; }
        }

        CourierSignRights signRights;
        public CourierSignRights SignRights
        {
            get { return signRights; }
            set { signRights = value; }
        }

        /// <summary>
        /// Filled from the UseLegacyFormat attribute of the first Cryptography settings element; it
        /// stays false when that section is absent.
        /// </summary>
        public bool UseLegacyFormat { get; set; }

        /// <summary>
        /// Base address for news.xml in checkForNews. If it ends with '/', Path.Combine appends the
        /// file name directly; otherwise it inserts the platform separator.
        /// </summary>
        public string UpdatesURL { get; set; }

        /// <summary>
        /// May hold either a folder or the full path of an executable; CheckXmlExePath resolves
        /// which.
        /// </summary>
        public string CheckXmlPath { get; set; }

        public string CheckPFRPath { get; set; }

        /// <summary>
        /// Путь к исполняемому файлу утилиты проверки XML.
        /// </summary>
        public string CheckXmlExePath
        {
            // Resolution order: a path ending in ".exe" (case-sensitive) is returned as is;
            // otherwise the folder is probed for cplus_ndfl2013.exe, then cplus_ndfl2014.exe, and
            // CheckXML.exe is returned without checking that it exists. For example, with
            // CheckXmlPath "C:\tools" holding only cplus_ndfl2014.exe, the result is
            // "C:\tools\cplus_ndfl2014.exe".
            get
            {
                string exePath = CheckXmlPath;
                if (exePath.EndsWith(".exe")) return CheckXmlPath;
                exePath = Path.Combine(CheckXmlPath, "cplus_ndfl2013.exe");
                if (File.Exists(exePath)) return exePath;
                exePath = Path.Combine(CheckXmlPath, "cplus_ndfl2014.exe");
                if (File.Exists(exePath)) return exePath;
                return Path.Combine(CheckXmlPath, "CheckXML.exe");
            }
        }

        /// <summary>
        /// Путь к исполняемому файлу утилиты проверки ПФР.
        /// </summary>
        public string CheckPFRExePath
        {
            // Same pattern as CheckXmlExePath, but with one candidate: when Check.exe is not found
            // in the folder, the result is null, so callers must handle null.
            get
            {
                string exePath = CheckPFRPath;
                if (exePath.EndsWith(".exe")) return CheckPFRPath;
                exePath = Path.Combine(CheckPFRPath, "Check.exe");
                if (File.Exists(exePath)) return exePath;
                return null;
            }
        }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="gui">GUI АРМ</param>
        public CourierEngine(CourierGUI gui)
        {
            // set current dir of this program (needed when running from shortcut)
            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Mono is detected by whether the runtime marker type Mono.Runtime can be resolved.
            isMono = Type.GetType("Mono.Runtime") != null;
            // Every relative path used afterwards (backup.ini, checklist.xml, ./config/..., the
            // settings file) is resolved against this directory.
            Directory.SetCurrentDirectory(appPath);

            // A 64-bit process adds the x64 subfolder to native DLL lookup, so the 64-bit native
            // libraries placed there are found.
            if (Environment.Is64BitProcess)
            {
                RennefenLogger.info("Задаем каталог DLL для 64-разрядного процесса: " + appPath + "\\x64");
                FileUtils.SetDllDirectory(appPath + "\\x64");
            }

            // backup.ini is optional. Only a non-empty BackupDir value replaces backupDirectory,
            // and any read error is ignored so the default stays in place. The log line is written
            // even when the value is empty.
            if (File.Exists("backup.ini"))
            {
                try
                {
                    var bakProps = SimplePropertiesReader.readProperties("backup.ini");
                    var customBackupDir = SimplePropertiesReader.getValue(bakProps, "BackupDir");
                    if (customBackupDir != "") { backupDirectory = customBackupDir;  }
                    RennefenLogger.info("Задаем пользовательский каталог резервного копирования как " + customBackupDir);
                }
                catch { }
            }

            // This runs before the settings are loaded and before Instance is set, so the updater
            // refresh cannot depend on either.
            updateUpdaterFiles();
            if (!Directory.Exists(getAppDataPath())) Directory.CreateDirectory(getAppDataPath());

            // Instance is published here, before settings and plugins load, so the code reached
            // from this point (database records, plugins, isUserSysadmin in setUser) can already
            // use the static.
            Instance = this;

            AGenericDBRecord.DBEngine = this;
            settings = new XmlDocument();
            // A missing or malformed settings file throws out of the constructor and stops
            // startup.
            settings.Load(SETTINGS_PATH);

            W7Utils.isAeroModeSelected = getBoolSetting("Debug", "AeroGlassMode", true);

            if (File.Exists("updateSettings.xml")) updateSettings("updateSettings.xml");

            // The ProductInfo node and its name attribute are required; without them this line
            // throws.
            ProductName = settings.SelectSingleNode("/Settings/ProductInfo").Attributes["name"].Value;
            // The version comes from the Version attribute of checklist.xml. Any failure (missing
            // file, node or attribute) falls back to the assembly's product version. This is the
            // value compared in addWarningForRequiredAppVersion.
            try
            {
                XmlDocument clDoc = new XmlDocument();
                clDoc.Load("checklist.xml");
                ProductVersion = clDoc.SelectSingleNode("/CheckList").Attributes["Version"].Value;
            }
            catch (Exception)
            {
                ProductVersion = Application.ProductVersion;
            }

           
            // Saved user preference; it can be forced on later for notary organizations.
            IsSimpleMode = Courier.NET.Properties.Settings.Default.SimpleMode;
            
            SupportFAQ = getSetting("OnlineService", "SupportFAQ");
            GenericArmGUI.splash.VersionLabel.Text = "Версия: " + ProductVersion;
            GenericArmGUI.updateSplashState("Создание Courier Engine...", 0.1);
            // The pin-prompt setting defaults to "true" when absent. The comparison ignores case,
            // so "TRUE" also enables it.
            CryptUtils.FixContainerPinPrompt = getSetting("Cryptography", "FixContainerPinPrompt", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
            // The sense is inverted: ignoreMyStoreOnDecrypt becomes true when UseMyStoreOnDecrypt
            // is "false", which is also the default. An absent setting therefore gives true, and
            // "true" in the settings gives false.
            CryptUtils.ignoreMyStoreOnDecrypt = getSetting("Cryptography", "UseMyStoreOnDecrypt", "false").Equals("false", StringComparison.OrdinalIgnoreCase);
            MNSFileParser.UseVSAX = getBoolSetting("NOFormat", "UseVSAX", false);
            // The current static KladrDir is passed as the default, so it is kept when the setting
            // is missing.
            MNSFileParser.KladrDir = getSetting("NOFormat", "KLADRDir", MNSFileParser.KladrDir);

            // The GUI and engine are linked in both directions before plugins load, because the
            // plugin manager below is given getGUI().
            this.gui = gui;
            gui.engine = this;
            gui.fastPreview = XmlUtil.getAttrValue(settings.SelectSingleNode("/Settings/GUI"), "FastPreview", "false").Equals("true", StringComparison.OrdinalIgnoreCase);

            // Only the first Cryptography element is read. Defaults: chain check on, CRL check on,
            // online CRL off, and a 14-day expiration warning. A non-numeric
            // CheckCertExpirationBefore makes short.Parse throw and aborts startup.
            XmlNodeList crptSection = settings.GetElementsByTagName("Cryptography");
            if (crptSection.Count > 0)
            {
                XmlNode crpSect = crptSection[0];
                UseLegacyFormat = XmlUtil.getAttrValue(crpSect, "UseLegacyFormat").Equals("true", StringComparison.OrdinalIgnoreCase);
                checkCertChain = XmlUtil.getAttrValue(crpSect, "CheckCertChain", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
                CheckCRL = XmlUtil.getAttrValue(crpSect, "CheckCRL", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
                CheckCRLOnline = XmlUtil.getAttrValue(crpSect, "CheckCRLOnline", "false").Equals("true", StringComparison.OrdinalIgnoreCase);
                warnCertExpirationPeriod = short.Parse(XmlUtil.getAttrValue(crpSect, "CheckCertExpirationBefore", "14"));
            }

            reference = new CourierReference(this);
            GenericArmGUI.updateSplashState("Загрузка плагинов...", 0.15);

            // Engine and Gui must be assigned before loadPlugins, so that plugins can reach both
            // while loading.
            pluginsManager = new CourierPluginsManager();
            pluginsManager.Engine = this;
            pluginsManager.Gui = getGUI();
            pluginsManager.loadPlugins();

            GenericArmGUI.updateSplashState("Загрузка списка Online-ресурсов...", 0.2);
            XmlNode onlinesettings = settings.SelectSingleNode("Settings/OnlineService");
            SupportEmail = XmlUtil.getAttrValue(onlinesettings, "SupportEmail");
            SupportForum = getSetting("OnlineService", "SupportForum");
            UpdatesURL = XmlUtil.getAttrValue(onlinesettings, "UpdatesURL", "http://support.example/files/creport/Spb/CourierNET/updates/");
            // The path attribute of the CheckXML node is tried first; an empty result falls back
            // to getSetting for the same section.
            CheckXmlPath = XmlUtil.getAttrValue(settings.SelectSingleNode("Settings/CheckXML"), "path");
            if (CheckXmlPath == "") CheckXmlPath = getSetting("CheckXML", "path");
            CheckPFRPath = XmlUtil.getAttrValue(settings.SelectSingleNode("Settings/CheckPFR"), "path");
            if (CheckPFRPath == "") CheckPFRPath = getSetting("CheckPFR", "path");

            GenericArmGUI.updateSplashState("Загрузка настроек...", 0.3);
            // dbProv defaults to "SQL", and a missing DBProvider attribute is swallowed so that
            // default stays. ConnectionString has no such guard: if there is no DataBase element,
            // or it has no ConnectionString attribute, the next assignment throws.
            XmlNodeList conns = settings.SelectNodes("Settings/DataBase");
            dbProv = "SQL";
            try
            {
                dbProv = conns[0].Attributes["DBProvider"].Value;
            }
            catch (Exception) { }
            connectionString = conns[0].Attributes["ConnectionString"].Value;

            // An empty saved login falls back to the administrator login from the settings, which
            // itself defaults to "sa".
            string userLogin = Courier.NET.Properties.Settings.Default.UserDBLogin;
            if (string.IsNullOrEmpty(userLogin)) userLogin = getSysadminLogin();
            string userPassword = null;

            // "-checkdb" is recognised only as the first command-line argument, and it runs before
            // any login. For providers other than SQLCE it only shows a warning.
            if (Environment.GetCommandLineArgs().Length > 1 && Environment.GetCommandLineArgs()[1].Equals("-checkdb"))
            {
                checkDBSQLCE();
            }

            GenericArmGUI.updateSplashState("Соединение с БД...", 0.4);
            // The remembered organization id is handed to user.getByLogin inside setUser, which
            // uses it to pick which organization the login opens.
            lastOrganizationID = Courier.NET.Properties.Settings.Default.lastAbnId;
            // A cancelled or abandoned login ends the process with exit code 0; nothing after this
            // line runs without an authorized user and organization.
            if (!authorizeAndSetUser(ref userLogin, ref userPassword, false)) Environment.Exit(0);
            // Notary organizations always run in simple mode, whatever the saved preference says.
            if (localOrganization.type == "Нотариат") IsSimpleMode = true;

            GenericArmGUI.updateSplashState("Загрузка описаний действий...", 0.45);
            // actionList must be assigned only after the first authorization: authorizeAndSetUser
            // treats a non-null actionList as a sign of re-login and then runs the account checks,
            // which need actions to exist.
            actionList = new CourierActions(this);
            actionList.loadActionsList("./config/" + getSetting("ProductInfo", "ActionsFileName", "actions.xml"));

            GenericArmGUI.updateSplashState("Загрузка полномочий ЭП...", 0.5);
            loadSignRights();

            GenericArmGUI.updateSplashState("Загрузка справочников...", 0.6);
            // The reference, list view and folder loaders call getAbnTypeRelatedFileName, which
            // reads localOrganization.type, so they must stay after authorization.
            loadReferenceCategories();

            GenericArmGUI.updateSplashState("Загрузка описаний списков...", 0.65);
            loadListViews();

            GenericArmGUI.updateSplashState("Загрузка описаний папок...", 0.7);
            loadFolders();

            Properties = new CourierProperties();

            GenericArmGUI.updateSplashState("Сверка версий критически-значимых файлов...", 0.75);

            // Skipped in developer mode; the same check can be started later with the
            // "#cc_checkfiles" link.
            if (!devMode) checkFileVersions(true);

            string plainProxyPwd = DBLoginForm.func1(getSetting("Connection", "ProxyPwd", ""));
            // When DBLoginForm.func1 gives a non-empty value that does not begin with a backtick,
            // the setting is overwritten with func1 applied to that value, and the settings file
            // is saved at once.
            if (plainProxyPwd != "" && !plainProxyPwd.StartsWith("`"))
            {
                // Перекодируем пароль прокси в настройках
                setSetting(settings, "Connection", "ProxyPwd", DBLoginForm.func1(plainProxyPwd));
                saveSettings();
            }

            ZipUtils.Force64Zip = getBoolSetting("Debug", "ForceZip64", false);
            if (ZipUtils.Force64Zip) RennefenLogger.info("Форсируем Zip64...");

            // Runs an action, so it needs actionList, which is loaded above.
            importRegistrationCardsBatch();

            UniFormatContainer.ProgramVersionLocal = ProductName + " " + ProductVersion;
            // Off unless Debug/MultiThreading is set to true in the settings.
            GenericArmAction.IsMultithreadingAllowed = getBoolSetting("Debug", "MultiThreading", false);
        }

        public static bool firstRunNewVersion = false;
        /// <summary>
        /// Only the executable name is used in this class, by updateCourierUpdaterFileStatic; the
        /// registry and mutex names are public for other code.
        /// </summary>
        public static string MAILCHECK_UTIL_EXE_NAME = "CourierMailboxWatcher.exe";
        public static string MAILCHECK_UTIL_REGKEY_NAME= "CourierNETMailboxWatcher";
        public static string MAILCHECK_UTIL_MUTEX_NAME = "Courier.NET.MailWatcher";
        public static string MAILCHECK_UTIL_ACTIVITY_MUTEX_NAME = "Courier.NET.CheckMail";
        /// <summary>
        /// When true, sendLetterToSupport returns false at once.
        /// </summary>
        public static bool GNIVCMode = false;

        protected static MNSFileParser mfp = null;
        private void loadReferenceCategories()
        {
            // Reads references.xml, or a variant named after the organization type when one
            // exists. For type "НП" that variant is "./config/references_НП.xml".
            referenceCategories = new CourierReferenceCategories(this);
            referenceCategories.loadFromXML(getAbnTypeRelatedFileName("./config/references.xml"));
        }


        private void checkDBSQLCE()
        {
            // The provider name is compared ignoring case, so "sqlce" also counts.
            if (dbProv.Equals("SQLCE", StringComparison.OrdinalIgnoreCase))
            {
                SQLCEDBUtils.checkDBSQLCE();
            }
            else
            {
                gui.showWarningMessage("Опция -checkdb используется только при работе с БД SQLCE!\r\nПри работе с SQLServer или иной БД, пользуйтесь встроенными средствами администрирования и диагностики - например, SQL Management Studio.");
            }
        }
        
        /// <summary>
        /// Delegates to the static version, which needs no engine instance and can also be called
        /// from elsewhere.
        /// </summary>
        protected override void updateUpdaterFiles()
        {
            updateCourierUpdaterFileStatic();
        }

        public static void updateCourierUpdaterFileStatic()
        {
            try
            {
                // The base updater files are refreshed first; any exception here, or in the steps
                // below, reaches the outer catch, which logs it and shows the message box.
                GenericArmEngine.updateUpdaterFilesStatic();

                // Обновление файлов утилиты проверки почтового ящика
                string urExeName = Path.GetFileNameWithoutExtension(MAILCHECK_UTIL_EXE_NAME);
                // A ".ex_" file is a staged replacement. The current .exe is deleted; if that
                // fails, running watcher processes are killed and the .exe is renamed to .exe.bak
                // (any older .bak is removed first). The staged file then takes the .exe name.
                if (File.Exists(urExeName + ".ex_"))
                {
                    try
                    { 
                        File.Delete(urExeName + ".exe"); 
                    }
                    catch (Exception)
                    {
                        try
                        {
                            var procurs = Process.GetProcessesByName(urExeName);
                            foreach (var p in procurs)
                            {
                                p.Kill();
                            }
                        }
                        catch (Exception exx)
                        {
                            RennefenLogger.error("Ошибка принудительной остановки процесса MailChecker", exx);
                        }
                        if (File.Exists(urExeName + ".exe.bak")) File.Delete(urExeName + ".exe.bak");

                        // File.Move fails when the target exists, which is why the older .bak is
                        // deleted just before.
                        File.Move(urExeName + ".exe", urExeName + ".exe.bak");
                    }
                    File.Move(urExeName + ".ex_", urExeName + ".exe");
                    try
                    {
                        RennefenLogger.info("Обновили файл CourierMailWatcher.exe до версии " + FileVersionInfo.GetVersionInfo(urExeName + ".exe").FileVersion);
                    }
                    catch{}
                }
            }
            catch (Exception ex)
            {
                RennefenLogger.error("Ошибка обновления апдейтера и связанных файлов", ex);
                MessageBox.Show("Возможно, программе не удалось обновить утилиту обновления.\r\nПри возникновении проблем с дальнейшим обновлением, обратитесь в Службу Поддержки!", "Проблема при обновлении", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            

        }

        /// <summary>
        ///
        /// "выполняет процесс авторизации пользователя, пока не получит валидные данные"
        ///
        /// </summary>
        /// <param name="userLogin"></param>
        /// <param name="userPassword"></param>
        /// <param name="hintUserLogin"></param>
        public bool authorizeAndSetUser(ref string userLogin, ref string userPassword, bool hintUserLogin)
        {
            // The loop repeats until setUser succeeds. The user can end it by cancelling the
            // password prompt or by declining the retry dialog; both return false.
            CourierGUI cgui = GenericArmGUI.getInstance() as CourierGUI;
            bool authorized = false;
            while (!authorized)
            {
                try
                {
                    authorizeUser(ref userLogin, ref userPassword, hintUserLogin);
                    setUser(userLogin, userPassword);
                    authorized = true;
                }
                catch (Exception ex)
                {
                    // After a failure, the cached password for this login is removed and
                    // userPassword is cleared, so the next authorizeUser call has no password to
                    // reuse.
                    RennefenLogger.error("Ошибка соединения-авторизации", ex);

                    // удаляем сохраненные кэндидаты пароля, чтобы повторное подключение
                    // проводилось с новым запросом пароля.
                    if (cachedLoginPwds.ContainsKey(userLogin))
                    {
                        cachedLoginPwds.Remove(userLogin);
                    }
                    userPassword = null;

                    string displayMsg = ex.Message;

                    // Cancellation is recognised only by this exact message text.
                    if (displayMsg == "Отмена авторизации пользователем")
                    {
                        cgui.showWarningMessage("Авторизация прервана (не введен пароль либо нажата кнопка \"Отмена\")");
                        return false;
                    }

                    string tip = "Возможно, Вы ввели неправильный логин/пароль.";

                    // The hint is chosen by else-if in order: a message naming sqlceme35.dll, then
                    // an SQLCE adapter, then a message containing a corruption word. Only the
                    // first match applies.
                    if (displayMsg.Contains("sqlceme35.dll"))
                    {
                        tip = "Обычно ошибка о невозможности загрузки sqlceme35.dll означает, что Вы не установили VC2008 SP1 Runtime - он приложен в дистрибутиве, также Вы можете скачать его с сайта Microsoft, либо установить SQLCE3.5 SP2 Runtime, включающий в себя VC2008 SP1 Runtime.";
                    }
                    else if (dbAdapter is CourierSQLCEDBAdapter)
                    {
                        tip = "Убедитесь. что у Вас есть права на запись к рабочему каталогу АРМ, и файл courier6.sdf присутствует в нем.";
                    }
                    else if (displayMsg.Contains("поврежден") || displayMsg.Contains("corrupted"))
                    {
                        // On the SQLCE provider the user may run the repair tool right away. A
                        // successful repair replaces the message and clears the hint, and the
                        // retry dialog below follows.
                        if ((dbProv.Equals("SQLCE", StringComparison.OrdinalIgnoreCase) && cgui.showWarningDlg(displayMsg + "\r\n\r\nЗапустите АРМ из командной строки с опцией -checkdb, чтобы проверить целостность БД и при необходимости восстановить ее.\r\nТакже, можно попытаться продиагностировать и восстановить БД прямо сейчас.\r\nЗапустить утилиту диагностики и восстановления БД?")))
                        {
                            if (SQLCEDBUtils.checkDBSQLCE())
                            {
                                displayMsg = "Была произведена диагностика и восстановление корректности структуры БД.";
                                tip = "";
                            }
                        }
                    }

                    // Declining the retry ends the loop with false; agreeing loops back to
                    // authorizeUser.
                    if (!cgui.showErrorDlg(displayMsg
                    + "\r\n" + tip + "\r\n"
                    + "Повторить попытку соединения с БД?", 
                    "Ошибка соединения с БД"))
                    {
                        return false;
                    }
                }
            }

            // Reached only after success. The password is cached for the login, and the
            // organization id is saved in user settings so the next start opens the same
            // organization.
            setCachedPasswordForLogin(userLogin, userPassword);

            lastOrganizationID = localOrganization.Id;
            Courier.NET.Properties.Settings.Default.lastAbnId = lastOrganizationID;
            Courier.NET.Properties.Settings.Default.Save();

            // если АРМ только загружается, то OK
            // если уже авторизирован - то при каждом вызове будет бесконечный цикл!!!
            // поэтому сверяем actionList с null (доступен только после полной инициализации)
            // тем самым, выполнение кода будет только при повторной авторизации (смене пользователя)
            if (actionList != null && LocalOrganization.type == "НП")
            {
                // These checks run only on re-login and only for organizations of type "НП".
                checkForGP3Account();
                checkForFSSAccount();
                checkForPortalAccount();
                checkForSverkaAccount();
            }

            return true;
        }

        public void checkForSverkaAccount()
        {
            // The whole offer is skipped when no portal URL is configured, when the organization
            // has no code, or when SverkaAsked already holds any value.
            string svURL = getSetting("SverkaParams", "SOEDHTTPPortalURL");
            if (String.IsNullOrEmpty(svURL)) return;
            
            if (String.IsNullOrEmpty(LocalOrganization.code)) return;
            CourierAbonent tmpAbn = LocalOrganization;
            var asked = tmpAbn.getExtProperty("SverkaAsked");
            if (!String.IsNullOrEmpty(asked)) return;

            // An account counts as existing only when it has the same code, the type
            // "СверкаКлиент", and is neither deleted nor blocked.
            CourierAbonent sverkaAbn = CourierAbonent.get<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE=@param2 AND ABN_DELETED=0 AND ABN_BLOCKED=0", tmpAbn.code, "СверкаКлиент");
            if (sverkaAbn == null)
            {
                int reply = gui.showCustomDlg("Новый сервис", "ktip.png", "Предлагаем создать учетную запись для Участника Сверки с Контрагентами (новый сервис).\r\nСоздать учетную запись?", new [] {"Да|ok.png", "Нет|no.png", "Возможно, позже|history.png"});
                // Reply 1 (Yes) runs the create action and marks the offer as asked only if that
                // action succeeds. Reply 2 (No) stores "false", which also stops future offers.
                // Any other reply, such as "later", stores nothing, so the question comes back at
                // the next check.
                switch (reply)
                {
                    case 1:
                        if (performAction("SVERKA_CREATE_ACCOUNT CURRENT"))
                        {
                            tmpAbn.setExtInfoProperty("SverkaAsked", "true");
                        }
                        break;
                    case 2:
                        tmpAbn.setExtInfoProperty("SverkaAsked", "false");
                        break;
                    default:
                        break;
                }
            }

            // User settings are saved whether or not the dialog was shown.
            Courier.NET.Properties.Settings.Default.Save();

        }

        public void checkForFSSAccount()
        {
            CourierAbonent tmpAbn = LocalOrganization;
            // Without an FSS registration number in the extended properties, nothing is checked.
            string fssRegn = tmpAbn.getExtProperty("FSSRegNum");
            if (String.IsNullOrEmpty(fssRegn)) return;

            // проверяем, есть ли для этой организации учетная запись ФСС
            CourierAbonent fssAbnForParent = CourierAbonent.get<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE=@param2 AND ABN_DELETED=0 AND ABN_BLOCKED=0", fssRegn, "КлиентФСС");
            // An undeleted, unblocked "КлиентФСС" abonent whose code equals the registration
            // number means a separate account already exists.
            if (fssAbnForParent != null) return;

            // Если здесь, значит учетной записи для этой организации нет
            suggestCreateFSSAccount();
        }

        private void suggestCreateFSSAccount()
        {
            // The user only gets an informational message; the clone action runs right after it
            // without asking.
            gui.showWarningMessage("Данная учетная запись содержит данные клиента ФСС.\r\nТеперь обмен с ФСС будет производиться в отдельной учетной записи.\r\nБудет создана отдельная учетная запись со всеми документами (при наличии).");
            performAction("CLONE_FOR_FSS");
        }

        /// <summary>
        /// Проверяем наличие "правильных" учетных записей (архива и рабочей) для абонентов ГП3
        /// т.е. когда в старой учетной записи есть данные только для ГП3 (RSM АРМ), но нет данных для RU.
        /// </summary>
        public void checkForGP3Account()
        {
            // Order: an account that is already the new archive kind stops the check. Otherwise a
            // matching archive account is looked up. If one is found, switching to it is offered
            // (for "НП"). If none exists but one is needed, it is cloned. Because a found id skips
            // cloning, switching does not lead to creating another copy.
            GP3MigratorHelper gp3h = new GP3MigratorHelper(this);
            CourierAbonent currAbn = LocalOrganization;

            // Если эта учетная запись - архивная - никаких дальнейших проверок не производим.
            if (gp3h.isNewGP3Account(currAbn)) return;

            // проверим, есть ли запись с данными ГП3 для этой (текущей) учетной записи.
            int? gp3Id = gp3h.findGP3AccountForOldAbn(currAbn);

            // "gp3Id is int" is true exactly when the nullable id has a value.
            if (gp3Id is int && currAbn.type == "НП")
            {
                // если запись ГП3 есть, предлагаем перейти в нее (только для НП).
                suggestSwitchToGP3Account((int)gp3Id);
            }

            // Если учетной записи ГП3 для этой оганизации нет, а она нужна, т.е.у организации есть действия с ГП3,
            // нужно создать ее.
            if (gp3h.isGP3AccountNeeded(currAbn) && !(gp3Id is int))
            {
                performAction("CLONE_FOR_GP3");
            }
        }


        private void suggestSwitchToGP3Account(int gp3Id)
        {
            // The switch happens only when the user agrees in the dialog, and never while the app is
            // restarting for an update.
            if (gui.showWarningDlg("Внимание!\r\nВы хотите перейти в архивную учетную запись.\r\nАрхивные учётные записи предназначены только для просмотра ранее отправленных документов, квитанций/протоколов, а также получения оставшихся квитанций/протоколов и Требований НО.\r\nВсё равно перейти в архивную учётную запись?"))
            {
                // A restart for an update that begins while the dialog is open also cancels the
                // switch.
                if (CourierGUI.isRestartingForUpdateApp) return;

                string login = User.login; // до logoff он сбрасывается
                switchUserAccount(ref login, gp3Id);
            }
        }

        public void checkForPortalAccount(){
           // Only "НП" organizations are moved. The move happens only while MailServer/HttpPortal
           // is "false" (its default), so it happens at most once.
           if(this.localOrganization.type != "НП")
               return;
           if(getSetting("MailServer", "HttpPortal", "false").Trim().Equals("false", StringComparison.CurrentCultureIgnoreCase)){
               string currentInn = this.localOrganization.code;
               // Portal/INNCodes is a comma-separated list of code prefixes. For example, with
               // "78,47", code "7812345678" matches. An empty entry, such as one left by a
               // trailing comma, matches any code, because every string starts with the empty
               // string.
               if(getSetting("Portal", "INNCodes").Split(',').ToList().Any(s => currentInn.StartsWith(s))){
                   this.getGUI().showMessage("Программа переведена на работу с новым сервисом обмена сообщениями с ФНС.\r\nПроверьте корректность перевода, выполнив обмен сообщениями.\r\nПодробности в новостях проекта.");
                   this.setSetting("MailServer", "HttpPortal", "true");
                   this.saveSettings();
               }
           }
        }

        /// <summary>
        /// Смотрим - есть ли файл с именем, прикрепленным к типу организации, если есть - используем его;
        /// в противном случае - возвращаем исходное имя
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string getAbnTypeRelatedFileName(string filename)
        {
            // The type suffix goes before the last dot. For type "НП", "./config/folders.xml"
            // becomes "./config/folders_НП.xml" and is used only if that file exists. A name with
            // no dot, or with its only dot at index 0, is returned unchanged.
            int extsep = filename.LastIndexOf(".");
            if (extsep <= 0) return filename;
            string abnTypeFilename = filename.Substring(0, extsep) + "_" + localOrganization.type + filename.Substring(extsep);
            if (File.Exists(abnTypeFilename)) return abnTypeFilename;
            return filename;
        }

        public void loadListViews()
        {
            listViews = new CourierDocListViews(this);
            listViews.loadFromXML(getAbnTypeRelatedFileName("./config/ListViews.xml"));
        }

        public void loadFolders()
        {
            folders = new CourierFolders(this);
            folders.loadFromXML(getAbnTypeRelatedFileName("./config/folders.xml"));
        }

        /// <summary>
        /// Unlike the other loaders, the sign rights file does not depend on the organization type.
        /// </summary>
        public void loadSignRights()
        {
            signRights = new CourierSignRights(this);
            signRights.loadFromXML("./config/SignRights.xml");
        }


		public static bool isOneWindowMode() {
			// "TRUE" is compared ignoring case; this static call relies on Instance already being
			// set.
			return Instance.getSetting("MailServer", "OneWindowMode").Equals("TRUE", StringComparison.OrdinalIgnoreCase);
		}
	
        public void setUserWithoutRelogin(CourierUser user)
        {
            // No database reconnect or credential change happens here; the organization is chosen
            // through the GUI from the user's abnId.
            this.user = user;
            gui.setLocalOrganization(CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", user.abnId));
        }

        public void setUser(string userLogin, string userPassword, int lastOrganizationID)
        {
            // The stored id is read by user.getByLogin inside setUser to choose the organization.
            this.lastOrganizationID = lastOrganizationID;
            setUser(userLogin, userPassword);
        }
        
        /// <summary>
        /// Устанавливаем пользователя, под которым входим в систему, по логину и паролю. Этот метод также устанавливает 
        /// адаптер, соединение с БД, localOrganization и ее localOrg-версию.
        /// </summary>
        /// <param name="userLogin">логин пользователя</param>
        /// <param name="userPassword">пароль пользователя</param>
        public void setUser(string userLogin, string userPassword)
        {
            try
            {
                // Clearing user first means a failure later in this method leaves no half-set user
                // behind.
                user = null;
                try
                {
                    // An open connection is closed before the connection string changes; errors
                    // while closing are ignored.
                    if ((conn != null) && (conn.State == ConnectionState.Open)) getDBConnection().Close();
                }
                catch (Exception) { }

                // The connection string is rebuilt with the new credentials before the database
                // object and the user are created, so both use the new login.
                dbAdapter.updateConnStringForUser(userLogin, userPassword);
                Database = new CourierDB(this);
                user = new CourierUser(getDBConnection());
                user.getByLogin(userLogin, lastOrganizationID);

                // If no active user is found, the saved login is reset to "sa" before throwing, so
                // the next start offers the sysadmin login.
                if ((user == null) || (user.login == null))
                {
                    Courier.NET.Properties.Settings.Default.UserDBLogin = "sa";
                    Courier.NET.Properties.Settings.Default.Save();
                    throw new Exception("Не обнаружено активного пользователя с логином " + userLogin);
                }
                // Only on SQLCE: a sysadmin login without admin rights gets ADMIN for this
                // session, added both to the list and to the map that calcActionState reads. Every
                // other user whose role is named "Без прав" is refused.
                if (Instance.isUserSysadmin(user.login) && dbProv.Equals("SQLCE", StringComparison.OrdinalIgnoreCase) && !user.isAdmin())
                {
                    gui.showWarningMessage("Вы зашли под логином сисадмина (sa), но у Вас нет административных полномочий.\r\nОни будут автоматически присвоены Вам на время сессии. Зайдите в настройки полномочий и задайте себе нужные права.");
                    user.getUserRole(false).grantedActions.Add("ADMIN");
                    user.getUserRole(false).grantedActionsMap.Add("ADMIN", "ADMIN");
                }
                else
                {
                    if (user.getUserRole(false).Name.Equals("Без прав")) throw new Exception("Данный пользователь не имеет права входить в систему!");
                }

                // DBHelper is static and shared by all callers, so it is pointed at the new
                // connection and engine on every login.
                DBHelper.ConnectionString = dbAdapter.ConnectionString;
                DBHelper.DBEngine = this;
                filestore = Instance.getFileStore();

                localOrganization = new CourierAbonent(getDBConnection());
                localOrganization.getById(user.abnId);
                // An organization that is deleted, blocked or not local refuses the login. The
                // exception is a sysadmin, who may continue and may choose to reactivate it;
                // without this, the sysadmin could not log in at all once every account is
                // inactive.
                if ((localOrganization == null) || (localOrganization.isDeleted) 
                    || (localOrganization.isBlocked) || (!localOrganization.isLocal()))
                {
                    // Если вошли под логином системного администратора, выводим сообщение о некорректном
                    // абоненте и предлагаем его активировать. Если не выводить сообщения, то САДМИН не сможет
                    // войти в АРМ вообще, если удалены все учетные записи, т.е. бесконечно перезапускается вход
                    if (Instance.isUserSysadmin(user.login))
                    {
                        if (gui.showWarningDlg("Вы зашли под логином пользователя-администратора, который закреплен за неактивной (удаленной, блокированной и т.д.) организацией.\r\nВам будет позволено работать с БД (в том числе, администрирование абонентов и пользователей), однако помните, что текущая организация НЕАКТИВНА!\r\nАктивировать текущую организацию " + localOrganization.Name + "?"))
                        {
                            localOrganization.isBlocked = false;
                            localOrganization.isDeleted = false;
                            localOrganization.update();
                        }
                    }
                    else
                    {
                        // The saved login is switched to the sysadmin login before the exception,
                        // so the next attempt starts from an account that can still get in.
                        Courier.NET.Properties.Settings.Default.UserDBLogin = getSysadminLogin();
                        Courier.NET.Properties.Settings.Default.Save();
                        userLogin = getSysadminLogin();
                        throw new Exception("Организация " + localOrganization.Name + " является неактивной (удалена, заблокирована, либо не относится к числу локальных)!");
                    }
                }
                // The EGRN operator and password from the EGRNParams settings section are copied
                // into the organization's extended properties. They are written only when the
                // stored value is blank or different.
                var oper = getSetting("EGRNParams", "Operator", "NWUDC");
                var pass = getSetting("EGRNParams", "Password", "<EGRN_PASSWORD>");
                        
                if (string.IsNullOrWhiteSpace(localOrganization.getExtProperty("EGRN_SOS")) ||
                    localOrganization.getExtProperty("EGRN_SOS") != oper)
                {
                    localOrganization.setExtInfoProperty("EGRN_SOS", oper);  
                }
                if (string.IsNullOrWhiteSpace(localOrganization.getExtProperty("EGRNPWD")) ||
                    localOrganization.getExtProperty("EGRNPWD") != pass)
                {
                    localOrganization.setExtInfoProperty("EGRNPWD", pass);
                }
            }
            catch (Exception ex)
            {
                // Every failure above is wrapped with the prefix "Ошибка соединения с БД: " and
                // the saved login reset to "sa"; authorizeAndSetUser shows this wrapped message.
                Courier.NET.Properties.Settings.Default.UserDBLogin = "sa";
                Courier.NET.Properties.Settings.Default.Save();
                throw new Exception("Ошибка соединения с БД: " + ex.Message, ex);
            }

            Courier.NET.Properties.Settings props = Courier.NET.Properties.Settings.Default;
            props.UserDBLogin = userLogin;
            // The password is kept in user settings only when RememberPassword is on; otherwise
            // any stored one is cleared.
            if (props.RememberPassword) props.DBPWD = userPassword;
            else props.DBPWD = "";
            props.Save();

        }

        /// <summary>
        /// Внутренний метод для обслуживания проверки обновлений в фоновом режиме
        /// </summary>
        /// <param name="reqVersion"></param>
        public override void setRequiredAppVersion(string reqVersion)
        {
            // LastVersion is only assigned here and not saved; the version comparison is the same
            // one the update thread uses.
            Courier.NET.Properties.Settings.Default.LastVersion = reqVersion;
            addWarningForRequiredAppVersion(reqVersion);
        }
        
        /// <summary>
        /// Метод проверки наличия новых обновлений при старте АРМ. Стартует отдельный поток для этих целей.
        /// </summary>
        public void checkForUpdates()
        {
            // The work runs on a background thread, so the check never blocks startup and does not
            // keep the process alive. Every GUI change goes through Invoke.
            updatesCheckThread = new Thread(() =>
            {
                try
                {
                    string lastVersion = Courier.NET.updates.UpdatesLoader.getLastVersion();
                    // An empty answer from the update server ends the thread without any message.
                    if (string.IsNullOrEmpty(lastVersion)) return;

                    addWarningForRequiredAppVersion(lastVersion);

                }
                catch (Exception ex)
                {
                    RennefenLogger.warn("Ошибка проверки обновлений: " + ex.Message);
                    // A failure turns the status label red through setErrorLabelForNewsUpdates.
                    setErrorLabelForNewsUpdates("обновления");
                }
                getGUI().Invoke((MethodInvoker)(() =>
                {
                    CourierNETMainForm mainForm = MelveLin.GUI.GenericArmGUI.mainForm as CourierNETMainForm;
                    // The label is hidden only if no error has turned it red, because the news
                    // thread may have failed on the same label.
                    if (mainForm.newsloadLabel.ForeColor != Color.Red)
                        mainForm.newsloadLabel.Visible = false;
                }));
            });
            updatesCheckThread.IsBackground = true;
            updatesCheckThread.Start();
        }

        /// <summary>
        /// Загрузка Карточек регистрациии Сертификатов ключей проверки ЭП
        /// "если файлы поддерживаемого формата (есть в каталоге RegistrationCards)"
        /// </summary>
        public void importRegistrationCardsBatch()
        {
            // The folder is looked up under the application's startup path, not the current
            // directory. The import action runs only when the folder exists.
            string rcDirPath = System.Windows.Forms.Application.StartupPath + "\\RegistrationCards";
            if(!Directory.Exists(rcDirPath)) { return;}
            performAction("IMPORT_LANLENOR_CARD IMPORT_ALL");
        }
       
        /// <summary>
        /// Сравнение последней версии с текущей -> вывод "опционального вызова обновления с запущенной утилитой проверки обновлений" если последняя больше текущей
        /// </summary>
        /// <param name="lastVersion"></param>
        private void addWarningForRequiredAppVersion(string lastVersion) {
            // A plain string comparison is the fallback. Version comparison replaces it when both
            // strings parse as versions of 2 to 4 numeric parts. For example, "6.10.0" against
            // "6.9.0" is less as strings but greater as versions.
            int cr = lastVersion.CompareTo(ProductVersion);
            try
            {
                Version lastVer = new Version(lastVersion);
                Version currentVer = new Version(ProductVersion);
                cr = lastVer.CompareTo(currentVer);
            }catch(Exception ee){
                RennefenLogger.warn("Ошибка сравнения актуальной версии [" + lastVersion + "] и текущей [" + ProductVersion + "]: " + ee.Message);
            }

            // Only a strictly newer version reacts. The warning and the "UPDATE" action are
            // marshalled to the UI thread, because this method is also called from the
            // update-check thread.
            if (cr>0)
            {
                CourierGUI gui = getGUI();
                gui.Invoke((MethodInvoker)(()=>
                {
                    gui.showWarningMessage("Имеются новые обновления до версии " + lastVersion + " (текущая версия " + ProductVersion + ").\r\nДля корректной работы нужно обновить программу.");
                    Instance.performAction("UPDATE");
                }));

            }

        }

        public void checkBackupFolderSize()
        {
            // The relative folder "backup" is created if missing, so the size check itself never
            // fails on an absent folder.
            string backupFolder = @"backup";
            if (!Directory.Exists(backupFolder)) Directory.CreateDirectory(backupFolder);
            DirectoryInfo bfi = new DirectoryInfo(backupFolder);
            FileInfo[] bfiles = bfi.GetFiles("backup_*.7z");
            long totalSize = 0;
            foreach (FileInfo fi in bfiles)
            {
                totalSize += fi.Length;
            }

            // Byte totals are turned into whole megabytes by integer division. For example,
            // 157286400 bytes becomes 150 MB, which is above the default limit of 100 and adds the
            // warning.
            int warnSize = getIntSetting("GUI", "BackupWarningSize", 100); // Мб
            totalSize = totalSize / 1024 / 1024;
            if (totalSize > warnSize)
            {
                // The doubled braces in the interpolated string give literal braces. The resulting
                // {text|#cc_action_BACKUP MANAGE} link is later run through performWebAction.
                getGUI().addGenericWarning($"Общий размер имеющихся резервных копий {totalSize}MB. Рекомендуем запустить {{Менеджер Бэкапов|#cc_action_BACKUP MANAGE}} для удаления неактуальных версий.");
            }
            
        }

        public void checkForNews()
        {
            newsCheckThread = new Thread(() =>
            {
                try
                {
                    // This sets the process-wide default proxy with the current Windows
                    // credentials, so every later WebRequest in the application uses it too.
                    WebRequest.DefaultWebProxy = new WebProxy() { UseDefaultCredentials = true };
                    HttpWebRequest newsHWR = (HttpWebRequest)WebRequest.Create(Path.Combine(Instance.UpdatesURL, "news.xml"));
                    newsHWR.Method = "GET";
                    HttpWebResponse newsHWRResp = null;
                    try
                    {
                        newsHWRResp = (HttpWebResponse)newsHWR.GetResponse();
                    }
                    catch (WebException)
                    {                        
                        // A failed request only marks the label red and ends the thread.
                        setErrorLabelForNewsUpdates("новости");
                        return;
                    }
                    // only the date is read: the closed response gives its connection back (two to the update site)
                    string newsEtag = newsHWRResp.LastModified.Ticks.ToString();
                    newsHWRResp.Close();
                    // No news is stored or shown while the application is closing or restarting
                    // for an update.
                    if (CourierGUI.isShuttingDown || CourierGUI.isRestartingForUpdateApp) return;

                    // Decision: with no stored tag, or a different tag, the news is treated as
                    // new. With the same tag, it is shown again only if it was never marked as
                    // viewed; otherwise the thread returns.
                    if (Courier.NET.Properties.Settings.Default.NewsEtag != "")
                    {
                        if (Courier.NET.Properties.Settings.Default.NewsEtag == newsEtag)
                        {
                            if (!Courier.NET.Properties.Settings.Default.LastNewsViewed)
                            {
                                // Значит есть непрочитанные новости! Это надо показать!
                            }
                            else return; // Если новости просмотрены, то ничего делать не надо
                        }
                    }

                    // Запоминаем новости как НЕпросмотренные
                    Courier.NET.Properties.Settings.Default.LastNewsViewed = false;
                    // The news is stored as unviewed together with its tag before the GUI is
                    // notified, so it is offered again at the next start until it is marked
                    // viewed.
                    Courier.NET.Properties.Settings.Default.NewsEtag = newsEtag;
                    Courier.NET.Properties.Settings.Default.Save();

                    // On the UI thread: a warning line with a link to the NEWS folder, a message
                    // box, and then the NEWS folder is opened.
                    getGUI().Invoke((MethodInvoker)(() =>
                        {
                            getGUI().addGenericWarning("Имеются непросмотренные {новости|#cc_select_folder_NEWS}.");
                            getGUI().showMessage("Имеются непросмотренные новости. Пожалуйста, ознакомьтесь с ними!");
                            // Если есть новости - автоматом перейти в раздел новостей
                            getGUI().selectFolder("NEWS");
                        }));
                }
                catch
                {
                    // Any other failure, including one inside the GUI call, also ends with the red
                    // label.
                    setErrorLabelForNewsUpdates("новости");
                }
                getGUI().Invoke((MethodInvoker)(() =>
                {
                    CourierNETMainForm mainForm = MelveLin.GUI.GenericArmGUI.mainForm as CourierNETMainForm;
                    if (mainForm.newsloadLabel.ForeColor != Color.Red)
                        mainForm.newsloadLabel.Visible = false;
                }));
            });
            newsCheckThread.IsBackground = true;
            newsCheckThread.Start();
        }

        /// <summary>
        /// The news and update threads share one label. If it is already red from the other thread,
        /// the text becomes the combined failure message. For example, updates fail first and show
        /// "обновления"; a later news failure replaces that with "новости/обновления".
        /// </summary>
        private void setErrorLabelForNewsUpdates(string content)
        {
            getGUI().Invoke((MethodInvoker)(() =>
            {
                CourierNETMainForm mainForm = MelveLin.GUI.GenericArmGUI.mainForm as CourierNETMainForm;
                mainForm.newsloadLabel.Visible = true;
                mainForm.newsloadLabel.Text = (mainForm.newsloadLabel.ForeColor == Color.Red) ? 
                    "Не удалось проверить новости/обновления!" : 
                    "Не удалось проверить " + content + "!";
                mainForm.newsloadLabel.ForeColor = Color.Red;
            }));
        }

        public override string getUserSupportIdentifier()
        {
            try
            {
                // Any failure, such as no organization yet during startup, yields "неизвестно"
                // instead of an exception.
                return localOrganization.code;
            }
            catch
            {
                return "неизвестно";
            }
        }


        /// <summary>
        /// Each thread is interrupted and then aborted, each in its own try. Any exception,
        /// including one from a thread that was never started, is swallowed, so the remaining
        /// threads are still stopped.
        /// </summary>
        public void killThreads()
        {
            try
            {
                newsCheckThread.Interrupt();
                newsCheckThread.Abort();
            }
            catch { }
            try
            {
                updatesCheckThread.Interrupt();
                updatesCheckThread.Abort();
            }
            catch { }
            try
            {
                if (mailCheckThread != null) 
                    mailCheckThread.Abort();
            }
            catch { }
        }

        public List<CourierAbonent> getLocalAbonents()
        {
            // Local account types, excluding deleted ones and sorted by code. dbAdapter.SQLFALSE
            // supplies the provider's literal for false. Blocked accounts are not excluded here.
            return CourierAbonent.getAll<CourierAbonent>("ABN_TYPE IN ('НП', 'Страхователь', 'Администратор', 'КлиентСФ', 'Респондент', 'Нотариат', 'КлиентФСС') AND ABN_DELETED="+dbAdapter.SQLFALSE, "ABN_CODE");
        }

        public List<CourierAbonent> getLocalAbonents(string userName)
        {
            var prms = new List<object>();
            prms.Add(userName);

            // Only active accounts joined to the named user, with the user also not deleted. This
            // type list is shorter than in the parameterless overload: it has no "Нотариат" or
            // "КлиентФСС". The user name is passed as @param1, not written into the SQL text.
            List<CourierAbonent> abonents = CourierAbonent.select<CourierAbonent>(@"SELECT ABONENTS.*, USER_LOGIN, USER_NAME FROM ABONENTS 
                INNER JOIN USERS ON USER_ABN_ID=ABN_ID
                WHERE USER_NAME=@param1 AND ABN_TYPE IN ('НП','Страхователь', 'Администратор', 'КлиентСФ', 'Респондент') AND ABN_DELETED=CAST(0 as bit) AND ABN_BLOCKED=CAST(0 as bit)
                AND USER_DELETED=CAST(0 as bit) ORDER BY ABN_NAME ASC, ABN_TYPE ASC, USER_NAME ASC", prms.ToArray());

            return abonents;
        }

        public List<CourierAbonent> getLocalAbonents(string userName, string abnType)
        {
            List<CourierAbonent> localOrgs = getLocalAbonents(userName);

            List<CourierAbonent> filteredOrgs = new List<CourierAbonent>();
            foreach (CourierAbonent abn in localOrgs)
            {
                // Filtering is done in memory and ignores case; abonents with a null type are
                // skipped.
                if ((abn.type != null) && (abn.type.Equals(abnType, StringComparison.OrdinalIgnoreCase))) filteredOrgs.Add(abn);
            }


            return filteredOrgs;
        }

        public List<CourierAbonent> getRemoteAbonents()
        {
            // Uses the type-specific subclass from getLocalOrganizationExt, so the contragent list
            // depends on the organization type.
            return getLocalOrganizationExt().getAvailableContragents();
        }


        public CourierGUI getGUI()
        {
            return gui;
        }

        public override void calcActionState(GenericArmAction action, List<IGenericArmDocument> selectedDocs)
        {
            // The role's action map is the source of permissions for the base overload.
            Dictionary<string, string> grantedActions = user.getUserRole(false).grantedActionsMap;
            // Action имеет смысл только для определенного типа АРМ (НП, СФ и т.д.)
            if (!string.IsNullOrEmpty(action.abnType) && action.abnType != localOrganization.type)
            {
                // An action bound to another organization type is hidden, disabled and not
                // advertised, whatever the user's rights. An action with an empty abnType applies
                // to every type.
                action.ActionVisible = false;
                action.ActionEnabled = false;
                action.ActionAdvertised = false;
                return;
            }

            calcActionState(action, grantedActions, selectedDocs);
        }

        public bool switchUserAccount(ref string userLogin)
        {
            // Falls back to the organization remembered from the last login.
            return switchUserAccount(ref userLogin, lastOrganizationID);
        }

        public bool switchUserAccount(ref string userLogin, int preferableOrganizationId)
        {
            // Сохраняем состояния списков
            Courier.NET.Properties.Settings.Default.ListViewsState = GenericArmEngine.ListViews.saveState(Courier.NET.Properties.Settings.Default.ListViewsState);

            string userPassword = "";
            // An empty login stops the switch, but only after the list state was already saved.
            if (string.IsNullOrEmpty(userLogin)) return false;
            lastOrganizationID = preferableOrganizationId;

            // Passing true asks authorization to pre-fill the given login. On failure the current
            // GUI is left as it was.
            if (!authorizeAndSetUser(ref userLogin, ref userPassword, true))
            {
                return false;
            }

            // Certificate warnings come before the GUI reload and can block with dialogs until
            // dismissed.
            warnAboutCertsExpiration();

            reloadGUI();
            return true;
        }

        public void reloadGUI()
        {
            try
            {
                // Update GUI
                gui.LocalOrgTreeView.selectAbonent(localOrganization.Id);
                // Order matters: references, list views and folders are reloaded for the new
                // organization type, and the saved list view state is reapplied right after the
                // list views it belongs to.
                gui.RemoteOrgTreeView.fillTree(getRemoteAbonents());

                loadReferenceCategories();

                loadListViews();
                gui.loadListViewsState();
                loadFolders();

                gui.GUIControls.fillUtilityMenuItems(Settings.GetElementsByTagName("Util"),
                    LocalOrganization.type,
                    ((MelveLin.GUI.GenericArmGUI.mainForm as CourierNETMainForm).RunUtilsBtn));

                // BeginUpdate and EndUpdate wrap the folder rebuild so the tree repaints once
                // instead of once per node.
                gui.MainFoldersTree.FoldersTree.BeginUpdate();

                gui.loadFoldersTree();
                // Counts are limited to documents this organization sent or received. For Id 42
                // the filter is "(DOC_SENDER_ABN_ID=42 OR DOC_RECIPIENT_ABN_ID=42)".
                gui.MainFoldersTree.hotCounterCurrAbnFilter = "(DOC_SENDER_ABN_ID=" + LocalOrganization.Id + " OR DOC_RECIPIENT_ABN_ID="
                + LocalOrganization.Id + ")";
                gui.MainFoldersTree.refreshHotCount();


                gui.MainFoldersTree.FoldersTree.EndUpdate();

                gui.updateMainFormCaption();

                gui.fillReferenceSubmenu();

                // When the root node is already selected, selectFolder forces the document list to
                // refresh; otherwise selectGUIFolder moves the tree selection to DOCMAIN.
                if (gui.MainFoldersTree.FoldersTree.SelectedNode == gui.MainFoldersTree.FoldersTree.Nodes[0])
                {
                    gui.selectFolder("DOCMAIN");
                }
                else
                {
                    gui.selectGUIFolder("DOCMAIN");
                }
            }
            catch (ObjectDisposedException ode)
            {
                // An ObjectDisposedException while the application is closing is expected and only
                // logged; at any other time it is shown to the user.
                if (Application.OpenForms.Count == 0 || Application.OpenForms[0].Disposing
                    || Application.OpenForms[0].IsDisposed)
                {
                    RennefenLogger.info("Штатное исключение при попытке обновить GUI в момент его деструкции при закрытии приложения.");
                }
                else
                {
                    gui.showErrorMessage("Ошибка обновления GUI", ode);
                }
            }
        }

        public override bool performWebAction(string link)
        {
            bool actionPerformed = false;
            try
            {
                // Both link styles are accepted: "COURIER_COMMAND_" is rewritten to "#cc_" before
                // unescaping. Everything before the first '#' is dropped, and a link without '#'
                // returns false.
                link = link.Replace("COURIER_COMMAND_", "#cc_");

                link = System.Uri.UnescapeDataString(link);
                int ind = link.IndexOf('#');
                if (ind < 0) return actionPerformed;
                link = link.Substring(ind);
                // Any link starting with "#cc_" returns true, even when no branch below recognises
                // it.
                if (link.StartsWith("#cc_"))
                {
                    actionPerformed = true;
                    if (link.StartsWith("#cc_select_folder_"))
                    {
                        // The prefix lengths are 18 for "#cc_select_folder_", 11 for "#cc_action_"
                        // and 16 for "#cc_switch_user_". For example, "#cc_action_BACKUP%20MANAGE"
                        // yields the action "BACKUP MANAGE"; the second unescape at this point
                        // also handles doubly escaped names.
                        string folderName = link.Substring(18);
                        gui.selectGUIFolder(folderName);
                    }
                    else if (link.StartsWith("#cc_action_"))
                    {
                        string actionName = link.Substring(11);
                        actionName = System.Uri.UnescapeDataString(actionName);
                        performAction(actionName);
                    }
                    else if (link.StartsWith("#cc_switch_user_"))
                    {
                        string userdata = link.Substring(16);
                        // The last underscore separates login from organization id, so logins may
                        // contain underscores. For example, "ivan_petrov_17" gives login
                        // "ivan_petrov" and id 17. A non-numeric id becomes 0. With no underscore
                        // at all, Substring throws and the outer catch shows an error.
                        ind = userdata.LastIndexOf('_');
                        string loginToEmulate = userdata.Substring(0, ind);
                        string orgid = userdata.Substring(ind + 1);
                        int orgid_int = 0;
                        try
                        {
                            orgid_int = Int32.Parse(orgid);
                        }
                        catch { }
                        switchUserAccount(ref loginToEmulate, orgid_int);
                    }
                    else if (link == "#cc_edit_user")
                    {
                        editCurrentUser();
                    }
                    else if (link == "#cc_show_log_warnings")
                    {
                        gui.showWarningMessage(RennefenLogger.getUnseenWarnings());
                        // Clearing the generic warnings hides the warning line once the unseen log
                        // warnings have been shown.
                        gui.setGenericWarnings("");
                    }
                    else if (link == "#cc_edit_abonent")
                    {
                        editLocalOrganization();
                    }
                    else if (link.StartsWith("#cc_create_abonent_"))
                    {
                        // Text after the last underscore is the type, so "#cc_create_abonent_НП"
                        // creates type "НП"; a type containing '_' would be cut.
                        addLocalOrganization(link.Substring(link.LastIndexOf("_") + 1));
                    }
                    else if (link == "#cc_edit_abonents")
                    {
                        using (AbonentsForm af = new AbonentsForm())
                        {
                            af.Engine = gui.engine;
                            af.ShowDialog();
                        }
                        // After the dialog, the organization and user are reloaded from the
                        // database, because the dialog may have changed them. Both trees and the
                        // current folder are then refreshed.
                        localOrganization.getById(localOrganization.Id);
                        user.getById(user.Id);
                        gui.LocalOrgTreeView.fillTree(getLocalAbonents());
                        gui.LocalOrgTreeView.Tree.Update();
                        gui.LocalOrgTreeView.selectAbonent(localOrganization.Id);
                        gui.RemoteOrgTreeView.fillTree(getRemoteAbonents());
                        gui.RemoteOrgTreeView.Tree.Update();
                        gui.selectFolder(gui.currentFolder.name);
                        gui.updateMainFormCaption();
                    }
                    else if (link == "#cc_edit_roles")
                    {
                        using (UserRolesForm urf = new UserRolesForm())
                        {
                            urf.Engine = gui.engine;
                            urf.ShowDialog();
                        }
                    }
                    else if (link == "#cc_run_mmc")
                    {
                        CourierPluginMaintaince.SystemInfoPlugin.RunMMC();
                    }
                    else if (link == "#cc_cryptopro")
                    {
                        CourierPluginMaintaince.SystemInfoPlugin.OpenCryptoProCPL();
                    }
                    else if (link == "#cc_run_ogni")
                    {
                        // The configured utility is tried first. Only if runUtil reports failure
                        // is the executable started from the OgniDir setting, or by default from
                        // BONUS\Ogni under the startup folder.
                        if (!runUtil("OGNI", true))
                        {
                            Process psLocal = new Process();
                            string ognidir = getSetting("File", "OgniDir", System.Windows.Forms.Application.StartupPath + @"\BONUS\Ogni");
                            psLocal.StartInfo = new ProcessStartInfo(ognidir + @"\ognikom.exe");
                            psLocal.StartInfo.WorkingDirectory = ognidir;
                            psLocal.Start();
                        }
                    }
                    else if (link == "#cc_run_npul")
                    {
                        // Same fallback as above, using NPULDir and inputdoc.exe.
                        if (!runUtil("NPUL", true))
                        {
                            Process psLocal = new Process();
                            string ognidir = getSetting("File", "NPULDir", @"C:\Program Files\Налогоплательщик ЮЛ\INPUTDOC");
                            psLocal.StartInfo = new ProcessStartInfo(ognidir + @"\inputdoc.exe");
                            psLocal.StartInfo.WorkingDirectory = ognidir;
                            psLocal.Start();
                        }
                    }
                    else if (link == "#cc_bind_cert_media")
                    {
                        ChooseCertForm ccf = new ChooseCertForm();
                        List<CourierCert> certs = ccf.chooseCertificates("Выберите сертификат для привязки", false);
                        // Cancelling the certificate choice returns false at once; only the first
                        // chosen certificate is bound.
                        if (certs == null || certs.Count == 0) return false;
                        CryptUtils.bindCertToKeyMedia(CryptUtils.getCertFromBytes(certs[0].CertFile));
                        // The current directory is reset to the startup folder, which the relative
                        // paths used elsewhere rely on.
                        Directory.SetCurrentDirectory(Application.StartupPath);
                    }
                    else if (link == "#cc_check_signatures")
                    {
                        checkCurrentDocSignatures();
                    }
                    else if (link == "#cc_checkfiles")
                    {
                        checkFileVersions(false);
                    }
                    else if (link == "#cc_soed_settings")
                    {
                        CourierAbonent currentOrg;
                        // The server abonent whose settings are edited depends on the organization
                        // type; "Страхователь" uses getUDCServer and other types use getMailServer
                        // of their own class.
                        if (LocalOrganization.type == "Респондент")
                        {
                            currentOrg = CourierAbonentRespondent.getMailServer(LocalOrganization);
                        }else if (LocalOrganization.type == "КлиентСФ")
                        {
                            currentOrg = CourierAbonentSF.getMailServer(LocalOrganization);
                        }
                        else if (LocalOrganization.type == "КлиентФСС")
                        {
                            currentOrg = CourierAbonentFSSClient.getMailServer(LocalOrganization);
                        }
                        else if (LocalOrganization.type == "Страхователь")
                        {
                            currentOrg = CourierAbonentStrahovatel.getUDCServer(LocalOrganization);
                        }
                        else if (LocalOrganization.type == "СверкаКлиент")
                        {
                            currentOrg = CourierAbonentSverka.getMailServer(LocalOrganization);
                        }
                        else
                        {
                            currentOrg = CourierAbonent.getMailServer(LocalOrganization);
                        }
                        ICourierAbnBaseForm abnForm = PluginsManager.getAbonentEditFormPlugin(currentOrg);
                        abnForm.init(Instance);
                        abnForm.edit(currentOrg);
                    }
                    else if (link == "#cc_ras_settings")
                    {
                        using (RASSettingsForm rasform = new RASSettingsForm())
                        {
                            rasform.ShowDialog();
                        }
                    }
                    else if (link.StartsWith("#cc_view_document_"))
                    {
                        string docid = link.Substring("#cc_view_document_".Length);
                        // A non-numeric id makes Int32.Parse throw, which the outer catch turns
                        // into an error message.
                        var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", Int32.Parse(docid));
                        IEditDocPlugin docPlugin = PluginsManager.getEditDocPlugin(doc);
                        docPlugin.view();
                    }
                    else if (link.StartsWith("#cc_view_attachment_"))
                    {
                        string ids = link.Substring("#cc_view_attachment_".Length);
                        string attachmentId = "0";
                        string documentId = null;
                        string[] idas = ids.Split("_".ToCharArray());
                        attachmentId = idas[0];
                        if (idas.Length > 1) { documentId = idas[1]; }

                        if (attachmentId == "0")
                        {
                            if ((documentId == null) || documentId == "0")
                            {
                                performAction("VIEW");
                            }
                            else
                            {
                                var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", documentId);
                                IEditDocPlugin docPlugin = PluginsManager.getEditDocPlugin(doc);
                                docPlugin.view();

                            }
                        }
                        else if (attachmentId.StartsWith("type="))
                        {
                            // ищем приложение по его типу
                            if ((documentId == null) || documentId == "0")
                            {
                                return false;
                            }

                            var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", documentId);
                            string queryParam = attachmentId.Substring(5);
                            var atts = doc.getAttachments(queryParam);
                            if (atts.Count == 0)
                            {
                                gui.showWarningMessage("Не обнаружено ни одного приложения с типом " + attachmentId.Substring(5));
                                return false;
                            }
                            if (atts.Count > 1)
                            {
                                // With several matches, the user is told and the first one found
                                // is opened.
                                gui.showWarningMessage("Обнаружено более одного приложения с типом " + attachmentId.Substring(5) + ", будет открыто первое!\r\nОстальные Вы можете открыть через список вложений.");
                            }
                            gui.openAttachment(doc, atts[0]);
                        }
                        else
                        {
                            var attach = new CourierAttachment();
                            attach.getById(Int32.Parse(attachmentId));

                            if ((documentId == null) || documentId == "0")
                            {
                                gui.openAttachment(attach);
                            }
                            else
                            {
                                var doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", documentId);
                                gui.openAttachment(doc, attach);
                            }
                        }
                    }
                    else if (link.StartsWith("#cc_view_cert_"))
                    {
                        string certid = link.Substring("#cc_view_cert_".Length);
                        // Only certificates stored with their file bytes are found by thumbprint;
                        // others give the warning below.
                        var cert = CourierCert.get<CourierCert>("CERT_SIGN_STAMP=@param1 AND NOT CERT_FILE IS NULL", certid);
                        if (cert == null)
                        {
                            gui.showWarningMessage("Не удалось обнаружить в БД сертификат с отпечатком " + certid + ".\r\nВозможно, он не зарегистрирован ни за одним из абонентов!");
                        }
                        else
                        {
                            CryptUtils.showCertInfo(cert.Thumbprint, cert.CertFile);
                        }
                    }
                    else if (link.Equals("#cc_request_cert"))
                    {
                        using (var crf = new CertRequestForm()) crf.ShowDialog();
                    }
                }
                return actionPerformed;
            }
            catch (Exception ex)
            {
                // Every exception in a handled link ends here, as an error message and a false
                // result.
                getGUI().showErrorMessage("Ошибка", ex);
                return false;
            }
        }

        private void addLocalOrganization(string abnType)
        {
            using (CreateAbonentForm af = new CreateAbonentForm())
            {
                af.Engine = this;
                af.setSelectedAbnType(abnType);
                // The type-specific editor opens only when the creation dialog returns OK; the
                // ABONENTS_INFO action runs either way.
                if (af.ShowDialog() == DialogResult.OK)
                {
                    ICourierAbnBaseForm infForm = PluginsManager.getAbonentEditFormPlugin(af.createdAbonent);
                    infForm.init(this);
                    infForm.edit(af.createdAbonent);
                }
            }
            performAction("ABONENTS_INFO");
        }

        public void editCurrentUser()
        {
            using (EditUserForm euf = new EditUserForm())
            {
                euf.Engine = this;
                euf.User = user;
                euf.ShowDialog();
            }
            // The user is reloaded and the folder reselected so that changed rights take effect in
            // the visible list at once.
            user.getById(user.Id);
            gui.selectFolder(gui.currentFolder.name);
        }

        public bool editLocalOrganization()
        {
            // The plugin returns an editor that is also a Form; it is disposed here once editing
            // ends. A cancelled edit returns false without refreshing anything.
            ICourierAbnBaseForm abnForm = PluginsManager.getAbonentEditFormPlugin(LocalOrganization);
            abnForm.init(Instance);
            bool edited = abnForm.edit(LocalOrganization);
            (abnForm as Form).Dispose();
            if (!edited) return false;
            refreshCurrentOrganizationInGUI();

            return true;
        }

        public void refreshCurrentOrganizationInGUI()
        {
            // Correct current folder after user raights have been changed
            localOrganization.getById(LocalOrganization.Id);
            // The user is reloaded together with the organization, since editing may have changed
            // rights; the sign rights required by the organization then drive the certificate
            // warning.
            user.getById(user.Id);
            gui.LocalOrgTreeView.fillTree(getLocalAbonents());
            gui.LocalOrgTreeView.selectAbonent(localOrganization.Id);
            gui.selectFolder(gui.currentFolder.name);
            gui.updateMainFormCaption();
            int requiredSignRights = CourierAbonent.getRequiredSignRights(localOrganization);
            warnAboutUserCertRights(requiredSignRights);
        }

        public void checkCurrentDocSignatures()
        {
            CourierDocument cd = (CourierDocument)getGUI().getSelectedDocument();
            // Without a selected document, only a warning is shown.
            if (cd == null)
            {
                gui.showWarningMessage("Не выбран документ!");
                return;
            }
            var css = new CheckSignaturesForm();
            css.ShowAndCheck(cd);
        }

        public void runUpdater()
        {
            try
            {
                // Command-line arguments are built in order: "-admin " for admins, then "-DBConn
                // \"<connection string>\" " when the provider is exactly "SQL", then "-auto" in
                // backup auto mode. An admin on SQL in auto mode gets -admin -DBConn "..." -auto.
                bool autoMode = getBoolSetting("GUI", "BackupAutoMode", false);
                // The restart flag is set before the updater starts, so background checks and
                // account switches that test it stop at once.
                CourierGUI.isRestartingForUpdateApp = true;
                string admLogon = "";
                if (user != null && user.isAdmin()) {
                    admLogon = "-admin ";
                }
              
              // Запускаем ту БД, с которой подключен АРМ 
              if(this.dbProv == "SQL"){
                  admLogon += "-DBConn \"" + this.dbAdapter.ConnectionString + "\" ";
              }
              
                if (autoMode) Process.Start("CourierUpdater.exe", admLogon + "-auto");
                else Process.Start("CourierUpdater.exe", admLogon);
            }
            catch (Exception ex)
            {
                // no restart follows: folders open again
                CourierGUI.isRestartingForUpdateApp = false;
                Instance.getGUI().showErrorMessage("Не удалось запустить утилиту обновления!", ex);
                return;
            }
            // Closing the first open form, normally the main form, ends the application so the
            // updater can replace files.
            Application.OpenForms[0].Close();
        }

        public CourierAbonent getLocalOrganizationExt()
        {
            // For "НП", "Страхователь", "Респондент", "КлиентФСС" and "СверкаКлиент", a new empty
            // subclass object is returned, which callers must load themselves (getWarnCertList
            // does it with getById). Every other type gets the current organization object itself.
            CourierAbonent ca = localOrganization;
            string orgType = localOrganization.type;
            if (orgType == "НП") ca = new CourierAbonentNP(getDBConnection());
            else if (orgType == "Страхователь") ca = new CourierAbonentStrahovatel(getDBConnection());
            else if (orgType == "Респондент") ca = new CourierAbonentRespondent(getDBConnection());
            else if (orgType == "КлиентФСС") ca = new CourierAbonentFSSClient(getDBConnection());
            else if (orgType == "СверкаКлиент") ca = new CourierAbonentSverka(getDBConnection());
            return ca;
        }

        public void warnAboutCertsExpiration()
        {
            List<Dictionary<string, object>> certList = null;
            // Для разных видов АРМ, сертификаты имеют разные права, и это необходимо проверить.
            string orgType = localOrganization.type;
            // Required sign-rights flags by type: "НП" 3, "Страхователь", "КлиентФСС" and
            // "СверкаКлиент" 1, "Респондент" 128, "КлиентСФ" 1024. All other types keep 3.
            // "Нотариат" skips all checks.
            int expectedFlags = 3;
            if (orgType == "Нотариат") return;

            CourierAbonent tmpAbn = getLocalOrganizationExt();
            if (orgType == "НП") certList = getWarnCertList(tmpAbn);
            else if ((orgType == "Страхователь") || (orgType == "КлиентФСС") || (orgType == "СверкаКлиент"))
            {
                certList = getWarnCertList(tmpAbn);
                expectedFlags = 1;
            }
            else if (orgType == "Респондент")
            {
                certList = getWarnCertList(tmpAbn);
                expectedFlags = 128;
            }
            else if (orgType == "КлиентСФ")
            {
                certList = getWarnCertList(tmpAbn);
                expectedFlags = 1024;
            }
            else
            {
                // Администратор - проверяем просто безо всяких организаций и фильтров полномочий
                certList = DBHelper.executeQuery("SELECT DISTINCT CERT_COMPANY, CERT_SIGN_FIO, CERT_SIGN_STAMP, CERT_END_DATE FROM CERTIFICATES WHERE CERT_END_DATE<@param1 AND CERT_REVOKE_DATE IS NULL", DateTime.Today.AddDays(warnCertExpirationPeriod));
            }

            if (certList.Count > 0)
            {
                string message = "У следующих сертификатов заканчивается либо уже закончился срок действия (как правило, актуальные сертификаты поставляются в составе обновлений):\r\n";
                foreach (Dictionary<string, object> d in certList)
                {
                    // Characters that are not format specifiers, such as the CR/LF at the end of
                    // the format string, are copied into the output as they are, so each
                    // certificate ends with a line break.
                    message += "Сертификат организации " + d["CERT_COMPANY"] + ", владелец: " + d["CERT_SIGN_FIO"] + ", отпечаток: " + d["CERT_SIGN_STAMP"] + "\r\nистекает " + ((DateTime)d["CERT_END_DATE"]).ToString("dd.MM.yyyy HH:mm:ss\r\n");
                }
                gui.showWarningMessage(message);
            }

            // The rights check is skipped in developer mode; the old-law certificate warning below
            // runs in every case.
            if(!GenericArmEngine.devMode) warnAboutUserCertRights(expectedFlags);
            
            {
                FZ63CertHandleHelper cert63warn = new FZ63CertHandleHelper();
                cert63warn.warnAboutOldFZ(gui, localOrganization);
            }
        }

        /// <summary>
        /// warn if for the current user there's no rights available for current 
        /// </summary>
        /// <param name="reqFlags"></param>
        public void warnAboutUserCertRights(int reqFlags) {
            // Notary organizations are exempt. Both warnings are also skipped when the
            // organization has no code.
            if (localOrganization.type == "Нотариат") return;
            // у выбранной организации для текущего пользователя ни один сертификат не помечен как сертификат шифрования
            if (localOrganization.getCertificatesForCrypting().Count == 0 && !string.IsNullOrEmpty(localOrganization.code))
            {
                gui.showWarningMessage("У выбранной организации для текущего пользователя ни один сертификат не помечен как сертификат шифрования.\r\nЗайдите в Настройки Организации, и укажите хотя бы одному сертификату полномочия шифрования, в противном случае возникнут проблемы при отправке/получении шифрованных сообщений.");
            }

            // Для выбранной организации и текущего пользователя, суммарных полномочий сертификатов подписи меньше требуемого
            List<CourierCert> curCerts = (localOrganization as CourierAbonent).getCertificatesForSigning();
            // The signing certificates' rights are combined by bitwise OR, and every required bit
            // must be present. For example, with required flags 3, certificates with rights 1 and
            // 2 together give 3 and pass, while rights 1 alone gives 1 & 3 = 1 and raises the
            // warning.
            int totalRights = 0;
            foreach (CourierCert cr in curCerts)
            {
                totalRights |= cr.SignRights;
            }

            if ((totalRights & reqFlags) != reqFlags && !string.IsNullOrEmpty(localOrganization.code))
            {
                gui.showWarningMessage("Суммарные полномочия сертификатов подписи для выбранной организации и текущего пользователя меньше требуемых.\r\nЗайдите в Настройки Организации и задайте полномочия, требуемые для текущего документооборота.\r\n(Если Вы - не единственный пользователь АРМ, и сертификаты других пользователей имеют недостающие полномочия, игнорируйте данное предупреждение)");
            }
        }

        /// <summary>
        /// получить перечень (формат DataReader.ToDictionary) сертификатов для организации
        /// </summary>
        /// <param name="abn">Абонент чьи сертификаты будут учитываться в получении выборки</param>
        /// <returns></returns>
        private List<Dictionary<string, object>> getWarnCertList(CourierAbonent abn)
        {
            // The passed abonent is loaded with the current organization's id. The query selects
            // unrevoked certificates that end before today plus the warning period (14 days by
            // default) and belong to any user of this organization.
            List<Dictionary<string, object>> certList = null;
            abn.getById(this.localOrganization.Id);
            DateTime dtFilter = DateTime.Today.AddDays(this.warnCertExpirationPeriod);
            certList = DBHelper.executeQuery("SELECT DISTINCT CERT_ID, CERT_USER_ID, CERT_COMPANY, CERT_SIGN_FIO, CERT_SIGN_STAMP, CERT_END_DATE FROM CERTIFICATES as C1" +
              @" WHERE CERT_END_DATE<@param1 AND CERT_REVOKE_DATE IS NULL AND CERT_USER_ID IN 
            (SELECT USER_ID FROM USERS WHERE USER_ABN_ID=@param2)"
            , dtFilter, this.localOrganization.Id);
            return certList;
        }

        /// <summary>
        /// Проверяет сертификат, в том числе срок его окончания.
        /// </summary>
        /// <param name="crt"></param>
        /// <returns></returns>
        public bool checkCertificate(CourierCert crt, bool askToIgnoreExpiration = false)
        {
            // A revoked certificate throws instead of returning false. A thumbprint that
            // checkIfCertInExpiringCache accepts returns true without parsing the certificate.
            // Anything else is parsed and handed to the base check, which may ask about ignoring
            // expiration.
            if (crt.IsRevoked)
            {
                throw new Exception("Сертификат более не числится за организацией (отозван)");
            }
            else if (checkIfCertInExpiringCache(crt.Thumbprint,15000)) {
                return true;
            }
            else
            {
                X509Certificate2 testCert = new X509Certificate2(crt.CertFile);
                return base.checkCertificate(testCert, askToIgnoreExpiration);
            }

        }

        public bool checkCertificate(X509Certificate2 cert, CourierAbonent abn, bool askToIgnoreExpiration = false)
        {

            // With an abonent given, the certificate must be registered to it and not revoked,
            // otherwise this throws. A null abonent goes straight to the base check.
            if (abn != null)
            {
                CourierCert crt = abn.getCertificateByThumbprint(cert.Thumbprint);

                if (crt == null)
                {
                    throw new Exception("Сертификат с отпечатком " + cert.Thumbprint + " не числится за данным абонентом!");
                    
                }
                else if (crt.IsRevoked)
                {
                    throw new Exception("Сертификат более не числится за организацией (отозван)");
                }

            }

            return base.checkCertificate(cert, askToIgnoreExpiration);
        }

        public override void clearCachedUserPasswords()
        {
            base.clearCachedUserPasswords();
        }

        public static void viewInShell(CourierDocument doc)
        {
            // Only the file name part is kept, so the copy always lands in the tmp folder under
            // the startup path and replaces any earlier file with the same name there.
            string tmpFile = Application.StartupPath + "/tmp/" + Path.GetFileName(doc.filename);
            File.WriteAllBytes(tmpFile, Instance.Filestore.readFile(doc.Id, doc.filename, true));
            viewInShell(tmpFile);
        }

        /// <summary>
        /// Метод определения, что указанный логин - логин системного администратора БД.
        /// </summary>
        /// <param name="login"></param>
        /// <returns></returns>
        public bool isUserSysadmin(string login)
        {
            // "sa" always counts as sysadmin, in addition to the configured AdminLogin; both
            // comparisons ignore case.
            string testLogin = getSetting("DataBase", "AdminLogin", "sa");
            return testLogin.Equals(login, StringComparison.OrdinalIgnoreCase) || login.Equals("sa", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Лицензия проверяется на текущую организацию: тип и ИНН.</summary>
        protected override string getLicenseAbnType() { return localOrganization == null ? "" : localOrganization.type; }
        /// <summary>
        /// With no organization yet, the license is checked against empty type and code.
        /// </summary>
        protected override string getLicenseAbnCode() { return localOrganization == null ? "" : localOrganization.code; }

        public string getSysadminLogin()
        {
            // The same setting and default that isUserSysadmin uses.
            return getSetting("DataBase", "AdminLogin", "sa");
        }

        /// <summary>
        /// Отправка диагностической информации в службу Поддержки при ошибке программы
        /// </summary>
        /// <param name="htmlErrorFile"></param>
        /// <param name="screenshotFileName"></param>
        /// <returns>TRUE - сообщение отправлено, FALSE - перейти к стандартной отправке письма в приложении</returns>
        public override bool sendLetterToSupport(string htmlErrorFile, string screenshotFileName)
        {
            // false tells the caller to fall back to sending by mail client. This happens in GNIVC
            // mode, without a configured portal support address, when the dialog is not confirmed,
            // or when it fails.
            if (GNIVCMode) return false;
            if (string.IsNullOrEmpty(Instance.getSetting("MailServer", "SOEDHTTPPortalSupportEmail")))
                return false;
            try
            {
                using (SendDiagInfoForm sdif = new SendDiagInfoForm())
                {
                    sdif.ScreenshotFileName = screenshotFileName;
                    sdif.HtmlPageFile = htmlErrorFile;
                    return sdif.ShowDialog() == DialogResult.OK;
                }
            }
            catch (Exception exx)
            {
                RennefenLogger.error("Ошибка отправки диагностической информации на портал: " + exx.Message);
                gui.showErrorMessage("Не удалось отправить ошибку через портал. Вам будет предложен альтернативный вариант - отправка через почтовый клиент.");
            }
            return false;
        }

        /// <summary>
        /// Static cache of the last contragent refresh time, keyed by abonent id and shared by
        /// every caller, without locking.
        /// </summary>
        protected static Dictionary<int, DateTime> contragentInfoUpdateTime = new Dictionary<int, DateTime>();
        public static bool isContragentInfoUpToDate(CourierAbonent abn, int expirePeriodHours = -1)
        {
            // -1 is the marker for reading GUI/ContragentInfoExpirationHours (default 24). An
            // abonent never recorded counts as stale. With 24 hours, an entry set 23 hours ago is
            // fresh and one set 25 hours ago is not; passing 0 makes any entry stale.
            if (expirePeriodHours == -1) expirePeriodHours = Instance.getIntSetting("GUI", "ContragentInfoExpirationHours", 24);
            if (!contragentInfoUpdateTime.ContainsKey(abn.Id)) 
                return false;
            DateTime lastTagSet = contragentInfoUpdateTime[abn.Id];
            return lastTagSet.AddHours(expirePeriodHours).CompareTo(DateTime.Now) > 0;
        }

        public static void setContragentInfoUpdateTime(CourierAbonent abn)
        {
            // Overwrites any earlier time, so each refresh restarts the expiration period.
            contragentInfoUpdateTime[abn.Id] = DateTime.Now;
        }

    }
}
