/*
 * No-period base reader with SvNPULTag set to СвИО and stopTag set to ИнфПок.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class UT_IZMSVIOHeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		public UT_IZMSVIOHeaderReader(MNSFormatCache formatCache)
			: base(formatCache)
		{
			SvNPULTag = "СвИО";
			stopTag = "ИнфПок";
		}
	}
}
