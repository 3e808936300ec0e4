/*
 * Decides whether an abonent holds licenses by scanning a Licenses folder beside the application
 * for files named KO_<direction>_<inn>_*.lic. Each file goes through LicenseInfo.transform, is
 * decoded as a CMS signed message, and is kept only if its inner code equals the INN and its date
 * range covers the check date. isHasLicenses calls createMap, which walks every direction in dirs
 * with one reused CourierAbonentLocal whose type is overwritten each pass. createMap then fills
 * the shared static map with, per direction, the license that has a valid signature from a listed
 * thumbprint and the latest To date. showListOfLicenzes collects date-matching licenses without
 * any signature check and shows them in a dialog. map stays null until createMap has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.IO;
using System.Windows.Forms;

namespace csv_parser_lib {
	public static class Licenzer {
		public class CourierAbonentLocal {
			public CourierAbonentLocal() {
				type = DIR_FNS;
				inn = "1001232430";
			}
			public string type { set; get; }
			public string inn { set; get; }
		}
		/// <summary>
		/// Both entries are constants, so this initializer can use them even though they are
		/// declared below it.
		/// </summary>
		private static List<string> dirs = new List<string>() { DIR_FNS, DIR_PFR };
		private const string DIR_FNS = "НП";
		private const string DIR_PFR = "Страхователь";
		private static Dictionary<string, LicenseInfo> map;
		private static string txtUpdate = "Проверьте наличие лицензии в ПК \"PRIRAREN ОТЧЕТ\"";
		/// <summary>
		/// Compared against the lowercased Thumbprint of the first certificate carried in the
		/// message, so entries must be lowercase hex.
		/// </summary>
		private static readonly List<string> KNOWN_SIGNERS = new List<string>() { "7e377fe47b64cb65e487da14032131d91e4ff3c5", "a64c595786e7170df742894ab30a151e35efadad" };
		private const string MSG_SUFFIX = "\r\n(На данный момент, это не сказывается на функционале ПО)";
		public static bool isHasLicenses(string inn1) {
			// Returning here also skips createMap, so map keeps whatever the previous call left in
			// it.
			if (engine.isHasArgument("dev")) return true; //если включен режим разработчика, то всегда прокатывает
			CourierAbonentLocal a = getAbo(inn1);
			log("загружаем лицензии...");
			createMap(a);
			// True when at least one direction produced a signed, date-valid license.
			return map.Count > 0;
		}
		private static bool isDebugLic {
			get {
				return engineLib.isComArgHasValue("no_lic");
			}
		}
		private static CourierAbonentLocal getAbo(string inn1) {
			CourierAbonentLocal a = new CourierAbonentLocal() { inn = inn1 };
			return a;
		}
		private static List<LicenseInfo> getLicenses(string inn1) {
			CourierAbonentLocal a = getAbo(inn1);
			if (a == null) {
				return null;
			}
			List<LicenseInfo> ret = new List<LicenseInfo>();
			// The same object is reused for every direction, because findActiveLicenses reads type
			// only while it builds the file pattern.
			foreach (string s in dirs) {
				a.type = s;
				// Unlike createMap, no signature is verified here, so the dialog may list files
				// that checkLicense would reject.
				List<LicenseInfo> list1 = findActiveLicenses(a, DateTime.Now);
				if (list1 == null || list1.Count == 0) continue;
				ret.AddRange(list1);
			}
			return ret;
		}
		public static void showListOfLicenzes(string inn1) {
			List<LicenseInfo> licenses = getLicenses(inn1);
			FormLicenses f = new FormLicenses(licenses);
			f.ShowDialog();
		}
		private static void tell2(string s) {
			MessageBox.Show(s, "Сообщение");
		}
		public static string WrongOperText {
			get {
				return "Данное действие для этого направления недоступно без лицензии. " + txtUpdate;
			}
		}
		private static void log(string s) {
			engineLib.log(s);
		}
		public static List<LicenseInfo> findActiveLicenses(CourierAbonentLocal abn, DateTime? onDate = null) {
			if (onDate == null) onDate = DateTime.Now;
			DateTime licDate = (DateTime)onDate;
			List<LicenseInfo> list = new List<LicenseInfo>();
			string folder = AppDomain.CurrentDomain.BaseDirectory + "Licenses";
			// Creating a missing folder makes GetFiles return an empty array instead of throwing.
			if (!Directory.Exists(folder)) {
				Directory.CreateDirectory(folder);
			}
			DirectoryInfo dir = new DirectoryInfo(folder);

			// For type "НП" and inn "123" the pattern is "KO_НП_123_*.lic".
			string pattern = "KO_" + abn.type + "_" + abn.inn + "_*.lic";
			log("ищем файлы лицензии по шаблону " + pattern);
			FileInfo[] files = dir.GetFiles(pattern);
			log("найдено: " + files.Length.ToString());
			foreach (FileInfo file in files) {
				// Any failure in reading, transforming, decoding or parsing is logged and only
				// that file is skipped.
				try {
					SignedCms cms = new SignedCms();
					byte[] signature = LicenseInfo.transform(File.ReadAllBytes(file.FullName));
					// Decode only parses the message, and the signature is verified later by
					// checkSignature.
					cms.Decode(signature);
					LicenseInfo li = new LicenseInfo(cms.ContentInfo.Content);
					bool b1 = checkLicenseAgainstAbonent(li, abn, licDate);
					if (b1) {
						li.FileName = file.FullName;
						list.Add(li);
						log("Найдена подходящая лицензия " + file.Name);
					}

				} catch (Exception ex) {
					log("Ошибка проверки лицензии: " + ex.Message);
					continue;
				}

			}
			return list;
		}
		private static bool checkLicenseAgainstAbonent(LicenseInfo li, CourierAbonentLocal abn, DateTime licDate) {
			log(string.Format("ИНН внутри лицензии: {0}, ИНН абонента: {1}", li.AbnCode, abn.inn));
			log(string.Format("дата в лицензии от {0} до {1}. Проверяемая дата: {2}", li.From.Date, li.To.Date, licDate));
			bool check_inn = li.AbnCode == abn.inn;
			// From.Date is midnight, so on a license's first day any moment after midnight passes
			// this strict comparison.
			bool date1 = li.From.Date < licDate;
			// Example: To of the 31st 15:00 gives To.Date of the 31st 00:00, plus one day is the
			// 1st 00:00, so a check at the 31st 23:59 passes.
			bool date2 = li.To.Date.AddDays(1) > licDate; //доб 1 день, чтобы заряжала и на текущий день окончания
			log(string.Format("check_inn={0}, date1={1}, date2={2}", check_inn, date1, date2));
			return check_inn && date1 && date2;
		}
		/// <summary>
		/// Re-reads the file from disk, so the result reflects the file's current bytes. Any
		/// exception, including a missing certificate, yields false.
		/// </summary>
		private static bool checkLicenseSignature(string filename) {
			try {
				byte[] signature = File.ReadAllBytes(filename);
				byte[] transformed = LicenseInfo.transform(signature);
				SignedCms cms;

				checkSignature(transformed, out cms);
				if (!KNOWN_SIGNERS.Contains(cms.Certificates[0].Thumbprint.ToLower())) {
					log(cms.Certificates[0].Thumbprint + " не найден в списке доверенных");
					return false;
				}
				return true;
			} catch (Exception ex) {
				log("Ошибка проверки лицензии: " + ex.Message);
			}
			return false;
		}
		private static Dictionary<string, string> mapDirsConvert = new Dictionary<string, string>() { { "ФНС", DIR_FNS }, { "ПФР", DIR_PFR }, { "ФСС", "КлиентФСС" }, { "Росстат", "КлиентРосстат" } };

		private static void checkSignature(byte[] signature, out SignedCms cms) {
			cms = new SignedCms();
			cms.Decode(signature);
			// Passing true verifies the signature only, without validating the certificates; a bad
			// signature throws, and checkLicenseSignature catches it.
			cms.CheckSignature(true);

		}
		/// <summary>
		/// XORs each byte in place with the low byte of a running value updated as r = r * 257 %
		/// 99991, and returns the same array it was given.
		/// </summary>
		private static byte[] transform(byte[] buffer) {
			long r = 300172;
			for (int i = 0; i < buffer.Length; ++i) {
				r = r * 257 % 99991;
				buffer[i] ^= (byte)(r & 0xff);
			}
			return buffer;
		}
		public static void createMap(CourierAbonentLocal abn) {
			DateTime? maxActiveDate;
			DateTime licDate = DateTime.Now;
			// A new dictionary replaces the old one on every call, so entries from a previous
			// abonent do not linger.
			map = new Dictionary<string, LicenseInfo>();
			for (int i = 0; i < dirs.Count; i++) {
				string key = dirs[i];
				abn.type = key;

				LicenseInfo li = checkLicense(abn, licDate, out maxActiveDate);
				if (li != null) {
					map.Add(key, li);

				}
			}
		}
		/// <summary>
		/// Of the date-valid licenses, keeps those with a good signature and returns the one with
		/// the latest To. For example, with signed To dates of the 10th and the 20th, the 20th
		/// wins. Returns null when none is signed.
		/// </summary>
		private static LicenseInfo checkLicense(CourierAbonentLocal abn, DateTime checkLicDate, out DateTime? maxActiveDate) {
			maxActiveDate = null;
			List<LicenseInfo> li_list = findActiveLicenses(abn, checkLicDate);
			if (li_list.Count == 0) {
				return null;
			}
			LicenseInfo ret = null;
			foreach (LicenseInfo li in li_list) {
				bool good = checkLicenseSignature(li.FileName);
				if (good) {
					if (maxActiveDate == null) {
						maxActiveDate = li.To;
						ret = li;
					} else {
						// The comparison is strict, so when two licenses share the same To, the
						// first one found is kept.
						if (li.To.CompareTo(maxActiveDate) > 0) {
							maxActiveDate = li.To;
							ret = li;
						}
					}
				}
			}

			return ret;
		}
	}
}
