/*
 * As shown, this 5.0 file type differs from its base only in that both constructors set an empty
 * typeInfo and turn on isPeriodCheckedByCurrrentDate.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class SFFile5 : MNSXMLFile50
	{
		public string typeInfo;

		public SFFile5(string filename, string shortName, MNSFormatCache mnsFormatCache)
			: base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}

		public SFFile5(byte[] content, string shortName, MNSFormatCache mnsFormatCache)
			: base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}
	}
}
