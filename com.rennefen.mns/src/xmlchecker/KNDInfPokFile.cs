/*
 * Configures an MNSXMLFile50 checker for documents whose document tag is "ИнфПок". Both
 * constructors, one taking a file path and one taking byte content, set
 * isPeriodCheckedByCurrrentDate, the tag, and add the tag to importantRequisites. End-element
 * handling is overridden to do nothing.
 */
using com.rennefen.mns.formatchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class KNDInfPokFile : MNSXMLFile50
	{
		public KNDInfPokFile(string filename, string shortName, MNSFormatCache mnsFormatCache) : base(filename, shortName, mnsFormatCache)
		{
			this.isPeriodCheckedByCurrrentDate = true;
			this.documentTagName = "ИнфПок";
			this.importantRequisites.add(this.documentTagName);
		}
		public KNDInfPokFile(byte[] content, string shortName, MNSFormatCache mnsFormatCache) : base(content, shortName, mnsFormatCache)
		{
			this.isPeriodCheckedByCurrrentDate = true;
			this.documentTagName = "ИнфПок";
			this.importantRequisites.add(this.documentTagName);
		}
		/// <summary>
		/// The body is empty and does not call the base method, so end tags of this document get no
		/// element-level processing in this class.
		/// </summary>
		protected internal override void processEndElement(string parent, string sName, string value)
		{
		}
	}
}
