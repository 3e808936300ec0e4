/*
 * A SAX handler that reads only the header of an XML report. It collects the root element and its
 * ВерсФорм, and from Документ the КНД, НомКорр, КодНО and the reporting period. It also reads
 * payer data from НПЮЛ or НПФЛ and signer data from Подписант and ФИО. tagChain tracks nesting for
 * parent checks, and the text of each element goes to the processExtra hooks for subclasses. When
 * readHeaderOnly is set, closing stopTag throws StopParsingException, which parse swallows to end
 * the read early. Afterwards the format cache maps КНД and period to a version and XSD name.
 * Fields are never reset, so each file needs a new instance.
 */
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;
using java.util;
using org.xml.sax;
using org.xml.sax.helpers;

namespace com.rennefen.mns.xmlchecker
{
	/// <summary>
	/// Читает заголовок XML-файла (без проверки по схеме): корневой тэг и ВерсФорм, КНД, номер корректировки,
	/// отчетный период документа, сведения о налогоплательщике и подписанте. Чтение заканчивается по закрытию
	/// тэга stopTag, если readHeaderOnly. По КНД и периоду определяет версию формата и XSD-схему (lifespan.xml).
	/// </summary>
	public class MNSXMLHeaderReader : DefaultHandler
	{
		protected internal MNSFormatCache formatCache;

		public string inn = "";
		public string kpp = "";
		public string payerName = "";
		public string senderINN = "";
		public string senderType = "";
		public string signerFIO = "";
		public string signerFIOInPodpTag = "";
		public string signerType = "";
		/// <summary>
		/// Remains "0" unless Документ carries НомКорр.
		/// </summary>
		public string corrNum = "0";
		public string knd = "";
		public string taxcode = "";
		public string formatVersionAttr = "";
		public string periodCode = "";
		public string periodYear = "";
		/// <summary>
		/// start and end stay null until a period with a numeric year has been read.
		/// </summary>
		public Date start;
		public Date end;
		public bool isPeriodForcedTo99 = false;
		/// <summary>
		/// When false, the whole file is parsed and stopTag has no effect.
		/// </summary>
		public bool readHeaderOnly = true;
		public Map extraValues = new HashMap();

		/// <summary>
		/// Set from the constructor through the virtual setStopTag. An override therefore runs
		/// before the subclass constructor body and cannot rely on fields assigned there.
		/// </summary>
		protected internal string stopTag;
		protected internal string SvNPULTag = "НПЮЛ";
		protected internal string SvNPFLTag = "НПФЛ";
		protected internal string DocumentTag = "Документ";
		protected internal string rootElement = "";
		protected internal bool isXsdSchemaNeeded = false;
		/// <summary>
		/// Local names from the root down to the element being processed.
		/// </summary>
		protected internal List tagChain = new ArrayList();
		/// <summary>
		/// Cleared at every start and end tag. For &lt;A&gt;x&lt;B/&gt;y&lt;/A&gt;, A's hook
		/// therefore receives only "y".
		/// </summary>
		protected internal java.lang.StringBuilder valueBuilder = new java.lang.StringBuilder();

		/// <summary>
		/// Прерывает разбор по достижении stopTag.
		/// </summary>
		protected internal class StopParsingException : SAXException
		{
			public StopParsingException() : base("header read")
			{
			}
		}

		public MNSXMLHeaderReader(MNSFormatCache formatCache)
		{
			this.formatCache = formatCache;
			setStopTag();
		}

		protected internal virtual void setStopTag()
		{
			stopTag = "Подписант";
		}

		public static string getAttrValue(Attributes attrs, string name)
		{
			string v = attrs.getValue(name);
			// A missing attribute yields "" rather than null.
			return v == null ? "" : v;
		}

		public static Date getSafeDateAttrValue(Attributes attrs, string name)
		{
			try
			{
				// A date that cannot be parsed yields null instead of an exception.
				return new java.text.SimpleDateFormat("dd.MM.yyyy").parse(attrs.getValue(name));
			}
			catch (java.lang.Exception)
			{
				return null;
			}
		}

		public virtual void setIsXsdSchemaNeeded(bool isXsdSchemaNeeded)
		{
			this.isXsdSchemaNeeded = isXsdSchemaNeeded;
		}

		public virtual string getRootElement()
		{
			return rootElement;
		}

		public virtual string getKnd()
		{
			return knd;
		}

		public virtual string getFormatVersionAttr()
		{
			return formatVersionAttr;
		}

		/// <summary>
		/// Версия формата по периоду документа: ВерсФорм, если она действует в периоде, иначе первая
		/// действующая по lifespan.xml; без таковых - ВерсФорм.
		/// </summary>
		public virtual string getFormatVersion()
		{
			// Without a complete period, the root attribute is used unchanged.
			if (start == null || end == null)
				return formatVersionAttr;
			// A non-numeric corrNum counts as 0.
			List list = formatCache.findSuitableFormatVersionForPeriod(knd, start, end, int.TryParse(corrNum, out int c) ? c : 0);
			if (list.size() == 0)
				return formatVersionAttr;
			Iterator i = list.iterator();
			while (i.hasNext())
			{
				if (((IMNSDocSchema)i.next()).getVersion() == formatVersionAttr)
					return formatVersionAttr;
			}
			// Example: with ВерсФорм 5.01 and suitable versions [5.02, 5.03], the result is 5.02,
			// the first in lifespan.xml order.
			return ((IMNSDocSchema)list.get(0)).getVersion();
		}

		/// <summary>
		/// XSD-схема версии формата по КНД и периоду; "" - не определена.
		/// </summary>
		public virtual string getDefaultSchemaFileName()
		{
			// Returns "" without consulting the cache unless setIsXsdSchemaNeeded(true) was
			// called.
			if (!isXsdSchemaNeeded)
				return "";
			// The corrected version is used, so the XSD may belong to a version other than the
			// ВерсФорм attribute.
			IMNSDocSchema schema = formatCache.getSchema(knd, getFormatVersion());
			return schema == null ? "" : schema.getXsdSchemaName();
		}

		public virtual string getSignerFIO()
		{
			// A ФИО found inside Подписант takes precedence.
			return signerFIOInPodpTag.Length != 0 ? signerFIOInPodpTag : signerFIO;
		}

		protected internal virtual string getParent()
		{
			int l = tagChain.size();
			// When called from startElement, the chain already includes the current element, so
			// its parent is the second-to-last entry.
			return l > 1 ? (string)tagChain.get(l - 2) : "";
		}

		protected internal virtual void processExtraStartElement(string sName, Attributes attrs)
		{
		}

		protected internal virtual void processExtraEndElement(string sName, string textValue)
		{
		}

		/// <summary>
		/// Период документа: код и год из его атрибутов, даты начала и конца - по номеру и типу периода.
		/// </summary>
		protected internal virtual void defineDocPeriod(MNSXML40DocHeader doc)
		{
			periodCode = doc.getPeriodCodeFormatXML();
			periodYear = doc.getPeriodYear();
			int year;
			// A non-numeric year still records the code and year but leaves start and end
			// untouched.
			if (!int.TryParse(periodYear, out year))
				return;
			start = MNSPeriodHelper.getPeriodStart(doc.getPeriodNum(), doc.getPeriodType(), year);
			end = MNSPeriodHelper.getPeriodEnd(doc.getPeriodNum(), doc.getPeriodType(), year);
		}

		public virtual void parseHeaders(java.io.File file)
		{
			java.io.FileInputStream fis = new java.io.FileInputStream(file);
			try
			{
				parse(fis);
			}
			finally
			{
				fis.close();
			}
		}

		public virtual void parseHeaders(byte[] content)
		{
			parse(new java.io.ByteArrayInputStream(content));
		}

		protected internal virtual void parse(java.io.InputStream @is)
		{
			javax.xml.parsers.SAXParserFactory spf = javax.xml.parsers.SAXParserFactory.newInstance();
			// Namespace awareness makes localName the name without a prefix, which all tag
			// comparisons here rely on.
			spf.setNamespaceAware(true);
			XMLReader reader = spf.newSAXParser().getXMLReader();
			reader.setContentHandler(this);
			reader.setErrorHandler(this);
			try
			{
				reader.parse(new InputSource(@is));
			}
			catch (StopParsingException)
			{
			}
			catch (SAXException)
			{
				// A file that is not well-formed keeps what was read; the validating parse reports the error.
			}
		}

		public override void startElement(string uri, string localName, string qName, Attributes attrs)
		{
			tagChain.add(localName);
			valueBuilder.setLength(0);
			// The first element is the root; ВерсФорм is taken only from the root's attributes.
			if (tagChain.size() == 1)
			{
				rootElement = localName;
				formatVersionAttr = getAttrValue(attrs, "ВерсФорм");
			}
			if (localName == DocumentTag)
			{
				MNSXML40DocHeader doc = new MNSXML40DocHeader(getAttrValue(attrs, "ИдДок"));
				doc.setDocParams(attrs);
				knd = doc.getKND();
				string nomKorr = attrs.getValue("НомКорр");
				// НомКорр replaces the default only when it is present.
				if (nomKorr != null)
					corrNum = nomKorr;
				// An empty КодНО does not overwrite a value read earlier.
				if (getAttrValue(attrs, "КодНО").Length > 0)
					taxcode = getAttrValue(attrs, "КодНО");
				defineDocPeriod(doc);
			}
			else if (localName == SvNPULTag)
			{
				inn = getAttrValue(attrs, "ИННЮЛ");
				kpp = getAttrValue(attrs, "КПП");
				payerName = getAttrValue(attrs, "НаимОрг");
			}
			else if (localName == SvNPFLTag)
			{
				inn = getAttrValue(attrs, "ИННФЛ");
			}
			else if (localName == "Подписант")
			{
				signerType = getAttrValue(attrs, "ПрПодп");
			}
			else if (localName == "ФИО")
			{
				// Trim removes only outer spaces: a missing Имя gives "Иванов  Петрович" with two
				// spaces inside.
				string fio = (getAttrValue(attrs, "Фамилия") + " " + getAttrValue(attrs, "Имя") + " " + getAttrValue(attrs, "Отчество")).Trim();
				if (getParent() == "Подписант")
					signerFIOInPodpTag = fio;
				else if (getParent() == SvNPFLTag)
					payerName = fio;
			}
			// Runs for every element, after the built-in handling.
			processExtraStartElement(localName, attrs);
		}

		public override void characters(char[] ch, int start, int length)
		{
			valueBuilder.append(ch, start, length);
		}

		public override void endElement(string uri, string localName, string qName)
		{
			// The hook runs before the pop, so tagChain still ends with this element.
			processExtraEndElement(localName, valueBuilder.toString());
			valueBuilder.setLength(0);
			if (tagChain.size() > 0)
				tagChain.remove(tagChain.size() - 1);
			// The stop is thrown after the hook and the pop, so the stop element's own hook still
			// runs.
			if (readHeaderOnly && localName == stopTag)
				throw new StopParsingException();
		}
	}
}
