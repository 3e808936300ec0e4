/*
 * Exposes value checks and parse-state accessors to Rhino JavaScript as a host object. Rhino maps
 * the jsFunction_ methods to script functions and jsConstructor to the script-side constructor.
 * The constructor receives the MNSXMLScriptChecker that the attribute, tag, path, namespace,
 * list-of-values and logging calls delegate to. Each check returns "" when the value passes and
 * the underlying checker's message when it fails. isUnique keeps its seen entries for the whole
 * life of the instance.
 */
using System;
using java.lang;
using java.util;
using org.xml.sax;
using org.mozilla.javascript;
using com.rennefen.mns.formatchecker.mask;
namespace com.rennefen.mns.xmlchecker
{
	[Serializable]
	public class MNSJSChecker : ScriptableObject
	{
		/// <summary>
		/// Assigned only by jsConstructor, and null until then, so a script must construct the
		/// object with a checker before calling any method that delegates to it.
		/// </summary>
		internal MNSXMLScriptChecker checker;
		internal INNChecker innULChecker;
		internal INNChecker innFLChecker;
		internal KPPChecker kppChecker;
		internal OGRNChecker ogrnChecker;
		internal OGRNIPChecker ogrnipChecker;
		internal DateMaskChecker dateChecker;
		internal DateMaskChecker pastDateChecker;
		internal RusXorLatChecker rusXorLatChecker;
		/// <summary>
		/// Holds "key\tvalue" entries recorded by isUnique. Nothing in this class clears it, so
		/// uniqueness spans every call made on this instance.
		/// </summary>
		internal HashSet uniqueValues;
		public MNSJSChecker()
		{
			this.checker = null;
			// The two INN checkers differ only in their first constructor argument, 10 here and 12
			// for innFLChecker.
			this.innULChecker = new INNChecker(10, true);
			this.innFLChecker = new INNChecker(12, true);
			this.kppChecker = new KPPChecker();
			this.ogrnChecker = new OGRNChecker();
			this.ogrnipChecker = new OGRNIPChecker();
			this.dateChecker = new DateMaskChecker("dd.MM.yyyy");
			// new Date() is evaluated once, when this object is built, so the reference moment
			// passed to the checker does not move forward during a long run.
			this.pastDateChecker = new DateMaskChecker("dd.MM.yyyy", (Date)null, new Date());
			this.rusXorLatChecker = new RusXorLatChecker(true, "");
			this.uniqueValues = new HashSet();
		}
		public virtual void jsConstructor(object checker)
		{
			// The incoming script value is cast directly; anything other than an
			// MNSXMLScriptChecker throws InvalidCastException.
			this.checker = (MNSXMLScriptChecker)checker;
		}
		public override string getClassName()
		{
			return "MNSJSChecker";
		}
		public virtual string jsFunction_checkINNUL(string inn)
		{
			string message = this.innULChecker.checkValue(inn);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkINNFL(string inn)
		{
			string message = this.innFLChecker.checkValue(inn);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkKPP(string kpp)
		{
			string message = this.kppChecker.checkValue(kpp);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkOGRN(string ogrn)
		{
			string message = this.ogrnChecker.checkValue(ogrn);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkOGRNIP(string ogrn)
		{
			string message = this.ogrnipChecker.checkValue(ogrn);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkDate(string date)
		{
			string message = this.dateChecker.checkValue(date);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkPastDate(string date, bool logErrors)
		{
			string message = this.pastDateChecker.checkValue(date);
			return (message != null) ? message : "";
		}
		public virtual string jsFunction_checkRusXorLatText(string text, bool numbersAllowed, string symbols)
		{
			// The single rusXorLatChecker is reconfigured on every call. Holding the lock across
			// both setters and the check keeps a concurrent call from swapping in its own symbols
			// or number rule before this check and its error message are read.
			lock (this.rusXorLatChecker)
			{
				this.rusXorLatChecker.setAllowedSymbols(symbols);
				this.rusXorLatChecker.setNumbersAllowed(numbersAllowed);
				if (this.rusXorLatChecker.check(text))
				{
					return "";
				}
				return this.rusXorLatChecker.getErrorMessage();
			}
		}
		public virtual string jsFunction_getAttr(string name)
		{
			// Returns "" both when there are no current attributes and when the named attribute is
			// absent, so a script cannot tell a missing attribute from an empty one.
			Attributes attrs = this.checker.getAttrs();
			if (attrs == null)
			{
				return "";
			}
			string value = attrs.getValue(name);
			if (value == null)
			{
				return "";
			}
			return value;
		}
		public virtual string jsFunction_getTagValue()
		{
			return this.checker.getTagValue();
		}
		public virtual bool jsFunction_isUnique(string key, string value)
		{
			// The key and value are joined with a tab. For example, key "INN" and value "7700"
			// give "INN\t7700": the first call records it and returns true, and any later call
			// with the same pair returns false.
			string entry = new StringBuilder().append(key).append("\t").append(value).toString();
			if (this.uniqueValues.contains(entry))
			{
				return false;
			}
			this.uniqueValues.add(entry);
			return true;
		}
		public virtual string jsFunction_getFullPath()
		{
			return this.checker.getCurrentFullPath();
		}
		public virtual void jsFunction_logError(string msg)
		{
			this.checker.getXmlFile().error(msg);
		}
		public virtual void jsFunction_logFatalError(string msg)
		{
			this.checker.getXmlFile().fatalError(msg);
		}
		public virtual void jsFunction_logWarning(string msg)
		{
			this.checker.getXmlFile().warning(msg);
		}
		public virtual string jsFunction_getNamespaceURI(string prefix)
		{
			// The namespace map is looked up by prefix; an unknown prefix yields "" rather than
			// null.
			string uri = (string)this.checker.getXmlFile().getNamespaces().get(prefix);
			if (uri == null)
			{
				uri = "";
			}
			return uri;
		}
		public virtual bool jsFunction_equalsIgnoreCase(string s1, string s2)
		{
			// The comparison is ordinal and ignores case; s1 must be non-null because Equals is
			// called on it.
			return s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
		}
		public virtual bool jsFunction_isInLOV(string s1, string s2)
		{
			// The list named s2 is searched first among this checker's LOVs and then among the
			// global ones. If neither has it, an error naming s2 is logged and false is returned,
			// just as for a value that is not in the list.
			Set lov = (Set)this.checker.getLOVs().get(s2);
			if (lov == null)
			{
				lov = (Set)MNSXMLScriptChecker.getGlobalLOVs().get(s2);
				if (lov == null)
				{
					this.checker.getXmlFile().error(new StringBuilder().append("Не обнаружен справочник [").append(s2).append("]").toString());
					return false;
				}
			}
			return lov.contains(s1);
		}
	}
}
