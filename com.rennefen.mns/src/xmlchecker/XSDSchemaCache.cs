using java.io;
using java.util;
using javax.xml.validation;

namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Кэш XSD-схем из XDesc и их скриптов проверки (XDesc/&lt;имя схемы без .xsd&gt;.js.xml, см. MNSXMLScriptReader).
	/// </summary>
	public class XSDSchemaCache : java.lang.Object
	{
		protected internal string xDescFolder;
		protected internal Map schemas = new HashMap();
		protected internal Map scripts = new HashMap();
		protected internal MNSXMLCheckerLoggerIntf errorLogger;

		public XSDSchemaCache(string xDescFolder)
		{
			this.xDescFolder = xDescFolder;
		}

		public virtual void setErrorLogger(MNSXMLCheckerLoggerIntf errorLogger)
		{
			this.errorLogger = errorLogger;
		}

		/// <summary>
		/// Схема по имени файла; null, если файла нет или схема не загружается.
		/// </summary>
		public virtual Schema getSchema(string schemaFileName)
		{
			lock (schemas)
			{
				Schema schema = (Schema)schemas.get(schemaFileName);
				if (schema != null)
					return schema;
				File file = new File(System.IO.Path.Combine(xDescFolder, schemaFileName));
				if (!file.exists())
					return null;
				try
				{
					schema = SchemaFactory.newInstance("http://www.w3.org/2001/XMLSchema").newSchema(new javax.xml.transform.stream.StreamSource(file));
				}
				catch (java.lang.Exception e)
				{
					if (errorLogger != null)
						errorLogger.logSystemError("Ошибка загрузки XSD-схемы " + schemaFileName + ": " + e.getMessage());
					return null;
				}
				schemas.put(schemaFileName, schema);
				return schema;
			}
		}

		/// <summary>
		/// Проверщик скриптов схемы (новый на каждый разбор) или null, если у схемы нет скриптов.
		/// </summary>
		public virtual MNSXMLScriptChecker getScriptChecker(string schemaFileName)
		{
			MNSXMLScriptReader reader;
			lock (scripts)
			{
				reader = (MNSXMLScriptReader)scripts.get(schemaFileName);
				if (reader == null && !scripts.containsKey(schemaFileName))
				{
					string name = schemaFileName.EndsWith(".xsd", System.StringComparison.OrdinalIgnoreCase) ? schemaFileName.Substring(0, schemaFileName.Length - 4) : schemaFileName;
					File file = new File(System.IO.Path.Combine(xDescFolder, name + ".js.xml"));
					reader = file.exists() ? new MNSXMLScriptReader(file.getPath()) : null;
					scripts.put(schemaFileName, reader);
				}
			}
			return reader == null ? null : new MNSXMLScriptChecker(reader);
		}
	}
}
