// Stand-in for java.lang of the Java runtime (IKVM is not served): exceptions over global::System.Exception, String
// helpers, StringBuilder, Integer, Double, System, Runtime and Thread over their .NET counterparts.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace java.lang
{
	public class Throwable : global::System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, global::System.Exception cause) : base(message, cause) { }
		/// <summary>
		/// The message is the cause's Message, unlike Java, which uses cause.toString(), so the
		/// cause's class name is missing here.
		/// </summary>
		public Throwable(global::System.Exception cause) : base(cause == null ? null : cause.Message, cause) { }

		/// <summary>
		/// A .NET exception built without a message reports a default sentence as Message, so
		/// getMessage() gives that text here, unlike Java, where a throwable made with no message
		/// returns null.
		/// </summary>
		public virtual string getMessage() { return Message; }
		public virtual string getLocalizedMessage() { return getMessage(); }
		public virtual StackTraceElement[] getStackTrace() { return instancehelper_getStackTrace(this); }
		public virtual void printStackTrace() { instancehelper_printStackTrace(this); }
		public virtual string toString() { return GetType().FullName + (Message == null ? "" : ": " + Message); }

		public static string instancehelper_getMessage(global::System.Exception e)
		{
			var t = e as Throwable;
			return t != null ? t.getMessage() : e.Message;
		}

		public static string instancehelper_getLocalizedMessage(global::System.Exception e)
		{
			var t = e as Throwable;
			return t != null ? t.getLocalizedMessage() : e.Message;
		}

		public static StackTraceElement[] instancehelper_getStackTrace(global::System.Exception e)
		{
			var frames = new global::System.Diagnostics.StackTrace(e, true).GetFrames();
			var list = new List<StackTraceElement>();
			if (frames != null)
				foreach (var f in frames)
					list.Add(new StackTraceElement(f));
			return list.ToArray();
		}

		public static void instancehelper_printStackTrace(global::System.Exception e)
		{
			// Prints the .NET form of the exception with its .NET frames, unlike Java, which
			// prints toString() and then one "at" line per frame.
			System.err.println(e.ToString());
		}
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
		public Exception(string message, global::System.Exception cause) : base(message, cause) { }
		public Exception(global::System.Exception cause) : base(cause) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
		public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
		public RuntimeException(global::System.Exception cause) : base(cause) { }
	}

	public class Error : Throwable
	{
		public Error() { }
		public Error(string message) : base(message) { }
	}

	public class IncompatibleClassChangeError : Error
	{
		public IncompatibleClassChangeError() { }
		public IncompatibleClassChangeError(string message) : base(message) { }
	}

	public class StackTraceElement : Object
	{
		private readonly global::System.Diagnostics.StackFrame frame;

		public StackTraceElement(global::System.Diagnostics.StackFrame frame)
		{
			this.frame = frame;
		}

		public override string toString()
		{
			var m = frame.GetMethod();
			return (m == null ? "?" : (m.DeclaringType == null ? "" : m.DeclaringType.FullName + ".") + m.Name)
				+ "(" + (frame.GetFileName() ?? "Unknown Source") + (frame.GetFileLineNumber() > 0 ? ":" + frame.GetFileLineNumber() : "") + ")";
		}
	}

	public sealed class String
	{
		public static char instancehelper_charAt(string s, int i) { return s[i]; }
		public static bool instancehelper_equals(string s, object o) { return s.Equals(o); }
		public static int instancehelper_indexOf(string s, int ch) { return s.IndexOf((char)ch); }
		public static int instancehelper_indexOf(string s, string str) { return s.IndexOf(str, global::System.StringComparison.Ordinal); }
		public static int instancehelper_indexOf(string s, string str, int from) { return s.IndexOf(str, from, global::System.StringComparison.Ordinal); }
		public static int instancehelper_indexOf(string s, int ch, int from) { return s.IndexOf((char)ch, from); }
		public static bool instancehelper_isEmpty(string s) { return s.Length == 0; }
		public static int instancehelper_length(string s) { return s.Length; }
		public static string instancehelper_toUpperCase(string s) { return s.ToUpperInvariant(); }
		public static bool instancehelper_startsWith(string s, string prefix) { return s.StartsWith(prefix, global::System.StringComparison.Ordinal); }
		public static string instancehelper_substring(string s, int begin) { return s.Substring(begin); }
		public static string instancehelper_substring(string s, int begin, int end) { return s.Substring(begin, end - begin); }

		public static string newhelper(byte[] bytes, string charsetName)
		{
			return Encoding.GetEncoding(charsetName).GetString(bytes);
		}
	}

	public sealed class StringBuilder : Object
	{
		private readonly global::System.Text.StringBuilder sb;

		public StringBuilder() { sb = new global::System.Text.StringBuilder(); }
		public StringBuilder(string s) { sb = new global::System.Text.StringBuilder(s); }

		public StringBuilder append(string s) { sb.Append(s ?? "null"); return this; }
		public StringBuilder append(object o) { sb.Append(o == null ? "null" : Object.instancehelper_toString(o)); return this; }
		public StringBuilder append(char c) { sb.Append(c); return this; }
		public StringBuilder append(int i) { sb.Append(i); return this; }
		public StringBuilder append(long l) { sb.Append(l); return this; }
		public StringBuilder append(bool b) { sb.Append(b ? "true" : "false"); return this; }
		public StringBuilder append(char[] buf, int offset, int len) { sb.Append(buf, offset, len); return this; }
		public void setLength(int len) { sb.Length = len; }
		public int length() { return sb.Length; }
		public override string toString() { return sb.ToString(); }
	}

	public sealed class Integer : Object
	{
		private readonly int value;

		public Integer(int value) { this.value = value; }
		public Integer(string s) : this(parseInt(s)) { }
		public int intValue() { return value; }
		public override string toString() { return value.ToString(CultureInfo.InvariantCulture); }

		public static int parseInt(string s)
		{
			int v;
			if (s == null || !int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out v))
				throw new NumberFormatException("For input string: \"" + s + "\"");
			return v;
		}
	}

	public sealed class Double : Object
	{
		public static double parseDouble(string s)
		{
			double v;
			// Java also accepts a trailing f, F, d or D and hexadecimal floats; these fail here
			// and throw NumberFormatException.
			if (s == null || !double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				throw new NumberFormatException("For input string: \"" + s + "\"");
			return v;
		}
	}

	public class NumberFormatException : RuntimeException
	{
		public NumberFormatException(string message) : base(message) { }
	}

	public sealed class System
	{
		public static java.io.PrintStream @out = new java.io.PrintStream(global::System.Console.Out);
		public static java.io.PrintStream err = new java.io.PrintStream(global::System.Console.Error);

		public static long currentTimeMillis()
		{
			return (long)(global::System.DateTime.UtcNow - new global::System.DateTime(1970, 1, 1, 0, 0, 0, global::System.DateTimeKind.Utc)).TotalMilliseconds;
		}

		public static void gc() { global::System.GC.Collect(); }
		public static void setOut(java.io.PrintStream ps) { @out = ps; }
		public static void setErr(java.io.PrintStream ps) { err = ps; }
	}

	public sealed class Runtime : Object
	{
		private static readonly Runtime runtime = new Runtime();

		public static Runtime getRuntime() { return runtime; }
		/// <summary>
		/// Gives the process working set, unlike Java, where totalMemory is the VM heap size;
		/// freeMemory below subtracts the managed heap from it.
		/// </summary>
		public long totalMemory() { return global::System.Diagnostics.Process.GetCurrentProcess().WorkingSet64; }
		public long freeMemory() { return totalMemory() - global::System.GC.GetTotalMemory(false); }
	}

	public sealed class Thread : Object
	{
		[global::System.ThreadStatic]
		private static Thread current;

		public static Thread currentThread()
		{
			if (current == null)
				current = new Thread();
			return current;
		}
	}
}
