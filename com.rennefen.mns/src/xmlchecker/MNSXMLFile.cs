/*
 * Validates an XML document against an XSD schema and acts as the SAX content and error handler
 * for that validation. The document comes from a file path or a byte array and is wrapped as an
 * input stream. parse() first resolves the schema file name, taking it from the header reader if
 * none was set, and loads the schema and an optional script checker from the XSD cache. It then
 * places a ValidatorHandler between the XML reader and this object. Validated element events build
 * a path of open tags and collect element text, which are passed to the script checker and to
 * subclass hooks. errorLogger and xsdCache must be set before parse(); checkDocPeriod separately
 * checks a header's reporting period against the format cache.
 */
namespace com.rennefen.mns.xmlchecker
{
	using System;
	using Exception = java.lang.Exception;
	using org.xml.sax;
	using org.xml.sax.helpers;
	using javax.xml.validation;
	using IKVM.Attributes;
	using java.util;
	using java.io;
	using java.text;
	using java.lang;
	using javax.xml.parsers;
	using MelveLin.mns.checker;
	using com.rennefen.mns.formatchecker;
	using com.rennefen.mns.formatchecker.intf;
	using com.rennefen.mns.formatchecker.util;

	/// <summary>
	/// Subclasses override processStartElement and processEndElement; they are called only for tag
	/// names in importantRequisites.
	/// </summary>
	public class MNSXMLFile : DefaultHandler
	{
		/// <summary>
		/// When true, parse() prints its elapsed time in milliseconds to standard output.
		/// </summary>
		public static bool showStatsMode;

		protected internal Schema schema;
		protected internal string schemaFileName;

		protected internal SAXParser saxParser;
		protected internal MNSXMLScriptChecker scriptChecker;
		/// <summary>
		/// Set by setDocumentLocator. It gives the position for the string-message overloads of
		/// error, warning and fatalError. startElement also casts it to Locator2 to read the
		/// document encoding.
		/// </summary>
		protected internal Locator docLocator;
		protected internal string filename;
		protected internal InputStream @is;

		protected internal string currentTag;
		protected internal string currentElementType;
		protected internal string documentTagName;
		protected internal string SvNPULTag;
		protected internal string SvNPFLTag;
		/// <summary>
		/// Position of the last reported error. A later error at the same row and column is logged
		/// at 0,0 and counted in errorCount.
		/// </summary>
		protected internal int prevErrorCol;
		protected internal int prevErrorRow;

		/// <summary>
		/// Holds the text of the current element. It is cleared on every start and end tag. For
		/// &lt;a&gt;x&lt;b&gt;y&lt;/b&gt;z&lt;/a&gt;, b closes with "y", and a closes with only
		/// "z".
		/// </summary>
		protected internal StringBuilder valueBuilder;
		protected internal ValidatorHandler vh;
		/// <summary>
		/// Increased only for errors repeated at the previous position. In the SAXParseException
		/// overload of error, a count above 100 stops the check.
		/// </summary>
		protected internal int errorCount;
		protected internal MNSXMLCheckerLoggerIntf errorLogger;
		protected internal XSDSchemaCache xsdCache;
		[Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		protected internal Map namespaces;

		protected internal string version;
		protected internal string versionAttr;
		protected internal MNSFormatCache mnsFormatCache;
		/// <summary>
		/// Byte length of the input file or byte array; getCurrentInputPosition uses it for
		/// byte-array input.
		/// </summary>
		protected internal long contentLength;
		/// <summary>
		/// Set only by the file constructor. getCurrentInputPosition reads its channel position,
		/// which counts bytes the buffered wrapper has already read ahead.
		/// </summary>
		protected internal FileInputStream fis;
		public MNSXMLHeaderReader hr;
		private MNSXMLCheckerLoggerIntf logger;
		/// <summary>
		/// When true, checkDocPeriod checks the format against a window ending at the current time
		/// instead of the document's own period.
		/// </summary>
		public bool isPeriodCheckedByCurrrentDate;

		/// <summary>
		/// Starts empty, so the subclass hooks run only for tag names added to this set.
		/// </summary>
		[Signature("Ljava/util/Set<Ljava/lang/String;>;")]
		protected internal Set importantRequisites;
		/// <summary>
		/// Created anew by parse(). It holds the local names of the open elements, from the root
		/// down to the current one.
		/// </summary>
		[Signature("Ljava/util/List<Ljava/lang/String;>;")]
		protected internal List tagChain;

		/// <summary>
		/// Shared namespace-aware parser built once per process; it stays null if creation fails.
		/// </summary>
		protected internal static SAXParser defaultSAXParser;

		/// <summary>
		/// A failure here only prints to standard error, so defaultSAXParser may remain null.
		/// </summary>
		static MNSXMLFile()
		{
			defaultSAXParser = null;
			showStatsMode = false;
			SAXParserFactory spf = SAXParserFactory.newInstance();
			spf.setNamespaceAware(true);
			try
			{
				defaultSAXParser = spf.newSAXParser();
			}
			catch (Exception e)
			{
				System.err.println("Не удалось создать SAX-парсер: " + e.getMessage());
			}
		}

		protected internal virtual void processStartElement(string sName, Attributes attrs)
		{
		}

		[LineNumberTable(new byte[] {51, 108, 103, 148})]
		protected internal virtual string getParentTag()
		{
			int l = tagChain.size();
			if (l > 1)
			{
				return ((string)tagChain.get(l - 2));
			}
			return "";
		}

		protected internal virtual void processEndElement(string parent, string sName, string value)
		{
		}

		[LineNumberTable(new byte[] {160, 158, 108, 108, 110})]
		public virtual void fatalError(string msg)
		{
			int col = docLocator.getColumnNumber();
			int row = docLocator.getLineNumber();
			errorLogger.logFatalError(row, col, msg);
			throw new Exception(msg);
		}

		[LineNumberTable(new byte[] {22, 232, 25, 103, 103, 135, 103, 103, 103, 135, 107, 107, 107, 107, 139, 103, 103, 107, 103, 103, 103, 135, 107, 107, 107, 103, 104, 135, 135, 135, 231, 70, 103, 108, 108, 107, 135, 108, 127, 22, 102})]
		public MNSXMLFile(string filename, MNSFormatCache mnsFormatCache)
		{
			this.schema = null;
			this.schemaFileName = null;
			this.saxParser = null;
			this.scriptChecker = null;
			this.docLocator = null;
			this.filename = null;
			this.@is = null;
			this.currentTag = "";
			this.currentElementType = "";
			this.documentTagName = "Документ";
			this.SvNPULTag = "НПЮЛ";
			this.SvNPFLTag = "НПФЛ";
			this.prevErrorCol = -1;
			this.prevErrorRow = -1;
			this.valueBuilder = new StringBuilder();
			this.vh = null;
			this.errorCount = 0;
			this.errorLogger = null;
			this.xsdCache = null;
			this.namespaces = new HashMap();
			this.version = "";
			this.versionAttr = "";
			this.mnsFormatCache = null;
			this.contentLength = 0L;
			this.fis = null;
			this.hr = null;
			this.logger = null;
			this.isPeriodCheckedByCurrrentDate = false;
			File inpFile = new File(filename);
			this.contentLength = inpFile.length();
			this.filename = inpFile.getName();
			this.importantRequisites = new HashSet();
			this.mnsFormatCache = mnsFormatCache;
			try
			{
				this.fis = new FileInputStream(inpFile);
				this.@is = new BufferedInputStream(fis);
			}
			catch (Exception e)
			{
			}
		}

		[LineNumberTable(new byte[] {34, 232, 13, 103, 103, 135, 103, 103, 103, 135, 107, 107, 107, 107, 139, 103, 103, 107, 103, 103, 103, 135, 107, 107, 107, 103, 104, 135, 135, 135, 231, 82, 107, 103, 108, 105})]
		public MNSXMLFile(byte[] content, MNSFormatCache mnsFormatCache)
		{
			this.schema = null;
			this.schemaFileName = null;
			this.saxParser = null;
			this.scriptChecker = null;
			this.docLocator = null;
			this.filename = null;
			this.@is = null;
			this.currentTag = "";
			this.currentElementType = "";
			this.documentTagName = "Документ";
			this.SvNPULTag = "НПЮЛ";
			this.SvNPFLTag = "НПФЛ";
			this.prevErrorCol = -1;
			this.prevErrorRow = -1;
			this.valueBuilder = new StringBuilder();
			this.vh = null;
			this.errorCount = 0;
			this.errorLogger = null;
			this.xsdCache = null;
			this.namespaces = new HashMap();
			this.version = "";
			this.versionAttr = "";
			this.mnsFormatCache = null;
			this.contentLength = 0L;
			this.fis = null;
			this.hr = null;
			this.logger = null;
			this.isPeriodCheckedByCurrrentDate = false;
			this.importantRequisites = new HashSet();
			this.mnsFormatCache = mnsFormatCache;
			this.@is = new ByteArrayInputStream(content);
			this.contentLength = content.Length;
		}

		[LineNumberTable(new byte[] {42, 112, 185, 127, 25})]
		public virtual long getCurrentInputPosition()
		{
			if (this.@is is ByteArrayInputStream)
			{
				return contentLength - ((ByteArrayInputStream)this.@is).available();
			}
			try
			{
				return fis.getChannel().position();
			}
			catch (Exception e)
			{
			}
			return 0L;
		}

		[LineNumberTable(new byte[] {60, 104, 108, 127, 10, 97})]
		public static string getAttrValueSafe(Attributes attrs, string key)
		{
			try
			{
				string result = attrs.getValue(key);
				if (result == null)
				{
					result = "";
				}
				return result;
			}
			catch (Exception ex)
			{
			}
			return "";
		}

		[LineNumberTable(new byte[] {70, 104, 127, 26, 127, 15, 97})]
		public static int getAttrIntValueSafe(Attributes attrs, string key)
		{
			try
			{
				string result = attrs.getValue(key);
				if (result == null)
				{
					return 0;
				}
				return Integer.parseInt(result);
			}
			catch (Exception ex)
			{
			}
			return 0;
		}

		[LineNumberTable(new byte[] {80, 104, 127, 26, 127, 15, 97})]
		public static int getAttrIntValueSafe(Attributes attrs, string key, int defaultValue)
		{
			try
			{
				string result = attrs.getValue(key);
				if (result == null)
				{
					return defaultValue;
				}
				return Integer.parseInt(result);
			}
			catch (Exception ex)
			{
			}
			return defaultValue;
		}

		[LineNumberTable(new byte[] {95, 103, 107, 118, 180, 109, 140, 145, 137, 113, 113, 112, 191, 18})]
		public override void startElement(string namespaceURI, string sName, string qName, Attributes attrs)
		{
			currentTag = sName;
			if (scriptChecker != null && scriptChecker.getImportantTags().contains(sName))
			{
				scriptChecker.onOpenTag(sName, tagChain, attrs);
			}
			tagChain.add(sName);
			valueBuilder.setLength(0);
			if (importantRequisites.contains(sName))
			{
				processStartElement(sName, attrs);
			}
			// Only the root element passes this test. A non-windows-1251 encoding is logged as
			// fatal at 1,1, but parsing continues.
			if (tagChain.size() <= 1)
			{
				string encoding = ((org.xml.sax.ext.Locator2)docLocator).getEncoding();
				if (!encoding.Equals("windows-1251", StringComparison.OrdinalIgnoreCase))
				{
					errorLogger.logFatalError(1, 1, "Обнаружена кодировка " + encoding + ", для XML-документов допускается согласно формату только windows-1251!");
				}
			}
		}

		[LineNumberTable(new byte[] {121, 110})]
		public override void startPrefixMapping(string prefix, string uri)
		{
			namespaces.put(prefix, uri);
		}

		[LineNumberTable(new byte[] {160, 70, 103, 108, 108, 103, 113, 153, 107, 118, 179, 122})]
		public override void endElement(string namespaceURI, string sName, string qName)
		{
			string parent = getParentTag();
			string value = valueBuilder.toString();
			valueBuilder.setLength(0);
			currentElementType = null;
			if (tagChain.size() > 0)
			{
				tagChain.remove(tagChain.size() - 1);
			}
			if (scriptChecker != null && scriptChecker.getImportantTags().contains(sName))
			{
				scriptChecker.onCloseTag(sName, tagChain, value);
			}
			if (importantRequisites.contains(sName))
			{
				processEndElement(parent, sName, value);
			}
		}

		[LineNumberTable(new byte[] {160, 92, 111})]
		public override void characters(char[] buf, int offset, int len)
		{
			valueBuilder.append(buf, offset, len);
		}

		[LineNumberTable(new byte[] {160, 97, 103, 103, 115})]
		public override void warning(SAXParseException e)
		{
			int col = e.getColumnNumber();
			int row = e.getLineNumber();
			errorLogger.logWarning(row, col, e.getLocalizedMessage());
		}

		[LineNumberTable(new byte[] {160, 103, 108, 108, 110})]
		public virtual void warning(string msg)
		{
			int col = docLocator.getColumnNumber();
			int row = docLocator.getLineNumber();
			errorLogger.logWarning(row, col, msg);
		}

		[LineNumberTable(new byte[] {160, 113, 103, 103, 120, 115, 147, 179, 109, 177, 103, 103})]
		public override void error(SAXParseException e)
		{
			int col = e.getColumnNumber();
			int row = e.getLineNumber();
			if ((col == prevErrorCol) && (row == prevErrorRow))
			{
				errorLogger.logError(0, 0, e.getLocalizedMessage());
				errorCount++;
			}
			else
			{
				errorLogger.logError(row, col, e.getLocalizedMessage());
			}
			if (errorCount > 100)
			{
				throw new SAXParseException("Слишком много ошибок! Проверка прекращена.", null);
			}
			prevErrorCol = col;
			prevErrorRow = row;
		}

		[LineNumberTable(new byte[] {160, 134, 108, 108, 120, 110, 147, 174, 103, 103})]
		public virtual void error(string msg)
		{
			int col = docLocator.getColumnNumber();
			int row = docLocator.getLineNumber();
			if ((col == prevErrorCol) && (row == prevErrorRow))
			{
				errorLogger.logError(0, 0, msg);
				errorCount++;
			}
			else
			{
				errorLogger.logError(row, col, msg);
			}
			prevErrorCol = col;
			prevErrorRow = row;
		}

		[LineNumberTable(new byte[] {160, 150, 103, 103, 115})]
		public override void fatalError(SAXParseException e)
		{
			int col = e.getColumnNumber();
			int row = e.getLineNumber();
			errorLogger.logFatalError(row, col, e.getLocalizedMessage());
			throw e;
		}

		public override void setDocumentLocator(Locator loc)
		{
			docLocator = loc;
		}

		[LineNumberTable(new byte[] {160, 176, 102, 103, 135, 223, 14, 229, 61, 97, 102, 130})]
		public virtual SAXParser getSAXParser(Schema schema)
		{
			SAXParserFactory spf = SAXParserFactory.newInstance();
			spf.setNamespaceAware(true);
			spf.setSchema(schema);
			try
			{
				saxParser = spf.newSAXParser();
			}
			catch (Exception e)
			{
				e.printStackTrace();
				return null;
			}
			return saxParser;
		}

		[LineNumberTable(new byte[] {160, 192, 120, 102, 113, 63, 5, 133, 191, 22, 235, 72, 96, 191, 1, 255, 14, 61, 97, 223, 46, 104, 122, 127, 12, 127, 7, 31, 26, 165, 107, 106, 63, 0, 229, 69, 117, 113, 116, 97, 63, 1, 229, 69, 159, 12, 109, 103, 104, 105, 127, 51, 255, 63, 74, 229, 56, 162, 191, 24, 5, 98, 159, 33, 130})]
		public virtual bool checkDocPeriod(MNSXML40DocHeader dh)
		{
			try
			{
				IMNSDocSchema ds = this.mnsFormatCache.getSchema(dh.getKND(), this.version);
				if (ds == null)
				{
					this.fatalError("Не удалось найти в справочнике период действия формата КНД " + dh.getKND() + " версии " + this.version);
					return false;
				}
				int year = 0;
				DateFormat sdf = new SimpleDateFormat("dd.MM.yyyy");
				try
				{
					// A year that is not an integer is reported with the offending text.
					year = Integer.parseInt(dh.periodYear);
				}
				catch (Exception e)
				{
					throw new RuntimeException("Ошибка в годе отчетного периода [" + dh.periodYear + "] (должен быть целым числом)");
				}
				try
				{
					string periodCode = dh.periodCodeFormatXML;
					// An empty or missing period code is checked as "34".
					if (periodCode == null || periodCode.Length == 0)
					{
						periodCode = "34";
					}
					// Calling getLogger() here creates this.logger if needed, so the direct logger
					// calls below have an object to use.
					this.getLogger().addDiagMsg("Формально определенные периоды: Год=" + dh.periodYear + "г, Период отчетности: " + dh.getPeriod() + ", Код по справочнику XML=" + periodCode + ", внутренний номер периода: " + dh.getPeriodNum() + ", внутренний тип периода: " + dh.getPeriodType() + ", Номер корректировки: " + dh.corrNum);
					if (this.isPeriodCheckedByCurrrentDate)
					{
						// A window from one millisecond before now until now checks the format
						// against today's date.
						GenericMNSFormChecker.checkFormatPeriodCommon(new Date(new Date().getTime() - 1L), new Date(), dh.corrNum, ds, this.mnsFormatCache);
						this.logger.addDiagMsg("Проверяем период по текущей дате");
					}
					else if (!periodCode.Equals("50"))
					{
						Date periodEnd = MNSPeriodHelper.getPeriodEnd(dh.getPeriodNum(), dh.getPeriodType(), year);
						GenericMNSFormChecker.checkFormatPeriodCommon(MNSPeriodHelper.getPeriodStart(dh.getPeriodNum(), dh.getPeriodType(), year), periodEnd, dh.corrNum, ds, this.mnsFormatCache);
						this.logger.addDiagMsg("Проверяем период по дате " + periodEnd.toString());
					}
					if (!ds.isPeriodAllowed(periodCode))
					{
						// Joins the allowed codes with commas and no trailing comma: {21,34} gives
						// "21,34".
						string allowedPeriods = "";
						Set set = ds.getAllowedPeriods();
						Iterator i = set.iterator();
						while (i.hasNext())
						{
							allowedPeriods = allowedPeriods + (string)i.next() + (!i.hasNext() ? "" : ",");
						}
						throw new Exception("Код периода [" + dh.periodCodeFormatXML + "] не является допустимым для данной формы отчетности. Допустимые коды: " + allowedPeriods);
					}
				}
				catch (Exception e)
				{
					throw e;
				}
			}
			catch (Exception e)
			{
				try
				{
					errorLogger.logFatalError(0, 0, e.getMessage());
				}
				catch (Exception e1)
				{
					System.err.println("Не удалось вывести текст ошибки " + e.getMessage() + ": " + e1.getMessage());
				}
				return false;
			}
			return true;
		}

		[LineNumberTable(new byte[] {161, 6, 102, 139, 96, 102, 159, 79, 127, 13, 123, 255, 16, 69, 119, 107, 255, 37, 70, 117, 102, 103, 108, 101, 139, 151, 123, 113, 108, 108, 108, 108, 107, 109, 107, 113, 108, 107, 139, 136, 223, 26, 229, 61, 98, 191, 12, 118, 96, 103, 103, 106, 159, 18})]
		public virtual void parse()
		{
			long l1 = System.currentTimeMillis();
			this.tagChain = new ArrayList();
			string kndNumber = "[КНД и версия не определены]";
			if (this.hr != null)
			{
				kndNumber = "[КНД=" + this.hr.getKnd() + ", ВерсФорм=" + this.hr.getFormatVersionAttr() + ", Версия по периоду=" + this.hr.getFormatVersion() + "]";
			}
			try
			{
				// The schema name comes from the header reader only when none was set, so hr must
				// be set in that case.
				if (this.schemaFileName == null || this.schemaFileName.Length == 0)
				{
					this.schemaFileName = this.hr.getDefaultSchemaFileName();
				}
				if (this.schemaFileName == null || this.schemaFileName.Length == 0)
				{
					throw new Exception("Не удалось определить XSD-схему для проверки данного файла " + kndNumber + ". Возможно, имя файла и содержимое корневых тэгов не позволяют определить его тип, либо период отчетности не входит в диапазоны действия доступных версий XML-форматов.");
				}
				this.schema = this.xsdCache.getSchema(this.schemaFileName);
				if (this.schema == null)
				{
					throw new Exception("Не удалось загрузить XSD-схему " + this.schemaFileName + " для документа " + kndNumber + ". Возможно, файл схемы отсутствует в XDesc либо некорректно перечислен в lifespan.xml, обратитесь в Службу Поддержки!");
				}
				// A new parser is built when none is stored or when parsing is multithreaded.
				// Otherwise the shared defaultSAXParser replaces the stored one.
				if (this.saxParser == null || MNSXMLFileParser.IsMultiThreaded)
				{
					SAXParserFactory spf = SAXParserFactory.newInstance();
					spf.setNamespaceAware(true);
					this.saxParser = spf.newSAXParser();
				}
				else
				{
					this.saxParser = MNSXMLFile.defaultSAXParser;
				}
				this.scriptChecker = this.xsdCache.getScriptChecker(this.schemaFileName);
				if (this.@is == null)
				{
					throw new Exception("Не обнаружен файл с данными!");
				}
				// The reader sends events to the validator, which passes validated events to this
				// object and reports validation problems to its error methods. The reader's own
				// errors go to a separate MNSXMLErrorHandler.
				this.vh = this.schema.newValidatorHandler();
				this.vh.setErrorHandler(this);
				this.vh.setContentHandler(this);
				XMLReader reader = this.saxParser.getXMLReader();
				reader.setContentHandler(this.vh);
				reader.setErrorHandler(new MNSXMLErrorHandler());
				InputSource source = new InputSource(@is);
				// The script checker gets the logger and this file before parsing starts.
				// enterContext is paired with the exitContext call below.
				if (this.scriptChecker != null)
				{
					this.scriptChecker.setLogger(this.errorLogger);
					this.scriptChecker.setXmlFile(this);
					this.scriptChecker.enterContext();
					this.scriptChecker.onStartChecking();
				}
				reader.parse(source);
				if (this.scriptChecker != null)
				{
					this.scriptChecker.onFinishChecking();
				}
			}
			catch (Exception e)
			{
				this.errorLogger.logSystemError("Фатальная ошибка разбора XML-файла :" + e.getMessage());
			}
			// Runs whether parsing succeeded or failed, so the script checker's context is always
			// exited.
			if (this.scriptChecker != null)
			{
				this.scriptChecker.exitContext();
			}
			// Dropping the stream means a second parse() call reports the data file as missing.
			this.@is = null;
			long l2 = System.currentTimeMillis();
			if (MNSXMLFile.showStatsMode)
			{
				System.@out.println("[PERFORMANCE]Отработка валидирующего парсера: " + (l2 - l1) + "мс");
			}
		}

		public virtual Schema getSchema()
		{
			return this.schema;
		}

		public virtual void setSchema(Schema schema)
		{
			this.schema = schema;
		}

		public virtual string getSchemaFileName()
		{
			return this.schemaFileName;
		}

		public virtual void setSchemaFileName(string schemaFileName)
		{
			this.schemaFileName = schemaFileName;
		}

		public virtual Locator getDocLocator()
		{
			return this.docLocator;
		}

		public virtual MNSXMLCheckerLoggerIntf getErrorLogger()
		{
			return this.errorLogger;
		}

		public virtual void setErrorLogger(MNSXMLCheckerLoggerIntf errorLogger)
		{
			this.errorLogger = errorLogger;
		}

		public virtual XSDSchemaCache getXsdCache()
		{
			return this.xsdCache;
		}

		public virtual void setXsdCache(XSDSchemaCache xsdCache)
		{
			this.xsdCache = xsdCache;
		}

		[Signature("()Ljava/util/List<Ljava/lang/String;>;")]
		public virtual List getTagChain()
		{
			return this.tagChain;
		}

		[Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		public virtual Map getNamespaces()
		{
			return this.namespaces;
		}

		public virtual MNSFormatCache getMnsFormatCache()
		{
			return this.mnsFormatCache;
		}

		public virtual void setMnsFormatCache(MNSFormatCache mnsFormatCache)
		{
			this.mnsFormatCache = mnsFormatCache;
		}

		[LineNumberTable(new byte[] {161, 153, 118})]
		public virtual MNSXMLCheckerLoggerIntf getLogger()
		{
			if (this.logger == null)
			{
				this.logger = new SimpleFormatCheckLogger();
			}
			return this.logger;
		}

		public virtual void setLogger(MNSXMLCheckerLoggerIntf logger)
		{
			this.logger = logger;
		}
	}
}
