/*
 * Checks a whole text file in the МНС format. The header lines are read into a case-insensitive
 * map, and each document is handed to a checker picked from the header's ВерсФорм and ТипИнф. The
 * outer class owns the format cache, which document checkers reach through getSchemaCache. After
 * each checkDocFile it keeps the header map and digest of that file. Those getters therefore
 * reflect only the latest call and return null before the first one.
 */
using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;
using com.rennefen.mns.formatchecker.v20x;
using com.rennefen.mns.formatchecker.v300;
using java.util;

namespace com.rennefen.mns.formatchecker
{
	/// <summary>
	/// Проверка текстового файла формата МНС (CP866): заголовок файла строками "Имя:Значение", документы
	/// с маркера @@@, конец файла - маркер ===. Документы версий 2.xx проверяет MNSForm2xxChecker,
	/// остальные - MNSForm300Checker (ТипИнф АЛКОГОЛЬ - Alcohol301FormChecker).
	/// </summary>
	public class MNSFormatChecker : java.lang.Object, IMNSFormatChecker
	{
		protected internal MNSFormatCache schemaCache;
		protected internal Map fileHeaderInfo;
		protected internal SimpleMNSFileInfo fileDigest;

		/// <summary>
		/// The cache loads lifespan.xml right away, so a missing or malformed file makes this
		/// constructor throw.
		/// </summary>
		public MNSFormatChecker(string xDescFolder)
		{
			schemaCache = new MNSFormatCache(xDescFolder);
			schemaCache.loadLifespan();
		}

		/// <summary>
		/// No load happens here; the caller must already have called loadLifespan on the given
		/// cache.
		/// </summary>
		public MNSFormatChecker(MNSFormatCache schemaCache)
		{
			this.schemaCache = schemaCache;
		}

		public virtual MNSFormatCache getSchemaCache()
		{
			return schemaCache;
		}

		public virtual Map getFileHeaderInfo()
		{
			return fileHeaderInfo;
		}

		public virtual SimpleMNSFileInfo getFileDigest()
		{
			return fileDigest;
		}

		public virtual List checkDocFile(string filename)
		{
			// The whole file is read into memory before checking.
			return checkDocFile(System.IO.File.ReadAllBytes(filename));
		}

		public virtual List checkDocFile(byte[] content)
		{
			FileChecker fileChecker = new FileChecker(new MNSDocByteArrayReader(content), this);
			List errors = fileChecker.checkDocument();
			// These fields are overwritten on every call, replacing the results of the previous
			// file.
			fileHeaderInfo = fileChecker.getFileHeaderInfo();
			fileDigest = fileChecker.getFileDigest();
			return errors;
		}

		protected internal class FileChecker : BasicMNSFileChecker
		{
			public FileChecker(MNSDocByteArrayReader reader, IMNSFormatChecker checker) : base(reader, checker, "")
			{
			}

			/// <summary>
			/// Reads header lines up to @@@, === or end of file. It peeks first so that the marker
			/// stays unread for the next stage. A value is everything after the first colon:
			/// "ВерсФорм:3.00" stores "3.00", and "A:B:C" stores "B:C". A repeated name overwrites
			/// its earlier value.
			/// </summary>
			protected internal override CaseInsensitiveHashMap readMainHeader(List l)
			{
				CaseInsensitiveHashMap header = new CaseInsensitiveHashMap();
				while (true)
				{
					string line = reader.peekLineCP866();
					if (line == null || line == "@@@" || line == "===")
						break;
					reader.readLineCP866();
					int sep = line.IndexOf(':');
					// A line with no colon, or one that starts with a colon, is reported and
					// skipped rather than ending the header.
					if (sep <= 0)
					{
						l.add(new MNSFormatError("", "WRONG_STRUCT", "Строка заголовка файла должна иметь вид Имя:Значение, обнаружено: " + line, reader.getLineNum()));
						continue;
					}
					header.put(line.Substring(0, sep), line.Substring(sep + 1));
				}
				string version = (string)header.get("ВерсФорм");
				// Only the first character is kept, so "2.01" gives "2"; a missing or empty
				// ВерсФорм gives "".
				majorVersion = version == null || version.Length == 0 ? "" : version.Substring(0, 1);
				// A missing or non-numeric КолДок leaves docNumClaimed at 0.
				int.TryParse((string)header.get("КолДок"), out docNumClaimed);
				return header;
			}

			protected internal override GenericMNSFormChecker getDocChecker()
			{
				// Only versions starting with "2" go to the 2.xx checker, and the file header map
				// is passed as both header arguments. The АЛКОГОЛЬ test is a case-insensitive
				// prefix test, and a missing ТипИнф fails it, so such files fall to
				// MNSForm300Checker.
				if (majorVersion == "2")
					return new MNSForm2xxChecker(checker, reader, fileHeaderInfo, fileHeaderInfo);
				if (MNSDocByteArrayReader.startsWithIgnoreCase((string)fileHeaderInfo.get("ТипИнф"), "АЛКОГОЛЬ"))
					return new Alcohol301FormChecker(checker, reader, fileHeaderInfo);
				return new MNSForm300Checker(checker, reader, fileHeaderInfo);
			}
		}
	}
}
