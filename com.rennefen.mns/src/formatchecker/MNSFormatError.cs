/*
 * Holds one format error: the field name, an error code, a description and the line and column in
 * the file. Everything is set in the constructor; IMNSFormatError exposes the line, column and
 * description.
 */
using com.rennefen.mns.formatchecker.intf;

namespace com.rennefen.mns.formatchecker
{
	/// <summary>
	/// Ошибка формата: реквизит, код ошибки, описание, строка и позиция в файле.
	/// </summary>
	public class MNSFormatError : java.lang.Object, IMNSFormatError
	{
		protected internal string field;
		protected internal string code;
		protected internal string desc;
		protected internal int line;
		protected internal int col;

		/// <summary>
		/// The column defaults to 0 when only the line is known.
		/// </summary>
		public MNSFormatError(string field, string code, string desc, int line)
			: this(field, code, desc, line, 0)
		{
		}

		public MNSFormatError(string field, string code, string desc, int line, int col)
		{
			this.field = field;
			this.code = code;
			this.desc = desc;
			this.line = line;
			this.col = col;
		}

		public virtual int getErrorLine()
		{
			return line;
		}

		public virtual int getErrorCol()
		{
			return col;
		}

		public virtual string getErrorDesc()
		{
			return desc;
		}
	}
}
