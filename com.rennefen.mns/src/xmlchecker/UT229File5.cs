/*
 * Sets isPeriodCheckedByCurrrentDate for every short name except those starting with UT_UVKNRSD in
 * any letter case. For example, ut_uvknrsd_1.xml turns the flag off. typeInfo starts empty.
 */
using System;
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class UT229File5 : MNSXMLFile50
	{
		public string typeInfo;

		public UT229File5(string filename, string shortName, MNSFormatCache mnsFormatCache)
			: base(filename, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = !shortName.ToUpper().StartsWith("UT_UVKNRSD");
		}

		public UT229File5(byte[] content, string shortName, MNSFormatCache mnsFormatCache)
			: base(content, shortName, mnsFormatCache)
		{
			typeInfo = "";
			isPeriodCheckedByCurrrentDate = !shortName.ToUpper().StartsWith("UT_UVKNRSD");
		}
	}
}
