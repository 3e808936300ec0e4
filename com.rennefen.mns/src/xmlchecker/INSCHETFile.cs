/*
 * Checks a file exactly as MNSXMLFile50 does, except that both constructors start typeInfo empty
 * and set the inherited isPeriodCheckedByCurrrentDate flag to true.
 */
using com.rennefen.mns.formatchecker;

namespace com.rennefen.mns.xmlchecker
{
	public class INSCHETFile : MNSXMLFile50
	{
		public string typeInfo;

		public INSCHETFile(string filename, string shortName, MNSFormatCache mnsFormatCache) : base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}

		public INSCHETFile(byte[] content, string shortName, MNSFormatCache mnsFormatCache) : base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}
	}
}
