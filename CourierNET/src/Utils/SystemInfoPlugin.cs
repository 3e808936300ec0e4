/*
 * Static helpers for the service menu. They read the CryptoPro CSP version, open the CryptoPro
 * control panel applet and MMC consoles, and report or start Windows services. Launch errors are
 * shown to the user, and service errors are written to the log. None of these methods passes an
 * exception on to its caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginMaintaince
{
    /// <summary>
    /// Сведения о системе для меню "Сервис": версия КриптоПро, панель КриптоПро, консоли MMC,
    /// состояние и запуск служб Windows.
    /// </summary>
    public static class SystemInfoPlugin
    {
        /// <summary>Версия КриптоПро CSP; "" - не установлен.</summary>
        public static string getCryptoProVersion()
        {
            string v = CSPInfoUtil.getCryptoProVersionFromRegistry();
            // The not-found marker is turned into an empty string, so callers test for "" only.
            return v == CSPInfoUtil.NOT_FOUND ? "" : v;
        }

        public static void OpenCryptoProCPL()
        {
            start("control.exe", "cpconfig.cpl");
        }

        /// <summary>Консоль MMC; без параметра - оснастка сертификатов пользователя.</summary>
        public static void RunMMC()
        {
            RunMMC("certmgr.msc");
        }

        public static void RunMMC(string snapIn)
        {
            // The snap-in is quoted so a path containing spaces reaches mmc.exe as a single
            // argument.
            start("mmc.exe", "\"" + snapIn + "\"");
        }

        private static void start(string exe, string args)
        {
            try
            {
                // The process is started through the shell and not waited for. Only a failure to
                // start is reported.
                Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                GenericArmGUI.getInstance().showErrorMessage("Не удалось запустить " + exe + " " + args, e);
            }
        }

        /// <summary>Состояние службы: "Работает", "Не установлен!" или иное состояние; fullServiceName - отображаемое имя.</summary>
        public static string queryServiceState(string serviceName, ref string fullServiceName)
        {
            try
            {
                foreach (ServiceController sc in ServiceController.GetServices())
                {
                    // The first service whose internal or display name matches, ignoring case, is
                    // used.
                    if (!sc.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase) && !sc.DisplayName.Equals(serviceName, StringComparison.OrdinalIgnoreCase)) continue;
                    // The display name is passed back only when a service is found; otherwise the
                    // caller's value stays as it was.
                    fullServiceName = sc.DisplayName;
                    switch (sc.Status)
                    {
                        case ServiceControllerStatus.Running: return "Работает";
                        case ServiceControllerStatus.Stopped: return "Остановлен";
                        case ServiceControllerStatus.Paused: return "Приостановлен";
                        // Other states, such as a pending start, are returned as the enum name in
                        // English.
                        default: return sc.Status.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // A query error is only logged, and the method then reports "Не установлен!", the
                // same as a missing service.
                RennefenLogger.warn("Ошибка опроса служб: " + e.Message);
            }
            return "Не установлен!";
        }

        public static bool startService(string serviceName)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    // A service that is already running counts as success without a start request.
                    if (sc.Status == ServiceControllerStatus.Running) return true;
                    sc.Start();
                    // If the service is not running within 30 seconds, WaitForStatus throws. That
                    // is caught below and gives false.
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    return true;
                }
            }
            catch (Exception e)
            {
                RennefenLogger.error("Не удалось запустить службу " + serviceName, e);
                return false;
            }
        }
    }
}
