/*
 * Checks one document in a text file in the МНС format. Starting at the @@@ marker, it reads
 * "Name:Value" lines until the next @@@, === or end of file. Along the way it collects the
 * requisites, the КБК and ОКАТО values and the lines flagged by prizFOtchFound. It then looks up
 * the format version by KND and ВерсФорм and runs the subclass's checkFormPeriod against it.
 * Errors accumulate in one list per instance, so each document needs its own checker.
 */
using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using java.util;
using Exception = java.lang.Exception;

namespace com.rennefen.mns.formatchecker.util
{
	/// <summary>
	/// Проверка одного документа текстового файла формата МНС: документ начинается маркером @@@, за ним
	/// строки реквизитов "Имя:Значение" до следующего @@@ или до ===. Проверяются наличие версии формата
	/// в lifespan.xml и отчетный период (checkFormPeriod у версий формата).
	/// </summary>
	public abstract class GenericMNSFormChecker : java.lang.Object, IMNSFormChecker
	{
		protected internal IMNSFormatChecker checker;
		protected internal MNSDocByteArrayReader reader;
		protected internal CaseInsensitiveHashMap fileHeaderInfo;
		protected internal CaseInsensitiveHashMap formHeaderInfo = new CaseInsensitiveHashMap();
		/// <summary>
		/// Holds only the requisites whose line prizFOtchFound accepts.
		/// </summary>
		protected internal CaseInsensitiveHashMap importantRequisites = new CaseInsensitiveHashMap();
		/// <summary>
		/// Values of requisites whose names start with КБК or ОКАТО, kept in file order.
		/// </summary>
		protected internal List kbkLists = new ArrayList();
		protected internal List okatoLists = new ArrayList();
		protected internal List errors = new ArrayList();
		protected internal string knd;
		protected internal string version;

		protected GenericMNSFormChecker(IMNSFormatChecker checker, MNSDocByteArrayReader reader, CaseInsensitiveHashMap fileHeaderInfo)
		{
			this.checker = checker;
			this.reader = reader;
			this.fileHeaderInfo = fileHeaderInfo;
		}

		/// <summary>
		/// Строка документа - признак формы отчетности (ее реквизит запоминается среди важных).
		/// </summary>
		protected internal abstract bool prizFOtchFound(string firstLine);

		protected internal abstract void checkFormPeriod(IMNSDocSchema schema);

		protected internal virtual bool checkFIOReqs()
		{
			return true;
		}

		public virtual string getReqValue(string reqName)
		{
			// A document requisite takes precedence over a file header value of the same name;
			// null means neither has it.
			string v = (string)formHeaderInfo.get(reqName);
			return v != null ? v : (string)fileHeaderInfo.get(reqName);
		}

		protected internal virtual void readKndAndVersion()
		{
			knd = getReqValue("КНД");
			// The version always comes from the file header, while КНД may come from the document.
			version = (string)fileHeaderInfo.get("ВерсФорм");
		}

		public virtual void logError(string msg)
		{
			errors.add(new MNSFormatError("", "ERROR", msg, reader.getLineNum()));
		}

		public virtual List checkFormat()
		{
			string line = reader.readLineCP866();
			// The reader must stand on @@@. Otherwise one WRONG_MARKER error is returned and the
			// body is not read.
			if (line != "@@@")
			{
				errors.add(new MNSFormatError("", "WRONG_MARKER", "Здесь ожидался маркер @@@, обнаружено: " + line, reader.getLineNum()));
				return errors;
			}
			while (true)
			{
				line = reader.peekLineCP866();
				// The ending marker is only peeked, so the caller still sees it.
				if (line == null || line == "@@@" || line == "===")
					break;
				line = reader.readLineCP866();
				int sep = line.IndexOf(':');
				if (sep <= 0)
				{
					errors.add(new MNSFormatError("", "WRONG_STRUCT", "Строка реквизита должна иметь вид Имя:Значение, обнаружено: " + line, reader.getLineNum()));
					continue;
				}
				string name = line.Substring(0, sep);
				string value = line.Substring(sep + 1);
				// A repeated name overwrites its earlier value, but every КБК and ОКАТО occurrence
				// is still appended.
				formHeaderInfo.put(name, value);
				if (prizFOtchFound(line))
					importantRequisites.put(name, value);
				if (MNSDocByteArrayReader.startsWithIgnoreCase(name, "КБК"))
					kbkLists.add(value);
				else if (MNSDocByteArrayReader.startsWithIgnoreCase(name, "ОКАТО"))
					okatoLists.add(value);
			}
			readKndAndVersion();
			IMNSDocSchema schema = checker.getSchemaCache().getSchema(knd, version);
			// Without a matching lifespan record, the period and ФИО checks are skipped.
			if (schema == null)
			{
				logError("Не удалось найти в справочнике период действия формата КНД " + knd + " версии " + version);
				return errors;
			}
			// Any exception from checkFormPeriod, such as the one from checkFormatPeriodCommon,
			// becomes an error carrying its message.
			try
			{
				checkFormPeriod(schema);
			}
			catch (System.Exception e)
			{
				logError(java.lang.Throwable.instancehelper_getMessage(e));
			}
			// The base version always returns true; subclasses may override it.
			if (!checkFIOReqs())
				logError("Не заполнены реквизиты ФИО");
			return errors;
		}

		public virtual SimpleMNSPayer getPayerInfo()
		{
			return new SimpleMNSPayer(formHeaderInfo);
		}

		/// <summary>
		/// Номер периода должен подходить к его типу: месяц 1..12, квартал 1..4, полугодие 1..2, 9 месяцев и год - 1.
		/// </summary>
		protected internal virtual void checkPeriodCodeAndType(string perNum, string periodTypeS)
		{
			int num;
			// A non-numeric perNum leaves num at 0, which always fails the range test.
			int.TryParse(perNum, out num);
			int max;
			switch (periodTypeS)
			{
				case "1": max = 12; break;
				case "3": max = 4; break;
				case "6": max = 2; break;
				// Example: perNum "5" with type "3" gives max 4 and logs an error; any type other
				// than "1", "3" or "6" allows only 1.
				default: max = 1; break;
			}
			if (num < 1 || num > max)
				logError("Номер периода " + perNum + " не соответствует признаку периода отчетности " + periodTypeS);
		}

		/// <summary>
		/// Версия формата schema должна действовать для отчетного периода start..end, иначе исключение
		/// с перечнем подходящих версий.
		/// </summary>
		public static void checkFormatPeriodCommon(Date start, Date end, int corrNum, IMNSDocSchema schema, MNSFormatCache cache)
		{
			// contains uses equals, which MNSDocSchema inherits from Object unchanged, so this is
			// a test of identity. The schema must therefore come from this same cache.
			List suitable = cache.findSuitableFormatVersionForPeriod(schema.getKnd(), start, end, corrNum);
			if (suitable.contains(schema))
				return;
			string versions = "";
			Iterator i = suitable.iterator();
			while (i.hasNext())
				versions = versions + ((IMNSDocSchema)i.next()).getVersion() + (i.hasNext() ? "," : "");
			throw new Exception("Версия формата " + schema.getVersion() + " (КНД " + schema.getKnd() + ") не действует для отчетного периода"
				+ (versions.Length == 0 ? "" : "; допустимые версии: " + versions));
		}
	}
}
