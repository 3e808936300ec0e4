// Stand-in for org.xml.sax and javax.xml.parsers/validation/transform of the Java runtime (IKVM is not
// served): a SAX XMLReader over System.Xml.XmlReader; XSD validation by a validating XmlReader.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace org.xml.sax
{
	/// <summary>
	/// A SAX reader over System.Xml.XmlReader stands in for Java's, and validation runs
	/// differently. Java's ValidatorHandler checks the events it is sent, but the one here does
	/// nothing with them. Instead, parse looks for a ValidatorHandler as its content handler, takes
	/// its schema and error handler, and has the XmlReader validate while passing events straight
	/// to the handler behind it. A schema set on the factory makes the reader validate in the same
	/// way and report to the reader's own error handler.
	/// </summary>
	public interface Attributes
	{
		string getValue(string qName);
	}

	public interface Locator
	{
		int getLineNumber();
		int getColumnNumber();
	}

	public interface ContentHandler
	{
		void setDocumentLocator(Locator locator);
		void startDocument();
		void endDocument();
		void startPrefixMapping(string prefix, string uri);
		void endPrefixMapping(string prefix);
		void startElement(string uri, string localName, string qName, Attributes atts);
		void endElement(string uri, string localName, string qName);
		void characters(char[] ch, int start, int length);
	}

	public interface ErrorHandler
	{
		void warning(SAXParseException exception);
		void error(SAXParseException exception);
		void fatalError(SAXParseException exception);
	}

	public interface XMLReader
	{
		void setContentHandler(ContentHandler handler);
		ContentHandler getContentHandler();
		void setErrorHandler(ErrorHandler handler);
		ErrorHandler getErrorHandler();
		void parse(InputSource input);
	}

	public class InputSource : java.lang.Object
	{
		private readonly java.io.InputStream byteStream;

		public InputSource(java.io.InputStream byteStream) { this.byteStream = byteStream; }
		public virtual java.io.InputStream getByteStream() { return byteStream; }
	}

	public class SAXException : java.lang.Exception
	{
		public SAXException(string message) : base(message) { }
		public SAXException(string message, System.Exception cause) : base(message, cause) { }
	}

	public class SAXParseException : SAXException
	{
		private readonly int line;
		private readonly int column;

		public SAXParseException(string message, Locator locator)
			: this(message, locator == null ? -1 : locator.getLineNumber(), locator == null ? -1 : locator.getColumnNumber())
		{
		}

		public SAXParseException(string message, int line, int column) : base(message)
		{
			this.line = line;
			this.column = column;
		}

		public virtual int getLineNumber() { return line; }
		public virtual int getColumnNumber() { return column; }
	}

	/// <summary>
	/// The SAX parser: reads the stream with an XmlReader and hands its nodes to the content handler. When the
	/// content handler is a ValidatorHandler (or the factory had a schema), the reader validates against that
	/// schema and reports each violation to the validator's error handler (or throws it when there is none).
	/// </summary>
	internal sealed class SaxXmlReader : java.lang.Object, XMLReader, ext.Locator2
	{
		private readonly bool namespaceAware;
		private readonly javax.xml.validation.Schema factorySchema;
		private ContentHandler contentHandler;
		private ErrorHandler errorHandler;
		private IXmlLineInfo lineInfo;
		private string encoding = "UTF-8";

		internal SaxXmlReader(bool namespaceAware, javax.xml.validation.Schema factorySchema)
		{
			this.namespaceAware = namespaceAware;
			this.factorySchema = factorySchema;
		}

		public void setContentHandler(ContentHandler handler) { contentHandler = handler; }
		public ContentHandler getContentHandler() { return contentHandler; }
		public void setErrorHandler(ErrorHandler handler) { errorHandler = handler; }
		public ErrorHandler getErrorHandler() { return errorHandler; }

		public int getLineNumber() { return lineInfo != null ? lineInfo.LineNumber : -1; }
		public int getColumnNumber() { return lineInfo != null ? lineInfo.LinePosition : -1; }
		public string getEncoding() { return encoding; }

		public void parse(InputSource input)
		{
			ContentHandler handler = contentHandler;
			javax.xml.validation.Schema schema = factorySchema;
			ErrorHandler validationErrors = errorHandler;
			bool throwOnInvalid = false;
			var vh = handler as javax.xml.validation.ValidatorHandler;
			if (vh != null)
			{
				schema = vh.schema;
				validationErrors = vh.getErrorHandler();
				throwOnInvalid = validationErrors == null;
				handler = vh.getContentHandler();
			}

			// Java's default SAX parser accepts a DOCTYPE, but this reader prohibits DTD
			// processing, so any document with a DOCTYPE fails with a fatal parse error.
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			if (schema != null)
			{
				settings.ValidationType = ValidationType.Schema;
				settings.Schemas = schema.schemaSet;
				settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
				settings.ValidationEventHandler += (sender, e) =>
				{
					var ex = new SAXParseException(e.Message, e.Exception != null ? e.Exception.LineNumber : getLineNumber(), e.Exception != null ? e.Exception.LinePosition : getColumnNumber());
					if (throwOnInvalid || validationErrors == null)
					{
						if (e.Severity == XmlSeverityType.Error)
							throw ex;
						return;
					}
					if (e.Severity == XmlSeverityType.Warning)
						validationErrors.warning(ex);
					else
						validationErrors.error(ex);
				};
			}

			Stream stream = input.getByteStream().getStream();
			try
			{
				using (XmlReader reader = XmlReader.Create(stream, settings))
				{
					lineInfo = reader as IXmlLineInfo;
					if (handler != null)
					{
						handler.setDocumentLocator(this);
						handler.startDocument();
					}
					while (reader.Read())
					{
						if (handler == null)
							continue;
						switch (reader.NodeType)
						{
							case XmlNodeType.XmlDeclaration:
								string enc = reader.GetAttribute("encoding");
								if (!string.IsNullOrEmpty(enc))
									encoding = enc;
								break;
							case XmlNodeType.Element:
								startElement(reader, handler);
								break;
							case XmlNodeType.EndElement:
								handler.endElement(namespaceAware ? reader.NamespaceURI : "", namespaceAware ? reader.LocalName : "", reader.Name);
								break;
							case XmlNodeType.Text:
							case XmlNodeType.CDATA:
							case XmlNodeType.Whitespace:
							case XmlNodeType.SignificantWhitespace:
								char[] chars = reader.Value.ToCharArray();
								handler.characters(chars, 0, chars.Length);
								break;
						}
					}
					if (handler != null)
						handler.endDocument();
				}
			}
			catch (XmlException e)
			{
				var ex = new SAXParseException(e.Message, e.LineNumber, e.LinePosition);
				if (errorHandler != null)
					errorHandler.fatalError(ex);
				throw ex;
			}
		}

		private void startElement(XmlReader reader, ContentHandler handler)
		{
			var attrs = new AttributesImpl();
			var prefixes = new List<string>();
			bool empty = reader.IsEmptyElement;
			string uri = namespaceAware ? reader.NamespaceURI : "";
			string local = namespaceAware ? reader.LocalName : "";
			string qName = reader.Name;
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					if (namespaceAware && reader.NamespaceURI == "http://www.w3.org/2000/xmlns/")
					{
						string prefix = reader.Prefix == "xmlns" ? reader.LocalName : "";
						prefixes.Add(prefix);
						handler.startPrefixMapping(prefix, reader.Value);
					}
					else
						attrs.add(reader.Name, reader.Value);
				}
				while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
			handler.startElement(uri, local, qName, attrs);
			// Here endPrefixMapping is sent only for empty elements, so an element with content
			// never gets it. Java sends it after each element's endElement for every mapping that
			// element opened.
			if (empty)
			{
				handler.endElement(uri, local, qName);
				foreach (string prefix in prefixes)
					handler.endPrefixMapping(prefix);
			}
		}
	}

	internal sealed class AttributesImpl : java.lang.Object, Attributes
	{
		private readonly List<string[]> items = new List<string[]>();

		internal void add(string qName, string value) { items.Add(new[] { qName, value }); }

		public string getValue(string qName)
		{
			foreach (var a in items)
				if (a[0] == qName)
					return a[1];
			return null;
		}
	}
}

namespace org.xml.sax.ext
{
	public interface Locator2 : Locator
	{
		string getEncoding();
	}
}

namespace org.xml.sax.helpers
{
	public class DefaultHandler : java.lang.Object, ContentHandler, ErrorHandler
	{
		public virtual void setDocumentLocator(Locator locator) { }
		public virtual void startDocument() { }
		public virtual void endDocument() { }
		public virtual void startPrefixMapping(string prefix, string uri) { }
		public virtual void endPrefixMapping(string prefix) { }
		public virtual void startElement(string uri, string localName, string qName, Attributes atts) { }
		public virtual void endElement(string uri, string localName, string qName) { }
		public virtual void characters(char[] ch, int start, int length) { }
		public virtual void warning(SAXParseException e) { }
		public virtual void error(SAXParseException e) { }
		public virtual void fatalError(SAXParseException e) { throw e; }
	}
}

namespace javax.xml.parsers
{
	public class SAXParserFactory : java.lang.Object
	{
		private bool namespaceAware;
		private javax.xml.validation.Schema schema;

		public static SAXParserFactory newInstance() { return new SAXParserFactory(); }

		public virtual void setNamespaceAware(bool aware) { namespaceAware = aware; }

		/// <summary>The reader never resolves external entities, so these features are already off.</summary>
		public virtual void setFeature(string name, bool value) { }

		public virtual void setSchema(javax.xml.validation.Schema schema) { this.schema = schema; }
		public virtual SAXParser newSAXParser() { return new SAXParser(namespaceAware, schema); }
	}

	public class SAXParser : java.lang.Object
	{
		private readonly bool namespaceAware;
		private readonly javax.xml.validation.Schema schema;

		internal SAXParser(bool namespaceAware, javax.xml.validation.Schema schema)
		{
			this.namespaceAware = namespaceAware;
			this.schema = schema;
		}

		public virtual org.xml.sax.XMLReader getXMLReader() { return new org.xml.sax.SaxXmlReader(namespaceAware, schema); }
	}
}

namespace javax.xml.transform
{
	public interface Source
	{
		string getSystemId();
	}
}

namespace javax.xml.transform.stream
{
	public class StreamSource : java.lang.Object, Source
	{
		private readonly string systemId;

		public StreamSource(string systemId) { this.systemId = systemId; }
		/// <summary>
		/// The plain path is kept as the system id, where Java's StreamSource(File) stores the
		/// file's URI. SchemaFactory.newSchema resolves the path with Path.GetFullPath.
		/// </summary>
		public StreamSource(java.io.File file) { systemId = file.getPath(); }
		public virtual string getSystemId() { return systemId; }
	}
}

namespace javax.xml.validation
{
	public class SchemaFactory : java.lang.Object
	{
		public static SchemaFactory newInstance(string schemaLanguage)
		{
			if (schemaLanguage != "http://www.w3.org/2001/XMLSchema")
				throw new System.ArgumentException("No SchemaFactory for " + schemaLanguage);
			return new SchemaFactory();
		}

		/// <summary>Loads and compiles the XSD (with its includes and imports) through an XmlSchemaSet.</summary>
		public virtual Schema newSchema(javax.xml.transform.Source source)
		{
			var set = new XmlSchemaSet { XmlResolver = new XmlUrlResolver() };
			try
			{
				set.Add(null, Path.GetFullPath(source.getSystemId()));
				set.Compile();
			}
			catch (System.Exception e)
			{
				throw new org.xml.sax.SAXException(e.Message, e);
			}
			return new Schema(set);
		}
	}

	public class Schema : java.lang.Object
	{
		internal readonly XmlSchemaSet schemaSet;

		internal Schema(XmlSchemaSet schemaSet) { this.schemaSet = schemaSet; }

		public virtual ValidatorHandler newValidatorHandler() { return new ValidatorHandler(this); }
	}

	/// <summary>
	/// Set as an XMLReader's content handler, it makes the reader validate against its schema and hand the
	/// document on to its own content handler; violations go to its error handler.
	/// </summary>
	public class ValidatorHandler : org.xml.sax.helpers.DefaultHandler
	{
		internal readonly Schema schema;
		private org.xml.sax.ContentHandler contentHandler;
		private org.xml.sax.ErrorHandler errorHandler;

		internal ValidatorHandler(Schema schema) { this.schema = schema; }

		public virtual void setContentHandler(org.xml.sax.ContentHandler handler) { contentHandler = handler; }
		public virtual org.xml.sax.ContentHandler getContentHandler() { return contentHandler; }
		public virtual void setErrorHandler(org.xml.sax.ErrorHandler handler) { errorHandler = handler; }
		public virtual org.xml.sax.ErrorHandler getErrorHandler() { return errorHandler; }
	}
}
