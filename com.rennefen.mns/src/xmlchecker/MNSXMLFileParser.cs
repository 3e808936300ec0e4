/*
 * Wraps one document check: a factory chooses the concrete MNSXMLFile for the file name and
 * optional content. The parser then parses it and records its schema file name. The last document
 * is kept so its read position can be polled.
 */
using com.rennefen.mns.xmlchecker;
using System;

namespace com.rennefen.mns.xmlchecker {
public class MNSXMLFileParser {
    public string schemaFileName = "";
    protected internal com.rennefen.mns.formatchecker.MNSFormatCache mnsFormatCache = null;
    protected internal MNSXMLFile doc = null;
    public static bool IsMultiThreaded = false;

  public MNSXMLFileParser(com.rennefen.mns.formatchecker.MNSFormatCache mnsFormatCache) {
    this.mnsFormatCache = mnsFormatCache;
  }

  public virtual MNSXMLFile parse(String filename, MNSXMLCheckerLoggerIntf logger, XSDSchemaCache xsdCache) {
    return parse(filename, (byte[])null, logger,xsdCache);
  }

  public virtual MNSXMLFile parse(String filename, byte[] content,
          MNSXMLCheckerLoggerIntf logger, XSDSchemaCache xsdCache) {

    doc = MNSXMLFileParserFactory.createMNSXMLFileParser(filename, content,
            mnsFormatCache, xsdCache, logger);

    // A null from the factory means nothing was parsed, and schemaFileName keeps its earlier
    // value.
    if (doc == null) {
      return null;
    }
    doc.parse();
    schemaFileName = doc.getSchemaFileName();
    return doc;


  }
  /// <summary>
  /// Returns 0 before any parse, or when the last parse got no document.
  /// </summary>
  public virtual long getCurrentPosition() {
    if(doc == null) {
      return 0;
    }
    return doc.getCurrentInputPosition();
  }

}

}
