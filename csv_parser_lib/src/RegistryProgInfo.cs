/*
 * Finds installed programs by scanning the uninstall subkeys under HKEY_LOCAL_MACHINE and matching
 * their DisplayName values by case-insensitive substring. The search constructors keep the first
 * match in DisplayName and DisplayVersion and may try a second branch when the first yields
 * nothing. getAllTokens instead collects every match for several tokens from both the native and
 * Wow6432Node branches. Both paths go through processTokens, which reads the branch held in the
 * shared uninstKeyPath field and hands each match to a callback that decides whether scanning
 * continues.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using csv_parser_lib.classes;

namespace csv_parser_lib
{
    public class RegistryProgInfo
    {

        /// <summary>
        /// ветка, которая содержит информацию об установленных программах на данном компе
        /// </summary>
        private string uninstKeyPath;

        /// <summary>
        /// возможно информация о программах может быть как в <see cref="UNINSTALL_KEY_PATH"/> так и в <see cref="UNINSTALL_WOW"/>
        /// </summary>
        public const string UNINSTALL_KEY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public const string UNINSTALL_WOW = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// имя переменной в ветке, которя содержит описательное имя программы
        /// </summary>
        public const string DISPLAY_NAME = "DisplayName";

        /// <summary>
        /// имя переменной в ветке, которая содержит версию программы
        /// </summary>
        public const string DISPLAY_VERSION = "DisplayVersion";

        /// <summary>
        /// Если не null - программа, нашедщая значения
        /// </summary>
        public string DisplayName { get; set; }

        public string DisplayVersion { get; set; }

        public override string ToString()
        {
            return $"{DisplayName}, {DisplayVersion}";
        }

        private void log(string s)
        {
            if (hdd)
                RennefenLogger1.info(s);
        }

        /// <summary>
        /// Field initializers run before any constructor body, so logging is already active in the
        /// constructors.
        /// </summary>
        private bool hdd = true;
        
        /// <summary>
        /// Searches one branch only; unlike the other search constructors, it has no fallback
        /// branch.
        /// </summary>
        public RegistryProgInfo(string dispNameMask, string unin, bool ishdd, bool extLog = false)
        {
            log("ищем по вхождению в дисплейном имени: " + dispNameMask);
            findOne(dispNameMask, unin, extLog);
            log("закончен поиск по " + dispNameMask);
        }

        public RegistryProgInfo()
        {
        }

        /// <summary>
        /// uninstKeyPath is switched between the two calls because processTokens reads it. Matches
        /// from the native branch come first, and the field keeps the Wow6432Node path afterward.
        /// </summary>
        public List<string> getAllTokens(string[] sarr, bool ext)
        {
            List<string> l = new List<string>();
            uninstKeyPath = UNINSTALL_KEY_PATH;
            var l1 = findSeveral(sarr,ext);
            l.AddRange(l1);

            uninstKeyPath = UNINSTALL_WOW;
            var l2 = findSeveral(sarr, ext);
            l.AddRange(l2);
            return l;
        }

        private List<string> findSeveral(string[] sarr, bool extLog)
        {
            List<string> res = new List<string>();
            foreach (var s in sarr)
            {
                // Each token is lowercased to match processTokens' lowercased display name. The
                // callback returns true, so every match in the branch is kept, formatted like
                // "Example Tool; 2.1", or "Example Tool; " when no version was found.
                processTokens(s.ToLower(), extLog,
                    (n, v) =>
                    {
                        res.Add(n + "; " + v);
                        return true;
                    });
            }
            return res;
        }

        /// <summary>
        /// Searches the native uninstall branch first, then Wow6432Node if nothing matched.
        /// </summary>
        public RegistryProgInfo(string dispNameMask)
        {
            madSearch(dispNameMask, UNINSTALL_KEY_PATH, UNINSTALL_WOW, true);
        }

        public RegistryProgInfo(string dispNameMask, string unin, string unin_alt, bool ishdd, bool extLog = false)
        {
            madSearch(dispNameMask, unin, unin_alt, ishdd, extLog);
        }

        private void madSearch(string dispNameMask, string unin, string unin_alt, bool ishdd, bool extLog = false)
        {
            log($"ищем по вхождению в дисплейном имени: {dispNameMask} в ветке {unin}");
            findOne(dispNameMask, unin, extLog);
            // The fallback runs only when the first branch gave no match; if both branches match,
            // the first branch's match is kept.
            if (DisplayName == null)
            {
                log($"ищем по вхождению в дисплейном имени: {dispNameMask} в ветке {unin_alt}");
                findOne(dispNameMask, unin_alt, extLog);
            }

            log("закончен поиск по " + dispNameMask);
        }

        private void findOne(string dispNameMask, string unin, bool extLog = false)
        {
            // The mask is lowercased so the Contains test in processTokens is case-insensitive:
            // "Tool" matches a DisplayName of "Example TOOL 2".
            dispNameMask = dispNameMask.ToLower();
            uninstKeyPath = unin;
            var ok = findInstalledToken(dispNameMask, extLog);
            // findInstalledToken returns false only when the branch itself could not be opened,
            // and then nothing is logged.
            if (!ok) return;
            log(DisplayName != null ? "Найдено" : "Не найдено");
        }

        private delegate bool TokenDelegate(string name, string ver);

        private bool processTokens(string dispNameMask, bool extLog, TokenDelegate deleg)
        {
            // Subkeys are always read from HKEY_LOCAL_MACHINE, whatever branch path is set.
            var sublist = RegUtil.getSubkeysList(Registry.LocalMachine, uninstKeyPath);
            if (sublist == null) return false;
            if (extLog)
            {
                log("список узлов:");
                log(string.Join(Environment.NewLine, sublist));
            }

            foreach (var s in sublist)
            {
                // Each subkey is handled in its own try, so a failure on one is logged and the
                // scan moves on to the next.
                try
                {
                    var node = uninstKeyPath + "\\" + s;

                    // The subkey is opened afresh for each value read; a subkey without
                    // DisplayName is skipped.
                    var hkLMvalue = RegUtil.getHKLMvalue(node, DISPLAY_NAME);
                    if (extLog)
                    {
                        log(s + "...");
                    }
                    if (hkLMvalue != null)
                    {
                        var hkn = hkLMvalue.ToString().ToLower();
                        if (hkn.Contains(dispNameMask))
                        {
                            if (extLog) log("найдено: " + hkLMvalue);
                            var name = hkLMvalue.ToString();
                            string ver = null;
                            // це на вякий случай, потому що теоретически такого быть не может            
                            var value = RegUtil.getHKLMvalue(node, DISPLAY_VERSION);
                            if (value == null)
                            {
                                if (extLog) log($"версия не обнаружена");
                            }
                            else
                            {
                                if (extLog) log("версия: " + value);
                                ver = value.ToString();
                            }

                            // The callback's result controls the loop: true keeps scanning, false
                            // stops at this match.
                            var noNeedIterate = deleg(name,ver);
                            if (!noNeedIterate)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log(e.ToString());
                }
            }
            // True means the branch was opened, whether or not anything matched.
            return true;
        }

        /// <summary>
        /// поиск по вхождению в название выбор первого найденного
        /// </summary>
        /// <param name="dispNameMask">маска для поиска по полю dispName</param>
        /// <param name="extLog">ведем ли подробный лог действий</param>
        /// <returns></returns>
        private bool findInstalledToken(string dispNameMask, bool extLog)
        { 
            var b = processTokens(dispNameMask, extLog,
                (name, ver) =>
                {
                    // Returning false stops at the first match, so the earliest subkey in
                    // GetSubKeyNames order wins.
                    DisplayName = name;
                    DisplayVersion = ver;
                    return false;
                });
            return b;
        }
    }
}
