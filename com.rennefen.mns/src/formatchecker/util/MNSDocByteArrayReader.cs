using System;
using System.Text;

namespace com.rennefen.mns.formatchecker.util
{
	/// <summary>
	/// Построчное чтение текстового файла формата МНС (кодировка CP866, строки через CR LF).
	/// </summary>
	public class MNSDocByteArrayReader : java.lang.Object
	{
		protected internal static readonly Encoding CP866 = Encoding.GetEncoding(866);

		protected internal byte[] content;
		protected internal int pos;
		protected internal int lineNum;
		protected internal bool lastLineEndsWithCRLF;

		public MNSDocByteArrayReader(byte[] content)
		{
			this.content = content;
		}

		/// <summary>
		/// Следующая строка без перевода строки; null в конце файла.
		/// </summary>
		public virtual string readLineCP866()
		{
			if (pos >= content.Length)
				return null;
			int end = pos;
			while (end < content.Length && content[end] != '\n')
				end++;
			int len = end - pos;
			lastLineEndsWithCRLF = end < content.Length && len > 0 && content[end - 1] == '\r';
			if (len > 0 && content[end - 1] == '\r')
				len--;
			string line = CP866.GetString(content, pos, len);
			pos = end < content.Length ? end + 1 : end;
			lineNum++;
			return line;
		}

		/// <summary>
		/// Следующая строка без продвижения по файлу.
		/// </summary>
		public virtual string peekLineCP866()
		{
			int savedPos = pos;
			int savedLine = lineNum;
			bool savedCRLF = lastLineEndsWithCRLF;
			string line = readLineCP866();
			pos = savedPos;
			lineNum = savedLine;
			lastLineEndsWithCRLF = savedCRLF;
			return line;
		}

		public virtual int getLineNum()
		{
			return lineNum;
		}

		/// <summary>
		/// Последняя прочитанная строка завершилась символами CR LF.
		/// </summary>
		public virtual bool endsWithCRLF()
		{
			return lastLineEndsWithCRLF;
		}

		public static bool startsWithIgnoreCase(string s, string prefix)
		{
			return s != null && s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
		}
	}
}
