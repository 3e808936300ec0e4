/*
 * Reads the header of ON_OPDOCNO_ files. On top of the standard reader it collects the linked
 * request and report file names, the declared file count, and three lists of attached file names.
 * Start handlers read attributes and end handlers read element text, so whichever comes later
 * overwrites the linked names.
 */
using System;
using java.util;
using com.rennefen.mns.formatchecker;
using org.xml.sax;
namespace com.rennefen.mns.xmlchecker
{
	public class SFOpisHeaderReader : UT229HeaderReader
	{
		public string origReqFileName;

		public string taxDeclFileName;

		public int docCount;

		public List attXMLNames;

		public List attScanNames;

		public List attSignNames;

		public SFOpisHeaderReader(MNSFormatCache formatCache)
			: base(formatCache)
		{
			origReqFileName = "";
			taxDeclFileName = "";
			docCount = 0;
			attXMLNames = new ArrayList();
			attScanNames = new ArrayList();
			attSignNames = new ArrayList();
		}

		protected internal override void processExtraStartElement(string sName, Attributes attrs)
		{
			if (sName == "ИдФайлОсн")
			{
				origReqFileName = MNSXMLHeaderReader.getAttrValue(attrs, "ИмяФайлТреб");
				taxDeclFileName = MNSXMLHeaderReader.getAttrValue(attrs, "ИдФайлНалОтч");
			}
			else if (sName == "ДокНапрНО")
			{
				try
				{
					// Any exception from parsing, such as an empty or non-numeric КолФайл, is
					// rethrown as a Java runtime exception carrying the parser's message.
					docCount = int.Parse(MNSXMLHeaderReader.getAttrValue(attrs, "КолФайл"));
				}
				catch (Exception ex)
				{
					throw new java.lang.RuntimeException("Ошибка парсинга КолФайл: " + ex.Message);
				}
			}
			else
			{
				if (!(sName == "СвПолуч"))
				{
					return;
				}
				string attrValue = MNSXMLHeaderReader.getAttrValue(attrs, "КодНО");
				// An empty КодНО leaves the tax code already read in place.
				if (attrValue.Length <= 0)
				{
					return;
				}
				taxcode = attrValue;
			}
		}

		protected internal override void processExtraEndElement(string sName, string textValue)
		{
			if (sName == "ИмяФайл")
			{
				string parent = getParent();
				// Names under ДокФорм count as XML attachments, and the same tag under any other
				// parent counts as a scan.
				if (parent == "ДокФорм")
				{
					attXMLNames.add(textValue);
				}
				else
				{
					attScanNames.add(textValue);
				}
			}
			else if (sName == "ИмяФайлЭЦП")
			{
				attSignNames.add(textValue);
			}
			else if (sName == "ИмяФайлТреб")
			{
				origReqFileName = textValue;
			}
			else if (sName == "ИдФайлНалОтч")
			{
				taxDeclFileName = textValue;
			}
		}
	}
}
