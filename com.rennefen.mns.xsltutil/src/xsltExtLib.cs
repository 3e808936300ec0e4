/*
 * Provides string-in, string-out helpers: JavaScript runs script text with the Rhino engine,
 * MNSProperties parses delimiter-separated key-value files into a map, Reference translates a
 * value through such a file found under a base directory, and TextUtil formats numeric strings to
 * fixed decimal places. JavaScript keeps one static context and scope made in its static
 * initializer, and when IsMultithreaded is set it keeps one context and scope per thread instead,
 * in maps guarded by a lock on the contexts map. The script methods bind up to three string
 * arguments as s1, s2 and s3 in the chosen scope before running code, so anything a script leaves
 * in that scope stays visible to later calls on it. Reference builds on MNSProperties by reading a
 * file named from refPath plus a key. Java exceptions in the script, reference and number helpers
 * become return values rather than escaping to the caller.
 */
namespace com.rennefen.mns.xsltutil
{
	using org.mozilla.javascript;

	
	/// <summary>
	/// All state is static, so every caller in the process shares the single-thread context and
	/// scope unless IsMultithreaded is set; the instance constructor sets up nothing, and only
	/// compile needs an instance.
	/// </summary>
	[IKVM.Attributes.SourceFileAttribute("JavaScript.java")]
	public class JavaScript : global::java.lang.Object
	{
		
		/// <summary>
		/// Scope used in single-threaded mode. enterContext also overwrites it with each scope it
		/// creates, so after any enterContext call, single-threaded calls use that newer scope
		/// rather than the one built with cx.
		/// </summary>
		public static global::org.mozilla.javascript.Scriptable scope;

		/// <summary>
		/// Maps each thread to its entered context; its monitor also guards scopes, so both maps
		/// are written and read under this one lock.
		/// </summary>
		[IKVM.Attributes.SignatureAttribute("Ljava/util/HashMap<Ljava/lang/Thread;Lorg/mozilla/javascript/Context;>;")]
		protected internal static global::java.util.HashMap contexts;

		[IKVM.Attributes.SignatureAttribute("Ljava/util/HashMap<Ljava/lang/Thread;Lorg/mozilla/javascript/Scriptable;>;")]
		protected internal static global::java.util.HashMap scopes;

		/// <summary>
		/// False by default, which routes every call to cx and scope; when true, getCurrentContext
		/// and getCurrentScope use the per-thread maps and create entries on demand.
		/// </summary>
		public static bool IsMultithreaded;

		/// <summary>
		/// Context entered in the static initializer, on whichever thread first touches the class;
		/// in single-threaded mode every call uses it.
		/// </summary>
		public static global::org.mozilla.javascript.Context cx;

		/// <summary>
		/// When true, the error paths return the exception message followed by the stack trace,
		/// each line ending in CRLF, instead of the text ERROR.
		/// </summary>
		public static bool ShowErrorTraces;

		/// <summary>
		/// Compiled scripts keyed by the text compile stored them under; exec2 reads it. Access to
		/// it takes no lock and it is shared by all threads.
		/// </summary>
		protected internal static global::java.util.HashMap compiledScripts;

		/// <summary>
		/// Enters a new Rhino context for the calling thread, builds fresh standard objects for it
		/// and registers both under the thread. getCurrentContext calls it on a thread's first use
		/// in multithreaded mode; calling it again on the same thread replaces the stored pair.
		/// exitContext on the same thread removes the entries.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static global::org.mozilla.javascript.Context enterContext()
		{
			global::org.mozilla.javascript.Context context = org.mozilla.javascript.Context.enter();
			scope = context.initStandardObjects();
			global::java.lang.Thread thread = global::java.lang.Thread.currentThread();
			lock (contexts)
			{
				contexts.put(thread, context);
				scopes.put(thread, scope);
			}
			return context;
		}

		/// <summary>
		/// Evaluates str1 in the current scope after binding str2, str3 and str4 to s1, s2 and s3,
		/// and returns the last expression's value as text. For example, the three-argument
		/// overload eval("s1 + s2", "a", "b") returns "ab". On a Java exception it prints the
		/// script, arguments and message to standard output, then returns the message and trace if
		/// ShowErrorTraces is set, else ERROR.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string eval(string str1, string str2, string str3, string str4)
		{
			string result;
			
			global::java.lang.Exception ex;
			try
			{
				global::org.mozilla.javascript.Scriptable scriptable = getCurrentScope();
				// Arguments left out by the shorter overloads are passed as null and bound as
				// such, so a script sees them as null.
				scriptable.put("s1", scriptable, str2);
				scriptable.put("s2", scriptable, str3);
				scriptable.put("s3", scriptable, str4);
				org.mozilla.javascript.Context currentContext = getCurrentContext();
				// Unlike exec, eval returns the value of the last evaluated expression. A null or
				// undefined result becomes an empty string.
				object obj = currentContext.evaluateString(scriptable, str1, "script", 1, null);
				string text = (obj == null || obj == global::org.mozilla.javascript.Undefined.instance) ? "" : global::java.lang.Object.instancehelper_toString(obj);
				result = text;
				return result;
			}
			catch (global::System.Exception exception)
			{
				 // Only exceptions that map to java.lang.Exception are handled; anything else is
				 // rethrown unchanged.
				 ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
			}
			// The log line separates script and first two arguments with semicolons and the third
			// argument and message with colons, e.g. "x; a; b: c: msg".
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append(str1).append("; ").append(str2).append("; ").append(str3).append(": ").append(str4).append(": ").append(global::java.lang.Throwable.instancehelper_getMessage(ex)).toString());
			if (ShowErrorTraces)
			{
				// Starts with the localized message, then appends every stack frame's text, each
				// followed by CRLF.
				global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder(global::java.lang.Throwable.instancehelper_getLocalizedMessage(ex));
				stringBuilder.append("\r\n");
				global::java.lang.StackTraceElement[] array = global::java.lang.Throwable.instancehelper_getStackTrace(ex);
				int num = array.Length;
				for (int i = 0; i < num; i++)
				{
					global::java.lang.StackTraceElement stackTraceElement = array[i];
					stringBuilder.append(global::java.lang.Object.instancehelper_toString(stackTraceElement)).append("\r\n");
				}
				result = global::java.lang.Object.instancehelper_toString(stringBuilder);
				return result;
			}
			result = "ERROR";
			return result;
		}

		/// <summary>
		/// Returns the static scope unless IsMultithreaded is set; then it returns the scope
		/// registered for the calling thread.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static global::org.mozilla.javascript.Scriptable getCurrentScope()
		{
			if (!IsMultithreaded)
			{
				return scope;
			}
			global::java.lang.Thread thread = global::java.lang.Thread.currentThread();
			// In multithreaded mode the context is entered first for a thread that has not yet
			// called enterContext or getCurrentContext, so a scope is registered before it is used.
			getCurrentContext();
			lock (contexts)
			{
				return (global::org.mozilla.javascript.Scriptable)scopes.get(thread);
			}
		}

		/// <summary>
		/// In multithreaded mode, reads the calling thread's context under the lock and, if none is
		/// registered, enters one through enterContext. The read and the creation are separate
		/// steps, but the key is the calling thread, so only that thread ever registers its own
		/// entry.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal static global::org.mozilla.javascript.Context getCurrentContext()
		{
			if (!IsMultithreaded)
			{
				return cx;
			}
			global::java.lang.Thread thread = global::java.lang.Thread.currentThread();
			global::org.mozilla.javascript.Context context;
			lock (contexts)
			{
				context = (global::org.mozilla.javascript.Context)contexts.get(thread);
			}
			if (context == null)
			{
				context = enterContext();
			}
			return context;
		}

		/// <summary>
		/// Runs str1 for its side effects and returns the script variable result rather than the
		/// script's own value. result is reset to empty text first, so a script that never assigns
		/// it returns empty text instead of a value left by an earlier call. For example,
		/// exec("result = s1 + '!'", "hi") returns "hi!". Errors are reported as in eval.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec(string str1, string str2, string str3, string str4)
		{
			string result;
			
			global::java.lang.Exception ex;
			try
			{
				global::org.mozilla.javascript.Scriptable scriptable = getCurrentScope();
				scriptable.put("result", scriptable, "");
				scriptable.put("s1", scriptable, str2);
				scriptable.put("s2", scriptable, str3);
				scriptable.put("s3", scriptable, str4);
				org.mozilla.javascript.Context currentContext = getCurrentContext();
				currentContext.evaluateString(scriptable, str1, "script", 1, null);
				object obj = scriptable.get("result", scriptable);
				// Only a null value becomes empty text; unlike eval, there is no separate check
				// for undefined.
				string text = (obj == null) ? "" : global::java.lang.Object.instancehelper_toString(obj);
				result = text;
				return result;
			}
			catch (global::System.Exception exception)
			{
				 ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
			}
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append(str1).append("; ").append(str2).append("; ").append(str3).append(": ").append(str4).append(": ").append(global::java.lang.Throwable.instancehelper_getMessage(ex)).toString());
			if (ShowErrorTraces)
			{
				global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder(global::java.lang.Throwable.instancehelper_getLocalizedMessage(ex));
				stringBuilder.append("\r\n");
				global::java.lang.StackTraceElement[] array = global::java.lang.Throwable.instancehelper_getStackTrace(ex);
				int num = array.Length;
				for (int i = 0; i < num; i++)
				{
					global::java.lang.StackTraceElement stackTraceElement = array[i];
					stringBuilder.append(global::java.lang.Object.instancehelper_toString(stackTraceElement)).append("\r\n");
				}
				result = global::java.lang.Object.instancehelper_toString(stringBuilder);
				return result;
			}
			result = "ERROR";
			return result;
		}

		/// <summary>
		/// Runs a script stored earlier by compile, with the same s1 to s3 and result bindings as
		/// exec. A key with no stored script is reported to standard error and returns empty text
		/// without running anything. Errors from binding, lookup or execution are logged to
		/// standard error, where eval and exec use standard output, and then follow the same
		/// ShowErrorTraces rule.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec2(string str1, string str2, string str3, string str4)
		{
			string result;
			
			global::java.lang.Exception ex = null;
			global::org.mozilla.javascript.Scriptable scriptable = null;
			global::org.mozilla.javascript.Script script = null;
			try
			{
				scriptable = getCurrentScope();
				scriptable.put("result", scriptable, "");
				scriptable.put("s1", scriptable, str2);
				scriptable.put("s2", scriptable, str3);
				scriptable.put("s3", scriptable, str4);
				// The key must equal, as a string, the one compile stored under, which is the
				// source text given to it.
				script = (global::org.mozilla.javascript.Script)compiledScripts.get(str1);
				if (script == null)
				{
					global::java.lang.System.err.println(new global::java.lang.StringBuilder().append("Компилированный скрипт не обнаружен: ").append(str1).toString());
					result = "";
					return result;
				}
			}
			catch (global::System.Exception exception)
			{
				 ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
			}
			// ex is still null only when binding and lookup finished without a handled exception;
			// otherwise execution is skipped and control falls through to the error report.
			if (ex == null)
			{
				try
				{
					object obj2 = script.exec(getCurrentContext(), scriptable);
					// A value from the script body other than null or undefined takes precedence over
					// the "result" variable. The variable is read only when the script itself yields
					// null or undefined.
					if (obj2 != null && obj2 != global::org.mozilla.javascript.Undefined.instance)
					{
						result = global::java.lang.Object.instancehelper_toString(obj2);
						return result;
					}
					object obj3 = scriptable.get("result", scriptable);
					string text = (obj3 == null) ? "" : global::java.lang.Object.instancehelper_toString(obj3);
					result = text;
					return result;
				}
				catch (global::System.Exception exception)
				{
					 ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
					if (ex == null)
					{
						throw;
					}
				}
			}
			global::java.lang.System.err.println(new global::java.lang.StringBuilder().append(str1).append("; ").append(str2).append("; ").append(str3).append(": ").append(str4).append(": ").append(global::java.lang.Throwable.instancehelper_getMessage(ex)).toString());
			if (ShowErrorTraces)
			{
				global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder(global::java.lang.Throwable.instancehelper_getLocalizedMessage(ex));
				stringBuilder.append("\r\n");
				global::java.lang.StackTraceElement[] array = global::java.lang.Throwable.instancehelper_getStackTrace(ex);
				int num = array.Length;
				for (int i = 0; i < num; i++)
				{
					global::java.lang.StackTraceElement stackTraceElement = array[i];
					stringBuilder.append(global::java.lang.Object.instancehelper_toString(stackTraceElement)).append("\r\n");
				}
				result = global::java.lang.Object.instancehelper_toString(stringBuilder);
				return result;
			}
			result = "ERROR";
			return result;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public JavaScript()
		{
		}

		/// <summary>
		/// Exits the Rhino context on the calling thread and then drops that thread's entries from
		/// contexts and scopes. Java exceptions are swallowed without output, and if exit itself
		/// throws, the map entries stay in place.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void exitContext()
		{
			try
			{
				global::org.mozilla.javascript.Context.exit();
				global::java.lang.Thread thread = global::java.lang.Thread.currentThread();
				lock (contexts)
				{
					contexts.remove(thread);
					scopes.remove(thread);
				}
				return;
			}
			catch (global::System.Exception ex)
			{
				if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// The shorter eval, exec and exec2 overloads pass null for every argument they leave out.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string eval(string str)
		{
			return eval(str, null, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string eval(string str1, string str2)
		{
			return eval(str1, str2, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string eval(string str1, string str2, string str3)
		{
			return eval(str1, str2, str3, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec(string str)
		{
			return exec(str, null, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec(string str1, string str2)
		{
			return exec(str1, str2, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec(string str1, string str2, string str3)
		{
			return exec(str1, str2, str3, null);
		}

		/// <summary>
		/// Compiles the source text str2, with str1 as its source name for Rhino's error messages,
		/// and stores the script in compiledScripts keyed by str2, replacing any earlier entry with
		/// that text. exec2 must therefore be given the same source text as its first argument.
		/// Compilation errors reach the caller, since nothing here catches them.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void compile(string str1, string str2)
		{
			global::org.mozilla.javascript.Context currentContext = getCurrentContext();
			global::org.mozilla.javascript.Script value = currentContext.compileString(str2, str1, 1, null);
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("Скрипт откомпилирован: ").append(str2).toString());
			compiledScripts.put(str2, value);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec2(string str)
		{
			return exec2(str, null, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec2(string str1, string str2)
		{
			return exec2(str1, str2, null, null);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string exec2(string str1, string str2, string str3)
		{
			return exec2(str1, str2, str3, null);
		}

		/// <summary>
		/// Runs once before first use: enters the shared context, creates its standard objects and
		/// the three empty maps, and sets both flags to false. The maps must exist before
		/// enterContext or getCurrentContext lock on contexts.
		/// </summary>
		static JavaScript()
		{
			JavaScript.cx = org.mozilla.javascript.Context.enter();
			JavaScript.scope = JavaScript.cx.initStandardObjects();
			JavaScript.compiledScripts = new global::java.util.HashMap();
			JavaScript.contexts = new global::java.util.HashMap();
			JavaScript.scopes = new global::java.util.HashMap();
			JavaScript.ShowErrorTraces = false;
			JavaScript.IsMultithreaded = false;
		}
	}
}
namespace com.rennefen.mns.xsltutil
{
	using IKVM.Attributes;
	using System.Runtime.Serialization;

	
	/// <summary>
	/// A HashMap from string keys to string values, filled either from a text file of key,
	/// delimiter, value lines or by copying another map.
	/// </summary>
	[global::System.Serializable]
	[SourceFile("MNSProperties.java")]
	public class MNSProperties : global::java.util.HashMap
	{
		/// <summary>
		/// Reads the whole file at str1, decodes it as Windows-1251 and splits it into lines. Lines
		/// starting with ; are skipped, as are lines where ch is absent or the first character, so
		/// keys are never empty. The key is everything before the first ch and the value everything
		/// after it, spaces kept; a later duplicate key overwrites an earlier one. For example,
		/// with '=', "a=b=c" gives key a and value b=c, and "a=" gives key a with empty value.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[Throws(new string[] { "java.lang.Exception" })]
		public MNSProperties(string str1, string str2, char ch)
		{
			int num = ch;
			
			
			global::java.io.FileInputStream fileInputStream = new global::java.io.FileInputStream(str1);
			string text = "";
			// Each chunk is sized from available() and decoded on its own; the loop ends once
			// available() reports zero bytes left.
			while (fileInputStream.available() > 0)
			{
				int num2 = fileInputStream.available();
				byte[] array = new byte[num2];
				fileInputStream.read(array, 0, num2);
				text += global::java.lang.String.newhelper(array, "Windows-1251");
			}
			fileInputStream.close();
			global::java.io.BufferedReader bufferedReader = new global::java.io.BufferedReader(new global::java.io.StringReader(text));
			// The loop ends when readLine returns null at the end of the text.
			while (bufferedReader.ready())
			{
				string text2 = bufferedReader.readLine();
				if (text2 == null)
				{
					break;
				}
				if (global::java.lang.String.instancehelper_startsWith(text2, ";"))
				{
					continue;
				}
				int num3 = global::java.lang.String.instancehelper_indexOf(text2, num);
				if (num3 <= 0)
				{
					continue;
				}
				string text3 = global::java.lang.String.instancehelper_substring(text2, 0, num3);
				// When the delimiter is the last character, the value is empty text; otherwise it
				// is the rest of the line after the first delimiter.
				string text4 = (num3 >= global::java.lang.String.instancehelper_length(text2) - 1) ? "" : global::java.lang.String.instancehelper_substring(text2, num3 + 1);
				put(text3, text4);
			}
			fileInputStream.close();
		}

		/// <summary>
		/// Returns the value for key str1, or str2 when the key is absent or maps to null. The
		/// value is cast to string, so a non-string value copied in through the Map constructor
		/// makes the cast throw.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual string getSafeString(string str1, string str2)
		{
			string text = (string)@get(str1);
			if (text == null)
			{
				text = str2;
			}
			return text;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[Throws(new string[] { "java.lang.Exception" })]
		public MNSProperties(string str1, string str2) : this(str1, str2, '=')
		{
		}

		/// <summary>
		/// Copies every entry of m; no file is read.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MNSProperties(global::java.util.Map m)
		{
			
			putAll(m);
		}

		/// <summary>
		/// An absent key gives empty text.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual string getSafeString(string str)
		{
			return getSafeString(str, "");
		}

		/// <summary>
		/// Lets .NET serialization rebuild the map through the base HashMap.
		/// </summary>
		[HideFromJava]
		protected MNSProperties(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
namespace com.rennefen.mns.xsltutil
{
	using org.mozilla.javascript;

	
	/// <summary>
	/// Translates a value through a reference file named by a key, returning the value itself when
	/// the file or the entry is missing.
	/// </summary>
	[IKVM.Attributes.SourceFileAttribute("Reference.java")]
	public class Reference : global::java.lang.Object
	{
		
		/// <summary>
		/// Prefix joined directly to the key with no separator added, so refPath "refs/" and key
		/// "units" name refs/units.txt, while refPath "refs" would name refsunits.txt.
		/// </summary>
		public static string refPath;

		protected internal static global::java.util.HashMap references;

		/// <summary>
		/// Tries refPath plus the key plus .txt, then .ref when the .txt file is missing or
		/// resolves outside the base directory; returns null when neither qualifies. The chosen
		/// file is parsed by MNSProperties with '=' as delimiter and copied into a plain HashMap. A
		/// Java exception, including one from path canonicalization, prints its stack trace and
		/// returns null, which callers treat as no reference.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal static global::java.util.HashMap loadReference(string str)
		{
			
			global::java.lang.Exception ex;
			try
			{
				string text = refPath + str + ".txt";
				global::java.io.File file = new global::java.io.File(text);
				if (!isInsideRefPath(file) || !file.exists())
				{
					text = refPath + str + ".ref";
					file = new global::java.io.File(text);
					if (!isInsideRefPath(file) || !file.exists())
					{
						return null;
					}
				}
				MNSProperties mNSProperties = new MNSProperties(text, "Windows-1251");
				global::java.util.HashMap hashMap = new global::java.util.HashMap();
				hashMap.putAll(mNSProperties);
				return hashMap;
			}
			catch (global::System.Exception exception)
			{
				 ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if (ex == null)
				{
					throw;
				}
			}
			global::java.lang.Throwable.instancehelper_printStackTrace(ex);
			return null;
		}

		private static bool isInsideRefPath(global::java.io.File file)
		{
			// The base directory is the canonical parent of refPath plus a dummy name: "refs/"
			// gives the refs directory, "" gives the working directory, and "refs" gives the
			// parent of refs. The candidate's canonical path must start with that base plus a
			// trailing separator, so a key whose .. parts resolve outside it is rejected, and a
			// sibling such as refs2 does not match refs.
			string basePath = new global::java.io.File(refPath + "x").getCanonicalFile().getParent();
			if (basePath == null)
			{
				// A null parent rejects every file.
				return false;
			}
			if (!basePath.EndsWith(global::java.io.File.separator, global::System.StringComparison.Ordinal))
			{
				basePath += global::java.io.File.separator;
			}
			return file.getCanonicalPath().StartsWith(basePath, global::System.StringComparison.Ordinal);
		}

		/// <summary>
		/// Returns the map held in references for the key, otherwise loads it through
		/// loadReference; null means no file qualified or reading failed.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal static global::java.util.HashMap getRef(string str)
		{
			global::java.util.HashMap hashMap = (global::java.util.HashMap)references.get(str);
			bool flag = hashMap != null;
			global::java.util.HashMap result;
			if (flag)
			{
				result = hashMap;
			}
			else
			{
				result = loadReference(str);
			}
			return result;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Reference()
		{
		}

		/// <summary>
		/// Looks up str1 in the reference named str2 and returns the mapped value, or str1
		/// unchanged when there is no file or no entry. For example, with units.txt holding
		/// kg=kilogram, getRefValue("kg", "units") returns kilogram and getRefValue("lb", "units")
		/// returns lb.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string getRefValue(string str1, string str2)
		{
			global::java.util.HashMap hashMap = getRef(str2);
			bool flag = hashMap == null;
			string result;
			if (flag)
			{
				result = str1;
			}
			else
			{
				string text = (string)hashMap.get(str1);
				result = ((text == null) ? str1 : text);
			}
			return result;
		}

		/// <summary>
		/// With refPath empty, keys resolve against the working directory until a caller sets it.
		/// </summary>
		static Reference()
		{
			Reference.refPath = "";
			Reference.references = new global::java.util.HashMap();
		}
	}
}
namespace com.rennefen.mns.xsltutil
{
	using org.mozilla.javascript;

	
	/// <summary>
	/// Formats numeric strings with a fixed number of decimals using English-locale formatters: a
	/// dot as decimal separator, no grouping, and half-even rounding.
	/// </summary>
	[IKVM.Attributes.SourceFileAttribute("TextUtil.java")]
	public class TextUtil : global::java.lang.Object
	{
		
		/// <summary>
		/// Shared two-decimal formatter, set up in the static initializer and used only under its
		/// own lock; nf3 below is the same with three decimals.
		/// </summary>
		internal static global::java.text.NumberFormat nf2;

		internal static global::java.text.NumberFormat nf3;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextUtil()
		{
		}

		/// <summary>
		/// Builds a new formatter on every call with exactly i fraction digits, so no lock is
		/// needed. Null or empty input formats zero, e.g. round("", 2) returns 0.00. Half-even
		/// rounding gives round("2.5", 0) as 2 and round("3.5", 0) as 4. Input that
		/// Double.parseDouble rejects is returned unchanged.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string round(string str, int i)
		{
			try
			{
				global::java.text.NumberFormat numberFormat = global::java.text.NumberFormat.getInstance(global::java.util.Locale.ENGLISH);
				numberFormat.setMinimumFractionDigits(i);
				numberFormat.setMaximumFractionDigits(i);
				numberFormat.setGroupingUsed(false);
				numberFormat.setRoundingMode(global::java.math.RoundingMode.HALF_EVEN);
				if (str == null || global::java.lang.String.instancehelper_isEmpty(str))
				{
					return numberFormat.format(0.0);
				}
				double num = global::java.lang.Double.parseDouble(str);
				return numberFormat.format(num);
			}
			catch (global::System.Exception exception)
			{
				if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
				{
					throw;
				}
			}
			return str;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string round2(string str)
		{
			string result;
			
			global::java.lang.Exception ex;
			try
			{
				if (str == null || global::java.lang.String.instancehelper_isEmpty(str))
				{
					// Zero is formatted under the lock as well, since nf2 is shared by all
					// callers.
					lock (nf2)
					{
						return nf2.format(0.0);
					}
				}
				double d = global::java.lang.Double.parseDouble(str);
				try
				{
					// nf2 is shared by all callers and is used under its lock, as the java.text
					// formatters are not documented as safe for concurrent use.
					lock (nf2)
					{
						result = nf2.format(d);
					}
					return result;
				}
				catch (global::System.Exception formatException)
				{
					// A Java exception from format is swallowed here and control falls through to
					// returning the input unchanged.
					if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(formatException, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
					{
						throw;
					}
				}
			}
			catch (global::System.Exception exception)
			{
				// A parse failure ends up here, and the input is returned as given.
				ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused);
				if (ex == null)
				{
					throw;
				}
			}
			return str;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string round3(string str)
		{
			string result;
			
			global::java.lang.Exception ex;
			try
			{
				if (str == null || global::java.lang.String.instancehelper_isEmpty(str))
				{
					lock (nf3)
					{
						return nf3.format(0.0);
					}
				}
				double d = global::java.lang.Double.parseDouble(str);
				try
				{
					lock (nf3)
					{
						result = nf3.format(d);
					}
					return result;
				}
				catch (global::System.Exception formatException)
				{
					if (global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(formatException, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused) == null)
					{
						throw;
					}
				}
			}
			catch (global::System.Exception exception)
			{
				ex = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(exception, global::IKVM.Runtime.ByteCodeHelper.MapFlags.Unused);
				if (ex == null)
				{
					throw;
				}
			}
			return str;
		}

		
		/// <summary>
		/// Configures both shared formatters once; a change to their settings here affects every
		/// later round2 and round3 call.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static TextUtil()
		{
			TextUtil.nf2 = global::java.text.NumberFormat.getInstance(global::java.util.Locale.ENGLISH);
			TextUtil.nf2.setMinimumFractionDigits(2);
			TextUtil.nf2.setMaximumFractionDigits(2);
			TextUtil.nf2.setGroupingUsed(false);
			TextUtil.nf2.setRoundingMode(global::java.math.RoundingMode.HALF_EVEN);
			TextUtil.nf3 = global::java.text.NumberFormat.getInstance(global::java.util.Locale.ENGLISH);
			TextUtil.nf3.setMinimumFractionDigits(3);
			TextUtil.nf3.setMaximumFractionDigits(3);
			TextUtil.nf3.setGroupingUsed(false);
			TextUtil.nf3.setRoundingMode(global::java.math.RoundingMode.HALF_EVEN);
		}
	}
}
