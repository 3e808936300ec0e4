/*
 * Stores the settings for one XML tag: its name and full path, a compiled Rhino script for when
 * the tag opens, another for when it closes, and a flag saying whether to keep looking for further
 * scripts. The class only keeps and returns these values and does no matching or running itself.
 */
using org.mozilla.javascript;
namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLTagScript
	{
		protected internal string tagName;

		protected internal string fullPath;

		protected internal Script onTagBeginScript;

		protected internal Script onTagEndScript;

		protected internal bool lookUpMoreScripts;

		public virtual Script getOnTagBeginScript()
		{
			return onTagBeginScript;
		}

		public virtual bool isLookUpMoreScripts()
		{
			return lookUpMoreScripts;
		}

		public virtual Script getOnTagEndScript()
		{
			return onTagEndScript;
		}

		/// <summary>
		/// Everything starts unset, so each getter returns null or false until its setter has been
		/// called.
		/// </summary>
		public MNSXMLTagScript()
		{
			tagName = null;
			fullPath = null;
			onTagBeginScript = null;
			onTagEndScript = null;
			lookUpMoreScripts = false;
		}

		public virtual void setTagName(string tagName)
		{
			this.tagName = tagName;
		}

		public virtual void setFullPath(string fullPath)
		{
			this.fullPath = fullPath;
		}

		public virtual void setLookUpMoreScripts(bool lookUpMoreScripts)
		{
			this.lookUpMoreScripts = lookUpMoreScripts;
		}

		public virtual string getTagName()
		{
			return tagName;
		}

		public virtual void setOnTagBeginScript(Script onTagBeginScript)
		{
			this.onTagBeginScript = onTagBeginScript;
		}

		public virtual void setOnTagEndScript(Script onTagEndScript)
		{
			this.onTagEndScript = onTagEndScript;
		}

		public virtual string getFullPath()
		{
			return fullPath;
		}
	}
}
