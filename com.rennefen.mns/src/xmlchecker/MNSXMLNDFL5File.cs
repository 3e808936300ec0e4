/*
 * Adds a document-count limit to the 5.0 file check, tested once when the root Файл element
 * closes.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLNDFL5File : MNSXMLFile50
	{
		public MNSXMLNDFL5File(string filename, string shortName, MNSFormatCache mnsFormatCache)
			: base(filename, shortName, mnsFormatCache)
		{
		}

		public MNSXMLNDFL5File(byte[] content, string shortName, MNSFormatCache mnsFormatCache)
			: base(content, shortName, mnsFormatCache)
		{
		}

		protected internal override void processEndElement(string parent, string sName, string value)
		{
			// A realDocNum of 3001 logs this error at position 0,0, while exactly 3000 passes.
			if (sName == "Файл" && realDocNum > 3000)
			{
				errorLogger.logError(0, 0, $"Количество документов равно {realDocNum} и превышает допустимые 3000.");
			}
		}
	}
}
