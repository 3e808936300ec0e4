/*
 * An XmlDocument subclass that adds nothing beyond a parameterless constructor.
 */
using System.Xml;

namespace WpfFormsLib.classes.editor
{
	public class XmlDocument1:XmlDocument
	{
		public XmlDocument1()
		{

		}
	}
}
