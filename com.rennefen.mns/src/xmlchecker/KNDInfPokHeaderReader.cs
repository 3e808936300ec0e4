/*
 * Header reader for "ИнфПок" documents: it reuses MNSXMLHeaderReaderNoPeriod and uses that tag as
 * both the document tag and the stop tag.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class KNDInfPokHeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		public KNDInfPokHeaderReader(MNSFormatCache formatCache) : base(formatCache)
		{
			this.DocumentTag = "ИнфПок";
			this.stopTag = "ИнфПок";
		}
	}
}
