/*
 * Parses a schema's script file once and compiles its init, finish and per-tag scripts into Rhino
 * Script objects that MNSXMLScriptChecker runs. Only element children of the root are read; lov
 * elements become sets of values, stored in this reader or in the global map shared by all
 * checkers. Tag scripts are grouped by tag name into lists kept in file order, which is the order
 * the checker tries them in.
 */
using System.Xml;
using java.util;
using org.mozilla.javascript;

namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Читает скрипты проверки схемы (XDesc/&lt;схема&gt;.js.xml) и компилирует их:
	/// &lt;scripts&gt;
	///   &lt;lov name="..." global="true|false"&gt;значения через пробел&lt;/lov&gt;
	///   &lt;init&gt;скрипт до разбора&lt;/init&gt; &lt;finish&gt;скрипт после разбора&lt;/finish&gt;
	///   &lt;tag name="тэг" path="/полный/путь (необязательно)" more="true|false"&gt;&lt;begin&gt;...&lt;/begin&gt;&lt;end&gt;...&lt;/end&gt;&lt;/tag&gt;
	/// &lt;/scripts&gt;
	/// Скрипты видят объект checker (MNSJSChecker).
	/// </summary>
	public class MNSXMLScriptReader : java.lang.Object
	{
		/// <summary>
		/// На сервере ошибка компиляции скрипта прерывает загрузку; иначе скрипт пропускается с сообщением в System.err.
		/// </summary>
		public static bool isRunningOnServer = true;

		/// <summary>
		/// Tag name to an ArrayList of MNSXMLTagScript.
		/// </summary>
		protected internal Map tagScripts = new HashMap();
		protected internal Map lovs = new HashMap();
		protected internal Script initScript;
		protected internal Script finishScript;

		public MNSXMLScriptReader(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			// Compiling needs an entered context; the finally exits it even when reading or
			// compiling throws.
			Context cx = Context.enter();
			try
			{
				foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				{
					XmlElement e = node as XmlElement;
					if (e == null)
						continue;
					if (e.Name == "lov")
					{
						// Values split on spaces, tabs and line breaks: "x  y\nz" gives {x, y, z},
						// and repeated values collapse in the set. A later lov with the same name
						// replaces the earlier set.
						Set values = new HashSet();
						foreach (string v in e.InnerText.Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
							values.add(v);
						(e.GetAttribute("global") == "true" ? MNSXMLScriptChecker.getGlobalLOVs() : lovs).put(e.GetAttribute("name"), values);
					}
					else if (e.Name == "init")
						initScript = compile(cx, e.InnerText, fileName + ":init");
					else if (e.Name == "finish")
						finishScript = compile(cx, e.InnerText, fileName + ":finish");
					else if (e.Name == "tag")
					{
						MNSXMLTagScript ts = new MNSXMLTagScript();
						ts.setTagName(e.GetAttribute("name"));
						// An empty or missing path attribute becomes null, so the script matches
						// its tag at any path.
						ts.setFullPath(e.GetAttribute("path").Length == 0 ? null : e.GetAttribute("path"));
						// Only the exact text "true" lets the checker go on to later scripts for
						// the tag.
						ts.setLookUpMoreScripts(e.GetAttribute("more") == "true");
						// The first begin and end children are taken; a missing one leaves that
						// script null.
						XmlNode begin = e.SelectSingleNode("begin");
						XmlNode end = e.SelectSingleNode("end");
						if (begin != null)
							ts.setOnTagBeginScript(compile(cx, begin.InnerText, fileName + ":" + ts.getTagName() + ":begin"));
						if (end != null)
							ts.setOnTagEndScript(compile(cx, end.InnerText, fileName + ":" + ts.getTagName() + ":end"));
						List list = (List)tagScripts.get(ts.getTagName());
						if (list == null)
						{
							list = new ArrayList();
							tagScripts.put(ts.getTagName(), list);
						}
						list.add(ts);
					}
				}
			}
			finally
			{
				Context.exit();
			}
		}

		protected internal virtual Script compile(Context cx, string source, string name)
		{
			try
			{
				// Errors report line numbers from 1 under a name such as "file.js.xml:tag:begin".
				return cx.compileString(source, name, 1, null);
			}
			catch (java.lang.RuntimeException e)
			{
				// On the server a compile error ends the whole load.
				if (isRunningOnServer)
					throw;
				java.lang.System.err.println("Ошибка компиляции скрипта " + name + ": " + e.getMessage());
				// Elsewhere the part is dropped as null, which the checker's run skips.
				return null;
			}
		}

		public virtual Map getTagScripts()
		{
			return tagScripts;
		}

		public virtual Map getLOVs()
		{
			return lovs;
		}

		public virtual Script getInitScript()
		{
			return initScript;
		}

		public virtual Script getFinishScript()
		{
			return finishScript;
		}
	}
}
