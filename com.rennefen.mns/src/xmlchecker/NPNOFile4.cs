/*
 * Checks version-4 files whose schema is chosen by the file itself, since the root Файл element
 * supplies the form type and version. End-of-element handling is emptied out, and every document
 * period is accepted.
 */
using System;
using com.rennefen.mns.formatchecker;
using org.xml.sax;
namespace com.rennefen.mns.xmlchecker
{
	public class NPNOFile4 : MNSXMLFile401
	{
		public string typeInfo;

		public NPNOFile4(string filename, string shortName, MNSFormatCache mnsFormatCache)
			: base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
		}

		public NPNOFile4(byte[] content, string shortName, MNSFormatCache mnsFormatCache)
			: base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
		}

		protected internal override void processStartElement(string sName, Attributes attrs)
		{
			if (sName == "Файл")
			{
				string attrValueSafe = getAttrValueSafe(attrs, "ИдФайл");
				version = getAttrValueSafe(attrs, "ВерсФорм");
				typeInfo = getAttrValueSafe(attrs, "ТипИнф");
				// ИдФайл must equal the file name without its extension, ignoring case, so ИдФайл
				// abc matches ABC.xml.
				if (!string.Equals(shortName, attrValueSafe + ".xml", StringComparison.OrdinalIgnoreCase))
				{
					errorLogger.logError(0, 0, $"Значение ИдФайл [{attrValueSafe}] должно совпадать с именем файла без расширения!");
				}
				// For example, ТипИнф X with ВерсФорм 4.01 gives X_4.01.xsd.
				schemaFileName = typeInfo + "_" + version + ".xsd";
			}
		}

		protected internal override void processEndElement(string parent, string sName, string value)
		{
		}

		public override bool checkDocPeriod(MNSXML40DocHeader dh)
		{
			return true;
		}
	}
}
