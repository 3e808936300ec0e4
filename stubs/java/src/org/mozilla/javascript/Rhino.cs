// Stand-in for Rhino (org.mozilla.javascript) of the Java runtime (IKVM is not served): a scope is a Jint
// engine, a compiled script is a parsed Jint program, and a ScriptableObject put into a scope shows its
// jsFunction_* methods to scripts under their Rhino names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Jint;
using Jint.Native;
using Jint.Parser;

namespace org.mozilla.javascript
{
	public interface Scriptable
	{
		object get(string name, Scriptable start);
		void put(string name, Scriptable start, object value);
	}

	public interface Script
	{
		object exec(Context cx, Scriptable scope);
	}

	/// <summary>An error raised by a script (syntax or run time).</summary>
	public class EvaluatorException : java.lang.RuntimeException
	{
		public EvaluatorException(string message, Exception cause) : base(message, cause) { }
	}

	public class Context : java.lang.Object
	{
		[ThreadStatic]
		private static Context current;

		[ThreadStatic]
		private static int depth;

		public static Context enter()
		{
			if (current == null)
				current = new Context();
			depth++;
			return current;
		}

		public static void exit()
		{
			if (current == null)
				throw new InvalidOperationException("Context.exit without enter");
			if (--depth == 0)
				current = null;
		}

		/// <summary>A new global scope with the standard objects: a fresh Jint engine.</summary>
		public virtual ScriptableObject initStandardObjects() { return new NativeScope(); }

		public virtual object evaluateString(Scriptable scope, string source, string sourceName, int lineno, object securityDomain)
		{
			return compileString(source, sourceName, lineno, securityDomain).exec(this, scope);
		}

		public virtual Script compileString(string source, string sourceName, int lineno, object securityDomain)
		{
			try
			{
				return new CompiledScript(new JavaScriptParser().Parse(source, new ParserOptions { Source = sourceName }));
			}
			catch (Exception e)
			{
				throw new EvaluatorException(sourceName + ": " + e.Message, e);
			}
		}
	}

	/// <summary>The value of a script whose completion is undefined.</summary>
	public sealed class Undefined : java.lang.Object
	{
		public static readonly object instance = new Undefined();

		private Undefined() { }
	}

	internal sealed class CompiledScript : java.lang.Object, Script
	{
		private readonly Jint.Parser.Ast.Program program;

		internal CompiledScript(Jint.Parser.Ast.Program program) { this.program = program; }

		public object exec(Context cx, Scriptable scope)
		{
			var ns = scope as NativeScope;
			if (ns == null)
				throw new ArgumentException("scope is not a standard-objects scope");
			try
			{
				JsValue v = ns.engine.Execute(program).GetCompletionValue();
				return v.IsUndefined() ? Undefined.instance : NativeScope.toJava(v);
			}
			catch (java.lang.Throwable)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new EvaluatorException(e.Message, e);
			}
		}
	}

	/// <summary>
	/// A host object for scripts. Put into a scope (ScriptableObject.putProperty), its public jsFunction_NAME
	/// methods are callable from scripts as NAME.
	/// </summary>
	[Serializable]
	public abstract class ScriptableObject : java.lang.Object, Scriptable
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public abstract string getClassName();

		public virtual object get(string name, Scriptable start)
		{
			object v;
			return properties.TryGetValue(name, out v) ? v : null;
		}

		public virtual void put(string name, Scriptable start, object value) { properties[name] = value; }

		public static void putProperty(Scriptable obj, string name, object value) { obj.put(name, obj, value); }
	}

	internal sealed class NativeScope : ScriptableObject
	{
		internal readonly Engine engine = new Engine();

		public override string getClassName() { return "global"; }

		public override object get(string name, Scriptable start)
		{
			return toJava(engine.GetValue(name));
		}

		public override void put(string name, Scriptable start, object value)
		{
			var host = value as ScriptableObject;
			if (host != null && !(host is NativeScope))
				engine.SetValue(name, wrap(host));
			else if (value == null)
				engine.SetValue(name, JsValue.Null);
			else
				engine.SetValue(name, JsValue.FromObject(engine, value));
		}

		private JsValue wrap(ScriptableObject host)
		{
			var obj = engine.Object.Construct(Jint.Runtime.Arguments.Empty);
			foreach (MethodInfo m in host.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!m.Name.StartsWith("jsFunction_", StringComparison.Ordinal))
					continue;
				var types = m.GetParameters().Select(p => p.ParameterType).Concat(new[] { m.ReturnType }).ToArray();
				Delegate d = Delegate.CreateDelegate(Expression.GetDelegateType(types), host, m);
				obj.FastAddProperty(m.Name.Substring("jsFunction_".Length), JsValue.FromObject(engine, d), true, false, true);
			}
			return obj;
		}

		internal static object toJava(JsValue v)
		{
			if (v == null || v.IsUndefined() || v.IsNull())
				return null;
			return v.ToObject();
		}
	}
}
