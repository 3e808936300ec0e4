/*
 * Runs the compiled check scripts of one schema against the events of an XML parse and exposes the
 * current tag's state to them. enterContext opens a Rhino context and a scope holding a checker
 * object built on this instance, and the init, per-tag begin and end, and finish scripts then run
 * in that scope. exitContext closes the context afterwards. Open-tag calls push their attributes
 * on a stack and close-tag calls pop them, so with balanced tags the fields read by scripts
 * describe the tag being handled.
 */
using java.util;
using org.mozilla.javascript;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Выполняет скрипты проверки схемы при разборе XML-файла: скрипт начала тэга - по открытию тэга, скрипт
	/// конца - по закрытию (тогда доступно и значение тэга). Скрипты обращаются к разбору через checker (MNSJSChecker).
	/// </summary>
	public class MNSXMLScriptChecker : java.lang.Object
	{
		/// <summary>
		/// Static lists of values shared by every checker instance, filled by script readers for
		/// lov elements marked global; getLOVs below returns only the reader's own lists, not
		/// these.
		/// </summary>
		protected internal static Map globalLOVs = new HashMap();

		protected internal MNSXMLScriptReader scripts;
		protected internal Context cx;
		protected internal Scriptable scope;
		protected internal MNSXMLCheckerLoggerIntf logger;
		protected internal MNSXMLFile xmlFile;
		protected internal Attributes attrs;
		protected internal string tagValue = "";
		protected internal string currentFullPath = "";
		/// <summary>
		/// Attribute stack with one entry per open tag: open a, open b, close b gives attrs of b,
		/// then close a gives attrs of a again.
		/// </summary>
		protected internal List openAttrs = new ArrayList();

		public MNSXMLScriptChecker(MNSXMLScriptReader scripts)
		{
			this.scripts = scripts;
		}

		public static Map getGlobalLOVs()
		{
			return globalLOVs;
		}

		public virtual void enterContext()
		{
			cx = Context.enter();
			scope = cx.initStandardObjects();
			MNSJSChecker js = new MNSJSChecker();
			// The checker object wraps this instance, so scripts read the attributes, value and
			// path fields below through it.
			js.jsConstructor(this);
			ScriptableObject.putProperty(scope, "checker", js);
		}

		public virtual void exitContext()
		{
			// Guarded so a repeated call, or one made without enterContext, does not exit a
			// context this checker never entered.
			if (cx != null)
				Context.exit();
			cx = null;
		}

		protected internal virtual void run(Script script)
		{
			// Scripts are null when the begin or end element is absent or a compile failure was
			// tolerated off the server, and such scripts are skipped.
			if (script != null)
				script.exec(cx, scope);
		}

		public virtual void onStartChecking()
		{
			run(scripts.getInitScript());
		}

		public virtual void onFinishChecking()
		{
			run(scripts.getFinishScript());
		}

		public virtual Set getImportantTags()
		{
			return scripts.getTagScripts().keySet();
		}

		protected internal virtual string fullPath(string tag, List tagChain)
		{
			java.lang.StringBuilder sb = new java.lang.StringBuilder();
			Iterator i = tagChain.iterator();
			while (i.hasNext())
				sb.append("/").append((string)i.next());
			// Builds the path from root to tag: chain ["a", "b"] and tag "c" give "/a/b/c"; an
			// empty chain gives "/c".
			return sb.append("/").append(tag).toString();
		}

		/// <summary>
		/// Скрипты тэга по порядку; первый подошедший по пути останавливает поиск, если у него не задано more.
		/// </summary>
		protected internal virtual void runTagScripts(string tag, bool begin)
		{
			List list = (List)scripts.getTagScripts().get(tag);
			if (list == null)
				return;
			Iterator i = list.iterator();
			while (i.hasNext())
			{
				MNSXMLTagScript ts = (MNSXMLTagScript)i.next();
				// A script with a path runs only when it matches the current tag's full path; a
				// script without one matches the tag anywhere.
				if (ts.getFullPath() != null && ts.getFullPath() != currentFullPath)
					continue;
				run(begin ? ts.getOnTagBeginScript() : ts.getOnTagEndScript());
				// Without more, the first matching script ends the search: if the first pathless
				// script for a tag lacks more, later scripts for that tag never run.
				if (!ts.isLookUpMoreScripts())
					break;
			}
		}

		public virtual void onOpenTag(string tag, List tagChain, Attributes attrs)
		{
			this.attrs = attrs;
			// Begin scripts see an empty value, because the tag's content is only known when it
			// closes.
			this.tagValue = "";
			openAttrs.add(attrs);
			currentFullPath = fullPath(tag, tagChain);
			runTagScripts(tag, true);
		}

		public virtual void onCloseTag(string tag, List tagChain, string value)
		{
			// Pops the attributes pushed when this tag opened; an empty stack gives null.
			attrs = openAttrs.size() > 0 ? (Attributes)openAttrs.remove(openAttrs.size() - 1) : null;
			tagValue = value;
			currentFullPath = fullPath(tag, tagChain);
			runTagScripts(tag, false);
		}

		public virtual Attributes getAttrs()
		{
			return attrs;
		}

		public virtual string getTagValue()
		{
			return tagValue;
		}

		public virtual string getCurrentFullPath()
		{
			return currentFullPath;
		}

		public virtual Map getLOVs()
		{
			return scripts.getLOVs();
		}

		public virtual MNSXMLFile getXmlFile()
		{
			return xmlFile;
		}

		public virtual void setXmlFile(MNSXMLFile xmlFile)
		{
			this.xmlFile = xmlFile;
		}

		public virtual void setLogger(MNSXMLCheckerLoggerIntf logger)
		{
			this.logger = logger;
		}
	}
}
