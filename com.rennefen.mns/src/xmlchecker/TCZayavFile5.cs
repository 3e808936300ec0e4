/*
 * Matches its 5.0 base except that both constructors give an empty typeInfo and set
 * isPeriodCheckedByCurrrentDate to true.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class TCZayavFile5 : MNSXMLFile50
	{
		public string typeInfo;

		public TCZayavFile5(string filename, string shortName, MNSFormatCache mnsFormatCache)
			: base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}

		public TCZayavFile5(byte[] content, string shortName, MNSFormatCache mnsFormatCache)
			: base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = true;
		}
	}
}
