namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Протокол проверки XML-файла: ошибки, фатальные ошибки и предупреждения с позицией (строка, колонка),
	/// системные ошибки и диагностические сообщения.
	/// </summary>
	public interface MNSXMLCheckerLoggerIntf
	{
		void addDiagMsg(string msg);

		bool isDocumentCorrect();

		void logError(int row, int col, string msg);

		void logFatalError(int row, int col, string msg);

		void logWarning(int row, int col, string msg);

		void logSystemError(string msg);
	}
}
