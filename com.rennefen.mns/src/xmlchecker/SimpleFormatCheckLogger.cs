/*
 * Two implementations of the checker's log interface. The first keeps ERROR, FATAL and SYSTEM
 * entries in one list, with warnings and diagnostics in others; the second prints each line to
 * standard output and only counts errors. In both, a document is correct when no error, fatal or
 * system entry was logged; warnings and diagnostics never change that.
 */
using com.rennefen.mns.formatchecker;
using java.util;

namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Протокол проверки в памяти: ошибки (обычные, фатальные, системные) - списком MNSFormatError,
	/// предупреждения и диагностика - отдельно.
	/// </summary>
	public class SimpleFormatCheckLogger : java.lang.Object, MNSXMLCheckerLoggerIntf
	{
		protected internal List errors = new ArrayList();
		protected internal List warnings = new ArrayList();
		protected internal List diagMsgs = new ArrayList();

		public virtual void addDiagMsg(string msg)
		{
			diagMsgs.add(msg);
		}

		public virtual bool isDocumentCorrect()
		{
			return errors.size() == 0;
		}

		public virtual void logError(int row, int col, string msg)
		{
			errors.add(new MNSFormatError("", "ERROR", msg, row, col));
		}

		public virtual void logFatalError(int row, int col, string msg)
		{
			errors.add(new MNSFormatError("", "FATAL", msg, row, col));
		}

		public virtual void logWarning(int row, int col, string msg)
		{
			warnings.add(new MNSFormatError("", "WARNING", msg, row, col));
		}

		public virtual void logSystemError(string msg)
		{
			// System errors carry no position, so row and column are 0.
			errors.add(new MNSFormatError("", "SYSTEM", msg, 0, 0));
		}

		public virtual List getErrors()
		{
			// Returns the live errors list itself, not a copy; warnings and diagnostics cannot be
			// reached through it.
			return errors;
		}
	}

	/// <summary>
	/// Протокол проверки в System.out (режим командной строки MNSXMLChecker).
	/// </summary>
	public class SystemOutXMLCheckLogger : java.lang.Object, MNSXMLCheckerLoggerIntf
	{
		/// <summary>
		/// Counts only ERROR, FATAL and SYSTEM lines; warnings are printed but not counted.
		/// </summary>
		protected internal int errorCount;

		public virtual void addDiagMsg(string msg)
		{
			java.lang.System.@out.println("[DIAG] " + msg);
		}

		public virtual bool isDocumentCorrect()
		{
			return errorCount == 0;
		}

		public virtual void logError(int row, int col, string msg)
		{
			errorCount++;
			java.lang.System.@out.println("[ERROR] (" + row + "," + col + ") " + msg);
		}

		public virtual void logFatalError(int row, int col, string msg)
		{
			errorCount++;
			java.lang.System.@out.println("[FATAL] (" + row + "," + col + ") " + msg);
		}

		public virtual void logWarning(int row, int col, string msg)
		{
			java.lang.System.@out.println("[WARNING] (" + row + "," + col + ") " + msg);
		}

		public virtual void logSystemError(string msg)
		{
			errorCount++;
			java.lang.System.@out.println("[SYSTEM] " + msg);
		}
	}
}
