/*
 * Imports a power-of-attorney file into the МЧД reference and keeps a copy in a storage folder,
 * then reads stored copies back to describe them. importMCHDFile picks the parser from the file
 * name and replaces reference entries that carry the same number. It then inserts one entry per
 * grantor and representative pair and copies the file. getMCHD003Info finds a stored copy by GUID,
 * and verboseMCHDInfo formats the result as text. Both import and lookup take the folder from
 * getMCHDDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierNETLib.MCHD;

namespace CourierNETLib.Utils {

	public static class MCHDUtil {
		public const string MCHD_TYPE_MCHD003 = "МЧД003";
		public const string MCHD_TYPE_FNS5X = "ФНС5";
		public const string MCHD_TYPE_FSS = "ФСС";
		private const string MCHSubDir = "MCHD";
		/// <summary>
		/// A non-empty MCHDDir setting in the MCHD section is used as is. Otherwise an MCHD folder
		/// beside the executable is created if absent and returned.
		/// </summary>
		private static string getMCHDDir() {
			string dir = CourierEngine.Instance.getSetting(MCHSubDir, "MCHDDir");
			if(String.IsNullOrEmpty(dir)) {
				string DefaultDir = Path.Combine(System.Windows.Forms.Application.StartupPath, MCHSubDir);
				Directory.CreateDirectory(DefaultDir);
				return DefaultDir;
			}
			else {
				return dir;
			}
		}

		public static void importMCHDFile(string filename) {
			byte[] content = File.ReadAllBytes(filename);
			// Only a file name starting with ON_EMCHD_, in any letter case, goes to
			// MCHD003Document; every other file is parsed as an FSS warrant.
			bool isMCHDFNS5 = Path.GetFileName(filename).ToUpper().StartsWith("ON_EMCHD_");
			AMCHDDocument doc = isMCHDFNS5 ? (AMCHDDocument)new MCHD003Document(content) : new FSSWarrantDocument(content);
			int cnt = 0;
			// Apostrophes are removed from the number before it is placed inside the quoted filter
			// value.
			List<CourierRefEntry> oldEntries = CourierEngine.Instance.Reference.getAllEntries("МЧД", $"REF_VALUE='{doc.MCHDNumber.Replace("'", "")}'");
			if(oldEntries.Count > 0) {
				if(!CourierGUI.Instance.showWarningDlg("В справочнике уже есть МЧД с таким же номером (GUID).\r\n" +
					"Они будут удалены перед импортом данной МЧД. Продолжить?")) {
					return;
				}
				// Existing entries are deleted only after the user confirms. Declining returns
				// before anything is inserted or copied.
				foreach(var o in oldEntries) {
					o.delete();
					RennefenLogger.info($"Удалили запись из справочника МЧД {o.Key} {o.Value}");
				}
			}
			// One entry is inserted for every pair: 2 grantors and 3 representatives give 6
			// entries, and an empty list on either side gives none.
			foreach(AMCHDDocument.ASvedOrgOrPerson d in doc.Doveritels) {
				foreach(AMCHDDocument.ASvedOrgOrPerson p in doc.Predstavitels) {
					CourierRefEntry newEntry = new CourierRefEntry(CourierEngine.Instance.Reference) {
						category = "МЧД",
						Key = TextUtils.getGUIDNoDashes(),
						Value = doc.MCHDNumber,
						Val2 = p.Name, //Организация, кому предоставлены полномочия.
						Val3 = p.INN
					};
					string rights = TextUtils.truncateWithEllipsis(TextUtils.getCommaSeparatedList(doc.Rights, false, ","), 300);
					string mchType = isMCHDFNS5 ? MCHD_TYPE_MCHD003 : MCHD_TYPE_FSS;
					// Val4 is a tab-separated record. It holds the representative's SNILS and the
					// start and end dates as dd.MM.yyyy, each empty when absent. It then holds the
					// grantor's name (limited to 64), INN, KPP, the type, the rights (limited to
					// 300) and the notary number; everything after the dates is limited to 1024.
					newEntry.Val4 = $"{p.SNILS}\t{doc.StartDate?.ToString("dd.MM.yyyy")}\t{doc.EndDate?.ToString("dd.MM.yyyy")}\t";
					newEntry.Val4 += TextUtils.truncate($"{TextUtils.truncateWithEllipsis(d.Name, 64)}\t{d.INN}\t{d.KPP}\t{mchType}\t{rights}\t{doc.NotaryDoverNumber}", 1024);
					newEntry.insert();
					cnt++;
				}
			}
			CourierGUI.Instance.showMessage($"Добавлено строк в справочник МЧД: {cnt}\r\nКоличество найденных доверителей: {doc.Doveritels.Count}, количество представителей: {doc.Predstavitels.Count}");
			// The copy is written after the entries are inserted, under the original file name,
			// overwriting any file of that name.
			File.WriteAllBytes(Path.Combine(getMCHDDir(), Path.GetFileName(filename)), content);
		}

		public static MCHD003Document getMCHD003Info(string mchdGuid) {
			DirectoryInfo dir = new DirectoryInfo(getMCHDDir());
			// Matches stored names of the form ON_EMCHD_*_guid.xml. When several match, only the
			// first returned by the directory listing is parsed.
			var files = dir.GetFiles("ON_EMCHD_*_" + mchdGuid + ".xml");
			if(files.Length == 0) { //МЧД не найдена.
				return null;
			}
			else {
				byte[] content = File.ReadAllBytes(files[0].FullName);
				return new MCHD003Document(content);
			}
		}

		public static string verboseMCHDInfo(MCHD003Document mchd) {
			if(mchd==null) {
				return "МЧД не найдена!";
			}
			else {
				StringBuilder sb = new StringBuilder();
				foreach(AMCHDDocument.ASvedOrgOrPerson p in mchd.Doveritels) {
					sb.AppendLine($"ИНН {p.INN}{(String.IsNullOrEmpty(p.KPP) ? "" : $" КПП {p.KPP}")} {p.Name}");
				}
				StringBuilder sb2 = new StringBuilder();
				foreach(AMCHDDocument.ASvedOrgOrPerson p in mchd.Predstavitels) {
					sb2.AppendLine($"{p.Name} ИНН {p.INN} СНИЛС {p.SNILS}");
				}
				// A missing start or end date prints as "...", while a missing issue date prints
				// as nothing.
				return $"Доверенность {mchd.MCHDNumber}\r\nот {mchd.IssueDate?.ToString("dd.MM.yyyy")}\r\nсрок действия с {mchd.StartDate?.ToString("dd.MM.yyyy") ?? "..."} по {mchd.EndDate?.ToString("dd.MM.yyyy") ?? "..."}\r\nДоверитель:\r\n{sb.ToString()}\r\nПредставитель:\r\n{sb2.ToString()}\r\nПолномочия:\r\n{TextUtils.getCommaSeparatedList(mchd.Rights, false, ",")}";
			}
		}
	}
}
