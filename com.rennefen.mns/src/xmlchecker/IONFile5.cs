/*
 * Checks a file variant whose version and schema come straight from the "Файл" element.
 * processStartElement replaces the base handling, so no document counting or per-document period
 * check runs here. processEndElement does nothing, and checkDocPeriod always passes.
 */
using System;
using com.rennefen.mns.formatchecker;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	public class IONFile5 : MNSXMLFile50
	{
		public string typeInfo;

		public IONFile5(string filename, string shortName, MNSFormatCache mnsFormatCache) : base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
		}

		public IONFile5(byte[] content, string shortName, MNSFormatCache mnsFormatCache) : base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
		}

		protected internal override bool guessFormatVersion()
		{
			// No schema lookup in the format cache happens here. The version is whatever ВерсФорм
			// held when "Файл" was read.
			version = versionAttr;
			return true;
		}

		protected internal override void processStartElement(string sName, Attributes attrs)
		{
			if (sName == "Файл")
			{
				string attrIdFile = MNSXMLFile.getAttrValueSafe(attrs, "ИдФайл");
				version = MNSXMLFile.getAttrValueSafe(attrs, "ВерсФорм");
				versionAttr = version;
				typeInfo = MNSXMLFile.getAttrValueSafe(attrs, "ТипИнф");
				if (!string.Equals(shortName, attrIdFile + ".xml", StringComparison.OrdinalIgnoreCase))
				{
					errorLogger.logError(0, 0, "Значение ИдФайл [" + attrIdFile + "] должно совпадать с именем файла без расширения!");
				}
				// Only "5.01" and "5.02" select a schema, and any other version leaves
				// schemaFileName unchanged.
				if (version == "5.01")
				{
					schemaFileName = "IU_ZAPR_1_851_01_05_01_01.xsd";
				}
				else if (version == "5.02")
				{
					schemaFileName = "IU_ZAPR_1_851_01_05_02_01.xsd";
				}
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
