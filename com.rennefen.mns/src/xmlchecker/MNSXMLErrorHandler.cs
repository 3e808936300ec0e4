/*
 * SAX error handler whose warning, error and fatalError callbacks all have empty bodies, so none
 * of them records or rethrows the exception.
 */
using System;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLErrorHandler : java.lang.Object, ErrorHandler
	{
		public virtual void warning(SAXParseException exception)
		{
		}

		public virtual void error(SAXParseException exception)
		{
		}

		public virtual void fatalError(SAXParseException exception)
		{
		}
	}
}
