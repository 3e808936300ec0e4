/*
 * Header reader that takes inn, kpp and payerName from the attributes of an "СвПрУчЦБ" element and
 * does nothing for other extra elements. setStopTag assigns a fixed stop tag.
 */
using com.rennefen.mns.formatchecker;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	internal sealed class INSCHETHeaderReader : MNSXMLHeaderReader
	{
		public INSCHETHeaderReader(MNSFormatCache formatCache) : base(formatCache)
		{
		}

		protected internal override void setStopTag()
		{
			stopTag = "******";
		}

		protected internal override void processExtraStartElement(string sName, Attributes attrs)
		{
			if (sName == "СвПрУчЦБ")
			{
				inn = MNSXMLHeaderReader.getAttrValue(attrs, "ИННЮЛ");
				kpp = MNSXMLHeaderReader.getAttrValue(attrs, "КПП");
				payerName = MNSXMLHeaderReader.getAttrValue(attrs, "НаимОрг");
			}
		}
	}
}
