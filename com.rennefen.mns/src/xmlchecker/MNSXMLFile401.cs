/*
 * Checks a flat-format XML file as SAX events stream through. processStartElement reads the "Файл"
 * root for version, file id and declared document count. It also counts document elements and
 * builds an MNSXML40DocHeader for each document or "ОписПерСвед" element, which goes to
 * checkDocPeriod. processEndElement compares the declared and real counts when "Файл" closes.
 */
using System;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.intf;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLFile401 : MNSXMLFile
	{
		public int docNum;

		public int realDocNum;

		public string shortName;

		public MNSXMLFile401(string filename, string shortName, MNSFormatCache mnsFormatCache) : base(filename, mnsFormatCache)
		{
			docNum = 1;
			realDocNum = 0;
			this.shortName = "";
			this.mnsFormatCache = mnsFormatCache;
			this.shortName = shortName;
			importantRequisites.add("Файл");
			importantRequisites.add("Документ");
			importantRequisites.add("ОписПерСвед");
		}

		public MNSXMLFile401(byte[] content, string shortName, MNSFormatCache mnsFormatCache) : base(content, mnsFormatCache)
		{
			docNum = 1;
			realDocNum = 0;
			this.shortName = "";
			this.mnsFormatCache = mnsFormatCache;
			this.shortName = shortName;
			importantRequisites.add("Файл");
			importantRequisites.add("Документ");
			importantRequisites.add("ОписПерСвед");
		}

		protected internal virtual bool guessFormatVersion()
		{
			// The version is derived from the schema file name through the format cache. When no
			// schema matches, a fatal error is logged, version is left untouched and false is
			// returned.
			IMNSDocSchema docSchema = mnsFormatCache.getSchemaByXSD(schemaFileName);
			if (docSchema == null)
			{
				errorLogger.logFatalError(0, 0, "Не удалось найти в lifespan.xml версию и сроки действия формата по имени схемы " + schemaFileName);
				return false;
			}
			version = docSchema.getVersion();
			return true;
		}

		protected internal override void processStartElement(string sName, Attributes attrs)
		{
			if (sName == "Файл")
			{
				string attrIdFile = MNSXMLFile.getAttrValueSafe(attrs, "ИдФайл");
				version = MNSXMLFile.getAttrValueSafe(attrs, "ВерсФорм");
				versionAttr = version;
				// Versions starting with "5" or "1", or an empty version, are replaced by the
				// schema's version, so the later "5" test on document elements sees that value.
				if (version.StartsWith("5", StringComparison.Ordinal) || version.StartsWith("1", StringComparison.Ordinal) || version.Length == 0)
				{
					guessFormatVersion();
				}
				if (!string.Equals(shortName, attrIdFile + ".xml", StringComparison.OrdinalIgnoreCase))
				{
					errorLogger.logError(0, 0, "Значение ИдФайл [" + attrIdFile + "] должно совпадать с именем файла без расширения!");
				}

				// КолДок defaults to 1. For example, КолДок="3" with two document elements gives
				// realDocNum 2 and an error when "Файл" ends.
				docNum = MNSXMLFile.getAttrIntValueSafe(attrs, "КолДок", 1);
			}
			else if (sName == documentTagName)
			{ // Документ
				realDocNum++;
				if (version.StartsWith("5", StringComparison.Ordinal) || shortName.ToUpper().StartsWith("NO_NALOG_", StringComparison.Ordinal))
				{
					MNSXML40DocHeader docHeader = new MNSXML40DocHeader(MNSXMLFile.getAttrValueSafe(attrs, "ИдДок"));
					// The version can still be empty here only through the NO_NALOG_ file-name
					// condition, so the lookup is retried.
					if (version.Length == 0)
					{
						guessFormatVersion();
					}
					docHeader.setDocParams(attrs);
					checkDocPeriod(docHeader);
				}
			}
			else if (sName == "ОписПерСвед")
			{
				MNSXML40DocHeader docHeader = new MNSXML40DocHeader(MNSXMLFile.getAttrValueSafe(attrs, "ИдДок"));
				docHeader.setDocParams(attrs);

				// KND "1151085" skips the period check for this element.
				if (!docHeader.getKND().Equals("1151085"))
				{
					checkDocPeriod(docHeader);
				}
			}
		}

		protected internal override void processEndElement(string parent, string sName, string value)
		{
			if (sName == "Файл")
			{
				if (realDocNum != docNum)
				{
					errorLogger.logError(0, 0, "Декларированное количество документов КолДок=" + docNum + " не совпадает с реальным (" + realDocNum + ")");
				}
			}
		}
	}
}
