/*
 * Stores byte blobs on disk under integer codes, with one folder per code inside Filestore_cu and
 * the code folders grouped into numbered subfolders of at most MAX_INNER. writeFile asks
 * getNewDirLast for the next free folder, writes 1.xml there and returns the code parsed from the
 * folder name. Readers turn a code back into its folder with getDirByCode and take the first file
 * found there. Group and code folder names must parse as integers, because sorting and code
 * allocation rely on that.
 */
using System;
using System.IO;

namespace WpfFormsLib.classes.nabivalka {

	public static class FilestoreHelper {
		private const int MAX_INNER = 500;
		/// <summary>
		/// чтение по коду
		/// </summary>
		public static Stream read(int code) {
			string fnLoc = getFilenameByCode(code);
			byte[] barr = File.ReadAllBytes(fnLoc);
			var ms = new MemoryStream(barr);
			return ms;
		}


		/// <summary>
		/// возвращается папка, где лежит (а может лежать?) файл с таким кодом
		/// </summary>
		public static string getDirByCode(int code) {
			int n = 0;
			// Group p holds codes p*500+1 through (p+1)*500: codes 1 and 500 go to group 0, and
			// 501 and 1000 go to group 1, because the step back by one applies only on exact
			// multiples.
			if (code % MAX_INNER == 0) n = 1;
			int p = (code - n) / MAX_INNER;
			string main = getFilestoreDir();
			string s = Path.Combine(main, p.ToString(), code.ToString());

			return s;
		}

		public static string getFilenameByCode(int code) {
			return getFilenameByCode(code, false);
		}

		/// <summary>
		/// проверка наличия файла по коду
		/// </summary>
		public static bool isFileExistByCode(int code) {
			string d = getDirByCode(code);
			if (!Directory.Exists(d)) return false;
			// Checks the fixed name 1.xml, while read and getFilenameByCode accept whatever file
			// comes first.
			string fn = Path.Combine(d, "1.xml");
			return File.Exists(fn);
		}


		/// <summary>
		/// узнаем имя файла указанной формы
		/// </summary>
		public static string getFileByCode1(int code) {
			string fndir = getDirByCode(code);
			if (!Directory.Exists(fndir)) return null;
			string fn = Path.Combine(fndir, "1.xml");
			if (!File.Exists(fn)) return null;
			return fn;

		}

		/// <summary>
		/// узнаем имя файла указанной формы
		/// </summary>
		public static string getFilenameByCode(int code, bool silent) {
			try {
				engineLib.log("ищем файл по коду " + code, false);
				string fndir = getDirByCode(code);
				if (!Directory.Exists(fndir)) throw new Exception("Не найдена папка по коду " + code);
				// With silent true, an empty folder yields its 1.xml path instead of an exception.
				// A missing folder throws either way and is logged before the rethrow.
				string fn = getFirstFilename(fndir, silent);
				return fn;
			} catch (Exception ex) {
				engineLib.log(ex.Message, true);
				throw;
			}
		}

		private static string getFirstFilename(string dir, bool silent) {
			string[] sarr = Directory.GetFiles(dir, "*.*", SearchOption.TopDirectoryOnly);
			if (sarr.Length == 0) {
				if (silent) {
					return Path.Combine(dir, "1.xml");
				}
				throw new Exception("Не найдено файлов в папке " + dir);
			}
			// Takes whichever entry GetFiles lists first, so each code folder is expected to hold
			// a single file.
			return sarr[0];
		}

		/// <summary>
		/// заменяет содержимое файла с указанным кодом новыми данными
		/// </summary>
		public static void updateByCode(int code, byte[] barr) {
			// The file must already exist, since its name is resolved before the delete.
			string fn = getFilenameByCode(code);


			try {
				File.Delete(fn);
				File.WriteAllBytes(fn, barr);
			} catch (Exception ex1) {
				throw new Exception("Не удалось обновить файл "+fn, ex1);
			}
		}



		public static string getFilestoreDir() {
			string main = Path.Combine(engineLib.getFull_CU_pathOnly(), "Filestore_cu");
			if (!Directory.Exists(main)) Directory.CreateDirectory(main);
			return main;
		}

		static string[] getDirsSorted(string s) {
			string[] sarr = Directory.GetDirectories(s);

			// Numeric comparison keeps 10 after 9; a folder name that is not an integer makes
			// int.Parse throw.
			Array.Sort(sarr, (s1, s2) => {
				int x1 = int.Parse(Path.GetFileNameWithoutExtension(s1));
				int x2 = int.Parse(Path.GetFileNameWithoutExtension(s2));
				return x1.CompareTo(x2);

			});

			return sarr;
		}


		/// <summary>
		/// удаление файлов по кодам (возвращается количество удалённых)
		/// </summary>
		internal static int deleteByCodes(string[] iarr) {
			string s = string.Join(",", iarr);
			engineLib.log("удаляем файлы из файловой системы с кодами " + s, false);
			int n = 0;
			foreach (string ss in iarr) {
				// Bad numbers and missing or empty folders are logged and skipped. Only files that
				// existed and were deleted are counted, and the code folders themselves are left
				// in place.
				try {
					int code = int.Parse(ss);
					string fn = getFilenameByCode(code);
					if (File.Exists(fn)) {
						File.Delete(fn);
						n++;
					}
				} catch (Exception ex) {
					engineLib.log("ошибка удаления файла с кодом " + ss + ": " + ex.Message,false);
				}
			}
			return n;
		}


		public static string getNewDirLast() {
			string main = getFilestoreDir();
			string[] sarr = getDirsSorted(main);

			//последняя директория
			string prevDirGen;
			if (sarr.Length == 0) {
				prevDirGen = Path.Combine(main, "0");
				Directory.CreateDirectory(prevDirGen);
			} else prevDirGen = sarr[sarr.Length - 1];

			//внутренняя папка последней директории
			string[] iarr = getDirsSorted(prevDirGen);
			string newDir;
			// A full last group starts a new one named after the group count, which matches the
			// numbering only while groups run 0..n-1 without gaps. With three full groups, the new
			// folder is 3/1501.
			if (iarr.Length == MAX_INNER) {
				newDir = Path.Combine(main, sarr.Length.ToString());
				Directory.CreateDirectory(newDir);
				newDir = Path.Combine(newDir, (sarr.Length * MAX_INNER + 1).ToString());

			} else {

				int x;
				if (iarr.Length != 0) {
					string s1 = iarr[iarr.Length - 1];

					string s2 = Path.GetFileNameWithoutExtension(s1);
					// Otherwise the code is one past the highest in the last group, or
					// sarr.Length*500+1 when it has none, which is 1 for a fresh store where group
					// 0 was just created.
					x = int.Parse(s2) + 1;
				} else x = sarr.Length * MAX_INNER + 1;

				newDir = Path.Combine(prevDirGen, x.ToString());
			}

			Directory.CreateDirectory(newDir);

			return newDir;
		}


		/// <summary>
		/// запись нового файла, возвращается его код
		/// </summary>
		public static int writeFile(byte[] barr) {
			int code;
			string fn = getNewFilename(out code);
			File.WriteAllBytes(fn, barr);
			return code;
		}

		public static string getNewFilename(out int x) {
			string dirnew = getNewDirLast();
			string fn = Path.Combine(dirnew, "1.xml");
			string s1 = Path.GetFileNameWithoutExtension(dirnew);
			x = int.Parse(s1);
			return fn;
		}

		public static bool ExistsDirAndFile(string dir, int formCode) {
			// Directory.Exists(dir) is tested first. An empty code folder gives a 1.xml path that
			// does not exist and so false, but a missing code folder still throws.
			return Directory.Exists(dir) && File.Exists(getFilenameByCode(formCode, true));
		}
	}
}
