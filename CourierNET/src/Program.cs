using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.engine;

namespace Courier.NET {
    static class Program {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main() {
            // определяем, каким образом запущен Courier.NET - через shared install
            // или обычным путем
            string[] args = Environment.GetCommandLineArgs();
            // Set before anything logs, so in shared install mode the log folder is switched
            // before the settings upgrade writes its messages.
            GenericArmEngine.isSharedInstallMode = args.Contains("-sharedinstall");
            if (GenericArmEngine.isSharedInstallMode) {
                // если запускается в режиме shared install - выделяем папку для логов в пользовательских настройках
                // т.к. в случае shared install секция запуска приложение переписывает каталог по умолчанию
                RennefenLogger.LogsDir = Path.Combine(CourierEngine.getUserDataFolder(), "logs");
            }
            // проверяем, не сменилась ли версия настроек, и при необходимости
            // переносим настройки из прошлой версии
            checkAndUpgradeAppSettings();

            // принудительно задаем уровни TLS клиента, если запускаемся в корпоративном режиме
            // иначе есть проблемы с открытием страниц https в веб-браузере
            if (CourierEngine.CorporateMode && args.Contains("-tls13")) {
                setForcedTlsVersion();
            }

            // запускаем АРМ
            CourierNETLib.CourierLauncher.start();
        }
        /// <summary>
        /// принудительно задает версии протокола TLS клиента (TLS 1.0 - 1.3), т.к.
        /// без этого браузер не всегда может выбрать правильную версию TLS
        /// </summary>
        public static void setForcedTlsVersion() {
            // The SecurityProtocol setter can reject values the runtime does not support; the
            // error is only logged so startup goes on.
            try {
                System.Net.ServicePointManager.SecurityProtocol =
                    (System.Net.SecurityProtocolType)12288 | (System.Net.SecurityProtocolType)3072
                    | (System.Net.SecurityProtocolType)768 | System.Net.SecurityProtocolType.Tls;
            }
            catch (Exception e) {
                RennefenLogger.error("Ошибка задания протоколов TLS", e);
            }
        }
        /// <summary>
        /// если версия настроек сменилась,
        /// то импортируем настройки из прошлой версии
        /// </summary>
        private static void checkAndUpgradeAppSettings() {
            try {
                if (CourierNETLib.Properties.Settings.Default.FirstRun) {
                    // первый запуск новой версии - переносим настройки из прошлой версии
                    RennefenLogger.info("Импортируем настройки из более старой версии...");
                    CourierEngine.firstRunNewVersion = true;
                    // Both settings classes are upgraded before the copies below, so these copies
                    // read values carried over from the previous version.
                    Properties.Settings.Default.Upgrade();
                    CourierNETLib.Properties.Settings.Default.Upgrade();

                    // Copied only while the library's own value is still the default 0, so an
                    // upgraded library value is never overwritten.
                    if (Properties.Settings.Default.lastAbnId > 0 && CourierNETLib.Properties.Settings.Default.lastAbnId == 0) {
                        RennefenLogger.info("Задаем последнюю организацию как AbnId=" + Properties.Settings.Default.lastAbnId);
                        CourierNETLib.Properties.Settings.Default.lastAbnId = Properties.Settings.Default.lastAbnId;
                    }
                    if (!string.IsNullOrWhiteSpace(Courier.NET.Properties.Settings.Default.WebProxyLogin)) {
                        RennefenLogger.info("Задаем логин прокси как " + Courier.NET.Properties.Settings.Default.WebProxyLogin);
                        CourierNETLib.Properties.Settings.Default.WebProxyLogin = Courier.NET.Properties.Settings.Default.WebProxyLogin;
                    }
                    if (!string.IsNullOrWhiteSpace(Courier.NET.Properties.Settings.Default.WebProxyPwd)) {
                        RennefenLogger.info("Задаем пароль прокси");
                        CourierNETLib.Properties.Settings.Default.WebProxyPwd = Courier.NET.Properties.Settings.Default.WebProxyPwd;
                    }
                    if (CourierEngine.IXRIVOMode) {
                        // в этом режиме используем официальную тему оформления
                        CourierNETLib.Properties.Settings.Default.Theme = "OfficialThemeToolStripMenuItem";
                    }
                    // Cleared before Save so the import runs once per new version and not on every
                    // start.
                    CourierNETLib.Properties.Settings.Default.FirstRun = false;
                    CourierNETLib.Properties.Settings.Default.Save();
                }
            }
            catch (Exception e) {
                RennefenLogger.warn("Ошибка чтения настроек: " + e.Message);
                try {
                    CourierNETLib.Properties.Settings.Default.Reset();
                    // After a reset FirstRun is cleared too, so the next start does not try to
                    // import from the broken settings again.
                    CourierNETLib.Properties.Settings.Default.FirstRun = false;
                    CourierNETLib.Properties.Settings.Default.Save();
                }
                catch (Exception e1) {
                    RennefenLogger.warn("Ошибка сброса настроек: " + e1.Message);
                    // если не сбросилось: в качестве крайней меры - удаляем сам файл
                    try {
                        string rv = e1.Message;
                        if (e1.InnerException != null) {
                            rv += e1.InnerException.Message;
                        }
                        rv = rv.ToLower();
                        rv = rv.Substring(0, rv.IndexOf("user.config") + "user.config".Length);
                        rv = rv.Substring(rv.LastIndexOf(":") - 1);
                        File.Delete(rv);
                        CourierNETLib.Properties.Settings.Default.Reset();
                    }
                    catch {
                    }
                    MessageBox.Show("Не удалось считать настройки приложения - файл настроек пуст или испорчен!\r\nАРМ попробует устранить проблему автоматически и завершит работу.\r\nЕсли приложение не сможет инициализироваться при следующем старте - найдите в сообщении об ошибке путь к файлу user.config и удалите его вручную либо обратитесь в Центр поддержки клиентов.");
                    // Restart makes the next launch read the settings again after the reset or
                    // delete.
                    Application.Restart();
                    Environment.Exit(0);
                }
            }
        }
    }
}
