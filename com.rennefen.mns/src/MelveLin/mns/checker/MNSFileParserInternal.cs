/*
 * Wraps the format checkers behind one entry point. The constructor builds an XSD cache and a
 * format cache from one description folder, then a format checker on top of the format cache. The
 * check methods run either XML validation or MNS text-format checking and turn the collected
 * errors into an array. Each check overwrites the last-result fields (header map, file digest,
 * schema name) that the getters expose, so read those getters after the check they refer to and
 * before the next one. XML checks also replace the instance logger and the static logger of
 * MNSXMLChecker before parsing.
 */
using java.lang;
using com.rennefen.mns.formatchecker;
using java.text;
using java.util;
using com.rennefen.mns.xmlchecker;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.doc;
using IKVM.Attributes;
using IKVM.Runtime;
using System.Runtime.CompilerServices;

namespace MelveLin.mns.checker
{
	public class MNSFileParserInternal : java.lang.Object
	{

		protected internal string xDescFolder = "XDesc";

		internal MNSFormatChecker checker = null;

		/// <summary>
		/// содержит заголовок МНС-файла, обработанного полледним вызовом checkMNSFile
		/// </summary>
		[Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		protected internal java.util.Map lastFileHeaderInfo = null;

		protected internal SimpleMNSFileInfo lastMNSFileInfo = null;

		protected internal string lastSchemaFileName = null;

		/// <summary>
		/// Built once in the constructor and handed to every MNSXMLFileParser call made by this
		/// instance.
		/// </summary>
		protected internal XSDSchemaCache xsdCache;

		/// <summary>
		/// Built once in the constructor; the format checker, every parser created here and the
		/// schema lookups all share it.
		/// </summary>
		protected internal MNSFormatCache schemaCache;

		/// <summary>
		/// Replaced by a fresh logger at the start of each XML check through MNSXMLFileParser, so
		/// getLogger returns only that check's messages; MNS checks and the explicit-XSD check
		/// leave it unchanged.
		/// </summary>
		protected internal SimpleFormatCheckLogger logger = null;

		[LineNumberTable(new byte[] {4, 98, 109, 102, 103, 120, 130, 103, 126})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Ljava/util/List<Lcom/rennefen/mns/formatchecker/intf/IMNSFormatError;>;)[Lcom/rennefen/mns/formatchecker/MNSFormatError;")]
		protected internal virtual MNSFormatError[] getErrorsArray(java.util.List errors)
		{
			int num = 0;
			if (errors != null)
			{
				num = errors.size();
			}

			MNSFormatError[] array;
			if (num == 0)
			{
				array = new MNSFormatError[1];
				array[0] = new MNSFormatError("NOERROR", "NOERROR", "NOERROR", 0);
				return null;
			}

			array = new MNSFormatError[num];
			int num2 = 0;
			while (true)
			{
				if (num2 >= num)
				{
					break;
				}

				array[num2] = (MNSFormatError) errors.get(num2);
				num2++;
			}

			return array;
		}

		[LineNumberTable(new byte[] {70, 107, 107, 107, 127, 4, 147, 255, 23, 71, 229, 58, 129, 102, 111, 63, 14, 134, 159, 9, 108})]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual MNSFormatError[] checkXMLFile(MNSXMLFileParser parser, string filename, byte[] content)
		{
			lastSchemaFileName = "";
			this.logger = new SimpleFormatCheckLogger();
			// Static field, so every MNSXMLChecker.log call, whether from here or from the parser,
			// now goes to this call's logger.
			MNSXMLChecker.staticLogger = this.logger;
			MNSXMLChecker.log("Версия MNSXMLChecker: " + MNSXMLChecker.getVersion());
			if (parser == null)
			{
				parser = new MNSXMLFileParser(schemaCache);
			}

			try
			{
				parser.parse(filename, content, this.logger, xsdCache);
			}
			catch (System.Exception ex)
			{
				Exception ex2 = (Exception) ByteCodeHelper.MapException<Exception>((System.Exception)ex, (ByteCodeHelper.MapFlags)0);
				if (ex2 == null)
				{
					// Exceptions with no Java counterpart are rethrown unchanged.
					throw;
				}

				Exception ex3 = ex2;
				string text = " в ";
				int num = 0;
				while (true)
				{
					if (num >= ex3.getStackTrace().Length)
					{
						break;
					}

					text = text + "|" + ex3.getStackTrace()[num].toString();
					num++;
				}

				logger.logError(0, 0, ex3.getMessage() + text);
			}

			this.lastSchemaFileName = parser.schemaFileName;
			return getErrorsArray(this.logger.getErrors());
		}

		[LineNumberTable(new byte[] {159, 187, 232, 55, 171, 103, 103, 103, 199, 103, 108, 108, 108, 113})]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MNSFileParserInternal(string xDescFolder)
		{
			this.xDescFolder = "XDesc";
			this.checker = null;
			this.lastFileHeaderInfo = null;
			this.lastMNSFileInfo = null;
			this.lastSchemaFileName = null;
			this.xDescFolder = xDescFolder;
			xsdCache = new XSDSchemaCache(xDescFolder);
			schemaCache = new MNSFormatCache(xDescFolder);
			schemaCache.loadLifespan();
			checker = new MNSFormatChecker(schemaCache);
		}

		[LineNumberTable(new byte[] {18, 107, 107, 107, 159, 4, 108, 116, 108})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] {"java.lang.Exception"})]
		public virtual MNSFormatError[] checkXMLFile(string filename)
		{
			lastSchemaFileName = "";
			this.logger = new SimpleFormatCheckLogger();
			MNSXMLChecker.staticLogger = this.logger;
			MNSXMLChecker.log("Версия MNSXMLChecker: " + MNSXMLChecker.getVersion());
			MNSXMLFileParser mNSXMLFileParser = new MNSXMLFileParser(schemaCache);
			mNSXMLFileParser.parse(filename, this.logger, xsdCache);
			this.lastSchemaFileName = mNSXMLFileParser.schemaFileName;
			return getErrorsArray(this.logger.getErrors());
		}

		[LineNumberTable(80)]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual MNSXMLFileParser createParser()
		{
			return new MNSXMLFileParser(schemaCache);
		}

		[LineNumberTable(84)]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual MNSFormatError[] checkXMLFile(string filename, byte[] content)
		{
			return checkXMLFile(null, filename, content);
		}

		[LineNumberTable(new byte[] {38, 230, 75, 102, 103, 109, 103, 136, 105, 104, 105, 105, 191, 42, 9, 98, 223, 34, 5, 98, 158})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] {"java.lang.Exception"})]
		public virtual MNSFormatError[] checkXMLFile(string filename, byte[] content, string xsdFileName)
		{
			java.util.ArrayList errors = new java.util.ArrayList();
			try
			{
				string schemaLanguage = "http://www.w3.org/2001/XMLSchema";
				javax.xml.validation.SchemaFactory schemaFactory = javax.xml.validation.SchemaFactory.newInstance(schemaLanguage);
				javax.xml.validation.Schema schema = schemaFactory.newSchema(new javax.xml.transform.stream.StreamSource(xsdFileName));
				javax.xml.parsers.SAXParserFactory parserFactory = javax.xml.parsers.SAXParserFactory.newInstance();
				parserFactory.setNamespaceAware(true);
				// External general and parameter entities are turned off, so the document cannot
				// pull in outside content while it is parsed.
				parserFactory.setFeature("http://xml.org/sax/features/external-general-entities", false);
				parserFactory.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
				javax.xml.parsers.SAXParser saxParser = parserFactory.newSAXParser();
				javax.xml.validation.ValidatorHandler validatorHandler = schema.newValidatorHandler();
				org.xml.sax.XMLReader xmlReader = saxParser.getXMLReader();
				// The validator is the content handler, so validation runs as the reader streams
				// the document.
				xmlReader.setContentHandler(validatorHandler);
				xmlReader.parse(new org.xml.sax.InputSource(new java.io.ByteArrayInputStream(content)));
			}
			catch (org.xml.sax.SAXException saxException)
			{
				errors.add(new MNSFormatError("", "", saxException.getLocalizedMessage(), 0));
			}
			catch (System.Exception ex)
			{
				Exception ex2 = (Exception) ByteCodeHelper.MapException<Exception>((System.Exception)ex, (ByteCodeHelper.MapFlags)0);
				if (ex2 == null)
				{
					throw;
				}

				// Errors other than SAX ones, such as an unreadable XSD file, are reported the
				// same way instead of being thrown.
				errors.add(new MNSFormatError("", "", ex2.getLocalizedMessage(), 0));
			}

			return getErrorsArray(errors);
		}

		public virtual SimpleFormatCheckLogger getLogger()
		{
			return this.logger;
		}

		[LineNumberTable(new byte[] {91, 134, 109, 113, 191, 19, 5, 97, 159, 48})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] {"java.lang.Exception"})]
		public virtual MNSFormatError[] checkMNSFile(string filename)
		{
			object obj = new ArrayList();
			try
			{
				obj = this.checker.checkDocFile(filename);
				this.lastFileHeaderInfo = this.checker.getFileHeaderInfo();
				this.lastMNSFileInfo = this.checker.getFileDigest();
			}
			catch (System.Exception ex)
			{
				Exception ex2 = (Exception) ByteCodeHelper.MapException<Exception>((System.Exception)ex, (ByteCodeHelper.MapFlags)0);
				if (ex2 == null)
				{
					throw;
				}

				Exception ex3 = ex2;
				object obj2 = obj;
				object value = new MNSFormatError("", "FATAL", "Критическая ошибка: " + ex3.getMessage(), 0, 0);
				object obj3 = obj2;
				java.util.List list = obj3 as java.util.List;
				// Type check on the list: a non-null value that is not a java.util.List raises
				// IncompatibleClassChangeError.
				if (!(obj3 is java.util.List) && obj3 != null)
				{
					throw new IncompatibleClassChangeError();
				}

				list.add(value);
			}

			MNSFileParserInternal mNSFileParserInternal = this;
			object obj4 = obj;
			java.util.List list2 = obj4 as java.util.List;
			if (!(obj4 is java.util.List) && obj4 != null)
			{
				throw new IncompatibleClassChangeError();
			}

			return mNSFileParserInternal.getErrorsArray(list2);
		}

		[LineNumberTable(new byte[] {103, 134, 109, 113, 191, 19, 5, 97, 159, 48})]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual MNSFormatError[] checkMNSFile(byte[] content)
		{
			object obj = new ArrayList();
			try
			{
				obj = this.checker.checkDocFile(content);
				this.lastFileHeaderInfo = this.checker.getFileHeaderInfo();
				this.lastMNSFileInfo = this.checker.getFileDigest();
			}
			catch (System.Exception ex)
			{
				Exception ex2 = (Exception) ByteCodeHelper.MapException<Exception>((System.Exception)ex, (ByteCodeHelper.MapFlags)0);
				if (ex2 == null)
				{
					throw;
				}

				Exception ex3 = ex2;
				object obj2 = obj;
				object value = new MNSFormatError("", "FATAL", "Критическая ошибка: " + ex3.getMessage(), 0, 0);
				object obj3 = obj2;
				java.util.List list = obj3 as java.util.List;
				if (!(obj3 is java.util.List) && obj3 != null)
				{
					throw new IncompatibleClassChangeError();
				}

				list.add(value);
			}

			MNSFileParserInternal mNSFileParserInternal = this;
			object obj4 = obj;
			java.util.List list2 = obj4 as java.util.List;
			if (!(obj4 is java.util.List) && obj4 != null)
			{
				throw new IncompatibleClassChangeError();
			}

			return mNSFileParserInternal.getErrorsArray(list2);
		}

		[Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
		public virtual java.util.Map getLastFileHeaderInfo()
		{
			return this.lastFileHeaderInfo;
		}

		public virtual SimpleMNSFileInfo getLastMNSFileInfo()
		{
			return this.lastMNSFileInfo;
		}

		public virtual string getLastSchemaFileName()
		{
			return this.lastSchemaFileName;
		}

		[LineNumberTable(new byte[] {160, 72, 107, 104, 112, 102, 112, 57, 168})]
		[Throws(new string[] {"java.text.ParseException"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Ljava/lang/String;Ljava/lang/String;I)Ljava/util/List<Ljava/lang/String;>;")]
		public virtual java.util.List findSuitableFormatVersionsForPeriod(string knd, string periodEnd, int corrNum)
		{
			SimpleDateFormat simpleDateFormat = new SimpleDateFormat("yyyyMMdd");
			Date date = simpleDateFormat.parse(periodEnd);
			java.util.List list = this.schemaCache.findSuitableFormatVersionForPeriod(knd, date, date, corrNum);
			ArrayList arrayList = new ArrayList();
			int num = 0;
			while (true)
			{
				if (num >= list.size())
				{
					break;
				}

				arrayList.add(((IMNSDocSchema) list.get(num)).getVersion());
				num++;
			}

			return arrayList;
		}

		[LineNumberTable(197)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] {"java.lang.Exception"})]
		public virtual string getSchemaName(string knd, string formatVersion)
		{
			return this.schemaCache.getSchema(knd, formatVersion).getXsdSchemaName();
		}

		[LineNumberTable(201)]
		[Throws(new string[] {"java.lang.Exception"})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Date getSchemaStart(string knd, string formatVersion)
		{
			return this.schemaCache.getSchema(knd, formatVersion).getStart();
		}

		[LineNumberTable(205)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[] {"java.lang.Exception"})]
		public virtual Date getSchemaEnd(string knd, string formatVersion)
		{
			return this.schemaCache.getSchema(knd, formatVersion).getFinish();
		}
	}
}
