// Stand-in for java.text / java.math of the Java runtime (IKVM is not served): SimpleDateFormat over
// DateTime.ParseExact, NumberFormat over decimal rounding.
using System;
using System.Globalization;

namespace java.text
{
	public class ParseException : java.lang.Exception
	{
		public ParseException(string message, int errorOffset) : base(message) { }
	}

	public abstract class DateFormat : java.lang.Object
	{
		public abstract java.util.Date parse(string source);
		public abstract string format(java.util.Date date);
	}

	public class SimpleDateFormat : DateFormat
	{
		private readonly string pattern;

		/// <summary>The Java patterns the code uses (dd.MM.yyyy, yyyyMMdd, ...) read the same in .NET.</summary>
		public SimpleDateFormat(string pattern) { this.pattern = pattern; }

		public override java.util.Date parse(string source)
		{
			DateTime d;
			// The whole trimmed text must match the pattern exactly, unlike Java's lenient
			// SimpleDateFormat, which parses a leading match and ignores the rest.
			if (source == null || !DateTime.TryParseExact(source.Trim(), pattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				throw new ParseException("Unparseable date: \"" + source + "\"", 0);
			return new java.util.Date(new DateTimeOffset(d).ToUnixTimeMilliseconds());
		}

		public override string format(java.util.Date date)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(date.getTime()).LocalDateTime.ToString(pattern, CultureInfo.InvariantCulture);
		}
	}

	public class NumberFormat : java.lang.Object
	{
		private readonly CultureInfo culture;
		private int minFraction;
		private int maxFraction = 3;
		private bool grouping = true;
		private java.math.RoundingMode roundingMode = java.math.RoundingMode.HALF_EVEN;

		private NumberFormat(CultureInfo culture) { this.culture = culture; }

		public static NumberFormat getInstance(java.util.Locale locale) { return new NumberFormat(locale.culture); }

		public virtual void setMinimumFractionDigits(int n) { minFraction = n; if (maxFraction < n) maxFraction = n; }
		public virtual void setMaximumFractionDigits(int n) { maxFraction = n; if (minFraction > n) minFraction = n; }
		public virtual void setGroupingUsed(bool b) { grouping = b; }
		public virtual void setRoundingMode(java.math.RoundingMode mode) { roundingMode = mode; }

		/// <summary>Rounds the double's decimal value to maxFraction digits (HALF_EVEN as set), then pads to minFraction.</summary>
		public virtual string format(double number)
		{
			// NaN, infinities and values beyond the decimal range throw OverflowException on this
			// cast, unlike Java, which formats them.
			decimal d = (decimal)number;
			d = Math.Round(d, maxFraction, roundingMode.mode);
			string fmt = (grouping ? "#,##0" : "0") + (maxFraction > 0 ? "." + new string('0', minFraction) + new string('#', maxFraction - minFraction) : "");
			return d.ToString(fmt, culture);
		}
	}
}

namespace java.math
{
	public sealed class RoundingMode : java.lang.Object
	{
		public static readonly RoundingMode HALF_EVEN = new RoundingMode(MidpointRounding.ToEven);

		internal readonly MidpointRounding mode;

		private RoundingMode(MidpointRounding mode) { this.mode = mode; }
	}
}
