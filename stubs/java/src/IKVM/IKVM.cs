// Stand-in for the IKVM runtime (IKVM is not served): the attributes the converted Java code carries,
// ByteCodeHelper.MapException and the ikvm.extensions string/exception helpers.
using System;

namespace IKVM.Attributes
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class LineNumberTableAttribute : Attribute
	{
		public LineNumberTableAttribute(byte[] table) { }
		public LineNumberTableAttribute(ushort line) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SignatureAttribute : Attribute
	{
		public SignatureAttribute(string signature) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SourceFileAttribute : Attribute
	{
		public SourceFileAttribute(string file) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class ThrowsAttribute : Attribute
	{
		public ThrowsAttribute(string[] classes) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class ImplementsAttribute : Attribute
	{
		public ImplementsAttribute(string[] interfaces) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideFromJavaAttribute : Attribute
	{
	}
}

namespace IKVM.Runtime
{
	public static class ByteCodeHelper
	{
		public enum MapFlags
		{
			None = 0,
			Unused = 1
		}

		/// <summary>
		/// Java code catches every exception as java.lang.Exception: a .NET exception is handed on wrapped
		/// in a java.lang.RuntimeException; null only where T can't hold the result.
		/// </summary>
		public static T MapException<T>(Exception x, MapFlags mode) where T : Exception
		{
			var t = x as T;
			if (t != null)
				return t;
			if (x is java.lang.Throwable)
				return null;
			return new java.lang.RuntimeException(x.Message, x) as T;
		}
	}
}

namespace ikvm.extensions
{
	public static class ExtensionMethods
	{
		public static string toLowerCase(this string s)
		{
			return s.ToLowerInvariant();
		}

		public static bool startsWith(this string s, string prefix)
		{
			return s.StartsWith(prefix, StringComparison.Ordinal);
		}

		public static bool endsWith(this string s, string suffix)
		{
			return s.EndsWith(suffix, StringComparison.Ordinal);
		}

		public static string getMessage(this Exception e)
		{
			return java.lang.Throwable.instancehelper_getMessage(e);
		}

		public static void printStackTrace(this Exception e)
		{
			java.lang.Throwable.instancehelper_printStackTrace(e);
		}
	}
}
