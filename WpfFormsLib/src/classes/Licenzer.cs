/*
 * Checks whether the current abonent has a valid licence for each reporting direction and reports
 * the outcome. createMap runs from checkAndTell or updateSilent. For each of the four KO types it
 * builds a file mask from the type and the abonent's identifier and reads matching .lic files from
 * the Licenses folder next to the application. It decodes them as CMS, keeps those whose
 * identifier, dates and edition match, and of these keeps the one with the latest end date whose
 * signer thumbprints are all in KNOWN_SIGNERS. The static map is shared state read by
 * isHasLicenceForDir and showListOfLicenzes, so createMap has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WpfFormsLib;

using System.Security.Cryptography.X509Certificates;
using CommonLib;
using CommonWpfLib.forms;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Security.Cryptography.Pkcs;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;
using CommonWpfLib;
using WpfFormsLib.classes.license;
using WpfFormsLib.classes.nabivalka.dirs;

namespace WpfFormsLib.classes {
    /// <summary>
    /// проверка лицензии
    /// </summary>
    public static class Licenzer {

        /// <summary>
        /// Keys of the KO types. They appear in licence file names, as map keys and as values of
        /// mapDirsConvert, and identValue picks the identifier by comparing against them.
        /// </summary>
        private const string DIR_KO_FNS = "НП";
        private const string DIR_KO_PFR = "Страхователь";
        private const string DIR_KO_RS = "Респондент";
        private const string DIR_KO_FSS = "КлиентФСС";

        /// <summary>
        /// The latest signature-checked licence per KO type, rebuilt by createMap. It stays null
        /// until createMap runs, and a type without a licence has no key.
        /// </summary>
        private static Dictionary<string, LicenseInfo> map;

        private const string MSG_SUFFIX = "\r\n(На данный момент, это не сказывается на функционале ПО)";

        /// <summary>
        /// Builds the map and warns when nothing was found. identName and identValue are read
        /// before createMap because createMap overwrites abn.typeKO in its loop and ends on the
        /// last type. Read later, they would describe the wrong direction. An unknown dir.Title
        /// throws KeyNotFoundException from mapDirsConvert.
        /// </summary>
        public static void checkAndTell(DirGeneric dir) {
            string descr;
            CourierAbonentLocal abn = getAbo(out descr);
            if (abn == null) {
                tell2(descr);
                return;
            }
            abn.typeKO = mapDirsConvert[dir.Title]; // устанавливаем правильный вид
            string identName = abn.identName;
            string identValue = abn.identValue;
            log("загружаем лицензии...");
            createMap(abn);

            string s = "Не найдено ни одной действующей лицензии для данной организации ("+ identName + ": [" + identValue + "]). Некоторые функции могут быть недоступны!" + "\r\n\r\nПроверьте наличие лицензии в ПК \"ТЕРРА СДАЧА\"";

            // With the no_lic argument the map is still built but no warning appears. Otherwise
            // the warning appears only when no type has a licence and the engine is in corporate
            // mode.
            if (isDebugLic) return;
            if (map.Count == 0 && engineLib.CorporateMode) {
                tell2(s);
            }
        }

        private static bool isDebugLic {
            get {
                return engineLib.isComArgHasValue("no_lic");
            }
        }

        /// <summary>
        /// Returns null with a reason in descr when no abonent is selected or its INN is blank.
        /// Only the INN is checked; the PFR number and OKPO are copied as they are and may be
        /// empty.
        /// </summary>
        private static CourierAbonentLocal getAbo(out string descr) {
            descr = null;
            if (engineLib.abnCurr == null) {
                descr= "Не удалось получить сведения о лицензии, т.к. не выбран абонент";
                return null;
            }
            // For an abonent flagged isUP, the representative's INN is used instead of the
            // organisation's own.
            string inn = engineLib.abnCurr.isUP ? engineLib.abnCurr.PredstInn : engineLib.abnCurr.Inn;
            string parenN = engineLib.abnCurr.isUP ? " (УП)" : "";
            log("получаем ИНН абонента: " + inn + parenN);


            // проверка
            if (string.IsNullOrWhiteSpace(inn)) {
                descr = "Не удалось получить сведения о лицензии, т.к. у текущей организации не задан ИНН";
                return null;
            }

            CourierAbonentLocal abn = new CourierAbonentLocal() {
                inn = inn,
                regNomPfr = engineLib.abnCurr.PfrRegNom,
                okpo = engineLib.abnCurr.Okpo,
            };
            return abn;
        }

        // типы ко для которых надо проверять лицензии. просто так получить "unloading_directory" не представляется возможным
        // убрано подразделение СОУТ 
        private static List<string> typesKO = new List<string>() { DIR_KO_FNS, DIR_KO_PFR, DIR_KO_RS, DIR_KO_FSS };

        /// <summary>
        /// Возвращает список всех доступных для организации действующих лицензий
        /// </summary>
        /// <returns></returns>
        private static List<LicenseInfo> getLicenses() {
            // Collects matching licences for every KO type, checking dates and edition but not the
            // signature check that createMap applies, so the list can hold licences the map
            // rejects. Returns null when there is no abonent and an empty list when nothing
            // matched. abn.typeKO changes on each pass.
            string descr;
            CourierAbonentLocal abn = getAbo(out descr);
            if (abn == null) {
                return null;
            }
            List<LicenseInfo> result = new List<LicenseInfo>();

            // типы ко для которых надо проверять лицензии. просто так получить "unloading_directory" не представляется возможным
            foreach (var type in typesKO) {
                abn.typeKO = type;
                List<LicenseInfo> liss = findActiveLicenses(abn);
                if (liss == null || liss.Count == 0) {
                    continue;
                }
                result.AddRange(liss);                
            }
            return result;
        }

        /// <summary>
        /// Shows every found licence in a modal dialog owned by wpar, each as a bordered block
        /// numbered from 1.
        /// </summary>
        public static void showListOfLicenzes(Window wpar, DirGeneric dir) {
            WinCommonDialog win = new WinCommonDialog();
            win.hideCancelButton(false);
            engineLib.setIconAndBackground(win);
            win.Width = 300;
            win.Height = 300;
            win.Title = "Список лицензий";
            
            win.Owner = wpar;
            List<LicenseInfo> liss = getLicenses();
            // The sort is descending by From because b is compared with a, so a licence that
            // starts later is listed first.
            if (liss != null) liss.Sort((a, b) => b.From.CompareTo(a.From));

            Panel contentPanel = new StackPanel();
            if (liss == null || liss.Count == 0) {
                contentPanel = new Grid();
                contentPanel.Children.Add(new TextBlock() { Text = "Список лицензий пуст...", HorizontalAlignment= HorizontalAlignment.Center, VerticalAlignment= VerticalAlignment.Center });
            } else {

                // подсвечиваем ту, которую учитываем
                string key = mapDirsConvert[dir.Title];
                // The licence createMap chose for this direction is highlighted. Matching is by
                // SerialNumber because getLicenses reads the files again and builds new
                // LicenseInfo objects, separate from those in the map.
                LicenseInfo liccurr = null;
                if (map.ContainsKey(key)) liccurr = map[key];

                for (int i = 0; i < liss.Count; i++) {
                    LicenseInfo li = liss[i];
                    StackPanel panel = new StackPanel();
                    panel.Margin = new Thickness(10);
                    panel.Children.Add(new TextBlock() {
                        Text = "Лицензия " + (i + 1),
                        FontWeight = FontWeights.Bold,
                        Margin = new Thickness(0, 0, 0, 5) // низ 5
                    });
                    panel.Children.Add(new TextBlock() { Text = "Абонент: ИНН " + li.AbnCode });
                    panel.Children.Add(new TextBlock() { Text = "Тип абонента: " + li.AbnType });
                    panel.Children.Add(new TextBlock() { Text = "Срок действия: " + string.Format("{0} - {1}", li.From.ToShortDateString(), li.To.ToShortDateString()) });

                    if (!string.IsNullOrEmpty(li.Edition)) {
                        panel.Children.Add(new TextBlock() { Text = "Редакция продукта: " + li.Edition });
                    }

                    Border b = new Border();
                    b.Child = panel;
                    b.Padding = new Thickness(3); // во все стороны 3                    
                    if (liccurr != null && liccurr.SerialNumber == li.SerialNumber) {
                        b.Background = Brushes.LightGreen;
                    }

                    contentPanel.Children.Add(b);
                }
            }

            win.initWithScroll(contentPanel);
            win.ShowDialog();
        }

        private static void paintPanel(StackPanel panel) {
            foreach (var el in panel.Children) {
                var elTb = el as TextBlock;
                if (elTb != null) {
                    elTb.FontWeight = FontWeights.Bold;
                }
            }
        }

        /// <summary>
        /// Shows the message through engineLib.tell2 and scales the dialog by 1.25 both ways, so a
        /// 400 by 200 window becomes 500 by 250.
        /// </summary>
        private static void tell2(string s) {
            engineLib.tell2(s, w => {
                double k = 1.25;
                w.Width = w.Width * k;
                w.Height = w.Height * k;
            });
        }

        /// <summary>
        /// Rebuilds the map without any message. When no abonent is selected, the previous map is
        /// kept as it was.
        /// </summary>
        public static void updateSilent() {
            string descr;
            CourierAbonentLocal abn = getAbo(out descr);
            if (abn == null) {
                return;
            }
            createMap(abn);
        }

        /// <summary>
        /// Replaces the map with a new one holding one entry per KO type whose licence passes
        /// checkLicense. A single "now" is taken first, so every type is checked against the same
        /// moment. Afterwards abn.typeKO is left on the last type in typesKO.
        /// </summary>
        public static void createMap(CourierAbonentLocal abn) {
            DateTime now = DateTime.Now; // дефолтная дата для проверки
            map = new Dictionary<string, LicenseInfo>();

            for (int i = 0; i < typesKO.Count; i++) {
                var t = typesKO[i];
                abn.typeKO = t; //
                DateTime? maxActiveDate;
                LicenseInfo li = checkLicense(abn, now, out maxActiveDate);
                if (li!=null) {
                    map.Add(t, li);
                }
            }
        }

        /// <summary>
        /// Message for actions blocked by a missing licence. It ends with the same hint as the
        /// checkAndTell warning.
        /// </summary>
        public static string WrongOperText {
            get {
                return "Данное действие для этого направления недоступно без лицензии. " + txtUpdate;
            }
        }

        private static void log(string s) {
            engineLib.log(s, false);
        }

        // конкретный тип отчетности
        public class CourierAbonentLocal {
            /// <summary>
            /// Holds one abonent's identifiers together with the KO type being checked. The type
            /// decides which identifier names the licence files and must match inside them. It
            /// starts as the FNS type.
            /// </summary>
            public CourierAbonentLocal() {
                typeKO = Licenzer.DIR_KO_FNS;
                inn = "0000000000";
                
            }
            public string typeKO { get; set; }
            public string inn { get; set; }
            public string regNomPfr { get; set; } // рег. номер2
            public string okpo { get; set; } // рег. номер3

            // значение, которое хранится (Inn / regNomPfr / Okpo)
            public string identValue {
                // FNS uses the INN and PFR the PFR registration number. Any other type, here
                // DIR_KO_RS and DIR_KO_FSS, falls through to OKPO.
                get {
                    if (typeKO == Licenzer.DIR_KO_FNS) return inn;
                    else if (typeKO == Licenzer.DIR_KO_PFR) return regNomPfr;
                    else return okpo;
                }
            }

            // название (ИНН / рег. номер ПФР / ОКПО)
            public string identName {
                get {
                    if (typeKO == Licenzer.DIR_KO_FNS) return "ИНН";
                    else if (typeKO == Licenzer.DIR_KO_PFR) return "Рег. номер ПФР";
                    else return "ОКПО";
                }
            }

        }

        /// <summary>
        /// Returns licences of abn.typeKO for its identifier that pass checkLicenseAgainstAbonent
        /// on onDate, which defaults to now. A missing Licenses folder is created, and the search
        /// in it then returns an empty list. Signatures are not verified here; the files are only
        /// decoded.
        /// </summary>
        public static List<LicenseInfo> findActiveLicenses(CourierAbonentLocal abn, DateTime? onDate = null) {
            if (onDate == null) onDate = DateTime.Now;
            DateTime checkLicDate = onDate.Value;

            List<LicenseInfo> li = new List<LicenseInfo>();

            string licenceDir = AppDomain.CurrentDomain.BaseDirectory + "Licenses";
            if (!Directory.Exists(licenceDir)) {
                Directory.CreateDirectory(licenceDir);
            }
            DirectoryInfo apiDirInfo = new DirectoryInfo(licenceDir);
            // For the FNS type and INN 1234567890 the mask is KO_НП_1234567890_*.lic, so files of
            // another type or identifier are never opened.
            string fileMask = "KO_" + abn.typeKO + "_" + abn.identValue + "_*.lic";

            log("ищем файлы лицензии по шаблону " + fileMask);
            FileInfo[] files = apiDirInfo.GetFiles(fileMask);
            
            log("найдено: " + files.Length.ToString());
            
            foreach (var licenceFile in files) {
                try {
                    SignedCms cms = new SignedCms();
                    // File bytes pass through LicenseInfo.transform before CMS decoding. A file
                    // that fails to decode or parse is logged and skipped, and the remaining files
                    // are still checked.
                    byte[] finalBuffer = LicenseInfo.transform(File.ReadAllBytes(licenceFile.FullName));
                    cms.Decode(finalBuffer);
                    
                    LicenseInfo licenceInfo = new LicenseInfo(cms.ContentInfo.Content);
                    bool is_ok = checkLicenseAgainstAbonent(licenceInfo, abn, checkLicDate);
                    if(is_ok) {
                        // FileName is kept so checkLicense can read the file again for the
                        // signature check.
                        licenceInfo.FileName = licenceFile.FullName;
                        li.Add(licenceInfo);
                        log("Найдена подходящая лицензия " + licenceFile.Name);
                    }
                } catch (Exception ex) {
                    log("Ошибка проверки лицензии: " + ex.Message);
                }
            }

            return li;
        }

        /// <summary>
        /// A licence matches when its AbnCode equals the identifier for the current type, the check
        /// date is after the start day and before the day after the end day, and its edition fits
        /// the mode. With To on the 31st it still holds at 23:59 on the 31st and fails from
        /// midnight of the 1st. A check made exactly at midnight of the start day fails, because
        /// From.Date must be strictly earlier.
        /// </summary>
        private static bool checkLicenseAgainstAbonent(LicenseInfo li, CourierAbonentLocal abn, DateTime licDate) {
            log(string.Format("ИНН внутри лицензии: {0}, ИНН абонента: {1}", li.AbnCode, abn.inn));
            log(string.Format("дата в лицензии от {0} до {1}. Проверяемая дата: {2}", li.From.Date, li.To.Date, licDate));

            bool check_inn = li.AbnCode == abn.identValue;
            bool date1 = li.From.Date < licDate;
            bool date2 = li.To.Date.AddDays(1) > licDate;
            log(String.Format("check_inn={0}, date1={1}, date2={2}", check_inn, date1, date2));

            
            // A CORPORATE licence counts only in corporate mode; any other edition, including
            // none, counts only outside it.
            bool edition = (li.Edition == "CORPORATE" && engineLib.CorporateMode)
                            || (li.Edition != "CORPORATE" && !engineLib.CorporateMode);

            return check_inn && date1 && date2 && edition;
        }

        /// <summary>
        /// Reads the file again, checks every signature, then requires each signer certificate's
        /// lower-cased thumbprint to be in KNOWN_SIGNERS. Returns false when there are no signers,
        /// when a signer has no certificate or an unlisted thumbprint, or when any exception is
        /// raised, a failed signature check included.
        /// </summary>
        private static bool checkLicenseSignature(string filename) {
            try {
                byte[] buffer = File.ReadAllBytes(filename); 
                byte[] finalBuffer = LicenseInfo.transform(buffer);
                

                SignedCms cms;
                checkSignature(finalBuffer, out cms); // ошибка проверки подписи

                // поиск сертификатов подписантов в списке доверенных
                if (cms.SignerInfos.Count == 0) {
                    log("в лицензии нет подписи");
                    return false;
                }
                foreach (SignerInfo signer in cms.SignerInfos) {
                    X509Certificate2 signerCert = signer.Certificate;
                    if (signerCert == null) {
                        log("сертификат подписанта не найден");
                        return false;
                    }
                    bool is_good_signature = KNOWN_SIGNERS.Contains(signerCert.Thumbprint.ToLower());
                    if (!is_good_signature) {
                        log(signerCert.Thumbprint + " не найден в списке доверенных");
                        return false;
                    }
                }
                return true;

            } catch (Exception ex) {
                log("Ошибка проверки лицензии: " + ex.Message);
            }
            return false;
        }


        /// <summary>
        /// проверка подписи
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="cms"></param>
        private static void checkSignature(byte[] signature, out SignedCms cms) {
            // Decodes the CMS bytes and checks every signature. Passing true checks only the
            // signatures and does not validate the signer certificates. A failure throws, and
            // checkLicenseSignature catches it.
            cms = new SignedCms();
            cms.Decode(signature);

            cms.CheckSignature(true); // ошибка проверки подписи
        }

        /// <summary>
        /// алгоритм обфускации коды лицензии
        ///   magic = 300172
        ///   for b in range(len(buf)):
        ///   magic = magic*257%99991
        ///   buf[b] = buf[b]^(magic & 255)
        ///   return buf
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private static byte[] transform(byte[] buffer) {
            // Each step multiplies magic by 257 modulo 99991 and XORs the next byte with the low
            // eight bits of the result. The input array itself is changed and returned. Applying
            // it twice restores the bytes, since the key sequence depends only on position.
            long magic = 300172;
            for (int b = 0; b < buffer.Length; b++) {
                magic = (magic * 257) % 99991;
                buffer[b] = (byte)(buffer[b] ^ (magic & 255));
            }
            return buffer;
        }

        /// <summary>
        /// какие виды КО подходят к даному абоненту
        /// </summary>
        /// <param name="abn"></param>
        /// <returns></returns>
        private static LicenseInfo checkLicense(CourierAbonentLocal abn, DateTime checkLicDate, out DateTime? maxActiveDate) {
            // From the licences that matched on checkLicDate, keeps only those whose signature
            // passes and returns the one with the latest To, also passed out as maxActiveDate.
            // With equal end dates the first file found wins, because the comparison is strict.
            // When none pass, it returns null and maxActiveDate stays null.
            maxActiveDate = null;

            List<LicenseInfo> liss = findActiveLicenses(abn, checkLicDate);
            if (liss.Count == 0) {
                return null;
            }

            LicenseInfo result = null;
            foreach (var licInfo in liss) {
                bool is_sig_ok = checkLicenseSignature(licInfo.FileName);
                if (is_sig_ok) {
                    if (maxActiveDate == null) {
                        maxActiveDate = licInfo.To;
                        result = licInfo;
                    } else {
                        if (licInfo.To.CompareTo(maxActiveDate.Value) > 0) {
                            maxActiveDate = licInfo.To;
                            result = licInfo;
                        }
                    }
                }
            }

            return result;
        }

        // проверить, есть ли для указанного направления действующая лицензия
        public static bool isHasLicenceForDir(DirGeneric Dir) {
            // The no_lic argument allows every direction, and a map never built allows none. FNS
            // needs its own licence. In corporate mode Rosstat and PFR need their own, and FSS
            // accepts either an FNS or a PFR licence. Outside corporate mode every direction other
            // than FNS is allowed. A title missing from mapDirsConvert throws
            // KeyNotFoundException.
            if (isDebugLic) return true;
            if (map == null) return false;

            string title = Dir.Title;            
            string ko = mapDirsConvert[title];
            
            if (ko == DIR_KO_FNS) {
                return map.ContainsKey(ko);
            } else if (engineLib.CorporateMode) {                
                if (ko == DIR_KO_RS || ko == DIR_KO_PFR) {
                    return map.ContainsKey(ko);
                } else {
                    // проверяем один из двух вариантов
                    return (map.ContainsKey(DIR_KO_FNS) || map.ContainsKey(DIR_KO_PFR));
                }
            }
            return true;
        }

        private static string txtUpdate = "Проверьте наличие лицензии в ПК \"ТЕРРА СДАЧА\"";

        // подписи, которым мы доверяем
        static List<string> KNOWN_SIGNERS = new List<string> {
            "7e377fe47b64cb65e487da14032131d91e4ff3c5",
            "a64c595786e7170df742894ab30a151e35efadad"
        };

        /// <summary>
        /// Maps a direction's Title to the KO type used for licences. Only these four titles are
        /// known; any other title throws on lookup.
        /// </summary>
        private static Dictionary<string, string> mapDirsConvert = new Dictionary<string, string>() {
            { "ФНС", DIR_KO_FNS },
            { "ПФР", DIR_KO_PFR },
            { "ФСС", DIR_KO_FSS },
            { "Росстат", DIR_KO_RS }
        };

    }
}
