/*
 * Version-5 variant of MNSXMLFile401 that presets version to "5.00". ВерсФорм replaces this value
 * once the "Файл" element is read.
 */
using com.rennefen.mns.formatchecker;

namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLFile50 : MNSXMLFile401
	{
		public MNSXMLFile50(string filename, string shortName, MNSFormatCache mnsFormatCache) : base(filename, shortName, mnsFormatCache)
		{
			version = "5.00";
		}

		public MNSXMLFile50(byte[] content, string shortName, MNSFormatCache mnsFormatCache) : base(content, shortName, mnsFormatCache)
		{
			version = "5.00";
		}
	}
}
