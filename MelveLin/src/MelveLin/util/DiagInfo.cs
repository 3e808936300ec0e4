/*
 * Collects a diagnostic report about the machine, the .NET runtime, the installed crypto provider
 * and token drivers, and the application's own files. It renders the report into an HTML template
 * and a parallel plain-text copy, then saves, logs and copies it to the clipboard. run drives the
 * flow. generateDiagInfo clears the shared static sbPlainText and fills three template
 * placeholders from GetSystemInfo, GetCrytoInfo and GetCourierInfo. Each section writes through
 * appendHTMLLine, which mirrors every line into sbPlainText, and most failures become error lines
 * in the report rather than aborting it. Static helpers read versions from the registry, files and
 * services and can also be called on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using MelveLin.util;
using System.Reflection;
using System.Threading;

namespace MelveLin.util
{
	/// <summary>
	/// Диалективная информация о системе, на случай возникновения сложностей при подключении к 
	/// сервису
	/// </summary>
	public class DiagInfo
	{
		/// <summary>
		/// Запускает процесс получения информации о системе
		/// Отображает информацию в окне
		/// Копирует информацию в текстовом виде в буфер обмена
		/// </summary>
		public void run()
		{
			// The progress form stays up through the whole collection; the section methods below
			// keep updating its caption and percentage.
			GUIUtils.showProgressForm("Получение информации о системе...", -1);
			try
			{
				// generateDiagInfo must run before sbPlainText is read, because it resets that
				// buffer and fills it as a side effect of building the HTML.
				string htmlString = generateDiagInfo();
				Directory.CreateDirectory(Application.StartupPath+"/tmp/");
				// The HTML is written in code page 1251, the same encoding used to read the
				// template, and overwrites any earlier report (append is false).
				StreamWriter sw = new StreamWriter(Application.StartupPath+"/tmp/sysinfo.htm", false, Encoding.GetEncoding(1251));
				sw.Write(htmlString);
				sw.Close();

				// The plain text is a separate copy without HTML markup. It is built line by line
				// in appendHTMLLine, not derived from the HTML string.
				string textString = sbPlainText.ToString();
				RennefenLogger.info("==================Результаты диагностики==================\r\n" 
				                  + textString);
				try
				{
					// The clipboard can be held by another process, so a failed first attempt is
					// retried once after a 100 ms pause. Only a second failure is shown to the
					// user, as a warning.
					Clipboard.SetText(textString, TextDataFormat.UnicodeText);
				}
				catch
				{
					System.Threading.Thread.Sleep(100);
					try
					{
						Clipboard.SetText(sbPlainText.ToString(), TextDataFormat.UnicodeText);
					}
					catch(Exception e)
					{
						GUIUtils.showWarningMessage("Не удалось скопировать результаты в буфер обмена:\r\n"+e.Message+
						                            "\r\nЧаще всего такая ошибка возникает, если буфер обмена захвачен каким-то другим процессом.", 
						                            MessageBoxButtons.OK);
					}
				}
			}
			catch(Exception e)
			{
				// Any failure outside the clipboard block, such as a missing template or an
				// unwritable tmp folder, ends the run with an error dialog. The progress form is
				// hidden first so it does not cover the dialog.
				GUIUtils.hideProgressForm();
				GUIUtils.showErrorMessage("Ошибка получения диагностической информации", e);
			}

			GUIUtils.hideProgressForm();
		}
		
		public virtual string generateDiagInfo()
		{
			// The template is read from the html folder next to the executable. It must contain
			// the three ###...### placeholders, or the matching section is computed but silently
			// dropped.
			StreamReader hs = new StreamReader(Application.StartupPath+"/html/CourierDoctorSysInfo.htm", Encoding.GetEncoding(1251));
			StringBuilder htmlString = new StringBuilder(hs.ReadToEnd());
			// Setting the length to zero empties the static plain-text buffer, so a second run
			// does not repeat the first report. An override that bypasses this method must still
			// fill sbPlainText for run to copy anything.
			sbPlainText.Length = 0;

			GUIUtils.showProgressForm("Получение информации о системе...", 10);
			// Sections are generated in this fixed order. The plain text follows this call order,
			// whatever order the placeholders have in the template.
			htmlString.Replace("###genegicsysinfo###", GetSystemInfo().ToString());

			GUIUtils.showProgressForm("Получение информации о Криптопровайдере...", 50);
			htmlString.Replace("###cryptinfo###", GetCrytoInfo().ToString());
			
			GUIUtils.showProgressForm("Получение информации об АРМ...", 70);
			htmlString.Replace("###courierinfo###", GetCourierInfo().ToString());

			GUIUtils.showProgressForm("Подготовка результатов...", 100);
			string result = htmlString.ToString();
			hs.Close();
			
			return result;
		}
		#region appendLine
		
		/// <summary>
		/// Writes one "header: value" pair. The HTML gets a bold header and a line break; the
		/// plain-text buffer gets the same pair without markup.
		/// </summary>
		protected void appendHTMLLine(StringBuilder sb, string header, string value)
		{
			sb.AppendLine("<b>"+header+":</b> "+value+"<br/>");
			sbPlainText.AppendLine(header+": "+value);
		}
		
		/// <summary>
		/// Single-value variant. Null or empty values are skipped in both outputs, which lets
		/// callers pass GetFileInfo results straight in for files that do not exist.
		/// </summary>
		protected void appendHTMLLine(StringBuilder sb, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				sb.AppendLine(value+"<br/>");
				// Only the bold tags and the "</br>" spelling are stripped. Section titles passed
				// in with <b> markup therefore read as plain text in the clipboard copy.
				sbPlainText.AppendLine(value.Replace("<b>", "").Replace("</b>", "").Replace("</br>", ""));
			}
		}
		
		#endregion
		#region helpers
		
		public static void OpenCryptoProCPL()
		{
			Process p = new Process();
			// Opens the crypto provider's control panel applet through control.exe from the system
			// directory. The applet path is fixed and quoted because it contains spaces.
			p.StartInfo = new ProcessStartInfo(Environment.SystemDirectory+"\\control.exe", "\"c:\\Program Files\\Crypto Pro\\CSP\\cpconfig.cpl\"");
			p.StartInfo.UseShellExecute = true;
			p.Start();
		}
		
		public static void OpenVipNetCPL()
		{
			Process p = new Process();
			string path1 = @"C:\Program Files (x86)\InfoTeCS\ViPNet CSP\csp_settings_app.exe";
			string path2 = @"C:\Program Files\InfoTeCS\ViPNet CSP\csp_settings_app.exe";
			// The x86 Program Files location is tried before the native one. When the settings
			// application is in neither place, the method returns without starting anything and
			// gives no message.
			if (File.Exists(path1))
				p.StartInfo = new ProcessStartInfo(path1);
			else if (File.Exists(path2))
				p.StartInfo = new ProcessStartInfo(path2);
			else
				return;
			p.StartInfo.UseShellExecute = true;
			p.Start();
		}
		
		#endregion
		#region Запись системной информации в лог
		
		/// <summary>
		/// Shared by all instances and static callers. Any appendHTMLLine call from any instance
		/// adds to it until generateDiagInfo clears it.
		/// </summary>
		public static StringBuilder sbPlainText = new StringBuilder();
		
		/// <summary>
		/// Writes a short environment summary to the log: OS, runtime version and bitness, browser
		/// version and crypto provider version. Any exception is logged as one error and the rest
		/// of the summary is skipped.
		/// </summary>
		public static void logMainDiagInfo()
		{
			try
			{
				RennefenLogger.info("Версия ОС: "+Environment.OSVersion);
				RennefenLogger.info("Версия .NET: "+Environment.Version.ToString(4)+
				                  " ("+(Environment.Is64BitProcess ? "64" : "32")+"bit)");
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer", false))
				{
					string version = null;
					try
					{
						// svcVersion is preferred. When it is missing or empty, the older Version
						// value is used, and nothing is logged when both are empty.
						version = (string)key.GetValue("svcVersion");
					}
					catch
					{
					}
					if (string.IsNullOrEmpty(version))
						version = (string)key.GetValue("Version");
					if (!string.IsNullOrEmpty(version))
						RennefenLogger.info("Версия IE: "+version);
				}
				RennefenLogger.info("Версия Крипто Про: " + getCryptoProVersionFromRegister());
			}
			catch (Exception e)
			{
				RennefenLogger.error("Ошибка получения диагностической информации", e);
			}
		}
		
		public StringBuilder GetSystemInfo()
		{
			StringBuilder result = new StringBuilder();
			appendHTMLLine(result, "==========Диагностическая информация===========");
			appendHTMLLine(result, "===Данная информация скопирована в буфер обмена.===");
			appendHTMLLine(result, "===Пожалуйста, отошлите ее в Центр поддержки клиентов при возникновении сложностей===");
			
			// Reads the file version of the assembly that defines int, i.e. the core library. This
			// can differ from Environment.Version, so both are reported.
			string infoLibVersion = FileVersionInfo.GetVersionInfo(typeof(int).Assembly.Location).ProductVersion;
			appendHTMLLine(result, "Версия .Net", Environment.Version.ToString(4)+
			               " ("+(Environment.Is64BitProcess ? "64" : "32")+"bit), версия по MSCoreLib: "+infoLibVersion);
			// WorkingSet is in bytes; dividing by 1024 passes kilobytes to the formatter.
			appendHTMLLine(result, "Потребление ОЗУ", MelveLin.util.TextUtils.verboseFileSize(Environment.WorkingSet / 1024));
			
			// One local WMI scope is reused for every query below, and the searcher and collection
			// variables are reassigned for each query.
			ManagementScope scope = new ManagementScope(@"\\localhost\root\cimv2");
			ManagementObjectSearcher searcher = null;
			ManagementObjectCollection collection = null;
			
			GUIUtils.showProgressForm("Получение информации об аппаратной части...", 20);
			try {
			searcher = new ManagementObjectSearcher(scope,
			                                        new ObjectQuery("Select * from Win32_ComputerSystem"));
			collection = searcher.Get();
				foreach (ManagementObject system in collection)
				{
					appendHTMLLine(result, "Пользователь", "["+system["UserName"]+"]");
					appendHTMLLine(result, "Компьютер", "["+system["Caption"]+"]");
					appendHTMLLine(result, "Домен", "["+system["Domain"]+"]");

					appendHTMLLine(result, "===Информация о компьютере===");
					// Model and manufacturer are trimmed, so padding around the WMI strings does
					// not end up inside the brackets.
					appendHTMLLine(result, "Модель", "["+system["Model"].ToString().Trim()+"]");
					appendHTMLLine(result, "Производитель", "["+system["Manufacturer"].ToString().Trim()+"]");
					appendHTMLLine(result, "Тип архитектуры ПК", "["+system["SystemType"]+"]");
					// Bytes are converted to whole megabytes by dividing by 1048576 and
					// truncating; for example, 8589934592 bytes gives 8192 MB.
					appendHTMLLine(result, "Оперативная память", (int)((UInt64)(system["TotalPhysicalMemory"])/1048576.0)+" MB");
				}
			} catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных: "+e.Message);
			}

			GUIUtils.showProgressForm("Получение информации об ОС...", 30);
			try {
			searcher = new ManagementObjectSearcher(scope,
			                                        new ObjectQuery("Select * from Win32_OperatingSystem"));
			collection = searcher.Get();
				foreach (ManagementObject os in collection)
				{
					appendHTMLLine(result, "Версия ОС", os["Caption"]+" (версия "+os["Version"]+", доп. сведения: ["+os["CSDVersion"]+"])");
					appendHTMLLine(result, "Каталог Windows", os["WindowsDirectory"].ToString());
					appendHTMLLine(result, "Каталог System32", os["SystemDirectory"].ToString());
					// The programs folder is composed from the system drive plus a fixed folder
					// name, not queried from the system.
					appendHTMLLine(result, "Каталог программ", os["SystemDrive"]+"\\Program files");
					// This uses the single-argument overload, so the count is embedded in the text
					// line instead of being shown as a bold header/value pair.
					appendHTMLLine(result, "Число запущенных процессов "+os["NumberOfProcesses"]+" шт.");
				}
			} catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных: "+e.Message);
			}

			// GetSystem32Info already formats its lines and feeds sbPlainText through
			// appendHTMLLine, so its result is appended raw here to avoid doubling the plain text.
			result.AppendLine(GetSystem32Info("Библиотеки MSVC Runtime", "msvc*.dll").ToString());
			appendHTMLLine(result, "Каталог пользовательских данных (общий)", Application.UserAppDataPath);
			appendHTMLLine(result, "Каталог пользовательских данных (локальный)", Application.LocalUserAppDataPath);
			
			//Готовим список конфликтных приложений - для наглядности
			GUIUtils.showProgressForm("Получение списка конфликтных процессов...", 40);
			try
			{
				appendHTMLLine(result, "=====Список процессов, потенциально вызывающих конфликты или проблемы:");
				// The list file is looked up by a relative path, i.e. in the current working
				// directory, not necessarily next to the executable.
				if (File.Exists("SuspiciousProcessList.txt")) {
					// Every running process name is looked up in the name-to-description map from
					// the file. Only matches are printed, and the counter lets an explicit "not
					// found" line appear when none match.
					Dictionary<string, string> ProcessDictionary = GetProcessDictionary("SuspiciousProcessList.txt");
					searcher = new ManagementObjectSearcher(scope,
					                                        new ObjectQuery("Select * from Win32_Process"));
					collection = searcher.Get();
					//выводим процессы, вызывающие проблемы
					string processDescription;
					int availableProcessCount = 0;
					foreach (ManagementObject mo in collection) {
						string procName = (string)mo["Name"];
						string t;
						// The dictionary uses the default case-sensitive comparer, so a process
						// name in the file must match the WMI Name value exactly, extension
						// included.
						ProcessDictionary.TryGetValue(procName, out t);
						processDescription = t;
						if (processDescription != null) {
							appendHTMLLine(result, procName + " - " + processDescription);
							availableProcessCount++;
						}
					}
					if (availableProcessCount == 0)
						appendHTMLLine(result, "[Не обнаружено]");
				} else {
					appendHTMLLine(result, "Файл SuspiciousProcessList.txt содержащий список процессов не найден!");
				}
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных: "+e.Message);
			}
			
			//Добавляем данные по основным системным библиотекам
			try {
				string pathSystem32 = Environment.SystemDirectory+Path.DirectorySeparatorChar;
				appendHTMLLine(result, "Microsoft Installer", GetFileInfo(pathSystem32+"msiexec.exe"));

				// The same browser-version lookup as in logMainDiagInfo, here added to the report
				// instead of the log.
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer", false))
				{
					string version = null;
					try
					{
						version = (string)key.GetValue("svcVersion");
					}
					catch
					{
					}
					if (string.IsNullOrEmpty(version))
						version = (string)key.GetValue("Version");
					if (!string.IsNullOrEmpty(version))
						appendHTMLLine(result, "Internet Explorer", version);
				}
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных: "+e.Message);
			}

			return result;
		}
		
		/// <summary>
		/// Returns a Russian label for the service status. displayName starts as the service name,
		/// so callers still get a usable name when the service cannot be queried.
		/// </summary>
		public static string queryServiceState(String serviceName, out string displayName)
		{
			displayName = serviceName;
			try
			{
				ServiceController sc = new ServiceController(serviceName);
				displayName = sc.DisplayName;
				// The enum name is kept as the default, so any status not listed in the switch is
				// still reported by its name.
				string status = sc.Status.ToString();
				switch(sc.Status)
				{
					case ServiceControllerStatus.Running:
						status = "Работает";
						break;
					case ServiceControllerStatus.StartPending:
						status = "Запуск...";
						break;
					case ServiceControllerStatus.Paused:
						status = "Приостановлен";
						break;
					case ServiceControllerStatus.PausePending:
						status = "Приостановка...";
						break;
					case ServiceControllerStatus.Stopped:
						status = "Остановлен";
						break;
					case ServiceControllerStatus.StopPending:
						status = "Остановка...";
						break;
					case ServiceControllerStatus.ContinuePending:
						status = "Возобновление работы...";
						break;
				}
				return status;
			}
			catch(Exception e)
			{
				// A failure whose message contains "was not found" is reported as not installed;
				// any other failure is returned with an error prefix.
				if (e.Message.Contains("was not found"))
					return "Не установлен!";
				return "Ошибка: "+e.Message;
			}
		}
		#endregion

		#region Захват версий из реестра

		/// <summary>
		/// Tries several sources in order and returns the first non-blank result. These are a fixed
		/// product subkey under Uninstall, then the same subkey under Wow6432Node, then a scan of
		/// both Uninstall trees for an InstallLocation equal to either Program Files path, and
		/// finally the file version from getCryptoProVersion.
		/// </summary>
		public static string getCryptoProVersionFromRegister()
		{
            string pathToUninstallNew = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            string pathToUninstallWow6432Node = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            string version = getRegisterKeyParam(pathToUninstallNew + @"\{54A08450-B343-40B0-924E-68F031450996}", "DisplayVersion");
			if (String.IsNullOrWhiteSpace(version))// путь для устаревших ОС
                version = getRegisterKeyParam(pathToUninstallWow6432Node + @"\{54A08450-B343-40B0-924E-68F031450996}", "DisplayVersion");
			if (!String.IsNullOrWhiteSpace(version))
				return version;

			string path = @"C:\Program Files (x86)\Crypto Pro\CSP\";
			string path2 = @"C:\Program Files\Crypto Pro\CSP\";
			List<string> targets = new List<string>();
			targets.Add(path);
			targets.Add(path2);

			version = findVersionInPath(pathToUninstallNew, "InstallLocation", targets); //поиск в реестре по пути основной
			if (String.IsNullOrWhiteSpace(version))
                version = findVersionInPath(pathToUninstallWow6432Node, "InstallLocation", targets); //поиск в реестре по пути для устаревших ОС

			if (String.IsNullOrWhiteSpace(version))
				version = getCryptoProVersion();

			return version;
		}


		/// <summary>
		/// Returns the value as a string, or null when the key is absent. A missing value makes
		/// ToString throw, and the catch also turns that, like any registry error, into null.
		/// </summary>
		private static string getRegisterKeyParam(string keyPath, string param)
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
				{
					if (key != null)
					{
						return key.GetValue(param).ToString();
					}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}


		/// <summary>
		/// Scans every subkey of path and returns DisplayVersion from the first subkey whose
		/// targetKey value equals one of targets, ignoring case. Returns null when nothing matches
		/// or when any registry access throws, for example when the root key is absent.
		/// </summary>
		private static string findVersionInPath(string path, string targetKey, List<string> targets)
		{
			RegistryKey key2 = null;
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
				{
					String[] strArray = key.GetSubKeyNames();
					for (int i = 0; i < strArray.Length; i++)
					{
						// Each subkey is reopened by full path, because only names come back from
						// GetSubKeyNames.
						key2 = Registry.LocalMachine.OpenSubKey(path + @"\" + strArray[i]);
						if (key2 != null)
						{
							foreach (String subKeyName in key2.GetValueNames())
							{
								if (subKeyName.Equals(targetKey))
								{
									foreach (string target in targets)
									{
										// An exact case-insensitive match is required, so an
										// InstallLocation of "c:\program files\crypto pro\csp\"
										// matches the second target. The same path without the
										// trailing backslash does not.
										if (key2.GetValue(targetKey).ToString().Equals(target,
											StringComparison.InvariantCultureIgnoreCase))
											return key2.GetValue("DisplayVersion").ToString();
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				if (key2 != null)
					key2.Close();
				return null;
			}
			return null;
		}	
		
		/// <summary>
		/// Finds the provider's folder from its App Paths registry entries, falling back to the
		/// ProgramFiles environment folder. It then returns the file version of the first of
		/// cpcspi.dll, cpcrypt.dll and cpcsp.dll that exists. Failures come back as message strings
		/// rather than null.
		/// </summary>
		public static string getCryptoProVersion()
		{
			RegistryKey rk = null;
			string dir = Environment.GetEnvironmentVariable("ProgramFiles")+"\\Crypto Pro\\CSP\\";
			try
			{
				string regPath = @"Software\Crypto Pro\App Paths\";
				try {
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcspi.dll", false);
				}
				catch (Exception ex) {
					return "Не доступа к реестру";
				}
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcrypt.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcsp.dll", false);

				regPath = @"Software\Crypto Pro\Cryptography\CurrentVersion\AppPath";
				rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcspi.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcrypt.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcsp.dll", false);

				if (rk != null) {
					dir = Path.GetDirectoryName((string)rk.GetValue("")+"\\");
				}
				
				// Library names are tried in this order, and the first existing file supplies the
				// version; if none exists a "files not found" message is returned.
				string path = dir+"cpcspi.dll";
				if (!System.IO.File.Exists(path))
					path = dir+"cpcrypt.dll";
				if (!System.IO.File.Exists(path))
					path = dir+"cpcsp.dll";
					
				if (System.IO.File.Exists(path))
				{
					FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(path);
					return fileVersionInfo.FileVersion;
				}
				return "Файлы не обнаружены";
			}
			catch(Exception e)
			{
				if (rk != null)
					rk.Close();
				return e.Message;
			}
		}

		/// <summary>
		/// Reads the VersionMajor, VersionMinor and VersionBuild registry values and joins them
		/// with dots; for example, 4, 4 and 2 become "4.4.2". A missing part makes ToString throw
		/// inside the inner try, leaving version empty.
		/// </summary>
		public static string getVipNetVersion()
		{
			RegistryKey rk = null;
			string version = "";
			try
			{
				string regPath = @"Software\Infotecs\Setup\Products\InfoTeCS-CSP";
				try
				{
					rk = Registry.LocalMachine.OpenSubKey(regPath, false);
					if (rk != null)
					{
						try
						{
							string verPart1 = rk.GetValue("VersionMajor").ToString();
							string verPart2 = rk.GetValue("VersionMinor").ToString();
							string verPart3 = rk.GetValue("VersionBuild").ToString();
							version = verPart1 + '.' + verPart2 + '.' + verPart3;
						}
						catch (Exception ex2)                                                                                           
						{
						}
						finally
						{
							rk.Close();
						}
					}

					//тут проверка по значениям которые есть во всех версия винды. Только путь меняется, учитывая архитектуру
					if (String.IsNullOrWhiteSpace(version))
					{
                        string pathToUninstallNew = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";						
                        string pathToUninstallWow6432Node = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
						List<string> targets = new List<string>(1);
						targets.Add("VIPNet CSP");

                        version = findVersionInPath(pathToUninstallNew, "DisplayName", targets); //поиск в реестре по пути основной
						if (!String.IsNullOrWhiteSpace(version))
							return version;
						version = findVersionInPath(pathToUninstallWow6432Node, "DisplayName", targets); //поиск в реестре по пути для устаревших ОС
					}
                    // Once any version is known, the settings application's file version replaces
                    // it when that file exists.
                    if (!String.IsNullOrWhiteSpace(version))
					{
						//у нас есть 2 варианта: для винды 7 (x64) и XP (x32)
						//будем брать одну из них и по ней проверять наличие файла
						string path1 = @"C:\Program Files (x86)\InfoteCS\ViPNet CSP\csp_settings_app.exe";
						string path2 = @"C:\Program Files\InfoteCS\ViPNet CSP\csp_settings_app.exe";
						string settingsAppPath;
						if (File.Exists(path1))
							settingsAppPath = path1;
						else
							if (File.Exists(path2))
								settingsAppPath = path2;
							else
								return null;

						FileInfo fiSettingsApp = new FileInfo(settingsAppPath);
						if (fiSettingsApp.Extension == ".dll" || fiSettingsApp.Extension == ".exe" || fiSettingsApp.Extension == ".sys")
						{
							FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(settingsAppPath);
							version = fileVersionInfo.FileVersion;
						}
					}
				}
				catch (Exception cryptoProException)
				{
					// Errors are only logged at info level and turned into null, so callers must
					// handle a null version.
					RennefenLogger.info(cryptoProException.Message);
					return null;
				}
			}
			catch (Exception vipNetException)
			{
				RennefenLogger.info(vipNetException.Message);
				return null;
			}
			return version;
		}
		#endregion
		#region CryptoPro
		
		/// <summary>
		/// Builds the crypto section as three titled blocks, each produced by its own method, and
		/// appends their HTML in that order.
		/// </summary>
		protected StringBuilder GetCrytoInfo()
		{
			StringBuilder result = new StringBuilder();
			
			//Выводим блок с информацией о Crypto Pro CSP
			appendHTMLLine(result, "<b>-------Конфигурация Crypto Pro CSP-------</b>");
			GUIUtils.showProgressForm("Получение сведений о Crypto Pro...", -1);
			result.AppendLine(GetCryptoProInfo().ToString());
			
			//информация о RTE eToken
			appendHTMLLine(result, "<b>-------Конфигурация RTE EToken-------</b>");
			GUIUtils.showProgressForm("Получение сведений о RTE eToken...", -1);
			result.AppendLine(GetETokenInfo().ToString());
			
			//Информация о конфигурации eToken для Crypto Pro
			appendHTMLLine(result, "<b>-------Конфигурация eToken для Crypto Pro CSP-------</b>");
			GUIUtils.showProgressForm("Получение сведений о eToken для Crypto Pro...", -1);
			result.AppendLine(GetCSPETokenInfo().ToString());
			
			return result;
		}

		/// <summary>
		/// Resolves the provider's install folder from App Paths entries under two registry roots,
		/// checking three library names under each and stopping at the first key that opens.
		/// Without a key it falls back to the ProgramFiles environment folder.
		/// </summary>
		protected string GetCSPDir()
		{
			RegistryKey rk = null;
			try
			{
				string regPath = @"Software\Crypto Pro\App Paths\";
				string dir = "";

				try {
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcspi.dll", false);
				}
				catch (Exception ex) {
					return null;
				}
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcrypt.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcsp.dll", false);

				regPath = @"Software\Crypto Pro\Cryptography\CurrentVersion\AppPath\";
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcspi.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcrypt.dll", false);
				if (rk == null)
					rk = Registry.LocalMachine.OpenSubKey(regPath+"cpcsp.dll", false);

				if (rk == null) {
					dir = Environment.GetEnvironmentVariable("ProgramFiles")+"\\Crypto Pro\\CSP\\";
				} else {
					// The registry default value holds a file path, so its directory plus a
					// trailing backslash becomes the folder prefix for the file checks below.
					dir = Path.GetDirectoryName((string)rk.GetValue("")) + "\\";
				}

				string path = dir+"cpcspi.dll";
				if (!File.Exists(path))
					path = dir+"cpcrypt.dll";
				if (!File.Exists(path))
					path = dir+"cpcsp.dll";
				// The folder is reported only when one of the three libraries exists in it.
				// Otherwise an empty string comes back, while registry errors give null; callers
				// treat both as not installed.
				if (!File.Exists(path))
					dir = "";

				return dir;

			}
			catch(Exception e)
			{
				if (rk != null)
					rk.Close();
				return null;
			}
		}
		
		protected StringBuilder GetCryptoProInfo()
		{
			StringBuilder result = new StringBuilder();
			try
			{
				string dir = GetCSPDir();
				if (!string.IsNullOrEmpty(dir))
				{
					appendHTMLLine(result, "Каталог установки", dir);
					// Lists every file directly in the install folder, non-recursively, with size,
					// date and version for binaries.
					string[] files = Directory.GetFiles(dir);
					foreach (string file in files) {
						string fileInfo = GetFileInfo(file);
						if (fileInfo != null)
							appendHTMLLine(result, fileInfo);
					}
				}
				else
					appendHTMLLine(result, "Crypto Pro не установлен...");
			}
			catch(Exception e)
			{
				appendHTMLLine(result,  "Ошибка получения данных Crypto Pro: "+e.Message);
			}

			return result;
		}
		
		protected StringBuilder GetETokenInfo()
		{
			StringBuilder result = new StringBuilder();
			try {
				string pathSystem32 = Environment.SystemDirectory+Path.DirectorySeparatorChar;
				// GetFileInfo returns null for missing files and appendHTMLLine skips null values,
				// so only installed driver files produce lines.
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTCAPI.dll"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTclinst.dll"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"etokcsp.dll"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"etokcsp.sig"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"etpass.ini"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTpkcs11.dll"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTProps.exe"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTSrv.exe"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTUI.dll"));
				appendHTMLLine(result, GetFileInfo(pathSystem32+"eTVerConv.dll"));
				// The builder stays empty only when none of the ten files exist, and only then is
				// the not-installed line added.
				if (string.IsNullOrEmpty(result.ToString())) appendHTMLLine(result, "EToken не установлен...");
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных: "+e.Message);
			}

			return result;
		}
		
		protected StringBuilder GetCSPETokenInfo()
		{
			StringBuilder result = new StringBuilder();
			try {
				string CSPDir = GetCSPDir();
				if (!string.IsNullOrEmpty(CSPDir))
				{
					// The token support libraries are searched recursively under the provider
					// folder, unlike the flat listing in GetCryptoProInfo.
					string[] files = Directory.GetFiles(CSPDir, "etok*.dll", SearchOption.AllDirectories);
					if (files.Length > 0) {
						appendHTMLLine(result, "Каталог установки", CSPDir);
						foreach (string file in files) {
							string fileInfo = GetFileInfo(file);
							if (fileInfo != null)
								appendHTMLLine(result, fileInfo);
						}
						
					} else
						appendHTMLLine(result, "Не установлен...");
				} else
					appendHTMLLine(result, "Не установлен...");
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных EToken: "+e.Message);
			}

			return result;
		}
		
		
		
		#endregion
		#region Courier
		
		protected StringBuilder GetCourierInfo()
		{
			GUIUtils.showProgressForm("Получение сведений об АРМ...", -1);
			StringBuilder result = new StringBuilder();
			//каталог установки
			appendHTMLLine(result, "<b>Каталог установки "+GUIUtils.ProductName+":</b> "+Directory.GetCurrentDirectory());
			appendHTMLLine(result, "<b>Список компонентов "+GUIUtils.ProductName+":</b>");            
			try
			{
				foreach (string fileInfo in GetFilesInfo(Directory.GetCurrentDirectory(), "*.*", false))
					appendHTMLLine(result, fileInfo);
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных по файлам АРМ: "+e.Message);
			}
			
			//выводим информацию о плагинах
			appendHTMLLine(result, "<b>Список плагинов:</b>");
			GUIUtils.showProgressForm("Получение сведений о плагинах...", -1);
			try
			{
				// The Plugins subfolder of the working directory is listed the same way. A missing
				// folder makes GetFiles throw, which is reported as an error line.
				foreach (string fileInfo in GetFilesInfo(Path.Combine(Directory.GetCurrentDirectory(), "Plugins"), "*.*", false))
					appendHTMLLine(result, fileInfo);
			}
			catch (Exception e)
			{
				appendHTMLLine(result,  "Ошибка получения данных по файлам АРМ: "+e.Message);
			}
			
			//список загруженных библиотек
			appendHTMLLine(result, "<b>Загруженные библиотеки:</b>");
			AppDomain domain = AppDomain.CurrentDomain;
			Assembly[] assemblys = domain.GetAssemblies();
			foreach(Assembly dll in assemblys)
			{
				try				
				{
					// Assemblies whose full name starts with "Microsoft." or "System." are left
					// out, so the list shows application and third-party libraries.
					if (dll.FullName.StartsWith("Microsoft.") || dll.FullName.StartsWith("System."))
					{
						continue;
					}

					// Each assembly has its own try, so one whose Location cannot be read adds an
					// error line and the loop continues with the rest.
					appendHTMLLine(result, dll.FullName+" в файле "+dll.Location);
				}
				catch(Exception e2)
				{
					appendHTMLLine(result, dll.FullName+" - ошибка диагностики: "+e2.Message);
				}
			}


			return result;
		}
		#endregion
		#region System32 files
		
		/// <summary>
		/// Lists files in the system directory matching filemask, non-recursively, under a bold
		/// caption; a listing failure becomes one error line.
		/// </summary>
		protected StringBuilder GetSystem32Info(string caption, string filemask)
		{
			StringBuilder result = new StringBuilder();
			appendHTMLLine(result, "<b>"+caption+"</b>");
			GUIUtils.showProgressForm("Получение сведений о System32\\"+filemask+"...", -1);
			try
			{
				foreach (string fileInfo in GetFilesInfo(Environment.SystemDirectory, filemask, false))
					appendHTMLLine(result, fileInfo);
			}
			catch (Exception e) {
				appendHTMLLine(result,  "Ошибка получения данных по файлам: "+e.Message);
			}
			return result;
		}
		
		#endregion
		/// <returns>словарь имя процесса - описание</returns>
		private Dictionary<string, string> GetProcessDictionary(string fileName)
		{
			Dictionary<string, string> dictionateList = new Dictionary<string, string>();

			string[] lines;
			try
			{
				lines = File.ReadAllLines(fileName);
			}
			catch
			{
				return null;
			}
			foreach (var line in lines)
			{
				var signPosition = line.IndexOf('=');
				dictionateList.Add(line.Substring(0, signPosition), line.Substring(signPosition + 1));
			}

			return dictionateList;
		}
		
		private List<string> GetFilesInfo(string path)
		{
			return GetFilesInfo(path, "*.*", false);
		}
		
		/// <summary>
		/// Collects GetFileInfo strings for files matching mask in path, skipping nulls, and
		/// updates the progress caption per file. Subfolders are visited depth-first only when
		/// recurse is true.
		/// </summary>
		private List<string> GetFilesInfo(string path, string mask, bool recurse)
		{
			List<string> filesInfo = new List<string>();
			foreach (string sFile in Directory.GetFiles(path, mask))
			{
				string fileInfo = GetFileInfo(sFile);
				if (fileInfo != null)
				{
					GUIUtils.showProgressForm("Получение информации о файле "+sFile, 50);
					filesInfo.Add(fileInfo);
				}
				
			}
			if(!recurse)
				return filesInfo;
			foreach (string sDir in Directory.GetDirectories(path))
			{
				filesInfo.AddRange(GetFilesInfo(sDir, mask, recurse));
			}
			return filesInfo;
		}
		
		/// <summary>
		/// Получение информации о файле
		/// </summary>
		/// <param name="path">Путь</param>
		/// <returns>относительный путь, размер, версия, дата обновления</returns>
		private string GetFileInfo(string path)
		{
			if (!System.IO.File.Exists(path))
				return null;
			FileInfo info = new FileInfo(path);
			if (info.Extension == ".dll" || info.Extension == ".exe" || info.Extension == ".sys")
			{
				FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(path);
				return info.Name + " размер: " + info.Length + " байт, изменен: " + info.LastWriteTime + ", версия " +
					          fileVersionInfo.FileVersion;
			}
			else
				return info.Name+" размер: "+info.Length+" байт, изменен: "+info.LastWriteTime;
		}
	}
}
