using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.Reflection;

namespace CommonWpfLib.compiler
{
	/// <summary>
	/// Evaluates expressions given by string (map output of each eval to a textbox)
	/// </summary>
	public class Evaluator1
	{
		private class Exp
		{
		}

		protected List<string> list = new List<string>();
		private string code;
		private Dictionary<string, TextBox> map = new Dictionary<string, TextBox>();
		protected int cnt = 0;


		/// <summary>
		/// Starts with f0, f1...
		/// </summary>
		public void addExpression(TextBox t, string exp)
		{
			// Names come from cnt, so each call gets a new key; map.Add would throw on a repeated
			// name.
			string fName = "f" + cnt.ToString();

			map.Add(fName, t);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("public object {0}()\r\n", fName);
			sb.AppendLine("{ return ");
			sb.AppendLine(exp);
			sb.AppendLine(" ; }");

			list.Add(sb.ToString());

			cnt++;
		}

		public string CodeOfProgram
		{
		get {
			return code;
		}
		}

		/// <summary>
		/// Returns compiled object - should contain one method or more method for computing
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public List<string> getCompiledObject(out object obj)
		{
			// obj stays null whenever errors are returned; a null return means success.
			obj = null;

			// Return an errors if any
			ICodeCompiler icc = new CSharpCodeProvider().CreateCompiler();
			CompilerParameters cp = new CompilerParameters();
			// Only system.dll is referenced, so expressions may use only types from it and
			// mscorlib.
			cp.ReferencedAssemblies.Add("system.dll");
			cp.GenerateExecutable = false;
			cp.GenerateInMemory = true;

			// The source is rebuilt from all expressions on every call and kept for CodeOfProgram.
			code= string.Empty;
			code+="using System;\r\n";
			code+="using System.Collections.Generic;\r\n";

			// Wrap the class
			code+=" public class Evaluate {\r\n #pragma warning disable \r\n";

			foreach (var s in list)
			{
				code += s;
			}

			code += "public string test1(){ return \"123m\"; } ";  

			string extraCode = getExtraFunctions();
			code += extraCode;

			code += " } ";  // End the class

			code = code ?? "";  // make sure code isn't null!

			// Compile the code
			CompilerResults cr = icc.CompileAssemblyFromSource(cp, code);

			if (cr.Errors != null && cr.Errors.Count > 0)
			{
				// Return our errors as a list
				List<string> errList = new List<string>();
				for (int i = 0; i < cr.Errors.Count; i++)
				{
					CompilerError err = cr.Errors[i];
					errList.Add(String.Format("Col:{0}; Row:{1}: {2}", err.Column, err.Line, err.ErrorText));
				}
				return errList;
			}

			// Create an instance of the compiled code type
			obj = cr.CompiledAssembly.CreateInstance("Evaluate");
			return null;
		}

		/// <summary>
		/// Derived class can override for extra functions
		/// </summary>
		/// <returns></returns>
		protected virtual string getExtraFunctions()
		{
			return "";
		}

		/// <summary>
		/// Returns errors (null on success)
		/// </summary>
		/// <returns></returns>
		public List<string> run()
		{
			object obj;
			List<string> l1 = getCompiledObject(out obj);
			if (l1 != null)
				return l1;  // We have errors

			runViaObject(obj);

			return null;
		}

		public virtual void runViaObject(object ob)
		{
			foreach (var kvp in map)
			{
				object o = ob.GetType().InvokeMember(kvp.Key,
						  BindingFlags.InvokeMethod, null, ob, new object[0]);
				// A null result from an expression makes ToString throw here.
				kvp.Value.Text = o.ToString();
			}
		}

		/// <summary>
		/// Number of expressions
		/// </summary>
		public int CountOfExpressions
		{
			get
			{
				return cnt;
			}
		}

		private void log(string p)
		{
		}

		/// <summary>
		/// Typically methods are named f0, f1...
		/// </summary>
		public object invokeMethod(string p, object ob)
		{
			object o = ob.GetType().InvokeMember(p,
				      BindingFlags.InvokeMethod, null, ob, new object[0]);
			return o;
		}
	}
}
