/*
 * No-period base reader that uses СвЗаяв as both SvNPULTag and stopTag.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class UT_POSTUCHIOHeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		public UT_POSTUCHIOHeaderReader(MNSFormatCache formatCache)
			: base(formatCache)
		{
			SvNPULTag = "СвЗаяв";
			stopTag = "СвЗаяв";
		}
	}
}
