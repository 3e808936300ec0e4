/*
 * Validates single requisite values against masks. Each checker returns null when the value is
 * valid, or else a Russian error text. The INN, OGRN and OGRNIP checkers also verify check digits.
 * DateMaskChecker parses with SimpleDateFormat and can apply inclusive bounds. RusXorLatChecker
 * rejects text that mixes Cyrillic and Latin letters. Only RusXorLatChecker keeps state between
 * calls: its last error message, which checkValue returns.
 */
using System.Text.RegularExpressions;
using java.text;
using java.util;

namespace com.rennefen.mns.formatchecker.mask
{
	/// <summary>
	/// Проверка значения реквизита по маске: checkValue возвращает текст ошибки или null, если значение верно.
	/// </summary>
	public abstract class MaskChecker : java.lang.Object
	{
		public abstract string checkValue(string value);

		protected internal static bool isDigits(string value, int length)
		{
			// Null and wrong-length values fail. The regex admits only ASCII digits, so value[i] -
			// '0' in controlSum is always 0..9.
			return value != null && value.Length == length && Regex.IsMatch(value, "^[0-9]+$");
		}

		/// <summary>
		/// Weighted sum of the first weights.Length digits, taken modulo `modulo` and then modulo
		/// 10, so a remainder of 10 becomes 0. Example: weights {2,4} on "12..." give 1*2+2*4=10;
		/// 10%11=10 and 10%10=0. The value must have at least weights.Length digits.
		/// </summary>
		protected internal static int controlSum(string value, int[] weights, int modulo)
		{
			int sum = 0;
			for (int i = 0; i < weights.Length; i++)
				sum += (value[i] - '0') * weights[i];
			return sum % modulo % 10;
		}
	}

	/// <summary>
	/// ИНН ЮЛ (10 цифр) или ФЛ (12 цифр) с контрольными разрядами.
	/// </summary>
	public class INNChecker : MaskChecker
	{
		protected internal int length;
		protected internal bool checkControlSum;

		public INNChecker(int length, bool checkControlSum)
		{
			this.length = length;
			this.checkControlSum = checkControlSum;
		}

		/// <summary>
		/// A 10-digit INN has one check digit, at index 9, computed from the first nine digits. A
		/// 12-digit INN has two: index 10 from the first ten digits, and index 11 from the first
		/// eleven, which include the first check digit.
		/// </summary>
		public override string checkValue(string value)
		{
			if (!isDigits(value, length))
				return "ИНН [" + value + "] должен состоять из " + length + " цифр";
			// The length and digit rule still applies when checksum checking is off.
			if (!checkControlSum)
				return null;
			if (length == 10)
			{
				if (controlSum(value, new[] { 2, 4, 10, 3, 5, 9, 4, 6, 8 }, 11) != value[9] - '0')
					return "Неверное контрольное число ИНН [" + value + "]";
			}
			else if (controlSum(value, new[] { 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 }, 11) != value[10] - '0'
				|| controlSum(value, new[] { 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 }, 11) != value[11] - '0')
				return "Неверное контрольное число ИНН [" + value + "]";
			return null;
		}
	}

	/// <summary>
	/// КПП: 4 цифры, 2 цифры или заглавные латинские буквы, 3 цифры.
	/// </summary>
	public class KPPChecker : MaskChecker
	{
		public override string checkValue(string value)
		{
			// Example: "7701AB001" passes, while "7701ab001" fails because the middle pair allows
			// only digits and upper-case Latin letters.
			return value != null && Regex.IsMatch(value, "^[0-9]{4}[0-9A-Z]{2}[0-9]{3}$") ? null : "КПП [" + value + "] не соответствует маске";
		}
	}

	/// <summary>
	/// ОГРН: 13 цифр, последняя - остаток от деления первых 12 на 11 (по модулю 10).
	/// </summary>
	public class OGRNChecker : MaskChecker
	{
		public override string checkValue(string value)
		{
			if (!isDigits(value, 13))
				return "ОГРН [" + value + "] должен состоять из 13 цифр";
			// Twelve digits always fit in a long. Example: 102770013219 mod 11 is 5, so
			// "1027700132195" is valid.
			return long.Parse(value.Substring(0, 12)) % 11 % 10 == value[12] - '0' ? null : "Неверное контрольное число ОГРН [" + value + "]";
		}
	}

	/// <summary>
	/// ОГРНИП: 15 цифр, последняя - остаток от деления первых 14 на 13 (по модулю 10).
	/// </summary>
	public class OGRNIPChecker : MaskChecker
	{
		public override string checkValue(string value)
		{
			if (!isDigits(value, 15))
				return "ОГРНИП [" + value + "] должен состоять из 15 цифр";
			// Same scheme as OGRN, but over fourteen digits with modulus 13; the last digit must
			// equal that remainder mod 10.
			return long.Parse(value.Substring(0, 14)) % 13 % 10 == value[14] - '0' ? null : "Неверное контрольное число ОГРНИП [" + value + "]";
		}
	}

	/// <summary>
	/// Дата по шаблону, при заданных границах - в пределах from..to.
	/// </summary>
	public class DateMaskChecker : MaskChecker
	{
		protected internal SimpleDateFormat format;
		protected internal string pattern;
		protected internal Date from;
		protected internal Date to;

		public DateMaskChecker(string pattern) : this(pattern, null, null)
		{
		}

		public DateMaskChecker(string pattern, Date from, Date to)
		{
			this.pattern = pattern;
			this.format = new SimpleDateFormat(pattern);
			this.from = from;
			this.to = to;
		}

		public override string checkValue(string value)
		{
			Date d;
			try
			{
				d = format.parse(value);
			}
			catch (ParseException)
			{
				return "Дата [" + value + "] не соответствует формату " + pattern;
			}
			// Both bounds are inclusive because before is strict, so a date equal to from or to
			// passes.
			if (from != null && d.before(from))
				return "Дата [" + value + "] раньше допустимой " + format.format(from);
			if (to != null && to.before(d))
				return "Дата [" + value + "] позже допустимой " + format.format(to);
			return null;
		}
	}

	/// <summary>
	/// Текст только русскими либо только латинскими буквами (плюс пробелы, разрешенные символы и, если можно, цифры).
	/// </summary>
	public class RusXorLatChecker : MaskChecker
	{
		protected internal bool numbersAllowed;
		protected internal string allowedSymbols;
		protected internal string errorMessage;

		public RusXorLatChecker(bool numbersAllowed, string allowedSymbols)
		{
			this.numbersAllowed = numbersAllowed;
			this.allowedSymbols = allowedSymbols;
		}

		public virtual void setNumbersAllowed(bool numbersAllowed) { this.numbersAllowed = numbersAllowed; }

		public virtual void setAllowedSymbols(string allowedSymbols) { this.allowedSymbols = allowedSymbols ?? ""; }

		public virtual string getErrorMessage() { return errorMessage; }

		/// <summary>
		/// Each letter marks the text as Cyrillic or Latin. A digit passes only when numbersAllowed
		/// is set. Any other character must be a space or appear in allowedSymbols, and the first
		/// one that does not stops the check. 'Ё' and 'ё' lie outside the 'А'..'я' range, so they
		/// are tested separately. Null text is treated as empty and passes.
		/// </summary>
		public virtual bool check(string text)
		{
			bool rus = false, lat = false;
			foreach (char c in text ?? "")
			{
				if ((c >= 'А' && c <= 'я') || c == 'Ё' || c == 'ё')
					rus = true;
				else if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
					lat = true;
				else if (char.IsDigit(c) ? !numbersAllowed : (c != ' ' && allowedSymbols.IndexOf(c) < 0))
				{
					errorMessage = "Недопустимый символ '" + c + "' в тексте [" + text + "]";
					return false;
				}
			}
			// Example: "ООО Romashka" sets both flags and fails, while "ООО Ромашка" passes.
			if (rus && lat)
			{
				errorMessage = "Текст [" + text + "] должен содержать либо только русские, либо только латинские буквы";
				return false;
			}
			// The message is cleared on success, so getErrorMessage always describes the latest
			// call.
			errorMessage = null;
			return true;
		}

		public override string checkValue(string value)
		{
			return check(value) ? null : errorMessage;
		}
	}
}
